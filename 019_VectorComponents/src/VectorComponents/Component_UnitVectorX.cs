/*
 * Outputs the world X axis scaled by a numeric factor, as a Grasshopper component with one number
 * input defaulting to 1.0 and one vector output.
 */
using System;
using Grasshopper.Kernel;
using Rhino;
using Rhino.Geometry;

namespace VectorComponents.VectorComponents
{
  public class Component_UnitVectorX : GH_Component
  {
    public Component_UnitVectorX()
      : base("Unit X", "X", "Unit vector parallel to the world {x} axis.", "Vector", "Vector")
    {
    }

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddNumberParameter("Factor", "F", "Unit multiplication", GH_ParamAccess.item, 1.0);
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddVectorParameter("Unit vector", "V", "World {x} vector", GH_ParamAccess.item);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      var d = double.NaN;

      if (!DA.GetData(0, ref d)) { return; }
      // A non-finite or unset factor leaves the output empty rather than producing an invalid
      // vector.
      if (!RhinoMath.IsValidDouble(d)) { return; }

      // A factor of -2.5 gives (-2.5, 0, 0); negative factors flip the direction and zero gives
      // the zero vector.
      DA.SetData(0, Vector3d.XAxis * d);
    }

    protected override System.Drawing.Bitmap Icon
    {
      get { return Resources.UnitVectorX_24x24; }
    }

    public override Guid ComponentGuid
    {
      get { return new Guid("{79F9FBB3-8F1D-4d9a-88A9-F7961B1012CD}"); }
    }

    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.secondary | GH_Exposure.obscure; }
    }
  }
}
