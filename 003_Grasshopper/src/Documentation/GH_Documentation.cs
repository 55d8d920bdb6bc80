/*
 * Builds help-page content as a tree of IGH_Content nodes and turns it into HTML text through
 * ToString. GH_Text holds the leaf text. GH_Format, GH_Paragraph, GH_List and GH_Link wrap other
 * nodes or strings, and GH_ContentCollection holds a sequence of them. Rendering is recursive:
 * each node writes its own tags and calls ToString on its children, so one call on the root
 * produces the whole page. Except for GH_ContentCollection, nodes have private constructors and
 * are made through static Create methods, which are the only place their fields are set.
 */
namespace Grasshopper.Documentation
{
  using System;
  using System.Collections.Generic;
  using System.Collections;
  using System.Linq;
  using System.Text;

  using Grasshopper.Kernel;
  using Grasshopper.Kernel.Types;

  using System.Windows.Forms;

  public class GH_ContentCollection : IGH_Content
  {
    /// <summary>
    /// Content exposes this list directly, so callers add children by changing it. The same list
    /// object is kept for the collection's lifetime.
    /// </summary>
    readonly List<IGH_Content> m_content = new List<IGH_Content>();
    public GH_ContentCollection()
    {
    }

    public int Count
    {
      get { return m_content.Count; }
    }

    public List<IGH_Content> Content
    {
      get { return m_content; }
    }

    public IGH_Content this[int index]
    {
      get { return m_content[index]; }
    }

    /// <summary>
    /// Joins the children's output with no separator, so any spacing or line breaks must come from
    /// the children themselves. An empty collection yields an empty string.
    /// </summary>
    public override string ToString()
    {
      StringBuilder sb = new StringBuilder();
      foreach (IGH_Content element in m_content)
        sb.Append(element.ToString());

      return sb.ToString();
    }
  }

  public class GH_Paragraph : IGH_Content
  {
    /// <summary>
    /// When made by Create, this is always a GH_ContentCollection of GH_Text nodes.
    /// </summary>
    IGH_Content m_content = null;
    private GH_Paragraph()
    {
    }
    public static GH_Paragraph Create(string content)
    {
      // Wraps the single string in a one-element array so both overloads share one path.
      return Create(new string[] { content });
    }
    /// <summary>
    /// Each string passed in is added to the collection as text, and the paragraph renders
    /// them inside a span.
    /// </summary>
    public static GH_Paragraph Create(string[] content)
    {
      GH_ContentCollection collection = new GH_ContentCollection();
      // A null array gives an empty collection, which renders as an empty span.
      if (content != null)
        foreach (string s in content)
          collection.Content.Add(GH_Text.Create(s));

      GH_Paragraph p = new GH_Paragraph();
      p.m_content = collection;
      return p;
    }

    public IGH_Content Content
    {
      get { return m_content; }
    }

    /// <summary>
    /// Writes the opening tag on its own line, then the children, a line break and the closing tag
    /// on its own line. For the strings "a" and "b" the inner text is "ab", with nothing between
    /// them.
    /// </summary>
    public override string ToString()
    {
      StringBuilder sb = new StringBuilder();
      sb.AppendLine("<span>");
      sb.Append(Content.ToString());
      sb.AppendLine();
      sb.AppendLine("</span>");

      return sb.ToString();
    }
  }

  public class GH_Text : IGH_Content
  {
    string m_text = null;
    private GH_Text()
    {
    }
    public static GH_Text Create(string text)
    {
      GH_Text t = new GH_Text();
      // Null and empty input both become string.Empty, so Text and ToString never return null for
      // a node built by Create.
      if (string.IsNullOrEmpty(text))
      {
        t.m_text = string.Empty;
        return t;
      }

      t.m_text = text;
      return t;
    }

    public string Text
    {
      get { return m_text; }
    }

    public override string ToString()
    {
      return m_text;
    }
  }

  public class GH_Format : IGH_Content
  {
    IGH_Content m_content = null;
    GH_Style m_style;

    private GH_Format()
    {
    }
    public static GH_Format Create(string content, GH_Style style)
    {
      // Convenience overload that wraps the string in a GH_Text first.
      return Create(GH_Text.Create(content), style);
    }
    public static GH_Format Create(IGH_Content content, GH_Style style)
    {
      GH_Format f = new GH_Format();
      // Content may be null here; ToString then writes only the tags.
      f.m_content = content;
      f.m_style = style;
      return f;
    }

    public IGH_Content Content
    {
      get { return m_content; }
    }
    public GH_Style Style
    {
      get { return m_style; }
    }

    public override string ToString()
    {
      string leading = string.Empty;
      string terminal = string.Empty;

      // Styles not listed here leave both tags empty, so the content renders without any markup.
      switch (m_style)
      {
        case GH_Style.WeakEmphasis:
          leading = "<em>";
          terminal = "</em>";
          break;

        case GH_Style.StrongEmphasis:
          leading = "<strong>";
          terminal = "</strong>";
          break;

        case GH_Style.Monospaced:
          leading = "<code>";
          terminal = "</code>";
          break;

        case GH_Style.Boxed:
          leading = "<kbd>";
          terminal = "</kbd>";
          break;

        case GH_Style.ChapterHeader:
          leading = "<h1>";
          terminal = "</h1>";
          break;

        case GH_Style.ParagraphHeader:
          leading = "<h3>";
          terminal = "</h3>";
          break;
      }

      // With null content only the tags are written, for example StrongEmphasis gives
      // "<strong></strong>".
      if (m_content == null)
        return (leading + terminal);

      return (leading + m_content.ToString() + terminal);
    }
  }

  public class GH_List : IGH_Content
  {
    bool m_ordered = false;
    List<IGH_Content> m_items = new List<IGH_Content>();

    private GH_List()
    {
    }
    public static GH_List Create(bool ordered)
    {
      // Passing null items makes an empty list.
      return Create(ordered, null);
    }
    public static GH_List Create(bool ordered, IEnumerable<IGH_Content> items)
    {
      GH_List l = new GH_List();
      l.m_ordered = ordered;
      // Items are copied into the node's own list, so later changes to the passed sequence do not
      // reach it. Items exposes that list for further additions.
      if (items != null)
        l.m_items.AddRange(items);
      return l;
    }

    public bool Ordered
    {
      get { return m_ordered; }
    }

    public List<IGH_Content> Items
    {
      get { return m_items; }
    }

    public override string ToString()
    {
      StringBuilder sb = new StringBuilder();

      // AppendLine plus the explicit newline leaves a blank line after the opening tag, and the
      // same happens after the closing tag.
      if (Ordered)
        sb.AppendLine("<ol>" + Environment.NewLine);
      else
        sb.AppendLine("<ul>" + Environment.NewLine);

      // Each item goes on its own line, indented two spaces, inside an li element. An ordered list
      // of two text items renders as the ol tag, two li lines and the closing ol.
      foreach (IGH_Content item in m_items)
        sb.AppendFormat("  <li>{0}</li>{1}", item.ToString(), Environment.NewLine);

      if (Ordered)
        sb.AppendLine("</ol>" + Environment.NewLine);
      else
        sb.AppendLine("</ul>" + Environment.NewLine);

      return sb.ToString();
    }
  }

  public class GH_Link : IGH_Content
  {
    IGH_Content m_text = null;
    /// <summary>
    /// Defaults apply when a factory leaves a field unset. m_linkId stays null except for shared
    /// links, which IsSharedLink tests.
    /// </summary>
    GH_Target m_target = GH_Target.External;
    string m_destination = string.Empty;
    string m_tooltip = string.Empty;
    string m_linkId = null;

    private GH_Link()
    {
    }
    public static GH_Link CreateGlossaryLink(string text)
    {
      // Uses the display text as the glossary entry name as well.
      return CreateGlossaryLink(text, text);
    }
    public static GH_Link CreateGlossaryLink(string text, string glossaryEntry)
    {
      GH_Link l = new GH_Link();
      l.m_target = GH_Target.Glossary;
      l.m_text = GH_Text.Create(text);
      l.m_destination = glossaryEntry;
      // The tooltip is always the entry name with a prefix; there is no overload to supply
      // another.
      l.m_tooltip = "Glossary: " + glossaryEntry;
      return l;
    }
    public static GH_Link CreateTopicLink(string text, string topicName)
    {
      return CreateTopicLink(text, topicName, "Topic: " + topicName);
    }
    public static GH_Link CreateTopicLink(string text, string topicName, string tooltip)
    {
      GH_Link l = new GH_Link();
      l.m_target = GH_Target.Topic;
      l.m_text = GH_Text.Create(text);
      l.m_destination = topicName;
      l.m_tooltip = tooltip;
      return l;
    }
    public static GH_Link CreateExternalLink(string text, string url)
    {
      // Passes a null tooltip, which formats as an empty title attribute in ToString.
      return CreateExternalLink(text, url, null);
    }
    public static GH_Link CreateExternalLink(string text, string url, string tooltip)
    {
      GH_Link l = new GH_Link();
      l.m_target = GH_Target.External;
      l.m_text = GH_Text.Create(text);
      l.m_destination = url;
      l.m_tooltip = tooltip;
      return l;
    }
    public static GH_Link CreateSharedLink(string linkId, string target)
    {
      return CreateSharedLink(linkId, target, null);
    }
    /// <summary>
    /// Shared links have no display text, so ToString renders an anchor with no inner text.
    /// </summary>
    public static GH_Link CreateSharedLink(string linkId, string target, string tooltip)
    {
      GH_Link l = new GH_Link();
      // Shared links are also tagged External, so only LinkId tells them apart from ordinary
      // external links.
      l.m_target = GH_Target.External;
      l.m_destination = target;
      l.m_tooltip = tooltip;
      l.m_linkId = linkId;
      return l;
    }

    public IGH_Content Text
    {
      get { return m_text; }
    }

    public GH_Target Target
    {
      get { return m_target; }
    }

    public string Destination
    {
      get { return m_destination; }
    }

    public string Tooltip
    {
      get { return m_tooltip; }
    }

    public string LinkId
    {
      get { return m_linkId; }
    }

    public bool IsSharedLink
    {
      get { return !string.IsNullOrEmpty(LinkId); }
    }

    /// <summary>
    /// Only the destination, tooltip and text reach the output; Target and LinkId are kept for
    /// callers but do not change the markup.
    /// </summary>
    public override string ToString()
    {
      StringBuilder sb = new StringBuilder();
      sb.AppendFormat("<a href=\"{0}\" title=\"{1}\">", m_destination, m_tooltip);
      if (m_text != null)
        sb.Append(m_text.ToString());
      sb.Append("</a>");
      return sb.ToString();
    }
  }
}
