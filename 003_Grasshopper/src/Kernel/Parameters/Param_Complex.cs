/*
 * Complex-number parameter built on the expression-parameter base: each GH_ComplexNumber is turned
 * into a GH_Variant for an expression and the result is turned back. Nothing can be picked in the
 * viewport; instead the persistent value is typed into a text box in the context menu. That box
 * turns red while its text does not parse, and pressing Enter commits it. The multi-value menu
 * item is suppressed by returning null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;

using Grasshopper.GUI;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Expressions;
using Grasshopper.GUI.HTML;

namespace Grasshopper.Kernel.Parameters
{
    /// <summary>
    /// This class represents complex numeric data and implements the IGH_Param interface.
    /// </summary>
    public class Param_Complex : GH_ExpressionParam<GH_ComplexNumber>
    {
        /// <summary>
        /// The base takes the name, nickname, description, category and subcategory strings
        /// directly rather than a GH_InstanceDescription.
        /// </summary>
        public Param_Complex()
          : base("Complex", "C", "Contains a collection of complex numbers", "Params", "Primitive")
        {
        }

        protected override GH_ComplexNumber InstantiateT()
        {
            return new GH_ComplexNumber();
        }
        protected override GH_GetterResult Prompt_Singular(ref GH_ComplexNumber value)
        {
            return GH_GetterResult.cancel;
        }
        protected override GH_GetterResult Prompt_Plural(ref List<GH_ComplexNumber> value)
        {
            return GH_GetterResult.cancel;
        }
        /// <summary>
        /// Reads T.Value, so it needs a non-null item.
        /// </summary>
        protected override GH_Variant ConvertT2Var(GH_ComplexNumber T)
        {
            return new GH_Variant(T.Value);
        }
        protected override GH_ComplexNumber ConvertVar2T(GH_Variant var)
        {
            // A null variant maps to a null item instead of throwing.
            if (var == null) { return null; }
            switch (var.Type)
            {
                // Complex, real and integer variants are converted back; any other result type
                // gives null.
                case GH_VariantType.complex:
                    return new GH_ComplexNumber(var._Complex);
                case GH_VariantType.@double:
                    // Real results become complex numbers with a zero imaginary part, e.g. a
                    // double 2.5 gives 2.5 + 0i; integers go the same way, so 3 gives 3 + 0i.
                    return new GH_ComplexNumber(new Complex(var._Double, 0.0));
                case GH_VariantType.@int:
                    return new GH_ComplexNumber(new Complex(var._Int, 0.0));
                default:
                    return null;
            }
        }
        protected override GH_ComplexNumber PreferredCast(object data)
        {
            // Only a Complex struct is wrapped directly; anything else gets null from this
            // shortcut.
            if (data is Complex)
                return new GH_ComplexNumber((Complex)data);
            else
                return null;
        }

        /// <summary>
        /// Gets the exposure of this parameter.
        /// This is value used for internal sorting.
        /// </summary>
        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.secondary | GH_Exposure.dropdown; }
        }

        protected override Bitmap Icon
        {
            get { return Resources.Res_ObjectIcons.Param_Complex_24x24; }
        }

        protected override ToolStripMenuItem Menu_CustomSingleValueItem()
        {
            string text = string.Empty;
            // Text is prefilled only when there is exactly one persistent value; with none or
            // several, the box starts empty.
            if (this.PersistentDataCount == 1)
            {
                GH_ComplexNumber cmpNum = this.PersistentData.FirstItem(false);
                if (cmpNum != null)
                    text = cmpNum.ToString();
            }

            ToolStripMenuItem item_set = new ToolStripMenuItem(string.Format("Set {0}", this.TypeName));
            // The key handler commits the value, while the text-changed handler only gives visual
            // feedback as the user types.
            ToolStripTextBox setter = Menu_AppendTextItem(item_set.DropDown, text, Menu_SingleDoubleValueKeyDown, Menu_SingleComplexValueTextChanged, true, 200, true);

            return item_set;
        }
        /// <summary>
        /// Parses the text through a throwaway GH_ComplexNumber proxy just to colour the box;
        /// nothing is stored here. Empty text shows normal colour because committing it simply
        /// clears the data.
        /// </summary>
        protected void Menu_SingleComplexValueTextChanged(GH_MenuTextBox sender, string text)
        {
            if (text.Length == 0)
            { sender.TextBoxItem.ForeColor = SystemColors.WindowText; }
            else
            {
                Types.IGH_GooProxy proxy = (new GH_ComplexNumber()).EmitProxy();
                if (proxy.FromString(text))
                { sender.TextBoxItem.ForeColor = SystemColors.WindowText; }
                else
                { sender.TextBoxItem.ForeColor = Color.Red; }
            }
        }
        /// <summary>
        /// On Enter the undo record is taken first, then the data is cleared and the parsed value
        /// appended only if the text is non-empty and parses. So empty or invalid text leaves no
        /// persistent data rather than keeping the old value. The autosave and solution expiry run
        /// in every case.
        /// </summary>
        protected void Menu_SingleDoubleValueKeyDown(GH_MenuTextBox sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Enter:
                    this.RecordPersistentDataEvent("Set complex");
                    e.Handled = true;
                    this.PersistentData.Clear();
                    string str = sender.Text;
                    if (str.Length > 0)
                    {
                        Types.IGH_GooProxy proxy = (new GH_ComplexNumber()).EmitProxy();
                        if (proxy.FromString(str))
                        { this.PersistentData.Append(((GH_ComplexNumber)proxy.ProxyOwner).DuplicateComplex()); }
                    }
                    // The menu stays open after a commit unless exactly Shift or exactly Control
                    // is held; holding both together does not match either comparison.
                    if (Control.ModifierKeys == Keys.Shift || Control.ModifierKeys == Keys.Control)
                    { sender.CloseEntireMenuStructure(); }
                    this.TriggerAutoSave();
                    this.ExpireSolution(true);
                    break;
                case Keys.Escape:
                    // Escape closes the menu without touching the data.
                    sender.CloseEntireMenuStructure();
                    break;
            }
        }

        protected override ToolStripMenuItem Menu_CustomMultiValueItem()
        {
            // Returning null means no multi-value entry appears in the menu.
            return null;
        }

        protected internal override string HtmlHelp_Source()
        {
            GH_HtmlFormatter format = new GH_HtmlFormatter(this);
            format.Title = "Complex parameter";
            format.Description = "Represents a collection of complex numbers. Complex parameters are capable of storing persistent data. You can set the persistent records through the parameter menu.";
            format.ContactURI = "support@example.com";

            format.AddRemark("Values that pass through this parameter can be post-processed by any expression by setting a custom expression string in the parameter menu. Note that expressions can result in invalid numbers. <BR> " + Environment.NewLine + "If the result of an expression is not a valid complex number, the corresponding data entry will be set to #NaN, but it will not be removed from the data set in order to avoid list mismaching down the line.");
            format.AddRemark("Complex parameters accept data in multiple formats. When confronted with numeric data (both integer types and floating point types), an accurate conversion takes place. When confronted with Strings, a textual evaluation is performed.");
            format.AddRemark("If confronted with uncastable data, the parameter will contain an error message for each failed conversion");

            return format.HtmlFormat();
        }

        /// <summary>
        /// Gets the unique ID for this parameter.
        /// </summary>
        public override Guid ComponentGuid
        {
            // A new Guid instance with the same constant value is built on each read.
            get { return new Guid("{476C0CF8-BC3C-4f1c-A61A-6E91E1F8B91E}"); }
        }
    }
}
