/*
 * Sums a list of vectors into one vector and reports that vector's length, as a Grasshopper
 * component. SolveInstance reads the list and a unitize flag. It drops null and invalid entries
 * into a working list, unitizing each survivor when asked. It then adds the survivors together,
 * starting from the zero vector.
 */
using System;
using Grasshopper.Kernel;
using System.Collections.Generic;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;

namespace VectorComponents.VectorComponents
{
  public class Component_MassVectorAddition_OBSOLETE_AS_WELL : GH_Component
  {
    public Component_MassVectorAddition_OBSOLETE_AS_WELL()
      : base("Mass Addition", "MassAdd", "Perform mass addition on a collection of vectors.", "Vector", "Vector")
    {
    }

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddVectorParameter("Vectors", "V", "Vectors to add", GH_ParamAccess.list);
      pManager.AddBooleanParameter("Unitize", "U", "Unitize vectors prior to addition", GH_ParamAccess.item, false);
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddVectorParameter("Vector", "V", "Total vector", GH_ParamAccess.item);
      pManager.AddNumberParameter("Length", "L", "Length of sum vector", GH_ParamAccess.item);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      var vectors = new List<GH_Vector>();
      var unitize = false;

      // If either input is missing, the solve ends with no outputs. An empty list does the same,
      // so an empty input produces no zero vector.
      if (!DA.GetDataList(0, vectors)) { return; }
      if (!DA.GetData(1, ref unitize)) { return; }
      if (vectors.Count == 0) { return; }
      
      var cleaned = new List<Vector3d>(vectors.Count);
      for (var i = 0; i <= vectors.Count-1; i++)
      {
        if (vectors[i] == null) { continue; }
        var vector = vectors[i].Value;
        if (!vector.IsValid) { continue; }
        // The Unitize result is ignored, so a zero-length vector stays in the list. Example: with
        // (1,0,0) and (0,2,0), unitized input gives (1,1,0), length about 1.414; without unitizing
        // it gives (1,2,0), length about 2.236.
        if (unitize) { vector.Unitize(); }
        cleaned.Add(vector);
      }

      var total = new Vector3d();
      for (var j = 0; j <= cleaned.Count-1; j++)
      {
        total += cleaned[j];
      }

      // If every entry was skipped, the outputs are the zero vector and length 0.
      DA.SetData(0, total);
      DA.SetData(1, total.Length);
    }

    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.hidden; }
    }

    protected override System.Drawing.Bitmap Icon
    {
      get { return Resources.VectorMassAddition_24x24; }
    }

    public override Guid ComponentGuid
    {
      get { return new Guid("{63F79E72-36C0-4489-A0C2-9DED0B9CA41F}"); }
    }
  }
}
