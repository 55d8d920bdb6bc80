// Plain stand-in of the host's API (RhinoCommon), written from its callers: a page a plug-in adds to the host's
// object properties panel.
namespace Rhino.UI
{
  public abstract class ObjectPropertiesPage
  {
    public virtual string LocalPageTitle { get { return GetType().Name; } }
    public virtual object PageControl { get { return null; } }
    public virtual Eto.Drawing.Icon Icon { get { return null; } }
    public virtual void OnActivate(bool active) { }
    public virtual bool ShouldDisplay(ObjectPropertiesPageEventArgs e) { return true; }
    public virtual void InitializeControls(ObjectPropertiesPageEventArgs e) { }
  }
}
