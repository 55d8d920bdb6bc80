namespace GH_IO.Types;

/// <summary>
/// A plain plane as stored in an archive: origin and the two in-plane axes. The normal is not
/// stored; readers derive it from the axes.
/// </summary>
public struct GH_Plane
{
  public GH_Point3D Origin;
  public GH_Point3D XAxis;
  public GH_Point3D YAxis;

  public GH_Plane(GH_Point3D nOrigin, GH_Point3D nXAxis, GH_Point3D nYAxis)
  {
    Origin = nOrigin;
    XAxis = nXAxis;
    YAxis = nYAxis;
  }
  public GH_Plane(double Ox, double Oy, double Oz, double Xx, double Xy, double Xz, double Yx, double Yy, double Yz)
  {
    Origin = new GH_Point3D(Ox, Oy, Oz);
    XAxis = new GH_Point3D(Xx, Xy, Xz);
    YAxis = new GH_Point3D(Yx, Yy, Yz);
  }
}
