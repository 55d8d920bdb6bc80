/*
 * Holds the number edited by the dial knob and outputs it as a single GH_Number on path {0} each
 * time the parameter collects data. Value, Range, and the limit and rounding settings are plain
 * stored fields. RepairValue applies rounding and optional clamping, and Angle maps the value to a
 * dial rotation of one full turn per Range. State loading and file reading finish with
 * RepairValue, while confirmed dialog edits finish by expiring the solution.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Attributes;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Special;
using Grasshopper.Kernel;
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using Rhino.Geometry;
using Rhino.Collections;
using Rhino;
using GH_IO.Serialization;


namespace Grasshopper.Kernel.Special
{
    public class GH_DialKnob : GH_Param<GH_Number>, IGH_StateAwareObject
    {
        #region "members"
        private decimal m_minimum = new decimal(0);
        private decimal m_maximum = new decimal(10);
        /// <summary>
        /// Value change per full turn of the dial.
        /// </summary>
        private decimal m_range = new decimal(1);
        /// <summary>
        /// Scale 2 makes this 0.25.
        /// </summary>
        private decimal m_value = new decimal(25, 0, 0, false, 2);
        private int m_decimals = 2;
        private bool m_limit = true;
        /// <summary>
        /// Composite format applied to the number after it has been rounded and turned into text.
        /// </summary>
        private string m_display = "{0}";
        #endregion
        #region "constructors"
        public GH_DialKnob()
            : base(new GH_InstanceDescription("Control Knob", "Knob", "A radial dial knob for settings numbers", "Params", "Input"))
        {
            this.Value = new decimal(25, 0, 0, false, 2);
        }
        #endregion
        #region "interfaces"
        public override void CreateAttributes()
        {
            m_attributes = new GH_DialKnobAttributes(this);
        }

        protected override Bitmap Icon
        {
            get
            {
                return Resources.Res_ObjectIcons.Obj_DialKnob_24x24;
            }
        }
        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.secondary; }
        }
        public override Guid ComponentGuid
        {
            get { return new Guid("{BCAC2747-348B-4edd-AE1F-77A782CEBBDD}"); }
        }
        protected override void CollectVolatileData_Custom()
        {
            m_data.Clear();
            // The data is replaced on every collection, never accumulated; the decimal is
            // converted to double for output.
            m_data.Append(new GH_Number((double)this.Value), new GH_Path(0));
        }
        #endregion
        #region "properties"
        public decimal Minimum
        {
            get
            {
                return m_minimum;
            }
            set
            {
                m_minimum = value;
            }
        }
        public decimal Maximum
        {
            get
            {
                return m_maximum;
            }
            set
            {
                m_maximum = value;
            }
        }
        public decimal Value
        {
            get
            {
                return m_value;
            }
            set
            {
                m_value = value;
            }
        }
        public decimal Range
        {
            get
            {
                return m_range;
            }
            set
            {
                m_range = value;
            }
        }
        public int Decimals
        {
            get
            {
                return m_decimals;
            }
            set
            {
                // Clamped to 0–6: -3 becomes 0 and 9 becomes 6.
                m_decimals = Math.Min(Math.Max(value, 0), 6);
            }
        }
        public bool Limit
        {
            get
            {
                return m_limit;
            }
            set
            {
                m_limit = value;
            }
        }
        public string DisplayFormat
        {
            get
            {
                return m_display;
            }
            set
            {
                // Null or empty falls back to "{0}", which shows the number unchanged.
                if (String.IsNullOrEmpty(value))
                {
                    value = "{0}";
                }
                m_display = value;
            }
        }
        #endregion
        #region "methods"
        public double Angle()
        {
            // A zero range gives angle 0 instead of dividing by zero.
            if (this.Range == new Decimal(0, 0, 0, false, 1))
                return 0.0;
            // Only the fractional part of Value/Range matters. Value 2.75 with Range 1 gives 0.75
            // turns, or 1.5π radians; negatives wrap too, so -0.25 gives 0.75.
            double a = (double)this.Value / (double)this.Range;
            a = a - Math.Floor(a);
            a = a * 2.0 * Math.PI;
            return a;
        }
        public void RepairValue()
        {
            // Rounding happens before clamping, and the bounds are rounded to the same number of
            // decimals.
            this.Value = Math.Round(this.Value, this.Decimals);
            if (this.Limit)
            {
                // Each side is clamped only when its bound is not the decimal extreme
                // (decimal.MinValue for the minimum, decimal.MaxValue for the maximum). If Minimum
                // exceeds Maximum, the later Min wins and Value ends at the rounded Maximum.
                if (this.Minimum > new decimal(-1, -1, -1, true, 0))
                {
                    this.Value = Math.Max(this.Value, Math.Round(this.Minimum, this.Decimals));
                }
                if (this.Maximum < new decimal(-1, -1, -1, false, 0))
                {
                    this.Value = Math.Min(this.Value, Math.Round(this.Maximum, this.Decimals));
                }
            }
        }
        public override void AppendAdditionalMenuItems(ToolStripDropDown menu)
        {
            ToolStripMenuItem item = GH_DocumentObject.Menu_AppendItem(menu, "Edit…", new EventHandler(Menu_EditClicked));
            item.Font = GH_FontServer.NewFont(item.Font, FontStyle.Bold);
        }
        private void Menu_EditClicked(object sender, EventArgs e)
        {
            DisplaySettingsWindow();
        }
        public void DisplaySettingsWindow()
        {
            GH_ControlKnobOptionsForm form = new GH_ControlKnobOptionsForm();
            form.KnobName = this.NickName;
            form.DisplayFormat = this.DisplayFormat;
            form.LimitValue = this.Limit;
            form.MinimumValue = this.Minimum;
            form.MaximumValue = this.Maximum;
            form.Range = this.Range;
            form.Value = this.Value;
            form.Decimals = this.Decimals;
            GH_EtoUtil.CenterFormOnCursor(form, true);
            // Nothing changes unless the dialog is confirmed and reports a modification; then a
            // single undo record is taken before all the assignments.
            if (form.ShowModal(Instances.DocumentEditor.ToEto()))
            {
                if (!form.Modified) { return; }

                this.RecordUndoEvent("Knob Settings");
                this.NickName = form.KnobName;
                this.DisplayFormat = form.DisplayFormat;
                this.Limit = form.LimitValue;
                this.Minimum = form.MinimumValue;
                this.Maximum = form.MaximumValue;
                this.Range = form.Range;
                this.Value = form.Value;
                this.Decimals = form.Decimals;
                // Update state.
                this.ExpireSolution(true);
            }
        }
        #endregion
        #region IO methods
        public string SaveState()
        {
            // The state is the decimal's string form, which LoadState parses back.
            return m_value.ToString();
        }
        public void LoadState(string state)
        {
            try
            {
                // If parsing throws, the exception is swallowed and m_value keeps its previous
                // value.
                m_value = decimal.Parse(state);
                this.RepairValue();
            }
            catch (Exception)
            {

            }
        }
        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            // Knob settings go into a "DialData" chunk; the base class then writes its own data.
            GH_IWriter chunk = writer.CreateChunk("DialData");
            chunk.SetDecimal("Minimum", this.Minimum);
            chunk.SetDecimal("Maximum", this.Maximum);
            chunk.SetDecimal("Range", this.Range);
            chunk.SetDecimal("Value", this.Value);
            chunk.SetBoolean("Limit", this.Limit);
            chunk.SetInt32("Decimals", this.Decimals);

            return base.Write(writer);
        }
        public override bool Read(GH_IO.Serialization.GH_IReader reader)
        {
            // Defaults are set first, so a missing chunk or missing key leaves the default; the
            // TryGet calls write straight into the fields.
            this.Minimum = new decimal(0.0);
            this.Maximum = new decimal(10.0);
            this.Value = new decimal(0.0);
            this.Range = new decimal(1.0);
            this.Decimals = 2;
            this.Limit = true;

            GH_IReader chunk = reader.FindChunk("DialData");
            if (chunk != null)
            {
                chunk.TryGetDecimal("Minimum", ref m_minimum);
                chunk.TryGetDecimal("Maximum", ref m_maximum);
                chunk.TryGetDecimal("Value", ref m_value);
                chunk.TryGetDecimal("Range", ref m_range);
                chunk.TryGetBoolean("Limit", ref m_limit);
                chunk.TryGetInt32("Decimals", ref m_decimals);
            }
            // Repair applies rounding and limits to whatever was loaded.
            this.RepairValue();

            return base.Read(reader);
        }
        #endregion
    }
}
