/*
 * Gives macOS code Objective-C selectors for standard edit actions and a typed objc_msgSend
 * binding. One helper sends an edit action to the key window's first responder. The other asks
 * NSProcessInfo whether the running OS is at least a given version.
 */
using System;
using System.Runtime.InteropServices;
using MonoMac.AppKit;
using MonoMac.Foundation;
using MonoMac.ObjCRuntime;
using Rhino;

namespace Grasshopper
{
  internal static class MacHelpers
  {

    /// <summary>
    /// Sequential layout lets the struct pass by value as three 64-bit integers, matching the
    /// native NSOperatingSystemVersion.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct NSOperatingSystemVersion
    {
      public ulong Major;
      public ulong Minor;
      public ulong PatchVersion;
    }

    #region selectors

    public static Selector selCopy = new Selector("copy:");
    public static Selector selCut = new Selector("cut:");
    public static Selector selPaste = new Selector("paste:");
    public static Selector selSelectAll = new Selector("selectAll:");
    public static Selector selDelete = new Selector("delete:");
    public static Selector selIsOperatingSystemAtLeastVersion = new Selector("isOperatingSystemAtLeastVersion:");

    #endregion selectors

    /// <summary>
    /// Binds objc_msgSend with a bool return and the version struct as its one argument, for use
    /// with selIsOperatingSystemAtLeastVersion.
    /// </summary>
    [DllImport("/usr/lib/libobjc.dylib", EntryPoint="objc_msgSend")]
    public static extern bool bool_objc_msgSend_NSOperatingSystemVersion(IntPtr receiver, IntPtr selector, NSOperatingSystemVersion arg1);

    #region responders

    public static bool PromptFirstResponder(Selector selector)
    {
      // Prompt the first responder
      NSResponder responder = NSApplication.SharedApplication.KeyWindow?.FirstResponder;
      // Returns false when there is no key window, no first responder, or the responder does not
      // handle the selector; the `is` test is false for null.
      if (responder is NSObject && responder.RespondsToSelector(selector))
      {
        // The current event is passed as the action's sender argument, with zero delay.
        responder.PerformSelector(selector, NSApplication.SharedApplication.CurrentEvent, 0);

        return true;
      }

      return false;
    }

    #endregion responders

    public static bool IsOperatingSystemAtLeastVersion(this NSProcessInfo processInfo, NSOperatingSystemVersion version)
    {
      // The selector is checked first, because sending a selector the receiver lacks raises an
      // Objective-C exception; systems without the method get false.
      if (processInfo.RespondsToSelector(selIsOperatingSystemAtLeastVersion))
      {
        if (bool_objc_msgSend_NSOperatingSystemVersion(processInfo.Handle, selIsOperatingSystemAtLeastVersion.Handle, version))
          return true;
      }
      return false;
    }
  }
}
