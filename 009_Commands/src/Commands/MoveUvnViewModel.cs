/*
 * Holds the state and actions behind a tool that nudges selected control-point grips along their
 * local U, V and normal directions. ObjList gathers the grips lazily and prompts for preselected
 * grips whenever it is empty. Each move method first checks RhinoIsBusy, then reads the grips.
 * GetUvnDir turns a compass direction into a vector according to the move mode and the U/V
 * symmetry flags, and the moves scale that vector by an increment taken from SliderScale and the
 * Shift/Control flags. ReplaceOwnerSurfaces passes the list to MoveUvnCommand, runs it, then
 * clears the list.
 */
using System;
using Rhino;
using Rhino.Collections;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.Input.Custom;
using Rhino.UI;

#nullable enable

namespace Commands.Commands
{
  public class MoveUvnViewModel : ViewModel
  {
    /// <summary>
    /// Chooses how GetUvnDir finds a direction: Tangent uses the grip's own U/V/N directions, while
    /// Polygon and Extensions use the vector to a neighbouring grip.
    /// </summary>
    public enum EMoveMode
    {
      MmTangent, MmPolygon, MmExtensions
    }

    public enum EMoveDir
    {
      MdEast, MdWest, MdNorth, MdSouth, MdUp, MdDown
    }

    /// <summary>
    /// Read only by CalcIncrement; Shift takes precedence when both flags are set.
    /// </summary>
    public bool ControlKey { get; set; }

    public bool ShiftKey { get; set; }

    /// <summary>
    /// Step length used by the move methods; recomputed by CalcIncrement at the start of each move.
    /// </summary>
    private double m_increment;

    /// <summary>
    /// Persisted in MoveUvnCommand's settings under "SliderScale" with a default of 2.0, so
    /// MoveUvnCommand.Instance must exist before this is read or written.
    /// </summary>
    public double SliderScale
    {
      get
      {
        return MoveUvnCommand.Instance!.Settings.GetDouble("SliderScale", 2.0);
      }
      set
      {
        MoveUvnCommand.Instance!.Settings.SetDouble("SliderScale", value);
      }
    }

    public MoveUvnViewModel()
    {
      // Reading SliderScale here means the command instance must already exist when the view model
      // is constructed.
      m_increment = this.SliderScale;
      m_draw = new MoveUvnDraw(this);
    }

    private RhinoDoc? m_doc;
    public RhinoDoc Doc
    {
      get
      {
        // Caches the active document on first access and keeps it for the lifetime of this view
        // model.
        return m_doc ?? (m_doc = RhinoDoc.ActiveDoc);
      }
    }

    private TransformObjectList? m_oblist;

    public TransformObjectList ObjList
    {
      get
      {
        if (m_oblist is null)
        {
          m_oblist = new TransformObjectList();
        }
        // An empty list, whether new or cleared by ReplaceOwnerSurfaces, triggers a selection
        // prompt, so merely reading this property can be interactive.
        if (m_oblist.Count == 0)
        {
          GetObject go = new GetObject();
          go.SetCommandPrompt(string.Empty);
          // Post-selection is disabled, so only grips selected before the call are accepted.
          go.EnablePostSelect(false);
          go.GeometryFilter = ObjectType.Grip;
          // Requires at least one grip, with no upper limit; on any other result the list stays
          // empty and callers see zero grips.
          var rc = go.GetMultiple(1, 0);
          if (rc == GetResult.Object)
          {
            m_oblist.Clear();
            m_oblist.AddObjects(go, true);
          }
        }
        return m_oblist;
      }
    }

    private readonly MoveUvnDraw m_draw;

    public void EnableDraw(bool bEnable)
    {
      // Only writes Enabled when the state actually changes.
      if (m_draw.Enabled != bEnable)
        m_draw.Enabled = bEnable;
    }

    private EMoveMode m_move_mode;
    /// <summary>
    /// Values follow the enum order: 0 is Tangent, 1 is Polygon and 2 is Extensions.
    /// </summary>
    public int MoveMode
    {
      get
      {
        return (int)m_move_mode;
      }
      set
      {
        m_move_mode = (EMoveMode)value;
      }
    }

    private bool m_b_u_symmetry;
    public bool USymmetry
    {
      get
      {
        return m_b_u_symmetry;
      }
      set
      {
        m_b_u_symmetry = value;
      }
    }

    private bool m_b_v_symmetry;
    public bool VSymmetry
    {
      get
      {
        return m_b_v_symmetry;
      }
      set
      {
        m_b_v_symmetry = value;
      }
    }

    /// <summary>
    /// Moves are refused while a command is running, while a get prompt is active, or when there is
    /// no document.
    /// </summary>
    private bool RhinoIsBusy()
    {
      if (Command.InCommand())
        return true;
      if (Doc is null || RhinoGet.InGet(Doc))
        return true;
      return false;
    }

    /// <summary>
    /// Example with SliderScale 2.0: Shift gives 4.0, Control gives 1.0, and neither gives 2.0.
    /// </summary>
    private void CalcIncrement()
    {
      if (this.ShiftKey)
        m_increment = 2.0 * this.SliderScale;
      else if (this.ControlKey)
        m_increment = 0.5 * this.SliderScale;
      else
        m_increment = this.SliderScale;
    }

    /// <summary>
    /// Produces a unit direction for the grip and, for neighbour-based modes, the original distance
    /// to the chosen neighbour (-1.0 on the other branch, UnsetValue for Up/Down and Tangent).
    /// Returns false when the grip has no directions, its owner cannot be found, a brep has more
    /// than one face, a morph-control grip has no parameters, the grip sits on a symmetry centre,
    /// or no neighbour exists.
    /// </summary>
    private bool GetUvnDir(
      GripObject gripObject,
      EMoveDir dir,
      out Vector3d unitV,
      out double distance)
    {
      unitV = Vector3d.Zero;
      distance = RhinoMath.UnsetValue;
      bool b_rev = false;

      Vector3d unitU, unitV0, unitN;
      if (!gripObject.GetGripDirections(out unitU, out unitV0, out unitN))
        return false;

      double param_u = RhinoMath.UnsetValue;
      double param_v = RhinoMath.UnsetValue;

      // These defaults apply when the owner is neither a brep nor a morph control; in that case
      // both parameters stay unset and the symmetry checks are skipped.
      double u_center = 0.5;
      double v_center = 0.5;
      double u_start = 0.0;
      double v_start = 0.0;

      var owner = Doc.Objects.Find(gripObject.OwnerId);
      if (owner is null)
        return false;

      // Only single-face breps qualify. The centre is the domain midpoint: for a u domain of
      // [0,10], u_start is 0 and u_center is 5.
      if (owner.ObjectType == ObjectType.Brep)
      {
        gripObject.GetSurfaceParameters(out param_u, out param_v);
        var brepObject = (BrepObject)owner;
        var brepGeometry = brepObject.BrepGeometry;
        if (brepGeometry is null || brepGeometry.Faces.Count != 1)
        {
          return false;
        }
        u_start = brepGeometry.Faces[0].Domain(0)[0];
        v_start = brepGeometry.Faces[0].Domain(1)[0];
        u_center = brepGeometry.Faces[0].Domain(0).ParameterAt(0.5);
        v_center = brepGeometry.Faces[0].Domain(1).ParameterAt(0.5);
      }
      else if (owner.ObjectType == ObjectType.MorphControl)
      {
        if (owner is MorphControlObject mc_object)
        {
          var morph_control = mc_object.Geometry as MorphControl;
          // Curve grips fill only param_u, so param_v stays unset and V symmetry is never applied
          // to them.
          if (morph_control is not null && gripObject.GetCurveParameters(out param_u) && morph_control.Curve is not null)
          {
            u_start = morph_control.Curve.Domain[0];
            u_center = morph_control.Curve.Domain.ParameterAt(0.5);
          }
          else if (morph_control is not null && gripObject.GetSurfaceParameters(out param_u, out param_v) && morph_control.Surface is not null)
          {
            u_start = morph_control.Surface.Domain(0)[0];
            v_start = morph_control.Surface.Domain(1)[0];
            u_center = morph_control.Surface.Domain(0).ParameterAt(0.5);
            v_center = morph_control.Surface.Domain(1).ParameterAt(0.5);
          }
          else if (gripObject.GetCageParameters(out param_u, out param_v, out var param_w))
          {
            u_center = 0.5;
            v_center = 0.5;
          }
          else
          {
            return false;
          }
        }
      }

      // Symmetry mirrors the request about the domain centre. Example: domain [0,10] with the grip
      // at u=7 and East requested, so the grip is treated as moving West and a mirrored grip at
      // u=3 moves the opposite way. A grip within SqrtEpsilon of the centre does not move.
      if (m_move_mode == EMoveMode.MmExtensions)
      {
        if (this.USymmetry)
        {
          if (RhinoMath.UnsetValue.CompareTo(param_u) != 0)
          {
            if (dir == EMoveDir.MdEast || dir == EMoveDir.MdWest)
            {
              if (Math.Abs(param_u - u_center) < RhinoMath.SqrtEpsilon)
              {
                // In center region, so nothing to do
                return false;
              }
              if (param_u > u_center || param_u < u_start)
              {
                dir = dir == EMoveDir.MdEast ? EMoveDir.MdWest : EMoveDir.MdEast;
              }
            }
          }
        }

        if (this.VSymmetry)
        {
          if (RhinoMath.UnsetValue.CompareTo(param_v) != 0)
          {
            if (dir == EMoveDir.MdNorth || dir == EMoveDir.MdSouth)
            {
              if (Math.Abs(param_v - v_center) < RhinoMath.SqrtEpsilon)
              {
                // In center region, so nothing to do
                return false;
              }
              if (param_v > v_center || param_v < v_start)
              {
                dir = dir == EMoveDir.MdNorth ? EMoveDir.MdSouth : EMoveDir.MdNorth;
              }
            }
          }
        }

        GripObject? grip_neighbor = null;
        switch (dir)
        {
          // East prefers the u-1 neighbour and reverses the span vector so that it points away
          // from that neighbour. Only at the low edge does it fall back to the u+1 neighbour
          // without reversal.
          case EMoveDir.MdEast:
            grip_neighbor = gripObject.NeighborGrip(-1, 0, 0, true);
            if (grip_neighbor is null)
            {
              grip_neighbor = gripObject.NeighborGrip(1, 0, 0, true);
            }
            else
            {
              b_rev = true;
            }
            break;
          case EMoveDir.MdWest:
            grip_neighbor = gripObject.NeighborGrip(1, 0, 0, true);
            if (grip_neighbor is null)
            {
              grip_neighbor = gripObject.NeighborGrip(-1, 0, 0, true);
            }
            else
            {
              b_rev = true;
            }
            break;
          case EMoveDir.MdNorth:
            grip_neighbor = gripObject.NeighborGrip(0, -1, 0, true);
            if (grip_neighbor is null)
            {
              grip_neighbor = gripObject.NeighborGrip(0, 1, 0, true);
            }
            else
            {
              b_rev = true;
            }
            break;
          case EMoveDir.MdSouth:
            grip_neighbor = gripObject.NeighborGrip(0, 1, 0, true);
            if (grip_neighbor is null)
            {
              grip_neighbor = gripObject.NeighborGrip(0, -1, 0, true);
            }
            else
            {
              b_rev = true;
            }
            break;
          // Up and Down return the grip normal directly, leaving distance unset.
          case EMoveDir.MdUp:
            unitV = unitN;
            return true;
          case EMoveDir.MdDown:
            unitV = unitN;
            unitV.Reverse();
            return true;
        }
        // In this mode the span length is kept when the vector was reversed, and distance becomes
        // -1.0 otherwise.
        if (grip_neighbor is not null)
        {
          unitV = grip_neighbor.OriginalLocation - gripObject.OriginalLocation;
          distance = unitV.Length;
          if (!b_rev)
            distance = -1.0;
          unitV.Unitize();
          if (b_rev)
            unitV.Reverse();
          return true;
        }
        else
        {
          return false;
        }
      }
      else if (m_move_mode == EMoveMode.MmPolygon)
      {
        if (this.USymmetry)
        {
          if (RhinoMath.UnsetValue.CompareTo(param_u) != 0)
          {
            if (dir == EMoveDir.MdEast || dir == EMoveDir.MdWest)
            {
              if (Math.Abs(param_u - u_center) < RhinoMath.SqrtEpsilon)
              {
                // In center region, so nothing to do
                return false;
              }
              if (param_u > u_center || param_u < u_start)
              {
                dir = dir == EMoveDir.MdEast ? EMoveDir.MdWest : EMoveDir.MdEast;
              }
            }
          }
        }

        if (this.VSymmetry)
        {
          if (RhinoMath.UnsetValue.CompareTo(param_v) != 0)
          {
            if (dir == EMoveDir.MdNorth || dir == EMoveDir.MdSouth)
            {
              if (Math.Abs(param_v - v_center) < RhinoMath.SqrtEpsilon)
              {
                // In center region, so nothing to do
                return false;
              }
              if (param_v > v_center || param_v < v_start)
              {
                dir = dir == EMoveDir.MdNorth ? EMoveDir.MdSouth : EMoveDir.MdNorth;
              }
            }
          }
        }

        GripObject? grip_neighbor = null;
        switch (dir)
        {
          // East points straight at the u+1 neighbour; only when that neighbour is missing does it
          // use the u-1 neighbour and reverse the vector.
          case EMoveDir.MdEast:
            grip_neighbor = gripObject.NeighborGrip(1, 0, 0, true);
            if (grip_neighbor is null)
            {
              grip_neighbor = gripObject.NeighborGrip(-1, 0, 0, true);
              b_rev = true;
            }
            break;
          case EMoveDir.MdWest:
            grip_neighbor = gripObject.NeighborGrip(-1, 0, 0, true);
            if (grip_neighbor is null)
            {
              grip_neighbor = gripObject.NeighborGrip(1, 0, 0, true);
              b_rev = true;
            }
            break;
          case EMoveDir.MdNorth:
            grip_neighbor = gripObject.NeighborGrip(0, 1, 0, true);
            if (grip_neighbor is null)
            {
              grip_neighbor = gripObject.NeighborGrip(0, -1, 0, true);
              b_rev = true;
            }
            break;
          case EMoveDir.MdSouth:
            grip_neighbor = gripObject.NeighborGrip(0, -1, 0, true);
            if (grip_neighbor is null)
            {
              grip_neighbor = gripObject.NeighborGrip(0, 1, 0, true);
              b_rev = true;
            }
            break;
          case EMoveDir.MdUp:
            unitV = unitN;
            return true;
          case EMoveDir.MdDown:
            unitV = unitN;
            unitV.Reverse();
            return true;
        }

        // Here the distance is the span length for a direct neighbour and -1.0 for a reversed
        // fallback, so callers can cap a move at that span.
        if (grip_neighbor is not null)
        {
          unitV = grip_neighbor.OriginalLocation - gripObject.OriginalLocation;
          distance = unitV.Length;
          if (b_rev)
            distance = -1.0;
          unitV.Unitize();
          if (b_rev)
            unitV.Reverse();
          return true;
        }
        else
        {
          return false;
        }
      }
      else if (m_move_mode == EMoveMode.MmTangent)
      {
        // The U and V directions are unitized, while the normal is used exactly as
        // GetGripDirections returns it.
        switch (dir)
        {
          case EMoveDir.MdEast:
            unitV = unitU;
            unitV.Unitize();
            break;
          case EMoveDir.MdWest:
            unitV = unitU;
            unitV.Unitize();
            b_rev = true;
            break;
          case EMoveDir.MdNorth:
            unitV = unitV0;
            unitV.Unitize();
            break;
          case EMoveDir.MdSouth:
            unitV = unitV0;
            unitV.Unitize();
            b_rev = true;
            break;
          case EMoveDir.MdUp:
            unitV = unitN;
            break;
          case EMoveDir.MdDown:
            unitV = unitN;
            b_rev = true;
            break;
          default:
            return false;
        }

        // Symmetry flips b_rev here instead of swapping dir, because dir has already been used to
        // pick the axis.
        if (this.USymmetry)
        {
          if (RhinoMath.UnsetValue.CompareTo(param_u) != 0)
          {
            if (dir == EMoveDir.MdEast || dir == EMoveDir.MdWest)
            {
              if (Math.Abs(param_u - u_center) < RhinoMath.SqrtEpsilon)
              {
                // In center region, so nothing to do
                return false;
              }
              if (param_u > u_center || param_u < u_start)
              {
                // UnitV is unitized so it's safe just to multiply by -1.0
                b_rev = !b_rev;
              }
            }
          }
        }

        if (this.VSymmetry)
        {
          if (RhinoMath.UnsetValue.CompareTo(param_v) != 0)
          {
            if (dir == EMoveDir.MdNorth || dir == EMoveDir.MdSouth)
            {
              if (Math.Abs(param_v - v_center) < RhinoMath.SqrtEpsilon)
              {
                // In center region, so nothing to do
                return false;
              }
              if (param_v > v_center || param_v < v_start)
              {
                // UnitV is unitized so it's safe just to multiply by -1.0
                b_rev = !b_rev;
              }
            }
          }
        }

        if (b_rev)
          unitV.Reverse();
        return true;
      }

      // Reached only when the stored mode matches none of the three enum values.
      return false;
    }

    /// <summary>
    /// Moves each grip from its original location toward the midpoint of its two neighbours'
    /// current locations by dist percent. dir 0 uses the u neighbours and dir 1 the v neighbours;
    /// any other dir moves nothing but still redraws and returns true.
    /// </summary>
    public bool SmoothSelectedGrips(int dir, int dist)
    {
      if (RhinoIsBusy())
        return false;

      GripObject[] gripArray = this.ObjList.GripArray();
      int ii;
      int count = gripArray.Length;
      if (count == 0)
      {
        return false;
      }
      this.EnableDraw(true);

      // Example: dist 50 gives 0.5, so an original point (0,0,0) with a neighbour midpoint of
      // (2,0,0) moves to (1,0,0).
      double len_scale = dist * 0.01;

      for (ii = 0; count > ii; ii++)
      {
        GripObject? gripObject = gripArray[ii];
        if (gripObject is null)
          continue;
        Point3d point = Point3d.Unset;
        if (dir == 0)
        {
          GripObject? grip0 = gripObject.NeighborGrip(-1, 0, 0, true);
          GripObject? grip1 = gripObject.NeighborGrip(1, 0, 0, true);
          // Edge grips that lack either neighbour keep point as Unset and are skipped.
          if (grip1 is not null && grip0 is not null)
          {
            point = (grip1.CurrentLocation + grip0.CurrentLocation) * 0.5;
          }
        }
        else if (dir == 1)
        {
          GripObject? grip0 = gripObject.NeighborGrip(0, 1, 0, true);
          GripObject? grip1 = gripObject.NeighborGrip(0, -1, 0, true);
          if (grip0 is not null && grip1 is not null)
          {
            point = (grip0.CurrentLocation + grip1.CurrentLocation) * 0.5;
          }
        }
        if (Point3d.Unset != point)
        {
          Vector3d offset = point - gripObject.OriginalLocation;
          offset *= len_scale;

          // The offset is measured from OriginalLocation, so repeated calls with the same dist
          // give the same result rather than accumulating.
          gripObject.Move(gripObject.OriginalLocation + offset);
        }
      }

      this.Doc.Views.Redraw();
      return true;
    }

    /// <summary>
    /// Offsets each grip from its original location by slider amounts given in 64ths. The U and V
    /// amounts are fractions of the span to the neighbour grip; the N amount is used as is. The sum
    /// is then scaled by the increment.
    /// </summary>
    public bool MoveSelectedGripsRelative(int udist0, int vdist0, int ndist0)
    {
      if (RhinoIsBusy())
        return false;

      CalcIncrement();

      GripObject[] gripArray = this.ObjList.GripArray();
      int ii;
      int count = gripArray.Length;
      if (count == 0)
      {
        return false;
      }
      this.EnableDraw(true);

      for (ii = 0; count > ii; ii++)
      {
        // These are recomputed for every grip because the scaling below overwrites them. Example:
        // udist0 = 32 gives 0.5.
        double udist = udist0 * (1.0 / 64.0);
        double vdist = vdist0 * (1.0 / 64.0);
        double ndist = ndist0 * (1.0 / 64.0);

        GripObject? gripObject = gripArray[ii];
        if (gripObject is null)
          continue;
        // U
        Vector3d unitU;
        double ulength;
        // The U and V fractions are clamped to [-1, 1] so a move never exceeds one neighbour span.
        if (udist > 1.0)
          udist = 1.0;
        if (udist < -1.0)
          udist = -1.0;
        if (udist > RhinoMath.SqrtEpsilon)
        {
          if (!GetUvnDir(gripObject, EMoveDir.MdEast, out unitU, out ulength))
          {
            continue;
          }
          // With a span of 4 and a fraction of 0.5 the move becomes 2. When the span is -1.0 or
          // unset, the raw fraction is used.
          if (ulength > 0.0)
          {
            udist = ulength * udist;
            if (udist > ulength)
            {
              udist = ulength;
            }
          }
        }
        else if (udist < -RhinoMath.SqrtEpsilon)
        {
          if (!GetUvnDir(gripObject, EMoveDir.MdWest, out unitU, out ulength))
          {
            continue;
          }
          if (ulength > 0.0)
          {
            udist = ulength * udist;
            if (udist < -ulength)
            {
              udist = -ulength;
            }
          }
        }
        else
        {
          unitU = Vector3d.Zero;
        }

        // V
        Vector3d unitV;
        double vlength;
        if (vdist > 1.0)
          vdist = 1.0;
        if (vdist < -1.0)
          vdist = -1.0;
        if (vdist > RhinoMath.SqrtEpsilon)
        {
          if (!GetUvnDir(gripObject, EMoveDir.MdNorth, out unitV, out vlength))
          {
            continue;
          }
          if (vlength > 0.0)
          {
            vdist = vlength * vdist;
            if (vdist > vlength)
            {
              vdist = vlength;
            }
          }
        }
        else
        if (vdist < -RhinoMath.SqrtEpsilon)
        {
          if (!GetUvnDir(gripObject, EMoveDir.MdSouth, out unitV, out vlength))
          {
            continue;
          }
          if (vlength > 0.0)
          {
            // Only the magnitude of vdist is used later, so the sign produced here does not affect
            // the result.
            vdist = vlength * -vdist;
            if (vdist < -vlength)
            {
              vdist = -vlength;
            }
          }
        }
        else
        {
          unitV = Vector3d.Zero;
        }

        // N
        Vector3d unitN;
        double nlength;
        // The normal amount is neither clamped nor scaled by a span: ndist0 = 64 gives 1.0 along
        // the normal before the increment is applied.
        if (ndist > RhinoMath.SqrtEpsilon)
        {
          if (!GetUvnDir(gripObject, EMoveDir.MdUp, out unitN, out nlength))
          {
            continue;
          }
        }
        else
        if (ndist < -RhinoMath.SqrtEpsilon)
        {
          if (!GetUvnDir(gripObject, EMoveDir.MdDown, out unitN, out nlength))
          {
            continue;
          }
        }
        else
        {
          unitN = Vector3d.Zero;
        }

        // IsValidDouble rejects unset and non-finite values, so such grips are left unmoved.
        if (!RhinoMath.IsValidDouble(udist) || !RhinoMath.IsValidDouble(vdist) || !RhinoMath.IsValidDouble(ndist))
        {
          continue;
        }

        if (!unitU.IsValid || !unitV.IsValid || !unitN.IsValid)
        {
          continue;
        }

        // The direction comes from the unit vector chosen by sign, and only the magnitudes come
        // from the distances.
        unitU *= Math.Abs(udist);
        unitV *= Math.Abs(vdist);
        unitN *= Math.Abs(ndist);

        Vector3d movVector = (unitU + unitV + unitN) * m_increment;
        // Skips results that are invalid or whose largest coordinate exceeds 1e50.
        if (!movVector.IsValid || movVector.MaximumCoordinate > (1.0e+50))
        {
          continue;
        }

        // Because the move is measured from OriginalLocation, each call replaces the previous
        // relative offset rather than adding to it.
        gripObject.Move(gripObject.OriginalLocation + movVector);
      }

      this.Doc.Views.Redraw();
      return true;
    }

    /// <summary>
    /// Commits the grip edits by passing the list to MoveUvnCommand and running that command. The
    /// underscore prefix makes Rhino resolve the English command name.
    /// </summary>
    public void ReplaceOwnerSurfaces()
    {
      this.EnableDraw(false);

      if (!Command.InCommand())
      {
        if (!(this.Doc is null))
        {
          // The static ObjList is assigned only around the ExecuteCommand call and is reset to
          // null afterwards.
          MoveUvnCommand.Instance!.ObjList = this.ObjList;
          RhinoApp.ExecuteCommand($"_{MoveUvnCommand.Instance.EnglishName}");
          MoveUvnCommand.Instance.ObjList = null;
        }
      }

      // Clearing the list makes the next ObjList access prompt for a fresh grip selection.
      this.ObjList.Clear();
      this.Doc?.Views.Redraw();
    }

    /// <summary>
    /// Steps each grip by one increment in the given direction, ignoring the neighbour distance,
    /// and then commits immediately through ReplaceOwnerSurfaces.
    /// </summary>
    public void MoveSelectedGrips(EMoveDir dir)
    {
      if (RhinoIsBusy())
        return;

      CalcIncrement();

      GripObject[] gripArray = this.ObjList.GripArray();
      int count = gripArray.Length;
      for (int i = 0; i < count; i++)
      {
        GripObject gripObject = gripArray[i];
        if (GetUvnDir(gripObject, dir, out var unitV, out _))
        {
          var inc = m_increment;
          // Unlike the relative move, this is a translation by a vector rather than a placement
          // relative to OriginalLocation.
          gripObject.Move(unitV * inc);
        }
      }

      this.ReplaceOwnerSurfaces();
    }
  }
}
