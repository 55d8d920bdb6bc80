using System;
using Grasshopper.Kernel;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;

namespace CurveComponents
{
  public class Component_InCircle : GH_Component
  {
    /// <summary>
    /// Initializes a new instance of the Component_InCircle class.
    /// </summary>
    public Component_InCircle()
      : base("InCircle", "InCircle",
          "Create the incircle of a triangle.",
          "Curve", "Primitive")
    {
    }

    protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
    {
      pManager.AddPointParameter("Corner A", "A", "First corner of triangle", GH_ParamAccess.item);
      pManager.AddPointParameter("Corner B", "B", "Second corner of triangle", GH_ParamAccess.item);
      pManager.AddPointParameter("Corner C", "C", "Third corner of triangle", GH_ParamAccess.item);
    }

    protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
    {
      pManager.AddCircleParameter("Circle", "C", "Resulting circle", GH_ParamAccess.item);
      pManager.AddPlaneParameter("Plane", "P", "Circle plane", GH_ParamAccess.item);
      pManager.AddNumberParameter("Radius", "R", "Circle radius", GH_ParamAccess.item);

      // The plane output is hidden from preview because it sits on the incircle.
      pManager.HideParameter(1);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      /** Declare result variables. */
      Point3d A = Point3d.Unset;
      Point3d B = Point3d.Unset;
      Point3d C = Point3d.Unset;

      if (!DA.GetData(0, ref A))
      {
        return;
      }

      if (!DA.GetData(1, ref B))
      {
        return;
      }

      if (!DA.GetData(2, ref C))
      {
        return;
      }

      if (!A.IsValid) return;
      if (!B.IsValid) return;
      if (!C.IsValid) return;

      // AB and BC is the opposite convention to the one established
      // by this algorithm. Our AB angle is actually at B and not at C.
      Vector3d AB = (B - A);
      Vector3d BC = (C - B);
      Vector3d CA = (A - C);

      // Each side is checked before unitizing, since a zero-length side has no direction.
      if (AB.IsTiny(1e-10) || BC.IsTiny(1e-10) || CA.IsTiny(1e-10))
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Triangle is degenerate, solution is not possible");
        return;
      }
      // Parallel AB and BC mean all three corners lie on one line, so there is no incircle.
      if (AB.IsParallelTo(BC) != 0)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Triangle is degenerate, solution is not possible");
        return;
      }

      AB.Unitize();
      BC.Unitize();
      CA.Unitize();

      // The sum of two unit edge vectors bisects the angle between them; -CA points from A back
      // toward C. Each line is a bisector at a corner, and they meet at the incentre.
      Line AA = new Line(A, A + (-CA + AB));
      Line BB = new Line(B, B + (-AB + BC));
      double a, b;

      if (!Intersection.LineLine(AA, BB, out a, out b))
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Incircle center could not be solved");
        return;
      }

      Point3d center = AA.PointAt(a);
      // The normal follows the winding A, B, C, so reversing the corner order flips the circle
      // plane.
      Plane cplane = new Plane(center, Vector3d.CrossProduct(AB, BC));

      Line AC = new Line(A, B);
      // The radius is the distance from the centre to the infinite line through A and B, because
      // every side is tangent to the incircle.
      double radius = AC.DistanceTo(cplane.Origin, false);

      DA.SetData(0, new Circle(cplane, radius));
      DA.SetData(1, cplane);
      DA.SetData(2, radius);
    }
    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.secondary | GH_Exposure.obscure; }
    }

    /// <summary>
    /// Gets the unique ID for this component. Do not change this ID after release.
    /// </summary>
    public override Guid ComponentGuid
    {
      get { return new Guid("{28B1C4D4-AB1C-4309-ACCD-1B7A954ED948}"); }
    }

    /// <summary>
    /// Returns an image that represents the desired functionality of this component.
    /// </summary>
    protected override System.Drawing.Bitmap Icon
    {
      get { return Properties.Resources.InCircle_24x24; }
    }
  }
}
