/*
 * Splits an input data tree into a positive and a negative tree by testing branch paths, or item
 * indices within branches, against text masks parsed into GH_TreeRules. Every mask is parsed
 * first: a parse error is reported, and a mask that yields no rule is skipped. If any parsed rule
 * has an item rule, each branch is split item by item. Otherwise each branch is sent whole to one
 * of the two outputs.
 */
using System;
using System.Collections.Generic;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Data;

namespace Grasshopper.Kernel.Components
{
  /// <summary>
  /// Component for splitting datatrees
  /// </summary>
  public class GH_TreeSplitComponent : GH_Component
  {
    /// <summary>
    /// Component exposure in the tab.
    /// </summary>
    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.tertiary | GH_Exposure.dropdown; }
    }

    /// <summary>
    /// Public constructor
    /// </summary>
    public GH_TreeSplitComponent() :
      base("Split Tree", "Split", "Split a data tree into two parts using path masks.", "Sets", "Tree")
    {
    }

    /// <summary>
    /// Registers all input parameters.
    /// </summary>
    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddGenericParameter("Data", "D", "Tree to split", GH_ParamAccess.tree);
      pManager.AddTextParameter("Masks", "M", "Splitting masks", GH_ParamAccess.list);
      // Flattening merges the masks from any tree structure into one list, so every mask applies
      // to the whole data tree in a single solve.
      pManager[1].DataMapping = GH_DataMapping.Flatten;
    }

    /// <summary>
    /// Registers all output parameters.
    /// </summary>
    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddGenericParameter("Positive", "P", "Positive set of data (all branches that match any of the masks)", GH_ParamAccess.tree);
      pManager.AddGenericParameter("Negative", "N", "Negative set of data (all branches that do not match any of the masks", GH_ParamAccess.tree);
      // Only the Negative output's preview is hidden.
      pManager.HideParameter(1);
    }

    /// <summary>
    /// This is the method that actually does the work.
    /// </summary>
    protected override void SolveInstance(IGH_DataAccess DA)
    {
      GH_Structure<IGH_Goo> data = null;
      List<string> masks = new List<string>();

      if (!DA.GetDataTree(0, out data)) return;
      if (!DA.GetDataList(1, masks)) return;

      // With no masks nothing can match, so Positive gets an empty tree and the input tree passes
      // to Negative unchanged.
      if (masks.Count == 0)
      {
        DA.SetDataTree(0, new GH_Structure<IGH_Goo>());
        DA.SetDataTree(1, data);
        return;
      }

      List<GH_TreeRules> rules = new List<GH_TreeRules>();
      bool hasItemRules = false;

      foreach (string mask in masks)
      {
        string error = null;
        GH_TreeRules rule = GH_TreeRules.FromString(mask, ref error);
        if (error != null) AddRuntimeMessage(GH_RuntimeMessageLevel.Error, error);
        
        // A failed mask does not stop the others. If every mask fails, no rule matches, so every
        // branch lands in Negative.
        if(rule == null) continue;
        rules.Add(rule);
        // One item rule switches every branch to per-item testing, and all rules are then applied
        // with an index, including those without an item part.
        if (rule.HasItemRule) hasItemRules = true;
      }

      GH_Structure<IGH_Goo> positive = new GH_Structure<IGH_Goo>();
      GH_Structure<IGH_Goo> negative = new GH_Structure<IGH_Goo>();

      for (int p = 0; p < data.PathCount; p++)
      {
        GH_Path path = data.Path(p);
        List<IGH_Goo> branch = data.Branches[p];

        if (hasItemRules)
        {
          List<IGH_Goo> posBranch = new List<IGH_Goo>();
          List<IGH_Goo> negBranch = new List<IGH_Goo>();

          for (int i = 0; i < branch.Count; i++)
          {
            bool rc = false;

            foreach (GH_TreeRules rule in rules)
            {
              // Rules are OR-ed: the first rule that matches decides, and the remaining rules are
              // not evaluated.
              if (rule.Apply(path, i))
              {
                rc = true;
                break;
              }
            }
            if (rc)
            {
              posBranch.Add(branch[i]);
              // Null placeholders keep both branches the same length as the input, so each item
              // keeps its index. For items {a, b, c} where only index 1 matches, Positive gets
              // {null, b, null} and Negative gets {a, null, c}.
              negBranch.Add(null);
            }
            else
            {
              posBranch.Add(null);
              negBranch.Add(branch[i]);
            }
          }

          // In item mode every path appears in both outputs, even when one side holds only nulls.
          positive.AppendRange(posBranch, path);
          negative.AppendRange(negBranch, path);
        }
        else
        {
          //No item rules, application of rule is super fast.
          bool rc = false;

          foreach (GH_TreeRules rule in rules)
          {
            if (rule.Apply(path))
            {
              rc = true;
              break;
            }
          }

          // In path mode a branch goes whole to exactly one output, so each path appears in only
          // one tree.
          if (rc) positive.AppendRange(branch, path);
          else negative.AppendRange(branch, path);
        }
      }

      DA.SetDataTree(0, positive);
      DA.SetDataTree(1, negative);
    }

    /// <summary>
    /// Provides an Icon for every component.
    /// </summary>
    protected override System.Drawing.Bitmap Icon
    {
      get { return Grasshopper.Resources.Res_ObjectIcons.Obj_TreeMask_24x24; }
    }

    /// <summary>
    /// Gets the unique ID for this component. Do not change this ID after release.
    /// </summary>
    public override Guid ComponentGuid
    {
      get { return new Guid("{D8B1E7AC-CD31-4748-B262-E07E53068AFC}"); }
    }
  }
}
