using System;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino;
using Rhino.Geometry;

namespace SurfaceComponents.AnalysisComponents
{
  /// <summary>
  /// Component to Evaluate a Box plane at normalised uvw coordinates
  /// </summary>
  public class Component_EvaluateBox : GH_Component
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="Component_EvaluateBox"/> class.
    /// </summary>
    public Component_EvaluateBox()
      : base("Evaluate Box", "Box", "Evaluate a box in normalised {UVW} space.", "Surface", "Analysis")
    {
    }

    /// <summary>
    /// Adds input params.
    /// </summary>
    /// <param name="pManager"></param>
    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddBoxParameter("Box", "B", "Base box", GH_ParamAccess.item);
      pManager.AddNumberParameter("U parameter", "U", "{u} parameter (values between 0.0 and 1.0 are inside the box)", GH_ParamAccess.item, 0.5);
      pManager.AddNumberParameter("V parameter", "V", "{v} parameter (values between 0.0 and 1.0 are inside the box)", GH_ParamAccess.item, 0.5);
      pManager.AddNumberParameter("W parameter", "W", "{w} parameter (values between 0.0 and 1.0 are inside the box)", GH_ParamAccess.item, 0.5);
    }

    /// <summary>
    /// Adds output params.
    /// </summary>
    /// <param name="pManager"></param>
    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddPlaneParameter("Plane", "Pl", "Plane at {uvw} coordinate", GH_ParamAccess.item);
      pManager.AddPointParameter("Point", "Pt", "Point at {uvw} coordinate", GH_ParamAccess.item);
      pManager.AddBooleanParameter("Include", "I", "True if point is inside or on box", GH_ParamAccess.item);
    }

    /// <summary> 
    /// This is the method that actually does the work.
    /// </summary>
    /// <param name="DA">Data Access object.</param>
    protected override void SolveInstance(IGH_DataAccess DA)
    {
      // Initialize
      Box box = Box.Unset;
      // NaN start values, together with the checks below, stop a missing number from being
      // evaluated.
      double u = double.NaN;
      double v = double.NaN;
      double w = double.NaN;

      // Pull input
      if (!DA.GetData(0, ref box)) { return; }
      if (!DA.GetData(1, ref u)) { return; }
      if (!DA.GetData(2, ref v)) { return; }
      if (!DA.GetData(3, ref w)) { return; }

      // Do some quick-checks
      if (!box.IsValid) { return; }
      if (!RhinoMath.IsValidDouble(u)) { return; }
      if (!RhinoMath.IsValidDouble(v)) { return; }
      if (!RhinoMath.IsValidDouble(w)) { return; }

      // Check if the normalized parameters lie inside the 0-1 range:
      bool includes = true;
      // The inclusion test runs on the normalised values before they are overwritten below. Values
      // of exactly 0 or 1 count as inside.
      if (u < 0 || u > 1 || v < 0 || v > 1 || w < 0 || w > 1) { includes = false; }

      // Convert possibly normalized {uvw} coordinates to an unbounded scale
      u = box.X.ParameterAt(u);
      v = box.Y.ParameterAt(v);
      w = box.Z.ParameterAt(w);

      // Compute the plane at the {uvw} coordinate
      Plane origin = box.Plane;
      // The point is found in plane coordinates, and the box orientation is kept with only the
      // origin moved.
      origin.Origin = origin.PointAt(u, v, w);

      // All done: Set output
      DA.SetData(0, origin);
      DA.SetData(1, origin.Origin);
      DA.SetData(2, includes);
    }

    /// <summary>
    /// The exposure level lets the user pick which components should be exposed in the Grasshopper toolbar.
    /// </summary>
    public override GH_Exposure Exposure => GH_Exposure.primary | GH_Exposure.obscure;
    public override Guid ComponentGuid => new Guid("{13B40E9C-3AED-4669-B2E8-60BD02091421}");
    protected override System.Drawing.Bitmap Icon => Resources.EvaluateBox_24x24;
  }
}
