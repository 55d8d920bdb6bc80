/*
 * Builds the circle that passes through three input points, and outputs it together with its plane
 * and radius. The solve stops without output if any input is missing or unset. An invalid circle
 * from the three-point constructor is reported as an error about collinear points.
 */
using System;
using Grasshopper.Kernel;
using Rhino.Geometry;

namespace CurveComponents
{
  public class Component_Circle3Pt : GH_Component
  {
    /// <summary>
    /// Initializes a new instance of the Component_Circle3Pt class.
    /// </summary>
    public Component_Circle3Pt()
      : base("Circle 3Pt", "Circle",
          "Create a circle defined by three points.",
          "Curve", "Primitive")
    {
    }

    protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
    {
      pManager.AddPointParameter("Point A", "A", "First point on circle", GH_ParamAccess.item);
      pManager.AddPointParameter("Point B", "B", "Second point on circle", GH_ParamAccess.item);
      pManager.AddPointParameter("Point C", "C", "Third point on circle", GH_ParamAccess.item);
    }

    protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
    {
      pManager.AddCircleParameter("Circle", "C", "Resulting circle", GH_ParamAccess.item);
      pManager.AddPlaneParameter("Plane", "P", "Circle plane", GH_ParamAccess.item);
      pManager.AddNumberParameter("Radius", "R", "Circle radius", GH_ParamAccess.item);

      // Output 1 is the plane. It is hidden so that, by default, only the circle is previewed.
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

      // Unset points fail IsValid. Without these checks, a Point3d.Unset default could reach the
      // circle constructor.
      if (!A.IsValid) return;
      if (!B.IsValid) return;
      if (!C.IsValid) return;

      // Collinear or coincident points have no circle through all three. The validity check below
      // treats any invalid result as that case and outputs nothing.
      Circle result = new Circle(A, B, C);
      if (!result.IsValid)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Points should not be co-linear");
        return;
      }

      // The output indices follow the registration order: circle, plane, radius.
      DA.SetData(0, result);
      DA.SetData(1, result.Plane);
      DA.SetData(2, result.Radius);
    }

    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.secondary; }
    }

    /// <summary>
    /// Gets the unique ID for this component. Do not change this ID after release.
    /// </summary>
    public override Guid ComponentGuid
    {
      get { return new Guid("{47886835-E3FF-4516-A3ED-1B419F055464}"); }
    }

    /// <summary>
    /// Returns an image that represents the desired functionality of this component.
    /// </summary>
    protected override System.Drawing.Bitmap Icon
    {
      get { return Properties.Resources.Circle3Pt_24x24; }
    }
  }
}
