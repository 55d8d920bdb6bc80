/*
 * Asks the user for points in Rhino and turns them into GH_Point values: plain coordinates,
 * references to existing point objects, or positions on curves and brep edges given by ratio or by
 * distance from an end. The current mode lives in m_reftype, and GetPoint and GetPoints dispatch
 * on it to one private prompt helper per mode, each returning a GH_PointGetterResult. Picking the
 * Type or Method option changes m_reftype through SwitchRefAlgorithm or SwitchMethodAlgorithm and
 * returns @continue, so the caller's loop prompts again in the new mode. The curve modes use
 * nested GetPoint subclasses whose MouseMove handlers record the curve under the cursor for
 * CreatePoint.
 */
using System;
using System.Collections.Generic;

using Rhino.Geometry;
using Rhino.Input;
using Rhino.Input.Custom;
using Rhino.DocObjects;

namespace Grasshopper.Getters
{
  /// <summary>Represents an object that gets a single Point from an end-user</summary>
  public class GH_PointGetter
  {
    #region private members

    // true to accept preselected objects.
    private bool m_preselect = true;

    // how the geometry of the referencedata should be controlled
    private Kernel.Types.GH_PointRefType m_reftype = Grasshopper.Kernel.Types.GH_PointRefType.point_object;
    #endregion

    #region constructor

    /// <summary>Default GH_PointGetter contructor. Initializes all members.</summary>
    public GH_PointGetter() { }

    #endregion

    #region properties

    /// <summary>
    /// Gets or sets whether or not the point getter accepts already selected Rhino Points.
    /// </summary>
    public bool AcceptPreselected
    {
      get { return m_preselect; }
      set { m_preselect = value; }
    }

    /// <summary>
    /// Gets or sets the type of the point that will be returned
    /// </summary>
    public Kernel.Types.GH_PointRefType PointRefType
    {
      get { return m_reftype; }
      set { m_reftype = value; }
    }
    #endregion


    #region public members
    /// <summary>
    /// Return the default method for geometry control
    /// </summary>
    public Kernel.Types.GH_PointRefType DefaultRefType()
    {
      // Counts point objects that are normal, not locked and not hidden. If at least one exists,
      // referencing is chosen; otherwise free coordinates are. The Rhino document is reached
      // through the active canvas, so a canvas with a document must be open.
      ObjectEnumeratorSettings ose = new ObjectEnumeratorSettings();
      ose.NormalObjects = true;
      ose.LockedObjects = false;
      ose.HiddenObjects = false;
      ose.ObjectTypeFilter = ObjectType.Point;

      Rhino.RhinoDoc doc = Instances.ActiveCanvas.Document.RhinoDocument;

      if (doc.Objects.ObjectCount(ose) > 0)
        return  Kernel.Types.GH_PointRefType.point_object;
      else
        return  Kernel.Types.GH_PointRefType.coordinate;
    }

    /// <summary>
    /// Sets m_reftype to match an existing point before it is picked again. Null falls back to
    /// DefaultRefType, a point without referenced geometry becomes coordinate, and a referenced
    /// point keeps the ref type stored in its reference data.
    /// </summary>
    public void RecreateSetup(Kernel.Types.GH_Point pt)
    {
      if ( pt == null )
      {
        m_reftype = DefaultRefType();
        return;
      }
      
      if ( !pt.IsReferencedGeometry )
        m_reftype = Kernel.Types.GH_PointRefType.coordinate;
      else
        m_reftype = pt.ReferenceData.m_RefType;
    }

    /// <summary>
    /// Gets a Rhino Point3d as output from the user.
    /// </summary>
    /// <param name="prompt">String specifying the prompt text.</param>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1021:AvoidOutParameters", MessageId = "3#")]
    public static Kernel.GH_GetterResult GetPoint(string prompt, Rhino.Geometry.Point3d base_point, ref Rhino.Geometry.Point3d out_point)
    {
      // Returns success with out_point set to the pick, accept when the user presses Enter without
      // picking, and cancel for any other result, in which case out_point keeps the value the
      // caller passed. The base point is used only if valid, so Point3d.Unset turns it off.
      GetPoint get_pt = new GetPoint();
      get_pt.AcceptNothing(true);
      get_pt.SetCommandPrompt(prompt);

      if (base_point.IsValid)
        get_pt.SetBasePoint(base_point, true);

      switch (get_pt.Get())
      {
        case GetResult.Point:
          out_point = get_pt.Point();
          return Kernel.GH_GetterResult.success;

        case GetResult.Nothing:
          return Kernel.GH_GetterResult.accept;
      }
      return Kernel.GH_GetterResult.cancel;
    }

    /// <summary>
    /// Gets an GH_Point object.
    /// </summary>
    public Kernel.Types.GH_Point GetPoint()
    {
      // Point3d.Unset means no base point, so no rubber-band line is drawn in coordinate or curve
      // modes.
      return GetPoint(Rhino.Geometry.Point3d.Unset);
    }

    /// <summary>
    /// Gets a GH_Point object. Allows you to see a DynamicDraw of a base point.
    /// </summary>
    public Kernel.Types.GH_Point GetPoint(Rhino.Geometry.Point3d @base)
    {
      // The loop exists only to prompt again. A @continue result, returned after an option changed
      // the mode or after a curve pick could not be resolved, falls through to the default case,
      // and the next pass dispatches on the updated m_reftype.
      while (true)
      {
        Kernel.Types.GH_Point pt = null;
        GH_PointGetterResult result = GH_PointGetterResult.success;

        switch (m_reftype)
        {
          case Kernel.Types.GH_PointRefType.coordinate:
            result = GetPointCoordinate(@base, ref pt);
            break;
            
          case Kernel.Types.GH_PointRefType.point_object:
            result = GetPointReference(ref pt);
            break;
            
          case Kernel.Types.GH_PointRefType.curve_ratio:
            result = GetPointOnCurveRatio(@base, ref pt);
            break;

          case Kernel.Types.GH_PointRefType.curve_dist_start:
            result = GetPointOnCurveDistance(@base, ref pt, true);
            break;

          case Kernel.Types.GH_PointRefType.curve_dist_end:
            result = GetPointOnCurveDistance(@base, ref pt, false);
            break;

          case Kernel.Types.GH_PointRefType.srf_param:
            break;

          default: break;
        }
        // On accept, pt is still null because none of the helpers assign it when the user presses
        // Enter, so both accept and cancel give the caller null.
        switch ( result )
        {
          case GH_PointGetterResult.cancel:
            return null;
            
          case GH_PointGetterResult.accept:
            return pt;
            
          case GH_PointGetterResult.success:
            return pt;
            
          case GH_PointGetterResult.success_preselected:
            return pt;

          default:
            break;
        }
      }
    }

    /// <summary>
    /// Gets a list of GH_Point objects.
    /// </summary>
    public List<Kernel.Types.GH_Point> GetPoints()
    {
      // Accumulates picks across prompts. The preview shows them as points joined by lines in pick
      // order, and the last pick becomes the base point for the next coordinate or curve prompt.
      List<Kernel.Types.GH_Point> gh_pts = new List<Kernel.Types.GH_Point>();

      Kernel.GH_PreviewUtil util = new Kernel.GH_PreviewUtil(true);
      try
      {
        GH_PointGetterResult result;
        Kernel.Types.GH_Point pt;
        List<Kernel.Types.GH_Point> topo_pts;

        Point3d @base = Point3d.Unset;

        while (true)
        {
          pt = null;
          topo_pts = new List<Kernel.Types.GH_Point>();
          result = GH_PointGetterResult.success;

          // In point_object mode the multi-select overload fills topo_pts, so one prompt can add
          // several referenced points; the other modes produce at most one point in pt. Any other
          // mode, srf_param included, cancels.
          switch (m_reftype)
          {
            case Kernel.Types.GH_PointRefType.coordinate:
              result = GetPointCoordinate(@base, ref pt);
              break;

            case Kernel.Types.GH_PointRefType.point_object:
              result = GetPointReference(ref topo_pts);
              break;

            case Kernel.Types.GH_PointRefType.curve_ratio:
              result = GetPointOnCurveRatio(@base, ref pt);
              break;

            case Kernel.Types.GH_PointRefType.curve_dist_start:
              result = GetPointOnCurveDistance(@base, ref pt, true);
              break;

            case Kernel.Types.GH_PointRefType.curve_dist_end:
              result = GetPointOnCurveDistance(@base, ref pt, false);
              break;

            default:
              result = GH_PointGetterResult.cancel;
              break;
          }
          switch (result)
          {
            // Cancel discards everything collected and returns null, while accept (Enter) returns
            // the points gathered so far, which may be an empty list.
            case GH_PointGetterResult.cancel:
              return null;

            case GH_PointGetterResult.accept:
              return gh_pts;

            // Points that came with a pre-selection are added and returned at once, without a
            // further prompt.
            case GH_PointGetterResult.success_preselected:
              if (pt != null)
                gh_pts.Add(pt);
              if (topo_pts != null)
                gh_pts.AddRange(topo_pts);
              return gh_pts;

            // Handles success and @continue alike. After @continue nothing new is added, but the
            // preview is still rebuilt.
            default:
              if (pt != null)
              {
                gh_pts.Add(pt);
                
              }
              if (topo_pts != null)
                gh_pts.AddRange(topo_pts);

              // Example: after picks A, B and C the base becomes C, and the loop below draws
              // points A, B and C with lines A-B and B-C.
              if (gh_pts.Count == 0)
                @base = Point3d.Unset;
              else
                @base = gh_pts[gh_pts.Count - 1].Value;

              // The preview is cleared and rebuilt from the whole list on each pass instead of
              // being appended to.
              util.Clear();

              for (int i = 0; i <= gh_pts.Count - 1; i++)
              {
                gh_pts[i].LoadGeometry();
                util.AddPoint(gh_pts[i].Value);
                if (i > 0)
                  util.AddLine(new Line(gh_pts[i - 1].Value, gh_pts[i].Value));
              }
              util.Redraw();
              break;
          }// switch
        }// while
      }
      catch (Exception)
      {
        // Any exception abandons the collected points and returns null. The finally block disposes
        // the preview on every exit, including the returns inside the loop.
        return null;
      }
      finally
      {
        util.Dispose();
        util = null;
      }
    }
    #endregion

    internal enum GH_PointGetterResult { success, success_preselected, accept, cancel, @continue }
    #region private method

    private GH_PointGetterResult GetPointReference(ref Kernel.Types.GH_Point pt)
    {
      GetObject get_obj = new GetObject();
      get_obj.SetCommandPrompt("Point object to reference");
      get_obj.AcceptNothing(true);
      get_obj.EnablePreSelect(m_preselect, true);
      get_obj.GeometryFilter = ObjectType.Point;
      get_obj.AddOption("Type", AlgorithmToString(m_reftype));

      switch (get_obj.Get())
      {
        case GetResult.Object:
          pt = new Kernel.Types.GH_Point(get_obj.Object(0).ObjectId);
          if (get_obj.ObjectsWerePreselected)
            return GH_PointGetterResult.success_preselected;
          else
            return GH_PointGetterResult.success;

        case GetResult.Option:
          SwitchRefAlgorithm();
          return GH_PointGetterResult.@continue;

        case GetResult.Nothing:
          return GH_PointGetterResult.accept;

        default:
          return GH_PointGetterResult.cancel;
      }
    }

    /// <summary>
    /// Multi-object variant used by GetPoints. pts is replaced with a fresh list, so the caller's
    /// list is never appended to. GetMultiple(1, -1) asks for at least one point object with no
    /// upper limit, and each selected object becomes a referenced GH_Point in selection order.
    /// </summary>
    private GH_PointGetterResult GetPointReference(ref List<Kernel.Types.GH_Point> pts)
    {
      pts = new List<Kernel.Types.GH_Point>();

      GetObject get_obj = new GetObject();
      get_obj.SetCommandPrompt("Point object to reference");
      get_obj.AcceptNothing(true);
      get_obj.EnablePreSelect(m_preselect, true);
      get_obj.GeometryFilter = ObjectType.Point;
      get_obj.AddOption("Type", AlgorithmToString(m_reftype));


      switch (get_obj.GetMultiple(1, -1))
      {
        case GetResult.Object:
        {
          for (int i = 0; i <= get_obj.ObjectCount - 1; i++)
          {
            Grasshopper.Kernel.Types.GH_Point new_pt = new Grasshopper.Kernel.Types.GH_Point(get_obj.Object(i).ObjectId);
            pts.Add(new_pt);
          }

          if (get_obj.ObjectsWerePreselected)
            return GH_PointGetterResult.success_preselected;
          else
            return GH_PointGetterResult.success;
        }
        case GetResult.Option:
          SwitchRefAlgorithm();
          return GH_PointGetterResult.@continue;

        case GetResult.Nothing:
          return GH_PointGetterResult.accept;
      }

      return GH_PointGetterResult.cancel;
    }

    /// <summary>
    /// When the base point is valid, the prompt works relative to it and shows a dynamic line from
    /// it to the cursor. A pick creates an unreferenced GH_Point at the picked location.
    /// </summary>
    private GH_PointGetterResult GetPointCoordinate(Point3d base_point, ref Kernel.Types.GH_Point pt)
    {
      GetPoint get_pt = new GetPoint();
      get_pt.SetCommandPrompt("Point location");
      get_pt.AcceptNothing(true);
      get_pt.AddOption("Type", AlgorithmToString(m_reftype));

      if (base_point.IsValid)
      {
        get_pt.SetBasePoint(base_point, true);
        get_pt.DrawLineFromPoint(base_point, true);
      }

      switch (get_pt.Get())
      {
        case GetResult.Point:
          pt = new Kernel.Types.GH_Point(get_pt.Point());
          return GH_PointGetterResult.success;

        case GetResult.Option:
          SwitchRefAlgorithm();
          return GH_PointGetterResult.@continue;

        case GetResult.Nothing:
          return GH_PointGetterResult.accept;
      }
      return GH_PointGetterResult.cancel;
    }

    private GH_PointGetterResult GetPointOnCurveRatio(Point3d base_point, ref Kernel.Types.GH_Point pt)
    {
      GH_GetPointOnCurveRatio get_pt = new GH_GetPointOnCurveRatio(base_point);
      get_pt.AddOption("Type", AlgorithmToString(m_reftype));
      get_pt.AddOption("Method", MethodToString(m_reftype));

      switch (get_pt.Get())
      {
        case GetResult.Option:
          if (get_pt.Option().EnglishName == "Type")
            SwitchRefAlgorithm();
          if (get_pt.Option().EnglishName == "Method")
            SwitchMethodAlgorithm();
          return GH_PointGetterResult.@continue;

        case GetResult.Point:
          if (!get_pt.IsValidPoint)
            return GH_PointGetterResult.@continue;
          pt = get_pt.CreatePoint();
          if (pt == null)
            return GH_PointGetterResult.@continue;
          else
            return GH_PointGetterResult.success;

        case GetResult.Nothing:
          return GH_PointGetterResult.accept;

        default:
          return GH_PointGetterResult.cancel;
      }// switch
    }

    /// <summary>
    /// Same flow as the ratio helper. from_start chooses whether the distance is measured from the
    /// curve start (curve_dist_start) or from its end (curve_dist_end), and it is passed on to
    /// CreatePoint.
    /// </summary>
    private GH_PointGetterResult GetPointOnCurveDistance(Point3d base_point, ref Kernel.Types.GH_Point pt, bool from_start)
    {
      GH_GetPointOnCurveDistance get_pt = new GH_GetPointOnCurveDistance(base_point, from_start);
      get_pt.AddOption("Type", AlgorithmToString(m_reftype));
      get_pt.AddOption("Method", MethodToString(m_reftype));

      switch (get_pt.Get())
      {
        case GetResult.Option:
          if (get_pt.Option().EnglishName == "Type")
            SwitchRefAlgorithm();
          if (get_pt.Option().EnglishName == "Method")
            SwitchMethodAlgorithm();
          return GH_PointGetterResult.@continue;

        case GetResult.Point:
          if (!get_pt.IsValidPoint)
            return GH_PointGetterResult.@continue;
          pt = get_pt.CreatePoint();
          if (pt == null)
            return GH_PointGetterResult.@continue;
          else
            return GH_PointGetterResult.success;

        case GetResult.Nothing:
          return GH_PointGetterResult.accept;

        default:
          return GH_PointGetterResult.cancel;
      }// switch
    }
    #endregion

    /// <summary>
    /// Lists Coordinate, Point and Curve; pressing Enter or cancelling keeps the current mode. All
    /// three curve modes display as Curve, so picking Curve while in a distance mode leaves that
    /// mode unchanged, while from coordinate or point it enters curve_ratio.
    /// </summary>
    private void SwitchRefAlgorithm()
    {
      Rhino.Input.Custom.GetOption go = new Rhino.Input.Custom.GetOption();
      go.SetCommandPrompt("Grasshopper Point type");
      go.SetDefaultString(AlgorithmToString(m_reftype));
      go.AcceptNothing(true);

      go.AddOption(AlgorithmToString(Grasshopper.Kernel.Types.GH_PointRefType.coordinate));
      go.AddOption(AlgorithmToString(Grasshopper.Kernel.Types.GH_PointRefType.point_object));
      go.AddOption(AlgorithmToString(Grasshopper.Kernel.Types.GH_PointRefType.curve_ratio));

      if (go.Get() == Rhino.Input.GetResult.Option)
      {
        string opt = go.Option().EnglishName;
        if (opt == AlgorithmToString(Grasshopper.Kernel.Types.GH_PointRefType.coordinate))
          m_reftype = Kernel.Types.GH_PointRefType.coordinate;
        else if (opt == AlgorithmToString(Grasshopper.Kernel.Types.GH_PointRefType.point_object))
          m_reftype = Kernel.Types.GH_PointRefType.point_object;
        else if (opt == AlgorithmToString(Grasshopper.Kernel.Types.GH_PointRefType.curve_ratio))
        {
          // do not switch from curve types to curve ratio. Only curve ratio will be
          // changed by Curve ratio option
          if (m_reftype == Grasshopper.Kernel.Types.GH_PointRefType.curve_dist_start) return;
          if (m_reftype == Grasshopper.Kernel.Types.GH_PointRefType.curve_dist_end) return;
          m_reftype = Kernel.Types.GH_PointRefType.curve_ratio;
        }
        else if (opt == AlgorithmToString(Grasshopper.Kernel.Types.GH_PointRefType.srf_param))
          m_reftype = Kernel.Types.GH_PointRefType.srf_param;
      }
    }
    /// <summary>
    /// Switches among the three curve modes only. It is called only from the curve helpers, where
    /// m_reftype is already a curve mode, so MethodToString(m_reftype) for the default string gets
    /// a value it accepts.
    /// </summary>
    private void SwitchMethodAlgorithm()
    {
      Rhino.Input.Custom.GetOption go = new Rhino.Input.Custom.GetOption();
      go.SetCommandPrompt("Grasshopper Point on Curve method");
      go.SetDefaultString(MethodToString(m_reftype));
      go.AcceptNothing(true);

      go.AddOption(MethodToString(Grasshopper.Kernel.Types.GH_PointRefType.curve_ratio));
      go.AddOption(MethodToString(Grasshopper.Kernel.Types.GH_PointRefType.curve_dist_start));
      go.AddOption(MethodToString(Grasshopper.Kernel.Types.GH_PointRefType.curve_dist_end));

      if (go.Get() == Rhino.Input.GetResult.Option)
      {
        string opt = go.Option().EnglishName;
        if (opt == MethodToString(Grasshopper.Kernel.Types.GH_PointRefType.curve_ratio))
          m_reftype = Kernel.Types.GH_PointRefType.curve_ratio;
        else if (opt == MethodToString(Grasshopper.Kernel.Types.GH_PointRefType.curve_dist_start))
          m_reftype = Kernel.Types.GH_PointRefType.curve_dist_start;
        else if (opt == MethodToString(Grasshopper.Kernel.Types.GH_PointRefType.curve_dist_end))
          m_reftype = Kernel.Types.GH_PointRefType.curve_dist_end;
      }
    }

    /// <summary>
    /// Maps a mode to the label shown under Type. curve_ratio, curve_dist_start and curve_dist_end
    /// all map to Curve, so the label alone cannot tell them apart.
    /// </summary>
    private static string AlgorithmToString(Kernel.Types.GH_PointRefType Al)
    {
      switch (Al)
      {
        case Kernel.Types.GH_PointRefType.coordinate:
          return "Coordinate";

        case Kernel.Types.GH_PointRefType.point_object:
          return "Point";

        case Kernel.Types.GH_PointRefType.curve_dist_start:
        case Kernel.Types.GH_PointRefType.curve_dist_end:
        case Kernel.Types.GH_PointRefType.curve_ratio:
          return "Curve";

        case Kernel.Types.GH_PointRefType.srf_param:
          return "Surface";

        default: return string.Empty;
      }
    }

    /// <summary>
    /// Labels for the Method option. Any non-curve mode throws, so callers must pass a curve mode.
    /// </summary>
    private static string MethodToString(Kernel.Types.GH_PointRefType Al)
    {
      switch (Al)
      {
        case Kernel.Types.GH_PointRefType.curve_ratio:
          return "Ratio";
        case Kernel.Types.GH_PointRefType.curve_dist_start:
          return "FromStart";
        case Kernel.Types.GH_PointRefType.curve_dist_end:
          return "FromEnd";

        default: throw new Exception("MethodToString requires a GH_PointRefType::curve_**** value");
      }
    }

    #region subclasses

    /// <summary>
    /// GetPoint that snaps to curves and, on every mouse move, tracks which curve or brep edge lies
    /// under the cursor and at what parameter, so the final pick can become a referenced point at a
    /// curve ratio.
    /// </summary>
    private class GH_GetPointOnCurveRatio : Rhino.Input.Custom.GetPoint
    {
      #region private members
      Rhino.Geometry.Curve m_curve;

      /// <summary>
      /// NaN marks that no parameter has been picked, and IsValidPoint rejects it.
      /// </summary>
      double m_curve_param = double.NaN;
      System.Guid m_object_id = System.Guid.Empty;
      /// <summary>
      /// Stays -1 unless the pick lies on a brep edge, in which case it holds the edge index;
      /// CreatePoint uses it to choose between curve and edge referencing.
      /// </summary>
      int m_object_index = -1;
      #endregion

      #region public constructors
      public GH_GetPointOnCurveRatio(Point3d base_point)
        : base()
      {
        this.MouseMove += new EventHandler<GetPointMouseEventArgs>(LocalMouseMove);
        this.DynamicDraw += new EventHandler<GetPointDrawEventArgs>(LocalDynamicDraw);

        this.SetCommandPrompt("Point on curve");
        this.EnableCurveSnapTangentBar(true, true);
        this.EnableCurveSnapPerpBar(true, true);
        this.EnableSnapToCurves(true);

        this.PermitObjectSnap(true);
        this.AcceptNothing(true);

        if ( base_point.IsValid )
          this.DrawLineFromPoint(base_point, true);
      }
      #endregion

      #region public members
      /// <summary>
      /// True only when the most recent mouse move found a curve, a valid parameter and a non-empty
      /// object id.
      /// </summary>
      public bool IsValidPoint
      {
        get
        {
          if ( m_curve == null )
            return false;
          if (!Rhino.RhinoMath.IsValidDouble(m_curve_param))
            return false;
          if (m_object_id.Equals(System.Guid.Empty))
            return false;
          return true;
        }
      }
      
      /// <summary>
      /// Returns null when the last hover did not resolve. An edge index of zero or more produces
      /// an edge-based ratio point on that brep edge; otherwise the point is curve-based.
      /// </summary>
      public Kernel.Types.GH_Point CreatePoint()
      {
        if (!IsValidPoint)
          return null;

        Kernel.Types.GH_Point pt = new Kernel.Types.GH_Point();
        if (m_object_index < 0)
          pt.CreateFromCurveRatio(m_object_id, m_curve, m_curve_param);
        else
          pt.CreateFromEdgeRatio(m_object_id, m_curve, m_object_index, m_curve_param);

        return pt;
      }
      #endregion

      #region private members

      /// <summary>
      /// Resets all tracking state first, so moving off a curve leaves IsValidPoint false instead
      /// of keeping the previous hover. CurveParameter fills m_curve_param with the parameter at
      /// the picked location.
      /// </summary>
      private void LocalMouseMove(object sender, GetPointMouseEventArgs e)
      {
        m_curve = null;
        m_curve_param = double.NaN;
        m_object_index = -1;
        m_object_id = System.Guid.Empty;
        
        ObjRef obj_ref = this.PointOnObject();
        if ( obj_ref == null )
          return;

        m_object_id = obj_ref.ObjectId;

        m_curve = obj_ref.CurveParameter(out m_curve_param);
        if ( m_curve == null )
          return;
        m_curve.DuplicateCurve();

        // Edge() is non-null when the picked curve is a brep edge, and its EdgeIndex is kept for
        // edge referencing.
        BrepEdge ed = obj_ref.Edge();
        if ( ed != null )
          m_object_index = ed.EdgeIndex;

      }

      private void LocalDynamicDraw(object sender, GetPointDrawEventArgs e)
      {
      }
      #endregion
    }

    /// <summary>
    /// Handles the MouseMove event to split the curve under the cursor
    /// </summary>
    private class GH_GetPointOnCurveDistance : Rhino.Input.Custom.GetPoint
    {
      #region private members

      /// <summary>
      /// m_curve is the curve under the cursor. m_curve_sub is the part of it between the pick and
      /// the chosen end; it is drawn as feedback and left null when it cannot be made.
      /// </summary>
      private Rhino.Geometry.Curve m_curve;
      private Rhino.Geometry.Curve m_curve_sub;
      private bool m_from_start = true;

      private double m_curve_param = double.NaN;
      private System.Guid m_object_id = System.Guid.Empty;
      private int m_object_index = -1;
      #endregion

      #region public constructors

      /// <summary>
      /// GH_GetPointOnCurveDistance constructor. Initializes all members.
      /// </summary>
      public GH_GetPointOnCurveDistance(Point3d base_point, bool from_start)
        : base()
      {
        this.MouseMove += new EventHandler<GetPointMouseEventArgs>(LocalMouseMove);
        this.DynamicDraw += new EventHandler<GetPointDrawEventArgs>(LocalDynamicDraw);

        m_from_start = from_start;

        this.SetCommandPrompt("Point on curve");
        // The second argument reverses the curve direction arrow when distances are measured from
        // the end.
        this.EnableCurveSnapArrow(true, !from_start);
        this.EnableCurveSnapPerpBar(true, true);
        this.EnableSnapToCurves(true);

        this.PermitObjectSnap(true);
        this.AcceptNothing(true);

        if (base_point.IsValid)
          this.DrawLineFromPoint(base_point, true);
      }
      #endregion

      #region public members
      /// <summary>
      /// Same rule as in the ratio getter: a curve, a valid parameter and a non-empty object id
      /// must all come from the last mouse move.
      /// </summary>
      public bool IsValidPoint
      {
        get
        {
          if (m_curve == null)
            return false;
          if (!Rhino.RhinoMath.IsValidDouble(m_curve_param))
            return false;
          if (m_object_id.Equals(System.Guid.Empty))
            return false;
          return true;
        }
      }
      /// <summary>
      /// Create a topology point that references this selection
      /// </summary>
      public Kernel.Types.GH_Point CreatePoint()
      {
        // m_from_start tells the created point which end its distance is measured from, for both
        // plain curves and brep edges.
        if (!IsValidPoint)
          return null;

        Kernel.Types.GH_Point pt = new Kernel.Types.GH_Point();
        if (m_object_index < 0)
          pt.CreateFromCurveDistance(m_object_id, m_curve, m_curve_param, m_from_start);
        else
          pt.CreateFromEdgeDistance(m_object_id, m_curve, m_object_index, m_curve_param, m_from_start);
        return pt;
      }
      #endregion
      #region private members

      /// <summary>
      /// Resolves the curve under the cursor as the ratio getter does, then also splits that curve
      /// at the picked parameter to build the highlighted piece.
      /// </summary>
      private void LocalMouseMove(object sender, GetPointMouseEventArgs e)
      {
        m_curve = null;
        m_curve_sub = null;
        m_curve_param = double.NaN;
        m_object_index = -1;
        m_object_id = System.Guid.Empty;

        ObjRef obj_ref = this.PointOnObject();
        if (obj_ref == null)
          return;

        m_object_id = obj_ref.ObjectId;

        m_curve = obj_ref.CurveParameter(out m_curve_param);
        if (m_curve == null)
          return;
        m_curve.DuplicateCurve();

        BrepEdge ed = obj_ref.Edge();
        if (ed != null)
          m_object_index = ed.EdgeIndex;

        // If the pick sits at the domain start while measuring from the start, or at the domain
        // end while measuring from the end, no split is attempted and nothing is highlighted.
        double max_param = m_curve.Domain.Min;
        double min_param = m_curve.Domain.Max;

        // Don't handle splitting curves if the picked parameter lies on the relevant domain end
        if ((m_curve_param == max_param) && m_from_start) return;
        if ((m_curve_param == min_param) && !m_from_start) return;

        // Example: on a curve with domain [0, 10] picked at 4, Split gives pieces over [0, 4] and
        // [4, 10]; measuring from the start keeps the first, from the end the second. Any result
        // other than exactly two pieces leaves m_curve_sub null.
        Rhino.Geometry.Curve[] pieces = m_curve.Split(m_curve_param);
        if (pieces == null) return;
        if (pieces.Length != 2) return;

        if (m_from_start)
          m_curve_sub = pieces[0];
        else
          m_curve_sub = pieces[1];
      }

      /// <summary>
      /// Draws the kept piece thick in dark blue with both of its endpoints marked. Nothing is
      /// drawn while m_curve_sub is null.
      /// </summary>
      private void LocalDynamicDraw(object sender, GetPointDrawEventArgs e)
      {
        if (m_curve_sub != null)
        {
          // Draw highlighted curve and highlighted arrow head
          e.Display.DrawCurve(m_curve_sub, System.Drawing.Color.DarkBlue, 3);
          e.Display.DrawPoint(m_curve_sub.PointAtStart, Rhino.Display.PointStyle.Simple, 5, System.Drawing.Color.DarkBlue);
          e.Display.DrawPoint(m_curve_sub.PointAtEnd, Rhino.Display.PointStyle.Simple, 5, System.Drawing.Color.DarkBlue);
        }
      }
      #endregion
    }
    #endregion

  }
}
