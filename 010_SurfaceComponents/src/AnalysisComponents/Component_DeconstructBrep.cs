using System;
using System.Collections.Generic;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;

namespace SurfaceComponents.AnalysisComponents
{
  /// <summary>
  /// Component to Deconstruct a Brep into its constituent parts
  /// </summary>
  public class Component_DeconstructBrep : GH_Component
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="Component_DeconstructBrep"/> class.
    /// </summary>
    public Component_DeconstructBrep()
      : base("Deconstruct Brep", "DeBrep", "Deconstruct a brep into its constituent parts.", "Surface", "Analysis")
    {
    }

    /// <summary>
    /// Adds input params.
    /// </summary>
    /// <param name="pManager"></param>
    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddBrepParameter("Brep", "B", "Base Brep", GH_ParamAccess.item);
    }

    /// <summary>
    /// Adds output params.
    /// </summary>
    /// <param name="pManager"></param>
    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddSurfaceParameter("Faces", "F", "Faces of Brep", GH_ParamAccess.list);
      pManager.AddCurveParameter("Edges", "E", "Edges of Brep", GH_ParamAccess.list);
      pManager.AddPointParameter("Vertices", "V", "Vertices of Brep", GH_ParamAccess.list);
    }

    /// <summary> 
    /// Performs the actual component computation.
    /// </summary>
    /// <param name="iData">Data Access object.</param>
    protected override void SolveInstance(IGH_DataAccess iData)
    {
      // GetData returns false when no brep arrives, so brep is never null after that check.
      Brep brep = null;  // No invalid values for a reference object

      if (!iData.GetData(0, ref brep)) { return; }

      // Extract faces by duplicating them
      List<GH_Brep> faces = new List<GH_Brep>();
      // Each face is duplicated as a separate brep. Passing false to DuplicateFace leaves out mesh
      // data.
      for (int i = 0; i <= brep.Faces.Count - 1; i++)
        faces.Add(new GH_Brep(brep.Faces[i].DuplicateFace(false)));
      // The faces are wrapped in GH_Brep because a trimmed face needs brep form to keep its trims.
      iData.SetDataList(0, faces);

      // Extract edges by dulicating them
      Curve[] edges = brep.DuplicateEdgeCurves();
      iData.SetDataList(1, edges);

      // Extract vertices by duplicating them
      Point3d[] vertices = brep.DuplicateVertices();
      // The vertex list has its own order and count, so it need not match the edge ends one to
      // one.
      iData.SetDataList(2, vertices);
    }
    public override GH_Exposure Exposure => GH_Exposure.secondary;
    /// <summary>
    /// This GUID identifies the component in saved files, so it must stay fixed.
    /// </summary>
    public override Guid ComponentGuid => new Guid("{8D372BDC-9800-45e9-8A26-6E33C5253E21}");
    protected override System.Drawing.Bitmap Icon => Resources.BRepExplode_24x24;
  }
}
