using System;
using System.Linq;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using Xunit;
using static Tests.ComponentDoc;

namespace Tests;

/// <summary>The components of bin/Components/VectorComponents.gha, in one document each test.</summary>
public class VectorTests
{
  static GH_Number[] N(params double[] v) { return v.Select(x => new GH_Number(x)).ToArray(); }
  static GH_Vector V(double x, double y, double z) { return new GH_Vector(new Vector3d(x, y, z)); }
  static GH_Point P(double x, double y, double z) { return new GH_Point(new Point3d(x, y, z)); }

  static void Near(double expected, double actual) { Assert.Equal(expected, actual, 9); }
  static void Near(Point3d expected, Point3d actual) { Assert.True(expected.DistanceTo(actual) < 1e-9, expected + " != " + actual); }
  static void Near(Vector3d expected, Vector3d actual) { Assert.True((expected - actual).Length < 1e-9, expected + " != " + actual); }

  [Fact]
  public void PointComponentsConstructMeasureSortAndCull()
  {
    var d = new ComponentDoc();
    var pt = d.Add("{3581F42A-9592-4549-BD6B-1C0FC39D067B}");
    Set(pt.Params.Input[0], N(1, 4, 2, 1));
    Set(pt.Params.Input[1], N(2, 0, 2, 2));
    Set(pt.Params.Input[2], N(0, 3, 0, 0.05));
    var decon = d.Add("{9ABAE6B7-FA1D-448c-9209-4A8155345841}");
    decon.Params.Input[0].AddSource(pt.Params.Output[0]);
    var dist = d.Add("{93B8E93D-F932-402c-B435-84BE04D87666}");
    dist.Params.Input[0].AddSource(pt.Params.Output[0]);
    Set(dist.Params.Input[1], P(1, 2, 3));
    var sort = d.Add("{4E86BA36-05E2-4cc0-A0F5-3AD57C91F04E}");
    sort.Params.Input[0].AddSource(pt.Params.Output[0]);
    var cull = d.Add("{6EAFFBB2-3392-441a-8556-2DC126AA8910}");
    cull.Params.Input[0].AddSource(pt.Params.Output[0]);
    var closest = d.Add("{446014C4-C11C-45a7-8839-C45DC60950D6}");
    Set(closest.Params.Input[0], P(0, 0, 0));
    closest.Params.Input[1].AddSource(pt.Params.Output[0]);
    Set(closest.Params.Input[2], new GH_Integer(2));
    // A count of zero is refused with an error.
    var none = d.Add("{446014C4-C11C-45a7-8839-C45DC60950D6}");
    Set(none.Params.Input[0], P(0, 0, 0));
    none.Params.Input[1].AddSource(pt.Params.Output[0]);
    Set(none.Params.Input[2], new GH_Integer(0));
    var pop2 = d.Add("{E2D958E8-9F08-44f7-BF47-A684882D0B2A}");
    Set(pop2.Params.Input[0], new GH_Rectangle(new Rectangle3d(Plane.WorldXY, 10, 5)));
    Set(pop2.Params.Input[1], new GH_Integer(6));
    var pop3 = d.Add("{E202025B-DC8E-4c51-AE19-4415B172886F}");
    Set(pop3.Params.Input[0], new GH_Box(new Box(Plane.WorldXY, new Interval(0, 2), new Interval(0, 3), new Interval(0, 4))));
    Set(pop3.Params.Input[1], new GH_Integer(7));
    var pull = d.Add("{902289DA-28DC-454B-98D4-B8F8AA234516}");
    Set(pull.Params.Input[0], P(3, 4, 5));
    Set<IGH_GeometricGoo>(pull.Params.Input[1], new GH_Line(new Line(0, 0, 0, 10, 0, 0)), new GH_Plane(new Plane(new Point3d(0, 0, 4), Vector3d.ZAxis)));
    d.Solve();

    Assert.Equal(new[] { 1.0, 4, 2, 1 }, Out<double>(decon, 0));
    Assert.Equal(new[] { 0.0, 3, 0, 0.05 }, Out<double>(decon, 2));
    var dd = Out<double>(dist, 0);
    Near(3, dd[0]); Near(Math.Sqrt(13), dd[1]); Near(Math.Sqrt(10), dd[2]); Near(2.95, dd[3]);
    Assert.Equal(new[] { 0, 3, 2, 1 }, Out<int>(sort, 1));
    Near(new Point3d(4, 0, 3), Out<Point3d>(sort, 0)[3]);
    // (1,2,0) and (1,2,0.05) lie within the default tolerance 0.1: by default they merge into their
    // average, which has no source index (-1) and stands for two points.
    var culled = Out<int>(cull, 1);
    Assert.Equal(new[] { -1, 1, 2 }, culled.OrderBy(i => i).ToArray());
    int merged = Array.IndexOf(culled, -1);
    Near(new Point3d(1, 2, 0.025), Out<Point3d>(cull, 0)[merged]);
    Assert.Equal(2, Out<int>(cull, 2)[merged]);
    Assert.Equal(new[] { 0, 3 }, Out<int>(closest, 1));
    Near(Math.Sqrt(5), Out<double>(closest, 2)[0]);
    Assert.Empty(Out<Point3d>(none, 0));
    Assert.Equal(new[] { "Count must be a positive integer" }, none.RuntimeMessages(GH_RuntimeMessageLevel.Error));

    // The nearest of the pulling geometry wins.
    Near(new Point3d(3, 4, 4), Out<Point3d>(pull, 0)[0]);
    Near(1, Out<double>(pull, 1)[0]);

    var p2 = Out<Point3d>(pop2, 0);
    Assert.Equal(6, p2.Length);
    Assert.All(p2, p => Assert.True(p.X >= 0 && p.X <= 10 && p.Y >= 0 && p.Y <= 5 && p.Z == 0, p.ToString()));
    Assert.Equal(6, p2.Distinct().Count());
    var p3 = Out<Point3d>(pop3, 0);
    Assert.Equal(7, p3.Length);
    Assert.All(p3, p => Assert.True(p.X >= 0 && p.X <= 2 && p.Y >= 0 && p.Y <= 3 && p.Z >= 0 && p.Z <= 4, p.ToString()));
  }

  [Fact]
  public void VectorComponentsComputeThroughTheDocument()
  {
    var d = new ComponentDoc();
    var amp = d.Add("{6EC39468-DAE7-4ffa-A766-F2AB22A2C62E}");
    Set(amp.Params.Input[0], V(3, 4, 0), V(0, 0, 2));
    Set(amp.Params.Input[1], N(10));
    var angle = d.Add("{B464FCCB-50E7-41bd-9789-8438DB9BEA9F}");
    Set(angle.Params.Input[0], V(1, 0, 0));
    Set(angle.Params.Input[1], V(0, 1, 0), V(-1, 0, 0));
    var cross = d.Add("{2A5CFB31-028A-4b34-B4E1-9B20AE15312E}");
    Set(cross.Params.Input[0], V(2, 0, 0));
    Set(cross.Params.Input[1], V(0, 3, 0));
    var dot = d.Add("{43B9EA8F-F772-40f2-9880-011A9C3CBBB0}");
    Set(dot.Params.Input[0], V(1, 2, 3));
    Set(dot.Params.Input[1], V(4, 5, 6), V(0, 0, 0));
    var rot = d.Add("{B6D7BA20-CF74-4191-A756-2216A36E30A7}");
    Set(rot.Params.Input[0], V(1, 0, 0));
    Set(rot.Params.Input[1], V(0, 0, 1));
    Set(rot.Params.Input[2], N(Math.PI / 2));
    var unitX = d.Add("{79F9FBB3-8F1D-4d9a-88A9-F7961B1012CD}");
    Set(unitX.Params.Input[0], N(1, 2.5));
    var unit = d.Add("{D2DA1306-259A-4994-85A4-672D8A4C7805}");
    // A zero vector cannot be unitized and passes through unchanged.
    Set(unit.Params.Input[0], V(0, 3, 4), V(0, 0, 0));
    d.Solve();

    var a = Out<Vector3d>(amp, 0);
    Near(new Vector3d(6, 8, 0), a[0]); Near(new Vector3d(0, 0, 10), a[1]);
    var an = Out<double>(angle, 0);
    Near(Math.PI / 2, an[0]); Near(Math.PI, an[1]);
    Near(Math.PI * 1.5, Out<double>(angle, 1)[0]);
    Near(new Vector3d(0, 0, 6), Out<Vector3d>(cross, 0)[0]);
    Near(6, Out<double>(cross, 1)[0]);
    Assert.Equal(new[] { 32.0, 0.0 }, Out<double>(dot, 0));
    Near(new Vector3d(0, 1, 0), Out<Vector3d>(rot, 0)[0]);
    var ux = Out<Vector3d>(unitX, 0);
    Near(new Vector3d(1, 0, 0), ux[0]); Near(new Vector3d(2.5, 0, 0), ux[1]);
    var u = Out<Vector3d>(unit, 0);
    Near(new Vector3d(0, 0.6, 0.8), u[0]); Near(Vector3d.Zero, u[1]);
  }

  static GH_Plane Pl(Plane p) { return new GH_Plane(p); }

  [Fact]
  public void PlaneComponentsConstructTransformAndIntersect()
  {
    var d = new ComponentDoc();
    var con = d.Add("{BC3E379E-7206-4e7b-B63A-FF61F4B38A3E}");
    Set(con.Params.Input[0], P(1, 2, 3));
    Set(con.Params.Input[1], V(0, 2, 0));
    Set(con.Params.Input[2], V(-1, 0, 0));
    var pt3 = d.Add("{C98A6015-7A2F-423c-BC66-BDC505249B45}");
    Set(pt3.Params.Input[0], P(0, 0, 0));
    Set(pt3.Params.Input[1], P(0, 0, 2));
    Set(pt3.Params.Input[2], P(0, 3, 0));
    var fit = d.Add("{33BFC73C-19B2-480b-81E6-F3523A012EA6}");
    Set(fit.Params.Input[0], P(0, 0, 1), P(2, 0, 1), P(0, 2, 1), P(2, 2, 1));
    var align = d.Add("{E76040EC-3B91-41e1-8E00-C74C23B89391}");
    Set(align.Params.Input[0], Pl(Plane.WorldXY));
    // A zero guide is refused; the plane passes through unchanged.
    Set(align.Params.Input[1], V(0, 5, 1), V(0, 0, 0));
    var rot = d.Add("{F6F14B09-6497-4564-8403-09E4EB5A6B82}");
    Set(rot.Params.Input[0], Pl(Plane.WorldXY));
    Set(rot.Params.Input[1], N(Math.PI / 2));
    var off = d.Add("{3A0C7BDA-3D22-4588-8BAB-03F57A52A6EA}");
    off.Params.Input[0].AddSource(con.Params.Output[0]);
    Set(off.Params.Input[1], N(2, -1));
    var cp = d.Add("{B075C065-EFDA-4c9f-9CC9-288362B1B4B9}");
    Set(cp.Params.Input[0], P(3, 4, 5), P(1, 1, -2));
    Set(cp.Params.Input[1], Pl(Plane.WorldXY));
    var ppx = d.Add("{290CF9C4-0711-4704-851E-4C99E3343AC5}");
    Set(ppx.Params.Input[0], Pl(Plane.WorldXY));
    // The second plane is parallel to the first: no line.
    Set(ppx.Params.Input[1], Pl(Plane.WorldYZ), Pl(new Plane(new Point3d(0, 0, 4), Vector3d.ZAxis)));
    d.Solve();

    var c = Out<Plane>(con, 0)[0];
    Near(new Point3d(1, 2, 3), c.Origin); Near(new Vector3d(0, 1, 0), c.XAxis); Near(new Vector3d(-1, 0, 0), c.YAxis); Near(new Vector3d(0, 0, 1), c.ZAxis);
    var t = Out<Plane>(pt3, 0)[0];
    Near(new Vector3d(0, 0, 1), t.XAxis); Near(new Vector3d(0, 1, 0), t.YAxis);
    var f = Out<Plane>(fit, 0)[0];
    Near(1, Math.Abs(f.ZAxis.Z)); Near(1, f.Origin.Z);
    Assert.Equal(new[] { 0.0 }, Out<double>(fit, 1));
    var a = Out<Plane>(align, 0);
    Near(new Vector3d(0, 1, 0), a[0].XAxis); Near(Plane.WorldXY.XAxis, a[1].XAxis);
    Near(Math.PI / 2, Out<double>(align, 1)[0]);
    Assert.Equal(new[] { "Cannot straighten a plane with a zero-length guide vector." }, align.RuntimeMessages(GH_RuntimeMessageLevel.Error));
    Near(new Vector3d(0, 1, 0), Out<Plane>(rot, 0)[0].XAxis);
    var o = Out<Plane>(off, 0);
    Near(new Point3d(1, 2, 5), o[0].Origin); Near(new Point3d(1, 2, 2), o[1].Origin);
    var cpp = Out<Point3d>(cp, 0);
    Near(new Point3d(3, 4, 0), cpp[0]); Near(new Point3d(1, 1, 0), cpp[1]);
    var cpd = Out<double>(cp, 2);
    Near(5, cpd[0]); Near(-2, cpd[1]);
    var lines = Out<Line>(ppx, 0);
    Assert.Single(lines);
    Near(0, lines[0].From.X); Near(0, lines[0].From.Z); Near(1, Math.Abs(lines[0].UnitTangent.Y));
  }

  static Point3d[][] Branches(IGH_Component c, int index)
  {
    var data = c.Params.Output[index].VolatileData;
    return data.Paths.Select(p => data.get_Branch(p).Cast<IGH_Goo>().Select(g => (Point3d)g.ScriptVariable()).ToArray()).ToArray();
  }

  [Fact]
  public void GridComponentsLayOutCellsAndPoints()
  {
    var d = new ComponentDoc();
    var sq = d.Add("{717A1E25-A075-4530-BC80-D43ECC2500D9}");
    Set(sq.Params.Input[1], N(2));
    Set(sq.Params.Input[2], new GH_Integer(3));
    Set(sq.Params.Input[3], new GH_Integer(2));
    var rec = d.Add("{1A25AAE0-0B56-497a-85B2-CC5BF7E4B96B}");
    Set(rec.Params.Input[3], new GH_Integer(2));
    Set(rec.Params.Input[4], new GH_Integer(1));
    var hex = d.Add("{125DC122-8544-4617-945E-BB9A0C101C50}");
    Set(hex.Params.Input[2], new GH_Integer(2));
    Set(hex.Params.Input[3], new GH_Integer(2));
    var tri = d.Add("{86A9944B-DEA5-4126-9433-9E95FF07927A}");
    Set(tri.Params.Input[2], new GH_Integer(2));
    Set(tri.Params.Input[3], new GH_Integer(1));
    var rad = d.Add("{66EEDC35-187D-4dab-B49B-408491B1255F}");
    Set(rad.Params.Input[2], new GH_Integer(2));
    Set(rad.Params.Input[3], new GH_Integer(4));
    // A polar extent below 3 is refused.
    var bad = d.Add("{66EEDC35-187D-4dab-B49B-408491B1255F}");
    Set(bad.Params.Input[3], new GH_Integer(2));
    d.Solve();

    Assert.Equal(6, sq.Params.Output[0].VolatileData.DataCount);
    var sqp = Branches(sq, 1);
    Assert.Equal(4, sqp.Length);
    Assert.All(sqp, b => Assert.Equal(3, b.Length));
    Near(new Point3d(6, 4, 0), sqp[3][2]);
    var recCell = (Rectangle3d)rec.Params.Output[0].VolatileData.AllData(true).First().ScriptVariable();
    Near(1, recCell.Width); Near(2, recCell.Height);
    Assert.Equal(2, rec.Params.Output[0].VolatileData.DataCount);
    Assert.Equal(6, rec.Params.Output[1].VolatileData.DataCount);
    var hp = Branches(hex, 1);
    double side = Math.Sqrt(0.75);
    Near(new Point3d(0, 2 * side, 0), hp[0][1]); Near(new Point3d(1.5, side, 0), hp[1][0]);
    Assert.Equal(4, hex.Params.Output[0].VolatileData.DataCount);
    var tp = Branches(tri, 1);
    Near(new Point3d(0.5, side / 3, 0), tp[0][0]); Near(new Point3d(1, 2 * side / 3, 0), tp[1][0]);
    var rp = Branches(rad, 1);
    Assert.Equal(3, rp.Length);
    Near(new Point3d(1, 0, 0), rp[1][1]); Near(new Point3d(0, -2, 0), rp[2][2]);
    Assert.Equal(8, rad.Params.Output[0].VolatileData.DataCount);
    Assert.Equal(0, bad.Params.Output[0].VolatileData.DataCount);
    Assert.Equal(new[] { "Grid polar extents cannot be less than 3." }, bad.RuntimeMessages(GH_RuntimeMessageLevel.Error));
  }

  // Every cell of the hexagonal grid is a regular hexagon of the grid size; the ring's cells sit
  // around the centre one, each sqrt(3) from it.
  [Fact]
  public void HexagonalGridCellsAreRegularHexagons()
  {
    var d = new ComponentDoc();
    var hex = d.Add("{8CE6A747-6D36-4bd4-8AF0-9A1081DF417D}");
    Set(hex.Params.Input[1], new GH_Integer(2));
    d.Solve();

    var cells = Out<Curve>(hex, 1);
    Assert.Equal(7, cells.Length);
    foreach (var cell in cells)
    {
      Assert.True(cell.TryGetPolyline(out Polyline pl));
      for (int i = 0; i < 6; i++)
        Near(1, pl[i].DistanceTo(pl[i + 1]));
    }
    var centres = Out<Plane>(hex, 2).Select(p => p.Origin).ToArray();
    Assert.All(centres.Skip(1), c => Near(Math.Sqrt(3), c.DistanceTo(centres[0])));
  }

  [Fact]
  public void DivisionComponentsDivideCurvesAndPlaceFrames()
  {
    var d = new ComponentDoc();
    var line = new GH_Curve(new LineCurve(new Point3d(0, 0, 0), new Point3d(10, 0, 0)));
    var square = new GH_Curve(new PolylineCurve(new[] { new Point3d(0, 0, 0), new Point3d(4, 0, 0), new Point3d(4, 4, 0), new Point3d(0, 4, 0), new Point3d(0, 0, 0) }));
    var div = d.Add("{2162E72E-72FC-4bf8-9459-D4D82FA8AA14}");
    Set(div.Params.Input[0], line, square);
    Set(div.Params.Input[1], new GH_Integer(4));
    var len = d.Add("{FDC466A9-D3B8-4056-852A-09DBA0F74ACA}");
    Set(len.Params.Input[0], line);
    Set(len.Params.Input[1], N(3));
    var dist = d.Add("{1E531C08-9C80-46d6-8850-1B50D1DAE69F}");
    Set(dist.Params.Input[0], line);
    // The sphere-curve intersections are the CAD kernel's work (none here): only the start point
    // comes out. A zero distance is refused.
    Set(dist.Params.Input[1], N(4, 0));
    var frames = d.Add("{0E94542A-2E46-4793-9F98-2200B06B28F4}");
    Set(frames.Params.Input[0], line);
    Set(frames.Params.Input[1], new GH_Integer(2));
    var perp = d.Add("{983C7600-980C-44da-BC53-C804067F667F}");
    Set(perp.Params.Input[0], line);
    Set(perp.Params.Input[1], new GH_Integer(2));
    d.Solve();

    var dp = Branches(div, 0);
    Assert.Equal(2, dp.Length);
    Assert.Equal(new[] { 0.0, 2.5, 5, 7.5, 10 }, dp[0].Select(p => p.X).ToArray());
    // The closed square gives four points, one on each corner.
    Assert.Equal(4, dp[1].Length);
    Near(new Point3d(4, 4, 0), dp[1][2]);
    Assert.Equal(new[] { 0.0, 3, 6, 9 }, Out<Point3d>(len, 0).Select(p => p.X).ToArray());
    Assert.Equal(new[] { new Point3d(0, 0, 0) }, Out<Point3d>(dist, 0));
    Assert.Equal(new[] { "Division distance too small" }, dist.RuntimeMessages(GH_RuntimeMessageLevel.Error));
    var fr = Out<Plane>(frames, 0);
    Assert.Equal(new[] { 0.0, 5, 10 }, fr.Select(p => p.Origin.X).ToArray());
    Near(new Vector3d(1, 0, 0), fr[1].XAxis);
    var pf = Out<Plane>(perp, 0);
    Assert.Equal(new[] { 0.0, 5, 10 }, pf.Select(p => p.Origin.X).ToArray());
    Assert.All(pf, p => Near(1, Math.Abs(p.ZAxis.X)));
  }

  [Fact]
  public void CloudAndDotDisplayDrawInTheViewport()
  {
    var d = new ComponentDoc();
    var cloud = d.Add("{059B72B0-9BB3-4542-A805-2DCD27493164}");
    // The unset point is culled; the single colour serves every point.
    Set(cloud.Params.Input[0], P(0, 0, 0), P(1, 0, 0), new GH_Point(Point3d.Unset), P(0, 2, 0));
    Set(cloud.Params.Input[1], new GH_Colour(System.Drawing.Color.Red));
    Set(cloud.Params.Input[2], N(2));
    // A size of zero or less is warned about and draws nothing.
    var none = d.Add("{059B72B0-9BB3-4542-A805-2DCD27493164}");
    Set(none.Params.Input[0], P(5, 5, 5));
    Set(none.Params.Input[2], N(-1));
    var dots = d.Add("{6B1BD8B2-47A4-4AA6-A471-3FD91C62A486}");
    Set(dots.Params.Input[0], P(0, 0, 0), P(3, 0, 0));
    Set(dots.Params.Input[1], new GH_Colour(System.Drawing.Color.Blue));
    // Greedy, as its menu item sets it: the fine mesh is built during the solution, not on a thread.
    dots.GetType().GetProperty("Greedy").SetValue(dots, true);
    d.Solve();
    Assert.Equal(new[] { "Size must be a positive number" }, none.RuntimeMessages(GH_RuntimeMessageLevel.Warning));

    var output = new System.IO.StringWriter();
    var console = Console.Out;
    Console.SetOut(output);
    try
    {
      // The host draws a frame of its view; the document draws its preview in it.
      Rhino.RhinoDoc.ActiveDoc.Views.ActiveView.Redraw();
    }
    finally
    {
      Console.SetOut(console);
      d.Document.Dispose();
    }
    var draws = output.ToString().Split('\n').Select(l => l.Trim()).Where(l => l.StartsWith("Draw")).ToArray();
    var sphere = Mesh.CreateFromSphere(new Sphere(Point3d.Origin, 1), 60, 30);
    // Documents of other tests that are still open may draw in the same frame.
    Assert.Contains("DrawSprites: 3 sprites, size 2", draws);
    Assert.Contains(string.Format("DrawMeshFalseColors: {0} vertices, {1} faces", 2 * sphere.Vertices.Count, 2 * sphere.Faces.Count), draws);
  }

  [Fact]
  public void VectorDisplayAppliesItsGradientByLengthFromTheMenu()
  {
    var d = new ComponentDoc();
    var display = d.Add("{2A3F7078-2E25-4dd4-96F7-0EFB491BD61C}");
    Set(display.Params.Input[0], P(0, 0, 0));
    Set(display.Params.Input[1], V(1, 0, 0), V(3, 0, 0), V(2, 0, 0));
    d.Solve();
    System.Windows.Forms.ToolStripMenuItem Item()
    {
      var menu = new System.Windows.Forms.ToolStripDropDown();
      display.AppendMenuItems(menu);
      return menu.Items.OfType<System.Windows.Forms.ToolStripMenuItem>().Single(i => i.Text == "Apply Gradient");
    }
    try
    {
      Item().PerformClick();
      Assert.True(Item().Checked);
      Rhino.RhinoDoc.ActiveDoc.Views.ActiveView.Redraw();
      // The shortest vector takes the gradient's start, the longest its end.
      var gradient = (Grasshopper.GUI.Gradient.GH_Gradient)display.GetType().GetProperty("Gradient").GetValue(display);
      var colours = (System.Collections.Generic.List<System.Drawing.Color>)display.GetType()
        .GetField("m_colours", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(display);
      Assert.Equal(new[] { 0, 1, 0.5 }.Select(t => gradient.ColourAt(t).ToArgb()), colours.Select(c => c.ToArgb()));
      Item().PerformClick();
      Assert.False(Item().Checked);
    }
    finally { d.Document.Dispose(); }
  }

  [Fact]
  public void ObsoleteDivideAndPerpFramesOutputEveryDivision()
  {
    var d = new ComponentDoc();
    var line = new GH_Curve(new LineCurve(new Point3d(0, 0, 0), new Point3d(10, 0, 0)));
    var div = d.Add("{93B1066F-060E-440d-A638-AAE8CBE7ACB7}");
    Set(div.Params.Input[0], line);
    Set(div.Params.Input[1], new GH_Integer(4));
    var perp = d.Add("{6DA4B70C-CE98-4d52-A2BB-2FADCCF39DA0}");
    Set(perp.Params.Input[0], line);
    Set(perp.Params.Input[1], new GH_Integer(4));
    d.Solve();

    Assert.Equal(new[] { 0.0, 2.5, 5, 7.5, 10 }, Out<Point3d>(div, 0).Select(p => p.X).ToArray());
    Assert.Equal(5, Out<Vector3d>(div, 1).Length);
    Assert.Equal(new[] { 0.0, 2.5, 5, 7.5, 10 }, Out<Plane>(perp, 0).Select(p => p.Origin.X).ToArray());
    Assert.Equal(5, Out<double>(perp, 1).Length);
  }

  [Fact]
  public void LineLinePlaneRefusesParallelLines()
  {
    var d = new ComponentDoc();
    var lnln = d.Add("{D788AD7F-6D68-4106-8B2F-9E55E6E107C0}");
    Set(lnln.Params.Input[0], new GH_Line(new Line(0, 0, 0, 1, 0, 0)));
    Set(lnln.Params.Input[1], new GH_Line(new Line(0, 1, 0, 2, 1, 0)));
    d.Solve();

    Assert.Empty(Out<Plane>(lnln, 0));
    Assert.Equal(new[] { "Lines are parallel, plane orientation is undefined" }, lnln.RuntimeMessages(GH_RuntimeMessageLevel.Error));
  }

  [Fact]
  public void NullPointsAndVectorsAreSortedOrSkipped()
  {
    var d = new ComponentDoc();
    var sort = d.Add("{4E86BA36-05E2-4cc0-A0F5-3AD57C91F04E}");
    Set(sort.Params.Input[0], P(2, 0, 0), null, P(1, 0, 0));
    var add = d.Add("{B7F1178F-4222-47fd-9766-5D06E869362B}");
    Set(add.Params.Input[0], V(1, 0, 0), null, V(0, 2, 0));
    var add2 = d.Add("{63F79E72-36C0-4489-A0C2-9DED0B9CA41F}");
    Set(add2.Params.Input[0], V(1, 0, 0), null, V(0, 2, 0));
    d.Solve();

    // The null sorts first, like an invalid point.
    Assert.Equal(new[] { 1, 2, 0 }, Out<int>(sort, 1));
    Near(new Vector3d(1, 2, 0), Out<Vector3d>(add, 0)[0]);
    Near(new Vector3d(1, 2, 0), Out<Vector3d>(add2, 0)[0]);
  }

  [Fact]
  public void CloudDisplayWarnsOnUnequalColoursAndPoints()
  {
    var d = new ComponentDoc();
    var cloud = d.Add("{059B72B0-9BB3-4542-A805-2DCD27493164}");
    Set(cloud.Params.Input[0], P(0, 0, 0), P(1, 0, 0), new GH_Point(Point3d.Unset));
    Set(cloud.Params.Input[1], new GH_Colour(System.Drawing.Color.Red), new GH_Colour(System.Drawing.Color.Blue));
    d.Solve();

    Assert.Equal(new[] { "You must supply equal amounts of colours and points" }, cloud.RuntimeMessages(GH_RuntimeMessageLevel.Warning));
    Assert.Empty(cloud.RuntimeMessages(GH_RuntimeMessageLevel.Error));
  }
}
