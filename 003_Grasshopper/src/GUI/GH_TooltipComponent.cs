/*
 * Attaches delayed tooltips to a target control and drives the shared GH_Tooltip form. Mouse moves
 * over the target are recorded in a GH_MouseTracker, and a per-component timer checks the recorded
 * frames; once the oldest remaining frame is at least Delay milliseconds old, the PopulateTooltip
 * event is raised to fill in the content. After showing, small moves within the wiggle radius or
 * inside the handler's region keep the tooltip, while larger moves hide it and restart tracking.
 * Clicks, leaving the target, holding Alt, hiding the target and disposing it all abort tracking.
 * Whether this component currently owns the shared tooltip is decided by
 * GH_Tooltip.IsOwner(Target).
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Rhino.Runtime;

namespace Grasshopper.GUI
{
   /// <summary>
   /// Represents a pluggable tooltip component that can be dragged onto any design surface.
   /// </summary>
   [DefaultEvent("PopulateTooltip")]
   public sealed class GH_TooltipComponent : Component
   {
      private bool m_enabled = true;
      /// <summary>
      /// Milliseconds the cursor must rest before the tooltip appears; zero shows it on the next
      /// mouse move.
      /// </summary>
      private int m_delay = 300;
      private Control m_target;
      private object m_tag;

      /// <summary>
      /// Area in target client coordinates where the mouse may move without hiding the tooltip;
      /// empty means the wiggle radius around m_tooltipPoint applies instead.
      /// </summary>
      private Rectangle m_region;
      private GH_MouseTracker m_tracker;
      /// <summary>
      /// Client-space cursor position at the moment the tooltip was last shown.
      /// </summary>
      private Point m_tooltipPoint;

      /// <summary>
      /// Created only while tracking and disposed by StopTimer, so a null value means no tick is
      /// pending.
      /// </summary>
      private Timer m_timer;

      public GH_TooltipComponent() { }
      protected override void Dispose(bool disposing)
      {
         // Clearing Target removes the handlers from the control so it no longer calls into a
         // disposed component.
         StopTimer();
         Target = null;
         base.Dispose(disposing);
      }
      /// <summary>
      /// Hide the tooltip immediately.
      /// </summary>
      public void Hide()
      {
         if (DesignMode) { return; }

         StopTimer();
         HideTooltip();
      }

      [Category("Tooltip"), Description("Enables or disables the tooltip"), DefaultValue(true)]
      public bool Enabled
      {
         get { return m_enabled; }
         set { m_enabled = value; }
      }
      [Category("Tooltip"), Description("The delay (in milliseconds) before this tooltip shows up"), DefaultValue(300)]
      public int Delay
      {
         get { return m_delay; }
         // Negative values are clamped to 0, which selects the immediate-show path in
         // Target_MouseMove.
         set { m_delay = Math.Max(value, 0); }
      }
      [Category("Tooltip"), Description("the control this tooltip is tied to")]
      public Control Target
      {
         get { return m_target; }
         set
         {
            // Handlers are always removed from the old control, even in design mode, but new ones
            // are attached only at run time.
            if (m_target != null)
            {
               m_target.MouseMove -= Target_MouseMove;
               m_target.MouseDown -= Target_MouseDown;
               m_target.MouseLeave -= Target_MouseLeave;
               m_target.VisibleChanged -= Target_VisibleChanged;
               m_target.Disposed -= Target_Disposed;
            }
            m_target = value;

            if (DesignMode) { return; }

            if (m_target != null)
            {
               m_target.MouseMove += Target_MouseMove;
               m_target.MouseDown += Target_MouseDown;
               m_target.MouseLeave += Target_MouseLeave;
               m_target.VisibleChanged += Target_VisibleChanged;
               m_target.Disposed += Target_Disposed;
            }
         }
      }
      public object Tag
      {
         get { return m_tag; }
         set { m_tag = value; }
      }

      /// <summary>
      /// Check if a particular object is the Tag of this tooltip component.
      /// </summary>
      /// <param name="object">Object to compare against Tag.</param>
      public bool IsTag(object @object)
      {
         // Null on either side yields false, unlike GH_Tooltip.IsTag where null matches null.
         if (m_tag == null) { return false; }
         if (@object == null) { return false; }
         return ReferenceEquals(m_tag, @object);
      }

      private void Target_MouseMove(object sender, MouseEventArgs e)
      {
         if (DesignMode) { return; }
         // Dragging with any button held, or holding only Alt, cancels tracking and hides the
         // tooltip.
         if (e.Button != MouseButtons.None) { AbortTooltipTracking(); return; }
         if (Control.ModifierKeys == Keys.Alt) { AbortTooltipTracking(); return; }

         if (m_tracker != null && m_tracker.FrameCount > 0)
         {
            // A move event at the same spot as the last recorded frame is not treated as new
            // movement; it only makes sure the timer is running.
            if (m_tracker.NewestFrame.PositionControl == e.Location)
            {
               // Deal with this "ghost" message.
               EnsureTimer();
               return;
            }
         }
         
         // When this component owns the visible tooltip, decide whether the move is small enough
         // to keep it.
         if (IsTooltip)
         {
            if (m_region.IsEmpty)
            {
               // Very simple tooltip wiggle check
               double dist = GH_GraphicsUtil.Distance(m_tooltipPoint, e.Location);
               // Moving no farther than the wiggle radius from where the tooltip appeared keeps it
               // visible and stops any further tracking.
               if (dist <= CentralSettings.TooltipWiggleRadius)
               {
                  m_tracker = null;
                  StopTimer();
                  return;
               }
            }
            else
            {
               if (m_region.Contains(e.Location))
               {
                  m_tracker = null;
                  StopTimer();
                  // Within the region the tooltip stays, but it is repositioned to follow the
                  // cursor.
                  GH_Tooltip.Adjust();
                  return;
               }
            }

            // The move left the allowed area, so the tooltip is hidden and tracking restarts below
            // from this position.
            HideTooltip();
            StopTimer();
         }

         if (Delay == 0)
         {
            m_tracker = null;
            StopTimer();
            ShowTooltip();
         }
         else
         {
            if (m_tracker == null)
            {
               // The first move after an abort or a show starts a new tracker at the current
               // point.
               m_tracker = new GH_MouseTracker(e.Location);
            }
            else
            {
               m_tracker.Record(e.Location);
            }
            EnsureTimer();
         }
      }
      private void Target_MouseLeave(object sender, EventArgs e)
      {
         AbortTooltipTracking();
      }
      private void Target_MouseDown(object sender, MouseEventArgs e)
      {
         AbortTooltipTracking();
      }

      private void Target_VisibleChanged(object sender, EventArgs e)
      {
         if (m_target == null) { AbortTooltipTracking(); return; }
         if (!m_target.Visible) { AbortTooltipTracking(); return; }
      }
      private void Target_Disposed(object sender, EventArgs e)
      {
         Target = null; // This causes each event to be unregistered.
         AbortTooltipTracking();
      }

      private void AbortTooltipTracking()
      {
         if (DesignMode) { return; }

         StopTimer();
         HideTooltip();
         m_tracker = null;
      }

      private bool IsTooltip
      {
         get
         {
            if (Target == null) { return false; }
            return GH_Tooltip.IsOwner(Target);
         }
      }
      private void HideTooltip()
      {
         if (IsTooltip)
         {
            GH_Tooltip.Clear();
         }
      }
      private void ShowTooltip()
      {
         if (DesignMode) { return; }
         if (Target == null) { return; }
         // Without a PopulateTooltip subscriber there is no content to show, so nothing appears.
         if (PopulateTooltip == null) { return; }

         if ((Control.ModifierKeys & Keys.Alt) == Keys.Alt) { return; }

         // The live cursor position is used rather than the last tracked frame, since the mouse
         // may have drifted during the delay.
         Point pos = Target.PointToClient(Cursor.Position);
         GH_TooltipDisplayEventArgs e = new GH_TooltipDisplayEventArgs(Target, pos);

         if (PopulateTooltip != null) { PopulateTooltip(this, e); }
         // Valid requires a non-empty title or text; otherwise any tooltip this component owns is
         // removed.
         if (!e.Valid)
         {
            HideTooltip();
            return;
         }

         m_region = e.Region;
         // A region with zero width or height is turned into Rectangle.Empty so Target_MouseMove
         // falls back to the wiggle radius check.
         if (m_region.Width == 0 || m_region.Height == 0) { m_region = Rectangle.Empty; }

         GH_Tooltip.AssignTooltipFields(e.Title, e.Text, e.Description, e.Icon, e.Diagram);
         GH_Tooltip.Layout();
         // If this component already owns the tooltip, only the position is refreshed; otherwise
         // Show takes ownership for Target.
         if (IsTooltip)
         {
            GH_Tooltip.Adjust();
         }
         else
         {
            GH_Tooltip.Show(Target);
         }

         m_tooltipPoint = pos;
      }

      private void StopTimer()
      {
         // Safe to call repeatedly; the timer is unhooked and disposed so no tick arrives after
         // stopping.
         if (m_timer == null) { return; }

         m_timer.Stop();
         m_timer.Tick -= TimerTick;
         m_timer.Dispose();
         m_timer = null;
      }
      private void EnsureTimer()
      {
         if (m_timer != null) { return; }

         try
         {
            m_timer = new Timer();
            m_timer.Tick += TimerTick;
            // The timer ticks ten times per delay, but never faster than every 20 ms: Delay 300
            // gives 30 ms, Delay 100 gives 10 which is raised to 20.
            m_timer.Interval = Math.Max(20, Convert.ToInt32(0.1 * Delay));
            m_timer.Start();
         }
         catch (Exception)
         {
            // If creating or starting the timer fails, the field is reset so a later EnsureTimer
            // can try again.
            if (m_timer != null) { m_timer = null; }
         }
      }

      private void TimerTick(object sender, EventArgs e)
      {
         if (m_tracker == null || m_target == null)
         {
            StopTimer();
            return;
         }

         Point pos = m_target.PointToClient(Cursor.Position);
         // The cursor left the client area without a MouseLeave, so checking stops without hiding
         // anything.
         if (!m_target.ClientRectangle.Contains(pos))
         {
            StopTimer();
            return;
         }

         // The tracker is handed the wiggle radius and current position; when no frames remain,
         // this tick does nothing and the timer keeps running.
         m_tracker.DropFrames(CentralSettings.TooltipWiggleRadius, pos);
         if (m_tracker.FrameCount == 0) { return; }

         TimeSpan span = DateTime.Now - m_tracker.OldestFrame.Time;
         // Example: Delay 300 and an oldest frame recorded 310 ms ago give a span of 310 ≥ 300, so
         // tracking ends and the tooltip is shown.
         if (span.TotalMilliseconds >= Delay)
         {
            m_tracker = null;
            StopTimer();
            ShowTooltip();
         }
      }

      public delegate void PopulateTooltipEventHandler(object sender, GH_TooltipDisplayEventArgs e);
      /// <summary>
      /// Raised on the UI thread when the delay expires; handlers fill the event args, and leaving
      /// both title and text empty cancels the tooltip.
      /// </summary>
      public event PopulateTooltipEventHandler PopulateTooltip;
   }
}
