/*
 * Looks up macOS-only members of Windows Forms forms and text boxes by name at run time and uses
 * them when present. On other platforms, or when the member is absent, each call does nothing or
 * returns false.
 */
using System;
using System.Reflection;

namespace Grasshopper
{
  public static class WinFormsExtensions
  {
    public static bool IsFullScreen(this System.Windows.Forms.Form form)
    {
      if (Rhino.Runtime.HostUtils.RunningOnOSX)
      {
        // Reads a public IsFullScreen property and casts it to bool; the cast throws if that
        // property has another type.
        if (form.GetType().GetProperty("IsFullScreen") is PropertyInfo pi)
          if ((bool)pi.GetValue(form))
            return true;
      }
      return false;
    }

    public static void SetFloating(this System.Windows.Forms.Form form)
    { 
      if (Rhino.Runtime.HostUtils.RunningOnOSX)
      {
        // Only a public parameterless SetFloating matches; overloads that take arguments are not
        // found.
        if (form.GetType().GetRuntimeMethod("SetFloating", new Type[] { })  is MethodInfo mi)
          mi.Invoke(form, null);
      }
    }

    public static void SetTextReplacements(this System.Windows.Forms.TextBoxBase textBox, int replacements)
    {
      if (Rhino.Runtime.HostUtils.RunningOnOSX)
      {
        // The int is boxed and assigned as it is, so the property must accept an int value.
        if (textBox.GetType().GetRuntimeProperty("TextReplacements") is PropertyInfo pi)
          pi.SetValue(textBox, replacements);
      }
    }
  }
}
