using System;
using System.Collections.Generic;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;

namespace CurveComponents
{
  /// <summary>
  /// Component that is meant to chain arcs around a list of centre points. At present it only
  /// outputs the supporting circles.
  /// </summary>
  public class Component_SwingArc : GH_Component
  {
    #region Constructor
    /// <summary>
    /// Each implementation of GH_Component must provide a public 
    /// constructor without any arguments.
    /// Category represents the Tab in which the component will appear, 
    /// Subcategory the panel.
    /// </summary>
    public Component_SwingArc()
      : base("Swing Arc", "Swing",
          "Create a polycurve consisting of arcs defined by center points.",
          "Curve", "Spline")
    {
    }
    #endregion

    #region Input and output
    /// <summary>
    /// Registers all the input parameters for this component.
    /// </summary>
    protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
    {
      pManager.AddPointParameter("Centers", "C", "Center points for swing arc segments", Grasshopper.Kernel.GH_ParamAccess.list);
      pManager.AddPlaneParameter("Plane", "P", "Optional plane for swing arc solution. " +
        "If omitted, the best fit plane is used.", GH_ParamAccess.item);
      pManager.AddNumberParameter("Radius", "R", "Radius for first swing segment", GH_ParamAccess.item);
      // Only the plane is optional. The centres and the radius must be supplied or the solve
      // stops.
      pManager[1].Optional = true;
    }
    /// <summary>
    /// Registers all the output parameters for this component.
    /// </summary>
    protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
    {
      pManager.AddCurveParameter("Curve A", "A", "First resulting swing arc curve", GH_ParamAccess.item);
      pManager.AddCurveParameter("Curve B", "B", "Second resulting swing arc curve", GH_ParamAccess.item);
      pManager.AddCircleParameter("Circles", "C", "Tangent circles that define the swing curves", GH_ParamAccess.list);
      pManager.HideParameter(2);
    }
    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.hidden; }
    }

    #endregion

    #region Main calculation
    /// <summary>
    /// This is the method that actually does the work.
    /// </summary>
    protected override void SolveInstance(IGH_DataAccess DA)
    {
      List<GH_Point> ghpt = new List<GH_Point>();
      if (!DA.GetDataList(0, ghpt)) return;
      List<Sphere> circles = null;
      // Null entries are dropped first, so the count check that follows sees only real points.
      ghpt = DA.Util_RemoveNullRefs(ghpt);
      if (!DA.Util_EnsureNonNullCount(ghpt, 2))
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Insufficient points for a Swing curve, you need at least 2");
      } else
      {
        double radius = double.NaN;
        if (!DA.GetData(2, ref radius)) return;
        // The radius sign is ignored: -2 and 2 give the same result.
        radius = Math.Abs(radius);
        if (radius < 1e-16)
        {
          AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Radius cannot be zero");
        } else
        {
          GH_Plane ghplane = null;
          DA.GetData(1, ref ghplane);
          circles = BaseSpheres(ghpt, radius);
        }
      }
      // circles stays null on either error path, so output 2 is set to nothing in that case.
      DA.SetDataList(2, circles == null ? null : circles.ConvertAll(s => new Circle(s.EquitorialPlane, s.Radius)));
    }

    /// <summary>
    /// Each sphere after the first is centred on the next point and sized to touch the previous
    /// sphere. Example: centres (0,0,0) and (5,0,0) with r0 = 2: the closest point is (2,0,0), so
    /// the second radius is 3. Requires pts to contain at least one point.
    /// </summary>
    private List<Sphere> BaseSpheres(List<GH_Point> pts, double r0)
    {
      List<Sphere> circles = new List<Sphere>(pts.Count);

      Sphere previous = new Sphere(pts[0].Value, r0);
      circles.Add(previous);

      for (int i = 1; i < pts.Count; i++)
      {
        // ClosestPoint on the previous sphere gives the touching point used to size the next
        // sphere.
        Point3d cp = previous.ClosestPoint(pts[i].Value);
        previous = new Sphere(pts[i].Value, pts[i].Value.DistanceTo(cp));
        circles.Add(previous);
      }

      return circles;
    }
    #endregion

    /// <summary>
    /// Provides an Icon for the component.
    /// </summary>
    protected override System.Drawing.Bitmap Icon
    {
      get
      {
        return null;
      }
    }

    /// <summary>
    /// Gets the unique ID for this component. Do not change this ID after release.
    /// </summary>
    public override Guid ComponentGuid
    {
      get { return new Guid("{3EDC4FBD-24C6-43de-AAA8-5BDF0704373D}"); }
    }
  }
}
