/*
 * Holds a collection of planes as a Grasshopper parameter. It wraps raw Plane values, lets the
 * user pick one or many planes as persistent data, draws every valid plane as viewport wires and
 * bakes stored items into a Rhino document. The preview and bake members both walk the same data
 * tree, m_data, inherited from the base class. A separate static helper, PlaneThroughBox, builds a
 * plane surface big enough to cover a bounding box.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Attributes;
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using Grasshopper.GUI.HTML;
using Grasshopper.Getters;
using Rhino.Geometry;
using Rhino.Display;
using Rhino.DocObjects;
using Rhino;

namespace Grasshopper.Kernel.Parameters
{
  /// <summary>
  /// Plane primitives
  /// </summary>
  public class Param_Plane : GH_PersistentParam<GH_Plane>, IGH_PreviewObject, IGH_BakeAwareObject
  {
    #region Fields
    /// <summary>
    /// Backing store for Hidden; this class only sets and reads it through that property.
    /// </summary>
    bool m_hidden;
    #endregion Fields

    #region constructors

    /// <summary>
    /// Create new instance.
    /// </summary>
    public Param_Plane()
      : base(new GH_InstanceDescription("Plane", "Pln", "Contains a collection of three-dimensional axis-systems", "Params", "Geometry"))
    {
    }

    #endregion constructors

    #region methods
    /// <summary>
    /// Supplies a fresh default GH_Plane whenever the base class asks for a blank instance of the
    /// stored type.
    /// </summary>
    protected override GH_Plane InstantiateT()
    {
      return new GH_Plane();
    }

    /// <summary>
    /// Only a boxed Plane value is wrapped directly; any other type yields null, which signals that
    /// no direct cast was possible.
    /// </summary>
    protected override GH_Plane PreferredCast(object data)
    {
      if (data is Plane)
        return new GH_Plane((Plane)data);

      // Can't fit data :(
      return null;
    }

    /// <summary>
    /// A null result from the plane getter is treated as a user cancel.
    /// </summary>
    protected override GH_GetterResult Prompt_Singular(ref GH_Plane value)
    {
      value = GH_PlaneGetter.GetPlane();

      if (value == null)
        return GH_GetterResult.cancel;

      return GH_GetterResult.success;
    }

    /// <summary>
    /// Both null and an empty list count as cancel, so success always comes with at least one
    /// picked plane.
    /// </summary>
    protected override GH_GetterResult Prompt_Plural(ref List<GH_Plane> values)
    {
      values = GH_PlaneGetter.GetPlanes();

      if (values == null || values.Count == 0)
        return GH_GetterResult.cancel;

      return GH_GetterResult.success;
    }

    #endregion

    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.secondary; }
    }

    protected override Bitmap Icon
    {
      get { return Resources.Res_ObjectIcons.Param_Plane_24x24; }
    }

    /// <summary>
    /// Builds the HTML help page from a title, a description and three remarks shown in black on
    /// white.
    /// </summary>
    protected internal override string HtmlHelp_Source()
      {
        var S = new GH_HtmlFormatter(this);
        S.Title = "Plane parameter";
        S.Description = "Represents a collection of Plane primitives. Planes are defined by an origin point and three axis vectors. They represent local coordinate-systems which are often used in transformation operations. <BR> " +
                        Environment.NewLine +
                        "Plane parameters are capable of storing persistent data. You can set the persistent records through the parameter menu.";

        S.ContactURI = "contact@vendor.example";
        S.AddRemark("Planes are previewed as small C-plane grid systems. The extent of these grids is always 1.0 in each direction, " +
                    "which could mean that the preview is far too small or way too big for your purposes. At present, there is no way to " +
                    "adjust the size of the preview widgets.",GH_HtmlFormatterPalette.Black,GH_HtmlFormatterPalette.White);
        S.AddRemark("Planes can instantiate themselves from a number of different data types. Anything that can be represented by " +
                    "a point can also be represented by a plane." +
                    "When confronted with point data (p), a new plane parallel to the World XY plane is created with the origin at (p). " +
                    "Planes can also be instantiated from planar curves and surfaces.",GH_HtmlFormatterPalette.Black,GH_HtmlFormatterPalette.White);
        S.AddRemark("If confronted with uncastable data, the parameter will contain an error message for each failed conversion",GH_HtmlFormatterPalette.Black,GH_HtmlFormatterPalette.White);
        return S.HtmlFormat();
      }

    #region IGH_PreviewObject Members

    public bool Hidden
    {
      get { return m_hidden; }
      set { m_hidden = value; }
    }

    /// <summary>
    /// Planes can be previewed.
    /// </summary>
    public bool IsPreviewCapable
    {
      get { return true; }
    }

    public BoundingBox ClippingBox
    {
      get
      {
        // Recomputed on every read through the base preview helper, so it follows the current data
        // without any caching here.
        return Preview_ComputeClippingBox();
      }
    }

    public void DrawViewportMeshes(IGH_PreviewArgs args)
    {
      //No meshes to draw.
    }

    /// <summary>
    /// Nothing is drawn when the tree is empty or the object is locked. The wire colour depends on
    /// whether the top-level attributes are selected, so selecting the owning object highlights its
    /// planes. Null and invalid entries are skipped one at a time, so one bad item does not stop
    /// the rest from drawing.
    /// </summary>
    public void DrawViewportWires(IGH_PreviewArgs args)
    {
      if (m_data.IsEmpty) return;
      if (Locked) return;

      GH_PreviewWireArgs Fargs = null;
      if (Attributes.GetTopLevel.Selected)
        Fargs = new GH_PreviewWireArgs(args.Viewport, args.Display, args.WireColour_Selected, args.DefaultCurveThickness);
      else
        Fargs = new GH_PreviewWireArgs(args.Viewport, args.Display, args.WireColour, args.DefaultCurveThickness);

      // Visits every item of every branch, so planes in all paths of the tree are drawn.
      foreach (List<GH_Plane> branch in m_data.Branches)
      foreach (GH_Plane branchPlane in branch)
      {
        if (branchPlane == null) continue;
        if (!branchPlane.IsValid) continue;

        branchPlane.DrawViewportWires(Fargs);
      }
    }

    #endregion IGH_PreviewObject

    #region IGH_BakeAwareObject Members

    public bool IsBakeCapable
    {
      get
      {
        // True as soon as the tree holds anything, even if every entry later turns out to be null.
        return !m_data.IsEmpty;
      }
    }

    /// <summary>
    /// Bake all preview-capable data.
    /// </summary>
    /// <param name="doc">Target document.</param>
    /// <param name="obj_ids">objects added representing input.</param>
    public void BakeGeometry(RhinoDoc doc, List<Guid> obj_ids)
    {
      // Passing null attributes makes the full overload fall back to the document defaults.
      BakeGeometry(doc, null, obj_ids);
    }

    /// <summary>
    /// Bake all preview-capable data.
    /// </summary>
    /// <param name="doc">Target document.</param>
    /// <param name="obj_ids">objects added representing input.</param>
    public void BakeGeometry(RhinoDoc doc, ObjectAttributes att, List<Guid> obj_ids)
    {
      // Each enumerated item is treated as IGH_BakeAwareData. Null items are skipped, and a Guid
      // is added to obj_ids only when that item reports a successful bake.
      if (att == null)
        att = doc.CreateDefaultAttributes();

      foreach (IGH_BakeAwareData dataBranch in m_data)
      {

        if (dataBranch == null) continue;
        Guid obj_guid;
        if (dataBranch.BakeGeometry(doc, att, out obj_guid))
          obj_ids.Add(obj_guid);
      }
    }

    #endregion IGH_BakeAwareObject

    public override Guid ComponentGuid
    {
      // Returns a constant Guid, so every instance reports the same type identity.
      get { return new Guid("{4F8984C4-7C7A-4d69-B0A2-183CBB330D20}"); }
    }

    /// <summary>
    /// Creates a PlaneSurface which passes through the input Plane, with dimensions equal to those of the input Box
    /// </summary>
    /// <param name="P">Plane through which the desired PlaneSurface passes</param>
    /// <param name="B">Box providing dimensions to the desired PlaneSurface</param>
    /// <returns>Returns the PlaneSurface</returns>
    public static PlaneSurface PlaneThroughBox(Plane P, BoundingBox B)
    {
      // Invalid input of either kind returns null instead of a surface.
      if (!P.IsValid) return null;
      if (!B.IsValid) return null;

      double[] u = new double[8], v = new double[8];

      // PointAt takes normalized box coordinates, so these eight calls project the eight box
      // corners onto the plane as (u,v) parameters.
      P.ClosestParameter(B.PointAt(0, 0, 0), out u[0], out v[0]);
      P.ClosestParameter(B.PointAt(1, 0, 0), out u[1], out v[1]);
      P.ClosestParameter(B.PointAt(1, 1, 0), out u[2], out v[2]);
      P.ClosestParameter(B.PointAt(0, 1, 0), out u[3], out v[3]);
      P.ClosestParameter(B.PointAt(0, 0, 1), out u[4], out v[4]);
      P.ClosestParameter(B.PointAt(1, 0, 1), out u[5], out v[5]);
      P.ClosestParameter(B.PointAt(1, 1, 1), out u[6], out v[6]);
      P.ClosestParameter(B.PointAt(0, 1, 1), out u[7], out v[7]);

      // Min slots start at double.MaxValue and max slots at double.MinValue, so the first corner
      // replaces both.
      double[] uTotal = new double[] { double.MaxValue, double.MinValue };
      double[] vTotal = new double[] { double.MaxValue, double.MinValue };

      for (int i = 0; i <= 7; i++)
      {
        uTotal[0] = Math.Min(uTotal[0], u[i]);
        uTotal[1] = Math.Max(uTotal[1], u[i]);

        vTotal[0] = Math.Min(vTotal[0], v[i]);
        vTotal[1] = Math.Max(vTotal[1], v[i]);
      }

      // Each interval is widened by 1 unit on both ends. For example, corners spanning u from -2
      // to 3 and v from 0 to 4 give intervals [-3,4] and [-1,5].
      PlaneSurface PS = new PlaneSurface(P, new Interval(uTotal[0] - 1, uTotal[1] + 1), new Interval(vTotal[0] - 1, vTotal[1] + 1));

      return PS;
    }

  }
}
