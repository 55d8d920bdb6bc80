using System.Drawing;

namespace Grasshopper.GUI.StringDisplay
{
  /// <summary>
  /// Base class of list items that draw a formatted string: text, font, colour, alignment and
  /// wrapping are shared here; derived items measure and draw themselves.
  /// </summary>
  public abstract class GH_FormattedListItem : IGH_ListItem
  {
    private string m_text = string.Empty;
    private Font m_font = SystemFonts.DefaultFont;
    private Color m_colour = Color.Black;
    private StringAlignment m_alignment = StringAlignment.Near;

    /// <summary>Text of this item.</summary>
    public string Text
    {
      get { return m_text; }
      set { m_text = value ?? string.Empty; }
    }
    public Font Font
    {
      get { return m_font; }
      set { m_font = value; }
    }
    public Color Colour
    {
      get { return m_colour; }
      set { m_colour = value; }
    }
    /// <summary>Horizontal alignment of the text.</summary>
    public StringAlignment Alignment
    {
      get { return m_alignment; }
      set { m_alignment = value; }
    }
    /// <summary>True if the text wraps over several lines.</summary>
    public bool Wrap { get; set; }
    /// <summary>Free integer that derived items use to tell kinds or rows apart.</summary>
    public int Type { get; set; }

    /// <summary>Box of this item within its list, set when the list builds its cache.</summary>
    public Rectangle BoundingBox { get; set; }

    public abstract Size ComputeSize(int layoutWidth);
    public abstract void RenderItem(Graphics G, Rectangle destination);
  }
}
