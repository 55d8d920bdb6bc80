using System;
using System.Collections.Generic;
using System.Linq;

using System.Windows.Forms;

using Rhino;
using Rhino.Geometry;
using Rhino.DocObjects;

using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using Grasshopper.GUI.HTML;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Attributes;
using Grasshopper.Kernel.Special;
using Grasshopper.Kernel.Types;

namespace Grasshopper.Kernel.Parameters
{
  /// <summary>
  /// Defines the Grasshopper Text parameter.
  /// </summary>
  [CLSCompliant(false)]
  public class Param_String : GH_PersistentParam<GH_String>
  {
    /// <summary>    
    /// Initializes a new instance of the Param_String class.
    /// </summary>
    public Param_String()
      : base(new GH_InstanceDescription("Text", "Txt", "Contains a collection of text fragments", "Params", "Primitive"))
    {
    }

    #region persistence management
    /// <summary>
    /// Fast instantiation non-singleton object type, sometimes just the same as CreateT.
    /// </summary>
    /// <returns></returns>
    protected override GH_String InstantiateT()
    {
      return new GH_String();
    }

    /// <summary>
    /// Only raw strings take this direct path, wrapped as GH_String; for any other input it returns
    /// null.
    /// </summary>
    protected override GH_String PreferredCast(object data)
    {
      if (data is string) return new GH_String((string)data);
      return null;
    }
    /// <summary>
    /// This function is triggered by ComputeData when the result is expected to be non-tree.
    /// </summary>
    /// <param name="value">A single item if you require one.</param>
    /// <returns></returns>
    protected override GH_GetterResult Prompt_Singular(ref GH_String value)
    {
      return GH_GetterResult.cancel;
    }
    /// <summary>
    /// This function is triggered by ComputeData when the result is expected to be a tree.
    /// </summary>
    /// <param name="value">A list of items if you require one.</param>
    /// <returns></returns>
    protected override GH_GetterResult Prompt_Plural(ref List<GH_String> value)
    {
      return GH_GetterResult.cancel;
    }
    #endregion

    #region settings
    /// <summary>
    /// Gets the exposure of this param in its exposure flags.
    /// </summary>
    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.primary; }
    }
    /// <summary>
    /// Gets the bmp icon for this param.
    /// </summary>
    protected override System.Drawing.Bitmap Icon
    {
      get { return Resources.Res_ObjectIcons.Param_String_24x24; }
    }
    #endregion

    #region solution menu
    /// <summary>
    /// Creates a menu item with a text box for entering a single text value.
    /// </summary>
    /// <returns></returns>
    protected override ToolStripMenuItem Menu_CustomSingleValueItem()
    {
      string input = string.Empty;
      if (this.PersistentDataCount == 1)
      {
        GH_String str = this.PersistentData.FirstItem(false);
        if (str != null) input = str.ToString();
      }

      // ToString may return null, so the value is reset to empty before it fills the text box.
      if (input == null) input = string.Empty;

      ToolStripMenuItem item = new ToolStripMenuItem(string.Format("Set {0}", TypeName));
      ToolStripTextBox box = Menu_AppendTextItem(item.DropDown, input, Menu_SingleStringValueKeyDown, null, true, 200, true);

      return item;
    }
    /// <summary>
    /// Inspects the key(s) pressed while a textbox has focus.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void Menu_SingleStringValueKeyDown(GH_MenuTextBox sender, KeyEventArgs e)
    {
      switch (e.KeyCode)
      {
        case Keys.Return:
          e.Handled = true;
          // Clearing first means an empty entry on Return removes the persistent text instead of
          // storing an empty string.
          this.PersistentData.Clear();

          string input = sender.Text;
          // An empty string is never stored; at most one value is set from the text box.
          if (input.Length > 0) this.PersistentData.Append(new GH_String(input));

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
    /// <summary>
    /// Create a multi-line item to replace the deault with.
    /// </summary>
    /// <returns></returns>
    protected override ToolStripMenuItem Menu_CustomMultiValueItem()
    {
      // Multiple values are edited in a multiline text item instead of through repeated prompts,
      // since this parameter cancels all prompts.
      return Menu_CreateMultilineTextEditItem();
    }
    #endregion

    #region HTML Help
    /// <summary>
    /// Provides the HTML help for this parameter.
    /// </summary>
    protected internal override string HtmlHelp_Source()
    {
      GH_HtmlFormatter html = new GH_HtmlFormatter(this);

      html.Title = "Text parameter";
      html.Description = "Represents a collection of Text fragments. String parameters are capable of storing persistent data. You can set the persistent records through the parameter menu.";

      html.ContactURI = "support@vendor.example";

      html.AddRemark("Although expressions are capable of creating String data, the String parameter does not have in-build expression evaluators. If you want to compose Strings using expressions, you'll have to use the Expression Components (F(x), F(x,y), F(x,y,z) etc.)", GH_HtmlFormatterPalette.Black, GH_HtmlFormatterPalette.White);
      html.AddRemark("All Data (except null data) can be converted to Strings. Note that the conversion algorithms are typically provided by the individual class definitions (both Grasshopper, Rhino, OpenNurbs and DotNET classes) and may therefore behave in a useless fashion. If you need to specifically compose Strings, you should consider using Expression Components.", GH_HtmlFormatterPalette.Black, GH_HtmlFormatterPalette.White);

      return html.HtmlFormat();
    }
    #endregion
    public override Guid ComponentGuid
    {
      get { return new Guid("{3EDE854E-C753-40eb-84CB-B48008F14FD4}"); }
    }
  }
}
