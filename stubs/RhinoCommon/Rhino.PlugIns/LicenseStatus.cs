// Plain stand-in of the host's API (RhinoCommon), written from its callers: what the host's licence manager
// tells about one product's licence.
using System;

namespace Rhino.PlugIns
{
  public class LicenseStatus
  {
    public Guid ProductId { get; set; }
    public string LicenseTitle { get; set; }
    public LicenseType LicenseType { get; set; }
    public LicenseBuildType BuildType { get; set; }
    public string SerialNumber { get; set; }
    public DateTime? CheckOutExpirationDate { get; set; }
    public System.Drawing.Icon ProductIcon { get; set; }
  }
}
