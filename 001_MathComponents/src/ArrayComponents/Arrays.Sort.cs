/*
 * Sorts a list of numeric keys and reorders any number of value lists in step with them, so each
 * value lands where its key moves. Two component classes do this, an obsolete hidden one and the
 * current one. Each reads the keys, sorts a copy of them together with each non-empty value input,
 * and then sorts and outputs the keys themselves. A value input at index i is paired with the
 * output at index i, and the variable-parameter members add, remove and rename outputs to keep
 * that pairing. Two upgrade classes swap older component instances for the current one.
 */
using System;
using System.Collections.Generic;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Grasshopper.GUI;
using Grasshopper.Kernel.Parameters;

namespace MathComponents.ArrayComponents
{
  /// <summary>
  /// Obsolete version of this component
  /// </summary>
  public class Component_SortList_OBSOLETE2 : GH_Component, IGH_VarParamComponent
  {
    public Component_SortList_OBSOLETE2()
      : base("Sort List", "Sort", "Sort a list of numeric keys.", "Sets", "List")
    {
    }

    /// <summary>
    /// Replaces the default attributes with the obsolete component's own attribute class.
    /// </summary>
    public override void CreateAttributes()
    {
      m_attributes = new Component_SortListAttributes_OBSOLETE(this);
    }

    /// <summary>
    /// Input 0 holds the keys, and every later input is an optional value list, starting with A.
    /// </summary>
    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddNumberParameter("Keys", "K", "List of sortable keys", GH_ParamAccess.list);
      pManager.AddGenericParameter("Values A", "A", "Optional list of values to sort synchronously", GH_ParamAccess.list);
      // Only the value input is optional; without keys the solve stops early.
      pManager[1].Optional = true;
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddNumberParameter("List", "L", "Sorted keys", GH_ParamAccess.list);
      pManager.AddGenericParameter("Values A", "A", "Synchronous values in A", GH_ParamAccess.list);
      // The value output's nickname is locked because ParametersModified copies it from the
      // matching input.
      pManager[1].MutableNickName = false;
    }

    /// <summary>
    /// Returns with no output when the keys can't be read or the list is empty. Each value list is
    /// sorted against its own copy of the unsorted keys, which is why lst itself is sorted only
    /// after the loop: sorting it first would pair the values with keys that are already in order.
    /// </summary>
    protected override void SolveInstance(IGH_DataAccess DA)
    {
      var keys = new List<GH_Number>();
      if (!DA.GetDataList(0, keys)) return;
      if (keys.Count == 0) return;

      var lst = new double[keys.Count];

      for (int i = 0; i < keys.Count; i++)
      {
        // A null key becomes NaN instead of being dropped, so the key count still matches the
        // value counts; Array.Sort on doubles places NaN before every number.
        if (keys[i] == null)
          lst[i] = double.NaN;
        else
          lst[i] = keys[i].Value;
      }

      for (int i = 1; i < Params.Input.Count; i++)
      {
        var vals = new List<IGH_Goo>();
        DA.GetDataList(i, vals);
        // An empty value input gets no output set at all in this version.
        if (vals.Count>0)
          SortList(DA, lst, vals, i);  //synchronously sort input value lists/trees.
      }

      Array.Sort(lst);
      DA.SetDataList(0, lst);
    }

    /// <summary>
    /// Sorts a copy of the keys with the values as paired items, so each value follows its key;
    /// keys {25, 1, 10} with values {L, XS, M} give {XS, M, L}. The copy leaves k untouched for the
    /// next value input and for the final key sort. Array.Sort is not stable, so values whose keys
    /// are equal may come out in either order.
    /// </summary>
    protected void SortList(IGH_DataAccess DA, double[] k, List<IGH_Goo> s, int param_index)
    {
      // A length mismatch only warns and leaves this output unset.
      if (k.Length != s.Count)
      {
        this.AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Key and Value lists have different lengths, synchronous sorting is impossible");
        return;
      }

      var kclone = new double[k.Length];
      Array.Copy(k, kclone, k.Length);

      var sclone = s.ToArray();

      Array.Sort(kclone, sclone);
      var sclone2 = new List<IGH_Goo>();
      sclone2.AddRange(sclone);
      DA.SetDataList(param_index, sclone2);
    }

    /// <summary>
    /// Hidden exposure keeps this obsolete component off the toolbar.
    /// </summary>
    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.hidden; }
    }

    protected override System.Drawing.Bitmap Icon
    {
      get { return Properties.Resources.Sort_24x24; }
    }

    public override Guid ComponentGuid
    {
      get { return new Guid("{CACB2C64-61B5-46db-825D-C61D5D09CC08}"); }
    }

    protected override string HelpDescription
    {
      get
      {
        return Description
        + " In order for something to be sorted, it must first be comparable. Most types of data are not comparable, Numbers and Strings being pretty much the sole exceptions."
        + " If you want to sort other types of data, such as curves, you'll need to create a list of keys first.<BR><BR>" + Environment.NewLine
        + "Let's say we want to sort a list of curves by length."
        + " The first thing we need to do is create a new list of numbers which represents the length of each curve:<BR><BR>" + Environment.NewLine
        + "Curves = {<i>L, XS, M, XXL, S, XL</i>} <BR>" + Environment.NewLine
        + "Lengths = {<i>25, 1, 10, 65, 3, 40</i>}<BR><BR>" + Environment.NewLine
        + "We can now sort the numbers, while synchronously sorting the curves:<BR><BR>" + Environment.NewLine
        + "Lengths = {<i>1, 3, 10, 25, 40, 65</i>}<BR>" + Environment.NewLine
        + "Curves = {<i>XS, S, M, L, XL, XXL</i>}";
      }
    }

    /// <summary>
    /// Only inputs can vary.
    /// </summary>
    public bool IsInputVariable
    {
      get { return true; }
    }

    public bool IsOutputVariable
    {
      get { return false; }
    }

    /// <summary>
    /// The keys input at index 0 and every output are fixed; only value inputs from index 1 on
    /// vary.
    /// </summary>
    public bool IsVariableParam(GH_VarParamEventArgs e)
    {
      if (e.Side == GH_VarParamSide.Output) return false;
      if (e.Index < 1) return false;
      return true;
    }

    /// <summary>
    /// Applied to new and repaired value inputs alike, so each is optional, takes a list and has a
    /// name built from its nickname.
    /// </summary>
    private void FixParameterFields(IGH_Param param)
    {
      param.Optional = true;
      param.Access = GH_ParamAccess.list;
      param.Name = String.Format("Values {0}", param.NickName);
      param.Description = String.Format("Optional list of values to sort synchronously");
    }

    public IGH_Param ConstructVariable(GH_VarParamEventArgs e)
    {
      var ghp = new Param_GenericObject();
      FixParameterFields(ghp);
      return ghp;
    }

    public void ManagerConstructed(GH_VarParamSide side, GH_VariableParameterManager manager)
    {
      // New value inputs get nicknames drawn from the capital letters A to Z.
      manager.NameConstructor = new GH_StringPattern("ABCDEFGHIJKLMNOPQRSTUVWXYZ", 3);
    }

    /// <summary>
    /// After inputs change, walks the value inputs from index 1, resets their fields and makes the
    /// output at the same index mirror the input's nickname, creating any output that is missing.
    /// Outputs beyond the input count are then trimmed from the end; 4 outputs against 2 inputs
    /// remove the last two. OnParametersChanged fires only when an output was added or removed.
    /// </summary>
    public void ParametersModified(GH_VarParamSide side)
    {
      if (side == GH_VarParamSide.Input)
      {
        bool modifiedSomething = false;

        // The sync object is taken before any edits and handed back to Params.Sync after all of
        // them.
        var synclock = Params.EmitSyncObject();

        //Repair the input fields to match names
        for (int i = 1; i < Params.Input.Count; i++)
        {
          FixParameterFields(Params.Input[i]);

          IGH_Param outputparam = null;
          if (i < Params.Output.Count)
            outputparam = Params.Output[i];
          else
          {
            modifiedSomething = true;
            outputparam = new Param_GenericObject();
            Params.Output.Add(outputparam);
          }

          outputparam.NickName = Params.Input[i].NickName;
          outputparam.Name = String.Format("Values {0}", outputparam.NickName);
          outputparam.Description = String.Format("Synchronous values in {0}", outputparam.NickName);
          outputparam.MutableNickName = false;
          outputparam.Access = GH_ParamAccess.list;
        }

        //Remove old output fields
        int output_count = Params.Output.Count - Params.Input.Count;
        // Each pass removes the current last output, so exactly output_count outputs go, and none
        // when the counts already match or outputs are fewer.
        for (int i = 1; i <= output_count; i++)
        {
          modifiedSomething = true;
          Params.Output.RemoveAt(Params.Output.Count - 1);
        }

        Params.Sync(synclock);

        if (modifiedSomething)
          Params.OnParametersChanged();
      }
    }
  }

  /// <summary>
  /// Current version of this component
  /// </summary>
  public class Component_SortList : GH_Component, IGH_VariableParameterComponent
  {
    public Component_SortList()
      : base("Sort List", "Sort", "Sort a list of numeric keys.", "Sets", "List")
    {
      // Nickname edits on either side reach ParamObjectChanged, which mirrors them to the other
      // side.
      Params.ParameterChanged += new GH_ComponentParamServer.ParameterChangedEventHandler(ParamObjectChanged);
    }

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddNumberParameter("Keys", "K", "List of sortable keys", GH_ParamAccess.list);
      pManager.AddGenericParameter("Values A", "A", "Optional list of values to sort synchronously", GH_ParamAccess.list);
      pManager[1].Optional = true;
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddNumberParameter("Keys", "K", "Sorted keys", GH_ParamAccess.list);
      pManager.AddGenericParameter("Values A", "A", "Synchronous values in A", GH_ParamAccess.list);
    }

    /// <summary>
    /// Keys arrive as plain doubles here, and an empty value input has its output set to null
    /// explicitly. keys.ToArray() hands each SortList call a fresh array, and the keys are sorted
    /// only after every value list has been paired with their unsorted order.
    /// </summary>
    protected override void SolveInstance(IGH_DataAccess DA)
    {
      var keys = new List<double>();
      if (!DA.GetDataList(0, keys)) return;
      if (keys.Count == 0) return;

      for (int i = 1; i < Params.Input.Count; i++)
      {
        var vals = new List<IGH_Goo>();
        DA.GetDataList(i, vals);
        if (vals.Count==0)
          DA.SetDataList(i, null);
        else 
          SortList(DA, keys.ToArray(), vals, i);  //synchronously sort input value lists/trees.
      }

      // List.Sort is not stable either, but only the key order is output here.
      keys.Sort();
      DA.SetDataList(0,keys);
    }
    
    /// <summary>
    /// Same pairing as the obsolete SortList, with a length mismatch that warns and also sets this
    /// output to null.
    /// </summary>
    protected void SortList(IGH_DataAccess DA, double[] k, List<IGH_Goo> s, int idx)
    {
      if (k.Length != s.Count)
      {
        this.AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Key and Value lists have different lengths, synchronous sorting is impossible");
        DA.SetDataList(idx, null);
        return;
      }

      var kclone = new double[k.Length];
      Array.Copy(k, kclone, k.Length);

      var sclone = s.ToArray();

      Array.Sort(kclone, sclone);
      DA.SetDataList(idx, sclone);
    }

    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.primary; }
    }

    protected override System.Drawing.Bitmap Icon
    {
      get { return Properties.Resources.Sort_24x24; }
    }

    public override Guid ComponentGuid
    {
      get { return new Guid("{6F93D366-919F-4dda-A35E-BA03DD62799B}"); }
    }

    protected override string HelpDescription
    {
      get
      {
        return Description
        + " In order for something to be sorted, it must first be comparable. Most types of data are not comparable, Numbers and Strings being pretty much the sole exceptions."
        + " If you want to sort other types of data, such as curves, you'll need to create a list of keys first.<BR><BR>" + Environment.NewLine
        + "Let's say we want to sort a list of curves by length."
        + " The first thing we need to do is create a new list of numbers which represents the length of each curve:<BR><BR>" + Environment.NewLine
        + "Curves = {<i>L, XS, M, XXL, S, XL</i>} <BR>" + Environment.NewLine
        + "Lengths = {<i>25, 1, 10, 65, 3, 40</i>}<BR><BR>" + Environment.NewLine
        + "We can now sort the numbers, while synchronously sorting the curves:<BR><BR>" + Environment.NewLine
        + "Lengths = {<i>1, 3, 10, 25, 40, 65</i>}<BR>" + Environment.NewLine
        + "Curves = {<i>XS, S, M, L, XL, XXL</i>}";
      }
    }

    #region variable inputs

    /// <summary>
    /// Both nickname events copy the edited nickname to the parameter at the same index on the
    /// other side, after RepairParameterMatching has made sure that index exists on both sides.
    /// Only an accepted nickname also runs VariableParameterMaintenance to refresh names and
    /// descriptions. Edits to the keys at index 0 are ignored.
    /// </summary>
    private void ParamObjectChanged(object sender, GH_ParamServerEventArgs e)
    {
      switch (e.OriginalArguments.Type)
      {
        case GH_ObjectEventType.NickName:
          {
            if (e.ParameterIndex == 0) return; //don't change the Key input!
            RepairParameterMatching();
            switch (e.ParameterSide)
            {
              case GH_ParameterSide.Input:
                Params.Output[e.ParameterIndex].NickName = Params.Input[e.ParameterIndex].NickName;
                break;
              case GH_ParameterSide.Output:
                Params.Input[e.ParameterIndex].NickName = Params.Output[e.ParameterIndex].NickName;
                break;
            }
            break;
          }
        case GH_ObjectEventType.NickNameAccepted:
          {
            if (e.ParameterIndex == 0) return; //don't change the Key input!
            RepairParameterMatching();
            switch (e.ParameterSide)
            {
              case GH_ParameterSide.Input:
                Params.Output[e.ParameterIndex].NickName = Params.Input[e.ParameterIndex].NickName;
                break;
              case GH_ParameterSide.Output:
                Params.Input[e.ParameterIndex].NickName = Params.Output[e.ParameterIndex].NickName;
                break;
            }
            VariableParameterMaintenance();
            break;
          }
      }
    }

    /// <summary>
    /// Value inputs may be inserted anywhere except index 0, so the keys stay first; outputs are
    /// never inserted directly.
    /// </summary>
    public bool CanInsertParameter(GH_ParameterSide side, int index)
    {
      if (side == GH_ParameterSide.Output) return false;
      if (index == 0) return false;
      return true;
    }

    public bool CanRemoveParameter(GH_ParameterSide side, int index)
    {
      if (side == GH_ParameterSide.Output) return false;
      // Removal is refused when only the keys and one value input are left.
      if (Params.Input.Count <= 2) return false;
      if (index == 0) return false;
      return true;
    }

    /// <summary>
    /// Registers the output partner at the same index before returning the input, keeping the two
    /// sides aligned by index. The empty nickname marks the input for VariableParameterMaintenance
    /// to name.
    /// </summary>
    public IGH_Param CreateParameter(GH_ParameterSide side, int index)
    {
      var new_param = new Param_GenericObject();
      Params.RegisterOutputParam(new_param, index);

      //create new generic input param
      var item = new Param_GenericObject();
      item.NickName = string.Empty; //nickname will be invented in VariableParameterMaintenance
      return item;
    }

    /// <summary>
    /// Removes the output at the index of the input being removed, so the pairing holds.
    /// </summary>
    public bool DestroyParameter(GH_ParameterSide side, int index)
    {
      Params.UnregisterOutputParameter(Params.Output[index]);
      return true;
    }

    /// <summary>
    /// Gives each unnamed value input a nickname from A to Z not yet used among the inputs, resets
    /// its name, description, list access and optional flag, then copies name and nickname to the
    /// output at the same index. When counts differ RepairParameterMatching runs first; it calls
    /// back into this method only after the counts are equal, so that call skips the repair and the
    /// recursion ends.
    /// </summary>
    public void VariableParameterMaintenance()
    {
      //Input matching
      for (int i = 1; i < Params.Input.Count; i++)
      {
        IGH_Param item = Params.Input[i];
        if (item.NickName == string.Empty)
          item.NickName = GH_ComponentParamServer.InventUniqueNickname("ABCDEFGHIJKLMNOPQRSTUVWXYZ", Params.Input);
        item.Name = String.Format("Values {0}", item.NickName);
        item.Description = "Optional list of values to sort synchronously";
        item.Access = GH_ParamAccess.list;
        item.Optional = true;
      }

      //Output matching
      if(Params.Output.Count != Params.Input.Count) RepairParameterMatching();
      for (int i = 1; i < Params.Input.Count; i++)
      {
        Params.Output[i].Name = Params.Input[i].Name;
        Params.Output[i].NickName = Params.Input[i].NickName;
        Params.Output[i].Description = String.Format("Synchronous values in {0}", Params.Output[i].NickName);
        Params.Output[i].Access = GH_ParamAccess.list;
      }

    }

    /// <summary>
    /// Adds generic outputs, or removes outputs from the end, until the output count equals the
    /// input count; 3 inputs against 5 outputs remove the last two outputs.
    /// </summary>
    private void RepairParameterMatching()
    {
      if (Params.Output.Count == Params.Input.Count) return;
      while (true)
      {
        if (Params.Output.Count == Params.Input.Count) break;
        if (Params.Output.Count < Params.Input.Count)
          Params.RegisterOutputParam(new Param_GenericObject());
        else
          Params.UnregisterOutputParameter(Params.Output[Params.Output.Count - 1]);
      }
      VariableParameterMaintenance();
    }
    #endregion

  }

  /// <summary>
  /// Assembly upgrade objects
  /// </summary>
  public class Upgrade_SortList : IGH_UpgradeObject
  {
    #region IGH_UpgradeObject Members

    /// <summary>
    /// Maps instances of an older component GUID onto the current Sort List GUID.
    /// </summary>
    public Guid UpgradeFrom
    {
      get { return new Guid("{2B2628EA-3F43-4ce9-8435-9A045D54B5C6}"); }
    }

    public Guid UpgradeTo
    {
      get { return new Guid("{6F93D366-919F-4dda-A35E-BA03DD62799B}"); }
    }

    public DateTime Version
    {
      get { return new DateTime(2011, 12, 3, 23, 00, 00); }
    }

    /// <summary>
    /// Returns null for a target that isn't a component, otherwise the result of swapping it for
    /// the current component.
    /// </summary>
    public IGH_DocumentObject Upgrade(IGH_DocumentObject target, GH_Document document)
    {
      var component = target as IGH_Component;
      if (component == null) return null;
      return GH_UpgradeUtil.SwapComponents(component, UpgradeTo);
    }

    #endregion
  }

  /// <summary>
  /// Assembly upgrade objects
  /// </summary>
  public class Upgrade_SortList2 : IGH_UpgradeObject
  {
    #region IGH_UpgradeObject Members

    /// <summary>
    /// Maps the obsolete component in this file onto the current one.
    /// </summary>
    public Guid UpgradeFrom
    {
      get { return new Guid("{CACB2C64-61B5-46db-825D-C61D5D09CC08}"); }
    }

    public Guid UpgradeTo
    {
      get { return new Guid("{6F93D366-919F-4dda-A35E-BA03DD62799B}"); }
    }

    public DateTime Version
    {
      get { return new DateTime(2011, 12, 2, 21, 00, 00); }
    }

    public IGH_DocumentObject Upgrade(IGH_DocumentObject target, GH_Document document)
    {
      var component = target as IGH_Component;
      if (component == null) return null;
      return GH_UpgradeUtil.SwapComponents(component, UpgradeTo);
    }

    #endregion
  }

}
