/*
 * Welds mesh vertices across creases up to a threshold angle and outputs the welded mesh, reading
 * that angle in degrees or in radians according to the setting of the Angle input.
 */
using System;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Rhino;
using Rhino.Geometry;

namespace SurfaceComponents.MeshComponents
{
  public class Component_MeshWeld : GH_Component
  {
    public Component_MeshWeld()
      : base("Weld Mesh", "Weld", "Weld (merge) creases in a mesh", "Mesh", "Util")
    { }

    protected override System.Drawing.Bitmap Icon => Resources.MeshWeld_24x24;

    public override Guid ComponentGuid => new Guid("{9F6D85C9-1143-4538-BCA7-69DCB11A74EF}");

    public override GH_Exposure Exposure => GH_Exposure.tertiary | GH_Exposure.obscure;

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddMeshParameter("Mesh", "M", "Mesh to weld", GH_ParamAccess.item);
      // The default is 180 degrees, stored in radians.
      pManager.AddAngleParameter("Angle", "A", "Weld angle", GH_ParamAccess.item, RhinoMath.ToRadians(180));
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddMeshParameter("Result", "R", "Welded mesh", GH_ParamAccess.item);
    }

    private bool m_degrees;
    /// <summary>
    /// Reading UseDegrees here, once before the solve runs, lets each SolveInstance call convert
    /// the angle the same way.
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
      // In degree mode, an input of 180 becomes pi radians before welding.
      if (m_degrees) angle = RhinoMath.ToRadians(angle);
      mesh.Weld(angle);
      DA.SetData(0, mesh);
    }
  }
}
