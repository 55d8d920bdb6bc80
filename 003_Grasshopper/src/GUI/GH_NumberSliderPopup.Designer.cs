using Eto.Forms;

namespace Grasshopper.GUI
{
    partial class GH_NumberSliderPopup
    {
        /// <summary>
        /// Creates the controls; the constructor arranges them into the group boxes. The grip style
        /// items are in the order the dialog reads them back: shape, shape and text, numeric.
        /// </summary>
        private void InitializeComponent()
        {
            this.Title = "Slider Editor";
            this.Resizable = false;

            this.btnOK = new Button { Text = "OK" };
            this.btnCancel = new Button { Text = "Cancel" };
            this.btnCancel.Click += btnCancel_Click;

            this.txtName = new TextBox();
            this.txtExpression = new TextBox();
            this.cmbGripStyle = new DropDown();
            this.cmbGripStyle.Items.Add("Shape");
            this.cmbGripStyle.Items.Add("Shape and text");
            this.cmbGripStyle.Items.Add("Numeric");

            this.pnlFloatRounding = new GH_DoubleBufferedPanel { Size = new System.Drawing.Size(24, 24) };
            this.pnlIntegerRounding = new GH_DoubleBufferedPanel { Size = new System.Drawing.Size(24, 24) };
            this.pnlEvenRounding = new GH_DoubleBufferedPanel { Size = new System.Drawing.Size(24, 24) };
            this.pnlOddRounding = new GH_DoubleBufferedPanel { Size = new System.Drawing.Size(24, 24) };

            this.sldDigits = new GH_Slider { Size = new System.Drawing.Size(200, 20) };
            this.sldDigits.DecimalPlaces = 0;
            this.sldDigits.Minimum = 0;
            this.sldDigits.Maximum = 12;

            this.numLower = new GH_DigitScroller { Size = new System.Drawing.Size(250, 20), Prefix = "Min" };
            this.numUpper = new GH_DigitScroller { Size = new System.Drawing.Size(250, 20), Prefix = "Max" };
            this.numLower.MaximumValue = 999999m;
            this.numLower.MinimumValue = -1000000m;
            this.numUpper.MaximumValue = 1000000m;
            this.numUpper.MinimumValue = -999999m;
            this.numRange = new GH_DigitScroller { Size = new System.Drawing.Size(250, 20), Prefix = "Range" };
            this.numValue = new GH_DigitScroller { Size = new System.Drawing.Size(250, 20), Prefix = "Value" };
            this.sldValue = new GH_Slider { Size = new System.Drawing.Size(250, 20) };
        }
    }
}
