// Plain stand-in of the macOS binding (MonoMac), written from its callers: only the members that the
// Mac-only branches of the editor call. Those branches never run off macOS; nothing here calls native code.
using MonoMac.Foundation;

namespace MonoMac.AppKit
{
  public class NSEvent : NSObject
  {
    public NSEventPhase Phase
    {
      get { return NSEventPhase.None; }
    }
    public NSEventPhase MomentumPhase
    {
      get { return NSEventPhase.None; }
    }
    public double ScrollingDeltaX
    {
      get { return 0.0; }
    }
    public double ScrollingDeltaY
    {
      get { return 0.0; }
    }
    public bool IsDirectionInvertedFromDevice
    {
      get { return false; }
    }
  }
}
