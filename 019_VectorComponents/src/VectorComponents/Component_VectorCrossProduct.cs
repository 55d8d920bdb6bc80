/*
 * Computes the cross product of two vectors as a Grasshopper component, optionally unitizing the
 * result, and outputs both the vector and its length. All three inputs must arrive and both
 * vectors must be valid, otherwise nothing is output.
 */
using System;
using Grasshopper.Kernel;
using Rhino.Geometry;

namespace VectorComponents.VectorComponents
{
  public class Component_VectorCrossProduct : GH_Component
  {
    public Component_VectorCrossProduct()
      : base("Cross Product", "XProd", "Compute vector cross product.", "Vector", "Vector")
    {
    }

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddVectorParameter("Vector A", "A", "First vector", GH_ParamAccess.item);
      pManager.AddVectorParameter("Vector B", "B", "Second vector", GH_ParamAccess.item);
      pManager.AddBooleanParameter("Unitize", "U", "Unitize output", GH_ParamAccess.item, false);
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddVectorParameter("Vector", "V", "Cross product vector", GH_ParamAccess.item);
      pManager.AddNumberParameter("Length", "L", "Vector length", GH_ParamAccess.item);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      var va = Vector3d.Unset;
      var vb = Vector3d.Unset;
      var bUnitize = false;

      if (!DA.GetData(0, ref va)) { return; }
      if (!DA.GetData(1, ref vb)) { return; }
      if (!DA.GetData(2, ref bUnitize)) { return; }
      if (!va.IsValid) { return; }
      if (!vb.IsValid) { return; }

      // Order matters: A=(1,0,0) and B=(0,2,0) give (0,0,2), length 2, while swapping the inputs
      // gives (0,0,-2). Parallel inputs produce a zero vector.
      var result = Vector3d.CrossProduct(va, vb);
      // The Unitize result is ignored, so a zero cross product is not reported as an error.
      if (bUnitize) { result.Unitize(); }
      DA.SetData(0, result);
      // Length is taken after the optional unitize, so a non-zero unitized result reads 1, as with
      // (0,0,1) from the example above.
      DA.SetData(1, result.Length);
    }

    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.tertiary | GH_Exposure.obscure; }
    }

    protected override System.Drawing.Bitmap Icon
    {
      get { return Resources.VectorCrossProduct_24x24; }
    }

    public override Guid ComponentGuid
    {
      get { return new Guid("{2A5CFB31-028A-4b34-B4E1-9B20AE15312E}"); }
    }
  }
}
