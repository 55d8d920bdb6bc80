using System.Collections.Generic;
using System.Text;
using Eto.Drawing;
using Eto.Forms;

namespace Grasshopper.GUI
{
  /// <summary>
  /// Tells the user which objects of a file could not be created, and which plug-in (name, version,
  /// author) each came from as far as the file says.
  /// </summary>
  public class GH_UnrecognizedObjectsForm : Dialog
  {
    /// <summary>One object type that was not recognised.</summary>
    public class UnrecognizedObject
    {
      public string Object { get; set; }
      public string PlugIn { get; set; }
      public string Version { get; set; }
      public string Author { get; set; }
    }

    public GH_UnrecognizedObjectsForm(IEnumerable<UnrecognizedObject> objects)
    {
      Title = "Unrecognized Objects";
      Resizable = true;
      ClientSize = new Size(520, 300);

      var sb = new StringBuilder();
      sb.AppendLine("The following objects could not be created; the plug-ins they belong to may be missing or out of date:");
      sb.AppendLine();
      foreach (UnrecognizedObject obj in objects)
        sb.AppendLine(string.Format("{0}  (plug-in: {1}, version: {2}, author: {3})", obj.Object, obj.PlugIn, obj.Version, obj.Author));

      var text = new TextArea { Text = sb.ToString(), ReadOnly = true, Wrap = false };
      var ok = new Button { Text = "OK" };
      ok.Click += (sender, e) => Close();
      DefaultButton = ok;
      AbortButton = ok;

      var layout = new DynamicLayout { Padding = new Padding(8), Spacing = new Size(4, 4) };
      layout.Add(text, yscale: true);
      layout.AddRow(null, ok);
      Content = layout;
    }
  }
}
