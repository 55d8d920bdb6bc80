/*
 * Wraps a Rhino Rectangle3d as Grasshopper geometry data that can be duplicated, transformed,
 * converted, baked, previewed and saved. Transformations keep the rectangle type only while the
 * shape can stay a rectangle; otherwise the outline becomes a curve. Write and Read store the base
 * plane's origin and X and Y axes plus the two edge intervals, and the plane is rebuilt from
 * these. The nested proxy exposes the plane and intervals as editable properties whose change
 * callbacks write straight back into the owner's value.
 */
using System;
using Grasshopper.Getters;
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel.Special;
using Grasshopper.Kernel.Utility;
using Rhino.Display;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino;
using GH_IO.Serialization;
using System.ComponentModel;

namespace Grasshopper.Kernel.Types
{
  public class GH_Rectangle : GH_GeometricGoo<Rectangle3d>, IGH_BakeAwareData, IGH_PreviewData
  {

    #region constructors
    public GH_Rectangle()
    {
    }
    public GH_Rectangle(Rectangle3d rec)
      : base(rec)
    {
    }
    
    /// <summary>
    /// Rectangle3d is a struct, so the copy constructor receives an independent copy of the value.
    /// </summary>
    public GH_Rectangle(GH_Rectangle other)
      : base(other.m_value)
    {
    }
    #endregion

    #region duplication methods
    public override IGH_Goo Duplicate()
    {
      return DuplicateRectangle();
    }
    public override IGH_GeometricGoo DuplicateGeometry()
    {
      return DuplicateRectangle();
    }
    public GH_Rectangle DuplicateRectangle()
    {
      return new GH_Rectangle(this);
    }
    #endregion

    #region properties
    public override bool IsValid
    {
      get
      {
        return this.m_value.IsValid;
      }
    }
    public override string IsValidWhyNot
    {
      get
      {
        return GH_Format.FormatRectangleValidity(this.m_value, "Rectangle");
      }
    }
    public override BoundingBox Boundingbox
    {
      get
      {
        return this.m_value.BoundingBox;
      }
    }
    public override BoundingBox GetBoundingBox(Transform xform)
    {
        // The box of the transformed corner polyline is returned, instead of transforming the
        // untransformed box.
        Polyline bbox = m_value.ToPolyline();
        bbox.Transform(xform);
        return bbox.BoundingBox;
    }
    public override string ToString()
    {
      return string.Format("Rectangle (w={0}, h={1})", GH_Format.FormatDouble(this.m_value.Width), GH_Format.FormatDouble(this.m_value.Height));
    }
    
    public override string TypeDescription
    {
      get
      {
        return "3D rectangle";
      }
    }

    public override string TypeName
    {
      get
      {
        return "Rectangle";
      }
    }
    #endregion

    #region casting methods

    public override IGH_GeometricGoo Transform(Transform xform)
    {
      // An invalid rectangle is not transformed and yields null.
      if (!IsValid)
      {
        return null;
      }

      // A non-similarity transform, such as a shear or a non-uniform scale, cannot keep a
      // rectangle. The outline is therefore transformed as a polyline and returned as a curve.
      if (xform.SimilarityType == TransformSimilarityType.NotSimilarity)
      {
        Polyline rec = m_value.ToPolyline();
        rec.Transform(xform);
        return new GH_Curve(new PolylineCurve(rec));
      }

      // A similarity transform modifies this instance's value in place and returns this same
      // object, not a copy.
      m_value.Transform(xform);
      return this;
    }
    public override IGH_GeometricGoo Morph(SpaceMorph xmorph)
    {
      if (!IsValid)
      {
        return null;
      }
      // A morph always produces a curve, because the morphed NURBS outline need not stay
      // rectangular.
      NurbsCurve rec = m_value.ToNurbsCurve();
      xmorph.Morph(rec);
      return new GH_Curve(rec);
    }
    public override bool CastFrom(object source)
    {
      // The temporary starts with the current value and is copied back whatever the conversion
      // returns. The stored rectangle therefore becomes whatever the conversion leaves in the
      // temporary.
      GH_Rectangle x = new GH_Rectangle();
      x.m_value = this.m_value;
      bool result = GH_Convert.ToGHRectangle(source, GH_Conversion.Both, ref x);
      this.m_value = x.m_value;
      return result;
    }

    public override bool CastTo<T>(out T target)
    {
      // Only a T that can hold GH_TypeLib.t_rc_rectangle succeeds. The value is boxed to object so
      // that the generic cast compiles.
      if (typeof(T).IsAssignableFrom(GH_TypeLib.t_rc_rectangle))
      {
        object obj = this.m_value;
        target = (T)obj;
            return true;
      }
      target = default(T);
      return false;
    }
    #endregion

    public override bool Write(GH_IO.Serialization.GH_IWriter writer)
    {
        // The plane is saved as its origin plus its X and Y axes; the Z axis is not stored and
        // follows from them on reading.
        GH_IO.Types.GH_Plane temppln = new GH_IO.Types.GH_Plane(
          m_value.Plane.Origin.X, m_value.Plane.Origin.Y, m_value.Plane.Origin.Z,
          m_value.Plane.XAxis.X, m_value.Plane.XAxis.Y, m_value.Plane.XAxis.Z,
          m_value.Plane.YAxis.X, m_value.Plane.YAxis.Y, m_value.Plane.YAxis.Z);
          writer.SetPlane("Plane", temppln);
        
        // The X interval is saved as u and the Y interval as v, matching how Read rebuilds them.
        GH_IO.Types.GH_Interval2D tempint = new GH_IO.Types.GH_Interval2D(m_value.X.T0, m_value.X.T1, m_value.Y.T0, m_value.Y.T1);
            writer.SetInterval2D("Size", tempint);

        return true;
    }
    public override bool Read(GH_IO.Serialization.GH_IReader reader)
    {

        GH_IO.Types.GH_Plane tempplane = reader.GetPlane("Plane");
        GH_IO.Types.GH_Interval2D tempint2d = reader.GetInterval2D("Size");

        Point3d polo = new Point3d(tempplane.Origin.x, tempplane.Origin.y, tempplane.Origin.z);
        Vector3d vx = new Vector3d(tempplane.XAxis.x, tempplane.XAxis.y, tempplane.XAxis.z);
        Vector3d vy = new Vector3d(tempplane.YAxis.x, tempplane.YAxis.y, tempplane.YAxis.z);

        // The intervals are the rectangle's X and Y domains on the plane, not just a width and
        // height. An offset rectangle, such as one with X from 2 to 5, therefore survives a round
        // trip.
        m_value = new Rectangle3d(new Plane(polo,vx,vy), new Interval(tempint2d.u.a,tempint2d.u.b), new Interval(tempint2d.v.a,tempint2d.v.b));
        
        return true;
    }

    public bool BakeGeometry(Rhino.RhinoDoc doc, Rhino.DocObjects.ObjectAttributes att, out Guid obj_guid)
    {
      // An invalid rectangle is not baked; the output id is Guid.Empty and false is returned.
      if (!IsValid)
      {
        obj_guid = Guid.Empty;
        return false;
      }
      // The outline is baked as a polyline with the given attributes.
      obj_guid = doc.Objects.AddPolyline(m_value.ToPolyline(), att);
      return true;
    }
    
    #region IGH_PreviewData Members
    public BoundingBox ClippingBox
    {
      get
      {
        return Boundingbox;
      }
    }
    public void DrawViewportMeshes(GH_PreviewMeshArgs args)
    {
    }
    public void DrawViewportWires(GH_PreviewWireArgs args)
    {
      Point3d p0 = m_value.Corner(0);
      Point3d p1 = m_value.Corner(1);
      Point3d p2 = m_value.Corner(2);
      Point3d p3 = m_value.Corner(3);

      // The four edges join corner 0 to 1, 1 to 2, 2 to 3 and 3 back to 0, which closes the
      // outline.
      args.Pipeline.DrawLine(p0, p1, args.Color, args.Thickness);
      args.Pipeline.DrawLine(p1, p2, args.Color, args.Thickness);
      args.Pipeline.DrawLine(p2, p3, args.Color, args.Thickness);
      args.Pipeline.DrawLine(p3, p0, args.Color, args.Thickness);
    }
    #endregion // IGH_PreviewData Members

    #region IGH_Goo Proxy

    public override IGH_GooProxy EmitProxy()
    {
      return new GH_RectangleProxy(this);
    }

    public class GH_RectangleProxy : GH_GooProxy<GH_Rectangle>
    {
      public GH_RectangleProxy(GH_Rectangle nOwner)
        : base(nOwner)
      {
      }
      public override void Construct()
      {
        try
        {
          // The document editor is faded out while the user picks a rectangle. It is faded back in
          // by the finally block, even if picking throws.
          Instances.DocumentEditorFadeOut();
          GH_Rectangle ghr = GH_RectangleGetter.GetRectangle();
          // A null result leaves the current value unchanged.
          if (ghr != null)
          {
            Owner.Value = ghr.Value;
          }
        }
        finally
        {
          Instances.DocumentEditorFadeIn();
        }
      }

      #region Properties (DisplayName, Description, Category, PropertyType)
      [Description("Base Plane origin")]
      [Category("Plane")]
      [RefreshProperties(RefreshProperties.All)]
      public GH_Point3d_Wrapper Origin
      {
        get
        {
          // Each property getter wraps a copy of the current value together with a change
          // callback; edits reach the owner only through that callback.
          Point3d pt = Owner.m_value.Plane.Origin;
          return new GH_Point3d_Wrapper(ref pt, O_Changed);
        }
      }

      private void O_Changed(GH_Point3d_Wrapper sender, Point3d point)
      {
        // Plane is a struct, so it is copied, edited and assigned back; the origin cannot be set
        // through Owner.m_value.Plane directly.
        Plane op = Owner.m_value.Plane;
        op.Origin = point;
        Owner.m_value.Plane = op;
      }

      [Description("Plane X-Axis")]
      [Category("Plane")]
      [DisplayName("X Axis")]
      [RefreshProperties(RefreshProperties.All)]
      public GH_Vector3d_Wrapper XAxis
      {
        get
        {
          Vector3d vc = Owner.Value.Plane.XAxis;
          return new GH_Vector3d_Wrapper(ref vc, X_Changed);
        }
      }

      [Description("Plane Y-Axis")]
      [Category("Plane")]
      [DisplayName("Y Axis")]
      [RefreshProperties(RefreshProperties.All)]
      public GH_Vector3d_Wrapper YAxis
      {
        get
        {
          Vector3d vc = Owner.Value.Plane.YAxis;
          return new GH_Vector3d_Wrapper(ref vc, Y_Changed);
        }
      }

      [Description("Plane Z-Axis")]
      [Category("Plane")]
      [DisplayName("Z Axis")]
      [RefreshProperties(RefreshProperties.All)]
      public GH_Vector3d_Wrapper ZAxis
      {
        get
        {
          Vector3d vc = Owner.Value.Plane.ZAxis;
          return new GH_Vector3d_Wrapper(ref vc, Z_Changed);
        }
      }

      private void X_Changed(GH_Vector3d_Wrapper sender, Vector3d vector)
      {
        // Axis edits go through GH_PlaneModifier, and the plane it returns replaces the
        // rectangle's plane.
        Owner.m_value.Plane = GH_PlaneModifier.Set_X(Owner.m_value.Plane, vector);
      }
      private void Y_Changed(GH_Vector3d_Wrapper sender, Vector3d vector)
      {
        Owner.m_value.Plane = GH_PlaneModifier.Set_Y(Owner.m_value.Plane, vector);
      }
      private void Z_Changed(GH_Vector3d_Wrapper sender, Vector3d vector)
      {
        Owner.m_value.Plane = GH_PlaneModifier.Set_Z(Owner.m_value.Plane, vector);
      }

      [Description("Width of Rectangle")]
      [Category("Dimensions")]
      [RefreshProperties(RefreshProperties.All)]
      public GH_Interval_Wrapper Width
      {
        get
        {
          // Width and Height expose the X and Y intervals, not scalar lengths, so setting one
          // replaces that whole domain.
          Interval I = Owner.m_value.X;
          return new GH_Interval_Wrapper(ref I, W_Changed);
        }
      }
      [Description("Height of rectangle")]
      [Category("Dimensions")]
      [RefreshProperties(RefreshProperties.All)]
      public GH_Interval_Wrapper Height
      {
        get
        {
          Interval I = Owner.m_value.Y;
          return new GH_Interval_Wrapper(ref I, H_Changed);
        }
      }


      private void W_Changed(GH_Interval_Wrapper sender, Interval @int)
      {
        Owner.m_value.X = @int;
      }
      private void H_Changed(GH_Interval_Wrapper sender, Interval @int)
      {
        Owner.m_value.Y = @int;
      }

      [Description("Area of rectangle region")]
      [Category("Properties")]
      public string Area
      {
        // Area and Circumference are read-only and are recomputed from the current value on every
        // access.
        get { return NumberToString(Owner.m_value.Area); }
      }
      [Description("Circumference of rectangle region")]
      [Category("Properties")]
      public string Circumference
      {
        get { return NumberToString(Owner.m_value.Circumference); }
      }

      #endregion
    }

    #endregion
  }
}
