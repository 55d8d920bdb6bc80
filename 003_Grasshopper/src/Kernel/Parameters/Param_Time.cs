/*
 * Defines a persistent parameter that stores time and date values as GH_Time items. Incoming
 * DateTime objects are wrapped directly, and viewport picking is declined for both single and
 * multiple values. The user sets one value by typing into a menu text box: each text change parses
 * the text through a throwaway GH_Time proxy to colour the box, and Return replaces the persistent
 * data, raises the change event and expires the solution. Editing several values uses the base
 * class's multiline text editor.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Grasshopper.GUI.Canvas;
using Grasshopper.GUI;
using Grasshopper.GUI.HTML;
using Grasshopper.Kernel.Parameters.Hints;
using Grasshopper.Kernel.Special;


namespace Grasshopper.Kernel.Parameters
{
    /// <summary>
    /// Time Param represents a collection of Time instances.
    /// </summary>
    public class Param_Time : GH_PersistentParam<GH_Time>
    {

        /// <summary>
        /// Initializes a new instance of the Time Param class.
        /// </summary>
        public Param_Time()
          : base(new GH_InstanceDescription("Time", "Time", "Contains a collection of times and dates", "Params", "Primitive"))
        {
        }

        #region IGH_PreviewObject interface
        protected override GH_Time InstantiateT()
        {
            return new GH_Time();
        }

        /// <summary>
        /// Only a boxed DateTime gets a preferred conversion; any other input yields null here.
        /// </summary>
        protected override GH_Time PreferredCast(object data)
        {
            if (data is DateTime)
                return new GH_Time((DateTime)data);

            return null;
        }

        /// <summary>
        /// Returning cancel here and in Prompt_Plural means this parameter offers no interactive
        /// picking of values.
        /// </summary>
        protected override GH_GetterResult Prompt_Singular(ref GH_Time value)
        {
            return GH_GetterResult.cancel;
        }

        protected override GH_GetterResult Prompt_Plural(ref List<GH_Time> value)
        {
            return GH_GetterResult.cancel;
        }

        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.secondary | GH_Exposure.dropdown; }
        }

        protected override Bitmap Icon { get { return Resources.Res_ObjectIcons.Param_Time_24x24; } }


        #endregion

        #region UI methods

        protected override ToolStripMenuItem Menu_CustomSingleValueItem()
        {
            // The box is pre-filled only when exactly one persistent value exists; with none or
            // several it opens empty.
            string text = string.Empty;
            if (PersistentDataCount == 1)
            {
                GH_Time temp = PersistentData.FirstItem(false);
                if (temp != null) text = temp.ToString();
            }

            ToolStripMenuItem item = new ToolStripMenuItem(string.Format("Set {0}", TypeName));
            // The two handlers split the work: the text-changed handler only validates and
            // colours, while the key-down handler commits the value.
            ToolStripTextBox box = GH_DocumentObject.Menu_AppendTextItem(item.DropDown, text, new GH_MenuTextBox.KeyDownEventHandler(Menu_SingleTimeValueKeyDown), new GH_MenuTextBox.TextChangedEventHandler(Menu_SingleTimeValueTextChanged), true, 200, true);

            return item;
        }
        protected void Menu_SingleTimeValueTextChanged(GH_MenuTextBox sender, string iText)
        {
            // Empty text keeps the normal colour because pressing Return on empty text is valid
            // and simply clears the data.
            if (iText.Length == 0)
                sender.TextBoxItem.ForeColor = SystemColors.WindowText;
            else
            {
                // The proxy is used only for its parse result; nothing parsed here is stored.
                IGH_GooProxy proxy = new GH_Time().EmitProxy();
                if (proxy.FromString(iText))
                    sender.TextBoxItem.ForeColor = SystemColors.WindowText;
                else
                    sender.TextBoxItem.ForeColor = Color.Red;
            }
        }
        protected void Menu_SingleTimeValueKeyDown(GH_MenuTextBox sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Return:
                    e.Handled = true;
                    // The data is cleared before parsing, so empty or unparseable text leaves the
                    // parameter with no persistent value rather than the previous one.
                    PersistentData.Clear();
                    string txt = sender.Text;

                    if (txt.Length > 0)
                    {
                        IGH_GooProxy proxy = new GH_Time().EmitProxy();
                        if (proxy.FromString(txt))
                            PersistentData.Append(new GH_Time(((GH_Time)proxy.ProxyOwner).Value));
                    }

                    OnObjectChanged(GH_ObjectEventType.PersistentData);

                    // The menu closes only when Shift alone or Control alone is held; plain
                    // Return, or both keys together, leaves it open for further edits.
                    if (Control.ModifierKeys == Keys.Shift || Control.ModifierKeys == Keys.Control)
                        sender.CloseEntireMenuStructure();

                    // The solution expires after the change event, so the new persistent value
                    // feeds the recomputation.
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

        #endregion

        #region Resources


        protected internal override string HtmlHelp_Source()
        {
            GH_HtmlFormatter html = new GH_HtmlFormatter(this);

            html.Title = "Time parameter";
            html.Description = "Represents a collection of Time and Date values. Time parameters are capable of storing persistent data. You can set the persistent records through the parameter menu.";
            html.ContactURI = "contact@vendor.example";

            html.AddRemark("Time parameters are currently not used in any Grasshopper components. They are included for future functionality.", GH_HtmlFormatterPalette.Black, GH_HtmlFormatterPalette.White);

            return html.HtmlFormat();
        }


        #endregion

        #region De/serialization

        public override Guid ComponentGuid
        {
            get
            {
                return new Guid("{81DFFF08-0C83-4f1b-A358-14791D642D9E}");
            }
        }

        #endregion
    }
}
