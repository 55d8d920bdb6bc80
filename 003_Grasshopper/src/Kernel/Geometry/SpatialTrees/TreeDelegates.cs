/*
 * Static methods that each copy the coordinates of one point-like type into three ref doubles, all
 * with the same signature so any of them can be handed to code that needs a coordinate callback
 * for its item type. The two-dimensional types (Point2d, Node2) have no depth, so their methods
 * always write 0.0 to z, placing every such item on the XY plane.
 */
using Grasshopper.Kernel.Geometry.SpatialTrees;
using Rhino.Geometry;

namespace Grasshopper.Kernel.Geometry.SpatialTrees
{
  public sealed class TreeDelegates
  {
    #region members

    /// <summary>
    /// Private and empty, so the class cannot be instantiated; its members are only used
    /// statically.
    /// </summary>
    private TreeDelegates()
    {
    }
    #endregion

    #region delegates

    public static void PointCoordinates(Point pt, ref double x, ref double y, ref double z)
    {
      x = pt.Location.X;
      y = pt.Location.Y;
      z = pt.Location.Z;
    }

    public static void Point3dCoordinates(Point3d pt, ref double x, ref double y, ref double z)
    {
      x = pt.X;
      y = pt.Y;
      z = pt.Z;
    }

    public static void Point2dCoordinates(Point2d pt, ref double x, ref double y, ref double z)
    {
      x = pt.X;
      y = pt.Y;
      z = 0.0;
    }

    public static void Point3fCoordinates(Point3d pt, ref double x, ref double y, ref double z)
    {
      x = pt.X;
      y = pt.Y;
      z = pt.Z;
    }

    public static void Point2fCoordinates(Point2d pt, ref double x, ref double y, ref double z)
    {
      x = pt.X;
      y = pt.Y;
      z = 0.0;
    }

    public static void Node3Coordinates(Node3 pt, ref double x, ref double y, ref double z)
    {
      x = pt.x;
      y = pt.y;
      z = pt.z;
    }

    public static void Node2Coordinates(Node2 pt, ref double x, ref double y, ref double z)
    {
      x = pt.x;
      y = pt.y;
      z = 0.0;
    }
    #endregion
    
  }
}
