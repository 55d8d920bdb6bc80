/*
 * One row of a named-view drop-down menu: an apply icon at the left, the view's name in italics in
 * the middle and a delete icon at the right. View, Document and Canvas are set by whoever builds
 * the menu, and without a view the row draws no name or icons. Mouse movement records which icon
 * is under the cursor in m_hover and repaints only when that changes, and painting uses it to
 * highlight apply or show the active delete image. A left press on apply sets the view onto
 * Canvas. A left press on delete takes the row's host out of the parent menu and removes the view
 * from the document's view list.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel;
using Grasshopper.Properties;
using Rhino.Runtime;


namespace Grasshopper.GUI
{
    public class GH_NamedViewMenuItem: GH_DoubleBufferedPanel
    {
        #region Custom Elements
        /// <summary>
        /// Static, so every row draws with the same three images.
        /// </summary>
        private static Bitmap m_delete0 = Resources.Res_GUI.LayoutDeleteInactive_20x20;
        private static Bitmap m_delete1 = Resources.Res_GUI.LayoutDeleteActive_20x20;
        private static Bitmap m_apply = Resources.Res_MainMenu.NamedView_20x20;

        private GH_NamedView m_view;
        private GH_Document m_document;
        private GH_Canvas m_canvas;

        private enum Element
        {
            None,
            Apply,
            Delete
        }
        private Element m_hover = Element.None;
        #endregion
        public GH_NamedViewMenuItem() : base()
        {


            MouseDown += GH_LayoutMenuItem_MouseDown;
            MouseMove += GH_DocumentMdiItem_MouseMove;
            MouseLeave += GH_DocumentMdiItem_MouseLeave;
            MouseEnter += GH_DocumentMdiItem_MouseEnter;

            // On macOS the press handler is also attached to MouseUp.
            if (HostUtils.RunningOnOSX)
            {
                MouseUp += GH_LayoutMenuItem_MouseDown;
            }
        }

        #region Public Properties
        public GH_NamedView View
        {
            get
            {
                return m_view;
            }
            set
            {
                m_view = value;
            }
        }

        public GH_Document Document
        {
            get
            {
                return m_document;
            }
            set
            {
                m_document = value;
            }
        }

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
        #endregion

        #region UI Events
        /// <summary>
        /// Entering or leaving resets the hover state and repaints, so no icon stays highlighted
        /// once the cursor is off the row.
        /// </summary>
        private void GH_DocumentMdiItem_MouseEnter(System.Object sender, System.EventArgs e)
        {
            m_hover = Element.None;
            this.Invalidate();
        }

        private void GH_DocumentMdiItem_MouseLeave(System.Object sender, System.EventArgs e)
        {
            m_hover = Element.None;
            this.Invalidate();
        }

        /// <summary>
        /// Invalidates only when m_hover changes, so moving within one region causes no repaint.
        /// </summary>
        private void GH_DocumentMdiItem_MouseMove(object sender, MouseEventArgs e)
        {
            if (ApplyRegion.Contains(e.Location))
            {
                if (m_hover != Element.Apply)
                {
                    m_hover = Element.Apply;
                    this.Invalidate();
                }
                return;
            }
            else if (DeleteRegion.Contains(e.Location))
            {
                if (m_hover != Element.Delete)
                {
                    m_hover = Element.Delete;
                    this.Invalidate();
                }
                return;
            }
            else
            {
                if (m_hover != Element.None)
                {
                    m_hover = Element.None;
                    this.Invalidate();
                }
            }
        }

        private void GH_LayoutMenuItem_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            
            if (e.Button == MouseButtons.Left)
            {
                if (ApplyRegion.Contains(e.Location))
                {
                    
                    // Needs both View and Canvas; if either is unset, a click on apply does
                    // nothing.
                    if (View != null && Canvas != null)
                        View.SetToViewport(Canvas, 300);
                    return;
                }
                else if (DeleteRegion.Contains(e.Location))
                {
                    
                    //'############################################3
                    //'          The Delete Button             ###
                    //'############################################
                    try
                    {
                        // Finds the ToolStripControlHost that wraps this row and removes it. The
                        // break is required because removing from Items while the foreach
                        // continues would throw. If the parent is missing or is not a drop-down
                        // menu, the exception is swallowed and the view is still removed from the
                        // document below.
                        ToolStripDropDownMenu mnu = (ToolStripDropDownMenu)this.Parent;
                        foreach (ToolStripItem itm in mnu.Items)
                        {
                            if ((itm is ToolStripControlHost))
                            {
                                ToolStripControlHost host = (ToolStripControlHost)itm;
                                if (object.ReferenceEquals(host.Control, this))
                                {
                                    mnu.Items.Remove(host);
                                    break;
                                }
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }

                    
                    // The view is removed from the document even when the menu row could not be
                    // removed.
                    if (View != null && Document != null)
                        Document.Properties.ViewList.Remove(View);

                    
                }
            }
        }

        public Rectangle ApplyRegion
        {
            get
            {
                Rectangle bounds = this.ClientRectangle;
                bounds.X = bounds.X + 1;
                bounds.Width = 20;
                return bounds;
            }
        }

        public Rectangle DeleteRegion
        {
            get
            {
                Rectangle bounds = this.ClientRectangle;
                bounds.X = bounds.Right - 22;
                bounds.Width = 20;
                return bounds;
            }
        }

        /// <summary>
        /// For a row 200 pixels wide, apply covers x 1 to 21 and delete covers 178 to 198. The
        /// label gets 23 to 176 between them, a 2-pixel gap on each side, full height.
        /// </summary>
        public Rectangle LabelRegion
        {
            get
            {
                Rectangle buttonA = this.ApplyRegion;
                Rectangle buttonB = this.DeleteRegion;
                Rectangle all = this.ClientRectangle;

                return Rectangle.FromLTRB(buttonA.Right + 2, all.Top, buttonB.Left - 2, all.Bottom);
            }
        }

        #endregion

        #region Rendering events
        /// <summary>
        /// All drawing happens in the background pass. On Windows the row is cleared first. The
        /// name, apply icon and delete icon follow. A hovered apply gets a highlight box shrunk one
        /// pixel top and bottom, and a hovered delete shows its active image.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            if (HostUtils.RunningOnWindows)
                e.Graphics.Clear(this.BackColor);

            if (m_view == null)
                return;

            e.Graphics.TextRenderingHint = GH_TextRenderingConstants.GH_CrispText;

            e.Graphics.SmoothingMode = SmoothingMode.HighQuality;
            e.Graphics.InterpolationMode = InterpolationMode.NearestNeighbor;

            SolidBrush textCol = new SolidBrush(this.ForeColor);
            Font font = GH_FontServer.NewFont(this.Font, FontStyle.Italic);
            e.Graphics.DrawString(View.Name, font, textCol, LabelRegion, GH_TextRenderingConstants.NearCenter);
            textCol.Dispose();
            font.Dispose();

            if (m_hover == Element.Apply)
            {
                Rectangle box = this.ApplyRegion;
                box.Inflate(0, -1);
                GH_GraphicsUtil.RenderHighlightBox(e.Graphics, box, 0);
            }
            GH_GraphicsUtil.RenderCenteredIcon(e.Graphics, this.ApplyRegion, m_apply);

            if (m_hover == Element.Delete)
            {
                GH_GraphicsUtil.RenderCenteredIcon(e.Graphics, this.DeleteRegion, m_delete1);
            }
            else
            {
                GH_GraphicsUtil.RenderCenteredIcon(e.Graphics, this.DeleteRegion, m_delete0);
            }
        }

        /// <summary>
        /// Left empty so that the base paint, and with it the Paint event, does not run after the
        /// background pass.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
        }
        #endregion
    }
}
