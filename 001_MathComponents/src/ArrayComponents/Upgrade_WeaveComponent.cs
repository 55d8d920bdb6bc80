/*
 * Maps the component whose ComponentGuid is 160C1DF2… (Component_Weave_OBSOLETE) to the one whose
 * ComponentGuid is 50FACCBD… (Component_Weave). Upgrade performs the swap through GH_UpgradeUtil.
 */
using System;
using Grasshopper.Kernel;

namespace MathComponents.ArrayComponents
{
  public class Upgrade_WeaveComponent : IGH_UpgradeObject
  {
    public Upgrade_WeaveComponent()
    {
    }


    #region IGH_UpgradeObject Members

    public Guid UpgradeFrom
    {
      get { return new Guid("{160C1DF2-E2E8-48e5-B538-F2D6981007E3}"); }
    }

    public Guid UpgradeTo
    {
      get { return new Guid("{50FACCBD-9C92-4175-A5FA-D65E36013DB6}"); }
    }

    public DateTime Version
    {
      get { return new DateTime(2011, 12, 05, 21, 00, 00); }
    }

    public IGH_DocumentObject Upgrade(IGH_DocumentObject target, GH_Document document)
    {
      IGH_Component original = target as IGH_Component;
      // A target that is not a component cannot be swapped, so null is returned.
      if (original == null) return null;
      return GH_UpgradeUtil.SwapComponents(original, this.UpgradeTo);
    }

    #endregion
  }
}
