namespace Grasshopper.GUI.HTML
{
  /// <summary>
  /// Represents a single remark for use with <see cref="GH_HtmlExport"/>. General remarks are 
  /// displayed in their own section at the end of a report. Each remark
  /// holds some basic formatting information and a body string that supports
  /// some very basic HTML tags.
  /// </summary>
  public class GH_HtmlRemark
  {
    /// <summary>
    /// No initializer here, so this takes the enum's default (zero) member.
    /// </summary>
    public GH_HtmlFormatterPalette m_forecolour;

    public string m_Text = "----";

    public GH_HtmlFormatterPalette m_backcolour = GH_HtmlFormatterPalette.White;
  }
}
