/*
 * Intersects two meshes and outputs the intersection curves, using one of two RhinoCommon
 * algorithms chosen from the component's context menu. The fast algorithm returns loose line
 * segments that are joined into curves; the legacy accurate algorithm returns polylines directly.
 * The choice is kept in m_useMeshMeshFast, which the menu toggles and which Write and Read store
 * with the document.
 */
using System;
using System.Collections.Generic;
using Grasshopper.Kernel;
using Rhino;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;

namespace SurfaceComponents.MeshComponents
{
  public class Component_MeshMeshIntersect : GH_Component
  {
    /// <summary>
    /// New components start with the fast algorithm; Read may change this when a saved document is
    /// loaded.
    /// </summary>
    private bool m_useMeshMeshFast = true;

    public Component_MeshMeshIntersect()
      : base("Mesh | Mesh", "MMX", "Mesh Mesh intersection", "Intersect", "Physical")
    { }

    public override Guid ComponentGuid => new Guid("{21B6A605-9568-4bf8-ACC1-631565D609D7}");

    protected override System.Drawing.Bitmap Icon => Resources.MeshMeshIntersect_24x24;

    public override GH_Exposure Exposure => GH_Exposure.tertiary;

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddMeshParameter("Mesh A", "A", "First mesh", GH_ParamAccess.item);
      pManager.AddMeshParameter("Mesh B", "B", "Second mesh", GH_ParamAccess.item);
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddCurveParameter("Intersections", "X", "Intersection polylines", GH_ParamAccess.list);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      // The label is set only on the first iteration, so once per solution, and reads Legacy only
      // when the accurate algorithm is in use.
      if (DA.Iteration == 0) { Message = m_useMeshMeshFast ? null : "Legacy"; }

      Mesh meshA = null, meshB = null;
      if (!DA.GetData(0, ref meshA)) { return; }
      if (!DA.GetData(1, ref meshB)) { return; }
      if (meshA == null || meshB == null) { return; }

      if (m_useMeshMeshFast)
      {
        Line[] lines = Intersection.MeshMeshFast(meshA, meshB);
        if (lines != null)
        {
          // join the resulting segments that belong to the
          // same intersection curve together
          var crv_list = new List<Curve>();
          foreach (var ln in lines) { crv_list.Add(new LineCurve(ln)); }
          // Passing false for preserving direction lets segments be reversed as needed, so
          // touching ends join within document tolerance.
          var crv = Curve.JoinCurves(crv_list, DocumentTolerance(), false);
          DA.SetDataList(0, crv);
        }
      }
      else
      {
        Polyline[] crv = Intersection.MeshMeshAccurate(meshA, meshB, DocumentTolerance());
        DA.SetDataList(0, crv);
      }
    }

    protected override void AppendAdditionalComponentMenuItems(System.Windows.Forms.ToolStripDropDown menu)
    {
      base.AppendAdditionalComponentMenuItems(menu);
      Menu_AppendItem(menu, "Use new algorithm", Menu_MeshMeshFastClicked, true, m_useMeshMeshFast ? true : false);
    }

    private void Menu_MeshMeshFastClicked(object sender, EventArgs e)
    {
      m_useMeshMeshFast = !m_useMeshMeshFast;
      // Expiring the solution recomputes the output with the newly chosen algorithm.
      ExpireSolution(true);
    }

    public override bool Write(GH_IO.Serialization.GH_IWriter writer)
    {
      // Only a true value is written to the file.
      if (m_useMeshMeshFast) { writer.SetBoolean("UseMeshMeshFast", m_useMeshMeshFast); }
      return base.Write(writer);
    }

    public override bool Read(GH_IO.Serialization.GH_IReader reader)
    {
      // Because the flag starts from false before reading, a document that lacks the key loads
      // with the legacy algorithm, and this includes one saved with the legacy choice.
      m_useMeshMeshFast = false;
      reader.TryGetBoolean("UseMeshMeshFast", ref m_useMeshMeshFast);
      return base.Read(reader);
    }
  }
}
