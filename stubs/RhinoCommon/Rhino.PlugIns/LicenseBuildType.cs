// Plain stand-in of the host's API (RhinoCommon), written from its callers: the build of a licensed product.
namespace Rhino.PlugIns
{
  public enum LicenseBuildType
  {
    Unspecified = 0,
    Evaluation
  }
}
