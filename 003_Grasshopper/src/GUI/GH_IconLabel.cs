/*
 * Shows a bitmap centred on a label, drawn on a transparent background normally and on a filled,
 * outlined box while the mouse is over it. Setting LabelIcon or resizing rebuilds both pictures,
 * and the mouse-enter and mouse-leave handlers switch between them.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;

namespace Grasshopper.GUI
{
  // ReSharper disable once InconsistentNaming
  #region GH_IconLabel

  public class GH_IconLabel : Label
  {

    /// <summary>
    /// Source icon plus two derived pictures, each 4 px larger than it; all three are null together
    /// when no icon is set.
    /// </summary>
    private Bitmap m_icon = null;
    private Bitmap m_back = null;
    private Bitmap m_back_hover = null;

    public GH_IconLabel()
    {

      // Subscribed once here, so size and hover changes keep the shown picture current for the
      // label's lifetime.
      SizeChanged += GH_IconLabel_SizeChanged;
      MouseLeave += GH_IconLabel_MouseLeave;
      MouseEnter += GH_IconLabel_MouseEnter;

    }

    public Bitmap LabelIcon
    {
      get
      {
        return m_icon;
      }
      set
      {
        m_icon = value;

        // A null icon clears both derived pictures and the displayed image, so the label shows
        // nothing.
        if (m_icon == null)
        {
          m_back = null;
          m_back_hover = null;
          Image = null;
          return;
        }

        RecreateBackGroundImages();

        ImageAlign = ContentAlignment.MiddleCenter;

        // Picks the hover picture if the cursor is already inside, so a new icon set under the
        // mouse doesn't lose its highlight.
        if (ClientRectangle.Contains(PointToClient(Cursor.Position)))
        {
          Image = m_back_hover;
        }
        else
        {
          Image = m_back;
        }

        Invalidate();
      }
    }

    /// <summary>
    /// Both pictures put the icon at offset (2, 2); a 24x24 icon gives 28x28 bitmaps.
    /// </summary>
    private void RecreateBackGroundImages()
    {

      if (m_icon == null)
      {
        m_back = null;
        m_back_hover = null;
        Image = null;
        return;
      }

      m_back = new Bitmap(m_icon.Width + 4, m_icon.Height + 4, PixelFormat.Format32bppArgb);
      m_back_hover = new Bitmap(m_back.Width, m_back.Height, PixelFormat.Format32bppArgb);

      var g = Graphics.FromImage(m_back);
      g.DrawImage(m_icon, 2, 2, m_icon.Width, m_icon.Height);

      g = Graphics.FromImage(m_back_hover);

      // One pixel smaller because DrawRectangle covers Width+1 by Height+1 pixels, keeping the
      // outline inside the 28x28 bitmap.
      var r = new Rectangle(0, 0, m_back.Width - 1, m_back.Height - 1);
      var b = new SolidBrush(Color.FromArgb(184, 191, 211));
      var p = new Pen(Color.FromArgb(10, 36, 106));

      g.FillRectangle(b, r);
      g.DrawImage(m_icon, 2, 2, m_icon.Width, m_icon.Height);
      g.DrawRectangle(p, r);

      b.Dispose();
      p.Dispose();

    }

    // ReSharper disable once InconsistentNaming
    private void GH_IconLabel_MouseEnter(object sender, EventArgs e)
    {
      Image = m_back_hover;
      Invalidate();
    }
    // ReSharper disable once InconsistentNaming
    private void GH_IconLabel_MouseLeave(object sender, EventArgs e)
    {
      // Shows the unframed source icon.
      Image = m_icon;
      Invalidate();
    }
    // ReSharper disable once InconsistentNaming
    private void GH_IconLabel_SizeChanged(object sender, EventArgs e)
    {

      // Rebuilds the pictures and chooses one from the cursor position, as the LabelIcon setter
      // does.
      RecreateBackGroundImages();

      ImageAlign = ContentAlignment.MiddleCenter;

      if (ClientRectangle.Contains(PointToClient(Cursor.Position)))
      {
        Image = m_back_hover;
      }
      else
      {
        Image = m_back;
      }

      Invalidate();

    }

  }

  #endregion

}
