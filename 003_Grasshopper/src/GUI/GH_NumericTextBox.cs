using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

using Grasshopper.Kernel.Expressions;

namespace Grasshopper.GUI
{
    /// <summary>
    /// Defines a customized numerical input field.
    /// </summary>
    public class GH_NumericTextBox : UserControl, IGH_Embeddable
    {
        #region Base
#pragma warning restore 1591

        /// <summary>
        /// Creates a new numeric input field.
        /// </summary>
        public GH_NumericTextBox()
        {
            // Handlers are attached before InitializeComponent, so the size and enabled handlers
            // already run while the designer code builds the child controls.
            this.FontChanged += GH_NumericTextBox_FontChanged;
            this.EnabledChanged += GH_NumericTextBox_EnabledChanged;
            this.SizeChanged += GH_NumericTextBox_SizeChanged;
            InitializeComponent();
        }

        #region Events
        /// <summary>
        /// Defines an event argument that is used when the control's value changes.
        /// </summary>
        public class GH_ValueChangedEventArgs : EventArgs
        {
            /// <summary></summary>
            protected double m_newval;
            /// <summary></summary>
            protected double m_oldval;
            /// <summary></summary>
            protected bool m_final;

            /// <summary>
            /// Initializes a new arguments object with a <paramref name="newval"/> and <paramref name="oldval"/>.
            /// </summary>
            /// <param name="newval">New value of the input field.</param>
            /// <param name="oldval">Old value of the input field.</param>
            /// <param name="final">True if the value change was final.</param>
            public GH_ValueChangedEventArgs(double newval, double oldval, bool final)
            {
                m_newval = newval;
                m_oldval = oldval;
                m_final = final;
            }

            /// <summary>
            /// New value of the input field.
            /// </summary>
            public double NewValue
            {
                get { return m_newval; }
            }
            /// <summary>
            /// Old value of the input field.
            /// </summary>
            public double OldValue
            {
                get { return m_oldval; }
            }

            /// <summary>
            /// True if the value change was final.
            /// </summary>
            public bool IsFinal
            {
                get { return m_final; }
            }
        }

        /// <summary>
        /// Defines the delegate for value change event handlers. A value change event handler
        /// receives an event message each time the <see cref="Value"/> property changes.
        /// </summary>
        public delegate void ValueChangedEventHandler(GH_NumericTextBox sender, GH_ValueChangedEventArgs e);

        /// <summary>
        /// Occurs when the value of the <see cref="Value"/> property changes.
        /// </summary>
        public event ValueChangedEventHandler ValueChanged;
        /// <summary>
        /// Raises the <see cref="E:ValueChanged"/> event.
        /// </summary>
        /// <param name="newvalue"></param>
        /// <param name="oldvalue"></param>
        /// <param name="final"></param>
        public void OnValueChanged(double newvalue, double oldvalue, bool final)
        {
            if (ValueChanged != null)
                ValueChanged(this, new GH_ValueChangedEventArgs(newvalue, oldvalue, final));
        }

        #region OnStartScroll
        /// <summary>
        /// Defines the delegate for an event which is raised when the numeric field is entering into
        /// scroll/drag mode.
        /// </summary>
        /// <param name="sender">The object sending the event.</param>
        public delegate void OnScrollStartEventHandler(GH_NumericTextBox sender);

        /// <summary>
        /// Occurs when the numeric field enters scroll or drag mode.
        /// </summary>
        public event OnScrollStartEventHandler OnScrollStart;
        #endregion

        #region OnScrollEnd
        /// <summary>
        /// Defines the delegate for an event which is raised when the numeric field
        /// exits scroll/drag mode.
        /// </summary>
        /// <param name="sender">The object sending the event.</param>
        public delegate void OnScrollEndEventHandler(GH_NumericTextBox sender);

        /// <summary>
        /// Occurs when the numeric field finishes a scroll or drag operation.
        /// </summary>
        public event OnScrollEndEventHandler OnScrollEnd;
        #endregion
        #endregion
        #region Properties



        #region DisplayStrings
        /// <summary>
        /// String that will be suffixed to every number in the input field.
        /// This can be for instance the unit system of the document.
        /// </summary>
        public string Suffix
        {
            get { return m_suffix; }
            set
            {
                if (value == null)
                    m_suffix = string.Empty;
                else
                    m_suffix = value;
                
                FormatTextBox();
            }
        }
        /// <summary>
        /// String that will be prefixed to every number in the input field.
        /// This can be for instance the currency symbol of the system.
        /// </summary>
        public string Prefix
        {
            get { return m_prefix; }
            set
            {
                if (value == null)
                    m_prefix = string.Empty;
                else
                    m_prefix = value;

                FormatTextBox();
            }
        }
        #endregion
        #region Values
        /// <summary>
        /// Gets or sets the value of this input field. Note that the <see cref="Value"/>
        /// property is subject to limiting criteria, specified by <see cref="LowerLimit"/>
        /// an <see cref="UpperLimit"/>. If the value of this property is set to a number outside
        /// of the specified limits it will automatically be snapped to be within limits.
        /// </summary>
        [Category("Numeric Properties")]
        public double Value
        {
            get { return (double)m_value; }
            set
            {
                // The incoming value is rounded to 10 decimals before clamping, so binary noise
                // such as 0.30000000000000004 compares equal to a stored 0.3 and raises no change
                // event.
                value = Math.Round(value, 10);
                // Clamping applies the upper limit first and the lower limit last, so if the
                // limits ever cross, the lower limit wins.
                value = Math.Min(value, (double)m_upper_limit);
                value = Math.Max(value, (double)m_lower_limit);

                // An unchanged value only reformats the text, which restores the display after an
                // unparsable or out-of-range entry, and raises no event.
                if ((double)m_value == value)
                {
                    FormatTextBox();
                    return;
                }

                decimal oldvalue = m_value;
                // The value is stored as decimal so repeated increments such as 0.1 add up
                // exactly; conversion throws OverflowException for NaN, infinity or magnitudes
                // beyond the decimal range.
                m_value = Convert.ToDecimal(value);

                // During a drag the scroll handler repaints the panel itself, so it is skipped
                // here.
                if (!m_scroll_mode)
                    RefreshScrollPanel();

                FormatTextBox();

                // Every change made through this setter is reported as final, including each step
                // of a drag.
                OnValueChanged(value, (double)oldvalue, true);
            }
        }

        /// <summary>
        /// Gets or sets the lowest valid value for the <see cref="Value"/> property.
        /// </summary>
        [Category("Numeric Properties")]
        public double LowerLimit
        {
            get { return (double)m_lower_limit; }
            set
            {
                m_lower_limit = Convert.ToDecimal(value);
                // Reassigning Value re-clamps it against the new limit and raises ValueChanged if
                // it moved.
                Value = Math.Max(Value, (double)m_lower_limit);
            }
        }
        /// <summary>
        /// Gets or sets the largest valid value for the <see cref="Value"/> property.
        /// </summary>
        [Category("Numeric Properties")]
        public double UpperLimit
        {
            get { return (double)m_upper_limit; }
            set
            {
                m_upper_limit = Convert.ToDecimal(value);
                Value = Math.Min(Value, (double)m_upper_limit);
            }
        }

        /// <summary>
        /// Ensures numeric field property validity. If the value will exceed the specified limits
        /// the value will be snapped to be within the specified limits.
        /// </summary>
        /// <param name="l_limit">Lower limit for the <see cref="Value"/> property.</param>
        /// <param name="u_limit">Upper limit for the <see cref="Value"/> property.</param>
        /// <param name="v_value">Value for the <see cref="Value"/> property.</param>
        public void Set(double l_limit, double u_limit, double v_value)
        {
            // The limits are stored in ascending order whatever order they are given in, so
            // Set(10, 0, 5) gives the range 0 to 10.
            m_lower_limit = Convert.ToDecimal(Math.Min(l_limit, u_limit));
            m_upper_limit = Convert.ToDecimal(Math.Max(l_limit, u_limit));
            // Both limits are stored before the value is assigned, so the value is clamped only
            // once against the final range.
            Value = v_value;
        }

        /// <summary>
        /// Gets or sets the number of decimal places that will be displayed in the number input field.
        /// This setting only applies to displayed numbers and in no way limits the parsing of text
        /// into new values. Decimals is limited to the range 0 to 16.
        /// </summary>
        [Category("Appearance")]
        public int Decimals
        {
            get { return m_decimals; }
            set
            {
                value = Math.Max(value, 0);
                value = Math.Min(value, 16);

                // Formatting and repainting are skipped when the clamped count is unchanged.
                if (m_decimals == value) return;
                m_decimals = value;

                FormatTextBox();
                RefreshScrollPanel();
            }
        }

        /// <summary>
        /// Gets or sets the width in pixels of the scroll panel.
        /// </summary>
        [Category("Appearance")]
        public int ScrollWidth
        {
            get { return m_scroll_width; }
            set
            {
                m_scroll_width = value;
                LayoutControl();
            }
        }
        #endregion
        #region Damping/Method
        /// <summary>
        /// Gets the increment to use during scroll/drag operations.
        /// </summary>
        [Category("Numeric Properties")]
        public double ScrollIncrement
        {
            get { return (double)m_scroll_increment; }
            set { m_scroll_increment = Convert.ToDecimal(value); }
        }
        /// <summary>
        /// Gets or sets the damping factor used during drag/scroll operations. This defines
        /// how much the cursor has to be pulled in order to result in a full increment.
        /// The damping value is limited to the range 1 to 100.
        /// </summary>
        public int ScrollDamping
        {
            get { return m_scroll_damping; }
            set
            {
                value = Math.Max(value, 1);
                value = Math.Min(value, 100);
                m_scroll_damping = value;
            }
        }

        /// <summary>
        /// Gets or sets the scroll function used during scroll/drag operations.
        /// </summary>
        [Category("Numeric Properties")]
        public GH_Scroll_Method ScrollMethod
        {
            get { return m_scroll_method; }
            set { m_scroll_method = value; }
        }
        #endregion
        #endregion

        protected int m_scroll_width = 16;
        #region Scrolling

        #region Events
        /// <summary>
        /// Returns True if the numeric input field is in "drag/scroll" mode.
        /// </summary>
        public bool InScrollMode
        {
            get { return m_scroll_mode; }
        }

        /// <summary>
        /// Gets a value indicating whether the user has begun dragging the location 
        /// of the cursor.
        /// </summary>
        public bool ScrollingHasBegun
        {
            get { return m_scroll_begun; }
        }

        /// <summary>
        /// Gets the value that was preset when scroll/drag mode was entered.
        /// </summary>
        public double PreScrollValue
        {
            get { return (double)m_prescroll_value; }
        }

        /// <summary>
        /// Gets a value indicating whether the current scroll operation is increasing
        /// outside the start value.
        /// </summary>
        public bool ScrollingUpwards
        {
            get { return m_scroll_upwards; }
        }
        #endregion

        #endregion

        private void pnlScroll_Paint(object sender, PaintEventArgs e)
        {
            #region Parameters
            Rectangle bounds = pnlScroll.ClientRectangle;
            int midX = bounds.Left + bounds.Width / 2;
            int midY = bounds.Top + bounds.Height / 2;
            // Arrow positions sit a quarter of the height from the centre, for example at 5 and 15
            // on a 20-pixel panel.
            int upperY = midY - midY / 2;
            int lowerY = midY + midY / 2;
            #endregion
            #region Draw Button

            if (InScrollMode)
            {
                ControlPaint.DrawButton(e.Graphics, bounds, ButtonState.Pushed);
            }
            else
            {
                if (Enabled)
                    ControlPaint.DrawButton(e.Graphics, bounds, ButtonState.Normal);
                else
                    ControlPaint.DrawButton(e.Graphics, bounds, ButtonState.Inactive);
            }

            if (!InScrollMode && Enabled)
            {
                SolidBrush brush_highlight = new SolidBrush(Color.FromArgb(100, SystemColors.Highlight));
                switch (ScrollMouseRelation)
                {
                    case GH_ScrollMouseRelation.Top:
                        e.Graphics.FillRectangle(brush_highlight, 0, 0, bounds.Width, midY);
                        break;
                    case GH_ScrollMouseRelation.Bottom:
                        e.Graphics.FillRectangle(brush_highlight, 0, midY, bounds.Width, midY);
                        break;
                }
                brush_highlight.Dispose();
            }

            #endregion
            if (!Enabled)
                return;

            #region Scroll Icon
            if (this.ScrollingHasBegun)
            {
                Rectangle bounds_icon = bounds;
                bounds_icon.Inflate(-1, -1);
                TextureBrush textureBrush = new TextureBrush(Grasshopper.Resources.Res_GUI.Scroll_12x12, WrapMode.Tile);
                // The tiled texture shifts by a quarter of the cursor's vertical travel since the
                // press, so the icon appears to roll with the drag.
                textureBrush.TranslateTransform(0, 0.25f * (Cursor.Position.Y - m_prescroll_pixel));
                e.Graphics.FillRectangle(textureBrush, bounds_icon);
                textureBrush.Dispose();
            }
            else
            {
                // Image 1 is the up arrow and image 0 the down arrow, matching the key names set
                // in InitializeComponent.
                imgScrollIcons.Draw(e.Graphics, midX - 3, upperY - 1, 6, 3, 1);
                imgScrollIcons.Draw(e.Graphics, midX - 3, lowerY - 3, 6, 3, 0);
            }
            #endregion
        }

        #region Operational Properties
        protected int m_scroll_damping = 5;
        protected GH_Scroll_Method m_scroll_method = GH_Scroll_Method.linear;
        #endregion

        #region Scroll/Drag

        private void pnlScroll_MouseDown(object sender, MouseEventArgs e)
        {
            switch (e.Button)
            {
                case MouseButtons.Left:

                    // A press only arms drag mode, and the value is recorded as the base for the
                    // whole drag; nothing changes until the mouse moves or is released.
                    m_scroll_mode = true;
                    m_scroll_begun = false;
                    m_scroll_upwards = false;
                    m_scroll_fast = false;
                    m_prescroll_value = m_value;
                    m_prescroll_pixel = Cursor.Position.Y;
                    m_mouse_relation = GH_ScrollMouseRelation.Both;
                    RefreshScrollPanel();
                    // Moving focus to the text box makes a later Leave reparse the text.
                    txtContent.Focus();

                    return;

                case MouseButtons.Right:
                    break;
            }
        }

        private void pnlScroll_MouseUp(object sender, MouseEventArgs e)
        {
            m_scroll_mode = false;
            m_scroll_upwards = false;
            m_scroll_fast = false;
            m_prescroll_pixel = 0;
            // The pre-scroll value is reset to the current value so the next drag starts from
            // here.
            m_prescroll_value = m_value;
            m_mouse_relation = GH_ScrollMouseRelation.None;

            // A press and release without movement counts as a click: the upper half steps up and
            // the lower half steps down by one increment, limited as usual.
            if (m_scroll_begun)
            {
                // After a drag, the cursor is put back at the panel centre because the drag may
                // have wrapped it across the screen.
                Cursor.Position = pnlScroll.PointToScreen(new Point(pnlScroll.Width / 2, pnlScroll.Height / 2));
                m_scroll_begun = false;
                if (OnScrollEnd != null) OnScrollEnd(this);
            }
            else if (e.Y < pnlScroll.ClientRectangle.Height / 2)
            {
                Value += (double)m_scroll_increment;
            }
            else
            {
                Value -= (double)m_scroll_increment;
            }

            RefreshScrollPanel();
        }

        private void pnlScroll_MouseMove(object sender, MouseEventArgs e)
        {
            if (m_scroll_mode)
            {
                // With the none method, a move starts no drag and ScrollingHasBegun stays false,
                // so the release is treated as a click.
                if (ScrollMethod == GH_Scroll_Method.none) return;

                if (!m_scroll_begun)
                {
                    m_scroll_begun = true;
                    if (OnScrollStart != null) OnScrollStart(this);
                }

                // The value comes from total cursor travel since the press, not from the last
                // step, so it never drifts; integer division truncates toward zero, so with a
                // damping of 5, a 12-pixel upward pull gives 2 increments.
                int nPinch = Convert.ToInt32((m_prescroll_pixel - Cursor.Position.Y) / m_scroll_damping);
                decimal inc = new decimal(1);

                if (m_scroll_fast)
                    inc *= new decimal(10);

                decimal oldval = m_value;
                // The new value is the base plus the number of damped steps times the increment,
                // so moving back to the start pixel restores the starting value.
                decimal newval = m_prescroll_value + nPinch * m_scroll_increment * inc;
                m_scroll_upwards = newval > oldval;

                

                if (oldval == newval)
                {
                    RefreshScrollPanel();
                    return;
                }
                else Value = (double)newval;

                // When the clamp stops the value at a limit, the cursor is not wrapped, so
                // dragging past a limit does not keep gaining distance.
                if (Value == (double)oldval)
                {
                    RefreshScrollPanel();
                    return;
                }

                var screen = Screen.FromPoint(Cursor.Position);
                var bounds = screen.Bounds;

                // Within 5 pixels of a screen edge, the cursor jumps to the opposite edge and the
                // base pixel shifts by the same amount, less 15, so the drag can continue past the
                // edge.
                if (Cursor.Position.Y < (bounds.Top + 5))
                {
                    int off = 5 - Math.Abs(Cursor.Position.Y - (bounds.Top));
                    m_prescroll_pixel += bounds.Height - 15;
                    Cursor.Position = new Point(Cursor.Position.X, bounds.Bottom - (10 + off));
                }
                else if (Cursor.Position.Y > (bounds.Bottom - 5))
                {
                    int off = 5 - Math.Abs(Cursor.Position.Y - (bounds.Bottom));
                    m_prescroll_pixel -= bounds.Height - 15;
                    Cursor.Position = new Point(Cursor.Position.X, bounds.Top + (10 - off));
                }
            }
            else if (e.Y < pnlScroll.ClientRectangle.Height / 2)
                ScrollMouseRelation = GH_ScrollMouseRelation.Top;
            else
                ScrollMouseRelation = GH_ScrollMouseRelation.Bottom;

            RefreshScrollPanel();
        }

        private void pnlScroll_MouseEnter(object sender, EventArgs e)
        {
        }

        private void pnlScroll_MouseLeave(object sender, EventArgs e)
        {
            ScrollMouseRelation = GH_ScrollMouseRelation.None;
        }

        private GH_ScrollMouseRelation m_mouse_relation;
        /// <summary>
        /// Defines if the mouse pointer is in the upper half of the scroll panel
        /// or in the lower half.
        /// </summary>
        public enum GH_ScrollMouseRelation
        {
            None = 0,
            Top = 1,
            Bottom = 2,
            Both = 3
        }
        /// <summary>
        /// Gets a value indicating whether the mouse pointer is over the upper or lower
        /// halves of the scroll panel.
        /// </summary>
        public GH_ScrollMouseRelation ScrollMouseRelation
        {
            get { return m_mouse_relation; }
            set
            {
                // Assigning the same value does not repaint, so every mouse move can set it
                // cheaply.
                if (m_mouse_relation == value)
                    return;

                m_mouse_relation = value;
                RefreshScrollPanel();
            }
        }

        #endregion
        #region Text Entry
        private void txtContent_Enter(object sender, EventArgs e)
        {
            this.InvokeGotFocus(this, e);
        }

        private void txtContent_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                // Return commits the text and selects it so the next entry replaces it.
                case Keys.Return:
                    ParseTextBox();
                    txtContent.SelectAll();
                    return;
            }
        }

        private void txtContent_Leave(object sender, EventArgs e)
        {
            ParseTextBox();
        }
        #endregion
        #region Public Properties

        private void GH_NumericTextBox_SizeChanged(object sender, EventArgs e)
        {
            LayoutControl();
        }

        private void GH_NumericTextBox_EnabledChanged(object sender, EventArgs e)
        {
            RefreshScrollPanel();
            txtContent.Enabled = Enabled;
            pnlScroll.Enabled = Enabled;
        }

        private void GH_NumericTextBox_FontChanged(object sender, EventArgs e)
        {
            txtContent.Font = this.Font;
        }

        public void PrepareForCommit()
        {
            ParseTextBox();
        }

        public void PrepareForCancel()
        {
            // The limits are widened to include the default so it is never clamped away; the
            // reparse then writes the formatted default back.
            Set(Math.Min(LowerLimit, m_default), Math.Max(UpperLimit, m_default), m_default);
            ParseTextBox();
        }

        public void SetDefault(double num)
        {
            // The limits are widened when needed so the default fits inside them; m_default is
            // stored only afterwards.
            Set(Math.Min(LowerLimit, num), Math.Max(UpperLimit, num), num);
            m_default = num;
        }
        private double m_default;
        #endregion

        #region Engine



        protected void LayoutControl()
        {
            // The scroll panel fills the right edge; the text box takes the remaining width and is
            // centred vertically.
            pnlScroll.SetBounds(ClientRectangle.Right - m_scroll_width,
              ClientRectangle.Top, m_scroll_width, ClientRectangle.Height);

            txtContent.SetBounds(ClientRectangle.Left,
              (ClientRectangle.Height - txtContent.Height) / 2,
              pnlScroll.Left, txtContent.Height);
        }

        protected string FormatNumber(double num)
        {
            string formater = string.Format("{{0:N{0}}}", m_decimals);
            return string.Format(formater, num);
        }

        protected void FormatTextBox()
        {
            // The Value is shown through FormatNumber, so Decimals sets the displayed precision.
            txtContent.Text = string.Format("{0}{1}{2}", m_prefix, FormatNumber(Value), m_suffix);
            txtContent.Refresh();
        }

        protected string TrimPrefix(string s)
        {
            if (string.IsNullOrEmpty(m_prefix)) return s;
            // Prefix and suffix are removed without regard to case, and only when present, so text
            // typed without them also parses.
            if (!s.StartsWith(m_prefix, StringComparison.OrdinalIgnoreCase)) return s;
            return s.Substring(m_prefix.Length);
        }
        protected string TrimSuffix(string s)
        {
            if (string.IsNullOrEmpty(m_suffix)) return s;
            if (!s.EndsWith(m_suffix, StringComparison.OrdinalIgnoreCase)) return s;
            return s.Substring(0, s.Length - m_suffix.Length);
        }

        protected double ParseString(string s)
        {
            double num = double.NaN;
            // A plain number using the current culture's format is accepted first; anything else
            // goes to the expression parser.
            if (double.TryParse(s, out num))
                return num;

            try
            {
                // Any failure in rewriting or evaluating is treated as unparsable and yields NaN.
                string str_num = Grasshopper.Kernel.Expressions.GH_ExpressionSyntaxWriter.RewriteAll(s);
                GH_ExpressionParser parser = new GH_ExpressionParser();
                var res = parser.Evaluate(str_num);
                if (res.IsNumeric) return res._Double;
            }
            catch (Exception)
            {
            }

            return double.NaN;
        }

        protected void ParseTextBox()
        {
            string s = txtContent.Text;
            s = TrimPrefix(s);
            s = TrimSuffix(s);

            double num = ParseString(s);
            // Unparsable text leaves Value untouched and the text stays as typed until the next
            // format.
            if (double.IsNaN(num))
                return;

            Value = num;
        }

        /// <summary>
        /// Redraws the scroll panel.
        /// </summary>
        public void RefreshScrollPanel()
        {
            pnlScroll.Refresh();
        }
        #endregion

        #region Operational fields
        protected decimal m_lower_limit;
        protected decimal m_upper_limit = new decimal(100);
        protected decimal m_value;
        protected decimal m_scroll_increment = new decimal(1);
        private decimal m_prescroll_value; //Value of m_value before any scrolling has occurred
        private int m_prescroll_pixel;

        protected int m_decimals = 2;
        protected string m_suffix = string.Empty;
        protected string m_prefix = string.Empty;

        private bool m_scroll_mode = false;
        private bool m_scroll_begun = false;
        private bool m_scroll_upwards = false;
        private bool m_scroll_fast = false;


        #region Special types
        /// <summary>
        /// Defines the scroll behaviour of the control.
        /// </summary>
        public enum GH_Scroll_Method : int
        {
            /// <summary>
            /// No scrolling or dragging allowed.
            /// </summary>
            none = 0,
            /// <summary>
            /// Linear scrolling/dragging method.
            /// </summary>
            linear = 1,
            /// <summary>
            /// Exponential scrolling/dragging method.
            /// </summary>
            exponential = 2,
        }
        #endregion

        #endregion
        #endregion
        #region Windows Forms Designer
        private System.ComponentModel.IContainer components;

        internal System.Windows.Forms.ImageList imgScrollIcons;
        [System.Diagnostics.DebuggerNonUserCode()]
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

        [System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GH_NumericTextBox));
            this.txtContent = new System.Windows.Forms.TextBox();
            this.imgScrollIcons = new System.Windows.Forms.ImageList(this.components);
            this.pnlScroll = new GH_DoubleBufferedPanel();
            this.SuspendLayout();
            // 
            // txtContent
            // 
            this.txtContent.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtContent.Location = new System.Drawing.Point(0, 0);
            this.txtContent.Name = "txtContent";
            this.txtContent.Size = new System.Drawing.Size(90, 13);
            this.txtContent.TabIndex = 0;
            this.txtContent.Text = "1.000";
            this.txtContent.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // imgScrollIcons
            // 
            this.imgScrollIcons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgScrollIcons.ImageStream")));
            this.imgScrollIcons.TransparentColor = System.Drawing.Color.Transparent;
            this.imgScrollIcons.Images.SetKeyName(0, "NumArrow_Down_Black.png");
            this.imgScrollIcons.Images.SetKeyName(1, "NumArrow_Up_Black.png");
            // 
            // pnlScroll
            // 
            this.pnlScroll.BackColor = System.Drawing.SystemColors.Control;
            this.pnlScroll.Location = new System.Drawing.Point(139, 0);
            this.pnlScroll.Name = "pnlScroll";
            this.pnlScroll.Size = new System.Drawing.Size(16, 16);
            this.pnlScroll.TabIndex = 1;
            // 
            // GH_NumericTextBox
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.pnlScroll);
            this.Controls.Add(this.txtContent);
            this.Name = "GH_NumericTextBox";
            this.Size = new System.Drawing.Size(159, 20);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        protected System.Windows.Forms.TextBox txtContent {
            get { return this.withEventsField_txtContent; }
            // When the control is replaced, handlers are moved from the old one to the new one, so
            // events are never wired twice.
            set {
                if (this.withEventsField_txtContent != null) {
                    this.withEventsField_txtContent.Enter -= this.txtContent_Enter;
                    this.withEventsField_txtContent.KeyDown -= this.txtContent_KeyDown;
                    this.withEventsField_txtContent.Leave -= this.txtContent_Leave;
                }
                this.withEventsField_txtContent = value;
                if (this.withEventsField_txtContent != null) {
                    this.withEventsField_txtContent.Enter += this.txtContent_Enter;
                    this.withEventsField_txtContent.KeyDown += this.txtContent_KeyDown;
                    this.withEventsField_txtContent.Leave += this.txtContent_Leave;
                }
            }
        }
        private System.Windows.Forms.TextBox withEventsField_txtContent;
        protected GH_DoubleBufferedPanel pnlScroll {
            get { return this.withEventsField_pnlScroll; }
            // Paint and mouse handlers follow the panel in the same way as for the text box.
            set {
                if (this.withEventsField_pnlScroll != null) {
                    this.withEventsField_pnlScroll.Paint -= this.pnlScroll_Paint;
                    this.withEventsField_pnlScroll.MouseDown -= this.pnlScroll_MouseDown;
                    this.withEventsField_pnlScroll.MouseUp -= this.pnlScroll_MouseUp;
                    this.withEventsField_pnlScroll.MouseMove -= this.pnlScroll_MouseMove;
                    this.withEventsField_pnlScroll.MouseEnter -= this.pnlScroll_MouseEnter;
                    this.withEventsField_pnlScroll.MouseLeave -= this.pnlScroll_MouseLeave;
                }
                this.withEventsField_pnlScroll = value;
                if (this.withEventsField_pnlScroll != null) {
                    this.withEventsField_pnlScroll.Paint += this.pnlScroll_Paint;
                    this.withEventsField_pnlScroll.MouseDown += this.pnlScroll_MouseDown;
                    this.withEventsField_pnlScroll.MouseUp += this.pnlScroll_MouseUp;
                    this.withEventsField_pnlScroll.MouseMove += this.pnlScroll_MouseMove;
                    this.withEventsField_pnlScroll.MouseEnter += this.pnlScroll_MouseEnter;
                    this.withEventsField_pnlScroll.MouseLeave += this.pnlScroll_MouseLeave;
                }
            }
        }
        private GH_DoubleBufferedPanel withEventsField_pnlScroll;
        #endregion
    }
}
