/*
 * Places an Eto window so that its center lands on a chosen screen point. That point can be the
 * mouse position, the middle of a visible parent window, or the middle of the working area of the
 * screen under the mouse. Each public method only works out that center and hands it to
 * CenterForm, which sets the location and can clamp the window to that screen's working area.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Grasshopper.GUI
{
    public static class GH_EtoUtil
    {
        private static void CenterForm(this Eto.Forms.Window F, int cx, int cy, bool limitToScreen)
        {
            if (!F.Loaded)
            {
                // The window's size is needed to find its top-left corner. An unloaded window
                // therefore repeats the same call, with the same center, once loading completes.
                F.LoadComplete += (sender, e) => { CenterForm(F, cx, cy, limitToScreen); };
            }
            else
            {
                // The top-left corner is the center minus half the size. For example, a 300 by 200
                // window centered on (500, 400) goes to (350, 300).
                int w = Convert.ToInt32(0.5 * F.Width);
                int h = Convert.ToInt32(0.5 * F.Height);

                int x = cx - w;
                int y = cy - h;

                if (limitToScreen)
                {
                    // The bounds come from the screen under the mouse, not from the screen that
                    // holds the center point.
                    var sb = Eto.Drawing.Rectangle.Round(Eto.Forms.Screen.FromPoint(Eto.Forms.Mouse.Position).WorkingArea);

                    x = Math.Max(x, sb.Left);
                    y = Math.Max(y, sb.Top);

                    // Min runs after max, so for a window larger than the working area the right
                    // and bottom edges win over the left and top edges.
                    x = Math.Min(x, sb.Right - F.Width);
                    y = Math.Min(y, sb.Bottom - F.Height);
                }

                F.Location = new Eto.Drawing.Point(x, y);
            }
        }

        public static void CenterFormOnCursor(this Eto.Forms.Window F, bool limitToScreen)
        {
            int cx = (int)Eto.Forms.Mouse.Position.X;
            int cy = (int)Eto.Forms.Mouse.Position.Y;

            CenterForm(F, cx, cy, limitToScreen);
        }

        public static void CenterFormOnEditor(this Eto.Forms.Window F, bool limitToScreen)
        {
            CenterFormOnWindow(F, Instances.DocumentEditor.ToEto(), limitToScreen);
        }

        public static void CenterFormOnWindow(this Eto.Forms.Window F, Eto.Forms.Window parentWindow, bool limitToScreen)
        {
            // A null or hidden parent falls back to centering on the screen.
            if (parentWindow == null) { CenterFormOnScreen(F, limitToScreen); return; }
            if (!parentWindow.Visible) { CenterFormOnScreen(F, limitToScreen); return; }

            int cx = Convert.ToInt32(parentWindow.Location.X + 0.5 * parentWindow.Width);
            int cy = Convert.ToInt32(parentWindow.Location.Y + 0.5 * parentWindow.Height);

            CenterForm(F, cx, cy, limitToScreen);
        }

        public static void CenterFormOnScreen(this Eto.Forms.Window F, bool limitToScreen)
        {
            Eto.Drawing.RectangleF bounds = Eto.Forms.Screen.FromPoint(Eto.Forms.Mouse.Position).WorkingArea;

            int cx = Convert.ToInt32(0.5 * (bounds.Left + bounds.Right));
            int cy = Convert.ToInt32(0.5 * (bounds.Top + bounds.Bottom));

            CenterForm(F, cx, cy, limitToScreen);
        }

    }
}
