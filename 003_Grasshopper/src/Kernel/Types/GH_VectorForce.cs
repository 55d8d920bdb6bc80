using System;
using Rhino.Display;
using Rhino.Geometry;
using GH_IO.Serialization;

namespace Grasshopper.Kernel.Types
{
  /// <summary>
  /// VectorForce field type.
  /// </summary>
  public class GH_VectorForce : GH_FieldElement
  {
    #region Fields
    Line m_chord;
    #endregion

    /// <summary>
    /// Creates a new vector force.
    /// </summary>
    public GH_VectorForce()
      : base()
    { }

    /// <summary>
    /// Creates an exact copy of this vector force.
    /// </summary>
    /// <returns>A duplicate of this force.</returns>
    public override IGH_FieldElement Duplicate()
    {
      GH_VectorForce dup = new GH_VectorForce();
      dup.IsLimited = IsLimited;
      dup.Limits = Limits;
      dup.Chord = Chord;
      return dup;
    }

    /// <summary>
    /// Gets or sets the line that defines the force vector.
    /// </summary>
    public Line Chord
    {
      get { return m_chord; }
      set { m_chord = value; }
    }

    /// <summary>
    /// Returns a unique element identifier.
    /// </summary>
    public override Guid ElementGuid
    {
      get { return new Guid("{9BB29014-FF5A-445d-9D99-A7D124ABC906}"); }
    }

    /// <summary>
    /// Returns a bounding box for the filed element.
    /// </summary>
    public override BoundingBox BoundingBox
    {
      get { return Chord.BoundingBox; }
    }

    /// <summary>
    /// Returns the vectorial force at a certain point.
    /// </summary>
    /// <param name="location">Point where force is desired.</param>
    /// <returns>Vectorial force in Newtons.</returns>
    public override Vector3d Force(Point3d location)
    {
      return Chord.Direction;
    }

    /// <summary>
    /// Define serialisation logic.
    /// </summary>
    /// <param name="writer"></param>
    /// <returns></returns>
    public override bool Write(GH_IWriter writer)
    {
      writer.SetDouble("X0", Chord.FromX);
      writer.SetDouble("Y0", Chord.FromY);
      writer.SetDouble("Z0", Chord.FromZ);
      writer.SetDouble("X1", Chord.ToX);
      writer.SetDouble("Y1", Chord.ToY);
      writer.SetDouble("Z1", Chord.ToZ);

      return base.Write(writer);
    }

    /// <summary>
    /// Define deserialisation logic.
    /// </summary>
    /// <param name="reader"></param>
    /// <returns></returns>
    public override bool Read(GH_IReader reader)
    {
      double x0 = 0;
      double y0 = 0;
      double z0 = 0;
      double x1 = 0;
      double y1 = 0;
      double z1 = 0;
      reader.TryGetDouble("X0", ref x0);
      reader.TryGetDouble("Y0", ref y0);
      reader.TryGetDouble("Z0", ref z0);
      reader.TryGetDouble("X1", ref x1);
      reader.TryGetDouble("Y1", ref y1);
      reader.TryGetDouble("Z1", ref z1);

      Chord = new Line(x0, y0, z0, x1, y1, z1);

      return base.Read(reader);
    }

    /// <summary>
    /// Define render geometry.
    /// </summary>
    /// <param name="args"></param>
    public override void DrawViewportWires(GH_PreviewWireArgs args)
    {
      // The start circle is dropped if no screen scale or view plane is available; the arrow is
      // drawn only for a non-zero length.
      double scale = 0;
      if (args.Viewport.GetWorldToScreenScale(Chord.From, out scale) && scale > 0)
      {
        Plane plane = new Plane();
        if (args.Viewport.GetFrustumNearPlane(out plane))
        {
          plane.Origin = Chord.From;
          double ssr = 3.0 / scale;
          args.Pipeline.DrawCircle(new Circle(plane, ssr), args.Color, 2);
        }
      }
      if (Chord.Length > 0 && args.Viewport.GetWorldToScreenScale(Chord.To, out scale) && scale > 0)
        args.Pipeline.DrawLineArrow(Chord, args.Color, 2, 10 / scale);
    }
  }
}
