/*
 * Splits a colour into its alpha, red, green and blue channels, either as raw bytes or as doubles
 * scaled to 0 to 1. A single boolean field chooses the form. It is toggled from the component's
 * context menu and shown on the component through Message. It is also written to and read back
 * from the document, and each toggle is recorded for undo and followed by a recompute.
 */
using System;
using System.Drawing;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using Grasshopper.Kernel;
using Grasshopper;
using System.Windows.Forms;
using GH_IO.Serialization;

namespace MathComponents.ColourComponents
{
    public class Component_ColourSplitARGB : GH_Component
    {
        /// <summary>
        /// False means float channels and true means integer channels 0 to 255. It starts false and
        /// is changed only by the menu handler and Read.
        /// </summary>
        private bool m_integers;

        public Component_ColourSplitARGB() : base("Split ARGB", "ARGB", "Split a colour into floating point {ARGB} channels.", "Display", "Colour")
        {
            // Sets the initial "[0-1]" label to match the field's starting value of false.
            UpdateMessage();
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddColourParameter("Colour", "C", "Input colour", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddNumberParameter("Alpha", "A", "Alpha channel", GH_ParamAccess.item);
            pManager.AddNumberParameter("Red", "R", "Red channel", GH_ParamAccess.item);
            pManager.AddNumberParameter("Green", "G", "Green channel", GH_ParamAccess.item);
            pManager.AddNumberParameter("Blue", "B", "Blue channel", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_Colour col = null;
            if (!DA.GetData(0, ref col)) return;
            // A colour that fails its IsValid check produces no outputs.
            if (!col.IsValid) return;

            if (m_integers)
            {
                // Integer mode writes the byte values into number outputs, so a red of 128 comes
                // out as 128.
                DA.SetData(0, col.Value.A);
                DA.SetData(1, col.Value.R);
                DA.SetData(2, col.Value.G);
                DA.SetData(3, col.Value.B);
            }
            else
            {
                // Float mode divides each byte by 255.0, so 128 becomes about 0.502 and 255
                // becomes 1.0.
                DA.SetData(0, col.Value.A / 255.0);
                DA.SetData(1, col.Value.R / 255.0);
                DA.SetData(2, col.Value.G / 255.0);
                DA.SetData(3, col.Value.B / 255.0);
            }
        }

        public override GH_Exposure Exposure { get { return GH_Exposure.secondary; } }
        public override Guid ComponentGuid { get { return new Guid("{350F7D03-A48F-4121-BCEE-328CFE1ED9EF}"); } }
        protected override Bitmap Icon { get { return Properties.Resources.SplitARGB_24x24; } }

        protected override void AppendAdditionalComponentMenuItems(ToolStripDropDown menu)
        {
            base.AppendAdditionalComponentMenuItems(menu);

            // The last argument sets the check mark to the current mode.
            ToolStripMenuItem item = Menu_AppendItem(menu, "Integer Channels", this.MenuIntegerChannelClicked, true, m_integers);
            item.ToolTipText = "When checked, channel values will be integers [0~255] instead of floats [0.0~1.0]";
        }

        private void MenuIntegerChannelClicked(Object sender, EventArgs e)
        {
            // The undo record is taken before the flag flips, so undoing restores the earlier
            // mode.
            RecordUndoEvent("Integer Channels");
            m_integers = !m_integers;
            UpdateMessage();
            // Expiring the solution reruns SolveInstance, so the outputs switch form straight
            // away.
            base.ExpireSolution(true);
        }

        private void UpdateMessage()
        {
            if (m_integers)
                Message = "[0-255]";
            else
                Message = "[0-1]";
        }

        public override bool Write(GH_IWriter writer)
        {
            // Only true is written; in float mode no key is stored at all.
            if (m_integers)
                writer.SetBoolean("IntegerChannels", true);

            return base.Write(writer);
        }

        public override bool Read(GH_IReader reader)
        {
            // The reset comes first so that a document without the key loads as float mode rather
            // than keeping whatever mode the instance had.
            m_integers = false;
            reader.TryGetBoolean("IntegerChannels", ref m_integers);
            // Refreshes the label to match the mode just loaded.
            UpdateMessage();

            return base.Read(reader);
        }
    }
}
