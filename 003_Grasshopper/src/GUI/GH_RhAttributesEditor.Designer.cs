using Eto.Drawing;
using Eto.Forms;

namespace Grasshopper.GUI
{
	partial class GH_RhAttributesEditor
	{
		/// <summary>
		/// Creates the controls and lays them out as labelled rows. The decoration and mode items
		/// are in the order GetAttributes reads them back; the display modes are filled in by
		/// SetDefaultAttributes.
		/// </summary>
		private void InitializeComponent()
		{
			this.Title = "Object Attributes";
			this.Resizable = true;

			this.btnOK = new Button { Text = "OK" };
			this.btnCancel = new Button { Text = "Cancel" };
			this.btnOK.Click += btnOK_Click;
			this.btnCancel.Click += btnCancel_Click;

			this.lblName = new Label { Text = "Name" };
			this.txtName = new TextBox();
			this.lblLayer = new Label { Text = "Layer" };
			this.tvwLayers = new TreeView { Size = new Size(250, 150) };
			this.lblColour = new Label { Text = "Colour" };
			this.chkLayerColour = new CheckBox { Text = "By layer" };
			this.pnlPicker = new GH_DoubleBufferedPanel { Size = new System.Drawing.Size(60, 20) };
			this.lblDecorations = new Label { Text = "Decoration" };
			this.cmbDecorations = new DropDown();
			this.cmbDecorations.Items.Add("None");
			this.cmbDecorations.Items.Add("Start arrowhead");
			this.cmbDecorations.Items.Add("End arrowhead");
			this.cmbDecorations.Items.Add("Both arrowheads");
			this.lblDisplayMode = new Label { Text = "Display mode" };
			this.cmbDisplayMode = new DropDown();
			this.lblMode = new Label { Text = "Mode" };
			this.cmbMode = new DropDown();
			this.cmbMode.Items.Add("Normal");
			this.cmbMode.Items.Add("Locked");
			this.cmbMode.Items.Add("Hidden");
			this.lblGroup = new Label { Text = "Group" };
			this.chkGroup = new CheckBox { Text = "Group baked objects" };
			this.lblUserText = new Label { Text = "User text" };
			this.txtUserTextKey = new TextBox { PlaceholderText = "Key" };
			this.txtUserTextValue = new TextBox { PlaceholderText = "Value" };

			this.DefaultButton = this.btnOK;
			this.AbortButton = this.btnCancel;

			var colour = new StackLayout { Orientation = Orientation.Horizontal, Spacing = 5, Items = { this.chkLayerColour, this.pnlPicker.ToEto() } };
			var userText = new StackLayout { Orientation = Orientation.Horizontal, Spacing = 5, Items = { this.txtUserTextKey, this.txtUserTextValue } };
			var buttons = new StackLayout { Orientation = Orientation.Horizontal, Spacing = 5, Items = { this.btnOK, this.btnCancel } };

			this.Content = new TableLayout
			{
				Padding = 10,
				Spacing = new Size(5, 5),
				Rows =
				{
					new TableRow(this.lblName, this.txtName),
					new TableRow(this.lblLayer, new TableCell(this.tvwLayers, true)) { ScaleHeight = true },
					new TableRow(this.lblColour, colour),
					new TableRow(this.lblDecorations, this.cmbDecorations),
					new TableRow(this.lblDisplayMode, this.cmbDisplayMode),
					new TableRow(this.lblMode, this.cmbMode),
					new TableRow(this.lblGroup, this.chkGroup),
					new TableRow(this.lblUserText, userText),
					new TableRow(null, buttons)
				}
			};
		}
	}
}
