/*
 * Grasshopper's Timer object, which periodically asks its document for a new solution and expires
 * a chosen set of target objects each time it fires. GH_Timer keeps the interval, the list of
 * target instance ids and the next planned firing time. It hands GH_Document.ScheduleSolution a
 * callback that expires the timer itself and then its targets. Because the timer's own ComputeData
 * schedules again, each solution keeps the cycle going until the timer is locked, globally blocked
 * or left with no live targets. GH_TimerAttributes draws the timer as a capsule with dotted wires
 * to its targets, and its nested interaction lets the user drag from the icon area to add targets,
 * or remove them with Control held.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using Grasshopper.GUI.Canvas.Interaction;
using Grasshopper.GUI.HTML;
using GH_IO.Serialization;
using Grasshopper.GUI.Base;
using Rhino.Runtime;

namespace Grasshopper.Kernel.Special
{
    /// <summary>
    /// Attributes class used for visualization and interaction with <see cref="GH_Timer"/> type objects.
    /// </summary>
    public class GH_TimerAttributes : GH_Attributes<GH_Timer>
    {
        /// <summary>
        /// Shared by every timer; drawn in the icon box instead of the arrow while
        /// GH_Timer.GlobalTimerBlock is true.
        /// </summary>
        private static System.Drawing.Bitmap m_block_icon = Resources.Res_GUI.TimersBlocked_16x16;
        /// <summary>
        /// Loaded lazily by the first constructor call and then reused by all instances; the locked
        /// variant is shown while the owning timer is disabled.
        /// </summary>
        private static Bitmap m_arrow_icon, m_arrow_icon_locked;

        /// <summary>
        /// Initializes a new instance of this class. Do not call this constructor directly, it is used by the <see cref="GH_Timer"/> type.
        /// </summary>
        /// <param name="owner"></param>
        public GH_TimerAttributes(GH_Timer owner)
          : base(owner)
        {
            // Runs only once per process, because the statics stay set after the first timer is
            // created.
            if (m_arrow_icon == null)
              m_arrow_icon = Grasshopper.Resources.Res_ObjectIcons.Obj_TimerArrow_24x24;

            // The locked arrow starts from the same 24x24 resource as the normal arrow and is then
            // filtered.
            if (m_arrow_icon_locked == null)
            {
              m_arrow_icon_locked = Resources.Res_ObjectIcons.Obj_TimerArrow_24x24;
              
              // The greyscale, dullify and blur filters run in sequence on the memory bitmap.
              // Release(true) finishes the edit before the bitmap is used for drawing.
              GH_MemoryBitmap bmp = new GH_MemoryBitmap(m_arrow_icon_locked);
              bmp.Filter_GreyScale();
              bmp.Filter_Dullify();
              bmp.Filter_Blur(3, 1);
                            
              bmp.Release(true);

            }
        }

        /// <summary>
        /// Timers have no data grips; their only links to other objects are the target wires drawn
        /// in Render.
        /// </summary>
        public override bool HasInputGrip { get { return false; } }
        public override bool HasOutputGrip { get { return false; } }

        /// <summary>
        /// Produces a name such as "Timer (timer: 1000ms)", which includes the raw millisecond
        /// interval.
        /// </summary>
        public override string PathName
        {
            get { return (Owner.NickName + " (timer: " + Owner.Interval.ToString() + "ms)"); }
        }

        /// <summary>
        /// The tooltip depends on where the cursor is: over the text area the default object
        /// tooltip is shown, and over the square icon area a hint about dragging targets is shown.
        /// Anywhere else, e is left unchanged.
        /// </summary>
        public override void SetupTooltip(PointF point, GH_TooltipDisplayEventArgs e)
        {
            if (TextBox.Contains(GH_Convert.ToPoint(point)))
            {
                base.SetupTooltip(point, e);
            }
            else if (IconBox.Contains(GH_Convert.ToPoint(point)))
            {
                e.Icon = Owner.Icon_24x24;
                e.Title = "Timer targets";
                e.Text = "Drag from here to assign Timer target objects.";
            }
        }
        /// <summary>
        /// The size is fixed at 100x24 and only the pivot moves; TextBox and IconBox are both
        /// derived from these bounds.
        /// </summary>
        protected override void Layout()
        {
            Bounds = new RectangleF(Pivot, new SizeF(100.0f, 24.0f));
        }
        /// <summary>
        /// Gets the area of the Timer object within which the targets are listed.
        /// </summary>
        private Rectangle TextBox {
          get {
            // Takes the bounds minus a square as wide as the height. With the 100x24 layout this
            // gives the left 76x24 strip.
            Rectangle rWin = GH_Convert.ToRectangle(Bounds);
            rWin.Width -= rWin.Height;
            return rWin;
          }
        }
        /// <summary>
        /// Gets the area of the icon within the Timer object.
        /// </summary>
        private Rectangle IconBox {
          get {
            // Takes the right-most square of the bounds. With the 100x24 layout this is the 24x24
            // area at X+76.
            Rectangle rIco = GH_Convert.ToRectangle(Bounds);
            rIco.X = rIco.Right - rIco.Height;
            rIco.Width = rIco.Height;
            return rIco;
          }
        }

        /// <summary>
        /// A point hit-test: any point inside the rectangular bounds counts as a pick, including
        /// the rounded corners. The capsule is created and disposed here, but its result does not
        /// affect the return value.
        /// </summary>
        public override bool IsPickRegion(PointF point)
        {
            if (!Bounds.Contains(point))
                return false;

            GH_Capsule oCapsule = GH_Capsule.CreateCapsule(Bounds, GH_Palette.Grey, 12, 0);

            bool bRun = oCapsule.Contains(point);
            oCapsule.Dispose();

            return true;
        }
        /// <summary>
        /// A box-selection test. Window mode requires the whole timer to be inside the box.
        /// Crossing mode first accepts full containment, and then, for a partial overlap, tests
        /// against the rounded outline with a 12-unit corner radius, so a box that only touches a
        /// corner gap is rejected.
        /// </summary>
        public override bool IsPickRegion(RectangleF box, GH_PickBox method)
        {
            switch (method)
            {
              case GH_PickBox.Window:
                return box.Contains(Bounds);
              case GH_PickBox.Crossing:
                if (box.Contains(Bounds)) return true;
                if (box.IntersectsWith(Bounds)) {
                  // The path is disposed immediately after the pick test, so it does not outlive
                  // this call.
                  GraphicsPath pth = GH_CapsuleRenderEngine.CreateRoundedRectangle(GH_Convert.ToRectangle(Bounds), 12);
                  bool pck = GH_Attributes<GH_Timer>.SolvePathBoxPick(pth, box, 1.0f, GH_PickBox.Crossing);
                  pth.Dispose();
                  return pck;
                }
                return false;
            }
            // Any other pick mode never selects the timer.
            return false;
        }

        /// <summary>
        /// A left double-click on the timer toggles it between enabled and disabled.
        /// </summary>
        public override GH_ObjectResponse RespondToMouseDoubleClick(GH_Canvas sender, GH_CanvasMouseEvent e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                if (IsPickRegion(e.CanvasLocation) == true)
                {
                    // An autosave is triggered before the state changes.
                    Owner.TriggerAutoSave();
                    Selected = false;
                    Owner.Locked = !Owner.Locked;
                    // When the toggle has just locked the timer, SafeSchedule returns at once;
                    // when it has just unlocked it, this starts the first firing.
                    Owner.SafeSchedule();

                    return GH_ObjectResponse.Handled;
                }
            }
            return base.RespondToMouseDoubleClick(sender, e);
        }
        /// <summary>
        /// Starts a target-drag only for a left press inside the icon square. Other presses fall
        /// through to the base behaviour, such as moving or selecting the object.
        /// </summary>
        public override GH_ObjectResponse RespondToMouseDown(GH_Canvas sender, GH_CanvasMouseEvent e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                if (IconBox.Contains(GH_Convert.ToPoint(e.CanvasLocation)))
                {
                    // Hit-testing against the rounded outline excludes the rounded corners of the
                    // icon square from the drag start.
                    GraphicsPath border = GH_CapsuleRenderEngine.CreateRoundedRectangle(GH_Convert.ToRectangle(Bounds), 12);
                    bool left = border.IsVisible(e.CanvasLocation);
                    border.Dispose();

                    if (left)
                    {
                        Selected = true;
                        // The new interaction now owns the mouse until it returns Release, and
                        // adds or removes a target when the button is released.
                        GH_TimerTargetInteraction oInter = new GH_TimerTargetInteraction(Owner, sender, e);
                        sender.ActiveInteraction = oInter;

                        return GH_ObjectResponse.Handled;
                    }
                }
            }

            return base.RespondToMouseDown(sender, e);
        }

        /// <summary>
        /// Draws on two channels: the dotted target wires on the Wires channel, and the capsule,
        /// interval text and icon on the Objects channel.
        /// </summary>
        protected override void Render(GH_Canvas canvas, Graphics graphics, GH_CanvasChannel channel)
        {
            switch (channel)
            {
                case GH_CanvasChannel.Wires:
                    {
                        // Selected timers use the selected-wire colour. A locked timer draws its
                        // wires at alpha 50, so they look faded.
                        Color wireColour = Grasshopper.Utility.TernaryIf(Selected, GH_Skin.wire_selected_a, GH_Skin.wire_default);
                        if (Owner.Locked) wireColour = Color.FromArgb(50, wireColour);

                        for (int i = 0; i <= Owner.TargetCount - 1; i++)
                        {
                            // Targets whose ids are no longer found in the document are skipped
                            // rather than drawn or removed.
                            IGH_DocumentObject oT = Owner.OnPingDocument().FindObject(Owner.Targets[i], true);
                            if (oT == null) continue;

                            Rectangle rT = GH_Convert.ToRectangle(oT.Attributes.Bounds);
                            PointF pt_T = OutputGrip;

                            GH_TimerAttributes.RenderTimerConnection(graphics, pt_T, rT, wireColour);
                        }

                        break;
                    }
                case GH_CanvasChannel.Objects:
                    {
                        RectangleF rec0 = Bounds;
                        // Nothing on the Objects channel is drawn when the bounds, grown by a
                        // 10-unit margin, are outside the viewport.
                        if (!canvas.Viewport.IsVisible(ref rec0, 10.0f)) return;

                        GH_Capsule oCapsule = GH_Capsule.CreateCapsule(Bounds, GH_Palette.Grey, 12, 0);
                        oCapsule.Render(graphics, Selected, Owner.Locked, true);

                        // ZoomFadeMedium is used as an alpha from 0 to 255. At 0 (zoomed far out)
                        // the text and icon are skipped and only the capsule is drawn.
                        int zoomScale = GH_Canvas.ZoomFadeMedium;
                        if (zoomScale > 0)
                        {
                            // The text area is shrunk by 5 units on each side horizontally and 1
                            // vertically, and then loses 20 more units of width so the text stays
                            // clear of the icon on the right.
                            Rectangle rTextRectangle = oCapsule.Box;
                            rTextRectangle.Inflate(-5, -1);
                            rTextRectangle.Width -= 20;

                            GH_PaletteStyle style = GH_CapsuleRenderEngine.GetImpliedStyle(GH_Palette.Grey, Selected, Owner.Locked, true);
                            // The text colour comes from the palette style for the current
                            // selected and locked state, faded by the zoom alpha.
                            SolidBrush txtBrush = new SolidBrush(Color.FromArgb(zoomScale, style.Text));

                            canvas.SetSmartTextRenderingHint();
                            graphics.DrawString(Owner.IntervalString, GH_FontServer.Standard, txtBrush, rTextRectangle, GH_TextRenderingConstants.CenterCenter);
                            txtBrush.Dispose();

                            // Icon priority: the global block icon wins over the locked arrow,
                            // which wins over the normal arrow. The icon opacity is the zoom alpha
                            // scaled to the range 0 to 1.
                            if (GH_Timer.GlobalTimerBlock)
                                GH_GraphicsUtil.RenderCenteredIcon(graphics, IconBox, m_block_icon, zoomScale / 255.0);
                            else if (Owner.Locked)
                                GH_GraphicsUtil.RenderCenteredIcon(graphics, IconBox, m_arrow_icon_locked, zoomScale / 255.0);
                            else
                                GH_GraphicsUtil.RenderCenteredIcon(graphics, IconBox, m_arrow_icon, zoomScale / 255.0);
                        }

                        break;
                    }
            }
        }

        /// <summary>
        /// Draws a thick dotted, round-capped wire from the anchor to the point on the box closest
        /// to a spot 20 units to the right of the anchor. The target interaction also uses it,
        /// passing a zero-size box so that the wire ends at one point.
        /// </summary>
        public static void RenderTimerConnection(Graphics g, PointF anchor, RectangleF box, Color col)
        {
            // Nothing is drawn when the anchor lies inside the target box.
            if (box.Contains(anchor)) return;

            Pen pen = new Pen(col, 5.0f);
            pen.StartCap = LineCap.Round;
            pen.DashCap = DashCap.Round;
            pen.EndCap = LineCap.Round;
            // GDI+ dash lengths are multiples of the pen width, so with a width of 5 this gives
            // 5-unit dashes and 4-unit gaps, which look like a row of round dots.
            pen.DashPattern = new float[] { 1.0f, 0.8f };

            PointF anch = anchor + new SizeF(20.0f, 0.0f);
            // Example: an anchor at (100,50) and a box at (300,200) with size 50x30 give anch =
            // (120,50), and the closest point is the box corner (300,200).
            PointF ptrgt = GH_GraphicsUtil.BoxClosestPoint(anch, box);

            // When the box's top edge is within 1 unit of the anchor's height, a plain straight
            // line is drawn and no fillet is applied.
            if (Math.Abs(box.Y - anchor.Y)  < 1.0)
            {
                g.DrawLine(pen, ptrgt, anchor);
            }
            else
            {
                List<PointF> pts = new List<PointF>();
                pts.Add(new PointF(anchor.X, anchor.Y));

                // When the target point lies left of the 20-unit stub, the wire first goes 20
                // units right, then vertically to the target height, then horizontally to the
                // target. Otherwise it runs horizontally to the target's X and then vertically to
                // it. With the example above, 300 is not less than 120, so the points are
                // (100,50), (300,50), (300,200).
                if (ptrgt.X < anchor.X + 20.0f)
                {
                    pts.Add(new PointF(anchor.X + 20.0f, anchor.Y));
                    pts.Add(new PointF(anchor.X + 20.0f, ptrgt.Y));
                    pts.Add(new PointF(ptrgt.X, ptrgt.Y));
                }
                else
                {
                    pts.Add(new PointF(ptrgt.X, anchor.Y));
                    pts.Add(new PointF(ptrgt.X, ptrgt.Y));
                }

                // The order is reversed so the path runs from the target back to the anchor before
                // its corners are rounded.
                pts.Reverse();

                // Each corner of the polyline is rounded with a fillet radius of 20 units.
                GraphicsPath pth = GH_GDI_Util.FilletPolyline(pts.ToArray(), 20.0f);
                g.DrawPath(pen, pth);
                pth.Dispose();
            }
            pen.Dispose();
        }

        #region Targeting interaction
        /// <summary>
        /// The drag interaction that links a timer to targets. Mouse moves track the object under
        /// the cursor. Mouse up adds it, or removes it when Control alone is held. Escape cancels.
        /// While it is active, a preview wire and a target highlight are drawn after the canvas
        /// objects are painted.
        /// </summary>
        public class GH_TimerTargetInteraction : GH_AbstractInteraction
        {
            GH_Timer m_timer;
            IGH_ActiveObject m_target = null;
            /// <summary>
            /// NaN marks "no mouse move seen yet", so the preview draws nothing until the first
            /// move.
            /// </summary>
            System.Drawing.PointF m_point = new PointF(float.NaN, float.NaN);

            public GH_TimerTargetInteraction(GH_Timer timer, GH_Canvas canvas, GH_CanvasMouseEvent e)
              : base(canvas, e, true)
            {
                m_timer = timer;

                // Auto-pan and the post-paint handler are both undone in Destroy; the subscription
                // would otherwise keep drawing after the drag ends.
                canvas.StartAutoPan();
                canvas.CanvasPostPaintObjects += Canvas_PostPaintObjects;
            }

            public override void Destroy()
            {
                Canvas.CanvasPostPaintObjects -= Canvas_PostPaintObjects;
                Canvas.StopAutoPan();

                base.Destroy();
            }

            /// <summary>
            /// On each move, the target is cleared and then looked up again at the cursor, within a
            /// tolerance of 10 canvas units. Only active objects that are not timers can become a
            /// target, so a timer can never target another timer.
            /// </summary>
            public override GH_ObjectResponse RespondToMouseMove(GH_Canvas sender, GH_CanvasMouseEvent e)
            {
                base.RespondToMouseMove(sender, e);
                if (IsActive == false) return GH_ObjectResponse.Ignore;

                GH_Document doc = Canvas.Document;
                if (doc == null) return GH_ObjectResponse.Ignore;

                m_target = null;
                m_point = e.CanvasLocation;

                var iObj = doc.FindObject(m_point, 10.0f);
                if (iObj != null && (iObj is IGH_ActiveObject) && !(iObj is GH_Timer))
                  m_target = (IGH_ActiveObject)iObj;

                // A refresh is needed so the post-paint preview redraws at the new cursor
                // position.
                sender.Refresh();
                return GH_ObjectResponse.Handled;
            }
            public override GH_ObjectResponse RespondToMouseUp(GH_Canvas sender, GH_CanvasMouseEvent e)
            {
                // A release over empty space changes nothing and still ends the interaction.
                if (m_target != null)
                {
                    // The comparison is an exact match, so Control must be the only modifier held.
                    // Control combined with Shift, for example, adds the target instead of
                    // removing it.
                    if (Control.ModifierKeys == Keys.Control)
                    {
                        m_timer.RemoveTarget(m_target);
                    }
                    else
                    {
                        m_timer.AddTarget(m_target);
                    }

                    // Expiring the layout makes the canvas redraw the timer with its updated
                    // target wires.
                    m_timer.Attributes.ExpireLayout();
                }

                return GH_ObjectResponse.Release;
            }
            public override GH_ObjectResponse RespondToKeyDown(GH_Canvas sender, KeyEventArgs e)
            {
                switch (e.KeyCode)
                {
                    // Cancelling clears the pending target and ends the interaction without
                    // changing the target list.
                    case Keys.Escape:
                    case Keys.Cancel:
                        m_target = null;
                        return GH_ObjectResponse.Release;
                    default:
                        return GH_ObjectResponse.Ignore;
                }
            }

            private void Canvas_PostPaintObjects(GH_Canvas sender)
            {
                // Skips drawing until a mouse move has set a real position.
                if (float.IsNaN(m_point.X) || float.IsNaN(m_point.Y)) return;

                PointF from = m_timer.Attributes.OutputGrip;
                PointF to = m_point;

                if (m_target != null)
                {
                    // When hovering over a valid object, the wire snaps to the point on its bounds
                    // closest to a spot 20 units right of the timer's grip. This is the same rule
                    // RenderTimerConnection uses for existing wires.
                    to = GH_GraphicsUtil.BoxClosestPoint(from + new SizeF(20.0f, 0.0f), m_target.Attributes.Bounds);
                }

                try
                {
                    sender.Graphics.SmoothingMode = SmoothingMode.HighQuality;

                    Color col = Color.Black;
                    Color fill = Color.FromArgb(100, 255, 255, 255);

                    // Holding Control alone switches the preview to dark red with a translucent
                    // red fill, matching the remove action taken on mouse up.
                    if (Control.ModifierKeys == Keys.Control)
                    { col = Color.DarkRed; fill = Color.FromArgb(100, 255, 0, 0); }

                    if (m_target != null)
                    {
                        Rectangle rTarget = GH_Convert.ToRectangle(m_target.Attributes.Bounds);
                        // The highlight rectangle extends 2 units beyond the target's bounds on
                        // every side.
                        rTarget.Inflate(2, 2);
                        sender.Graphics.FillRectangle(new SolidBrush(fill), rTarget);
                        sender.Graphics.DrawRectangle(new Pen(col), rTarget);
                    }

                    // A zero-size box at the end point makes the preview wire end exactly at that
                    // point.
                    GH_TimerAttributes.RenderTimerConnection(sender.Graphics, from, new RectangleF(to, new SizeF(0.0f, 0.0f)), col);
                }
                catch (Exception ex)
                {
                    // Drawing errors are reported through Tracing.Assert together with both wire
                    // end points, and are not rethrown, so painting carries on.
                    Tracing.Assert(new Guid("{CF19BBEE-12C2-4686-BEAF-63072829E217}"), ("An error occured during TimerWire drawing: " + ex.Message + Environment.NewLine + "Data dump:" + Environment.NewLine + string.Format("pt_A({0},{1})", from.X, from.Y) + Environment.NewLine + string.Format("pt_B({0},{1})", to.X, to.Y)), ex);
                }
            }
        }
        #endregion
    }

    /// <summary>
    /// The Timer object is an active object which causes a system wide solution recompute at a specified interval.
    /// </summary>
    public class GH_Timer : GH_ActiveObject, IGH_InstanceGuidDependent
    {
        #region members
        /// <summary>
        /// A process-wide switch that, when true, stops every timer from scheduling or firing. In
        /// this code it is only read, through GlobalTimerBlock.
        /// </summary>
        private static Boolean global_timer_block = false;
        /// <summary>
        /// The firing interval in milliseconds. Through the Interval setter it is never below 1;
        /// the default is one second.
        /// </summary>
        private Int32 m_interval = 1000;
        /// <summary>
        /// The time of the next full firing planned by SafeSchedule. DateTime.MinValue means none
        /// is pending.
        /// </summary>
        private DateTime m_schedule = DateTime.MinValue;
        /// <summary>
        /// Instance ids of the objects to expire on each firing. AddTarget keeps it free of
        /// duplicates, but Targets exposes the same list for direct edits.
        /// </summary>
        private List<Guid> m_targets = new List<Guid>();
        #endregion

        #region constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="GH_Timer"/> class.
        /// </summary>
        public GH_Timer()
          : base(new GH_InstanceDescription("Timer", "Timer", "Provides a mechanism for updating solutions at specified intervals.", "Params", "Util"))
        {
            // The nickname is fixed, so the canvas shows only the interval text.
            MutableNickName = false;
        }
        /// <summary>
        /// This method ensures that GH_Timer objects have their own specific set of attributes.
        /// </summary>
        public override void CreateAttributes()
        {
            // The timer uses its own attributes so it gets the custom drawing and the target-drag
            // behaviour.
            Attributes = new GH_TimerAttributes(this);
        }
        #endregion

        #region properties
        /// <summary>
        /// The component guid of this type of objects.
        /// </summary>
        public static Guid TimerComponentID
        {
            // A new Guid is built from the same constant on each call, so the id is stable across
            // instances and sessions.
            get { return new Guid("{5A2B0735-BA98-4b7d-A7D3-C1DFC04475AD}"); }
        }

        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.secondary | GH_Exposure.dropdown; }
        }
        public override Guid ComponentGuid
        {
            get { return TimerComponentID; }
        }
        /// <inheritdoc/>
        protected override System.Drawing.Bitmap Icon
        {
            get { return Grasshopper.Resources.Res_ObjectIcons.Obj_Timer_24x24; }
        }
        /// <summary>
        /// Gets or sets the interval at which this <see cref="GH_Timer"/> object will expire.
        /// </summary>
        public int Interval
        {
            // Always 1 or more once it has been set through this property.
            get { return m_interval; }
            set
            {
                // Values below 1 log an error and are then clamped, so 0 or -50 become 1
                // millisecond instead of being rejected.
                if (value < 1)
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Interval cannot be less than 1 millisecond");

                value = Math.Max(value, 1);
                m_interval = value;
            }
        }
        /// <summary>
        /// Represents this <see cref="Interval"/> in a human readable form.
        /// </summary>
        public string IntervalString
        {
            // Examples: 500 gives "500 ms", 1500 gives "1500 ms" because its milliseconds part is
            // not zero, 5000 gives "5 seconds", 90000 gives "1:30", 60000 gives "1 minutes", and
            // 3600000 gives "1 hours".
            get
            {
                if (Interval < 1000) return (Interval.ToString() + " ms");
                // One millisecond is 10,000 ticks of 100 nanoseconds each. The long literal makes
                // the multiplication 64-bit.
                TimeSpan ts = new TimeSpan(10000L * Interval);

                if (ts.Milliseconds == 0)
                {
                    if (ts.Seconds == 0)
                    {
                        if (ts.Minutes == 0)
                            return ts.TotalHours.ToString("0") + " hours";

                        return ts.TotalMinutes.ToString("0") + " minutes";
                    }

                    // Seconds are formatted without zero padding, so 61000 gives "1:1". Because
                    // Minutes is the minutes part within the hour, 3601000 gives "3601 seconds".
                    if (ts.Minutes >= 1) return ts.Minutes.ToString("0") + ":" + ts.Seconds.ToString("0");
                    return ts.TotalSeconds.ToString("0") + " seconds";
                }

                return Interval.ToString() + " ms";
            }
        }

        public override bool IconCapableUI { get { return false; } }
        /// <summary>
        /// The description reads "disabled" when the timer is locked.
        /// </summary>
        public override string InstanceDescription
        {
            get
            {
                string locked = "enabled";
                if (Locked) locked = "disabled";

                return "Timer (" + locked + ") " + Interval.ToString() + "ms";
            }
        }
        /// <summary>
        /// A timer never depends on other objects, so nothing upstream can cause it to be
        /// re-expired.
        /// </summary>
        public override Boolean DependsOn(IGH_ActiveObject PotentialSource)
        {
            return false;
        }
        public override Boolean IsDataProvider
        {
            get { return false; }
        }
        #endregion

        #region events
        /// <summary>
        /// Each solution that computes the timer also reschedules it. This is what keeps the firing
        /// cycle going after ScheduleCallBack expires the timer.
        /// </summary>
        public override void ComputeData()
        {
            base.ComputeData();
            SafeSchedule();
        }
        #endregion

        #region methods
        /// <summary>
        /// Plans the next solution, but only when the timer is unlocked, not globally blocked, has
        /// at least one target id, belongs to an enabled document, and at least one of those ids is
        /// still found in the document.
        /// </summary>
        internal void SafeSchedule()
        {
            if (Locked) return;
            if (GlobalTimerBlock) return;

            if (TargetCount == 0) return;

            EnsureBlockIcon();

            GH_Document doc = OnPingDocument();
            if (doc == null) return;
            if (doc.Enabled == false) return;

            int tally = 0;
            foreach (Guid guid in Targets)
            {
                IGH_DocumentObject obj = doc.FindObject(guid, true);
                if (obj != null) tally++;
            }
            if (tally == 0) return;

            var _cl = new GH_Document.GH_ScheduleDelegate(ScheduleCallBack);
            // When a firing is already planned less than one interval from now, a solution is
            // requested for the remaining time and m_schedule is left unchanged. Repeated calls
            // therefore do not push the firing further away. With Interval 1000 and m_schedule 300
            // ms ahead, this requests ScheduleSolution(300).
            if (m_schedule > DateTime.Now)
            {
                TimeSpan span = m_schedule - DateTime.Now;
                if (span.TotalMilliseconds < Interval)
                {
                    doc.ScheduleSolution(Convert.ToInt32(span.TotalMilliseconds), _cl);
                    return;
                }
            }

            // Otherwise a full interval is requested and the new firing time is recorded. This
            // also covers a pending time more than one interval away, for example after the
            // interval was shortened.
            doc.ScheduleSolution(Interval, _cl);
            m_schedule = (DateTime.Now + TimeSpan.FromMilliseconds(Interval));
        }
        /// <summary>
        /// Called by the document when a scheduled solution starts. It repeats SafeSchedule's lock,
        /// block and empty-target checks, because the state can change between scheduling and
        /// firing.
        /// </summary>
        private void ScheduleCallBack(GH_Document doc)
        {
            if (Locked) return;
            if (GlobalTimerBlock) return;

            if (TargetCount == 0) return;

            DateTime now = DateTime.Now;
            // Outside macOS, the callback allows a 2 ms early arrival. With m_schedule at
            // 10:00:01.000, a callback at 10:00:00.999 still counts as on time.
            DateTime buf = (HostUtils.RunningOnOSX ? m_schedule : m_schedule - TimeSpan.FromMilliseconds(2));
            // An early callback only expires the timer itself. Its ComputeData then reschedules
            // for the remaining time, and the targets are left alone.
            if (now < buf)
            {
                ExpireSolution(false);
                return;
            }

            // Clearing the planned time makes the next SafeSchedule, run from ComputeData in this
            // solution, plan a fresh full interval.
            m_schedule = DateTime.MinValue;
            ExpireSolution(false);

            // Targets are expired without recursion, so this solution recomputes them and
            // everything downstream of them.
            ExpireTargets();
        }

        #region targets
        /// <summary>
        /// Adds a new object to the target list.
        /// Equivalent to AddTarget(target_object.InstanceGuid)
        /// </summary>
        /// <param name="target_object"></param>
        public void AddTarget(IGH_DocumentObject target_object)
        {
            AddTarget(target_object.InstanceGuid);
        }
        /// <summary>
        /// Adds a new object to the target list.
        /// </summary>
        /// <param name="target_object_id"></param>
        public void AddTarget(Guid target_object_id)
        {
            // Duplicate ids are ignored, and an ignored duplicate does not reschedule.
            if (m_targets.Contains(target_object_id)) return;
            m_targets.Add(target_object_id);

            // Adding a target can start the cycle on an unlocked timer that had no live targets
            // before.
            SafeSchedule();
        }
        /// <summary>
        /// Removes an object from the target list.
        /// Equivalent to RemoveTarget(target_object.InstanceGuid)
        /// </summary>
        /// <param name="target_object"></param>
        public void RemoveTarget(IGH_DocumentObject target_object)
        {
            RemoveTarget(target_object.InstanceGuid);
        }
        /// <summary>
        /// Removes an object from the target list.
        /// </summary>
        /// <param name="target_object_id"></param>
        public void RemoveTarget(Guid target_object_id)
        {
            // Removing an id that is not in the list does nothing, and removal never reschedules.
            m_targets.Remove(target_object_id);
        }
        /// <summary>
        /// Checks all targets and removes all targets that do not occur in the document.
        /// </summary>
        public void CleanTargetList()
        {
            // With no document the list is left as it was, because no id can be checked.
            GH_Document doc = OnPingDocument();
            if (doc == null) return;

            // Builds a new list that keeps only non-empty ids still found in the document, and
            // then replaces the old list. Any reference obtained earlier through Targets still
            // points to the old list.
            List<Guid> targets = new List<Guid>(m_targets.Count);
            foreach (Guid guid in m_targets)
            {
                if (guid == Guid.Empty) continue;
                IGH_DocumentObject obj = doc.FindObject(guid, true);
                if (obj == null) continue;

                targets.Add(guid);
            }

            m_targets = targets;
        }
        /// <summary>
        /// Returns the number of objects in the target list.
        /// </summary>
        public int TargetCount
        {
            get { return m_targets.Count; }
        }
        /// <summary>
        /// Gets you direct access to the target list.
        /// </summary>
        public List<Guid> Targets
        {
            get { return m_targets; }
        }
        /// <summary>
        /// Expires the solution of all target objects in a non recursive way.
        /// </summary>
        public void ExpireTargets()
        {
            // Ids that are not found in the document are skipped silently.
            GH_Document doc = OnPingDocument();
            if (doc == null) return;

            foreach (Guid guid in m_targets)
            {
                IGH_DocumentObject obj = doc.FindObject(guid, true);
                if (obj == null) continue;

                obj.ExpireSolution(false);
            }
        }
        #endregion

        /// <summary>
        /// Adds the context-menu items: an Enabled toggle, a Remove Target submenu that lists only
        /// targets still found in the document, and an Interval submenu with preset values plus a
        /// text box for a custom value.
        /// </summary>
        public override void AppendAdditionalMenuItems(ToolStripDropDown menu)
        {
            Menu_AppendItem(menu, "Enabled", Menu_Enabled_Clicked, true, !this.Locked);
            Menu_AppendSeparator(menu);
            // The Remove Target item is enabled only when the target list is not empty, even if
            // none of the ids can be found in the document.
            ToolStripMenuItem remove = Menu_AppendItem(menu, "Remove Target", null, (TargetCount > 0));

            for (int i = 0; i <= TargetCount - 1; i++)
            {
                IGH_DocumentObject target_object = OnPingDocument().FindObject(Targets[i], true);
                if (target_object == null) continue;
                
                ToolStripMenuItem o = Menu_AppendItem(remove.DropDown, (string.Concat(target_object.NickName, " (", target_object.Name, ")")), Menu_RemoveTargetClicked, target_object.Icon_24x24);
                // Each item stores its target id in Tag, and Menu_RemoveTargetClicked reads it
                // back from there.
                o.Tag = Targets[i];
            }

            ToolStripMenuItem interval = Menu_AppendItem(menu, "Interval");

            // A preset is shown checked only when it exactly matches the current interval; any
            // other value appears only in the text box.
            ToolStripMenuItem i_20 = Menu_AppendItem(interval.DropDown, "20 ms", Menu_IntervalPreset_Clicked, true, (Interval == 20));
            ToolStripMenuItem i_50 = Menu_AppendItem(interval.DropDown, "50 ms", Menu_IntervalPreset_Clicked, true, (Interval == 50));
            ToolStripMenuItem i_100 = Menu_AppendItem(interval.DropDown, "100 ms", Menu_IntervalPreset_Clicked, true, (Interval == 100));
            ToolStripMenuItem i_200 = Menu_AppendItem(interval.DropDown, "200 ms", Menu_IntervalPreset_Clicked, true, (Interval == 200));
            ToolStripMenuItem i_500 = Menu_AppendItem(interval.DropDown, "500 ms", Menu_IntervalPreset_Clicked, true, (Interval == 500));
            ToolStripMenuItem i_1000 = Menu_AppendItem(interval.DropDown, "1 second", Menu_IntervalPreset_Clicked, true, (Interval == 1000));
            ToolStripMenuItem i_2000 = Menu_AppendItem(interval.DropDown, "2 seconds", Menu_IntervalPreset_Clicked, true, (Interval == 2000));
            ToolStripMenuItem i_5000 = Menu_AppendItem(interval.DropDown, "5 seconds", Menu_IntervalPreset_Clicked, true, (Interval == 5000));
            ToolStripMenuItem i_10000 = Menu_AppendItem(interval.DropDown, "10 seconds", Menu_IntervalPreset_Clicked, true, (Interval == 10000));
            Menu_AppendTextItem(interval.DropDown, Interval.ToString(), Menu_Interval_KeyDown, null, true);

            // Each preset stores its millisecond value in Tag, and Menu_IntervalPreset_Clicked
            // casts it back to int.
            i_20.Tag = 20;
            i_50.Tag = 50;
            i_100.Tag = 100;
            i_200.Tag = 200;
            i_500.Tag = 500;
            i_1000.Tag = 1000;
            i_2000.Tag = 2000;
            i_5000.Tag = 5000;
            i_10000.Tag = 10000;
        }
        private void Menu_RemoveTargetClicked(object sender, EventArgs e)
        {
            ToolStripMenuItem m = sender as ToolStripMenuItem;
            if (m == null) return;

            // An undo record is made before removal. The list is edited directly, so unlike
            // AddTarget there is no rescheduling.
            RecordUndoEvent("Remove Target");
            Targets.Remove((Guid)m.Tag);
        }
        private void Menu_Enabled_Clicked(object sender, EventArgs e)
        {
            // Toggling here has the same effect as a double-click on the canvas.
            Locked = !Locked;
            SafeSchedule();
        }
        private void Menu_IntervalPreset_Clicked(object sender, EventArgs e)
        {
            ToolStripMenuItem t = (ToolStripMenuItem)sender;
            Interval = (int)t.Tag;
            SafeSchedule();
            Instances.RedrawCanvas();
        }
        /// <summary>
        /// Only Return applies the typed value. It is parsed with the current interval as the
        /// fallback, and on a parse failure the interval stays unchanged and nothing is
        /// rescheduled.
        /// </summary>
        private void Menu_Interval_KeyDown(GH_MenuTextBox sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Return:
                    int i = Interval;
                    if (GH_Convert.ToInt32(sender.Text, ref i, GH_Conversion.Both))
                    {
                        // The value goes through the Interval setter, so anything below 1 is
                        // clamped to 1 and an error is logged.
                        Interval = i;
                        SafeSchedule();
                        Instances.RedrawCanvas();
                    }
                    break;
                case Keys.Escape:
                case Keys.Cancel:
                    break;

            }
        }

        /// <summary>
        /// Builds the HTML help page for this object from a title, a contact entry, a description
        /// and a remark about units.
        /// </summary>
        protected internal override string HtmlHelp_Source()
        {
            GH_HtmlFormatter html = new GH_HtmlFormatter();

            html.Title = "Timer Object";
            html.ContactURI = "support@example.com";

            html.Description = "Timers are object which fire update events at specified intervals. This process is reasonably dangerous since updates might occur when you do not expect them, so please be careful when using them, and only use a timer when you have no other option. <BR><BR>" + Environment.NewLine +
                               "By default a new timer enabled, but inactive as it is isolated. You can enable/disable a timer by double clicking on the object or via the context menu. However, enabling a timer is no guarantee that it will fire update events. <BR><BR> " + Environment.NewLine +
                               "First, there is a global Timer Abort which has the power to disable all timers in Grasshopper. Whenever a timer is enabled for the first time, the Global Abort will appear in the Windows notification bar. When the icon is green, it means the Global Abort is off and timers are allowed to fire events. When the icon is red, all timers are blocked. Blocked timers are displayed with a red icon instead of the timer icon on the canvas. Double clicking on the notification icon on the windows taskbar will toggle the Global Abort state. <BR><BR>" + Environment.NewLine +
                               "Secondly, timers only fire events when they can make a difference. Before a timer will tell Grasshopper to recompute the solution it will blank certain objects. These are called the targets of the timer object. You can add a target to a timer by click+dragging from the arrow area to the right of the timer. Drag the wire onto another object, and it will be added to the target list. You can remove objects from the target list by tracing over an existing target wire while holding the Control key.";

            html.AddRemark("Timer intervals are specified in milliseconds.", GH_HtmlFormatterPalette.Black, GH_HtmlFormatterPalette.White);

            return html.HtmlFormat();
        }
        #endregion

        /// <summary>
        /// Read-only here; SafeSchedule, ScheduleCallBack and Render all consult it.
        /// </summary>
        public static bool GlobalTimerBlock
        {
            get { return global_timer_block; }
        }

        /// <summary>
        /// Shows the timer block UI item if it isn't already loaded.
        /// </summary>
        public static void EnsureBlockIcon()
        {
        }
        /// <summary>
        /// Hides the timer block UI item and then destroys this static class.
        /// </summary>
        public static void DestroyBlockIcon()
        {
        }

        #region serialization
        /// <summary>
        /// The interval is always written. TargetCount and the indexed Target entries are written
        /// only when there is at least one target, and Read treats a missing TargetCount as an
        /// empty list.
        /// </summary>
        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            writer.SetInt32("TimerInterval", m_interval);

            if (m_targets.Count > 0)
            {
                writer.SetInt32("TargetCount", m_targets.Count);
                for (int i = 0; i <= m_targets.Count - 1; i++)
                {
                    writer.SetGuid("Target", i, m_targets[i]);
                }
            }

            return base.Write(writer);
        }
        /// <summary>
        /// Read resets the state first: the target list is cleared, the timer is locked, and the
        /// interval is set to -1, which remains if the archive has no TimerInterval. The value is
        /// written straight to the field and skips the Interval setter.
        /// </summary>
        public override bool Read(GH_IO.Serialization.GH_IReader reader)
        {
            m_targets.Clear();
            // While Locked is true, the AddTarget calls below return early from SafeSchedule, so
            // loading a file does not schedule any solutions by itself.
            Locked = true;
            m_interval = -1;

            reader.TryGetInt32("TimerInterval", ref m_interval);

            int tcount = 0;
            if (reader.TryGetInt32("TargetCount", ref tcount))
            {
                for (int i = 0; i <= tcount - 1; i++)
                {
                    // Targets are added through AddTarget, so duplicate ids in the archive are
                    // collapsed.
                    AddTarget(reader.GetGuid("Target", i));
                }
            }

            return base.Read(reader);
        }
        /// <summary>
        /// When instance ids are remapped, for example when objects are copied, each target id
        /// found in the map is replaced in place. Ids not in the map are kept, so the order and
        /// count of targets stay the same.
        /// </summary>
        public void InstanceGuidsChanged(SortedDictionary<Guid, Guid> map)
        {
            for (int i = 0; i < m_targets.Count; i++)
            {
                Guid g = m_targets[i];
                Guid new_g = g;

                if (map.ContainsKey(g))
                {
                    new_g = map[g];
                }

                m_targets[i] = new_g;
            }
        }
        #endregion
    }
}
