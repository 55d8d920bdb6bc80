/*
 * Caches progressively simplified versions of a set of polylines, with level 0 being the input
 * list itself. The indexer builds a level the first time it is requested, by breaking each input
 * polyline at corners and smoothing the pieces. It stores that level and returns the cached list
 * on later requests; any level above 99 is treated as level 99.
 */
using System;
using System.Collections.Generic;

using Rhino;
using Rhino.Geometry;

namespace Grasshopper.Kernel.Special
{
  public class GH_PolylineReductionSetManager
  {
    #region members
    private List<Polyline>[] m_red;
    #endregion members

    #region constructors
    /// <summary>
    /// A null input is rejected; the list is kept by reference as level 0.
    /// </summary>
    public GH_PolylineReductionSetManager(List<Polyline> input)
    {
      if (input == null)
      {
        throw new ArgumentNullException("input");
      }
      m_red = new List<Polyline>[1];
      m_red[0] = input;
    }
    #endregion constructors

    #region methods
    /// <summary>
    /// Clamps to 99 like the indexer, so any index above 99 reports whether level 99 has been
    /// built.
    /// </summary>
    public bool ReductionExists(int index)
    {
      if (index > 99)
      {
        index = 99;
      }
      if (index < 0)
      {
        return false;
      }
      if (index >= m_red.Length)
      {
        return false;
      }
      return !(m_red[index] == null);
    }
    #endregion methods

    #region indexers
    /// <summary>
    /// Negative indices throw. The backing array grows to index+1 when needed, leaving skipped
    /// levels null until they are requested.
    /// </summary>
    public List<Polyline> this[int index]
    {
      get
      {
        if (index < 0)
        {
          throw new IndexOutOfRangeException("index must be larger than or equal to zero.");
        }
        if (index > 99)
        {
          index = 99;
        }
        if (ReductionExists(index))
        {
          return m_red[index];
        }
        if (index >= m_red.Length)
        {
          Array.Resize<List<Polyline>>(ref m_red, index + 1);
        }
        m_red[index] = CreateReduction(index);
        return m_red[index];
      }
    }
    #endregion indexers


    #region private
    private List<Polyline> CreateReduction(int index)
    {
      List<Polyline> list = new List<Polyline>();
      // Every level is built from level 0, never from a lower cached level. Polylines for which
      // BreakAtAngles returns null are dropped.
      foreach (Polyline pline in m_red[0])
      {
        Polyline[] plines = CreateReduction(pline, index);
        if (plines == null)
          continue;
        list.AddRange(plines);
      }
      return list;
    }

    /// <summary>
    /// Example: index 3 gives curve 0.1·√9 = 0.3 and a break angle of 45° + 0.3·90° = 72°. The
    /// smoothing loop runs index+1 times, so there are four passes of Smooth(0.5). Index 0 breaks
    /// at 45° and smooths once.
    /// </summary>
    private Polyline[] CreateReduction(Polyline pline, int index)
    {
      double curve = 0.1 * Math.Sqrt(3 * index);
      double start_angle = RhinoMath.ToRadians(45);
      double end_angle = RhinoMath.ToRadians(135);
      double angle = start_angle + (curve * (end_angle - start_angle));
      Polyline[] plines = pline.BreakAtAngles(angle);
      if (plines == null)
      {
        return null;
      }
      int smooth_steps = index;
      double start_radius = 0.5f;
      double end_radius = 2.0f;
      double radius = start_radius + (curve * (end_radius - start_radius));
      foreach (Polyline p in plines)
      {
        for (int i = 0; i <= smooth_steps; i++)
        {
          p.Smooth(0.5);
        }
      }
      return plines;
    }
    #endregion private
  }
}
