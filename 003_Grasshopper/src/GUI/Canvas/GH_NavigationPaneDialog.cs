/*
 * A borderless floating window that draws a document overview image (Pane) for a canvas, dims
 * everything outside the rectangle of the canvas's visible region, and drives the canvas from it.
 * Canvas and Pane must be set before the window is used: Paint skips drawing while either is null,
 * but the mouse handlers and ViewRegion use both directly. Hovering sets m_mouseMode from the
 * region under the cursor, a left press fixes it, moves act on it and the release finishes it.
 * Dragging pans the canvas, a click without movement animates it to centre on that spot, the
 * top-left handle moves the window and the top-right button closes it.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel;
using Grasshopper.Properties;
using Rhino.Runtime;


namespace Grasshopper.GUI.Canvas
{
    public class GH_NavigationPaneDialog : Form
    {
        #region Constructors
        public GH_NavigationPaneDialog() : base()
        {
            Paint += GH_NavigationPaneDialog_Paint;
            MouseWheel += GH_NavigationPaneDialog_MouseWheel;
            MouseUp += GH_NavigationPaneDialog_MouseUp;
            MouseMove += GH_NavigationPaneDialog_MouseMove;
            MouseDown += GH_NavigationPaneDialog_MouseDown;
            LostFocus += GH_NavigationPaneDialog_LostFocus;
            Load += GH_NavigationPaneDialog_Load;

            InitializeComponent();
        }
        #endregion
        #region Form Elements
        protected GH_Canvas m_canvas;
        protected GH_DocDiagramPainter m_pane;

        private enum MouseMode
        {
            Pan,
            Close,
            Drag
        }

        private MouseMode m_mouseMode = MouseMode.Pan;
        private Point m_mouseDownPoint = new Point();
        /// <summary>
        /// This starts true so that a left release without a preceding pan press is not taken as a
        /// recentring click. A pan press sets it false and the first pan move sets it back to true.
        /// </summary>
        private bool m_mouseMoved = true;
        private Size m_mouseDownOffset = new Size(0, 0);
        /// <summary>
        /// Copy of the viewport taken at the press. Pan offsets are applied to its target, so each
        /// move sets an absolute position instead of adding to the previous move.
        /// </summary>
        private GH_Viewport m_mouseDownView = null;
        #endregion

        #region Inherited Properties
        #endregion
        #region Properties
        public GH_Canvas Canvas
        {
            get
            {
                return m_canvas;
            }
            set
            {
                m_canvas = value;
            }
        }

        public GH_DocDiagramPainter Pane
        {
            get
            {
                return m_pane;
            }
            set
            {
                m_pane = value;
                // The window takes the pane image's size, which Paint draws at 0,0 and which
                // CloseRegion's position depends on.
                if (value != null)
                {
                    this.Width = value.Size.Width;
                    this.Height = value.Size.Height;
                }
            }
        }
        #endregion
        #region Event Handlers
        private void GH_NavigationPaneDialog_Load(object sender, EventArgs e)
        {
            // A selectable form that has been given focus can lose it. LostFocus firing when the
            // user clicks elsewhere is how the pane closes.
            this.SetStyle(ControlStyles.Selectable, true);
            this.SetStyle(ControlStyles.UserPaint, true);
            this.Select();
        }

        /// <summary>
        /// Clicking anywhere else closes the pane. Closing destroys the window, which takes the
        /// focus away again; a pane already being disposed is not closed a second time.
        /// </summary>
        private void GH_NavigationPaneDialog_LostFocus(object sender, EventArgs e)
        {
            if (Disposing)
                return;
            this.Hide();
            this.Close();
        }

        /// <summary>
        /// A 20-pixel square at (4,4), grown by 2 on every side, which gives the hit area (2,2) to
        /// (26,26).
        /// </summary>
        private Rectangle DragRegion()
        {
            int h = 20;
            Rectangle rec = new Rectangle(4, 4, h, h);
            rec.Inflate(2, 2);
            return rec;
        }

        /// <summary>
        /// Mirrors DragRegion at the right edge. For a width of 292 the square starts at x 268 and
        /// the hit area spans 266 to 290.
        /// </summary>
        private Rectangle CloseRegion()
        {
            int h = 20;
            Rectangle rec = new Rectangle(this.Width - (h + 4), 4, h, h);
            rec.Inflate(2, 2);
            return rec;
        }

        /// <summary>
        /// Maps the canvas's visible region from canvas coordinates into pane pixels. This
        /// rectangle is the part Paint leaves undimmed and where hovering shows the open hand.
        /// </summary>
        private Rectangle ViewRegion()
        {
            RectangleF ua = Canvas.Viewport.VisibleRegion;
            Rectangle a = GH_Convert.ToRectangle(ua);
            return Pane.MapRectangle(a);
        }

        private void GH_NavigationPaneDialog_MouseDown(object sender, MouseEventArgs e)
        {
            switch (e.Button)
            {
                case System.Windows.Forms.MouseButtons.Left:

                    if (this.CloseRegion().Contains(e.Location))
                    {
                        // The pane closes on the release: a window closed while the button is
                        // down never gets the release, and Mono then takes the left button as
                        // still held in the next window clicked.
                        m_mouseMode = MouseMode.Close;
                    }
                    else if (this.DragRegion().Contains(e.Location))
                    {
                        m_mouseMode = MouseMode.Drag;
                        // Offset of the cursor from the window's top-left corner in screen
                        // coordinates. Keeping it lets a drag move the window without the window
                        // jumping under the cursor.
                        m_mouseDownOffset.Width = Cursor.Position.X - this.Left;
                        m_mouseDownOffset.Height = Cursor.Position.Y - this.Top;
                    }
                    else
                    {
                        m_mouseMode = MouseMode.Pan;
                        m_mouseDownPoint = e.Location;
                        m_mouseDownView = this.Canvas.Viewport.Duplicate();
                        m_mouseMoved = false;
                    }

                    break;
                default:

                    // Other buttons clear the pan origin, so a later left move in Pan mode does
                    // nothing until a new left press.
                    m_mouseDownPoint = Point.Empty;
                    m_mouseDownView = null;

                    break;
            }
        }

        private void GH_NavigationPaneDialog_MouseMove(object sender, MouseEventArgs e)
        {
            switch (e.Button)
            {
                case MouseButtons.Left:
                    //'Pan the view
                    switch (m_mouseMode)
                    {
                        case MouseMode.Pan:

                            if (m_mouseDownView == null)
                                break;

                            Instances.CursorServer.AttachCursor(this, "GH_HandClosed");

                            // Converts the mouse offset from pane pixels to canvas units. With
                            // Pane.Zoom 0.1 and ZoomInverse 0.5 the divisor is 0.05, so a 10-pixel
                            // drag gives dx = 200.
                            int dx = Convert.ToInt32((e.X - m_mouseDownPoint.X) / (Pane.Zoom * Canvas.Viewport.ZoomInverse));
                            int dy = Convert.ToInt32((e.Y - m_mouseDownPoint.Y) / (Pane.Zoom * Canvas.Viewport.ZoomInverse));

                            Canvas.Viewport.Target = new Point(m_mouseDownView.Tx - dx, m_mouseDownView.Ty - dy);
                            this.Refresh();
                            this.Canvas.Refresh();

                            m_mouseMoved = true;
                            break;
                        case MouseMode.Drag:

                            this.SetBounds(Cursor.Position.X - m_mouseDownOffset.Width, Cursor.Position.Y - m_mouseDownOffset.Height, this.Width, this.Height, BoundsSpecified.Location);
                            break;
                    }
                    break;
                case MouseButtons.None:
                    
                    // Repaints on every move without buttons, so the close icon switches between
                    // its normal and active images as m_mouseMode changes.
                    this.Invalidate();
                    
                    if (this.CloseRegion().Contains(e.Location))
                    {
                        m_mouseMode = MouseMode.Close;
                        Instances.CursorServer.ResetCursor(this);
                    }
                    else if (this.DragRegion().Contains(e.Location))
                    {
                        m_mouseMode = MouseMode.Drag;
                        Instances.CursorServer.ResetCursor(this);
                    }
                    else
                    {
                        m_mouseMode = MouseMode.Pan;
                        // The open hand is shown only over the viewport rectangle. Elsewhere in
                        // the pan area the default cursor is restored.
                        if (ViewRegion().Contains(e.Location))
                            Instances.CursorServer.AttachCursor(this, "GH_HandOpen");
                        else
                            Instances.CursorServer.ResetCursor(this);
                    }
                    break;
            }
        }

        private void GH_NavigationPaneDialog_MouseUp(object sender, MouseEventArgs e)
        {
            switch (e.Button)
            {
                case MouseButtons.Left:
                    switch (m_mouseMode)
                    {
                        case MouseMode.Pan:
                            //'Create a new center view!
                            if (!m_mouseMoved)
                            {
                                // A click without movement recentres the canvas. The pane point is
                                // mapped back to canvas coordinates, and a centre-type view at the
                                // current zoom is set onto the canvas. SmoothFrame repaints the
                                // pane on each frame so its rectangle follows.
                                Point pt = Pane.UnmapPoint(e.Location);
                                GH_NamedView view = new GH_NamedView(string.Empty, pt, Canvas.Viewport.Zoom, GH_NamedViewType.center);
                                view.SmoothFrame += NamedView_SmoothFrame;

                                view.SetToViewport(this.Canvas, 200);
                                Refresh();
                            }
                            break;
                        case MouseMode.Drag:
                            m_mouseMode = MouseMode.Pan;
                            break;
                        case MouseMode.Close:
                            this.Hide();
                            this.Close();
                            break;
                    }
                    break;
            }
        }

        private void NamedView_SmoothFrame(GH_NamedView sender, GH_Canvas canvas)
        {
            this.Refresh();
        }

        /// <summary>
        /// The wheel is passed to DollyZoom with the centre of the canvas client area as its mouse
        /// position, not a pane point; bounds 0,0 to 800,600 give (400,300). Both windows refresh
        /// only when DollyZoom reports a change, and any exception is caught and discarded.
        /// </summary>
        private void GH_NavigationPaneDialog_MouseWheel(object sender, MouseEventArgs e)
        {
            try
            {
                Rectangle bounds = this.Canvas.ClientRectangle;
                int x = Convert.ToInt32(0.5 * (bounds.Left + bounds.Right));
                int y = Convert.ToInt32(0.5 * (bounds.Top + bounds.Bottom));


                MouseEventArgs me2 = new MouseEventArgs(e.Button, e.Clicks, x, y, e.Delta);
                GH_CanvasMouseEvent args = new GH_CanvasMouseEvent(Canvas.Viewport, me2);
                
                
                if (Canvas.Viewport.DollyZoom(args))
                {
                    Canvas.Refresh();
                    this.Refresh();
                }
            }
            catch (Exception)
            {
            }
        }

        private void GH_NavigationPaneDialog_Paint(object sender, PaintEventArgs e)
        {
            if (m_canvas == null)
                return;
            if (m_pane == null)
                return;

            e.Graphics.DrawImage(Pane.Image, 0, 0, Pane.Size.Width, Pane.Size.Height);

            //'Render viewport indicator
            Rectangle view = ViewRegion();
            // Excluding the viewport from the clip makes the 150-alpha white fill dim only the
            // area outside it. The fill overshoots by a pixel on each side so the edges are
            // covered. The clip is reset before the shadow and outline are drawn around the
            // rectangle.
            e.Graphics.ExcludeClip(view);
            SolidBrush dimmer = new SolidBrush(Color.FromArgb(150, Color.White));
            e.Graphics.FillRectangle(dimmer, -1, -1, this.Width + 2, this.Height + 2);
            dimmer.Dispose();
            e.Graphics.ResetClip();

            GH_GraphicsUtil.ShadowRectangle(e.Graphics, view, 10, 50);
            e.Graphics.DrawRectangle(Pens.Black, view);

            //'Render pretty stuff
            Bitmap bmp;
            bmp = Resources.Res_GUI.DragWindow_20x20;
            GH_GraphicsUtil.RenderCenteredIcon(e.Graphics, DragRegion(), bmp);

            if (m_mouseMode == MouseMode.Close)
                bmp = Resources.Res_GUI.Close_Toolbar_Active_20x20;
            else
                bmp = Resources.Res_GUI.Close_Toolbar_20x20;
            GH_GraphicsUtil.RenderCenteredIcon(e.Graphics, CloseRegion(), bmp);
            bmp.Dispose();
            
            // Width-1 and Height-1 are used because a drawn rectangle's outline reaches one pixel
            // past its width and height. Without this, the right and bottom edges would fall
            // outside the window.
            e.Graphics.DrawRectangle(Pens.Black, 0, 0, this.Width - 1, this.Height - 1);
        }

        #endregion
        #region Wrapper Boilerplate

        private IContainer components = null;

        [DebuggerNonUserCode()]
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

        /// <summary>
        /// A borderless, taskbar-less window with a manual start position, so the caller places it.
        /// Double buffering limits flicker during the refreshes that follow each pan move.
        /// </summary>
        [DebuggerStepThrough()]
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new System.Drawing.SizeF(6.0f, 13.0f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(292, 273);
            this.ControlBox = false;
            this.DoubleBuffered = true;
            this.FormBorderStyle = FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "GH_NavigationPaneDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = SizeGripStyle.Hide;
            this.StartPosition = FormStartPosition.Manual;
            this.Text = "Navigation Pane";
            this.ResumeLayout(false);
        }
        #endregion
    }
}
