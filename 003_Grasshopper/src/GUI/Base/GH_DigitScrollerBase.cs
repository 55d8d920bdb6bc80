/*
 * Lays out, draws and drives a numeric digit scroller whose value, bounds, radix position, primary
 * and secondary digits and animation offset all live in one GH_DigitNumber. Setters that change
 * layout inputs clear the cached cell list m_boxes, and ScrollBoxes rebuilds it on the next read
 * from the bounds, prefix, suffix, digit count, radix and alignment. The sign, radix, prefix and
 * suffix boxes and all drawing code derive from that list. Mouse input runs as MouseDown, then
 * MouseMove, then MouseUp: the press records the hit cell and a snapshot of the number, moves turn
 * vertical travel into an offset on that snapshot or shift the radix, and release reports the
 * final value. Changes go out through ValueChanged, flagged intermediate during drags, unless
 * RaiseEvents is off.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Drawing = System.Drawing;
using Grasshopper.GUI;
using Grasshopper.GUI.Gradient;
using Grasshopper.Resources;

namespace Grasshopper.GUI.Base
{
    /// <summary>
    /// This class is the base digit scroller class
    /// </summary>
    public class GH_DigitScrollerBase : Grasshopper.GUI.Base.GH_TextBoxInputBase
    {
        #region properties
        /// <summary>
        /// Width in pixels reserved for non-digit symbols: the radix gap between integer and
        /// fraction cells, and the leading margin before the first cell that the sign box sits in.
        /// </summary>
        public const int SymbolBoxWidth = 9;
        /// <summary>
        /// Width in pixels of one digit cell when cells are not stretched to fill the control, that
        /// is for any alignment other than Justify.
        /// </summary>
        public const int DigitBoxWidth = 13;

        private Color m_colorEdge = SystemColors.ControlText;
        private Color m_colorTop = SystemColors.Control;
        private Color m_colorBottom = SystemColors.Control;
        private Color m_colorText = SystemColors.ControlText;
        private Color m_colorRail = Color.FromArgb(100, Color.DarkRed);
        /// <summary>
        /// Translucent black at alpha 40 of 255; RenderShadow skips all shadows when the alpha is
        /// zero.
        /// </summary>
        private Color m_colorShadows = Color.FromArgb(40, Color.Black);

        /// <summary>
        /// Shadow depth per edge in pixels: none on the left and right, 7 along the top and 5 along
        /// the bottom. RenderShadow draws only the edges whose value is above zero.
        /// </summary>
        private Padding m_shadows = new Padding(0, 7, 0, 5);

        private bool m_drawSpinner;
        private bool m_drawBorder = true;
        /// <summary>
        /// When false, RenderBackGround skips the fill but still darkens the radix gap.
        /// </summary>
        private bool m_drawBackground = true; // swap off to fully defer to parent container
        private bool m_drawShadows = true;

        private string m_prefix;
        private string m_suffix;

        /// <summary>
        /// When set, the whole background takes the single colour the gradient gives at the current
        /// value, overriding TopColour and BottomColour.
        /// </summary>
        private GH_Gradient m_gradient;
        private GH_DigitAlign m_align = GH_DigitAlign.Center;

        /// <summary>
        /// Default is 6 digits with radix 4. Digits and digit drags replace this object outright,
        /// so no other object should keep a reference to it expecting to see later changes.
        /// </summary>
        private GH_DigitNumber m_number = new GH_DigitNumber(6, 4);

        private int m_min_ints = 1;
        private int m_min_decs;
        private int m_max_ints = 16;
        private int m_max_decs = 12;

        /// <summary>
        /// Cached digit cell rectangles in left-to-right order; null means stale. ScrollBoxes
        /// rebuilds it and hands out copies, so callers cannot alter the cache.
        /// </summary>
        private List<Rectangle> m_boxes;

        private bool m_allowTextInput = true;
        private bool m_allowRadixDrag = true;
        /// <summary>
        /// When true, digit drags past ten control heights grow quadratically rather than linearly;
        /// see MouseMove.
        /// </summary>
        private bool m_amplifyMotion ;
        /// <summary>
        /// Gates OnValueChanged only; OnInvalidated fires regardless of this flag.
        /// </summary>
        private bool m_raiseEvents = true;

        /// <summary>
        /// Loaded once and shared by every scroller instance.
        /// </summary>
        private static Bitmap m_textInputActive_16 = Res_GUI.DigitScrollTextInput_16x16;
        private static Bitmap m_textInputInactive_16 = Res_GUI.DigitScrollTextInputInactive_16x16;
        #endregion

        #region constructors
        /// <summary>
        /// Blank constructor for very simple digit scroller
        /// </summary>
        public GH_DigitScrollerBase()
        {
            // Goes through the clamping setter, so 0 is clamped to whatever bounds the new number
            // starts with.
            this.Value = 0M;
        }
        #endregion

        #region scroller setup
        /// <summary>
        /// Call this method to set up a simple digit scroller that can assume
        /// values between a minimum and a maximum.
        /// </summary>
        /// <param name="minimum">Minimum value, inclusive.</param>
        /// <param name="maximum">Maximum value, inclusive.</param>
        /// <param name="value">Default Value, automatically limited to bounds.</param>
        public void SetupScroller(decimal minimum, decimal maximum, decimal value)
        {
            // The range changes below, and the cache is cleared so the next ScrollBoxes read
            // rebuilds the cells.
            m_boxes = null;

            // Arguments in either order are accepted: (10, 0, 5) stores minimum 0 and maximum 10.
            // Equal arguments take the else branch and give a range of a single value.
            if (minimum < maximum)
            {
                m_number.Minimum = minimum;
                m_number.Maximum = maximum;
            }
            else
            {
                m_number.Minimum = maximum;
                m_number.Maximum = minimum;
            }

            // Value clamps into the new range, so value 15 with range 0..10 becomes 10. The event
            // is raised as final (intermediate false) even when the value did not change.
            this.Value = value;
            this.OnValueChanged(false);
        }
        #endregion

        #region active values
        /// <summary>
        /// Current scroller value
        /// </summary>
        public decimal Value
        {
            get { return m_number.Value; }
            set
            {
                // Clamped to the current bounds before storing; with bounds -1..1, setting 2.5
                // stores 1. No event is raised here, so callers that need one call OnValueChanged
                // themselves.
                value = Math.Max(value, MinimumValue);
                value = Math.Min(value, MaximumValue);
                m_number.Value = value;
            }
        }
        public decimal Epsilon
        {
            get { return m_number.Epsilon; }
        }

        /// <summary>
        /// Number of individual digits (including radix) in this digit scroller instance
        /// </summary>
        public int Digits
        {
            get { return m_number.DigitCount; }
            set
            {
                // Clamped to 1..16 cells, so 20 becomes 16 and 0 becomes 1. Returning early when
                // the count is unchanged keeps the existing number and its animation state.
                int digits = Math.Min(value, 16);
                digits = Math.Max(digits, 1);
                if (m_number.DigitCount == digits) return;

                decimal val = this.m_number.Value;
                decimal min = this.m_number.Minimum;
                decimal max = this.m_number.Maximum;

                // A new number is built with the new count and the existing radix; value, minimum
                // and maximum are copied from the old one, and the cache is cleared because the
                // cell count changed.
                m_number = new GH_DigitNumber(digits, m_number.Radix);
                m_number.Value = val;
                m_number.Minimum = min;
                m_number.Maximum = max;
                m_boxes = null;
            }
        }
        /// <summary>
        /// Index of the radix.
        /// If radix is -1, then the scroller is none-decimal.
        /// </summary>
        public int Radix
        {
            get { return m_number.Radix; }
            set
            {
                // Index of the first fraction cell. Moving it moves the gap, so the cache is
                // cleared; the stored value is not re-clamped here, which DecimalPlaces does after
                // calling this.
                m_number.Radix = value;
                m_boxes = null;
            }
        }
        /// <summary>
        /// Number of fraction (after radix) digits.
        /// </summary>
        public int DecimalPlaces
        {
            get
            {
                // A negative radix means whole numbers. With 6 digits and radix 4 this gives 2
                // fraction digits.
                if (this.Radix < 0) return 0;
                return this.Digits - this.Radix;
            }
            set
            {
                if (value == this.DecimalPlaces) return;

                // The value is saved first and written back through the clamping Value setter
                // after the radix moves, so the number re-fits its digits around the same value.
                var preserve = this.Value;
                if (value <= 0)
                {
                    // Zero or a negative count switches to whole numbers by setting radix -1.
                    this.Radix = -1;
                }
                else
                {
                    // The fraction count is turned into a radix index held in 1..Digits-1, so at
                    // least one integer digit and one fraction digit remain. Example with 6
                    // digits: asking for 8 places gives 6-8 = -2, raised to 1, so 5 places; asking
                    // for 3 gives radix 3.
                    value = this.Digits - value;
                    value = Math.Min(value, this.Digits - 1);
                    value = Math.Max(value, 1);
                    this.Radix = value;
                }

                this.Value = preserve;
            }
        }
        /// <summary>
        /// Minimum allowable value.
        /// </summary>
        public decimal MinimumValue
        {
            get { return this.m_number.Minimum; }
            set
            {
                m_boxes = null;
                // Only the minimum is stored; if the current value now lies below it, the value is
                // raised to it and a final change event fires. SetupScroller orders minimum and
                // maximum, while this setter takes the value as given.
                this.m_number.Minimum = value;
                if (this.m_number.Value < this.m_number.Minimum)
                {
                    this.m_number.Value = this.m_number.Minimum;
                    this.OnValueChanged(false);
                }
            }
        }
        /// <summary>
        /// Maximum allowable value.
        /// </summary>
        public decimal MaximumValue
        {
            get { return this.m_number.Maximum; }
            set
            {
                m_boxes = null;
                // Mirror of MinimumValue: a value above the new maximum is lowered to it and
                // reported as a final change.
                this.m_number.Maximum = value;
                if (this.m_number.Value > this.m_number.Maximum)
                {
                    this.m_number.Value = this.m_number.Maximum;
                    this.OnValueChanged(false);
                }
            }
        }

        /// <summary>
        /// Colour of the outer border.
        /// </summary>
        public Color EdgeColour
        {
            get { return m_colorEdge; }
            set
            {
                m_colorEdge = value;
            }
        }
        /// <summary>
        /// Colour at the top of the background gradient.
        /// </summary>
        public Color TopColour
        {
            get { return m_colorTop; }
            set
            {
                m_colorTop = value;
            }
        }
        /// <summary>
        /// Colour at the bottom of the background gradient.
        /// </summary>
        public Color BottomColour
        {
            get { return m_colorBottom; }
            set
            {
                m_colorBottom = value;
            }
        }
        /// <summary>
        /// Colour of all digits.
        /// </summary>
        public Color TextColour
        {
            get { return m_colorText; }
            set
            {
                m_colorText = value;
            }
        }
        /// <summary>
        /// Colour of the mouse sensitive "scroll rail"
        /// </summary>
        public Color RailColour
        {
            get { return m_colorRail; }
            set
            {
                m_colorRail = value;
            }
        }
        /// <summary>
        /// Colour of shadows;
        /// </summary>
        public Color ShadowColour
        {
            get { return m_colorShadows; }
            set
            {
                m_colorShadows = value;
            }
        }

        /// <summary>
        /// Size of shadows along each edge.
        /// </summary>
        public Padding ShadowSize
        {
            get { return m_shadows; }
            set { m_shadows = value; }
        }

        public GH_Gradient BackgroundGradient
        {
            get { return m_gradient; }
            set { m_gradient = value; }
        }

        public bool DrawBorder
        {
            get { return m_drawBorder; }
            set { m_drawBorder = value; }
        }
        public bool DrawShadows
        {
            get { return m_drawShadows; }
            set { m_drawShadows = value; }
        }
        public bool DrawBackground
        {
            get { return m_drawBackground; }
            set { m_drawBackground = value; }
        }
        public bool AmplifyMotion
        {
            get { return m_amplifyMotion; }
            set { m_amplifyMotion = value; }
        }
        /// <summary>
        /// Checked by MouseDown before the radix hit test; when false, a click on the gap falls
        /// through to the digit cell test.
        /// </summary>
        public bool AllowRadixDrag
        {
            get { return m_allowRadixDrag; }
            set { m_allowRadixDrag = value; }
        }
        public bool AllowTextInput
        {
            get { return m_allowTextInput; }
            set
            {
                m_allowTextInput = value;
                m_boxes = null;
            }
        }

        #endregion

        #region draw properties
        /// <summary>
        /// Font used for all text.
        /// </summary>
        public override Font Font
        {
            get
            {
                return base.Font;
            }
            set
            {
                // Prefix and suffix widths are measured with this font, so the cell layout is
                // invalidated.
                base.Font = value;
                m_boxes = null;
            }
        }
        /// <summary>
        /// Overall size of digit scroller.
        /// </summary>
        public override Drawing.Rectangle Bounds
        {
            get
            {
                return base.Bounds;
            }
            set
            {
                // Cells are laid out inside the bounds, so any move or resize clears the cache.
                base.Bounds = value;
                m_boxes = null;
            }
        }
        /// <summary>
        /// Alignment of digits if there is too much room on the control.
        /// </summary>
        public GH_DigitAlign DigitAlign
        {
            get
            {
                return m_align;
            }
            set
            {
                // Only matters when the control is wider than the natural cell width; otherwise
                // ScrollBoxes forces Justify.
                m_align = value;
                m_boxes = null;
            }
        }
        /// <summary>
        /// Arbitrary text drawn before the digits.
        /// </summary>
        public string Prefix
        {
            get { return m_prefix; }
            set
            {
                m_prefix = value;
                m_boxes = null;
            }
        }
        /// <summary>
        /// Arbitrary text drawn after the digits.
        /// </summary>
        public string Suffix
        {
            get { return m_suffix; }
            set
            {
                m_suffix = value;
                m_boxes = null;
            }
        }

        /// <summary>
        /// Get the bounds of scroll boxes
        /// </summary>
        public List<Drawing.Rectangle> ScrollBoxes
        {
            get
            {
                // A cached list is returned as a copy; otherwise the cells are rebuilt below and
                // stored.
                if (m_boxes is object)
                    return new List<Drawing.Rectangle>(m_boxes);

                m_boxes = new List<Rectangle>();
                int cnt = Digits;
                // A zero digit count yields an empty list and no further layout.
                if (cnt == 0) return m_boxes;

                var bounds = Bounds;
                // The digit area is the space between prefix and suffix, minus SymbolBoxWidth on
                // the left which is left free for the sign box. Example: bounds 0..120 with no
                // prefix or suffix give an area from 9 to 120, width 111.
                var numrc = Drawing.Rectangle.FromLTRB(PrefixBox.Right, bounds.Top, SuffixBox.Left, bounds.Bottom);
                numrc.X += SymbolBoxWidth;
                numrc.Width -= SymbolBoxWidth;

                // Natural width is 13 px per digit plus 9 for the radix gap, so 6 digits with
                // radix 4 give 78 + 9 = 87. If the area is no wider than that, alignment is forced
                // to Justify so the cells shrink to fit.
                int basicwidth = cnt * DigitBoxWidth;
                if (Radix > 0) basicwidth += SymbolBoxWidth;
                GH_DigitAlign aligned = this.DigitAlign;
                if (numrc.Width <= basicwidth) aligned = GH_DigitAlign.Justify;

                switch (aligned)
                {
                    // Justify splits the area evenly among the cells after reserving the radix
                    // gap. The division is on integers, so each share is a whole number of pixels.
                    // Example: width 111, 6 digits, radix 4 give (111 - 9) / 6 = 17 px per cell.
                    case GH_DigitAlign.Justify:
                        double wd = 0;
                        if (Radix < 0)
                            wd = numrc.Width / cnt;
                        else
                            wd = (numrc.Width - SymbolBoxWidth) / cnt;

                        double l = numrc.Left;
                        double r = l + wd;

                        for (int i = 0; i <= cnt - 1; i++)
                        {
                            // Before the cell at the radix index both edges shift right by the
                            // gap, leaving the space RadixBox later reports. With the numbers
                            // above, cells 0..3 span 9 to 77 and cell 4 spans 86 to 103.
                            if (i == Radix)
                            {
                                l += SymbolBoxWidth;
                                r += SymbolBoxWidth;
                            }

                            m_boxes.Add(Rectangle.FromLTRB(Convert.ToInt32(l), numrc.Y, Convert.ToInt32(r), numrc.Bottom));
                            l = r;
                            r += wd;
                        }
                        break;

                    // Other alignments use fixed 13 px cells. Right puts the run's right edge at
                    // the area's right edge and Center centres it; anything else starts at the
                    // area's left edge. Example: area 9..200 and natural width 87 give a Center
                    // start of 104.5 - 43.5 = 61.
                    default:
                        int left = numrc.Left;
                        if (aligned == GH_DigitAlign.Right)
                            left = numrc.Right - basicwidth;
                        if (aligned == GH_DigitAlign.Center)
                            left = Convert.ToInt32(0.5 * (numrc.Left + numrc.Right) - 0.5 * basicwidth);

                        double ll = left;
                        double rr = ll + DigitBoxWidth;

                        for (int i = 0; i <= cnt - 1; i++)
                        {
                            if (i == Radix)
                            {
                                ll += SymbolBoxWidth;
                                rr += SymbolBoxWidth;
                            }

                            m_boxes.Add(Rectangle.FromLTRB(Convert.ToInt32(ll), numrc.Y, Convert.ToInt32(rr), numrc.Bottom));
                            ll = rr;
                            rr += DigitBoxWidth;
                        }

                        break;
                }

                // Callers get a copy; the cache stays private until a setter clears it.
                return new List<Rectangle>(m_boxes);
            }
        }

        /// <summary>
        /// Get the bounds of the radix box that separates fractional and integer parts.
        /// </summary>
        public Drawing.Rectangle RadixBox
        {
            get
            {
                // Whole-number scrollers have no gap. Otherwise the gap runs from the right edge
                // of the last integer cell to the left edge of the first fraction cell, at full
                // cell height; with the Justify example above it spans 77 to 86.
                if (Radix < 0) return Drawing.Rectangle.Empty;

                var boxes = this.ScrollBoxes;
                return Drawing.Rectangle.FromLTRB(boxes[Radix - 1].Right, boxes[0].Top, boxes[Radix].Left, boxes[0].Bottom);
            }
        }

        /// <summary>
        /// Get the bounds of the left-hand sign box
        /// </summary>
        public Drawing.Rectangle SignBox
        {
            get
            {
                var boxes = ScrollBoxes;
                // A 6 px strip directly left of the first cell, inside the margin ScrollBoxes
                // reserves. It exists whatever the minimum is, so a click there flips the sign
                // even when no sign glyph is drawn.
                return Drawing.Rectangle.FromLTRB(boxes[0].Left - 6, boxes[0].Top, boxes[0].Left, boxes[0].Bottom);
            }
        }
        /// <summary>
        /// Get the bounds of the arbitrary prefix
        /// </summary>
        public Drawing.Rectangle PrefixBox
        {
            get
            {
                var b = this.Bounds;
                // With no text the box has zero width at the left edge, so the digit area starts
                // at the bounds' left. Otherwise it is the measured text width plus 5 px, so text
                // measuring 30 px gives a 35 px box.
                if (m_prefix == null) return new Drawing.Rectangle(b.X, b.Y, 0, b.Height);
                if (m_prefix.Length == 0) return new Drawing.Rectangle(b.X, b.Y, 0, b.Height);
                b.Width = Grasshopper.Kernel.GH_FontServer.MeasureString(m_prefix, Font).Width + 5;
                return b;
            }
        }
        /// <summary>
        /// Get the bounds of the arbitrary suffix
        /// </summary>
        public Drawing.Rectangle SuffixBox
        {
            get
            {
                var b = Bounds;
                // Starts as a zero-width box at the right edge. With text the width is the
                // measured width plus 5 but at least 20, and the box moves left so its right edge
                // stays on the bounds' right. Example: right edge 200 and text 10 px wide give
                // width 20, spanning 180 to 200.
                b.X = b.Right;
                b.Width = 0;

                if (m_suffix == null) return new Drawing.Rectangle(b.X, b.Y, 0, b.Height);
                if (m_suffix.Length == 0) return new Drawing.Rectangle(b.X, b.Y, 0, b.Height);
                b.Width = Math.Max((Grasshopper.Kernel.GH_FontServer.MeasureString(m_suffix, Font).Width) + 5, 20);
                b.X = b.X - b.Width;
                return b;
            }
        }
        #endregion

        #region misc
        #endregion

        #region events
        public delegate void InvalidatedEventHandler(object sender, EventArgs e);
        public delegate void ValueChangedEventHandler(object sender, GH_DigitScrollerEventArgs e);

        public bool RaiseEvents { get => m_raiseEvents; set => m_raiseEvents = value; }
        public event InvalidatedEventHandler Invalidated;
        public void OnInvalidated()
        {
            // Fires without consulting RaiseEvents; a drag uses it to repaint when the offset
            // moves but the value does not.
            if (Invalidated is object) Invalidated(this, new EventArgs());
        }
        public event ValueChangedEventHandler ValueChanged;
        public void OnValueChanged(bool intermediate)
        {
            // Silenced completely when RaiseEvents is false. The arguments carry the current value
            // and whether the change is intermediate (mid-drag) or final.
            if (!m_raiseEvents) return;

            if (ValueChanged is object)
                ValueChanged(this, new GH_DigitScrollerEventArgs(this, m_number.Value, intermediate));
        }
        #endregion

        #region mouse handling
        /// <summary>
        /// Actions that can take place on the mouse.
        /// </summary>
        public enum GH_MouseAction
        {
            None,
            /// <summary>
            /// Returned for a click that flips the sign at once; it is never stored as drag_mode,
            /// so the following MouseUp does nothing.
            /// </summary>
            SignDown,
            /// <summary>
            /// Down states are set by MouseDown and turn into the matching Drag state on the first
            /// MouseMove.
            /// </summary>
            DigitDown,
            DigitDrag,
            RadixDown,
            RadixDrag
        }

        /// <summary>
        /// Drag state shared by the mouse handlers: the current mode, the press point, the pressed
        /// cell index (-1 for the radix) and a copy of the number taken at press time. MouseUp
        /// resets them.
        /// </summary>
        GH_MouseAction drag_mode;
        Drawing.PointF drag_down;
        int drag_index;
        GH_DigitNumber drag_value;

        /// <summary>
        /// Computes two sign glyphs and their boxes for a vertical drag over the sign, using
        /// drag_value set by MouseDown. box0 follows the mouse offset from the press point and is
        /// wrapped by whole heights until it overlaps SignBox; box1 sits one height above or below
        /// to fill the rest. Example: a 20 px sign box at top 0 and the mouse 25 px above the press
        /// give box0 at -25, wrapped to -5, and box1 at 15. For a negative snapshot boxes and tags
        /// are exchanged together, so each sign keeps its box.
        /// </summary>
        void SolveSignDrag(ref Drawing.PointF mouse, ref string tag0, ref string tag1, ref Drawing.RectangleF box0, ref Drawing.RectangleF box1)
        {
            float height = Bounds.Height;

            float dy = drag_down.Y - mouse.Y;
            tag0 = "+";
            tag1 = "-";

            var refb = (Drawing.RectangleF)SignBox;

            box0 = refb;
            box0.Y -= dy;
            while (box0.Bottom < refb.Top) box0.Y += box0.Height;
            while (box0.Top > refb.Bottom) box0.Y -= box0.Height;

            box1 = box0;
            if (box1.Top < refb.Top)
            {
                box1.Y += box1.Height;
            }
            else
            {
                box1.Y -= box1.Height;
            }

            if (!drag_value.PrimaryPositive)
            {
                Drawing.RectangleF temp = box0;
                box0 = box1;
                box1 = temp;

                string tempS = tag0;
                tag0 = tag1;
                tag1 = tempS;
            }
        }

        public GH_MouseAction MouseDown(System.Windows.Forms.MouseEventArgs args, Drawing.PointF pt)
        {
            // Every press clears the drag state first, so a stale drag never carries over to
            // MouseMove. Only the left button is handled.
            drag_mode = GH_MouseAction.None;
            drag_index = 0;

            if (args.Button != MouseButtons.Left) return GH_MouseAction.None;

            /* check for sign flip */
            if (args.Button == MouseButtons.Left && args.Button == MouseButtons.Left)
            {
                // Hit tests run in priority order: sign box, radix gap, then cells, and the first
                // hit wins.
                if (((Drawing.RectangleF)this.SignBox).Contains(pt))
                {
                    // The flip is followed by LimitValue so the number can re-apply its bounds;
                    // the change is reported as final straight away and no drag starts.
                    m_number.PrimaryPositive = !m_number.PrimaryPositive;
                    m_number.LimitValue();
                    OnValueChanged(false);

                    return GH_MouseAction.SignDown;
                }
            }

            /* check for radix drag */
            if (Radix > 0 && AllowRadixDrag)
            {
                var r = this.RadixBox;
                if (((Drawing.RectangleF)r).Contains(pt))
                {
                    // A radix press stores index -1 for the gap and keeps a copy of the number as
                    // drag_value.
                    drag_mode = GH_MouseAction.RadixDown;
                    drag_index = -1;
                    drag_down = pt;
                    drag_value = new GH_DigitNumber(this.m_number);

                    return GH_MouseAction.RadixDown;
                }
            }

            /* check for digit drag */
            var cnt = this.ScrollBoxes;
            // A cell press stores the cell index and a copy of the current number. MouseMove
            // always offsets that copy, never the live number, so the offset is measured from the
            // press point rather than added up move by move.
            for (int i = 0; i <= cnt.Count - 1; i++)
            {
                var b = cnt[i];
                if (((Drawing.RectangleF)b).Contains(pt))
                {
                    drag_mode = GH_MouseAction.DigitDown;
                    drag_index = i;
                    drag_down = pt;
                    drag_value = new GH_DigitNumber(this.m_number);

                    return GH_MouseAction.DigitDown;
                }
            }

            return GH_MouseAction.None;
        }
        public bool MouseMove(System.Windows.Forms.MouseEventArgs args, Drawing.PointF pt)
        {
            // Only left-button motion does anything. The return value is true only when a radix
            // drag is refused or unchanged, and false otherwise.
            if (args.Button == MouseButtons.Left)
            {
                switch (drag_mode)
                {
                    case GH_MouseAction.DigitDown:
                        // The first move converts the down state to a drag and re-enters once to
                        // process this same point.
                        drag_mode = GH_MouseAction.DigitDrag;
                        MouseMove(args, pt);
                        break;

                    case GH_MouseAction.DigitDrag:
                        try
                        {
                            // Vertical travel in control heights, upward positive: with height 20,
                            // moving 50 px up gives rel 2.5.
                            double dy = drag_down.Y - pt.Y;
                            double rel = dy / this.Bounds.Height;

                            // Beyond plus or minus ten heights the excess is squared and added, so
                            // rel 12 becomes 12 + 4 = 16; within that range motion stays linear.
                            if (AmplifyMotion)
                            {
                                if (rel > 10)
                                    rel += Math.Pow(rel - 10, 2);
                                else if (rel < -10)
                                    rel -= Math.Pow((rel + 10), 2);
                            }

                            // A fresh copy of the press-time snapshot gets the current bounds, and
                            // AssignOffset applies the offset at the pressed cell.
                            var drag = new GH_DigitNumber(this.drag_value);
                            drag.Minimum = m_number.Minimum;
                            drag.Maximum = m_number.Maximum;
                            drag.AssignOffset(drag_index, Convert.ToDecimal(rel));

                            // The copy replaces the live number. If the value is unchanged only
                            // Invalidated fires, so the shifting digits still repaint; otherwise
                            // an intermediate ValueChanged fires.
                            var oldvalue = m_number.Value;
                            m_number = drag;
                            if (oldvalue == drag.Value)
                                this.OnInvalidated();
                            else
                                this.OnValueChanged(true);
                        }
                        catch (Exception ex)
                        {
                            // Exceptions during the drag are reported through Tracing.Assert and
                            // swallowed; one raised before the swap leaves the previous number in
                            // place.
                            Tracing.Assert(new Guid("{19FB8B78-A03E-4fdc-9B7B-51FAFCE6E37E}"), "Error in digit scroller dragging", ex);
                        }
                        break;

                    case GH_MouseAction.RadixDown:
                        drag_mode = GH_MouseAction.RadixDrag;
                        MouseMove(args, pt);
                        break;

                    case GH_MouseAction.RadixDrag:
                        // A radix drag picks the cell whose left edge is nearest the pointer's X,
                        // starting from cell 1 so at least one integer digit remains. Example:
                        // cells at X 9, 26, 43 and 60 with the pointer at 40 give radix 2.
                        var cbox = ScrollBoxes;
                        int newradix = -1;
                        float best = float.MaxValue;
                        for (int i = 1; i <= cbox.Count - 1; i++)
                        {
                            float d = Math.Abs(pt.X - cbox[i].X);
                            if (d < best)
                            {
                                best = d;
                                newradix = i;
                            }
                        }

                        // A single-cell scroller finds no candidate, and an unchanged radix needs
                        // no work.
                        if (newradix <= 0) return true;
                        if (m_number.Radix == newradix) return true;
                        // The move is tried on a copy first; if the copy's value falls outside the
                        // bounds, the live number is left untouched.
                        var newnumber = new GH_DigitNumber(m_number);
                        newnumber.Radix = newradix;
                        if (newnumber.Value < newnumber.Minimum) return true;
                        if (newnumber.Value > newnumber.Maximum) return true;

                        m_number.Radix = newradix;
                        // Moving the gap moves the cells, so the cache is cleared.
                        m_boxes = null;
                        OnValueChanged(true);
                        break;
                }
            }

            return false;
        }
        public bool MouseUp(System.Windows.Forms.MouseEventArgs args, Drawing.PointF pt)
        {
            // A release that did not follow a recognised press returns false and changes nothing.
            if (drag_mode == GH_MouseAction.None) return false;

            switch (drag_mode)
            {
                case GH_MouseAction.DigitDrag:
                    // Round is applied to the live number before the final event reports the
                    // settled value.
                    m_number.Round();
                    OnValueChanged(false);
                    break;
                case GH_MouseAction.RadixDrag:
                    // A radix drag only needs the final event. A press with no move (DigitDown or
                    // RadixDown) fires nothing.
                    OnValueChanged(false);
                    break;
            }

            // Cleared so the next gesture starts fresh and the snapshot is released.
            drag_mode = GH_MouseAction.None;
            drag_down = Drawing.PointF.Empty;
            drag_value = null;

            return true;
        }
        #endregion

        #region interactivity
        public void ShowTextInputBox(Control owner)
        {
            // The value is formatted with the current culture, and limitToBoundary defaults to
            // true.
            String text = String.Format("{0}", this.Value);
            base.ShowTextInputBox(owner, text, true);
        }
        public void ShowTextInputBox(Control owner, bool limitToBoundary)
        {
            String text = String.Format("{0}", this.Value);
            base.ShowTextInputBox(owner, text, limitToBoundary);
        }
        public void ShowTextInputBox(Control owner, bool limitToBoundary, Drawing.Drawing2D.Matrix transform)
        {
            String text = String.Format("{0}", this.Value);
            base.ShowTextInputBox(owner, text, true, limitToBoundary, transform);
        }
        protected override void HandleTextInputAccepted(string text)
        {
            // Null or empty text leaves the value alone.
            if (text == null) return;
            if (text.Length == 0) return;

            try
            {
                decimal oldvalue = this.Value;
                double newvalue = 0;
                // Text that GH_Convert cannot parse is ignored without feedback. A parsed double
                // is converted to decimal and clamped, so 1e6 with maximum 100 becomes 100.
                if (GH_Convert.ToDouble(text, ref newvalue, GH_Conversion.Secondary))
                {
                    var newval = Convert.ToDecimal(newvalue);
                    newval = Math.Min(newval, MaximumValue);
                    newval = Math.Max(newval, MinimumValue);

                    // A clamped value equal to the current one raises no event.
                    if (oldvalue == newval) return;
                    this.Value = newval;

                    OnValueChanged(false);
                }
            }
            catch (Exception)
            {
                // Conversion errors, such as a double too large for decimal, are swallowed and the
                // value stays as it was.
                return;
            }
        }

        /// <summary>
        /// Where the primary and secondary digits agree the cell is drawn in place; otherwise it
        /// slides up by Offset cell heights, so offset 0.25 on a 20 px cell moves it up 5 px.
        /// </summary>
        Drawing.RectangleF PrimaryDigitBox(int index)
        {
            var rc = (Drawing.RectangleF)this.ScrollBoxes[index];
            int p = m_number.PrimaryDigits[index];
            int s = m_number.SecondaryDigits[index];
            if (p == s) return rc;

            double relw = Convert.ToDouble(m_number.Offset);
            rc.Y -= Convert.ToSingle(rc.Height * relw);
            return rc;
        }
        Drawing.RectangleF SecondaryDigitBox(int index)
        {
            int p = m_number.PrimaryDigits[index];
            int s = m_number.SecondaryDigits[index];
            // Empty when no transition is under way, which RenderDigits uses to choose the
            // single-digit path. Otherwise the incoming digit sits one cell height beside the
            // shifted primary, below it for positive offsets and above for negative ones, so both
            // scroll together.
            if (p == s) return Drawing.RectangleF.Empty;

            var rc = PrimaryDigitBox(index);

            double relw = Convert.ToDouble(m_number.Offset);
            if (relw > 0)
                rc.Y = rc.Bottom;
            else
                rc.Y = rc.Y - rc.Height;

            return rc;
        }

        /// <summary>
        /// Same sliding rule as the digit boxes, applied to the sign box and driven by the primary
        /// and secondary signs.
        /// </summary>
        Drawing.RectangleF PrimarySignBox
        {
            get
            {
                var rc = (Drawing.RectangleF)this.SignBox;
                bool p = m_number.PrimaryPositive;
                bool s = m_number.SecondaryPositive;
                if (p == s) return rc;

                double relw = Convert.ToDouble(m_number.Offset);
                rc.Y -= Convert.ToSingle(rc.Height * relw);
                return rc;
            }
        }
        Drawing.RectangleF SecondarySignBox
        {
            get
            {
                bool p = m_number.PrimaryPositive;
                bool s = m_number.SecondaryPositive;
                if (p == s) return Drawing.RectangleF.Empty;

                var rc = PrimarySignBox;

                double relw = Convert.ToDouble(m_number.Offset);
                if (relw > 0)
                    rc.Y = rc.Bottom;
                else
                    rc.Y = rc.Y - rc.Height;

                return rc;
            }
        }
        #endregion

        #region drawing
        /// <summary>
        /// Order matters because later layers paint over earlier ones: digits sit on the
        /// background, and shadows and border cover the digits.
        /// </summary>
        public void Render(Graphics G)
        {
            RenderBackGround(G);
            RenderPrefix(G);
            RenderSuffix(G);
            RenderDigits(G);
            RenderShadow(G);
            RenderBorder(G);
        }
        void RenderBackGround(Graphics G)
        {
            if (m_drawBackground)
            {
                // Three fill modes: a colour picked from the gradient by value, a solid fill when
                // top and bottom colours match, and otherwise a vertical blend.
                if (m_gradient != null)
                {
                    var col = m_gradient.ColourAt(Convert.ToDouble(this.Value));
                    var sb = new SolidBrush(col);
                    G.FillRectangle(sb, Bounds);
                    sb.Dispose();
                }
                else if (m_colorTop == m_colorBottom)
                {
                    var sb = new SolidBrush(m_colorTop);
                    G.FillRectangle(sb, Bounds);
                    sb.Dispose();
                }
                else
                {
                    var rc = Bounds;
                    // The brush rectangle is twice the control's height and its bell peaks at the
                    // middle, so the peak of the bottom colour falls on the control's bottom edge.
                    rc.Height = rc.Height * 2;
                    var lgb = new Drawing.Drawing2D.LinearGradientBrush(rc, m_colorTop, m_colorBottom, LinearGradientMode.Vertical);
                    lgb.SetSigmaBellShape(0.5f, 0.4f);
                    G.FillRectangle(lgb, Bounds);
                    lgb.Dispose();
                }
            }

            // The radix gap is darkened even when DrawBackground is off.
            if (Radix >= 0)
            {
                var sb = new SolidBrush(Color.FromArgb(30, Color.Black));
                G.FillRectangle(sb, RadixBox);
                sb.Dispose();
            }
        }
        void RenderPrefix(Graphics G)
        {
            if (m_prefix == null) return;
            if (m_prefix.Length == 0) return;

            var sb = new SolidBrush(this.TextColour);
            G.DrawString(m_prefix, this.Font, sb, (Drawing.RectangleF)this.PrefixBox, GH_TextRenderingConstants.CenterCenter);
            sb.Dispose();
        }
        void RenderSuffix(Graphics G)
        {
            if (m_suffix == null) return;
            if (m_suffix.Length == 0) return;

            var sb = new SolidBrush(TextColour);
            G.DrawString(m_suffix, this.Font, sb, (Drawing.RectangleF)this.SuffixBox, GH_TextRenderingConstants.CenterCenter);
            sb.Dispose();
        }
        void RenderShadow(Graphics G)
        {
            // Skipped when shadows are off or fully transparent; each edge is drawn only when its
            // padding is positive.
            if (m_drawShadows && m_colorShadows.A > 0)
            {
                int left = this.Bounds.Left;
                int right = this.Bounds.Right;
                int top = Bounds.Top;
                int bottom = Bounds.Bottom;

                if (m_shadows.Left > 0) GH_GraphicsUtil.ShadowVertical(G, left, top, bottom, m_shadows.Left, true, m_colorShadows);
                if (m_shadows.Right > 0) GH_GraphicsUtil.ShadowVertical(G, right, top, bottom, m_shadows.Right, false, m_colorShadows);

                if (m_shadows.Top > 0) GH_GraphicsUtil.ShadowHorizontal(G, left, right, top, m_shadows.Top, true, m_colorShadows);
                if (m_shadows.Bottom > 0) GH_GraphicsUtil.ShadowHorizontal(G, left, right, bottom, m_shadows.Bottom, false, m_colorShadows);
            }
        }
        void RenderDigits(Graphics G)
        {
            var bxs = ScrollBoxes;
            if (bxs.Count == 0) return;

            // The radix is drawn as a dot near the bottom left of the gap, a faint 5 px disc under
            // a stronger 3 px disc, plus an etch line on the gap's right edge.
            if (Radix > 0) /* render radix */
            {
                var B = new SolidBrush(Color.FromArgb(30, m_colorText));
                var S = new SolidBrush(Color.FromArgb(200, m_colorText));
                var RL = this.RadixBox.Left + 4;
                var BB = this.RadixBox.Bottom - 2;

                G.SmoothingMode = SmoothingMode.HighQuality;
                G.FillEllipse(B, RL - 3, BB - 3, 5, 5);
                G.FillEllipse(S, RL - 2, BB - 2, 3, 3);

                B.Dispose(); S.Dispose();
                RenderEtch(G, this.RadixBox);
            }

            var mx = G.Transform;
            // Elements[0] is the matrix's horizontal scale term: at exactly 1 crisp text and fast
            // smoothing are used, and any zoom switches to smoothed text and anti-aliasing.
            if (mx.Elements[0] == 1.0f)
            {
                G.TextRenderingHint = GH_TextRenderingConstants.GH_CrispText;
                G.SmoothingMode = SmoothingMode.HighSpeed;
            }
            else
            {
                G.TextRenderingHint = GH_TextRenderingConstants.GH_SmoothText;
                G.SmoothingMode = SmoothingMode.AntiAlias;
            }
            /* render dynamic +/- box states; */
            if (MinimumValue < 0)
            {
                var B = new SolidBrush(this.TextColour);
                if (m_number.PrimaryPositive && m_number.SecondaryPositive)
                {
                    G.DrawString("+", this.Font, B, (Drawing.RectangleF)this.SignBox, GH_TextRenderingConstants.CenterCenter);
                }
                else if (!m_number.PrimaryPositive && !m_number.SecondaryPositive)
                {
                    G.DrawString("-", this.Font, B, (Drawing.RectangleF)this.SignBox, GH_TextRenderingConstants.CenterCenter);
                }
                else if (m_number.PrimaryPositive && !m_number.SecondaryPositive)
                {
                    G.DrawString("+", this.Font, B, this.PrimarySignBox, GH_TextRenderingConstants.CenterCenter);
                    G.DrawString("-", this.Font, B, this.SecondarySignBox, GH_TextRenderingConstants.CenterCenter);
                }
                else
                {
                    G.DrawString("-", this.Font, B, this.PrimarySignBox, GH_TextRenderingConstants.CenterCenter);
                    G.DrawString("+", this.Font, B, this.SecondarySignBox, GH_TextRenderingConstants.CenterCenter);
                }
                B.Dispose();
            }

            // Each latch turns true at the first non-zero digit of its row or at the cell before
            // RadixIndex, and until then cells draw faded at alpha 50. Example: primary digits
            // 0,0,4,0,0,4 with RadixIndex 3 fade cells 0 and 1, and cell 2 latches.
            bool prim_num_exists = false;
            bool sec_num_exists = false;
            // 0 while neither row has latched, 1 once one has, 2 once both have. It is updated
            // after each cell is drawn, so it describes the cells to its left.
            int color_state = 0;
            for (int i = 0; i <= bxs.Count - 1; i++)
            {
                // Each cell gets an etch line on its right edge, except a cell ending flush with
                // the control's right edge.
                if (bxs[i].Right != Bounds.Right)
                    RenderEtch(G, bxs[i]);

                var p = PrimaryDigitBox(i);
                var s = SecondaryDigitBox(i);

                /* NB. A very important bit of rendering code.
                 * This dictates when a digit is rendered
                 * with a drop-shadow ("non-existent")
                 * 
                 * Examples
                 * ========
                 * 
                 * 0.101 is rendered as 000.101
                 * 4.004 is rendered as 004.004
                 * 
                 */

                if (!prim_num_exists)
                {
                    if (m_number.PrimaryDigits[i] > 0)
                        prim_num_exists = true;
                    else if (i >= (m_number.RadixIndex - 1))
                        prim_num_exists = true;
                }
                if (!sec_num_exists)
                {
                    if (m_number.SecondaryDigits[i] > 0)
                        sec_num_exists = true;
                    else if (i >= (m_number.RadixIndex - 1))
                        sec_num_exists = true;
                }

                if (s.IsEmpty)
                {
                    /* when the animation is complete, or no animation necessary*/

                    System.Drawing.Brush pb = null;
                    // Only in state 1 can the rows disagree on whether a cell is a real digit;
                    // there a settled cell blends its alpha between full and faded by the size of
                    // Offset, with the direction set by the primary latch.
                    if (prim_num_exists == sec_num_exists || color_state == 0 || color_state == 2)
                    {
                        pb = new SolidBrush(Utility.TernaryIf(prim_num_exists, this.TextColour, Color.FromArgb(50, this.TextColour)));
                    }
                    else
                    {
                        int pa = 255;
                        if (prim_num_exists)
                            pa = GH_GraphicsUtil.BlendInteger(0.0, 1.0, 255, 50, Math.Abs(Convert.ToDouble(m_number.Offset)));
                        else
                            pa = GH_GraphicsUtil.BlendInteger(0.0, 1.0, 50, 255, Math.Abs(Convert.ToDouble(m_number.Offset)));

                        pb = new SolidBrush(Color.FromArgb(pa, this.TextColour));
                    }

                    G.DrawString(m_number.PrimaryDigits[i].ToString(), this.Font, pb, p, GH_TextRenderingConstants.CenterCenter);
                    pb.Dispose();
                }
                else
                {
                    System.Drawing.Brush pb = null;
                    System.Drawing.Brush sb = null;

                    // During a transition, states 0 and 1 fade each row by its own latch, while
                    // state 2 draws both rows at full strength.
                    switch (color_state)
                    {
                        case 0:
                        case 1:
                            pb = new SolidBrush(Utility.TernaryIf(prim_num_exists, this.TextColour, Color.FromArgb(50, this.TextColour)));
                            sb = new SolidBrush(Utility.TernaryIf(sec_num_exists, this.TextColour, Color.FromArgb(50, this.TextColour)));
                            break;
                        default:
                            pb = new SolidBrush(this.TextColour);
                            sb = new SolidBrush(this.TextColour);
                            break;
                    }
                    G.DrawString(m_number.PrimaryDigits[i].ToString(), this.Font, pb, p, GH_TextRenderingConstants.CenterCenter);
                    G.DrawString(m_number.SecondaryDigits[i].ToString(), this.Font, sb, s, GH_TextRenderingConstants.CenterCenter);
                    pb.Dispose();
                    sb.Dispose();
                }

                switch (color_state)
                {
                    case 0:
                        if (prim_num_exists || sec_num_exists) color_state = 1;
                        break;
                    case 1:
                        if (prim_num_exists && sec_num_exists) color_state = 2;
                        break;
                }
            }

        }
        /// <summary>
        /// Two 1 px lines at the box's right edge, a faint dark line just inside and a brighter
        /// white line on the edge, giving a groove look.
        /// </summary>
        void RenderEtch(Graphics G, Drawing.Rectangle box)
        {
            var P1 = new Pen(Color.FromArgb(30, Color.Black));
            var P2 = new Pen(Color.FromArgb(120, Color.White));

            int x1 = box.Right - 1;
            int x2 = box.Right;
            int y1 = box.Top;
            int y2 = box.Bottom;

            G.DrawLine(P1, x1, y1, x1, y2);
            G.DrawLine(P2, x2, y1, x2, y2);

            P1.Dispose(); P2.Dispose();
        }
        void RenderBorder(Drawing.Graphics G)
        {
            if (this.DrawBorder)
            {
                // Smoothing is off and the rectangle shrinks by one pixel so the outline lands on
                // the last row and column inside the bounds.
                G.SmoothingMode = SmoothingMode.None;
                var B = new Pen(m_colorEdge);
                {
                    var rc = this.Bounds;
                    rc.Width--;
                    rc.Height--;
                    G.DrawRectangle(B, rc);
                }
                B.Dispose();
            }
        }
        #endregion

    }
}
