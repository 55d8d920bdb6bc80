/*
 * Grasshopper component that tests one geometry against a list of obstacles and reports whether it
 * touches any of them, plus the index of the first obstacle that does. The public static Collide
 * does the work and is also called by the many-to-many component. It checks its inputs, sorts the
 * collider and each obstacle into coarse kinds, then converts each pair with GH_Convert and passes
 * it to a private Collide overload chosen by those kinds. The search stops at the first obstacle
 * that collides. Unhandled types only add warnings to the messages list, which the caller raises
 * as runtime warnings. Every test uses the document tolerance.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

using Rhino;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;

namespace SurfaceComponents.AnalysisComponents
{
	public class Component_CollisionOneToMany : GH_Component
	{
		public Component_CollisionOneToMany()
			: base("Collision One|Many", "ColOM", "Test for one|many collision between objects", "Intersect", "Physical")
		{
		}

		#region Properties

		protected override System.Drawing.Bitmap Icon
		{
			get { return Resources.CollisionOneMany_24x24; }
		}

		public override GH_Exposure Exposure
		{
			get { return GH_Exposure.secondary | GH_Exposure.obscure; }
		}

		public override Guid ComponentGuid
		{
			get { return new Guid("{BB6C6501-0500-4678-859B-B838348981D1}"); }
		}

		#endregion

		#region Input and Output

		protected override void RegisterInputParams(GH_InputParamManager pManager)
		{
			pManager.AddGeometryParameter("Collider", "C", "Object for collision", GH_ParamAccess.item);
			pManager.AddGeometryParameter("Obstacles", "O", "Obstacles for collision", GH_ParamAccess.list);
		}

		protected override void RegisterOutputParams(GH_OutputParamManager pManager)
		{
			pManager.AddBooleanParameter("Collision", "C", "True if objects collides with any of the obstacles", GH_ParamAccess.item);
			pManager.AddIntegerParameter("Index", "I", "Index of first obstacle that collides with the object", GH_ParamAccess.item);
		}

		#endregion

		protected override void SolveInstance(IGH_DataAccess DA)
		{
			IGH_GeometricGoo collider = null;
			List<IGH_GeometricGoo> obstacles = new List<IGH_GeometricGoo>();
			// A missing collider or obstacle list leaves the outputs unset.
			if (!DA.GetData(0, ref collider)) return;
			if (!DA.GetDataList(1, obstacles)) return;

			List<string> messages = new List<string>();
			int index = Collide(collider, obstacles, ref messages);

			foreach (string message in messages)
				AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, message);
			// An index of -1 stands both for "no collision" and for input that Collide rejected.
			DA.SetData(0, index >= 0);	// collision bool
			DA.SetData(1, index);	// collision index (if any)
		}

		/// <summary>
		/// Coarse kinds used only for dispatch: arcs, circles and curves all become Curve, and
		/// boxes, surfaces and breps all become Brep.
		/// </summary>
		private enum Type
		{
			None,
			Point,
			Line,
			Curve,
			Brep,
			Mesh
		}

		/// <summary>
		/// Returns the list position of the first obstacle that collides, or -1. messages is passed
		/// by ref, so when the caller passes null, a new list is created and handed back through
		/// the caller's variable.
		/// </summary>
		public static int Collide(IGH_GeometricGoo collider, List<IGH_GeometricGoo> obstacles, ref List<string> messages)
		{
			if (messages == null) messages = new List<string>();
			if (collider == null)
			{
				messages.Add("Collider is not defined");
				return -1;
			}
			if (obstacles == null || obstacles.Count == 0)
			{
				messages.Add("Obstacles are not defined");
				return -1;
			}
			// A list that holds only nulls is rejected with the same warning as an empty list.
			bool anyObstacle = false;
			foreach (IGH_GeometricGoo obstacle in obstacles)
				if (obstacle != null) { anyObstacle = true; break; }
			if (!anyObstacle)
			{
				messages.Add("Obstacles are not defined");
				return -1;
			}
			double tol = GH_Component.DocumentTolerance();

			// Determine type of collider
			Type colliderType = Type.None;
			// GH_Line is tested before the curve types, so line goo takes the dedicated line
			// paths. Any goo not matched here makes the whole call return -1.
			if (collider is GH_Point) colliderType = Type.Point;
			else if (collider is GH_Line) colliderType = Type.Line;
			else if (collider is GH_Arc || collider is GH_Circle || collider is GH_Curve) colliderType = Type.Curve;
			else if (collider is GH_Box || collider is GH_Surface || collider is GH_Brep) colliderType = Type.Brep;
			else if (collider is GH_Mesh) colliderType = Type.Mesh;
			else
			{
				messages.Add(string.Format("Collider is of an unhandled type [{0}]", collider.TypeName));
				return -1;
			}

			for (int i = 0; i <= obstacles.Count - 1; i++)
			{
				IGH_Goo obstacle = obstacles[i];
				// Nulls are skipped, but i still advances, so the returned index always refers to
				// the position in the original list.
				if (obstacle == null) continue;

				// Determine types of obstacles
				Type obstacleType = Type.None;
				if (obstacle is GH_Point) obstacleType = Type.Point;
				else if (obstacle is GH_Line) obstacleType = Type.Line;
				else if (obstacle is GH_Arc || obstacle is GH_Circle || obstacle is GH_Curve) obstacleType = Type.Curve;
				else if (obstacle is GH_Box || obstacle is GH_Surface || obstacle is GH_Brep) obstacleType = Type.Brep;
				else if (obstacle is GH_Mesh) obstacleType = Type.Mesh;
				else
				{
					string message = string.Format("Obstacle is of an unhandled type [{0}]", obstacle.TypeName);
					// The Contains check keeps one warning per distinct type name, even when many
					// obstacles share that type.
					if (!messages.Contains(message)) messages.Add(message);
					continue;
				}

				// Point x Point
				if (colliderType == Type.Point && obstacleType == Type.Point)
				{
					Point3d p1 = new Point3d();
					Point3d p2 = new Point3d();
					GH_Convert.ToPoint3d(collider, ref p1, GH_Conversion.Both);
					GH_Convert.ToPoint3d(obstacle, ref p2, GH_Conversion.Both);
					if (Collide(p1, p2, tol)) { return i; }
				}
				// Point x Line
				else if (colliderType == Type.Point && obstacleType == Type.Line)
				{
					Point3d p = new Point3d();
					Line l = new Line();
					GH_Convert.ToPoint3d(collider, ref p, GH_Conversion.Both);
					GH_Convert.ToLine(obstacle, ref l, GH_Conversion.Both);
					if (Collide(p, l, tol)) { return i; }
				}
				// Line x Point
				else if (colliderType == Type.Line && obstacleType == Type.Point)
				{
					Line l = new Line();
					Point3d p = new Point3d();
					GH_Convert.ToLine(collider, ref l, GH_Conversion.Both);
					GH_Convert.ToPoint3d(obstacle, ref p, GH_Conversion.Both);
					// The Point x Line test is symmetric, so the swapped pair reuses the same
					// overload. The Curve, Brep and Mesh mirror branches below do the same.
					if (Collide(p, l, tol)) { return i; }
				}
				// Point x Curve
				else if (colliderType == Type.Point && obstacleType == Type.Curve)
				{
					Point3d p = new Point3d();
					Curve c = null;
					GH_Convert.ToPoint3d(collider, ref p, GH_Conversion.Both);
					GH_Convert.ToCurve(obstacle, ref c, GH_Conversion.Both);
					if (Collide(p, c, tol)) { return i; }
				}
				// Curve x Point
				else if (colliderType == Type.Curve && obstacleType == Type.Point)
				{
					Curve c = null;
					Point3d p = new Point3d();
					GH_Convert.ToCurve(collider, ref c, GH_Conversion.Both);
					GH_Convert.ToPoint3d(obstacle, ref p, GH_Conversion.Both);
					if (Collide(p, c, tol)) { return i; }
				}
				// Point x Brep
				else if (colliderType == Type.Point && obstacleType == Type.Brep)
				{
					Point3d p = new Point3d();
					Brep b = null;
					GH_Convert.ToPoint3d(collider, ref p, GH_Conversion.Both);
					GH_Convert.ToBrep(obstacle, ref b, GH_Conversion.Both);
					if (Collide(p, b, tol)) { return i; }
				}
				// Brep x Point
				else if (colliderType == Type.Brep && obstacleType == Type.Point)
				{
					Brep b = null;
					Point3d p = new Point3d();
					GH_Convert.ToBrep(collider, ref b, GH_Conversion.Both);
					GH_Convert.ToPoint3d(obstacle, ref p, GH_Conversion.Both);
					if (Collide(p, b, tol)) { return i; }
				}
				// Point x Mesh
				else if (colliderType == Type.Point && obstacleType == Type.Mesh)
				{
					Point3d p = new Point3d();
					Mesh m = null;
					GH_Convert.ToPoint3d(collider, ref p, GH_Conversion.Both);
					GH_Convert.ToMesh(obstacle, ref m, GH_Conversion.Both);
					if (Collide(p, m, tol)) { return i; }
				}
				// Mesh x Point
				else if (colliderType == Type.Mesh && obstacleType == Type.Point)
				{
					Mesh m = null;
					Point3d p = new Point3d();
					GH_Convert.ToMesh(collider, ref m, GH_Conversion.Both);
					GH_Convert.ToPoint3d(obstacle, ref p, GH_Conversion.Both);
					if (Collide(p, m, tol)) { return i; }
				}
				// Line x Line
				else if (colliderType == Type.Line && obstacleType == Type.Line)
				{
					Line l1 = new Line();
					Line l2 = new Line();
					GH_Convert.ToLine(collider, ref l1, GH_Conversion.Both);
					GH_Convert.ToLine(obstacle, ref l2, GH_Conversion.Both);
					// This branch must come before the Line|Curve branch. Otherwise two lines
					// would be tested by curve intersection instead of the segment test with its
					// endpoint fallback.
					if (Collide(l1, l2, tol)) { return i; }
				}
				// Line|Curve x Line|Curve
				else if ((colliderType == Type.Line || colliderType == Type.Curve) && (obstacleType == Type.Line || obstacleType == Type.Curve))
				{
					Curve c1 = null;
					Curve c2 = null;
					// In this branch a line is converted to a Curve, so line/curve pairs use
					// curve-curve intersection.
					GH_Convert.ToCurve(collider, ref c1, GH_Conversion.Both);
					GH_Convert.ToCurve(obstacle, ref c2, GH_Conversion.Both);
					if (Collide(c1, c2, tol)) { return i; }
				}
				// Line|Curve x Brep
				else if ((colliderType == Type.Line || colliderType == Type.Curve) && obstacleType == Type.Brep)
				{
					Curve c = null;
					Brep b = null;
					GH_Convert.ToCurve(collider, ref c, GH_Conversion.Both);
					GH_Convert.ToBrep(obstacle, ref b, GH_Conversion.Both);
					if (Collide(c, b, tol)) { return i; }
				}
				// Brep x Line|Curve
				else if (colliderType == Type.Brep && (obstacleType == Type.Line || obstacleType == Type.Curve))
				{
					Brep b = null;
					Curve c = null;
					GH_Convert.ToBrep(collider, ref b, GH_Conversion.Both);
					GH_Convert.ToCurve(obstacle, ref c, GH_Conversion.Both);
					if (Collide(c, b, tol)) { return i; }
				}
				// Brep x Brep
				else if (colliderType == Type.Brep && obstacleType == Type.Brep)
				{
					Brep b1 = null;
					Brep b2 = null;
					GH_Convert.ToBrep(collider, ref b1, GH_Conversion.Both);
					GH_Convert.ToBrep(obstacle, ref b2, GH_Conversion.Both);
					// Brep x Brep is matched here first, so the mesh branch below only receives
					// pairs where at least one side is a mesh.
					if (Collide(b1, b2, tol)) { return i; }
				}
				// Line|Curve x Mesh
				else if ((colliderType == Type.Line || colliderType == Type.Curve) && obstacleType == Type.Mesh)
				{
					Curve c = null;
					Mesh m = null;
					GH_Convert.ToCurve(collider, ref c, GH_Conversion.Both);
					GH_Convert.ToMesh(obstacle, ref m, GH_Conversion.Both);
					if (Collide(c, m, tol)) { return i; }
				}
				// Mesh x Line|Curve
				else if (colliderType == Type.Mesh && (obstacleType == Type.Line || obstacleType == Type.Curve))
				{
					Mesh m = null;
					Curve c = null;
					GH_Convert.ToMesh(collider, ref m, GH_Conversion.Both);
					GH_Convert.ToCurve(obstacle, ref c, GH_Conversion.Both);
					if (Collide(c, m, tol)) { return i; }
				}
				// Brep|Mesh x Brep|Mesh
				else if ((colliderType == Type.Brep || colliderType == Type.Mesh) &&
					(obstacleType == Type.Brep || obstacleType == Type.Mesh))
				{ // We convert all breps to meshes
					Mesh m1 = null;
					Mesh m2 = null;
					GH_Convert.ToMesh(collider, ref m1, GH_Conversion.Both);
					GH_Convert.ToMesh(obstacle, ref m2, GH_Conversion.Both);
					if (Collide(m1, m2, tol)) { return i; }
				}
				else
				{
					string message = string.Format("Collision not defined between {0} and {1}", collider.TypeName, obstacle.TypeName);
					if (!messages.Contains(message)) messages.Add(message);
				}
			}

			return -1; // No obstacles were found colliding with the collider
		}

		#region Primitive

		// Point X Point
		private static bool Collide(Point3d A, Point3d B, double tol)
		{
			// The comparison is strict: with tol 0.01, points exactly 0.01 apart do not collide.
			return A.DistanceTo(B) < tol;
		}

		// Point X Line
		private static bool Collide(Point3d A, Line B, double tol)
		{
			// Passing true limits the measurement to the finite segment, so a point lying beyond
			// an endpoint is measured to that endpoint.
			return B.DistanceTo(A, true) < tol;
		}

		// Line X Line
		private static bool Collide(Line A, Line B, double tol)
		{
			double t1 = 0.0;
			double t2 = 0.0;
			// When LineLine reports no intersection, for example for parallel segments, the four
			// endpoint-to-segment checks still catch segments that overlap or meet end to end.
			if (!Intersection.LineLine(A, B, out t1, out t2, tol, true))
			{
				return Collide(A.From, B, tol) || Collide(A.To, B, tol) || Collide(B.From, A, tol) || Collide(B.To, A, tol);
			}
			// The closest points found by LineLine are checked again with the same strict distance
			// test used for two points.
			return Collide(A.PointAt(t1), B.PointAt(t2), tol);
		}

		#endregion

		#region Curve

		// Point X Curve
		private static bool Collide(Point3d A, Curve B, double tol)
		{
			double t = 0.0;
			// If no closest point can be found, the result is no collision.
			if (!B.ClosestPoint(A, out t)) { return false; }
			return Collide(A, B.PointAt(t), tol);
		}

		// Point X Surface
		private static bool Collide(Point3d A, Surface B, double tol)
		{
			if (B.IsClosed(0) && B.IsClosed(1)) { return Collide(A, B.ToBrep(), tol); }
			double u = 0.0;
			double v = 0.0;
			if (!B.ClosestPoint(A, out u, out v)) { return false; }
			return Collide(A, B.PointAt(u, v), tol);
		}

		// Point X Brep
		private static bool Collide(Point3d A, Brep B, double tol)
		{
			// For a solid brep, a point anywhere inside it counts. Passing false for strictlyIn
			// also counts points within tol of the boundary. An open brep only counts points
			// within tol of its nearest point.
			if (B.IsSolid) { return B.IsPointInside(A, tol, false); }
			Point3d closest = B.ClosestPoint(A);
			return Collide(A, closest, tol);
		}

		// Point X Mesh
		private static bool Collide(Point3d A, Mesh B, double tol)
		{
			// Same rule as for breps: containment for a closed mesh, and distance to the nearest
			// point otherwise.
			if (B.IsClosed) { return B.IsPointInside(A, tol, false); }
			Point3d closest = B.ClosestPoint(A);
			return Collide(A, closest, tol);
		}

		#endregion Curve X [..]

		// Curve X Curve
		private static bool Collide(Curve A, Curve B, double tol)
		{
			// tol is used as both the intersection and the overlap tolerance. Any event counts,
			// whether a point crossing or an overlapping stretch.
			CurveIntersections intersections = Intersection.CurveCurve(A, B, tol, tol);
			if (intersections == null) { return false; }
			if (intersections.Count == 0) { return false; }
			return true;
		}

		// Curve X Brep
		private static bool Collide(Curve A, Brep B, double tol)
		{
			Curve[] projected;
			Point3d[] IntPts;
			// A failed intersection call counts as no collision. Otherwise either overlap curves
			// or crossing points mean contact with the brep.
			if (!Intersection.CurveBrep(A, B, tol, out projected, out IntPts)) { return false; }
			if (projected != null && projected.Length > 0) { return true; }
			if (IntPts != null && IntPts.Length > 0) { return true; }

			return false;
		}

		// Curve X Mesh
		private static bool Collide(Curve A, Mesh B, double tol)
		{
			// The curve is approximated by a polyline built with tol so that MeshPolyline can be
			// used. Only whether any intersection points come back is used, so pointIndeces is
			// ignored.
			PolylineCurve polyline = A.ToPolyline(0, 0, System.Math.PI, 0.0, 0.0, tol, 0.0, 0.0, true);
			int[] pointIndeces;
			Point3d[] intersectionPoints = Intersection.MeshPolyline(B, polyline, out pointIndeces);
			if (intersectionPoints != null && intersectionPoints.Length > 0) { return true; }
			return false;
		}

		// Brep X Brep
		private static bool Collide(Brep A, Brep B, double tol)
		{
			Curve[] cutter;
			Point3d[] points;
			if (!Intersection.BrepBrep(A, B, tol, out cutter, out points)) { return false; }
			if (cutter != null && cutter.Length > 0) { return true; }
			if (points != null && points.Length > 0) { return true; }

			// When the surfaces never cross, one brep can still lie entirely inside the other. The
			// start of the other brep's first edge is tested against each solid. For example, a
			// small cube inside a solid sphere gives no intersection curves, but its edge start
			// lies inside the sphere, so the result is true.
			if (A.IsSolid && A.IsPointInside(B.Edges[0].PointAtStart, tol, false)) { return true; }
			if (B.IsSolid && B.IsPointInside(A.Edges[0].PointAtStart, tol, false)) { return true; }

			return false;
		}

		// Mesh X Mesh
		private static bool Collide(Mesh A, Mesh B, double tol)
		{
			// MeshMeshFast takes no tolerance. Any intersection segment means contact, and after
			// that the first vertex of each mesh is tested for containment in the other mesh when
			// that mesh is closed.
			Line[] mesh_intersection = Intersection.MeshMeshFast(A, B);
			if (mesh_intersection != null && mesh_intersection.Length > 0) { return true; }
			if (A.IsClosed && A.IsPointInside(B.Vertices[0], tol, false)) { return true; }
			if (B.IsClosed && B.IsPointInside(A.Vertices[0], tol, false)) { return true; }
			return false;
		}
	}
}
