/*
 * A WinForms base control that overlays an inline text editor on itself: a panel holding a
 * borderless text box plus OK and cancel buttons drawn as 20-pixel panels. While inactive, the
 * panel sits off-screen, but the text box still takes focus whenever the control is entered, so
 * typing fills it and its first non-empty text activates the overlay. Subclasses override
 * Input_Supply to seed the text, Input_Parse to colour it and Input_Assign to commit it. Enter,
 * the OK button or the text box losing focus commit the text; Escape, the cancel button or the
 * control losing focus close the overlay without committing.
 */
using System.Windows.Forms;
using Grasshopper.GUI;
using System.Drawing;
using Grasshopper.Resources;
using System;
using System.ComponentModel;
using Rhino.Runtime;

namespace Grasshopper.GUI
{
    public class GH_TextInputBaseControl : UserControl
    {
        /// <summary>
        /// Static, so every instance shares these two icons, drawn centered on the OK and cancel
        /// panels.
        /// </summary>
        private static Bitmap m_iconOK = Res_SignalIcons.OK_16x16;
        private static Bitmap m_iconCC = Res_SignalIcons.Error_16x16;

        private bool m_showOnKeyDown = true;
        private bool m_showOnDoubleClick = true;

        /// <summary>
        /// Border style to restore on hide; it is captured at Load and again on each show, because
        /// the overlay removes the border while active.
        /// </summary>
        private BorderStyle m_borderStyleCache;
        /// <summary>
        /// Single source of truth for the overlay state; FixInputPanelLayout and both paint
        /// handlers branch on it.
        /// </summary>
        private bool m_activeTextInput;

        private IContainer components;
        internal Panel panelInput;
        internal TextBox textboxInput;
        internal GH_DoubleBufferedPanel panelCancel;
        internal GH_DoubleBufferedPanel panelOK;

        public GH_TextInputBaseControl() : base()
        {
            this.Leave += this.GH_TextInputBaseControl_Leave;
            this.Enter += this.GH_TextInputBaseControl_Enter;
            this.MouseDoubleClick += this.GH_TextInputBaseControl_MouseDoubleClick;
            this.EnabledChanged += this.GH_TextInputBaseControl_EnabledChanged;
            this.ClientSizeChanged += this.GH_TextInputBaseControl_ClientSizeChanged;
            this.Load += this.GH_TextInputBaseControl_Load;

            this.InitializeComponent();

            // Selectable lets the control take focus, which raises Enter, which in turn hands
            // focus to the hidden text box.
            this.SetStyle(ControlStyles.Selectable, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.UserPaint, true);

            // Parks the input panel left of the client area (x -100, width 10), out of sight but
            // still able to host the focused text box.
            this.panelInput.Left = -100;
            this.panelInput.Width = 10;
        }

        private void GH_TextInputBaseControl_Load(object sender, EventArgs e)
        {
            this.m_borderStyleCache = this.BorderStyle;
        }

        [Browsable(false)]
        public bool IsTextInputActive
        {
            get { return this.m_activeTextInput; }
        }

        [Category("Text Input"), DisplayName("Show on KeyDown"), Description("Show the text input override on keydown events")]
        public bool ShowTextInputOnKeyDown
        {
            get { return this.m_showOnKeyDown; }
            set { this.m_showOnKeyDown = value; }
        }

        [Category("Text Input"), DisplayName("Show on DoubleClick"), Description("Show the text input override on double click events")]
        public bool ShowTextInputOnDoubleClick
        {
            get { return this.m_showOnDoubleClick; }
            set { this.m_showOnDoubleClick = value; }
        }

        #region default implementation
        protected virtual void Input_Assign(string text)
        {
        }
        protected virtual bool Input_Parse(string text)
        {
            return true;
        }
        protected virtual string Input_Supply()
        {
            return string.Empty;
        }
        #endregion

        /// <summary>
        /// Sizes the overlay to match m_activeTextInput; callers must set that flag before calling.
        /// </summary>
        private void FixInputPanelLayout()
        {
            if(this.IsTextInputActive)
            {
                Rectangle ui = this.ClientRectangle;
                this.panelInput.SetBounds(ui.X, ui.Y, ui.Width, ui.Height);
                this.panelOK.Width = 20;
                this.panelCancel.Width = 20;

                Rectangle rec = this.panelInput.ClientRectangle;
                this.textboxInput.Left = rec.Left;
                // The text box fills the space left of the right-docked OK panel; e.g. a 215-wide
                // panel client area puts OK at 175, so the text box gets width 175.
                this.textboxInput.Width = this.panelOK.Left - rec.Left;
                this.textboxInput.Height = rec.Height;

                // Centers the text box vertically by its actual height, which a single-line
                // TextBox may keep below rec.Height; e.g. Top 0, Height 26 and a 13-high box give
                // floor(13 - 6.5) = 6.
                this.textboxInput.Top = Convert.ToInt32(Math.Floor(rec.Top + (0.5 * rec.Height) - (textboxInput.Height * 0.5)));
            }
            else
            {
                Rectangle rec = this.ClientRectangle;
                this.panelInput.SetBounds(-100, rec.Y, 10, rec.Height);
                // Clearing raises TextChanged, but its zero-length guard returns early, so this
                // does not reactivate the overlay.
                this.textboxInput.Clear();
            }

            this.Invalidate();
        }
        protected void ShowTextInput()
        {
            if (this.IsTextInputActive)
                return;

            this.m_activeTextInput = true;

            // Re-caches the border in case it changed after Load, then drops it so the overlay
            // covers the whole client area.
            this.m_borderStyleCache = this.BorderStyle;
            this.BorderStyle = System.Windows.Forms.BorderStyle.None;

            this.FixInputPanelLayout();
            if (HostUtils.RunningOnOSX) textboxInput.Focus();
        }
        /// <summary>
        /// Only closes the overlay; committing callers must call Input_Assign before this, since
        /// the layout step clears the text.
        /// </summary>
        protected void HideTextInput()
        {
            if (!this.IsTextInputActive)
                return;

            this.m_activeTextInput = false;

            this.BorderStyle = this.m_borderStyleCache;

            this.FixInputPanelLayout();
        }

        #region events
        private void GH_TextInputBaseControl_ClientSizeChanged(object sender, EventArgs e)
        {
            this.FixInputPanelLayout();
        }

        private void panelOK_Paint(object sender, PaintEventArgs e)
        {
            if (!IsTextInputActive)
                return;

            Rectangle rec = panelOK.ClientRectangle;
            // Shrinks the rectangle by one pixel because DrawRectangle outlines width+1 by
            // height+1 pixels, which would otherwise clip the right and bottom edges.
            rec.Width--;
            rec.Height--;

            // Hover is found from the live cursor position, not stored state; MouseEnter and
            // MouseLeave only invalidate so this check runs again.
            Point mo = panelOK.PointToClient(Cursor.Position);
            if (panelOK.ClientRectangle.Contains(mo))
            {
                Pen p = GH_GraphicsUtil.HighlightPen();
                Brush b = GH_GraphicsUtil.HighlightBrush();

                e.Graphics.FillRectangle(b, rec);
                e.Graphics.DrawRectangle(p, rec);
                p.Dispose();
                b.Dispose();
            }
            else
            {
                e.Graphics.Clear(this.panelInput.BackColor);
            }

            GH_GraphicsUtil.RenderCenteredIcon(e.Graphics, this.panelOK.ClientRectangle, m_iconOK);
        }

        private void panelCancel_Paint(object sender, PaintEventArgs e)
        {
            if (!this.IsTextInputActive)
                return;

            Rectangle rec = panelCancel.ClientRectangle;
            rec.Width--;
            rec.Height--;

            Point mo = panelCancel.PointToClient(Cursor.Position);
            if (panelCancel.ClientRectangle.Contains(mo))
            {
                Pen p = GH_GraphicsUtil.HighlightPen();
                Brush b = GH_GraphicsUtil.HighlightBrush();

                e.Graphics.FillRectangle(b, rec);
                e.Graphics.DrawRectangle(p, rec);
                p.Dispose();
                b.Dispose();
            }
            else
            {
                e.Graphics.Clear(this.panelInput.BackColor);
            }

            GH_GraphicsUtil.RenderCenteredIcon(e.Graphics, this.panelCancel.ClientRectangle, m_iconCC);
        }

        /// <summary>
        /// Repaints the host control so any drawing that depends on the text box's focus stays
        /// current.
        /// </summary>
        private void textboxInput_GotFocus(object sender, EventArgs e)
        {
            this.Invalidate();
        }
        private void textboxInput_LostFocus(object sender, EventArgs e)
        {
            this.Invalidate();
        }

        private void GH_TextInputBaseControl_EnabledChanged(object sender, EventArgs e)
        {
            textboxInput.Enabled = this.Enabled;
        }

        private void GH_TextInputBaseControl_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (!this.Enabled)
                return;
            if (this.IsTextInputActive)
                return;

            if (this.ShowTextInputOnDoubleClick && e.Button == MouseButtons.Left)
            {
                // Setting Text raises TextChanged first: with non-empty text and
                // ShowTextInputOnKeyDown on, that handler already shows and colours the input, so
                // the ShowTextInput call below returns early. Otherwise the call below is what
                // activates it.
                textboxInput.Text = Input_Supply();
                textboxInput.SelectAll();

                ShowTextInput();
            }
        }
        private void GH_TextInputBaseControl_Enter(object sender, EventArgs e)
        {
            // Forwards focus so keystrokes reach the text box even while its panel is parked
            // off-screen.
            textboxInput.Focus();
        }
        private void GH_TextInputBaseControl_Leave(object sender, EventArgs e)
        {
            // Closes without Input_Assign, so leaving the control discards the edit unless the
            // text box's own Leave already committed it.
            HideTextInput();
        }

        private void textboxInput_Leave(object sender, EventArgs e)
        {
            if (this.IsTextInputActive)
            {
                // Commits on focus loss, then hides; the active guard keeps the off-screen box
                // from committing when inactive.
                Input_Assign(textboxInput.Text);
                this.HideTextInput();
            }
        }

        private void panelOK_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                this.Input_Assign(textboxInput.Text);
                this.HideTextInput();
            }
        }
        private void panelOK_MouseEnter(object sender, EventArgs e)
        {
            this.panelOK.Invalidate();
        }
        private void panelOK_MouseLeave(object sender, EventArgs e)
        {
            this.panelOK.Invalidate();
        }

        /// <summary>
        /// Cancel just hides; FixInputPanelLayout then clears the typed text.
        /// </summary>
        private void panelCancel_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
                this.HideTextInput();
        }
        private void panelCancel_MouseEnter(object sender, EventArgs e)
        {
            this.panelCancel.Invalidate();
        }
        private void panelCancel_MouseLeave(object sender, EventArgs e)
        {
            this.panelCancel.Invalidate();
        }

        private void textboxInput_TextChanged(object sender, EventArgs e)
        {
            if (!this.ShowTextInputOnKeyDown)
                return;
            if (textboxInput.TextLength == 0)
                return;
            // The first non-empty text, typed or assigned, opens the overlay.
            if (!this.IsTextInputActive)
                this.ShowTextInput();

            // Input_Parse only picks the colour (red for invalid); every commit path still calls
            // Input_Assign, whatever it returned.
            if (this.Input_Parse(textboxInput.Text))
                textboxInput.ForeColor = this.ForeColor;
            else
                textboxInput.ForeColor = Color.FromArgb(200, 0, 0);
        }

        private void textboxInput_KeyDown(object sender, KeyEventArgs e)
        {
            // Keys typed while inactive fall through untouched, so Escape and Enter act only on an
            // open overlay.
            if (!this.IsTextInputActive)
                return;

            switch (e.KeyCode)
            {
                case Keys.Escape:
                    this.HideTextInput();
                    break;
                case Keys.Enter:
                    this.Input_Assign(textboxInput.Text);
                    this.HideTextInput();
                    break;
            }
        }
        #endregion

        #region designer
        [System.Diagnostics.DebuggerNonUserCode]
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing && this.components != null)
                    this.components.Dispose();
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        /// <summary>
        /// Designer layout; the constructor and FixInputPanelLayout later override the input
        /// panel's position and width.
        /// </summary>
        private void InitializeComponent()
        {
            this.panelInput = new Panel();
            this.panelOK = new GH_DoubleBufferedPanel();
            this.panelCancel = new GH_DoubleBufferedPanel();
            this.textboxInput = new TextBox();

            this.textboxInput.GotFocus += this.textboxInput_GotFocus;
            this.textboxInput.LostFocus += this.textboxInput_LostFocus;
            this.textboxInput.Leave += this.textboxInput_Leave;
            this.textboxInput.TextChanged += this.textboxInput_TextChanged;
            this.textboxInput.KeyDown += this.textboxInput_KeyDown;

            this.panelCancel.Paint += this.panelCancel_Paint;
            this.panelCancel.MouseDown += this.panelCancel_MouseDown;
            this.panelCancel.MouseEnter += this.panelCancel_MouseEnter;
            this.panelCancel.MouseLeave += this.panelCancel_MouseLeave;

            this.panelOK.Paint += this.panelOK_Paint;
            this.panelOK.MouseDown += this.panelOK_MouseDown;
            this.panelOK.MouseEnter += this.panelOK_MouseEnter;
            this.panelOK.MouseLeave += this.panelOK_MouseLeave;

            this.panelInput.SuspendLayout();
            this.SuspendLayout();

            this.panelInput.BackColor = SystemColors.Window;
            this.panelInput.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelInput.Controls.Add(this.panelOK);
            this.panelInput.Controls.Add(this.panelCancel);
            this.panelInput.Controls.Add(this.textboxInput);
            this.panelInput.Location = new Point(35, 13);
            this.panelInput.Name = "panelInput";
            this.panelInput.Size = new Size(217, 28);
            this.panelInput.TabIndex = 0;

            this.panelOK.Dock = DockStyle.Right;
            this.panelOK.Location = new Point(175, 0);
            this.panelOK.Name = "panelOK";
            this.panelOK.Size = new Size(20, 26);
            this.panelOK.TabIndex = 2;

            this.panelCancel.Dock = DockStyle.Right;
            this.panelCancel.Location = new Point(195, 0);
            this.panelCancel.Name = "panelCancel";
            this.panelCancel.Size = new Size(20, 26);
            this.panelCancel.TabIndex = 1;

            this.textboxInput.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textboxInput.Location = new Point(3, 3);
            this.textboxInput.Name = "textboxInput";
            this.textboxInput.Size = new Size(111, 13);
            this.textboxInput.TabIndex = 0;
            this.textboxInput.TextAlign = HorizontalAlignment.Center;

            this.AutoScaleDimensions = new SizeF(6f, 13f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.panelInput);
            this.DoubleBuffered = true;
            this.Name = "GH_TextInputBaseControl";
            this.Size = new Size(298, 64);

            this.panelInput.ResumeLayout(false);
            this.panelInput.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
