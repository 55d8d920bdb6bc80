/*
 * Holds a five-colour palette and builds named CSS class rules from it for HTML output. Each style
 * property creates a new GH_CssStyle on every get and reads the colour fields at that moment.
 * Changing a colour therefore affects styles fetched afterwards, but not styles already built.
 * Colours are written as rgb triples by the private helper, so alpha is never emitted. The class
 * selectors fixed in the getters, such as .gh_default or .gh_blocksection, are the names the
 * generated HTML has to use.
 */
using System;
using System.Drawing;

namespace Grasshopper.GUI.HTML
{
  /// <summary>
  /// Shared CSS constants.
  /// </summary>
  public sealed class GH_CssConstants
  {
    #region Members
    /// <summary>
    /// Background and foreground feed .gh_default; the foreground also colours the borders of the
    /// chapter and section blocks.
    /// </summary>
    private Color m_background    = Color.FromArgb(230,240,220);
    private Color m_foreground    = Color.FromArgb( 30, 70, 10);
    /// <summary>
    /// Gives a faded look with a solid colour, used by .gh_textfaintcheat, while .gh_textfaint uses
    /// opacity instead.
    /// </summary>
    private Color m_fakefaint     = Color.FromArgb(160,180,150);
    private Color m_chapterback   = Color.FromArgb(200,220,185);
    private Color m_sectionback   = Color.FromArgb(220,230,195);
    #endregion

    public GH_CssConstants()
    {
    }

    #region Access properties
    /// <summary>
    /// Setters only store the value; nothing is rebuilt until a style property is read again.
    /// </summary>
    public Color ColourBackground
    {
      get { return m_background; }
      set { m_background = value; }
    }
    public Color ColourForeground
    {
      get { return m_foreground; }
      set { m_foreground = value; }
    }
    public Color ColourFakeFaint
    {
      get { return m_fakefaint; }
      set { m_fakefaint = value; }
    }
    public Color ColourChapterBackground
    {
      get { return m_chapterback; }
      set { m_chapterback = value; }
    }
    public Color ColourSectionBackground
    {
      get { return m_sectionback; }
      set { m_sectionback = value; }
    }

    /// <summary>
    /// Only the RGB channels are used: Color.FromArgb(128, 30, 70, 10) becomes "rgb(30, 70, 10)".
    /// </summary>
    private string rgb(Color col)
    {
      return string.Format("rgb({0}, {1}, {2})", col.R, col.G, col.B);
    }
    #endregion

    /// <summary>
    /// Returns a fresh instance on every call, so editing the returned style never changes what
    /// later calls produce.
    /// </summary>
    public GH_CssStyle Default
    {
      get
      {
        GH_CssStyle style = new GH_CssStyle(".gh_default");
        style.AddProperty("color", rgb(ColourForeground));
        style.AddProperty("background-color", rgb(ColourBackground));
        style.AddProperty("font-family", "\"Georgia\", \"Times New Roman\", \"serif\"");
        style.AddProperty("padding", "0");
        style.AddProperty("margin", "0");
        style.AddProperty("border", "0");
        return style;
      }
    }
    public GH_CssStyle Text
    {
      get
      {
        GH_CssStyle style = new GH_CssStyle(".gh_text");
        style.AddProperty("font-family", "\"Georgia\", \"serif\"");
        style.AddProperty("font-size", "12px");
        return style;
      }
    }
    public GH_CssStyle TextMonospace
    {
      get
      {
        GH_CssStyle style = new GH_CssStyle(".gh_textms");
        style.AddProperty("font-family", "\"Lucida Console\", \"Courier New\", \"monospace\"");
        style.AddProperty("font-size", "12px");
        return style;
      }
    }
    public GH_CssStyle TextFaint
    {
      get
      {
        GH_CssStyle style = new GH_CssStyle(".gh_textfaint");
        // Opacity fades the whole element, including its background and children, unlike the fixed
        // colour used by TextFaintCheat.
        style.AddProperty("opacity", "0.3");
        return style;
      }
    }
    public GH_CssStyle TextFaintCheat
    {
      get
      {
        GH_CssStyle style = new GH_CssStyle(".gh_textfaintcheat");
        style.AddProperty("color", rgb(ColourFakeFaint));
        return style;
      }
    }
    public GH_CssStyle TextChapter
    {
      get
      {
        GH_CssStyle style = new GH_CssStyle(".gh_textchapter");
        // Margin shorthand runs top, right, bottom, left: 10px above and 20px below, with no side
        // margins.
        style.AddProperty("margin", "10px 0 20px 0px");
        style.AddProperty("font-size", "30px");
        style.AddProperty("font-style", "oblique");
        style.AddProperty("font-weight", "bold");
        return style;
      }
    }
    public GH_CssStyle TextSection
    {
      get
      {
        GH_CssStyle style = new GH_CssStyle(".gh_textsection");
        style.AddProperty("margin", "5px 0 10px 0");
        style.AddProperty("font-size", "20px");
        style.AddProperty("font-style", "oblique");
        return style;
      }
    }
    public GH_CssStyle TextParagraph
    {
      get
      {
        GH_CssStyle style = new GH_CssStyle(".gh_textparagraph");
        style.AddProperty("margin", "5px 0 10px 0");
        style.AddProperty("font-size", "15px");
        return style;
      }
    }
    public GH_CssStyle BlockContent
    {
      get
      {
        GH_CssStyle style = new GH_CssStyle(".gh_blocktext");
        style.AddProperty("margin", "0");
        style.AddProperty("padding", "0 10px 0 10px");
        return style;
      }
    }
    public GH_CssStyle BlockChapter
    {
      get
      {
        GH_CssStyle style = new GH_CssStyle(".gh_blockchapter");
        style.AddProperty("background-color", rgb(ColourChapterBackground));
        style.AddProperty("margin", "0");
        style.AddProperty("padding", "5px 20px 5px 20px");
        style.AddProperty("border-style", "solid");
        // Widths of 1px 0 1px 0 draw horizontal rules on the top and bottom only, in the
        // foreground colour.
        style.AddProperty("border-width", "1px 0 1px 0");
        style.AddProperty("border-color", rgb(ColourForeground));
        return style;
      }
    }
    public GH_CssStyle BlockSection
    {
      get
      {
        GH_CssStyle style = new GH_CssStyle(".gh_blocksection");
        style.AddProperty("margin", "0");
        style.AddProperty("padding", "2px 20px 2px 20px");
        style.AddProperty("background-color", rgb(ColourSectionBackground));
        // Sets the dotted border style; the width of 1px 0 0 0 that follows leaves only a top
        // line, which separates consecutive sections.
        style.AddProperty("border", "dotted");
        style.AddProperty("border-width", "1px 0 0 0");
        style.AddProperty("border-color", rgb(ColourForeground));
        return style;
      }
    }
    public GH_CssStyle BlockParagraph
    {
      get
      {
        GH_CssStyle style = new GH_CssStyle(".gh_blockparagraph");
        style.AddProperty("margin", "0");
        style.AddProperty("padding", "2px 20px 2px 20px");
        return style;
      }
    }
    public GH_CssStyle BlockSeparator
    {
      get
      {
        GH_CssStyle style = new GH_CssStyle(".gh_blockseparator");
        style.AddProperty("margin", "0");
        style.AddProperty("padding", "0");
        style.AddProperty("border", "none");
        // A fixed 10px spacer; the zero font-size and line-height stop any text inside it from
        // making it taller.
        style.AddProperty("height", "10px");
        style.AddProperty("font-size", "0");
        style.AddProperty("line-height", "0");
        return style;
      }
    }
    public GH_CssStyle BlockTight
    {
      get
      {
        GH_CssStyle style = new GH_CssStyle(".gh_blocktight");
        style.AddProperty("margin", "0");
        style.AddProperty("padding", "0");
        style.AddProperty("border", "none");
        return style;
      }
    }
    public GH_CssStyle BlockListTight
    {
      get
      {
        GH_CssStyle style = new GH_CssStyle(".gh_blocklisttight");
        // The 35px left margin indents the list, and the zeroed padding and border keep it tight.
        style.AddProperty("margin", "0 0 0 35px");
        style.AddProperty("padding", "0");
        style.AddProperty("border", "none");
        return style;
      }
    }
  }
}
