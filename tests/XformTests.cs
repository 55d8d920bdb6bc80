using System;
using System.Linq;
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using Xunit;
using static Tests.ComponentDoc;

namespace Tests;

/// <summary>
/// Transform components from bin/Components/XformComponents.gha, created by the component server,
/// placed in one enabled document, fed persistent data or wires, and solved.
/// </summary>
[Collection("GuiTests")]
public class XformTests
{
  /// <summary>
  /// xUnit makes a new instance of this class per test, so each test has its own document.
  /// </summary>
  readonly ComponentDoc d = new ComponentDoc();

  static void Geo(IGH_Param input, params IGH_GeometricGoo[] values) { Set(input, values); }

  static GH_Point P(double x, double y, double z) { return new GH_Point(new Point3d(x, y, z)); }
  static GH_Number N(double v) { return new GH_Number(v); }
  static GH_Plane Pl(Plane p) { return new GH_Plane(p); }

  /// <summary>
  /// Every item must be a GH_Point; any other type fails the cast.
  /// </summary>
  static Point3d[] Points(IGH_Component c, int output = 0)
  {
    return c.Params.Output[output].VolatileData.AllData(true).Select(g => ((GH_Point)g).Value).ToArray();
  }

  /// <summary>
  /// This takes the first number of each output, with NaN where an output is empty, so the indices
  /// match the outputs.
  /// </summary>
  static double[] Numbers(IGH_Component c)
  {
    return c.Params.Output.Select(o => o.VolatileData.IsEmpty ? double.NaN : ((GH_Number)o.VolatileData.AllData(true).First()).Value).ToArray();
  }

  static void Near(Point3d expected, Point3d actual) { Assert.True(expected.DistanceTo(actual) < 1e-9, expected + " != " + actual); }
  static void Near(double expected, double actual) { Assert.Equal(expected, actual, 9); }

  [Fact]
  public void EuclideanComponentsMoveMirrorAndOrient()
  {
    var move = d.Add("{E9EB1DCF-92F6-4d4d-84AE-96222D60F56B}");
    Geo(move.Params.Input[0], P(1, 2, 3), P(0, 0, 0));
    var mirror = d.Add("{F12DAA2F-4FD5-48c1-8AC3-5DEA476912CA}");
    mirror.Params.Input[0].AddSource(move.Params.Output[0]);
    var orient = d.Add("{378D0690-9DA0-4dd1-AB16-1D15246E7C22}");
    Geo(orient.Params.Input[0], P(1, 0, 0), P(0, 2, 0));
    Set(orient.Params.Input[2], Pl(new Plane(new Point3d(5, 5, 0), Vector3d.YAxis, -Vector3d.XAxis)));
    var away = d.Add("{DD9F597A-4DB0-42B1-9CB2-5607EC97DB09}");
    Geo(away.Params.Input[0], P(3, 4, 0));
    Geo(away.Params.Input[1], P(0, 0, 0));
    // Orient without geometry still yields its transform.
    var bare = d.Add("{378D0690-9DA0-4dd1-AB16-1D15246E7C22}");
    Set(bare.Params.Input[2], Pl(new Plane(new Point3d(5, 5, 0), Vector3d.YAxis, -Vector3d.XAxis)));
    d.Solve();

    var moved = Points(move);
    // With no motion given, the points rise 10 in Z.
    Near(new Point3d(1, 2, 13), moved[0]);
    Near(new Point3d(0, 0, 10), moved[1]);
    var mirrored = Points(mirror);
    // The default mirror negates X, so (1,2,13) goes to (−1,2,13) and the point on x = 0 stays.
    Near(new Point3d(-1, 2, 13), mirrored[0]);
    Near(new Point3d(0, 0, 10), mirrored[1]);
    var oriented = Points(orient);
    // The target plane at (5,5,0) has world Y as its X and −X as its Y. So (1,0,0) goes to (5,5,0)
    // + (0,1,0), and (0,2,0) goes to (5,5,0) + 2·(−1,0,0) = (3,5,0).
    Near(new Point3d(5, 6, 0), oriented[0]);
    Near(new Point3d(3, 5, 0), oriented[1]);
    // (3,4,0) is 5 from the centre and ends 15 away in the same direction.
    Near(new Point3d(9, 12, 0), Points(away)[0]);

    Assert.Empty(bare.Params.Output[0].VolatileData.AllData(true));
    var xform = ((GH_Transform)bare.Params.Output[1].VolatileData.AllData(true).Single()).Value;
    var p = new Point3d(1, 0, 0);
    p.Transform(xform);
    Near(new Point3d(5, 6, 0), p);

    // A mirrored mesh face still faces up, by its vertex order as by its normal.
    var mesh = new Mesh();
    mesh.Vertices.Add(1, 0, 0);
    mesh.Vertices.Add(2, 0, 0);
    mesh.Vertices.Add(1, 1, 0);
    mesh.Faces.AddFace(0, 1, 2);
    mesh.FaceNormals.ComputeFaceNormals();
    var mirrorMesh = d.Add("{F12DAA2F-4FD5-48c1-8AC3-5DEA476912CA}");
    Geo(mirrorMesh.Params.Input[0], new GH_Mesh(mesh));
    // This component was added after the first solution, so the document is solved again.
    d.Solve();
    var m = ((GH_Mesh)mirrorMesh.Params.Output[0].VolatileData.AllData(true).Single()).Value;
    Point3d a = m.Vertices[m.Faces[0].A], b = m.Vertices[m.Faces[0].B], c = m.Vertices[m.Faces[0].C];
    // Vertex (1,1,0) mirrors to (−1,1,0).
    Near(new Point3d(-1, 1, 0), m.Vertices[2]);
    Assert.True(Vector3d.CrossProduct(b - a, c - a).Z > 0);
    Assert.True(m.FaceNormals[0].Z > 0);
  }

  [Fact]
  public void AffineComponentsShearProjectAndMap()
  {
    var shear = d.Add("{F19EE36C-F21F-4e25-BE4C-4CA4B30EDA0D}");
    Geo(shear.Params.Input[0], P(2, 3, 0), P(0, 0, 1));
    Set(shear.Params.Input[2], N(Math.PI / 2));
    var shearV = d.Add("{5A27203A-E05F-4eea-B80F-A5F29A00FDF2}");
    Geo(shearV.Params.Input[0], P(2, 3, 0), P(0, 0, 2));
    Set(shearV.Params.Input[3], P(1, 0, 1));
    var project = d.Add("{24E913C9-7530-436d-B81D-BC3AA27296A4}");
    Geo(project.Params.Input[0], P(1, 2, 3), P(-4, 5, -6));
    Set(project.Params.Input[1], Pl(Plane.WorldXY));
    var map = d.Add("{17D40004-489E-42D9-AD10-857F7B436801}");
    Geo(map.Params.Input[0], P(1, 1, 0), P(0, 0, 0));
    Set(map.Params.Input[1], new GH_Rectangle(new Rectangle3d(Plane.WorldXY, 2, 2)));
    Set(map.Params.Input[2], new GH_Rectangle(new Rectangle3d(new Plane(new Point3d(10, 0, 0), Vector3d.XAxis, Vector3d.YAxis), 4, 6)));
    // A grip at the base origin gives no shear direction.
    var noGrip = d.Add("{5A27203A-E05F-4eea-B80F-A5F29A00FDF2}");
    Geo(noGrip.Params.Input[0], P(1, 1, 1));
    Set(noGrip.Params.Input[2], P(0, 0, 0));
    d.Solve();

    // Points in the base plane stay; the Z axis tips over by the X angle.
    var sheared = Points(shear);
    Near(new Point3d(2, 3, 0), sheared[0]);
    // (0,0,1) tips a quarter turn to (0,−1,0).
    Near(new Point3d(0, -1, 0), sheared[1]);
    var shearedV = Points(shearV);
    Near(new Point3d(2, 3, 0), shearedV[0]);
    // The grip (1,0,1) moves a point in X by its height, so (0,0,2) goes to (2,0,2).
    Near(new Point3d(2, 0, 2), shearedV[1]);
    var projected = Points(project);
    Near(new Point3d(1, 2, 0), projected[0]);
    Near(new Point3d(-4, 5, 0), projected[1]);
    var mapped = Points(map);
    // The 2 by 2 rectangle maps to the 4 by 6 one at (10,0,0). X doubles and Y triples, so (1,1,0)
    // lands at (12,3,0).
    Near(new Point3d(12, 3, 0), mapped[0]);
    Near(new Point3d(10, 0, 0), mapped[1]);

    Assert.Equal(GH_RuntimeMessageLevel.Error, noGrip.RuntimeMessageLevel);
    Assert.Empty(noGrip.Params.Output[0].VolatileData.AllData(true));
  }

  [Fact]
  public void ArrayComponentsCopyGeometry()
  {
    var linear = d.Add("{E87DB220-A0A0-4D67-A405-F97FD14B2D7A}");
    Geo(linear.Params.Input[0], P(1, 1, 0));
    Set(linear.Params.Input[2], new GH_Integer(4));
    var polar = d.Add("{FCA5AD7E-ECAC-401D-A357-EDDA0A251CBC}");
    Geo(polar.Params.Input[0], P(1, 0, 0));
    Set(polar.Params.Input[2], new GH_Integer(4));
    var rect = d.Add("{E521F7C8-92F4-481C-888B-EEA109E3D6E9}");
    Geo(rect.Params.Input[0], P(0, 0, 0));
    var box = d.Add("{9F6F954C-BA7B-4428-BF1E-1768CDFF666C}");
    Geo(box.Params.Input[0], P(0, 0, 0));
    // A negative count makes no copies.
    var negative = d.Add("{E87DB220-A0A0-4D67-A405-F97FD14B2D7A}");
    Geo(negative.Params.Input[0], P(1, 1, 0));
    Set(negative.Params.Input[2], new GH_Integer(-1));
    var negativePolar = d.Add("{FCA5AD7E-ECAC-401D-A357-EDDA0A251CBC}");
    Geo(negativePolar.Params.Input[0], P(1, 0, 0));
    Set(negativePolar.Params.Input[2], new GH_Integer(-1));
    d.Solve();

    // The four copies are 10 apart in X, the first on the original.
    Assert.Equal(new[] { 1.0, 11, 21, 31 }, Points(linear).Select(p => p.X));
    Assert.Equal(4, linear.Params.Output[1].VolatileData.DataCount);
    var turned = Points(polar);
    Assert.Equal(4, turned.Length);
    // The four copies are a quarter turn apart about the origin.
    Near(new Point3d(0, 1, 0), turned[1]);
    Near(new Point3d(-1, 0, 0), turned[2]);
    // Default cells: 6 by 3 rectangles of 10 by 5; 4 by 3 by 2 boxes of 10.
    var grid = Points(rect);
    Assert.Equal(18, grid.Length);
    // (50,10,0) is column 5 and row 2 of that grid.
    Assert.Contains(grid, p => p.DistanceTo(new Point3d(50, 10, 0)) < 1e-9);
    var cube = Points(box);
    // The box array holds 4 · 3 · 2 = 24 copies on two levels.
    Assert.Equal(24, cube.Length);
    Assert.Equal(2, cube.Select(p => Math.Round(p.Z, 6)).Distinct().Count());

    // There is no message: a negative count is not an error.
    Assert.Equal(GH_RuntimeMessageLevel.Blank, negative.RuntimeMessageLevel);
    Assert.Empty(Points(negative));
    Assert.Equal(GH_RuntimeMessageLevel.Blank, negativePolar.RuntimeMessageLevel);
  }

  [Fact]
  public void MorphComponentsDeformSpaceAndBuildTwistedBoxes()
  {
    var twist = d.Add("{9509CB30-D24F-4F55-A5AC-BF0B12A06CFA}");
    Geo(twist.Params.Input[0], P(1, 0, 10), P(1, 0, 0));
    Set(twist.Params.Input[1], new GH_Line(new Line(0, 0, 0, 0, 0, 10)));
    var taper = d.Add("{AD0EE51E-C86F-4668-8DE5-B55B850F6001}");
    Geo(taper.Params.Input[0], P(1, 0, 0), P(1, 0, 10));
    Set(taper.Params.Input[1], new GH_Line(new Line(0, 0, 0, 0, 0, 10)));
    Set(taper.Params.Input[2], N(1));
    Set(taper.Params.Input[3], N(3));
    var surfaceBox = d.Add("{4F65C681-9331-4818-9D54-6290CAE686C3}");
    Set(surfaceBox.Params.Input[0], new GH_Surface(new PlaneSurface(Plane.WorldXY, new Interval(0, 10), new Interval(0, 5))));
    Set(surfaceBox.Params.Input[1], new GH_Interval2D(new UVInterval(new Interval(0, 10), new Interval(0, 5))));
    Set(surfaceBox.Params.Input[2], N(2));
    // A degenerate bending arc is refused.
    var bend = d.Add("{539F5564-4FC0-4FC1-A7D3-B802FA2EF072}");
    Geo(bend.Params.Input[0], P(1, 0, 0));
    Set(bend.Params.Input[1], new GH_Arc(new Arc(Plane.WorldXY, 1e-9, Math.PI / 2)));
    // A mesh vertex moved by Point Deform.
    var mesh = new Mesh();
    mesh.Vertices.Add(0, 0, 0);
    mesh.Vertices.Add(1, 0, 0);
    mesh.Vertices.Add(0, 1, 0);
    mesh.Faces.AddFace(0, 1, 2);
    var deform = d.Add("{4DBD15C7-EBCB-4AF6-B3BD-32E80502520C}");
    Geo(deform.Params.Input[0], new GH_Mesh(mesh));
    Set(deform.Params.Input[1], P(1, 0, 0));
    Set(deform.Params.Input[2], new GH_Vector(new Vector3d(0, 0, 2)));
    d.Solve();

    // A quarter turn at the end of the axis, none at its start.
    var twisted = Points(twist);
    Near(new Point3d(0, 1, 10), twisted[0]);
    Near(new Point3d(1, 0, 0), twisted[1]);
    var tapered = Points(taper);
    Near(new Point3d(1, 0, 0), tapered[0]);
    // The radius is 1 at the start and 3 at the end, so the point at z = 10 moves out to x = 3.
    Near(new Point3d(3, 0, 10), tapered[1]);
    var corners = ((GH_TwistedBox)surfaceBox.Params.Output[0].VolatileData.AllData(true).Single()).Value;
    Assert.Equal(8, corners.Length);
    Near(new Point3d(10, 5, 0), corners[2]);
    // Corner 6 is corner 2 raised by the height of 2.
    Near(new Point3d(10, 5, 2), corners[6]);
    Assert.Equal(GH_RuntimeMessageLevel.Blank, deform.RuntimeMessageLevel);
    // Only vertex 1 sits at the deform point, so only it moves, by (0,0,2).
    Near(new Point3d(1, 0, 2), ((GH_Mesh)deform.Params.Output[0].VolatileData.AllData(true).Single()).Value.Vertices[1]);

    Assert.Equal(GH_RuntimeMessageLevel.Error, bend.RuntimeMessageLevel);
  }

  [Fact]
  public void TwistedBoxParameterStoresBoxesFromTypedCorners()
  {
    var param = (IGH_Param)Instances.ComponentServer.EmitObject(new Guid("{6DB039C4-CAD1-4549-BD45-E31CB0F71692}"));
    d.Document.AddObject(param, false);
    var menu = new System.Windows.Forms.ContextMenuStrip();
    param.AppendMenuItems(menu);
    // Eight corners make one box; Enter at the next first corner ends the boxes.
    var typed = Console.In;
    // The click reads its corners from Console.In, which is swapped for the typed text and
    // restored in every case.
    Console.SetIn(new System.IO.StringReader("0,0,0\n2,0,0\n2,2,0\n0,2,0\n0,0,3\n2,0,3\n2,2,3\n0,2,3\n\n"));
    try { menu.Items.OfType<System.Windows.Forms.ToolStripMenuItem>().Single(i => i.Text == "Set Multiple Twisted Boxes").PerformClick(); }
    finally { Console.SetIn(typed); }
    d.Solve();

    var corners = ((GH_TwistedBox)param.VolatileData.AllData(true).Single()).Value;
    // Corner 6 is the seventh corner typed, (2,2,3).
    Near(new Point3d(2, 2, 3), corners[6]);
  }

  [Fact]
  public void TrigComponentsSolveTriangles()
  {
    var trig = d.Add("{92AF1A02-9B87-43A0-8C45-0CE1B81555EC}");
    Set(trig.Params.Input[3], N(3));
    Set(trig.Params.Input[4], N(4));
    Set(trig.Params.Input[5], N(5));
    var right = d.Add("{E75D4624-8EE2-4067-AC8D-C56BDC901D83}");
    Set(right.Params.Input[2], N(3));
    Set(right.Params.Input[3], N(4));
    var centre = d.Add("{21D0767C-5340-4087-AA09-398D0E706908}");
    Set(centre.Params.Input[0], P(0, 0, 0));
    Set(centre.Params.Input[1], P(4, 0, 0));
    Set(centre.Params.Input[2], P(1, 3, 0));
    // Edges that cannot close: the visible solver calls it an error, the hidden one a warning.
    var open = d.Add("{92AF1A02-9B87-43A0-8C45-0CE1B81555EC}");
    var openOld = d.Add("{2286BFD2-42FF-4B23-88F4-DDC84D679B58}");
    foreach (var c in new[] { open, openOld })
    {
      // 1 + 1 is less than 5.
      Set(c.Params.Input[3], N(1));
      Set(c.Params.Input[4], N(1));
      Set(c.Params.Input[5], N(5));
    }
    d.Solve();

    var angles = Numbers(trig);
    // In a 3-4-5 triangle the angles are asin(3/5), asin(4/5) and a right angle.
    Near(Math.Asin(0.6), angles[0]);
    Near(Math.Asin(0.8), angles[1]);
    Near(Math.PI / 2, angles[2]);
    var sides = Numbers(right);
    Near(Math.Asin(0.6), sides[0]);
    // Legs of 3 and 4 give a hypotenuse of 5.
    Near(5, sides[4]);
    // (2,1,0) is √5 from each of (0,0,0), (4,0,0) and (1,3,0).
    Near(new Point3d(2, 1, 0), Points(centre)[0]);

    Assert.Equal(GH_RuntimeMessageLevel.Error, open.RuntimeMessageLevel);
    Assert.Equal(GH_RuntimeMessageLevel.Warning, openOld.RuntimeMessageLevel);
    Assert.All(open.Params.Output, o => Assert.Empty(o.VolatileData.AllData(true)));
  }

  [Fact]
  public void MatrixParametersBuildAndShowMatrices()
  {
    var numbers = new Param_Number();
    // Read row by row, the sixteen numbers form the identity with a translation of (5,6,7) in the
    // last column.
    numbers.PersistentData.AppendRange(new[] { 1.0, 0, 0, 5, 0, 1, 0, 6, 0, 0, 1, 7, 0, 0, 0, 1 }.Select(N), new GH_Path(0));
    // A branch one number short cannot make a matrix.
    numbers.PersistentData.AppendRange(Enumerable.Repeat(N(1), 15), new GH_Path(1));
    d.Document.AddObject(numbers, false);
    var matrix = (IGH_Param)Instances.ComponentServer.EmitObject(new Guid("{93C24899-F456-4785-84F2-314958B9347B}"));
    d.Document.AddObject(matrix, false);
    matrix.AddSource(numbers);
    var source = new Param_GenericObject();
    var m = new Matrix(2, 2);
    m[0, 1] = 4;
    source.PersistentData.Append(new GH_Matrix(m));
    d.Document.AddObject(source, false);
    var display = (IGH_Param)Instances.ComponentServer.EmitObject(new Guid("{B6D27AA4-A61F-4d08-B76E-1105FEF0E9E4}"));
    d.Document.AddObject(display, false);
    display.AddSource(source);
    d.Solve();

    var xform = ((GH_Transform)matrix.VolatileData.AllData(true).Single()).Value;
    var p = new Point3d(1, 1, 1);
    p.Transform(xform);
    // (1,1,1) + (5,6,7) = (6,7,8).
    Near(new Point3d(6, 7, 8), p);
    // The error comes from the 15-number branch; the full branch still gives the one transform
    // above.
    Assert.Equal(GH_RuntimeMessageLevel.Error, matrix.RuntimeMessageLevel);
    // This reads entry [0,1] of the 2 by 2 matrix set above.
    Assert.Equal(4, ((Matrix)display.GetType().GetProperty("CurrentMatrix").GetValue(display))[0, 1]);
  }
}
