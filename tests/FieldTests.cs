using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using Xunit;

namespace Tests;

/// <summary>
/// Tests in one xUnit collection never run in parallel, so these do not overlap with the other GUI
/// tests.
/// </summary>
[Collection("GuiTests")]
public class FieldTests
{
  static readonly Guid TensorId = new Guid("{08619B6D-F9C4-4cb2-ADCD-90959F08DC0D}");
  static readonly Guid DirectionId = new Guid("{5BA20FAB-6D71-48ea-A98F-CB034DB6BBDC}");
  static readonly Guid PerpendicularId = new Guid("{BF106E4C-68F4-476f-B05B-9C15FB50E078}");

  /// <summary>
  /// GetField with NonPublic does not return private fields declared on base types, so each base
  /// type is searched in turn.
  /// </summary>
  static T Private<T>(object obj, string name)
  {
    for (Type t = obj.GetType(); t != null; t = t.BaseType)
    {
      FieldInfo f = t.GetField(name, BindingFlags.NonPublic | BindingFlags.Instance);
      if (f != null) return (T)f.GetValue(obj);
    }
    // Throwing here, rather than returning a default, makes a renamed field fail the test visibly.
    throw new MissingFieldException(name);
  }

  [Fact]
  public void SectionDisplaysSampleAPointChargeField()
  {
    // The document is enabled so that NewSolution computes the components.
    var doc = new GH_Document(Rhino.RhinoDoc.ActiveDoc) { Enabled = true };
    var field = new GH_Field();
    // The charge sits 1 below the section plane, at the centre of the section.
    field.Elements.Add(new GH_PointCharge { Location = new Point3d(0, 0, -1) });
    var fieldParam = new Param_GenericObject();
    fieldParam.PersistentData.Append(field);
    var section = new Param_Rectangle();
    section.PersistentData.Append(new GH_Rectangle(new Rectangle3d(Plane.WorldXY, new Interval(-2, 2), new Interval(-1, 1))));
    doc.AddObject(fieldParam, false);
    doc.AddObject(section, false);

    var displays = new[] { TensorId, DirectionId, PerpendicularId }.Select(id => (IGH_Component)Instances.ComponentServer.EmitObject(id)).ToArray();
    foreach (var display in displays)
    {
      doc.AddObject(display, false);
      display.Params.Input[0].AddSource(fieldParam);
      display.Params.Input[1].AddSource(section);
      ((Param_Integer)display.Params.Input[2]).PersistentData.Clear();
      ((Param_Integer)display.Params.Input[2]).PersistentData.Append(new GH_Integer(112));
    }
    doc.NewSolution(false);

    // 112 samples over a 4 by 2 section: 15 by 7 arrows, all pointing away from the charge below.
    var arrows = Private<List<Line>>(displays[0], "m_arrows");
    Assert.Equal(15 * 7, arrows.Count);
    Assert.All(arrows, a => Assert.True(a.Direction.Z > 0));

    // The same grid of vertices; the one straight above the charge is pushed straight up.
    var direction = Private<List<Mesh>>(displays[1], "m_meshes").Single();
    Assert.Equal(15 * 7, direction.Vertices.Count);
    // The vertex nearest the origin is the one straight above the charge.
    int top = Enumerable.Range(0, direction.Vertices.Count).OrderBy(i => ((Point3d)direction.Vertices[i]).DistanceTo(Point3d.Origin)).First();
    Color up = direction.VertexColors[top];
    Assert.Equal((127, 127, 254), (up.R, up.G, up.B));
    var perpendicular = Private<List<Mesh>>(displays[2], "m_meshes").Single();
    Color white = perpendicular.VertexColors[top];
    Assert.Equal((255, 255, 255), (white.R, white.G, white.B));

    // No samples: the component says so and shows nothing.
    ((Param_Integer)displays[1].Params.Input[2]).PersistentData.Clear();
    ((Param_Integer)displays[1].Params.Input[2]).PersistentData.Append(new GH_Integer(0));
    // The input is expired so that the next solution recomputes this component with 0 samples.
    displays[1].Params.Input[2].ExpireSolution(false);
    doc.NewSolution(false);
    Assert.Equal(GH_RuntimeMessageLevel.Error, displays[1].RuntimeMessageLevel);
    Assert.Empty(Private<List<Mesh>>(displays[1], "m_meshes"));
  }

  [Fact]
  public void SpinForceTurnsAboutTheNormalOfItsPlane()
  {
    // A spin in the world YZ plane turns about the X axis, at a quarter of its strength two radii out.
    var field = new GH_Field();
    field.Elements.Add(new GH_SpinForce { Plane = Plane.WorldYZ, Strength = 1, Radius = 1, Decay = 1 });
    Vector3d side = field.TensorAt(new Point3d(0, 2, 0)), top = field.TensorAt(new Point3d(0, 0, 2));
    Assert.True((side - new Vector3d(0, 0, 0.25)).Length < 1e-9, side.ToString());
    Assert.True((top - new Vector3d(0, -0.25, 0)).Length < 1e-9, top.ToString());
  }
}
