/*
 * Defines an integer parameter whose values can be post-processed by expressions, converted to and
 * from expression variants, and entered through text boxes in its context menu. An optional list
 * of named values, registered with AddNamedValue, changes two behaviours. The context menu offers
 * one checkable item per name, and picking one replaces the persistent data with that value. The
 * volatile data description shows names in place of matching numbers. Typed text is checked on
 * every keystroke and committed on Return, which clears the persistent data, stores the parsed
 * value if any, and expires the solution so it recomputes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Expressions;
using Grasshopper.GUI.Gradient;

using Grasshopper.Kernel.Parameters.Hints;
using Grasshopper.GUI;
using Grasshopper.Getters;
using Grasshopper.GUI.Base;

using Grasshopper.Kernel.Attributes;
using WinLinkLabel = System.Windows.Forms.LinkLabel;
using WinSaveFileDialog = System.Windows.Forms.SaveFileDialog;
using WinOpenFileDialog = System.Windows.Forms.OpenFileDialog;

using GH_IO.Serialization;
using System.Windows.Forms;
using System.Drawing;
using Grasshopper.Kernel.Data;
using Grasshopper.GUI.HTML;

namespace Grasshopper.Kernel.Parameters
{
    /// <summary>
    /// Represents a Grasshopper integer parameter that is capable of storing a single integer number or
    /// a collection of integer numbers.
    /// </summary>
    public class Param_Integer : GH_ExpressionParam<GH_Integer>
    {
        /// <summary>
        /// Named values are expressed as name-value pairs. Names are case-insensitive.
        /// </summary>
        private struct NamedValue
        {
          public string Name;
          public int Value;

          public NamedValue(string name, int value) { Name = name; Value = value; }
        }

        /// <summary>
        /// Null until the first AddNamedValue call and reset to null by ClearNamedValues, so
        /// readers check HasNamedValues first; entries keep registration order, and when several
        /// names share a value the first entry wins in descriptions and check marks.
        /// </summary>
        private List<NamedValue> m_namedValues;

        /// <summary>
        /// Initializes a new instance of the Param_Integer class.
        /// </summary>
        public Param_Integer()
          : base("Integer", "Int", "Contains a collection of integer numbers", "Params", "Primitive")
        {
        }

        /// <summary>
        /// Default data type for the integer parameter.
        /// </summary>
        /// <returns></returns>
        protected override GH_Integer InstantiateT()
        {
          return new GH_Integer();
        }

        /// <summary>
        /// Only a boxed int is wrapped directly; every other input, including long or double, gets
        /// null from this method.
        /// </summary>
        protected override GH_Integer PreferredCast(object data)
        {
          if (data is int)
            return new GH_Integer((int)data);

          return null;
        }

        /// <summary>
        /// Default prompt is to indicate that no prompt is available.
        /// </summary>
        protected override GH_GetterResult Prompt_Singular(ref GH_Integer value)
        {
          // No viewport prompt exists for integers, so both the singular and plural prompts cancel
          // and values are set through the menu text boxes instead.
          return GH_GetterResult.cancel;
        }

        protected override GH_GetterResult Prompt_Plural(ref List<GH_Integer> value)
        {
          return GH_GetterResult.cancel;
        }

        protected override Expressions.GH_Variant ConvertT2Var(GH_Integer T)
        {
          // A null goo becomes an empty variant rather than a null reference.
          if (T == null) return new GH_Variant();

          return new GH_Variant(T.Value);
        }

        protected override GH_Integer ConvertVar2T(Expressions.GH_Variant var)
        {
          if (var == null) { return null; }
          if (var.Type == GH_VariantType.@int) { return new GH_Integer(var._Int); }
          // Convert.ToInt32 rounds to the nearest integer with halves going to the even neighbour,
          // so 2.5 gives 2 and 3.5 gives 4; doubles outside the int range throw OverflowException.
          if (var.Type == GH_VariantType.@double) { return new GH_Integer(Convert.ToInt32(var._Double)); }

          // Any other variant type yields null.
          return null;
        }

        public override GH_Exposure Exposure
        {
          get
          {
            return GH_Exposure.primary;
          }
        }

        /// <summary>
        /// Icons are expected to be 24x24 pixels.
        /// </summary>
        protected override System.Drawing.Bitmap Icon
        {
          get
          {
            return Grasshopper.Resources.Res_ObjectIcons.Param_Integer_24x24;
          }
        }

        public override void AppendAdditionalMenuItems(System.Windows.Forms.ToolStripDropDown menu)
        {
          // Without named values the standard menu is used unchanged; otherwise the menu is
          // assembled here item by item so the named entries can sit between the two separators.
          if (!HasNamedValues)
          {
            base.AppendAdditionalMenuItems(menu);
            return;
          }

          Menu_AppendWireDisplay(menu);
          Menu_AppendDisconnectWires(menu);
          Menu_AppendReverseParameter(menu);
          Menu_AppendFlattenParameter(menu);
          Menu_AppendGraftParameter(menu);
          Menu_AppendSimplifyParameter(menu);
          GH_DocumentObject.Menu_AppendSeparator(menu);

          // Named entries are offered only for input and floating parameters, not for outputs.
          if (Kind == GH_ParamKind.input || Kind == GH_ParamKind.floating)
          {
            // Starting comparison value; it is replaced only when the parameter has no sources and
            // exactly one persistent item, and then the named entry equal to that item is shown
            // checked.
            int defaultInt = -2147483647;
            if (SourceCount == 0 && PersistentDataCount == 1)
            {
              GH_Integer defaultValue = PersistentData.FirstItem(true);
              if (defaultValue != null) { defaultInt = defaultValue.Value; }
            }

            foreach (NamedValue nv in m_namedValues)
            {
              // Entries are enabled only when SourceCount is zero; the tag carries the boxed
              // NamedValue that Menu_NamedValueClicked reads back.
              ToolStripMenuItem item = GH_DocumentObject.Menu_AppendItem(menu, nv.Name, Menu_NamedValueClicked, (SourceCount == 0), nv.Value == defaultInt);
              item.Tag = nv;
            }
          }
          GH_DocumentObject.Menu_AppendSeparator(menu);

          Menu_AppendDestroyPersistent(menu);
          Menu_AppendInternaliseData(menu);
          Menu_AppendExtractParameter(menu);
          Menu_AppendExpression(menu);
        }

        private void Menu_NamedValueClicked(Object sender, EventArgs e)
        {
          // Any sender that is not a menu item carrying a NamedValue tag is ignored.
          ToolStripMenuItem item = sender as ToolStripMenuItem;
          if (item == null) { return; }
          if (item.Tag == null) { return; }
          if (item.Tag is NamedValue == false) { return; }

          NamedValue nv = (NamedValue)item.Tag;

          // The undo record is taken before the data changes so undo restores the previous
          // persistent values; the single named value then replaces all of them, and
          // ExpireSolution(true) triggers recomputation.
          RecordUndoEvent("Set: " + nv.Name);
          PersistentData.Clear();
          PersistentData.Append(new GH_Integer(nv.Value));

          ExpireSolution(true);
        }

        protected override ToolStripMenuItem Menu_CustomSingleValueItem()
        {
          // The text box is prefilled only when there is exactly one persistent item; with none or
          // several it starts empty.
          string strValue = string.Empty;
          if (PersistentDataCount == 1)
          {
            GH_Integer item = PersistentData.FirstItem(false);
            if (item != null) strValue = item.ToString();
          }
          ToolStripMenuItem item1 = new ToolStripMenuItem(string.Format("Set {0}", TypeName));
          ToolStripTextBox textBox = GH_DocumentObject.Menu_AppendTextItem(item1.DropDown, strValue, MenuSingleIntegerValueKeyDown, MenuSingleIntegerValueTextChanged, true, 0xc8, true);
          return item1;
        }

        void MenuSingleIntegerValueTextChanged(GH_MenuTextBox sender, string text)
        {
          // Empty text keeps the normal colour; other text is tried with the same Secondary
          // conversion used on Return and turns red when that fails.
          if (text.Length == 0)
            sender.TextBoxItem.ForeColor = SystemColors.WindowText;
          else
          {
            int num = 0;
            if (GH_Convert.ToInt32(text, ref num, GH_Conversion.Secondary))
              sender.TextBoxItem.ForeColor = SystemColors.WindowText;
            else
              sender.TextBoxItem.ForeColor = Color.Red;
          }
        }

        void MenuSingleIntegerValueKeyDown(GH_MenuTextBox sender, KeyEventArgs e)
        {
          switch (e.KeyCode)
          {
            case Keys.Return:
              string rewrittenText = sender.Text;
              // The text is rewritten by the expression syntax writer and written back into the
              // box, so the box shows the form that is then parsed.
              rewrittenText = GH_ExpressionSyntaxWriter.RewriteForGraphicInterface(rewrittenText);
              sender.Text = rewrittenText;

              e.Handled = true;
              // Data is cleared before parsing, so text that fails to convert leaves the parameter
              // with no persistent data rather than the old value.
              PersistentData.Clear();
              int num = 0;
              if (GH_Convert.ToInt32(rewrittenText, ref num, GH_Conversion.Secondary)) { PersistentData.Append(new GH_Integer(num)); }
              this.OnObjectChanged(GH_ObjectEventType.PersistentData);
              // Holding Shift or Control on Return also closes the whole menu; a plain Return
              // keeps it open for further edits.
              if (Control.ModifierKeys == Keys.Shift || Control.ModifierKeys == Keys.Control) { sender.CloseEntireMenuStructure(); }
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

        protected override string VolatileDataDescription()
        {
          var rs = base.VolatileDataDescription();

          if (!HasNamedValues) { return rs; }
          if (string.IsNullOrWhiteSpace(rs)) { return rs; }

          // Splitting on the characters of NewLine with RemoveEmptyEntries breaks on either CR or
          // LF and drops blank lines, so the rejoined text has no empty lines.
          var lines = rs.Split(System.Environment.NewLine.ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
          for (int i = 0; i < lines.Length; i++)
          {
            int num = 0;
            // Only lines that parse whole as an int are replaced, by the first named value that
            // matches; with Low=0 registered, a line reading 0 becomes Low, while lines that do
            // not parse stay as they are.
            if (int.TryParse(lines[i], out num))
            {
              foreach (NamedValue nv in m_namedValues)
              {
                if (nv.Value == num)
                {
                  lines[i] = nv.Name;
                  break;
                }
              }
            }
          }

          return string.Join(System.Environment.NewLine, lines);
        }

        protected internal override string HtmlHelp_Source()
        {
          var html = new GH_HtmlFormatter(this)
          {
            Title = "Integer parameter",
            Description = @"Represents a collection of Integer numeric values. Integer parameters are capable of storing persistent data. You can set the persistent records through the parameter menu."
          };
          html.ContactURI = @"contact@vendor.example";
          html.AddRemark(
            "Integer values that pass through this parameter can be post-processed by any expression by setting a custom expression string in the parameter menu. " +
            "Note that expressions can result in invalid numbers (Logarithms and Square roots of negative numbers for example). <BR> " + System.Environment.NewLine +
            "If the result of an expression is not a valid number, the corresponding data entry will be set to zero and a warning will be added to the parameter. The value will not be removed from the data set in order to avoid list mismaching down the line.");
          html.AddRemark(
            "Integer parameters accept data in multiple formats. When confronted with numeric data (both integer types and floating point types) a rounding conversion takes place. " +
            "When confronted with Strings, a textual evaluation is performed. All floating point input is rounded to the nearest integer value.");
          html.AddRemark(
            "If confronted with uncastable data, the parameter will contain an error message for each failed conversion");

          return html.HtmlFormat();
        }

        /// <summary>
        /// Register a named value.
        /// </summary>
        /// <param name="name">Name of value.</param>
        /// <param name="value">Value associated with name.</param>
        public void AddNamedValue(string name, int value)
        {
          // The list is created on the first registration.
          if (m_namedValues == null) { m_namedValues = new List<NamedValue>(); }

          // Remove all equalliy named values.
          for (int i = m_namedValues.Count - 1; i >= 0; i--)
          {
            // Walking backwards keeps indices valid across RemoveAt; names compare
            // case-insensitively, so registering LOW after low replaces the earlier entry.
            if (m_namedValues[i].Name.Equals(name, System.StringComparison.OrdinalIgnoreCase))
            {
              m_namedValues.RemoveAt(i);
            }
          }

          // The new pair goes to the end, so re-registering a name also moves it to the back of
          // the order; different names may share a value.
          m_namedValues.Add(new NamedValue(name, value));
        }
        /// <summary>
        /// Remove all registered named values.
        /// </summary>
        public void ClearNamedValues()
        {
          // Dropping the list returns the parameter to the standard menu and plain number
          // descriptions, since HasNamedValues then reports false.
          m_namedValues = null;
        }
        public bool HasNamedValues
        {
          get
          {
            if (m_namedValues == null) { return false; }
            // False both for a null list and for an empty one.
            return (m_namedValues.Count > 0);
          }
        }

        public override Guid ComponentGuid
        {
            get { return new Guid("{2E3AB970-8545-46bb-836C-1C11E5610BCE}"); }
        }

    } // class
} // namespace
