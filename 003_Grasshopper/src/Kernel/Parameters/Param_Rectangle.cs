/*
 * Defines a rectangle parameter along with floating attributes that let the user drag rectangles
 * through viewport gumballs. The attributes keep a list of rectangles and a list of gumball
 * display conduits, and a nested mouse callback maps a pick on the conduit at index i to the
 * rectangle at the same index. Each drag move rebuilds that rectangle on the gumball frame's plane
 * with its X and Y intervals kept, then expires the owning solution. Releasing the button resets
 * the gumballs. The parameter itself handles casting, prompting, wire preview through the base
 * class, and baking.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel.Attributes;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Undo;
using Grasshopper.Kernel.Undo.Actions;
using Grasshopper.Getters;

using Rhino;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;
using Rhino.Display;
using Rhino.Input.Custom;
using Rhino.UI.Gumball;
using Rhino.UI;
using Point = System.Drawing.Point;

using Grasshopper.GUI.HTML;

namespace Grasshopper.Kernel.Parameters
{
  class Param_RectangleAttributes : GH_FloatingParamAttributes
  {
    /// <summary>
    /// Captures left-button picks on gumballs so a drag moves the matching rectangle instead of
    /// being handled by Rhino.
    /// </summary>
    class MouseHandler : Rhino.UI.MouseCallback
    {
      /// <summary>
      /// The owning attributes, whose conduit and rectangle lists are read by index.
      /// </summary>
      private Param_RectangleAttributes param;
      /// <summary>
      /// Set on mouse down so only the first move of a drag records an undo event.
      /// </summary>
      private bool undo;
      /// <summary>
      /// Index of the picked conduit, also used as the rectangle index. -1 means no drag is in
      /// progress.
      /// </summary>
      private int index = -1;

      public MouseHandler(Param_RectangleAttributes owner)
      {
        this.param = owner;
        this.index = -1;
      }

      /// <summary>
      /// Returns null when no drag is active or the index is beyond the rectangle list, so a
      /// conduit with no matching rectangle is tolerated.
      /// </summary>
      GH_Rectangle GhRectangle()
      {
        if (this.index < 0)
          return null;
        if (this.param == null)
          return null;
        if (this.index >= this.param.m_rectangles.Count)
          return null;
        return this.param.m_rectangles[index];
      }

      protected override void OnMouseDown(MouseCallbackEventArgs e)
      {
        // The index is cleared on every press so an earlier drag cannot carry over when nothing is
        // picked.
        this.index = -1;

        if (this.param.m_conduits.Count == 0)
          return;
        if (e.Button != MouseButtons.Left)
          return;

        PickContext context = CreatePickContext(e.View.MainViewport, e.ViewportPoint);

        // The first conduit whose gumball is hit wins. Cancelling the event keeps Rhino from
        // starting its own selection.
        foreach (GumballDisplayConduit conduit in this.param.m_conduits)
        {
          if (false == conduit.PickGumball(context, null))
            continue;

          this.index = this.param.m_conduits.IndexOf(conduit);
          this.undo = true;
          e.Cancel = true;
          return;
        }

        base.OnMouseDown(e);
      }

      protected override void OnMouseMove(MouseCallbackEventArgs e)
      {
        if (this.index < 0)
          return;
        if (this.param.m_conduits.Count == 0)
          return;
        // This reads the live button state rather than the event, so the drag stops as soon as the
        // left button is no longer held.
        if (Control.MouseButtons != MouseButtons.Left)
          return;

        if (this.index >= this.param.m_conduits.Count)
          return;

        if (this.undo)
        {
          this.param.Owner.RecordUndoEvent("Gumball drag");
          this.undo = false;
        }

        GumballDisplayConduit conduit = this.param.m_conduits[this.index];
        // A pick that resolved to no gumball mode has nothing to drag.
        if (conduit.PickResult.Mode == Rhino.UI.Gumball.GumballMode.None)
          return;
        conduit.CheckShiftAndControlKeys();

        // When no frustum line exists for the cursor, Line.Unset is passed on to the intersection
        // and the gumball update.
        Line frustum_line;
        if (!e.View.MainViewport.GetFrustumLine(e.ViewportPoint.X, e.ViewportPoint.Y, out frustum_line))
          frustum_line = Line.Unset;

        // The cursor ray is intersected with the view's construction plane to get the world point
        // for the gumball update.
        Plane constructionPlane = e.View.MainViewport.GetConstructionPlane().Plane;

        double t = 0;
        Intersection.LinePlane(frustum_line, constructionPlane, out t);

        Point3d point = frustum_line.PointAt(t);

        bool result = conduit.UpdateGumball(point, frustum_line);
        if (!result)
          return;

        GH_Rectangle rectangle = GhRectangle();
        if (rectangle != null)
        {
          // Example: with X = [0,10] and Y = [0,5], the rectangle keeps its 10 by 5 extents and
          // only takes on the gumball's new origin and orientation.
          Plane plane = conduit.Gumball.Frame.Plane;
          Interval x = rectangle.Value.X;
          Interval y = rectangle.Value.Y;
          rectangle.Value = new Rectangle3d(plane, x, y);

          // Expiring with recompute lets downstream components see the moved rectangle while the
          // drag is still in progress.
          param.Owner.ExpireSolution(true);
        }

        Instances.ActiveRhinoDoc.Views.Redraw();

        e.Cancel = true;
      }

      protected override void OnMouseUp(MouseCallbackEventArgs e)
      {
        if (this.index < 0)
          return;
        if (e.Button != MouseButtons.Left)
          return;

        if (param != null)
        {
          // Hiding and then showing again rebuilds the gumballs for the rectangle's new position,
          // but only while the parameter is selected.
          this.param.HideAllGumballs();
          if (param.Selected)
            param.ShowAllGumballs();
          Instances.ActiveRhinoDoc.Views.Redraw();
        }

        this.index = -1;
        e.Cancel = true;
      }

      /// <summary>
      /// Builds a point-pick context from the window point. The pick transform is set before
      /// UpdateClippingPlanes, which is called last.
      /// </summary>
      PickContext CreatePickContext(RhinoViewport view, Point windowPoint)
      {
        PickContext context = new PickContext();
        context.View = view.ParentView;
        context.PickStyle = PickStyle.PointPick;
        Transform xform = view.GetPickTransform(windowPoint);
        context.SetPickTransform(xform);
        Line pickLine;
        view.GetFrustumLine(windowPoint.X, windowPoint.Y, out pickLine);
        context.PickLine = pickLine;
        context.UpdateClippingPlanes();
        return context;
      }
    }

    private MouseHandler m_handler;

    /// <summary>
    /// Rectangles that the gumballs edit, held at the same indices as m_conduits.
    /// </summary>
    private readonly List<GH_Rectangle> m_rectangles = new List<GH_Rectangle>();
    private readonly List<GumballObject> m_gumballs = new List<GumballObject>();
    private readonly List<GumballDisplayConduit> m_conduits = new List<GumballDisplayConduit>();

    public Param_RectangleAttributes(Param_Rectangle param)
      : base(param)
    {
    }

    /// <summary>
    /// Detaches itself from the global setting event once the owner is gone or no longer belongs to
    /// a document. Otherwise it shows gumballs only for a selected parameter, or hides them when
    /// gumball preview is turned off.
    /// </summary>
    private void PreviewGumballsChanged_Handler()
    {
      if (Owner == null)
      {
        CentralSettings.PreviewGumballsChanged -= PreviewGumballsChanged_Handler;
        return;
      }
      if (Owner.OnPingDocument() == null)
      {
        CentralSettings.PreviewGumballsChanged -= PreviewGumballsChanged_Handler;
        return;
      }

      if (CentralSettings.PreviewGumballs)
      {
        if (this.Selected)
          ShowAllGumballs();
      }
      else
      {
        HideAllGumballs();
      }
    }

    public void HideAllGumballs()
    {
      return;
    }

    public void ShowAllGumballs()
    {
      return;
    }
  }

  /// <summary>
  /// Rectangle parameter that stores persistent values and supports preview and baking, with no
  /// expression support.
  /// </summary>
  public class Param_Rectangle : GH_PersistentParam<GH_Rectangle>, IGH_PreviewObject, IGH_BakeAwareObject
  {
    bool m_hidden;

    /// <summary>
    /// Initializes a new instance of the Grasshopper.Kernel.Parameters.Param_Rectangle class.
    /// </summary>
    public Param_Rectangle()
      : base(new GH_InstanceDescription("Rectangle", "Rec",
          "Contains a collection of rectangles",
          "Params", "Geometry"))
    {
    }
    public override void CreateAttributes()
    {
      m_attributes = new Param_RectangleAttributes(this);
    }

    #region casting methods
    protected override GH_Rectangle InstantiateT() { return new GH_Rectangle(); }
    /// <summary>
    /// Only a raw Rectangle3d is converted here; any other input yields null.
    /// </summary>
    protected override GH_Rectangle PreferredCast(object data)
    {
      if (data is Rectangle3d)
        return new GH_Rectangle((Rectangle3d)data);
      return null;
    }
    protected override GH_GetterResult Prompt_Singular(ref GH_Rectangle value)
    {
      value = GH_RectangleGetter.GetRectangle();
      if (value == null)
        return GH_GetterResult.cancel;

      return GH_GetterResult.success;
    }
    /// <summary>
    /// An empty list counts as a cancel, just like null.
    /// </summary>
    protected override GH_GetterResult Prompt_Plural(ref List<GH_Rectangle> values)
    {
      values = GH_RectangleGetter.GetRectangles();
      if (values == null || values.Count == 0)
        return GH_GetterResult.cancel;

      return GH_GetterResult.success;
    }
    #endregion

    #region formatting
    /// <summary>
    /// Lists the parameter in the secondary section of its panel group.
    /// </summary>
    public override GH_Exposure Exposure { get { return GH_Exposure.secondary; } }
    #endregion

    #region custom UI methods
    protected override System.Drawing.Bitmap Icon
    {
      get { return Grasshopper.Resources.Res_ObjectIcons.Param_Rectangle_24x24; }
    }
    protected internal override string HtmlHelp_Source()
    {
      var html = new GH_HtmlFormatter(this);
      html.Title = "Rectangle parameter";
      html.Description = "Represents a collection of Rectangle primitives. " +
        "Rectangles are stored as parametric (non-nurbs) curves internally and can thus not " +
        "be linked to rectangular curve objects in the Rhino model since rectangles in Rhino are not guaranteed " +
        "to remain rectangles; both linear transforms and morphs might turn them into parallelograms or nurbs curves. " +
        "<BR> <BR> " + Environment.NewLine +
        "Rectangle parameters are capable of storing persistent data. You can set the persistent records through the parameter menu.";
      html.ContactURI = "contact@support.example";

        html.AddRemark("Rectangles always have a domain from zero to four.", GH_HtmlFormatterPalette.Black, GH_HtmlFormatterPalette.White);
      
      html.AddRemark("Rectangles can instantiate themselves from other parametric rectangles and from rectangular curves. " +
           "Although Rectangle parameters do not accept Rhino object references, they are able to recognize " +
           "rectangular nurbs curves when they are offered as input. This means you can sometimes feed rectangles through components " +
           "that accept and output curve geometry and still end up with valid rectangles on the other end.", GH_HtmlFormatterPalette.Black, GH_HtmlFormatterPalette.White);
      html.AddRemark("If confronted with uncastable data, the parameter will contain an error message for each failed conversion", GH_HtmlFormatterPalette.Black, GH_HtmlFormatterPalette.White);
      
      return html.HtmlFormat();
    }
    #endregion

    #region IGH_PreviewObject implementation
    public bool Hidden
    {
      get { return m_hidden; }
      set { m_hidden = value; }
    }

    public bool IsPreviewCapable
    {
      get { return true; }
    }

    public BoundingBox ClippingBox
    {
      get { return Preview_ComputeClippingBox(); }
    }

    public void DrawViewportMeshes(IGH_PreviewArgs args)
    {
    }

    /// <summary>
    /// Unlike points, rectangles are drawn by the shared base preview and use no cache of their
    /// own.
    /// </summary>
    public void DrawViewportWires(IGH_PreviewArgs args)
    {
      Preview_DrawWires(args);
    }
    #endregion

    #region IGH_BakeAwareData implementation
    public bool IsBakeCapable
    {
      get { return !m_data.IsEmpty; }
    }

    public void BakeGeometry(RhinoDoc doc, List<Guid> obj_ids)
    {
      BakeGeometry(doc, null, obj_ids);
    }

    /// <summary>
    /// With no attributes given, the document's defaults are used. Each non-null item bakes itself,
    /// and an object ID is collected only when that bake succeeds.
    /// </summary>
    public void BakeGeometry(RhinoDoc doc, ObjectAttributes att, List<Guid> obj_ids)
    {
      if (att == null) att = doc.CreateDefaultAttributes();

      foreach (IGH_BakeAwareData data in m_data)
      {
        if (data == null)
          continue;

        Guid guid;
        if (data.BakeGeometry(doc, att, out guid))
          obj_ids.Add(guid);
      }
    }
    #endregion

    #region IO
    public override Guid ComponentGuid
    {
      get { return new Guid("{ABF9C670-5462-4cd8-ACB3-F1AB0256DBF3}"); }
    }
    #endregion
  }
}
