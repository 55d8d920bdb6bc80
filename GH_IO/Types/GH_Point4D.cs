namespace GH_IO.Types;

/// <summary>
/// A plain homogeneous coordinate (x, y, z and weight w) as stored in an archive.
/// </summary>
public struct GH_Point4D
{
  public double x;
  public double y;
  public double z;
  public double w;

  public GH_Point4D(double nx, double ny, double nz, double nw)
  {
    x = nx;
    y = ny;
    z = nz;
    w = nw;
  }
}
