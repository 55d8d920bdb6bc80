/*
 * Base class for field elements that holds an optional limiting box. GH_Field.TensorAt skips an
 * element whose IsLimited is set and whose Limits do not contain the point. Subclasses supply the
 * identifying Guid, the force, the bounds and the copy. By default an element is never coincident
 * with a point and draws nothing.
 */
using System;
using Rhino.Geometry;
using GH_IO;
using GH_IO.Serialization;

namespace Grasshopper.Kernel.Types
{
  public abstract class GH_FieldElement : IGH_FieldElement, GH_ISerializable, IGH_PreviewData
  {
    bool m_isLimited = false;
    Box m_limits = Box.Empty;

    protected GH_FieldElement()
    {
    }

    public bool IsLimited
    {
      get { return m_isLimited; }
      set { m_isLimited = value; }
    }
    public Box Limits
    {
      get { return m_limits; }
      set { m_limits = value; }
    }

    public abstract Guid ElementGuid { get; }
    public abstract BoundingBox BoundingBox { get; }
    public abstract IGH_FieldElement Duplicate();
    public abstract Vector3d Force(Point3d location);
    public virtual bool IsCoincident(Point3d point, double tolerance) { return false; }

    /// <summary>
    /// Subclasses write their own values first and then call this method, which nests the flag and
    /// the box under a "Limits" chunk.
    /// </summary>
    public virtual bool Write(GH_IWriter writer)
    {
      GH_IWriter item = writer.CreateChunk("Limits");
      item.SetBoolean("IsLimited", this.IsLimited);
      GH_Box box = new GH_Box(this.Limits);
      box.Write(item);
      return true;
    }
    public virtual bool Read(GH_IReader reader)
    {
      // Archives without a "Limits" chunk load as unlimited with an empty box. The method reports
      // success either way.
      GH_IReader item = reader.FindChunk("Limits");

      if (item != null)
      {
        item.TryGetBoolean("IsLimited", ref m_isLimited);
        GH_Box box = new GH_Box();
        box.Read(item);
        m_limits = box.Value;
      }
      else
      {
        this.IsLimited = false;
        this.Limits = Box.Empty;
      }

      return true;
    }

    public virtual BoundingBox ClippingBox
    {
      get { return this.BoundingBox; }
    }
    public virtual void DrawViewportMeshes(GH_PreviewMeshArgs args)
    {
    }
    public virtual void DrawViewportWires(GH_PreviewWireArgs args)
    {
    }
  }
}
