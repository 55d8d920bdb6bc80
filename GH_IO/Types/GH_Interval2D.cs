namespace GH_IO.Types;

/// <summary>
/// Two plain domains, u and v, as stored in an archive.
/// </summary>
public struct GH_Interval2D
{
  public GH_Interval1D u;
  public GH_Interval1D v;

  public GH_Interval2D(double u0, double u1, double v0, double v1)
  {
    u = new GH_Interval1D(u0, u1);
    v = new GH_Interval1D(v0, v1);
  }
}
