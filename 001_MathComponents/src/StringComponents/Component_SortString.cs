/*
 * Sorts a list of text keys and, when a list of values of the same length is supplied, reorders
 * those values in step with their keys. The chosen culture is made the current thread's culture
 * only while the sort runs, then put back, because the default string comparison used by both sort
 * calls follows the thread's current culture.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using MathComponents.Properties;

// ReSharper disable once CheckNamespace
namespace MathComponents.StringComponents
{
  public class Component_SortString : GH_Component
  {
    public Component_SortString()
      : base("Sort Text", "TSort", "Sort a collection of text fragments", "Sets", "Text")
    {
    }

    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.tertiary; }
    }
    public override Guid ComponentGuid
    {
      get { return new Guid("{CEC16C67-7B8B-41F7-A5A5-F675177E524B}"); }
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
      // Defaults to the invariant culture, so an unconnected input sorts the same whatever the
      // machine's regional settings are.
      pManager.AddCultureParameter("Culture", "C", "Cultural sorting rules", GH_ParamAccess.item, System.Globalization.CultureInfo.InvariantCulture);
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

      var culture = System.Globalization.CultureInfo.InvariantCulture;

      if (!DA.GetDataList(0, keys)) { return; }
      DA.GetDataList(1, values);
      // Culture is required; if it cannot be read, the component outputs nothing.
      if (!DA.GetData(2, ref culture)) { return; }

      if (keys.Count == 0) { return; }

      // An empty value list means only the keys are sorted. A non-empty list of the wrong length,
      // such as 3 keys and 2 values, is reported as an error and discarded, so the keys are still
      // sorted and Values comes out empty.
      if (values.Count > 0 && values.Count != keys.Count)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "You must supply equal amounts of keys and values");
        values.Clear();
      }

      // Saved so it can be restored; the swapped culture must not leak into other code on this
      // thread.
      var currentCulture = Thread.CurrentThread.CurrentCulture;
      Thread.CurrentThread.CurrentCulture = culture;
      if (values.Count == 0)
      {
        keys.Sort();

        Thread.CurrentThread.CurrentCulture = currentCulture;

        DA.SetDataList(0, keys);
        // An explicit empty list keeps the Values output defined when no values were sorted.
        DA.SetDataList(1, new List<IGH_Goo>());
      }
      else
      {
        var keyArray = keys.ToArray();
        var valueArray = values.ToArray();
        // Each value moves to wherever its key goes, e.g. keys [b, a] with values [1, 2] become
        // [a, b] and [2, 1]. Array.Sort is not stable, so values that share an equal key may come
        // out in either order.
        Array.Sort(keyArray, valueArray);

        Thread.CurrentThread.CurrentCulture = currentCulture;

        DA.SetDataList(0, keyArray);
        DA.SetDataList(1, valueArray);
      }
    }
  }
}
