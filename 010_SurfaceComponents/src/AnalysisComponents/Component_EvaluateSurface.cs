using System;
using System.Linq;

using Grasshopper.Kernel;
using Rhino.Geometry;

namespace SurfaceComponents.AnalysisComponents
{
    /// <summary>
    /// Represents a component that evaluates a single surface point.
    /// </summary>
    public class Component_EvaluateSurface : GH_Component
    {
      /// <summary>
      /// Initializes a new instance of the <see cref="T:Component_EvaluateSurface" /> class.
      /// </summary>
      public Component_EvaluateSurface()
          : base("Evaluate Surface", "EvalSrf", "Evaluate local surface properties at a {uv} coordinate.", "Surface", "Analysis")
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
         pManager.AddPointParameter("Point", "P", "Point at {uv}", GH_ParamAccess.item);
         pManager.AddVectorParameter("Normal", "N", "Normal at {uv}", GH_ParamAccess.item);
         pManager.AddPlaneParameter("Frame", "F", "Frame at {uv}", GH_ParamAccess.item);
      }

      /// <summary>
      /// This is the method that actually does the work.
      /// </summary>
      /// <param name="DA">The DA object is used to retrieve from inputs and store in outputs.</param>
      protected override void SolveInstance (IGH_DataAccess DA)
      {
         Brep brep = null;
         Point3d uv = Point3d.Unset;
         // Both inputs are required; if either is missing the solve ends with no outputs set.
         if (!DA.GetData(0, ref brep)) { return; }
         if (!DA.GetData(1, ref uv)) { return; }

         // The surface arrives as a Brep, and only its first face is evaluated; faces after index
         // zero are ignored. X is read as u and Y as v, while Z is unused.
         Point3d P = brep.Faces[0].PointAt(uv.X, uv.Y);
         Vector3d N = brep.Faces[0].NormalAt(uv.X, uv.Y);
         Plane frame;
         // When FrameAt fails, a plane built from the point and the normal stands in, so the frame
         // output still has an origin and a Z axis that match P and N.
         if (!brep.Faces[0].FrameAt(uv.X, uv.Y, out frame))
            frame = new Plane(P, N);

         // A face whose orientation is reversed relative to its underlying surface gets a flipped
         // frame. The flip changes only the frame, so N is written as returned by NormalAt.
         if (brep.Faces[0].OrientationIsReversed)
            frame.Flip();

         // Each output is set only when valid, so an unset result leaves that output empty instead
         // of passing on an Unset value.
         if (P.IsValid)
            DA.SetData(0, P);
         if (N.IsValid)
            DA.SetData(1, N);
         if (frame.IsValid)
            DA.SetData(2, frame);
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
         // Saved documents refer to the component by this ID, so changing it breaks files that
         // already use it.
         get { return new Guid("{AA1DC107-70DE-473e-9636-836030160FC3}"); }
      }

      /// <summary>
      /// Provides an Icon for every component that will be visible in the User Interface.
      /// Icons need to be 24x24 pixels.
      /// </summary>
      protected override System.Drawing.Bitmap Icon
      {
         get { return Resources.EvalSurface_24x24; }
      }
   }
}
