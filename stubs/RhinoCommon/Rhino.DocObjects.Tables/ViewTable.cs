// Plain stand-in of the host's API (RhinoCommon), written from its callers: the views of a document. This host
// shows no viewports: there is one view, and redrawing draws nothing.
using System.Collections;
using System.Collections.Generic;
using Rhino.Display;

namespace Rhino.DocObjects.Tables
{
  public class ViewTable
  {
    readonly List<RhinoView> m_views = new List<RhinoView>();
    internal ViewTable(RhinoDoc doc)
    {
      m_views.Add(new RhinoView(doc, "Perspective"));
    }

    public bool RedrawEnabled { get; set; } = true;
    public RhinoView ActiveView { get { return m_views[0]; } }
    public void Redraw() { }
    public IEnumerator<RhinoView> GetEnumerator() { return m_views.GetEnumerator(); }
    public RhinoView[] GetViewList(bool includeStandardViews, bool includePageViews) { return includeStandardViews ? m_views.ToArray() : new RhinoView[0]; }
  }
}
