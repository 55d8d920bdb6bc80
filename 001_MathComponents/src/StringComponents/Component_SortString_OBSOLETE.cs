/*
 * Does the same keys-and-values text sort as the culture-aware Sort Text component, but has no
 * Culture input, so comparisons follow whatever culture the current thread already has. It
 * registers under its own GUID and is hidden from the toolbar, while a component with this GUID
 * still solves in the usual way.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using MathComponents.Properties;

// ReSharper disable once CheckNamespace
namespace MathComponents.StringComponents
{
  public class Component_SortString_OBSOLETE : GH_Component
  {
    public Component_SortString_OBSOLETE()
      : base("Sort Text", "TSort", "Sort a collection of text fragments", "Sets", "Text")
    {
    }

    public override GH_Exposure Exposure
    {
      // Hidden exposure keeps this component off the toolbar panel.
      get { return GH_Exposure.hidden; }
    }
    public override Guid ComponentGuid
    {
      get { return new Guid("{1FF80A00-1B1D-4fb3-926A-0C246261FC55}"); }
    }
    protected override System.Drawing.Bitmap Icon
    {
      get { return Resources.SortString_24x24; }
    }

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddTextParameter("Keys", "K", "Text fragments to sort (sorting key)", GH_ParamAccess.list);
      pManager.AddGenericParameter("Values", "V", "Optional values to sort synchronously", GH_ParamAccess.list);
      pManager[1].Optional = true;
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddTextParameter("Keys", "K", "Sorted text fragments", GH_ParamAccess.list);
      pManager.AddGenericParameter("Values", "V", "Sorted values", GH_ParamAccess.list);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      var keys = new List<string>();
      var values = new List<IGH_Goo>();

      if (!DA.GetDataList(0, keys)) { return; }
      DA.GetDataList(1, values);
      // With no keys, both outputs stay unset.
      if (keys.Count == 0) { return; }

      // Mismatched non-empty values, such as 4 keys and 3 values, raise an error and are dropped,
      // and the keys are still sorted on their own.
      if (values.Count > 0 && values.Count != keys.Count)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "You must supply equal amounts of keys and values");
        values.Clear();
      }

      if (values.Count == 0)
      {
        // List.Sort uses the default string comparer, which compares under the thread's current
        // culture.
        keys.Sort();
        DA.SetDataList(0, keys);
        DA.SetDataList(1, new List<IGH_Goo>());
      }
      else
      {
        var keyArray = keys.ToArray();
        var valueArray = values.ToArray();
        // Values travel with their keys; equal keys may come out in any relative order because
        // Array.Sort is unstable.
        Array.Sort(keyArray, valueArray);
        DA.SetDataList(0, keyArray);
        DA.SetDataList(1, valueArray);
      }
    }
  }
}
