namespace GH_IO.Types;

/// <summary>
/// A plain line segment from A to B as stored in an archive.
/// </summary>
public struct GH_Line
{
  public GH_Point3D A;
  public GH_Point3D B;

  public GH_Line(GH_Point3D nA, GH_Point3D nB)
  {
    A = nA;
    B = nB;
  }
}
