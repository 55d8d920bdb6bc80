// Plain stand-in of the host's API (RhinoCommon), written from its callers: what the host's licence manager
// tells about one product's licence.
using System;

namespace Rhino.PlugIns
{
  public class LicenseStatus
  {
    public Guid ProductId { get; }
    public string LicenseTitle { get; }
    public LicenseType LicenseType { get; set; }
    public LicenseBuildType BuildType { get; }
    public string SerialNumber { get; set; }
    public DateTime? CheckOutExpirationDate { get; }
    public System.Drawing.Icon ProductIcon { get; }
  }
}
