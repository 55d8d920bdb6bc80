/*
 * Loads icon bitmaps that are embedded in the program's assembly, on demand. Each static property
 * passes a fixed short name to the private Resource helper. The helper wraps that name into a full
 * manifest resource name, opens the resource as a stream and decodes it into a new Bitmap. Nothing
 * is cached, so every property read repeats the lookup and decode and returns a distinct Bitmap
 * object. There is no shared state and no call order to keep.
 */
namespace Grasshopper.Resources
{
  class Res_CategoryIcons
  {
    /// <summary>
    /// Builds the manifest name from the short name: "Category_A_16x16" becomes
    /// "Grasshopper.Images.CategoryIcons.Category_A_16x16.png". The lookup is case-sensitive, so
    /// the short name must match the embedded file's name exactly. If no resource has that name,
    /// the stream is null and the Bitmap constructor throws. A mistyped name therefore surfaces as
    /// an exception at the first read rather than as a blank image.
    /// </summary>
    static System.Drawing.Bitmap Resource(string name)
    {
      name = string.Format("Grasshopper.Images.CategoryIcons.{0}.png", name);
      // typeof(Properties.Resources) is used only to reach the assembly that holds the embedded
      // images. The stream is left open because a Bitmap created from a stream may keep reading
      // from it while the bitmap is alive.
      System.IO.Stream stream = typeof(Properties.Resources).Assembly.GetManifestResourceStream(name);
      return new System.Drawing.Bitmap(stream);
    }

    /// <summary>
    /// Each read yields a new Bitmap, so two reads are never reference-equal. A caller that draws
    /// this icon often should read it once and keep the result.
    /// </summary>
    internal static System.Drawing.Bitmap Category_A_16x16 { get { return Resource("Category_A_16x16"); } }
    internal static System.Drawing.Bitmap Category_B_16x16 { get { return Resource("Category_B_16x16"); } }
    internal static System.Drawing.Bitmap Category_C_16x16 { get { return Resource("Category_C_16x16"); } }
    internal static System.Drawing.Bitmap Category_Curve_16x16 { get { return Resource("Category_Curve_16x16"); } }
    internal static System.Drawing.Bitmap Category_D_16x16 { get { return Resource("Category_D_16x16"); } }
    internal static System.Drawing.Bitmap Category_Default_16x16 { get { return Resource("Category_Default_16x16"); } }
    internal static System.Drawing.Bitmap Category_Display_16x16 { get { return Resource("Category_Display_16x16"); } }
    internal static System.Drawing.Bitmap Category_E_16x16 { get { return Resource("Category_E_16x16"); } }
    internal static System.Drawing.Bitmap Category_F_16x16 { get { return Resource("Category_F_16x16"); } }
    internal static System.Drawing.Bitmap Category_G_16x16 { get { return Resource("Category_G_16x16"); } }
    internal static System.Drawing.Bitmap Category_H_16x16 { get { return Resource("Category_H_16x16"); } }
    internal static System.Drawing.Bitmap Category_I_16x16 { get { return Resource("Category_I_16x16"); } }
    internal static System.Drawing.Bitmap Category_Intersect_16x16 { get { return Resource("Category_Intersect_16x16"); } }
    internal static System.Drawing.Bitmap Category_J_16x16 { get { return Resource("Category_J_16x16"); } }
    internal static System.Drawing.Bitmap Category_K_16x16 { get { return Resource("Category_K_16x16"); } }
    internal static System.Drawing.Bitmap Category_L_16x16 { get { return Resource("Category_L_16x16"); } }
    internal static System.Drawing.Bitmap Category_M_16x16 { get { return Resource("Category_M_16x16"); } }
    internal static System.Drawing.Bitmap Category_Maths_16x16 { get { return Resource("Category_Maths_16x16"); } }
    internal static System.Drawing.Bitmap Category_Mesh_16x16 { get { return Resource("Category_Mesh_16x16"); } }
    internal static System.Drawing.Bitmap Category_N_16x16 { get { return Resource("Category_N_16x16"); } }
    internal static System.Drawing.Bitmap Category_O_16x16 { get { return Resource("Category_O_16x16"); } }
    internal static System.Drawing.Bitmap Category_P_16x16 { get { return Resource("Category_P_16x16"); } }
    internal static System.Drawing.Bitmap Category_Params_16x16 { get { return Resource("Category_Params_16x16"); } }
    internal static System.Drawing.Bitmap Category_Q_16x16 { get { return Resource("Category_Q_16x16"); } }
    internal static System.Drawing.Bitmap Category_R_16x16 { get { return Resource("Category_R_16x16"); } }
    internal static System.Drawing.Bitmap Category_S_16x16 { get { return Resource("Category_S_16x16"); } }
    internal static System.Drawing.Bitmap Category_Sets_16x16 { get { return Resource("Category_Sets_16x16"); } }
    internal static System.Drawing.Bitmap Category_Surfaces_16x16 { get { return Resource("Category_Surfaces_16x16"); } }
    internal static System.Drawing.Bitmap Category_T_16x16 { get { return Resource("Category_T_16x16"); } }
    internal static System.Drawing.Bitmap Category_Transform_16x16 { get { return Resource("Category_Transform_16x16"); } }
    internal static System.Drawing.Bitmap Category_U_16x16 { get { return Resource("Category_U_16x16"); } }
    internal static System.Drawing.Bitmap Category_V_16x16 { get { return Resource("Category_V_16x16"); } }
    internal static System.Drawing.Bitmap Category_Vector_16x16 { get { return Resource("Category_Vector_16x16"); } }
    internal static System.Drawing.Bitmap Category_W_16x16 { get { return Resource("Category_W_16x16"); } }
    internal static System.Drawing.Bitmap Category_X_16x16 { get { return Resource("Category_X_16x16"); } }
    internal static System.Drawing.Bitmap Category_Y_16x16 { get { return Resource("Category_Y_16x16"); } }
    /// <summary>
    /// Adding an icon means embedding a PNG whose manifest name fits the CategoryIcons prefix built
    /// above, then adding a property here that passes its short name.
    /// </summary>
    internal static System.Drawing.Bitmap Category_Z_16x16 { get { return Resource("Category_Z_16x16"); } }
  }
}
