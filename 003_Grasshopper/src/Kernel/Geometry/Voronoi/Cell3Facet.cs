using System;
using System.Collections.Generic;
using System.Linq;

namespace Grasshopper.Kernel.Geometry.Voronoi
{
  /// <summary>
  /// Polyline facet of a three-dimensional voronoi cell, with a cached center and radius.
  /// </summary>
  public class Cell3Facet : Rhino.Geometry.Polyline
  {
    #region Fields
    private bool m_original = false;
    private Rhino.Geometry.Point3d m_center = Rhino.Geometry.Point3d.Origin;
    /// <summary>
    /// NaN marks both cached values as invalid.
    /// </summary>
    private double m_radius = double.NaN;
    #endregion

    #region Constructors
    /// <summary>
    /// Constructs a new empty cell.
    /// </summary>
    public Cell3Facet() { }
    /// <summary>
    /// Constructs a new cell with specified nodes.
    /// </summary>
    /// <param name="pts">Vertices of cell.</param>
    public Cell3Facet(IEnumerable<Rhino.Geometry.Point3d> pts) : base(pts)
    { }
    /// <summary>
    /// Creates an exact duplicate of a another cell.
    /// </summary>
    /// <param name="other"></param>
    public Cell3Facet(Cell3Facet other) : base(other)
    {
      // Cached values are copied as well, so the copy does not recompute them.
      m_original = other.m_original;
      m_center = other.m_center;
      m_radius = other.m_radius;
    }
    #endregion

    #region Properties
    public bool Original
    {
      get
      {
        return m_original;
      }
      set
      {
        m_original = value;
      }
    }
    public Rhino.Geometry.Point3d MidPoint
    {
      get
      {
        if (double.IsNaN(m_radius)) { ComputeCaches(); }
        return m_center;
      }
    }
    public double Radius
    {
      get
      {
        if (double.IsNaN(m_radius)) { ComputeCaches(); }
        return m_radius;
      }
    }
    #endregion

    #region Methods
    public void DestroyCaches()
    {
      // Resetting the radius alone is enough, because a NaN radius makes both getters recompute.
      // Vertex edits do not reset the caches on their own.
      m_radius = double.NaN;
    }
    private void ComputeCaches()
    {
      // On an empty polyline the radius stays NaN, and MidPoint returns the previous center.
      if (base.Count == 0) { return; }

      m_center = base.CenterPoint();
      m_radius = 0.0;
      for (int i = 0; i <= base.Count - 1; i++)
      {
        // Radius is the largest vertex distance from the center point.
        m_radius = Math.Max(m_radius, m_center.DistanceTo(base[i]));
      }
    }

    /// <summary>
    /// Removes extremely tiny sides and vertracies, and identifies the
    /// length of the smallest remaining side of the cell.
    /// </summary>
    /// <param name="tolerance">The sides of the cell should be bigger than this.</param>
    /// <param name="minDistance">The smallest side of the cell.</param>
    /// <remarks>
    /// This method may leave a collapsed (e.g. 0-lenth) side in the cell.
    /// </remarks>
    public void CleanUp(double tolerance, ref double minDistance)
    {
      // Stays at double.MaxValue when no side survives or there are fewer than two vertices.
      minDistance = double.MaxValue;
      // Walks backwards so RemoveAt(i + 1) never shifts vertices not yet visited. The kept vertex
      // i is then compared with i - 1.
      for (int i = base.Count - 2; i >= 0; i += -1)
      {
        double d = base[i].DistanceTo(base[i + 1]);
        if (d <= tolerance)
        {
          base.RemoveAt(i + 1);
          continue;
        }
        minDistance = Math.Min(minDistance, d);
      }
      double ce = base.First.DistanceTo(base.Last);
      // Appends First only when the ends are farther apart than tolerance. An already closed
      // polyline (distance 0) gets nothing added.
      if (ce > tolerance) { base.Add(base.First); }
    }
    #endregion
  }
}
