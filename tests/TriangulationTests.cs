using System;
using System.Linq;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using Xunit;
using static Tests.ComponentDoc;

namespace Tests;

/// <summary>
/// Triangulation components from bin/Components/TriangulationComponents.gha, created by the
/// component server, placed in one enabled document, fed persistent data, and solved.
/// </summary>
[Collection("GuiTests")]
public class TriangulationTests
{
  /// <summary>
  /// xUnit builds a new instance of this class for each test, so every test gets a document of its
  /// own.
  /// </summary>
  readonly ComponentDoc d = new ComponentDoc();

  /// <summary>
  /// Points go to the input at index pointInput; with none given, that input is left as the
  /// component made it.
  /// </summary>
  IGH_Component Add(string guid, int pointInput, params Point3d[] points)
  {
    var c = d.Add(guid);
    if (points.Length > 0) Set(c.Params.Input[pointInput], points.Select(p => new GH_Point(p)).ToArray());
    return c;
  }

  static void Geo(IGH_Param input, params IGH_GeometricGoo[] values) { Set(input, values); }

  static Point3d Pt(double x, double y, double z = 0) { return new Point3d(x, y, z); }
  static void Near(Point3d expected, Point3d actual) { Assert.True(expected.DistanceTo(actual) < 1e-6, expected + " != " + actual); }

  /// <summary>
  /// Four corners around their centre at index 4, so the triangulation fans into four triangles
  /// that meet at the centre.
  /// </summary>
  static readonly Point3d[] Square = { Pt(0, 0), Pt(10, 0), Pt(10, 10), Pt(0, 10), Pt(5, 5) };

  [Fact]
  public void DelaunayGivesMeshEdgesAndHull()
  {
    var delaunay = Add("{1EB4F6FF-3547-4184-BEAD-1B01E7CFD668}", 0, Square);
    var edges = Add("{DB2A4D25-23FA-4887-8983-EE5293CC82C0}", 0, Square);
    var hull = Add("{9D0C5284-EA24-4f9f-A183-EF57FC48B5B8}", 0, Square);
    // Two points cannot be triangulated.
    var tooFew = Add("{1EB4F6FF-3547-4184-BEAD-1B01E7CFD668}", 0, Pt(0, 0), Pt(1, 0));
    d.Solve();

    var mesh = Out<Mesh>(delaunay, 0).Single();
    Assert.Equal(5, mesh.Vertices.Count);
    Assert.Equal(4, mesh.Faces.Count);
    // Every corner joins the centre and its two neighbours.
    Assert.Equal(8, Out<Line>(edges, 1).Length);
    // Branch {0;4} holds the links of point 4, the centre, which meets all four corners.
    Assert.Equal(4, edges.Params.Output[0].VolatileData.get_Branch(new GH_Path(0, 4)).Count);
    // The centre lies inside, so the hull is the corners alone. The indices are sorted because
    // only the set is checked.
    Assert.Equal(new[] { 0, 1, 2, 3 }, Out<int>(hull, 2).OrderBy(i => i));

    Assert.Equal(GH_RuntimeMessageLevel.Error, tooFew.RuntimeMessageLevel);
    Assert.Empty(tooFew.Params.Output[0].VolatileData.AllData(true));
  }

  [Fact]
  public void VoronoiSplitsPlaneAndSpace()
  {
    var planar = Add("{A4011BE0-1C91-45BD-8280-17DD3A9F46F1}", 0, Pt(2, 5), Pt(8, 5));
    Set(planar.Params.Input[2], new GH_Rectangle(new Rectangle3d(Plane.WorldXY, 10, 10)));
    // The centre cell is closed in by its six neighbours; theirs reach the box.
    var volume = Add("{BA9BB57A-61CF-4207-A1C4-994E371BA4F9}", 0, Pt(0, 0, 0), Pt(2, 0, 0), Pt(-2, 0, 0), Pt(0, 2, 0), Pt(0, -2, 0), Pt(0, 0, 2), Pt(0, 0, -2));
    Set(volume.Params.Input[1], new GH_Box(new Box(Plane.WorldXY, new Interval(-3, 3), new Interval(-3, 3), new Interval(-3, 3))));
    // The seed's only neighbour is the seed itself.
    var alone = Add("{7B181BE1-30E7-4a97-915A-1B461741AEF8}", 1, Pt(5, 5, 5));
    Set(alone.Params.Input[0], new GH_Point(Pt(5, 5, 5)));
    d.Solve();

    var cells = Out<Curve>(planar, 0);
    Assert.Equal(2, cells.Length);
    // Seeds at x = 2 and x = 8 split the 10 by 10 rectangle along their bisector x = 5.
    Assert.Equal(5, cells[0].GetBoundingBox(true).Max.X, 6);
    Assert.Equal(5, cells[1].GetBoundingBox(true).Min.X, 6);
    Assert.Equal(7, volume.Params.Output[0].VolatileData.DataCount);
    Assert.Equal(new[] { false, true, true, true, true, true, true }, Out<bool>(volume, 1));

    Assert.Equal(GH_RuntimeMessageLevel.Error, alone.RuntimeMessageLevel);
  }

  [Fact]
  public void ProximityLinksNearestPointsIn2DAnd3D()
  {
    var flat = Add("{458ED0E0-19A3-419b-8EAD-F524925B8A35}", 0, Pt(0, 0, 0), Pt(1, 0, 9), Pt(5, 0, 0), Pt(5, 2, 0));
    Set(flat.Params.Input[2], new GH_Integer(1));
    var space = Add("{E504D619-4467-437a-92FA-C6822D16B066}", 0, Pt(0, 0, 0), Pt(1, 0, 9), Pt(5, 0, 0), Pt(5, 2, 0));
    Set(space.Params.Input[1], new GH_Integer(1));
    // A maximum radius below every gap links nothing.
    var tight = Add("{E504D619-4467-437a-92FA-C6822D16B066}", 0, Pt(0, 0, 0), Pt(1, 0, 9));
    // The only gap is √82 ≈ 9.06, far above 0.5.
    Set(tight.Params.Input[3], new GH_Number(0.5));
    d.Solve();

    // In the plane (0,0) and (1,0) are closest; in space the lifted point is far from both.
    Assert.Equal(new[] { 1, 0, 3, 2 }, Out<int>(flat, 1));
    // In space (0,0,0) is 5 from (5,0,0) but about 9.06 from (1,0,9), so it links to 2. (1,0,9) is
    // √82 ≈ 9.06 from point 0 and √97 ≈ 9.85 from point 2, so it links to 0.
    Assert.Equal(new[] { 2, 0, 3, 2 }, Out<int>(space, 1));
    // There is one branch of links per input point.
    Assert.Equal(4, flat.Params.Output[0].VolatileData.PathCount);
    Assert.Empty(tight.Params.Output[0].VolatileData.AllData(true));
  }

  [Fact]
  public void QuadTreeAndOcTreeSplitUntilGroupsAreSmall()
  {
    var quad = Add("{8102032B-9699-4949-AB12-3017A31D1062}", 0, Square);
    Set(quad.Params.Input[3], new GH_Integer(1));
    // Lifting each point by its X (Z = X) takes the set out of the plane.
    var oc = Add("{A59A68AD-FDD6-41dd-88F0-D7A6FB8D2E16}", 0, Square.Select(p => p + new Vector3d(0, 0, p.X)).ToArray());
    Set(oc.Params.Input[2], new GH_Integer(2));
    var whole = Add("{8102032B-9699-4949-AB12-3017A31D1062}", 0, Square);
    d.Solve();

    // With input 3 at 1, each of the five points lands in a branch of its own.
    Assert.Equal(5, quad.Params.Output[1].VolatileData.PathCount);
    Assert.Equal(5, quad.Params.Output[1].VolatileData.DataCount);
    // Empty cells may add to the count, so only a lower bound holds.
    Assert.True(quad.Params.Output[0].VolatileData.DataCount >= 5);
    Assert.Equal(5, oc.Params.Output[1].VolatileData.DataCount);
    Assert.All(oc.Params.Output[1].VolatileData.Paths, p => Assert.True(oc.Params.Output[1].VolatileData.get_Branch(p).Count <= 2));
    // Five points fit one group of the default size.
    Assert.Equal(1, whole.Params.Output[1].VolatileData.PathCount);
  }

  [Fact]
  public void IsovistAndProjectionStopAtObstacles()
  {
    var wall = new GH_Curve(new LineCurve(Pt(5, -10), Pt(5, 10)));
    var isovist = Add("{CAB92254-1C79-4e5a-9972-0A4412B35C88}", 0);
    Set(isovist.Params.Input[0], new GH_Plane(Plane.WorldXY));
    Set(isovist.Params.Input[1], new GH_Integer(4));
    Set(isovist.Params.Input[2], new GH_Number(10));
    // A point is no obstacle: it is reported once and then ignored.
    Geo(isovist.Params.Input[3], wall, new GH_Point(Pt(-3, 0)));
    var ray = Add("{93D0DCBC-6207-4745-AAF7-FE57A880F959}", 0);
    Set(ray.Params.Input[0], new GH_Line(new Line(Pt(0, 0), Pt(1, 0))));
    // Along the ray lie the plane x = 7, the wall at x = 5 and a short line at x = 9. The wall,
    // index 1, is met first.
    Geo(ray.Params.Input[2], new GH_Plane(new Plane(Pt(7, 0), Vector3d.XAxis)), wall, new GH_Curve(new LineCurve(Pt(9, -1), Pt(9, 1))));
    var floor = new Mesh();
    floor.Vertices.Add(0, 0, 0); floor.Vertices.Add(4, 0, 0); floor.Vertices.Add(4, 4, 0); floor.Vertices.Add(0, 4, 0);
    floor.Faces.AddFace(0, 1, 2, 3);
    var shelf = floor.DuplicateMesh();
    shelf.Translate(0, 0, 3);
    // Projected from (2,2,10), the point meets the shelf at z = 3 before the floor at z = 0.
    var project = Add("{5184B8CB-B71E-4def-A590-CD2C9BC58906}", 0, Pt(2, 2, 10));
    Geo(project.Params.Input[2], new GH_Mesh(floor), new GH_Mesh(shelf));
    d.Solve();

    // Of the four rays, only the one along +X meets the wall at x = 5; the others run the full
    // radius of 10. Rounding to nine places drops floating-point noise.
    Assert.Equal(new[] { 5.0, 10, 10, 10 }, Out<double>(isovist, 1).Select(d => Math.Round(d, 9)));
    // Index 0 is the wall, and -1 marks a ray that met nothing.
    Assert.Equal(new[] { 0, -1, -1, -1 }, Out<int>(isovist, 2));
    Assert.Single(isovist.RuntimeMessages(GH_RuntimeMessageLevel.Error));
    Near(Pt(5, 0), Out<Point3d>(ray, 0).Single());
    Assert.Equal(1, Out<int>(ray, 2).Single());
    Near(Pt(2, 2, 3), Out<Point3d>(project, 0).Single());
    Assert.Equal(1, Out<int>(project, 1).Single());
  }

  [Fact]
  public void SphereFitsPointsOnASphere()
  {
    // Each point lies 2 from (1,2,3), the centre and radius checked below.
    var onSphere = new[] { Pt(3, 2, 3), Pt(-1, 2, 3), Pt(1, 4, 3), Pt(1, 2, 5), Pt(1, 0, 3) };
    var fit = Add("{E7FFB3AF-2D77-4804-A260-755308BF8285}", 0, onSphere);
    // Two points make no sphere, and three no facet dome.
    var tooFew = Add("{E7FFB3AF-2D77-4804-A260-755308BF8285}", 0, Pt(0, 0), Pt(1, 0));
    var dome = Add("{190C0070-8CBF-4347-94C2-D84BBB488D55}", 0, Pt(0, 0), Pt(1, 0), Pt(0, 1));
    d.Solve();

    Near(Pt(1, 2, 3), Out<Point3d>(fit, 0).Single());
    Assert.Equal(2, Out<double>(fit, 1).Single(), 9);
    Assert.Single(fit.Params.Output[2].VolatileData.AllData(true));
    Assert.Equal(GH_RuntimeMessageLevel.Error, tooFew.RuntimeMessageLevel);
    Assert.Equal(GH_RuntimeMessageLevel.Error, dome.RuntimeMessageLevel);
  }
}
