/*
 * Draws, as preview geometry, the visiting order of each list of points given to the component,
 * with one display object per solved list. BeforeSolveInstance creates a fresh store and a
 * fixed-seed colour generator. SolveInstance then builds one PointOrderDisplay per input list:
 * segments join each valid point to the next valid point, and each segment gets an arrow. The
 * viewport drawing, the clipping box and baking all read that shared store.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

using Rhino;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Display;
using CurveComponents;

using CurveComponents.Properties;

namespace DimensionComponents
{
  /// <summary>
  /// Component to display the order of a list of points
  /// </summary>
  public class Component_PointOrderDisplay : GH_Component
    {
      /// <summary>
      /// Re-created with seed 5 before every solution, so the lists get the same sequence of
      /// colours each time the solution runs.
      /// </summary>
      private Random _random;

      /// <summary>
      /// Holds one entry per SolveInstance call in the current solution. It is null until the first
      /// solution runs, which is why the drawing, clipping and baking code check for null.
      /// </summary>
      private List<PointOrderDisplay> _displayLists;

      /// <summary>
      /// Cached union of all display bounds. It stays invalid until it is first computed, and
      /// ClearData resets it.
      /// </summary>
      private BoundingBox _clippingBox = BoundingBox.Empty;


      /// <summary>
      /// public constructor
      /// </summary>
      public Component_PointOrderDisplay()
        : base("Point Order", "Order", "Displays the order of a list of points", "Display", "Vector")
      {
      }

      protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
      {
        pManager.AddPointParameter("Points", "P", "Points to display", GH_ParamAccess.list);
        // The input is optional, so an unconnected input still calls SolveInstance; the count
        // check there reports a warning instead of the component failing.
        pManager[0].Optional = true;

      }
      protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
      {

      }

      public override GH_Exposure Exposure
      {
        get { return GH_Exposure.primary; }
      }

      protected override System.Drawing.Bitmap Icon
      {
        get { return Resources.PointOrderDisplay_24x24; }
      }

      public override Guid ComponentGuid
      {
        get
        {
          return new Guid("{0AD9F1AB-2204-45BB-B282-474469E2FA7B}");
        }
      }

      /// <summary>
      /// Delete preview geometry when components are deleted.
      /// </summary>
      public override void ClearData()
      {
        base.ClearData();

        if (_displayLists != null)
        {
          _displayLists.Clear();
        }
        // Resetting to Empty makes the ClippingBox getter recompute the union from the current
        // lists on its next call.
        _clippingBox = BoundingBox.Empty;
      }

      protected override void BeforeSolveInstance()
      {
        _displayLists = new List<PointOrderDisplay>();
        // Next(180) returns 0 to 179, so every channel stays below 180 and the list colours stay
        // fairly dark.
        _random = new Random(5);
      }

      protected override void SolveInstance(IGH_DataAccess DA)
      {
        var p = new List<GH_Point>();

        if (!DA.GetDataList(0, p))
        {
         
          Params.Input[0].AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Input parameter P failed to collect data");
          return;
        }

        // An empty list gives the same warning as a failed read and adds no display object.
        if (p.Count == 0)
        {
          
          Params.Input[0].AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Input parameter P failed to collect data");
          return;
        }

        // The channels are drawn in the order red, green, blue from the shared generator, so the
        // colour of a list depends on how many lists were solved before it in this solution.
        Color col = Color.FromArgb(_random.Next(180), _random.Next(180), _random.Next(180));
        var display = new PointOrderDisplay(p, col);


        _displayLists.Add(display);

      }

      public override bool IsPreviewCapable
      {
        get
        {
          return true;
        }
      }

      public override BoundingBox ClippingBox
      {
        get
        {
          // Once a valid box exists it is returned as is, so lists added after that point are not
          // included until ClearData resets it.
          if (_clippingBox.IsValid)
            return _clippingBox;

          if (_displayLists != null)
          {
            foreach (PointOrderDisplay poly in _displayLists)
            {
              // If no list produced a segment, every box is Empty and the result stays invalid, so
              // the union is tried again on each call.
              _clippingBox.Union(poly.BoundingBox);
            }
          }
          return _clippingBox;
        }
      }

      public override void DrawViewportWires(IGH_PreviewArgs args)
      {
        if (this.Locked)
          return;

        if (_displayLists == null)
          return;

        // Selection overrides each list's own colour: all lists are then drawn in the viewport's
        // selected-wire colour.
        if (Attributes.Selected)
          foreach (PointOrderDisplay poly in _displayLists)
            poly.Draw(args.Display, args.Viewport, args.WireColour_Selected);
        else
          foreach (PointOrderDisplay poly in _displayLists)
            poly.Draw(args.Display, args.Viewport, poly.Colour);


      }

      public override void BakeGeometry(RhinoDoc doc, ObjectAttributes att, List<Guid> obj_ids)
      {
        base.BakeGeometry(doc, att, obj_ids);

        // When no attributes are supplied, the document defaults are used as the base that each
        // list copies.
        if (att == null)
          att = doc.CreateDefaultAttributes();

        try
        {
          if (_displayLists != null)
          {
            foreach (PointOrderDisplay o in _displayLists)
            {
              if (o == null)
                continue;

              // Each list gets its own copy of the attributes, so setting its colour and arrowhead
              // does not change the caller's att object or the other lists.
              var att2 = att.Duplicate();

              att2.ColorSource = ObjectColorSource.ColorFromObject;
              att2.ObjectColor = o.Colour;
              att2.ObjectDecoration = ObjectDecoration.EndArrowhead;

              // Only the segments are baked, as plain lines with an end arrowhead. The preview
              // arrows are not turned into document objects.
              for (var i = 0; i < o._lines.Count; i++)
              {

                Guid id = doc.Objects.AddLine(o._lines[i], att2);
                obj_ids.Add(id);
              }

            }
          }
        }
        catch
        {
        }

      }

      /// <summary>
      /// Holds the segments, arrows, colour and bounds for one point list. _lines and _arrows are
      /// filled together, so index i in one matches index i in the other.
      /// </summary>
      private class PointOrderDisplay
      {
        private Color _colour;

        internal List<Line> _lines = new List<Line>();
        internal List<RotatingArrow> _arrows = new List<RotatingArrow>();
        private BoundingBox _clip;
        public PointOrderDisplay(List<GH_Point> points, Color colour)
        {
          _colour = colour;

          _clip = BoundingBox.Empty;

          // The outer loop stops one short of the end, because the last point has no later point
          // to connect to. Null or invalid start points are skipped.
          for (int i = 0; i < points.Count - 1; i++)
          {// all points but the last one
           // your starting point is the point.
            if (points[i] == null || !points[i].IsValid)
              continue;

            // now we connect to the points after this one.
            for (int j = i + 1; j < points.Count; j++)
            {
              // The inner loop looks for the first later point that is both non-null and valid.
              // The break after adding one segment limits each start point to a single outgoing
              // segment.
              if (points[j] == null)
                continue;

              if (!points[j].IsValid)
                continue;


              // lets create a line and an arrow from them.
              var line = new Line(points[i].Value, points[j].Value);

              // The third argument is true only when at least one point between i and j was
              // skipped. Example: i=2, j=4 gives true; i=2, j=3 gives false. The arrow is built on
              // the reversed line, from To back to From.
              var arrow = new RotatingArrow(new Line(line.To, line.From), line.Length * 0.25, j > i + 1);

              _lines.Add(line);
              _arrows.Add(arrow);
              _clip.Union(line.BoundingBox);

              break;
            }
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
          if (_lines == null)
            return;

          for (int i = 0; i < _lines.Count; i++)
          {
            pipeline.DrawLine(_lines[i], col, 1);

            double scale;
            // GetWorldToScreenScale gives pixels per world unit at the segment end, so 20 / scale
            // is the world length that covers about 20 pixels on screen.
            viewport.GetWorldToScreenScale(_lines[i].To, out scale);
            double max = 20 / scale;

            double max2 = _lines[i].Length * 0.2;

            // The arrow size is the smaller of the 20-pixel length and 20% of the segment.
            // Example: a scale of 2 pixels per unit gives 10 units, a 30-unit line gives 6, so the
            // arrow is drawn at size 6.
            _arrows[i].Draw(pipeline, viewport, col, Math.Min(max, max2));
          }
        }
      }
    


  }
}
