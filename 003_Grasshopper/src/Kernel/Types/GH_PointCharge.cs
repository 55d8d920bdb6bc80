/*
 * Point-shaped field element whose force points away from its location for a positive charge and
 * toward it for a negative one. The magnitude is the charge divided by the distance raised to
 * Decay. GH_Field adds this Force to the forces of its other elements, calls IsCoincident while
 * tracing field lines, and finds this class again on loading through ElementGuid. Write stores
 * location, charge and decay before the base limits chunk, and Read restores the same layout. The
 * preview draws screen-sized circles and markers that show the sign of the charge.
 */
using System;
using Rhino.Geometry;
using GH_IO.Serialization;
using Rhino.Display;

namespace Grasshopper.Kernel.Types
{
  public class GH_PointCharge : GH_FieldElement
  {
    #region members
    /// <summary>
    /// Defaults are the origin, inverse-square falloff (decay 2) and unit charge. Read resets
    /// charge and decay to the same values.
    /// </summary>
    Point3d m_location = new Point3d();
    double m_decay = 2.0;
    double m_charge = 1.0;
    #endregion

    #region constructors
    public GH_PointCharge()
    {
    }
    /// <summary>
    /// Copies the limits as well, so the duplicate is scoped exactly like the original.
    /// </summary>
    public override IGH_FieldElement Duplicate()
    {
      return new GH_PointCharge()
      {
        IsLimited = this.IsLimited,
        Limits = this.Limits,
        Location = this.Location,
        Charge = this.Charge,
        Decay = this.Decay
      };
    }
    #endregion

    #region properties
    public Point3d Location
    {
      get { return m_location; }
      set { m_location = value; }
    }
    public double Charge
    {
      get { return m_charge; }
      set { m_charge = value; }
    }
    public double Decay
    {
      get { return m_decay; }
      set { m_decay = value; }
    }

    public override Guid ElementGuid
    {
      // Must stay fixed, because GH_Field.Read maps this Guid back to this class when loading
      // archives.
      get { return new Guid("{5235BB94-AF80-461d-A1CB-358C55C40D1E}"); }
    }
    /// <summary>
    /// A degenerate box at the charge's location, which the base class also returns as the
    /// ClippingBox.
    /// </summary>
    public override BoundingBox BoundingBox
    {
      get { return new BoundingBox(m_location, m_location); }
    }
    #endregion

    #region methods
    /// <summary>
    /// The test includes points exactly at the tolerance. GH_Field.SolveSteps passes twice its
    /// accuracy.
    /// </summary>
    public override bool IsCoincident(Point3d point, double tolerance)
    {
      return (this.Location.DistanceTo(point) <= tolerance);
    }
    /// <summary>
    /// Example: with charge 1, decay 2 and a location 2 units away, the magnitude is 1/2² = 0.25,
    /// directed away from the charge. Charge −1 gives the same magnitude pointing toward it.
    /// </summary>
    public override Vector3d Force(Point3d location)
    {
      if (m_charge == 0)
        return Vector3d.Zero;

      Vector3d field = location - m_location;
      // A point on the charge itself has no direction, so it yields zero instead of dividing by
      // zero.
      if (field.IsTiny(1e-64))
        return Vector3d.Zero;

      double distance = field.Length;
      double force = 0.0;

      // Shortcut for decay 1. It gives the same value as the Pow branch.
      if (m_decay == 1.0)
        force = 1.0 / distance;
      else
        force = 1.0 / Math.Pow(distance, m_decay);

      field.Unitize();
      field *= force * m_charge;

      return field;
    }

    #endregion

    #region serialisation
    public override bool Write(GH_IWriter writer)
    {
      writer.SetDouble("X", this.Location.X);
      writer.SetDouble("Y", this.Location.Y);
      writer.SetDouble("Z", this.Location.Z);
      writer.SetDouble("Charge", this.Charge);
      writer.SetDouble("Decay", this.Decay);
      return base.Write(writer);
    }
    public override bool Read(GH_IReader reader)
    {
      // Defaults are set first because TryGetDouble leaves the target unchanged when a key is
      // missing. Missing coordinates mean 0.
      this.Charge = 1.0;
      this.Decay = 2.0;

      double X = 0.0, Y = 0.0, Z = 0.0;
      reader.TryGetDouble("X", ref X);
      reader.TryGetDouble("Y", ref Y);
      reader.TryGetDouble("Z", ref Z);
      this.Location = new Point3d(X, Y, Z);

      reader.TryGetDouble("Charge", ref m_charge);
      reader.TryGetDouble("Decay", ref m_decay);

      return base.Read(reader);
    }
    #endregion

    public override void DrawViewportWires(GH_PreviewWireArgs args)
    {
      // Radii are given in pixels and divided by the world-to-screen scale. With 2 pixels per
      // unit, the 3, 6 and 12 pixel radii become 1.5, 3 and 6 units. If the scale or the near
      // plane is not available, only an X point is drawn.
      double wte = 0.0;
      if (!args.Viewport.GetWorldToScreenScale(this.Location, out wte) || wte <= 0)
      {
        args.Pipeline.DrawPoint(this.Location, PointStyle.X, 4, args.Color);
        return;
      }

      Plane plane;
      if (!args.Viewport.GetFrustumNearPlane(out plane))
      {
        args.Pipeline.DrawPoint(this.Location, PointStyle.X, 4, args.Color);
        return;
      }

      // The near plane's orientation is moved to the charge, so the circles lie parallel to the
      // view's near plane.
      plane.Origin = this.m_location;

      double r0 = 3.0 / wte;
      double r1 = 6.0 / wte;
      double r2 = 12.0 / wte;

      args.Pipeline.DrawCircle(new Circle(plane, r0), args.Color, 2);
      args.Pipeline.DrawCircle(new Circle(plane, r1), args.Color, 2);

      // Zero charge: a single diagonal stroke through the centre, from (−r1,−r1) to (r1,r1) in
      // plane coordinates.
      if (m_charge == 0)
      {
        Point3d e = plane.PointAt(r1, +r1, 0);
        Point3d w = plane.PointAt(-r1, -r1, 0);
        args.Pipeline.DrawLine(e, w, args.Color, 2);
      }
      else if (m_charge > 0)
      {
        // Positive charge: four markers on the diagonals at the 12-pixel radius. Each is oriented
        // by its offset from the centre and drawn with an angle argument of π.
        Point3d ne = plane.PointAt(r2, r2, 0);
        Point3d nw = plane.PointAt(-r2, r2, 0);
        Point3d sw = plane.PointAt(-r2, -r2, 0);
        Point3d se = plane.PointAt(r2, -r2, 0);

        args.Pipeline.DrawMarker(ne, ne - this.Location, args.Color, 2, 10, Math.PI);
        args.Pipeline.DrawMarker(nw, nw - this.Location, args.Color, 2, 10, Math.PI);
        args.Pipeline.DrawMarker(sw, sw - this.Location, args.Color, 2, 10, Math.PI);
        args.Pipeline.DrawMarker(se, se - this.Location, args.Color, 2, 10, Math.PI);
      }
      else
      {
        // Negative charge: four markers at the 6-pixel radius, oriented the same way but drawn
        // without the angle argument.
        Point3d ne = plane.PointAt(r1, r1, 0);
        Point3d nw = plane.PointAt(-r1, r1, 0);
        Point3d sw = plane.PointAt(-r1, -r1, 0);
        Point3d se = plane.PointAt(r1, -r1, 0);

        args.Pipeline.DrawMarker(ne, ne - this.Location, args.Color, 2, 10);
        args.Pipeline.DrawMarker(nw, nw - this.Location, args.Color, 2, 10);
        args.Pipeline.DrawMarker(sw, sw - this.Location, args.Color, 2, 10);
        args.Pipeline.DrawMarker(se, se - this.Location, args.Color, 2, 10);

      }
    }
  }
}
