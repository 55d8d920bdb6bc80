using System.Collections.Generic;
using System.Drawing;

using Rhino.Collections;
using Rhino.Geometry;
using Rhino.Display;

using Grasshopper.Kernel.Types;

namespace Grasshopper.Kernel
{
  /// <summary>Provides methods to draw preview geometry in the Rhino active view.<para/>
  /// Use this utility to display native Rhino geometry outside the normal preview pipeline.
  /// </summary>
  public sealed class GH_PreviewUtil : System.IDisposable
  {
    BoundingBox m_box = BoundingBox.Empty;

    Point3dList m_points;
    List<Line> m_lines, m_vectors;
    List<Plane> m_planes;
    List<Curve> m_curves;
    List<Mesh> m_meshes;

    Color m_colour = Color.DarkBlue;
    bool m_enabled;

    bool m_disposed;

    /// <summary>
    /// Initializes a new instance of the <see cref="GH_PreviewUtil">GH_PreviewUtil</see> class.
    /// </summary>
    public GH_PreviewUtil()
    {
      this.Enabled = true;
    }
    /// <summary>
    /// Initializes a new instance of the <see cref="GH_PreviewUtil">GH_PreviewUtil</see> class with the specified state.
    /// </summary>
    /// <param name="enable">If True, pipeline event handlers will be bound immediately.</param>
    public GH_PreviewUtil(bool enable)
    {
      this.Enabled = enable;
    }

    /// <summary>Gets or sets whether geometry should be drawn or not.</summary>
    public bool Enabled
    {
      get { return m_enabled; }
      set
      {
        // After disposal the flag is forced off and the pipeline is never re-bound, so a disposed
        // instance cannot start drawing again.
        if (m_disposed)
        {
          m_enabled = false;
          return;
        }

        // Returning early on an unchanged value keeps the handlers from being subscribed twice,
        // which would draw everything twice, or unsubscribed when they were never bound.
        if (m_enabled == value) return;

        m_enabled = value;
        if (m_enabled)
        {
          // These are static pipeline events, so while enabled the pipeline holds a reference to
          // this instance. Disable or dispose it to release it.
          DisplayPipeline.CalculateBoundingBox += this.CalculateBoundingBox;
          DisplayPipeline.PostDrawObjects += this.PostDrawObjects;
        }
        else
        {
          DisplayPipeline.CalculateBoundingBox -= this.CalculateBoundingBox;
          DisplayPipeline.PostDrawObjects -= this.PostDrawObjects;
        }
      }
    }
    /// <summary>
    /// Redraw the active viewport.
    /// </summary>
    public void Redraw()
    {
      Instances.ActiveRhinoDoc.Views.Redraw();
    }

    /// <summary>Gets or sets the colour that will be used to draw the geometry.</summary>
    public Color WireColour
    {
      get { return m_colour; }
      set { m_colour = value; }
    }

    /// <summary>Clears the preview geometry dictionary.<para/>
    /// You may still want to call Redraw afterwards.
    /// </summary>
    public void Clear()
    {
      // An empty box makes CalculateBoundingBox skip inclusion until geometry is added again.
      m_box = BoundingBox.Empty;
      m_points = null;
      m_lines = null;
      m_vectors = null;
      m_planes = null;
      m_curves = null;
      m_meshes = null;
    }

    /// <summary>
    /// Adds an arbitrary point to the preview.
    /// </summary>
    /// <param name="point">Point to be added.</param>
    public void AddPoint(Point3d point)
    {
      if (m_disposed) return;
      if (!point.IsValid) return;
      // Every collection is created lazily on first add. Null means that kind of geometry is
      // absent, and the draw pass skips it.
      if (m_points == null) m_points = new Point3dList(100);
      m_points.Add(point);
      m_box.Union(point);
    }
    /// <summary>
    /// Adds an arbitrary line to the preview.
    /// </summary>
    /// <param name="line">Line to be added.</param>
    public void AddLine(Line line)
    {
      if (m_disposed) return;
      if (!line.IsValid) return;
      if (m_lines == null) m_lines = new List<Line>(100);
      m_lines.Add(line);
      m_box.Union(line.BoundingBox);
    }
    /// <summary>
    /// Adds an arbitrary line to the preview that will be drawn as a vector.
    /// </summary>
    /// <param name="vector">Line to be added. Make sure the Direction of this Line is not zero.</param>
    public void AddVector(Line vector)
    {
      if (m_disposed) return;
      if (!vector.IsValid) return;
      if (m_vectors == null) m_vectors = new List<Line>(100);
      m_vectors.Add(vector);
      m_box.Union(vector.BoundingBox);
    }
    /// <summary>
    /// Adds an arbitrary plane to the preview.
    /// </summary>
    /// <param name="plane">Plane to be added.</param>
    public void AddPlane(Plane plane)
    {
      if (m_disposed) return;
      if (!plane.IsValid) return;
      if (m_planes == null) m_planes = new List<Plane>(100);
      m_planes.Add(plane);
      // A plane is unbounded, so only a 20 by 20 patch around its origin (-10 to +10 on each axis)
      // contributes to the view extents.
      m_box.Union(new BoundingBox(plane.PointAt(-10, -10), plane.PointAt(10, 10)));
    }
    /// <summary>
    /// Adds an arbitrary curve to the preview.
    /// </summary>
    /// <param name="curve">Curve to be added.</param>
    public void AddCurve(Curve curve)
    {
      if (m_disposed) return;
      if (curve == null) return;
      if (!curve.IsValid) return;
      if (m_curves == null) m_curves = new List<Curve>(100);
      // Curves and meshes are stored as duplicates, so later edits to the caller's object do not
      // change the preview.
      m_curves.Add(curve.DuplicateCurve());
      m_box.Union(curve.GetBoundingBox(false));
    }
    /// <summary>
    /// Adds an arbitrary brep to the preview.<para/>
    /// The brep will be decomposed in edge curves and vertex points.
    /// </summary>
    /// <param name="brep">Brep to be added.</param>
    public void AddBrep(Brep brep)
    {
      if (m_disposed) return;
      if (brep == null) return;
      if (!brep.IsValid) return;
      if (m_curves == null) m_curves = new List<Curve>(100);
      // Only the edge curves are kept. The brep itself is not stored, so faces are never drawn.
      m_curves.AddRange(brep.DuplicateEdgeCurves());
      m_box.Union(brep.GetBoundingBox(false));
    }
    /// <summary>
    /// Adds an arbitrary box to the preview.<para/>
    /// The box will be decomposed in 12 lines.
    /// </summary>
    /// <param name="box">Box to be added.</param>
    public void AddBox(Box box)
    {
      if (m_disposed) return;
      if (!box.IsValid) return;
      // The corners are split into two rings of four, 0-3 and 4-7. The first and last groups of
      // lines close each ring, and the middle group joins corner i to corner i+4.
      Point3d[] corners = box.GetCorners();
      AddLine(new Line(corners[0], corners[1]));
      AddLine(new Line(corners[1], corners[2]));
      AddLine(new Line(corners[2], corners[3]));
      AddLine(new Line(corners[3], corners[0]));

      AddLine(new Line(corners[0], corners[4]));
      AddLine(new Line(corners[1], corners[5]));
      AddLine(new Line(corners[2], corners[6]));
      AddLine(new Line(corners[3], corners[7]));

      AddLine(new Line(corners[4], corners[5]));
      AddLine(new Line(corners[5], corners[6]));
      AddLine(new Line(corners[6], corners[7]));
      AddLine(new Line(corners[7], corners[4]));

      // Each AddLine has already grown the box. This union covers the box as a whole.
      m_box.Union(box.BoundingBox);
    }
    /// <summary>
    /// Adds an arbitrary mesh to the preview.
    /// </summary>
    /// <param name="mesh">Mesh to be added.</param>
    public void AddMesh(Mesh mesh)
    {
      if (m_disposed) return;
      if (mesh == null) return;
      if (!mesh.IsValid) return;
      if (m_meshes == null) m_meshes = new List<Mesh>(100);
      m_meshes.Add(mesh.DuplicateMesh());
      // When the accumulated box is still empty, it is replaced outright by the mesh box.
      if (m_box.IsValid) m_box.Union(mesh.GetBoundingBox(false));
      else m_box = mesh.GetBoundingBox(false);
    }

    void CalculateBoundingBox(object sender, CalculateBoundingBoxEventArgs e)
    {
      if (m_disposed) return;

      if (!m_enabled) return;
      // Including an invalid box would distort the zoom-extents calculation, so nothing is
      // contributed until something has been added.
      if (!m_box.IsValid) return;

      e.IncludeBoundingBox(m_box);
    }
    void PostDrawObjects(object sender, DrawEventArgs e)
    {
      if (m_disposed) return;
      if (!m_enabled) return;

      // Drawing order decides overlap: points first, then arrows, planes, lines, curves and mesh
      // wires on top. Planes use their own styling rather than WireColour.
      if (m_points != null)
        e.Display.DrawPoints(m_points, CentralSettings.PreviewPointStyle, 5, m_colour);

      if (m_vectors != null)
        e.Display.DrawArrows(m_vectors, m_colour);

      if (m_planes != null)
        for (int i = 0; i < m_planes.Count; i++)
          GH_Plane.DrawPlane(e.Display, m_planes[i]);

      if (m_lines != null)
        e.Display.DrawLines(m_lines, m_colour, 1);

      if (m_curves != null)
        for (int i = 0; i < m_curves.Count; i++)
          e.Display.DrawCurve(m_curves[i], m_colour, 1);

      if (m_meshes != null)
        for (int i = 0; i < m_meshes.Count; i++)
          e.Display.DrawMeshWires(m_meshes[i], m_colour, 1);
    }

    void Dispose(bool disposing)
    {
      // Unbinding and clearing happen only on the first call. The flag is set afterwards so that
      // Enabled = false still runs its unsubscribe branch.
      if (!m_disposed)
        if (disposing)
        {
          Enabled = false;
          Clear();
        }
      m_disposed = true;

      // The redraw removes geometry that was on screen before disposal.
      this.Redraw();
    }
    /// <summary>
    /// Immediately frees any resources bound by this class. You may no longer call this object's methods after calling Dispose.
    /// </summary>
    public void Dispose()
    {
      Dispose(true);
      // No finalizer is declared here, so this call has no effect on this class.
      System.GC.SuppressFinalize(this);
    }
  }
}
