/*
 * Shows a dialog for editing how a point is placed on a curve or edge: by parameter ratio, by
 * distance from the start or by distance from the end. Call LoadPoint first: it stores the point
 * and fills the controls, and SetDataToPoint needs that stored point. A slider and a number box
 * show the same value and keep each other in step through their change handlers. Picking a type in
 * the list only reloads the controls; SetDataToPoint writes the type and the slider value back to
 * the point.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
// For handling sliders
using Grasshopper.GUI.Base;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel;

namespace Grasshopper.GUI
{
  public class GH_PointCurveParamEditor : Form
  {
    private GH_Point m_pt;
    private IContainer components;
    private CheckedListBox m_lstType;
    internal TableLayoutPanel tblControls;
    internal Label lblType;
    internal Label lblValue;
    private NumericUpDown m_numValue;
    internal Panel Panel1;
    internal Panel Panel2;
    internal Button btnOK;
    internal Button btnCancel;
    private GH_Slider m_sliderValue;

    public GH_PointCurveParamEditor()
    {
      InitializeComponent();
    }

    /// <summary>
    /// A null point only raises an assert, and the stored point stays as it was. An unsupported
    /// reference type also asserts but still goes on to load settings.
    /// </summary>
    public void LoadPoint(GH_Point pt)
    {
      if (pt == null) { Tracing.Assert(new Guid("{051C456D-20F2-4c6a-9880-05AA6D151F34}"), "SetPoint cannot be called with a null reference"); return; }

      m_pt = pt;

      switch (pt.ReferenceType())
      {
        case GH_PointRefType.curve_ratio:
        case GH_PointRefType.curve_dist_start:
        case GH_PointRefType.curve_dist_end:
          // All good.
          break;
        default:
          Tracing.Assert(new Guid("{0B8FA3D9-0D2B-42cd-958B-3C7E3E918B7B}"), "GH_PointCurveParamEditor::SetPoint can only be called for points that reference curves or edges");
          break;
      }
      LoadPointReferenceSettings(pt.ReferenceType());
    }
    /// <summary>
    /// Index 0, 1 and 2 select ratio, distance from start and distance from end. Any other index,
    /// such as -1 when nothing is selected, leaves the type unchanged, but the slider value is
    /// still written as parameter 0.
    /// </summary>
    public void SetDataToPoint()
    {
      switch (this.lstType.SelectedIndex)
      {
        case 0:
          if (m_pt.ReferencesEdge()) { m_pt.ReferenceType(GH_PointRefType.curve_ratio); }
          if (m_pt.ReferencesCurve()) { m_pt.ReferenceType(GH_PointRefType.curve_ratio); }
          break;
        case 1:
          if (m_pt.ReferencesEdge()) { m_pt.ReferenceType(GH_PointRefType.curve_dist_start); }
          if (m_pt.ReferencesCurve()) { m_pt.ReferenceType(GH_PointRefType.curve_dist_start); }
          break;
        case 2:
          if (m_pt.ReferencesEdge()) { m_pt.ReferenceType(GH_PointRefType.curve_dist_end); }
          if (m_pt.ReferencesCurve()) { m_pt.ReferenceType(GH_PointRefType.curve_dist_end); }
          break;
      }

      m_pt.ReferenceParam(0, (double)this.SliderValue.Value);
    }

    /// <summary>
    /// The number box range is opened fully first, because NumericUpDown throws when Value falls
    /// outside Minimum..Maximum, so each new value must be set before the range is narrowed. The
    /// ratio case returns early, clamped to 0..1 (for example 1.3 becomes 1.0). The distance cases
    /// go on to the curve section below.
    /// </summary>
    private void LoadPointReferenceSettings(GH_PointRefType type)
    {
      this.numValue.Minimum = Decimal.MaxValue * -1;
      this.numValue.Maximum = Decimal.MaxValue;

      switch (type)
      {
        case GH_PointRefType.curve_ratio:
          lstType.SelectedIndex = 0;
          this.lblValue.Text = "Ratio";
          double res = m_pt.ReferenceParam(0);
          res = Math.Min(res, 1.0);
          res = Math.Max(res, 0.0);
          this.numValue.Value = Convert.ToDecimal(res);
          this.numValue.Minimum = 0.0m;
          this.numValue.Maximum = 1.0m;
          this.SliderValue.Minimum = 0.0m;
          this.SliderValue.Maximum = 1.0m;
          this.SliderValue.Value = Convert.ToDecimal(res);
          return;
        case GH_PointRefType.curve_dist_start:
          lstType.SelectedIndex = 1;
          this.lblValue.Text = "Distance";
          this.SliderValue.FormatMask = "{0}" + GH_Format.RhinoUnitSymbol();
          break;
        case GH_PointRefType.curve_dist_end:
          lstType.SelectedIndex = 2;
          this.lblValue.Text = "Distance";
          this.SliderValue.FormatMask = "{0}" + GH_Format.RhinoUnitSymbol();
          break;
        default:
          Tracing.Assert(new Guid("{AA3B3B62-20F9-4184-9C9C-8FDBA412C27C}"), "GH_PointCurveParamEditor::SetPoint can only be called for points that reference curves or edges");
          break;
      }

      // Extra control settings.
      Rhino.Geometry.Curve crv = m_pt.ReferenceCurve();
      // With no curve there is no length to bound the distance, so both inputs are disabled.
      if (crv == null)
      {
        this.SliderValue.Enabled = false;
        this.numValue.Enabled = false;
      }
      else
      {
        this.SliderValue.Enabled = true;
        this.numValue.Enabled = true;

        // The distance is clamped to 0..length. For a curve of length 10, a stored 12 becomes 10
        // and a stored -1 becomes 0.
        double res = m_pt.ReferenceParam(0);
        double len = 0.0;
        len = crv.GetLength();
        res = Math.Max(res, 0.0);
        res = Math.Min(res, len);

        this.SliderValue.Value = Convert.ToDecimal(res);
        this.numValue.Value = Convert.ToDecimal(res);

        this.SliderValue.Minimum = 0.0m;
        this.SliderValue.Maximum = Convert.ToDecimal(len);
        this.numValue.Minimum = 0.0m;
        this.numValue.Maximum = Convert.ToDecimal(len);

        SliderValue.Refresh();
      }
    }

    /// <summary>
    /// The slider value is clamped to the number box range before it is assigned, because an
    /// out-of-range Value would throw.
    /// </summary>
    private void sldValue_ValueChanged(object sender, GH_SliderEventArgs e)
    {
      decimal val = Convert.ToDecimal(e.Value);
      val = Math.Max(val, numValue.Minimum);
      val = Math.Min(val, numValue.Maximum);
      numValue.Value = val;
      numValue.Refresh();
    }
    private void numValue_ValueChanged(object sender, System.EventArgs e)
    {
      this.SliderValue.Value = this.numValue.Value;
    }
    /// <summary>
    /// Adds the list index to the enum value of curve_ratio, so index 0 gives curve_ratio.
    /// </summary>
    private void lstType_SelectedIndexChanged(object sender, System.EventArgs e)
    {
      // The chosen type is shown; the point gets it only from SetDataToPoint.
      LoadPointReferenceSettings(GH_PointRefType.curve_ratio + this.lstType.SelectedIndex);
    }

    [DebuggerNonUserCode]
    protected override void Dispose(bool disposing)
    {
      try
      {
        if (disposing && components != null) { components.Dispose(); }
      }
      finally
      {
        base.Dispose(disposing);
      }
    }

    /// <summary>
    /// Builds a three-row table: the type list, the value label and box, and a slider spanning both
    /// columns. OK and Cancel set DialogResult, so a modal ShowDialog closes with that result.
    /// </summary>
    [DebuggerStepThrough]
    private void InitializeComponent()
    {
      this.lstType = new CheckedListBox();
      this.tblControls = new TableLayoutPanel();
      this.Panel1 = new Panel();
      this.numValue = new NumericUpDown();
      this.lblValue = new Label();
      this.lblType = new Label();
      this.SliderValue = new GH_Slider();
      this.Panel2 = new Panel();
      this.btnOK = new Button();
      this.btnCancel = new Button();
      this.tblControls.SuspendLayout();
      this.Panel1.SuspendLayout();
      ((ISupportInitialize)this.numValue).BeginInit();
      this.Panel2.SuspendLayout();
      this.SuspendLayout();
      //
      // lstType
      //
      this.lstType.BorderStyle = BorderStyle.None;
      this.lstType.Dock = DockStyle.Fill;
      this.lstType.FormattingEnabled = true;
      this.lstType.IntegralHeight = false;
      this.lstType.Items.AddRange(new object[] { "Parameter Ratio", "Distance from Start", "Distance from End" });
      this.lstType.Location = new Point(104, 2);
      this.lstType.Margin = new Padding(0);
      this.lstType.Name = "lstType";
      this.lstType.Size = new Size(196, 70);
      this.lstType.TabIndex = 1;
      //
      // tblControls
      //
      this.tblControls.CellBorderStyle = TableLayoutPanelCellBorderStyle.Inset;
      this.tblControls.ColumnCount = 2;
      this.tblControls.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 100F));
      this.tblControls.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
      this.tblControls.Controls.Add(this.Panel1, 1, 1);
      this.tblControls.Controls.Add(this.lblValue, 0, 1);
      this.tblControls.Controls.Add(this.lstType, 1, 0);
      this.tblControls.Controls.Add(this.lblType, 0, 0);
      this.tblControls.Controls.Add(this.SliderValue, 0, 2);
      this.tblControls.Dock = DockStyle.Fill;
      this.tblControls.Location = new Point(5, 5);
      this.tblControls.Name = "tblControls";
      this.tblControls.RowCount = 3;
      this.tblControls.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
      this.tblControls.RowStyles.Add(new RowStyle(SizeType.Absolute, 18F));
      this.tblControls.RowStyles.Add(new RowStyle(SizeType.Absolute, 24F));
      this.tblControls.Size = new Size(302, 120);
      this.tblControls.TabIndex = 2;
      //
      // Panel1
      //
      this.Panel1.BackColor = SystemColors.Window;
      this.Panel1.Controls.Add(this.numValue);
      this.Panel1.Dock = DockStyle.Fill;
      this.Panel1.Location = new Point(104, 74);
      this.Panel1.Margin = new Padding(0);
      this.Panel1.Name = "Panel1";
      this.Panel1.Padding = new Padding(5, 0, 0, 0);
      this.Panel1.Size = new Size(196, 18);
      this.Panel1.TabIndex = 3;
      //
      // numValue
      //
      this.numValue.BorderStyle = BorderStyle.None;
      this.numValue.DecimalPlaces = 4;
      this.numValue.Dock = DockStyle.Fill;
      this.numValue.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
      this.numValue.Location = new Point(5, 0);
      this.numValue.Margin = new Padding(5, 0, 0, 0);
      this.numValue.Name = "numValue";
      this.numValue.Size = new Size(191, 18);
      this.numValue.TabIndex = 4;
      this.numValue.TextAlign = HorizontalAlignment.Center;
      this.numValue.ThousandsSeparator = true;
      //
      // lblValue
      //
      this.lblValue.Dock = DockStyle.Fill;
      this.lblValue.Location = new Point(5, 74);
      this.lblValue.Name = "lblValue";
      this.lblValue.Size = new Size(94, 18);
      this.lblValue.TabIndex = 3;
      this.lblValue.Text = "Ratio";
      this.lblValue.TextAlign = ContentAlignment.MiddleLeft;
      //
      // lblType
      //
      this.lblType.Dock = DockStyle.Fill;
      this.lblType.Location = new Point(5, 2);
      this.lblType.Name = "lblType";
      this.lblType.Size = new Size(94, 70);
      this.lblType.TabIndex = 2;
      this.lblType.Text = "Reference type";
      this.lblType.TextAlign = ContentAlignment.MiddleLeft;
      //
      // SliderValue
      //
      this.tblControls.SetColumnSpan(this.SliderValue, 2);
      this.SliderValue.ControlEdgeColour = SystemColors.ControlText;
      this.SliderValue.ControlShadowColour = Color.FromArgb(30, 0, 0, 0);
      this.SliderValue.DecimalPlaces = 2;
      this.SliderValue.Dock = DockStyle.Fill;
      this.SliderValue.DrawControlBorder = false;
      this.SliderValue.DrawControlShadows = false;
      this.SliderValue.FormatMask = "{0}";
      this.SliderValue.GripBottomColour = SystemColors.Window;
      this.SliderValue.GripDisplay = GH_SliderGripDisplay.Numeric;
      this.SliderValue.GripEdgeColour = SystemColors.ControlText;
      this.SliderValue.GripTopColour = SystemColors.Window;
      this.SliderValue.Location = new Point(2, 94);
      this.SliderValue.Margin = new Padding(0);
      this.SliderValue.Maximum = 1.0m;
      this.SliderValue.Minimum = 0.0m;
      this.SliderValue.Name = "SliderValue";
      this.SliderValue.Padding = new Padding(2);
      this.SliderValue.RailBrightColour = SystemColors.ControlLightLight;
      this.SliderValue.RailDarkColour = SystemColors.ControlDark;
      this.SliderValue.RailDisplay = GH_SliderRailDisplay.Simple;
      this.SliderValue.RailEmptyColour = SystemColors.Control;
      this.SliderValue.RailFullColour = SystemColors.Highlight;
      this.SliderValue.ShadowSize = new Padding(5, 5, 0, 0);
      this.SliderValue.Size = new Size(298, 24);
      this.SliderValue.TabIndex = 4;
      this.SliderValue.TextColour = SystemColors.ControlText;
      this.SliderValue.TickDisplay = GH_SliderTickDisplay.Simple;
      this.SliderValue.TickCount = 10;
      this.SliderValue.Type = GH_SliderAccuracy.Float;
      this.SliderValue.Value = 0.25m;
      //
      // Panel2
      //
      this.Panel2.Controls.Add(this.btnOK);
      this.Panel2.Controls.Add(this.btnCancel);
      this.Panel2.Dock = DockStyle.Bottom;
      this.Panel2.Location = new Point(5, 125);
      this.Panel2.Name = "Panel2";
      this.Panel2.Padding = new Padding(0, 8, 0, 0);
      this.Panel2.Size = new Size(302, 32);
      this.Panel2.TabIndex = 3;
      //
      // btnOK
      //
      this.btnOK.DialogResult = DialogResult.OK;
      this.btnOK.Dock = DockStyle.Right;
      this.btnOK.Location = new Point(142, 8);
      this.btnOK.Name = "btnOK";
      this.btnOK.Size = new Size(80, 24);
      this.btnOK.TabIndex = 1;
      this.btnOK.Text = "OK";
      this.btnOK.UseVisualStyleBackColor = true;
      //
      // btnCancel
      //
      this.btnCancel.DialogResult = DialogResult.Cancel;
      this.btnCancel.Dock = DockStyle.Right;
      this.btnCancel.Location = new Point(222, 8);
      this.btnCancel.Name = "btnCancel";
      this.btnCancel.Size = new Size(80, 24);
      this.btnCancel.TabIndex = 0;
      this.btnCancel.Text = "Cancel";
      this.btnCancel.UseVisualStyleBackColor = true;
      //
      // GH_PointCurveParamEditor
      //
      this.AutoScaleDimensions = new SizeF(6F, 13F);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.ClientSize = new Size(312, 162);
      this.Controls.Add(this.tblControls);
      this.Controls.Add(this.Panel2);
      this.HelpButton = true;
      this.MaximizeBox = false;
      this.MaximumSize = new Size(800, 200);
      this.MinimizeBox = false;
      this.MinimumSize = new Size(320, 200);
      this.Name = "GH_PointCurveParamEditor";
      this.Padding = new Padding(5);
      this.ShowIcon = false;
      this.ShowInTaskbar = false;
      this.SizeGripStyle = SizeGripStyle.Hide;
      this.Text = "Point Reference properties";
      this.tblControls.ResumeLayout(false);
      this.Panel1.ResumeLayout(false);
      ((ISupportInitialize)this.numValue).EndInit();
      this.Panel2.ResumeLayout(false);
      this.ResumeLayout(false);
    }

    /// <summary>
    /// Each setter unhooks the handler from the old control and hooks it to the new one. Assigning
    /// these properties in InitializeComponent is what wires the events.
    /// </summary>
    internal CheckedListBox lstType
    {
      get { return m_lstType; }
      set
      {
        if (m_lstType != null) { m_lstType.SelectedIndexChanged -= lstType_SelectedIndexChanged; }
        m_lstType = value;
        if (m_lstType != null) { m_lstType.SelectedIndexChanged += lstType_SelectedIndexChanged; }
      }
    }
    internal NumericUpDown numValue
    {
      get { return m_numValue; }
      set
      {
        if (m_numValue != null) { m_numValue.ValueChanged -= numValue_ValueChanged; }
        m_numValue = value;
        if (m_numValue != null) { m_numValue.ValueChanged += numValue_ValueChanged; }
      }
    }
    internal GH_Slider SliderValue
    {
      get { return m_sliderValue; }
      set
      {
        if (m_sliderValue != null) { m_sliderValue.ValueChanged -= new GH_Slider.ValueChangedEventHandler(sldValue_ValueChanged); }
        m_sliderValue = value;
        if (m_sliderValue != null) { m_sliderValue.ValueChanged += new GH_Slider.ValueChangedEventHandler(sldValue_ValueChanged); }
      }
    }
  }
}
