/*
 * Shows a floating viewer window that follows one parameter on a Grasshopper canvas and renders
 * its volatile data as two HTML views: one lists each branch path with its item count, the other
 * lists every item per branch. Assigning Canvas subscribes the form to that canvas and its
 * document, and closing or losing the canvas unsubscribes everything by setting Canvas to null.
 * The target parameter is picked either by a mouse-down on the canvas while auto-update is on, or
 * by dragging from the toolbar's target button onto the canvas. Expiry of the parameter only sets
 * m_paramExpired, and the HTML is rebuilt at the document's next SolutionEnd. During canvas
 * post-paint the form draws either a shaded cone from its target button to the parameter, or,
 * while dragging, a white veil with a cut-out around the parameter.
 */
using Eto.Forms;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Special;
using Grasshopper.Kernel.Types;
using Grasshopper.GUI.Canvas;
using Grasshopper.GUI.HTML;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Grasshopper.GUI
{
    /// <summary>
    /// Nothing is attached until the Canvas property is set after construction.
    /// </summary>
    public class GH_ParamViewerForm : Eto.Forms.Form
    {
        /// <summary>
        /// Tracks the canvas's current document; only its SolutionEnd is subscribed.
        /// </summary>
        private GH_Document m_document;
        private Grasshopper.GUI.Canvas.GH_Canvas m_canvas;
        /// <summary>
        /// Set only through Parameter, so the event subscriptions always match the stored
        /// parameter.
        /// </summary>
        private IGH_Param m_param;
        /// <summary>
        /// Set on parameter expiry or a document switch, and consumed by DocumentSolutionEnd, which
        /// then rebuilds the HTML once.
        /// </summary>
        private bool m_paramExpired;
        private bool m_autoUpdate;
        /// <summary>
        /// Guid of the parameter's top-level object; for a parameter owned by a component this is
        /// the component, so deleting the component also clears the viewer.
        /// </summary>
        private Guid m_guid = Guid.Empty;

        #region Constructor + Destructor
        /// <summary>
        /// Focus, size and location handlers go here; the mouse and paint handlers are attached
        /// inside InitializeComponent through the panelToolbar and ToolbarTooltip property setters.
        /// </summary>
        public GH_ParamViewerForm()
        {
            // Grasshopper handlers
            LostFocus += new EventHandler<EventArgs>(GH_ParamViewerForm_Deactivate);
            GotFocus += new EventHandler<EventArgs>(GH_ParamViewerForm_Activated);
            SizeChanged += new EventHandler<EventArgs>(GH_ParamViewerForm_SizeChanged);
            LocationChanged += new EventHandler<EventArgs>(GH_ParamViewerForm_LocationChanged);
            Closing += new EventHandler<System.ComponentModel.CancelEventArgs>(GH_ParamViewerForm_FormClosing);
            InitializeComponent();
        }

        /// <summary>
        /// Setting Canvas to null also nulls Parameter and Document, so no handler from this form
        /// stays on the canvas, parameter or document after closing.
        /// </summary>
        void GH_ParamViewerForm_FormClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            Canvas = null;
        }
        #endregion

        #region Properties
        /// <summary>
        /// The setter moves all canvas subscriptions from the old canvas to the new one and
        /// invalidates both, so the old canvas loses its target drawing and the new one gains it.
        /// </summary>
        public GH_Canvas Canvas
        {
            get { return m_canvas; }
            set
            {
                if (object.ReferenceEquals(m_canvas, value)) return;

                if (m_canvas != null)
                {
                    m_canvas.HandleDestroyed -= CanvasHandleDestroyed;
                    m_canvas.DocumentChanged -= CanvasDocumentChanged;
                    m_canvas.DocumentObjectMouseDown -= CanvasDocumentObjectMouseDown;
                    m_canvas.Document_ObjectsDeleted -= CanvasDocumentObjectDeleted;
                    m_canvas.CanvasPostPaintWidgets -= CanvasPostPaintWidgets;
                    m_canvas.Invalidate();
                }

                m_canvas = value;

                if (m_canvas != null)
                {
                    m_canvas.HandleDestroyed += CanvasHandleDestroyed;
                    m_canvas.DocumentChanged += CanvasDocumentChanged;
                    m_canvas.DocumentObjectMouseDown += CanvasDocumentObjectMouseDown;
                    m_canvas.Document_ObjectsDeleted += CanvasDocumentObjectDeleted;
                    m_canvas.CanvasPostPaintWidgets += CanvasPostPaintWidgets;
                    m_canvas.Invalidate();
                }

                // The target is cleared on every canvas change, because the old parameter belongs
                // to the previous canvas's document.
                Parameter = null;

                if (m_canvas != null)
                    Document = m_canvas.Document;
                else
                    Document = null;
            }
        }

        /// <summary>
        /// Rewires ObjectChanged and SolutionExpired to the new parameter, records its top-level
        /// guid and rebuilds the HTML at once, so a new pick shows data without waiting for a
        /// solution.
        /// </summary>
        private IGH_Param Parameter
        {
            get { return m_param; }
            set
            {
                if (object.ReferenceEquals(m_param, value)) return;

                if (m_param != null)
                {
                    m_param.ObjectChanged -= ParameterObjectChanged;
                    m_param.SolutionExpired -= ParameterSolutionExpired;
                }
                m_param = value;

                if (m_param != null)
                {
                    m_param.ObjectChanged += ParameterObjectChanged;
                    m_param.SolutionExpired += ParameterSolutionExpired;
                }

                if (m_param != null)
                    m_guid = m_param.Attributes.GetTopLevel.InstanceGuid;
                else
                    m_guid = Guid.Empty;

                UpdateUI();
            }
        }
        /// <summary>
        /// Only moves the SolutionEnd subscription; the current Parameter is left unchanged.
        /// </summary>
        private GH_Document Document
        {
            get { return m_document; }
            set
            {
                if (object.ReferenceEquals(m_document, value)) return;

                if (m_document != null)
                    m_document.SolutionEnd -= DocumentSolutionEnd;
                m_document = value;
                if (m_document != null)
                    m_document.SolutionEnd += DocumentSolutionEnd;

                // Forces a rebuild at the next solution end of the new document.
                m_paramExpired = true;
            }
        }
        /// <summary>
        /// When true, canvas mouse-downs retarget the viewer and CurrentMouseMode refuses
        /// OverTarget and DragTarget, so the drag button is inert.
        /// </summary>
        public bool AutoUpdateOnPick
        {
            get { return m_autoUpdate; }
            set { m_autoUpdate = value; }
        }
        #endregion

        #region Ancillary events
        /// <summary>
        /// Detach first so Close runs with no canvas handlers left, then close, because the viewer
        /// cannot outlive its canvas.
        /// </summary>
        void CanvasHandleDestroyed(object sender, EventArgs e)
        {
            Canvas = null;
            Close();
        }
        /// <summary>
        /// Only the document changes; Parameter is kept as it is.
        /// </summary>
        void CanvasDocumentChanged(GH_Canvas sender, GH_CanvasDocumentChangedEventArgs e)
        {
            Document = e.NewDocument;
        }
        void CanvasDocumentObjectMouseDown(object sender, GH_CanvasObjectMouseDownEventArgs e)
        {
            // Whatever e.Object.Parameter yields, null included, becomes the new target.
            if (AutoUpdateOnPick) Parameter = e.Object.Parameter;
        }
        /// <summary>
        /// Stops at the first deleted object whose guid matches the target's top-level guid.
        /// </summary>
        void CanvasDocumentObjectDeleted(object sender, GH_DocObjectEventArgs e)
        {
            foreach (IGH_DocumentObject obj in e.Objects)
            {
                if (obj.InstanceGuid == m_guid)
                {
                    Parameter = null;
                    return;
                }
            }
        }
        /// <summary>
        /// A rename or icon change only needs the toolbar repainted; the data HTML is left alone.
        /// </summary>
        void ParameterObjectChanged(IGH_DocumentObject sender, GH_ObjectChangedEventArgs e)
        {
            panelToolbar.Invalidate();
        }
        void ParameterSolutionExpired(IGH_DocumentObject sender, GH_SolutionExpiredEventArgs e)
        {
            // Rebuilding is deferred to DocumentSolutionEnd, so the HTML shows post-solution data
            // and many expiries in one solution cause a single rebuild.
            m_paramExpired = true;
        }
        void DocumentSolutionEnd(object sender, GH_SolutionEventArgs e)
        {
            if (m_paramExpired)
            {
                m_paramExpired = false;

                UpdateUI();
            }
        }
        #endregion

        #region Canvas Display
        /// <summary>
        /// Paints only on the canvas this form is attached to, and only while it shows the same
        /// document the form tracks.
        /// </summary>
        void CanvasPostPaintWidgets(GH_Canvas sender)
        {
            if (Canvas == null) return;
            if (Document == null) return;
            if (!(sender.IsDocument)) return;
            if (!(object.ReferenceEquals(Document, sender.Document))) return;

            // While dragging the veil highlights the hovered candidate; otherwise the cone links
            // the toolbar button to the current target.
            if (CurrentMouseMode == MouseMode.DragTarget)
                PaintDynamicTarget(sender);
            else
            {
                if (this.HasFocus)
                    PaintStaticTarget(sender);
                else
                    PaintStaticTarget(sender);
            }

        }
        /// <summary>
        /// The button centre is taken from toolbar coordinates to screen and then to canvas client
        /// coordinates, while the parameter bounds go from document space to control pixels through
        /// the viewport, so both end up in the same pixel space.
        /// </summary>
        void PaintStaticTarget(GH_Canvas canvas)
        {
            if (Parameter == null) return;
            if (Document == null) return;
            if (!(object.ReferenceEquals(canvas.Document, Document))) return;

            //Find the radar center in screen space
            Rectangle buttonBounds = TargetButtonRegion;
            // Example: a 281x32 toolbar gives a target button at X 251, Y 2, 28 by 28, so its
            // centre is (265, 16) in toolbar coordinates.
            Point buttonCenter = new Point(Convert.ToInt32(buttonBounds.X + 0.5 * buttonBounds.Width), Convert.ToInt32(buttonBounds.Y + 0.5 * buttonBounds.Height));
            Point buttonCenterScr = panelToolbar.PointToScreen(buttonCenter);
            Point buttonCenterCnv = canvas.PointToClient(buttonCenterScr);

            RectangleF documentBounds = Parameter.Attributes.Bounds;
            switch (Parameter.Kind)
            {
                case GH_ParamKind.input:
                    // Inflation happens in document units before projection, so the margin grows
                    // with canvas zoom.
                    documentBounds.Inflate(2f, 2f);
                    break;
                case GH_ParamKind.output:
                    documentBounds.Inflate(2f, 2f);
                    break;
                case GH_ParamKind.floating:
                    documentBounds.Inflate(0f, 0f);
                    break;
            }
            documentBounds = canvas.Viewport.ProjectRectangle(documentBounds);

            Point boundsCenter = new Point(Convert.ToInt32(documentBounds.X + 0.5 * documentBounds.Width), Convert.ToInt32(documentBounds.Y + 0.5 * documentBounds.Height));
            GraphicsPath path = null;

            // If the window's button sits over the parameter on screen, a cone can't be built, so
            // only the box is filled.
            if (documentBounds.Contains(buttonCenterCnv))
            {
                path = new GraphicsPath();
                path.AddRectangle(documentBounds);
            }
            else
                path = GH_GraphicsUtil.BoxViewCone(buttonCenterCnv, documentBounds);

            // The gradient fades from alpha 220 at the button centre to alpha 50 at the box corner
            // farthest from it.
            PointF farback = GH_GraphicsUtil.BoxFurthestPoint(buttonCenterCnv, documentBounds);

            if (path != null)
            {
                LinearGradientBrush shade = new LinearGradientBrush(buttonCenterCnv, farback, Color.FromArgb(220, Color.HotPink), Color.FromArgb(50, Color.HotPink));
                // TileFlipXY mirrors the gradient past its end point instead of restarting it.
                shade.WrapMode = System.Drawing.Drawing2D.WrapMode.TileFlipXY;
                Matrix oldTransform = canvas.Graphics.Transform;

                canvas.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
                // The path is already in control pixels, so the canvas zoom and pan transform must
                // be removed while drawing and restored afterwards.
                canvas.Graphics.ResetTransform();
                canvas.Graphics.FillPath(shade, path);
                canvas.Graphics.DrawPath(Pens.Maroon, path);
                canvas.Graphics.Transform = oldTransform;

                path.Dispose();
            }
        }
        /// <summary>
        /// Fills the whole client area, grown 5 pixels on each side, with translucent white, except
        /// for the target rectangle, and then frames the target with corner brackets.
        /// </summary>
        void PaintDynamicTarget(GH_Canvas canvas)
        {
            Matrix old = canvas.Graphics.Transform;

            canvas.Graphics.ResetTransform();
            Rectangle origin = canvas.ClientRectangle;
            origin.Inflate(5, 5);

            Region cover = new Region(origin);
            Rectangle target = Rectangle.Empty;

            if (Parameter != null)
            {
                RectangleF bounds = Parameter.Attributes.Bounds;
                // Here inflation is applied after projection, so the margin stays 2 screen pixels
                // at any zoom.
                target = GH_Convert.ToRectangle(canvas.Viewport.ProjectRectangle(bounds));
                switch (Parameter.Kind)
                {
                    case GH_ParamKind.input:
                        target.Inflate(2, 2);
                        break;
                    case GH_ParamKind.output:
                        target.Inflate(2, 2);
                        break;
                    case GH_ParamKind.floating:
                        target.Inflate(0, 0);
                        break;
                }
                cover.Exclude(target);
            }

            SolidBrush fade = new SolidBrush(Color.FromArgb(180, Color.White));
            canvas.Graphics.FillRegion(fade, cover);
            fade.Dispose();
            cover.Dispose();

            if (Parameter != null)
            {
                canvas.Graphics.DrawRectangle(Pens.Black, target);
                Pen thickpen = new Pen(Color.Black, 3);
                int marker = 6;
                // Brackets sit 4 pixels outside the target with 6-pixel arms; for a target with
                // left 100 and top 50 the top-left bracket runs (102,46) to (96,46) to (96,52).
                int left = target.Left - 4;
                int right = target.Right + 4;
                int top = target.Top - 4;
                int bottom = target.Bottom + 4;

                canvas.Graphics.DrawLines(thickpen,
                    new Point[]{
                        new Point(left + marker, top),
                        new Point(left, top),
                        new Point(left, top + marker)
                    }
                    );
                canvas.Graphics.DrawLines(thickpen,
                    new Point[]{
                        new Point(right - marker, top),
                        new Point(right, top),
                        new Point(right, top + marker)
                    }
                    );
                canvas.Graphics.DrawLines(thickpen,
                    new Point[]{
                        new Point(left + marker, bottom),
                        new Point(left, bottom),
                        new Point(left, bottom - marker)
                    }
                    );
                canvas.Graphics.DrawLines(thickpen,
                    new Point[]{
                        new Point(right - marker, bottom),
                        new Point(right, bottom),
                        new Point(right, bottom - marker)
                    }
                    );

                thickpen.Dispose();

            }

            canvas.Graphics.Transform = old;

        }
        void InvalidateCanvas()
        {

            if (Canvas != null) Canvas.Invalidate();
        }
        /// <summary>
        /// Moving or resizing the form moves the target button on screen, so the cone origin must
        /// be redrawn; without a parameter nothing is drawn.
        /// </summary>
        void GH_ParamViewerForm_LocationChanged(object sender, EventArgs e)
        {
            if (Parameter == null) return;

            InvalidateCanvas();
        }
        void GH_ParamViewerForm_SizeChanged(object sender, EventArgs e)
        {
            if (Parameter == null) return;

            InvalidateCanvas();
        }
        /// <summary>
        /// Focus changes also trigger a canvas repaint.
        /// </summary>
        void GH_ParamViewerForm_Activated(object sender, EventArgs e)
        {
            InvalidateCanvas();
        }
        void GH_ParamViewerForm_Deactivate(object sender, EventArgs e)
        {
            InvalidateCanvas();
        }
        #endregion

        #region UI Code
        /// <summary>
        /// Hover and drag state of the toolbar, which drives highlights, the cursor and canvas
        /// painting.
        /// </summary>
        private MouseMode m_mousemode = MouseMode.None;
        private Bitmap m_iconUpdate = Grasshopper.Resources.Res_CanvasToolbar.AutoUpdate_24x24;
        private Bitmap m_iconTargetActive = Grasshopper.Resources.Res_CanvasToolbar.Target_24x24;
        private Bitmap m_iconTargetInactive = Grasshopper.Resources.Res_CanvasToolbar.TargetInactive_24x24;

        /// <summary>
        /// The setter clamps the requested mode, returns when nothing changes, and otherwise
        /// repaints the toolbar and swaps the cursor.
        /// </summary>
        MouseMode CurrentMouseMode
        {
            get { return m_mousemode; }
            set
            {
                if (AutoUpdateOnPick)
                {
                    // With auto-update on, hover and drag over the target button are turned into
                    // None, so neither a highlight nor a drag can start.
                    if (value == MouseMode.OverTarget) value = MouseMode.None;
                    if (value == MouseMode.DragTarget) value = MouseMode.None;
                }

                if (m_mousemode == value) return;
                m_mousemode = value;

                panelToolbar.Invalidate();

                if (m_mousemode == MouseMode.DragTarget)
                    Instances.CursorServer.AttachCursor(panelToolbar, "GH_Target");
                else
                    Instances.CursorServer.ResetCursor(panelToolbar);
            }
        }
        /// <summary>
        /// With no parameter both web views are loaded with empty HTML.
        /// </summary>
        void UpdateUI()
        {
            panelToolbar.Invalidate();

            if (m_param == null)
            {
                HtmlTopo.LoadHtml(string.Empty);
                HtmlData.LoadHtml(string.Empty);
            }
            else
            {
                HtmlTopo.LoadHtml(TopoHtml());
                HtmlData.LoadHtml(DataHtml());
            }
        }
        /// <summary>
        /// Precondition: m_param is non-null, which UpdateUI ensures. For three branches the text
        /// is "Data with 3 branches", then one block per branch with the path and "N = " plus that
        /// branch's item count.
        /// </summary>
        private string TopoHtml()
        {
            GH_HtmlWriter html = new GH_HtmlWriter();
            GH_CssConstants css = new GH_CssConstants();
            html.Title = "Grasshopper Parameter topology";

            if (m_param.VolatileData == null)
            {
                html.WriteDivStart(css.BlockContent);
                html.WriteText("null data", css.TextFaintCheat);
                html.WriteDivEnd();
            }
            else
            {
                int numpaths = m_param.VolatileData.PathCount;

                html.WriteDivStart(css.BlockContent);
                switch (numpaths)
                {
                    case 0: html.WriteText("Data with no branches"); break;
                    case 1: html.WriteText("Data with 1 branch"); break;
                    default: html.WriteText(string.Format("Data with {0} branches", m_param.VolatileData.PathCount)); break;
                }
                html.WriteDivEnd();


                // With zero paths the loop body never runs, so only the heading is written.
                for (int i = 0; i <= numpaths - 1; i++)
                {
                    GH_Path path = m_param.VolatileData.Path(i);
                    IList branch = m_param.VolatileData.Branch(i);

                    html.WriteDivStart(css.BlockContent);
                    html.WriteText(path.ToString(), GH_HtmlTextProperties.Code);
                    html.WriteSpanStart(css.TextFaintCheat);
                    html.WriteText(" N =  " + branch.Count.ToString(), GH_HtmlTextProperties.Code);
                    html.WriteSpanEnd();
                    html.WriteDivEnd();
                }

            }

            return html.ComposeHTMLDocument(css.Default, css.Text);
        }
        /// <summary>
        /// Same precondition as TopoHtml. Each branch gets a header with its path, an ordered list
        /// of its items and a separator; a null VolatileData yields a document with only its title.
        /// </summary>
        private string DataHtml()
        {
            GH_HtmlWriter html = new GH_HtmlWriter();
            GH_CssConstants css = new GH_CssConstants();

            html.Title = "Grasshopper Parameter data";

            if (m_param.VolatileData != null)
            for (int i = 0; i <= m_param.VolatileData.PathCount - 1; i++)
            {
                GH_Path path = m_param.VolatileData.Path(i);
                // Looks the branch up by its path, whereas TopoHtml uses the index.
                IList branch = m_param.VolatileData.Branch(path);
                html.WriteDivStart(css.BlockSection);
                html.WriteText("data path: ", css.TextParagraph, css.TextFaintCheat);
                html.WriteText(path.ToString(), css.TextParagraph);
                html.WriteDivEnd();

                html.WriteDivStart(css.BlockContent, css.Text, css.TextMonospace);
                html.WriteOrderedListStart(0, css.BlockListTight);
                foreach (object raw in branch)
                {
                    if (raw == null)
                        html.WriteListItem("<null>", css.TextFaintCheat);
                    else
                    {
                        // Every non-null item must implement IGH_Goo, or this cast throws
                        // InvalidCastException.
                        IGH_Goo goo = (IGH_Goo)raw;
                        html.WriteListItem(goo.ToString());
                    }
                }
                html.WriteListEnd();
                html.WriteDivEnd();
                html.WriteDivStart(css.BlockSeparator);
                html.WriteDivEnd();
            }

            return html.ComposeHTMLDocument(css.Default, css.Text);
        }
        /// <summary>
        /// The auto-update button is the target square moved left by its own width plus 2; with the
        /// target at X 251 and width 28 it starts at X 221.
        /// </summary>
        Rectangle UpdateButtonRegion
        {
            get
            {
                Rectangle checkbox = TargetButtonRegion;
                checkbox.X -= checkbox.Width + 2;
                return checkbox;
            }
        }
        /// <summary>
        /// A square at the right end of the toolbar whose side equals the toolbar height, shrunk by
        /// 2 on every side: a 281x32 toolbar gives X 251, Y 2, 28x28.
        /// </summary>
        Rectangle TargetButtonRegion
        {
            get
            {
                Rectangle button = panelToolbar.ClientRectangle;
                button.X = button.Right - button.Height;
                button.Width = button.Height;
                button.Inflate(-2, -2);
                return button;
            }
        }
        /// <summary>
        /// UpdateButton and OverTarget mean hovering those buttons; DragTarget means a drag from
        /// the target button is in progress.
        /// </summary>
        private enum MouseMode
        {
            None,
            UpdateButton,
            OverTarget,
            DragTarget
        }
        /// <summary>
        /// The mode has already been set by hover in panelToolbar_MouseMove, so a click acts on
        /// whichever button the mouse was last seen over.
        /// </summary>
        void panelToolbar_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            switch (e.Button)
            {
                case System.Windows.Forms.MouseButtons.Left:
                    switch (CurrentMouseMode)
                    {
                        case MouseMode.UpdateButton:
                            AutoUpdateOnPick = !AutoUpdateOnPick;

                            panelToolbar.Invalidate();
                            break;
                        case MouseMode.OverTarget:

                            // A drag needs a canvas to pick from.
                            if (Canvas == null) return;
                            CurrentMouseMode = MouseMode.DragTarget;

                            InvalidateCanvas();
                            break;
                    }

                    break;
            }
        }
        /// <summary>
        /// Without buttons pressed, the hover mode is chosen by hit-testing the update button
        /// first, then the target button. With the left button held during a drag, the object under
        /// the cursor on the canvas becomes the target.
        /// </summary>
        void panelToolbar_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            switch (e.Button)
            {
                case System.Windows.Forms.MouseButtons.None:
                    if (UpdateButtonRegion.Contains(e.Location))
                    {
                        CurrentMouseMode = MouseMode.UpdateButton;
                    }
                    else if (TargetButtonRegion.Contains(e.Location))
                    {
                        CurrentMouseMode = MouseMode.OverTarget;
                    }
                    else
                    {
                        CurrentMouseMode = MouseMode.None;
                    }

                    break;
                case System.Windows.Forms.MouseButtons.Left:
                    switch (CurrentMouseMode)
                    {
                        case MouseMode.DragTarget:
                            if (Canvas == null) return;
                            if (Canvas.IsDocument == false) return; //Wait for a while for the canvas to become a document canvas

                            // WinForms keeps sending moves to the toolbar while the button is held
                            // after a press on it, so the cursor's global position is read and
                            // converted to canvas coordinates.
                            Instances.CursorServer.AttachCursor(panelToolbar, "GH_Target");

                            //Calculate the mouse position in the canvas
                            Point screen = System.Windows.Forms.Cursor.Position;
                            Point client = Canvas.PointToClient(screen);

                            Console.WriteLine(string.Format("Mouse: {0}, Canvas: {1}, Bounds: {2}", screen, client, Bounds));
                            //Exclude form-area
                            if (Bounds.Contains(new Eto.Drawing.Point(screen.X, screen.Y))) return;

                            if (Canvas.ClientRectangle.Contains(client))
                            {
                                // Unprojects into document space before picking with the
                                // attributes filter.
                                PointF point = Canvas.Viewport.UnprojectPoint(client);
                                GH_RelevantObjectData obj = Canvas.Document.RelevantObjectAtPoint(point, GH_RelevantObjectFilter.Attributes);
                                IGH_Param param = null;
                                // Hovering empty canvas or a non-parameter object sets the target
                                // to null.
                                if (obj != null && obj.Parameter != null) param = obj.Parameter;

                                // Refresh repaints synchronously, only when the target changes, so
                                // the veil cut-out follows the cursor.
                                if (!(object.ReferenceEquals(Parameter, param)))
                                {
                                    Parameter = param;
                                    Canvas.Refresh();
                                }
                            }

                            break;
                    }

                    break;
            }
        }
        /// <summary>
        /// Releasing ends the drag and keeps whatever was last hovered as the target; the canvas is
        /// always invalidated so the veil is removed.
        /// </summary>
        void panelToolbar_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            switch (e.Button)
            {
                case System.Windows.Forms.MouseButtons.Left:
                    if (CurrentMouseMode == MouseMode.DragTarget)
                    {
                        CurrentMouseMode = MouseMode.None;
                    }

                    break;
            }

            if (Canvas != null)
                Canvas.Invalidate();
        }
        /// <summary>
        /// Leaving the toolbar drops any hover highlight.
        /// </summary>
        void panelToolbar_MouseLeave(object sender, EventArgs e)
        {
            CurrentMouseMode = MouseMode.None;
        }
        /// <summary>
        /// The update button always has a tooltip; the target tooltip shows only in OverTarget
        /// mode, which auto-update never allows.
        /// </summary>
        void ToolbarTooltip_PopulateTooltip(object sender, GH_TooltipDisplayEventArgs e)
        {

            if (UpdateButtonRegion.Contains(e.Point))
            {
                e.Icon = m_iconUpdate;
                e.Title = "Auto Update";
                e.Text = "When checked, this viewer will automatically" + Environment.NewLine + "switch to a new target on every Mouse-Down event.";
            }

            if (TargetButtonRegion.Contains(e.Point))
            {
                if (CurrentMouseMode == MouseMode.OverTarget)
                {
                    e.Icon = m_iconTargetActive;
                    e.Title = "Assign Target";
                    e.Text = "Click+Drag from here to assign a new target parameter";
                }
            }
        }
        #endregion

        #region Painting code
        /// <summary>
        /// Drawn in order: background, parameter info or message, hover highlight, persistent
        /// auto-update highlight, then both icons on top.
        /// </summary>
        void panelToolbar_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            e.Graphics.Clear(panelToolbar.BackColor);

            if (m_param == null) PaintNoParamMessage(e.Graphics);
            else PaintParamInfo(e.Graphics);

            switch (CurrentMouseMode)
            {
                case MouseMode.OverTarget:

                    GH_GraphicsUtil.RenderHighlightBox(e.Graphics, TargetButtonRegion, 0);

                    break;
                case MouseMode.DragTarget:

                    GH_GraphicsUtil.RenderHighlightBox(e.Graphics, TargetButtonRegion, 0);

                    break;

                case MouseMode.UpdateButton:

                    GH_GraphicsUtil.RenderHighlightBox(e.Graphics, UpdateButtonRegion, 0, false, true);

                    break;
            }

            //Update must actively be turned on
            if (AutoUpdateOnPick)
                GH_GraphicsUtil.RenderHighlightBox(e.Graphics, UpdateButtonRegion, 0);

            GH_GraphicsUtil.RenderCenteredIcon(e.Graphics, UpdateButtonRegion, m_iconUpdate);

            //If update is active, then show the crossmark.
            if (AutoUpdateOnPick)
                GH_GraphicsUtil.RenderCenteredIcon(e.Graphics, TargetButtonRegion, m_iconTargetInactive);
            else
                GH_GraphicsUtil.RenderCenteredIcon(e.Graphics, TargetButtonRegion, m_iconTargetActive);

        }
        /// <summary>
        /// The message is centred in the space from 5 pixels inside the left edge to 5 pixels left
        /// of the update button.
        /// </summary>
        void PaintNoParamMessage(Graphics graphics)
        {
            Font font = GH_FontServer.NewFont(panelToolbar.Font.FontFamily, 8f, FontStyle.Italic);
            Rectangle messageBounds = Rectangle.FromLTRB(
                panelToolbar.ClientRectangle.Left + 5,
                panelToolbar.ClientRectangle.Top,
                UpdateButtonRegion.Left - 5,
                panelToolbar.ClientRectangle.Bottom);

            graphics.TextRenderingHint = GH_TextRenderingConstants.GH_CrispText;
            graphics.DrawString("No parameter loaded", font, SystemBrushes.ControlDarkDark, messageBounds, GH_TextRenderingConstants.CenterCenter);

            font.Dispose();
        }
        /// <summary>
        /// A 28-pixel column holds the 24-pixel parameter icon with 4 pixels of padding, and the
        /// parameter's PathName fills the rest of the work area.
        /// </summary>
        void PaintParamInfo(Graphics graphics)
        {
            Rectangle workArea = Rectangle.FromLTRB(
                panelToolbar.ClientRectangle.Left + 5,
                panelToolbar.ClientRectangle.Top,
                UpdateButtonRegion.Left - 5,
                panelToolbar.ClientRectangle.Bottom);

            //Paint the icon
            Rectangle iconArea = workArea;
            iconArea.Width = 28;//24 + 4
            GH_GraphicsUtil.RenderCenteredIcon(graphics, iconArea, m_param.Icon_24x24);

            //Paint the text
            Rectangle textArea = workArea;
            textArea.X += 28;
            textArea.Width -= 28;
            graphics.TextRenderingHint = GH_TextRenderingConstants.GH_CrispText;
            graphics.DrawString(m_param.Attributes.PathName, panelToolbar.Font, SystemBrushes.ControlDarkDark, textArea, GH_TextRenderingConstants.NearCenter);
        }
        #endregion



        /// <summary>
        /// Builds a vertical splitter with Data in Panel1 and Topology in Panel2; Panel2 is fixed,
        /// so resizing the window changes only the data view. The toolbar panel is wrapped for Eto
        /// as the first row above the splitter.
        /// </summary>
        private void InitializeComponent()
        {
            this.splitContent = new Eto.Forms.Splitter();
            this.HtmlTopo = new Eto.Forms.WebView();
            this.TopoLabel = new Eto.Forms.Label();
            this.HtmlData = new Eto.Forms.WebView();
            this.DataLabel = new Eto.Forms.Label();
            this.panelToolbar = new Grasshopper.GUI.GH_DoubleBufferedPanel();
            this.ToolbarTooltip = new GH_TooltipComponent();
            this.splitContent.Orientation = Eto.Forms.Orientation.Vertical;
            this.splitContent.Panel1MinimumSize = 22;
            this.splitContent.Panel2MinimumSize = 22;
            this.splitContent.Position = 165;
            this.splitContent.FixedPanel = SplitterFixedPanel.Panel2;
            this.HtmlTopo.BrowserContextMenuEnabled = false;
            this.HtmlTopo.Size = new Eto.Drawing.Size(279, 140);
            this.TopoLabel.Text = "Topology";
            this.TopoLabel.VerticalAlignment = VerticalAlignment.Bottom;
            this.TopoLabel.TextAlignment = Eto.Forms.TextAlignment.Center;
            this.HtmlData.BrowserContextMenuEnabled = false;
            this.HtmlData.Size = new Eto.Drawing.Size(279, 371);
            this.DataLabel.Text = "Data";
            this.DataLabel.VerticalAlignment = VerticalAlignment.Bottom;
            this.DataLabel.TextAlignment = Eto.Forms.TextAlignment.Center;
            this.panelToolbar.Dock = DockStyle.Top;
            this.panelToolbar.Location = new System.Drawing.Point(0, 0);
            this.panelToolbar.Name = "panelToolbar";
            this.panelToolbar.Size = new System.Drawing.Size(281, 32);
            this.panelToolbar.TabIndex = 2;
            this.ToolbarTooltip.Tag = null;
            this.ToolbarTooltip.Target = this.panelToolbar;
            this.MinimumSize = new Eto.Drawing.Size(150, 200);
            this.Title = "Data Viewer";
            this.Minimizable = false;
            this.Maximizable = false;
            this.splitContent.Panel1 = new TableLayout { Rows = { DataLabel, HtmlData } };
            this.splitContent.Panel2 = new TableLayout { Rows = { TopoLabel, HtmlTopo } };
            this.Content = new TableLayout { Rows = {
                EtoExtensions.ToEto(panelToolbar),
                splitContent
            }
            };

        }

        /// <summary>
        /// The setter moves the mouse and paint handlers from any old panel to the new one, so
        /// assigning the field in InitializeComponent is what connects the toolbar's input.
        /// </summary>
        internal GH_DoubleBufferedPanel panelToolbar
        {
            get { return withEventsField_panelToolbar; }
            set
            {
                if (withEventsField_panelToolbar != null)
                {
                    withEventsField_panelToolbar.MouseDown -= panelToolbar_MouseDown;
                    withEventsField_panelToolbar.MouseMove -= panelToolbar_MouseMove;
                    withEventsField_panelToolbar.MouseUp -= panelToolbar_MouseUp;
                    withEventsField_panelToolbar.MouseLeave -= panelToolbar_MouseLeave;
                    withEventsField_panelToolbar.Paint -= panelToolbar_Paint;
                }
                withEventsField_panelToolbar = value;
                if (withEventsField_panelToolbar != null)
                {
                    withEventsField_panelToolbar.MouseDown += panelToolbar_MouseDown;
                    withEventsField_panelToolbar.MouseMove += panelToolbar_MouseMove;
                    withEventsField_panelToolbar.MouseUp += panelToolbar_MouseUp;
                    withEventsField_panelToolbar.MouseLeave += panelToolbar_MouseLeave;
                    withEventsField_panelToolbar.Paint += panelToolbar_Paint;
                }
            }
        }
        private GH_DoubleBufferedPanel withEventsField_panelToolbar;
        /// <summary>
        /// The setter moves the PopulateTooltip handler the same way, which connects
        /// ToolbarTooltip_PopulateTooltip.
        /// </summary>
        internal GH_TooltipComponent ToolbarTooltip
        {
            get { return withEventsField_ToolbarTooltip; }
            set
            {
                if (withEventsField_ToolbarTooltip != null)
                {
                    withEventsField_ToolbarTooltip.PopulateTooltip -= ToolbarTooltip_PopulateTooltip;
                }
                withEventsField_ToolbarTooltip = value;
                if (withEventsField_ToolbarTooltip != null)
                {
                    withEventsField_ToolbarTooltip.PopulateTooltip += ToolbarTooltip_PopulateTooltip;
                }
            }
        }
        private GH_TooltipComponent withEventsField_ToolbarTooltip;

        internal Eto.Forms.Splitter splitContent;
        internal Eto.Forms.WebView HtmlData;
        internal Eto.Forms.WebView HtmlTopo;
        internal Eto.Forms.Label DataLabel;
        internal Eto.Forms.Label TopoLabel;
    }
}
