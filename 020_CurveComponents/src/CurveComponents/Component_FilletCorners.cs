/*
 * Grasshopper component that rounds the sharp corners of a curve with circular arcs of a given
 * radius. SolveInstance validates the inputs. Curves that convert to a polyline go through
 * FilletPolylineCorners, which builds each corner arc from three consecutive vertices and bridges
 * the gaps with lines. All other curves go through FilletCurveCorners, which splits them at C1
 * kinks and joins neighbouring pieces with arcs found by FilletArc.
 */
using System;
using Grasshopper.Kernel;
using Rhino.Geometry;
using System.Drawing;
using Rhino.Collections;
using System.Collections.Generic;

namespace CurveComponents
{
	public class Component_FilletCorners : GH_Component, IGH_InitCodeAware
	{
		public Component_FilletCorners( ) : base( "Fillet", "Fillet", "Fillet the sharp corners of a curve.", "Curve", "Util" ) { }

        void IGH_InitCodeAware.SetInitCode(string code)
		{
            AssignInitCodeToInputParameter(1, code);
		}

		protected override void RegisterInputParams( GH_InputParamManager pManager )
		{
			pManager.AddCurveParameter( "Curve", "C", "Curve to fillet", GH_ParamAccess.item );
			pManager.AddNumberParameter( "Radius", "R", "Radius of fillet", GH_ParamAccess.item );
		}

		protected override void RegisterOutputParams( GH_OutputParamManager pManager )
		{
			pManager.AddCurveParameter( "Curve", "C", "Curve with filleted corners", GH_ParamAccess.item );
		}

		protected override void SolveInstance( IGH_DataAccess DA )
		{
            Curve c = null;
			double radius = Double.NaN;

			if( !DA.GetData( 0, ref c ) ) { return; }
			if( !DA.GetData( 1, ref radius ) ) { return; }
            // An invalid curve ends the solve with no output.
            if (!c.IsValid) { return; }
            // A zero radius leaves nothing to round, so the curve passes through unchanged.
            if (radius == 0.0)
			{
                DA.SetData(0, c);
				return;
			}
			if( radius < 0.0 ) 
			{ 
                DA.SetData(0, c);
				AddRuntimeMessage( GH_RuntimeMessageLevel.Warning, "Radius must be larger than or equal to zero" ); 
				return; 
			}
			Curve crvOut = null;
			Polyline polyline;
			if ( c.TryGetPolyline(out polyline) )
			{
				crvOut = FilletPolylineCorners(polyline, radius);
			}
			else
			{
				crvOut = FilletCurveCorners(c, radius);
			}
			if (null == crvOut)
			{
				AddRuntimeMessage( GH_RuntimeMessageLevel.Warning, "Fillet operation did not return a valid curve");
			}
			else
			{
				DA.SetData( 0, crvOut );
			}
		}

		/// <summary>
		/// Walks the vertices in order, adding each valid corner arc and bridging any gap wider
		/// than 1e-12 with a straight line, so the PolyCurve stays connected.
		/// </summary>
		public static PolyCurve FilletPolylineCorners(Point3dList p, double radius)
		{
			// Test if it's a closed polyline or not
			bool closed = p.First.DistanceTo(p.Last) < 0.001 * GH_Component.DocumentTolerance();
			PolyCurve polyline = new PolyCurve();
			if (true == closed)
			{
				// The last point repeats the first, so the vertex before p[0] is p[Count-2]. This
				// seam arc is appended first when it is valid.
				Arc arc = FilletSegments(p[p.Count-2], p[0], p[1], radius);
				if (arc.IsValid) { polyline.Append(arc);}
			}
			double tolerance = 1.0e-12;
			for ( int i = 1; i < p.Count - 1; i++)
			{
				Arc arc = FilletSegments(p[i - 1], p[i], p[i + 1], radius);
				// Corners with an invalid arc, such as one with a zero-length leg, are skipped and
				// later bridged by a line.
				if (!arc.IsValid) continue;
				// The first piece gets a leading line from p[0] to the start of the arc.
				if ( 0 == polyline.SegmentCount)
				{
					Point3d point = p[0];
					if ( point.DistanceTo(arc.StartPoint) > tolerance)
					{
						polyline.Append(new Line(p[0], arc.StartPoint));
					}
					polyline.Append(arc);
				}
				else
				{
					Point3d point = polyline.PointAtEnd;
					if ( point.DistanceTo(arc.StartPoint) > tolerance )
					{
						polyline.Append(new Line(polyline.PointAtEnd, arc.StartPoint));
					}
					polyline.Append(arc);
				}
			}
			// A closed result ends with a line back to its start. An open one ends at the last
			// vertex, with the line drawn from p[0] if no arc was added.
			if ( closed )
			{
				Point3d point = polyline.PointAtEnd;
				if ( point.DistanceTo(polyline.PointAtStart) > tolerance )
				{
					polyline.Append(new Line(polyline.PointAtEnd, polyline.PointAtStart));
				}
			}
			else
			{
				Point3d point = 0 == polyline.SegmentCount ? p[0] : polyline.PointAtEnd;
				if (point.DistanceTo(p.Last) > tolerance )
				{
					polyline.Append(new Line(point, p.Last));
				}
			}
			return polyline;
		}

		/// <summary>
		/// The tangent distance from B is radius / tan(angle / 2), so at a right angle with radius
		/// 3 it is 3. Each leg caps it at half its length, so neighbouring fillets that share a leg
		/// cannot overlap; with BA = 4 it drops to 2.
		/// </summary>
		private static Arc FilletSegments( Point3d A, Point3d B, Point3d C, double radius )
		{
			double BA = A.DistanceTo(B);
			double BC = B.DistanceTo(C);
			if (BA == 0.0 || BC == 0.0)
			{
				return Arc.Unset;
			}
			Vector3d VectorBA = A - B;
			Vector3d VectorBC = C - B;
			VectorBA.Unitize();
			VectorBC.Unitize();

			double angle = UnitVectorAngle(VectorBA, VectorBC);
			double tangent_distance = radius / Math.Tan(0.5 * angle);
			if (tangent_distance > 0.5 * BA)
			{
				radius *= 0.5 * BA / tangent_distance;
				tangent_distance = 0.5 * BA;
			}
			if (tangent_distance > 0.5 * BC)
			{
				radius *= 0.5 * BC / tangent_distance;
				tangent_distance = 0.5 * BC;
			}
			return Component_PolyArc.ARC_SED(B + VectorBA * tangent_distance, B + VectorBC * tangent_distance, (B - A));
		}

		/// <summary>
		/// Gets the angle from the chord d between the tips of the unit vectors as 2 asin(d / 2).
		/// Perpendicular vectors give d = sqrt(2) and asin(0.707) = pi/4, so the angle is pi/2.
		/// </summary>
		private static double UnitVectorAngle(Vector3d BA, Vector3d BC)
		{
			double d = (BA.X - BC.X) * (BA.X - BC.X) +
					   (BA.Y - BC.Y) * (BA.Y - BC.Y) +
					   (BA.Z - BC.Z) * (BA.Z - BC.Z);
			d = Math.Sqrt(d);
			return 2.0 * Math.Asin(0.5 * d);
		}

		/// <summary>
		/// Splits the curve at C1 kinks, trims each neighbouring pair back to the fillet tangent
		/// points and appends segments and arcs in order. Periodic curves and curves with no
		/// segments come back as an unchanged copy.
		/// </summary>
		public static Curve FilletCurveCorners(Curve c, double radius)
		{
			if (c.IsPeriodic) return c.DuplicateCurve();

			List<Curve> curveSegments = CreateCurveSegments(c);
			if (null == curveSegments) return c.DuplicateCurve();
			if (0 == curveSegments.Count) return c.DuplicateCurve();
			PolyCurve polyCurve = new PolyCurve();
			int index = curveSegments.Count - 1;
			// The seam corner is rounded first, so the loop below sees the first segment already
			// trimmed.
			if (c.IsClosed && curveSegments.Count > 1)
			{
				Arc arc = Arc.Unset;
                double tA; double tB;
				if (FilletArc(curveSegments[index], curveSegments[0], radius, out tA, out tB, out arc))
				{
					polyCurve.Append(arc);
					curveSegments[index] = curveSegments[index].Trim(new Interval(curveSegments[index].Domain.Min, tA));
					curveSegments[0] = curveSegments[0].Trim(new Interval(tB, curveSegments[0].Domain.Max));
				}
			}
			for (int i = 0; i < curveSegments.Count - 1; i++)
			{
				int j = i + 1;
				Arc arc = Arc.Unset;
                double tA; double tB;
				if (FilletArc(curveSegments[i], curveSegments[j], radius, out tA, out tB, out arc))
				{
					// Segment j keeps this start trim; its end is trimmed on the next pass, or it
					// is appended after the loop.
					curveSegments[i] = curveSegments[i].Trim(new Interval(curveSegments[i].Domain.Min, tA));
					curveSegments[j] = curveSegments[j].Trim(new Interval(tB, curveSegments[j].Domain.Max));
					polyCurve.Append(curveSegments[i]);
					polyCurve.Append(arc);
				}
				else
				{
					polyCurve.Append(curveSegments[i]);
				}
			}
			polyCurve.Append(curveSegments[index]);

			return polyCurve;
		}

		/// <summary>
		/// Cuts the curve between consecutive C1 discontinuities. The tail after the last one is
		/// added only if its span exceeds 1e-32.
		/// </summary>
		private static List<Curve> CreateCurveSegments(Curve c)
		{
			List<Curve> segments = new List<Curve>();
			double t0, t1;
			t0 = c.Domain.Min;
			double t_end = c.Domain.Max;
			Curve curve = null;
			while (true)
			{
				if (!c.GetNextDiscontinuity(Continuity.C1_continuous, t0, t_end, out t1))
				{
					if (t_end > t0 + 1e-32)
					{
						curve = c.Trim(t0, t_end);
						segments.Add(curve);
					}
					break;
				}
				curve = c.Trim(t0, t1);
				segments.Add(curve);
				t0 = t1;
			}
			return segments;
		}

		private static bool FilletArc(Curve A, Curve B, double radius, out double tA, out double tB, out Arc arc)
		{
			Plane plane;
			tA = 0.0;
			tB = 0.0;
			// Fillet points are sought near where the segments meet, at the end of A and the start
			// of B.
			if (!Rhino.Geometry.Curve.GetFilletPoints(A, B, radius, A.Domain.Max, B.Domain.Min, out tA, out tB , out plane))
			{
				// The arc could not be created, so there's nothing to do with it.
				tA = double.NaN;
				tB = double.NaN;
				arc = Arc.Unset;
				return false;
			}
			Vector3d VectorTA = A.TangentAt(tA);
			Point3d ptA = A.PointAt(tA);
			Point3d ptB = B.PointAt(tB);
			arc = Component_PolyArc.ARC_SED(ptA, ptB, VectorTA);
			return arc.IsValid;
		}

		public override GH_Exposure Exposure
		{
			get { return GH_Exposure.secondary; }
		}

		public override Guid ComponentGuid
		{
			get { return new Guid( "{2F407944-81C3-4062-A485-276454EC4B8C}" ); }
		}

		protected override Bitmap Icon
		{
			get { return Properties.Resources.FilletCorners_24x24; }
		}
	}
}
