/*
 * Loads the images for the settings pages in the same way as the canvas toolbar set, but from the
 * Settings resource folder. Each property hands its PNG file name to Resource, which builds a new
 * Bitmap from the embedded stream on every call.
 */
using Eto.Drawing;

namespace Grasshopper.EtoResources
{
  static class Res_Settings
  {
    private static Bitmap Resource(string name)
    {
      // Example: "Solver_48x48.png" is looked up as
      // "Grasshopper.Images.Settings.Solver_48x48.png". A name that does not match an embedded
      // resource exactly leaves GetManifestResourceStream returning null.
      name = string.Format("Grasshopper.Images.Settings.{0}", name);
      var stream = typeof(Res_Settings).Assembly.GetManifestResourceStream(name);
      return new Bitmap(stream);
    }
    public static Bitmap Author_48x48
    {
      get { return Resource("Author_48x48.png"); }
    }
    public static Bitmap AutoSave_48x48
    {
      get { return Resource("AutoSave_48x48.png"); }
    }
    public static Bitmap Canvas_48x48
    {
      get { return Resource("Canvas_48x48.png"); }
    }
    public static Bitmap Display_48x48
    {
      get { return Resource("Display_48x48.png"); }
    }
    public static Bitmap Fonts_48x48
    {
      get { return Resource("Fonts_48x48.png"); }
    }
    public static Bitmap Interface_48x48
    {
      get { return Resource("Interface_48x48.png"); }
    }
    public static Bitmap Nesting_16x16
    {
      get { return Resource("Nesting_16x16.png"); }
    }
    public static Bitmap Skin_48x48
    {
      get { return Resource("Skin_48x48.png"); }
    }
    public static Bitmap Solver_48x48
    {
      get { return Resource("Solver_48x48.png"); }
    }
    public static Bitmap Unset_48x48
    {
      get { return Resource("Unset_48x48.png"); }
    }
    public static Bitmap Viewport_48x48
    {
      get { return Resource("Viewport_48x48.png"); }
    }
    public static Bitmap Widgets_48x48
    {
      get { return Resource("Widgets_48x48.png"); }
    }
  }
}
