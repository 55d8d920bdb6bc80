using System;
using System.Drawing;

namespace Grasshopper.Kernel.Graphs
{
  /// <summary>
  /// Defines a single point used for the definition of a one dimensional graph.
  /// Grips provide access to a graph shape.
  /// </summary>
  public class GH_GraphGrip
  {
    /// <summary>
    /// Position, index and movement constraint; index and constraint take part in equality.
    /// </summary>
    protected double m_x;
    protected double m_y;
    protected int m_i;
    protected GH_GripConstraint m_c;

    /// <summary>
    /// Initializes a new instance of the <see cref="GH_GraphGrip"/> class.
    /// </summary>
    public GH_GraphGrip()
    {
    }

    /// <summary>
    /// Instantiates a new instance of the <see cref="GH_GraphGrip"/> class.
    /// </summary>
    /// <param name="nX">Initial X value.</param>
    /// <param name="nY">Initial Y value.</param>
    public GH_GraphGrip(double nX, double nY)
    {
      m_x = nX;
      m_y = nY;
    }
    /// <summary>
    /// Instantiates a new instance of the <see cref="GH_GraphGrip"/> class.
    /// </summary>
    /// <param name="nX">Initial X value.</param>
    /// <param name="nY">Initial Y value.</param>
    /// <param name="nConstraint">Modification constraint.</param>
    public GH_GraphGrip(double nX, double nY, GH_GripConstraint nConstraint)
    {
      m_x = nX;
      m_y = nY;
      m_c = nConstraint;
    }
    /// <summary>
    /// Instantiates a new instance of the <see cref="GH_GraphGrip"/> class.
    /// </summary>
    /// <param name="nOther">Source grip to duplicate.</param>
    public GH_GraphGrip(GH_GraphGrip nOther)
    {
      // Only the values are copied; GripChanged subscribers stay with the source grip.
      m_x = nOther.m_x;
      m_y = nOther.m_y;
      m_i = nOther.m_i;
      m_c = nOther.m_c;
    }

    public delegate void GripChangedEventHandler(GH_GraphGrip sender, bool bIntermediate);
    public event GripChangedEventHandler GripChanged;
    public void OnGripChanged(bool bIntermediate)
    {
      if (GripChanged != null) GripChanged(this, bIntermediate);
    }

    /// <summary>
    /// Only SetIndex and the copy constructor assign the index; the other constructors leave it at
    /// zero.
    /// </summary>
    public void SetIndex(int nIndex)
    {
      m_i = nIndex;
    }
    public int Index
    {
      get
      {
        return m_i;
      }
    }

    /// <summary>
    /// Gets or sets the X position of this point.
    /// </summary>
    public double X
    {
      get
      {
        return m_x;
      }
      set
      {
        m_x = value;
      }
    }

    /// <summary>
    /// Gets or sets the Y position of this point.
    /// </summary>
    public double Y
    {
      get
      {
        return m_y;
      }
      set
      {
        m_y = value;
      }
    }

    /// <summary>
    /// Returns a point with X and Y cast to a floating point value.
    /// </summary>
    public PointF Point
    {
      get
      {
        // Narrowed to single precision, so small differences may vanish, and values outside float
        // range become infinities.
        return new PointF(Convert.ToSingle(m_x), Convert.ToSingle(m_y));
      }
    }

    /// <summary>
    /// Limit the grip to the unit domain.
    /// </summary>
    /// <param name="bLimitX">If true, X is limited to [0,1].</param>
    /// <param name="bLimitY">If true, Y is limited to [0,1].</param>
    public void LimitToUnitDomain(bool bLimitX, bool bLimitY)
    {
      // Max then Min clamps, e.g. -0.3 gives 0, 1.7 gives 1 and 0.4 stays; NaN stays NaN.
      if (bLimitX)
      {
        m_x = Math.Max(m_x, 0.0);
        m_x = Math.Min(m_x, 1.0);
      }

      if (bLimitY)
      {
        m_y = Math.Max(m_y, 0.0);
        m_y = Math.Min(m_y, 1.0);
      }
    }

    /// <summary>
    /// Gets or sets the movement constraint of this grip.
    /// </summary>
    public GH_GripConstraint Constraint
    {
      get
      {
        return m_c;
      }
      set
      {
        m_c = value;
      }
    }


    public static bool operator ==(GH_GraphGrip A, GH_GraphGrip B)
    {
      // The casts to object keep the null checks from calling this operator again.
      if (((object)A) == null)
      {
        if (((object)B) == null) return true;
        return false;
      }

      if (((object)B) == null) return false;

      // Exact comparison, so a grip whose X or Y is NaN is never equal to itself.
      if (A.m_x != B.m_x) return false;
      if (A.m_y != B.m_y) return false;
      if (A.m_i != B.m_i) return false;
      if (A.m_c != B.m_c) return false;

      return true;
    }
    public static bool operator !=(GH_GraphGrip A, GH_GraphGrip B)
    {
      return (!(A == B));
    }
  }
}
