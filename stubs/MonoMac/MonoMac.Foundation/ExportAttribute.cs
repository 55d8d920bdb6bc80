// Plain stand-in of the macOS binding (MonoMac), written from its callers: the attribute that names the
// Objective-C selector a member is exported under (Mac list bindings read it; nothing here does).
using System;

namespace MonoMac.Foundation
{
  [AttributeUsage(AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Constructor)]
  public class ExportAttribute : Attribute
  {
    public ExportAttribute(string selector) { Selector = selector; }
    public string Selector { get; }
  }
}
