// Plain stand-in of the host's API type Rhino.IndexPair, written from the callers.
namespace Rhino;

/// <summary>Two indices, I and J.</summary>
public struct IndexPair
{
  public IndexPair(int i, int j)
  {
    I = i;
    J = j;
  }

  public int I { get; set; }
  public int J { get; set; }
}
