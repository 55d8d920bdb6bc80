/*
 * Wraps any value as generic goo so it can travel through parameters that have no dedicated type.
 * Values are unwrapped one level when wrapped again, so wrappers never nest. Casting, validity,
 * baking and preview are passed on to the wrapped value when it implements the matching interface,
 * and otherwise give empty or false results. Read rebuilds the value from serialized items,
 * turning known primitive and geometric item types into the standard goo types. The nested proxy
 * gives a read-only, non-parsable view for editors.
 */
using System;
using System.Collections.Generic;
using Grasshopper.Kernel.Data;
using System.Reflection;
using Rhino.Geometry;
using Rhino.DocObjects;
using Rhino;
using GH_IO.Serialization;
using GH_IO.Types;
using GH_IO;

namespace Grasshopper.Kernel.Types
{
     /// <summary>
    /// Generic goo wrapper class.
    /// </summary>
  public class GH_ObjectWrapper : GH_Goo<object>, IGH_BakeAwareData, IGH_PreviewData
  {
    public GH_ObjectWrapper()
    {
      
    }
    /// <summary>
    /// A null argument leaves the value unset. Passing another wrapper takes its inner value, so a
    /// wrapper never wraps a wrapper.
    /// </summary>
    public GH_ObjectWrapper(object obj)
    {
      if (obj == null)
        return;
      if (obj is GH_ObjectWrapper)
        this.m_value = ((GH_ObjectWrapper) obj).m_value;
      else
        this.m_value = obj;
    }

    public override IGH_Goo Duplicate()
    {
      return this.DuplicateObject();
    }
    /// <summary>
    /// Goo values are deep-copied through their own Duplicate. Any other value is shared by
    /// reference between the original and the copy.
    /// </summary>
    public GH_ObjectWrapper DuplicateObject()
    {
      if (this.m_value == null)
        return new GH_ObjectWrapper();
      if (this.m_value is IGH_Goo)
        return new GH_ObjectWrapper(((IGH_Goo) this.m_value).Duplicate());
      return new GH_ObjectWrapper(this.m_value);
    }
    public override IGH_GooProxy EmitProxy()
    {
      return new GH_ObjectWrapper.GH_GenericProxy(this);
    }
    /// <summary>
    /// Turns the source into goo when GH_Convert can, and otherwise stores the raw object. It
    /// always reports success, even for null.
    /// </summary>
    public override bool CastFrom(object source)
    {
      IGH_Goo goo = GH_Convert.ToGoo(source);
      if (goo != null)
        this.m_value = goo;
      else
        this.m_value = source;
      return true;
    }
    /// <summary>
    /// The order of checks matters. Goo values decide their own casts first. Only plain objects
    /// fall back to a direct assignment check, for example a wrapped string cast to object succeeds
    /// but cast to int fails.
    /// </summary>
    public override bool CastTo<T>(out T target)
    {
      if (this.m_value == null)
      {
        target = default (T);
        return false;
      }
      IGH_Goo nvalue = this.m_value as IGH_Goo;
      if (nvalue != null)
        return nvalue.CastTo<T>(out target);
      if (typeof (T).IsAssignableFrom(this.m_value.GetType()))
      {
        target = (T) this.m_value;
        return true;
      }
      target = default (T);
      return false;
    }
    /// <summary>
    /// If the script value has a public instance method named ShallowDuplicate with no parameters,
    /// it is called by reflection and its result is handed to scripts. This keeps scripts away from
    /// the stored instance whenever such a copy exists. A null result falls back to the original
    /// value.
    /// </summary>
    public override object ScriptVariable()
    {
      object val = base.ScriptVariable();
      if (val != null)
      {
        MethodInfo method = val.GetType().GetMethod("ShallowDuplicate", BindingFlags.Instance | BindingFlags.Public);
        if (method != null && method.GetParameters().Length == 0)
        {
          object result = method.Invoke(val, null);
          if (result != null)
            return result;
        }
      }
      return val;
    }

    /// <summary>
    /// Baking works only when the wrapped value can bake itself. Otherwise it reports failure with
    /// an empty object id.
    /// </summary>
    public bool BakeGeometry(RhinoDoc doc, ObjectAttributes att, out Guid obj_guid)
    {
      if (this.m_value == null || !(this.m_value is IGH_BakeAwareData))
      {
        obj_guid = Guid.Empty;
        return false;
      }
      IGH_BakeAwareData ghBakeAwareData = (IGH_BakeAwareData) this.m_value;
      return ghBakeAwareData.BakeGeometry(doc, att, out obj_guid);
    }
    /// <summary>
    /// Non-previewable or null values give an empty box, which adds nothing to the viewport's
    /// clipping extents.
    /// </summary>
    public BoundingBox ClippingBox
    {
    	get
    	{
		    if (this.m_value == null)
		      return BoundingBox.Empty;
		    if (!(this.m_value is IGH_PreviewData))
		      return BoundingBox.Empty;
		    IGH_PreviewData ghPreviewData = (IGH_PreviewData) this.m_value;
		    return ghPreviewData.ClippingBox;
		}
    }
    public void DrawViewportMeshes(GH_PreviewMeshArgs args)
    {
      if (this.m_value == null)
        return;
      if (!(this.m_value is IGH_PreviewData))
        return;
      IGH_PreviewData ghPreviewData = (IGH_PreviewData) this.m_value;
      ghPreviewData.DrawViewportMeshes(args);
    }
    public void DrawViewportWires(GH_PreviewWireArgs args)
    {
      if (this.m_value == null)
        return;
      if (!(this.m_value is IGH_PreviewData))
        return;
      IGH_PreviewData ghPreviewData = (IGH_PreviewData) this.m_value;
      ghPreviewData.DrawViewportWires(args);
    }

    /// <summary>
    /// A null value is invalid. Goo decides for itself, and any other non-null object counts as
    /// valid.
    /// </summary>
    public override bool IsValid
    {
      get
      {
        if (this.m_value == null)
          return false;
        if (this.m_value is IGH_Goo)
          return ((IGH_Goo) this.m_value).IsValid;
        return true;
      }
    }
    public override string ToString()
    {
      if (this.m_value == null)
        return "Null";
      return this.m_value.ToString();
    }
    public override string TypeDescription
    {
      get
      {
        return "Generic goo";
      }
    }
    public override string TypeName
    {
      get
      {
        return "Goo";
      }
    }

    /// <summary>
    /// Clears the value first, so an empty reader gives true with a null value.
    /// </summary>
    public override bool Read(GH_IReader reader)
    {
      this.m_value = null;
      if (reader.ItemCount == 0)
        return true;
      // Each recognised item overwrites the value, so with several items the last recognised one
      // wins. An item named null_string is skipped.
      foreach (GH_Item ghItem in ((IEnumerable<GH_Item>) reader.Items))
      {
        if (!(ghItem.Name == "null_string"))
        {
          // Whole-number byte and int32 become integers, while int64, single and decimal become
          // doubles. For example, an int64 of 5 is read as the number 5.0.
          if (ghItem.Type == GH_Types.gh_bool)
            this.m_value = new GH_Boolean(ghItem._bool);
          else if (ghItem.Type == GH_Types.gh_byte)
            this.m_value = new GH_Integer(ghItem._byte);
          else if (ghItem.Type == GH_Types.gh_int32)
            this.m_value = new GH_Integer(ghItem._int32);
          else if (ghItem.Type == GH_Types.gh_int64)
            this.m_value = new GH_Number(ghItem._int64);
          else if (ghItem.Type == GH_Types.gh_single)
            this.m_value = new GH_Number((double) ghItem._single);
          else if (ghItem.Type == GH_Types.gh_double)
            this.m_value = new GH_Number(ghItem._double);
          else if (ghItem.Type == GH_Types.gh_decimal)
            this.m_value = new GH_Number((double) ghItem._decimal);
          else if (ghItem.Type == GH_Types.gh_date)
            this.m_value = new GH_Time(ghItem._date);
          else if (ghItem.Type == GH_Types.gh_guid)
            this.m_value = new GH_Guid(ghItem._guid);
          else if (ghItem.Type == GH_Types.gh_string)
            this.m_value = new GH_String(ghItem._string);
          else if (ghItem.Type == GH_Types.gh_version)
            this.m_value = new GH_String(ghItem._version.ToString());
          else if (ghItem.Type == GH_Types.gh_drawing_color)
            this.m_value = new GH_Colour(ghItem._drawing_color);
          else if (ghItem.Type == GH_Types.gh_drawing_point)
            this.m_value = new GH_Point(new Point3d(ghItem._drawing_point.X, ghItem._drawing_point.Y, 0.0));
          else if (ghItem.Type == GH_Types.gh_drawing_pointf)
            this.m_value = new GH_Point(new Point3d((double) ghItem._drawing_pointf.X, (double) ghItem._drawing_pointf.Y, 0.0f));
          else if (ghItem.Type == GH_Types.gh_drawing_rectangle)
            return false;
          else if (ghItem.Type == GH_Types.gh_drawing_rectanglef)
            return false;
          else if (ghItem.Type == GH_Types.gh_drawing_size)
            this.m_value = new GH_Vector(new Vector3d(ghItem._drawing_size.Width, ghItem._drawing_size.Height, 0.0));
          else if (ghItem.Type == GH_Types.gh_drawing_sizef)
            this.m_value = new GH_Vector(new Vector3d((double) ghItem._drawing_sizef.Width, (double) ghItem._drawing_sizef.Height, 0.0f));
          else if (ghItem.Type == GH_Types.gh_interval1d)
            this.m_value = new GH_Interval(new Interval(ghItem._interval1d.a, ghItem._interval1d.b));
          else if (ghItem.Type == GH_Types.gh_interval2d)
            this.m_value = new GH_Interval2D(new UVInterval(new Interval(ghItem._interval2d.u.a, ghItem._interval2d.u.b), new Interval(ghItem._interval2d.v.a, ghItem._interval2d.v.b)));
          else if (ghItem.Type == GH_Types.gh_point2d)
            this.m_value = new GH_Point(new Point3d(ghItem._point2d.x, ghItem._point2d.y, 0.0f));
          else if (ghItem.Type == GH_Types.gh_point3d)
            this.m_value = new GH_Point(new Point3d(ghItem._point3d.x, ghItem._point3d.y, ghItem._point3d.z));
          else if (ghItem.Type == GH_Types.gh_point4d)
            this.m_value = new GH_Point(new Point3d(ghItem._point4d.x, ghItem._point4d.y, ghItem._point4d.z));
          else if (ghItem.Type == GH_Types.gh_line)
            this.m_value = new GH_Line(new Line(new Point3d(ghItem._line.A.x, ghItem._line.A.y, ghItem._line.A.z), new Point3d(ghItem._line.B.x, ghItem._line.B.y, ghItem._line.B.z)));
          else if (ghItem.Type == GH_Types.gh_boundingbox)
            return false;
          else if (ghItem.Type == GH_Types.unset)
            return false;
          else
            return false;
        }
      }
      return true;
    }

    /// <summary>
    /// Editor-facing proxy that only displays the wrapper. It cannot parse strings, UserString
    /// always reads null and ignores writes, and Construct does nothing.
    /// </summary>
    private class GH_GenericProxy : IGH_GooProxy
    {
      private GH_ObjectWrapper m_data;

      public GH_GenericProxy(GH_ObjectWrapper wrapper)
      {
        this.m_data = wrapper;
      }

      public IGH_Goo ProxyOwner
      {
        get
        {
          return this.m_data;
        }
      }
      public bool Valid
      {
        get
        {
          if (this.m_data == null)
            return false;
          return this.m_data.IsValid;
        }
      }

      /// <summary>
      /// Shows lowercase "null" for a missing wrapper, while the wrapper itself prints "Null" for a
      /// missing value.
      /// </summary>
      public string FormatInstance()
      {
        if (this.m_data == null)
          return "null";
        return this.m_data.ToString();
      }
      public bool FromString(string @in)
      {
        return false;
      }
      public bool IsParsable
      {
        get
        {
          return false;
        }
      }
      /// <summary>
      /// Returns the text unchanged because this proxy never parses input.
      /// </summary>
      public string MutateString(string @in)
      {
        return @in;
      }

      public string UserString
      {
        get
        {
          return null;
        }
        set
        {
        }
      }
      public void Construct()
      {
      }
    }
  }
}
