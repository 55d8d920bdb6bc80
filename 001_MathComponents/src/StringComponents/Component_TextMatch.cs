/*
 * Tests a text against up to two optional patterns and outputs true only if it satisfies every
 * pattern supplied. One is a wildcard pattern in Visual Basic Like syntax; the other is a .NET
 * regular expression. The first check that fails sets false and returns, so the regex is not
 * evaluated when the wildcard fails. With neither pattern supplied, any text matches. A missing
 * Text or Case input gives no output.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;

using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using MathComponents.Properties;

namespace MathComponents.StringComponents
{
  public class Component_TextMatch : GH_Component
  {
    public Component_TextMatch()
      : base("Match Text", "TMatch", "Match a text against a pattern", "Sets", "Text")
    {
    }

    protected override System.Drawing.Bitmap Icon
    {
      get { return Resources.MatchString_24x24; }
    }
    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.tertiary | GH_Exposure.obscure; }
    }
    public override Guid ComponentGuid
    {
      get { return new Guid("{3756C55F-95C3-442c-A027-6B3AB0455A94}"); }
    }

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddTextParameter("Text", "T", "Text to match", GH_ParamAccess.item);
      pManager.AddTextParameter("Pattern", "P", "Optional wildcard pattern for matching", GH_ParamAccess.item);
      pManager.AddTextParameter("RegEx", "R", "Optional RegEx pattern for matching", GH_ParamAccess.item);
      pManager.AddBooleanParameter("Case", "C", "Compare using case-sensitive matching", GH_ParamAccess.item, true);
      pManager[1].Optional = true;
      pManager[2].Optional = true;
    }
    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddBooleanParameter("Match", "M", "True if the text adheres to all supplied patterns", GH_ParamAccess.item);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      string text = null;
      string pattern = null;
      string regex = null;
      bool caseSensitive = true;

      if (!DA.GetData(0, ref text)) { return; }
      // Case is read before the optional patterns; if it cannot be read, nothing is output.
      if (!DA.GetData(3, ref caseSensitive)) { return; }
      DA.GetData(1, ref pattern);
      DA.GetData(2, ref regex);

      if (text == null) { return; }
      // Null patterns become empty so that the IsNullOrEmpty checks below treat missing and blank
      // the same way: both skip that check.
      if (regex == null) { regex = string.Empty; }
      if (pattern == null) { pattern = string.Empty; }

      // For case-insensitive matching, the text and the wildcard pattern are upper-cased with
      // invariant rules before any comparison. The regex keeps its case, since upper-casing would
      // turn escapes such as \d, \w and \s into their negations; it ignores case by option below.
      if (caseSensitive == false)
      {
        text = text.ToUpperInvariant();
        pattern = pattern.ToUpperInvariant();
      }

      if (string.IsNullOrEmpty(pattern) == false)
      {
        // StrLikeBinary compares by character code, so case-insensitivity depends on both sides
        // being upper-cased. The pattern must cover the whole text: "A*" matches "ABC" but "B"
        // does not.
        if (caseSensitive) { if (Microsoft.VisualBasic.CompilerServices.StringType.StrLikeBinary(text, pattern) == false) { DA.SetData(0, false); return; } }
        else { if (Microsoft.VisualBasic.CompilerServices.StringType.StrLikeBinary(text.ToUpperInvariant(), pattern.ToUpperInvariant()) == false) { DA.SetData(0, false); return; } }
      }

      if (string.IsNullOrEmpty(regex) == false)
      {
        RegexOptions options = RegexOptions.CultureInvariant;
        // When the text contains the platform newline, Multiline lets ^ and $ match at each line;
        // otherwise Singleline lets . also match a lone \n.
        if (text.Contains(System.Environment.NewLine)) options |= RegexOptions.Multiline;
        else options |= RegexOptions.Singleline;

        if (caseSensitive == false) { options |= RegexOptions.IgnoreCase; }

        // IsMatch succeeds on a match anywhere in the text, unlike the wildcard test, so ^ and $
        // are needed to require a full match.
        var parser = new Regex(regex, options);
        if (parser.IsMatch(text) == false) { DA.SetData(0, false); return; }
      }

      // Reached only when every supplied pattern matched, or when none was supplied.
      DA.SetData(0, true);
    }
  }
}
