/*
 * Generates N numbers in which each value after the first two is the sum of the two before it,
 * starting from the seeds A and B. SolveInstance warns on a negative count and outputs nothing for
 * zero. Otherwise it emits A, then B when N exceeds 1, then the running sums. Init code sets the
 * Number input, not a seed.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace MathComponents.FunctionComponents
{
  public class Component_Fibonacci : GH_Component, IGH_InitCodeAware
  {
    #region Constructors
    public Component_Fibonacci() : base("Fibonacci", "Fib", "Creates a Fibonacci sequence.", "Sets", "Sequence") { }
    #endregion
    #region IGH_InitCodeAware
    public void SetInitCode(string code)
    {
      // Index 2 is the Number input, the third one registered below.
      AssignInitCodeToInputParameter(2, code);
    }
    #endregion
    #region Custom Component Methods
    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddNumberParameter("Seed A", "A", "First seed number of the sequence", GH_ParamAccess.item, 0.0);
      pManager.AddNumberParameter("Seed B", "B", "Second seed number of the sequence", GH_ParamAccess.item, 1.0);
      pManager.AddIntegerParameter("Number", "N", "Number of values in the sequence", GH_ParamAccess.item, 10);
    }
    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddNumberParameter("Series", "S", "First N numbers in this Fibonacci sequence", GH_ParamAccess.list);
    }
    protected override void SolveInstance(IGH_DataAccess DA)
    {
      // Retrieve input parameters
      var seedA = 0.0;
      var seedB = 0.0;
      var count = 0;
      if (!DA.GetData(0, ref seedA)) return;
      if (!DA.GetData(1, ref seedB)) return;
      if (!DA.GetData(2, ref count)) return;

      // Check for mathematical algorithm soundness
      if (count < 0)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Sequence cannot have a negative length.");
        return;
      }
      if (count == 0)
      {
        return;
      }

      // Create series of numbers
      var src = seedA;
      var ref_ = seedB;
      var myList = new List<GH_Number>();
      // The seeds are the first two of the N values.
      myList.Add(new GH_Number(src));
      // With N = 1 the output is just seed A.
      if (count > 1) myList.Add(new GH_Number(ref_));
      // The loop starts at 3 because two values are already in the list, so the list ends with
      // exactly N entries.
      for (var i = 3; i <= count; i++)
      {
        // Two variables hold the last pair. ref_ becomes the new sum, and subtracting the old src
        // from it recovers the previous ref_, which becomes src without a temporary. With seeds 0
        // and 1 and N = 5, the pair goes (1,1), then (2,1), then (3,2), adding 1, 2 and 3. The
        // result is 0, 1, 1, 2, 3.
        ref_ = ref_ + src;
        src = ref_ - src;
        myList.Add(new GH_Number(ref_));
      }

      // Yield output
      DA.SetDataList(0, myList);
    }
    #endregion
    #region Properties
    public override GH_Exposure Exposure => GH_Exposure.secondary | GH_Exposure.obscure;
    protected override Bitmap Icon => MathComponents.Properties.Resources.Fibonacci_24x24;
    public override Guid ComponentGuid => new Guid("{FE99F302-3D0D-4389-8494-BD53F7935A02}");
    protected override string HelpDescription
    {
      get
      {
        // The help panel shows the component description followed by this HTML explanation of
        // seeds.
        return base.Description + " A <A href=\"http://en.wikipedia.org/wiki/Fibonacci_number\" title=\"Fibonacci on Wikipedia\" target=\"_blank\">Fibonacci sequence</A> is a series of numbers where each value is the sum of the previous two. Since the first two values do not have sufficient predecessors, they are set manually. The default series uses either {0, 1} or {1, 1} as the Seed values.";
      }
    }
    #endregion
  }
}
