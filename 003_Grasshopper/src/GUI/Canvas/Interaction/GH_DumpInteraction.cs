using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel;

namespace Grasshopper.GUI.Canvas.Interaction
{
  /// <summary>
  /// This handles creation of objects from a dump.
  /// </summary>
  public class GH_DumpInteraction : Grasshopper.GUI.Canvas.Interaction.GH_AbstractInteraction
  {
    /// <summary>
    /// Stays Guid.Empty when the single-argument constructor is used; only the no-aggregator drop
    /// in RespondToMouseDown reads it.
    /// </summary>
    Guid m_id;
    private GH_ComponentAggregateForm m_aggregator;
    /// <summary>
    /// Instanciate a new DumpInteraction object.
    /// </summary>
    /// <param name="parent"></param>
    public GH_DumpInteraction(GH_Canvas parent) : base(parent, new GH_CanvasMouseEvent(), true)
    {
      // Cursor and panel changes are made here and undone in Destroy, so every exit path restores
      // them.
      Instances.CursorServer.AttachCursor(parent, "GH_AddObject");
      this.Canvas.HideMRUPanels();
    }
    /// <summary>
    /// Instanciate a new object based on GUID.
    /// </summary>
    /// <param name="parent"></param>
    public GH_DumpInteraction(GH_Canvas parent, Guid objectId) : this(parent)
    {
      m_id = objectId;
    }

    /// <summary>
    /// Append an object proxy to the currently dumped out list.
    /// If no aggregator has been created, it will be created now.
    /// </summary>
    /// <param name="proxy">Proxy to push.</param>
    public void AppendProxy(IGH_ObjectProxy proxy)
    {
      // The form is created lazily on the first push, so a plain single-object drop never opens a
      // window.
      if (m_aggregator == null)
      {
        m_aggregator = new GH_ComponentAggregateForm();
        m_aggregator.Show(Canvas.FindForm());
      }

      m_aggregator.PushProxy(proxy);
    }

    /// <summary>
    /// Gets whether an aggregator has been created.
    /// </summary>
    public bool IsAggregating
    {
      get { return m_aggregator != null; }
    }

    public override GH_ObjectResponse RespondToMouseDown(GH_Canvas sender, GH_CanvasMouseEvent e)
    {
      switch (e.Button)
      {
        case MouseButtons.Left:
          // With an aggregator that has been emptied, this falls through to the single drop of
          // m_id.
          if (m_aggregator != null && m_aggregator.ProxyCount>0)
          {
            // Aggregator exists! 
            if (Control.ModifierKeys == Keys.Shift)
            {
              // Stack all of them.
              int offset = 0;
              // PopProxy returning null is the only loop exit, so every queued proxy is placed in
              // one click.
              while (true)
              {
                IGH_ObjectProxy proxy = m_aggregator.PopProxy();
                if (proxy == null) break;

                // Each object is shifted 30 canvas units right and down from the last, e.g. three
                // proxies land at +0, +30 and +60.
                sender.InstantiateNewObject(proxy.Guid, new System.Drawing.PointF(e.CanvasX+offset, e.CanvasY+offset), false);
                offset += 30;
              }

              // One solution is run after the whole batch, since each instantiation passed false.
              if (sender.IsDocument)
                sender.Document.NewSolution(false);
            }
            else
            {
              // Pop the latest proxy, and drop that one.
              IGH_ObjectProxy proxy = m_aggregator.PopProxy();
              // PopProxy is not checked for null here; the guard above ensures ProxyCount is above
              // zero.
              sender.InstantiateNewObject(proxy.Guid, e.CanvasLocation, true);
            }

            // Check for termination.
            if (m_aggregator.ProxyCount == 0)
              return GH_ObjectResponse.Release;
            else
              return GH_ObjectResponse.Handled;
          }

          // No aggregator, simple drop.
          sender.InstantiateNewObject(m_id, e.CanvasLocation, true);
          // A single drop ends the tool.
          return GH_ObjectResponse.Release;

        // Right clicks are left to the canvas and do not end the tool.
        case MouseButtons.Right:
          return GH_ObjectResponse.Ignore;
      }

      // Any other mouse button will be ignored, so as not to confuse the user.
      return GH_ObjectResponse.Ignore;
    }
    public override GH_ObjectResponse RespondToKeyDown(GH_Canvas sender, KeyEventArgs e)
    {
      switch (e.KeyCode)
      {
        case Keys.Escape:
        case Keys.Cancel:
          return GH_ObjectResponse.Release;
        default:
          return GH_ObjectResponse.Ignore;
      }
    }
    /// <summary>
    /// Closing and disposing the aggregator here means no form outlives the interaction.
    /// </summary>
    public override void Destroy()
    {
      this.Canvas.ShowMRUPanels();

      if (m_aggregator != null)
      {
        m_aggregator.Close();
        m_aggregator.Dispose();
        m_aggregator = null;
      }

      base.Destroy();
    }
  }
}
