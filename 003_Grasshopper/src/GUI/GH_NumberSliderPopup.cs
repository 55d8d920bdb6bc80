/*
 * Builds and runs a modal editor for one number slider. Setup copies the slider's name,
 * expression, grip style, accuracy, digits, limits and value into the dialog's controls. Each
 * control's change handler sets a shared "changed" flag and, for the domain, digit and rounding
 * controls, calls FixUI, which rounds every scroller to the chosen accuracy and re-derives range,
 * value bounds and the value slider. When OK is pressed, the edited settings are written back to
 * the slider only if something changed. Setup must run before user edits reach FixUI, because
 * FixUI does nothing until an owner is stored.
 */
using System;
using System.Reflection.Emit;
using System.Windows.Forms;
using System.Drawing;

using Grasshopper.Kernel.Special;
using Rhino.UI;

using Grasshopper.GUI.HTML;
using Grasshopper.Resources;
using Grasshopper.GUI.Base;
using Eto.Drawing;
using Eto.Forms;

using Bitmap = System.Drawing.Bitmap;
using Brush = System.Drawing.Brush;
using Control = System.Windows.Forms.Control;
using Graphics = System.Drawing.Graphics;
using GroupBox = Eto.Forms.GroupBox;
using HorizontalAlignment = Eto.Forms.HorizontalAlignment;
using MouseButtons = System.Windows.Forms.MouseButtons;
using MouseEventArgs = System.Windows.Forms.MouseEventArgs;
using Orientation = Eto.Forms.Orientation;
using PaintEventArgs = System.Windows.Forms.PaintEventArgs;
using Pen = System.Drawing.Pen;
using Rectangle = System.Drawing.Rectangle;

namespace Grasshopper.GUI
{
    /// <summary>
    /// Class for a popup window editor for Grasshopper number sliders.
    /// </summary>
    public partial class GH_NumberSliderPopup : Dialog<bool>
    {
        #region Fields
        /// <summary>
        /// Slider being edited; stays null until the end of Setup, and both FixUI and the OK
        /// handler return early while it is null.
        /// </summary>
        private GH_NumberSlider m_owner;
        /// <summary>
        /// Set by every edit handler and cleared at the end of Setup; the OK handler writes
        /// settings back only when it is true.
        /// </summary>
        private bool m_changed;

        private decimal cache_lower;
        private decimal cache_upper;
        private decimal cache_value;
        /// <summary>
        /// Rounding mode code shared by FixUI, the paint handlers and the OK handler: 0 is float, 1
        /// integer, 2 even, 3 odd. Any other value falls to the float branches.
        /// </summary>
        private int m_rounding = 0;
        /// <summary>
        /// One icon for each rounding panel, used in the same order as the rounding codes: float,
        /// integer, even, odd.
        /// </summary>
        private Bitmap m_iconR = Resources.Res_GUI.Slider_Float_20x20;
        private Bitmap m_iconN = Resources.Res_GUI.Slider_Integer_20x20;
        private Bitmap m_iconE = Resources.Res_GUI.Slider_Even_20x20;
        private Bitmap m_iconO = Resources.Res_GUI.Slider_Odd_20x20;

        /// <summary>
        /// The control fields back the internal properties in the Controls region, whose setters
        /// attach and detach this dialog's event handlers.
        /// </summary>
        private Eto.Forms.Button m_btnOK;
        internal Eto.Forms.Button btnCancel;
        private GH_Slider m_sldDigits;
        private GH_Slider m_sldValue;
        private GH_DigitScroller m_numLower;
        private GH_DigitScroller m_numUpper;
        private GH_DigitScroller m_numRange;
        private GH_DigitScroller m_numValue;
        private Eto.Forms.TextBox m_txtName;
        private Eto.Forms.TextBox m_txtExpression;
        private DropDown m_cmbGripStyle;
        private GH_DoubleBufferedPanel m_pnlOddRounding;
        private GH_DoubleBufferedPanel m_pnlEvenRounding;
        private GH_DoubleBufferedPanel m_pnlIntegerRounding;
        private GH_DoubleBufferedPanel m_pnlFloatRounding;
        #endregion

        /// <summary>
        /// Creates a new instance of a Popup Edito.
        /// </summary>
        public GH_NumberSliderPopup()
        {
            // Must run first, because the layouts built below read the control properties and
            // would otherwise receive null controls.
            InitializeComponent();

            // One 5-pixel spacing value shared by every table and stack below, so all groups line
            // up alike.
            var S = new Eto.Drawing.Size(5, 5);
            var boxProperties = new GroupBox
            {
                Text = "Properties",
                Content = new TableLayout
                {
                    Padding = 10,
                    Spacing = S,
                    Rows =
                    {
                        new TableRow(new TableCell("Name"), txtName),
                        new TableRow(new TableCell("Expression"), txtExpression),
                        new TableRow(new TableCell("Grip Style"), cmbGripStyle)
                    }
                }
            };

            // The domain scrollers are Windows Forms controls, so each one is wrapped with ToEto
            // before it is placed in the Eto stack.
            var boxDomain = new GroupBox
            {
                Text = "Numeric Domain",
                Content = new StackLayout
                {
                    Padding = 10,
                    Spacing = S.Height,
                    Items =
                    {
                        new StackLayoutItem(numLower.ToEto()),
                        new StackLayoutItem(numUpper.ToEto()),
                        new StackLayoutItem(numRange.ToEto())
                    }
                }
            };

            // The four rounding panels sit side by side in one horizontal row, in float, integer,
            // even, odd order, matching rounding codes 0 to 3.
            var boxAccuracy = new GroupBox
            {
                Text = "Slider accuracy",
                Content = new TableLayout
                {
                    Padding = 10,
                    Spacing = S,
                    Rows =
                    {
                        new TableRow("Rounding", new StackLayout
                        {
                            Orientation = Orientation.Horizontal,
                            Items =
                            {
                                new StackLayoutItem(pnlFloatRounding.ToEto()),
                                new StackLayoutItem(pnlIntegerRounding.ToEto()),
                                new StackLayoutItem(pnlEvenRounding.ToEto()),
                                new StackLayoutItem(pnlOddRounding.ToEto())
                            }
                        }),
                        new TableRow("Digits", sldDigits.ToEto())
                    }
                }
            };

            var boxValue = new GroupBox
            {
                Text = "Numeric value",
                Content = new StackLayout
                {
                    Padding = 10,
                    Spacing = S.Height,
                    Items =
                    {
                        new StackLayoutItem(numValue.ToEto()),
                        new StackLayoutItem(sldValue.ToEto())
                    }
                }
            };

            // Escape triggers the Cancel button and Enter triggers the OK button, so the keyboard
            // closes the dialog through the same handlers as the mouse.
            AbortButton = btnCancel;
            DefaultButton = btnOK;
            var buttonLayout = new StackLayout
            {
                Orientation = Orientation.Horizontal,
                Spacing = S.Width,
                Items = { btnOK, btnCancel }
            };

            // Groups stack top to bottom as properties, accuracy, domain and value, with the OK
            // and Cancel buttons aligned to the right at the bottom.
            this.Content = new StackLayout
            {
                HorizontalContentAlignment = HorizontalAlignment.Stretch,
                Items =
                {
                    boxProperties,
                    boxAccuracy,
                    boxDomain,
                    boxValue,
                    new StackLayoutItem(buttonLayout, HorizontalAlignment.Right)
                }
            };
        }

        private void GH_DoubleSliderPopup_HelpButtonClicked(Object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Cancelling the event stops the default help behaviour; the custom HTML help popup
            // below replaces it.
            e.Cancel = true;

            // The formatter collects a title, a description made of an HTML definition list, a
            // contact line and a remark. The popup then renders it as one page.
            GH_HtmlFormatter TipFormatter = new GH_HtmlFormatter();
            TipFormatter.Title       = "Number slider popup";
            TipFormatter.Description = "This dialog provides access to all the number slider properties. Note that all of these properties are also available through the slider menu. <BR> <BR>" + Environment.NewLine +
                                       "<dl>" + Environment.NewLine +
                                       "  <dt><b> Name </b></dt>" + Environment.NewLine +
                                       "  <dd> The custom name of the slider object. </dd><BR>" + Environment.NewLine +
                                       "  <dt><b> Limits </b></dt>" + Environment.NewLine +
                                       "  <dd> The numeric limits (extremes) of the numeric domain. Note that the number of decimals in the limit scrollers depends on their magnitude. </dd><BR>" + Environment.NewLine +
                                       "  <dt><b> Accuracy </b></dt>" + Environment.NewLine +
                                       "  <dd> Sliders can either be floating point accurate or integer accurate. </dd><BR>" + Environment.NewLine +
                                       "  <dt><b> Value </b></dt>" + Environment.NewLine +
                                       "  <dd> The actual numeric value of the slider. This value is always contrained to the limits. </dd><BR> " + Environment.NewLine +
                                       "</dl>";
            TipFormatter.ContactURI  = "support@helpdesk.example";
            TipFormatter.AddRemark("This dialog can be opened through the slider menu or by double-clicking the slider object.", GH_HtmlFormatterPalette.Black, GH_HtmlFormatterPalette.White);

            GH_HtmlHelpPopup TipPopup = new GH_HtmlHelpPopup();
            TipPopup.LoadHTML(TipFormatter);
            // The popup opens at the current screen position of the mouse and is owned by the
            // document editor window.
            TipPopup.SetLocation(System.Windows.Forms.Cursor.Position);
            TipPopup.Show(Instances.DocumentEditor);
        }

        /// <summary>
        /// Updates the popup values with values from an owner.
        /// </summary>
        public void Setup(GH_NumberSlider owner)
        {
            // The title mirrors the nickname here and in txtName_TextChanged, so it keeps tracking
            // edits to the name box.
            Title = "Slider: " + owner.NickName;
            txtName.Text = owner.NickName;
            txtExpression.Text = owner.Expression;

            cache_lower = owner.Slider.Minimum;
            cache_upper = owner.Slider.Maximum;
            cache_value = owner.Slider.Value;

            // Grip style becomes a drop-down index: Shape is 0, ShapeAndText is 1, Numeric is 2.
            // The OK handler reverses the same mapping.
            switch (owner.Slider.GripDisplay)
            {
                case GH_SliderGripDisplay.Shape:
                    cmbGripStyle.SelectedIndex = 0;
                    break;
                case GH_SliderGripDisplay.ShapeAndText:
                    cmbGripStyle.SelectedIndex = 1;
                    break;
                case GH_SliderGripDisplay.Numeric:
                    cmbGripStyle.SelectedIndex = 2;
                    break;
            }

            // The slider's accuracy type becomes the rounding code, and the panels are repainted
            // so the active one shows its highlight.
            switch (owner.Slider.Type)
            {
                case GH_SliderAccuracy.Float:
                    m_rounding = 0;
                    break;
                case GH_SliderAccuracy.Integer:
                    m_rounding = 1;
                    break;
                case GH_SliderAccuracy.Even:
                    m_rounding = 2;
                    break;
                case GH_SliderAccuracy.Odd:
                    m_rounding = 3;
                    break;
            }
            InvalidateRoundingPanels();

            // Float sliders show the slider's own digit count in every scroller; the three integer
            // types show 0 decimals.
            switch (owner.Slider.Type)
            {
                case GH_SliderAccuracy.Float:
                    numLower.DecimalPlaces = owner.Slider.DecimalPlaces;
                    numUpper.DecimalPlaces = owner.Slider.DecimalPlaces;
                    numRange.DecimalPlaces = owner.Slider.DecimalPlaces;
                    numValue.DecimalPlaces = owner.Slider.DecimalPlaces;
                    sldValue.DecimalPlaces = owner.Slider.DecimalPlaces;
                    break;
                case GH_SliderAccuracy.Integer:
                case GH_SliderAccuracy.Odd:
                case GH_SliderAccuracy.Even:
                    numLower.DecimalPlaces = 0;
                    numUpper.DecimalPlaces = 0;
                    numRange.DecimalPlaces = 0;
                    numValue.DecimalPlaces = 0;
                    sldValue.DecimalPlaces = 0;
                    break;
            }

            // Decimal places are set before the values, so each scroller holds and displays its
            // value at the right precision from the start.
            numLower.Value = owner.Slider.Minimum;
            numUpper.Value = owner.Slider.Maximum;
            numValue.Value = owner.Slider.Value;

            sldDigits.Value = owner.Slider.DecimalPlaces;

            // The value slider's bounds are set before its value, so the value lands inside the
            // slider's own domain.
            sldValue.Minimum = owner.Slider.Minimum;
            sldValue.Maximum = owner.Slider.Maximum;
            sldValue.Value = owner.Slider.Value;

            // The owner is stored only after all controls are filled. Any change events raised
            // while filling them reach FixUI while it still returns early.
            m_owner = owner;

            FixUI();
            // Cleared last, after FixUI, so flags set by change events during setup do not count
            // as user edits; pressing OK without touching anything writes nothing back.
            m_changed = false;
        }
        /// <summary>
        /// Brings every control into agreement with the rounding mode and digit count. It sets
        /// decimal places, rounds lower, upper and value through ProcessNumber, recomputes range as
        /// upper minus lower, and bounds the value scroller and slider to [lower, upper]. For
        /// example, integer mode with lower 2 and upper 10 gives range 8 and value bounds 2 to 10.
        /// </summary>
        private void FixUI()
        {
            // Returns while the dialog is still being filled by Setup, when the controls do not
            // yet form a consistent state.
            if (m_owner == null)
                return;

            // Enable disable digit slider
            switch (m_rounding)
            {
                // All three integer modes disable the digit slider and force 0 decimals, because a
                // digit count has no meaning there.
                case 1: // Integer
                case 2: // Even integer
                case 3: // Odd integer
                    sldDigits.Enabled = false;
                    numLower.DecimalPlaces = 0;
                    numUpper.DecimalPlaces = 0;
                    numRange.DecimalPlaces = 0;
                    numValue.DecimalPlaces = 0;
                    break;
                // Float mode takes the decimal count from the digit slider. Its value is converted
                // to int because DecimalPlaces is an integer.
                default:
                    sldDigits.Enabled = true;
                    numLower.DecimalPlaces = Convert.ToInt32(sldDigits.Value);
                    numUpper.DecimalPlaces = Convert.ToInt32(sldDigits.Value);
                    numRange.DecimalPlaces = Convert.ToInt32(sldDigits.Value);
                    numValue.DecimalPlaces = Convert.ToInt32(sldDigits.Value);
                    sldValue.DecimalPlaces = Convert.ToInt32(sldDigits.Value);
                    break;
            }

            // Change accuracy and fix rounding
            switch (m_rounding)
            {
                // Each integer-type branch uses digit count 0 and recomputes the range from the
                // rounded limits, so lower, upper and range always agree.
                case 1: // Integer
                    sldValue.Type = GH_SliderAccuracy.Integer;
                    numLower.Value = GH_SliderBase.ProcessNumber(numLower.Value, GH_SliderAccuracy.Integer, 0);
                    numUpper.Value = GH_SliderBase.ProcessNumber(numUpper.Value, GH_SliderAccuracy.Integer, 0);
                    numValue.Value = GH_SliderBase.ProcessNumber(numValue.Value, GH_SliderAccuracy.Integer, 0);
                    numRange.Value = numUpper.Value - numLower.Value;
                    break;
                case 2: // Even
                    sldValue.Type = GH_SliderAccuracy.Even;
                    numLower.Value = GH_SliderBase.ProcessNumber(numLower.Value, GH_SliderAccuracy.Even, 0);
                    numUpper.Value = GH_SliderBase.ProcessNumber(numUpper.Value, GH_SliderAccuracy.Even, 0);
                    numValue.Value = GH_SliderBase.ProcessNumber(numValue.Value, GH_SliderAccuracy.Even, 0);
                    numRange.Value = numUpper.Value - numLower.Value;
                    break;
                case 3: // Odd
                    sldValue.Type = GH_SliderAccuracy.Odd;
                    numLower.Value = GH_SliderBase.ProcessNumber(numLower.Value, GH_SliderAccuracy.Odd, 0);
                    numUpper.Value = GH_SliderBase.ProcessNumber(numUpper.Value, GH_SliderAccuracy.Odd, 0);
                    numValue.Value = GH_SliderBase.ProcessNumber(numValue.Value, GH_SliderAccuracy.Odd, 0);
                    numRange.Value = numUpper.Value - numLower.Value;
                    break;
                // Float mode rounds to the digit slider's count. For example, with 2 digits, a
                // lower limit is processed at 2 decimals before the range is taken.
                default: // Floating point
                    sldValue.Type = GH_SliderAccuracy.Float;
                    numLower.Value = GH_SliderBase.ProcessNumber(numLower.Value, GH_SliderAccuracy.Float, Convert.ToInt32(sldDigits.Value));
                    numUpper.Value = GH_SliderBase.ProcessNumber(numUpper.Value, GH_SliderAccuracy.Float, Convert.ToInt32(sldDigits.Value));
                    numValue.Value = GH_SliderBase.ProcessNumber(numValue.Value, GH_SliderAccuracy.Float, Convert.ToInt32(sldDigits.Value));
                    numRange.Value = numUpper.Value - numLower.Value;
                    break;
            }

            // Fix scrollers
            numRange.MinimumValue = numLower.Epsilon;
            // The range may span from the lowest value the lower scroller allows to the highest
            // the upper scroller allows. For example, bounds of -1000 and 1000 give a range
            // maximum of 2000.
            numRange.MaximumValue = Math.Abs(numUpper.MaximumValue - numLower.MinimumValue);

            // Fix sane domain
            numValue.MinimumValue = numLower.Value;
            // The value scroller and value slider are both clamped to the current limits, so the
            // value cannot be set outside [lower, upper].
            numValue.MaximumValue = numUpper.Value;

            sldValue.Minimum = numLower.Value;
            sldValue.Maximum = numUpper.Value;
            // The slider value is overwritten only when it differs from the scroller by at least
            // one epsilon, so small differences in representation leave the slider untouched.
            if (Math.Abs(sldValue.Value - numValue.Value) >= numValue.Epsilon)
                sldValue.Value = numValue.Value;

            // Repainting all four panels moves the highlight to the active rounding mode.
            InvalidateRoundingPanels();
        }

        /// <summary>
        /// Changing the digit count re-runs FixUI, which re-rounds every scroller to the new
        /// precision in float mode.
        /// </summary>
        private void sldDigits_ValueChanged(object sender, EventArgs e)
        {
            m_changed = true;
            FixUI();
        }

        /// <summary>
        /// Keeps upper strictly above lower: a new lower value pushes upper up to at least lower
        /// plus one epsilon.
        /// </summary>
        private void numLower_ValueChanged(object sender, GH_DigitScrollerEventArgs e)
        {
            m_changed = true;
            // For example, upper 5, a new lower of 7 and epsilon 0.01 give an upper of 7.01.
            numUpper.Value = Math.Max(numUpper.Value, e.Value + numLower.Epsilon);
            FixUI();
        }

        /// <summary>
        /// Mirror of the lower handler: a new upper value pushes lower down to at most upper minus
        /// the lower scroller's epsilon, then FixUI recomputes the range.
        /// </summary>
        private void numUpper_ValueChanged(object sender, GH_DigitScrollerEventArgs e)
        {
            m_changed = true;
            numLower.Value = Math.Min(numLower.Value, e.Value - numLower.Epsilon);
            FixUI();
        }

        /// <summary>
        /// Changing the range keeps the lower limit fixed and moves the upper limit. For example,
        /// lower 2 and range 5 give upper 7, and lower is recomputed as 7 minus 5, which is 2
        /// again.
        /// </summary>
        private void numRange_ValueChanged(object sender, GH_DigitScrollerEventArgs e)
        {
            numUpper.Value = numLower.Value + numRange.Value;
            numLower.Value = numUpper.Value - numRange.Value;
            m_changed = true;
            FixUI();
        }

        /// <summary>
        /// The value scroller and value slider mirror each other. Neither handler calls FixUI,
        /// because the value does not change the domain.
        /// </summary>
        private void numValue_ValueChanged(object sender, GH_DigitScrollerEventArgs e)
        {
            sldValue.Value = numValue.Value;
            m_changed = true;
        }

        /// <summary>
        /// Copies the slider position into the value scroller, which is clamped to the limits by
        /// FixUI.
        /// </summary>
        private void sldValue_ValueChanged(object sender, GH_SliderEventArgs e)
        {
            numValue.Value = sldValue.Value;
            m_changed = true;
        }

        /// <summary>
        /// Keeps the dialog title in step with the name being typed, using the same "Slider: "
        /// prefix as Setup.
        /// </summary>
        private void txtName_TextChanged(object sender, EventArgs e)
        {
            m_changed = true;
            Title = "Slider: " + txtName.Text;
        }

        /// <summary>
        /// Text is read only when OK is pressed, so this handler only marks the dialog as changed.
        /// </summary>
        private void txtExpression_TextChanged(object sender, EventArgs e)
        {
            m_changed = true;
        }

        private void cmbGripStyle_SelectedIndexChanged(object sender, EventArgs e)
        {
            m_changed = true;
        }

        /// <summary>
        /// Enter and leave handlers are shared by all four panels. They repaint the panel so its
        /// paint handler can add or remove the hover highlight.
        /// </summary>
        private void pnlRounding_MouseEnter(object sender, EventArgs e)
        {
            ((Control)sender).Invalidate();
        }

        private void pnlRounding_MouseLeave(object sender, EventArgs e)
        {
            ((Control)sender).Invalidate();
        }

        /// <summary>
        /// Each panel works out hover by converting the screen cursor position into its own client
        /// coordinates. It then passes its icon and whether its rounding code is active.
        /// </summary>
        private void pnlFloatRounding_Paint(object sender, PaintEventArgs e)
        {
            bool hover = pnlFloatRounding.ClientRectangle.Contains(pnlFloatRounding.PointToClient(System.Windows.Forms.Cursor.Position));
            PaintRoundingPanel(e.Graphics, m_iconR, m_rounding == 0, hover);
        }

        private void pnlIntegerRounding_Paint(object sender, PaintEventArgs e)
        {
            bool hover = pnlIntegerRounding.ClientRectangle.Contains(pnlIntegerRounding.PointToClient(System.Windows.Forms.Cursor.Position));
            PaintRoundingPanel(e.Graphics, m_iconN, m_rounding == 1, hover);
        }

        private void pnlEvenRounding_Paint(object sender, PaintEventArgs e)
        {
            bool hover = pnlEvenRounding.ClientRectangle.Contains(pnlEvenRounding.PointToClient(System.Windows.Forms.Cursor.Position));
            PaintRoundingPanel(e.Graphics, m_iconE, m_rounding == 2, hover);
        }

        private void pnlOddRounding_Paint(object sender, PaintEventArgs e)
        {
            bool hover = pnlOddRounding.ClientRectangle.Contains(pnlOddRounding.PointToClient(System.Windows.Forms.Cursor.Position));
            PaintRoundingPanel(e.Graphics, m_iconO, m_rounding == 3, hover);
        }

        /// <summary>
        /// The active and hover highlights use the same brush and pen. A panel that is both active
        /// and hovered is filled twice, and the icon is drawn last so it stays on top.
        /// </summary>
        private void PaintRoundingPanel(Graphics G, Bitmap icon, bool active, bool hover)
        {
            // The box size comes from the float panel for every panel. It is inset 4 pixels
            // horizontally and 1 vertically, then shrunk by 1 more so the outline fits. For
            // example, 28x22 becomes 20x20 at (4,1), then 19x19.
            Rectangle box = new Rectangle(0, 0, pnlFloatRounding.Width, pnlFloatRounding.Height);
            box.Inflate(-4, -1);
            box.Width -= 1;
            box.Height -= 1;

            // The brush and pen are created for each paint and disposed right after drawing.
            if (active)
            {
                Brush b = GH_GraphicsUtil.HighlightBrush();
                Pen p = GH_GraphicsUtil.HighlightPen();
                G.FillRectangle(b, box);
                G.DrawRectangle(p, box);
                b.Dispose();
                p.Dispose();
            }
            if (hover)
            {
                Brush b = GH_GraphicsUtil.HighlightBrush();
                Pen p = GH_GraphicsUtil.HighlightPen();
                G.FillRectangle(b, box);
                G.DrawRectangle(p, box);

                b.Dispose();
                p.Dispose();
            }

            // Draws the icon centred in the inset box, over any highlight.
            GH_GraphicsUtil.RenderCenteredIcon(G, box, icon);
        }

        /// <summary>
        /// Repaints all four rounding panels; used whenever the rounding code changes.
        /// </summary>
        private void InvalidateRoundingPanels()
        {
            pnlFloatRounding.Invalidate();
            pnlIntegerRounding.Invalidate();
            pnlEvenRounding.Invalidate();
            pnlOddRounding.Invalidate();
        }

        /// <summary>
        /// Each rounding panel's mouse-down handler selects its own code, marks the dialog changed
        /// and re-runs FixUI.
        /// </summary>
        private void pnlFloatRounding_MouseDown(object sender, MouseEventArgs e)
        {
            // Clicking the panel that is already active returns early, so it neither sets the
            // changed flag nor re-rounds values.
            if (m_rounding == 0)
                return;

            // Only the left button switches the mode; other buttons are ignored.
            if (e.Button == MouseButtons.Left)
            {
                m_rounding = 0;
                m_changed = true;
                FixUI();
            }
        }

        private void pnlIntegerRounding_MouseDown(object sender, MouseEventArgs e)
        {
            if (m_rounding == 1)
                return;

            if (e.Button == MouseButtons.Left)
            {
                m_rounding = 1;
                m_changed = true;
                FixUI();
            }
        }

        private void pnlEvenRounding_MouseDown(object sender, MouseEventArgs e)
        {
            if (m_rounding == 2)
                return;

            if (e.Button == MouseButtons.Left)
            {
                m_rounding = 2;
                m_changed = true;
                FixUI();
            }
        }

        private void pnlOddRounding_MouseDown(object sender, MouseEventArgs e)
        {
            if (m_rounding == 3)
                return;

            if (e.Button == MouseButtons.Left)
            {
                m_rounding = 3;
                m_changed = true;
                FixUI();
            }
        }

        /// <summary>
        /// Writes the dialog's state back to the slider and closes with true. When nothing was
        /// changed, it only closes.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            if (m_owner == null)
                return;

            if (m_changed)
            {

                try
                {
                    // The undo record is taken before any property is changed, so undo restores
                    // the settings as they were before the dialog. A failure here is swallowed and
                    // the write-back still runs.
                    m_owner.RecordUndoEvent("Slider settings");
                }
                catch (Exception)
                {
                }

                m_owner.NickName = txtName.Text;
                m_owner.Expression = txtExpression.Text;

                // The accuracy type is set before the limits and value, so the slider holds its
                // new rounding mode when they are assigned below.
                switch (m_rounding)
                {
                    case 1:
                        m_owner.Slider.Type = GH_SliderAccuracy.Integer;
                        break;
                    case 2:
                        m_owner.Slider.Type = GH_SliderAccuracy.Even;
                        break;
                    case 3:
                        m_owner.Slider.Type = GH_SliderAccuracy.Odd;
                        break;
                    default:
                        m_owner.Slider.Type = GH_SliderAccuracy.Float;
                        break;
                }

                // Reverses the mapping used in Setup. Any other index, such as -1 for no
                // selection, falls back to ShapeAndText.
                switch (cmbGripStyle.SelectedIndex)
                {
                    case 0:
                        m_owner.Slider.GripDisplay = GH_SliderGripDisplay.Shape;
                        break;
                    case 1:
                        m_owner.Slider.GripDisplay = GH_SliderGripDisplay.ShapeAndText;
                        break;
                    case 2:
                        m_owner.Slider.GripDisplay = GH_SliderGripDisplay.Numeric;
                        break;
                    default:
                        m_owner.Slider.GripDisplay = GH_SliderGripDisplay.ShapeAndText;
                        break;
                }

                // The value is read from the value slider, not from the value scroller; the digit
                // count comes from the digit slider.
                m_owner.Slider.Minimum = numLower.Value;
                m_owner.Slider.Maximum = numUpper.Value;
                m_owner.Slider.Value = sldValue.Value;
                m_owner.Slider.DecimalPlaces = Convert.ToInt32(sldDigits.Value);
                // FixDomain runs before FixValue, so the value is constrained against the domain
                // as it stands after FixDomain.
                m_owner.Slider.FixDomain();
                m_owner.Slider.FixValue();
            }

            // True is the dialog result for OK; Cancel closes with false.
            this.Close(true);
        }

        #region Controls
        /// <summary>
        /// Each control property setter detaches this dialog's handler from the old control and
        /// attaches it to the new one, so replacing a control moves its wiring and never attaches a
        /// handler twice.
        /// </summary>
        internal Eto.Forms.Button btnOK
        {
            get { return m_btnOK; }
            set
            {
                if (m_btnOK != null)
                    m_btnOK.Click -= btnOK_Click;
                m_btnOK = value;
                if (m_btnOK != null)
                    m_btnOK.Click += btnOK_Click;
            }
        }

        /// <summary>
        /// A change of digit count reaches sldDigits_ValueChanged, which re-runs FixUI.
        /// </summary>
        internal GH_Slider sldDigits
        {
            get { return m_sldDigits; }
            set
            {
                if (m_sldDigits != null)
                    m_sldDigits.ValueChanged -= sldDigits_ValueChanged;
                m_sldDigits = value;
                if (m_sldDigits != null)
                    m_sldDigits.ValueChanged += sldDigits_ValueChanged;
            }
        }

        internal GH_Slider sldValue
        {
            get { return m_sldValue; }
            set
            {
                if (m_sldValue != null)
                    m_sldValue.ValueChanged -= sldValue_ValueChanged;
                m_sldValue = value;
                if (m_sldValue != null)
                    m_sldValue.ValueChanged += sldValue_ValueChanged;
            }
        }

        /// <summary>
        /// The lower, upper and range scrollers each call FixUI through their handlers; the value
        /// scroller only syncs with the value slider.
        /// </summary>
        internal GH_DigitScroller numLower
        {
            get { return m_numLower; }
            set
            {
                if (m_numLower != null)
                    m_numLower.ValueChanged -= numLower_ValueChanged;
                m_numLower = value;
                if (m_numLower != null)
                    m_numLower.ValueChanged += numLower_ValueChanged;
            }
        }

        internal GH_DigitScroller numUpper
        {
            get { return m_numUpper; }
            set
            {
                if (m_numUpper != null)
                    m_numUpper.ValueChanged -= numUpper_ValueChanged;
                m_numUpper = value;
                if (m_numUpper != null)
                    m_numUpper.ValueChanged += numUpper_ValueChanged;
            }
        }

        internal GH_DigitScroller numRange
        {
            get { return m_numRange; }
            set
            {
                if (m_numRange != null)
                    m_numRange.ValueChanged -= numRange_ValueChanged;
                m_numRange = value;
                if (m_numRange != null)
                    m_numRange.ValueChanged += numRange_ValueChanged;
            }
        }

        internal GH_DigitScroller numValue
        {
            get { return m_numValue; }
            set
            {
                if (m_numValue != null)
                    m_numValue.ValueChanged -= numValue_ValueChanged;
                m_numValue = value;
                if (m_numValue != null)
                    m_numValue.ValueChanged += numValue_ValueChanged;
            }
        }

        internal Eto.Forms.TextBox txtName
        {
            get { return m_txtName; }
            set
            {
                if (m_txtName != null)
                    m_txtName.TextChanged -= txtName_TextChanged;
                m_txtName = value;
                if (m_txtName != null)
                    m_txtName.TextChanged += txtName_TextChanged;
            }
        }

        internal Eto.Forms.TextBox txtExpression
        {
            get { return m_txtExpression; }
            set
            {
                if (m_txtExpression != null)
                    m_txtExpression.TextChanged -= txtExpression_TextChanged;
                m_txtExpression = value;
                if (m_txtExpression != null)
                    m_txtExpression.TextChanged += txtExpression_TextChanged;
            }
        }

        internal DropDown cmbGripStyle
        {
            get { return m_cmbGripStyle; }
            set
            {
                if (m_cmbGripStyle != null)
                    m_cmbGripStyle.SelectedIndexChanged -= cmbGripStyle_SelectedIndexChanged;
                m_cmbGripStyle = value;
                if (m_cmbGripStyle != null)
                    m_cmbGripStyle.SelectedIndexChanged += cmbGripStyle_SelectedIndexChanged;
            }
        }

        /// <summary>
        /// Rounding panels wire four events each: enter and leave for hover repaint, paint for
        /// drawing, and mouse down for choosing the mode.
        /// </summary>
        internal GH_DoubleBufferedPanel pnlOddRounding
        {
            get { return m_pnlOddRounding; }
            set
            {
                if (m_pnlOddRounding != null)
                {
                    m_pnlOddRounding.MouseEnter -= pnlRounding_MouseEnter;
                    m_pnlOddRounding.MouseLeave -= pnlRounding_MouseLeave;
                    m_pnlOddRounding.Paint -= pnlOddRounding_Paint;
                    m_pnlOddRounding.MouseDown -= pnlOddRounding_MouseDown;
                }
                m_pnlOddRounding = value;
                if (m_pnlOddRounding != null)
                {
                    m_pnlOddRounding.MouseEnter += pnlRounding_MouseEnter;
                    m_pnlOddRounding.MouseLeave += pnlRounding_MouseLeave;
                    m_pnlOddRounding.Paint += pnlOddRounding_Paint;
                    m_pnlOddRounding.MouseDown += pnlOddRounding_MouseDown;
                }
            }
        }

        internal GH_DoubleBufferedPanel pnlEvenRounding
        {
            get { return m_pnlEvenRounding; }
            set
            {
                if (m_pnlEvenRounding != null)
                {
                    m_pnlEvenRounding.MouseEnter -= pnlRounding_MouseEnter;
                    m_pnlEvenRounding.MouseLeave -= pnlRounding_MouseLeave;
                    m_pnlEvenRounding.Paint -= pnlEvenRounding_Paint;
                    m_pnlEvenRounding.MouseDown -= pnlEvenRounding_MouseDown;
                }
                m_pnlEvenRounding = value;
                if (m_pnlEvenRounding != null)
                {
                    m_pnlEvenRounding.MouseEnter += pnlRounding_MouseEnter;
                    m_pnlEvenRounding.MouseLeave += pnlRounding_MouseLeave;
                    m_pnlEvenRounding.Paint += pnlEvenRounding_Paint;
                    m_pnlEvenRounding.MouseDown += pnlEvenRounding_MouseDown;
                }
            }
        }

        internal GH_DoubleBufferedPanel pnlIntegerRounding
        {
            get { return m_pnlIntegerRounding; }
            set
            {
                if (m_pnlIntegerRounding != null)
                {
                    m_pnlIntegerRounding.MouseEnter -= pnlRounding_MouseEnter;
                    m_pnlIntegerRounding.MouseLeave -= pnlRounding_MouseLeave;
                    m_pnlIntegerRounding.Paint -= pnlIntegerRounding_Paint;
                    m_pnlIntegerRounding.MouseDown -= pnlIntegerRounding_MouseDown;
                }
                m_pnlIntegerRounding = value;
                if (m_pnlIntegerRounding != null)
                {
                    m_pnlIntegerRounding.MouseEnter += pnlRounding_MouseEnter;
                    m_pnlIntegerRounding.MouseLeave += pnlRounding_MouseLeave;
                    m_pnlIntegerRounding.Paint += pnlIntegerRounding_Paint;
                    m_pnlIntegerRounding.MouseDown += pnlIntegerRounding_MouseDown;
                }
            }
        }

        internal GH_DoubleBufferedPanel pnlFloatRounding
        {
            get { return m_pnlFloatRounding; }
            set
            {
                if (m_pnlFloatRounding != null)
                {
                    m_pnlFloatRounding.MouseEnter -= pnlRounding_MouseEnter;
                    m_pnlFloatRounding.MouseLeave -= pnlRounding_MouseLeave;
                    m_pnlFloatRounding.Paint -= pnlFloatRounding_Paint;
                    m_pnlFloatRounding.MouseDown -= pnlFloatRounding_MouseDown;
                }
                m_pnlFloatRounding = value;
                if (m_pnlFloatRounding != null)
                {
                    m_pnlFloatRounding.MouseEnter += pnlRounding_MouseEnter;
                    m_pnlFloatRounding.MouseLeave += pnlRounding_MouseLeave;
                    m_pnlFloatRounding.Paint += pnlFloatRounding_Paint;
                    m_pnlFloatRounding.MouseDown += pnlFloatRounding_MouseDown;
                }
            }
        }
        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Closes with false without writing anything to the slider, whatever was edited.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close(false);
        }
        #endregion
    }
}
