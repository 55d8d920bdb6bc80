/*
 * Builds one HTML 4.0 page as a string from a title, a description, optional web and contact links
 * and an ordered list of coloured remarks. Callers fill the fields through constructors,
 * properties and AddRemark, then call HtmlFormat, which writes the sections in a fixed order and
 * leaves out any whose field is null. The static helpers turn selected characters into numeric
 * character references and turn palette values into hex colour strings.
 */
using System;
using System.Collections.Generic;
using Grasshopper.Kernel;

namespace Grasshopper.GUI.HTML
{
  public class GH_HtmlFormatter
    {
    /// <summary>
    /// Read only by HtmlFormat, and only as the fallback mail subject when no title is set.
    /// </summary>
    protected IGH_InstanceDescription m_source;
    protected string m_title;
    protected string m_description;
    protected string m_link_webpage;
    protected string m_link_contact;
    /// <summary>
    /// Set when the field is declared, so it is never null unless a subclass replaces it;
    /// HtmlFormat emits remarks in insertion order.
    /// </summary>
    protected List<GH_HtmlRemark> m_remarks = new List<GH_HtmlRemark>();

    public GH_HtmlFormatter() { }
    public GH_HtmlFormatter(IGH_InstanceDescription nSource)
    {
      this.m_source = nSource;
    }
    /// <summary>
    /// The constructors chain, and each one sets one more field; fields not passed stay null, which
    /// makes HtmlFormat skip their sections.
    /// </summary>
    public GH_HtmlFormatter(IGH_InstanceDescription nSource, string nTitle) : this(nSource)
    {
      this.m_title = nTitle;
    }
    public GH_HtmlFormatter(IGH_InstanceDescription nSource, string nTitle, string nDescription) : this(nSource, nTitle)
    {
      this.m_description = nDescription;
    }

    public string Title
    {
      get
      {
        return this.m_title;
      }
      set
      {
        this.m_title = value;
      }
    }
    public string Description
    {
      get
      {
        return this.m_description;
      }
      set
      {
        this.m_description = value;
      }
    }

    /// <summary>
    /// Returns the list object itself, so callers can add, remove or clear remarks directly, the
    /// same as through AddRemark.
    /// </summary>
    public List<GH_HtmlRemark> Remarks
    {
      get
      {
        return this.m_remarks;
      }
    }
    public string WebPageURI
    {
      get
      {
        return this.m_link_webpage;
      }
      set
      {
        this.m_link_webpage = value;
      }
    }
    public string ContactURI
    {
      get
      {
        return this.m_link_contact;
      }
      set
      {
        this.m_link_contact = value;
      }
    }

    /// <summary>
    /// Defaults give black text on a white background.
    /// </summary>
    public void AddRemark(string text, GH_HtmlFormatterPalette forecolour = GH_HtmlFormatterPalette.Black, GH_HtmlFormatterPalette backcolour = GH_HtmlFormatterPalette.White)
    {
      GH_HtmlRemark remark = new GH_HtmlRemark();
      remark.m_Text = text;
      remark.m_forecolour = forecolour;
      remark.m_backcolour = backcolour;
      this.m_remarks.Add(remark);
    }

    /// <summary>
    /// Each Replace scans the whole string once, so the work grows with the number of mapped
    /// symbols; a null source throws NullReferenceException on the first Replace.
    /// </summary>
    public static string ReplaceSpecialCharCodes(string source)
    {
      string text = source;
      text = text.Replace("©", "&#169");
      text = text.Replace("®", "&#174");
      text = text.Replace("²", "&#178");
      text = text.Replace("³", "&#179");
      text = text.Replace("×", "&#215");
      text = text.Replace("™", "&#8482");
      return text;
    }
    /// <summary>
    /// A literal "~" always becomes a non-breaking space, so tildes cannot pass through unchanged;
    /// none of the replacement strings contain a mapped character, so the order of the calls does
    /// not change the result.
    /// </summary>
    public static string ReplaceBoxDrawingCodes(string source)
    {
      string text = source;
      text = text.Replace("~", "&nbsp;");
      text = text.Replace("●", "&#9679;");
      text = text.Replace("○", "&#9689;");
      text = text.Replace("│", "&#9474;");
      text = text.Replace("─", "&#9472;");
      text = text.Replace("┌", "&#9484;");
      text = text.Replace("└", "&#9492;");
      text = text.Replace("┐", "&#9488;");
      text = text.Replace("┘", "&#9496;");
      text = text.Replace("┬", "&#9516;");
      text = text.Replace("┤", "&#9508;");
      text = text.Replace("┴", "&#9524;");
      text = text.Replace("├", "&#9500;");
      text = text.Replace("┼", "&#9532;");
      text = text.Replace("║", "&#9553;");
      text = text.Replace("═", "&#9552;");
      text = text.Replace("╔", "&#9556;");
      text = text.Replace("╚", "&#9562;");
      text = text.Replace("╗", "&#9559;");
      text = text.Replace("╝", "&#9565;");
      text = text.Replace("╦", "&#9574;");
      text = text.Replace("╣", "&#9571;");
      text = text.Replace("╩", "&#9577;");
      text = text.Replace("╠", "&#9568;");
      text = text.Replace("╬", "&#9580;");
      text = text.Replace("╓", "&#9555;");
      text = text.Replace("╖", "&#9558;");
      text = text.Replace("╜", "&#9564;");
      text = text.Replace("╙", "&#9561;");
      text = text.Replace("╟", "&#9567;");
      text = text.Replace("╥", "&#9573;");
      text = text.Replace("╢", "&#9570;");
      text = text.Replace("╨", "&#9576;");
      text = text.Replace("╫", "&#9579;");
      text = text.Replace("╒", "&#9554;");
      text = text.Replace("╕", "&#9557;");
      text = text.Replace("╛", "&#9563;");
      text = text.Replace("╘", "&#9560;");
      text = text.Replace("╞", "&#9566;");
      text = text.Replace("╤", "&#9572;");
      text = text.Replace("╡", "&#9569;");
      text = text.Replace("╧", "&#9575;");
      text = text.Replace("╪", "&#9578;");
      return text;
    }

    /// <summary>
    /// Collects the output lines in a list and joins them with Environment.NewLine at the end. An
    /// empty string still counts as set: only null suppresses a section. Example: with only the
    /// title "A" set, the result is the head, an H3 heading "A", an empty link paragraph and the
    /// closing tags.
    /// </summary>
    public string HtmlFormat()
    {
      List<string> text = new List<string>();
      text.Add("<!DOCTYPE HTML PUBLIC \"-//W3C//DTD HTML 4.0 Transitional//EN\">");
      text.Add("<HTML>");
      text.Add("<HEAD>");
      text.Add("  <META HTTP-EQUIV=\"CONTENT-TYPE\" CONTENT=\"text/html; charset=windows-1252\">");
      // string.Format turns a null title into an empty TITLE element.
      text.Add(string.Format("  <TITLE>{0}</TITLE>", this.Title));
      text.Add(string.Format("  <META NAME=\"GENERATOR\" CONTENT=\"Grasshopper ({0})\">", Versioning.VersionString));
      text.Add("</HEAD>");
      text.Add(string.Empty);
      text.Add(string.Empty);
      text.Add("<BODY LANG=\"en-US\" DIR=\"LTR\">");
      if (this.m_title != null)
      {
        text.Add("<P><FONT COLOR=\"#000080\"><H3>");
        text.Add(ReplaceSpecialCharCodes(this.m_title));
        text.Add("</H3></FONT><HR></P>");
        text.Add(string.Empty);
      }
      if (this.m_description != null)
      {
        text.Add("<P><FONT COLOR=\"#000000\"><FONT SIZE=3 STYLE=\"font-size: 12pt\">");
        text.Add(ReplaceSpecialCharCodes(this.m_description));
        text.Add("</FONT></FONT></P><BR>");
        text.Add(string.Empty);
      }
      // The link paragraph is written even when both links are null, which leaves an empty
      // <P></P><BR>.
      text.Add("<P>");
      if (this.m_link_webpage != null)
      {
        text.Add(string.Format("<FONT SIZE=3 STYLE=\"font-size: 10pt\"><I><A HREF=\"{0}\" TARGET=\"_blank\">", m_link_webpage));
        text.Add("Further information");
        text.Add("</A></I></FONT></FONT><BR>");
      }
      if (m_link_contact != null)
      {
        // Falls back to the source name for the mail subject when a source is available and no
        // title is set.
        string title = this.Title;
        if (title == null && m_source != null)
        {
          title = m_source.Name;
        }
        // If both the title and the source are null, the subject reads "Regarding:  (Grasshopper)"
        // with nothing in place of the name.
        text.Add(string.Format("<FONT SIZE=3 STYLE=\"font-size: 10pt\"><I><A HREF=\"mailto:{0}?subject=Regarding: {1} (Grasshopper)\" TARGET=\"_blank\">", m_link_contact, title));
        text.Add("Developer contact");
        text.Add("</A></I></FONT></FONT>");
      }
      text.Add("</P><BR>");
      text.Add(string.Empty);
      // The whole remarks block, including its rule and heading, appears only when at least one
      // remark exists.
      if (this.m_remarks.Count > 0)
      {
        text.Add("<HR>");
        text.Add("<FONT COLOR=\"#000000\"><FONT SIZE=3 STYLE=\"font-size: 10pt\">");
        text.Add("Remarks:");
        text.Add("</FONT></FONT>");
        text.Add(string.Empty);
        text.Add("<UL>");
        foreach (GH_HtmlRemark current in this.m_remarks)
        {
          // Each remark becomes one list item whose background and text colour come from
          // HtmlPaletteTag; a remark with null text throws inside ReplaceSpecialCharCodes.
          text.Add(string.Format("<LI><P STYLE=\"background: {0}\"><FONT COLOR=\"{1}\"><FONT SIZE=3 STYLE=\"font-size: 10pt\">", HtmlPaletteTag(current.m_backcolour), HtmlPaletteTag(current.m_forecolour)));
          text.Add(ReplaceSpecialCharCodes(current.m_Text));
          text.Add("<BR></FONT></FONT></P>");
        }
        text.Add("</UL>");
        text.Add(string.Empty);
      }
      text.Add("</BODY>");
      text.Add("</HTML>");
      return string.Join(Environment.NewLine, text.ToArray());
    }

    /// <summary>
    /// Maps each named palette value to a fixed hex string; any other value falls through to the
    /// default branch.
    /// </summary>
    public static string HtmlPaletteTag(GH_HtmlFormatterPalette palette)
    {
      switch (palette)
      {
        case GH_HtmlFormatterPalette.Black:
          return "#000000";
        case GH_HtmlFormatterPalette.White:
          return "#ffffff";
        case GH_HtmlFormatterPalette.Gray:
          return "#bfbfbf";
        case GH_HtmlFormatterPalette.Red:
          return "#cc0000";
        case GH_HtmlFormatterPalette.Green:
          return "#30ba00";
        case GH_HtmlFormatterPalette.Blue:
          return "#0400ab";
        case GH_HtmlFormatterPalette.Cyan:
          return "#00ca72";
        case GH_HtmlFormatterPalette.Magenta:
          return "#ea0062";
        case GH_HtmlFormatterPalette.Yellow:
          return "#ff8300";
          default:
          // An unlisted palette value is reported through Tracing.Assert with a fixed identifier,
          // and black is returned so page building continues.
          Tracing.Assert(new Guid("{7C86CC5E-2F9F-4b54-91E9-539AE401F6CD}"), "Unknown GH_HtmlFormatterPalette tag");
          return "#000000";
      }
    }
  }
}
