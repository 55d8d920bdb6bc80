/*
 * Produces a list of Count text tags drawn from a character pool by a GH_StringPattern, with each
 * tag passed through a format mask. SolveInstance reads the three inputs and stops without output
 * if the count or pool is missing, the count is not positive, or the pool is empty. Otherwise it
 * resets the pattern and calls Next once per element. SetInitCode lets typed init code set the
 * Count input.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace MathComponents.FunctionComponents
{
  public class Component_CharSequence : GH_Component, IGH_InitCodeAware
  {
    #region Constructors
    public Component_CharSequence() : base("Sequence", "Seq", "Create a sequence of textual characters.", "Sets", "Sequence") { }
    #endregion
    #region IGH_InitCodeAware
    public void SetInitCode(string code)
    {
      AssignInitCodeToInputParameter(0, code);
    }
    #endregion
    #region Custom Component Methods
    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddIntegerParameter("Count", "C", "Number of elements in the sequence.", GH_ParamAccess.item, 10);
      pManager.AddTextParameter("Char Pool", "P", "Pool of characters available to the sequence.", GH_ParamAccess.item, @"ABCDEFGHIJKLMNOPQRSTUVWXYZ");
      pManager.AddTextParameter("Format", "F", "Optional formatting mask", GH_ParamAccess.item, "{0}");
      // Only the format input may be left unconnected. Count and Pool must carry data for
      // SolveInstance to go on.
      pManager[2].Optional = true;
    }
    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddTextParameter("Sequence", "S", "Sequence of character tags", GH_ParamAccess.list);
    }
    protected override void SolveInstance(IGH_DataAccess DA)
    {
      // Retrieve input parameters
      var count = 0;
      var pool = default(string);
      var format = default(string);
      if (!DA.GetData(0, ref count)) return;
      if (!DA.GetData(1, ref pool)) return;
      // The return value is ignored because the format is optional. A missing or empty mask falls
      // back to "{0}" two lines below.
      DA.GetData(2, ref format);
      if (count <= 0) return;
      if (String.IsNullOrEmpty(pool)) return;
      if (String.IsNullOrEmpty(format)) format = "{0}";

      // Create string generator and reset it
      var chars = new GH_StringPattern(pool, 100);
      chars.FormatMask = format;
      // Reset is called after the mask is assigned and before the first Next call.
      chars.Reset();

      // Create list of numbers
      var myList = new List<GH_String>();
      // The loop runs exactly count times, so the output list has Count entries.
      for (var i = 1; i <= count; i++)
      {
        var s = new GH_String(chars.Next());
        myList.Add(s);
      }

      // Yield output
      DA.SetDataList(0, myList);
    }
    #endregion
    #region Properties
    public override GH_Exposure Exposure => GH_Exposure.secondary | GH_Exposure.obscure;
    protected override Bitmap Icon => MathComponents.Properties.Resources.Sequence_24x24;
    public override Guid ComponentGuid => new Guid("{01640871-69EA-40ac-9380-4660D6D28BD2}");
    #endregion
  }
}
