/*
 * Counts the entries of an incoming list and outputs that number, one count for each list
 * Grasshopper passes in.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

namespace MathComponents.ArrayComponents
{
  public class Component_ListLength : GH_Component
  {
    public Component_ListLength()
      : base("List Length", "Lng", "Measure the length of a list.", "Sets", "List")
    {
    }

    protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
    {
      pManager.AddGenericParameter("List", "L", "Base list", GH_ParamAccess.list);
    }

    protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
    {
      pManager.AddIntegerParameter("Length", "L", "Number of items in L", GH_ParamAccess.item);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      List<IGH_Goo> L = new List<IGH_Goo>();
      // If GetDataList fails, nothing is written, so the output stays empty instead of reporting
      // zero.
      if (!DA.GetDataList(0, L)) return;

      // Valid indices run from 0 to Count - 1, so a list of five items gives 5, and its highest
      // index is 4.
      DA.SetData(0, L.Count);
    }

    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.primary; }
    }

    protected override System.Drawing.Bitmap Icon
    {
      get { return Properties.Resources.ListLength_24x24; }
    }

    public override Guid ComponentGuid
    {
      get { return new Guid("{1817FD29-20AE-4503-B542-F0FB651E67D7}"); }
    }

    /// <summary>
    /// The help text is the short description followed by the indexing rule.
    /// </summary>
    protected override string HelpDescription
    {
      get
      {
        return Description +
               " Elements in a list are identified by their index. The first element is stored at index zero, the second element is stored at index one and so on and so forth. The highest possible index in a list equals the length of the list minus one.";
      }
    }
  }
}
