/*
 * Outputs the whole branch of an input tree found at a given path, either under that same path or
 * under a path numbered by the solve iteration. The 'Maintain Paths' menu toggle flips
 * m_maintainPaths, refreshes the component message and re-solves, and the flag is written to and
 * read back from the file.
 */
using System;
using System.Linq;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;

namespace MathComponents.ArrayComponents
{
  public class Component_TreeBranch : GH_Component
  {
    /// <summary>
    /// True keeps the source path on output; false renumbers each output branch to {iteration}.
    /// </summary>
    private bool m_maintainPaths = true;

    public Component_TreeBranch()
      : base("Tree Branch", "Branch",
        "Retrieve a specific branch from a data tree.", "Sets", "Tree")
    {
      // Sets the message under the component so the current mode shows from creation.
      UpdateMessage();
    }

    public override GH_Exposure Exposure { get { return GH_Exposure.senary | GH_Exposure.obscure; } }


    protected override System.Drawing.Bitmap Icon
    {
      get
      {
        return Properties.Resources.DataTreeBranch_24x24;
      }
    }


    public override Guid ComponentGuid
    {
      get
      {
        return new Guid("{3A710C1E-1809-4e19-8C15-82ADCE31CD62}");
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

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddGenericParameter("Tree", "T", "Data Tree", GH_ParamAccess.tree);
      pManager.AddPathParameter("Path", "P", "Data tree branch path", GH_ParamAccess.item);
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddGenericParameter("Branch", "B", "Branch at {P}", GH_ParamAccess.tree);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      GH_Structure<IGH_Goo> tree = null;
      if (!DA.GetDataTree(0, out tree)) return;

      GH_Path path = null;
      if (!DA.GetData(1, ref path)) return;

      var data = new GH_Structure<IGH_Goo>();
      var outpath = path;

      // Renumbering uses the iteration counter, so with three path inputs the branches come out at
      // {0}, {1} and {2}.
      if (!m_maintainPaths)
        outpath = new GH_Path(DA.Iteration);

      // A missing path is reported as an error but still leaves an empty branch at the output
      // path, so the output keeps one branch per supplied path.
      if (!tree.PathExists(path))
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, String.Format("Path {0} does not exist within this tree", path));
        data.EnsurePath(outpath);
      }
      else
        data.AppendRange(tree[path], outpath);
      DA.SetDataTree(0, data);
    }

    protected override void AppendAdditionalComponentMenuItems(System.Windows.Forms.ToolStripDropDown menu)
    {
      var m = Menu_AppendItem(menu, "Maintain Paths", Menu_MaintainPathClicked, true, m_maintainPaths);
      m.ToolTipText = "When checked, outputted lists are not renumbered but rather retain their original paths";
    }

    private void Menu_MaintainPathClicked(Object sender, EventArgs e)
    {
      // The undo record is taken before toggling so that undo restores the previous mode.
      RecordUndoEvent("Maintain paths");
      m_maintainPaths = !m_maintainPaths;
      UpdateMessage();
      ExpireSolution(true);
    }

    void UpdateMessage()
    {
      if (m_maintainPaths)
        Message = "Maintain";
      else
        Message = "Renumber";
    }

    #region Serialization
    public override bool Write(GH_IO.Serialization.GH_IWriter writer)
    {
      writer.SetBoolean("MaintainPaths", m_maintainPaths);
      return base.Write(writer);
    }

    public override bool Read(GH_IO.Serialization.GH_IReader reader)
    {
      // Files without the key load with paths renumbered, not with the constructor's default of
      // maintained. The message is updated before the base read.
      m_maintainPaths = false;
      reader.TryGetBoolean("MaintainPaths", ref m_maintainPaths);
      UpdateMessage();
      return base.Read(reader);
    }
    #endregion
  }
}
