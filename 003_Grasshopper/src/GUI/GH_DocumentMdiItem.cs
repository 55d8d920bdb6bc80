using System;
using System.Drawing;
using System.Windows.Forms;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel;

namespace Grasshopper.GUI
{
  /// <summary>
  /// One row of the documents menu: the thumbnail of a document, its name (with an asterisk when it
  /// has unsaved changes) and a close button on the right. The editor closes the document when the
  /// close area is clicked and switches to it otherwise.
  /// </summary>
  public class GH_DocumentMdiItem : GH_DoubleBufferedPanel
  {
    private static Bitmap m_close0 = Resources.Res_GUI.LayoutDeleteInactive_20x20;
    private static Bitmap m_close1 = Resources.Res_GUI.LayoutDeleteActive_20x20;

    private const int Gap = 4;
    private GH_Document m_document;
    private bool m_hoverClose;

    public GH_DocumentMdiItem()
    {
      MouseMove += ItemMouseMove;
      MouseLeave += ItemMouseLeave;
    }

    public GH_Document Document
    {
      get { return m_document; }
      set
      {
        m_document = value;
        Invalidate();
      }
    }

    private Size ThumbSize
    {
      get { return GH_Canvas.ThumbnailSize; }
    }
    public int DesiredHeight
    {
      get { return ThumbSize.Height + 2 * Gap; }
    }
    public int DesiredWidth
    {
      get { return ThumbSize.Width + 300; }
    }

    /// <summary>Area of the close button, in control coordinates.</summary>
    public Rectangle CloseArea
    {
      get { return new Rectangle(Width - 20 - Gap, (Height - 20) / 2, 20, 20); }
    }
    private Rectangle ThumbArea
    {
      get { return new Rectangle(Gap, Gap, ThumbSize.Width, ThumbSize.Height); }
    }

    private void ItemMouseMove(object sender, MouseEventArgs e)
    {
      bool hover = CloseArea.Contains(e.Location);
      if (hover == m_hoverClose) return;
      m_hoverClose = hover;
      Invalidate();
    }
    private void ItemMouseLeave(object sender, EventArgs e)
    {
      if (!m_hoverClose) return;
      m_hoverClose = false;
      Invalidate();
    }

    protected override void OnPaint(PaintEventArgs e)
    {
      base.OnPaint(e);
      if (m_document == null) return;

      Graphics g = e.Graphics;
      Rectangle thumb = ThumbArea;
      if (m_document.Thumbnail != null)
        g.DrawImage(m_document.Thumbnail, thumb);
      g.DrawRectangle(SystemPens.ControlDark, thumb);

      string name = m_document.DisplayName;
      if (m_document.IsModified) name += " *";
      var text = Rectangle.FromLTRB(thumb.Right + 2 * Gap, 0, CloseArea.Left - Gap, Height);
      TextRenderer.DrawText(g, name, Font, text, ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.Left | TextFormatFlags.EndEllipsis);

      g.DrawImage(m_hoverClose ? m_close1 : m_close0, CloseArea);
    }
  }
}
