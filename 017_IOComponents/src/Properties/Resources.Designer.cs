using System;
using System.Drawing;

namespace IOComponents.Properties
{
  /// <summary>
  /// Provides an easy way to manage binary resources.
  /// </summary>
  static class Resources
  {
    private static Bitmap Resource(string name)
    {
      name = String.Format("IOComponents.Images.{0}", name);

      var stream = typeof(Resources).Assembly.GetManifestResourceStream(name);

      return new Bitmap(stream);
    }

    #region Properties
    public static Bitmap AtomData_24x24 { get { return Resource("AtomData_24x24.png"); } }
    public static Bitmap AtomParameter_24x24 { get { return Resource("AtomParameter_24x24.png"); } }
    public static Bitmap BondParameter_24x24 { get { return Resource("BondParameter_24x24.png"); } }
    public static Bitmap IOLibrary_24x24 { get { return Resource("IOLibrary_24x24.png"); } }
    public static Bitmap Import3DM_24x24 { get { return Resource("Import3DM_24x24.png"); } }
    public static Bitmap ImportImage_24x24 { get { return Resource("ImportImage_24x24.png"); } }
    public static Bitmap ImportPDB_24x24 { get { return Resource("ImportPDB_24x24.png"); } }
    public static Bitmap ImportSHP_24x24 { get { return Resource("ImportSHP_24x24.png"); } }
    public static Bitmap ImportSVG_24x24 { get { return Resource("ImportSVG_24x24.png"); } }
    public static Bitmap ImportVRML_24x24 { get { return Resource("ImportVRML_24x24.png"); } }
    public static Bitmap ImportX3D_24x24 { get { return Resource("ImportX3D_24x24.png"); } }
    public static Bitmap ImportXYZ_24x24 { get { return Resource("ImportXYZ_24x24.png"); } }
    #endregion
  }
}
