/*
 * Wraps the loft options panel in a modal Eto dialog whose result is true for Ok and false for
 * Cancel. The caller fills the panel through UI before showing the dialog and reads the edited
 * options from it after a true result.
 */
using Eto.Forms;
using Eto.Drawing;
using Rhino;
using Rhino.Geometry;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Parameters;
using Rhino.Runtime;
using Rhino.Collections;

namespace SurfaceComponents.SurfaceComponents
{
    public class LoftOptionsDialog : Dialog<bool>
    {
        public LoftOptionsDialog()
            : base()
        {
            this.Title = "Loft Options";
            Button OK, Clear;
            OK = new Button { Text = "Ok" };
            OK.Click += (sender, e) => Close(true);
            Clear = new Button { Text = "Cancel" };
            Clear.Click += (sender, e) => Close(false);

            // These assignments make Enter trigger Ok and Escape trigger Cancel.
            DefaultButton = OK;
            AbortButton = Clear;
            UI = new LoftOptionsUI();
            // The null item in the button row takes up the free space, which pushes Ok and Cancel
            // to the right.
            Content = new StackLayout
            {
                Padding = 5,
                HorizontalContentAlignment = Eto.Forms.HorizontalAlignment.Stretch,
                Items =
                {
                    UI,
                    new StackLayout { Orientation = Orientation.Horizontal, Spacing = 2, Items = { null, OK, Clear } }
                }
            };
        }

        public LoftOptionsUI UI { get; private set; }
    }
}
