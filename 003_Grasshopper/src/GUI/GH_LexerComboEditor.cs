using System;
using System.Collections.Generic;
using System.Text;
using Eto.Drawing;
using Eto.Forms;
using Grasshopper.Kernel.Data;

namespace Grasshopper.GUI
{
  /// <summary>
  /// Edits the path mappings of a path mapper as text, one mapping per line in the form
  /// "source -> target". OK returns true.
  /// </summary>
  public class GH_LexerComboEditor : Dialog<bool>
  {
    private const string Arrow = "->";
    private readonly TextArea m_text = new TextArea { Wrap = false };

    public GH_LexerComboEditor()
    {
      Title = "Path Mapping";
      Resizable = true;
      ClientSize = new Size(420, 300);

      var ok = new Button { Text = "OK" };
      var cancel = new Button { Text = "Cancel" };
      ok.Click += (sender, e) => Close(true);
      cancel.Click += (sender, e) => Close(false);
      DefaultButton = ok;
      AbortButton = cancel;

      var layout = new DynamicLayout { Padding = new Padding(8), Spacing = new Size(4, 4) };
      layout.Add(new Label { Text = "One mapping per line:  source " + Arrow + " target" });
      layout.Add(m_text, yscale: true);
      layout.AddRow(null, ok, cancel);
      Content = layout;
    }

    /// <summary>
    /// The mappings: setting writes them as lines, getting parses the lines. Lines without an
    /// arrow are skipped.
    /// </summary>
    public List<GH_LexerCombo> Lexers
    {
      get
      {
        var list = new List<GH_LexerCombo>();
        foreach (string line in m_text.Text.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
        {
          int split = line.IndexOf(Arrow, StringComparison.Ordinal);
          if (split < 0) continue;
          string source = line.Substring(0, split).Trim();
          string target = line.Substring(split + Arrow.Length).Trim();
          list.Add(new GH_LexerCombo(source, target));
        }
        return list;
      }
      set
      {
        var sb = new StringBuilder();
        if (value != null)
          foreach (GH_LexerCombo combo in value)
            sb.AppendLine(combo.Source.Mask + " " + Arrow + " " + combo.Target.Mask);
        m_text.Text = sb.ToString();
      }
    }
  }
}
