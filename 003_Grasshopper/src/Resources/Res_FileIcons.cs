/*
 * Loads file-type icons embedded in the assembly. Each static property passes a fixed short name
 * to a private helper, which adds the FileIcons prefix and ".png", opens that manifest resource
 * stream and returns a newly decoded Bitmap on every read.
 */
namespace Grasshopper.Resources
{
  class Res_FileIcons
  {
    /// <summary>
    /// "MRU_GH_Missing_32x36", for instance, is looked up as
    /// "Grasshopper.Images.FileIcons.MRU_GH_Missing_32x36.png". The name must match exactly,
    /// including case, or the Bitmap constructor throws on the null stream.
    /// </summary>
    static System.Drawing.Bitmap Resource(string name)
    {
      name = string.Format("Grasshopper.Images.FileIcons.{0}.png", name);
      System.IO.Stream stream = typeof(Properties.Resources).Assembly.GetManifestResourceStream(name);
      return new System.Drawing.Bitmap(stream);
    }

    /// <summary>
    /// Names such as AssemblyDll_32 and GH_Cluster_48 keep only one number, which is still just
    /// part of the resource name. The helper neither reads nor checks image dimensions.
    /// </summary>
    internal static System.Drawing.Bitmap AssemblyDll_32 { get { return Resource("AssemblyDll_32"); } }
    internal static System.Drawing.Bitmap AssemblyExe_32 { get { return Resource("AssemblyExe_32"); } }
    internal static System.Drawing.Bitmap AssemblyGha_32 { get { return Resource("AssemblyGha_32"); } }
    internal static System.Drawing.Bitmap AssemblyRhp_32 { get { return Resource("AssemblyRhp_32"); } }
    internal static System.Drawing.Bitmap AssemblyUnk_32 { get { return Resource("AssemblyUnk_32"); } }
    internal static System.Drawing.Bitmap FileCSharp_24x24 { get { return Resource("FileCSharp_24x24"); } }
    internal static System.Drawing.Bitmap FileVisualBasic_24x24 { get { return Resource("FileVisualBasic_24x24"); } }
    internal static System.Drawing.Bitmap GH_Assembly_24 { get { return Resource("GH_Assembly_24"); } }
    internal static System.Drawing.Bitmap GH_Assembly_48 { get { return Resource("GH_Assembly_48"); } }
    internal static System.Drawing.Bitmap GH_Cluster_48 { get { return Resource("GH_Cluster_48"); } }
    internal static System.Drawing.Bitmap GH_User_48 { get { return Resource("GH_User_48"); } }
    internal static System.Drawing.Bitmap MRU_GH_32x36 { get { return Resource("MRU_GH_32x36"); } }
    internal static System.Drawing.Bitmap MRU_GH_Missing_32x36 { get { return Resource("MRU_GH_Missing_32x36"); } }
    internal static System.Drawing.Bitmap MRU_GHX_32x36 { get { return Resource("MRU_GHX_32x36"); } }
    internal static System.Drawing.Bitmap MRU_GHX_Missing_32x36 { get { return Resource("MRU_GHX_Missing_32x36"); } }
    internal static System.Drawing.Bitmap MRU_ScriptCache_32x36 { get { return Resource("MRU_ScriptCache_32x36"); } }
    internal static System.Drawing.Bitmap MRU_Unknown_32x36 { get { return Resource("MRU_Unknown_32x36"); } }
  }
}
