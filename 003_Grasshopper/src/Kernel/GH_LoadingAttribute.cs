using System;

namespace Grasshopper.Kernel
{
  /// <summary>
  /// The GH_LoadingAttribute indicates how this assembly wants to be loaded.
  /// </summary>
  [AttributeUsage(AttributeTargets.Assembly)]
  public class GH_LoadingAttribute : Attribute
  {
    /// <summary>
    /// Creates an instance of GH_LoadingAttribute.
    /// </summary>
    public GH_LoadingAttribute(GH_LoadingDemand demand)
    {
    }
  }
}
