using System;
using System.Drawing;

using Rhino.Geometry;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

using XformComponents.Properties;

namespace LinearXForms
{
  /// <summary>
  /// Represents the Mirror Curve component.
  /// </summary>
  public class Component_MirrorCurve_OBSOLETE : GH_Component
  {
    #region (constructor)
    /// <summary>
    /// Initializes a new instance of the Mirror Curve class.
    /// </summary>
    public Component_MirrorCurve_OBSOLETE()
      : base("Mirror Curve", "Mirror", "Mirror a point in a curve.", "Transform", "Morph")
    {
    }

    /// <summary>
    /// Gets the exposure of this component.
    /// </summary>
    public override GH_Exposure Exposure
    {
      // Hidden keeps this component available only to older documents.
      get { return GH_Exposure.hidden; }
    }
    #endregion

    #region (registration)
    /// <summary>
    /// Registers all the input parameters for this component.
    /// </summary>
    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddPointParameter("Point", "P", "Points to mirror", GH_ParamAccess.item);
      pManager.AddCurveParameter("Curve", "C", "Mirror curve", GH_ParamAccess.item);
      pManager.AddBooleanParameter("Tangent", "T", "Mirror tangent (if true, mirror behaviour extends beyond curve ends)", GH_ParamAccess.item, true);
    }

    /// <summary>
    /// Registers all the output parameters for this component.
    /// </summary>
    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddPointParameter("Point", "P", "Mirrored point", GH_ParamAccess.item);
      pManager.AddNumberParameter("Distance", "D", "Mirror distance", GH_ParamAccess.item);
    }
    #endregion

    #region (solution)
    /// <summary>
    /// This is the method that actually does the work.
    /// </summary>
    /// <param name="DA">The DA object is used to retrieve from inputs and store in outputs.</param>
    protected override void SolveInstance(IGH_DataAccess DA)
    {
      // Initialize local variables.
      Point3d Point = Point3d.Unset;
      Rhino.Geometry.Curve Curve = null;
      bool Tangent = true;

      // Retrieve input parameters.
      if (!DA.GetData(0, ref Point)) return;
      if (!DA.GetData(1, ref Curve)) return;
      if (!DA.GetData(2, ref Tangent)) return;

      // Abort if input parameters are invalid.
      if (!Point.IsValid) return;
      // This check rejects an invalid curve before the closest-point query.
      if (!Curve.IsValid) return;

      // Find closest points.
      double T;
      // T is the curve parameter of the closest point. A failure is reported as an error.
      if (!Curve.ClosestPoint(Point, out T))
      {
        this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Curve closest point operation failed");
        return;
      }

      Point3d Closest = Curve.PointAt(T);

      // With Tangent on, the mirror uses the tangent line at T, extended infinitely, so points
      // beyond the curve ends still reflect perpendicularly.
      if (Tangent)
      {
        // Mirror tangent behaviour
        Vector3d Ct = Curve.TangentAt(T);
        Line Alt = new Line(Closest, Closest + Ct);
        // Passing false leaves the line unbounded, so the foot point can lie outside the segment.
        Closest = Alt.ClosestPoint(Point, false);

        // Mirror
        Point3d Mirrored = Closest + (Closest - Point);
        DA.SetData(0, Mirrored);
        DA.SetData(1, Point.DistanceTo(Mirrored));
      }
      else
      {
        // Mirror
        Point3d Mirrored = Closest + (Closest - Point);
        DA.SetData(0, Mirrored);
        DA.SetData(1, Point.DistanceTo(Mirrored));
      }
    }
    #endregion

    #region (other overrides)
    /// <summary>
    /// Gets the unique ID for this component. Do not change this ID after release.
    /// </summary>
    public override Guid ComponentGuid
    {
      get { return new Guid("{F8452DC8-AEA6-4654-A72F-C0FD62626D36}"); }
    }

    /// <summary>
    /// Gets the component icon
    /// </summary>
    protected override System.Drawing.Bitmap Icon
    {
      get { return Resources.CurveMirror_24x24; }
    }
    #endregion
  }
}
