/*
 * Reports whether data items are null and whether they are invalid. The obsolete component reads a
 * whole tree in one call and fills two boolean trees whose branches mirror the input branch for
 * branch. Its replacement takes one item per call, leaving iteration to Grasshopper, and adds a
 * text description. Upgrade_NullInvalidComponent swaps a placed obsolete component for the new one
 * by GUID, then reshapes the input and adds the third output so the result matches the new
 * registration.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Data;

namespace MathComponents.ArrayComponents
{
  public class Component_IsNullOrInvalid_OBSOLETE : GH_Component
  {
    public Component_IsNullOrInvalid_OBSOLETE()
      : base("Null Item", "Null", "Test a data item for null or invalidity", "Sets", "List")
    {
    }

    protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
    {
      pManager.AddGenericParameter("Items", "I", "Items to test", GH_ParamAccess.tree);
    }

    protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
    {
      pManager.AddBooleanParameter("Null Flags", "N", "True if item is Null", GH_ParamAccess.item);
      pManager.AddBooleanParameter("Invalid Flags", "X", "True if item is Invalid", GH_ParamAccess.item);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      // Gap logic is turned off because this single call walks every branch of the tree itself.
      DA.DisableGapLogic();
      GH_Structure<IGH_Goo> tree = null;
      DA.GetDataTree(0, out tree);

      // Results are written straight into the output parameters' volatile data, cleared first,
      // instead of through DA.SetData; the casts rely on those parameters holding boolean
      // structures.
      GH_Structure<GH_Boolean> Out0 = (GH_Structure<GH_Boolean>) Params.Output[0].VolatileData;
      GH_Structure<GH_Boolean> Out1 = (GH_Structure<GH_Boolean>) Params.Output[1].VolatileData;
      Out0.Clear();
      Out1.Clear();

      for (int i = 0; i < tree.PathCount; i++)
      {
        GH_Path       P  = tree.Path(i);
        // The cast relies on Branch returning a List of goo for each path in the tree.
        List<IGH_Goo> xs = (List<IGH_Goo>) tree.Branch(P);

        List<GH_Boolean> X = new List<GH_Boolean>(xs.Count);
        List<GH_Boolean> F = new List<GH_Boolean>(xs.Count);

        for (int j = 0; j < xs.Count; j++)
        {
          // A null item is reported as both null and invalid.
          if (xs[j] == null)
          {
            X.Add(new GH_Boolean(true));
            F.Add(new GH_Boolean(true));
          }
          else
          {
            X.Add(new GH_Boolean(false));
            // A non-null item is never flagged null; its invalid flag is the inverse of its own
            // IsValid.
            F.Add(new GH_Boolean(!xs[j].IsValid));
          }
        }

        // Both flag lists go under the input path P, so flag j in each output branch belongs to
        // item j of the same input branch.
        Out0.AppendRange(X, P);
        Out1.AppendRange(F, P);
      }
    }

    public override GH_Exposure Exposure
    {
      get
      {
        return GH_Exposure.hidden;
      }
    }

    protected override System.Drawing.Bitmap Icon
    {
      get { return Properties.Resources.IsNull_24x24; }
    }

    public override Guid ComponentGuid
    {
      get { return new Guid("{66FBAAE1-0FCF-4dbf-BCBA-4395D8F6A3E6}"); }
    }
  }

  public class Component_IsNullOrInvalid : GH_Component
  {
    public Component_IsNullOrInvalid()
      : base("Null Item", "Null", "Test a data item for null or invalidity", "Sets", "List")
    {
    }

    protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
    {
      pManager.AddGenericParameter("Item", "I", "Item to test", GH_ParamAccess.item);
      // An optional input lets the solve run without data, so a missing item can be reported as
      // null.
      pManager[0].Optional = true;
    }

    protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
    {
      pManager.AddBooleanParameter("Null Flags", "N", "True if item is Null", GH_ParamAccess.item);
      pManager.AddBooleanParameter("Invalid Flags", "X", "True if item is Invalid", GH_ParamAccess.item);
      pManager.AddTextParameter("Description", "D", "A textual description of the object state", GH_ParamAccess.item);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      IGH_Goo item = null;
      // The GetData result is not checked; when nothing arrives, item stays null and the null
      // branch below runs.
      DA.GetData(0, ref item);

      if (item == null)
      {
        DA.SetData(0, true);
        DA.SetData(1, true);
        DA.SetData(2, "Data does not exist");
      }
      else
      {
        DA.SetData(0, false);
        DA.SetData(1, !item.IsValid);
        // The description is the item's own IsValidWhyNot text.
        DA.SetData(2, item.IsValidWhyNot);
      }
    }

    public override GH_Exposure Exposure
    {
      get
      {
        return GH_Exposure.secondary | GH_Exposure.obscure;
      }
    }

    protected override System.Drawing.Bitmap Icon
    {
      get { return Properties.Resources.IsNull_24x24; }
    }

    public override Guid ComponentGuid
    {
      get { return new Guid("{C74EFD0E-7FE3-4c2d-8C9D-295C5672FB13}"); }
    }
  }

  /// <summary>
  /// UpgradeFrom and UpgradeTo must equal the ComponentGuid values of the obsolete and current
  /// null-test components for the swap to find them.
  /// </summary>
  public class Upgrade_NullInvalidComponent : IGH_UpgradeObject
  {
    public Upgrade_NullInvalidComponent()
    {}

    public Guid UpgradeFrom
    {
      get { return new Guid("{66FBAAE1-0FCF-4dbf-BCBA-4395D8F6A3E6}"); }
    }

    public Guid UpgradeTo
    {
      get { return new Guid("{C74EFD0E-7FE3-4c2d-8C9D-295C5672FB13}"); }
    }

    public DateTime Version
    {
      get { return new DateTime(2011, 12, 5, 21, 04, 00); }
    }

    public IGH_DocumentObject Upgrade(IGH_DocumentObject target, GH_Document document)
    {
      // A target that is not a component, or a swap that fails, returns null and nothing is
      // upgraded.
      IGH_Component source = target as IGH_Component;
      if (source == null)
        return null;

      IGH_Component upgrade = GH_UpgradeUtil.SwapComponents(source, UpgradeTo);
      if (upgrade == null)
        return null;

      // Input parameter #0
      upgrade.Params.Input[0].Optional = true;
      // The input is set to match the new registration: optional and item access in place of tree
      // access.
      upgrade.Params.Input[0].Access = GH_ParamAccess.item;

      // Output parameter #2
      Grasshopper.Kernel.Parameters.Param_String param = new Grasshopper.Kernel.Parameters.Param_String();
      param.Name = "Description";
      param.NickName = "D";
      param.Description = "A textual description of the object state";
      // The added output mirrors the third output registered by Component_IsNullOrInvalid, so a
      // swapped component has the same three outputs.
      upgrade.Params.RegisterOutputParam(param);

      return upgrade;
    }
  }
}
