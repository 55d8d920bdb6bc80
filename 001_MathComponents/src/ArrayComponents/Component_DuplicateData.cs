/*
 * Repeats every item of a list a given number of times and can lay out the result in two ways.
 * Order mode appends whole copies of the list one after another. The other mode repeats each item
 * in place before moving to the next. SolveInstance checks the count, then the order flag, then
 * the data, and returns early without output on any missing or empty input. The icon depends on
 * the global prudery setting. The constructor subscribes to changes of that setting so the cached
 * icon is rebuilt and the canvas redrawn.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Grasshopper;
using Grasshopper.GUI;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

namespace MathComponents.ArrayComponents
{
  public class Component_DuplicateData : GH_Component, IGH_InitCodeAware
  {
    /// <summary>
    /// Initializes a new instance of the Component_DuplicateData class.
    /// </summary>
    public Component_DuplicateData()
      : base("Duplicate Data", "Dup", "Duplicate data a predefined number of times.", "Sets", "Sequence")
    {
      // The handler is attached for the life of the component, so every instance reacts when the
      // global prudery level changes.
      CentralSettings.PruderyLevelChanged += PruderyLevelChanged;
    }

    public void SetInitCode(string code)
    {
      // Init code typed when the component is placed goes to the Number input at index 1.
      AssignInitCodeToInputParameter(1, code);
    }

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddGenericParameter("Data", "D", "Data to duplicate", GH_ParamAccess.list);
      pManager.AddIntegerParameter("Number", "N", "Number of duplicates", GH_ParamAccess.item, 2);
      pManager.AddBooleanParameter("Order", "O", "Retain list order", GH_ParamAccess.item, true);
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddGenericParameter("Data", "D", "Duplicated data", GH_ParamAccess.list);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      int copies = 0;
      if (!DA.GetData(1, ref copies))
        return;

      // A negative count only raises a warning and produces no output. Zero falls through to the
      // next check, which also ends silently.
      if (copies < 0)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Duplication factor must be a positive number or zero");
        return;
      }

      if (copies == 0)
        return;

      bool keepOrder = false;
      if (!DA.GetData(2, ref keepOrder))
        return;

      List<IGH_Goo> data = new List<IGH_Goo>();
      if (!DA.GetDataList(0, data))
        return;

      if (data.Count == 0)
        return;

      List<IGH_Goo> results = new List<IGH_Goo>();

      // Order mode repeats the whole list. For example, {A, B, C} with 2 copies gives A, B, C, A,
      // B, C.
      if (keepOrder)
      {
        for (int i = 1; i <= copies; i++)
        {
          foreach (IGH_Goo item in data)
          {
            results.Add(item);
          }
        }
      }
      else
      {
        // Without order, each item is repeated before the next one. For example, {A, B, C} with 2
        // copies gives A, A, B, B, C, C.
        foreach (IGH_Goo item in data)
        {
          for (int i = 1; i <= copies; i++)
          {
            results.Add(item);
          }
        }
      }
      DA.SetDataList(0, results);
    }

    #region Exposure

    public override GH_Exposure Exposure => GH_Exposure.secondary | GH_Exposure.obscure;

    #endregion Exposure

    protected override Bitmap Icon
    {
      get
      {
        // None and Low filter levels use the regular icon. Every other level uses the alternative
        // icon.
        switch (CentralSettings.PruderyLevel)
        {
          case GH_PruderyFilter.None:
          case GH_PruderyFilter.Low:
            return Properties.Resources.Duplicate_24x24;
          default:
            return Properties.Resources.Duplicate_Safe_24x24;
        }
      }
    }

    public override Guid ComponentGuid
    {
      get { return new Guid("{DD8134C0-109B-4012-92BE-51D843EDFFF7}"); }
    }

    protected override string HelpDescription
    {
      get
      {
        return Description + " Data can be duplicated in two ways, either copies of the list are appended at the end until the number of copies has been reached, or each item is duplicated a number of times before moving on to the next item." +
          "<BR><BR>" + System.Environment.NewLine + "An example of a Duplicate operation which retains list order. Input: <BR><BR>" + System.Environment.NewLine + "List = {<i>A, B, C</i>} <BR><BR>" + System.Environment.NewLine + "Output:<BR><BR>" + System.Environment.NewLine + "List = {<i>A, B, C, A, B, C, A, B, C</i>}" +
          "<BR><BR>" + System.Environment.NewLine + "An example of a Duplicate operation which does not retain list order. Input: " +
          "<BR><BR>" + System.Environment.NewLine + "List = {<i>A, B, C</i>} <BR><BR>" + System.Environment.NewLine + "Output:<BR><BR>" + System.Environment.NewLine + "List = {<i>A, A, A, B, B, B, C, C, C</i>}<BR><BR>";
      }
    }

    void PruderyLevelChanged()
    {
      // The icon cache must be cleared first, because the Icon getter only runs again once the
      // cached bitmap is gone. The layout is then expired, and a redraw is scheduled 50 ms later.
      DestroyIconCache();
      if (Attributes != null)
        Attributes.ExpireLayout();
      if (Instances.ActiveCanvas != null)
        Instances.ActiveCanvas.ScheduleRegen(50);
    }
  }
}
