// Plain stand-in of the host's API (RhinoCommon), written from its callers: the host's licence manager. This
// host holds no licences and has no licence server or store: there is no status to report, and buying,
// entering, checking out, checking in and converting a licence do not happen.
using System;

namespace Rhino.PlugIns
{
  public static class LicenseUtils
  {
    public static LicenseStatus[] GetLicenseStatus() { return new LicenseStatus[0]; }
    public static LicenseStatus GetOneLicenseStatus(Guid productId) { return null; }
    public static void ShowBuyLicenseUi(Guid productId) { }
    public static bool LicenseOptionsHandler(Guid productId, string productTitle, bool standAlone) { return false; }
    public static bool CheckOutLicense(Guid productId) { return false; }
    public static bool CheckInLicense(Guid productId) { return false; }
    public static bool ConvertLicense(Guid productId) { return false; }
  }
}
