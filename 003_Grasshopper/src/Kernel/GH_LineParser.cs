namespace Grasshopper.Kernel
{
  /// <summary>
  /// Defines a line-parser object.
  /// </summary>
  public abstract class GH_LineParser
  {
    /// <summary>
    /// Parse a line of text.
    /// </summary>
    /// <param name="line">Input line of text.</param>
    /// <param name="action">Parsing command.</param>
    /// <returns>An object.</returns>
    public abstract object ParseLine(string line, ref GH_LineParserAction action);
  }
}
