/*
 * Unwelds mesh edges whose crease angle passes a threshold, reading that angle in degrees or in
 * radians according to the setting of the Angle input.
 */
using System;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Rhino;
using Rhino.Geometry;

namespace SurfaceComponents.MeshComponents
{
  public class Component_MeshUnweld : GH_Component
  {
    public Component_MeshUnweld()
      : base("Unweld Mesh", "Unweld", "Unweld (split) creases in a mesh", "Mesh", "Util")
    { }

    protected override System.Drawing.Bitmap Icon => Resources.MeshUnweld_24x24;

    public override Guid ComponentGuid => new Guid("{47814A17-CA9E-4305-9400-3A9C8D71C19D}");

    public override GH_Exposure Exposure => GH_Exposure.tertiary | GH_Exposure.obscure;

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddMeshParameter("Mesh", "M", "Mesh to unweld", GH_ParamAccess.item);
      // The default is 90 degrees, stored in radians.
      pManager.AddAngleParameter("Angle", "A", "Unweld angle", GH_ParamAccess.item, RhinoMath.ToRadians(90));
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddMeshParameter("Result", "R", "Unwelded mesh", GH_ParamAccess.item);
    }

    private bool m_degrees;
    /// <summary>
    /// The degrees setting is read once per solution, before any SolveInstance call, so
    /// SolveInstance can convert the angle without touching the parameter.
    /// </summary>
    protected override void BeforeSolveInstance()
    {
      var p = Params.Input[1] as Param_Number;
      m_degrees = p.UseDegrees;
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      Mesh mesh = null;
      double angle = 0.0;
      DA.GetData(0, ref mesh);
      DA.GetData(1, ref angle);
      // RhinoCommon expects radians, so a degree input of 45 becomes about 0.785.
      if (m_degrees) angle = RhinoMath.ToRadians(angle);
      mesh.Unweld(angle, true);
      DA.SetData(0, mesh);
    }
  }
}
