using System;
using Eto.Forms;
using Rhino.Geometry;
using Grasshopper.Kernel.Special;
namespace Grasshopper.GUI
{
	public class GH_MDSliderDialog : Dialog<bool>
	{
		private System.ComponentModel.IContainer components = null;
		internal Button btnOK;
		internal Button btnCancel;
		internal CheckBox chkThreeDee;
		internal Label lblXDomain;
		private TextBox withEventsField_txtXDomain;
		private TextBox withEventsField_txtZDomain;
		internal Label lblZDomain;
		private TextBox withEventsField_txtYDomain;
		internal Label lblYDomain;
		
		#region Windows Forms Designer
		
		[System.Diagnostics.DebuggerNonUserCode()]
		protected override void Dispose(bool disposing)
		{
			try
			{
				if (disposing && components != null)
				{
					components.Dispose();
				}
			}
			finally
			{
				base.Dispose(disposing);
			}
		}
		
		[System.Diagnostics.DebuggerStepThrough()]
		private void InitializeComponent()
		{
			btnOK = new Button();
			btnOK.Click += btnOK_Click;
			btnCancel = new Button();
			btnCancel.Click += btnCancel_Click;
            chkThreeDee = new CheckBox();
			txtXDomain = new TextBox();
            lblXDomain = new Label() { Text = "X-Domain", VerticalAlignment = VerticalAlignment.Center, TextAlignment = TextAlignment.Center }; ;
			txtYDomain = new TextBox();
            lblYDomain = new Label() { Text = "Y-Domain", VerticalAlignment = VerticalAlignment.Center, TextAlignment = TextAlignment.Center }; ;
			txtZDomain = new TextBox();
            lblZDomain = new Label() { Text = "Z-Domain" }; ;
            Title = "Multi-dimensional slider properties";
			Padding = new Eto.Drawing.Padding(3);
			Resizable = true;
			DefaultButton = btnOK;
			AbortButton = btnCancel;
			btnOK.Text = "OK";
			btnCancel.Text = "Cancel";
			chkThreeDee.Text = "Three-dimensional GUI";
			chkThreeDee.Enabled = false;
			lblXDomain.Text = "X-Domain";
			lblYDomain.Text = "Y-Domain";
			lblZDomain.Text = "Z-Domain";
			lblZDomain.Enabled = false;
			txtXDomain.Text = "0.0 To 1.0";
			txtYDomain.Text = "0.0 To 1.0";
			txtZDomain.Text = "0.0 To 1.0";
			txtZDomain.Enabled = false;
			MinimumSize = new Eto.Drawing.Size(250, 200);
			var sl = new TableLayout() { Spacing = new Eto.Drawing.Size(2, 2) };
			sl.Rows.Add(new TableRow { Cells = { lblXDomain, txtXDomain } });
			sl.Rows.Add(new TableRow { Cells = { lblYDomain, txtYDomain } });
			sl.Rows.Add(new TableRow { Cells = { lblZDomain, txtZDomain } });
			sl.Rows.Add(null);
			var tl = TableLayout.Horizontal(null, btnOK, btnCancel).With(r => { r.Spacing = new Eto.Drawing.Size(2, 2); });

            Content = new StackLayout
            {
                HorizontalContentAlignment = HorizontalAlignment.Stretch,
                Spacing = 2,
                Items =
                {
                    chkThreeDee,
                    new StackLayoutItem(sl, true),
                    tl
                }
            };
		}
        internal TextBox txtXDomain {
			get { return withEventsField_txtXDomain; }
			set {
				if (withEventsField_txtXDomain != null) {
					withEventsField_txtXDomain.TextChanged -= txtXDomain_TextChanged;
				}
				withEventsField_txtXDomain = value;
				if (withEventsField_txtXDomain != null) {
					withEventsField_txtXDomain.TextChanged += txtXDomain_TextChanged;
				}
			}
		}
        internal TextBox txtZDomain {
			get { return withEventsField_txtZDomain; }
			set {
				if (withEventsField_txtZDomain != null) {
					withEventsField_txtZDomain.TextChanged -= txtXDomain_TextChanged;
				}
				withEventsField_txtZDomain = value;
				if (withEventsField_txtZDomain != null) {
					withEventsField_txtZDomain.TextChanged += txtXDomain_TextChanged;
				}
			}
		}
        internal TextBox txtYDomain {
			get { return withEventsField_txtYDomain; }
			set {
				if (withEventsField_txtYDomain != null) {
					withEventsField_txtYDomain.TextChanged -= txtXDomain_TextChanged;
				}
				withEventsField_txtYDomain = value;
				if (withEventsField_txtYDomain != null) {
					withEventsField_txtYDomain.TextChanged += txtXDomain_TextChanged;
				}
			}
		}
		#endregion Windows Forms Designer
		
		public GH_MDSliderDialog()
		{
			InitializeComponent();
		}
		public void LoadSettings(GH_MultiDimensionalSlider owner)
		{
			chkThreeDee.Checked = owner.SliderMode == GH_MDSliderMode._3d;
			txtXDomain.Text = Grasshopper.Kernel.GH_Format.FormatInterval(owner.XInterval);
			txtYDomain.Text = Grasshopper.Kernel.GH_Format.FormatInterval(owner.YInterval);
			txtZDomain.Text = Grasshopper.Kernel.GH_Format.FormatInterval(owner.ZInterval);
			txtZDomain.Enabled = owner.SliderMode == GH_MDSliderMode._3d;
			lblZDomain.Enabled = txtZDomain.Enabled;
		}
		public void SaveSettings(GH_MultiDimensionalSlider owner)
		{
			if (chkThreeDee.Checked == true)
			{
				owner.SliderMode = GH_MDSliderMode._3d;
			}
			else
			{
				owner.SliderMode = GH_MDSliderMode._2d;
			}
			Interval source = default(Interval);
			if (Grasshopper.Kernel.GH_Convert.ToInterval(txtXDomain.Text, ref source, Grasshopper.Kernel.GH_Conversion.Secondary))
			{
				owner.XInterval = source;
			}
			if (Grasshopper.Kernel.GH_Convert.ToInterval(txtYDomain.Text, ref source, Grasshopper.Kernel.GH_Conversion.Secondary))
			{
				owner.YInterval = source;
			}
			if (Grasshopper.Kernel.GH_Convert.ToInterval(txtZDomain.Text, ref source, Grasshopper.Kernel.GH_Conversion.Secondary))
			{
				owner.ZInterval = source;
			}
		}
		private void txtXDomain_TextChanged(object sender, EventArgs e)
		{
			var txt = (TextBox)sender;
			if (txt.Text.Length == 0)
			{
				txt.TextColor = Eto.Drawing.SystemColors.ControlText;
				return;
			}
			Interval source = default(Interval);
			if (Grasshopper.Kernel.GH_Convert.ToInterval(txt.Text, ref source, Grasshopper.Kernel.GH_Conversion.Secondary))
			{
				txt.TextColor = Eto.Drawing.SystemColors.ControlText;
			}
			else
			{
				txt.TextColor = Eto.Drawing.Colors.Red;
			}

        }

        void btnOK_Click(object sender, EventArgs e)
        {
            Close(true);
        }


        void btnCancel_Click(object sender, EventArgs e)
        {
            Close(false);
        }
    }
}
