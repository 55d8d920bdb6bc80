/*
 * Computes volume, centroid and inertia figures for a solid Brep and writes them to seven outputs
 * in registration order. SolveInstance rejects open Breps with a warning before computing, so an
 * open input leaves every output empty. Hidden exposure keeps it off the toolbar.
 */
using System;
using System.Drawing;

using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

using Rhino.Geometry;

namespace SurfaceComponents.AnalysisComponents
{
  public class Component_BRepVolumeMoments_OBSOLETE : GH_Component
  {
    public Component_BRepVolumeMoments_OBSOLETE()
      : base("Brep Volume Moments", "VMoments", "Solve Brep volume moments.", "Surface", "Analysis") { }

    protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
    {
      pManager.AddBrepParameter("Brep", "B", "Base Brep", GH_ParamAccess.item);
    }

    protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
    {
      // Output indices 0 to 6 in SolveInstance follow this registration order and must stay in
      // step with the SetData calls.
      pManager.AddNumberParameter("Volume", "V", "Volume of Brep", GH_ParamAccess.item);
      pManager.AddPointParameter("Centroid", "C", "Volume centroid of Brep", GH_ParamAccess.item);
      pManager.AddVectorParameter("Inertia", "I", "Moments of inertia around the centroid", GH_ParamAccess.item);
      pManager.AddVectorParameter("Inertia (error)", "I±", "Errors on Moments of inertia", GH_ParamAccess.item);
      pManager.AddVectorParameter("Secondary", "S", "Secondary moments of inertia around the centroid", GH_ParamAccess.item);
      pManager.AddVectorParameter("Secondary (error)", "S±", "Errors on Secondary moments", GH_ParamAccess.item);
      pManager.AddVectorParameter("Gyration", "G", "Radii of gyration", GH_ParamAccess.item);
    }
    protected override void SolveInstance(IGH_DataAccess DA)
    {
      Brep B = null;
      if (!DA.GetData(0, ref B))
        return;

      // Open Breps stop here instead of producing volume figures that would not be valid.
      if (!B.IsSolid)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Brep geometry is not solid. It has no volumetric properties.");
        return;
      }

      VolumeMassProperties P = VolumeMassProperties.Compute(B);

      // Compute returns null when the properties can't be solved. In that case every output stays
      // empty and only the error is shown.
      if (P == null)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Brep volume mass properties could not be solved.");
        return;
      }

      DA.SetData(0, P.Volume);
      DA.SetData(1, P.Centroid);
      // These vectors and their error vectors hold one value per axis (X, Y, Z), measured in
      // coordinates centred on the centroid rather than on the world origin.
      DA.SetData(2, P.CentroidCoordinatesMomentsOfInertia);
      DA.SetData(3, P.CentroidCoordinatesMomentsOfInertiaError);
      DA.SetData(4, P.CentroidCoordinatesSecondMoments);
      DA.SetData(5, P.CentroidCoordinatesSecondMomentsError);
      DA.SetData(6, P.CentroidCoordinatesRadiiOfGyration);
    }

    public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }

    public override Guid ComponentGuid
    {
      get { return new Guid("{FFDFCFC5-3933-4c38-B680-8BB530E243FF}"); }
    }

    protected override System.Drawing.Bitmap Icon { get { return global::SurfaceComponents.Resources.VolumeMoments_24x24; } }
  }
}
