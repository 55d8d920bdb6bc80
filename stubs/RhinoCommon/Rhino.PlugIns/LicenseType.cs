// Plain stand-in of the host's API (RhinoCommon), written from its callers: the kinds of licence.
namespace Rhino.PlugIns
{
  public enum LicenseType
  {
    Standalone,
    Network,
    NetworkLoanedOut,
    NetworkCheckedOut,
    Perpetual,
    Subscription,
    Rental
  }
}
