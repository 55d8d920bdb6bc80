/*
 * Wraps a MouseEventArgs, copying its button, clicks, position and delta, and adds the ribbon
 * object that has claimed the mouse plus a Release flag. NewActiveObject sets the object and
 * clears the flag, ReleaseActiveObject clears the object and sets the flag, and Reset clears both.
 */
using System.Windows.Forms;

namespace Grasshopper.GUI.Ribbon
{
  public class GH_RibbonMouseEventArgs : MouseEventArgs
  {
    protected IGH_RibbonInteractiveObject m_activeobject;
    protected bool m_release;

    #region "Constructors"
    public GH_RibbonMouseEventArgs(MouseEventArgs e)
      : base(e.Button, e.Clicks, e.X, e.Y, e.Delta)
    {
    }

    public GH_RibbonMouseEventArgs(MouseEventArgs e, IGH_RibbonInteractiveObject nActiveObject)
      : this(e)
    {
      m_activeobject = nActiveObject;
    }
    #endregion

    public void Reset()
    {
      m_activeobject = null;
      m_release = false;
    }

    public IGH_RibbonInteractiveObject ActiveObject
    {
      get { return m_activeobject; }
    }

    public bool IsActiveObject
    {
      get { return !(m_activeobject == null); }
    }

    public bool Release
    {
      get { return m_release; }
    }

    public void NewActiveObject(IGH_RibbonInteractiveObject nObject)
    {
      m_activeobject = nObject;
      m_release = false;
    }

    public void ReleaseActiveObject()
    {
      m_activeobject = null;
      m_release = true;
    }

    public void ReleaseActiveObject(IGH_RibbonInteractiveObject owner_filter)
    {
      // Uses reference equality, so a null filter matches only when no object is active, and then
      // it still sets Release.
      if (!object.ReferenceEquals(owner_filter, m_activeobject)) return;

      m_activeobject = null;
      m_release = true;
    }
  }
}
