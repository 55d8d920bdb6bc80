namespace GH_IO.Types;

/// <summary>
/// A plain numeric domain from a to b, as stored in an archive. a need not be smaller than b.
/// </summary>
public struct GH_Interval1D
{
  public double a;
  public double b;

  public GH_Interval1D(double na, double nb)
  {
    a = na;
    b = nb;
  }
}
