using System;
using Rhino.Display;
using Rhino.Geometry;
using GH_IO.Serialization;

namespace Grasshopper.Kernel.Types
{
  /// <summary>
  /// SpinForce field type.
  /// </summary>
   public class GH_SpinForce : GH_FieldElement
  {
    #region Fields
    Plane m_plane;
    double m_strength;
    double m_radius;
    double m_decay;
    #endregion

    /// <summary>
    /// Creates a new instance of a spin force.
    /// </summary>
    public GH_SpinForce()
      : base()
    { }

    /// <summary>
    /// Creates an exact copy of this spin force.
    /// </summary>
    /// <returns>A duplicate of this force.</returns>
    public override IGH_FieldElement Duplicate()
    {
      GH_SpinForce dup = new GH_SpinForce();
      dup.IsLimited = IsLimited;
      dup.Limits = Limits;
      dup.Plane = Plane;
      dup.Radius = Radius;
      dup.Strength = Strength;
      dup.Decay = Decay;
      return dup;
    }

    /// <summary>
    /// Gets or sets the plane of the spin force.
    /// </summary>
    public Plane Plane
    {
      get { return m_plane; }
      set { m_plane = value; }
    }

    /// <summary>
    /// Gets or sets the radius of the spin force.
    /// </summary>
    public double Radius
    {
      get { return m_radius; }
      set { m_radius = value; }
    }

    /// <summary>
    /// Gets or sets the strength of the spin force.
    /// </summary>
    public double Strength
    {
      get { return m_strength; }
      set { m_strength = value; }
    }

    /// <summary>
    /// Gets or sets the decay of the spin force.
    /// </summary>
    public double Decay
    {
      get { return m_decay; }
      set { m_decay = value; }
    }

    /// <summary>
    /// Returns a unique element identifier.
    /// </summary>
    public override Guid ElementGuid
    {
      get { return new Guid("{2447CEA4-865E-4180-86E9-77E20294F69F}"); }
    }

    /// <summary>
    /// Returns a bounding box for the field element.
    /// </summary>
    public override BoundingBox BoundingBox
    {
      get { return new Circle(Plane, Radius * 1.5).BoundingBox; }
    }

    /// <summary>
    /// Compute force at a certain point.
    /// </summary>
    /// <param name="location">Point to compute at.</param>
    /// <returns>Force in Newtons.</returns>
    public override Vector3d Force(Point3d location)
    {
      // Zero strength or radius, or a point on the origin, gives no force; the radius check also
      // avoids dividing by zero below.
      if (Strength == 0) return Vector3d.Zero;
      if (Radius == 0) return Vector3d.Zero;

      double dist = Plane.Origin.DistanceTo(location);
      if (dist == 0) return Vector3d.Zero;

      dist /= Radius;

      // Halves for every Radius/Decay of distance from the origin; with Decay 1, a point 2 radii
      // out gets Strength/4.
      double intensity = Strength * Math.Pow(2.0, dist * -Decay);
      double y, z;
      // The plane-local coordinates are rotated a quarter turn about the normal to give the
      // tangential direction. A point on the normal axis gives a zero vector that can't be
      // unitised, so it gets no force.
      Plane.ClosestParameter(location, out y, out z);

      Vector3d vec = Plane.XAxis * y + Plane.YAxis * z;
      vec.Rotate(Math.PI / 2, Plane.ZAxis);
      if (!vec.Unitize()) return Vector3d.Zero;

      vec *= intensity;
      return vec;
    }

    /// <summary>
    /// Define serialisation logic.
    /// </summary>
    /// <param name="writer"></param>
    /// <returns></returns>
    public override bool Write(GH_IWriter writer)
    {
      writer.SetDouble("CX", Plane.OriginX);
      writer.SetDouble("CY", Plane.OriginY);
      writer.SetDouble("CZ", Plane.OriginZ);

      writer.SetDouble("XX", Plane.XAxis.X);
      writer.SetDouble("XY", Plane.XAxis.Y);
      writer.SetDouble("XZ", Plane.XAxis.Z);

      writer.SetDouble("YX", Plane.YAxis.X);
      writer.SetDouble("YY", Plane.YAxis.Y);
      writer.SetDouble("YZ", Plane.YAxis.Z);

      writer.SetDouble("Strength", Strength);
      writer.SetDouble("Radius", Radius);
      writer.SetDouble("Decay", Decay);

      return base.Write(writer);
    }
    /// <summary>
    /// Define deserialisation logic.
    /// </summary>
    /// <param name="reader"></param>
    /// <returns></returns>
    public override bool Read(GH_IReader reader)
    {
      Point3d orig = new Point3d();
      Vector3d xax = new Vector3d();
      Vector3d yax = new Vector3d();

      // GetDouble is used with no defaults, unlike the other field types, so all of these entries
      // are expected to be present.
      orig.X = reader.GetDouble("CX");
      orig.Y = reader.GetDouble("CY");
      orig.Z = reader.GetDouble("CZ");

      xax.X = reader.GetDouble("XX");
      xax.Y = reader.GetDouble("XY");
      xax.Z = reader.GetDouble("XZ");

      yax.X = reader.GetDouble("YX");
      yax.Y = reader.GetDouble("YY");
      yax.Z = reader.GetDouble("YZ");

      // The plane is rebuilt from the origin and two axes.
      Plane = new Plane(orig, xax, yax);
      Strength = reader.GetDouble("Strength");
      Radius = reader.GetDouble("Radius");
      Decay = reader.GetDouble("Decay");

      return base.Read(reader);
    }

    /// <summary>
    /// Define render geometry.
    /// </summary>
    /// <param name="args"></param>
    public override void DrawViewportWires(GH_PreviewWireArgs args)
    {
      // A zero radius can't draw a circle, so only the origin is marked.
      if (Radius == 0)
      {
        args.Pipeline.DrawPoint(Plane.Origin, PointStyle.X, 4, args.Color);
        return;
      }

      const int numSamples = 10;

      Circle circle = new Circle(Plane, Radius);
      Circle sample = new Circle(Plane, Radius * 0.9);

      args.Pipeline.DrawCircle(circle, args.Color, 2);
      // Runs from 0 to numSamples inclusive, so the last marker lands on the first one at 2*PI.
      for (int i = 0; i <= numSamples; i++)
      {
        double t = i / (double)(numSamples) * 2.0 * Math.PI;
        Point3d pt = sample.PointAt(t);
        Vector3d t0 = sample.TangentAt(t);

        // The marker direction follows the sign of Strength; zero strength draws plain points.
        if (Strength < 0)
          args.Pipeline.DrawMarker(pt, t0, args.Color, 2, 10);
        else if (Strength == 0)
          args.Pipeline.DrawPoint(pt, PointStyle.Simple, 4, args.Color);
        else
          args.Pipeline.DrawMarker(pt, -t0, args.Color, 2, 10);
      }
    }
  }
}
