namespace Grasshopper.Documentation
{
  /// <summary>
  /// A piece of documentation content (text, formatting, list, link, paragraph); its ToString
  /// renders it as HTML.
  /// </summary>
  public interface IGH_Content
  {
  }
}
