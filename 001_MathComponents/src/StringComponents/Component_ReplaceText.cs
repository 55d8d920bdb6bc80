using System;
using System.Windows.Forms;
using System.Drawing;

using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using MathComponents.Properties;
using GH_IO.Serialization;

namespace MathComponents.StringComponents
{
  /// <summary>
  /// Replaces every occurrence of Find in Text. With Recursive on, it repeats the replacement until
  /// a pass leaves the text length unchanged, or runs one pass when Replace itself contains Find.
  /// </summary>
  public class Component_ReplaceText : GH_Component
  {
    public Component_ReplaceText()
      : base("Replace Text", "Rep", "Replace all occurences of a specific text fragment with another", "Sets", "Text")
    {
      RecursiveReplace = false;
      UpdateMessage();
    }

    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.tertiary; }
    }
    protected override System.Drawing.Bitmap Icon
    {
      get { return Resources.ReplaceString_24x24; }
    }
    public override Guid ComponentGuid
    {
      get { return new Guid("{4DF8DF00-3635-45bd-95E6-F9206296C110}"); }
    }

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddTextParameter("Text", "T", "Text to operate on.", GH_ParamAccess.item);
      pManager.AddTextParameter("Find", "F", "Fragment to replace.", GH_ParamAccess.item);
      pManager.AddTextParameter("Replace", "R", "Optional fragment to replace with. If blank, all occurences of F will be removed.", GH_ParamAccess.item);
      pManager[1].Optional = true;
      pManager[2].Optional = true;
    }
    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddTextParameter("Result", "R", "Result of text replacement", GH_ParamAccess.item);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      string text = null;
      string find = null;
      string replace = null;
      if (!DA.GetData(0, ref text)) { return; }
      if (text == null) { return; }

      DA.GetData(1, ref find);
      // String.Replace throws on an empty search value, so a missing or empty Find passes the text
      // through untouched.
      if (String.IsNullOrEmpty(find))
      {
        DA.SetData(0, text);
        return;
      }

      DA.GetData(2, ref replace);
      // A blank Replace removes every occurrence of Find.
      if (replace == null) { replace = String.Empty; }
      int oldLength = text.Length;
      // Each pass replaces all occurrences. The loop stops on the first pass that keeps the
      // length. Example: "aaab" with F "ab" and R "b" gives "aab", then "ab", then "b", then "b"
      // again, and stops there. When F and R have equal length, only one pass ever runs. When R
      // contains F, every pass would bring F back, so only one pass runs too.
      while (true)
      {
        text = text.Replace(find, replace);
        int newLength = text.Length;
        if (oldLength == newLength) { break; }
        oldLength = newLength;
        if (RecursiveReplace == false || replace.Contains(find)) { break; }
      }
      DA.SetData(0, text);
    }

    public bool RecursiveReplace { get; set; }
    private void UpdateMessage()
    {
      if (RecursiveReplace)
        Message = "Recursive";
      else
        Message = null;
    }
    protected override void AppendAdditionalComponentMenuItems(ToolStripDropDown menu)
    {
      var mnu = Menu_AppendItem(menu, "Recursive", Menu_RecursiveClicked, true, RecursiveReplace);
      mnu.ToolTipText = "Perform replacement until the text no longer changes";
    }
    private void Menu_RecursiveClicked(object sender, EventArgs e)
    {
      // The undo record is taken before the flag flips, so undo restores the previous mode.
      RecordUndoEvent("Recursive Replacement");
      RecursiveReplace = !RecursiveReplace;
      UpdateMessage();
      ExpireSolution(true);
    }

    public override bool Write(GH_IWriter writer)
    {
      writer.SetBoolean("RecursiveReplace", RecursiveReplace);
      return base.Write(writer);
    }
    public override bool Read(GH_IReader reader)
    {
      // Files saved without this key keep the current setting.
      if (reader.ItemExists("RecursiveReplace"))
        RecursiveReplace = reader.GetBoolean("RecursiveReplace");
      // Refresh the canvas message so it matches the flag that was just read.
      UpdateMessage();
      return base.Read(reader);
    }
  }
}
