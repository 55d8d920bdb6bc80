/*
 * Loads drag-and-drop images embedded in the assembly. A private helper turns a short name into a
 * manifest resource name under the DragDropIcons prefix and decodes that stream into a Bitmap.
 * Each static property calls the helper with its own fixed name on every read, so there is no
 * cache, no shared state and no required order of calls.
 */
namespace Grasshopper.Resources
{
  class Res_DragDrop
  {
    /// <summary>
    /// For example, "Overlay_Open_48x48" becomes
    /// "Grasshopper.Images.DragDropIcons.Overlay_Open_48x48.png". A missing or differently cased
    /// resource gives a null stream, and the Bitmap constructor then throws.
    /// </summary>
    static System.Drawing.Bitmap Resource(string name)
    {
      name = string.Format("Grasshopper.Images.DragDropIcons.{0}.png", name);
      System.IO.Stream stream = typeof(Properties.Resources).Assembly.GetManifestResourceStream(name);
      return new System.Drawing.Bitmap(stream);
    }

    /// <summary>
    /// Active and inactive variants are separate embedded files. Each read returns a new Bitmap, so
    /// a caller that switches between them decodes again every time unless it keeps the results.
    /// </summary>
    internal static System.Drawing.Bitmap Cluster_Active_24x24 { get { return Resource("Cluster_Active_24x24"); } }
    internal static System.Drawing.Bitmap Cluster_Inactive_24x24 { get { return Resource("Cluster_Inactive_24x24"); } }
    internal static System.Drawing.Bitmap Examine_Active_24x24 { get { return Resource("Examine_Active_24x24"); } }
    internal static System.Drawing.Bitmap Examine_Inactive_24x24 { get { return Resource("Examine_Inactive_24x24"); } }
    internal static System.Drawing.Bitmap Group_Active_24x24 { get { return Resource("Group_Active_24x24"); } }
    internal static System.Drawing.Bitmap Group_Inactive_24x24 { get { return Resource("Group_Inactive_24x24"); } }
    internal static System.Drawing.Bitmap Insert_Active_24x24 { get { return Resource("Insert_Active_24x24"); } }
    internal static System.Drawing.Bitmap Insert_Inactive_24x24 { get { return Resource("Insert_Inactive_24x24"); } }
    internal static System.Drawing.Bitmap Open_Active_24x24 { get { return Resource("Open_Active_24x24"); } }
    internal static System.Drawing.Bitmap Open_Inactive_24x24 { get { return Resource("Open_Inactive_24x24"); } }
    internal static System.Drawing.Bitmap Overlay_Cluster_48x48 { get { return Resource("Overlay_Cluster_48x48"); } }
    internal static System.Drawing.Bitmap Overlay_Examine_48x48 { get { return Resource("Overlay_Examine_48x48"); } }
    internal static System.Drawing.Bitmap Overlay_Group_48x48 { get { return Resource("Overlay_Group_48x48"); } }
    internal static System.Drawing.Bitmap Overlay_Insert_48x48 { get { return Resource("Overlay_Insert_48x48"); } }
    internal static System.Drawing.Bitmap Overlay_Open_48x48 { get { return Resource("Overlay_Open_48x48"); } }
    internal static System.Drawing.Bitmap Shortcut_Cluster_24x24 { get { return Resource("Shortcut_Cluster_24x24"); } }
    internal static System.Drawing.Bitmap Shortcut_Examine_24x24 { get { return Resource("Shortcut_Examine_24x24"); } }
    internal static System.Drawing.Bitmap Shortcut_Group_24x24 { get { return Resource("Shortcut_Group_24x24"); } }
    internal static System.Drawing.Bitmap Shortcut_Insert_24x24 { get { return Resource("Shortcut_Insert_24x24"); } }
    internal static System.Drawing.Bitmap Shortcut_Open_24x24 { get { return Resource("Shortcut_Open_24x24"); } }
  }
}
