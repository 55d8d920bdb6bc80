namespace GH_IO.Types;

/// <summary>
/// A plain axis aligned box from Min to Max as stored in an archive.
/// </summary>
public struct GH_BoundingBox
{
  public GH_Point3D Min;
  public GH_Point3D Max;

  public GH_BoundingBox(GH_Point3D nMin, GH_Point3D nMax)
  {
    Min = nMin;
    Max = nMax;
  }
}
