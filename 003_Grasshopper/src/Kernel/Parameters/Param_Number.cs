/*
 * Stores floating point numbers as GH_Number, with expression post-processing supplied by the
 * GH_ExpressionParam base. Only double and int values are cast directly. The variant conversions
 * carry values back and forth between GH_Number and the expression variant. A parameter flagged as
 * an angle gains a menu toggle between degrees and radians. The toggle rewrites the description
 * text, adds a state tag and is saved under a UseDegrees key. Persistent values are typed into
 * menu text boxes, because both prompts cancel.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

using Grasshopper.Kernel.Types;
using Grasshopper.Resources;
using Grasshopper.Kernel.Attributes;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Expressions;
using Grasshopper.GUI;
using Grasshopper.Kernel.Special;
using GH_IO.Serialization;
using Grasshopper.GUI.HTML;

namespace Grasshopper.Kernel.Parameters
{
  /// <summary>
  /// Represents a number parameter.
  /// </summary>
  public class Param_Number : GH_ExpressionParam<GH_Number>
  {
    #region constructors

    public Param_Number()
      : base("Number", "Num", "Contains a collection of floating point numbers", "Params", "Primitive")
    {
    }

    #endregion

    #region de/serialization

    public override Guid ComponentGuid
    {
      get { return new Guid("{3E8CA6BE-FDA8-4aaf-B5C0-3C54C8BB7312}"); }
    }

    public override bool Write(GH_IWriter writer)
    {
      // UseDegrees is written only for angle parameters, so other number parameters store no such
      // key.
      if (AngleParameter) writer.SetBoolean("UseDegrees", UseDegrees);
      return base.Write(writer);
    }

    public override bool Read(GH_IReader reader)
    {
      // The field is reset first so that a missing key reads as radians. Assigning the field
      // directly bypasses the setter, so the description text is not rewritten on load.
      m_useDegrees = false;
      reader.TryGetBoolean("UseDegrees", ref m_useDegrees);
      return base.Read(reader);
    }

    #endregion

    #region main core

    /// <summary>
    /// The core instantiation method. Don't pass null references to this method.
    /// </summary>
    protected override GH_Number InstantiateT()
    {
      return new GH_Number();
    }

    /// <summary>
    /// Parses incoming data into native data. Strict parsing rules apply.
    /// </summary>
    protected override GH_Number PreferredCast(object data)
    {
      // Only an exact boxed double or int is accepted, and float, long, decimal and strings return
      // null here. For example, a boxed int 3 becomes 3.0.
      if (data is double)
        return new GH_Number((double)data);
      else if (data is int)
        return new GH_Number(Convert.ToDouble(data));

      return null;
    }

    #endregion

    #region user interface

    protected override GH_GetterResult Prompt_Singular(ref GH_Number value)
    {
      return GH_GetterResult.cancel;
    }

    protected override GH_GetterResult Prompt_Plural(ref List<GH_Number> value)
    {
      return GH_GetterResult.cancel;
    }

    protected override GH_Variant ConvertT2Var(GH_Number T)
    {
      // A null number maps to a variant made by the parameterless constructor instead of throwing.
      if (T == null) return new GH_Variant();
      return new GH_Variant(T.Value);
    }
    protected override GH_Number ConvertVar2T(GH_Variant var)
    {
      // Only double and int variants produce a number. Every other variant type yields null.
      switch (var.Type)
      {
        case GH_VariantType.@double:
          return new GH_Number(var._Double);
        case GH_VariantType.@int:
          return new GH_Number(var._Int);
        default:
          return null;
      }
    }

    /// <summary>
    /// This flag is set from outside the class. Here it gates what is saved, whether the degrees
    /// tag is shown and whether the Degrees menu item appears.
    /// </summary>
    bool m_angleParameter = false;
    /// <summary>
    /// Determines whether the number is an angle and should be decorated as such.
    /// </summary>
    public bool AngleParameter
    {
      get { return m_angleParameter; }
      set { m_angleParameter = value; }
    }
    bool m_useDegrees;
    /// <summary>
    /// Determines whether this angle parameter is using degrees or radians.
    /// </summary>
    public bool UseDegrees
    {
      get
      {
        return m_useDegrees;
      }
      set
      {
        // Returning early keeps a repeated assignment from rewriting the description a second
        // time.
        if (m_useDegrees == value) return;

        m_useDegrees = value;
        if (value == true)
        {
          // The description is changed by plain substring replacement of both the lowercase and
          // the capitalised word. For example, "Angle in radians" becomes "Angle in degrees". Text
          // with neither word is left unchanged.
          Description = Description.Replace("radians", "degrees");
          Description = Description.Replace("Radians", "Degrees");
        }
        else
        {
          Description = Description.Replace("degrees", "radians");
          Description = Description.Replace("Degrees", "Radians");
        }
      }
    }
    public override GH_StateTagList StateTags
    {
      get
      {
        GH_StateTagList tags = base.StateTags;
        // The degrees tag is added only when both flags are true. A stored UseDegrees of true on a
        // non-angle parameter adds nothing.
        if (AngleParameter && UseDegrees)
        {
          GH_StateTag_Degrees tag = new GH_StateTag_Degrees();
          tags.Add(tag);
        }
        return tags;
      }
    }

    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.primary; }
    }
    protected override Bitmap Icon
    {
      get { return Res_ObjectIcons.Param_Number_24x24; }
    }

    public override void AppendAdditionalMenuItems(ToolStripDropDown menu)
    {
      base.AppendAdditionalMenuItems(menu);

      if (AngleParameter)
      {
        ToolStripMenuItem start = Menu_AppendItem(menu, "Degrees", Menu_DegreesClicked, Res_ContextMenu.Modifier_Degrees_16x16, true, UseDegrees);
        Menu_MoveItem(start, new string[] { "Simplify", "Graft", "Flatten", "Reverse", });
      }
    }
    private void Menu_DegreesClicked(object sender, EventArgs e)
    {
      // The undo record is taken before the flag flips, and its label names the unit being
      // switched to.
      if (UseDegrees)
        RecordUndoEvent("Use Radians");
      else
        RecordUndoEvent("Use Degrees");

      UseDegrees = !UseDegrees;
      // Expiring the solution makes downstream components recompute with the new unit.
      ExpireSolution(true);
    }

    protected override ToolStripMenuItem Menu_CustomSingleValueItem()
    {
      string text = string.Empty;
      // The box is prefilled only when exactly one persistent value exists. With zero or several
      // values it opens empty.
      if (this.PersistentDataCount == 1)
      {
        GH_Number dt = this.PersistentData.FirstItem(false);
        if (dt != null)
          text = dt.ToString();
      }

      ToolStripMenuItem item = new ToolStripMenuItem(string.Format("Set {0}", this.TypeName));
      ToolStripTextBox box = Menu_AppendTextItem(item.DropDown, text, new GH_MenuTextBox.KeyDownEventHandler(Menu_SingleDoubleValueKeyDown), new GH_MenuTextBox.TextChangedEventHandler(Menu_SingleDoubleValueTextChanged), true, 200, true);
      return item;
    }
    protected void Menu_SingleDoubleValueTextChanged(GH_MenuTextBox sender, string text)
    {
      if (text.Length == 0)
        sender.TextBoxItem.ForeColor = SystemColors.WindowText;
      else
      {
        double d = 0.0;
        // Parses with secondary conversion rules only to choose the text colour, and the parsed
        // value is thrown away.
        if (GH_Convert.ToDouble(text, ref d, GH_Conversion.Secondary) == true)
          sender.TextBoxItem.ForeColor = SystemColors.WindowText;
        else
          sender.TextBoxItem.ForeColor = Color.Red;
      }
    }
    protected void Menu_SingleDoubleValueKeyDown(GH_MenuTextBox sender, KeyEventArgs e)
    {
      switch (e.KeyCode)
      {
        case Keys.Return:
          string txt = sender.Text;
          txt = GH_ExpressionSyntaxWriter.RewriteForGraphicInterface(txt);
          sender.Text = txt;
          e.Handled = true;         // Supresses the 'ding' sound.

          // Data is cleared before parsing. For example, typing abc and pressing Return leaves the
          // parameter with no persistent value.
          this.PersistentData.Clear();
          double d = 0;
          if (GH_Convert.ToDouble(txt, ref d, GH_Conversion.Secondary) == true)
            this.PersistentData.Append(new GH_Number(d));

          OnObjectChanged(GH_ObjectEventType.PersistentData);
          // Holding Shift or Control while pressing Return closes the whole menu. A plain Return
          // keeps it open.
          if (Control.ModifierKeys == Keys.Shift || Control.ModifierKeys == Keys.Control)
            sender.CloseEntireMenuStructure();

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

    protected internal override string HtmlHelp_Source()
    {
      GH_HtmlFormatter html = new GH_HtmlFormatter(this);

      html.Title = "Double parameter";
      html.Description = "Represents a collection of double-precision floating point values (it has got nothing to do with two of anything). Double parameters are capable of storing persistent data. You can set the persistent records through the parameter menu.";
      html.ContactURI = "support@vendor.example";

      html.AddRemark("Values that pass through this parameter can be post-processed by any expression by setting a custom expression string in the parameter menu. Note that expressions can result in invalid numbers (Logarithms and Square roots of negative numbers for example). <BR> " + Environment.NewLine + "If the result of an expression is not a valid number, the corresponding data entry will be set to #NaN, but it will not be removed from the data set in order to avoid list mismaching down the line.", GH_HtmlFormatterPalette.Black, GH_HtmlFormatterPalette.White);
      html.AddRemark("Double parameters accept data in multiple formats. When confronted with numeric data (both integer types and floating point types), an accurate conversion takes place. When confronted with Strings, a textual evaluation is performed.", GH_HtmlFormatterPalette.Black, GH_HtmlFormatterPalette.White);
      html.AddRemark("If confronted with uncastable data, the parameter will contain an error message for each failed conversion", GH_HtmlFormatterPalette.Black, GH_HtmlFormatterPalette.White);

      return html.HtmlFormat();
    }
    #endregion
  }
}
