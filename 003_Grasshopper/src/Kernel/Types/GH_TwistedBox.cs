using System;
using System.Collections.Generic;

using Rhino;
using Rhino.Geometry;
using Rhino.DocObjects;
using GH_IO.Serialization;

namespace Grasshopper.Kernel.Types
{
  /// <summary>
  /// A twisted box: a hexahedron given by eight free corners. Corners 0-3 run around the bottom
  /// face, corners 4-7 around the top face, each above the bottom corner with the same index
  /// minus four. Transforms and morphs move only the corners.
  /// </summary>
  public class GH_TwistedBox : GH_GeometricGoo<Point3d[]>, IGH_BakeAwareData, IGH_PreviewData
  {
    /// <summary>
    /// The twelve edges as pairs of corner indices.
    /// </summary>
    private static readonly int[] EdgeIndices = { 0, 1, 1, 2, 2, 3, 3, 0, 4, 5, 5, 6, 6, 7, 7, 4, 0, 4, 1, 5, 2, 6, 3, 7 };

    #region constructors
    /// <summary>
    /// Initializes a box with all corners at the origin.
    /// </summary>
    public GH_TwistedBox()
    {
      m_value = new Point3d[8];
    }
    /// <summary>
    /// Initializes a box from its first eight corners.
    /// </summary>
    public GH_TwistedBox(IEnumerable<Point3d> corners) : this()
    {
      Set(corners);
    }
    public GH_TwistedBox(GH_TwistedBox other) : this()
    {
      if (other == null)
        throw new ArgumentNullException(nameof(other));
      Array.Copy(other.m_value, m_value, 8);
      ReferenceID = other.ReferenceID;
    }
    #endregion

    #region corners
    /// <summary>
    /// Sets the corners from the first eight points of a sequence.
    /// </summary>
    public void Set(IEnumerable<Point3d> corners)
    {
      int i = 0;
      foreach (Point3d pt in corners)
      {
        if (i == 8) break;
        m_value[i++] = pt;
      }
    }
    /// <summary>
    /// Sets one corner.
    /// </summary>
    public void Corner(int index, Point3d point)
    {
      m_value[index] = point;
    }
    /// <summary>
    /// Creates a Brep with the six (possibly twisted) faces of the box.
    /// </summary>
    public Brep ToBRep()
    {
      return Brep.CreateFromBox(m_value);
    }
    #endregion

    #region methods
    public override IGH_Goo Duplicate()
    {
      return new GH_TwistedBox(this);
    }
    public override IGH_GeometricGoo DuplicateGeometry()
    {
      return new GH_TwistedBox(this);
    }
    #endregion

    #region properties
    public override bool IsValid
    {
      get
      {
        if (m_value == null || m_value.Length != 8) return false;
        foreach (Point3d pt in m_value)
          if (!pt.IsValid) return false;
        return true;
      }
    }
    public override BoundingBox Boundingbox
    {
      get { return new BoundingBox(m_value); }
    }
    public override BoundingBox GetBoundingBox(Transform xform)
    {
      Point3d[] corners = (Point3d[])m_value.Clone();
      for (int i = 0; i < corners.Length; i++)
        corners[i].Transform(xform);
      return new BoundingBox(corners);
    }
    public override string ToString()
    {
      return "Twisted Box";
    }
    public override string TypeName
    {
      get { return "Twisted Box"; }
    }
    public override string TypeDescription
    {
      get { return "A box with eight free corners"; }
    }
    #endregion

    #region transformation
    public override IGH_GeometricGoo Transform(Transform xform)
    {
      for (int i = 0; i < 8; i++)
        m_value[i].Transform(xform);
      return this;
    }
    public override IGH_GeometricGoo Morph(SpaceMorph xmorph)
    {
      for (int i = 0; i < 8; i++)
        m_value[i] = xmorph.MorphPoint(m_value[i]);
      return this;
    }
    #endregion

    #region casting
    /// <summary>
    /// Boxes give their own corners; any other geometry gives the corners of its world-aligned
    /// bounding box.
    /// </summary>
    public override bool CastFrom(object source)
    {
      if (source == null) return false;
      if (source is GH_TwistedBox)
      {
        Array.Copy(((GH_TwistedBox)source).m_value, m_value, 8);
        return true;
      }
      if (source is IGH_Goo && !(source is IGH_GeometricGoo))
        source = ((IGH_Goo)source).ScriptVariable();

      Box box = Box.Unset;
      if (GH_Convert.ToBox_Primary(source, ref box))
      {
        Set(box.GetCorners());
        return true;
      }
      if (source is IGH_GeometricGoo)
      {
        BoundingBox bbox = ((IGH_GeometricGoo)source).Boundingbox;
        if (!bbox.IsValid) return false;
        Set(bbox.GetCorners());
        return true;
      }
      return false;
    }
    public override bool CastTo<Q>(out Q target)
    {
      if (typeof(Q).IsAssignableFrom(typeof(Brep)))
      {
        object brep = ToBRep();
        if (brep != null)
        {
          target = (Q)brep;
          return true;
        }
      }
      target = default(Q);
      return false;
    }
    #endregion

    #region serialization
    public override bool Write(GH_IWriter writer)
    {
      for (int i = 0; i < 8; i++)
        writer.SetPoint3D("Corner" + i, new GH_IO.Types.GH_Point3D(m_value[i].X, m_value[i].Y, m_value[i].Z));
      return true;
    }
    public override bool Read(GH_IReader reader)
    {
      for (int i = 0; i < 8; i++)
      {
        GH_IO.Types.GH_Point3D pt = reader.GetPoint3D("Corner" + i);
        m_value[i] = new Point3d(pt.x, pt.y, pt.z);
      }
      return true;
    }
    #endregion

    #region baking and previewing
    public bool BakeGeometry(RhinoDoc doc, ObjectAttributes att, out Guid obj_guid)
    {
      obj_guid = Guid.Empty;
      Brep brep = IsValid ? ToBRep() : null;
      if (brep == null) return false;
      obj_guid = doc.Objects.AddBrep(brep, att);
      return true;
    }
    public BoundingBox ClippingBox
    {
      get { return Boundingbox; }
    }
    public void DrawViewportMeshes(GH_PreviewMeshArgs args)
    {
    }
    /// <summary>
    /// Draws the twelve edges.
    /// </summary>
    public void DrawViewportWires(GH_PreviewWireArgs args)
    {
      for (int i = 0; i < EdgeIndices.Length; i += 2)
        args.Pipeline.DrawLine(new Line(m_value[EdgeIndices[i]], m_value[EdgeIndices[i + 1]]), args.Color, args.Thickness);
    }
    #endregion
  }
}
