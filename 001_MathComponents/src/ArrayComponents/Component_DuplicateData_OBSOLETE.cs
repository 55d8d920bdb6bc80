/*
 * Appends whole copies of an input list to itself a given number of times, always keeping list
 * order. SolveInstance reads the count before the data and returns early when either is missing or
 * the list is empty. The component is hidden from the toolbar and has no icon.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Grasshopper.Kernel;

namespace MathComponents.ArrayComponents
{
  public class Component_DuplicateData_OBSOLETE : GH_Component
  {
    /// <summary>
    /// Initializes a new instance of the Component_DuplicateData_OBSOLETE class.
    /// </summary>
    public Component_DuplicateData_OBSOLETE()
      : base("Duplicate data [OBSOLETE]", "Dup", "Duplicates some data a number of times", "Sets", "Sequence")
    {
    }

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddGenericParameter("Data", "D", "The data to duplicate", GH_ParamAccess.list);
      pManager.AddIntegerParameter("Number", "N", "Number of times to duplicate the data", GH_ParamAccess.item);
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddGenericParameter("Data", "D", "The duplicated data", GH_ParamAccess.item);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      // The starting value is overwritten whenever GetData succeeds. If GetData fails, the method
      // returns before the value is used.
      int copies = int.MinValue;
      if (!DA.GetData(1, ref copies))
        return;

      
      // Negative counts only warn. A count of zero gives an empty list.
      if (copies < 0)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Cannot make a negative number of copies.");
        return;
      }

      List<object> data = new List<object>();
      if (!DA.GetDataList(0, data))
        return;

      if (data.Count == 0)
        return;

      List<object> result = new List<object>();
      // Each pass appends the full list. For example, {A, B} with 3 copies gives A, B, A, B, A, B.
      for (int i = 1; i <= copies; i++)
      {
        foreach (object item in data)
        {
          result.Add(item);
        }
      }
      DA.SetDataList(0, result);

    }

    protected override Bitmap Icon
    {
      get
      {
        return null;
      }
    }

    public override Guid ComponentGuid
    {
      get { return new Guid("{E6E344AA-F45B-43d5-A2D9-9CF8E8E608DC}"); }
    }

    #region Exposure

    public override GH_Exposure Exposure => GH_Exposure.hidden;

    #endregion Exposure
  }
}
