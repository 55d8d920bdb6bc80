/*
 * Builds a plane interactively in up to three clicks: origin, X-axis direction, then Y-axis
 * direction. Each step is a GetPoint subclass whose mouse handler recomputes a candidate plane and
 * whose draw handler previews it through DrawPlane, so the user sees the plane before clicking.
 * Options cut steps short: the origin step can return a world plane, and the X-axis step can
 * return the construction-plane orientation or a world-aligned plane at the chosen origin.
 * GetPlane passes the plane from each step into the next, and GetPlanes calls GetPlane repeatedly,
 * keeping a preview of each accepted plane until a prompt gives no valid plane.
 */
using System;
using System.Drawing;
using System.Collections.Generic;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Utility;

using Rhino.Commands;
using Rhino.Display;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.Input.Custom;
using Rhino.DocObjects;

using RhinoCustom = Rhino.Input.Custom;

namespace Grasshopper.Getters
{
  /// <summary>
  /// Provides static means to prompt the user for Planes.
  /// </summary>
  public static class GH_PlaneGetter
  {
    #region Custom Getters
    /// <summary>
    /// Origin step: the candidate plane is the active viewport's construction plane moved to the
    /// cursor, and GetPlane reads its orientation after the click.
    /// </summary>
    private class GetPlaneOrigin : GetPoint
    {
      /// <summary>
      /// Stays Unset until the first mouse move, which makes the draw handler skip drawing.
      /// </summary>
      private Plane m_plane = Plane.Unset;

      public GetPlaneOrigin()
      {
        this.SetCommandPrompt("Origin of plane");
        this.MouseMove += new EventHandler<GetPointMouseEventArgs>(LocalMouseMove);
        this.DynamicDraw += new EventHandler<GetPointDrawEventArgs>(LocalDynamicDraw);
        this.AddOption("WorldXY");
        this.AddOption("WorldYZ");
        this.AddOption("WorldZX");
      }

      public Plane Plane
      {
        get { return m_plane; }
      }

      private void LocalMouseMove(object sender, GetPointMouseEventArgs e)
      {
        // Uses the construction plane of whichever viewport the mouse is in, so the plane's
        // orientation can change as the cursor crosses views.
        m_plane = e.Viewport.ConstructionPlane();
        m_plane.Origin = e.Point;
      }
      private void LocalDynamicDraw(object sender, GetPointDrawEventArgs e)
      {
        if (!m_plane.IsValid) return;
        DrawPlane(e.Display, e.Viewport, m_plane);
      }
    }
    /// <summary>
    /// X-axis step: the candidate plane is the starting plane spun about its origin so its X axis
    /// points at the cursor.
    /// </summary>
    private class GetPlaneXAxis : GetPoint
    {
      /// <summary>
      /// The basis stays fixed so each mouse move rotates from the starting orientation instead of
      /// piling up rotations.
      /// </summary>
      private Plane m_basis = Plane.Unset;
      private Plane m_plane = Plane.Unset;

      public GetPlaneXAxis(Plane p)
      {
        m_basis = p;
        m_plane = p;
        this.SetCommandPrompt("Plane X-Axis direction");
        this.MouseMove += new EventHandler<GetPointMouseEventArgs>(LocalMouseMove);
        this.DynamicDraw += new EventHandler<GetPointDrawEventArgs>(LocalDynamicDraw);
        // Anchors the point prompt at the plane origin, which the direction is measured from;
        // false turns off the distance readout.
        this.SetBasePoint(p.Origin, false);
        this.AddOption("ParallelGrid");
        this.AddOption("ParallelXY");
        this.AddOption("ParallelYZ");
        this.AddOption("ParallelZX");
      }

      public Plane Plane
      {
        get { return m_plane; }
      }

      private void LocalMouseMove(object sender, GetPointMouseEventArgs e)
      {
        m_plane = RotatePlaneX(m_basis, e.Point);
      }
      private void LocalDynamicDraw(object sender, GetPointDrawEventArgs e)
      {
        if (!m_plane.IsValid) return;
        DrawPlane(e.Display, e.Viewport, m_plane);
      }
    }
    /// <summary>
    /// Y-axis step: X axis and origin come from the previous step, and only the Y direction follows
    /// the cursor.
    /// </summary>
    private class GetPlaneYAxis : GetPoint
    {
      private Plane m_basis = Plane.Unset;
      private Plane m_plane = Plane.Unset;

      public GetPlaneYAxis(Plane p)
      {
        m_basis = p;
        m_plane = p;
        this.SetCommandPrompt("Plane Y-Axis direction");
        this.MouseMove += new EventHandler<GetPointMouseEventArgs>(LocalMouseMove);
        this.DynamicDraw += new EventHandler<GetPointDrawEventArgs>(LocalDynamicDraw);
        this.SetBasePoint(p.Origin, false);
        // A plane built from a point and one vector uses that vector as its normal, so picks are
        // held to the plane through the origin perpendicular to the X axis, keeping the cursor
        // direction at right angles to X.
        this.Constrain(new Plane(p.Origin, p.XAxis), false);
      }

      public Plane Plane
      {
        get { return m_plane; }
      }

      private void LocalMouseMove(object sender, GetPointMouseEventArgs e)
      {
        m_plane = RotatePlaneY(m_basis, e.Point);
      }
      private void LocalDynamicDraw(object sender, GetPointDrawEventArgs e)
      {
        if (!m_plane.IsValid) return;
        DrawPlane(e.Display, e.Viewport, m_plane);
      }
    }
    #endregion

    #region static helpers
    /// <summary>
    /// Plane is a struct, so only the local copy is rotated and returned. Transform.Rotation turns
    /// the X axis onto the cursor direction about the origin, e.g. X = (1,0,0) and cursor offset
    /// (0,2,0) gives a 90° turn about Z, so X becomes (0,1,0) and Y becomes (-1,0,0). A cursor on
    /// the origin returns the plane unchanged.
    /// </summary>
    internal static Plane RotatePlaneX(Plane plane, Point3d pt)
    {
      Vector3d v = pt-plane.Origin;
      if (v.IsZero) return plane;
      Transform t = Transform.Rotation(plane.XAxis, v, plane.Origin);
      plane.Transform(t);
      return plane;
    }
    /// <summary>
    /// A cursor on the origin gives no direction and returns the plane as is; otherwise
    /// GH_PlaneModifier.Set_Y builds the result from the offset vector.
    /// </summary>
    internal static Plane RotatePlaneY(Plane plane, Point3d pt)
    {
      Vector3d v = pt - plane.Origin;
      if (v.IsZero) return plane;
      return GH_PlaneModifier.Set_Y(plane, v);
    }
    #endregion

    #region static getters
    /// <summary>
    /// Prompt user for a Plane.
    /// </summary>
    /// <returns></returns>
    public static GH_Plane GetPlane()
    {
      Plane plane = Plane.Unset;
      GetPlaneOrigin gpo = new GetPlaneOrigin();
      switch (gpo.Get())
      {
        case GetResult.Point:
          plane = gpo.Plane;
          // The origin is taken from the accepted point rather than from the last mouse move.
          plane.Origin = gpo.Point();
          break;

        case GetResult.Option:
          switch (gpo.Option().EnglishName)
          {
            case "WorldXY":
              return new GH_Plane(Plane.WorldXY);

            case "WorldZX":
              return new GH_Plane(Plane.WorldZX);

            case "WorldYZ":
              return new GH_Plane(Plane.WorldYZ);
          }
          break;
        default:
          return null;
      }

      Plane P = plane;
      // The X-axis step starts from the origin-step plane, so its preview begins with the
      // construction-plane orientation.
      GetPlaneXAxis gpx = new GetPlaneXAxis(plane);
      switch (gpx.Get())
      {
        case GetResult.Point:
          P = RotatePlaneX(plane, gpx.Point());
          break;

        case GetResult.Option:
          switch (gpx.Option().EnglishName)
          {
            case "ParallelGrid":
              // Keeps the construction-plane orientation at the picked origin.
              return new GH_Plane(plane);

            case "ParallelXY":
              // A plane built from a point and two vectors takes them as X and Y, e.g. ParallelYZ
              // gives X = world Y, Y = world Z and a normal along world X.
              return new GH_Plane(new Plane(plane.Origin, Vector3d.XAxis, Vector3d.YAxis));

            case "ParallelYZ":
              return new GH_Plane(new Plane(plane.Origin, Vector3d.YAxis, Vector3d.ZAxis));

            case "ParallelZX":
              return new GH_Plane(new Plane(plane.Origin, Vector3d.ZAxis, Vector3d.XAxis));
          }
          break;
        default:
          return null;
      }

      Plane Q = P;
      GetPlaneYAxis gpy = new GetPlaneYAxis(P);
      switch (gpy.Get())
      {
        case GetResult.Point:
          Q = RotatePlaneY(P, gpy.Point());
          break;

        case GetResult.Option:
          // No options are added at this step, so an option result leaves Q equal to the X-step
          // plane.
          break;

        default:
          return null;
      }

      // Rejects a plane that failed to form, which also ends a GetPlanes session.
      if (!Q.IsValid) return null;
      return new GH_Plane(Q);
    }

    /// <summary>
    /// Use the interactive interface to enable the user create planes/
    /// </summary>
    /// <returns>A list of all planes created.</returns>
    public static List<GH_Plane> GetPlanes()
    {
      var previewUtil = new GH_PreviewUtil();
      try
      {
        List<GH_Plane> obj_vec = new List<GH_Plane>();
        while (true)
        {
          GH_Plane p = GetPlane();
          // A cancelled or invalid plane ends the session and returns the planes gathered so far,
          // possibly an empty list.
          if (p == null) return obj_vec;
          if (!p.Value.IsValid) return obj_vec;

          obj_vec.Add(p);

          previewUtil.AddPlane(p.Value);
          previewUtil.Redraw();
        }
      }
      catch
      {
        // Don't throw Exception
      }
      finally
      {
        // Previews are cleared before disposal, so accepted planes do not stay on screen after the
        // prompts end.
        previewUtil.Clear();
        previewUtil.Dispose();
        previewUtil = null;
      }
      return null;
    }
    #endregion

    /// <summary>
    /// Draws an 11 by 11 line grid in the plane, with gray lines, a thick dark red X axis and a
    /// dark green Y axis, each ending in a filled arrowhead.
    /// </summary>
    private static void DrawPlane(DisplayPipeline pl, RhinoViewport vp, Plane p)
    {
      double wtos = 0.0;
      // wtos is the world-to-screen scale at the origin; if it cannot be found, nothing is drawn.
      if (!vp.GetWorldToScreenScale(p.Origin, out wtos)) return;

      // Example: at wtos 1, 10 × 1 = 10 is under 20 so density becomes 20, then × 0.2 gives 4 and
      // the grid spans ±20 units; at wtos 5, 10 × 5 = 50 passes, density becomes 2 and the grid
      // spans ±10.
      double density = 10.0;                                  // One every 10 units
      if (density * wtos < 20.0) density = 20.0 / wtos;       // At least 20 pixels between each asterisk
      density *= 5.0 / 25.0;                                  // And 5 lines - not 25!

      // Lines parallel to the X axis at y = i × density; the line at i = 0 is the X axis itself.
      for (int i = -5; i <= 5; i++)
      {
        Point3d p0 = p.PointAt(-5.0 * density, i * density);
        Point3d p1 = p.PointAt(+5.0 * density, i * density);

        // The X axis is drawn gray on its negative half and thick red on its positive half, with a
        // triangle from ±0.25 at x = 5 to a tip at 5.5.
        if (i == 0)
        {
          Point3d A = p.Origin;
          Point3d B = p.PointAt(5.5 * density, i * density);
          Point3d C = p.PointAt(5.0 * density, (i - 0.25) * density);
          Point3d D = p.PointAt(5.0 * density, (i + 0.25) * density);
          pl.DrawLine(p0, A, Color.Gray);
          pl.DrawLine(A, p1, Color.DarkRed, 3);
          pl.DrawPolygon(new Point3d[] { C, B, D }, Color.DarkRed, true);
        }
        else
        {
          pl.DrawLine(p0, p1, Color.Gray);
        }
      }

      // Same pass for lines parallel to the Y axis, with the positive Y half and its arrowhead in
      // dark green.
      for (int i = -5; i <= 5; i++)
      {
        Point3d p0 = p.PointAt(i * density, -5.0 * density);
        Point3d p1 = p.PointAt(i * density, +5.0 * density);

        if (i == 0)
        {
          Point3d A = p.Origin;
          Point3d B = p.PointAt(i * density, 5.5 * density);
          Point3d C = p.PointAt((i-0.25) * density, 5.0 * density);
          Point3d D = p.PointAt((i + 0.25) * density, 5.0 * density);
          pl.DrawLine(p0, A, Color.Gray);
          pl.DrawLine(A, p1, Color.DarkGreen, 3);
          pl.DrawPolygon(new Point3d[] { C, B, D }, Color.DarkGreen, true);
        }
        else
        {
          pl.DrawLine(p0, p1, Color.Gray);
        }
      }
    }
  }
}
