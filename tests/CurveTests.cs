using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using GH_IO.Serialization;
using Grasshopper;
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using Xunit;

namespace Tests;

/// <summary>
/// The curve component library (CurveComponents.gha), loaded by the component server from
/// bin/Components: components are emitted from their proxies, given inputs, solved in a document
/// and read back from their outputs.
/// The Point On Curve widget and the Image Gallery live on the canvas and in the editor, so these
/// share the GUI collection.
/// </summary>
[Collection("GuiTests")]
public class CurveTests
{
  /// <summary>One document per test: the components by id from the server, each input's values set as its persistent data, solved.</summary>
  sealed class CurveDoc
  {
    public readonly GH_Document Doc = new GH_Document(Rhino.RhinoDoc.ActiveDoc) { Enabled = true };

    public IGH_Component Add(string id, params object[][] inputs)
    {
      var c = (IGH_Component)Instances.ComponentServer.EmitObject(new Guid(id));
      Assert.NotNull(c);
      Doc.AddObject(c, false);
      for (int i = 0; i < inputs.Length; i++)
        if (inputs[i] != null)
        {
          // Replaces the input's default values, as typing new ones into it does.
          var p = c.Params.Input[i];
          p.GetType().GetMethod("Script_ClearPersistentData").Invoke(p, null);
          p.GetType().GetMethod("Script_AddPersistentData").Invoke(p, new object[] { inputs[i].ToList() });
        }
      return c;
    }

    public static void Wire(IGH_Component from, int output, IGH_Component to, int input)
    {
      to.Params.Input[input].AddSource(from.Params.Output[output]);
    }

    public void Solve() { Doc.NewSolution(false); }

    /// <summary>A public member of a library type (the tests do not reference the library).</summary>
    public static object Call(object target, string member, params object[] args)
    {
      var property = target.GetType().GetProperty(member);
      if (property != null) return property.GetValue(target);
      return target.GetType().GetMethod(member).Invoke(target, args);
    }

    public static List<T> Out<T>(IGH_Component c, int output)
    {
      return c.Params.Output[output].VolatileData.AllData(true).Select(g => (T)g.ScriptVariable()).ToList();
    }
  }

  static object[] Items(params object[] values) { return values; }

  static void Near(double expected, double actual) { Assert.Equal(expected, actual, 6); }

  static void Near(Point3d expected, Point3d actual) { Assert.True(expected.DistanceTo(actual) < 1e-6, expected + " != " + actual); }

  static void Parallel(Vector3d expected, Vector3d actual)
  {
    expected.Unitize(); actual.Unitize();
    Assert.True((expected - actual).Length < 1e-6, expected + " not along " + actual);
  }

  const string TangentLinesEx = "{D6D68C93-D00F-4cd5-BA89-903C7F6BE64C}";
  const string TangentArcs = "{F1C0783B-60E9-42a7-8081-925BC755494C}";
  const string CircleFitObsolete = "{0A80E903-E15B-4992-9675-19B2C488E853}";
  const string ArcSED = "{9D2583DD-6CF5-497c-8C40-C9A290598396}";
  const string BiArc = "{75F4B0FD-9721-47b1-99E7-9C098B342E67}";
  const string Polyline = "{71B5B089-500A-4ea6-81C5-2F960441A0E8}";
  const string Interpolate = "{2B2A4145-3DFF-41d4-A8DE-1EA9D29EEF33}";
  const string Fillet = "{2F407944-81C3-4062-A485-276454EC4B8C}";
  const string Explode = "{AFB96615-C59A-45C9-9CAC-E27ACB1C7CA0}";
  const string Join = "{8073A420-6BEC-49E3-9B18-367F6FD76AC3}";
  const string Flip = "{22990B1F-9BE6-477C-AD89-F775CD347105}";
  const string Length = "{C75B62FA-0A33-4DA7-A5BD-03FD0068FD93}";
  const string EndPoints = "{11BBD48B-BB0A-4F1B-8167-FA297590390D}";
  const string Evaluate = "{FC6979E4-7E91-4508-8E05-37C680779751}";
  const string Shatter = "{2AD2A4D4-3DE1-42F6-A4B8-F71835F35710}";
  const string FilletDistance = "{6FB21315-A032-400e-A80F-248687F5507F}";
  const string OffsetLoose = "{80E55FC2-933B-4bfb-A353-12358786DBA8}";
  const string OffsetLoose3D = "{C6FE61E7-25E2-4333-9172-F4E2A123FCFE}";
  const string SwingArc = "{3EDC4FBD-24C6-43de-AAA8-5BDF0704373D}";

  const string LineLine = "{6D4B82A7-8C1D-4bec-AF7B-CA321BA4BEB1}";
  const string LinePlane = "{75D0442C-1AA3-47cf-BD94-457B42C16E9F}";
  const string CurvePlane = "{B7C12ED1-B09A-4E15-996F-3FA9F3F16B1C}";
  const string CurveSelf = "{0991AC99-6A0B-47a9-B07D-DD510CA57F0F}";
  const string TrimRegion = "{3092CAF0-7CF9-4885-BCC0-E635D878832A}";
  const string PointInCurve = "{A72B0BD3-C7A7-458E-875D-09AE1624638C}";
  const string AlignedDimension = "{3DE3D3A0-1A1B-488C-B3D9-3FBA0FDF07A8}";
  const string MarkerDimension = "{C5208969-16F9-48AF-8A86-E500C033FB76}";
  const string PointList = "{CC14DAA5-911A-4FCC-8B3B-1149BF7F2EEB}";
  const string PointOnCurve = "{7F6A9D34-0470-4bb7-AADD-07496BCBE572}";
  const string ImageGallery = "{54AB3F01-A769-4742-A7BF-CEC48A1ACB6F}";

  static readonly Point3d[] Ell = { new Point3d(0, 0, 0), new Point3d(4, 0, 0), new Point3d(4, 4, 0) };

  [Fact]
  public void TangentLinesExTouchBothCirclesOnTheSameSide()
  {
    var d = new CurveDoc();
    var a = new[] { new Circle(Point3d.Origin, 1.0), new Circle(new Point3d(0, 0, 3), 2.0), new Circle(Point3d.Origin, 3.0) };
    var b = new[] { new Circle(new Point3d(5, 0, 0), 2.0), new Circle(new Point3d(0, 4, 3), 2.0), new Circle(new Point3d(1, 0, 0), 1.0) };
    var tan = d.Add(TangentLinesEx, a.Cast<object>().ToArray(), b.Cast<object>().ToArray());
    d.Solve();

    var t1 = CurveDoc.Out<Line>(tan, 0);
    var t2 = CurveDoc.Out<Line>(tan, 1);
    // The third pair is a mistake: B lies inside A, so that item only warns.
    Assert.Equal(2, t1.Count);
    Assert.Equal(2, t2.Count);
    Assert.Contains(tan.RuntimeMessages(GH_RuntimeMessageLevel.Warning), m => m.Contains("contained"));
    for (int i = 0; i < 2; i++)
    {
      foreach (var line in new[] { t1[i], t2[i] })
      {
        // From lies on A, To on B, and the line is square to both radii there.
        Near(a[i].Radius, line.From.DistanceTo(a[i].Center));
        Near(b[i].Radius, line.To.DistanceTo(b[i].Center));
        Near(0.0, (line.From - a[i].Center) * line.Direction);
        Near(0.0, (line.To - b[i].Center) * line.Direction);
        // Exterior: both centres on the same side of the line.
        Near(a[i].Radius, line.DistanceTo(a[i].Center, false));
        Parallel(line.From - a[i].Center, line.To - b[i].Center);
      }
      Assert.True(t1[i].From.DistanceTo(t2[i].From) > 0.1);
    }
    // Equal radii give tangents parallel to the centre line, one radius off it.
    Parallel(new Vector3d(0, 1, 0), t1[1].Direction);
    Near(4.0, t1[1].Length);
  }

  [Fact]
  public void TangentArcsAndFilletCirclesTouchBothCirclesFromOutside()
  {
    var d = new CurveDoc();
    var a = Items(new Circle(Point3d.Origin, 2.0), new Circle(Point3d.Origin, 2.0));
    var b = Items(new Circle(new Point3d(0, 4, 0), 1.0), new Circle(new Point3d(10, 0, 0), 1.0));
    // The second pair is a mistake: its gap is wider than the arc's diameter.
    var arcs = d.Add(TangentArcs, a, b, Items(1.0));
    var fits = d.Add(CircleFitObsolete, a, b, Items(1.0));
    d.Solve();

    var arcA = CurveDoc.Out<Arc>(arcs, 0);
    var arcB = CurveDoc.Out<Arc>(arcs, 1);
    Assert.Single(arcA);
    Assert.Single(arcB);
    Assert.Contains(arcs.RuntimeMessages(GH_RuntimeMessageLevel.Error), m => m.Contains("Gap between A and B too large"));
    Point3d ca = Point3d.Origin, cb = new Point3d(0, 4, 0);
    foreach (var arc in new[] { arcA[0], arcB[0] })
    {
      Near(1.0, arc.Radius);
      Near(3.0, arc.Center.DistanceTo(ca));
      Near(2.0, arc.Center.DistanceTo(cb));
      // From the touching point on A to the touching point on B, bulging away from the circles.
      Near(2.0, arc.StartPoint.DistanceTo(ca));
      Near(1.0, arc.EndPoint.DistanceTo(cb));
      Assert.True(arc.MidPoint.DistanceTo(ca) > 2.0 && arc.MidPoint.DistanceTo(cb) > 1.0);
      Assert.True(arc.Angle < Math.PI);
    }
    // One solution on each side of the centre line (x = 0).
    Assert.True(arcA[0].Center.X * arcB[0].Center.X < 0.0);

    var fitA = CurveDoc.Out<Circle>(fits, 0);
    var fitB = CurveDoc.Out<Circle>(fits, 1);
    Assert.Single(fitA);
    Near(arcA[0].Center, fitA[0].Center);
    Near(arcB[0].Center, fitB[0].Center);
    Near(1.0, fitB[0].Radius);
  }

  [Fact]
  public void ArcSEDAndBiArcLeaveAlongTheirTangents()
  {
    var d = new CurveDoc();
    // The second arc is a mistake: the tangent runs along the chord, so a line stands in.
    var sed = d.Add(ArcSED, Items(Point3d.Origin, Point3d.Origin), Items(new Point3d(2, 0, 0), new Point3d(2, 0, 0)),
                    Items(new Vector3d(0, 1, 0), new Vector3d(1, 0, 0)));
    var pA = new Point3d(0, 0, 0); var pB = new Point3d(4, 2, 0);
    var bi = d.Add(BiArc, Items(pA), Items(new Vector3d(1, 0, 0)), Items(pB), Items(new Vector3d(1, 0, 0)), Items(0.5, 0.8));
    d.Solve();

    var arcs = sed.Params.Output[0].VolatileData.AllData(true).ToList();
    Assert.Equal(2, arcs.Count);
    var half = ((GH_Arc)arcs[0]).Value;
    Near(1.0, half.Radius);
    Near(new Point3d(1, 0, 0), half.Center);
    Near(new Point3d(1, 1, 0), half.MidPoint);
    Near(new Point3d(2, 0, 0), half.EndPoint);
    Assert.IsType<GH_Line>(arcs[1]);
    Assert.Equal(double.PositiveInfinity, CurveDoc.Out<double>(sed, 2)[1]);
    Assert.Contains(sed.RuntimeMessages(GH_RuntimeMessageLevel.Warning), m => m.Contains("proper arc"));

    var first = CurveDoc.Out<Arc>(bi, 0);
    var second = CurveDoc.Out<Arc>(bi, 1);
    var whole = CurveDoc.Out<Curve>(bi, 2);
    Assert.Equal(2, first.Count);
    for (int i = 0; i < 2; i++)
    {
      Near(pA, first[i].StartPoint);
      Near(first[i].EndPoint, second[i].StartPoint);
      Near(pB, second[i].EndPoint);
      Parallel(new Vector3d(1, 0, 0), first[i].TangentAt(first[i].StartAngle));
      Parallel(first[i].TangentAt(first[i].EndAngle), second[i].TangentAt(second[i].StartAngle));
      Parallel(new Vector3d(1, 0, 0), second[i].TangentAt(second[i].EndAngle));
      Near(pA, whole[i].PointAtStart);
      Near(pB, whole[i].PointAtEnd);
      Near(first[i].Length + second[i].Length, whole[i].GetLength());
    }
    // A larger ratio gives the first arc the larger share.
    Assert.True(first[1].Length > first[0].Length);
  }

  [Fact]
  public void PolylineAndInterpolateRunThroughTheirPoints()
  {
    var d = new CurveDoc();
    var pts = Ell.Cast<object>().Concat(Items(new Point3d(0, 4, 0))).ToArray();
    var pl = d.Add(Polyline, pts, Items(false, true));
    // Degree 2 is a mistake: interpolation only takes odd degrees, so it warns and uses 3.
    var ip = d.Add(Interpolate, pts, Items(2));
    d.Solve();

    var lines = CurveDoc.Out<Curve>(pl, 0);
    Assert.Equal(2, lines.Count);
    Near(12.0, lines[0].GetLength());
    Near(16.0, lines[1].GetLength());
    Assert.True(lines[1].IsClosed && !lines[0].IsClosed);

    var curve = CurveDoc.Out<Curve>(ip, 0).Single();
    Assert.Contains(ip.RuntimeMessages(GH_RuntimeMessageLevel.Warning), m => m.Contains("even degrees"));
    Assert.Equal(3, ((NurbsCurve)curve).Degree);
    foreach (Point3d p in pts)
    {
      Assert.True(curve.ClosestPoint(p, out double t));
      Near(p, curve.PointAt(t));
    }
    Near(curve.GetLength(), CurveDoc.Out<double>(ip, 1).Single());
    Assert.True(curve.GetLength() > 12.0);
  }

  [Fact]
  public void FilletExplodeJoinAndFlipAPolyline()
  {
    var d = new CurveDoc();
    var pl = d.Add(Polyline, Ell.Cast<object>().ToArray(), Items(false));
    // The second radius is a mistake: negative, so the polyline passes through unchanged with a warning.
    var fillet = d.Add(Fillet, null, Items(1.0, -1.0));
    var explode = d.Add(Explode);
    var join = d.Add(Join);
    var flip = d.Add(Flip);
    CurveDoc.Wire(pl, 0, fillet, 0);
    CurveDoc.Wire(fillet, 0, explode, 0);
    CurveDoc.Wire(explode, 0, join, 0);
    CurveDoc.Wire(join, 0, flip, 0);
    d.Solve();

    var filleted = CurveDoc.Out<Curve>(fillet, 0);
    Assert.Equal(2, filleted.Count);
    // A quarter circle of radius 1 replaces one unit of each leg at the corner.
    Near(6.0 + Math.PI / 2.0, filleted[0].GetLength());
    Near(8.0, filleted[1].GetLength());
    Assert.Contains(fillet.RuntimeMessages(GH_RuntimeMessageLevel.Warning), m => m.Contains("larger than or equal to zero"));

    // Explode works per fillet result: line, arc, line for the first; two lines for the second.
    Assert.Equal(new[] { 3, 2 }, explode.Params.Output[0].VolatileData.Paths.Select(p => explode.Params.Output[0].VolatileData.get_Branch(p).Count).ToArray());
    var segments = CurveDoc.Out<Curve>(explode, 0);
    Near(Math.PI / 2.0, segments[1].GetLength());
    // The arc runs from (3,0) to (4,1) around (3,1).
    Near(new Point3d(3, 0, 0), segments[1].PointAtStart);
    Near(new Point3d(4, 1, 0), segments[1].PointAtEnd);
    Near(new Point3d(3 + Math.Sqrt(0.5), 1 - Math.Sqrt(0.5), 0), segments[1].PointAt(segments[1].Domain.Mid));

    var joined = CurveDoc.Out<Curve>(join, 0);
    Assert.Equal(2, joined.Count);
    Near(filleted[0].GetLength(), joined[0].GetLength());

    var flipped = CurveDoc.Out<Curve>(flip, 0);
    Near(Ell[2], flipped[0].PointAtStart);
    Near(Ell[0], flipped[0].PointAtEnd);

    // A degree 2 spline with a kink at (2,0) explodes into both of its spans.
    var spline = new NurbsCurve(2, 5);
    var cvs = new[] { new Point3d(0, 0, 0), new Point3d(1, 1, 0), new Point3d(2, 0, 0), new Point3d(3, 1, 0), new Point3d(4, 0, 0) };
    for (int i = 0; i < cvs.Length; i++) spline.Points.SetPoint(i, cvs[i], 1.0);
    var knots = new[] { 0.0, 0.0, 1.0, 1.0, 2.0, 2.0 };
    for (int i = 0; i < knots.Length; i++) spline.Knots[i] = knots[i];
    var kinked = d.Add(Explode, Items(spline), Items(true));
    d.Solve();
    Assert.Equal(2, CurveDoc.Out<Curve>(kinked, 0).Count);
    var vertices = CurveDoc.Out<Point3d>(kinked, 1);
    Assert.Equal(3, vertices.Count);
    Near(cvs[2], vertices[1]);
    Near(cvs[4], vertices[2]);
  }

  [Fact]
  public void AnalysisAndShatterOfAPolyline()
  {
    var d = new CurveDoc();
    var pl = d.Add(Polyline, Ell.Cast<object>().ToArray(), Items(false));
    var len = d.Add(Length);
    var ends = d.Add(EndPoints);
    var eval = d.Add(Evaluate, null, Items(0.5, 1.0));
    // Parameter 5 is a mistake: outside the domain (0 to 2), it is dropped.
    var shatter = d.Add(Shatter, null, Items(0.5, 1.5, 5.0));
    foreach (var c in new[] { len, ends, eval, shatter }) CurveDoc.Wire(pl, 0, c, 0);
    d.Solve();

    Near(8.0, CurveDoc.Out<double>(len, 0).Single());
    Near(Ell[0], CurveDoc.Out<Point3d>(ends, 0).Single());
    Near(Ell[2], CurveDoc.Out<Point3d>(ends, 1).Single());

    var at = CurveDoc.Out<Point3d>(eval, 0);
    Near(new Point3d(2, 0, 0), at[0]);
    Near(Ell[1], at[1]);
    Parallel(new Vector3d(1, 0, 0), CurveDoc.Out<Vector3d>(eval, 1)[0]);
    // The corner at t = 1 turns a quarter; the middle of a straight span turns none.
    var angles = CurveDoc.Out<double>(eval, 2);
    Near(0.0, angles[0]);
    Near(Math.PI / 2.0, angles[1]);

    var pieces = CurveDoc.Out<Curve>(shatter, 0);
    Assert.Equal(new[] { 2.0, 4.0, 2.0 }, pieces.Select(p => Math.Round(p.GetLength(), 9)).ToArray());
    Near(Ell[2], pieces[2].PointAtEnd);
  }

  [Fact]
  public void LinesPlanesAndCurvesIntersect()
  {
    var d = new CurveDoc();
    var a = new Line(new Point3d(0, 0, 0), new Point3d(4, 0, 0));
    // The second pair is a mistake: parallel lines, which only warn.
    var ll = d.Add(LineLine, Items(a, a), Items(new Line(new Point3d(1, -1, 1), new Point3d(1, 3, 1)), new Line(new Point3d(0, 1, 0), new Point3d(4, 1, 0))));
    var lp = d.Add(LinePlane, Items(new Line(new Point3d(1, 1, -1), new Point3d(1, 1, 1))), Items(new Plane(new Point3d(0, 0, 0.5), Vector3d.ZAxis)));
    var pl = d.Add(Polyline, Ell.Cast<object>().ToArray(), Items(false));
    var cp = d.Add(CurvePlane, null, Items(new Plane(new Point3d(2, 0, 0), Vector3d.XAxis), new Plane(new Point3d(0, 2, 0), Vector3d.YAxis)));
    var self = d.Add(CurveSelf);
    CurveDoc.Wire(pl, 0, cp, 0);
    CurveDoc.Wire(pl, 0, self, 0);
    d.Solve();

    // Closest points of skew lines: a quarter along each.
    Assert.Equal(new[] { 0.25 }, CurveDoc.Out<double>(ll, 0));
    Assert.Equal(new[] { 0.25 }, CurveDoc.Out<double>(ll, 1));
    Near(new Point3d(1, 0, 0), CurveDoc.Out<Point3d>(ll, 2).Single());
    Near(new Point3d(1, 0, 1), CurveDoc.Out<Point3d>(ll, 3).Single());
    Assert.Contains(ll.RuntimeMessages(GH_RuntimeMessageLevel.Warning), m => m.Contains("parallel"));

    Near(new Point3d(1, 1, 0.5), CurveDoc.Out<Point3d>(lp, 0).Single());
    Near(0.75, CurveDoc.Out<double>(lp, 1).Single());

    var events = CurveDoc.Out<Point3d>(cp, 0);
    Assert.Equal(2, events.Count);
    Near(new Point3d(2, 0, 0), events[0]);
    Near(new Point3d(4, 2, 0), events[1]);
    Near(1.5, CurveDoc.Out<double>(cp, 1)[1]);

    // The L does not cross itself: no events, and the two outputs stay paired.
    Assert.Equal(CurveDoc.Out<Point3d>(self, 0).Count, CurveDoc.Out<double>(self, 1).Count);
    Assert.Equal(GH_RuntimeMessageLevel.Blank, self.RuntimeMessageLevel);
  }

  [Fact]
  public void RegionTrimsAndContainsByItsBoundary()
  {
    var d = new CurveDoc();
    var square = new Rhino.Geometry.Polyline(new[] { new Point3d(0, 0, 0), new Point3d(4, 0, 0), new Point3d(4, 4, 0), new Point3d(0, 4, 0), new Point3d(0, 0, 0) });
    var region = new PolylineCurve(square);
    var across = new LineCurve(new Point3d(-2, 2, 0), new Point3d(6, 2, 0));
    var within = new LineCurve(new Point3d(1, 1, 0), new Point3d(3, 3, 0));
    // The third curve is trimmed by an open region: a mistake that only warns.
    var open = new PolylineCurve(square.Take(3));
    var trim = d.Add(TrimRegion, Items(across, within, across), Items(region, region, open), Items(Plane.WorldXY));
    var inside = d.Add(PointInCurve, Items(new Point3d(2, 2, 0), new Point3d(5, 2, 0), new Point3d(4, 1, 0)), Items(region));
    d.Solve();

    var tree = trim.Params.Output[0].VolatileData;
    var inPieces = CurveDoc.Out<Curve>(trim, 0);
    var outPieces = CurveDoc.Out<Curve>(trim, 1);
    Near(new Point3d(0, 2, 0), inPieces[0].PointAtStart);
    Near(new Point3d(4, 2, 0), inPieces[0].PointAtEnd);
    Assert.Equal(new[] { 2.0, 2.0 }, outPieces.Take(2).Select(c => Math.Round(c.GetLength(), 9)).ToArray());
    // The curve inside the region comes back whole, as the second inside item.
    Near(within.GetLength(), inPieces[1].GetLength());
    Assert.Contains(trim.RuntimeMessages(GH_RuntimeMessageLevel.Warning), m => m.Contains("closed Region"));

    // 2 = inside, 0 = outside, 1 = on the boundary.
    Assert.Equal(new[] { 2, 0, 1 }, CurveDoc.Out<int>(inside, 0));
  }

  [Fact]
  public void DimensionsBakeIntoTheHostDocument()
  {
    var d = new CurveDoc();
    // The second aligned dimension is a mistake: both points coincide, so it has nothing to bake.
    var aligned = d.Add(AlignedDimension, null, Items(Point3d.Origin, Point3d.Origin), Items(new Point3d(3, 4, 0), Point3d.Origin));
    var marker = d.Add(MarkerDimension, Items(new Line(new Point3d(1, 1, 2), new Point3d(3, 1, 2))));
    d.Solve();

    var doc = Rhino.RhinoDoc.ActiveDoc;
    var ids = new List<Guid>();
    ((IGH_BakeAwareObject)aligned).BakeGeometry(doc, null, ids);
    var dim = (LinearDimension)doc.Objects.Find(ids.Single()).Geometry;
    Assert.Equal("5.00", dim.Text);
    Near(new Point3d(0, 0, 0), dim.Plane.Origin);

    ids.Clear();
    ((IGH_BakeAwareObject)marker).BakeGeometry(doc, null, ids);
    var leader = (Leader)doc.Objects.Find(ids.Single()).Geometry;
    // The default text names the Z of the marked point.
    Assert.Equal("Z=2.0", leader.Text);
    Near(new Point3d(1, 1, 2), leader.Plane.Origin);
  }

  [Fact]
  public void PointListBakesIndexDots()
  {
    var d = new CurveDoc();
    // The middle point is a mistake (unset): it is left out, and the others keep their indices.
    var list = d.Add(PointList, Items(new Point3d(1, 0, 0), Point3d.Unset, new Point3d(3, 0, 0)));
    d.Solve();
    Assert.Equal(new Point3d(3, 0, 0).X, ((IGH_PreviewObject)list).ClippingBox.Max.X, 6);

    var ids = new List<Guid>();
    ((IGH_BakeAwareObject)list).BakeGeometry(Rhino.RhinoDoc.ActiveDoc, null, ids);
    var dots = ids.Select(id => (TextDot)Rhino.RhinoDoc.ActiveDoc.Objects.Find(id).Geometry).ToList();
    Assert.Equal(new[] { "0", "2" }, dots.Select(t => t.Text).ToArray());
    Near(new Point3d(3, 0, 0), dots[1].Point);
  }

  [Fact]
  public void PointOnCurveWidgetDragSetsTheParameter()
  {
    var d = new CurveDoc();
    var pl = d.Add(Polyline, Ell.Cast<object>().ToArray(), Items(false));
    var point = (IGH_Param)Instances.ComponentServer.EmitObject(new Guid(PointOnCurve));
    d.Doc.AddObject(point, false);
    point.AddSource(pl.Params.Output[0]);
    d.Solve();
    // Half way along the length (8) of the L.
    Near(new Point3d(4, 0, 0), ((GH_Point)point.VolatileData.AllData(true).Single()).Value);

    var canvas = new GH_Canvas { Size = new Size(800, 600) };
    canvas.Document = d.Doc;
    point.Attributes.PerformLayout();
    RectangleF box = point.Attributes.Bounds;
    // The grip (30 wide) travels along the rail (the box less 10 on each side).
    float stroke = box.Width - 20 - 30;
    var grip = new PointF(box.X + 10 + 0.5f * stroke + 15, box.Y + 0.5f * box.Height);
    GH_CanvasMouseEvent At(PointF p) => GuiTests.At(canvas, p, MouseButtons.Left);

    var widget = point.Attributes;
    Assert.Equal(GH_ObjectResponse.Capture, widget.RespondToMouseDown(canvas, At(grip)));
    widget.RespondToMouseMove(canvas, At(new PointF(grip.X + 0.2f * stroke, grip.Y)));
    Assert.Equal(GH_ObjectResponse.Release, widget.RespondToMouseUp(canvas, At(new PointF(grip.X + 0.2f * stroke, grip.Y))));
    Assert.Equal(0.7, (double)CurveDoc.Call(point, "Parameter"), 2);
    d.Solve();
    Near(new Point3d(4, 5.6 - 4, 0), ((GH_Point)point.VolatileData.AllData(true).Single()).Value);
    // The drag is one undo step.
    Assert.Equal("Curve Point Drag", d.Doc.UndoServer.FirstUndoName);

    // Dragging past the end of the rail is a harmless mistake: the parameter stops at 1.
    widget.PerformLayout();
    box = point.Attributes.Bounds;
    grip = new PointF(box.X + 10 + 0.7f * stroke + 15, box.Y + 0.5f * box.Height);
    widget.RespondToMouseDown(canvas, At(grip));
    widget.RespondToMouseMove(canvas, At(new PointF(grip.X + 3 * stroke, grip.Y)));
    widget.RespondToMouseUp(canvas, At(new PointF(grip.X + 3 * stroke, grip.Y)));
    d.Solve();
    Assert.Equal(1.0, (double)CurveDoc.Call(point, "Parameter"));
    Near(Ell[2], ((GH_Point)point.VolatileData.AllData(true).Single()).Value);
  }

  /// <summary>Serves one PNG at /gallery.png on this machine; everything else is 404.</summary>
  static HttpListener ServeImage(Bitmap image, out string prefix)
  {
    prefix = "http://127.0.0.1:" + Local.FreePort() + "/";
    var listener = new HttpListener();
    listener.Prefixes.Add(prefix);
    listener.Start();
    var png = new MemoryStream();
    image.Save(png, ImageFormat.Png);
    new Thread(() =>
    {
      while (listener.IsListening)
      {
        try
        {
          var context = listener.GetContext();
          byte[] body = context.Request.Url.AbsolutePath == "/gallery.png" ? png.ToArray() : new byte[0];
          context.Response.StatusCode = body.Length > 0 ? 200 : 404;
          context.Response.OutputStream.Write(body, 0, body.Length);
          context.Response.Close();
        }
        catch { return; }
      }
    }) { IsBackground = true }.Start();
    return listener;
  }

  [Fact]
  public void ImageGalleryShowsLocalImagesAndFetchesRemoteOnes()
  {
    // The gallery hands each image to the editor's window thread; an editor made on this thread
    // stands in for the program's while the test runs, so this thread can pump its messages.
    var editorField = typeof(Instances).GetField("m_docEditor", BindingFlags.NonPublic | BindingFlags.Static);
    var programEditor = (GH_DocumentEditor)editorField.GetValue(null);
    var editor = programEditor != null && !programEditor.InvokeRequired ? programEditor : new GH_DocumentEditor();
    _ = editor.Handle;
    editorField.SetValue(null, editor);
    var listener = ServeImage(new Bitmap(50, 60), out string prefix);
    var d = new CurveDoc();
    var gallery = (IGH_DocumentObject)Instances.ComponentServer.EmitObject(new Guid(ImageGallery));
    try
    {
      d.Doc.AddObject(gallery, false);
      Size Shown() => ((Bitmap)CurveDoc.Call(gallery, "Image"))?.Size ?? Size.Empty;
      Size Next()
      {
        Size before = Shown();
        CurveDoc.Call(gallery, "NextImage");
        var watch = Stopwatch.StartNew();
        while (Shown() == before && watch.ElapsedMilliseconds < 10000) { Application.DoEvents(); Thread.Sleep(10); }
        return Shown();
      }

      // The gallery's settings as a file stores them: two local images, the remote ones off.
      var chunk = new GH_LooseChunk("gallery");
      Assert.True(gallery.Write(chunk));
      chunk.SetBoolean("UseRemoteImages", false);
      chunk.SetInt32("CycleDelay", 600);
      chunk.SetInt32("LocalCount", 2);
      chunk.SetDrawingBitmap("LocalImage", 0, new Bitmap(10, 20));
      chunk.SetDrawingBitmap("LocalImage", 1, new Bitmap(30, 40));
      chunk.SetInt32("RemoteCount", 2);
      // The remote addresses point at this machine; the first one is a mistake (no such image).
      chunk.SetString("RemoteUrl", 0, prefix + "gallery.png");
      chunk.SetString("RemoteUrl", 1, prefix + "missing.png");
      Assert.True(gallery.Read(chunk));

      Assert.Equal(new Size(10, 20), Shown());
      Assert.Equal(new Size(30, 40), Next());
      Assert.Equal(new Size(10, 20), Next());

      // Remote only, set in the gallery's editor (a double-click opens it; OK applies it): the
      // missing image shows as a picture of the error, then the served one.
      string[] urls = null;
      var ok = new System.Windows.Forms.Timer { Interval = 50 };
      ok.Tick += (s, e) =>
      {
        var form = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "ImageGalleryEditor");
        if (form == null) return;
        ok.Stop();
        urls = (string[])CurveDoc.Call(form, "GetUrls");
        CurveDoc.Call(form, "set_UseLocalImages", false);
        CurveDoc.Call(form, "set_UseRemoteImages", true);
        ((Button)form.AcceptButton).PerformClick();
      };
      ok.Start();
      var canvas = new GH_Canvas();
      var click = new GH_CanvasMouseEvent(canvas.Viewport, new MouseEventArgs(MouseButtons.Left, 2, 0, 0, 0));
      gallery.Attributes.RespondToMouseDoubleClick(canvas, click);
      ok.Dispose();
      // The editor showed the addresses the gallery held.
      Assert.Equal(new[] { prefix + "gallery.png", prefix + "missing.png" }, urls);
      Assert.False((bool)CurveDoc.Call(gallery, "UseLocalImages"));
      var watch = Stopwatch.StartNew();
      while (Shown() == new Size(10, 20) && watch.ElapsedMilliseconds < 10000) { Application.DoEvents(); Thread.Sleep(10); }
      Size error = Shown();
      Assert.NotEqual(new Size(10, 20), error);
      Assert.NotEqual(new Size(50, 60), error);
      Assert.Equal(new Size(50, 60), Next());
    }
    finally
    {
      CurveDoc.Call(gallery, "StopTimer");
      listener.Stop();
      editorField.SetValue(null, programEditor);
      if (editor != programEditor) editor.Dispose();
    }
  }

  const string CurveSide = "{BB2E13DA-09CA-43FD-BEF8-8D71F3653AF9}";
  const string SegmentLengths = "{F88A6CD9-1035-4361-B896-4F2DFE79272D}";
  const string PolygonCenter = "{59E94548-CEFD-4774-B3DE-48142FC783FB}";

  [Fact]
  public void CurveSideFindsAPointOnTheLeftAsLeft()
  {
    var d = new CurveDoc();
    // Along +X with Z up, +Y lies to the left.
    var side = d.Add(CurveSide, Items(new LineCurve(new Point3d(0, 0, 0), new Point3d(4, 0, 0))),
                     Items(new Point3d(2, 1, 0), new Point3d(2, -1, 0)), Items(Plane.WorldXY));
    d.Solve();
    Assert.Equal(new[] { -1, 1 }, CurveDoc.Out<int>(side, 0));
    Assert.Equal(new[] { true, false }, CurveDoc.Out<bool>(side, 1));
  }

  [Fact]
  public void SegmentLengthsMeasureTheSegmentAcrossTheSeam()
  {
    var d = new CurveDoc();
    // A closed triangle whose seam lies part way along its base: the base (10) is one segment.
    var triangle = new PolylineCurve(new[] { new Point3d(2, 0, 0), new Point3d(10, 0, 0), new Point3d(5, 3, 0), new Point3d(0, 0, 0), new Point3d(2, 0, 0) });
    var lengths = d.Add(SegmentLengths, Items(triangle));
    d.Solve();
    Near(Math.Sqrt(34.0), CurveDoc.Out<double>(lengths, 0).Single());
    Near(10.0, CurveDoc.Out<double>(lengths, 2).Single());
  }

  [Fact]
  public void PolygonAreaCentreKeepsThePolygonsHeight()
  {
    var d = new CurveDoc();
    var square = new PolylineCurve(new[] { new Point3d(0, 0, 5), new Point3d(2, 0, 5), new Point3d(2, 2, 5), new Point3d(0, 2, 5), new Point3d(0, 0, 5) });
    var centre = d.Add(PolygonCenter, Items(square));
    d.Solve();
    Near(new Point3d(1, 1, 5), CurveDoc.Out<Point3d>(centre, 2).Single());
  }

  [Fact]
  public void MarkerWithBlankTextBakesALeader()
  {
    var d = new CurveDoc();
    var marker = d.Add(MarkerDimension, Items(new Line(new Point3d(1, 1, 0), new Point3d(3, 1, 0))), Items(" "));
    d.Solve();
    var ids = new List<Guid>();
    ((IGH_BakeAwareObject)marker).BakeGeometry(Rhino.RhinoDoc.ActiveDoc, null, ids);
    var leader = (Leader)Rhino.RhinoDoc.ActiveDoc.Objects.Find(ids.Single()).Geometry;
    Assert.Equal("", leader.Text);
    Near(new Point3d(1, 1, 0), leader.Plane.Origin);
  }

  [Fact]
  public void FilletAndFilletDistancePassAStraightLineThroughWhole()
  {
    var d = new CurveDoc();
    var line = new LineCurve(new Point3d(0, 0, 0), new Point3d(4, 0, 0));
    var fillet = d.Add(Fillet, Items(line), Items(1.0));
    var distance = d.Add(FilletDistance, Items(line), Items(1.0));
    d.Solve();

    foreach (var c in new[] { fillet, distance })
    {
      var r = CurveDoc.Out<Curve>(c, 0).Single();
      Near(new Point3d(0, 0, 0), r.PointAtStart);
      Near(new Point3d(4, 0, 0), r.PointAtEnd);
      Near(4.0, r.GetLength());
    }
  }

  [Fact]
  public void FilletDistanceRoundsTheCornerOfALineAndArcAndKeepsTheFreeEnds()
  {
    var d = new CurveDoc();
    var pc = new PolyCurve();
    pc.Append(new Line(new Point3d(0, 0, 0), new Point3d(4, 0, 0)));
    // A quarter circle around (2,0) leaving (4,0) square to the line.
    pc.Append(new Arc(new Point3d(4, 0, 0), new Vector3d(0, 1, 0), new Point3d(2, 2, 0)));
    var fillet = d.Add(FilletDistance, Items(pc), Items(1.0));
    d.Solve();

    var r = CurveDoc.Out<Curve>(fillet, 0).Single();
    Near(new Point3d(0, 0, 0), r.PointAtStart);
    Near(new Point3d(2, 2, 0), r.PointAtEnd);
    // The corner is cut off, so the curve no longer passes through (4,0) and is shorter.
    Assert.True(r.GetLength() < 4.0 + Math.PI - 0.1);
    Assert.True(r.ClosestPoint(new Point3d(4, 0, 0), out double t));
    Assert.True(r.PointAt(t).DistanceTo(new Point3d(4, 0, 0)) > 0.1);
  }

  [Fact]
  public void OffsetLooseMovesTheSeamPointOfAPeriodicCurveOffBothEdges()
  {
    var d = new CurveDoc();
    var square = new[] { new Point3d(0, 0, 0), new Point3d(4, 0, 0), new Point3d(4, 4, 0), new Point3d(0, 4, 0) };
    var off = d.Add(OffsetLoose, Items(NurbsCurve.Create(true, 3, square)), Items(1.0), Items(Plane.WorldXY));
    d.Solve();

    var r = CurveDoc.Out<Curve>(off, 0).Single().ToNurbsCurve();
    // Every control point of the counter-clockwise square moves one unit out along both of its edges.
    Near(new Point3d(-1, -1, 0), r.Points[0].Location);
    Near(new Point3d(5, -1, 0), r.Points[1].Location);
    Near(r.Points[0].Location, r.Points[4].Location);
  }

  [Fact]
  public void OffsetLoose3DKeepsAClosedPolylineClosed()
  {
    var d = new CurveDoc();
    var square = new[] { new Point3d(0, 0, 0), new Point3d(4, 0, 0), new Point3d(4, 4, 0), new Point3d(0, 4, 0), new Point3d(0, 0, 0) };
    var off = d.Add(OffsetLoose3D, Items(NurbsCurve.Create(false, 1, square)), Items(1.0));
    d.Solve();

    var r = CurveDoc.Out<Curve>(off, 0).Single().ToNurbsCurve();
    // The start point moves out along its corner's bisector, as its duplicate at the end does.
    Near(new Point3d(-Math.Sqrt(0.5), -Math.Sqrt(0.5), 0), r.Points[0].Location);
    Near(r.Points[0].Location, r.Points[4].Location);
  }

  [Fact]
  public void ShatterAClosedCurveCutJustOffItsSeamGivesTheWholeLoop()
  {
    var d = new CurveDoc();
    var square = new[] { new Point3d(0, 0, 0), new Point3d(4, 0, 0), new Point3d(4, 4, 0), new Point3d(0, 4, 0), new Point3d(0, 0, 0) };
    var shatter = d.Add(Shatter, Items(new PolylineCurve(square)), Items(1e-14));
    d.Solve();

    Assert.Empty(shatter.RuntimeMessages(GH_RuntimeMessageLevel.Error));
    Near(16.0, CurveDoc.Out<Curve>(shatter, 0).Single().GetLength());
  }

  [Fact]
  public void SwingArcGivesCirclesThatTouchInTurn()
  {
    var d = new CurveDoc();
    var swing = d.Add(SwingArc, Items(new Point3d(0, 0, 0), new Point3d(5, 0, 0)), null, Items(2.0));
    d.Solve();

    var circles = CurveDoc.Out<Circle>(swing, 2);
    Assert.Equal(2, circles.Count);
    Near(2.0, circles[0].Radius);
    Near(new Point3d(5, 0, 0), circles[1].Center);
    Near(3.0, circles[1].Radius);
  }

  [Fact]
  public void TangentsRefuseACircleOrPointBelowThePlane()
  {
    var d = new CurveDoc();
    var a = Items(new Circle(Point3d.Origin, 1.0));
    // B's centre (and the point) lie 1 below A's plane: a mistake, so each only errors.
    var b = Items(new Circle(new Point3d(6, 0, -1), 1.0));
    var lines = d.Add("{EA0F0996-AF7A-481d-8099-09C041E6C2D5}", Items(new Point3d(6, 0, -1)), a);
    var inner = d.Add("{E0168047-C46A-48c6-8595-2FB3D8574F23}", a, b);
    var outer = d.Add(TangentLinesEx, a, b);
    var arcs = d.Add(TangentArcs, a, b, Items(3.0));
    var fits = d.Add(CircleFitObsolete, a, b, Items(3.0));
    d.Solve();

    foreach (var c in new[] { lines, inner, outer, arcs, fits })
    {
      Assert.Contains(c.RuntimeMessages(GH_RuntimeMessageLevel.Error), m => m.Contains("co-planar"));
      Assert.Empty(c.Params.Output[0].VolatileData.AllData(true));
    }
  }

  [Fact]
  public void TrimWithBrepsSkipsANullBrep()
  {
    var d = new CurveDoc();
    var box = Brep.CreateFromBox(new Box(Plane.WorldXY, new Interval(0, 4), new Interval(0, 4), new Interval(0, 4)));
    // The open sheet cannot be capped, so Cap Holes hands on a null in its place.
    var sheet = new PlaneSurface(Plane.WorldXY, new Interval(0, 1), new Interval(0, 1)).ToBrep();
    var cap = d.Add("{B648D933-DDEA-4e75-834C-8F6F3793E311}", Items(box, sheet));
    var trim = d.Add("{916E7EBC-524C-47ce-8936-E50A09A7B43C}", Items(new LineCurve(new Point3d(1, 1, 1), new Point3d(3, 3, 3))), null);
    CurveDoc.Wire(cap, 0, trim, 1);
    d.Solve();

    Assert.Empty(trim.RuntimeMessages(GH_RuntimeMessageLevel.Error));
    Near(new Point3d(3, 3, 3), CurveDoc.Out<Curve>(trim, 0).Single().PointAtEnd);
  }

  [Fact]
  public void OffsetPolylineMarksClearEdgesValidAndUsesEachEdgeOnce()
  {
    var d = new CurveDoc();
    var square = new PolylineCurve(new[] { new Point3d(0, 0, 0), new Point3d(4, 0, 0), new Point3d(4, 4, 0), new Point3d(0, 4, 0), new Point3d(0, 0, 0) });
    // Half the width of the 4 x 2 rectangle collapses its offset onto one line.
    var slot = new PolylineCurve(new[] { new Point3d(0, 0, 0), new Point3d(4, 0, 0), new Point3d(4, 2, 0), new Point3d(0, 2, 0), new Point3d(0, 0, 0) });
    var offset = d.Add("{E2C6CAB3-91EA-4C01-900C-646642D3E436}", Items(square, slot), Items(1.0));
    d.Solve();

    var tree = offset.Params.Output[0].VolatileData;
    var valid = offset.Params.Output[1].VolatileData;
    // The square's offset is the square 1 in from it, clear of the base, so it is valid.
    Assert.Equal(4, ((GH_Curve)tree.get_Branch(0)[0]).Value.SpanCount);
    Assert.True(((GH_Boolean)valid.get_Branch(0)[0]).Value);
    // The rectangle's four offset edges end up in its loops once each.
    Assert.Equal(4, tree.get_Branch(1).Cast<GH_Curve>().Sum(c => c.Value.SpanCount));
  }
}
