/*
 * Shows a dialog for editing a user object's name, nickname, description, category, sub-category,
 * exposure and icon, closing with true on OK and false on Cancel. Both category combo boxes
 * rebuild their lists each time they open, from the component server's non-hidden object proxies.
 * The Exposure property combines the hide checkbox, the section slider and the dropdown checkbox
 * into one value. The chkHidden, cmbCategory and cmbSubCategory properties attach their event
 * handlers when they are assigned, so InitializeComponent wires the events just by creating the
 * controls.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

using Grasshopper.Kernel;
using Eto.Forms;
using Eto.Drawing;

namespace Grasshopper.GUI
{
    public class GH_UserObjectProperties : Eto.Forms.Dialog<bool>
    {
        public GH_UserObjectProperties()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Exposure ignores the dropdown flag and the slider once the object is hidden, so
        /// disabling them keeps the form consistent with what will be returned.
        /// </summary>
        private void chkHidden_CheckedChanged ( object sender, System.EventArgs e) {
            this.chkDropDown.Enabled = this.chkHidden.Checked == false;
            this.SliderSection.Enabled = this.chkHidden.Checked == false;
        }

        public System.Drawing.Bitmap ObjectIcon
        {
          set
          {
            this.pckIcon.Icon = value;
          }
          get
          {
            return this.pckIcon.Icon;
          }
        }

        public GH_Exposure Exposure
        {
          get
          {
            if ( this.chkHidden.Checked == true )
              return GH_Exposure.hidden;
            GH_Exposure ghExposure;
            // The slider runs from 1 to 7 in integer steps, and Convert.ToInt32 rounds the decimal
            // to the nearest whole number. Value 1, or anything outside 2 to 7, falls to primary.
            // For example, 3 gives tertiary.
            switch (Convert.ToInt32(this.SliderSection.Value)) {
              case 2:
                ghExposure = GH_Exposure.secondary;
                break;
              case 3:
                ghExposure = GH_Exposure.tertiary;
                break;
              case 4:
                ghExposure = GH_Exposure.quarternary;
                break;
              case 5:
                ghExposure = GH_Exposure.quinary;
                break;
              case 6:
                ghExposure = GH_Exposure.senary;
                break;
              case 7:
                ghExposure = GH_Exposure.septenary;
                break;
              default:
                ghExposure = GH_Exposure.primary;
                break;
            }
            // The dropdown flag is OR-ed onto the section. For example, slider 3 with the box
            // checked gives tertiary | dropdown.
            if ( this.chkDropDown.Checked == true )
              ghExposure |= GH_Exposure.dropdown;
            return ghExposure;
          }
        }

        public GH_InstanceDescription InstanceDescription
        {
          get
          {
            // This reads the controls' current text on each call, so untouched fields come back
            // with their placeholder text, such as "<name>".
            return new GH_InstanceDescription(this.txtName.Text, this.txtNickName.Text, this.txtDescription.Text, this.cmbCategory.Text, this.cmbSubCategory.Text);
          }
        }

        /// <summary>
        /// The list is rebuilt on every opening, so it reflects the proxies loaded at that moment.
        /// Hidden proxies are skipped, and duplicates are dropped by a linear Contains check before
        /// sorting.
        /// </summary>
        private void cmbCategory_DropDown(object sender, System.EventArgs e) {
          var items = new List<string>();
          foreach ( var obj in Instances.ComponentServer.ObjectProxies ) {
            if ( obj.Exposure == GH_Exposure.hidden )
              continue;
            if ( items.Contains( obj.Desc.Category ) )
              continue;
            items.Add( obj.Desc.Category );
          }
          items.Sort();
          cmbCategory.Items.Clear();
          cmbCategory.Items.AddRange( items.Select( r => new ListItem { Text = r } ) );
        }

        private void cmbSubCategory_DropDown(object sender, System.EventArgs e) {
          // The match uses the combo's typed text with an ordinal, case-sensitive comparison. A
          // category that no visible proxy uses yields an empty list.
          string category = this.cmbCategory.Text;
          var list = new List<string>();
          foreach ( IGH_ObjectProxy objectProxy in Instances.ComponentServer.ObjectProxies ) {
            if ( objectProxy.Exposure != GH_Exposure.hidden && objectProxy.Desc.Category.Equals( category, StringComparison.Ordinal ) && !list.Contains( objectProxy.Desc.SubCategory ) )
              list.Add( objectProxy.Desc.SubCategory );
          }
          list.Sort();
          cmbSubCategory.Items.Clear();
          cmbSubCategory.Items.AddRange(list.Select(r => new ListItem { Text = r } ));
        }

    /// <summary>
    /// Assigning chkHidden, cmbCategory and cmbSubCategory here goes through their property
    /// setters, which subscribe the handlers. The slider starts at 2, so an unchanged dialog
    /// reports secondary exposure.
    /// </summary>
    private void InitializeComponent()
    {
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GH_UserObjectProperties));
        this.btnOK = new Eto.Forms.Button();
        this.btnCancel = new Eto.Forms.Button();
        var lblName = new Eto.Forms.Label();
        this.cmbCategory = new Eto.Forms.ComboBox();
        this.pckIcon = new GH_IconPicker();
        var lblDescription = new Eto.Forms.Label();
        this.txtDescription = new Eto.Forms.TextArea();
        var lblNickname = new Eto.Forms.Label();
        this.txtNickName = new Eto.Forms.TextBox();
        this.txtName = new Eto.Forms.TextBox();
        this.chkDropDown = new Eto.Forms.CheckBox();
        var lblCategory = new Eto.Forms.Label();
        this.chkHidden = new Eto.Forms.CheckBox();
        this.lblSection = new Eto.Forms.Label();
        this.SliderSection = new GH_Slider();
        var lblSubCategory = new Eto.Forms.Label();
        this.cmbSubCategory = new Eto.Forms.ComboBox();

        // @btnOK
        btnOK.Click += delegate {Close( true ); };
        this.btnOK.Text = "OK";

        // @btnCancel
        btnCancel.Click += delegate {Close( false ); };
        this.btnCancel.Text = "Cancel";

        // @lblName
        lblName.Text = "Name";
        lblName.TextAlignment = TextAlignment.Right;

        // @lblCategory
        lblCategory.Text = "Category";
        lblCategory.TextAlignment = TextAlignment.Right;
        lblCategory.VerticalAlignment = VerticalAlignment.Center;

        // @cmbCategory
        cmbCategory.Text = "<category>";

        // @pckIcon
        this.pckIcon.AllowDrop = true;
        this.pckIcon.BackColor = System.Drawing.SystemColors.Window;
        this.pckIcon.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
        this.pckIcon.Dock = System.Windows.Forms.DockStyle.Fill;
        pckIcon.Icon = ((System.Drawing.Bitmap)(resources.GetObject("pckIcon.Icon")));
        this.pckIcon.Location = new System.Drawing.Point(106, 248);
        this.pckIcon.Margin = new System.Windows.Forms.Padding(2);
        this.pckIcon.Name = "pckIcon";
        this.pckIcon.Size = new System.Drawing.Size(174, 37);
        this.pckIcon.TabIndex = 16;

        // @lblDescription
        lblDescription.Text = "Description";
        lblDescription.TextAlignment = TextAlignment.Right;
        lblDescription.VerticalAlignment = VerticalAlignment.Center;

        // @txtDescription
        this.txtDescription.AcceptsReturn = false;
        this.txtDescription.AcceptsTab = false;
        txtDescription.Size = new Size(176, 42);
        txtDescription.Text = "<description>";
        txtDescription.ToolTip = "The Description of the user object is visible in the object Tooltip";

        // @lblNickname
        lblNickname.Text = "Nickname";
        lblNickname.TextAlignment = TextAlignment.Right;
        lblNickname.VerticalAlignment = VerticalAlignment.Center;

        // @txtNickName
        txtNickName.Text = "<nickname>";
        txtNickName.ToolTip = "The NickName of the user object can be changed by the user";

        // @txtName
        txtName.Text = "<name>";
        txtName.ToolTip = "The Name of the user object is how it appears in the GUI.";

        // @chkDropDown
        chkDropDown.Text = "Limit to dropdown";
        chkDropDown.ToolTip = "When checked, the object will only appear on panel dropdowns (not on the panels themselves)";

        // @chkHidden
        chkHidden.Text = "Hide object";
        chkHidden.ToolTip = "When checked, the object will be hidden from the user at all times.";

        // @lblSection
        this.lblSection.Text = "Panel Section";
        this.lblSection.TextAlignment = TextAlignment.Left;
        this.lblSection.VerticalAlignment = VerticalAlignment.Center;

        // @SliderSection
        this.SliderSection.ControlEdgeColour = System.Drawing.SystemColors.ControlText;
        this.SliderSection.ControlShadowColour = System.Drawing.Color.FromArgb(System.Convert.ToByte(30), System.Convert.ToByte(0), System.Convert.ToByte(0), System.Convert.ToByte(0));
        this.SliderSection.DecimalPlaces = 2;
        this.SliderSection.Dock = System.Windows.Forms.DockStyle.Fill;
        this.SliderSection.DrawControlBorder = false;
        this.SliderSection.DrawControlShadows = false;
        this.SliderSection.FormatMask = "{0}";
        this.SliderSection.GripBottomColour = System.Drawing.SystemColors.Window;
        this.SliderSection.GripDisplay = Grasshopper.GUI.Base.GH_SliderGripDisplay.Numeric;
        this.SliderSection.GripEdgeColour = System.Drawing.SystemColors.ControlText;
        this.SliderSection.GripTopColour = System.Drawing.SystemColors.Window;
        this.SliderSection.Location = new System.Drawing.Point(0, 76);
        this.SliderSection.Margin = new System.Windows.Forms.Padding(0);
        this.SliderSection.Maximum = new decimal(new int[] {
                7,
                0,
                0,
                0});
        this.SliderSection.Minimum = new decimal(new int[] {
                1,
                0,
                0,
                0});
        this.SliderSection.Name = "SliderSection";
        this.SliderSection.Padding = new System.Windows.Forms.Padding(2);
        this.SliderSection.RailBrightColour = System.Drawing.SystemColors.ControlLightLight;
        this.SliderSection.RailDarkColour = System.Drawing.SystemColors.ControlDark;
        this.SliderSection.RailDisplay = Grasshopper.GUI.Base.GH_SliderRailDisplay.Simple;
        this.SliderSection.RailEmptyColour = System.Drawing.SystemColors.Control;
        this.SliderSection.RailFullColour = System.Drawing.SystemColors.Highlight;
        this.SliderSection.ShadowSize = new System.Windows.Forms.Padding(5, 5, 0, 0);
        this.SliderSection.ShowTextInputOnDoubleClick = true;
        this.SliderSection.ShowTextInputOnKeyDown = true;
        this.SliderSection.Size = new System.Drawing.Size(178, 24);
        this.SliderSection.TabIndex = 11;
        this.SliderSection.TextColour = System.Drawing.SystemColors.ControlText;
        this.SliderSection.TickCount = 3;
        this.SliderSection.TickDisplay = Grasshopper.GUI.Base.GH_SliderTickDisplay.Simple;
        this.SliderSection.TickFrequency = 5;
        this.SliderSection.Type = Grasshopper.GUI.Base.GH_SliderAccuracy.Integer;
        this.SliderSection.Value = new decimal(new int[] {
                2,
                0,
                0,
                0});

        // @lblSubCategory
        lblSubCategory.Text = "Sub-Category";
        lblSubCategory.TextAlignment = TextAlignment.Right;
        lblSubCategory.VerticalAlignment = VerticalAlignment.Center;

        // @cmbSubCategory
        cmbSubCategory.Text = "<subcategory>";

        // @this
        this.Padding = 3;
        this.Title = "User Object Properties";
        this.DefaultButton = btnOK;
        this.AbortButton = btnCancel;

        this.Content = new Eto.Forms.StackLayout {
          Spacing = 3,
          Items = {
            new TableLayout {
              Spacing = new Size(4, 4),
              Rows = {
                new TableRow(lblName, txtName),
                new TableRow(lblNickname, txtNickName),
                new TableRow(lblDescription, txtDescription),
                new TableRow(lblCategory, cmbCategory),
                new TableRow(lblSubCategory, cmbSubCategory),
                new TableRow(new Label { Text="Exposure", TextAlignment=TextAlignment.Right, VerticalAlignment=VerticalAlignment.Center },
                  new StackLayout { 
                    Spacing=4,
                    Items = { chkHidden,
                      new Panel { Padding=new Padding(16,0,0,0), Content = chkDropDown },
                      lblSection,
                      new StackLayoutItem(SliderSection.ToEto(), HorizontalAlignment.Stretch)
                    }}
                ),
                new TableRow(new TableCell()
                , pckIcon.ToEto() )
              }
            },
            null,
            new StackLayoutItem { 
              HorizontalAlignment = HorizontalAlignment.Right,
              Expand = false,
              Control = TableLayout.Horizontal(2, 
                btnCancel,
                btnOK
              ),
            }
          }
        };
    }

    internal Eto.Forms.Button btnOK;
    internal Eto.Forms.Button btnCancel;
    internal Eto.Forms.TextBox txtName;
    internal Eto.Forms.TextArea txtDescription;
    internal Eto.Forms.TextBox txtNickName;
    /// <summary>
    /// This backing field is reached through the chkHidden property, so that replacing the control
    /// also moves the CheckedChanged handler.
    /// </summary>
    private Eto.Forms.CheckBox withEventsField_chkHidden;

    internal Eto.Forms.CheckBox chkDropDown;

    private Eto.Forms.ComboBox withEventsField_cmbCategory;

    private Eto.Forms.ComboBox withEventsField_cmbSubCategory;

    internal GH_IconPicker pckIcon;

    internal Eto.Forms.Label lblSection;
    internal GH_Slider SliderSection;

    internal Eto.Forms.CheckBox chkHidden
    {
      get
      {
        return this.withEventsField_chkHidden;
      }
      set
  {
        // Unsubscribing from the previous control first means a replaced checkbox keeps no
        // handler, and the new one is subscribed only once.
        if ( this.withEventsField_chkHidden != null )
          this.withEventsField_chkHidden.CheckedChanged -= this.chkHidden_CheckedChanged;
        this.withEventsField_chkHidden = value;
        if ( this.withEventsField_chkHidden != null )
          this.withEventsField_chkHidden.CheckedChanged += this.chkHidden_CheckedChanged;
      }
    }

    internal Eto.Forms.ComboBox cmbCategory
    {
      get
      {
        return this.withEventsField_cmbCategory;
      }
      set
      {
        if ( this.withEventsField_cmbCategory != null )
          this.withEventsField_cmbCategory.DropDownOpening -= this.cmbCategory_DropDown;
        this.withEventsField_cmbCategory = value;
        if ( this.withEventsField_cmbCategory != null )
          this.withEventsField_cmbCategory.DropDownOpening += this.cmbCategory_DropDown;
      }
    }

    internal Eto.Forms.ComboBox cmbSubCategory
    {
      get
      {
        return this.withEventsField_cmbSubCategory;
      }
      set
      {
        if ( this.withEventsField_cmbSubCategory != null )
          this.withEventsField_cmbSubCategory.DropDownOpening -= this.cmbSubCategory_DropDown;
        this.withEventsField_cmbSubCategory = value;
        if ( this.withEventsField_cmbSubCategory != null )
          this.withEventsField_cmbSubCategory.DropDownOpening += this.cmbSubCategory_DropDown;
      }
    }
  }
}
