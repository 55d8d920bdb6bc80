using System;
using System.Drawing;
using Grasshopper.Kernel.Data;

using Rh = Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Expressions;
using Grasshopper.Kernel.Special;
using Grasshopper.Kernel.Geometry;
using System.Windows.Forms;
using Grasshopper.GUI;

namespace Grasshopper.Kernel.Components
{
  /// <summary>
  /// Deconstructs trees into their individual constituent branches.
  /// </summary>
  public class GH_ExplodeTreeComponent_OBSOLETE : GH_Component, IGH_VarParamComponent
  {
    /// <summary>
    /// Creates a new instance of the tree exploder.
    /// </summary>
    public GH_ExplodeTreeComponent_OBSOLETE()
      : base("Explode Tree", "BANG!", "Extract all the branches from a tree", "Sets", "Tree")
    {
    }

    /// <summary>
    /// Registers all the input parameters for this component.
    /// </summary>
    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddGenericParameter("Tree", "T", "Data tree to explode", GH_ParamAccess.tree);
    }

    /// <summary>
    /// Registers all the output parameters for this component.
    /// </summary>
    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      // Two outputs exist by default, and more can be added because the output side is variable.
      pManager.AddGenericParameter("Branch 0", "0", "First branch in tree", GH_ParamAccess.tree);
      pManager.AddGenericParameter("Branch 1", "1", "Second branch in tree", GH_ParamAccess.tree);
      pManager[0].MutableNickName = false;
      pManager[1].MutableNickName = false;
    }

    public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }


    /// <summary>
    /// Provides an Icon for every component that will be visible in the user interface.
    /// Icons need to be 24x24 pixels.
    /// </summary>
    protected override System.Drawing.Bitmap Icon
    {
      get { return Grasshopper.Resources.Res_ObjectIcons.Obj_ExplodeTree_24x24; }
    }

    /// <summary>
    /// Gets the unique ID for this component. Do not change this ID after release.
    /// </summary>
    public override Guid ComponentGuid
    {
      get { return new Guid("{8A470A35-D673-4779-A65E-BA95765E59E4}"); }
    }

    /// <summary>
    /// This is the method that actually does the work.
    /// </summary>
    /// <param name="DA">
    /// The DA object is used to retrieve from inputs and store in outputs.
    /// </param>
    protected override void SolveInstance(IGH_DataAccess DA)
    {
      DA.DisableGapLogic();
      // The whole tree is handled in one pass, so any later iterations would only repeat the work.
      if (DA.Iteration > 0) { return; }

      GH_Structure<IGH_Goo> tree = (GH_Structure<IGH_Goo>)Params.Input[0].VolatileData;
      if (tree == null) { return; }
      if (tree.IsEmpty) { return; }

      // Branches beyond the last output are dropped; the warning is the only sign that data was
      // lost.
      if (tree.PathCount > Params.Output.Count)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Tree contains more branches than this component has output parameters.");
      }

      for (int i = 0; i < Params.Output.Count; i++)
      {
        // Fewer branches than outputs leaves the remaining outputs empty.
        if (i == tree.PathCount) { return; }

        GH_Structure<IGH_Goo> branch = (GH_Structure<IGH_Goo>)Params.Output[i].VolatileData;
        branch.AppendRange(tree.Branches[i], tree.Path(i));
      }
    }
    #region IGH_VarParamComponent Members

    public bool IsInputVariable { get { return false; } }
    public bool IsOutputVariable { get { return true; } }

    public bool IsVariableParam(GH_VarParamEventArgs e)
    {
      if (e.Side == GH_VarParamSide.Input) { return false; }

      return true;
    }

    public IGH_Param ConstructVariable(GH_VarParamEventArgs e)
    {
      // The new output is named by its index, and renaming is blocked so the index stays the
      // label.
      return new Param_GenericObject() { NickName = e.Index.ToString(), MutableNickName = false };
    }

    public void ManagerConstructed(GH_VarParamSide side, Grasshopper.GUI.GH_VariableParameterManager manager)
    {
    }

    public void ParametersModified(GH_VarParamSide side)
    {
      if (side == GH_VarParamSide.Output)
      {
        for (int i = 0; i < Params.Output.Count; i++)
        {
          IGH_Param output = Params.Output[i];
          output.MutableNickName = false;
          output.NickName = i.ToString();
          output.Name = "Branch " + output.NickName;

          // Descriptions use ordinal words for the first ten outputs and a one-based number after
          // that.
          switch (i)
          {
            case 0: Params.Output[i].Description = "First branch in tree"; break;
            case 1: Params.Output[i].Description = "Second branch in tree"; break;
            case 2: Params.Output[i].Description = "Third branch in tree"; break;
            case 3: Params.Output[i].Description = "Fourth branch in tree"; break;
            case 4: Params.Output[i].Description = "Fifth branch in tree"; break;
            case 5: Params.Output[i].Description = "Sixth branch in tree"; break;
            case 6: Params.Output[i].Description = "Seventh branch in tree"; break;
            case 7: Params.Output[i].Description = "Eighth branch in tree"; break;
            case 8: Params.Output[i].Description = "Ninth branch in tree"; break;
            case 9: Params.Output[i].Description = "Tenth branch in tree"; break;
            default: Params.Output[i].Description = "Branch number " + (i + 1); break;
          }
        }
      }
    }

    #endregion
  }

  /// <summary>
  /// Deconstructs trees into their individual constituent branches.
  /// </summary>
  public class GH_ExplodeTreeComponent : GH_Component, IGH_VariableParameterComponent
  {
    /// <summary>
    /// Creates a new instance of the tree exploder.
    /// </summary>
    public GH_ExplodeTreeComponent()
      : base("Explode Tree", "BANG!", "Extract all the branches from a tree", "Sets", "Tree")
    { }

    /// <summary>
    /// Registers all the input parameters for this component.
    /// </summary>
    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddGenericParameter("Data", "D", "Data to explode", GH_ParamAccess.tree);
      // Optional, so an unconnected input does not turn the component into an error state; an
      // empty tree just produces no output.
      pManager[0].Optional = true;
    }

    /// <summary>
    /// Registers all the output parameters for this component.
    /// </summary>
    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddGenericParameter(String.Empty, String.Empty, String.Empty, GH_ParamAccess.tree);
      pManager.AddGenericParameter(String.Empty, String.Empty, String.Empty, GH_ParamAccess.tree);

      // This applies the shared names and access settings to the two outputs registered just
      // above.
      VariableParameterMaintenance();
    }


    public override GH_Exposure Exposure { get { return GH_Exposure.secondary | GH_Exposure.dropdown; } }


    /// <summary>
    /// Provides an Icon for every component that will be visible in the user interface.
    /// Icons need to be 24x24 pixels.
    /// </summary>
    protected override System.Drawing.Bitmap Icon
    {
      get { return Grasshopper.Resources.Res_ObjectIcons.Obj_ExplodeTree_24x24; }
    }

    /// <summary>
    /// Gets the unique ID for this component. Do not change this ID after release.
    /// </summary>
    public override Guid ComponentGuid
    {
      get { return new Guid("{74CAD441-2264-45fe-A57D-85034751208A}"); }
    }

    /// <summary>
    /// This is the method that actually does the work.
    /// </summary>
    /// <param name="DA">
    /// The DA object is used to retrieve from inputs and store in outputs.
    /// </param>
    protected override void SolveInstance(IGH_DataAccess DA)
    {
      DA.DisableGapLogic();
      if (DA.Iteration > 0) { return; }

      GH_Structure<IGH_Goo> tree = (GH_Structure<IGH_Goo>)Params.Input[0].VolatileData;
      if (tree == null) { return; }
      if (tree.IsEmpty) { return; }

      if (tree.PathCount > Params.Output.Count)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Tree contains more branches than this component has output parameters.");
      }

      for (int i = 0; i < Params.Output.Count; i++)
      {
        GH_Structure<IGH_Goo> branch = (GH_Structure<IGH_Goo>)Params.Output[i].VolatileData;
        // Outputs are cleared one by one because surplus outputs must also lose the data from the
        // previous solution.
        branch.Clear();

        // Surplus outputs are labelled "{ }" to show they received no branch.
        if (i >= tree.PathCount) { Params.Output[i].NickName = "{ }"; continue; }

        // Each output's nickname shows the path of the branch it carries, and it is overwritten on
        // every solution.
        Params.Output[i].NickName = tree.Path(i).ToString();
        branch.AppendRange(tree.Branches[i], tree.Path(i));
      }
    }

    protected override void AppendAdditionalComponentMenuItems(ToolStripDropDown menu)
    {
      GH_DocumentObject.Menu_AppendItem(menu, "Match outputs", Menu_AutoCreateTree_Clicked);
    }

    private void Menu_AutoCreateTree_Clicked(object sender, EventArgs e)
    {
      // Uses the input data from the last solution, so the output count matches the tree as it was
      // last computed.
      int paths = Params.Input[0].VolatileData.PathCount;
      if (Params.Output.Count == paths) { return; }

      // The undo event is recorded before any parameters change so the whole resize can be undone
      // as one step.
      RecordUndoEvent("Explode Match");

      if (Params.Output.Count < paths)
      {
        while (Params.Output.Count < paths)
        {
          IGH_Param param = CreateParameter(GH_ParameterSide.Output, Params.Output.Count);
          Params.RegisterOutputParam(param);
        }
      }
      else if (Params.Output.Count > paths)
      {
        while (Params.Output.Count > paths)
        {
          // Outputs are removed from the end so the remaining outputs keep their indices.
          Params.UnregisterOutputParameter(Params.Output[Params.Output.Count - 1]);
        }
      }

      // This order matters: notify about the changed parameters, restore names and access, then
      // recompute so the new outputs fill.
      Params.OnParametersChanged();
      VariableParameterMaintenance();
      ExpireSolution(true);
    }


    #region IGH_VariableParameterComponent Members

    public bool CanInsertParameter(GH_ParameterSide side, int index)
    {
      return side == GH_ParameterSide.Output;
    }

    public bool CanRemoveParameter(GH_ParameterSide side, int index)
    {
      return side == GH_ParameterSide.Output;
    }

    public IGH_Param CreateParameter(GH_ParameterSide side, int index)
    {
      return new Param_GenericObject();
    }

    public bool DestroyParameter(GH_ParameterSide side, int index)
    {
      return true;
    }


    public void VariableParameterMaintenance()
    {
      // Reapplied here because a variable-parameter edit can reset the input's optional flag and
      // access.
      Params.Input[0].Optional = true;
      Params.Input[0].Access = GH_ParamAccess.tree;

      for (int i = 0; i < Params.Output.Count; i++)
      {
        // "-" is a placeholder until a solution writes the real branch path into the nickname.
        Params.Output[i].NickName = "-";
        Params.Output[i].Name = "Branch " + i;
        Params.Output[i].Description = "All data inside the branch at index: " + i;
        Params.Output[i].MutableNickName = false;
        Params.Output[i].Access = GH_ParamAccess.tree;
      }
    }

    #endregion
  }

  /// <summary>
  /// Port Explode Trees to ExplodeTree2.
  /// </summary>
  public class GH_UpgradeExplodeComponent : IGH_UpgradeObject
  {
    public Guid UpgradeFrom { get { return new Guid("{8A470A35-D673-4779-A65E-BA95765E59E4}"); } }
    public Guid UpgradeTo { get { return new Guid("{74CAD441-2264-45fe-A57D-85034751208A}"); } }

    /// <summary>
    /// The date stamps this upgrader; it says nothing about when a document was saved.
    /// </summary>
    public DateTime Version { get { return new DateTime(2011, 12, 3, 23, 30, 0); } }

    public IGH_DocumentObject Upgrade(IGH_DocumentObject target, GH_Document document)
    {
      IGH_Component old = target as IGH_Component;
      if (old == null) { return null; }

      // The old component with its wiring is swapped for the current explode component, identified
      // by the target id.
      return GH_UpgradeUtil.SwapComponents(old, UpgradeTo);
    }
  }
}
