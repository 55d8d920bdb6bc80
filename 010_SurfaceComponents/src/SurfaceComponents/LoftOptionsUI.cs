/*
 * Edits a LoftOptions object through a panel of check boxes, two drop-downs and a numeric field.
 * SetArgs takes a working copy and mirrors it into the controls. Each control's change handler
 * then writes straight into that working object, which GetArgs hands back. The simplify drop-down
 * decides what the numeric field means: it is disabled for none, holds a whole rebuild count for
 * rebuild, and holds a four-decimal tolerance for refit.
 */
namespace SurfaceComponents.SurfaceComponents
{
    using System;
    using Eto.Forms;
    using Eto.Drawing;
    using Rhino;
    using Rhino.Geometry;
    using Grasshopper.Kernel;
    using Grasshopper.Kernel.Types;
    using Grasshopper.Kernel.Parameters;
    using Rhino.Runtime;
    using Rhino.Collections;
    public partial class LoftOptionsUI : Panel
    {
        /// <summary>
        /// Working options that the handlers edit. It starts as default options, so GetArgs returns
        /// a value even if SetArgs was never called.
        /// </summary>
        protected LoftOptions m_args = new LoftOptions();

        public LoftOptionsUI()
        {
            InitializeComponent();
        }

        public void SetArgs(LoftOptions args)
        {
            // m_args is replaced before the controls are set, so any change handler fired by the
            // assignments below writes into the new object rather than the one passed in.
            m_args = new LoftOptions(args);

            this.chkAlign.Checked = args.AdjustSeams;
            this.chkClosed.Checked = args.ClosedLoft;
            // Indices follow the drop-down item order, where Straight is 4 and Developable is 5,
            // matching cmbType_SelectedIndexChanged.
            switch (args.LoftType)
            {
                case LoftType.Normal: this.cmbType.SelectedIndex = 0; break;
                case LoftType.Loose: this.cmbType.SelectedIndex = 1; break;
                case LoftType.Tight: this.cmbType.SelectedIndex = 2; break;
                case LoftType.Uniform: this.cmbType.SelectedIndex = 3; break;
                case LoftType.Developable: this.cmbType.SelectedIndex = 5; break;
                case LoftType.Straight: this.cmbType.SelectedIndex = 4; break;
            }

            // Sets the label text, enabled state and decimal places of the numeric field to match
            // the simplify mode, in the same way as cmbSimplify_SelectedIndexChanged.
            switch (args.LoftFit)
            {
                case LoftSimplify.None:
                    this.cmbSimplify.SelectedIndex = 0;
                    this.lblFit.Text = "Unset";
                    this.lblFit.Enabled = false;
                    this.numFit.Enabled = false;
                    break;
                case LoftSimplify.Rebuild:
                    this.cmbSimplify.SelectedIndex = 1;
                    this.lblFit.Text = "Count";
                    this.lblFit.Enabled = true;
                    this.numFit.Enabled = true;
                    this.numFit.DecimalPlaces = 0;
                    this.numFit.Value = args.RebuildCount;
                    break;
                case LoftSimplify.Refit:
                    this.cmbSimplify.SelectedIndex = 2;
                    this.lblFit.Text = "Tolerance";
                    this.lblFit.Enabled = true;
                    this.numFit.Enabled = true;
                    this.numFit.DecimalPlaces = 4;
                    this.numFit.Value = args.RefitTolerance;
                    break;
            }
        }

        /// <summary>
        /// Returns the working object itself, so later edits in the panel still change what was
        /// returned.
        /// </summary>
        public LoftOptions GetArgs()
        {
            return m_args;
        }

        private void chkClosed_CheckedChanged(object sender, EventArgs e)
        {
            // Checked is a nullable bool, and comparing it to true maps the unset state to false.
            this.m_args.ClosedLoft = this.chkClosed.Checked == true;
        }

        private void chkAlign_CheckedChanged(object sender, EventArgs e)
        {
            this.m_args.AdjustSeams = this.chkAlign.Checked == true;
        }

        private void cmbType_SelectedIndexChanged(object sender, EventArgs e)
        {
            switch (this.cmbType.SelectedIndex)
            {
                case 0: this.m_args.LoftType = LoftType.Normal; break;
                case 1: this.m_args.LoftType = LoftType.Loose; break;
                case 2: this.m_args.LoftType = LoftType.Tight; break;
                case 3: this.m_args.LoftType = LoftType.Uniform; break;
                case 4: this.m_args.LoftType = LoftType.Straight; break;
                case 5: this.m_args.LoftType = LoftType.Developable; break;
            }

        }

        /// <summary>
        /// LoftFit is set before numFit.Value so that numFit_ValueChanged, which switches on the
        /// same selected index, stores the value into the matching field.
        /// </summary>
        private void cmbSimplify_SelectedIndexChanged(object sender, EventArgs e)
        {
            switch (this.cmbSimplify.SelectedIndex)
            {
                case 0:
                    this.m_args.LoftFit = LoftSimplify.None;
                    this.numFit.Enabled = false;
                    this.lblFit.Enabled = false;
                    // Zeroing the field here doesn't clear the stored count or tolerance, because
                    // numFit_ValueChanged ignores index 0. Switching back to rebuild or refit
                    // therefore shows the earlier value again.
                    this.numFit.Value = 0;
                    this.lblFit.Text = "Unset";
                    break;
                case 1:
                    this.m_args.LoftFit = LoftSimplify.Rebuild;
                    this.numFit.Enabled = true;
                    this.lblFit.Enabled = true;
                    this.numFit.Value = m_args.RebuildCount;
                    this.numFit.DecimalPlaces = 0;
                    this.lblFit.Text = "Count";
                    break;
                case 2:
                    this.m_args.LoftFit = LoftSimplify.Refit;
                    this.numFit.Enabled = true;
                    this.lblFit.Enabled = true;
                    this.numFit.DecimalPlaces = 4;
                    this.numFit.Value = m_args.RefitTolerance;
                    this.lblFit.Text = "Tolerance";
                    break;
            }
        }

        /// <summary>
        /// Writes the field's value into the count or the tolerance, depending on the current
        /// simplify mode.
        /// </summary>
        private void numFit_ValueChanged(object sender, EventArgs e)
        {
            switch (this.cmbSimplify.SelectedIndex)
            {
                case 0: break;
                // Rebuild counts below 2 are raised to 2 in both the field and the options, so
                // typing 1 yields 2. Other values go through Convert.ToInt32, which rounds to the
                // nearest whole number with ties to even: 2.5 stores 2 and 3.5 stores 4.
                case 1:
                    if (this.numFit.Value < 2)
                    {
                        this.numFit.Value = 2;
                        this.m_args.RebuildCount = 2;
                    }
                    else this.m_args.RebuildCount = Convert.ToInt32(this.numFit.Value);
                    break;
                // The refit tolerance is stored exactly as typed, with no lower bound applied
                // here.
                case 2:
                    this.m_args.RefitTolerance = this.numFit.Value;
                    break;
            }
        }
        private void chkClosed_GotFocus(object sender, EventArgs e) { }

        private void chkAlign_GotFocus(object sender, EventArgs e) { }

        private void cmbType_GotFocus(object sender, EventArgs e) { }

        private void cmbSimplify_GotFocus(object sender, EventArgs e) { }

        private void numFit_GotFocus(object sender, EventArgs e) { }
    }
}
