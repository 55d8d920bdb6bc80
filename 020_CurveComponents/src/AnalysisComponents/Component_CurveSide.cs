using System;
using Grasshopper.Kernel;
using Rhino;
using Rhino.Geometry;

namespace AnalysisComponents
{
  /// <summary>
  /// Component that reports if a given point is to the left, right
  /// or coincident to the curve.
  /// </summary>
  public class Component_CurveSide : GH_Component
  {
    /// <summary>
    /// Initializes a new instance of the Component_CurveSide class.
    /// </summary>
    public Component_CurveSide()
      : base("Curve Side", "Side",
          "Find on which side of a curve a point exists",
          "Curve", "Analysis")
    {
    }

    /// <summary>
    /// Registers all the input parameters for this component.
    /// </summary>
    protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
    {
      pManager.AddCurveParameter("Curve", "C", "Base curve", GH_ParamAccess.item);
      pManager.AddPointParameter("Point", "P", "Point to measure.", GH_ParamAccess.item);
      pManager.AddPlaneParameter("Plane", "Pl", "Optional plane to measure in. If omitted, the curve plane will be used.", GH_ParamAccess.item);
      pManager[2].Optional = true;
    }

    /// <summary>
    /// Registers all the output parameters for this component.
    /// </summary>
    protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
    {
      pManager.AddIntegerParameter("Side", "S", "Side of curve on which point was found (-1=Left, 0=Coincident, +1=Right).", GH_ParamAccess.item);
      pManager.AddBooleanParameter("Left", "L", "Boolean indicating whether a point is to the left of the curve.", GH_ParamAccess.item);
      pManager.AddBooleanParameter("Right", "R", "Boolean indicating whether a point is to the right of the curve.", GH_ParamAccess.item);
    }

    /// <summary>
    /// This is the method that actually does the work.
    /// </summary>
    /// <param name="DA">The DA object is used to retrieve from inputs and store in outputs.</param>
    protected override void SolveInstance(IGH_DataAccess DA)
    {
      Curve crv = null;
      if (!DA.GetData(0, ref crv))
        return;

      Point3d pt = Point3d.Unset;
      if (!DA.GetData(1, ref pt))
        return;

      Plane plane = Plane.Unset;
      if (!DA.GetData(2, ref plane))
      {
        // Without a supplied plane, the curve's own plane is used, found within the document
        // tolerance; a curve that is not planar within it stops the solve with an error.
        if (!crv.TryGetPlane(out plane, DocumentTolerance()))
        {
          // This is fairly unlikely, but it could be if a non-planar curve is being used.
          AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Only planar curves can be used for left/right measurements.");
          return;
        }
      }

      // An invalid plane, supplied or found, ends the solve and leaves all three outputs empty.
      if (!plane.IsValid)
        return;

      double t;
      crv.ClosestPoint(pt, out t);
      Point3d cpt = crv.PointAt(t);

      // Check if the testpoint is on the curve, coincident with the closest point.
      if (cpt.DistanceTo(pt) < 1e-64)
      {
        DA.SetData(0, 0);
        DA.SetData(1, false);
        DA.SetData(2, false);
        return;
      }

      // Flatten the tangent vector to the measurement plane.
      Vector3d tn = crv.TangentAt(t);
      // Projecting onto the plane keeps the side test two-dimensional; a tangent that leaves the
      // plane would otherwise tilt the cross product.
      tn.Transform(Rhino.Geometry.Transform.PlanarProjection(plane));

      if (tn.IsTiny())
      {
        // Happens when the tangent is perpendicular to the measurement plane.
        // This requires a sophisticated analysis using surface normals, which
        // we will not perform at this point.
        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "The curve is (partially) perpendicular to the measurement plane.");
        DA.SetData(0, 0);
        DA.SetData(1, false);
        DA.SetData(2, false);
        return;
      }

      // The vector runs from the test point to the curve, so its cross product with the tangent
      // points along the plane normal on one side and against it on the other.
      Vector3d ipt = cpt - pt;
      Vector3d cross = Vector3d.CrossProduct(tn, ipt);
      if (!cross.IsValid)
      {
        DA.SetData(0, 0);
        DA.SetData(1, false);
        DA.SetData(2, false);
        return;
      }

      // With an angle tolerance of half pi, any cross product in the upper half-space counts as
      // parallel (+1) and any in the lower as antiparallel (-1); 0 only comes back for a vector
      // exactly at right angles to the normal.
      int side = cross.IsParallelTo(plane.ZAxis, RhinoMath.HalfPI);
      if (side == 0)
      {
        DA.SetData(0, 0);
        DA.SetData(1, false);
        DA.SetData(2, false);
      }
      else if (side == -1)
      {
        DA.SetData(0, -1);
        DA.SetData(1, true);
        DA.SetData(2, false);
      }
      else if (side == 1)
      {
        DA.SetData(0, 1);
        DA.SetData(1, false);
        DA.SetData(2, true);
      }
    }

    /// <summary>
    /// Gets the unique ID for this component. Do not change this ID after release.
    /// </summary>
    public override Guid ComponentGuid
    {
      // Saved definitions find this component by this ID.
      get { return new Guid("{BB2E13DA-09CA-43FD-BEF8-8D71F3653AF9}"); }
    }
    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.secondary | GH_Exposure.obscure; }
    }

    /// <summary>
    /// Returns an image that represents the desired functionality of this component.
    /// </summary>
    protected override System.Drawing.Bitmap Icon
    {
      get { return CurveComponents.Properties.Resources.CurveSide_24x24; }
    }
  }
}
