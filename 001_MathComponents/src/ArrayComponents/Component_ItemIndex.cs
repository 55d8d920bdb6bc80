/*
 * Looks up where a single item sits in a list and outputs its zero-based index, or -1 when nothing
 * matches. For example, searching for the number 2 in {5, 2, 2} gives 1.
 */
using System;
using System.Collections.Generic;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

namespace MathComponents.ArrayComponents
{
  public class Component_ItemIndex : GH_Component
  {
    public Component_ItemIndex()
      : base("Item Index", "Index", "Retrieve the index of a certain item in a list.", "Sets", "List")
    {
    }

    protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
    {
      pManager.AddGenericParameter("List", "L", "List to search", GH_ParamAccess.list);
      pManager.AddGenericParameter("Item", "i", "Item to search for", GH_ParamAccess.item);
    }

    protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
    {
      pManager.AddIntegerParameter("Index", "i", "The index of item in the list, or -1 if the item could not be found.", GH_ParamAccess.item);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      // Entries are read as goo so that a list of any data type can be searched.
      List<IGH_Goo> L = new List<IGH_Goo>();
      IGH_Goo       item = null;
      // If either input is missing, the solve ends with no output at all, whereas an empty list
      // still yields -1.
      if (!DA.GetDataList(0, L)) return;
      if (!DA.GetData(1, ref item)) return;

      if (L.Count == 0)
      {
        DA.SetData(0, -1);
        return;
      }

      // Numbers, integers and text match by value, other data by the goo's Equals; only the
      // first match is reported.
      DA.SetData(0, L.FindIndex(g => item is GH_Number || item is GH_Integer || item is GH_String
        ? g != null && Equals(g.ScriptVariable(), item.ScriptVariable()) : Equals(g, item)));
    }

    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.primary | GH_Exposure.obscure; }
    }

    protected override System.Drawing.Bitmap Icon
    {
      get { return Properties.Resources.ItemIndex_24x24; }
    }

    public override Guid ComponentGuid
    {
      get { return new Guid("{A759FD55-E6BE-4673-8365-C28D5B52C6C0}"); }
    }
  }
}
