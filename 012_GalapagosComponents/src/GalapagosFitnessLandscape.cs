/*
 * Builds a 2.5D height-field mesh over a rectangle from a flat list of numbers, colours it in one
 * of several modes, and collects contour polylines and peak markers for the viewport.
 * SolveInstance reads the bounds, the values and an optional row length, then creates a grid on
 * WorldXY using the rectangle's local extents. It lifts each vertex by its value, removes invalid
 * ones, recomputes normals, colours and triangulates the mesh, moves it onto the rectangle's plane
 * and slices contours. _contours and _peaks are filled during a solution, cleared in
 * BeforeSolveInstance and ClearData, and read by DrawViewportWires. Colour, contour and remap
 * settings are changed from the context menu with undo, and persisted by Write and Read.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Grasshopper;
using Grasshopper.GUI;
using Grasshopper.GUI.Gradient;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino;
using Rhino.Collections;
using Rhino.Display;
using Rhino.Geometry;
using Rhino.Geometry.Collections;
using Rhino.Geometry.Intersect;
using GH_IO.Serialization;

namespace GalapagosComponents
{
  public class GalapagosFitnessLandscape : GH_Component
  {
    #region Members

    /// <summary>
    /// Chooses which colouring routine SolveInstance runs; None matches no case there, so the mesh
    /// gets no vertex colours. The integer values are stored by Write, so reordering members would
    /// change what saved files mean.
    /// </summary>
    private enum ColourMode
    {
      None,
      Elevation,
      Basins,
      Features,
      Slope,
      Direction
    }
    /// <summary>
    /// AddContours turns Few, Some and Many into 10, 40 and 200 divisions of the height range; None
    /// skips contouring. Integer values are stored in files.
    /// </summary>
    private enum ContourMode
    {
      None,
      Few,
      Some,
      Many
    }
    /// <summary>
    /// Pairs a basin summit, in WorldXY mesh coordinates before the plane transform, with the
    /// colour given to every vertex that drains to it.
    /// </summary>
    private struct Peak
    {
      internal Point3d Location;
      internal Color Colour;
    }

    private ColourMode _colourMode;
    private ContourMode _contourMode;
    /// <summary>
    /// Contours from the latest solution, already in the rectangle's plane. The list is readonly,
    /// so it is cleared rather than replaced.
    /// </summary>
    private readonly List<Polyline> _contours = new List<Polyline>();
    /// <summary>
    /// Summit markers in final world position; only basin colouring adds to this list.
    /// </summary>
    private readonly List<Point3d> _peaks = new List<Point3d>();
    /// <summary>
    /// When true, SolveInstance rescales valid values to run from zero up to a quarter of the
    /// rectangle's shorter side before lifting vertices.
    /// </summary>
    private bool RemapLandscape { get; set; }
    /// <summary>
    /// The setter also updates the label shown under the component. Set the mode through this
    /// property, not _colourMode, so the label stays in sync.
    /// </summary>
    private ColourMode MeshColourMode
    {
      get { return _colourMode; }
      set
      {
        _colourMode = value;
        switch (_colourMode)
        {
          case ColourMode.None: Message = "Blank"; break;
          case ColourMode.Elevation: Message = "Height"; break;
          case ColourMode.Basins: Message = "Basin"; break;
          case ColourMode.Features: Message = "Feature"; break;
          case ColourMode.Slope: Message = "Slope"; break;
          case ColourMode.Direction: Message = "Direction"; break;
        }
      }
    }
    private ContourMode MeshContourMode
    {
      get { return _contourMode; }
      set { _contourMode = value; }
    }

    #endregion

    #region Output

    /// <summary>
    /// Writes both modes as integers and the remap flag, under the keys Read looks for, before the
    /// base data.
    /// </summary>
    public override bool Write(GH_IWriter writer)
    {
      writer.SetInt32("ColourMode", (int)MeshColourMode);
      writer.SetInt32("ContourMode", (int)MeshContourMode);
      writer.SetBoolean("Remap", RemapLandscape);
      return base.Write(writer);
    }

    /// <summary>
    /// Missing keys fall back to None and false, not to the constructor defaults of Elevation and
    /// Some. A file without these keys therefore loads blank and without contours.
    /// </summary>
    public override bool Read(GH_IReader reader)
    {
      // Remap
      if (reader.ItemExists("Remap"))
        RemapLandscape = reader.GetBoolean("Remap");
      else
        RemapLandscape = false;

      // Colour
      if (reader.ItemExists("ColourMode"))
      {
        // Any stored integer other than a named non-None member, including out-of-range numbers,
        // becomes None.
        switch ((ColourMode)reader.GetInt32("ColourMode"))
        {
          case ColourMode.Elevation: MeshColourMode = ColourMode.Elevation; break;
          case ColourMode.Basins: MeshColourMode = ColourMode.Basins; break;
          case ColourMode.Features: MeshColourMode = ColourMode.Features; break;
          case ColourMode.Slope: MeshColourMode = ColourMode.Slope; break;
          case ColourMode.Direction: MeshColourMode = ColourMode.Direction; break;
          default: MeshColourMode = ColourMode.None; break;
        }
      }
      else
      {
        MeshColourMode = ColourMode.None;
      }

      // Contours
      if (reader.ItemExists("ContourMode"))
      {
        switch ((ContourMode)reader.GetInt32("ContourMode"))
        {
          case ContourMode.Few: MeshContourMode = ContourMode.Few; break;
          case ContourMode.Some: MeshContourMode = ContourMode.Some; break;
          case ContourMode.Many: MeshContourMode = ContourMode.Many; break;
          default: MeshContourMode = ContourMode.None; break;
        }
      }
      else
      {
        MeshContourMode = ContourMode.None;
      }

      return base.Read(reader);
    }

    #endregion

    #region UI

    /// <summary>
    /// Starts with elevation colouring and 40-division contours; assigning through the property
    /// sets the label to "Height".
    /// </summary>
    public GalapagosFitnessLandscape() : base("Fitness Landscape", "LScape", "Display a 2.5D fitness landscape", "Params", "Util")
    {
      MeshColourMode = ColourMode.Elevation;
      MeshContourMode = ContourMode.Some;
    }
    protected override Bitmap Icon
    {
      get { return Resources.FitnessLandscape_24x24; }
    }
    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.senary | GH_Exposure.obscure; }
    }
    public override Guid ComponentGuid
    {
      get { return new Guid("{FE9DB51E-1AC6-4298-B9DC-6ACF3008C8F2}"); }
    }
    /// <summary>
    /// Each item is checked when it matches the current state, so the colour group and the contour
    /// group each behave as a set of mutually exclusive choices.
    /// </summary>
    protected override void AppendAdditionalComponentMenuItems(ToolStripDropDown menu)
    {
      Menu_AppendItem(menu, "Remap Terrain", RemapMenuItemClicked, true, RemapLandscape);

      Menu_AppendSeparator(menu);

      Menu_AppendItem(menu, "Blank Display", BlankMenuItemClicked, true, MeshColourMode == ColourMode.None);
      Menu_AppendItem(menu, "Elevation Display", ElevationMenuItemClicked, true, MeshColourMode == ColourMode.Elevation);
      Menu_AppendItem(menu, "Basin Display", BasinMenuItemClicked, true, MeshColourMode == ColourMode.Basins);
      Menu_AppendItem(menu, "Feature Display", FeatureMenuItemClicked, true, MeshColourMode == ColourMode.Features);
      Menu_AppendItem(menu, "Slope Display", SlopeMenuItemClicked, true, MeshColourMode == ColourMode.Slope);
      Menu_AppendItem(menu, "Direction Display", DirectionMenuItemClicked, true, MeshColourMode == ColourMode.Direction);

      Menu_AppendSeparator(menu);

      Menu_AppendItem(menu, "No Contours", NoContoursItemClicked, true, MeshContourMode == ContourMode.None);
      Menu_AppendItem(menu, "Few Contours", FewContoursItemClicked, true, MeshContourMode == ContourMode.Few);
      Menu_AppendItem(menu, "Some Contours", SomeContoursItemClicked, true, MeshContourMode == ContourMode.Some);
      Menu_AppendItem(menu, "Many Contours", ManyContoursItemClicked, true, MeshContourMode == ContourMode.Many);
    }
    /// <summary>
    /// Toggles on every click. The undo record is taken before the change so undo restores the
    /// previous flag, and the expired solution rebuilds the mesh.
    /// </summary>
    private void RemapMenuItemClicked(object sender, EventArgs e)
    {
      RecordUndoEvent("Remap Terrain");
      RemapLandscape = !RemapLandscape;
      ExpireSolution(true);
    }
    /// <summary>
    /// Each display handler returns early when its mode is already active, so clicking the checked
    /// item neither adds an undo step nor recomputes.
    /// </summary>
    private void BlankMenuItemClicked(object sender, EventArgs e)
    {
      if (MeshColourMode == ColourMode.None) return;
      RecordUndoEvent("Blank Display");
      MeshColourMode = ColourMode.None;
      ExpireSolution(true);
    }
    private void ElevationMenuItemClicked(object sender, EventArgs e)
    {
      if (MeshColourMode == ColourMode.Elevation) return;
      RecordUndoEvent("Elevation Display");
      MeshColourMode = ColourMode.Elevation;
      ExpireSolution(true);
    }
    private void BasinMenuItemClicked(object sender, EventArgs e)
    {
      if (MeshColourMode == ColourMode.Basins) return;
      RecordUndoEvent("Basin Display");
      MeshColourMode = ColourMode.Basins;
      ExpireSolution(true);
    }
    private void FeatureMenuItemClicked(object sender, EventArgs e)
    {
      if (MeshColourMode == ColourMode.Features) return;
      RecordUndoEvent("Feature Display");
      MeshColourMode = ColourMode.Features;
      ExpireSolution(true);
    }
    private void SlopeMenuItemClicked(object sender, EventArgs e)
    {
      if (MeshColourMode == ColourMode.Slope) return;
      RecordUndoEvent("Slope Display");
      MeshColourMode = ColourMode.Slope;
      ExpireSolution(true);
    }
    private void DirectionMenuItemClicked(object sender, EventArgs e)
    {
      if (MeshColourMode == ColourMode.Direction) return;
      RecordUndoEvent("Direction Display");
      MeshColourMode = ColourMode.Direction;
      ExpireSolution(true);
    }
    /// <summary>
    /// All four contour handlers share one undo name and differ only in the mode they set.
    /// </summary>
    private void NoContoursItemClicked(object sender, EventArgs e)
    {
      if (MeshContourMode == ContourMode.None) return;
      RecordUndoEvent("Contour Display");
      MeshContourMode = ContourMode.None;
      ExpireSolution(true);
    }
    private void FewContoursItemClicked(object sender, EventArgs e)
    {
      if (MeshContourMode == ContourMode.Few) return;
      RecordUndoEvent("Contour Display");
      MeshContourMode = ContourMode.Few;
      ExpireSolution(true);
    }
    private void SomeContoursItemClicked(object sender, EventArgs e)
    {
      if (MeshContourMode == ContourMode.Some) return;
      RecordUndoEvent("Contour Display");
      MeshContourMode = ContourMode.Some;
      ExpireSolution(true);
    }
    private void ManyContoursItemClicked(object sender, EventArgs e)
    {
      if (MeshContourMode == ContourMode.Many) return;
      RecordUndoEvent("Contour Display");
      MeshContourMode = ContourMode.Many;
      ExpireSolution(true);
    }

    #endregion

    #region Major mesh colouring functions

    /// <summary>
    /// Maps each vertex's height within the mesh bounding box onto a terrain-style gradient. The
    /// mesh is still on WorldXY here, so the line runs vertically from the box bottom (t = 0) to
    /// its top (t = 1). For example, with heights 2 to 10, a vertex at 6 gives t = 0.5 and takes
    /// the green grip.
    /// </summary>
    private void SetHeightColours(Mesh mesh)
    {
      var box = mesh.GetBoundingBox(true);
      var line = new Line(box.PointAt(0.0, 0.0, 0.0), box.PointAt(0.0, 0.0, 1.0));
      var gradient = new GH_Gradient();
      gradient.AddGrip(0.00, Color.Blue);
      gradient.AddGrip(0.20, Color.SkyBlue);
      gradient.AddGrip(0.30, Color.FromArgb(175, 200, 255), Color.FromArgb(200, 200, 100));
      gradient.AddGrip(0.50, Color.FromArgb(100, 180, 100));
      gradient.AddGrip(0.60, Color.FromArgb(170, 155, 125));
      gradient.AddGrip(0.70, Color.FromArgb(210, 200, 160));
      gradient.AddGrip(0.80, Color.FromArgb(185, 175, 155));
      gradient.AddGrip(0.90, Color.FromArgb(200, 200, 200));
      gradient.AddGrip(0.95, Color.FromArgb(245, 245, 245));

      // Allocates one colour per vertex so the indexed assignments below are valid.
      mesh.VertexColors.CreateMonotoneMesh(Color.Gray);
      for (int i = 0; i < mesh.Vertices.Count; i++)
      {
        var pt = (Point3d)mesh.Vertices[i];
        var t = line.ClosestParameter(pt);
        mesh.VertexColors[i] = gradient.ColourAt(t);
      }

      // Darkens the colours by normal direction; this relies on the normals SolveInstance
      // computed.
      ApplyShading(mesh);
    }
    /// <summary>
    /// Splits the mesh into hill-climbing basins. a[] holds a basin index per vertex, with -1
    /// meaning unassigned. From each unassigned vertex it steps to the highest neighbour until it
    /// reaches a vertex with no strictly higher neighbour, which starts a new basin, or an already
    /// assigned vertex, whose basin it joins. Every vertex on the path gets that index. The
    /// transform only positions the _peaks markers, since the mesh is still on WorldXY.
    /// </summary>
    private void SetBasinColours_Quick(Mesh mesh, Transform transform)
    {
      mesh.VertexColors.CreateMonotoneMesh(Color.Gray);

      // A fixed seed gives the same basin colours on every solution, as long as the peaks are
      // found in the same order.
      var rnd = new Random(1);
      var peaks = new List<Peak>();

      var a = new int[mesh.Vertices.Count()];
      for (int i = 0; i < mesh.Vertices.Count(); i++) a[i] = -1;

      for (int i = 0; i < mesh.Vertices.Count(); i++)
      {
        if (a[i] != -1) continue;

        var indices = new List<int>();
        indices.Add(i);

        var start_i = i;
        while (true)
        {
          var next = HighestNeighbour(mesh, start_i);
          indices.Add(next);
          // HighestNeighbour returns its own argument only when nothing is strictly higher, so
          // this is a local maximum. A flat plateau of equal heights therefore produces one peak
          // per vertex.
          if (next == start_i)
          {
            var idx = peaks.Count;
            foreach (var x in indices)
              a[x] = idx;

            var peak = new Peak();
            peak.Location = mesh.Vertices[next];
            peak.Colour = Color.FromArgb(rnd.Next(100, 256), rnd.Next(100, 256), rnd.Next(100, 256));
            peaks.Add(peak);

            var maxz = peak.Location;
            maxz.Transform(transform);
            _peaks.Add(maxz);

            break;
          }
          if (a[next] != -1)
          {
            var idx = a[next];
            foreach (var x in indices)
              a[x] = idx;
            break;
          }
          indices.Add(next);
          start_i = next;
        }
      }

      // Every path ends in one of the two branches above, so every entry of a[] is a valid basin
      // index by now.
      for (int i = 0; i < a.Length; i++)
        mesh.VertexColors[i] = peaks[a[i]].Colour;

      ApplyShading(mesh);
    }
    /// <summary>
    /// Collects every vertex that IsPeak reports, then, for each vertex, climbs the surface with
    /// FindPeak and takes the colour of the peak nearest the end point. Unlike the other modes, it
    /// applies no shading.
    /// </summary>
    private void SetBasinColours_Accurate(Mesh mesh, Transform transform)
    {
      mesh.VertexColors.CreateMonotoneMesh(Color.Gray);

      var peaks = new List<Peak>();
      var location = new Point3dList();
      var rnd = new Random(1);

      for (int i = 0; i < mesh.Vertices.Count(); i++)
      {
        if (!IsPeak(mesh, i)) continue;

        var peak = new Peak();
        peak.Location = mesh.Vertices[i];
        peak.Colour = Color.FromArgb(rnd.Next(256), rnd.Next(256), rnd.Next(256));
        peaks.Add(peak);
        location.Add(peak.Location);

        var maxz = peak.Location;
        maxz.Transform(transform);
        _peaks.Add(maxz);
      }

      // The climbing step is 5% of the bounding-box diagonal. For example, a diagonal of 20 gives
      // steps of 1, and FindPeak stops once a move is shorter than 0.01.
      var accuracy = mesh.GetBoundingBox(false).Diagonal.Length * 0.05;

      for (int i = 0; i < mesh.Vertices.Count(); i++)
      {
        var p = FindPeak(mesh, mesh.Vertices[i], accuracy);
        var idx = location.ClosestIndex(p);
        mesh.VertexColors.SetColor(i, peaks[idx].Colour);
      }
    }
    /// <summary>
    /// Starts from light grey and adds two overlays. Near-horizontal faces are tinted blue through
    /// the average Z of their corner normals; the gradient only changes above 0.999. Faces much
    /// larger than their smallest neighbour are tinted orange to red.
    /// </summary>
    private void SetFeatureColours(Mesh mesh)
    {
      mesh.VertexColors.CreateMonotoneMesh(Color.LightGray);

      var gradient = new GH_Gradient();
      gradient.AddGrip(0.999, Color.White);
      gradient.AddGrip(0.9999, Color.SkyBlue);
      gradient.AddGrip(1.000, Color.DarkBlue);

      // add bright blue for flat vertices
      for (int i = 0; i < mesh.Faces.Count(); i++)
      {
        var face = mesh.Faces[i];
        // Rhino triangles repeat C as D, so on a triangle face the C normal counts twice in the
        // average.
        double a = mesh.Normals[face.A].Z;
        double b = mesh.Normals[face.B].Z;
        double c = mesh.Normals[face.C].Z;
        double d = mesh.Normals[face.D].Z;
        var average = (a + b + c + d) * 0.25;
        var colour = gradient.ColourAt(average);
        OverlayFaceColour(mesh, i, colour);
      }

      // add orange for faces larger than adjacent faces
      gradient = new GH_Gradient();
      gradient.AddGrip(2.0, Color.FromArgb(0, Color.Orange));
      gradient.AddGrip(3.5, Color.FromArgb(128, Color.Orange));
      gradient.AddGrip(5.0, Color.FromArgb(255, Color.Red));
      for (int i = 0; i < mesh.Faces.Count(); i++)
      {
        double a = 0.0, a2 = 0.0;
        FaceAreaRatio(mesh, i, ref a, ref a2);
        // For example, a face of area 4 whose smallest neighbour has area 1 gives a ratio of 4,
        // between the 3.5 and 5.0 grips. A face with no neighbours divides by double.MaxValue, so
        // its ratio is far below 1 and it is skipped.
        var ratio = a / a2;
        if (ratio <= 1) continue;

        var colour = gradient.ColourAt(ratio);
        OverlayFaceColour(mesh, i, colour);
      }

      ApplyShading(mesh);
    }
    /// <summary>
    /// Colours by steepness. Each vertex normal is summed with the normals of its connected
    /// vertices and unitised, and the Z of the result is the cosine of the tilt: 1 is flat and dark
    /// blue, and lower values are steeper and redder. For example, a 45° slope gives about 0.707,
    /// close to the green 0.7 grip.
    /// </summary>
    private void SetSlopeColours(Mesh mesh)
    {
      var gradient = new GH_Gradient();
      gradient.AddGrip(1.0, Color.FromArgb(39, 72, 161));
      gradient.AddGrip(0.9, Color.FromArgb(1, 192, 229));
      gradient.AddGrip(0.8, Color.FromArgb(18, 178, 90));
      gradient.AddGrip(0.7, Color.FromArgb(79, 186, 8));
      gradient.AddGrip(0.6, Color.FromArgb(220, 237, 32));
      gradient.AddGrip(0.3, Color.FromArgb(247, 159, 20));
      gradient.AddGrip(0.1, Color.FromArgb(243, 57, 0));

      mesh.VertexColors.CreateMonotoneMesh(Color.Gray);
      for (int i = 0; i < mesh.VertexColors.Count; i++)
      {
        var normal = (Vector3d)mesh.Normals[i];
        foreach (var vi in mesh.Vertices.GetConnectedVertices(i))
          normal += (1.0 * (Vector3d)mesh.Normals[vi]);
        normal.Unitize();

        mesh.VertexColors[i] = gradient.ColourAt(normal.Z);
      }

      ApplyShading(mesh);
    }
    /// <summary>
    /// Colours by the compass direction a slope faces. Near-vertical normals, meaning flat ground,
    /// are black. Otherwise only the horizontal part of the normal, unitised, is passed to
    /// Grasshopper's vector-to-colour conversion, so the colour depends on direction alone. No
    /// shading is applied.
    /// </summary>
    private void SetDirectionColours(Mesh mesh)
    {
      mesh.VertexColors.CreateMonotoneMesh(Color.Gray);
      for (int i = 0; i < mesh.VertexColors.Count(); i++)
      {
        var normal = (Vector3d)mesh.Normals[i];
        Color colour = default(Color);
        // if horizontal
        if (normal.Z > 0.9999)
        {
          colour = Color.Black;
        }
        else
        {
          normal.Z = 0.0;
          normal.Unitize();
          Grasshopper.Kernel.GH_Convert.ToColor_Secondary(normal, ref colour);
        }

        mesh.VertexColors[i] = colour;
      }
    }
    /// <summary>
    /// Must run after the mesh is moved onto the rectangle's plane. The bounding box is measured in
    /// that plane, and the line runs along the plane normal from the lowest to the highest point.
    /// Planes sit at i/count for i = 1 to count-1, skipping the very bottom and top. Few therefore
    /// gives 9 levels; with heights 0 to 8 they lie at 0.8, 1.6, up to 7.2.
    /// </summary>
    private void AddContours(Mesh mesh, Rectangle3d frame)
    {
      if (MeshContourMode == ContourMode.None)
        return;

      var bbox = mesh.GetBoundingBox(frame.Plane);
      var box = new Box(frame.Plane, bbox);
      var line = new Line(box.PointAt(0.0, 0.0, 0.0), box.PointAt(0.0, 0.0, 1.0));

      var count = 10;
      if (MeshContourMode == ContourMode.Some)
        count = 40;
      if (MeshContourMode == ContourMode.Many)
        count = 200;

      for (int i = 1; i < count; i++)
      {
        var t = i / (double)count;
        var plane = frame.Plane;
        plane.Origin = line.PointAt(t);
        _contours.AddRange(Intersection.MeshPlane(mesh, plane));
      }
    }

    #endregion

    #region Basin colouring functions

    /// <summary>
    /// Returns the input vertex when no connected vertex is strictly higher. Among neighbours of
    /// equal height, the first one found wins.
    /// </summary>
    private int HighestNeighbour(Mesh mesh, int vertex)
    {
      var neighbours = mesh.Vertices.GetConnectedVertices(vertex);

      var maxz = mesh.Vertices[vertex].Z;
      var maxi = vertex;

      foreach (var index in neighbours)
      {
        var pt = mesh.Vertices[index];
        if (pt.Z > maxz)
        {
          maxz = pt.Z;
          maxi = index;
        }
      }
      return maxi;
    }
    /// <summary>
    /// True when no connected vertex is strictly higher, so flat neighbours count as peaks. Missing
    /// connectivity gives false.
    /// </summary>
    private static bool IsPeak(Mesh mesh, int vi)
    {
      var z = mesh.Vertices[vi].Z;
      var a = mesh.Vertices.GetConnectedVertices(vi);
      if (a == null) return false;
      foreach (var i in a)
      {
        var zz = mesh.Vertices[i].Z;
        if (zz > z) return false;
      }
      return true;
    }
    /// <summary>
    /// Repeatedly raises the point by accuracy and pulls it back to the closest mesh point within
    /// accuracy, which moves it uphill. It returns the point once a step moves it less than 1% of
    /// accuracy, or returns the last point when no mesh point lies in range.
    /// </summary>
    private static Point3d FindPeak(Mesh mesh, Point3d pt, double accuracy)
    {
      while (true)
      {
        var maxz = pt;
        maxz.Z += accuracy;
        var index = mesh.ClosestPoint(maxz, out Point3d z, accuracy);
        if(index < 0) return pt;
        var d = pt.DistanceTo(z);
        if (d < accuracy * 0.01) return z;

        pt = z;
      }
    }
    /// <summary>
    /// faceArea receives this face's area and adjacentArea the smallest adjacent face area. With no
    /// adjacent faces, adjacentArea stays double.MaxValue.
    /// </summary>
    private static void FaceAreaRatio(Mesh mesh, int face, ref double faceArea, ref double adjacentArea)
    {
      faceArea = ComputeFaceArea(mesh, face);
      var adjacentFaces = mesh.Faces.AdjacentFaces(face);

      adjacentArea = double.MaxValue;
      foreach (var x in adjacentFaces)
      {
        var aa = ComputeFaceArea(mesh, x);
        adjacentArea = Math.Min(adjacentArea, aa);
      }
    }
    /// <summary>
    /// Adds triangle ABC and, for quads, triangle BCD.
    /// </summary>
    private static double ComputeFaceArea(Mesh mesh, int face)
    {
      var f = mesh.Faces[face];
      var a1 = ComputeFaceArea(mesh.Vertices[f.A], mesh.Vertices[f.B], mesh.Vertices[f.C]);
      if (f.IsQuad)
        a1 += ComputeFaceArea(mesh.Vertices[f.B], mesh.Vertices[f.C], mesh.Vertices[f.D]);
      return a1;
    }
    /// <summary>
    /// Half the length of the cross product of two edges from a. For example, a = (0,0,0), b =
    /// (2,0,0) and c = (0,3,0) give a cross product of (0,0,6) and an area of 3.
    /// </summary>
    private static double ComputeFaceArea(Point3d a, Point3d b, Point3d c)
    {
      var v0 = b - a;
      var v1 = c - a;
      var cx = Math.Pow(v0.Y * v1.Z - v0.Z * v1.Y, 2.0);
      var cy = Math.Pow(v0.Z * v1.X - v0.X * v1.Z, 2.0);
      var cz = Math.Pow(v0.X * v1.Y - v0.Y * v1.X, 2.0);
      return 0.5 * Math.Sqrt(cx + cy + cz);
    }
    /// <summary>
    /// Vertices shared by several tinted faces are blended once per face, so overlays build up
    /// where tinted faces meet.
    /// </summary>
    private static void OverlayFaceColour(Mesh mesh, int faceIndex, Color colour)
    {
      var f = mesh.Faces[faceIndex];
      OverlayVertexColour(mesh, f.A, colour);
      OverlayVertexColour(mesh, f.B, colour);
      OverlayVertexColour(mesh, f.C, colour);
      if (f.IsQuad)
        OverlayVertexColour(mesh, f.D, colour);
    }
    private static void OverlayVertexColour(Mesh mesh, int vertexIndex, Color colour)
    {
      var initial = mesh.VertexColors[vertexIndex];
      colour = GH_GraphicsUtil.BlendColour(initial, colour);
      mesh.VertexColors[vertexIndex] = colour;
    }
    /// <summary>
    /// Scales each vertex colour by 0.5·(n·L)+0.5, which maps the dot product's range of -1 to 1
    /// onto 0 to 1, with light coming from (-1,1,1). A flat vertex with normal (0,0,1) gets a dot
    /// of about 0.577 and a factor of about 0.79.
    /// </summary>
    private static void ApplyShading(Mesh mesh)
    {
      var light = new Vector3d(-1.0, 1.0, 1.0);
      light.Unitize();
      for (int i = 0; i < mesh.Vertices.Count; i++)
      {
        var normal = (Vector3d)mesh.Normals[i];

        var colour = mesh.VertexColors[i];
        colour = GH_GraphicsUtil.ScaleColour(colour, 0.5 * (normal * light) + 0.5);
        mesh.VertexColors[i] = colour;
      }
    }

    #endregion

    #region Solution

    /// <summary>
    /// Empties the draw lists with the data, so stale contours and markers are not drawn.
    /// </summary>
    public override void ClearData()
    {
      base.ClearData();
      _contours.Clear();
      _peaks.Clear();
    }
    /// <summary>
    /// SolveInstance only appends to these lists. Clearing here means one solution's iterations all
    /// add to the same fresh lists, and nothing carries over from earlier solutions.
    /// </summary>
    protected override void BeforeSolveInstance()
    {
      _contours.Clear();
      _peaks.Clear();
    }
    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddRectangleParameter("Bounds", "B", "Landscape bounds", GH_ParamAccess.item);
      pManager.AddNumberParameter("Values", "V", "Landscape values", GH_ParamAccess.list);
      // The default of -1 asks SolveInstance to infer a square grid.
      pManager.AddIntegerParameter("Count", "N", "Number of samples along X direction", GH_ParamAccess.item, -1);
    }
    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddMeshParameter("Landscape", "L", "Landscaper mesh", GH_ParamAccess.item);
    }
    protected override void SolveInstance(IGH_DataAccess DA)
    {
      var frame = Rectangle3d.Unset;
      // Missing, invalid or zero-area rectangles leave the output empty without a message.
      if (!DA.GetData(0, ref frame)) return;
      if (!frame.IsValid) return;
      if (Math.Abs(frame.Area) < 1e-100) return;

      var values = new List<double>();
      if (!DA.GetDataList(1, values)) return;
      // A 2 × 2 grid is the smallest that forms a face.
      if (values.Count < 4) return;

      // Null values are not accepted, but are to be supported nonetheless
      var nulls = new List<IGH_Goo>();
      if (!DA.GetDataList(1, nulls)) return;
      for (int i = 0; i < nulls.Count; i++)
        if (nulls[i] == null)
          values[i] = double.NaN;

      var countX = 0;
      if (!DA.GetData(2, ref countX)) return;
      // A single column gives no faces.
      if (countX == 1) return;

      // For example, 100 values give countX = 10. With 50 values, √50 rounds to 7, 49 ≠ 50, and an
      // error is reported.
      if (countX < 0)
      {
        countX = Convert.ToInt32(Math.Sqrt(values.Count));
        if (countX * countX != values.Count)
        {
          AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "You must specify a valid value X count.");
          return;
        }
      }
      // Integer division; for example, 60 values with countX = 12 give countY = 5.
      var countY = values.Count / countX;
      if (countY * countX != values.Count)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "The number of values must be divisible by the count");
        return;
      }

      // countX-1 faces per row gives countX vertices per row. The grid covers the rectangle's
      // local X and Y ranges on WorldXY and is moved onto the rectangle's plane later.
      var mesh = Mesh.CreateFromPlane(Plane.WorldXY, frame.X, frame.Y, countX - 1, countY - 1);
      if (mesh.Vertices.Count != values.Count)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Base plane and value list do not line up");
        return;
      }

      // Remap landscape into smaller height ranges
      if (RemapLandscape)
      {
        // The domain starts inverted so the first valid value sets both ends. It is not increasing
        // when no value is valid or all are equal, and then nothing is remapped. For example,
        // values from 3 to 13 on a 20 × 40 rectangle map onto 0 to 5, so 8 becomes 2.5.
        var domain = new Interval(double.MaxValue, double.MinValue);
        var elevation = new Interval(0.0, 0.25 * Math.Min(frame.Width, frame.Height));

        foreach (var v in values)
        {
          if (!RhinoMath.IsValidDouble(v)) continue;
          domain.T0 = Math.Min(domain.T0, v);
          domain.T1 = Math.Max(domain.T1, v);
        }

        if (domain.IsIncreasing)
        {
          for (int i = 0; i < values.Count; i++)
          {
            var v = values[i];
            if (!RhinoMath.IsValidDouble(v)) continue;
            v = domain.NormalizedParameterAt(v);
            v = elevation.ParameterAt(v);
            values[i] = v;
          }
        }
      }
      var minValue = double.MaxValue;
      var maxValue = double.MinValue;
      // reduce marks the vertices to lift; remove collects the indices of invalid values.
      var reduce = new List<bool>(values.Count);
      var remove = new List<int>();
      for (int i = 0; i < values.Count; i++)
      {
        var v = values[i];
        if(!RhinoMath.IsValidDouble(v))
        {
          reduce.Add(false);
          remove.Add(i);
        }
        else
        {
          reduce.Add(true);
          minValue = Math.Min(minValue, v);
          maxValue = Math.Max(maxValue, v);
        }
      }

      for (int i = 0; i < values.Count; i++)
      {
        if (!reduce[i]) continue;
        var v = 0f;
        // Vertex coordinates are single precision, so values outside the float range are clamped.
        // For example, 1e40 becomes float.MaxValue.
        if (values[i] < float.MinValue)
          v = float.MinValue;
        else if (values[i] > float.MaxValue)
          v = float.MaxValue;
        else
          v = Convert.ToSingle(values[i]);
        var p = mesh.Vertices[i];
        p.Z += v;
        mesh.Vertices[i] = p;
      }
      // Removal happens after lifting so vertex indices still match value indices during the loop
      // above.
      if (remove.Count > 0)
        mesh.Vertices.Remove(remove, true);

      // Heights changed, so the normals used by colouring and shading are rebuilt.
      mesh.Normals.Clear();
      mesh.FaceNormals.Clear();
      mesh.Normals.ComputeNormals();
      mesh.FaceNormals.ComputeFaceNormals();

      switch (MeshColourMode)
      {
        case ColourMode.Elevation:
          SetHeightColours(mesh);
          break;
        case ColourMode.Basins:
          // The plane transform is passed in so peak markers land where the mesh will be after it
          // moves.
          SetBasinColours_Quick(mesh, Transform.PlaneToPlane(Plane.WorldXY, frame.Plane));
          break;
        case ColourMode.Features:
          SetFeatureColours(mesh);
          break;
        case ColourMode.Slope:
          SetSlopeColours(mesh);
          break;
        case ColourMode.Direction:
          SetDirectionColours(mesh);
          break;
      }
      // Happens after colouring, which handles quads itself.
      mesh.Faces.ConvertQuadsToTriangles();

      mesh.Transform(Transform.PlaneToPlane(Plane.WorldXY, frame.Plane));

      // Contours are cut after the transform so they share the mesh's final position.
      AddContours(mesh, frame);

      DA.SetData(0, mesh);
    }

    #endregion

    #region Draw

    /// <summary>
    /// Draws black contours and peak markers on top of the base preview, unless the component is
    /// locked or hidden.
    /// </summary>
    public override void DrawViewportWires(IGH_PreviewArgs args)
    {
      base.DrawViewportWires(args);
      if (Locked) return;
      if (Hidden) return;

      foreach(var p in _contours)
      {
        if (p == null) continue;
        args.Display.DrawPolyline(p, System.Drawing.Color.Black, 1);
      }

      foreach (var p in _peaks)
        args.Display.DrawMarker(p, Vector3d.ZAxis, System.Drawing.Color.Black);
    }
    public override void AppendRenderGeometry(GH_RenderArgs args)
    {
      base.AppendRenderGeometry(args);
    }

    #endregion
  }
}
