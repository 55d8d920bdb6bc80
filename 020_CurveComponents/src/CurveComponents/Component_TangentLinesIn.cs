/*
 * Outputs the two internal (crossing) tangent lines between two coplanar circles, after the same
 * presence, validity and coplanarity checks as the external version. SolveInteriorTangents works
 * in a fixed setup: circle 0 at the origin of WorldXY and circle 1 on +X at the real center
 * distance. It then moves the lines into circle 0's plane and rotates them about its normal toward
 * circle 1's real center.
 */
using System;

using Grasshopper.Kernel;
using Rhino;
using Rhino.Geometry;

namespace CurveComponents
{
  public class Component_TangentLinesIn : GH_Component
  {
    public Component_TangentLinesIn()
      : base("Tangent Lines (In)", "TanIn", "Create internal tangent lines between circles", "Curve", "Primitive")
    { }

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddCircleParameter("Circle A", "A", "First base circle", GH_ParamAccess.item);
      pManager.AddCircleParameter("Circle B", "B", "Second base circle", GH_ParamAccess.item);
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddLineParameter("Tangent 1", "T1", "Primary interior tangent", GH_ParamAccess.item);
      pManager.AddLineParameter("Tangent 2", "T2", "Secondary interior tangent", GH_ParamAccess.item);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      Circle circleA = Circle.Unset, circleB = Circle.Unset;
      if (!DA.GetData(0, ref circleA)) return;
      if (!DA.GetData(1, ref circleB)) return;

      if (!circleA.IsValid) return;
      if (!circleB.IsValid) return;

      if (Math.Abs(circleA.Plane.DistanceTo(circleB.Center)) > 0.0001)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Input circles must be co-planar");
        return;
      }

      if (circleA.Plane.ZAxis.IsParallelTo(circleB.Plane.ZAxis, RhinoMath.ToRadians(1.0)) == 0)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Input circles must be co-planar");
        return;
      }

      Line tan1, tan2;
      string failure;
      if (SolveInteriorTangents(circleA, circleB, out tan1, out tan2, out failure))
      {
        DA.SetData(0, tan1);
        DA.SetData(1, tan2);
      }
      else
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, failure);
      }
    }

    /// <summary> Find internal tangents between circles. </summary>
    public static bool SolveInteriorTangents(Circle circle0, Circle circle1, out Line tan0, out Line tan1, out string failure)
    {
      tan0 = Line.Unset; tan1 = Line.Unset;
      failure = null;

      double r0 = circle0.Radius;
      double r1 = circle1.Radius;
      double distance = circle0.Center.DistanceTo(circle1.Center);
      // Internal tangents exist only when the circles are fully apart. Touching circles (sum of
      // radii equals distance) also fail, as does a zero center distance.
      if (r0 + r1 >= distance)
      {
        failure = "Circles A and B intersect, no internal tangents are possible";
        return false;
      }

      var c0 = new Circle(Plane.WorldXY, r0);
      var c1 = new Circle(Plane.WorldXY, r1); c1.Center = new Point3d(distance, 0.0, 0.0);
      // The tangent point on c0 lies at the angle whose cosine is (r0 + r1) / d. Example: r0 = r1
      // = 1 and d = 4 give cos 0.5, an angle of 60°, and tan0 from (0.5, 0.866) to (3.5, -0.866),
      // which crosses the axis at (2, 0).
      double cos_angle_t = (r1 + r0) / distance;
      // Clamping keeps Acos in its domain. After the separation check the ratio is already below
      // 1.
      if (cos_angle_t <= -1.0) { cos_angle_t = -1.0; }
      else if (cos_angle_t >= 1.0) { cos_angle_t = +1.0; }
      double angle_t_01 = Math.Acos(cos_angle_t);

      tan0.From = c0.PointAt(angle_t_01);
      tan0.To = c1.PointAt(Math.PI + angle_t_01);

      // The second tangent is the mirror image of the first across the X axis.
      tan1.From = c0.PointAt(-angle_t_01);
      tan1.To = c1.PointAt(Math.PI - angle_t_01);

      if (circle0.Plane != Plane.WorldXY)
      {  // Transform back.
        // The lines were built around the origin of WorldXY; this change of basis places them
        // relative to circle 0's plane.
        var world2circle0 = Transform.ChangeBasis(circle0.Plane, Plane.WorldXY);
        tan0.Transform(world2circle0);
        tan1.Transform(world2circle0);
      }

      double t0, t1;
      // Gives circle 1's center as coordinates along circle 0's plane X and Y axes; Atan2 turns
      // them into the angle from that X axis. A center at (0, 3) gives 90°.
      circle0.Plane.ClosestParameter(circle1.Center, out t0, out t1);
      if (t0 == 0.0 && t1 == 0.0)
      { // Nothing to rotate.
        return true;
      }
      var angle_t = Math.Atan2(t1, t0);
      // Rotation is about circle 0's normal through its center, turning the +X layout toward
      // circle 1.
      var rotate = Transform.Rotation(angle_t, circle0.Normal, circle0.Center);

      tan0.Transform(rotate);
      tan1.Transform(rotate);
      return true;
    }

    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.primary | GH_Exposure.obscure; }
    }

    public override Guid ComponentGuid
    {
      get { return new Guid("{E0168047-C46A-48c6-8595-2FB3D8574F23}"); }
    }

    protected override System.Drawing.Bitmap Icon
    {
      get { return CurveComponents.Properties.Resources.CircleTanTan2_24x24; }
    }
  }
}
