/*
 * Outputs the world Y axis scaled by a numeric factor, as a Grasshopper component with one number
 * input defaulting to 1.0 and one vector output.
 */
using System;
using Grasshopper.Kernel;
using Rhino;
using Rhino.Geometry;

namespace VectorComponents.VectorComponents
{
  public class Component_UnitVectorY : GH_Component
  {
    public Component_UnitVectorY()
      : base("Unit Y", "Y", "Unit vector parallel to the world {y} axis.", "Vector", "Vector")
    {
    }

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddNumberParameter("Factor", "F", "Unit multiplication", GH_ParamAccess.item, 1.0);
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddVectorParameter("Unit vector", "V", "World {y} vector", GH_ParamAccess.item);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      var d = double.NaN;

      if (!DA.GetData(0, ref d)) { return; }
      // A non-finite or unset factor leaves the output empty rather than producing an invalid
      // vector.
      if (!RhinoMath.IsValidDouble(d)) { return; }

      // A factor of 3 gives (0, 3, 0); negative factors flip the direction and zero gives the zero
      // vector.
      DA.SetData(0, Vector3d.YAxis * d);
    }

    protected override System.Drawing.Bitmap Icon
    {
      get { return Resources.UnitVectorY_24x24; }
    }

    public override Guid ComponentGuid
    {
      get { return new Guid("{D3D195EA-2D59-4ffa-90B1-8B7FF3369F69}"); }
    }

    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.secondary | GH_Exposure.obscure; }
    }
  }
}
