// Plain stand-in of the host's API type Rhino.Runtime.CommonObject, written from the callers.
using System;

namespace Rhino.Runtime;

/// <summary>Base of the host's geometry objects: validity and disposal.</summary>
[Serializable]
public abstract class CommonObject : IDisposable
{
  public virtual bool IsValid { get { return true; } }
  public bool IsValidWithLog(out string log)
  {
    bool valid = IsValid;
    log = valid ? string.Empty : GetType().Name + " is not valid.";
    return valid;
  }

  public void Dispose()
  {
  }
}
