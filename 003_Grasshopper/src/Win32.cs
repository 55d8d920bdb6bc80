/*
 * Wraps Rhino's main window handle as a Windows Forms IWin32Window and keeps one wrapper for later
 * calls.
 */
namespace Grasshopper
{
  using System;
  using Rhino;
  using System.Windows.Forms;

  class Win32 : System.Windows.Forms.IWin32Window
  {
    IntPtr m_handle;
    Win32(System.IntPtr handle)
    {
      m_handle = handle;
    }
    public System.IntPtr Handle
    {
      get { return m_handle; }
    }

    static Win32 g_the_window;

    public static System.Windows.Forms.IWin32Window MainRhinoWindow()
    {
      // Returns null while Rhino reports a zero handle, and tries again on the next call.
      if (null == g_the_window)
      {
        IntPtr hWnd = Rhino.RhinoApp.MainWindowHandle();
        if (IntPtr.Zero != hWnd)
          g_the_window = new Win32(hWnd);
      }

      return g_the_window;
    }
  }
}
