/*
 * Chooses well-spaced random points by best-candidate sampling: for each new point, several
 * candidates come from the subclass's NextPoint, and the one farthest from every placed point
 * wins. A spatial tree over the subclass bounds, widened to cover existing points, answers the
 * nearest-point queries. Each kept point joins the tree, so later points stay clear of it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Rhino.Collections;
using Rhino.Geometry;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Geometry;
using Grasshopper.Kernel.Geometry.SpatialTrees;

namespace VectorComponents.PointComponents
{
  public abstract class PopulationSolver
  {
    Random m_random;

    protected PopulationSolver(int seed) { m_random = new Random(seed); }
    protected double RandomNumber() { return m_random.NextDouble(); }
    protected double RandomNumber(double min, double max) { return min + (m_random.NextDouble() * (max - min)); }
    protected int RandomInteger(int max) { return m_random.Next(max); }
    protected int RandomInteger(int min, int max) { return m_random.Next(min, max); }

    protected abstract Point3d NextPoint();
    protected abstract BoundingBox BoundingBox();

    public Point3dList Populate(int count, IEnumerable<Point3d> existing)
    {
      // C# binds a null argument to the more specific Point3dList overload, which treats null as
      // empty.
      if (existing == null) return Populate(count, null);
      return Populate(count, new Point3dList(existing));
    }
    public Point3dList Populate(int count, Point3dList existing)
    {
      if (existing == null) existing = new Point3dList();

      BoundingBox bbox = BoundingBox();
      bbox.Union(existing.BoundingBox);

      Node3d<Point3d> tree = new Node3d<Point3d>(TreeDelegates.Point3dCoordinates, bbox, 150);
      tree.AddRange(existing);

      Point3dList rc = new Point3dList();

      double mdist = double.MaxValue;
      for (int i = 1; i <= count; i++)
      {
        // With nothing placed yet there is no neighbour to measure against, so the first point is
        // kept as drawn.
        if (rc.Count == 0 && existing.Count() == 0)
        {
          Point3d point = NextPoint();
          tree.Add(point);
          rc.Add(point);
        }
        else
        {
          // At least 50 candidates are drawn; the square root only raises this past about 2500
          // points, e.g. 10000 points gives 100.
          int trials = Math.Max(50, Convert.ToInt32(Math.Sqrt(i + existing.Count())));
          double dist = double.MinValue;
          Point3d pt = new Point3d();

          for (int j = 1; j <= trials; j++)
          {
            // mdist holds the previous winning distance, and the search stops early once the best
            // comes close to it. With mdist 2, it ends after trial 25 above 1.9, after trial 50
            // above 1.84, and after trial 100 above 1.8.
            if (j > 100 && dist > (mdist * 0.9)) break;
            if (j > 50 && dist > (mdist * 0.92)) break;
            if (j > 25 && dist > (mdist * 0.95)) break;

            Point3d point = NextPoint();
            Index3d<Point3d> indice = tree.NearestItem(point, 0, double.MaxValue);
            double d = point.DistanceTo(indice.Item);

            if (d == double.MaxValue) break;
            if (d > dist)
            {
              dist = d;
              pt = point;
              if (dist > (mdist * 1.25)) break;
            }
          }

          mdist = dist;

          tree.Add(pt);
          rc.Add(pt);
        }
      }

      return rc;
    }
  }
}
