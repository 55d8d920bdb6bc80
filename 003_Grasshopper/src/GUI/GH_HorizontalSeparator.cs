/*
 * Draws thin separator lines by painting in OnPaintBackground and leaving OnPaint empty. Any
 * exception while painting is swallowed. The horizontal separator draws a plain or fading etched
 * line or a dashed line, depending on its display mode. The vertical separator always draws a
 * fading etched line. Each class skips drawing when the control is too small.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Rhino.Runtime;
using Grasshopper.GUI.Canvas;

namespace Grasshopper.GUI
{
  /// <summary>
  /// Represents a horizontal separator.
  /// </summary>
  public class GH_HorizontalSeparator : GH_DoubleBufferedPanel
  {
    /// <summary>
    /// Defaults to the fading etch until DisplayMode is set.
    /// </summary>
    private GH_SeparatorDisplay m_mode = GH_SeparatorDisplay.EtchedFading;

    /// <summary>
    /// Creates a new instance of a <see cref="GH_HorizontalSeparator"/>.
    /// </summary>
    public GH_HorizontalSeparator()
    {
    }

    /// <summary>
    /// Gets or sets the display mode of this <see cref="GH_HorizontalSeparator">GH_HorizontalSeparator</see>.
    /// </summary>
    public GH_SeparatorDisplay DisplayMode
    {
      get { return m_mode; }
      set
      {
        m_mode = value;
        // Invalidate forces a repaint so a mode change shows immediately.
        this.Invalidate();
      }
    }

    /// <summary>
    /// Raises the <see cref="Paint"/> event.
    /// </summary>
    protected override void OnPaint(PaintEventArgs e)
    {
    }
    /// <summary>
    /// Paints the separator as the control background.
    /// </summary>
    protected override void OnPaintBackground(PaintEventArgs e)
    {
      try
      {
        // The background is cleared only when running on Windows.
        if (HostUtils.RunningOnWindows) e.Graphics.Clear(this.BackColor);

        // Drawing needs a width of at least 3 and a height of at least 2; smaller controls stay
        // blank.
        if (this.Width < 3) return;
        if (this.Height < 2) return;

        switch (m_mode)
        {
          case GH_SeparatorDisplay.None:
            break;

          case GH_SeparatorDisplay.Etched:
            PaintEtchedSeparator(e);
            break;

          case GH_SeparatorDisplay.EtchedFading:
            PaintEtchedSeparator(e);
            break;

          case GH_SeparatorDisplay.Dashed:
            PaintDashedSeparator(e);
            break;
        }
      }
      catch (Exception)
      {
      }
    }

    /// <summary>
    /// The line runs from 5 px in from each side. Only y1 is passed to the etch call. Normally y1
    /// is floor(Height/2)+1, so a height of 20 gives y1 = 11. Heights 2 to 7 are instead mapped to
    /// rows 1, 2 or 3 by pairs, so a height of 7 gives 3 rather than 4.
    /// </summary>
    private void PaintEtchedSeparator(PaintEventArgs e)
    {
      int x0 = 5;
      int x1 = this.Width - 5;
      int a = x0 + 20;
      int b = x1 - 20;

      if (a > b)
        a = b = Convert.ToInt32(0.5 * (a + b));

      int y0 = Convert.ToInt32(Math.Floor(0.5 * this.Height));

      int y1 = y0 + 1;
      switch (this.Height)
      {
        case 2:
        case 3:
          y0 = 0;
          y1 = 1;
          break;
        case 4:
        case 5:
          y0 = 1;
          y1 = 2;
          break;
        case 6:
        case 7:
          y0 = 2;
          y1 = 3;
          break;
      }

      // Etched uses the plain etch. Any other mode reaching here, which is only EtchedFading, uses
      // the fading etch.
      if (m_mode == GH_SeparatorDisplay.Etched)
        GH_GraphicsUtil.EtchHorizontal(e.Graphics, x0, x1, y1, 200, 35);
      else
        GH_GraphicsUtil.EtchFadingHorizontal(e.Graphics, x0, x1, y1, 200, 35);
    }
    /// <summary>
    /// Draws a highlight-coloured line at row floor(Height/2), alternating 2 px dashes with 2 px
    /// gaps and inset 5 px at each end. The pen is disposed after the single draw.
    /// </summary>
    private void PaintDashedSeparator(PaintEventArgs e)
    {
      int x0 = 5;
      int x1 = this.Width - 5;
      int ym = Convert.ToInt32(Math.Floor(0.5 * this.Height));

      Pen pen = new Pen(SystemColors.Highlight, 1.0f);
      pen.DashPattern = new float[] { 2.0f, 2.0f };
      e.Graphics.DrawLine(pen, x0, ym, x1, ym);
      pen.Dispose();
    }
  }

  /// <summary>
  /// Represents a vertical separator.
  /// </summary>
  public class GH_VerticalSeparator : GH_DoubleBufferedPanel
  {
    /// <summary>
    /// Creates a new instance of a <see cref="GH_VerticalSeparator"/>.
    /// </summary>
    public GH_VerticalSeparator()
    {
    }

    /// <summary>
    /// Paints the separator as the control background.
    /// </summary>
    protected override void OnPaintBackground(PaintEventArgs e)
    {
      try
      {
        if (HostUtils.RunningOnWindows) e.Graphics.Clear(this.BackColor);

        // Needs a width of at least 2 and a height of at least 3.
        if (this.Width < 2) return;
        if (this.Height < 3) return;

        int y0 = 5;
        int y1 = this.Height - 5;

        int x0 = y0 + 20;
        int x1 = y1 - 20;

        if (x0 > x1)
          x0 = x1 = Convert.ToInt32(0.5 * (x0 + x1));

        // Only x2 is passed to the etch call, mirroring the horizontal case. A width of 10 gives
        // x2 = 6, while widths 6 and 7 both give 3.
        int xc = Convert.ToInt32(Math.Floor(0.5 * this.Width));

        int x2 = xc + 1;
        switch (this.Width)
        {
          case 2:
          case 3:
            xc = 0; x2 = 1;
            break;
          case 4:
          case 5:
            xc = 1; x2 = 2;
            break;
          case 6:
          case 7:
            xc = 2; x2 = 3;
            break;
        }

        // The line spans from y = 5 to Height - 5.
        GH_GraphicsUtil.EtchFadingVertical(e.Graphics, y0, y1, x2, 200, 50);
      }
      catch (Exception)
      {
      }
    }
    /// <summary>
    /// Raises the <see cref="Paint"/> event.
    /// </summary>
    protected override void OnPaint(PaintEventArgs e)
    {
    }
  }
}
