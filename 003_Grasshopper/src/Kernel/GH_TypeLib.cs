/*
 * Caches the System.Type objects of the plain .NET, System.Drawing, Grasshopper wrapper and
 * RhinoCommon geometry types in public static fields, together with the Type.GUID of each wrapper
 * type. Every value is set by a static field initializer. Initializers run in textual order when
 * the class is first used, so the GUID fields can read the Type fields declared above them.
 * Callers compare against these shared fields instead of repeating typeof or GUID lookups.
 */
using System;
using System.Drawing;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
namespace Grasshopper.Kernel
{
	/// <summary>
	/// The class is static and is never instantiated, so every member is a field shared by all
	/// callers, and an assignment to one is seen everywhere.
	/// </summary>
	public static class GH_TypeLib
	{
		#region Types
		/// <summary>
		/// The primitive and framework value types come first. t_int16 through t_uint64 keep the
		/// signed and unsigned widths apart, so under Type equality an Int32 never matches the
		/// t_uint32 entry.
		/// </summary>
		public static Type t_bool = typeof(bool);
		public static Type t_byte = typeof(byte);
		public static Type t_int16 = typeof(Int16);
		public static Type t_int32 = typeof(Int32);
		public static Type t_int64 = typeof(Int64);
		public static Type t_uint16 = typeof(UInt16);
		public static Type t_uint32 = typeof(UInt32);
		public static Type t_uint64 = typeof(UInt64);
		public static Type t_time = typeof(DateTime);
		public static Type t_single = typeof(Single);
		public static Type t_double = typeof(Double);
		public static Type t_decimal = typeof(Decimal);
		public static Type t_guid = typeof(Guid);
		public static Type t_char = typeof(char);
		public static Type t_string = typeof(string);
		public static Type t_color = typeof(Color);
		public static Type t_size = typeof(Size);
		public static Type t_sizef = typeof(SizeF);
		/// <summary>
		/// Qualified with System.Drawing so this field holds the GDI point, not a type of the same
		/// name from another imported namespace. t_rectangle below is qualified the same way.
		/// </summary>
		public static Type t_point = typeof(System.Drawing.Point);
		public static Type t_pointf = typeof(PointF);
		public static Type t_rectangle = typeof(System.Drawing.Rectangle);
		public static Type t_rectanglef = typeof(RectangleF);
		/// <summary>
		/// Under == this matches only a value whose type is exactly object; a derived type needs
		/// IsAssignableFrom to match it.
		/// </summary>
		public static Type t_object = typeof(object);

		/// <summary>
		/// This is an interface type, so no value has exactly this type. Tests against it need
		/// IsAssignableFrom or an is-check rather than ==.
		/// </summary>
		public static Type t_gh_goo = typeof(IGH_Goo);
		public static Type t_gh_objwrapper = typeof(GH_ObjectWrapper);
		public static Type t_gh_bool = typeof(GH_Boolean);
		public static Type t_gh_int = typeof(GH_Integer);
		public static Type t_gh_number = typeof(GH_Number);
		/// <summary>
		/// Holds the bare Complex type, while t_gh_complexnumber holds the GH_ComplexNumber
		/// wrapper; they are separate entries.
		/// </summary>
		public static Type t_gh_complex = typeof(Complex);
		public static Type t_gh_complexnumber = typeof(GH_ComplexNumber);
		public static Type t_gh_guid = typeof(GH_Guid);
		public static Type t_gh_matrix = typeof(GH_Matrix);
		public static Type t_gh_string = typeof(GH_String);
		public static Type t_gh_colour = typeof(GH_Colour);
		public static Type t_gh_time = typeof(GH_Time);
		public static Type t_gh_path = typeof(GH_Path);
		public static Type t_gh_interval2D = typeof(GH_Interval2D);
		public static Type t_gh_uvinterval = typeof(UVInterval);
		public static Type t_gh_interval = typeof(GH_Interval);
		public static Type t_gh_vector = typeof(GH_Vector);
		public static Type t_gh_point = typeof(GH_Point);
		public static Type t_gh_plane = typeof(GH_Plane);
		public static Type t_gh_arc = typeof(GH_Arc);
		public static Type t_gh_line = typeof(GH_Line);
		public static Type t_gh_curve = typeof(GH_Curve);
		public static Type t_gh_circle = typeof(GH_Circle);
		public static Type t_gh_rectangle = typeof(GH_Rectangle);
		public static Type t_gh_box = typeof(GH_Box);
		public static Type t_gh_brep = typeof(GH_Brep);
		public static Type t_gh_surface = typeof(GH_Surface);
		public static Type t_gh_mesh = typeof(GH_Mesh);
		public static Type t_gh_meshface = typeof(GH_MeshFace);
		#endregion

		#region Ids
		/// <summary>
		/// Each id reads a Type field from the Types region, so that region must stay textually
		/// above this one. If it moved below, the initializer would read a null field, and the
		/// class's type initializer would fail with an exception.
		/// </summary>
		public static Guid id_gh_goo = t_gh_goo.GUID;
		public static Guid id_gh_objwrapper = t_gh_objwrapper.GUID;
		public static Guid id_gh_bool = t_gh_bool.GUID;
		public static Guid id_gh_int = t_gh_int.GUID;
		public static Guid id_gh_number = t_gh_number.GUID;
		public static Guid id_gh_complex = t_gh_complex.GUID;
		public static Guid id_gh_complexnumber = t_gh_complexnumber.GUID;
		public static Guid id_gh_guid = t_gh_guid.GUID;
		public static Guid id_gh_matrix = t_gh_matrix.GUID;
		public static Guid id_gh_string = t_gh_string.GUID;
		public static Guid id_gh_colour = t_gh_colour.GUID;
		public static Guid id_gh_time = t_gh_time.GUID;
		public static Guid id_gh_path = t_gh_path.GUID;
		public static Guid id_gh_interval2D = t_gh_interval2D.GUID;
		public static Guid id_gh_uvinterval = t_gh_uvinterval.GUID;
		public static Guid id_gh_interval = t_gh_interval.GUID;
		public static Guid id_gh_vector = t_gh_vector.GUID;
		public static Guid id_gh_point = t_gh_point.GUID;
		public static Guid id_gh_plane = t_gh_plane.GUID;
		public static Guid id_gh_arc = t_gh_arc.GUID;
		public static Guid id_gh_line = t_gh_line.GUID;
		public static Guid id_gh_curve = t_gh_curve.GUID;
		public static Guid id_gh_circle = t_gh_circle.GUID;
		public static Guid id_gh_rectangle = t_gh_rectangle.GUID;
		public static Guid id_gh_box = t_gh_box.GUID;
		public static Guid id_gh_brep = t_gh_brep.GUID;
		public static Guid id_gh_surface = t_gh_surface.GUID;
		public static Guid id_gh_mesh = t_gh_mesh.GUID;
		public static Guid id_gh_meshface = t_gh_meshface.GUID;
		#endregion

		#region SDK
		/// <summary>
		/// These are unwrapped RhinoCommon types from Rhino.Geometry, kept apart from the GH_
		/// wrappers above. Single- and double-precision forms such as Point3d and Point3f are
		/// separate entries, and this region has Type fields only, with no ids.
		/// </summary>
		public static Type t_rc_plane = typeof(Plane);
		public static Type t_rc_point3d = typeof(Point3d);
		public static Type t_rc_point3f = typeof(Point3f);
		public static Type t_rc_vector3d = typeof(Vector3d);
		public static Type t_rc_vector3f = typeof(Vector3f);
		public static Type t_rc_transform = typeof(Transform);
		public static Type t_rc_interval = typeof(Interval);
		public static Type t_rc_matrix = typeof(Matrix);
		public static Type t_rc_line = typeof(Line);
		public static Type t_rc_rectangle = typeof(Rectangle3d);
		public static Type t_rc_arc = typeof(Arc);
		public static Type t_rc_circle = typeof(Circle);
		public static Type t_rc_ellipse = typeof(Ellipse);
		public static Type t_rc_polyline = typeof(Polyline);
		public static Type t_rc_box = typeof(Box);
		public static Type t_rc_boundingbox = typeof(BoundingBox);
		public static Type t_rc_sphere = typeof(Sphere);
		public static Type t_rc_cone = typeof(Cone);
		public static Type t_rc_cylinder = typeof(Cylinder);
		public static Type t_rc_torus = typeof(Torus);
		/// <summary>
		/// Curve and Surface are base classes, so an exact == test against them misses LineCurve,
		/// NurbsSurface and the other subclasses. Those subclasses have their own fields for exact
		/// matches.
		/// </summary>
		public static Type t_rc_curve = typeof(Curve);
		public static Type t_rc_linecurve = typeof(LineCurve);
		public static Type t_rc_polylinecurve = typeof(PolylineCurve);
		public static Type t_rc_arccurve = typeof(ArcCurve);
		public static Type t_rc_nurbscurve = typeof(NurbsCurve);
		public static Type t_rc_polycurve = typeof(PolyCurve);
		public static Type t_rc_surface = typeof(Surface);
		public static Type t_rc_sumsurface = typeof(SumSurface);
		public static Type t_rc_revsurface = typeof(RevSurface);
		public static Type t_rc_nurbssurface = typeof(NurbsSurface);
		public static Type t_rc_planesurface = typeof(PlaneSurface);
		public static Type t_rc_brep = typeof(Brep);
		/// <summary>
		/// BrepFace and BrepEdge are listed beside Brep as types of their own, so an == test
		/// against t_rc_brep does not match them.
		/// </summary>
		public static Type t_rc_brepface = typeof(BrepFace);
		public static Type t_rc_brepedge = typeof(BrepEdge);
		public static Type t_rc_extrusion = typeof(Extrusion);
		public static Type t_rc_mesh = typeof(Mesh);
		/// <summary>
		/// This MeshFace is the RhinoCommon struct type; t_gh_meshface earlier holds the separate
		/// GH_MeshFace wrapper.
		/// </summary>
		public static Type t_rc_meshface = typeof(MeshFace);
		#endregion
	}
}
