// Stand-in for the host's UI helper that turns a System.Drawing bitmap into an Eto image (called by
// the host plug-ins, e.g. BlockEdit's icons); it pairs with the headless Eto platform of this project.
namespace Rhino.UI
{
  public static class EtoConversions
  {
    public static Eto.Drawing.Bitmap ToEto(this System.Drawing.Bitmap bitmap)
    {
      return EtoHeadless.HeadlessImages.ToEtoBitmap(bitmap);
    }
  }
}
