using System;
using System.Linq;

using Grasshopper.Kernel;
using Rhino.Geometry;

namespace SurfaceComponents.AnalysisComponents
{
    /// <summary>
    /// Represents a component that evaluates the gaussian and mean curvature of a surface at parameter points.
    /// </summary>
    public class Component_SurfaceCurvature : GH_Component
    {
      /// <summary>
      /// Initializes a new instance of the <see cref="T:Component_SurfaceCurvature" /> class.
      /// </summary>
      public Component_SurfaceCurvature()
          : base("Surface Curvature", "Curvature", "Evaluate the surface curvature at a {uv} coordinate.", "Surface", "Analysis")
      { }

      /// <summary>
      /// Registers all the input parameters for this component.
      /// </summary>
      /// <param name="pManager">The manager to register the input params to.</param>
      /// <seealso cref="M:Grasshopper.Kernel.GH_Component.RegisterInputParams(Grasshopper.Kernel.GH_InputParamManager)"/>
      protected override void RegisterInputParams (GH_InputParamManager pManager)
      {
         pManager.AddSurfaceParameter("Surface", "S", "Base surface", GH_ParamAccess.item);
         pManager.AddPointParameter("Point", "uv", "{uv} coordinate to evaluate", GH_ParamAccess.item);
         // The uv point is only a parameter pair, so hiding it keeps a raw {uv} coordinate from
         // being drawn as a point in world space.
         pManager.HideParameter(1);
      }

      /// <summary>
      /// Registers all the output parameters for this component.
      /// </summary>
      /// <param name="pManager">The manager to register the output params to.</param>
      protected override void RegisterOutputParams (GH_OutputParamManager pManager)
      {
         pManager.AddPlaneParameter("Frame", "F", "Surface frame at {uv} coordinate", GH_ParamAccess.item);
         pManager.AddNumberParameter("Gaussian", "G", "Gaussian curvature", GH_ParamAccess.item);
         pManager.AddNumberParameter("Mean", "M", "Mean curvature", GH_ParamAccess.item);
         // The frame output is hidden by default, so only the two curvature values are shown.
         pManager.HideParameter(0);
      }

      /// <summary>
      /// This is the method that actually does the work.
      /// </summary>
      /// <param name="DA">The DA object is used to retrieve from inputs and store in outputs.</param>
      protected override void SolveInstance (IGH_DataAccess DA)
      {
         Surface srf = null;
         Point3d uv = Point3d.Unset;
         if (!DA.GetData(0, ref srf)) return;
         if (!DA.GetData(1, ref uv)) return;

         // Each flag tests one side of the domain with a 1e-5 tolerance. For a domain of [0,1], v
         // = -0.000005 passes, while v = -0.0001 raises the warning.
         bool domainU = uv.X < srf.Domain(0).Min - 1e-5;
         bool domainO = uv.X > srf.Domain(0).Max + 1e-5;
         bool domainV = uv.Y < srf.Domain(1).Min - 1e-5;
         bool domainR = uv.Y > srf.Domain(1).Max + 1e-5;

         // Out-of-domain input is only warned about and not clamped, so curvature is still
         // evaluated at the given parameters.
         if (domainU || domainO || domainV || domainR)
            AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Domain excludes {uv} parameter. Curvature results may be unpredictable.");

         SurfaceCurvature c = srf.CurvatureAt(uv.X, uv.Y);
         // A null curvature result is an error and ends the solve before any output is set,
         // including the frame.
         if (c == null) { AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Surface curvature could not be determined"); return; }

         Plane frame = Plane.Unset;
         // The bool result of FrameAt is ignored; validity of the plane decides instead, falling
         // back to the curvature point and normal.
         srf.FrameAt(uv.X, uv.Y, out frame);
         if (!frame.IsValid)
            frame = new Plane(c.Point, c.Normal);

         DA.SetData(0, frame);
         // Gaussian and mean values come straight from the curvature result, with no sign or
         // orientation adjustment.
         DA.SetData(1, c.Gaussian);
         DA.SetData(2, c.Mean);
      }

        /// <summary>
        /// Gets an exposure level for the component.
        /// </summary>
        /// <value>
        /// The <see cref="Grasshopper.Kernel.GH_Exposure" /> value describing where the component should be put in the toolbar.
        /// </value>
        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.senary; }
        }

      /// <summary>
      /// Gets the unique ID for this component. Do not change this ID after release.
      /// </summary>
      public override Guid ComponentGuid
      {
         get { return new Guid("{4139F3A3-CF93-4fc0-B5E0-18A3ACD0B003}"); }
      }

      /// <summary>
      /// Provides an Icon for every component that will be visible in the User Interface.
      /// Icons need to be 24x24 pixels.
      /// </summary>
      protected override System.Drawing.Bitmap Icon
      {
         get { return Resources.Curvature_24x24; }
      }
   }
}
