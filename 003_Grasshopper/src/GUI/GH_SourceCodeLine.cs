/*
 * Holds one line of source text together with its read-only flag.
 */
using System.Diagnostics;
namespace Grasshopper.GUI
{
  [DebuggerDisplay("{ToString()}")]
  public class GH_SourceCodeLine
  {
    public string Text;

    /// <summary>
    /// Defaults to false, so lines made with the one-argument constructor are editable.
    /// </summary>
    public bool Readonly;

    public GH_SourceCodeLine()
    {
    }

    public GH_SourceCodeLine(string n_text)
    {
      this.Text = n_text;
    }

    public GH_SourceCodeLine(string n_text, bool b_readonly)
    {
      this.Text = n_text;
      this.Readonly = b_readonly;
    }
  }
}
