/*
 * Routes each incoming item to the True or False output, based on a matching boolean flag. Both
 * inputs use item access, so Grasshopper runs SolveInstance once per item and flag pair. Each run
 * writes exactly one output and leaves the other empty for that iteration. This gives two
 * separated streams, in the style of a cull pattern that keeps the rejected items as well. The
 * component is hidden from the toolbar.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

namespace MathComponents.ArrayComponents
{
  public class Component_BooleanDataSplit_OBSOLETE_AS_WELL : GH_Component
  {
    /// <summary>
    /// Initializes a new instance of the Component_BooleanDataSplit_OBSOLETE_AS_WELL class.
    /// </summary>
    public Component_BooleanDataSplit_OBSOLETE_AS_WELL()
		  : base("Separate List [OBSOLETE]", "Separate", "Separate the items in a list with a custom filter.", "Sets", "Streams")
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
			pManager.AddGenericParameter("Data", "D", "Base list", GH_ParamAccess.item);
			pManager.AddBooleanParameter("Flag", "F", "Split redirection flag", GH_ParamAccess.item);
		}

	  protected override void RegisterOutputParams(GH_OutputParamManager pManager)
		{
			// The output order here is the reverse of the other split component: index 0 is True
			// and index 1 is False.
			pManager.AddGenericParameter("True", "T", "Items for {F = True}", GH_ParamAccess.item);
			pManager.AddGenericParameter("False", "F", "Items for {F = False}", GH_ParamAccess.item);
		}

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      //------------> INPUTS <------------
      GH_Boolean flag = null;
      // The flag is fetched as a GH_Boolean wrapper, so its Value is read afterwards instead of
      // using a plain bool.
      if (!DA.GetData(1, ref flag))
        return;

      IGH_Goo list = null;
      if (!DA.GetData(0, ref list))
        return;


      //------------> OPERATIONS <------------
      if (flag.Value)
        DA.SetData(0, list);
      else
        DA.SetData(1, list);
    }

	  protected override Bitmap Icon => Properties.Resources.BooleanSplit_24x24;
	  public override Guid ComponentGuid => new Guid("{1D55B516-CEEC-4bf1-8864-08C895AB2A70}");
	  protected override string HelpDescription
	  {
		  get
		  {
			  // The help text is built by appending a comparison note to the short description
			  // passed to the base constructor.
			  return Description +
					 " List separation is very similar to the [Cull Pattern] component, with the exception that both lists are provided as outputs.";
		  }
	  }
	}
}
