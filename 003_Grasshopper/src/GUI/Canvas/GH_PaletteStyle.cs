/*
 * Holds the fill, edge and text colours of one palette and builds the brush that paints a shape
 * with them. The shorter constructors derive the missing edge or text colour from the fill and
 * then chain to the three-colour constructor.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Grasshopper.GUI.Canvas
{
  public class GH_PaletteStyle
  {
    public Color m_fill;
    public Color m_edge;
    public Color m_text;

    public GH_PaletteStyle(Color fill)
       : this(fill, GH_GraphicsUtil.ScaleColour(fill, 0.25))
    {
    }

    public GH_PaletteStyle(Color fill, Color edge)
       : this(fill, edge, GH_GraphicsUtil.ForegroundColour(fill, 255))
    {
    }

    public GH_PaletteStyle(Color fill, Color edge, Color text)
    {
      Fill = fill;
      Edge = edge;
      Text = text;
    }

    public Color Fill { get { return m_fill; } set { m_fill = value; } }
    public Color Edge { get { return m_edge; } set { m_edge = value; } }
    public Color Text { get { return m_text; } set { m_text = value; } }

    /// <summary>
    /// Below zoom 0.3 a flat fill is returned. Otherwise BlendInteger maps zoom, with bounds
    /// 0.3–0.5 and 0–30, to an offset that shifts Fill for the gradient's starting colour.
    /// </summary>
    public virtual Brush CreateBrush(RectangleF rec, float zoom)
    {
      if (zoom < 0.3f)
        return new SolidBrush(Fill);

      int offset = GH_GraphicsUtil.BlendInteger(0.3, 0.5, 00, 30, zoom);
      LinearGradientBrush brush = new LinearGradientBrush(rec, GH_GraphicsUtil.OffsetColour(Fill, offset), Fill, LinearGradientMode.Vertical);
      // TileFlipY mirrors the gradient on each repeat, so painting outside rec does not jump in
      // colour.
      brush.WrapMode = WrapMode.TileFlipY;
      return brush;
    }
  }
}
