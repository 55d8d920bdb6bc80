using System;
using System.Collections.Generic;
using System.Drawing;
using Rhino;
using Rhino.Display;
using Rhino.Geometry;
using Rhino.DocObjects;

namespace Commands.Commands
{
  /// <summary>
  /// Display conduit that draws primary and secondary highlight lines and the wires of offset
  /// meshes over the viewport.
  /// </summary>
  internal class HilightMesh : DisplayConduit
  {
    readonly List<Line> m_lines = new List<Line>();
    readonly List<Line> m_secondary_lines = new List<Line>();
    List<Mesh> m_positive_offset_meshes;
    List<Mesh> m_negative_offset_meshes;
    Vector3d m_last_camera_z_dir = Vector3d.Unset;
    Color m_primary_hilight_color = Color.Yellow;
    readonly Color m_secondary_hilight_color = Color.Coral;

    /// <summary>
    /// If not null, this function delegate will be called to regenerate
    /// the hilight lines.  This should be called if you are tracking a
    /// view manipulation and feel the need to compute the display points
    /// from new view vector, then set AutomaticUpdateTime to non-zero,
    /// thus reducing the visible lag time.
    /// </summary>
    public Action UpdateFunction { get; set; }

    int m_update_counter;
    int m_refresh_count;

    /// <summary>
    /// If non-zero, used as the delay time when checking whether a view has
    /// been manipulated.  If zero, this conduit will call
    /// UpdateFunction whenever the drawing conduit pipeline
    /// runs, which is recommended for debugging only.
    /// </summary>
    public void SetRefresh(long milleSecs)
    {
      // This turns milliseconds into a count of overlay draws at two per second. For example, 1500
      // ms gives 3 and 400 ms gives 0 after truncation. A count of 0 runs the update on every
      // camera change.
      double count = milleSecs / 1000.0 * 2.0;
      m_refresh_count = (int)count;
    }

    /// <summary>
    /// Set meshes used for the mesh wire hilight display.
    /// </summary>
    /// <param name="offsetMeshes">A copy of the meshes to be used for
    /// drawing should be supplied.</param>
    /// <param name="bPositive">True for positive offsets, false for
    /// negative offsets</param>
    public void SetHiLightMeshes(List<Mesh> offsetMeshes, bool bPositive)
    {
      // The list is kept by reference, so later changes the caller makes to it show up in the
      // drawing.
      if (bPositive)
        m_positive_offset_meshes = offsetMeshes;
      else
        m_negative_offset_meshes = offsetMeshes;
    }

    /// <summary>
    /// Set color for hilighted drawing.
    /// </summary>
    /// <param name="color"></param>
    public void SetHilightColor(Color color)
    {
      m_primary_hilight_color = color;
    }

    /// <summary>
    /// Make drawing lines in m_lines.
    /// </summary>
    /// <param name="mesharray">array of mesh</param>
    /// <param name="faceIdxArray">array of face index</param>
    /// <param name="bBorderOnly">True if only apparent border line.</param>
    public void MakeFaceLines(List<ObjRef> mesharray, List<List<int>> faceIdxArray, bool bBorderOnly)
    {
      m_lines.Clear();
      int count = mesharray.Count;
      // When the counts differ, the method returns with the primary lines already emptied.
      if (count != faceIdxArray.Count)
        return;
      // This turns off the per-mesh clear so lines from all meshes accumulate. It is turned back
      // on afterwards.
      m_clear_lines = false;
      for (int i = 0; i < count; i++)
      {
        Mesh mesh = mesharray[i].Mesh();
        if (null != mesh)
          MakeFaceLines(mesh, faceIdxArray[i], bBorderOnly);
      }
      m_clear_lines = true;
    }

    /// <summary>
    /// Make drawing lines and add to m_lines.
    /// </summary>
    /// <param name="mesh">mesh to get face and lines from</param>
    /// <param name="faceIdxArray">array of face index</param>
    /// <param name="bBorderOnly">True if only apparent border line.</param>
    public void MakeFaceLines(Mesh mesh, List<int> faceIdxArray, bool bBorderOnly)
    {
      // A direct call to this overload replaces the primary lines instead of adding to them.
      if (m_clear_lines)
        m_lines.Clear();
      if (null == mesh)
        return;
      // The list must be sorted for the BinarySearch below. It is sorted in place, which changes
      // the caller's list.
      faceIdxArray.Sort();
      int count = faceIdxArray.Count;
      int mcnt = mesh.Faces.Count;
      for (int i = 0; i < count; i++)
      {
        // Face indices outside 0..Faces.Count-1 are skipped without notice.
        if (faceIdxArray[i] < 0 || mcnt <= faceIdxArray[i])
          continue;
        if (!bBorderOnly)
        {
          MeshFace mf = mesh.Faces[faceIdxArray[i]];
          // prevent lines with same start and end point
          for (int j = 0; j < (mf.IsQuad?4:3); j++)
          {
            Point3d p1 = mesh.Vertices[mf[j]];
            Point3d p2;
            // This is the closing edge back to vertex 0: index 3 on a quad, 2 on a triangle.
            if (j == 3 || (j == 2 && !mf.IsQuad))
              p2 = mesh.Vertices[mf[0]];
            else
              p2 = mesh.Vertices[mf[j + 1]];
            // This drops zero-length edges, for example where a face repeats a vertex.
            if (p1 == p2)
              continue;
            m_lines.Add(new Line(p1, p2));
          }
        }
        else
        {
          int[] edges = mesh.TopologyEdges.GetEdgesForFace(faceIdxArray[i]);
          for (int j = 0; j < edges.Length; j++)
          {
            int[] faces = mesh.TopologyEdges.GetConnectedFaces(edges[j]);
            // An edge with only one connected face lies on the mesh border.
            if (faces.Length == 1) //border
              m_lines.Add(mesh.TopologyEdges.EdgeLine(edges[j]));
            else
            {
              // An interior edge is drawn once for each neighbouring face that is not selected.
              // The selected face itself is found by the search and skipped.
              for (int k = 0; k < faces.Length; k++)
              {
                if (0 <= faceIdxArray.BinarySearch(faces[k]))
                  continue;
                m_lines.Add(mesh.TopologyEdges.EdgeLine(edges[j]));
              }
            }
          }
        }
      }
    }
    bool m_clear_lines = true;
    /// <summary>
    /// Primary hilight lines.
    /// </summary>
    public List<Line> Lines { get { return m_lines; } }

    /// <summary>
    /// Make drawing lines.
    /// </summary>
    /// <param name="mesh">mesh to get edge lines from</param>
    /// <param name="edgeIdxArray">array of edge index</param>
    /// <param name="bPrimary">True to add to primary hilight lines.</param>
    public void MakeEdgeLines(Mesh mesh, List<int> edgeIdxArray, bool bPrimary)
    {
      // Only the target list is cleared, so primary and secondary lines can be built separately.
      if (bPrimary)
        m_lines.Clear();
      else
        m_secondary_lines.Clear();
      if (null == mesh)
        return;
      int i;
      int count = edgeIdxArray.Count;
      int m = mesh.TopologyEdges.Count;
      for (i = 0; i < count; i++)
      {
        // Edge indices outside the topology edge range are skipped.
        if (edgeIdxArray[i] < 0 || m <= edgeIdxArray[i])
          continue;
        if (bPrimary)
          m_lines.Add(mesh.TopologyEdges.EdgeLine(edgeIdxArray[i]));
        else
          m_secondary_lines.Add(mesh.TopologyEdges.EdgeLine(edgeIdxArray[i]));
      }
    }

    protected override void DrawOverlay(DrawEventArgs e)
    {
      // The counter advances on every draw and is reset only when the update actually runs.
      m_update_counter++;
      var updateFunction = UpdateFunction;
      if (null != updateFunction)
      {
        // Only update when the camera Z vector changes.
        var current_camera_z_dir = e.RhinoDoc.Views.ActiveView.ActiveViewport.CameraZ;
        // The update runs only when the camera direction has changed and enough draws have passed
        // since the last update.
        if (current_camera_z_dir != m_last_camera_z_dir)
        {
          m_last_camera_z_dir = current_camera_z_dir;
          if (m_refresh_count <= m_update_counter)
          {
            m_update_counter = 0;
            updateFunction();
          }
        }
      }
      // Primary lines and both sets of offset mesh wires share the primary color. Only the
      // secondary lines use the fixed coral color.
      e.Display.DrawLines(m_lines, m_primary_hilight_color);
      e.Display.DrawLines(m_secondary_lines, m_secondary_hilight_color);
      int count;
      if (null != m_positive_offset_meshes)
      {
        count = m_positive_offset_meshes.Count;
        for (int i = 0; i < count; i++)
          e.Display.DrawMeshWires(m_positive_offset_meshes[i], m_primary_hilight_color);
      }
      if (null != m_negative_offset_meshes)
      {
        count = m_negative_offset_meshes.Count;
        for (int i = 0; i < count; i++)
          e.Display.DrawMeshWires(m_negative_offset_meshes[i], m_primary_hilight_color);
      }
    }
  }
}
