/*
 * Computes the dot product of two vectors as a Grasshopper component. It can optionally unitize
 * both inputs first, which turns the result into the cosine of the angle between them. All three
 * inputs must arrive and both vectors must be valid, otherwise nothing is output.
 */
using System;
using Grasshopper.Kernel;
using Rhino.Geometry;

namespace VectorComponents.VectorComponents
{
  public class Component_VectorDotProduct : GH_Component
  {
    public Component_VectorDotProduct()
      : base("Dot Product", "DProd", "Compute vector dot product.", "Vector", "Vector")
    {
    }

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddVectorParameter("Vector A", "A", "First vector", GH_ParamAccess.item);
      pManager.AddVectorParameter("Vector B", "B", "Second vector", GH_ParamAccess.item);
      pManager.AddBooleanParameter("Unitize", "U", "Unitize input", GH_ParamAccess.item, false);
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddNumberParameter("Dot product", "D", "Vector dot product", GH_ParamAccess.item);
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

      // Unitize changes only the local struct copies. Its result is ignored, so a zero-length
      // input is not reported as an error.
      if (bUnitize) {
        va.Unitize();
        vb.Unitize();
      }

      // Example: (3,0,0) and (1,1,0) give 3, or about 0.707 when unitized.
      DA.SetData(0, va*vb);
    }

    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.tertiary | GH_Exposure.obscure; }
    }

    protected override System.Drawing.Bitmap Icon
    {
      get { return Resources.VectorDotProduct_24x24; }
    }

    public override Guid ComponentGuid
    {
      get { return new Guid("{43B9EA8F-F772-40f2-9880-011A9C3CBBB0}"); }
    }
  }
}
