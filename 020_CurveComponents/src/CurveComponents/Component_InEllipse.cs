/*
 * Builds the Steiner inellipse of a triangle, which is the ellipse tangent to each side at its
 * midpoint. It starts from the incircle of an equilateral triangle with base 0–1 in world XY. A
 * scale and a shear map that triangle onto one with the same base length, height and apex offset
 * as ABC. A change of basis then carries it into the plane through A, B and C. These maps are
 * affine, so the incircle's midpoint tangencies carry over to the ellipse. The ellipse is output
 * together with the triangle's plane.
 */
using System;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;

namespace CurveComponents
{
  public class Component_InEllipse : GH_Component
  {
    public Component_InEllipse()
      : base("InEllipse", "InEllipse", "Create the inscribed ellipse (Steiner ellipse) of a triangle.", "Curve", "Primitive")
    {
    }

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddPointParameter("Corner A", "A", "First corner of triangle", GH_ParamAccess.item);
      pManager.AddPointParameter("Corner B", "B", "Second corner of triangle", GH_ParamAccess.item);
      pManager.AddPointParameter("Corner C", "C", "Third corner of triangle", GH_ParamAccess.item);
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddCurveParameter("Ellipse", "E", "Resulting ellipse", GH_ParamAccess.item);
      pManager.AddPlaneParameter("Plane", "P", "Ellipse plane", GH_ParamAccess.item);
      pManager.HideParameter(1);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      Point3d ptA = Point3d.Unset, ptB = Point3d.Unset, ptC = Point3d.Unset;
      if (!DA.GetData(0, ref ptA)) { return; }
      if (!DA.GetData(1, ref ptB)) { return; }
      if (!DA.GetData(2, ref ptC)) { return; }
      if (!ptA.IsValid) { return; }
      if (!ptB.IsValid) { return; }
      if (!ptC.IsValid) { return; }

      Line lineAB = new Line(ptA, ptB);
      // The plane has its origin at A, its x-axis toward B and C on its positive-y side, so local
      // x runs along AB and local y measures height.
      Plane plane = new Plane(ptA, ptB, ptC);

      double len = lineAB.Length;

      // Passing false measures distance to the infinite line through A and B, which is the
      // triangle's height from C.
      double height = lineAB.DistanceTo(ptC, false);
      double param = lineAB.ClosestParameter(ptC);
      // param is how far C's foot lies from the midpoint of AB along AB. For A=(0,0), B=(4,0),
      // C=(3,2): t = 0.75, and param = (0.75 − 0.5) * 4 = 1.
      param = (param - 0.5) * len;

      // Divides by √(3/4), the apex height of the unit equilateral triangle, so the apex reaches
      // the target height; in the example the y factor is 2 / 0.866 ≈ 2.309. The zero z factor
      // flattens the result into XY.
      Transform scale = Transform.Scale(Plane.WorldXY, len, height / Math.Sqrt(3.0 / 4.0), 0);
      // The shear moves a point at height h sideways by param·h/height, so the apex (2, 2) in the
      // example lands at (3, 2), which is C.
      Transform shear = Transform.Shear(Plane.WorldXY, Vector3d.XAxis, new Vector3d(param / height, 1, 0), Vector3d.ZAxis);
      Transform basis = Transform.ChangeBasis(plane, Plane.WorldXY);

      // tan(π/6)/2 ≈ 0.2887 is the inradius of an equilateral triangle with side 1, and its
      // incenter sits at (0.5, r).
      double radius = Math.Tan(Math.PI / 6.0) / 2.0;
      Circle inCircle = new Circle(new Point3d(1.0 / 2.0, radius, 0.0), radius);

      // The circle becomes a NURBS curve so that the non-uniform scale and the shear give an exact
      // ellipse.
      Curve ellipse = new ArcCurve(inCircle).ToNurbsCurve();
      // The order matters: scale and shear act in world XY, and only then does the basis change
      // move the result onto the triangle's plane.
      ellipse.Transform(scale);
      ellipse.Transform(shear);
      ellipse.Transform(basis);

      DA.SetData(0, new GH_Curve(ellipse));
      DA.SetData(1, new GH_Plane(plane));
    }

    public override GH_Exposure Exposure
    {
      get
      {
        return GH_Exposure.secondary | GH_Exposure.obscure;
      }
    }

    public override Guid ComponentGuid
    {
      get
      {
        return new Guid("{679A9C6A-AB97-4c20-B02C-680F9A9A1A44}");
      }
    }

    protected override System.Drawing.Bitmap Icon
    {
      get
      {
        return Properties.Resources.SteinerEllipse_24x24;
      }
    }
  }
}
