/*
 * Computes volume, centroid and inertia figures for a closed Brep or mesh and writes them to seven
 * outputs. BrepVolume and MeshVolume do the same work for their own geometry type and share the
 * output indices 0 to 6 fixed by RegisterOutputParams. Either method can fill the outputs, but
 * adding an output means updating both. An open input only raises a warning, and its figures are
 * still computed.
 */
using System;
using System.Drawing;

using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

using Rhino.Geometry;

namespace SurfaceComponents.AnalysisComponents
{
  public partial class Component_VolumeMoments : GH_Component
  {
    public Component_VolumeMoments()
      : base("Volume Moments", "VMoments", "Solve volume properties for closed breps and meshes.", "Surface", "Analysis") { }

    protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
    {
      // The input is generic geometry, so both Breps and meshes can arrive here.
      pManager.AddGeometryParameter("Geometry", "G", "Closed brep or mesh for volume computation", GH_ParamAccess.item);
    }

    protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
    {
      pManager.AddNumberParameter("Volume", "V", "Volume of geometry", GH_ParamAccess.item);
      pManager.AddPointParameter("Centroid", "C", "Volume centroid of geometry", GH_ParamAccess.item);
      pManager.AddVectorParameter("Inertia", "I", "Moments of inertia around the centroid", GH_ParamAccess.item);
      pManager.AddVectorParameter("Inertia (error)", "I±", "Errors on Moments of inertia", GH_ParamAccess.item);
      pManager.AddVectorParameter("Secondary", "S", "Secondary moments of inertia around the centroid", GH_ParamAccess.item);
      pManager.AddVectorParameter("Secondary (error)", "S±", "Errors on Secondary moments", GH_ParamAccess.item);
      pManager.AddVectorParameter("Gyration", "G", "Radii of gyration", GH_ParamAccess.item);
    }

    /// <summary>
    /// A null Brep returns without any message and leaves the outputs empty.
    /// </summary>
    void BrepVolume(Brep brep, IGH_DataAccess DA)
    {
      if (brep == null) return;

      // Open Breps still go on to Compute; the warning only flags that their volume figures may
      // not be meaningful.
      if (!brep.IsSolid)
        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Brep is not closed, volume results are not to be trusted");

      // Example: a closed 1 x 1 x 1 box with one corner at the origin gives Volume 1 and Centroid
      // (0.5, 0.5, 0.5).
      VolumeMassProperties P = VolumeMassProperties.Compute(brep);

      // When Compute returns null, every output stays empty and only the error is shown.
      if (P == null)
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Brep volume mass properties could not be solved.");
      else
      {
        DA.SetData(0, P.Volume);
        DA.SetData(1, P.Centroid);
        DA.SetData(2, P.CentroidCoordinatesMomentsOfInertia);
        DA.SetData(3, P.CentroidCoordinatesMomentsOfInertiaError);
        DA.SetData(4, P.CentroidCoordinatesSecondMoments);
        DA.SetData(5, P.CentroidCoordinatesSecondMomentsError);
        DA.SetData(6, P.CentroidCoordinatesRadiiOfGyration);
      }
    }

    /// <summary>
    /// This follows the same steps as BrepVolume, but closure is judged with Mesh.IsClosed and
    /// Compute takes the mesh overload.
    /// </summary>
    void MeshVolume(Mesh mesh, IGH_DataAccess DA)
    {
      if (mesh == null) return;

      if (!mesh.IsClosed)
        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Mesh is not closed, volume results are not to be trusted");

      VolumeMassProperties P = VolumeMassProperties.Compute(mesh);

      // As with Breps, a null result leaves all seven outputs empty.
      if (P == null)
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Mesh volume mass properties could not be solved.");
      else
      {
        DA.SetData(0, P.Volume);
        DA.SetData(1, P.Centroid);
        DA.SetData(2, P.CentroidCoordinatesMomentsOfInertia);
        DA.SetData(3, P.CentroidCoordinatesMomentsOfInertiaError);
        DA.SetData(4, P.CentroidCoordinatesSecondMoments);
        DA.SetData(5, P.CentroidCoordinatesSecondMomentsError);
        DA.SetData(6, P.CentroidCoordinatesRadiiOfGyration);
      }
    }

    public override GH_Exposure Exposure { get { return GH_Exposure.tertiary | GH_Exposure.obscure; } }

    public override Guid ComponentGuid
    {
      get { return new Guid("{4B5F79E1-C2B3-4b9c-B97D-470145A3CA74}"); }
    }

    protected override System.Drawing.Bitmap Icon { get { return global::SurfaceComponents.Resources.VolumeMoments_24x24; } }
  }
}
