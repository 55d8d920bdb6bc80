/*
 * Defines a 2D point with tolerance-based equality and ordering, together with GH_IsoSurface, a
 * vertex list that can report whether it is closed and can smooth itself. The tolerance lets a
 * traced contour detect that it has returned to its first point even when the coordinates differ
 * slightly.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.CodeDom;

namespace GH_Util.MetaBall
{
  public class GH_Vertex : IComparable<GH_Vertex>
  {
    public double X, Y;

    public GH_Vertex()
    {
    }
    public GH_Vertex(double vx, double vy)
    {
      X = vx; Y = vy;
    }
    public GH_Vertex(PointF pt)
    {
      X = pt.X;
      Y = pt.Y;
    }
    public GH_Vertex(GH_Vertex other)
    {
      X = other.X;
      Y = other.Y;
    }

    #region + "static bool operator ==(Vertex A, Vertex B)"
    /// <summary>
    /// Two nulls are equal, and null never equals a vertex. Otherwise each coordinate may differ by
    /// up to 0.000001, so (1, 2) equals (1.0000005, 2).
    /// </summary>
    public static bool operator ==(GH_Vertex A, GH_Vertex B)
    {
      bool nullA = (ReferenceEquals(A, null));
      bool nullB = (ReferenceEquals(B, null));
      if (nullA && nullB) return true;
      if (nullA && !nullB) return false;
      if (!nullA && nullB) return false;

      double epsilon = 0.000001;
      if (A.X < B.X - epsilon) return false;
      if (A.X > B.X + epsilon) return false;
      if (A.Y < B.Y - epsilon) return false;
      if (A.Y > B.Y + epsilon) return false;
      return true;
    }
    #endregion
    #region + "static bool operator !=(Vertex A, Vertex B)"
    public static bool operator !=(GH_Vertex A, GH_Vertex B)
    {
      return !(A == B);
    }
    #endregion
    #region + "override int GetHashCode()"
    public override int GetHashCode()
    {
      return X.GetHashCode() ^ Y.GetHashCode();
    }
    #endregion
    #region + "override bool Equals(object obj)"
    public override bool Equals(object obj)
    {
      if (obj == null) return false;
      GH_Vertex other = obj as GH_Vertex;
      if (other == null) return false;
      return (this == other);
    }
    #endregion
    #region + "int IComparable<Vertex>.CompareTo(Vertex other)"
    /// <summary>
    /// Uses the same per-axis tolerance, written as a float, and orders by X then Y. Points within
    /// tolerance compare as 0.
    /// </summary>
    int IComparable<GH_Vertex>.CompareTo(GH_Vertex other)
    {
      float epsilon = 0.000001f;
      if (X < other.X - epsilon) return -1;
      if (X > other.X + epsilon) return 1;
      if (Y < other.Y - epsilon) return -1;
      if (Y > other.Y + epsilon) return 1;
      return 0;
    }
    #endregion
  }


  public class GH_IsoSurface : List<GH_Vertex>
  {
    public GH_IsoSurface() : base()
    {
    }
    public GH_IsoSurface(int initial_capacity) : base(initial_capacity)
    {
    }

    /// <summary>
    /// Requires at least three vertices and a last vertex equal to the first under the tolerance
    /// operator.
    /// </summary>
    public bool IsClosed
    {
      get
      {
        int last = this.Count - 1;
        if (last < 2) return false;
        return (this[0] == this[last]);
      }
    }

    /// <summary>
    /// Treats the list as a closed loop whose last vertex repeats the first. Each vertex except the
    /// last becomes (2 × itself + previous + next) / 4, read from an unsmoothed copy. Vertex 0
    /// takes the second-to-last as its previous, so the duplicate is skipped. For example, (1, 2)
    /// between (0, 0) and (2, 0) moves to (1, 1). The last vertex is then reset to the first.
    /// </summary>
    public void Smooth()
    {
      List<GH_Vertex> temp = new List<GH_Vertex>(this.Count);

      for (int i = 0; i < this.Count; i++)
        temp.Add(new GH_Vertex(this[i]));

      for (int i = 0; i < this.Count - 1; i++)
      {
        int backward = (i - 1);
        int forward = (i + 1);
        if (i == 0) backward = Count - 2;

        double average_x = 2 * temp[i].X + temp[backward].X + temp[forward].X;
        double average_y = 2 * temp[i].Y + temp[backward].Y + temp[forward].Y;
        this[i].X = 0.25 * average_x;
        this[i].Y = 0.25 * average_y;
      }

      this[this.Count - 1].X = this[0].X;
      this[this.Count - 1].Y = this[0].Y;
    }
  }
}
