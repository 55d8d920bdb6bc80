/*
 * Holds the editable state of a colour wheel and turns it into drawing, mouse interaction, random
 * palettes and file data. The state is a style, up to four hue angles with angular spreads, and a
 * saturation interval and a luminance interval. Mouse input flows from BeginGripDrag, which finds
 * the nearest handle through GripAtPoint and GetGrip, to ContinueGripDrag, which passes each
 * cursor position through SetGrip to a setter for that handle; EndGripDrag clears the drag. Those
 * setters keep linked hues or spreads in step according to the style, then wrap angles and clamp
 * intervals through RepairAngles. RenderWheel paints the wheel from the same geometry,
 * CreatePalette samples colours from the hue spreads and intervals, and Write and Read store the
 * state in a "ColourGrips" chunk.
 */
using System;
using System.Collections.Generic;

using Rhino.Geometry;
using Rhino.Display;

using System.Drawing;
using System.Drawing.Drawing2D;

using GH_IO.Serialization;

using Grasshopper.Resources;
using Grasshopper.GUI.Canvas;
using Grasshopper.GUI;

using Rhino;


namespace Grasshopper.Kernel.Special
{
  /// <summary>
  /// Provides an efficient implementation of the Colour Wheel state.
  /// </summary>
  public class GH_ColourWheelState : GH_IO.GH_ISerializable
  {
    #region constants
    public const int ComplementaryAngle = 180;
    public const int TriadAngle         = 120;
    public const int TetradAngle        =  90;
    /// <summary>
    /// Degrees left free at each end of the slider rails. The saturation rail spans 195°–345° and
    /// the luminance rail 165°–15°, so each rail is 150° long.
    /// </summary>
    public const int RailStartAngle     =  15;
    /// <summary>
    /// Canvas units. Main hue handles sit 2 × 6 = 12 units inside the wheel rim and range handles 4
    /// × 6 = 24 units inside it; hue dots are also drawn with radii taken from this value.
    /// </summary>
    public const int MainGripRadius     =   6;
    /// <summary>
    /// Hit radius. A cursor within 4 units of a handle picks it at once, and a cursor within 8
    /// units picks the nearest handle.
    /// </summary>
    public const int RangeGripRadius    =   4;
    #endregion

    #region globals
    private GH_ColourWheelStyle m_style;
    private Circle              m_wheel;
    private Point3d             m_dragStartPoint;
    /// <summary>
    /// Handle being dragged. It is NoGrip after EndGripDrag, and Dragging tests against it.
    /// </summary>
    private GH_ColourWheelGrip  m_dragStartGrip;
    /// <summary>
    /// Copy of the whole state taken when a drag begins.
    /// </summary>
    private GH_ColourWheelState m_dragStartState;
    /// <summary>
    /// Hue angles in radians for handles A to D at indices 0 to 3. RepairAngles wraps them into [0,
    /// 2π).
    /// </summary>
    private double[]            m_grips  = new double[4];
    /// <summary>
    /// Half-width of each hue spread in radians, so hue i covers m_grips[i] − m_ranges[i] to
    /// m_grips[i] + m_ranges[i].
    /// </summary>
    private double[]            m_ranges = new double[4];
    /// <summary>
    /// Parameters in [0, 1] along the saturation rail. Nothing keeps T0 below T1, so code that
    /// needs the ends in order reads Min and Max.
    /// </summary>
    private Interval            m_saturation = new Interval(0.0,1.0);
    private Interval            m_luminance  = new Interval(0.0,1.0);
    #endregion

    #region constructors

    /// <summary>
    /// Creates a new Colour wheel state initialized to the Triad style.
    /// </summary>
    public GH_ColourWheelState()
    {
      SetDefault(GH_ColourWheelStyle.Triad);
    }

    /// <summary>
    /// Creates a new Colour wheel state identical to the state passed in.
    /// </summary>
    /// <param name="other">Colour wheel state to copy.</param>
    public GH_ColourWheelState(GH_ColourWheelState other)
    {
      // A null source yields the Monochromatic defaults instead of an exception.
      if (other == null)
      {
        this.SetDefault(GH_ColourWheelStyle.Monochromatic);
        return;
      }

      // Circle and Interval are RhinoCommon value types, so these assignments copy them. The
      // arrays are copied element by element below, so the two states never share grip storage.
      // Drag fields are not copied, so the new state starts with no drag.
      this.m_style      = other.m_style;
      this.m_wheel      = other.m_wheel;
      this.m_luminance  = other.m_luminance;
      this.m_saturation = other.m_saturation;

      for (int i = 0; i <= 3; i++)
      {
        this.m_grips[i]  = other.m_grips[i];
        this.m_ranges[i] = other.m_ranges[i];
      }
    }
    #endregion
    #region initializers

    /// <summary>
    /// Sets the Colour Wheel State to the default settings for a specific Colour Grip palette.
    /// </summary>
    /// <param name="style">Which palette to set the state up for?</param>
    public void SetDefault(GH_ColourWheelStyle style)
    {
      this.m_style      = style;
      this.m_wheel      = new Circle(Plane.WorldXY, 1.0);
      this.m_saturation = new Interval(0.2, 0.6);
      this.m_luminance  = new Interval(0.1, 0.5);

      // Fifteen degrees in radians, about 0.262, used as the spread of every hue.
      double range = 15.0 * RhinoMath.ToRadians(1.0);
      this.m_ranges[0] = range;
      this.m_ranges[1] = range;
      this.m_ranges[2] = range;
      this.m_ranges[3] = range;

      // Every case fills all four slots, so a later switch to a style that shows more hues already
      // has angles for them.
      switch (style)
      {
        case GH_ColourWheelStyle.Monochromatic:
        case GH_ColourWheelStyle.Bichromatic:
        case GH_ColourWheelStyle.Complementary:
          // The two hues shown first sit opposite each other at 0° and 180°; C and D are parked at
          // 120° and 240°.
          this.m_grips[0] = RhinoMath.ToRadians(  0.0);
          this.m_grips[1] = RhinoMath.ToRadians(180.0);
          this.m_grips[2] = RhinoMath.ToRadians(120.0);
          this.m_grips[3] = RhinoMath.ToRadians(240.0);
          break;

        case GH_ColourWheelStyle.Trichromatic:
        case GH_ColourWheelStyle.Triad:
          // Three hues 120° apart, with D parked at 180°.
          this.m_grips[0] = RhinoMath.ToRadians(  0.0);
          this.m_grips[1] = RhinoMath.ToRadians(120.0);
          this.m_grips[2] = RhinoMath.ToRadians(240.0);
          this.m_grips[3] = RhinoMath.ToRadians(180.0);
          break;

        case GH_ColourWheelStyle.Tetrachromatic:
        case GH_ColourWheelStyle.Tetrad:
          // Two opposite pairs, at 0°/180° and at 90°/270°.
          this.m_grips[0] = RhinoMath.ToRadians(  0.0);
          this.m_grips[1] = RhinoMath.ToRadians(180.0);
          this.m_grips[2] = RhinoMath.ToRadians( 90.0);
          this.m_grips[3] = RhinoMath.ToRadians(270.0);
          break;

        default:
          // An unrecognised style leaves the grip angles as they were (zero for a new state) and
          // raises a trace assertion.
          Tracing.Assert(new Guid("{85D6D13B-9972-44bb-8363-EB75DDBE1289}"), "Unhandled Colour wheel palette: " + style.ToString());
          break;
      }
    }
    #endregion

    #region methods
    /// <summary>
    /// Locates a Colour Wheel Grip in a given position.
    /// </summary>
    /// <param name="point">Point to test for grips</param>
    /// <returns>A Colour Wheel Grip or GH_ColourWheelGrip.NoGrip if none was found.</returns>
    public GH_ColourWheelGrip GripAtPoint(PointF point)
    {
      return GripAtPoint(new Point3d(point.X, point.Y, 0.0));
    }

    /// <summary>
    /// Locates a Colour Wheel Grip in a given position.
    /// </summary>
    /// <param name="point">Point to test for grips</param>
    /// <returns>A Colour Wheel Grip or GH_ColourWheelGrip.NoGrip if none was found.</returns>
    public GH_ColourWheelGrip GripAtPoint(Point3d point)
    {
      // Tracks the nearest handle seen so far. It starts at MaxValue so the first handle tested
      // always replaces it.
      double maxDistance = double.MaxValue;
      GH_ColourWheelGrip maxGrip = GH_ColourWheelGrip.NoGrip;

      // Walks every handle value from LowestIndex to LumMax in enum order, including the
      // saturation and luminance handles.
      for (GH_ColourWheelGrip grip = GH_ColourWheelGrip.LowestIndex; grip <= GH_ColourWheelGrip.LumMax; grip++)
      {
        // Skips handles whose enum value lies inside the listed ranges for the current style.
        // Tetrachromatic, Tetrad and any other style skip nothing.
        switch (this.Style)
        {
          case GH_ColourWheelStyle.Monochromatic:
            if (grip >= GH_ColourWheelGrip.B && grip <= GH_ColourWheelGrip.Dmax) continue;
            break;

          case GH_ColourWheelStyle.Bichromatic:
          case GH_ColourWheelStyle.Complementary:
            if (grip >= GH_ColourWheelGrip.C && grip <= GH_ColourWheelGrip.Dmax) continue;
            break;

          case GH_ColourWheelStyle.Trichromatic:
          case GH_ColourWheelStyle.Triad:
            if (grip >= GH_ColourWheelGrip.D && grip <= GH_ColourWheelGrip.Dmax) continue;
            break;
        }

        Point3d gripLocation = GetGrip(grip);
        double dist = gripLocation.DistanceTo(point);

        // A handle within 4 units wins immediately. If two handles are both that close, the one
        // earlier in enum order is chosen even when the later one is nearer.
        if (dist < RangeGripRadius)
        {
          maxDistance = dist;
          maxGrip = grip;
          break;
        }

        if (dist < maxDistance)
        {
          maxDistance = dist;
          maxGrip = grip;
        }
      }

      // Otherwise the nearest handle counts only within 8 units. For example, a nearest handle 6
      // units away is returned, but one 9 units away gives NoGrip.
      if (maxDistance <= RangeGripRadius * 2) return maxGrip;
      return GH_ColourWheelGrip.NoGrip;
    }


    /// <summary>
    /// Start working on a Colour Wheel Grip, probably in response for a MouseDn event.
    /// </summary>
    /// <param name="cursor">Position where the mouse was pressed in Canvas coordinates.</param>
    /// <returns>If true, then continue dragging the grip, if false stop.</returns>
    public bool BeginGripDrag(PointF cursor)
    {
      return this.BeginGripDrag(new Point3d(cursor.X, cursor.Y, 0.0));
    }

    /// <summary>
    /// Start working on a Colour Wheel Grip, probably in response for a MouseDn event.
    /// </summary>
    /// <param name="cursor">Position where the mouse was pressed in Canvas coordinates.</param>
    /// <returns>If true, then continue dragging the grip, if false stop.</returns>
    public bool BeginGripDrag(Point3d cursor)
    {
      GH_ColourWheelGrip grip = this.GripAtPoint(cursor);
      if (grip == GH_ColourWheelGrip.NoGrip) return false;

      // ContinueGripDrag keeps moving this handle even when the cursor strays off it.
      this.m_dragStartGrip  = grip;
      this.m_dragStartPoint = cursor;
      // The snapshot is taken only after a handle was found, so a miss leaves the earlier drag
      // fields unchanged.
      this.m_dragStartState = new GH_ColourWheelState(this);
      return true;
    }

    /// <summary>
    /// Keep moving a Colour Wheel Grip in response to the mouse position.
    /// </summary>
    /// <param name="cursor">Current mouse position in Canvas coordinates.</param>
    /// <returns>If true, then continue dragging the grip, if false stop.</returns>
    public bool ContinueGripDrag(PointF cursor)
    {
      return this.ContinueGripDrag(new Point3d(cursor.X, cursor.Y, 0.0));
    }

    /// <summary>
    /// Keep moving a Colour Wheel Grip in response to the mouse position.
    /// </summary>
    /// <param name="cursor">Current mouse position in Canvas coordinates.</param>
    /// <returns>If true, then continue dragging the grip, if false stop.</returns>
    public bool ContinueGripDrag(Point3d cursor)
    {
      // Returns false for NoGrip, or when the wheel's closest-parameter query fails, which tells
      // the caller to stop dragging.
      return this.SetGrip(this.m_dragStartGrip, cursor);
    }

    /// <summary>
    /// Called when the user has most likely released the mouse button.
    /// </summary>
    public void EndGripDrag()
    {
      // Resetting the grip to NoGrip is what makes Dragging return false.
      this.m_dragStartPoint = Point3d.Unset;
      this.m_dragStartGrip  = GH_ColourWheelGrip.NoGrip;
      this.m_dragStartState = null;
    }
    #endregion
    #region properties
    public bool Dragging
    {
      // True from a successful BeginGripDrag until EndGripDrag.
      get { return m_dragStartGrip != GH_ColourWheelGrip.NoGrip; }
    }
    /// <summary>
    /// Gets or sets the active Colour Wheel Palette.
    /// </summary>
    public GH_ColourWheelStyle Style
    {
      get { return m_style; }
      set
      {
        m_style = value;
        // Styles with locked hues share one spread, so switching to them replaces the four spreads
        // with their average.
        switch (m_style)
        {
          case GH_ColourWheelStyle.Complementary:
          case GH_ColourWheelStyle.Triad:
          case GH_ColourWheelStyle.Tetrad:
            UnifyRanges();
            break;
        }        
      }
    }
    /// <summary>
    /// Gets or sets the outer Colour Wheel circle.
    /// </summary>
    public Circle Wheel
    {
      get { return m_wheel; }
      set
      {
        m_wheel = value;
      }
    }
    /// <summary>
    /// Gets or sets the minimum allowed saturation value. 
    /// </summary>
    public double SaturationMin
    {
      get
      {
        return this.m_saturation.T0;
      }    
      set
      {
        // Clamped to [0, 1], so 1.3 stores 1.0 and −0.2 stores 0.0. The other end of the interval
        // is not adjusted.
        value = Math.Max(value, 0.0);
        value = Math.Min(value, 1.0);
        this.m_saturation.T0 = value;
      }
    }
    /// <summary>
    /// Gets or sets the maximum allowed saturation value. 
    /// </summary>
    public double SaturationMax
    {
      get
      {
        return this.m_saturation.T1;
      }    
      set
      {
        value = Math.Max(value, 0.0);
        value = Math.Min(value, 1.0);
        this.m_saturation.T1 = value;
      }
    }
    /// <summary>
    /// Gets or sets the minimum allowed luminance value. 
    /// </summary>
    public double LuminanceMin
    {
      get
      {
        return this.m_luminance.T0;
      }    
      set
      {
        value = Math.Max(value, 0.0);
        value = Math.Min(value, 1.0);
        this.m_luminance.T0 = value;
      }
    }
    /// <summary>
    /// Gets or sets the maximum allowed luminance value. 
    /// </summary>
    public double LuminanceMax
    {
      get
      {
        return this.m_luminance.T1;
      }    
      set
      {
        value = Math.Max(value, 0.0);
        value = Math.Min(value, 1.0);
        this.m_luminance.T1 = value;
      }
    }

    public Arc SaturationRail
    {
      get
      {
        // Both rails lie on a circle half the wheel radius. This one runs from 195° to 345°, and
        // the midpoint 270° is passed as the third point so the three-point arc bends through the
        // intended side.
        double a0 = 180.0 + RailStartAngle;
        double a1 = 360.0 - RailStartAngle;
        a0 = RhinoMath.ToRadians(a0);
        a1 = RhinoMath.ToRadians(a1);
        double a2 = 0.5 * (a0 + a1);

        // Circle is a value type, so halving the radius changes only this copy, not m_wheel.
        Circle circle = this.Wheel;
        circle.Radius *= 0.5;

        return new Arc(circle.PointAt(a0), circle.PointAt(a2), circle.PointAt(a1));
      }
    }

    public Arc LuminanceRail
    {
      get
      {
        // Runs from 165° down to 15° through 90°, so its parameter grows in the opposite angular
        // direction to the saturation rail.
        double a0 = 180.0 - RailStartAngle;
        double a1 = RailStartAngle;

        a0 = Rhino.RhinoMath.ToRadians(a0);
        a1 = Rhino.RhinoMath.ToRadians(a1);
        double a2 = 0.5 * (a0 + a1);

        Circle circle = this.Wheel;
        circle.Radius *= 0.5;

        return new Arc(circle.PointAt(a0), circle.PointAt(a2), circle.PointAt(a1));
      }
    }
    #endregion

    #region accessors
    public Point3d GetGrip(GH_ColourWheelGrip grip)
    {
      // Local copy of the wheel whose radius is changed for each kind of handle without touching
      // m_wheel.
      Circle circle = this.m_wheel;

      switch (grip)
      {
        // Hue handles sit 12 units inside the rim.
        case GH_ColourWheelGrip.LowestIndex:
        case GH_ColourWheelGrip.B:
        case GH_ColourWheelGrip.C:
        case GH_ColourWheelGrip.D:
          circle.Radius -= 2.0 * MainGripRadius;
          break;

        // Slider handles lie on the half-radius circle that carries the rails.
        case GH_ColourWheelGrip.SatMin:
        case GH_ColourWheelGrip.SatMax:
        case GH_ColourWheelGrip.LumMin:
        case GH_ColourWheelGrip.LumMax:
          circle.Radius *= 0.5;
          break;

        // Range handles, and any other value, sit 24 units inside the rim. Values that are not
        // handles are then rejected by the second switch.
        default:
          circle.Radius -= 4.0 * MainGripRadius;
          break;
      }

      switch (grip)
      {
        case GH_ColourWheelGrip.LowestIndex: return circle.PointAt(m_grips[0]);
        // Range handles sit at the hue angle minus and plus its spread. For example, hue 0 with a
        // 15° spread puts Amin at −15° and Amax at +15°.
        case GH_ColourWheelGrip.Amin: return circle.PointAt(m_grips[0] - m_ranges[0]);
        case GH_ColourWheelGrip.Amax: return circle.PointAt(m_grips[0] + m_ranges[0]);

        case GH_ColourWheelGrip.B: return circle.PointAt(m_grips[1]);
        case GH_ColourWheelGrip.Bmin: return circle.PointAt(m_grips[1] - m_ranges[1]);
        case GH_ColourWheelGrip.Bmax: return circle.PointAt(m_grips[1] + m_ranges[1]);

        case GH_ColourWheelGrip.C: return circle.PointAt(m_grips[2]);
        case GH_ColourWheelGrip.Cmin: return circle.PointAt(m_grips[2] - m_ranges[2]);
        case GH_ColourWheelGrip.Cmax: return circle.PointAt(m_grips[2] + m_ranges[2]);

        case GH_ColourWheelGrip.D: return circle.PointAt(m_grips[3]);
        case GH_ColourWheelGrip.Dmin: return circle.PointAt(m_grips[3] - m_ranges[3]);
        case GH_ColourWheelGrip.Dmax: return circle.PointAt(m_grips[3] + m_ranges[3]);

        case GH_ColourWheelGrip.SatMin:
          Arc satrail = this.SaturationRail;
          // ParameterAt maps the stored 0..1 value onto the arc's angle domain. For example, 0.2
          // on a domain of 195°..345° (in radians) gives 225°.
          double dd_s0 = satrail.AngleDomain.ParameterAt(this.m_saturation.T0);
          return satrail.PointAt(dd_s0);

        case GH_ColourWheelGrip.SatMax:
          Arc satMaxRail = this.SaturationRail;
          double dd_s1 = satMaxRail.AngleDomain.ParameterAt(this.m_saturation.T1);
          return satMaxRail.PointAt(dd_s1);

        case GH_ColourWheelGrip.LumMin:
          Arc lumrail = this.LuminanceRail;
          double dd_l0 = lumrail.AngleDomain.ParameterAt(this.m_luminance.T0);
          return lumrail.PointAt(dd_l0);

        case GH_ColourWheelGrip.LumMax:
          Arc lumMaxRail = this.LuminanceRail;
          double dd_l1 = lumMaxRail.AngleDomain.ParameterAt(this.m_luminance.T1);
          return lumMaxRail.PointAt(dd_l1);

        default:
          // NoGrip and unknown values give Point3d.Unset.
          return Point3d.Unset;
      }
    }

    public bool SetGrip(GH_ColourWheelGrip grip, Point3d position)
    {
      // Min and max range handles of one hue share a setter because the spread is symmetric about
      // the hue.
      switch (grip)
      {
        case GH_ColourWheelGrip.NoGrip:
          return false;

        case GH_ColourWheelGrip.LowestIndex: return SetGripA(position);
        case GH_ColourWheelGrip.B: return SetGripB(position);
        case GH_ColourWheelGrip.C: return SetGripC(position);
        case GH_ColourWheelGrip.D: return SetGripD(position);

        case GH_ColourWheelGrip.Amin:
        case GH_ColourWheelGrip.Amax: return SetRangeA(position);
        case GH_ColourWheelGrip.Bmin:
        case GH_ColourWheelGrip.Bmax: return SetRangeB(position);
        case GH_ColourWheelGrip.Cmin:
        case GH_ColourWheelGrip.Cmax: return SetRangeC(position);
        case GH_ColourWheelGrip.Dmin:
        case GH_ColourWheelGrip.Dmax: return SetRangeD(position);

        case GH_ColourWheelGrip.LumMin: return SetGripLumMin(position);
        case GH_ColourWheelGrip.LumMax: return SetGripLumMax(position);

        case GH_ColourWheelGrip.SatMin: return SetGripSatMin(position);
        case GH_ColourWheelGrip.SatMax: return SetGripSatMax(position);

        default:
          return false;
      }
    }

    private bool SetGripA(Point3d position)
    {
      // Set the primary angle.
      double t;
      // t is the wheel angle nearest the cursor. delta is how far A moved and is used only when
      // Control moves the other hues along.
      if (!m_wheel.ClosestParameter(position, out t)) return false;
      double delta = t - m_grips[0];
      m_grips[0] = t;

      // Locked styles rebuild the other hues from A. Complementary and Tetrad put B opposite A and
      // put C and D at ±π/2 from A. Triad puts B and C at ±2π/3 from A and D opposite A.
      switch (this.Style)
      {
        case GH_ColourWheelStyle.Complementary:
        case GH_ColourWheelStyle.Tetrad:
          this.m_grips[1] = m_grips[0] + pi_1_2;
          this.m_grips[2] = m_grips[0] + pi_1_4;
          this.m_grips[3] = m_grips[0] - pi_1_4;
          break;

        case GH_ColourWheelStyle.Triad:
          this.m_grips[1] = m_grips[0] + pi_1_3;
          this.m_grips[2] = m_grips[0] - pi_1_3;
          this.m_grips[3] = m_grips[0] + pi_1_2;
          break;

        default:
          // Other styles move only A, unless Control alone is held; then all hues rotate by the
          // same delta and keep their spacing. For example, if A moves from 0.5 to 0.7, B, C and D
          // each shift by 0.2.
          if (System.Windows.Forms.Control.ModifierKeys == System.Windows.Forms.Keys.Control)
          {
            m_grips[1] += delta;
            m_grips[2] += delta;
            m_grips[3] += delta;
          }          
          break;
      }

      // Wrapping comes after all the arithmetic, so sums such as A + π that exceed 2π fall back
      // into [0, 2π).
      RepairAngles();
      return true;
    }

    private bool SetGripB(Point3d position)
    {
      double t;
      if (!m_wheel.ClosestParameter(position, out t)) return false;
      double delta = t - m_grips[1];
      m_grips[1] = t;

      switch (this.m_style)
      {
        case GH_ColourWheelStyle.Monochromatic:
        case GH_ColourWheelStyle.Complementary:
        case GH_ColourWheelStyle.Tetrad:
          // B drives A to the opposite side, then C and D are placed ±π/2 from A.
          this.m_grips[0] = m_grips[1] + pi_1_2;
          this.m_grips[2] = m_grips[0] + pi_1_4;
          this.m_grips[3] = m_grips[0] - pi_1_4;
          break;

        case GH_ColourWheelStyle.Triad:
          // Triad puts A and C 2π/3 either side of B and puts D opposite A.
          this.m_grips[0] = m_grips[1] - pi_1_3;
          this.m_grips[2] = m_grips[1] + pi_1_3;
          this.m_grips[3] = m_grips[0] + pi_1_2;
          break;

        default:
          if (System.Windows.Forms.Control.ModifierKeys == System.Windows.Forms.Keys.Control)
          {
            m_grips[0] += delta;
            m_grips[2] += delta;
            m_grips[3] += delta;
          }
          break;
      }

      RepairAngles();
      return true;
    }

    private bool SetGripC(Point3d position)
    {
      double t;
      if (!m_wheel.ClosestParameter(position, out t)) return false;
      double delta = t - m_grips[2];
      m_grips[2] = t;

      switch (this.m_style)
      {
        case GH_ColourWheelStyle.Monochromatic:
        case GH_ColourWheelStyle.Complementary:
        case GH_ColourWheelStyle.Tetrad:
          // C sits π/2 after A here, so A is C − π/2, B is opposite A, and D is opposite C.
          this.m_grips[0] = m_grips[2] - pi_1_4;
          this.m_grips[1] = m_grips[0] + pi_1_2;
          this.m_grips[3] = m_grips[2] + pi_1_2;
          break;

        case GH_ColourWheelStyle.Triad:
          // Triad updates only A and B from C; D stays where it was.
          this.m_grips[0] = m_grips[2] + pi_1_3;
          this.m_grips[1] = m_grips[2] - pi_1_3;
          break;

        default:
          if (System.Windows.Forms.Control.ModifierKeys == System.Windows.Forms.Keys.Control)
          {
            m_grips[0] += delta;
            m_grips[1] += delta;
            m_grips[3] += delta;
          }
          break;
      }
      RepairAngles();
      return true;
    }

    private bool SetGripD(Point3d position)
    {
      double t;
      if (!m_wheel.ClosestParameter(position, out t)) return false;
      double delta = t - m_grips[3];
      m_grips[3] = t;

      switch (this.m_style)
      {
        case GH_ColourWheelStyle.Monochromatic:
        case GH_ColourWheelStyle.Complementary:
        case GH_ColourWheelStyle.Tetrad:
          // D sits π/2 before A, so A is D + π/2, B is opposite A, and C is opposite D. Triad is
          // not listed here and follows the default branch.
          this.m_grips[0] = m_grips[3] + pi_1_4;
          this.m_grips[1] = m_grips[0] + pi_1_2;
          this.m_grips[2] = m_grips[3] + pi_1_2;
          break;

        default:
          if (System.Windows.Forms.Control.ModifierKeys == System.Windows.Forms.Keys.Control)
          {
            m_grips[0] += delta;
            m_grips[1] += delta;
            m_grips[2] += delta;
          }
          break;
      }

      RepairAngles();
      return true;
    }

    /// <summary>
    /// Angle offsets in radians used by the locked styles: pi_1_2 is π (180°), pi_1_3 is 2π/3
    /// (120°) and pi_1_4 is π/2 (90°).
    /// </summary>
    const double pi_1_2 = System.Math.PI;
    const double pi_1_3 = System.Math.PI / 3.0 * 2.0;
    const double pi_1_4 = System.Math.PI / 4.0 * 2.0;

    private bool SetRangeA(Point3d position)
    {
      // The cursor is projected onto the wheel before its angle from the hue is measured.
      position = m_wheel.ClosestPoint(position);

      Vector3d v0 = this.GetGrip(GH_ColourWheelGrip.LowestIndex) - this.m_wheel.Center;
      Vector3d v1 = position - this.m_wheel.Center;

      // VectorAngle is unsigned and at most π, so dragging either the min or the max handle sets
      // the same symmetric spread. For example, a cursor 20° to either side of A gives a spread of
      // 20° in radians.
      double angle = Vector3d.VectorAngle(v0, v1);
      m_ranges[0] = angle;

      // Monochromatic and the locked styles copy this spread to all hues; other styles do so only
      // while Control alone is held.
      switch (this.m_style)
      {
        case GH_ColourWheelStyle.Monochromatic:
        case GH_ColourWheelStyle.Complementary:
        case GH_ColourWheelStyle.Triad:
        case GH_ColourWheelStyle.Tetrad:
          m_ranges[1] = angle;
          m_ranges[2] = angle;
          m_ranges[3] = angle;
          break;

        default:
          if (System.Windows.Forms.Control.ModifierKeys == System.Windows.Forms.Keys.Control)
          {
            m_ranges[1] = angle;
            m_ranges[2] = angle;
            m_ranges[3] = angle;
          }          
          break;
      }

      return true;
    }

    private bool SetRangeB(Point3d position)
    {
      position = m_wheel.ClosestPoint(position);

      Vector3d v0 = this.GetGrip(GH_ColourWheelGrip.B) - this.m_wheel.Center;
      Vector3d v1 = position - this.m_wheel.Center;

      double angle = Vector3d.VectorAngle(v0, v1);
      m_ranges[1] = angle;

      // B's spread is shared automatically only under Complementary, Triad and Tetrad.
      // Monochromatic and the rest follow the Control rule.
      switch (this.m_style)
      {
        case GH_ColourWheelStyle.Complementary:
        case GH_ColourWheelStyle.Triad:
        case GH_ColourWheelStyle.Tetrad:
          m_ranges[0] = angle;
          m_ranges[2] = angle;
          m_ranges[3] = angle;
          break;

        default:
          if (System.Windows.Forms.Control.ModifierKeys == System.Windows.Forms.Keys.Control)
          {
            m_ranges[0] = angle;
            m_ranges[2] = angle;
            m_ranges[3] = angle;
          }
          break;
      }

      return true;
    }

    private bool SetRangeC(Point3d position)
    {
      position = m_wheel.ClosestPoint(position);

      Vector3d v0 = this.GetGrip(GH_ColourWheelGrip.C) - this.m_wheel.Center;
      Vector3d v1 = position - this.m_wheel.Center;

      double angle = Vector3d.VectorAngle(v0, v1);
      m_ranges[2] = angle;

      // C's spread is shared automatically only under Triad and Tetrad.
      switch (this.m_style)
      {
        case GH_ColourWheelStyle.Triad:
        case GH_ColourWheelStyle.Tetrad:
          m_ranges[0] = angle;
          m_ranges[1] = angle;
          m_ranges[3] = angle;
          break;

        default:
          if (System.Windows.Forms.Control.ModifierKeys == System.Windows.Forms.Keys.Control)
          {
            m_ranges[0] = angle;
            m_ranges[1] = angle;
            m_ranges[3] = angle;
          }
          break;
      }

      return true;
    }

    private bool SetRangeD(Point3d position)
    {
      position = m_wheel.ClosestPoint(position);

      Vector3d v0 = this.GetGrip(GH_ColourWheelGrip.D) - this.m_wheel.Center;
      Vector3d v1 = position - this.m_wheel.Center;

      double angle = Vector3d.VectorAngle(v0, v1);
      m_ranges[3] = angle;

      // D's spread is shared automatically only under Tetrad.
      switch (this.m_style)
      {
        case GH_ColourWheelStyle.Tetrad:
          m_ranges[0] = angle;
          m_ranges[1] = angle;
          m_ranges[2] = angle;
          break;

        default:
          if (System.Windows.Forms.Control.ModifierKeys == System.Windows.Forms.Keys.Control)
          {
            m_ranges[0] = angle;
            m_ranges[1] = angle;
            m_ranges[2] = angle;
          }
          break;
      }

      return true;
    }

    private bool SetGripLumMin(Point3d position)
    {
      Arc arc = this.LuminanceRail;
      // The closest angle on the rail is normalised over the rail's angle domain to a 0..1
      // parameter, matching how GetGrip places this handle.
      double t = arc.ClosestParameter(position);
      t = arc.AngleDomain.NormalizedParameterAt(t);

      double delta = t - this.m_luminance.T0;
      this.m_luminance.T0 = t;

      // With Control alone held, the other end moves by the same delta and the whole interval
      // shifts. Example: [0.3, 0.6] with the min dragged to 0.6 becomes [0.6, 0.9]; dragged to 0.8
      // it becomes [0.8, 1.1], and RepairAngles clamps that to [0.8, 1.0].
      if (System.Windows.Forms.Control.ModifierKeys == System.Windows.Forms.Keys.Control)
      {
        this.m_luminance.T1 += delta;
      }

      // This clamps both luminance ends to [0, 1]. T0 may still end above T1.
      RepairAngles();
      return true;
    }

    private bool SetGripLumMax(Point3d position)
    {
      Arc arc = this.LuminanceRail;
      double t = arc.ClosestParameter(position);
      t = arc.AngleDomain.NormalizedParameterAt(t);

      double delta = t - this.m_luminance.T1;
      this.m_luminance.T1 = t;

      if (System.Windows.Forms.Control.ModifierKeys == System.Windows.Forms.Keys.Control)
      {
        // Control shifts the minimum by the same amount, keeping the interval's width until
        // clamping cuts it.
        this.m_luminance.T0 += delta;
      }

      RepairAngles();
      return true;
    }

    private bool SetGripSatMin(Point3d position)
    {
      Arc arc = this.SaturationRail;
      double t = arc.ClosestParameter(position);
      t = arc.AngleDomain.NormalizedParameterAt(t);

      double delta = t - this.m_saturation.T0;
      this.m_saturation.T0 = t;

      if (System.Windows.Forms.Control.ModifierKeys == System.Windows.Forms.Keys.Control)
      {
        // The same shift rule applies to saturation, along the saturation rail.
        this.m_saturation.T1 += delta;
      }

      RepairAngles();
      return true;
    }

    private bool SetGripSatMax(Point3d position)
    {
      Arc arc = this.SaturationRail;
      double t = arc.ClosestParameter(position);
      t = arc.AngleDomain.NormalizedParameterAt(t);

      double delta = t - this.m_saturation.T1;
      this.m_saturation.T1 = t;

      if (System.Windows.Forms.Control.ModifierKeys == System.Windows.Forms.Keys.Control)
      {
        this.m_saturation.T0 += delta;
      }

      RepairAngles();
      return true;
    }

    /// <summary>
    /// Averages the four spreads. For example, spreads of 10°, 20°, 30° and 40° all become 25°.
    /// </summary>
    private void UnifyRanges()
    {
      double sum = this.m_ranges[0] + this.m_ranges[1] + this.m_ranges[2] + this.m_ranges[3];
      sum *= 1.0 / 4.0;
      this.m_ranges[0] = sum;
      this.m_ranges[1] = sum;
      this.m_ranges[2] = sum;
      this.m_ranges[3] = sum;
    }

    /// <summary>
    /// Called after each grip change to ensure all settings are valid.
    /// </summary>
    private void RepairAngles()
    {
      // Wraps each hue angle into [0, 2π).
      m_grips[0] = RepairAngle(m_grips[0]);
      m_grips[1] = RepairAngle(m_grips[1]);
      m_grips[2] = RepairAngle(m_grips[2]);
      m_grips[3] = RepairAngle(m_grips[3]);

      // Clamps each interval end to [0, 1] separately. The order of the two ends is not enforced.
      m_saturation.T0 = Math.Min(Math.Max(m_saturation.T0, 0.0), 1.0);
      m_saturation.T1 = Math.Min(Math.Max(m_saturation.T1, 0.0), 1.0);

      m_luminance.T0 = Math.Min(Math.Max(m_luminance.T0, 0.0), 1.0);
      m_luminance.T1 = Math.Min(Math.Max(m_luminance.T1, 0.0), 1.0);
    }

    /// <summary>
    /// A full turn, 0 to 2π, that RepairAngle uses to wrap angles.
    /// </summary>
    private Interval static_RepairAngle_range = new Interval(0.0, RhinoMath.TwoPI);

    private double RepairAngle(double angle)
    {
      // Divides by 2π, drops whole turns with Floor and scales the fraction back up. For example,
      // −π/2 gives t = −0.25, floor −1, remainder 0.75, result 3π/2; and 5π/2 gives 1.25,
      // remainder 0.25, result π/2.
      double t = this.static_RepairAngle_range.NormalizedParameterAt(angle);
      int resets = Convert.ToInt32(Math.Floor(t));
      double rem = t - resets;
      return rem * static_RepairAngle_range.T1;
    }
    #endregion

    #region rendering
    /// <summary>
    /// Loaded on first use and shared by every instance.
    /// </summary>
    private static Bitmap SpectrumImage
    {
      get
      {
        if (m_spectrum == null)
          m_spectrum = Resources.Res_GUI.ColourWheel;

        return m_spectrum;
      }
    }
    private static Bitmap m_spectrum = null;

    public void RenderWheel(Graphics graphics, double alpha, bool selected)
    {
      // Clamped alpha scales the opacity of the grips, cones and sliders; the spectrum image does
      // not use it.
      alpha = Math.Min(alpha, 1.0);
      alpha = Math.Max(alpha, 0.0);

      float cx = Convert.ToSingle(this.m_wheel.Center.X);
      float cy = Convert.ToSingle(this.m_wheel.Center.Y);
      float cr = Convert.ToSingle(this.m_wheel.Radius);

      RectangleF rec = new RectangleF(cx - cr, cy - cr, 2.0f * cr, 2.0f * cr);
      // The canvas length of one screen pixel at the current zoom, taken from the x scale of the
      // transform. At 200% zoom it is 0.5.
      float onePixel = 1.0f / graphics.Transform.Elements[0];

      // Draw order sets what lies on top: the spectrum first, then hue lines and dots, the spread
      // cones over them, the rails and labels, and the centre dot last.
      RenderSpectrum(graphics, alpha, rec, onePixel, selected);

      RenderMainGrips(graphics, alpha, rec, onePixel);
      RenderRangeGrips(graphics, alpha, rec, onePixel);

      RenderSliderGrips(graphics, alpha, rec, onePixel);

      RenderDot(graphics, onePixel, cx, cy, 1.0f, Color.Black);
    }

    private void RenderSpectrum(Graphics graphics, double alpha, RectangleF rec, float onePixel, bool selected)
    {
      GraphicsPath gp = new GraphicsPath();
      gp.AddEllipse(rec);

      // Clipping to the circle lets the square bitmap show only inside the wheel.
      graphics.SetClip(gp);
      graphics.DrawImage(SpectrumImage, rec);
      graphics.ResetClip();
      gp.Dispose();

      if (selected)
      {
        // A selected wheel gets a tint of the skin's selected fill colour at alpha 100.
        SolidBrush fill = new SolidBrush(Color.FromArgb(100, GH_Skin.palette_normal_selected.Fill));
        graphics.FillEllipse(fill, rec);
        fill.Dispose();
      }

      // A faint wide pen drawn under a 1-unit black pen gives the rim a soft edge.
      Pen edgeOutline = new Pen(Color.FromArgb(30, 0, 0, 0), 1.0f + 2.0f * onePixel);
      Pen edgeDarkest = new Pen(Color.FromArgb(255, 0, 0, 0), 1.0f);

      graphics.DrawEllipse(edgeOutline, rec);
      graphics.DrawEllipse(edgeDarkest, rec);

      edgeOutline.Dispose();
      edgeDarkest.Dispose();
    }

    private void RenderMainGrips(Graphics graphics, double alpha, RectangleF rec, float onePixel)
    {
      if (alpha <= 0.0) return;
      var grips = new List<Point3d>();
      // Which hues are drawn depends on where m_style falls in the enum's numeric order relative
      // to the four chromatic members.
      if (this.m_style >= GH_ColourWheelStyle.Monochromatic)
        grips.Add(this.GetGrip(GH_ColourWheelGrip.LowestIndex));
      if (this.m_style >= GH_ColourWheelStyle.Bichromatic)
        grips.Add(this.GetGrip(GH_ColourWheelGrip.B));
      if (this.m_style >= GH_ColourWheelStyle.Trichromatic)
        grips.Add(this.GetGrip(GH_ColourWheelGrip.C));
      if (this.m_style >= GH_ColourWheelStyle.Tetrachromatic)
        grips.Add(this.GetGrip(GH_ColourWheelGrip.D));

      float cx = rec.X + 0.5f * rec.Width;
      float cy = rec.Y + 0.5f * rec.Height;

      // Lines use alpha × 50 and dots alpha × 255. For example, alpha 0.5 gives 25 and 128, since
      // Convert.ToInt32 rounds 127.5 to the even 128.
      Color iColour = Color.FromArgb(Convert.ToInt32(alpha * 50.0), Color.Black);
      Color lightColour = Color.FromArgb(Convert.ToInt32(alpha * 255.0), Color.White);
      Color darkColour = Color.FromArgb(Convert.ToInt32(alpha * 255.0), Color.Black);

      foreach (Point3d grip in grips)
      {
        float gx = Convert.ToSingle(grip.X);
        float gy = Convert.ToSingle(grip.Y);

        RenderLine(graphics, onePixel, cx, cy, gx, gy, 1.0f, iColour);
        // A black dot of radius 5 with a white core of radius 3 forms a ring.
        RenderDot(graphics, onePixel, gx, gy, MainGripRadius - 1.0f, darkColour);
        RenderDot(graphics, onePixel, gx, gy, MainGripRadius - 3.0f, lightColour);
      }
    }

    private void RenderRangeGrips(Graphics graphics, double alpha, RectangleF rec, float onePixel)
    {
      if (alpha <= 0.0) return;

      // Each cone receives the hue angle and spread in radians; RenderCone converts them to
      // degrees.
      if (this.m_style >= GH_ColourWheelStyle.Monochromatic)
        RenderCone(graphics, alpha, onePixel, this.GetGrip(GH_ColourWheelGrip.Amin), this.GetGrip(GH_ColourWheelGrip.Amax), this.m_grips[0], this.m_ranges[0]);
      if (this.m_style >= GH_ColourWheelStyle.Bichromatic)
        RenderCone(graphics, alpha, onePixel, this.GetGrip(GH_ColourWheelGrip.Bmin), this.GetGrip(GH_ColourWheelGrip.Bmax), this.m_grips[1], this.m_ranges[1]);
      if (this.m_style >= GH_ColourWheelStyle.Trichromatic)
        RenderCone(graphics, alpha, onePixel, this.GetGrip(GH_ColourWheelGrip.Cmin), this.GetGrip(GH_ColourWheelGrip.Cmax), this.m_grips[2], this.m_ranges[2]);
      if (this.m_style >= GH_ColourWheelStyle.Tetrachromatic)
        RenderCone(graphics, alpha, onePixel, this.GetGrip(GH_ColourWheelGrip.Dmin), this.GetGrip(GH_ColourWheelGrip.Dmax), this.m_grips[3], this.m_ranges[3]);
    }

    private void RenderSliderGrips(Graphics graphics, double alpha, RectangleF rec, float onePixel)
    {
      if (alpha <= 0.0) return;

      // Shrinking the rectangle by a quarter of its size on each side leaves the half-radius
      // circle the rails lie on.
      rec.Inflate(-rec.Width * 0.25f, -rec.Height * 0.25f);

      Color border = Color.FromArgb(Convert.ToInt32(alpha * 30.0), Color.Black);
      Color darker = Color.FromArgb(Convert.ToInt32(alpha * 255.0), Color.Black);

      Pen pBorder = new Pen(border);
      Pen pSquiggle = new Pen(Color.FromArgb(Convert.ToInt32(darker.A / 6), darker), 1.0f + 2.0f * onePixel);
      Pen pDarker = new Pen(darker, 1.0f);

      // The same angles as SaturationRail and LuminanceRail, in degrees, for DrawArc.
      Interval satslider = new Interval(180.0 + RailStartAngle, 360.0 - RailStartAngle);
      Interval lumslider = new Interval(180.0 - RailStartAngle, RailStartAngle);

      double a0 = satslider.T0;
      // ParameterAt maps the 0..1 values to degrees. With the default saturation 0.2..0.6 the
      // highlighted span is 225°–285°, while 195°–225° and 285°–345° are drawn faint.
      double a1 = satslider.ParameterAt(m_saturation.Min);
      double a2 = satslider.ParameterAt(m_saturation.Max);
      double a3 = satslider.T1;

      // The luminance rail runs backwards (165° to 15°), so its bounds are reordered to increase.
      // Default 0.1..0.5 gives b0 = 150° and b3 = 90°, so 15°–90° is drawn faint, 90°–150° dark
      // and 150°–165° faint.
      double b1 = lumslider.T1;
      double b3 = lumslider.ParameterAt(m_luminance.Max);
      double b0 = lumslider.ParameterAt(m_luminance.Min);
      double b2 = lumslider.T0;

      // Segments of 0.1° or less are skipped, so a collapsed interval draws no highlighted arc.
      if (a0 < a1 - 0.1) graphics.DrawArc(pBorder, rec, Convert.ToSingle(a0), Convert.ToSingle(a1 - a0));
      if (a1 < a2 - 0.1)
      {
        graphics.DrawArc(pSquiggle, rec, Convert.ToSingle(a1), Convert.ToSingle(a2 - a1));
        graphics.DrawArc(pDarker, rec, Convert.ToSingle(a1), Convert.ToSingle(a2 - a1));
      }
      if (a2 < a3 - 0.1) graphics.DrawArc(pBorder, rec, Convert.ToSingle(a2), Convert.ToSingle(a3 - a2));

      if (b1 < b3 - 0.1) graphics.DrawArc(pBorder, rec, Convert.ToSingle(b1), Convert.ToSingle(b3 - b1));
      if (b3 < b0 - 0.1)
      {
        graphics.DrawArc(pSquiggle, rec, Convert.ToSingle(b3), Convert.ToSingle(b0 - b3));
        graphics.DrawArc(pDarker, rec, Convert.ToSingle(b3), Convert.ToSingle(b0 - b3));
      }
      if (b0 < b2 - 0.1) graphics.DrawArc(pBorder, rec, Convert.ToSingle(b0), Convert.ToSingle(b2 - b0));

      pBorder.Dispose();
      pSquiggle.Dispose();
      pDarker.Dispose();

      Point3d satMin = this.GetGrip(GH_ColourWheelGrip.SatMin);
      Point3d satMax = this.GetGrip(GH_ColourWheelGrip.SatMax);

      // When the two handles nearly coincide, only one dot is drawn.
      if (satMin.DistanceTo(satMax) < 0.1)
      {
        RenderDot(graphics, onePixel, Convert.ToSingle(satMin.X), Convert.ToSingle(satMin.Y), MainGripRadius - 3.0f, darker);
      }
      else
      {
        RenderDot(graphics, onePixel, Convert.ToSingle(satMin.X), Convert.ToSingle(satMin.Y), MainGripRadius - 3.0f, darker);
        RenderDot(graphics, onePixel, Convert.ToSingle(satMax.X), Convert.ToSingle(satMax.Y), MainGripRadius - 3.0f, darker);
      }

      Point3d Lummin = this.GetGrip(GH_ColourWheelGrip.LumMin);
      Point3d Lummax = this.GetGrip(GH_ColourWheelGrip.LumMax);

      if (Lummin.DistanceTo(Lummax) < 0.1)
      {
        RenderDot(graphics, onePixel, Convert.ToSingle(Lummin.X), Convert.ToSingle(Lummin.Y), MainGripRadius - 3.0f, darker);
      }
      else
      {
        RenderDot(graphics, onePixel, Convert.ToSingle(Lummin.X), Convert.ToSingle(Lummin.Y), MainGripRadius - 3.0f, darker);
        RenderDot(graphics, onePixel, Convert.ToSingle(Lummax.X), Convert.ToSingle(Lummax.Y), MainGripRadius - 3.0f, darker);
      }

      // The labels sit at 85% and 15% of the shrunk rectangle's height, below and above the
      // centre.
      PointF lum = new PointF(rec.X + 0.5f * rec.Width, rec.Y + 0.85f * rec.Height);
      PointF sat = new PointF(rec.X + 0.5f * rec.Width, rec.Y + 0.15f * rec.Height);

      // An unscaled canvas gets crisp text and a zoomed canvas gets smooth text.
      if (graphics.Transform.Elements[0] == 1.0f)
      {
        graphics.TextRenderingHint = GH_TextRenderingConstants.GH_CrispText;
      }
      else
      {
        graphics.TextRenderingHint = GH_TextRenderingConstants.GH_SmoothText;
      }

      GH_GraphicsUtil.RenderCenteredText(graphics, "Lum", GH_FontServer.ConsoleSmall, darker, lum);
      GH_GraphicsUtil.RenderCenteredText(graphics, "Sat", GH_FontServer.ConsoleSmall, darker, sat);
    }

    private void RenderDot(Graphics graphics, float onePixel, float x, float y, float radius, Color colour)
    {
      // A halo one pixel wider is drawn at a sixth of the colour's alpha (integer division), then
      // the core at full colour.
      SolidBrush haloFill = new SolidBrush(Color.FromArgb(Convert.ToInt32(colour.A / 6), colour));
      SolidBrush coreFill = new SolidBrush(colour);

      float cW = radius + onePixel;
      float iW = radius;
      
      graphics.FillEllipse(haloFill, x-cW, y-cW, 2.0f*cW, 2.0f*cW);
      graphics.FillEllipse(coreFill, x-iW, y-iW, 2.0f*iW, 2.0f*iW);

      haloFill.Dispose();
      coreFill.Dispose();
    }

    private void RenderLine(Graphics graphics, float onePixel, float x0, float y0, float x1, float y1, float width, Color colour)
    {
      // A backing line two pixels wider, at an eighth of the alpha, is drawn under the main line.
      float cw = width + 2.0f * onePixel;
      float iw = width;

      Pen back = new Pen(Color.FromArgb(Convert.ToInt32(colour.A / 8.0), colour), cw);
      Pen fore = new Pen(colour, iw);

      graphics.DrawLine(back, x0, y0, x1, y1);
      graphics.DrawLine(fore, x0, y0, x1, y1);

      back.Dispose();
      fore.Dispose();
    }

    private void RenderCone(Graphics graphics, double alpha, float onePixel, Point3d gripMin, Point3d gripMax, double angle, double range)
    {
      PointF c = GH_Convert.ToPointF(this.m_wheel.Center);
      PointF v1 = GH_Convert.ToPointF(gripMin);
      PointF v2 = GH_Convert.ToPointF(gripMax);

      // Calculate tangent.
      double dd0 = 0.0;
      this.m_wheel.ClosestParameter(gripMin, out dd0);
      Vector3d vT = this.m_wheel.TangentAt(dd0);
      SizeF vt = new SizeF(Convert.ToSingle(vT.X), Convert.ToSingle(vT.Y));

      Brush fill = RangeFill(alpha);

      // FillPie works in degrees; the pie starts at angle − range and sweeps 2 × range.
      angle = RhinoMath.ToDegrees(angle);
      range = RhinoMath.ToDegrees(range);

      // At 179.8° or more the sweep covers almost the whole circle, so a full ellipse is filled
      // instead.
      if (range < 179.8)
      {
        graphics.FillPie(fill, Convert.ToSingle(this.m_wheel.Center.X - this.m_wheel.Radius), Convert.ToSingle(this.m_wheel.Center.Y - this.m_wheel.Radius), Convert.ToSingle(2.0 * this.m_wheel.Radius), Convert.ToSingle(2.0 * this.m_wheel.Radius), Convert.ToSingle(angle - range), Convert.ToSingle(2.0 * range));
      }
      else
        graphics.FillEllipse(fill, Convert.ToSingle(this.m_wheel.Center.X - this.m_wheel.Radius), Convert.ToSingle(this.m_wheel.Center.Y - this.m_wheel.Radius), Convert.ToSingle(2.0 * this.m_wheel.Radius), Convert.ToSingle(2.0 * this.m_wheel.Radius));

      fill.Dispose();

      // Equal handle points mean a zero spread, so one dot and one faint line are drawn instead of
      // two.
      if (v1 == v2)
      {
        Color c00 = Color.FromArgb(Convert.ToInt32(alpha * 255.0), Color.Black);
        RenderDot(graphics, onePixel, v1.X, v1.Y, 0.5f * RangeGripRadius, c00);

        Color c01 = Color.FromArgb(Convert.ToInt32(alpha * 30.0), Color.Black);
        RenderLine(graphics, onePixel, c.X, c.Y, v1.X, v1.Y, 1.0f, c01);
      }
      else
      {
        Color c00 = Color.FromArgb(Convert.ToInt32(alpha * 30.0), Color.Black);
        RenderLine(graphics, onePixel, c.X, c.Y, v1.X, v1.Y, 1.0f, c00);
        RenderLine(graphics, onePixel, c.X, c.Y, v2.X, v2.Y, 1.0f, c00);

        Color c01 = Color.FromArgb(Convert.ToInt32(alpha * 255.0), Color.Black);
        RenderDot(graphics, onePixel, v1.X, v1.Y, 0.5f * RangeGripRadius, c01);
        RenderDot(graphics, onePixel, v2.X, v2.Y, 0.5f * RangeGripRadius, c01);
      }
    }

    private Brush RangeFill(double alpha)
    {
      float x = Convert.ToSingle(this.m_wheel.Center.X - this.m_wheel.Radius);
      float y = Convert.ToSingle(this.m_wheel.Center.Y - this.m_wheel.Radius);
      float r = Convert.ToSingle(this.m_wheel.Radius * 2.0);

      // The gradient ellipse is inset 30 units on every side, and the dark centre fades to
      // transparent at its edge.
      x += 30.0f;
      y += 30.0f;
      r -= 60.0f;

      GraphicsPath path = new GraphicsPath();
      path.AddEllipse(x, y, r, r);
      PathGradientBrush pbrush = new PathGradientBrush(path);

      path.Dispose();

      pbrush.CenterPoint = GH_Convert.ToPointF(this.m_wheel.Center);
      pbrush.CenterColor = Color.FromArgb(Convert.ToInt32(alpha * 30.0), Color.Black);
      pbrush.SurroundColors = new Color[] { Color.FromArgb(0, Color.Black) };
      // The caller owns the returned brush and disposes it, as RenderCone does.
      return pbrush;
    }
    #endregion

    #region palettes
    public List<Color> CreatePalette(int seed, int count)
    {
      // A negative count gives an empty list.
      if (count < 0) count = 0;
      // Seeding makes the same seed and state reproduce the same palette.
      Random rnd = new Random(seed);

      List<Color> rc = new List<Color>(count);
      double twopi = Math.PI * 2.0;
      double RadToHSL = 1.0 / twopi;

      while (true)
      {
        if (rc.Count >= count) break;
      
        int gripIndex = 0;
        // Picks one of the hues the style shows. Styles not listed keep hue 0.
        switch (this.m_style)
        {
          case GH_ColourWheelStyle.Monochromatic: gripIndex = 0; break;

          case GH_ColourWheelStyle.Bichromatic:
          case GH_ColourWheelStyle.Complementary: gripIndex = rnd.Next(2); break;

          case GH_ColourWheelStyle.Trichromatic:
          case GH_ColourWheelStyle.Triad: gripIndex = rnd.Next(3); break;

          case GH_ColourWheelStyle.Tetrachromatic:
          case GH_ColourWheelStyle.Tetrad: gripIndex = rnd.Next(4); break;
        }

        double angle = this.m_grips[gripIndex];
        double range = this.m_ranges[gripIndex];

        // A uniform offset in [−range, +range) around the hue is wrapped, then divided by 2π to
        // give a 0..1 hue. Example: hue π, spread 0.2 and a random draw of 0.75 give π + 0.1, a
        // hue of about 0.516.
        double a = angle + range * ((2.0 * rnd.NextDouble()) - 1.0);
        a = RepairAngle(a);
        a *= RadToHSL;

        // Saturation and luminance are drawn uniformly between the ends of their intervals.
        double s = this.m_saturation.ParameterAt(rnd.NextDouble());
        double l = this.m_luminance.ParameterAt(rnd.NextDouble());

        ColorHSL hsl = new ColorHSL(a, s, l);
        Color c = (Color)hsl;

        rc.Add(c);
      }

      return rc;
    }
    #endregion

    #region serializing
    public bool Write(GH_IWriter writer)
    {
      // Only style, hue angles, spreads and intervals are stored. The wheel circle and drag data
      // are not.
      var chunk = writer.CreateChunk("ColourGrips");

      chunk.SetInt32("Style", (int)this.m_style);

      chunk.SetDouble("Grip", 0, this.m_grips[0]);
      chunk.SetDouble("Grip", 1, this.m_grips[1]);
      chunk.SetDouble("Grip", 2, this.m_grips[2]);
      chunk.SetDouble("Grip", 3, this.m_grips[3]);

      chunk.SetDouble("Range", 0, this.m_ranges[0]);
      chunk.SetDouble("Range", 1, this.m_ranges[1]);
      chunk.SetDouble("Range", 2, this.m_ranges[2]);
      chunk.SetDouble("Range", 3, this.m_ranges[3]);

      chunk.SetDouble("Sat", 0, this.m_saturation.T0);
      chunk.SetDouble("Sat", 1, this.m_saturation.T1);
      chunk.SetDouble("Lum", 0, this.m_luminance.T0);
      chunk.SetDouble("Lum", 1, this.m_luminance.T1);

      return true;
    }

    public bool Read(GH_IReader reader)
    {
      var chunk = reader.FindChunk("ColourGrips");
      // A missing chunk returns false and leaves the state untouched.
      if (chunk == null) return false;

      try
      {
        // An unreadable style falls back to Triad. A number that is read is cast to the enum
        // without a range check.
        int number = chunk.GetInt32("Style");
        this.m_style = (GH_ColourWheelStyle)number;
      }
      catch(Exception)
      {
        this.m_style = GH_ColourWheelStyle.Triad;
      }

      try
      {
        // TryGetDouble writes through ref, so each item that is absent keeps its current value.
        chunk.TryGetDouble("Grip", 0, ref this.m_grips[0]);
        chunk.TryGetDouble("Grip", 1, ref this.m_grips[1]);
        chunk.TryGetDouble("Grip", 2, ref this.m_grips[2]);
        chunk.TryGetDouble("Grip", 3, ref this.m_grips[3]);

        chunk.TryGetDouble("Range", 0, ref this.m_ranges[0]);
        chunk.TryGetDouble("Range", 1, ref this.m_ranges[1]);
        chunk.TryGetDouble("Range", 2, ref this.m_ranges[2]);
        chunk.TryGetDouble("Range", 3, ref this.m_ranges[3]);

        // Interval ends are properties and cannot be passed by ref, so locals pre-filled with the
        // current values are read and then written back.
        double satMin = this.m_saturation.T0; chunk.TryGetDouble("Sat", 0, ref  satMin); this.m_saturation.T0 = satMin;
        double satMax = this.m_saturation.T1; chunk.TryGetDouble("Sat", 1, ref satMax); this.m_saturation.T1 = satMax;
        double lumMin = this.m_luminance.T0; chunk.TryGetDouble("Lum", 0, ref lumMin); this.m_luminance.T0 = lumMin;
        double lumMax = this.m_luminance.T1; chunk.TryGetDouble("Lum", 1, ref lumMax); this.m_luminance.T1 = lumMax;

        return true;
      }
      catch (Exception)
      {
        // Any exception returns false. Items read before the failure keep their new values.
        return false;
      }
    }
    #endregion
  }
}
