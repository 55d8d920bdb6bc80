/*
 * Returns a single item from the branch at a given path of an input tree, with an optional wrap
 * that tiles the index into the branch's range. A missing path gives an error and an index still
 * out of range after wrapping gives a warning; in both cases nothing is output.
 */
using System;
using System.Linq;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;

namespace MathComponents.ArrayComponents
{
  public class Component_TreeItem : GH_Component
  {
    public Component_TreeItem()
      : base("Tree Item", "Item",
        "Retrieve a specific item from a data tree.", "Sets", "Tree")
    { }

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddGenericParameter("Tree", "T", "Data Tree", GH_ParamAccess.tree);
      pManager.AddPathParameter("Path", "P", "Data tree branch path", GH_ParamAccess.item);
      // When unconnected, the index defaults to 0 and wrap defaults to true.
      pManager.AddIntegerParameter("Index", "i", "Item index", GH_ParamAccess.item, 0);
      pManager.AddBooleanParameter("Wrap", "W", "Wrap index to list bounds", GH_ParamAccess.item, true);
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddGenericParameter("Element", "E", "Item at {P:i'}", GH_ParamAccess.item);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      GH_Structure<IGH_Goo> tree = null;
      if (!DA.GetDataTree(0, out tree)) return;

      GH_StructurePath path = null;
      GH_Integer index = null;
      GH_Boolean wrap = null;

      if (!DA.GetData(1, ref path)) return;
      if (!DA.GetData(2, ref index)) return;
      if (!DA.GetData(3, ref wrap)) return;

      // The path is checked first so that the tree is only indexed with a path it contains.
      if (!tree.PathExists(path.Value))
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, string.Format("Path {0} does not exist within this tree", path.Value));
        return;
      }

      var branch = tree[path.Value];

      // With wrap on, e.g. index 5 in a 4-item branch becomes 1 and -1 becomes 3. The bounds
      // checks below still catch out-of-range indices when wrap is off.
      if (wrap.Value)
        index = new GH_Integer(GH_MathUtil.WrapInteger(index.Value, branch.Count));
      if (index.Value < 0)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Supplied index too low, no possible solution");
        return;
      }
      if (index.Value >= branch.Count())
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Supplied index too high, no possible solution");
        return;
      }

      DA.SetData(0, branch[index.Value]);
    }

    #region eto UI component

    public override GH_Exposure Exposure { get { return GH_Exposure.senary | GH_Exposure.obscure; } }


    protected override System.Drawing.Bitmap Icon
    {
      get
      {
        return Properties.Resources.DataTreeItem_24x24;
      }
    }


    public override Guid ComponentGuid
    {
      get
      {
        return new Guid("{C1EC65A3-BDA4-4fad-87D0-EDF86ED9D81C}");
      }
    }

    protected override string HelpDescription
    {
      get
      {
        return Description + " Elements in a list are identified by their index. The first element is stored at index zero, " +
          "the second element is stored at index one and so on and so forth. " +
          "This component allows you to extract a single item from a list by index. <BR>" +
          "<BR> " +
          "If Wrap equals true, then the index is always remapped (tiled) to be within the valid range of indices."

          ;
      }
    }
    #endregion
  }
}
