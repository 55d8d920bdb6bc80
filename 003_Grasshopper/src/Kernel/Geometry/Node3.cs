using System;
using System.Diagnostics;

using Rhino;
using Rhino.Geometry;

namespace Grasshopper.Kernel.Geometry
{
  /// <summary>
  /// Node3 is a lightweight Point3d substitute with an integer tag.
  /// </summary>
  [DebuggerDisplay("{DebuggerDisplay()}")]
  public class Node3 : IComparable<Node3>
  {
    public double x;
    public double y;
    public double z;
    /// <summary>
    /// Defaults to -1 whenever no tag is supplied.
    /// </summary>
    public int tag;

    /// <summary>
    /// Initializes an empty node at the origin
    /// </summary>
    public Node3()
    {
      x = 0.0;
      y = 0.0;
      z = 0.0;
      tag = -1;
    }
    /// <summary>
    /// Initializes a node with the specified coordinates and tag.
    /// </summary>
    public Node3(double nX, double nY, double nZ, int nI = -1)
    {
      this.x = nX;
      this.y = nY;
      this.z = nZ;
      this.tag = nI;
    }
    /// <summary>
    /// Duplicates an existing node
    /// </summary>
    public Node3(Node3 other)
    {
      this.x = other.x;
      this.y = other.y;
      this.z = other.z;
      this.tag = other.tag;
    }
    /// <summary>
    /// Imports a Point3d
    /// </summary>
    public Node3(Point3d other, int nI = -1)
    {
      this.x = other.X;
      this.y = other.Y;
      this.z = other.Z;
      this.tag = nI;
    }
    /// <summary>
    /// Imports a Point3f
    /// </summary>
    public Node3(Point3f other, int nI = -1)
    {
      this.x = other.X;
      this.y = other.Y;
      this.z = other.Z;
      this.tag = nI;
    }

    #region methods

    /// <summary>
    /// Duplicates the current node.
    /// </summary>
    public Node3 Duplicate()
    {
      return new Node3(this);
    }
    /// <summary>
    /// Copies node values.
    /// </summary>
    /// <param name="other">The node whose values to copy.</param>
    public void Set(Node3 other)
    {
      this.x = other.x;
      this.y = other.y;
      this.z = other.z;
      this.tag = other.tag;
    }
    /// <summary>
    /// Sets the node location, overriding current location.
    /// </summary>
    public void Set(double nX, double nY, double nZ)
    {
      this.x = nX;
      this.y = nY;
      this.z = nZ;
    }
    /// <summary>
    /// Performs vector subtraction on two nodes.
    /// </summary>
    public static Vec3 operator -(Node3 A, Node3 B)
    {
      // Subtracting two nodes yields the vector from B to A, e.g. (3,4,0) - (0,0,0) gives (3,4,0).
      return new Vec3( A.x - B.x, A.y - B.y, A.z - B.z );
    }
    /// <summary>
    /// Offsets a node by a vector
    /// </summary>
    public static Node3 operator +( Node3 P, Vec3 V )
    {
      // The result keeps the tag of the node, not a tag of zero.
      return new Node3( V.x + P.x, V.y + P.y, V.z + P.z, P.tag );
    }
    /// <summary>
    /// Offsets a node by specified amounts. Translates the node.
    /// </summary>
    public void Offset( double dx, double dy, double dz )
    {
      // Changes the coordinates in place and leaves the tag untouched.
      this.x += dx;
      this.y += dy;
      this.z += dz;
    }
    /// <summary>
    /// Calculates the distance between two nodes.
    /// </summary>
    public double Distance(Node3 other)
    {
      // E.g. from (0,0,0) to (3,4,0) the squared distance is 25 and the distance 5.
      return Math.Sqrt( this.DistanceSquared(other) );
    }
    /// <summary>
    /// Calculates the distance between a node and specified coordinates.
    /// </summary>
    public double Distance( double ox, double oy, double oz)
    {
      return Math.Sqrt( this.DistanceSquared(ox,oy,oz) );
    }
    /// <summary>
    /// Calulates the squared distance between two nodes.
    /// Squared distance has better performance than standard distance (no sqrt call)
    /// and can be used as a metric in graph algorithms.
    /// </summary>
    public double DistanceSquared(Node3 other)
    {
      return  ( (x - other.x) * (x - other.x) ) +
              ( (y - other.y) * (y - other.y) ) +
              ( (z - other.z) * (z - other.z) );
    }
    /// <summary>
    /// Calculates the squared distance between a node and specified coordinates.
    /// Squared distance has better performance than standard distance (no sqrt call)
    /// and can be used as a metric in graph algorithms.
    /// </summary>
    public double DistanceSquared( double ox, double oy, double oz)
    {
      return  ( (x - ox) * (x - ox) ) +
              ( (y - oy) * (y - oy) ) +
              ( (z - oz) * (z - oz) );
    }
    /// <summary>
    /// Returns whether a node has the same coordinates as another node.
    /// </summary>
    public bool Coincident( Node3 other )
    {
      // Exact floating-point equality with no tolerance, so results of separate arithmetic may not
      // count as coincident; tags are ignored.
      return ( x == other.x ) && ( y == other.y ) && ( z == other.z );
    }
    /// <summary>
    /// Returns whether the X,Y coordinates of the nodes are the same. 
    /// </summary>
    public bool CoincidentFlat( Node3 other )
    {
      // Ignores z, so points stacked vertically count as coincident.
      return ( x == other.x ) && ( y == other.y );
    }
    /// <summary>
    /// Returns false if any coordinate is set as NaN.
    /// </summary>
    public bool IsValid
    {
      get
      {
        // Only NaN is rejected; infinite coordinates still count as valid.
        if ( double.IsNaN( x ) ) return false;
        if ( double.IsNaN( y ) ) return false;
        if ( double.IsNaN( z ) ) return false;
        return true;
      }
    }

    /// <summary>
    /// Orders by x, then y, then z, ignoring tag; a null other sorts first. Nodes differing only in
    /// tag compare equal.
    /// </summary>
    public int CompareTo( Node3 other )
    {
      if ( other == null ) return 1;
      if ( x != other.x ) return x.CompareTo( other.x );
      if ( y != other.y ) return y.CompareTo( other.y );
      else return z.CompareTo( other.z );
    }

    public override string ToString()
    {
      // Two decimals only, so nodes close together can print identically.
      return String.Format("{0:0.00},{1:0.00},{2:0.00} ({3})",x,y,z,tag);
    }

    public string DebuggerDisplay
    {
      get
      {
        return ToString();
      }
    }
    #endregion
  }
}
