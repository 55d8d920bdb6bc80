using System;
using System.Linq;
using Eto.Forms;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using Xunit;

namespace Tests;

// The editor's statics (Instances.ComponentServer) are shared by the process, so these run with the
// other editor tests.
[Collection("GuiTests")]
public class SurfaceTests
{
  /// <summary>Sets the persistent data of any persistent input (a geometry input takes curves, boxes ...).</summary>
  static void Set(IGH_Param input, params IGH_Goo[] values)
  {
    dynamic p = input;
    p.PersistentData.Clear();
    foreach (dynamic v in values)
      p.PersistentData.Append(v, new GH_Path(0));
    p.ExpireSolution(false);
  }

  static string[] Errors(IGH_Component c, GH_RuntimeMessageLevel level = GH_RuntimeMessageLevel.Error)
  {
    return c.RuntimeMessages(level).ToArray();
  }

  static GH_Box Box(double size) { return new GH_Box(new Box(Plane.WorldXY, new Interval(0, size), new Interval(0, size), new Interval(0, size))); }
  static GH_Integer I(int v) { return new GH_Integer(v); }
  static GH_Number N(double v) { return new GH_Number(v); }
  static GH_Point P(double x, double y, double z) { return new GH_Point(new Point3d(x, y, z)); }
  static GH_Vector V(double x, double y, double z) { return new GH_Vector(new Vector3d(x, y, z)); }

  const string MeshBoxId = "{2696BD14-3FB5-4750-827F-86DF6C31D664}";
  const string LoftId = "{A7A41D0A-2188-4f7a-82CC-1A2C4E4EC850}";

  /// <summary>Mesh Box of size 2 with one face per side: six quads, 24 unwelded vertices.</summary>
  static IGH_Component MeshBox(ComponentDoc d, double size, int count)
  {
    var box = d.Add(MeshBoxId);
    Set(box.Params.Input[0], Box(size));
    Set(box.Params.Input[1], I(count));
    Set(box.Params.Input[2], I(1));
    Set(box.Params.Input[3], I(1));
    return box;
  }

  [Fact]
  public void LoftOptionsDialogSetsTheOptionsTheLoftReads()
  {
    EtoHeadless.HeadlessPlatform.Init();
    var d = new ComponentDoc();
    var loft = d.Add(LoftId);
    Set(loft.Params.Input[0], L(0, 0, 0, 10, 0, 0), L(0, 5, 3, 10, 5, 3));
    dynamic options = loft.Params.Input[1];

    // The dialog of the library, filled as the parameter's menu fills it: from its one stored value.
    var dialogType = loft.GetType().Assembly.GetType("SurfaceComponents.SurfaceComponents.LoftOptionsDialog");
    var dialog = (Dialog<bool>)Activator.CreateInstance(dialogType);
    dynamic ui = ((dynamic)dialog).UI;
    ui.SetArgs(options.PersistentData.DataItem(0));

    var closed = dialog.Children.OfType<CheckBox>().Single(c => c.Text == "Closed loft");
    var type = dialog.Children.OfType<DropDown>().Single(c => c.Items.Any(i => i.Text == "Straight"));
    var simplify = dialog.Children.OfType<DropDown>().Single(c => c.Items.Any(i => i.Text == "Rebuild"));
    var fit = dialog.Children.OfType<NumericUpDown>().Single();
    var label = dialog.Children.OfType<Label>().Single(l => l.Text == "Unset");
    var ok = dialog.Children.OfType<Button>().Single(b => b.Text == "Ok");

    closed.Checked = true;
    type.SelectedIndex = 4;
    simplify.SelectedIndex = 1;
    // Picking Rebuild loads the stored count into the number box and names it.
    Assert.Equal(10, fit.Value);
    Assert.Equal("Count", label.Text);
    // A rebuild count under 2 is raised to 2 by the dialog itself.
    fit.Value = 1;
    Assert.Equal(2, fit.Value);

    Assert.False(dialog.ShowModal());
    ok.PerformClick();
    Assert.True(dialog.Result);

    // OK stores the panel's options as the parameter's one value, as the parameter's dialog branch (macOS) does.
    options.PersistentData.Clear();
    options.PersistentData.Append(ui.GetArgs());
    options.ExpireSolution(false);

    // The same options, but an open and a closed section: the loft refuses the mix.
    var mixed = d.Add(LoftId);
    Set(mixed.Params.Input[0], L(0, 0, 0, 10, 0, 0), new GH_Curve(new ArcCurve(new Circle(Plane.WorldXY, 4))));
    ((dynamic)mixed.Params.Input[1]).SetPersistentData(new object[] { ui.GetArgs() });
    d.Solve();

    Assert.Equal(" Straight Closed Loft {Rebuild: 2}", loft.Params.Input[1].VolatileData.AllData(true).Single().ToString());
    // The host's kernel stand-in lofts nothing, and the component says so.
    Assert.Equal(new[] { "Loft failed, don't know why." }, Errors(loft));
    Assert.Empty(ComponentDoc.Out<Brep>(loft, 0));
    Assert.Equal(new[] { "Loft only works with only closed or only open curves" }, Errors(mixed));
  }

  [Fact]
  public void MeshPrimitivesBuildBoxesFacesAndMeshes()
  {
    var d = new ComponentDoc();
    var box = MeshBox(d, 2, 2);
    var quad = d.Add("{1CB59C86-7F6B-4e52-9A0C-6441850E9520}");
    Set(quad.Params.Input[0], I(0));
    Set(quad.Params.Input[1], I(1));
    Set(quad.Params.Input[2], I(2));
    Set(quad.Params.Input[3], I(3));
    var mesh = d.Add("{E2C0F9DB-A862-4bd9-810C-EF2610E7A56F}");
    Set(mesh.Params.Input[0], P(0, 0, 0), P(1, 0, 0), P(1, 1, 0), P(0, 1, 0));
    mesh.Params.Input[1].AddSource(quad.Params.Output[0]);
    var flat = MeshBox(d, 2, 0);
    var sphere = d.Add("{0A391EAC-5048-443c-9C1B-F592299B6DD6}");
    Set(sphere.Params.Input[2], I(6));
    Set(sphere.Params.Input[3], I(3));
    d.Solve();

    var m = ComponentDoc.Out<Mesh>(box, 0).Single();
    // Two faces along x on the four sides that span x, one on the other two.
    Assert.Equal(2 * 4 + 2, m.Faces.Count);
    Assert.Equal(new Point3d(2, 2, 2), m.GetBoundingBox(true).Max);
    var built = ComponentDoc.Out<Mesh>(mesh, 0).Single();
    Assert.Equal(4, built.Vertices.Count);
    Assert.True(built.Faces[0].IsQuad);
    Assert.Equal(new[] { "Insufficient faces in the x-direction." }, Errors(flat));
    // Six faces around (U) and three from pole to pole (V): two poles and two rings of six.
    Assert.Equal(2 + 2 * 6, ComponentDoc.Out<Mesh>(sphere, 0).Single().Vertices.Count);
  }

  [Fact]
  public void MeshAnalysisTakesBoxMeshesApart()
  {
    var d = new ComponentDoc();
    var box = MeshBox(d, 2, 1);
    var decon = d.Add("{BA2D8F57-0738-42b4-B5A5-FE4D853517EB}");
    decon.Params.Input[0].AddSource(box.Params.Output[0]);
    var normals = d.Add("{CB4CA22C-3419-4962-A078-AD4FF7F1F929}");
    normals.Params.Input[0].AddSource(box.Params.Output[0]);
    var closest = d.Add("{A559FEE2-4B76-4370-8042-C7440CD75049}");
    Set(closest.Params.Input[0], P(1, 0.5, 7));
    closest.Params.Input[1].AddSource(box.Params.Output[0]);
    // The closest point's mesh parameter, evaluated again on the mesh.
    var eval = d.Add("{B2DC090F-B022-4264-8889-87E22979336E}");
    eval.Params.Input[0].AddSource(box.Params.Output[0]);
    eval.Params.Input[1].AddSource(closest.Params.Output[2]);
    // The same mesh point through its text form, as a typed one comes in.
    var text = new Grasshopper.Kernel.Parameters.Param_String();
    d.Document.AddObject(text, false);
    text.AddSource(closest.Params.Output[2]);
    var typed = d.Add("{B2DC090F-B022-4264-8889-87E22979336E}");
    typed.Params.Input[0].AddSource(box.Params.Output[0]);
    typed.Params.Input[1].AddSource(text);
    // Circum-circles are for triangles only: a box of quads gives none.
    var circles = d.Add("{D8CF1555-A0D5-43cb-8A10-46F8C014DB3A}");
    circles.Params.Input[0].AddSource(box.Params.Output[0]);
    d.Solve();

    Assert.Equal(24, ComponentDoc.Out<Point3d>(decon, 0).Length);
    Assert.Equal(6, decon.Params.Output[1].VolatileData.DataCount);
    var centers = ComponentDoc.Out<Point3d>(normals, 0);
    var faceNormals = ComponentDoc.Out<Vector3d>(normals, 1);
    Assert.Equal(6, centers.Length);
    // Each face centre sits one unit from the box centre, along its face's normal.
    for (int i = 0; i < 6; i++)
      Assert.True((centers[i] + faceNormals[i]).DistanceTo(new Point3d(1, 1, 1)) < 1e-9 || (centers[i] - faceNormals[i]).DistanceTo(new Point3d(1, 1, 1)) < 1e-9);
    Near(new Point3d(1, 0.5, 2), ComponentDoc.Out<Point3d>(closest, 0).Single());
    Near(new Point3d(1, 0.5, 2), ComponentDoc.Out<Point3d>(eval, 0).Single());
    Near(new Point3d(1, 0.5, 2), ComponentDoc.Out<Point3d>(typed, 0).Single());
    Assert.Equal(new Vector3d(0, 0, 1), ComponentDoc.Out<Vector3d>(eval, 1).Single());
    Assert.Empty(ComponentDoc.Out<Circle>(circles, 0));
  }

  [Fact]
  public void MeshUtilShadesJoinsAndTriangulates()
  {
    var d = new ComponentDoc();
    var box = MeshBox(d, 2, 1);
    // Rays are view directions: (0,0,-1) looks up from a sample, (0,0,1) looks down.
    var occlusion = d.Add("{1583BD7E-4AB7-4439-B922-D6F8CD63C399}");
    Set(occlusion.Params.Input[0], P(1, 1, -5), P(5, 5, -5));
    occlusion.Params.Input[1].AddSource(box.Params.Output[0]);
    Set(occlusion.Params.Input[2], V(0, 0, -1), V(0, 0, 1));
    // Light from above on the box itself; two energies for one ray is a mistake the component drops.
    var exposure = d.Add("{A78E3FBC-D199-4bd9-8DF0-FC4C2743EB31}");
    exposure.Params.Input[0].AddSource(box.Params.Output[0]);
    Set(exposure.Params.Input[2], V(0, 0, -1));
    Set(exposure.Params.Input[3], N(1), N(2));
    var join = d.Add("{4BC9DBBF-FEC8-4348-A3AF-E33E7EDC8E7B}");
    join.Params.Input[0].AddSource(box.Params.Output[0]);
    join.Params.Input[0].AddSource(MeshBox(d, 1, 1).Params.Output[0]);
    var tri = d.Add("{3FBA11D5-B30A-4146-8D80-D591E7A0A287}");
    tri.Params.Input[0].AddSource(join.Params.Output[0]);
    d.Solve();

    Assert.Equal(new[] { 1, 0 }, ComponentDoc.Out<int>(occlusion, 0));
    Assert.Equal(new[] { true, false, false, false }, ComponentDoc.Out<bool>(occlusion, 1));
    Assert.Equal(2, occlusion.Params.Output[1].VolatileData.PathCount);

    var exposed = ComponentDoc.Out<double>(exposure, 0);
    // Only the four corners of the bottom face see the box above them.
    Assert.Equal(24, exposed.Length);
    Assert.Equal(4, exposed.Count(e => e == 0.0));
    Assert.Equal(20.0, exposed.Sum());
    Assert.Equal(new Interval(0, 1), ComponentDoc.Out<Interval>(exposure, 1).Single());
    Assert.Single(Errors(exposure, GH_RuntimeMessageLevel.Remark));

    Assert.Equal(12, ComponentDoc.Out<Mesh>(join, 0).Single().Faces.Count);
    Assert.Equal(24, ComponentDoc.Out<Mesh>(tri, 0).Single().Faces.Count);
    Assert.Equal(new[] { 12 }, ComponentDoc.Out<int>(tri, 1));
  }

  [Fact]
  public void MeshWeldMergesCornersWhoseFacesMeetWithinTheAngle()
  {
    var d = new ComponentDoc();
    // The default angle, 180 degrees, welds every corner of a box; at 45 its square corners stay apart.
    var all = d.Add("{9F6D85C9-1143-4538-BCA7-69DCB11A74EF}");
    all.Params.Input[0].AddSource(MeshBox(d, 2, 1).Params.Output[0]);
    var none = d.Add("{9F6D85C9-1143-4538-BCA7-69DCB11A74EF}");
    none.Params.Input[0].AddSource(MeshBox(d, 2, 1).Params.Output[0]);
    Set(none.Params.Input[1], N(Math.PI / 4));
    d.Solve();

    Assert.Equal(8, ComponentDoc.Out<Mesh>(all, 0).Single().Vertices.Count);
    Assert.Equal(24, ComponentDoc.Out<Mesh>(none, 0).Single().Vertices.Count);
  }

  static GH_Curve L(double x0, double y0, double z0, double x1, double y1, double z1)
  {
    return new GH_Curve(new LineCurve(new Point3d(x0, y0, z0), new Point3d(x1, y1, z1)));
  }

  static void Near(Point3d expected, Point3d actual) { Assert.True(expected.DistanceTo(actual) < 1e-9, expected + " != " + actual); }

  [Fact]
  public void SurfaceAnalysisMeasuresAreasVolumesAndBoxes()
  {
    var d = new ComponentDoc();
    var box = MeshBox(d, 2, 1);
    var area = d.Add("{2E205F24-9279-47b2-B414-D06DCD0B21A7}");
    area.Params.Input[0].AddSource(box.Params.Output[0]);
    var volume = d.Add("{224F7648-5956-4b26-80D9-8D771F3DFD5D}");
    volume.Params.Input[0].AddSource(box.Params.Output[0]);
    var moments = d.Add("{C98C1666-5F29-4bb8-AAFD-BB5A708E8A95}");
    moments.Params.Input[0].AddSource(box.Params.Output[0]);
    // An open curve bounds no area.
    var open = d.Add("{2E205F24-9279-47b2-B414-D06DCD0B21A7}");
    Set(open.Params.Input[0], L(0, 0, 0, 4, 0, 0));
    var decon = d.Add("{DB7D83B1-2898-4ef9-9BE5-4E94B4E2048D}");
    Set(decon.Params.Input[0], Box(3));
    var eval = d.Add("{13B40E9C-3AED-4669-B2E8-60BD02091421}");
    Set(eval.Params.Input[0], Box(3));
    Set(eval.Params.Input[1], N(0.5), N(2));
    // Shapes whose bounding boxes miss the brep's are outside (2) without asking the kernel.
    var shapeIn = d.Add("{2BA64356-BE21-4C12-BBD4-CED54F04C8EF}");
    Set(shapeIn.Params.Input[0], new GH_Brep(Brep.CreateFromBox(Box(3).Value)));
    Set(shapeIn.Params.Input[1], P(5, 5, 5), L(4, 0, 0, 4, 3, 3));
    d.Solve();

    Assert.Equal(24.0, ComponentDoc.Out<double>(area, 0).Single(), 9);
    Near(new Point3d(1, 1, 1), ComponentDoc.Out<Point3d>(area, 1).Single());
    Assert.Equal(8.0, ComponentDoc.Out<double>(volume, 0).Single(), 9);
    Near(new Point3d(1, 1, 1), ComponentDoc.Out<Point3d>(volume, 1).Single());
    Assert.Equal(24.0, ComponentDoc.Out<double>(moments, 0).Single(), 9);
    Assert.Equal(new[] { "Curve must be closed for Area calculation" }, Errors(open));
    Assert.Empty(ComponentDoc.Out<double>(open, 0));
    Assert.Equal(new Interval(0, 3), ComponentDoc.Out<Interval>(decon, 2).Single());
    Near(new Point3d(1.5, 1.5, 1.5), ComponentDoc.Out<Point3d>(eval, 1)[0]);
    Assert.Equal(new[] { true, false }, ComponentDoc.Out<bool>(eval, 2));
    Assert.Equal(new[] { 2, 2 }, ComponentDoc.Out<int>(shapeIn, 0));
  }

  [Fact]
  public void SurfacePrimitivesMakeBoxesAndPlanes()
  {
    var d = new ComponentDoc();
    var center = d.Add("{28061AAE-04FB-4cb5-AC45-16F3B66BC0A4}");
    Set(center.Params.Input[1], N(1));
    Set(center.Params.Input[2], N(2));
    Set(center.Params.Input[3], N(3));
    var twoPt = d.Add("{2A43EF96-8F87-4892-8B94-237A47E8D3CF}");
    Set(twoPt.Params.Input[0], P(0, 0, 0));
    Set(twoPt.Params.Input[1], P(1, 2, 3));
    var props = d.Add("{AF9CDB9D-9617-4827-BB3C-9EFD88C76A70}");
    props.Params.Input[0].AddSource(center.Params.Output[0]);
    props.Params.Input[0].AddSource(twoPt.Params.Output[0]);
    var plane = d.Add("{439A55A5-2F9E-4f66-9DE2-32F24FEC2EF5}");
    Set(plane.Params.Input[1], new GH_Interval(new Interval(0, 3)));
    Set(plane.Params.Input[2], new GH_Interval(new Interval(0, 2)));
    // A zero-width plane is refused with a warning.
    var flat = d.Add("{439A55A5-2F9E-4f66-9DE2-32F24FEC2EF5}");
    Set(flat.Params.Input[2], new GH_Interval(new Interval(1, 1)));
    d.Solve();

    // Center Box sizes are half-widths: 2 x 4 x 6 around the origin; Box 2Pt spans its corners.
    Assert.Equal(new[] { 48.0, 6.0 }, ComponentDoc.Out<double>(props, 3));
    Assert.Equal(new[] { 88.0, 22.0 }, ComponentDoc.Out<double>(props, 2));
    Near(new Point3d(0, 0, 0), ComponentDoc.Out<Point3d>(props, 0)[0]);
    Near(new Point3d(0.5, 1, 1.5), ComponentDoc.Out<Point3d>(props, 0)[1]);
    var srf = ComponentDoc.Out<GeometryBase>(plane, 0).Single();
    Near(new Point3d(3, 2, 0), srf.GetBoundingBox(true).Max);
    Assert.Equal(new[] { "Plane surface cannot be constructed with zero dimensions" }, Errors(flat, GH_RuntimeMessageLevel.Warning));

    // A file saved before Plane Through Shape stored its Section Only setting still loads, the setting left as it was.
    var shape = d.Add("{D8698126-0E91-4AE7-BA05-2490258573EA}");
    var saved = new GH_IO.Serialization.GH_LooseChunk("Component");
    Assert.True(shape.Write(saved));
    Assert.Contains("SectionLogic", saved.Serialize_Xml());
    var older = new GH_IO.Serialization.GH_LooseChunk("Component");
    older.Deserialize_Xml(System.Text.RegularExpressions.Regex.Replace(saved.Serialize_Xml(), "<item name=\"SectionLogic\"[^>]*>[^<]*</item>", ""));
    Assert.True(shape.Read(older));
    Assert.False(((dynamic)shape).SectionLogic);
  }

  [Fact]
  public void SurfaceFreeformRulesExtrudesAndReportsKernelFailures()
  {
    var d = new ComponentDoc();
    var ruled = d.Add("{6E5DE495-BA76-42D0-9985-A5C265E9AECA}");
    Set(ruled.Params.Input[0], L(0, 0, 0, 4, 0, 0));
    Set(ruled.Params.Input[1], L(0, 3, 1, 4, 3, 1));
    var extrude = d.Add("{962034E9-CC27-4394-AFC4-5C16E3447CF9}");
    Set(extrude.Params.Input[0], L(0, 0, 0, 4, 0, 0));
    Set(extrude.Params.Input[1], V(0, 0, 5));
    var pipe = d.Add("{C277F778-6FDF-4890-8F78-347EFB23C406}");
    Set(pipe.Params.Input[0], L(0, 0, 0, 4, 0, 0));
    // Cap types are 0, 1 and 2.
    var badPipe = d.Add("{C277F778-6FDF-4890-8F78-347EFB23C406}");
    Set(badPipe.Params.Input[0], L(0, 0, 0, 4, 0, 0));
    Set(badPipe.Params.Input[2], I(5));
    // The profile keeps its place in its own plane: here at that plane's origin, so it starts at the axis start.
    var linear = d.Add("{8EFD5EB9-A896-486e-9F98-D8D1A07A49F3}");
    Set(linear.Params.Input[0], L(0, 0, 5, 1, 0, 5));
    Set(linear.Params.Input[1], new GH_Plane(new Plane(new Point3d(0, 0, 5), Vector3d.ZAxis)));
    Set(linear.Params.Input[2], new GH_Line(new Line(0, 0, 0, 4, 0, 0)));
    d.Solve();

    var rs = ComponentDoc.Out<GeometryBase>(ruled, 0).Single().GetBoundingBox(true);
    Near(new Point3d(0, 0, 0), rs.Min);
    Near(new Point3d(4, 3, 1), rs.Max);
    Near(new Point3d(4, 0, 5), ComponentDoc.Out<Brep>(extrude, 0).Single().GetBoundingBox(true).Max);
    var ls = ComponentDoc.Out<Brep>(linear, 0).Single().GetBoundingBox(true);
    Near(new Point3d(0, 0, 0), ls.Min);
    Near(new Point3d(4, 1, 0), ls.Max);
    // Piping is the CAD kernel's work: the host stand-in answers with no breps, and so does the pipe.
    Assert.Empty(ComponentDoc.Out<Brep>(pipe, 0));
    Assert.Empty(Errors(pipe));
    Assert.Equal(new[] { "Invalid cap type. Only 0, 1 and 2 are allowed" }, Errors(badPipe));
  }

  const string PlaneSurfaceId = "{439A55A5-2F9E-4f66-9DE2-32F24FEC2EF5}";

  static IGH_Component PlaneSurface(ComponentDoc d, double x, double y)
  {
    var plane = d.Add(PlaneSurfaceId);
    Set(plane.Params.Input[1], new GH_Interval(new Interval(0, x)));
    Set(plane.Params.Input[2], new GH_Interval(new Interval(0, y)));
    return plane;
  }

  static GH_Interval2D UV(double u0, double u1, double v0, double v1)
  {
    return new GH_Interval2D(new UVInterval(new Interval(u0, u1), new Interval(v0, v1)));
  }

  [Fact]
  public void SurfaceUtilFlipsTrimsAndReportsKernelFailures()
  {
    var d = new ComponentDoc();
    var plane = PlaneSurface(d, 4, 2);
    var flip = d.Add("{C3D1F2B8-8596-4e8d-8861-C28BA8FFB4F4}");
    flip.Params.Input[0].AddSource(plane.Params.Output[0]);
    var offset = d.Add("{B25C5762-F90E-4839-9FC5-74B74AB42B1E}");
    offset.Params.Input[0].AddSource(plane.Params.Output[0]);
    Set(offset.Params.Input[1], N(1));
    var trim = d.Add("{6A9CCAAB-1B03-484e-BBDA-BE9C81584A66}");
    trim.Params.Input[0].AddSource(plane.Params.Output[0]);
    Set(trim.Params.Input[1], UV(1, 1, 0, 1));
    d.Solve();

    // Without a guide the surface is always flipped.
    Assert.Equal(new[] { true }, ComponentDoc.Out<bool>(flip, 1));
    var flipped = ComponentDoc.Out<Brep>(flip, 0).Single().Faces[0];
    Assert.True(flipped.NormalAt(1, 1).Z < 0);
    Assert.Equal(new[] { "Offset failed" }, Errors(offset));
    Assert.Equal(new[] { "Subsurface is invalid because the trimming U-domain is singular." }, Errors(trim, GH_RuntimeMessageLevel.Warning));
  }

  [Fact]
  public void MorphMapsCurvesFromOneSurfaceOntoAnother()
  {
    var d = new ComponentDoc();
    var source = PlaneSurface(d, 4, 2);
    var target = PlaneSurface(d, 8, 4);
    var map = d.Add("{FC5B7D12-7247-4de0-81BC-9B2C2F8F72F6}");
    Set(map.Params.Input[0], L(1, 0.5, 0, 3, 1.5, 0), L(0, 0, 1, 4, 2, 1));
    map.Params.Input[1].AddSource(source.Params.Output[0]);
    map.Params.Input[2].AddSource(target.Params.Output[0]);
    d.Solve();

    var curves = ComponentDoc.Out<Curve>(map, 0);
    Assert.Equal(2, curves.Length);
    Near(new Point3d(2, 1, 0), curves[0].PointAtStart);
    Near(new Point3d(6, 3, 0), curves[0].PointAtEnd);
    // Height over the source surface stays height over the target.
    Near(new Point3d(0, 0, 1), curves[1].PointAtStart);
    Near(new Point3d(8, 4, 1), curves[1].PointAtEnd);
  }

  [Fact]
  public void IntersectMathematicalContoursSectionsAndShootsRays()
  {
    var d = new ComponentDoc();
    var box = MeshBox(d, 2, 1);
    var contour = d.Add("{3B112FB6-3EBA-42d2-BA75-0F903C18FAAB}");
    contour.Params.Input[0].AddSource(box.Params.Output[0]);
    Set(contour.Params.Input[1], P(0, 0, 0.25));
    Set(contour.Params.Input[3], N(0.5));
    var zero = d.Add("{3B112FB6-3EBA-42d2-BA75-0F903C18FAAB}");
    zero.Params.Input[0].AddSource(box.Params.Output[0]);
    Set(zero.Params.Input[3], N(0));
    var section = d.Add("{3B1AE469-0E9B-461d-8C30-FA5A7DE8B7A9}");
    section.Params.Input[0].AddSource(box.Params.Output[0]);
    Set(section.Params.Input[1], new GH_Plane(new Plane(new Point3d(0, 0, 1), Vector3d.ZAxis)));
    var ray = d.Add("{4C02A168-9ABA-4f42-8951-2719F24D391F}");
    ray.Params.Input[0].AddSource(box.Params.Output[0]);
    Set(ray.Params.Input[1], P(1, 1, -5), P(5, 5, -5));
    Set(ray.Params.Input[2], V(0, 0, 1));
    d.Solve();

    // Sections at 0.25, 0.75, 1.25 and 1.75, each a square of side 2.
    var contours = contour.Params.Output[0].VolatileData;
    Assert.Equal(4, contours.PathCount);
    foreach (var branch in contours.Paths)
      Assert.Equal(8.0, contours.get_Branch(branch).Cast<GH_Curve>().Sum(c => c.Value.GetLength()), 9);
    Assert.Equal(new[] { "Contour distance must be larger than the document absolute tolerance" }, Errors(zero));
    Assert.Equal(8.0, ComponentDoc.Out<Curve>(section, 0).Sum(c => c.GetLength()), 9);
    Assert.Equal(new[] { true, false }, ComponentDoc.Out<bool>(ray, 1));
    Near(new Point3d(1, 1, 0), ComponentDoc.Out<Point3d>(ray, 0)[0]);
  }

  [Fact]
  public void IntersectPhysicalFindsCrossingsAndCollisions()
  {
    var d = new ComponentDoc();
    var box = MeshBox(d, 2, 1);
    var crossing = d.Add("{19632848-4B95-4e5e-9E86-B79B47987A46}");
    crossing.Params.Input[0].AddSource(box.Params.Output[0]);
    Set(crossing.Params.Input[1], L(1, 0.5, -1, 1, 0.5, 3));
    var collision = d.Add("{BB6C6501-0500-4678-859B-B838348981D1}");
    Set(collision.Params.Input[0], P(1, 1, 1));
    Set(collision.Params.Input[1], Box(2), new GH_Box(new Box(Plane.WorldXY, new Interval(5, 6), new Interval(5, 6), new Interval(5, 6))));
    // Brep | Brep is the CAD kernel's work: the host stand-in fails it, and the component says so.
    var breps = d.Add("{904E4B56-484A-4814-B35F-AA4BAF362117}");
    Set(breps.Params.Input[0], new GH_Brep(Brep.CreateFromBox(Box(2).Value)));
    Set(breps.Params.Input[1], new GH_Brep(Brep.CreateFromBox(Box(3).Value)));
    // Collinear segments that overlap collide, though they have no single crossing point.
    var lines = d.Add("{BB6C6501-0500-4678-859B-B838348981D1}");
    Set(lines.Params.Input[0], new GH_Line(new Line(0, 0, 0, 2, 0, 0)));
    Set(lines.Params.Input[1], new GH_Line(new Line(5, 5, 0, 6, 5, 0)), new GH_Line(new Line(1, 0, 0, 3, 0, 0)));
    d.Solve();

    var points = ComponentDoc.Out<Point3d>(crossing, 0).OrderBy(p => p.Z).ToArray();
    Assert.Equal(2, points.Length);
    Near(new Point3d(1, 0.5, 0), points[0]);
    Near(new Point3d(1, 0.5, 2), points[1]);
    Assert.Equal(2, ComponentDoc.Out<int>(crossing, 1).Length);
    Assert.Equal(new[] { true }, ComponentDoc.Out<bool>(collision, 0));
    Assert.Equal(new[] { 0 }, ComponentDoc.Out<int>(collision, 1));
    Assert.Equal(new[] { "Intersection failed" }, Errors(breps));
    Assert.Equal(new[] { true }, ComponentDoc.Out<bool>(lines, 0));
    Assert.Equal(new[] { 1 }, ComponentDoc.Out<int>(lines, 1));
  }

  [Fact]
  public void IntersectShapeSlitsCrossingBoardsAndRefusesCubes()
  {
    var d = new ComponentDoc();
    var slits = d.Add("{2D3B6EF3-5C26-4E2F-BCB3-8FFB9FB0F7C3}");
    var a = new Box(Plane.WorldXY, new Interval(0, 10), new Interval(4.5, 5.5), new Interval(0, 10));
    var b = new Box(Plane.WorldXY, new Interval(4.5, 5.5), new Interval(0, 10), new Interval(0, 10));
    Set(slits.Params.Input[0], new GH_Box(a), new GH_Box(b), Box(3));
    var union = d.Add("{10434A15-DA85-4281-BB64-A2B3A995B9C6}");
    Set(union.Params.Input[0], new GH_Brep(a.ToBrep()), new GH_Brep(b.ToBrep()));
    // The kernel stand-in subtracts nothing; still, a piece wholly inside a cutter is gone and one clear of it stays.
    var difference = d.Add("{FAB11C30-2D9C-4d15-AB3C-2289F1AE5C21}");
    var inside = new Box(Plane.WorldXY, new Interval(1, 2), new Interval(1, 2), new Interval(1, 2));
    var clear = new Box(Plane.WorldXY, new Interval(20, 21), new Interval(20, 21), new Interval(20, 21));
    Set(difference.Params.Input[0], new GH_Brep(inside.ToBrep()), new GH_Brep(clear.ToBrep()));
    Set(difference.Params.Input[1], new GH_Brep(Box(10).Value.ToBrep()));
    d.Solve();

    // One branch per box; the cube is no slab, and its branch stays empty.
    var boards = slits.Params.Output[0].VolatileData;
    Assert.Equal(3, boards.PathCount);
    Assert.Equal(new[] { 1, 1, 0 }, boards.Paths.Select(p => boards.get_Branch(p).Count).ToArray());
    Assert.Equal(new[] { "Box must be a clear slab, in that one dimension is clearly shorter than the other two" }, Errors(slits, GH_RuntimeMessageLevel.Warning));
    Assert.Empty(ComponentDoc.Out<Brep>(union, 0));
    Near(new Point3d(20, 20, 20), ComponentDoc.Out<Brep>(difference, 0).Single().GetBoundingBox(true).Min);
  }

  [Fact]
  public void CurveDivisionContoursCurvesAtPlanes()
  {
    var d = new ComponentDoc();
    var contour = d.Add("{88CFF285-7F5E-41b3-96D5-9588FF9A52B1}");
    Set(contour.Params.Input[0], L(0, 0, 0.5, 0, 3, 3.5));
    Set(contour.Params.Input[3], N(1));
    var offsets = d.Add("{3E7E4827-6EDD-4e10-93AC-CC234414D2B9}");
    Set(offsets.Params.Input[0], L(0, 0, 0.5, 0, 3, 3.5));
    Set(offsets.Params.Input[2], N(1), N(2.5));
    // Neither offsets nor distances: nothing to contour at.
    var neither = d.Add("{3E7E4827-6EDD-4e10-93AC-CC234414D2B9}");
    Set(neither.Params.Input[0], L(0, 0, 0.5, 0, 3, 3.5));
    d.Solve();

    Assert.Equal(new[] { 1.0, 2.0, 3.0 }, ComponentDoc.Out<Point3d>(contour, 0).Select(p => Math.Round(p.Z, 9)).ToArray());
    Assert.Equal(3, contour.Params.Output[0].VolatileData.PathCount);
    Assert.Equal(new[] { 1.0, 2.5 }, ComponentDoc.Out<Point3d>(offsets, 0).Select(p => Math.Round(p.Z, 9)).ToArray());
    Assert.Equal(new[] { "You either have to specify Distances or Offsets" }, Errors(neither, GH_RuntimeMessageLevel.Warning));
  }

  [Fact]
  public void LoftOptionsMenuPanelCommitsTheOptionsTheLoftReads()
  {
    EtoHeadless.HeadlessPlatform.Init();
    var d = new ComponentDoc();
    var loft = d.Add(LoftId);
    Set(loft.Params.Input[0], L(0, 0, 0, 10, 0, 0), L(0, 5, 3, 10, 5, 3));
    var options = loft.Params.Input[1];

    // Off macOS the options parameter embeds the panel in its context menu.
    var menu = new System.Windows.Forms.ContextMenuStrip();
    options.AppendMenuItems(menu);
    var item = menu.Items.OfType<System.Windows.Forms.ToolStripMenuItem>().Single(i => i.Text == "Loft options...");
    var host = item.DropDown.Items.OfType<System.Windows.Forms.ToolStripControlHost>().Single();
    var panel = (Panel)Grasshopper.GUI.EtoExtensions.ToEto(host.Control);
    panel.Children.OfType<CheckBox>().Single(c => c.Text == "Align sections").Checked = true;
    panel.Children.OfType<DropDown>().Single(c => c.Items.Any(i => i.Text == "Refit")).SelectedIndex = 2;
    var fit = panel.Children.OfType<NumericUpDown>().Single();
    // Picking Refit loads the stored tolerance with four decimals.
    Assert.Equal(0.01, fit.Value);
    Assert.Equal(4, fit.DecimalPlaces);
    fit.Value = 0.25;

    // Cancel restores what the parameter held when the menu opened; Commit stores the panel's options.
    item.DropDown.Items.OfType<System.Windows.Forms.ToolStripMenuItem>().Single(i => i.Text == "Cancel changes").PerformClick();
    d.Solve();
    Assert.Equal(" Loft", options.VolatileData.AllData(true).Single().ToString());
    item.DropDown.Items.OfType<System.Windows.Forms.ToolStripMenuItem>().Single(i => i.Text == "Commit changes").PerformClick();
    d.Solve();

    Assert.Equal(" Loft {Refit: 0.25" + GH_Format.RhinoUnitSymbol() + "}", options.VolatileData.AllData(true).Single().ToString());
    Assert.Equal(new[] { "Loft failed, don't know why." }, Errors(loft));
  }
}
