namespace SurfaceComponents.SurfaceComponents
{
    using Eto.Forms;
    using Eto.Drawing;
    using Rhino;
    using Rhino.Geometry;
    using Grasshopper.Kernel;
    using Grasshopper.Kernel.Types;
    using Grasshopper.Kernel.Parameters;
    using Rhino.Runtime;
    using System.Collections.Generic;
    using Rhino.Collections;
    public partial class LoftOptionsUI
    {
        private void InitializeComponent()
        {
            cmbSimplify = new DropDown();
            cmbType = new DropDown();
            chkAlign = new CheckBox();
            chkClosed = new CheckBox();
            lblFit = new Label();
            numFit = new NumericUpDown();
            cmbSimplify.SelectedIndexChanged += cmbSimplify_SelectedIndexChanged;
            cmbSimplify.GotFocus += cmbSimplify_GotFocus;
            cmbType.SelectedIndexChanged += cmbType_SelectedIndexChanged;
            cmbType.GotFocus += cmbType_GotFocus;
            chkAlign.CheckedChanged += chkAlign_CheckedChanged;
            chkAlign.GotFocus += chkAlign_GotFocus;
            chkClosed.CheckedChanged += chkClosed_CheckedChanged;
            chkClosed.GotFocus += chkClosed_GotFocus;
            numFit.ValueChanged += numFit_ValueChanged;
            numFit.GotFocus += numFit_GotFocus;
            cmbSimplify.Items.AddRange(new Eto.Forms.ListItem[] { "None", "Rebuild", "Refit" });
            cmbType.Items.AddRange(new Eto.Forms.ListItem[] { "Normal", "Loose", "Tight", "Uniform", "Straight", "Developable" });
            chkAlign.Text = "Align sections";
            chkClosed.Text = "Closed loft";
            lblFit.Text = "Count";
            lblFit.VerticalAlignment = Eto.Forms.VerticalAlignment.Top;
            numFit.DecimalPlaces = 4;
            numFit.MaxValue = 1000;
            Content = new StackLayout
            {
                HorizontalContentAlignment = Eto.Forms.HorizontalAlignment.Stretch,
                Spacing = 2,
                Items =
                {
                    chkClosed,
                    chkAlign,
                    cmbType,
                    cmbSimplify,
                    new StackLayout
                    {
                        Orientation = Orientation.Horizontal,
                        Spacing = 2,
                        Items =
                        {
                            new StackLayoutItem(lblFit,
                            expand: true),
                            numFit
                        }
                    }
                }
            };
        }

        internal DropDown cmbSimplify;
        internal DropDown cmbType;
        internal CheckBox chkAlign;
        internal CheckBox chkClosed;
        internal Label lblFit;
        internal NumericUpDown numFit;
    }
}
