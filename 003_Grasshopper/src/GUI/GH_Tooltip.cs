/*
 * Manages one shared tooltip form for the whole application through static members, so only one
 * tooltip exists at a time. Callers fill it with AssignTooltipFields, then call Show with an owner
 * control; the form is placed near the cursor and kept inside the current screen. The owner and
 * Tag identify who the tooltip currently belongs to; IsOwner lets callers check this before
 * touching the form. While a tooltip is shown, a timer polls the keyboard and closes it once Alt
 * alone is held. Clear disposes the form and resets the owner and Tag; the form is rebuilt on
 * demand by EnsureTooltipForm.
 */
using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Attributes;
using Grasshopper.Kernel.Types;

namespace Grasshopper.GUI
{
   public sealed class GH_Tooltip
   {
      /// <summary>
      /// The single shared form; null after Clear, and rebuilt lazily by EnsureTooltipForm.
      /// </summary>
      private static GH_ToolTipForm m_tooltip;
      private static Control m_owner = null;
      /// <summary>
      /// Opaque marker chosen by the caller; IsTag compares against it by reference.
      /// </summary>
      private static object m_tag;

      private static Timer withEventsField_m_timer;

      /// <summary>
      /// Swapping the timer moves the Tick handler from the old instance to the new one, so only
      /// the current timer ever calls AltTimerExpired.
      /// </summary>
      private static Timer m_timer
      {
         get { return withEventsField_m_timer; }
         set
         {
            if (withEventsField_m_timer != null)
            {
               withEventsField_m_timer.Tick -= AltTimerExpired;
            }
            withEventsField_m_timer = value;
            if (withEventsField_m_timer != null)
            {
               withEventsField_m_timer.Tick += AltTimerExpired;
            }
         }
      } // This timer tries to find out if the ALT button is pressed.

      private GH_Tooltip() { }
      static GH_Tooltip() { m_timer = new Timer(); }

      /// <summary>
      /// Every member that reads m_tooltip directly calls this first, because Clear sets the field
      /// to null and the form may have been disposed elsewhere.
      /// </summary>
      internal static void EnsureTooltipForm()
      {
         if (m_tooltip == null)
         {
            m_tooltip = new GH_ToolTipForm();
         }
         else
         {
            if (m_tooltip.IsDisposed)
            {
               m_tooltip = new GH_ToolTipForm();
            }
         }
      }

      private static void AltTimerExpired(object sender, EventArgs e)
      {
         // Only the exact Alt modifier counts; Alt combined with Shift or Control leaves the
         // tooltip up.
         if (Control.ModifierKeys == Keys.Alt) { Clear(); }
      }

      /// <summary>
      /// Position the upper corner of the tooltip form so that it remains legible in all cases.
      /// </summary>
      private static Point TooltipCorner()
      {
         EnsureTooltipForm();

         // Uses the screen under the cursor, so multi-monitor setups clamp against the right
         // display.
         Rectangle bnds = Screen.FromPoint(Cursor.Position).Bounds; // Rectangle of current screen

         Rectangle trec = m_tooltip.Bounds;
         trec.X = Cursor.Position.X + 30;
         // Example: screen right edge 1920, cursor X 1800, form width 200 gives X 1830 and right
         // edge 2030, so the form flips to 1800 - 220 = 1580, left of the cursor.
         if (trec.Right > bnds.Right) { trec.X = Cursor.Position.X - (20 + trec.Width); } // Back towards left

         trec.Y = Cursor.Position.Y + 30;
         // The vertical rule is the same: below the cursor by 30 pixels, or above it by 20 plus
         // the height if the bottom would leave the screen.
         if (trec.Bottom > bnds.Bottom) { trec.Y = Cursor.Position.Y - (20 + trec.Height); } // Move upwards

         return trec.Location;
      }

      /// <summary>
      /// Abort/cancel any active tooltip operations.
      /// </summary>
      public static void Clear()
      {
         // Stopped first so the Alt poll cannot call back into Clear while the form is being torn
         // down.
         m_timer.Stop();
         try
         {
            if (m_tooltip != null)
            {
               // Contents are reset before closing so a later form starts with no stale icon or
               // text and the yellow palette.
               m_tooltip.TT_Icon          = null;
               m_tooltip.TT_Title         = null;
               m_tooltip.TT_Text          = null;
               m_tooltip.TT_Description   = null;
               m_tooltip.TT_Diagram       = null;
               m_tooltip.TT_Palette       = GH_TooltipPalette.Yellow;

               m_tooltip.Close();
               m_tooltip.Dispose();
               m_tooltip = null;
            }
         }
         catch (Exception)
         {

         }

         m_owner = null;
         m_tag = null;
      }
      /// <summary>
      /// Gets the tooltip form. You can use this to customize the tooltip itself.
      /// If the form is null or disposed of, a new form will be created.
      /// </summary>
      public static GH_ToolTipForm TooltipForm
      {
         get
         {
            EnsureTooltipForm();
            return m_tooltip;
         }
      }
      /// <summary>
      /// Show the tooltip for a certain owner.
      /// </summary>
      /// <param name="owner">Owner of the tooltip form.</param>
      public static void Show(Control owner)
      {
         try
         {
            // A null or disposed owner makes this a no-op, leaving any current tooltip and owner
            // untouched.
            if (owner == null) { return; }
            if (owner.IsDisposed) { return; }

            // Records ownership before showing; GH_TooltipComponent uses IsOwner with this value
            // to decide between Adjust and Show.
            m_owner = owner;

            EnsureTooltipForm();

            // Positioning happens on every call, even when the form is already visible, so a
            // repeat Show only moves it.
            m_tooltip.Location = TooltipCorner();
            m_tooltip.Invalidate();

            if (m_owner == null)
            {
               m_tooltip.Show();
            }
            else if (!m_tooltip.Visible)
            {
               // Showing with the owning form as parent keeps the tooltip attached to that window
               // rather than floating independently.
               Form f = m_owner.FindForm();
               if (f != null)
               {
                  m_tooltip.Show(f);
               }
               else
               {
                  // Find menu or submenu
                  Control h = m_owner;

                  // Owners outside a form, such as drop-down items, walk up the parent chain; each
                  // drop-down menu met is used as the parent, and reaching the top shows the form
                  // with no parent.
                  while (true)
                  {
                     h = h.Parent;
                     if (h == null)
                     {
                        m_tooltip.Show();
                        break;
                     }

                     ToolStripDropDown menu = h as ToolStripDropDown;
                     if (menu != null)
                     {
                        m_tooltip.Show(menu);
                     }
                  }
               }
            }
            // Stop followed by enabling restarts the Alt poll from a full interval.
            m_timer.Stop();
            m_timer.Enabled = true;
         }
         catch (Exception ex)
         {
            // Failures are reported to the host rather than thrown to the calling mouse handler.
            Rhino.Runtime.HostUtils.ExceptionReport(ex);
         }
      }
      /// <summary>
      /// Readjust the tooltip position so that it fits in the current screen bounds.
      /// </summary>
      public static void Adjust()
      {
         EnsureTooltipForm();
         m_tooltip.Location = TooltipCorner();
      }
      /// <summary>
      /// Performs a layout calculation, and resizes the tooltip if necessary.
      /// </summary>
      public static void Layout()
      {
         // Unlike the other members, this does not create a form; with no live form there is
         // nothing to lay out, and a disposed one is dropped.
         if (m_tooltip == null) { return; }
         if (m_tooltip.IsDisposed) { m_tooltip = null; return; }

         m_tooltip.ToolTipLayout();
      }

      /// <summary>
      /// For debugging only.
      /// </summary>
      public static string TooltipDetailedInformation()
      {
         // Builds a multi-line dump of the form's window state; reading Handle forces the window
         // handle to be created if it does not exist yet.
         StringBuilder sb = new StringBuilder();
         if (m_tooltip == null)
         {
            sb.AppendLine("m_tooltip form is null");
         }
         else
         {
            sb.AppendLine("m_tooltip form is not null");
            sb.AppendLine(string.Format("m_tooltip.Bounds = {0}", m_tooltip.Bounds));
            sb.AppendLine(string.Format("m_tooltip.CanFocus = {0}", m_tooltip.CanFocus));
            sb.AppendLine(string.Format("m_tooltip.CanSelect = {0}", m_tooltip.CanSelect));
            sb.AppendLine(string.Format("m_tooltip.ContainsFocus = {0}", m_tooltip.ContainsFocus));
            sb.AppendLine(string.Format("m_tooltip.Created = {0}", m_tooltip.Created));
            sb.AppendLine(string.Format("m_tooltip.DesktopBounds = {0}", m_tooltip.DesktopBounds));
            sb.AppendLine(string.Format("m_tooltip.DisplayRectangle = {0}", m_tooltip.DisplayRectangle));
            sb.AppendLine(string.Format("m_tooltip.Disposing = {0}", m_tooltip.Disposing));
            sb.AppendLine(string.Format("m_tooltip.Enabled = {0}", m_tooltip.Enabled));
            sb.AppendLine(string.Format("m_tooltip.Focused = {0}", m_tooltip.Focused));
            sb.AppendLine(string.Format("m_tooltip.Handle = {0}", m_tooltip.Handle));
            sb.AppendLine(string.Format("m_tooltip.HasChildren = {0}", m_tooltip.HasChildren));
            sb.AppendLine(string.Format("m_tooltip.IsDisposed = {0}", m_tooltip.IsDisposed));
            sb.AppendLine(string.Format("m_tooltip.IsHandleCreated = {0}", m_tooltip.IsHandleCreated));
            sb.AppendLine(string.Format("m_tooltip.IsMdiChild = {0}", m_tooltip.IsMdiChild));
            sb.AppendLine(string.Format("m_tooltip.IsMdiContainer = {0}", m_tooltip.IsMdiContainer));
            sb.AppendLine(string.Format("m_tooltip.IsMirrored = {0}", m_tooltip.IsMirrored));
            sb.AppendLine(string.Format("m_tooltip.IsRestrictedWindow = {0}", m_tooltip.IsRestrictedWindow));
            sb.AppendLine(string.Format("m_tooltip.KeyPreview = {0}", m_tooltip.KeyPreview));
            sb.AppendLine(string.Format("m_tooltip.Location = {0}", m_tooltip.Location));
            sb.AppendLine(string.Format("m_tooltip.Modal = {0}", m_tooltip.Modal));
            sb.AppendLine(string.Format("m_tooltip.Name = {0}", m_tooltip.Name));
            sb.AppendLine(string.Format("m_tooltip.Owner = {0}", m_tooltip.Owner));
            sb.AppendLine(string.Format("m_tooltip.StartPosition = {0}", m_tooltip.StartPosition));
            sb.AppendLine(string.Format("m_tooltip.Visible = {0}", m_tooltip.Visible));
            sb.AppendLine(string.Format("m_tooltip.WindowState = {0}", m_tooltip.WindowState));
         }
         return sb.ToString();
      }

      public static object Tag
      {
         get { return m_tag; }
         set { m_tag = value; }
      }
      /// <summary>
      /// EXPERIMENTAL, DO NOT USE.
      /// Performs as ReferenceEquals(Tag, test).
      /// </summary>
      public static bool IsTag(object test)
      {
         // Reference comparison, so two equal but distinct objects do not match; a null Tag
         // matches a null argument.
         return ReferenceEquals(m_tag, test);
      }

      /// <summary>
      /// Test for ownership.
      /// </summary>
      /// <param name="test">Control to test.</param>
      public static bool IsOwner(Control test)
      {
         // Reference comparison against the last owner passed to Show; after Clear only null
         // matches.
         return ReferenceEquals(m_owner, test);
      }

      /// <summary>
      /// Quickly assign all tooltip fields.
      /// </summary>
      public static void AssignTooltipFields(string title = null, string text = null, string description = null, Image icon = null, Image diagram = null)
      {
         EnsureTooltipForm();
         // Sets the Alt poll to every 20 ms.
         m_timer.Interval = 20;
         m_tooltip.TT_Title = title;
         m_tooltip.TT_Text = text;
         m_tooltip.TT_Description = description;
         m_tooltip.TT_Icon = icon;
         m_tooltip.TT_Diagram = diagram;
         // Layout runs after all five fields are set so the form is sized once for the whole new
         // content.
         Layout();
      }
   }
}
