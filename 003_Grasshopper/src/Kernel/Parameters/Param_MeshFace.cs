/*
 * Holds individual triangle or quad mesh faces, wrapped as GH_MeshFace, in a persistent parameter.
 * Both prompts cancel at once, so persistent faces can only be entered as text through the context
 * menu. The single-value menu item hosts a text box. Its TextChanged handler turns invalid input
 * red while the user types. Its KeyDown handler parses the text on Return, replaces the persistent
 * data and expires the solution. Several values at once go through the inherited multiline text
 * editor.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using Grasshopper.GUI;
using Grasshopper.GUI.HTML;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Attributes;
using Grasshopper.Kernel.Expressions;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Grasshopper.Resources;
using Rhino.Geometry;

namespace Grasshopper.Kernel.Parameters
{
  public class Param_MeshFace : GH_PersistentParam<GH_MeshFace>
  {
    #region constructor

    public Param_MeshFace()
      : base(new GH_InstanceDescription("Mesh Face", "Face", "Contains a collection of triangle or quad mesh faces", "Params", "Geometry"))
    {
    }

    #endregion

    #region de/serialization

    public override Guid ComponentGuid
    {
      get { return new Guid("{E02B3DA5-543A-46ac-A867-0BA6B0A524DE}"); }
    }

    #endregion

    #region main core

    /// <summary>
    /// The core instantiation method. Don't pass null references to this method.
    /// </summary>
    protected override GH_MeshFace InstantiateT()
    {
      return new GH_MeshFace();
    }
    /// <summary>
    /// Parses incoming data into native data. Strict parsing rules apply. Notably, this interface ignores all string that refer to meshes.
    /// </summary>
    protected override GH_MeshFace PreferredCast(object data)
    {
      // Only a boxed MeshFace is accepted, so the unboxing cast that follows the type test cannot
      // fail.
      if (data is MeshFace)
        return new GH_MeshFace((MeshFace)data);
      return null;
    }

    #endregion

    #region user interface
    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.tertiary | GH_Exposure.dropdown; }
    }

    protected override GH_GetterResult Prompt_Plural(ref List<GH_MeshFace> values)
    {
      // Both prompts return cancel, so faces can never be picked in the viewport.
      return GH_GetterResult.cancel;
    }
    protected override GH_GetterResult Prompt_Singular(ref GH_MeshFace value)
    {
      return GH_GetterResult.cancel;
    }
    protected override ToolStripMenuItem Menu_CustomSingleValueItem()
    {
      string text = string.Empty;
      // The box is prefilled only when exactly one persistent value exists. With zero or several
      // values it opens empty.
      if (PersistentDataCount == 1)
      {
        GH_MeshFace m = PersistentData.FirstItem(false);
        if (m != null)
          text = m.ToString();
      }

      ToolStripMenuItem item = new ToolStripMenuItem("Set Mesh face");
      ToolStripTextBox box = Menu_AppendTextItem(item.DropDown, text, new GH_MenuTextBox.KeyDownEventHandler(Menu_SingleMeshFaceValueKeyDown), new GH_MenuTextBox.TextChangedEventHandler(Menu_SingleMeshFaceValueTextChanged), true, 200, true);
      return item;
    }
    protected void Menu_SingleMeshFaceValueTextChanged(GH_MenuTextBox sender, string text)
    {
      // Empty text is coloured as valid while typing. Pressing Return on it simply leaves the data
      // cleared.
      if (text.Length == 0)
        sender.TextBoxItem.ForeColor = SystemColors.WindowText;
      else
      {
        GH_MeshFace m = null;
        // The text is parsed with secondary conversion rules only to choose the colour, and the
        // parsed face is thrown away.
        if (GH_Convert.ToGHMeshFace(text, GH_Conversion.Secondary, ref m) == true)
          sender.TextBoxItem.ForeColor = SystemColors.WindowText;
        else
          sender.TextBoxItem.ForeColor = Color.Red;
      }
    }
    protected void Menu_SingleMeshFaceValueKeyDown(GH_MenuTextBox sender, KeyEventArgs e)
    {
      switch (e.KeyCode)
      {
        case Keys.Return:
          string txt = sender.Text;
          // The text is rewritten before parsing, and the rewritten form is put back into the box
          // so the user sees exactly what was parsed.
          txt = GH_ExpressionSyntaxWriter.RewriteForGraphicInterface(txt);
          sender.Text = txt;
          e.Handled = true;         // Supresses the 'ding' sound.

          // Existing data is cleared before parsing, so text that fails to parse leaves the
          // parameter with no persistent value rather than keeping the old one.
          PersistentData.Clear();
          GH_MeshFace m = null;
          if (GH_Convert.ToGHMeshFace(txt, GH_Conversion.Secondary, ref m) == true)
            PersistentData.Append(m);

          OnObjectChanged(GH_ObjectEventType.PersistentData);
          // Holding Shift or Control while pressing Return closes the whole menu. A plain Return
          // keeps it open for further edits.
          if (Control.ModifierKeys == Keys.Shift || Control.ModifierKeys == Keys.Control)
            sender.CloseEntireMenuStructure();

          // Expiring the solution makes the new persistent value flow downstream.
          ExpireSolution(true);
          break;
        case Keys.Escape:
          sender.CloseEntireMenuStructure();
          break;
      }
    }

    protected override ToolStripMenuItem Menu_CustomMultiValueItem()
    {
      return Menu_CreateMultilineTextEditItem();
    }

    public override string TypeName
    {
      get { return "Mesh face"; }
    }
    protected override Bitmap Icon
    {
      get { return Res_ObjectIcons.Param_MeshFace_24x24; }
    }
    protected internal override string HtmlHelp_Source()
    {
      GH_HtmlFormatter html = new GH_HtmlFormatter(this);

      html.Title = "Mesh face parameter";
      html.Description = "Represents a collection of 3D mesh faces. Mesh face parameters are a utility type that is used for mesh components. It exposes almost no user control.";
      html.ContactURI = "support@vendor.example";

      html.AddRemark("If confronted with uncastable data, the parameter will contain an error message for each failed conversion", GH_HtmlFormatterPalette.Black, GH_HtmlFormatterPalette.White);

      return html.HtmlFormat();
    }

    #endregion
  }
}
