/*
 * Hosts a gradient in a window: a double-buffered panel passes its mouse events to the gradient
 * together with the panel's client rectangle, and repaints by drawing the gradient's background,
 * colour band and grips in that order. The gradient object does the hit testing and editing; the
 * form only routes input and paint requests to it.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using Grasshopper.GUI.Gradient;
using GH_IO.Serialization;
using System;

namespace Grasshopper.GUI
{
    public partial class GH_GradientEditor : Form
    {
        private System.ComponentModel.IContainer components;
        internal System.Windows.Forms.Panel pnlControls;
        internal System.Windows.Forms.Button btnOK;
        internal System.Windows.Forms.Button btnCancel;
        internal System.Windows.Forms.TableLayoutPanel tblControls;
        private GH_DoubleBufferedPanel m_pnlGradient;

        public GH_GradientEditor()
        {
            // Hooked here so the text-rendering fix runs on the controls that the designer setup
            // creates, once the form loads.
            Load += GH_GradientEditor_Load;
            InitializeComponent();
        }

        private void GH_GradientEditor_Load(object sender, EventArgs e)
        {
            GH_WindowsControlUtil.FixTextRenderingDefault(this.Controls);
        }

        /// <summary>
        /// Starts as an empty gradient; every panel handler checks it for null, and painting then
        /// just clears to the panel colour.
        /// </summary>
        protected GH_Gradient m_gradient = new GH_Gradient();

        internal GH_DoubleBufferedPanel pnlGradient
        {
            get
            {
                return m_pnlGradient;
            }
            // Unhooks all four handlers from the old panel before hooking the new one, so a
            // replaced panel no longer drives this gradient and reassigning the same panel leaves
            // each handler attached once.
            set
            {
                if (m_pnlGradient != null)
                {
                    m_pnlGradient.MouseDown -= pnlGradient_MouseDown;
                    m_pnlGradient.MouseMove -= pnlGradient_MouseMove;
                    m_pnlGradient.MouseUp -= pnlGradient_MouseUp;
                    m_pnlGradient.Paint -= pnlGradient_Paint;
                }
                m_pnlGradient = value;
                if (m_pnlGradient != null)
                {
                    m_pnlGradient.MouseDown += pnlGradient_MouseDown;
                    m_pnlGradient.MouseMove += pnlGradient_MouseMove;
                    m_pnlGradient.MouseUp += pnlGradient_MouseUp;
                    m_pnlGradient.Paint += pnlGradient_Paint;
                }
            }
        }

        #region nested dialog events
        private void pnlGradient_MouseDown(object sender, MouseEventArgs e)
        {
            // Each mouse handler passes the panel's client rectangle, the same one used for
            // painting, so edits line up with what is drawn.
            if (m_gradient != null)
                m_gradient.MouseDown(pnlGradient.ClientRectangle, e.Location);
        }
        private void pnlGradient_MouseMove(object sender, MouseEventArgs e)
        {
            if (m_gradient != null)
                m_gradient.MouseMove(pnlGradient.ClientRectangle, e.Location);
        }
        private void pnlGradient_MouseUp(object sender, MouseEventArgs e)
        {
            if (m_gradient != null)
                m_gradient.MouseUp(pnlGradient.ClientRectangle, e.Location);
        }
        private void pnlGradient_Paint(object sender, PaintEventArgs e)
        {
            if (m_gradient == null)
            {
                e.Graphics.Clear(pnlGradient.BackColor);
                return;
            }

            // Background first, then the colour band over it, and grips last so they stay visible
            // on top.
            m_gradient.Render_Background(e.Graphics, pnlGradient.ClientRectangle);
            m_gradient.Render_Gradient(e.Graphics, pnlGradient.ClientRectangle);
            m_gradient.Render_Grips(e.Graphics, pnlGradient.ClientRectangle);
        }
        #endregion

        [System.Diagnostics.DebuggerNonUserCode]
        protected override void Dispose(bool disposing)
        {
            // The finally block makes sure the base form is disposed even if disposing the
            // designer components throws.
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
    }
}
