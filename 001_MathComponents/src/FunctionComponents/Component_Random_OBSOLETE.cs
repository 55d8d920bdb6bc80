/*
 * A hidden component that fills a list with Count seeded pseudo-random numbers spread across a
 * domain, optionally rounded to whole numbers. Its icon depends on the global prudery level. The
 * constructor subscribes to CentralSettings.PruderyLevelChanged, and the handler drops the cached
 * icon and requests a layout and canvas refresh. SolveInstance needs all four inputs, a valid
 * domain and a positive count before it produces output.
 */
using Grasshopper;
using Grasshopper.GUI;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace MathComponents.FunctionComponents
{
  public class Component_Random_OBSOLETE : GH_Component, IGH_InitCodeAware
  {
    #region Constructors
    public Component_Random_OBSOLETE() : base("Random", "Random", "Generate a list of pseudo random numbers.", "Sets", "Sequence") { CentralSettings.PruderyLevelChanged += PruderyLevelChanged; }
    #endregion
    #region IGH_InitCodeAware
    public void SetInitCode(string code)
    {
      // Index 1 is the Number input, so init code sets how many values are produced.
      AssignInitCodeToInputParameter(1, code);
    }
    #endregion
    #region Custom Component Methods
    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddIntervalParameter("Range", "R", "Domain of random numeric range", GH_ParamAccess.item, new Interval(0.0, 1.0));
      pManager.AddIntegerParameter("Number", "N", "Number of random values", GH_ParamAccess.item, 1);
      pManager.AddIntegerParameter("Seed", "S", "Seed of random engine", GH_ParamAccess.item, 2);
      pManager.AddBooleanParameter("Integers", "I", "Limit to integers only", GH_ParamAccess.item, false);
    }
    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddNumberParameter("Range", "R", "Range of random numbers", GH_ParamAccess.list);
    }
    protected override void SolveInstance(IGH_DataAccess DA)
    {
      // Retrieve input parameters
      var domain = default(Interval);
      int count = 0, seed = 0;
      bool limitToInteger = false;
      if (!DA.GetData(0, ref domain)) return;
      if (!DA.GetData(1, ref count)) return;
      if (!DA.GetData(2, ref seed)) return;
      if (!DA.GetData(3, ref limitToInteger)) return;
      if (!domain.IsValid) return;
      if (count <= 0) return;

      // Create list of numbers
      domain.MakeIncreasing();
      var myList = new List<GH_Number>();
      // The same seed gives the same sequence on every solve, so results stay stable between
      // recomputations.
      var myRnd = new Random(seed);
      for (var i = 1; i <= count; i++)
      {
        // NextDouble lies in [0, 1), so x lies in [T0, T1). With domain (0, 10) and a draw of
        // 0.37, x is 3.7.
        var x = domain.T0 + (myRnd.NextDouble() * domain.Length);
        // Convert.ToInt32 rounds to the nearest integer with ties to even, so 3.7 becomes 4 and
        // 2.5 becomes 2. Values close to T1 can round up to T1 itself. The result is still emitted
        // as a GH_Number.
        if (limitToInteger) x = Convert.ToInt32(x);
        myList.Add(new GH_Number(x));
      }

      // Yield output
      DA.SetDataList(0, myList);
    }
    #endregion
    #region Properties
    public override GH_Exposure Exposure => GH_Exposure.hidden;
    /// <summary>
    /// Levels None, Low and Medium use the standard icon, and any other level uses the alternate
    /// one.
    /// </summary>
    protected override Bitmap Icon { get { switch (CentralSettings.PruderyLevel) { case GH_PruderyFilter.None: case GH_PruderyFilter.Low: case GH_PruderyFilter.Medium: return MathComponents.Properties.Resources.Random_24x24; default: return MathComponents.Properties.Resources.Random_Safe__24x24; } } }
    public override Guid ComponentGuid { get { return new Guid("{B7E4E0EF-A01D-48c4-93BE-2A12D4417E22}"); } }
    protected override string HelpDescription
    {
      get
      {
        return base.Description + " The number sequence is unique but stable for each seed value. If you do not like a random distribution, try different seed values.";
      }
    }
    #endregion

    private void PruderyLevelChanged()
    {
      // Clearing the icon cache makes the next paint read Icon again, which picks up the new
      // level.
      DestroyIconCache();
      if (Attributes != null) Attributes.ExpireLayout();
      if (Instances.ActiveCanvas != null) Instances.ActiveCanvas.ScheduleRegen(50);
    }
  }
}
