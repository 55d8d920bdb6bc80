namespace GH_IO.Types;

/// <summary>
/// A plain 3D coordinate (or vector) as stored in an archive.
/// </summary>
public struct GH_Point3D
{
  public double x;
  public double y;
  public double z;

  public GH_Point3D(double nx, double ny, double nz)
  {
    x = nx;
    y = ny;
    z = nz;
  }
}
