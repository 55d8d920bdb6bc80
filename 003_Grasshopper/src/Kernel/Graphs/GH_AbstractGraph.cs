/*
 * Base class for graphs that map a parameter t in 0..1 to a value, keeping a list of grips that
 * derived classes build in CreateGrips. Each grip added through AddGrip gets its list position as
 * its index and a GripChanged subscription. A grip change limits that grip to the unit domain and
 * then calls UpdateEquation. PrepareForUse and Duplicate both clear the grips and rebuild them.
 * Sampling helpers turn ValueAt or a curve into point arrays, and the draw hooks default to doing
 * nothing.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using GH_IO.Serialization;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;
using Point = System.Drawing.Point;
using Grasshopper.Kernel.Special;
using Grasshopper.GUI.Canvas;
using Rhino;

namespace Grasshopper.Kernel.Graphs
{
  // Base graph class
  public abstract class GH_AbstractGraph : IGH_Graph, GH_IO.GH_ISerializable
  {
    #region Constructor
    private string m_name = string.Empty;
    private string m_desc = string.Empty;
    /// <summary>
    /// The position of each grip in this list equals the index given to it by AddGrip; ClearGrips
    /// empties the list and unsubscribes each grip.
    /// </summary>
    private List<GH_GraphGrip> m_grips = new List<GH_GraphGrip>();

    protected GH_AbstractGraph(string nName, string nDescription)
    {
      m_name = nName;
      m_desc = nDescription;

      CreateGrips();
    }

    public virtual IGH_Graph Duplicate()
    {
      // The derived class makes the copy; its grips are then rebuilt from scratch instead of
      // copied, and only name and description are copied here.
      GH_AbstractGraph G = CreateDerivedDuplicate();
      if (G == null) throw new Exception("Graph duplication failed");

      G.ClearGrips();
      G.CreateGrips();
      G.m_name = m_name;
      G.m_desc = m_desc;

      return G;
    }

    #endregion

    #region Abstract Methods
    protected abstract GH_AbstractGraph CreateDerivedDuplicate();
    #endregion

    #region Serialization
    public abstract Guid GraphTypeID
    {
      get;
    }
    public abstract Image Icon_16x16
    {
      get;
    }

    public abstract bool IsValid
    {
      get;
    }

    public abstract double ValueAt(double t);
    #endregion
    #region Manage User Interface
    /// <summary>
    /// This method is called when this graph is about to be added to a canvas.
    /// </summary>
    public virtual void PrepareForUse()
    {
      // Clearing first removes the old grips and their handlers, so calling this again does not
      // pile up duplicates.
      ClearGrips();
      CreateGrips();
      UpdateEquation();
    }

    /// <summary>
    /// Creates the proxy object that represents this graph in property displays.
    /// </summary>
    public virtual IGH_GraphProxyObject EmitProxyObject()
    {
      return new GH_GraphProxyObject(this);
    }

    public event GraphChangedEventHandler GraphChanged;
    #endregion

    #region Methods
    public void OnGraphChanged(bool bIntermediate)
    {
      if (GraphChanged != null) GraphChanged(this, bIntermediate);
    }

    public string Name
    {
      get
      {
        return m_name;
      }
    }
    public string Description
    {
      get
      {
        return m_desc;
      }
    }
    /// <summary>
    /// Finds the curve's y at x = offset by intersecting it with a vertical line from y=-100 to
    /// y=100. Offsets at or outside 0..1 return the endpoint y. With no hit it returns NaN, and
    /// with several hits the first one wins.
    /// </summary>
    protected static double IntersectionEvaluate(Curve C, double offset)
    {
      if (offset <= 0) return C.PointAtStart.Y;
      if (offset >= 1) return C.PointAtEnd.Y;

      Line L = new Line(new Point3d(offset, -100, 0), new Point3d(offset, 100, 0));
      CurveIntersections IX = Intersection.CurveCurve(C, new LineCurve(L), 0.000001, 0.001);
      if (IX == null) return double.NaN;
      if (IX.Count == 0) return double.NaN;

      return IX[0].PointA.Y;
    }

    protected virtual void UpdateEquation()
    { }

    protected delegate double GH_Evaluator(double t);

    #endregion

    #region Grips
    public List<GH_GraphGrip> Grips
    {
      get { return m_grips; }
    }
    protected void AddGrip(GH_GraphGrip Grip)
    {
      // The index is taken before the add, so grips are numbered 0, 1, 2 in the order they are
      // added.
      Grip.SetIndex(m_grips.Count);

      m_grips.Add(Grip);
      Grip.GripChanged += new GH_GraphGrip.GripChangedEventHandler(GripChanged);
    }
    protected void ClearGrips()
    {
      // A new delegate with the same target and method compares equal, so this removes the handler
      // AddGrip attached.
      foreach (GH_GraphGrip Grip in m_grips) Grip.GripChanged -= new GH_GraphGrip.GripChangedEventHandler(GripChanged);
      m_grips.Clear();
    }
    protected virtual void CreateGrips()
    { }

    private void GripChanged(GH_GraphGrip sender, bool bIntermediate)
    {
      Internal_GripChanged(sender, bIntermediate);
    }

    protected virtual void Internal_GripChanged(GH_GraphGrip grip, bool bIntermediate)
    {
      // The grip is clamped before UpdateEquation so the equation is built from the limited
      // position.
      grip.LimitToUnitDomain(true, true);
      UpdateEquation();
    }
    #endregion

    public virtual void ClearCaches()
    {
    }

    #region Drawing
    public virtual PointF[] GDI_GraphPath(RectangleF reg)
    {
      return GHGraphToPointArray(reg, 2);
    }

    /// <summary>
    /// Samples ValueAt at about one point per pix_accuracy pixels of reg's width and returns
    /// graph-space points, with x in 0..1 and not in pixels. For a width of 200 and an accuracy of
    /// 2 the step is 0.01, giving about 101 points. A NaN value is stored as -1.
    /// </summary>
    protected PointF[] GHGraphToPointArray(RectangleF reg, double pix_accuracy)
    {
      List<PointF> pts = new List<PointF>();

      double d_num = (double)reg.Width / pix_accuracy;

      double inc = 1.0 / d_num;
      double x;
      // The half-step slack on the bound lets the last sample near 1 through despite
      // floating-point drift.
      for (x = 0; x <= 1.0 + 0.5 * inc; x += inc)
      {
        double y = this.ValueAt(x);
        if (double.IsNaN(y)) y = -1.0;

        PointF p = new PointF(Convert.ToSingle(x), Convert.ToSingle(y));
        pts.Add(p);
      }
      // If the accumulated steps ended more than 0.001 away from 1, an exact sample at x=1 is
      // appended.
      if (Math.Abs(pts[pts.Count - 1].X - 1.0) > 0.001)
      {
        double y = this.ValueAt(1.0);
        if (double.IsNaN(y)) y = -1.0;

        PointF p = new PointF(Convert.ToSingle(1), Convert.ToSingle(y));
        pts.Add(p);
      }

      return pts.ToArray();
    }
    /// <summary>
    /// Same sampling as the instance version, but it evaluates the supplied delegate instead of
    /// ValueAt.
    /// </summary>
    protected static PointF[] GHGraphToPointArray(RectangleF reg, double pix_accuracy, GH_Evaluator eval)
    {
      List<PointF> pts = new List<PointF>();

      double d_num = (double)reg.Width / pix_accuracy;

      double inc = 1.0 / d_num;
      double x;
      for (x = 0; x <= 1.0 + 0.5 * inc; x += inc)
      {
        double y = eval.Invoke(x);
        if (double.IsNaN(y)) y = -1.0;

        PointF p = new PointF(Convert.ToSingle(x), Convert.ToSingle(y));
        pts.Add(p);
      }
      if (Math.Abs(pts[pts.Count - 1].X - 1.0) > 0.001)
      {
        double y = eval.Invoke(1.0);
        if (double.IsNaN(y)) y = -1.0;

        PointF p = new PointF(Convert.ToSingle(1), Convert.ToSingle(y));
        pts.Add(p);
      }

      return pts.ToArray();
    }
    /// <summary>
    /// Samples the curve over its normalized domain and returns curve-space points, or null for a
    /// null curve. The step is the smaller of 0.01 per span and one pixel of dest's width. For 4
    /// spans and a width of 200 that is min(0.0025, 0.005) = 0.0025, giving about 401 points.
    /// </summary>
    protected static PointF[] CurveToPointFArray(Curve Crv, RectangleF dest)
    {
      if (Crv == null) return null;

      List<PointF> P = new List<PointF>();

      double step = Math.Min(0.01 / Crv.SpanCount, 1.0 / dest.Width);
      double t;

      for (t = 0; t <= 1 + 0.5 * step; t += step)
      {
        double r = Crv.Domain.ParameterAt(t);
        Point3d p = Crv.PointAt(r);
        P.Add(new PointF(Convert.ToSingle(p.X), Convert.ToSingle(p.Y)));
      }

      return P.ToArray();
    }

    public virtual void Draw_PostRenderGraph(System.Drawing.Graphics g, GH_GraphContainer cnt)
    {
    }
    public virtual void Draw_PostRenderGrid(System.Drawing.Graphics g, GH_GraphContainer cnt)
    {
    }
    public virtual void Draw_PostRenderGrip(System.Drawing.Graphics g, GH_GraphContainer cnt, int index)
    {
    }
    public virtual void Draw_PostRenderTags(System.Drawing.Graphics g, GH_GraphContainer cnt)
    {
    }

    /// <summary>
    /// The pre-render hooks return none by default; derived graphs override them to hand a
    /// different instruction back to the caller.
    /// </summary>
    public virtual GH_GraphDrawInstruction Draw_PreRenderGraph(System.Drawing.Graphics g, GH_GraphContainer cnt)
    {
      return GH_GraphDrawInstruction.none;
    }
    public virtual GH_GraphDrawInstruction Draw_PreRenderGrid(System.Drawing.Graphics g, GH_GraphContainer cnt)
    {
      return GH_GraphDrawInstruction.none;
    }
    public virtual GH_GraphDrawInstruction Draw_PreRenderGrip(System.Drawing.Graphics g, GH_GraphContainer cnt, int index)
    {
      return GH_GraphDrawInstruction.none;
    }
    public virtual GH_GraphDrawInstruction Draw_PreRenderTags(System.Drawing.Graphics g, GH_GraphContainer cnt)
    {
      return GH_GraphDrawInstruction.none;
    }
    #endregion

    #region Events

    public delegate void GraphChangedEventHandler(IGH_Graph sender, bool bIntermediate);
    #endregion

    /// <summary>
    /// Derived graphs write and read their own state; the name and description here are not
    /// serialized by this base.
    /// </summary>
    public abstract bool Write(GH_IWriter writer);

    public abstract bool Read(GH_IReader reader);
  }
}
