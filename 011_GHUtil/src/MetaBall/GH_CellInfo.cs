/*
 * Describes one square grid cell for contour tracing: its integer coordinates, the field values at
 * its four corners, the resulting corner mask and its edges in world units.
 */
namespace GH_Util.MetaBall
{
  public class GH_CellInfo
  {
    #region members
    public int x, y;
    public double va, vb, vc, vd;
    public GH_Mask mask;
    public double edge_l, edge_r, edge_t, edge_b;
    #endregion

    #region + public GH_CellInfo()
    public GH_CellInfo()
    {
    }
    public GH_CellInfo(int nX, int nY)
    {
      x = nX;
      y = nY;
    }
    public GH_CellInfo(int nX, int nY, double na, double nb, double nc, double nd)
    {
      x = nX;
      y = nY;
      va = na;
      vb = nb;
      vc = nc;
      vd = nd;
    }
    #endregion

    #region + "public void DetermineMask(double threshold)"
    /// <summary>
    /// Packs the corner states into four bits with va highest, so va and vc above threshold give 8
    /// + 2 = 10. A value equal to threshold counts as below.
    /// </summary>
    public void DetermineMask(double threshold)
    {
      int calculated_mask = 0;
      if (va > threshold) calculated_mask += 8;
      if (vb > threshold) calculated_mask += 4;
      if (vc > threshold) calculated_mask += 2;
      if (vd > threshold) calculated_mask += 1;
      mask = (GH_Mask)calculated_mask;
    }
    #endregion
    #region + "public void DetermineRealBox(double accuracy)"
    /// <summary>
    /// For example, cell (3, -1) with accuracy 0.5 spans x 1.5 to 2.0 and y -0.5 to 0.
    /// </summary>
    public void DetermineRealBox(double accuracy)
    {
      edge_l = x * accuracy;
      edge_r = (x + 1) * accuracy;
      edge_b = y * accuracy;
      edge_t = (y + 1) * accuracy;
    }
    #endregion
  }
}
