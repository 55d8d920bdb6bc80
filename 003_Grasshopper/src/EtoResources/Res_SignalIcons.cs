/*
 * Loads the message-status icons: Error, Info, OK and Warning, each in 12x12, 16x16, 24x24 and
 * 40x40 variants, plus a single No_Message image. Every property calls Resource with its PNG name.
 * Resource prefixes the SignalIcons folder and decodes a fresh Bitmap from the assembly's embedded
 * stream, so nothing is shared between reads.
 */
using Eto.Drawing;

namespace Grasshopper.EtoResources
{
  static class Res_SignalIcons
  {
    private static Bitmap Resource(string name)
    {
      // Example: "Warning_16x16.png" resolves to
      // "Grasshopper.Images.SignalIcons.Warning_16x16.png". The lookup is an exact, case-sensitive
      // match against the embedded resource names.
      name = string.Format("Grasshopper.Images.SignalIcons.{0}", name);
      var stream = typeof(Res_SignalIcons).Assembly.GetManifestResourceStream(name);
      return new Bitmap(stream);
    }
    public static Bitmap Error_12x12
    {
      get { return Resource("Error_12x12.png"); }
    }
    public static Bitmap Error_16x16
    {
      get { return Resource("Error_16x16.png"); }
    }
    public static Bitmap Error_24x24
    {
      get { return Resource("Error_24x24.png"); }
    }
    public static Bitmap Error_40x40
    {
      get { return Resource("Error_40x40.png"); }
    }
    public static Bitmap Info_12x12
    {
      get { return Resource("Info_12x12.png"); }
    }
    public static Bitmap Info_16x16
    {
      get { return Resource("Info_16x16.png"); }
    }
    public static Bitmap Info_24x24
    {
      get { return Resource("Info_24x24.png"); }
    }
    public static Bitmap Info_40x40
    {
      get { return Resource("Info_40x40.png"); }
    }
    /// <summary>
    /// No_Message has only a 16x16 variant. A caller that picks an icon by size can find no 12x12,
    /// 24x24 or 40x40 version of it here.
    /// </summary>
    public static Bitmap No_Message_16x16
    {
      get { return Resource("No_Message_16x16.png"); }
    }
    public static Bitmap OK_12x12
    {
      get { return Resource("OK_12x12.png"); }
    }
    public static Bitmap OK_16x16
    {
      get { return Resource("OK_16x16.png"); }
    }
    public static Bitmap OK_24x24
    {
      get { return Resource("OK_24x24.png"); }
    }
    public static Bitmap OK_40x40
    {
      get { return Resource("OK_40x40.png"); }
    }
    public static Bitmap Warning_12x12
    {
      get { return Resource("Warning_12x12.png"); }
    }
    public static Bitmap Warning_16x16
    {
      get { return Resource("Warning_16x16.png"); }
    }
    public static Bitmap Warning_24x24
    {
      get { return Resource("Warning_24x24.png"); }
    }
    public static Bitmap Warning_40x40
    {
      get { return Resource("Warning_40x40.png"); }
    }
  }
}
