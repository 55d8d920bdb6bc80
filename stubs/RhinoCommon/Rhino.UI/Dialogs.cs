// Plain stand-in of the host's API (RhinoCommon), written from its callers: the host's dialogs. Nothing is shown:
// each prints its message to standard output and returns the default answer (the first button).
using System;

namespace Rhino.UI
{
  public static class Dialogs
  {
    public static ShowMessageResult ShowMessage(string message, string title, ShowMessageButton buttons, ShowMessageIcon icon)
    {
      RhinoApp.WriteLine("[" + title + "] " + message);
      return buttons == ShowMessageButton.OK ? ShowMessageResult.OK : ShowMessageResult.Yes;
    }
    public static System.Windows.Forms.DialogResult ShowMessageBox(string message, string title)
    {
      RhinoApp.WriteLine("[" + title + "] " + message);
      return System.Windows.Forms.DialogResult.OK;
    }
  }
}
