// Plain stand-in of the host's API (RhinoCommon), written from its callers: what a panel may implement to hear
// that a document closed or another became active.
namespace Rhino.UI
{
  public interface IRhinoDocObserver
  {
    void RhinoDocClosed(RhinoDocObserverArgs e);
    void ActiveRhinoDocChanged(RhinoDocObserverArgs e);
  }

  public class RhinoDocObserverArgs
  {
    public RhinoDocObserverArgs(uint runtimeSerialNumber) { RuntimeSerialNumber = runtimeSerialNumber; }
    public uint RuntimeSerialNumber { get; }
  }
}
