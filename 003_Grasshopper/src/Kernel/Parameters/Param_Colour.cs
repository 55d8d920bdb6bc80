/*
 * Wraps System.Drawing.Color values as a persistent parameter whose context menu offers a colour
 * picker instead of viewport prompting. Both prompt methods return cancel and the prompt setup and
 * recovery hooks do nothing, so the menu picker is how a value gets set here. Every picker change
 * replaces all persistent data with one colour and raises a persistent-data change event. Only a
 * final, non-intermediate change records an undo step and expires the solution.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;

using Grasshopper.GUI;
using Grasshopper.GUI.Base;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Expressions;
using Grasshopper.GUI.HTML;

namespace Grasshopper.Kernel.Parameters
{
    /// <summary>
    /// This class represents colour data and implements the IGH_Param interface.
    /// </summary>
    public class Param_Colour : GH_PersistentParam<GH_Colour>
    {
        public Param_Colour()
          : base(new GH_InstanceDescription("Colour", "Col", "Contains a collection of RGB colours", "Params", "Primitive"))
        {
        }

        protected override GH_Colour InstantiateT()
        {
            return new GH_Colour();
        }
        /// <summary>
        /// Only a Color struct is wrapped directly; anything else gets null from this shortcut.
        /// </summary>
        protected override GH_Colour PreferredCast(object data)
        {
            if (data is Color)
                return new GH_Colour((Color)data);
            else
                return null;
        }
        protected override GH_GetterResult Prompt_Singular(ref GH_Colour value)
        {
            // There is no Rhino-side picking for colours, so both prompt variants always cancel.
            return GH_GetterResult.cancel;
        }
        protected override GH_GetterResult Prompt_Plural(ref List<GH_Colour> value)
        {
            return GH_GetterResult.cancel;
        }

        /// <summary>
        /// Gets the exposure of this parameter.
        /// This is value used for internal sorting.
        /// </summary>
        public override GH_Exposure Exposure
        {
            // The flags are combined with bitwise OR, so this parameter carries the secondary rank
            // together with the dropdown flag.
            get { return GH_Exposure.secondary | GH_Exposure.dropdown; }
        }

        protected override Bitmap Icon
        {
            get { return Resources.Res_ObjectIcons.Param_Colour_24x24; }
        }

        public override string TypeName
        {
            get { return "Colour"; }
        }

        /// <summary>
        /// Overridable method that should append a specialized wizard for a single item.
        /// In the base class, this method is responsible for creating a series of menu items that will prompt the user to input data.
        /// </summary>
        /// <returns>A wizard menu that should be added to the context (right click) menu.</returns>
        protected override ToolStripMenuItem Menu_CustomSingleValueItem()
        {
            ToolStripMenuItem colour_item = new ToolStripMenuItem("Colour");
            GH_ColourPicker colour_picker = new GH_ColourPicker();
            colour_picker.AllowNumericInput = false;
            // Seeds the picker from existing data: the first persistent item when any exist,
            // Transparent if that first item is null, and White when there is no persistent data
            // at all.
            if (this.PersistentDataCount > 0)
            {
                GH_Colour col = this.PersistentData.FirstItem(true);
                if (col == null)
                { colour_picker.Colour = Color.Transparent; }
                else
                { colour_picker.Colour = col.Value; }
            }
            else
            {
                colour_picker.Colour = Color.White;
            }
            colour_picker.BackColor = SystemColors.Window;
            colour_picker.Width = 200;
            // Height is taken from the picker's own DesiredHeight rather than a fixed number.
            colour_picker.Height = colour_picker.DesiredHeight;
            // Each menu build creates a new picker and attaches this handler to it.
            colour_picker.ColourChanged += ColourPicker_ColourChanged;
            GH_DocumentObject.Menu_AppendCustomItem(colour_item.DropDown, colour_picker, null, true, 300, true);
            return colour_item;
        }

        /// <summary>
        /// Intermediate events, fired while the user is still adjusting, update the data and notify
        /// listeners but skip both the undo record and the expiry. The undo record comes before the
        /// data is replaced, so undo can restore the previous colour.
        /// </summary>
        private void ColourPicker_ColourChanged(object sender, GH_ColourPickerEventArgs e)
        {
            if (!e.Intermediate)
            { RecordPersistentDataEvent("Set Colour"); }
            // Clearing first means the parameter ends up with exactly one colour, however many it
            // held before.
            this.PersistentData.Clear();
            this.PersistentData.Append(new GH_Colour(e.Colour));
            // Raised on every change, intermediate ones included, so listeners see the colour
            // update live.
            this.OnObjectChanged(GH_ObjectEventType.PersistentData);
            if (!e.Intermediate)
            { ExpireSolution(true); }
        }

        /// <summary>
        /// Left empty so nothing is prepared before a prompt; the prompts cancel straight away
        /// anyway.
        /// </summary>
        protected override void PrepareForPrompt()
        {
            return;
        }

        protected override void RecoverFromPrompt()
        {
            return;
        }

        protected internal override string HtmlHelp_Source()
        {
            GH_HtmlFormatter format = new GH_HtmlFormatter(this);
            format.Title = "Colour parameter";
            format.Description = "Represents a collection of colour values. Colour parameters are capable of storing persistent data. You can set the persistent records through the parameter menu.";
            format.ContactURI = "support@example.com";

            format.AddRemark("Colour parameters accept data in multiple formats. Strings, points and vectors can sometimes be converted into colours.");
            format.AddRemark("If confronted with uncastable data, the parameter will contain an error message for each failed conversion");

            return format.HtmlFormat();
        }
        /// <summary>
        /// Gets the unique ID for this parameter.
        /// </summary>
        public override Guid ComponentGuid
        {
            // A new Guid instance with the same constant value is built on each read.
            get { return new Guid("{203A91C3-287A-43b6-A9C5-EBB96240A650}"); }
        }
    }
}
