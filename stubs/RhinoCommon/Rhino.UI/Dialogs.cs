// Plain stand-in of the host's API (RhinoCommon), written from its callers: the host's dialogs. Nothing is shown:
// each prints its message to standard output and returns the default answer (the first button).
using System;

namespace Rhino.UI
{
  public static class Dialogs
  {
    public static ShowMessageResult ShowMessage(string message, string title)
    {
      return ShowMessage(message, title, ShowMessageButton.OK, ShowMessageIcon.None);
    }
    public static ShowMessageResult ShowMessage(string message, string title, ShowMessageButton buttons, ShowMessageIcon icon)
    {
      RhinoApp.WriteLine("[" + title + "] " + message);
      switch (buttons)
      {
        case ShowMessageButton.OKCancel: case ShowMessageButton.OK: return ShowMessageResult.OK;
        case ShowMessageButton.AbortRetryIgnore: return ShowMessageResult.Abort;
        case ShowMessageButton.YesNoCancel: case ShowMessageButton.YesNo: return ShowMessageResult.Yes;
        default: return ShowMessageResult.Retry;
      }
    }
    public static System.Windows.Forms.DialogResult ShowMessageBox(string message, string title, System.Windows.Forms.MessageBoxButtons buttons, System.Windows.Forms.MessageBoxIcon icon)
    {
      RhinoApp.WriteLine("[" + title + "] " + message);
      switch (buttons)
      {
        case System.Windows.Forms.MessageBoxButtons.YesNo: case System.Windows.Forms.MessageBoxButtons.YesNoCancel: return System.Windows.Forms.DialogResult.Yes;
        case System.Windows.Forms.MessageBoxButtons.AbortRetryIgnore: return System.Windows.Forms.DialogResult.Abort;
        case System.Windows.Forms.MessageBoxButtons.RetryCancel: return System.Windows.Forms.DialogResult.Retry;
        default: return System.Windows.Forms.DialogResult.OK;
      }
    }
  }
}
