// Plain stand-in of the host's API (RhinoCommon), written from its callers: what a panel class may implement to
// hear that it was shown, hidden or closed.
namespace Rhino.UI
{
  public interface IPanel
  {
    void PanelShown(uint documentSerialNumber);
    void PanelHidden(uint documentSerialNumber);
    void PanelClosing(uint documentSerialNumber);
  }
}
