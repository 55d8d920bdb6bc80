using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;

using GH_IO.Serialization;

using Grasshopper.GUI.HTML;
using Grasshopper.GUI;
using Grasshopper.Kernel.Types;

namespace Grasshopper.Kernel.Parameters
{
  /// <summary>
  /// Dedicated param for path data
  /// Structure paths are parts of data-tree addresses
  /// </summary>
  [CLSCompliant(false)]
  public class Param_StructurePath : GH_PersistentParam<GH_StructurePath>
  {
    /// <summary>
    /// Initialise class
    /// </summary>
    public Param_StructurePath()
      : base(new GH_InstanceDescription("Data Path", "Path", "Contains a collection of data-tree paths",
        "Params", "Primitive"))
    {
    }

    /// <summary>
    /// Fast instantiation non-singleton object type, sometimes just the same as CreateT.
    /// </summary>
    /// <returns></returns>
    protected override GH_StructurePath InstantiateT()
    {
      return new GH_StructurePath();
    }

    /// <summary>
    /// This param will not respond to 'PromptOne' calls.
    /// </summary>
    /// <param name="value"></param>
    /// <returns></returns>
    protected override GH_GetterResult Prompt_Singular(ref GH_StructurePath value)
    {
      // Returning cancel means this parameter never asks the user to pick a path from the model.
      return GH_GetterResult.cancel;
    }

    /// <summary>
    /// This param will not respond to 'PromptMany' calls.
    /// </summary>
    /// <param name="values"></param>
    /// <returns></returns>
    protected override GH_GetterResult Prompt_Plural(ref List<GH_StructurePath> values)
    {
      return GH_GetterResult.cancel;
    }

    /// <summary>
    /// Gets the exposure of this param in its exposure flags.
    /// </summary>
    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.tertiary | GH_Exposure.dropdown; }
    }

    /// <summary>
    /// Gets the bmp icon for this param.
    /// </summary>
    protected override System.Drawing.Bitmap Icon
    {
      get { return Resources.Res_ObjectIcons.Param_DataPath_24x24; }
    }

    #region Solution menu
    /// <summary>
    /// We don't want a 'Set Many' entry.
    /// </summary>
    /// <param name="menu"></param>
    protected override void Menu_AppendPromptMore(ToolStripDropDown menu)
    {
    }

    /// <summary>
    /// Creates a menu item with a text box for entering a single path.
    /// </summary>
    /// <returns></returns>
    protected override ToolStripMenuItem Menu_CustomSingleValueItem()
    {
      string input = string.Empty;
      // The text box is filled in only when there is exactly one persistent path; with zero or
      // several paths it starts empty.
      if (this.PersistentDataCount == 1)
      {
        GH_StructurePath path = this.PersistentData.FirstItem(false);
        if (path != null) input = path.ToString();
      }

      ToolStripMenuItem item = new ToolStripMenuItem(string.Format("Set {0}", TypeName));
      // The text-changed handler only colours the text to show whether it parses; data is
      // committed only in the key-down handler.
      ToolStripTextBox box = Menu_AppendTextItem(item.DropDown, input, Menu_SinglePathValueKeyDown, Menu_SinglePathValueTextChanged, true, 200, true);

      return item;
    }
    /// <summary>
    /// Does a content test on the new string content to see if it is castable or not.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="iText"></param>
    protected void Menu_SinglePathValueTextChanged(GH_MenuTextBox sender, string iText)
    {
      // An empty box is shown in the normal colour because committing it is a valid way to clear
      // the data.
      if (iText.Length == 0)
      {
        sender.TextBoxItem.ForeColor = SystemColors.WindowText;
        return;
      }

      GH_StructurePath path = new GH_StructurePath();
      if (path.CastFrom(iText))
        sender.TextBoxItem.ForeColor = SystemColors.WindowText;
      else
        sender.TextBoxItem.ForeColor = Color.Red;
    }
    /// <summary>
    /// Inspects the key(s) pressed while a textbox has focus.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void Menu_SinglePathValueKeyDown(GH_MenuTextBox sender, KeyEventArgs e)
    {
      switch (e.KeyCode)
      {
        case Keys.Return:
          e.Handled = true;
          // Return always clears the persistent data first, so empty or unparsable text leaves the
          // parameter with no persistent data rather than keeping the old value.
          this.PersistentData.Clear();

          string input = sender.Text;
          if (input.Length > 0)
          {
            GH_StructurePath path = new GH_StructurePath();
            if (path.CastFrom(input)) this.PersistentData.Append(path);
          }

          // Holding Shift or Control while pressing Return also closes the whole menu; a plain
          // Return commits but keeps the menu open.
          if (Control.ModifierKeys == Keys.Shift || Control.ModifierKeys == Keys.Control) sender.CloseEntireMenuStructure();
          ExpireSolution(true);
          break;

        case Keys.Escape:
          sender.CloseEntireMenuStructure();
          break;
      }
    }

    #endregion

    #region HTML Help
    /// <summary>
    /// Provides the HTML help for this parameter.
    /// </summary>
    protected internal override string HtmlHelp_Source()
    {
      GH_HtmlFormatter html = new GH_HtmlFormatter(this);

      html.Title = "Path parameter";
      html.Description = "Represents a collection of Data Tree branch paths. Grasshopper stores data in hierarchical lists not dissimilar to a branching tree structure. Every branch in the data tree is defined by a series of index integers. <BR><BR>" + Environment.NewLine
              + "Path parameters are capable of storing persistent data. You can set the persistent records through the parameter menu.";

      html.ContactURI = "support@vendor.example";
      html.AddRemark("If confronted with uncastable data, the parameter will contain an error message for each failed conversion", GH_HtmlFormatterPalette.Black, GH_HtmlFormatterPalette.White);

      return html.HtmlFormat();
    }
    #endregion

    /// <summary>
    /// Gets the unique ID for this object.
    /// </summary>
    public override System.Guid ComponentGuid
    {
      get { return new Guid("{56C9C942-791F-4eeb-A4F0-82B93F1C0909}"); }
    }
  }
}
