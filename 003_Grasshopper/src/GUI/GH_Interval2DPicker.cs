/*
 * A user control for editing a two-dimensional numeric domain. It has four number boxes for the U
 * and V minimum and maximum. The Interval property reads all four boxes into a UVInterval, and
 * setting it writes the boxes back. A change in any box marks the domain as pending. Pressing
 * Return or End, or leaving a box, then raises IntervalChanged only while that mark is set.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using Grasshopper.Kernel.Types;

namespace Grasshopper.GUI
{
  /// <summary>
  /// Provides an "all-in-one" numeric domain control for picking 2-dimensional numeric domains.
  /// </summary>
  public class GH_Interval2DPicker : UserControl
  {
    #region declarations

    /// <summary>
    /// Set by every box's ValueChanged and cleared only by the Interval setter. It decides whether
    /// Return, End or focus loss raises IntervalChanged.
    /// </summary>
    private bool m_intervalexpired;

    private IContainer components;
    internal TableLayoutPanel tblControls;
    internal NumericUpDown numUMin;
    internal NumericUpDown numUMax;
    internal NumericUpDown numVMin;
    internal NumericUpDown numVMax;
    #endregion

    #region constructor & events

    /// <summary>
    /// Initializes a new instance of GH_Interval2DPicker class.
    /// </summary>
    public GH_Interval2DPicker()
    {
      Load += GH_Interval2DPicker_Load;

      InitializeComponent();
    }

    /// <summary>
    /// Defines the declaration of a numeric domain changed event.
    /// </summary>
    /// <param name="sender">numeric picker object raising the event.</param>
    /// <param name="int">new numeric domain.</param>
    public delegate void IntervalChangedEventHandler(GH_Interval2DPicker sender, UVInterval @int);

    /// <summary>
    /// Event raised every time Interval has changed.
    /// </summary>
    public event IntervalChangedEventHandler IntervalChanged;

    /// <summary>
    /// Raises the <see cref="IntervalChanged"/> event manually.
    /// </summary>
    public void OnIntervalChanged()
    {
      if (IntervalChanged != null)
        IntervalChanged(this, Interval);
    }
    private void GH_Interval2DPicker_Load(object sender, EventArgs e)
    {
      GH_WindowsControlUtil.FixTextRenderingDefault(this.Controls);
    }
    #endregion constructor & events

    #region interface

    /// <summary>
    /// Gets or sets the Interval currently shown.
    /// </summary>
    public UVInterval Interval
    {
      get
      {
        // No order is enforced between the boxes, so U boxes of 5 and 2 give the decreasing U
        // interval (5, 2).
        return new UVInterval(
          new Rhino.Geometry.Interval(Convert.ToDouble(numUMin.Value), Convert.ToDouble(numUMax.Value)),
          new Rhino.Geometry.Interval(Convert.ToDouble(numVMin.Value), Convert.ToDouble(numVMax.Value)));
      }
      set
      {
        // An invalid domain zeroes all four boxes instead of showing its bounds.
        if (!value.IsValid)
        {
          numUMin.Value = 0;
          numUMax.Value = 0;
          numVMin.Value = 0;
          numVMax.Value = 0;
        }
        else
        {
          // The boxes are limited to ±100000000, so a bound outside that range makes the
          // NumericUpDown.Value setter throw.
          numUMin.Value = Convert.ToDecimal(value.U.T0);
          numUMax.Value = Convert.ToDecimal(value.U.T1);
          numVMin.Value = Convert.ToDecimal(value.V.T0);
          numVMax.Value = Convert.ToDecimal(value.V.T1);
        }
        // Each assignment above fires ValueChanged and sets the flag. Clearing it afterwards keeps
        // a value set from code from being reported later as a user edit.
        m_intervalexpired = false;
      }
    }
    #endregion interface
    #region helper methods

    private void NumBox_ValueChanged(object sender, EventArgs e)
    {
      m_intervalexpired = true;
    }

    private void NumBox_KeyDown(object sender, KeyEventArgs e)
    {
      // Mono takes a typed number into the box's value only after KeyDown, or once the value is
      // read, so Return and End read it first and find the edit pending.
      if (e.KeyCode == Keys.Return || e.KeyCode == Keys.End)
        _ = ((NumericUpDown)sender).Value;
      if (!m_intervalexpired)
        return;

      switch (e.KeyCode)
      {
        case Keys.End:
        case Keys.Return:
          OnIntervalChanged();
          break;
      }
    }


    private void NumBox_LostFocus(object sender, EventArgs e)
    {
      if (m_intervalexpired)
        OnIntervalChanged();
    }

    private void NumBox_GotFocus(object sender, EventArgs e)
    {
      // Re-raises the box's focus as this control's own GotFocus, so a host sees focus enter the
      // picker.
      this.InvokeGotFocus(this, e);
    }


    #endregion

    #region designer

    [DebuggerNonUserCode]
    protected override void Dispose(bool disposing)
    {
      try
      {
        if (disposing && components != null)
          components.Dispose();
      }
      finally
      {
        base.Dispose(disposing);
      }
    }

    /// <summary>
    /// Rows 0 and 4 hold the U and V headers and share the spare height. Rows 1–2 and 5–6 are 18
    /// pixels high for the min and max boxes, and row 3 is a 1-pixel divider.
    /// </summary>
    [DebuggerStepThrough]
    private void InitializeComponent()
    {
      Label lblVMax;
      Label lblVMin;
      Label lblUMax;
      Label lblVDomain;
      Label lblUDomain;
      Label lblUMin;
      this.tblControls = new TableLayoutPanel();
      this.numVMax = new NumericUpDown();
      this.numVMin = new NumericUpDown();
      this.numUMax = new NumericUpDown();
      this.numUMin = new NumericUpDown();
      lblVMax = new Label();
      lblVMin = new Label();
      lblUMax = new Label();
      lblVDomain = new Label();
      lblUDomain = new Label();
      lblUMin = new Label();
      this.tblControls.SuspendLayout();
      ((ISupportInitialize)(this.numVMax)).BeginInit();
      ((ISupportInitialize)(this.numVMin)).BeginInit();
      ((ISupportInitialize)(this.numUMax)).BeginInit();
      ((ISupportInitialize)(this.numUMin)).BeginInit();
      this.SuspendLayout();
      //
      // lblVMax
      //
      lblVMax.Dock = DockStyle.Fill;
      lblVMax.Location = new Point(1, 130);
      lblVMax.Margin = new Padding(0);
      lblVMax.Name = "Label3";
      lblVMax.Size = new Size(30, 19);
      lblVMax.TabIndex = 9;
      lblVMax.Text = "max";
      //
      // lblVMin
      //
      lblVMin.Dock = DockStyle.Fill;
      lblVMin.Location = new Point(1, 111);
      lblVMin.Margin = new Padding(0);
      lblVMin.Name = "Label2";
      lblVMin.Size = new Size(30, 18);
      lblVMin.TabIndex = 7;
      lblVMin.Text = "min";
      //
      // lblUMax
      //
      lblUMax.Dock = DockStyle.Fill;
      lblUMax.Location = new Point(1, 55);
      lblUMax.Margin = new Padding(0);
      lblUMax.Name = "Label1";
      lblUMax.Size = new Size(30, 18);
      lblUMax.TabIndex = 5;
      lblUMax.Text = "max";
      //
      // lblVDomain
      //
      lblVDomain.BackColor = Color.Green;
      this.tblControls.SetColumnSpan(lblVDomain, 2);
      lblVDomain.Dock = DockStyle.Fill;
      lblVDomain.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Bold, GraphicsUnit.Point, 0);
      lblVDomain.ForeColor = Color.White;
      lblVDomain.ImageAlign = ContentAlignment.MiddleRight;
      lblVDomain.Location = new Point(1, 76);
      lblVDomain.Margin = new Padding(0);
      lblVDomain.Name = "lblVDomain";
      lblVDomain.Size = new Size(198, 34);
      lblVDomain.TabIndex = 2;
      lblVDomain.Text = "  V-Domain";
      lblVDomain.TextAlign = ContentAlignment.MiddleLeft;
      //
      // lblUDomain
      //
      lblUDomain.BackColor = Color.Maroon;
      this.tblControls.SetColumnSpan(lblUDomain, 2);
      lblUDomain.Dock = DockStyle.Fill;
      lblUDomain.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Bold, GraphicsUnit.Point, 0);
      lblUDomain.ForeColor = Color.White;
      lblUDomain.ImageAlign = ContentAlignment.MiddleRight;
      lblUDomain.Location = new Point(1, 1);
      lblUDomain.Margin = new Padding(0);
      lblUDomain.Name = "lblUDomain";
      lblUDomain.Size = new Size(198, 34);
      lblUDomain.TabIndex = 0;
      lblUDomain.Text = "  U-Domain";
      lblUDomain.TextAlign = ContentAlignment.MiddleLeft;
      //
      // lblUMin
      //
      lblUMin.Dock = DockStyle.Fill;
      lblUMin.Location = new Point(1, 36);
      lblUMin.Margin = new Padding(0);
      lblUMin.Name = "lblUMin";
      lblUMin.Size = new Size(30, 18);
      lblUMin.TabIndex = 3;
      lblUMin.Text = "min";
      //
      // tblControls
      //
      this.tblControls.CellBorderStyle = TableLayoutPanelCellBorderStyle.Single;
      this.tblControls.ColumnCount = 2;
      this.tblControls.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 30F));
      this.tblControls.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
      this.tblControls.Controls.Add(this.numVMax, 1, 6);
      this.tblControls.Controls.Add(lblVMax, 0, 6);
      this.tblControls.Controls.Add(this.numVMin, 1, 5);
      this.tblControls.Controls.Add(lblVMin, 0, 5);
      this.tblControls.Controls.Add(this.numUMax, 1, 2);
      this.tblControls.Controls.Add(lblUMax, 0, 2);
      this.tblControls.Controls.Add(lblVDomain, 0, 4);
      this.tblControls.Controls.Add(lblUDomain, 0, 0);
      this.tblControls.Controls.Add(lblUMin, 0, 1);
      this.tblControls.Controls.Add(this.numUMin, 1, 1);
      this.tblControls.Dock = DockStyle.Fill;
      this.tblControls.Location = new Point(0, 0);
      this.tblControls.Name = "tblControls";
      this.tblControls.RowCount = 7;
      this.tblControls.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
      this.tblControls.RowStyles.Add(new RowStyle(SizeType.Absolute, 18F));
      this.tblControls.RowStyles.Add(new RowStyle(SizeType.Absolute, 18F));
      this.tblControls.RowStyles.Add(new RowStyle(SizeType.Absolute, 1F));
      this.tblControls.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
      this.tblControls.RowStyles.Add(new RowStyle(SizeType.Absolute, 18F));
      this.tblControls.RowStyles.Add(new RowStyle(SizeType.Absolute, 18F));
      this.tblControls.Size = new Size(200, 150);
      this.tblControls.TabIndex = 0;
      //
      // numVMax
      //
      this.numVMax.BorderStyle = BorderStyle.None;
      this.numVMax.DecimalPlaces = 4;
      this.numVMax.Dock = DockStyle.Fill;
      this.numVMax.Increment = 0.1m;
      this.numVMax.Location = new Point(32, 130);
      this.numVMax.Margin = new Padding(0);
      this.numVMax.Maximum = 100000000m;
      this.numVMax.Minimum = -100000000m;
      this.numVMax.Name = "numVMax";
      this.numVMax.Size = new Size(167, 16);
      this.numVMax.TabIndex = 10;
      this.numVMax.TextAlign = HorizontalAlignment.Center;
      this.numVMax.ValueChanged += NumBox_ValueChanged;
      this.numVMax.KeyDown += NumBox_KeyDown;
      this.numVMax.LostFocus += NumBox_LostFocus;
      this.numVMax.GotFocus += NumBox_GotFocus;
      //
      // numVMin
      //
      this.numVMin.BorderStyle = BorderStyle.None;
      this.numVMin.DecimalPlaces = 4;
      this.numVMin.Dock = DockStyle.Fill;
      this.numVMin.Increment = 0.1m;
      this.numVMin.Location = new Point(32, 111);
      this.numVMin.Margin = new Padding(0);
      this.numVMin.Maximum = 100000000m;
      this.numVMin.Minimum = -100000000m;
      this.numVMin.Name = "numVMin";
      this.numVMin.Size = new Size(167, 16);
      this.numVMin.TabIndex = 8;
      this.numVMin.TextAlign = HorizontalAlignment.Center;
      this.numVMin.ValueChanged += NumBox_ValueChanged;
      this.numVMin.KeyDown += NumBox_KeyDown;
      this.numVMin.LostFocus += NumBox_LostFocus;
      this.numVMin.GotFocus += NumBox_GotFocus;
      //
      // numUMax
      //
      this.numUMax.BorderStyle = BorderStyle.None;
      this.numUMax.DecimalPlaces = 4;
      this.numUMax.Dock = DockStyle.Fill;
      this.numUMax.Increment = 0.1m;
      this.numUMax.Location = new Point(32, 55);
      this.numUMax.Margin = new Padding(0);
      this.numUMax.Maximum = 100000000m;
      this.numUMax.Minimum = -100000000m;
      this.numUMax.Name = "numUMax";
      this.numUMax.Size = new Size(167, 16);
      this.numUMax.TabIndex = 6;
      this.numUMax.TextAlign = HorizontalAlignment.Center;
      this.numUMax.ValueChanged += NumBox_ValueChanged;
      this.numUMax.KeyDown += NumBox_KeyDown;
      this.numUMax.LostFocus += NumBox_LostFocus;
      this.numUMax.GotFocus += NumBox_GotFocus;
      //
      // numUMin
      //
      this.numUMin.BorderStyle = BorderStyle.None;
      this.numUMin.DecimalPlaces = 4;
      this.numUMin.Dock = DockStyle.Fill;
      this.numUMin.Increment = 0.1m;
      this.numUMin.Location = new Point(32, 36);
      this.numUMin.Margin = new Padding(0);
      this.numUMin.Maximum = 100000000m;
      this.numUMin.Minimum = -100000000m;
      this.numUMin.Name = "numUMin";
      this.numUMin.Size = new Size(167, 16);
      this.numUMin.TabIndex = 4;
      this.numUMin.TextAlign = HorizontalAlignment.Center;
      this.numUMin.ValueChanged += NumBox_ValueChanged;
      this.numUMin.KeyDown += NumBox_KeyDown;
      this.numUMin.LostFocus += NumBox_LostFocus;
      this.numUMin.GotFocus += NumBox_GotFocus;
      //
      // GH_Interval2DPicker
      //
      this.AutoScaleDimensions = new SizeF(6F, 13F);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.BackColor = SystemColors.Window;
      this.Controls.Add(this.tblControls);
      this.Name = "GH_Interval2DPicker";
      this.Size = new Size(200, 150);
      this.tblControls.ResumeLayout(false);
      ((ISupportInitialize)(this.numVMax)).EndInit();
      ((ISupportInitialize)(this.numVMin)).EndInit();
      ((ISupportInitialize)(this.numUMax)).EndInit();
      ((ISupportInitialize)(this.numUMin)).EndInit();
      this.ResumeLayout(false);
    }

    #endregion
  }
}
