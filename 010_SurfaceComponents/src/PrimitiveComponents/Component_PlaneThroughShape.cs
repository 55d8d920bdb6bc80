using System;
using System.Collections.Generic;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

using Rhino;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;

namespace SurfaceComponents.PrimitiveComponents
{
  /// <summary>
  /// Component to make a plane surface larger than a given base geometry.
  /// </summary>
  public class Component_PlaneThroughShape : GH_Component
  {
    #region Private properties
    /// <summary>
    /// Holds the state of the Section Only menu toggle, and is stored in the file under
    /// "SectionLogic".
    /// </summary>
    private bool m_section;
    #endregion

    #region Constructor
    /// <summary>
    /// Initializes a new instance of the <see cref="Component_PlaneThroughShape" /> class.
    /// </summary>
    public Component_PlaneThroughShape()
      : base("Plane Through Shape", "PxS", "Make a rectangular surface that is larger than a given shape.", "Surface", "Primitive") { }
    #endregion

    #region Component framework
    /// <summary>
    /// Gets the Exposure of this instance, which is Primary and obscure.
    /// </summary>
    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.primary | GH_Exposure.obscure; }
    }

    /// <summary>
    /// Gets the unique ID for this component. Do not change this ID after release.
    /// </summary>
    public override Guid ComponentGuid
    {
      get { return new Guid(0xD8698126, 0x0E91, 0x4AE7, 0xBA, 0x05, 0x24, 0x90, 0x25, 0x85, 0x73, 0xEA); }
    }

    /// <summary>
    /// Registers the input parameters.
    /// </summary>
    /// <param name="pManager">The p manager.</param>
    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddPlaneParameter("Plane", "P", "Surface plane", GH_ParamAccess.item);
      pManager.AddGeometryParameter("Shape", "S", "Shape to exceed", GH_ParamAccess.item);
      pManager.AddNumberParameter("Inflate", "I", "Boundary inflation amount", GH_ParamAccess.item, 1.0);
    }

    /// <summary>
    /// Registers the output parameters.
    /// </summary>
    /// <param name="pManager">The p manager.</param>
    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddSurfaceParameter("Surface", "S", "Resulting planar surface", GH_ParamAccess.item);
    }
    #endregion
    
    #region Job
    /// <summary>
    /// This is the method that actually does the work.
    /// </summary>
    /// <param name="DA">The DA object can be used to retrieve data from input parameters and
    /// to store data in output parameters.</param>
    protected override void SolveInstance(IGH_DataAccess DA)
    {
      // Variable declaration
      double inflate = 0.0;
      Plane plane = Plane.Unset;
      IGH_GeometricGoo shape = null;

      if (!DA.GetData(0, ref plane)) return;
      if (!DA.GetData(1, ref shape)) return;
      if (!DA.GetData(2, ref inflate)) return;
      if (!plane.IsValid) return;
      if (!RhinoMath.IsValidDouble(inflate)) return;
      inflate = Math.Max(inflate, 0.0);

      // Reversed intervals act as empty extents. The first Min and Max update replaces both ends.
      Interval x = new Interval(double.MaxValue, double.MinValue);
      Interval y = new Interval(double.MaxValue, double.MinValue);

      // Calculate an oriented bounding box for the geometry
      bool sectioned = false;
      // Conversions are tried in a fixed order: curve, brep and mesh by primary conversion, then
      // the same three by secondary conversion. The first one that succeeds decides the method
      // used.
      if (SectionLogic)
      {
        // Section only
        Curve curve = null;
        Brep brep = null;
        Mesh mesh = null;

        if (GH_Convert.ToCurve(shape, ref curve, GH_Conversion.Primary))
        {
          // A failed section stops the solve with a warning. It does not fall back to the
          // whole-geometry extents.
          if (!CurveExtents(plane, curve, ref x, ref y))
          {
            AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Plane does not intersect shape");
            return;
          }
          sectioned = true;
        }
        else if (GH_Convert.ToBrep(shape, ref brep, GH_Conversion.Primary))
        {
          if (!BrepExtents(plane, brep, ref x, ref y))
          {
            AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Plane does not intersect shape");
            return;
          }
          sectioned = true;
        }
        else if (GH_Convert.ToMesh(shape, ref mesh, GH_Conversion.Primary))
        {
          if (!MeshExtents(plane, mesh, ref x, ref y))
          {
            AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Plane does not intersect shape");
            return;
          }
          sectioned = true;
        }
        else if (GH_Convert.ToCurve(shape, ref curve, GH_Conversion.Secondary))
        {
          if (!CurveExtents(plane, curve, ref x, ref y))
          {
            AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Plane does not intersect shape");
            return;
          }
          sectioned = true;
        }
        else if (GH_Convert.ToBrep(shape, ref brep, GH_Conversion.Secondary))
        {
          if (!BrepExtents(plane, brep, ref x, ref y))
          {
            AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Plane does not intersect shape");
            return;
          }
          sectioned = true;
        }
        else if (GH_Convert.ToMesh(shape, ref mesh, GH_Conversion.Secondary))
        {
          if (!MeshExtents(plane, mesh, ref x, ref y))
          {
            AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Plane does not intersect shape");
            return;
          }
          sectioned = true;
        }
      }

      // Also reached when Section Only is on but the shape converts to none of the three types.
      if (!sectioned)
      {
        // Total geometry
        BoundingBox bbox = shape.Boundingbox;
        foreach (Point3d pt in bbox.GetCorners())
        {
          double u;
          double v;
          plane.ClosestParameter(pt, out u, out v);

          x.T0 = Math.Min(x.T0, u);
          x.T1 = Math.Max(x.T1, u);

          y.T0 = Math.Min(y.T0, v);
          y.T1 = Math.Max(y.T1, v);
        }
      }

      // Inflate by user specified amount
      x.T0 -= inflate;
      x.T1 += inflate;
      y.T0 -= inflate;
      y.T1 += inflate;

      PlaneSurface result = new PlaneSurface(plane, x, y);
      DA.SetData(0, result);
    }

    /// <summary>
    /// Calculates the extents of the points in the UV domain of a plane.
    /// </summary>
    /// <param name="plane">The plane.</param>
    /// <param name="points">The points.</param>
    /// <param name="x">The x interval.</param>
    /// <param name="y">The y interval.</param>
    /// <returns></returns>
    private bool PointExtents(Plane plane, IEnumerable<Point3d> points, ref Interval x, ref Interval y)
    {
      if (points == null) return false;
      foreach (Point3d pt in points)
      {
        double u;
        double v;
        plane.ClosestParameter(pt, out u, out v);

        x.T0 = Math.Min(x.T0, u);
        x.T1 = Math.Max(x.T1, u);

        y.T0 = Math.Min(y.T0, v);
        y.T1 = Math.Max(y.T1, v);
      }

      return true;
    }

    /// <summary>
    /// Calculates the intersection extents of a curve to fit a plane.
    /// </summary>
    /// <param name="plane">The plane.</param>
    /// <param name="curve">The curve.</param>
    /// <param name="x">The x interval.</param>
    /// <param name="y">The y interval.</param>
    /// <returns></returns>
    private bool CurveExtents(Plane plane, Curve curve, ref Interval x, ref Interval y)
    {
      // Uses a fixed tolerance of 1e-06, not the document tolerance.
      var events = Intersection.CurvePlane(curve, plane, 1e-06);
      if (events == null || events.Count == 0) return false;

      var points = new List<Point3d>();
      foreach (var ccx in events)
        points.Add(ccx.PointA);
      
      return PointExtents(plane, points, ref x, ref y);
    }

    /// <summary>
    /// Calculates the intersection extents of a brep to fit a plane.
    /// </summary>
    /// <param name="plane">The plane.</param>
    /// <param name="brep">The brep.</param>
    /// <param name="x">The x interval.</param>
    /// <param name="y">The y interval.</param>
    /// <returns></returns>
    private bool BrepExtents(Plane plane, Brep brep, ref Interval x, ref Interval y)
    {
      Curve[] cxs;
      Point3d[] pts;
      Intersection.BrepPlane(brep, plane, 1e-06, out cxs, out pts);

      bool result = false;
      if (pts != null && pts.Length > 0)
        result = PointExtents(plane, pts, ref x, ref y);

      if (cxs != null && cxs.Length > 0)
      {
        result = true;
        foreach (Curve crv in cxs)
        {
          // The bounding box is taken in plane coordinates, so the X and Y of its corners are the
          // plane's u and v values directly.
          BoundingBox bbox = crv.GetBoundingBox(plane);
          foreach (Point3d pt in bbox.GetCorners())
          {
            x.T0 = Math.Min(x.T0, pt.X);
            x.T1 = Math.Max(x.T1, pt.X);

            y.T0 = Math.Min(y.T0, pt.Y);
            y.T1 = Math.Max(y.T1, pt.Y);
          }
        }
      }

      return result;
    }

    /// <summary>
    /// Calculates the intersection extents of a mesh to fit a plane.
    /// </summary>
    /// <param name="plane">The plane.</param>
    /// <param name="mesh">The mesh.</param>
    /// <param name="x">The x interval.</param>
    /// <param name="y">The y interval.</param>
    /// <returns></returns>
    private bool MeshExtents(Plane plane, Mesh mesh, ref Interval x, ref Interval y)
    {
      Polyline[] intersection = Intersection.MeshPlane(mesh, plane);
      if (intersection == null || intersection.Length == 0)
        return false;

      foreach (Polyline pl in intersection)
      {
        foreach (Point3d pt in pl)
        {
          double u;
          double v;
          plane.ClosestParameter(pt, out u, out v);

          x.T0 = Math.Min(x.T0, u);
          x.T1 = Math.Max(x.T1, u);

          y.T0 = Math.Min(y.T0, v);
          y.T1 = Math.Max(y.T1, v);
        }
      }

      return true;
    }
    #endregion
    
    #region User interaction

    /// <summary>
    /// Gets or sets a value indicating whether section curves are taken into account only or whole geometry.
    /// </summary>
    public bool SectionLogic
    {
      get { return m_section; }
      set
      {
        m_section = value;
        if (m_section)
        {
          Message = "Section";
        }
        else
          Message = "Total";
      }
    }

    /// <summary>
    /// Appends the additional component menu items.
    /// </summary>
    /// <param name="menu">The menu.</param>
    protected override void AppendAdditionalComponentMenuItems(System.Windows.Forms.ToolStripDropDown menu)
    {
      base.AppendAdditionalComponentMenuItems(menu);

      var item = GH_DocumentObject.Menu_AppendItem(menu, "Section Only",
        Menu_SectionClicked, true, SectionLogic);

      item.ToolTipText = "When checked only the intersection of the shape with the plane is considered";
    }

    /// <summary>
    /// Handles the Click event of the menu buttons.
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
    private void Menu_SectionClicked(Object sender, EventArgs e)
    {
      // The undo record is made before the change, so undo restores the previous mode.
      RecordUndoEvent("Section Only");
      SectionLogic = !SectionLogic;
      ExpireSolution(true);
    }

    /// <summary>
    /// Serializes this instance to a Grasshopper binary archive.
    /// </summary>
    /// <param name="writer">Serialization writer.</param>
    /// <returns>
    /// True on success, false on failure.
    /// </returns>
    public override bool Write(GH_IO.Serialization.GH_IWriter writer)
    {
      // The key must match the one used in Read. Files written before this key existed lack it, and
      // Read then keeps the current setting.
      writer.SetBoolean("SectionLogic", SectionLogic);
      return base.Write(writer);
    }

    /// <summary>
    /// Deserializes this instance from a Grasshopper binary archive.
    /// </summary>
    /// <param name="reader">Deserialization reader</param>
    /// <returns>
    /// True on success, false on failure.
    /// </returns>
    public override bool Read(GH_IO.Serialization.GH_IReader reader)
    {
      bool section = SectionLogic;
      reader.TryGetBoolean("SectionLogic", ref section);
      SectionLogic = section;
      return base.Read(reader);
    }
    #endregion

    /// <summary>
    /// Gets the icon.
    /// </summary>
    /// <value>
    /// The icon.
    /// </value>
    protected override System.Drawing.Bitmap Icon
    {
      get { return Resources.PlaneThroughShape_24x24; }
    }
  }
}
