// Plain stand-in of the host's API (RhinoCommon), written from its callers: a page a plug-in adds to the host's
// options or document properties dialog.
namespace Rhino.UI
{
  public abstract class OptionsDialogPage
  {
    readonly string m_title;
    protected OptionsDialogPage(string englishPageTitle) { m_title = englishPageTitle; }
    public virtual string LocalPageTitle { get { return m_title; } }
    public virtual object PageControl { get { return null; } }
    public virtual System.Drawing.Image PageImage { get { return null; } }
    public virtual bool OnActivate(bool active) { return true; }
  }
}
