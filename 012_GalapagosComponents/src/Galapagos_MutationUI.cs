/*
 * A one-row control for a single mutation setting, with a Frequency spinner, a Strength spinner
 * and a close label above a 1 px separator. A change to either spinner, whether made by the user
 * or through the Frequency and Range properties, raises MutationChanged. Clicking the close label
 * raises MutationRemoved and leaves the actual removal to subscribers.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace GalapagosComponents
{
    public class Galapagos_MutationUI : UserControl
    {
        #region EVENTS
        public delegate void MutationChangedEventHandler(object sender, EventArgs e);
        public event MutationChangedEventHandler MutationChanged;
        public delegate void MutationRemovedEventHandler(object sender, EventArgs e);
        public event MutationRemovedEventHandler MutationRemoved;
        #endregion EVENTS

        #region CONTROLS
        private IContainer components;
        internal ToolTip ToolTip;
        internal Panel pnlSep;

        private NumericUpDown _numFrequency;

        /// <summary>
        /// The setter detaches ValueChanged from the old spinner before attaching it to the new
        /// one. Replacing the control therefore never leaves a handler on both spinners or fires it
        /// twice.
        /// </summary>
        private NumericUpDown numFrequency
        {
            get { return this._numFrequency; }
            set
            {
                if (this._numFrequency != null)
                    this._numFrequency.ValueChanged -= this.numFrequency_ValueChanged;
                this._numFrequency = value;
                // add event handler for ValueChanged
                if (this._numFrequency != null)
                    this._numFrequency.ValueChanged += this.numFrequency_ValueChanged;
            }
        }
        private NumericUpDown _numRange;

        private NumericUpDown numRange
        {
            get { return this._numRange; }
            set
            {
                if (this._numRange != null)
                    this._numRange.ValueChanged -= this.numRange_ValueChanged;
                this._numRange = value;
                // add event handler for ValueChanged
                if (this._numRange != null)
                    this._numRange.ValueChanged += this.numRange_ValueChanged;
            }
        }
        private Label _lblClose;

        private Label lblClose
        {
            get { return this._lblClose; }
            set
            {
                if (this._lblClose != null)
                    this._lblClose.Click -= this.lblClose_Click;
                this._lblClose = value;
                // add event handler for Click
                if (this._lblClose != null)
                    this._lblClose.Click += this.lblClose_Click;
            }
        }
        #endregion CONTROLS

        #region CONSTRUCTORS_AND_DESTRUCTORS
        public Galapagos_MutationUI()
        {
            InitializeComponent();
        }

        [System.Diagnostics.DebuggerNonUserCode]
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
        #endregion CONSTRUCTORS_AND_DESTRUCTORS

        #region DESIGNER
        /// <summary>
        /// Six columns (an 80 px label, a 50% spinner, another 80 px label, another 50% spinner, a
        /// 10 px gap and a 20 px close label) over a full-height row and a 1 px separator row that
        /// spans all six. Frequency runs from 1 to 1,000,000 and defaults to 100. Strength has a
        /// minimum of 1, the NumericUpDown default maximum of 100, and defaults to 10.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough]
        private void InitializeComponent()
        {
            this.components = new Container();
            TableLayoutPanel tblUI;
            Label lblStrength;
            Label lblFrequency;
            this.numRange = new NumericUpDown();
            this.numFrequency = new NumericUpDown();
            this.lblClose = new Label();
            this.pnlSep = new Panel();
            this.ToolTip = new ToolTip(this.components);
            tblUI = new TableLayoutPanel();
            lblStrength = new Label();
            lblFrequency = new Label();
            tblUI.SuspendLayout();
            ((ISupportInitialize)this.numRange).BeginInit();
            ((ISupportInitialize)this.numFrequency).BeginInit();
            this.SuspendLayout();
            //
            // tblUI
            //
            tblUI.ColumnCount = 6;
            tblUI.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 80F));
            tblUI.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            tblUI.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 80F));
            tblUI.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            tblUI.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 10F));
            tblUI.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 20F));
            tblUI.Controls.Add(this.numRange, 3, 0);
            tblUI.Controls.Add(lblStrength, 2, 0);
            tblUI.Controls.Add(lblFrequency, 0, 0);
            tblUI.Controls.Add(this.numFrequency, 1, 0);
            tblUI.Controls.Add(this.lblClose, 5, 0);
            tblUI.Controls.Add(this.pnlSep, 0, 1);
            tblUI.Dock = DockStyle.Fill;
            tblUI.Location = new Point(0, 0);
            tblUI.Name = "tblUI";
            tblUI.RowCount = 2;
            tblUI.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            tblUI.RowStyles.Add(new RowStyle(SizeType.Absolute, 1F));
            tblUI.Size = new Size(358, 21);
            tblUI.TabIndex = 0;
            //
            // numRange
            //
            this.numRange.Dock = DockStyle.Fill;
            this.numRange.Location = new Point(244, 0);
            this.numRange.Margin = new Padding(0);
            this.numRange.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numRange.Name = "numRange";
            this.numRange.Size = new Size(84, 20);
            this.numRange.TabIndex = 3;
            this.numRange.TextAlign = HorizontalAlignment.Center;
            this.ToolTip.SetToolTip(this.numRange, "Strength (percentage) of mutation.");
            this.numRange.Value = new decimal(new int[] { 10, 0, 0, 0 });
            //
            // lblStrength
            //
            lblStrength.Dock = DockStyle.Fill;
            lblStrength.Location = new Point(165, 1);
            lblStrength.Margin = new Padding(1, 1, 5, 1);
            lblStrength.Name = "Label1";
            lblStrength.Size = new Size(74, 18);
            lblStrength.TabIndex = 2;
            lblStrength.Text = "Strength";
            lblStrength.TextAlign = ContentAlignment.MiddleRight;
            //
            // lblFrequency
            //
            lblFrequency.Dock = DockStyle.Fill;
            lblFrequency.Location = new Point(1, 1);
            lblFrequency.Margin = new Padding(1, 1, 5, 1);
            lblFrequency.Name = "lblFrequency";
            lblFrequency.Size = new Size(74, 18);
            lblFrequency.TabIndex = 0;
            lblFrequency.Text = "Frequency";
            lblFrequency.TextAlign = ContentAlignment.MiddleRight;
            //
            // numFrequency
            //
            this.numFrequency.Dock = DockStyle.Fill;
            this.numFrequency.Location = new Point(80, 0);
            this.numFrequency.Margin = new Padding(0);
            this.numFrequency.Maximum = new decimal(new int[] { 1000000, 0, 0, 0 });
            this.numFrequency.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numFrequency.Name = "numFrequency";
            this.numFrequency.Size = new Size(84, 20);
            this.numFrequency.TabIndex = 1;
            this.numFrequency.TextAlign = HorizontalAlignment.Center;
            this.numFrequency.ThousandsSeparator = true;
            this.ToolTip.SetToolTip(this.numFrequency, "The frequency defines the average group size of genomes that receive a single mutation");
            this.numFrequency.Value = new decimal(new int[] { 100, 0, 0, 0 });
            //
            // lblClose
            //
            this.lblClose.AutoSize = true;
            this.lblClose.Dock = DockStyle.Fill;
            this.lblClose.Image = Resources.Target_Minimize;
            this.lblClose.Location = new Point(339, 1);
            this.lblClose.Margin = new Padding(1);
            this.lblClose.Name = "lblClose";
            this.lblClose.Size = new Size(18, 18);
            this.lblClose.TabIndex = 4;
            this.ToolTip.SetToolTip(this.lblClose, "Remove this Mutator");
            //
            // pnlSep
            //
            this.pnlSep.BackColor = SystemColors.ControlDark;
            tblUI.SetColumnSpan(this.pnlSep, 6);
            this.pnlSep.Dock = DockStyle.Fill;
            this.pnlSep.Location = new Point(0, 20);
            this.pnlSep.Margin = new Padding(0);
            this.pnlSep.Name = "pnlSep";
            this.pnlSep.Size = new Size(358, 1);
            this.pnlSep.TabIndex = 5;
            //
            // ToolTip
            //
            this.ToolTip.AutoPopDelay = 32000;
            this.ToolTip.InitialDelay = 500;
            this.ToolTip.ReshowDelay = 100;
            //
            // Galapagos_MutationUI
            //
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(tblUI);
            this.Name = "Galapagos_MutationUI";
            this.Size = new Size(358, 21);
            tblUI.ResumeLayout(false);
            tblUI.PerformLayout();
            ((ISupportInitialize)this.numRange).EndInit();
            ((ISupportInitialize)this.numFrequency).EndInit();
            this.ResumeLayout(false);
        }
        #endregion DESIGNER

        #region EVENT_HANDLER
        /// <summary>
        /// The control does not remove itself; it only notifies subscribers.
        /// </summary>
        private void lblClose_Click(object sender, EventArgs e)
        {
            if (MutationRemoved != null)
            {
                MutationRemoved(this, new EventArgs());
            }
        }
        #endregion EVENT_HANDLER

        #region PROPERTIES
        public int Frequency
        {
            get { return Convert.ToInt32(numFrequency.Value); }
            // Clamps before assigning because NumericUpDown.Value throws outside Minimum to
            // Maximum. For example, 0 is stored as 1 and 5,000,000 as 1,000,000. A changed value
            // fires ValueChanged and so MutationChanged.
            set
            {
                decimal val = value;
                val = Math.Max(val, numFrequency.Minimum);
                val = Math.Min(val, numFrequency.Maximum);
                numFrequency.Value = val;
            }
        }

        public int Range
        {
            get { return Convert.ToInt32(numRange.Value); }
            // Clamps the same way to the Strength spinner's bounds, so with its default maximum
            // 250 is stored as 100.
            set
            {
                decimal val = value;
                val = Math.Max(val, numRange.Minimum);
                val = Math.Min(val, numRange.Maximum);
                numRange.Value = val;
            }
        }
        #endregion PROPERTIES

        #region CONTROL_EVENT_HANDLER
        /// <summary>
        /// Both spinners raise the same event with no payload, so subscribers read Frequency and
        /// Range to get the new values.
        /// </summary>
        private void numFrequency_ValueChanged(object sender, EventArgs e)
        {
            if (MutationChanged != null)
            {
                MutationChanged(this, new EventArgs());
            }
        }

        private void numRange_ValueChanged(object sender, EventArgs e)
        {
            if (MutationChanged != null)
            {
                MutationChanged(this, new EventArgs());
            }
        }
        #endregion CONTROL_EVENT_HANDLER
    }
}
