using System;
using System.ComponentModel;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Collections.Generic;
using System.Linq;
using Grasshopper.GUI.Base;
using Grasshopper.GUI.Canvas;
using Grasshopper.GUI.Canvas.Interaction;
using Grasshopper.Plugin;
using Grasshopper.Kernel.Data;

namespace Grasshopper.GUI.Base
{
    /// <summary>
    /// Defines an in-canvas TextBox for manual text editing.
    /// </summary>
    public abstract class GH_TextBoxInputBase : IGH_ToolstripItemKeyHandler
    {
        #region Members
        /// <summary>
        /// TextBox font. To modify the font, use the <see cref="Font"/> propery.
        /// </summary>
        private Font m_font;

        /// <summary>
        /// Control owning the input panel.
        /// </summary>
        private Control m_ownerControl;
        /// <summary>
        /// Panel on which the TextBox is drawn.
        /// </summary>
        private GH_DoubleBufferedPanel m_inputPanel;
        /// <summary>
        /// TextBox that is drawn when required.
        /// </summary>
        private TextBox m_inputTextBox;

        /// <summary>
        /// Button hover ID.
        /// </summary>
        private int m_buttonHover = -1;

        /// <summary>
        /// Physical bounds of the text editor. It is assumed the bounds are given in
        /// local grasshopper canvas coordinates, meaning that a transform is needed
        /// to translate points to physical positions on screen.
        /// </summary>
        private Rectangle m_bounds;
        #endregion

        #region Constructor
        protected GH_TextBoxInputBase()
        {
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the GDI+ bounds of this text control as drawn in its
        /// parent canvas with the supplied transform.
        /// The bounds must be defined in local canvas coordinates, and will not
        /// change when objects are transformed.
        /// </summary>
        [Browsable(false)]
        public virtual Rectangle Bounds
        {
            get { return m_bounds; }
            set { m_bounds = value; }
        }
        /// <summary>
        /// Required string font. If no font is set, then <see cref="Control.DefaultFont"/>
        /// is used.
        /// </summary>
        public virtual Font Font
        {
            get
            {
                return (m_font == null) ? Control.DefaultFont : m_font;
            }
            set
            {
                m_font = value;
            }
        }

        /// <summary>
        /// True if this text input is currently shown in an input gadget.
        /// </summary>
        public bool IsTextInput
        {
            get
            {
                if (m_inputPanel == null) return false;
                if (m_inputPanel.IsDisposed) return false;
                return true;
            }
        }
        #endregion

        #region Text Box handling
        /// <summary>
        /// Called when the user accepts the text in the input box.
        /// </summary>
        /// <param name="text">Accepted text.</param>
        protected abstract void HandleTextInputAccepted(string text);

        /// <summary>
        /// Hides the textbox used for manual overrides.
        /// </summary>
        public void HideTextInputBox()
        {
            if (m_inputPanel != null && m_inputPanel.IsDisposed)
                m_inputPanel = null;
            if (m_inputTextBox != null && m_inputTextBox.IsDisposed)
                m_inputTextBox = null;

            if (m_inputPanel == null || m_inputTextBox == null) return;

            if (m_inputTextBox != null)
            {
                m_inputTextBox.LostFocus -= TextOverrideLostFocus;
                m_inputTextBox.KeyDown -= TextOverrideKeyDown;
                m_inputTextBox.TextChanged -= TextOverrideTextChanged;
            }
            if (m_inputPanel != null)
            {
                m_inputPanel.MouseLeave -= TextOverridePanelMouseLeave;
                m_inputPanel.MouseMove -= TextOverridePanelMouseMove;
                // Mac hosts receive button presses through MouseDown rather than MouseClick, so
                // the same branch must be used when detaching as when attaching, or the handler
                // stays hooked.
                if (Rhino.Runtime.HostUtils.RunningOnOSX)
                    m_inputPanel.MouseDown -= TextOverridePanelMouseClick;
                else
                    m_inputPanel.MouseClick -= TextOverridePanelMouseClick;
                m_inputPanel.Paint -= TextOverridePanelPaint;
            }

            // This dereference relies on the early return above, which guarantees the panel is
            // non-null here.
            if (m_inputPanel.Parent != null)
            {
                if (m_inputPanel != null) m_inputPanel.Hide();
                if (m_inputPanel != null) m_inputPanel.Parent.Controls.Remove(m_inputPanel);
            }
            // The text box is not cleared here. IsTextInput depends only on the panel, so clearing
            // it is enough to make every later query report no input.
            m_inputPanel = null;

            // Focus goes back to the owner so keyboard input returns to the canvas. Moving focus
            // may raise LostFocus, which calls this method again, but the handlers are already
            // detached by this point.
            if (m_ownerControl != null) m_ownerControl.Select();
        }

        /// <summary>
        /// Shows a textbox for manual override. A panel is placed in the canvas with
        /// a textbox embedded in it.
        /// </summary>
        /// <param name="owner">Parent control that will contain and show the textbox.</param>
        /// <param name="content">Textbox content.</param>
        /// <param name="selectContent">True if all content should be selected by default.</param>
        public void ShowTextInputBox(Control owner, string content, bool selectContent)
        {
            ShowTextInputBox(owner, content, selectContent, true);
        }

        /// <summary>
        /// Shows a textbox for manual override. A panel is placed in the canvas with
        /// a textbox embedded in it.
        /// </summary>
        /// <param name="owner">Parent control that will contain and show the textbox.</param>
        /// <param name="content">Textbox content.</param>
        /// <param name="selectContent">True if all content should be selected by default.</param>
        /// <param name="limitToBoundary">If true, limits the textbox size to the parent's dimensions.</param>
        public void ShowTextInputBox(Control owner, string content, bool selectContent, bool limitToBoundary)
        {
            ShowTextInputBox(owner, content, selectContent, limitToBoundary, new Matrix());
        }

        /// <summary>
        /// Shows a textbox for manual override. A panel is placed in the canvas with
        /// a textbox embedded in it, positioned and scaled by the supplied transform.
        /// </summary>
        /// <param name="owner">Parent control that will contain and show the textbox.</param>
        /// <param name="content">Textbox content.</param>
        /// <param name="selectContent">True if all content should be selected by default.</param>
        /// <param name="limitToBoundary">If true, limits the textbox size to the parent's dimensions.</param>
        /// <param name="transform">Transform from canvas coordinates to control coordinates.</param>
        public void ShowTextInputBox(Control owner, string content, bool selectContent, bool limitToBoundary, Matrix transform)
        {
            // Any earlier panel is torn down first, so at most one input box per instance is live
            // and its handlers are never attached twice.
            HideTextInputBox();
            // The check comes after the hide call, so a null owner still closes an open box before
            // throwing.
            if (owner == null) throw new ArgumentNullException("owner");
            if (content == null) content = string.Empty;
            if (transform == null) transform = new Matrix();

            m_ownerControl = owner;

            // Only the top-left and bottom-right corners are mapped, so a rotating or skewing
            // transform yields an axis-aligned box that does not follow the rotated bounds. With a
            // scale of 2 and offset (10,0), bounds (5,5,20,10) become (20,10)-(60,30).
            PointF[] bounds = new PointF[] { new PointF(Bounds.X, Bounds.Y), new PointF(Bounds.Right, Bounds.Bottom) };
            transform.TransformPoints(bounds);
            Rectangle bx = GH_Convert.ToRectangle(RectangleF.FromLTRB(bounds[0].X, bounds[0].Y, bounds[1].X, bounds[1].Y));

            if (limitToBoundary)
            {
                bx.Intersect(owner.ClientRectangle);
                // When the box lies wholly outside the owner's client area nothing is shown, and
                // the earlier box has already been hidden.
                if (bx.IsEmpty) return;
            }

            m_inputPanel = new GH_DoubleBufferedPanel();
            m_inputPanel.Dock = DockStyle.None;
            m_inputPanel.BorderStyle = BorderStyle.FixedSingle;
            m_inputPanel.SetBounds(bx.X, bx.Y, bx.Width, bx.Height);

            m_inputPanel.BackColor = SystemColors.Window;

            m_inputTextBox = new TextBox();
            m_inputTextBox.Dock = DockStyle.Fill;
            m_inputTextBox.BorderStyle = BorderStyle.None;
            m_inputTextBox.TextAlign = HorizontalAlignment.Center;
            m_inputTextBox.Text = content;
            if (selectContent)
                m_inputTextBox.SelectAll();
            else
                m_inputTextBox.SelectionStart = m_inputTextBox.Text.Length;

            // Elements[0] is the matrix's X scale factor. At exactly 1 the base font is reused;
            // otherwise a scaled copy is made, so a zoom of 1.5 turns a 10pt font into 15pt.
            if (transform.Elements[0] == 1.0f)
            {
                m_inputTextBox.Font = Font;
            }
            else
            {
                float fontSize = Font.SizeInPoints * transform.Elements[0];
                Font fontSized = GH_FontServer.NewFont(Font, fontSize);
                m_inputTextBox.Font = fontSized;
            }

            // The spare height is split so the text line sits vertically centred. A 30px panel
            // with a 20px preferred height gives a top pad of 5 and a bottom pad of 5; an odd gap
            // puts the extra pixel at the bottom. A panel shorter than the text gives negative
            // padding.
            int verticalGap = bx.Height - m_inputTextBox.PreferredHeight;
            int pTop = Convert.ToInt32(Math.Floor(0.5 * verticalGap));
            int pBottom = verticalGap - pTop;

            // The 40px right padding keeps the docked text box clear of the two 20px buttons
            // painted at the panel's right edge.
            m_inputPanel.Padding = new Padding(0, pTop, 40, pBottom);
            m_inputPanel.Controls.Add(m_inputTextBox);
            owner.Controls.Add(m_inputPanel);

            m_inputPanel.MouseLeave += TextOverridePanelMouseLeave;
            m_inputPanel.MouseMove += TextOverridePanelMouseMove;
            if (Rhino.Runtime.HostUtils.RunningOnOSX)
                m_inputPanel.MouseDown += TextOverridePanelMouseClick;
            else
                m_inputPanel.MouseClick += TextOverridePanelMouseClick;
            m_inputPanel.Paint += TextOverridePanelPaint;

            m_inputTextBox.LostFocus += TextOverrideLostFocus;
            m_inputTextBox.KeyDown += TextOverrideKeyDown;
            m_inputTextBox.TextChanged += TextOverrideTextChanged;
            m_inputTextBox.Focus();
        }

        private void TextOverrideLostFocus(object sender, EventArgs e)
        {
            HideTextInputBox();
        }

        private void TextOverrideTextChanged(object sender, EventArgs e)
        {
        }

        private void TextOverrideKeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Return:
                    e.Handled = true;
                    // The text is read before hiding, because hiding removes the box. Hiding also
                    // comes before the callback, so a handler that calls ShowTextInputBox again is
                    // not closed straight away.
                    string text = (sender as TextBox).Text;
                    HideTextInputBox();
                    HandleTextInputAccepted(text);
                    break;
                case Keys.Escape:
                case Keys.Cancel:
                    e.Handled = true;
                    HideTextInputBox();
                    break;
            }
        }
        private void TextOverridePanelMouseLeave(object sender, EventArgs e)
        {
            if (m_buttonHover != -1)
            {
                GH_DoubleBufferedPanel panel = (GH_DoubleBufferedPanel)sender;
                m_buttonHover = -1;
                panel.Invalidate();
            }
        }
        private void TextOverridePanelMouseMove(object sender, MouseEventArgs e)
        {
            // Hover only updates while no mouse button is held, so dragging does not move the
            // highlight.
            if (e.Button == MouseButtons.None)
            {
                Control panel = (Control)sender;
                Rectangle boxL = PanelBox0(panel.ClientRectangle);
                Rectangle boxR = PanelBox1(panel.ClientRectangle);

                if (boxL.Contains(e.Location))
                {
                    if (m_buttonHover != 0)
                    {
                        m_buttonHover = 0;
                        panel.Invalidate();
                    }
                    return;
                }

                if (boxR.Contains(e.Location))
                {
                    if (m_buttonHover != 1)
                    {
                        m_buttonHover = 1;
                        panel.Invalidate();
                    }
                    return;
                }

                if (m_buttonHover != -1)
                {
                    m_buttonHover = -1;
                    panel.Invalidate();
                }
            }
        }
        private void TextOverridePanelPaint(object sender, PaintEventArgs e)
        {
            Control panel = (Control)sender;

            Rectangle boxL = PanelBox0(panel.ClientRectangle);
            Rectangle boxR = PanelBox1(panel.ClientRectangle);

            e.Graphics.Clear(panel.BackColor);

            switch (m_buttonHover)
            {
                case 0:
                    Rectangle rdrL = boxL;
                    // Shrinking by one pixel keeps the outline's right and bottom edges inside the
                    // box, since DrawRectangle draws one pixel wider and taller than the
                    // rectangle.
                    rdrL.Width -= 1;
                    rdrL.Height -= 1;

                    Brush brsL = GH_GraphicsUtil.HighlightBrush();
                    Pen penL = GH_GraphicsUtil.HighlightPen();

                    e.Graphics.FillRectangle(brsL, rdrL);
                    e.Graphics.DrawRectangle(penL, rdrL);

                    brsL.Dispose();
                    penL.Dispose();
                    break;

                case 1:
                    Rectangle rdrR = boxR;
                    rdrR.Width -= 1;
                    rdrR.Height -= 1;

                    Brush brsR = GH_GraphicsUtil.HighlightBrush();
                    Pen penR = GH_GraphicsUtil.HighlightPen();

                    e.Graphics.FillRectangle(brsR, rdrR);
                    e.Graphics.DrawRectangle(penR, rdrR);

                    brsR.Dispose();
                    penR.Dispose();
                    break;
            }

            GH_GraphicsUtil.RenderCenteredIcon(e.Graphics, boxL, Resources.Res_SignalIcons.Error_16x16);
            GH_GraphicsUtil.RenderCenteredIcon(e.Graphics, boxR, Resources.Res_SignalIcons.OK_16x16);
        }

        private void TextOverridePanelMouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // This guards against a click that arrives after the box has already closed, since
                // m_inputPanel would then be null.
                if (!IsTextInput) return;

                Control panel = (Control)sender;

                Rectangle boxL = PanelBox0(panel.ClientRectangle);
                Rectangle boxR = PanelBox1(panel.ClientRectangle);

                if (boxL.Contains(e.Location))
                {
                    KeyEventArgs args = new KeyEventArgs(Keys.Escape);
                    // Controls[0] is the text box, the only child ever added to the panel. Routing
                    // the click through the key handler keeps the button and keyboard paths
                    // identical.
                    TextOverrideKeyDown(m_inputPanel.Controls[0], args);
                }

                // If the cancel branch above hides the box, IsTextInput is not rechecked here. The
                // two boxes do not overlap, so only one branch can run.
                if (boxR.Contains(e.Location))
                {
                    KeyEventArgs args = new KeyEventArgs(Keys.Return);
                    TextOverrideKeyDown(m_inputPanel.Controls[0], args);
                }
            }
        }
        /// <summary>
        /// Box 0 is the rightmost 20px strip, drawn with the Error icon and acting as cancel.
        /// </summary>
        private Rectangle PanelBox0(Rectangle client)
        {
            Rectangle b0 = client;
            b0.Width = 20;
            b0.X = client.Right - 20;
            return b0;
        }
        /// <summary>
        /// Box 1 is the 20px strip just left of box 0, drawn with the OK icon and acting as accept.
        /// A 100px-wide client gives X=80 for box 0 and X=60 for box 1.
        /// </summary>
        private Rectangle PanelBox1(Rectangle client)
        {
            Rectangle b0 = PanelBox0(client);
            b0.X -= b0.Width;
            return b0;
        }
        #endregion

        #region IGH_ToolstripItemKeyHandler Members

        /// <summary>
        /// Accepts canvas edits if TextBox is visible.
        /// </summary>
        public GH_ToolstripItemKeyHandlerResult RespondToEnter()
        {
            if (!IsTextInput) return GH_ToolstripItemKeyHandlerResult.Ignored;

            KeyEventArgs args = new KeyEventArgs(Keys.Return);
            TextOverrideKeyDown(m_inputPanel.Controls[0], args);

            // MaintainMenu is returned even though the box has now closed, signalling that the key
            // was consumed.
            return GH_ToolstripItemKeyHandlerResult.MaintainMenu;
        }
        /// <summary>
        /// Aborts canvas edits if TextBox is visible.
        /// </summary>
        public GH_ToolstripItemKeyHandlerResult RespondToEscape()
        {
            if (!IsTextInput) return GH_ToolstripItemKeyHandlerResult.Ignored;

            KeyEventArgs args = new KeyEventArgs(Keys.Escape);
            TextOverrideKeyDown(m_inputPanel.Controls[0], args);

            return GH_ToolstripItemKeyHandlerResult.MaintainMenu;
        }

        #endregion
    }
}
