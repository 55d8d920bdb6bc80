/*
 * Each property decodes a new Eto Bitmap from a PNG embedded in the same assembly as this class,
 * and the private Resource helper does all the loading. A property passes its file name, for
 * example "AddDataItem_24x24.png", to Resource. Resource adds the canvas-toolbar prefix, opens the
 * manifest resource stream and wraps it in a Bitmap. Nothing is cached, so every read of a
 * property opens and decodes the image again.
 */
using Eto.Drawing;

namespace Grasshopper.EtoResources
{
  static class Res_CanvasToolbar
  {
    /// <summary>
    /// Turns a bare file name into an embedded-resource name, opens that resource and builds an
    /// image from it. Every public property in this class goes through this method, so the prefix
    /// and loading rules live only here.
    /// </summary>
    private static Bitmap Resource(string name)
    {
      // Example: "Sketch_24x24.png" becomes "Grasshopper.Images.CanvasToolbar.Sketch_24x24.png".
      // Manifest resource names use dots where folders would be, and the lookup is an exact string
      // match. The prefix and file name together must spell the embedded name exactly, including
      // case.
      name = string.Format("Grasshopper.Images.CanvasToolbar.{0}", name);
      // The lookup runs against the assembly that declares this class, so the images must be
      // embedded in that same assembly. GetManifestResourceStream returns null rather than
      // throwing when no resource has the requested name.
      var stream = typeof(Res_CanvasToolbar).Assembly.GetManifestResourceStream(name);
      // The Bitmap reads its pixel data from the stream. The caller receives a new Bitmap object
      // on every call.
      return new Bitmap(stream);
    }
    /// <summary>
    /// Reading the same property twice yields two distinct Bitmap objects decoded from the same
    /// embedded file. A caller that needs one shared image instance has to keep the first result
    /// itself.
    /// </summary>
    public static Bitmap AddDataItem_24x24
    {
      get { return Resource("AddDataItem_24x24.png"); }
    }
    public static Bitmap AddPathItem_24x24
    {
      get { return Resource("AddPathItem_24x24.png"); }
    }
    public static Bitmap Add_Group_24x24
    {
      get { return Resource("Add_Group_24x24.png"); }
    }
    public static Bitmap Add_Label_24x24
    {
      get { return Resource("Add_Label_24x24.png"); }
    }
    public static Bitmap Add_Separator_24x24
    {
      get { return Resource("Add_Separator_24x24.png"); }
    }
    public static Bitmap AutoUpdate_24x24
    {
      get { return Resource("AutoUpdate_24x24.png"); }
    }
    public static Bitmap BeforeAfterSolveInstance_24x24
    {
      get { return Resource("BeforeAfterSolveInstance_24x24.png"); }
    }
    public static Bitmap BlackYellowBands_16x16
    {
      get { return Resource("BlackYellowBands_16x16.png"); }
    }
    /// <summary>
    /// The two bracket images carry a 24x10 suffix, unlike the square suffixes used by the other
    /// names here. The suffix is only part of the embedded file name, and nothing in this class
    /// reads it.
    /// </summary>
    public static Bitmap BracketClose_24x10
    {
      get { return Resource("BracketClose_24x10.png"); }
    }
    public static Bitmap BracketOpen_24x10
    {
      get { return Resource("BracketOpen_24x10.png"); }
    }
    public static Bitmap DeleteDataItem_24x24
    {
      get { return Resource("DeleteDataItem_24x24.png"); }
    }
    public static Bitmap EditDataAsText_24x24
    {
      get { return Resource("EditDataAsText_24x24.png"); }
    }
    public static Bitmap Edit_Mode_24x24
    {
      get { return Resource("Edit_Mode_24x24.png"); }
    }
    public static Bitmap Focus_LowerLeft_20x20
    {
      get { return Resource("Focus_LowerLeft_20x20.png"); }
    }
    public static Bitmap Focus_LowerRight_20x20
    {
      get { return Resource("Focus_LowerRight_20x20.png"); }
    }
    public static Bitmap Focus_UpperLeft_20x20
    {
      get { return Resource("Focus_UpperLeft_20x20.png"); }
    }
    public static Bitmap Focus_UpperRight_20x20
    {
      get { return Resource("Focus_UpperRight_20x20.png"); }
    }
    public static Bitmap NamedViewClosed_24x24
    {
      get { return Resource("NamedViewClosed_24x24.png"); }
    }
    public static Bitmap NamedView_24x24
    {
      get { return Resource("NamedView_24x24.png"); }
    }
    public static Bitmap OpenFile_24x24
    {
      get { return Resource("OpenFile_24x24.png"); }
    }
    public static Bitmap Preview_BumpZBuffer_24x24
    {
      get { return Resource("Preview_BumpZBuffer_24x24.png"); }
    }
    public static Bitmap Preview_Gumballs_24x24
    {
      get { return Resource("Preview_Gumballs_24x24.png"); }
    }
    public static Bitmap Preview_MeshEdges_24x24
    {
      get { return Resource("Preview_MeshEdges_24x24.png"); }
    }
    public static Bitmap Preview_Off_24x24
    {
      get { return Resource("Preview_Off_24x24.png"); }
    }
    public static Bitmap Preview_PreviewMeshCoarse_24x24
    {
      get { return Resource("Preview_PreviewMeshCoarse_24x24.png"); }
    }
    public static Bitmap Preview_PreviewMeshCustom_24x24
    {
      get { return Resource("Preview_PreviewMeshCustom_24x24.png"); }
    }
    public static Bitmap Preview_PreviewMeshDocument_24x24
    {
      get { return Resource("Preview_PreviewMeshDocument_24x24.png"); }
    }
    public static Bitmap Preview_PreviewMeshNone_24x24
    {
      get { return Resource("Preview_PreviewMeshNone_24x24.png"); }
    }
    public static Bitmap Preview_PreviewMeshSmooth_24x24
    {
      get { return Resource("Preview_PreviewMeshSmooth_24x24.png"); }
    }
    public static Bitmap Preview_Selected_Filter_24x24
    {
      get { return Resource("Preview_Selected_Filter_24x24.png"); }
    }
    public static Bitmap Preview_Settings_24x24
    {
      get { return Resource("Preview_Settings_24x24.png"); }
    }
    public static Bitmap Preview_Shaded_24x24
    {
      get { return Resource("Preview_Shaded_24x24.png"); }
    }
    public static Bitmap Preview_Wireframe_24x24
    {
      get { return Resource("Preview_Wireframe_24x24.png"); }
    }
    public static Bitmap SaveFile_24x24
    {
      get { return Resource("SaveFile_24x24.png"); }
    }
    public static Bitmap ShrinkWindow_24x24
    {
      get { return Resource("ShrinkWindow_24x24.png"); }
    }
    public static Bitmap Sketch_24x24
    {
      get { return Resource("Sketch_24x24.png"); }
    }
    public static Bitmap TargetInactive_24x24
    {
      get { return Resource("TargetInactive_24x24.png"); }
    }
    public static Bitmap Target_24x24
    {
      get { return Resource("Target_24x24.png"); }
    }
    public static Bitmap ZoomAllObjects_20x20
    {
      get { return Resource("ZoomAllObjects_20x20.png"); }
    }
    public static Bitmap ZoomSelectedObjects_20x20
    {
      get { return Resource("ZoomSelectedObjects_20x20.png"); }
    }
  }
}
