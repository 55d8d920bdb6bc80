/*
 * Sends a whole input list to one of two outputs, chosen by a single boolean, and leaves the other
 * output empty. SolveInstance reads the flag first and the list second. If either is missing, it
 * stops and writes nothing. The Exposure property keeps the component off the toolbar.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Grasshopper.Kernel;

namespace MathComponents.ArrayComponents
{
  public class Component_BooleanDataSplit_OBSOLETE : GH_Component
  {
    /// <summary>
    /// Initializes a new instance of the Component_BooleanDataSplit_OBSOLETE class.
    /// </summary>
    public Component_BooleanDataSplit_OBSOLETE()
      : base("Split [OBSOLETE]", "Split", "This componet is OBSOLETE. It has ben replaced", "Sets", "Sequence")
    {
    }

    public override GH_Exposure Exposure
    {
      get
      {
        return GH_Exposure.hidden;
      }
    }

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddGenericParameter("Data", "D", "Input data stream", GH_ParamAccess.list);
      pManager.AddBooleanParameter("Boolean", "B", "Boolean evaluation flag", GH_ParamAccess.item);
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddGenericParameter("False", "F", "Output stream in case of B = False", GH_ParamAccess.item);
      pManager.AddGenericParameter("True", "T", "Output stream in case of B = True", GH_ParamAccess.item);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      bool flag = false;
      // The flag is read before the list, so a missing flag ends the solution before any data is
      // collected.
      if (!DA.GetData(1, ref flag))
        return;

      List<object> data = new List<object>();
      if (!DA.GetDataList(0, data))
        return;

      // Output indices follow their registration order: 0 is False and 1 is True. A true flag
      // therefore writes to index 1.
      if (flag)
      {
        DA.SetDataList(1, data);
      }
      else
      {
        DA.SetDataList(0, data);
      }
    }

    protected override System.Drawing.Bitmap Icon => null;
    public override Guid ComponentGuid => new Guid("{FBCF0D42-C9A5-4ca5-8D5B-567FB54ABC43}");
	}
}
