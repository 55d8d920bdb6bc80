using System;
using System.Drawing;
using System.Windows.Forms;

namespace Grasshopper.GUI
{
  public sealed class GH_WindowsFormUtil
  {
    private GH_WindowsFormUtil() { }


    /// <summary>
    /// Positions F so that its center lands at (cx, cy); when limited, it is clamped to the working
    /// area of the screen under the cursor.
    /// </summary>
    private static void CenterForm(Form F, int cx, int cy, bool limitToScreen)
    {
      int xoffset = Convert.ToInt32(0.5 * (F.Width));
      int yoffset = Convert.ToInt32(0.5 * (F.Height));

      int x = cx - xoffset;
      int y = cy - yoffset;

      if (limitToScreen)
      {
        Rectangle bounds = Screen.FromPoint(Cursor.Position).WorkingArea;
        x = Math.Max(x, bounds.Left);
        y = Math.Max(y, bounds.Top);
        // The Right and Bottom clamps run last, so a form larger than the screen ends up aligned
        // to the left and top edges moved off screen, not at Left and Top.
        x = Math.Min(x, bounds.Right - F.Width);
        y = Math.Min(y, bounds.Bottom - F.Height);
      }

      F.Location = new Point(x, y);
    }


    /// <summary>
    /// Centers the form contents around the cursor position.
    /// Unlike all other CenterFormOn variants, this function does NOT take parent
    /// windows or screens into account.
    /// </summary>
    /// <param name="F">Form to be centered</param>
    /// <param name="limitToScreen">If true, the form will not be moved beyond desktop limits</param>
    public static void CenterFormOnCursor(Form F, bool limitToScreen)
    {
      int cx = Cursor.Position.X;
      int cy = Cursor.Position.Y;

      CenterForm(F, cx, cy, limitToScreen);
    }


    public static void CenterFormOnEditor(Form F, bool limitToScreen)
    {
      CenterFormOnWindow(F, Instances.DocumentEditor, limitToScreen);
    }


    /// <summary>
    /// Attempts to center a Form on a parent window. The window should be Visible
    /// before this call is made.
    /// </summary>
    /// <param name="F">Form that will be moved</param>
    /// <param name="parentWindow">Form to center on</param>
    /// <param name="limitToScreen">If true, F will not be blown off the edge of the screen</param>
    public static void CenterFormOnWindow(Form F, Form parentWindow, bool limitToScreen)
    {
      if (parentWindow == null)
      {
        CenterFormOnScreen(F, limitToScreen);
        return;
      }

      // A hidden parent window gives no useful center, so the form is centered on the screen
      // instead.
      if (!parentWindow.Visible)
      {
        CenterFormOnScreen(F, limitToScreen);
        return;
      }

      // Center of parent: Left 100 and Width 800 give cx = 500.
      int cx = Convert.ToInt32(parentWindow.Left + 0.5 * (parentWindow.Width));
      int cy = Convert.ToInt32(parentWindow.Top + 0.5 * (parentWindow.Height));

      CenterForm(F, cx, cy, limitToScreen);
    }


    /// <summary>
    /// Attempts to center a Form on a screen. Using this function, the form will be
    /// centered around the WorkingArea of the Screen that the mouse cursor is located
    /// on.
    /// </summary>
    /// <param name="F">Form that will be moved</param>
    /// <param name="limitToScreen">If true, F will not be moved beyon screen boundaries</param>
    public static void CenterFormOnScreen(Form F, bool limitToScreen)
    {
      Rectangle screen = Screen.FromPoint(Cursor.Position).WorkingArea;

      // Working area from 0 to 1920 gives cx = 960.
      int cx = Convert.ToInt32(0.5 * (screen.Left + screen.Right));
      int cy = Convert.ToInt32(0.5 * (screen.Top + screen.Bottom));

      CenterForm(F, cx, cy, limitToScreen);
    }
  }
}
