using System;
using System.Linq;

using Grasshopper.Kernel;
using Rhino.Geometry;

namespace SurfaceComponents.AnalysisComponents
{
    /// <summary>
    /// Represents a component that evaluates the principal osculating circles to a surface at parameter points.
    /// </summary>
    public class Component_SurfaceOsculatingCircles : GH_Component
    {
      /// <summary>
      /// Initializes a new instance of the <see cref="T:Component_SurfaceOsculatingCircles" /> class.
      /// </summary>
      public Component_SurfaceOsculatingCircles()
          : base("Osculating Circles", "Osc", "Calculate the principal osculating circles of a surface at a {uv} coordinate.", "Surface", "Analysis")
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
         pManager.AddPointParameter("Point", "P", "Surface point at {uv} coordinate", GH_ParamAccess.item);
         pManager.AddCurveParameter("First circle", "C1", "First osculating circle", GH_ParamAccess.item);
         pManager.AddCurveParameter("Second circle", "C2", "Second osculating circle", GH_ParamAccess.item);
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

         // Each flag tests one side of the domain with a 1e-5 tolerance. For a domain of [0,10], u
         // = 10.00001 passes, while u = 10.001 raises the warning.
         bool domainU = uv.X < srf.Domain(0).Min - 1e-5;
         bool domainO = uv.X > srf.Domain(0).Max + 1e-5;
         bool domainV = uv.Y < srf.Domain(1).Min - 1e-5;
         bool domainR = uv.Y > srf.Domain(1).Max + 1e-5;

         if (domainU || domainO || domainV || domainR)
            AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Domain excludes {uv} parameter. Curvature results may be unpredictable.");

         SurfaceCurvature c = srf.CurvatureAt(uv.X, uv.Y);
         // A null curvature result is an error and ends the solve before any output is set,
         // including the point.
         if (c == null) { AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Surface curvature could not be determined"); return; }

         DA.SetData(0, c.Point);

         // An osculating circle is invalid where its curvature is zero, since the radius would be
         // infinite. The shape of that direction is then shown as a straight line.
         Circle circ0 = c.OsculatingCircle(0);
         Circle circ1 = c.OsculatingCircle(1);
         if (!circ0.IsValid)
         {
            Vector3d d0 = c.Direction(0);
            d0.Unitize();
            // The fallback line runs 5 units each way along the unitized direction, 10 units long
            // and centred on the point. For a point at the origin and direction (1,0,0), it runs
            // from (-5,0,0) to (5,0,0).
            Line line0 = new Line(c.Point - 5.0 * d0, c.Point + 5 * d0);
            DA.SetData(1, line0);
         }
         else
            DA.SetData(1, circ0);

         // The second circle gets the same line fallback, built along direction 1, independently
         // of the first.
         if (!circ1.IsValid)
         {
            Vector3d d1 = c.Direction(1);
            d1.Unitize();
            Line line1 = new Line(c.Point - 5.0 * d1, c.Point + 5.0 * d1);
            DA.SetData(2, line1);
         }
         else
            DA.SetData(2, circ1);
      }

        /// <summary>
        /// Gets an exposure level for the component.
        /// </summary>
        /// <value>
        /// The <see cref="Grasshopper.Kernel.GH_Exposure" /> value describing where the component should be put in the toolbar.
        /// </value>
        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.senary | GH_Exposure.obscure; }
        }

      /// <summary>
      /// Gets the unique ID for this component. Do not change this ID after release.
      /// </summary>
      public override Guid ComponentGuid
      {
         get { return new Guid("{B799B7C0-76DF-4bdb-B3CC-401B1D021AA5}"); }
      }

      /// <summary>
      /// Provides an Icon for every component that will be visible in the User Interface.
      /// Icons need to be 24x24 pixels.
      /// </summary>
      protected override System.Drawing.Bitmap Icon
      {
         get { return Resources.OsculatingCircles_24x24; }
      }
   }
}
