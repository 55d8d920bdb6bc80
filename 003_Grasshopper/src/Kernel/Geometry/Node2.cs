using System;

namespace Grasshopper.Kernel.Geometry
{
  /// <summary>
  /// Node2 is a lightweight two-dimensional point with an integer tag, the planar twin of Node3.
  /// </summary>
  public class Node2 : IComparable<Node2>
  {
    public double x;
    public double y;
    /// <summary>
    /// Defaults to -1 whenever no tag is supplied.
    /// </summary>
    public int tag;

    /// <summary>
    /// Initializes an empty node at the origin
    /// </summary>
    public Node2()
    {
      x = 0.0;
      y = 0.0;
      tag = -1;
    }
    /// <summary>
    /// Initializes a node with the specified coordinates and tag.
    /// </summary>
    public Node2(double nX, double nY, int nI = -1)
    {
      this.x = nX;
      this.y = nY;
      this.tag = nI;
    }
    /// <summary>
    /// Duplicates an existing node
    /// </summary>
    public Node2(Node2 other)
    {
      this.x = other.x;
      this.y = other.y;
      this.tag = other.tag;
    }

    #region methods
    /// <summary>
    /// The vector from B to A.
    /// </summary>
    public static Vec2 operator -(Node2 A, Node2 B)
    {
      return new Vec2(A.x - B.x, A.y - B.y);
    }
    /// <summary>
    /// Offsets a node by a vector; the result keeps the tag of the node.
    /// </summary>
    public static Node2 operator +(Node2 P, Vec2 V)
    {
      return new Node2(P.x + V.x, P.y + V.y, P.tag);
    }
    /// <summary>
    /// Offsets a node against a vector; the result keeps the tag of the node.
    /// </summary>
    public static Node2 operator -(Node2 P, Vec2 V)
    {
      return new Node2(P.x - V.x, P.y - V.y, P.tag);
    }
    /// <summary>
    /// Adds the coordinates of two nodes (for averaging); the result has no tag.
    /// </summary>
    public static Node2 operator +(Node2 A, Node2 B)
    {
      return new Node2(A.x + B.x, A.y + B.y);
    }
    /// <summary>
    /// Scales the coordinates of a node; the result has no tag.
    /// </summary>
    public static Node2 operator *(double F, Node2 P)
    {
      return new Node2(F * P.x, F * P.y);
    }
    /// <summary>
    /// Calculates the distance between two nodes.
    /// </summary>
    public double Distance(Node2 other)
    {
      return Math.Sqrt(DistanceSquared(other));
    }
    /// <summary>
    /// Calculates the squared distance between two nodes.
    /// </summary>
    public double DistanceSquared(Node2 other)
    {
      return DistanceSquared(other.x, other.y);
    }
    /// <summary>
    /// Calculates the squared distance between a node and specified coordinates.
    /// </summary>
    public double DistanceSquared(double ox, double oy)
    {
      return ((x - ox) * (x - ox)) + ((y - oy) * (y - oy));
    }
    /// <summary>
    /// Returns whether a node has exactly the same coordinates as another node; tags are ignored.
    /// </summary>
    public bool Coincident(Node2 other)
    {
      return (x == other.x) && (y == other.y);
    }
    /// <summary>
    /// Returns false if any coordinate is set as NaN.
    /// </summary>
    public bool IsValid
    {
      get { return !double.IsNaN(x) && !double.IsNaN(y); }
    }

    /// <summary>
    /// Orders by x, then y, ignoring tag; a null other sorts first.
    /// </summary>
    public int CompareTo(Node2 other)
    {
      if (other == null) return 1;
      if (x != other.x) return x.CompareTo(other.x);
      return y.CompareTo(other.y);
    }

    public override string ToString()
    {
      return String.Format("{0:0.00},{1:0.00} ({2})", x, y, tag);
    }
    #endregion

  }
}
