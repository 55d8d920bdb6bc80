/*
 * Computes the angle between two vectors in two Grasshopper components. A hidden one gives only
 * the unsigned 3D angle; the other adds an optional plane for a directed angle measured in that
 * plane. Both output the angle and its reflex, 2π minus the angle. The second component picks
 * Angle_3D or Angle_2D depending on whether a valid plane arrived. Each helper returns NaN and
 * fills the error string on failure, and SolveInstance turns that into an error message.
 */
using System;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino;
using Rhino.Geometry;

namespace VectorComponents.VectorComponents
{
  /// <summary>
  /// Obsolete without plane option
  /// </summary>
  public class Component_VectorAngle_OBSOLETE : GH_Component
  {
    public Component_VectorAngle_OBSOLETE()
      : base("Angle", "Angle", "Compute the angle between two vectors.", "Vector", "Vector")
    {
    }

    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.hidden; }
    }

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddVectorParameter("Vector A", "A", "First vector", GH_ParamAccess.item);
      pManager.AddVectorParameter("Vector B", "B", "Second vector", GH_ParamAccess.item);
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddNumberParameter("Angle", "A", "Angle (in radians) between vectors", GH_ParamAccess.item);
      pManager.AddNumberParameter("Reflex", "R", "Reflex angle (in radians) between vectors", GH_ParamAccess.item);
    }
    
    protected override void SolveInstance(IGH_DataAccess DA)
    {
      var va = Vector3d.Unset;
      var vb = Vector3d.Unset;

      if (!DA.GetData(0, ref va)) { return; }
      if (!DA.GetData(1, ref vb)) { return; }
      if (!va.IsValid) { return; }
      if (!vb.IsValid) { return; }

      // The non-short-circuit | runs both Unitize calls, so both vectors are normalized before the
      // check. If either is zero-length, the solve aborts with an error.
      if (!va.Unitize() | !vb.Unitize())
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Vector is zero-length");
        return;
      }

      var a = (va * vb);
      // Rounding can push the dot product of unit vectors just past ±1, where Math.Acos returns
      // NaN, so the value is clamped first.
      a = Math.Min(a, 1.0);
      a = Math.Max(a, -1.0);

      var f = Math.Acos(a);
      var r = 2.0*Math.PI - f;
      DA.SetData(0, new GH_Number(f));
      DA.SetData(1, new GH_Number(r));
    }

    protected override System.Drawing.Bitmap Icon
    {
      get { return Resources.VectorAngle_24x24; }
    }

    public override Guid ComponentGuid
    {
      get { return new Guid("{152A264E-FC74-40e5-88CC-D1A681CD09C3}"); }
    }
  }

  /// <summary>
  /// This is VectorAngle, with added plane support
  /// </summary>
  public class Component_VectorAngle : GH_Component
  {
    public Component_VectorAngle()
      : base("Angle", "Angle", "Compute the angle between two vectors.", "Vector", "Vector")
    {
    }

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddVectorParameter("Vector A", "A", "First vector", GH_ParamAccess.item);
      pManager.AddVectorParameter("Vector B", "B", "Second vector", GH_ParamAccess.item);
      pManager.AddPlaneParameter("Plane", "P", "Optional plane for 2D angle", GH_ParamAccess.item);
      pManager[2].Optional = true;
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddNumberParameter("Angle", "A", "Angle (in radians) between vectors", GH_ParamAccess.item);
      pManager.AddNumberParameter("Reflex", "R", "Reflex angle (in radians) between vectors", GH_ParamAccess.item);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      var va = Vector3d.Unset;
      var vb = Vector3d.Unset;

      if (!DA.GetData(0, ref va)) { return; }
      if (!DA.GetData(1, ref vb)) { return; }
      if (!va.IsValid) { return; }
      if (!vb.IsValid) { return; }

      // Exact equality takes a shortcut: identical vectors give 0 and 2π, and opposite ones give π
      // and π, whether or not a plane is supplied. Identical zero vectors also take this branch
      // before any length check runs.
      if (va == vb)
      {
        DA.SetData(0, 0);
        DA.SetData(1, 2.0*Math.PI);
        return;
      }
      if (va == -vb)
      {
        DA.SetData(0, Math.PI);
        DA.SetData(1, Math.PI);
        return;
      }

      var P = Plane.Unset;
      // The plane input is optional, so a false return is ignored. P then stays Unset, which fails
      // IsValid and selects the 3D path.
      DA.GetData(2, ref P);

      string str_error = null;
      var rad = double.NaN;

      if (!P.IsValid)
      {
        rad = Angle_3D(va, vb, ref str_error);
      }
      else
      {
        rad = Angle_2D(va, vb, P, ref str_error);
      }

      if (!RhinoMath.IsValidDouble(rad))
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, str_error);
        return;
      }

      DA.SetData(0, rad);
      DA.SetData(1, 2.0 * Math.PI - rad);
    }

    public static double Angle_3D(Vector3d A, Vector3d B, ref string str_error)
    {
      if (!A.Unitize())
      {
        str_error = "First vector is zero-length";
        return double.NaN;
      }

      if (!B.Unitize())
      {
        str_error = "Second vector is zero-length";
        return double.NaN;
      }

      // This uses the same clamping as the hidden component, for the same reason: it keeps
      // Math.Acos from returning NaN on rounding overshoot.
      var d = A * B;
      d = Math.Min(d, 1.0);
      d = Math.Max(d, -1.0);

      return Math.Acos(d);
    }

    public static double Angle_2D(Vector3d A, Vector3d B, Plane P, ref string str_error)
    {
      var pa = P.Origin + A;
      var pb = P.Origin + B;

      // Moving each vector's tip to its closest point on the plane and then subtracting the origin
      // projects the vectors into the plane. A vector perpendicular to the plane collapses to zero
      // here.
      pa = P.ClosestPoint(pa);
      pb = P.ClosestPoint(pb);

      var vA = pa - P.Origin;
      var vB = pb - P.Origin;
      if (!vA.Unitize())
      {
        str_error = "First vector is zero-length after projection onto the Plane";
        return double.NaN;
      }

      if (!vB.Unitize())
      {
        str_error = "Second vector is zero-length after projection onto the Plane";
        return double.NaN;
      }

      var d = vA * vB;
      d = Math.Min(d, 1.0);
      d = Math.Max(d, -1.0);

      var ang_rad = Math.Acos(d);

      // At 0 or π the cross product vanishes and gives no direction, so those cases return
      // directly.
      if (Math.Abs(ang_rad) < 1e-32) { return 0; }
      if (Math.Abs(ang_rad - Math.PI) < 1e-32) { return Math.PI; }

      var cross = Vector3d.CrossProduct(vA, vB);
      // If the cross product points along the plane normal, B lies counterclockwise from A when
      // seen from that side; otherwise the long way round is returned. Example on the world XY
      // plane: A=(1,0,0) and B=(0,1,0) give π/2, and swapping them gives 3π/2.
      if (P.ZAxis.IsParallelTo(cross) == 1) { return ang_rad; }
      return 2.0 * Math.PI - ang_rad;
    }

    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.tertiary | GH_Exposure.obscure; }
    }

    protected override System.Drawing.Bitmap Icon
    {
      get { return Resources.VectorAngle_24x24; }
    }

    public override Guid ComponentGuid
    {
      get { return new Guid("{B464FCCB-50E7-41bd-9789-8438DB9BEA9F}"); }
    }
  }
}
