namespace GH_IO.Types;

/// <summary>
/// A plain 2D coordinate as stored in an archive.
/// </summary>
public struct GH_Point2D
{
  public double x;
  public double y;

  public GH_Point2D(double nx, double ny)
  {
    x = nx;
    y = ny;
  }
}
