/*
 * Grasshopper preview component that labels each valid input point with its list index in the
 * viewport and can bake the labels as text dots. Each SolveInstance call builds a PointListDisplay
 * with a colour from a random generator that is reseeded in BeforeSolveInstance, so lists get the
 * same colours on every solution. The union of their bounds is cached as the clipping box until
 * ClearData resets it.
 */
using Grasshopper.Kernel;
using Rhino.Geometry;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Rhino;
using Grasshopper;
using System.Linq;
using Grasshopper.Kernel.Types;
using CurveComponents.Properties;
using Rhino.Display;
using Rhino.DocObjects;
using System;

namespace DimensionComponents
{
  public class Component_PointListDisplay : GH_Component
  {
    System.Random _random;

    class PointListDisplay
    {
      /// <summary>
      /// Parallel lists: _index[k] is the input position of _point[k], so labels keep their
      /// original numbering after null or invalid points are skipped.
      /// </summary>
      internal List<Point3d> _point = new List<Point3d>();
      internal List<int> _index = new List<int>();

      double _size;
      Color _colour;
      BoundingBox _clip;

      /// <summary>
      /// i0 offsets every stored index; the component passes 0.
      /// </summary>
      public PointListDisplay(List<GH_Point> points, int i0, double size, Color colour)
      {
        _size   = size;
        _colour = colour;
        _clip   = BoundingBox.Empty;

        for (int i = 0; i < points.Count; i++)
          if (points[i] != null && points[i].IsValid)
          {
            _point.Add(points[i].Value);
            _index.Add(i + i0);
            _clip.Union(points[i].Value);
          }
      }

      public Color Colour
      {
        get { return _colour; }
      }

      public BoundingBox BoundingBox
      {
        get { return _clip; }
      }

      internal void Draw(DisplayPipeline pipeline, RhinoViewport viewport, Color col)
      {
        // A size of zero or less draws screen-space text of fixed height; a positive size draws
        // world-space text of that height.
        if (_size <= 0.0)
          DrawText2dMode(pipeline, viewport, col);
        else
          DrawText3dMode(pipeline, viewport, col);
      }

      void DrawText2dMode(DisplayPipeline pipeline, RhinoViewport viewport, Color col)
      {
        for (int i = 0; i <= _point.Count - 1; i++)
          pipeline.Draw2dText(_index[i].ToString(), col, _point[i], true, 12);
      }

      void DrawText3dMode(DisplayPipeline pipeline, RhinoViewport viewport, Color col)
      {
        Plane near;
        if (!viewport.GetFrustumNearPlane(out near))
          return;

        // One Text3d object is reused for every label; only its text and plane change per point.
        Text3d txt = new Text3d(".", Plane.WorldXY, _size);
        txt.TextPlane = near;
        
        for (int i = 0; i < _point.Count; i++)
        {
          // Resetting to WorldXY before reading BoundingBox measures the label's width and height
          // in its own frame, independent of the previous label's plane.
          txt.TextPlane = Plane.WorldXY;
          txt.Text = _index[i].ToString();
          BoundingBox clip = txt.BoundingBox;
          Plane       pln  = near;
          pln.Origin = _point[i];
          // Moving the origin back by half the box width and height along the near plane's axes
          // centres the label on the point and keeps it facing the viewer.
          pln.Origin = pln.PointAt(-0.5 * clip.Diagonal.X, -0.5 * clip.Diagonal.Y);
          txt.TextPlane = pln;

          pipeline.Draw3dText(txt, col);
        }
      }
    }

    List<PointListDisplay> _displayLists;

    /// <summary>
    /// Empty until first requested, then cached; an invalid box triggers a recomputation.
    /// </summary>
    BoundingBox _clippingBox = BoundingBox.Empty;

    /// <summary>
    /// Initializes a new instance of the Point List component class.
    /// </summary>
    public Component_PointListDisplay()
      : base("Point List", "Points",
          "Displays details about lists of points",
          "Display", "Vector")
    {
    }

    /// <summary>
    /// Registers all the input parameters for this component.
    /// </summary>
    protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
    {
      pManager.AddPointParameter("Points", "P", "Points to display", GH_ParamAccess.list);
      pManager.AddNumberParameter("Size", "S", "Optional text size (in Rhino units)", GH_ParamAccess.item);
      pManager.HideParameter(0);
      pManager[0].Optional = true;
      pManager[1].Optional = true;
    }

    /// <summary>
    /// Registers all the output parameters for this component.
    /// </summary>
    protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
    {
    }

    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.primary; }
    }

    protected override System.Drawing.Bitmap Icon
    {
      get { return Resources.PointListDisplay_24x24; }
    }

    /// <summary>
    /// Gets the unique ID for this component. Do not change this ID after release.
    /// </summary>
    public override Guid ComponentGuid
    {
      get { return new Guid("CC14DAA5-911A-4FCC-8B3B-1149BF7F2EEB"); }
    }

    public override void ClearData()
    {
      base.ClearData();
      if (_displayLists != null)
        _displayLists.Clear();

      // Resetting makes ClippingBox rebuild from the next solution's lists.
      _clippingBox = BoundingBox.Empty;
    }

    protected override void BeforeSolveInstance()
    {
      _displayLists = new List<PointListDisplay>();
      _random = new System.Random(5);
    }

    /// <summary>
    /// This is the method that actually does the work.
    /// </summary>
    protected override void SolveInstance(IGH_DataAccess DA)
    {
      var list = new List<GH_Point>();
      double txt = 0.0;

      if (!DA.GetDataList(0, list))
      {
        Params.Input[0].AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Input parameter P failed to collect data");
        return;
      }
      // Size is optional, so a missing value leaves 0 and selects screen-space labels; negative
      // sizes are clamped to 0 the same way.
      DA.GetData(1, ref txt);
      if (txt < 0.0)
        txt = 0.0;

      if (list.Count == 0)
      {
        Params.Input[0].AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Input parameter P failed to collect data");
        return;
      }
      // Each channel lies in 0..179, so the random colours never reach white.
      Color    col = Color.FromArgb(_random.Next(180), _random.Next(180), _random.Next(180));
      var pList = new PointListDisplay(list, 0, txt, col);
      _displayLists.Add(pList);
    }

    public override bool IsPreviewCapable
    {
      get { return true; }
    }

    public override BoundingBox ClippingBox
    {
      get 
      {
        // Once the cached box is valid it is returned as is until ClearData empties it.
        if (_clippingBox.IsValid)
          return _clippingBox;

        if (_displayLists != null)
        {
          foreach (var el in _displayLists)
            _clippingBox.Union(el.BoundingBox);
        }
        return _clippingBox;
      }
    }

    public override void DrawViewportWires(IGH_PreviewArgs args)
    {
      if (Locked)
        return;

      if (_displayLists == null)
        return;

      // When the component is selected, all labels use the selection colour; otherwise each list
      // uses its own colour.
      if (Attributes.Selected)
      {
        foreach (var el in _displayLists)
          el.Draw(args.Display, args.Viewport, args.WireColour_Selected);
      }
      else
      {
        foreach (var el in _displayLists)
          el.Draw(args.Display, args.Viewport, el.Colour);
      }
    }

    public override void BakeGeometry(RhinoDoc doc, ObjectAttributes att, List<Guid> obj_ids)
    {
      base.BakeGeometry(doc, att, obj_ids);

      // Null attributes fall back to the document defaults. Each list then gets a duplicate of the
      // attributes coloured with its own colour.
      if (att == null)
        att = doc.CreateDefaultAttributes();

      try
      {
        if (_displayLists != null)
        {
          foreach (var el in _displayLists)
          {
            if (el == null)
              continue;
            var pAtt = att.Duplicate();
            pAtt.ColorSource = ObjectColorSource.ColorFromObject;
            pAtt.ObjectColor = el.Colour;
            for (int i = 0; i < el._point.Count; i++)
            {
              // Each dot's id is added to obj_ids, after the ids added by the base bake.
              Guid guid = doc.Objects.AddTextDot(el._index[i].ToString(), el._point[i], pAtt);
              obj_ids.Add(guid);
            }
          }
        }
      }
      catch { }
    }
  }
}
