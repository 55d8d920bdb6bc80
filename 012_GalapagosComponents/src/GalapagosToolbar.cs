/*
 * A self-painted panel that lays out a row of button rectangles and turns left clicks on them into
 * events. LayoutToolbar clears every rectangle and then places the reinstate button against the
 * right edge. Depending on ToolbarMode, it adds either the GA group (a label, four display buttons
 * and a mutate button) or the single SA next-track button, flowing from the left. Mouse down
 * hit-tests the stored rectangles and raises the matching event. Property setters repaint only
 * when the value actually changes.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using Grasshopper.GUI.Canvas;
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas.Interaction;
using Galapagos;
using Grasshopper.Kernel;
using Grasshopper.GUI.Gradient;

namespace GalapagosComponents
{
    public class GalapagosToolbar : Panel
    {
        private bool m_enableReinstate;
        private Rectangle m_ButtonReinstate;
        private Rectangle m_LabelDisplay;
        private Rectangle m_ButtonDisplay100;
        private Rectangle m_ButtonDisplay50;
        private Rectangle m_ButtonDisplay25;
        private Rectangle m_ButtonDisplay10;
        private Rectangle m_ButtonMutate;
        private Rectangle m_ButtonNextTrack;
        /// <summary>
        /// Width in pixels of every square button; the display label is 60 wide instead.
        /// </summary>
        private const int ButtonSize = 26;

        #region Events
        public delegate void ReinstateGenomeClickedEventHandler(object sender, EventArgs e);
        public delegate void GA_MutateClickedEventHandler(object sender, EventArgs e);
        public delegate void GA_Display100ClickedEventHandler(object sender, EventArgs e);
        public delegate void GA_Display50ClickedEventHandler(object sender, EventArgs e);
        public delegate void GA_Display25ClickedEventHandler(object sender, EventArgs e);
        public delegate void GA_Display10ClickedEventHandler(object sender, EventArgs e);
        public delegate void SA_NextTrackClickedEventHandler(object sender, EventArgs e);
        public event ReinstateGenomeClickedEventHandler ReinstateGenomeClicked;
        public event GA_MutateClickedEventHandler GA_MutateClicked;
        public event GA_Display100ClickedEventHandler GA_Display100Clicked;
        public event GA_Display50ClickedEventHandler GA_Display50Clicked;
        public event GA_Display25ClickedEventHandler GA_Display25Clicked;
        public event GA_Display10ClickedEventHandler GA_Display10Clicked;
        public event SA_NextTrackClickedEventHandler SA_NextTrackClicked;
        #endregion

        public GalapagosToolbar()
            : base()
        {
            this.MouseLeave += GalapagosToolbar_MouseLeave;
            this.MouseMove += GalapagosToolbar_MouseMove;
            this.MouseDown += GalapagosToolbar_MouseDown;
            // UserPaint, AllPaintingInWmPaint and OptimizedDoubleBuffer together make the control
            // paint itself through a buffer, so frequent invalidation does not flicker.
            // ResizeRedraw repaints on every resize, and Selectable lets the panel take focus.
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            this.SetStyle(ControlStyles.ResizeRedraw, true);
            this.SetStyle(ControlStyles.Selectable, true);
        }

        #region Properties
        public ToolbarMode ToolbarMode
        {
            get { return m_mode; }
            set
            {
                if (m_mode == value) return;
                m_mode = value;
                this.Invalidate();
            }
        }
        /// <summary>
        /// Starts as GA_Inactive, so LayoutToolbar places the GA group on a new toolbar.
        /// </summary>
        private ToolbarMode m_mode = ToolbarMode.GA_Inactive;

        public Boolean EnableReinstate
        {
            get { return m_enableReinstate; }
            set
            {
                if (m_enableReinstate == value) return;
                m_enableReinstate = value;
                this.Invalidate();
            }
        }
        #endregion Properties

        #region Layout
        /// <summary>
        /// Always clears first, so elements from a previous mode cannot stay clickable; None leaves
        /// every rectangle empty. The reinstate button is laid out before either group because both
        /// groups test against its left edge.
        /// </summary>
        private void LayoutToolbar()
        {
            ClearLayout();

            switch (ToolbarMode)
            {
                case ToolbarMode.None: break;
                case ToolbarMode.GA_Active:
                case ToolbarMode.GA_Inactive:
                    LayoutReinstateButton();
                    LayoutGAElements(); break;
                case ToolbarMode.SA_Active:
                case ToolbarMode.SA_Inactive:
                    LayoutReinstateButton();
                    LayoutSAElements(); break;
            }
        }
        /// <summary>
        /// Rectangle.Empty has zero size, so Contains is false for every point and a cleared
        /// element can never be hit in MouseDown.
        /// </summary>
        private void ClearLayout()
        {
            m_ButtonReinstate = Rectangle.Empty;
            m_ButtonMutate = Rectangle.Empty;
            m_LabelDisplay = Rectangle.Empty;
            m_ButtonDisplay100 = Rectangle.Empty;
            m_ButtonDisplay50 = Rectangle.Empty;
            m_ButtonDisplay25 = Rectangle.Empty;
            m_ButtonDisplay10 = Rectangle.Empty;
            m_ButtonNextTrack = Rectangle.Empty;
        }

        /// <summary>
        /// The client area shrunk by a 4 px margin on each side.
        /// </summary>
        private Rectangle ButtonBounds
        {
            get
            {
                Rectangle r = this.ClientRectangle;
                r.Inflate(-4, -4);
                return r;
            }
        }

        private void LayoutReinstateButton()
        {
            Rectangle r = this.ButtonBounds;
            // Pins the button to the right edge. For example, a client width of 300 gives bounds
            // from 4 to 296, so the button spans 270 to 296.
            r.X = r.Right - ButtonSize;
            r.Width = ButtonSize;
            m_ButtonReinstate = r;
        }

        private void LayoutSAElements()
        {
            Rectangle r = this.ButtonBounds;
            r.Width = ButtonSize;
            // Placed only if its right edge stays more than 2 px left of the reinstate button;
            // otherwise it stays empty and cannot be clicked.
            if (r.Right < m_ButtonReinstate.Left - 2)
                m_ButtonNextTrack = r;
        }

        /// <summary>
        /// Flows left to right with 2 px gaps, or 10 before mutate, and places each element only if
        /// it ends before the reinstate button's left edge minus 2. The position advances past
        /// skipped elements too. At width 300 (reinstate at 270) everything fits, and mutate spans
        /// 186 to 212. At width 150 (reinstate at 120) the label and the 100 button fit, but the 50
        /// button ends at 120, not below 118, so it and all later elements stay empty.
        /// </summary>
        private void LayoutGAElements()
        {
            Rectangle r = this.ButtonBounds;
            r.Width = 60;
            if (r.Right < m_ButtonReinstate.Left - 2)
                m_LabelDisplay = r;
            r.X = r.Right + 2;
            r.Width = ButtonSize;
            if (r.Right < m_ButtonReinstate.Left - 2)
                m_ButtonDisplay100 = r;
            r.X = r.Right + 2;
            if (r.Right < m_ButtonReinstate.Left - 2)
                m_ButtonDisplay50 = r;
            r.X = r.Right + 2;
            if (r.Right < m_ButtonReinstate.Left - 2)
                m_ButtonDisplay25 = r;
            r.X = r.Right + 2;
            if (r.Right < m_ButtonReinstate.Left - 2)
                m_ButtonDisplay10 = r;
            r.X = r.Right + 10;
            if (r.Right < m_ButtonReinstate.Left - 2)
                m_ButtonMutate = r;

        }
        #endregion Layout

        #region Mouse
        private void GalapagosToolbar_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // A click exactly at the client origin (0,0) is ignored.
                if (e.Location == Point.Empty) return;

                // The reinstate button responds only while EnableReinstate is set. The checks stop
                // at the first hit.
                if (EnableReinstate && m_ButtonReinstate.Contains(e.Location))
                {
                    // Each event is raised only when it has subscribers, because invoking a null
                    // delegate would throw.
                    if (ReinstateGenomeClicked != null) { ReinstateGenomeClicked(this, new EventArgs()); }
                    return;
                }

                if (m_ButtonDisplay100.Contains(e.Location))
                {
                    if (GA_Display100Clicked != null) { GA_Display100Clicked(this, new EventArgs()); }
                    return;
                }
                if (m_ButtonDisplay50.Contains(e.Location))
                {
                    if (GA_Display50Clicked != null) { GA_Display50Clicked(this, new EventArgs()); }
                    return;
                }
                if (m_ButtonDisplay25.Contains(e.Location))
                {
                    if (GA_Display25Clicked != null) { GA_Display25Clicked(this, new EventArgs()); }
                    return;
                }
                if (m_ButtonDisplay10.Contains(e.Location))
                {
                    if (GA_Display10Clicked != null) { GA_Display10Clicked(this, new EventArgs()); }
                    return;
                }
                if (m_ButtonMutate.Contains(e.Location))
                {
                    if (GA_MutateClicked != null) { GA_MutateClicked(this, new EventArgs()); }
                    return;
                }
                if (m_ButtonNextTrack.Contains(e.Location))
                {
                    if (SA_NextTrackClicked != null) { SA_NextTrackClicked(this, new EventArgs()); }
                    return;
                }


            }
        }
        /// <summary>
        /// Every move or leave requests a full repaint; the double buffering set in the constructor
        /// keeps this from flickering.
        /// </summary>
        private void GalapagosToolbar_MouseMove(object sender, MouseEventArgs e)
        {
            this.Invalidate();
        }
        private void GalapagosToolbar_MouseLeave(object sender, EventArgs e)
        {
            this.Invalidate();
        }
        #endregion Mouse
    }
}
