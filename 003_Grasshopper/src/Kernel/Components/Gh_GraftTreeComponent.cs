/*
 * Grafts data trees, giving each item a branch of its own beneath its old path. The hidden
 * component grafts path by path and lets a Strip input choose whether null items are grafted. The
 * visible component grafts the whole tree with a mode built from two menu toggles. The toggles
 * persist through Write and Read. Each change records an undo step, refreshes the message under
 * the component and expires the solution so the tree is grafted again.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using GH_IO.Serialization;

using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;

namespace Grasshopper.Kernel.Components
{
  /// <summary>
  /// Hidden legacy graft; the Strip input decides whether null items get branches of their own.
  /// </summary>
  public class GH_GraftTreeComponent_OBSOLETE : GH_Component
  {
    public GH_GraftTreeComponent_OBSOLETE()
      : base("Graft Tree", "Graft", "Graft a tree by adding an extra branch for every data item.", "Sets", "Tree")
    { }

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddGenericParameter("Data", "D", "Data to graft", GH_ParamAccess.tree);
      pManager.AddBooleanParameter("Strip", "S", "Do not create branches for null items", GH_ParamAccess.item, false);
    }
    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddGenericParameter("Tree", "T", "Graft result", GH_ParamAccess.item);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      if (DA.Iteration > 0) { return; }

      if (Params.Input[1].VolatileDataCount > 1)
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "This component only accepts a single value for [S].");

      bool strip = false;
      if (!DA.GetData(1, ref strip)) { return; }

      DA.DisableGapLogic();
      var input = (GH_Structure<IGH_Goo>)Params.Input[0].VolatileData;
      var output = (GH_Structure<IGH_Goo>)Params.Output[0].VolatileData;
      output.Clear();
      // The output is rebuilt from the input and then grafted in place.
      output.MergeStructure(input);

      // Loops over the input's paths and grafts the output branch at each one. When Strip is true,
      // GraftMode.None is used and null items get no branches; when it is false, they are grafted
      // too.
      foreach (var path in input.Paths)
      {
        output.Graft(strip ? GH_GraftMode.None : GH_GraftMode.GraftNullItems, path);
      }
    }

    public override GH_Exposure Exposure => GH_Exposure.hidden;

    protected override Bitmap Icon => Resources.Res_ObjectIcons.Obj_Graft_24x24;

    public override Guid ComponentGuid => new Guid("{10A8674B-F4BB-4fdf-A56E-94DC606ECF33}");
    protected override string HelpDescription
    {
      get
      {
        var html = @"Typically, data items are stored in branches at specific index values (0 for the first item, 1 for the second item, and so on and so forth) and branches are stored in trees at specific branch paths, for example: {0;1}, which indicates the second sub-branch of the first main branch. <BR><BR>
By Flattening a tree, all branching information is removed and all the Data items in that tree are appended to a single branch. Grafting is somewhat like the opposite of this operation; it creates a new branch for every single data item. For example, imagine we have a tree with 2 branches: <BR><BR>
A = {0;0}<BR>
B = {0;1}<BR><BR>
Each branch contains 3 data items (index from 0 to 2). <BR><BR> 
When we graft this tree, we end up with 6 branches, each of which contains only a single item: <BR><BR>
Aa = {0;0;0}<BR>
Ab = {0;0;1}<BR>
Ac = {0;0;2}<BR>
Ba = {0;1;0}<BR>
Bb = {0;1;1}<BR>
Bc = {0;1;2}";

        return html;
      }
    }
  }

  public class GH_GraftTreeComponent : GH_Component
  {
    /// <summary>
    /// Flags set from the menu. Both default to true, which grafts nulls and empty lists and shows
    /// no message.
    /// </summary>
    bool m_includeNullItems = true;
    bool m_includeEmptyLists = true;

    public GH_GraftTreeComponent()
      : base("Graft Tree", "Graft", "Graft a data tree by adding an extra branch for every item.", "Sets", "Tree")
    {
      UpdateMessage();
    }

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddGenericParameter("Tree", "T", "Data tree to graft", GH_ParamAccess.tree);
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddGenericParameter("Tree", "T", "Grafted data tree", GH_ParamAccess.tree);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      DA.DisableGapLogic();
      var input = (GH_Structure<IGH_Goo>)Params.Input[0].VolatileData;
      var output = (GH_Structure<IGH_Goo>)Params.Output[0].VolatileData;
      output.Clear();
      output.MergeStructure(input);

      // The flags combine into one GH_GraftMode: both on gives GraftNullItems | GraftEmptyLists,
      // and both off gives None.
      var mode = GH_GraftMode.None;
      if (m_includeNullItems) { mode |= GH_GraftMode.GraftNullItems; }
      if (m_includeEmptyLists) { mode |= GH_GraftMode.GraftEmptyLists; }
      output.Graft(mode);
    }

    protected override void AppendAdditionalComponentMenuItems(ToolStripDropDown menu)
    {
      var item1 = Menu_AppendItem(menu, "Include Null Items", Menu_IncludeNullItemsClicked, true, m_includeNullItems);
      var item2 = Menu_AppendItem(menu, "Include Empty Lists", Menu_IncludeEmptyListsClicked, true, m_includeEmptyLists);

      item1.ToolTipText = "When checked, nulls in the input tree will be grafted as well";
      item2.ToolTipText = "When checked, empty branches in the input tree will be grafted as well";
    }
    void Menu_IncludeNullItemsClicked(object sender, EventArgs e)
    {
      // The undo event is recorded before the flag changes, and ExpireSolution(true) then
      // recomputes the output with the new mode.
      RecordUndoEvent("Graft Filter");

      m_includeNullItems = !m_includeNullItems;
      UpdateMessage();

      ExpireSolution(true);
    }
    void Menu_IncludeEmptyListsClicked(object sender, EventArgs e)
    {
      RecordUndoEvent("Graft Filter");

      m_includeEmptyLists = !m_includeEmptyLists;
      UpdateMessage();

      ExpireSolution(true);
    }
    /// <summary>
    /// The message is null when both flags are on, so nothing is shown. Otherwise it names what is
    /// filtered: empty lists, null items, or both.
    /// </summary>
    void UpdateMessage()
    {
      string message = null;

      if (m_includeNullItems)
      {
        if (m_includeEmptyLists)
          message = null;
        else
          message = "Filter Lists";
      }
      else
      {
        if (m_includeEmptyLists)
          message = "Filter items";
        else
          message = "Filter both";
      }

      Message = message;
    }

    public override GH_Exposure Exposure => GH_Exposure.primary;

    protected override Bitmap Icon => Resources.Res_ObjectIcons.Obj_Graft_24x24;

    public override Guid ComponentGuid => new Guid("{87E1D9EF-088B-4d30-9DDA-8A7448A17329}");
    protected override string HelpDescription
    {
      get
      {
        var html = @"Typically, data items are stored in branches at specific index values (0 for the first item, 1 for the second item, and so on and so forth) and branches are stored in trees at specific branch paths, for example: {0;1}, which indicates the second sub-branch of the first main branch. <BR><BR>
By Flattening a tree, all branching information is removed and all the Data items in that tree are appended to a single branch. Grafting is somewhat like the opposite of this operation; it creates a new branch for every single data item. For example, imagine we have a tree with 2 branches: <BR><BR>
A = {0;0}<BR>
B = {0;1}<BR><BR>
Each branch contains 3 data items (index from 0 to 2). <BR><BR> 
When we graft this tree, we end up with 6 branches, each of which contains only a single item: <BR><BR>
Aa = {0;0;0}<BR>
Ab = {0;0;1}<BR>
Ac = {0;0;2}<BR>
Ba = {0;1;0}<BR>
Bb = {0;1;1}<BR>
Bc = {0;1;2}";

        return html;
      }
    }

    /// <summary>
    /// Stores both flags alongside the base data, and Read looks them up by these exact key names.
    /// </summary>
    public override bool Write(GH_IWriter writer)
    {
      writer.SetBoolean("IncludeNullItems", m_includeNullItems);
      writer.SetBoolean("IncludeEmptyLists", m_includeEmptyLists);
      return base.Write(writer);
    }
    public override bool Read(GH_IReader reader)
    {
      // Both flags are reset to true before reading, so that value stands when a key is absent.
      // UpdateMessage then makes the shown message match the loaded flags.
      m_includeNullItems = true;
      m_includeEmptyLists = true;
      reader.TryGetBoolean("IncludeNullItems", ref m_includeNullItems);
      reader.TryGetBoolean("IncludeEmptyLists", ref m_includeEmptyLists);
      UpdateMessage();
      return base.Read(reader);
    }
  }
}
