/*
 * Keeps the state of a vertical scroll bar as a normalised offset in [0, 1] plus content and
 * display sizes, each clamped to at least 1. ScrollBar maps that state onto a rail rectangle to
 * give the grip rectangle. Offset and ContentOffset turn the ratio into pixel shifts. Dragging
 * needs BeginDrag first, which records the start point, the start offset and the free travel.
 * ContinueDrag then moves the offset by the pointer distance divided by that travel.
 */
using System;

using System.Drawing;
using System.Windows.Forms;

using Grasshopper.Kernel;
using Grasshopper.GUI.Canvas;

namespace Grasshopper.GUI.Base
{
  public class GH_ScrollBarVerticalBase
  {
    /// <summary>
    /// Written only through OffsetNormalised, which clamps it.
    /// </summary>
    double m_offset = 0.0; // [0.0 to 1.0]
    int m_content = 100; // Total space available
    int m_display = 100; // Total space displayed at a time

    int m_minimum = 12; // Minimum size of grip

    System.Drawing.RectangleF m_dragRegion = System.Drawing.RectangleF.Empty;
    double m_dragBuffer = 0.0;
    double m_dragStartPoint = 0.0;
    double m_dragStartOffset = 0.0;

    #region constructor
    public GH_ScrollBarVerticalBase() { }

    #endregion

    #region properties
    public int Minimum
    {
      get { return m_minimum; }
      set { m_minimum = Math.Max(value, 1); }
    }
    public int Content
    {
      get { return m_content; }
      set { m_content = Math.Max(value, 1); }
    }
    public int Display
    {
      get { return m_display; }
      set { m_display = Math.Max(1, value); }
    }

    public int Offset
    {
      get
      {
        int dif = Content - Display;
        if (dif <= 0)
          return 0;
        else
          return Convert.ToInt32(Math.Floor(dif * OffsetNormalised));
      }
    }
    public double OffsetNormalised
    {
      get { return m_offset; }
      set
      {
        value = Math.Min(value, 1.0);
        value = Math.Max(value, 0.0);
        m_offset = value;
      }
    }

    public double ContentOffset
    {
      get
      {
        int dif = Display - Content;
        if (dif >= 0)
          return 0.0;
        else
          return OffsetNormalised * dif;
      }
    }

    #endregion

    #region methods
    public Rectangle ScrollBar(Rectangle rail)
    {
      RectangleF RailF = rail;
      return GH_Convert.ToRectangle(ScrollBar(RailF));
    }
    public RectangleF ScrollBar(RectangleF rail)
    {
      // When everything fits, the grip fills the whole rail.
      if (Display >= Content)
        return rail; // No scrollbar needed.
      if (Content <= 1)
        return rail; // No scrollbar needed.

      double gripNormalised = Display / (double)Content;
      // The grip height uses the rail size. With a display of 100 and content of 400 the grip is a
      // quarter of the rail.
      double gripHeight = rail.Height * gripNormalised;
      // On a 200 rail with content 100 times the display, the grip would be 2, so it is raised to
      // Minimum.
      if (gripHeight < Minimum)
        gripHeight = Minimum;

      // The travel is also measured on rail.Height.
      double gripBuffer = rail.Height - gripHeight;
      // Rail height 200 and grip 50 leave 150 of travel, so offset 0.5 puts the grip top at rail.Y
      // + 75.
      double gripOffset = rail.Y + OffsetNormalised * gripBuffer;

      double gripBottom = gripOffset + gripHeight;

      return RectangleF.FromLTRB(rail.Left, Convert.ToSingle(gripOffset), rail.Right, Convert.ToSingle(gripBottom));
    }

    public void BeginDrag(RectangleF region, double start)
    {
      m_dragRegion = region;
      m_dragStartPoint = start;
      m_dragStartOffset = OffsetNormalised;

      RectangleF ScrollBarF = ScrollBar(region);
      // Zero when the grip fills the region, which blocks dragging in ContinueDrag.
      m_dragBuffer = region.Height - ScrollBarF.Height;
    }
    public bool ContinueDrag(double position)
    {
      if (m_dragBuffer == 0.0) return false; // Dragging impossible.

      double dif = position - m_dragStartPoint;
      // Travel 150 and a 75 pointer move add 0.5 to the start offset, and the setter clamps the
      // sum.
      dif /= m_dragBuffer;
      double pos_current = OffsetNormalised;
      OffsetNormalised = m_dragStartOffset + dif;

      // Dragging past either end leaves the clamped offset unchanged and returns false.
      return OffsetNormalised != pos_current;
    }
    #endregion
  }
}
