using System;
using System.Drawing;
using System.Linq;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using SurfaceComponents;

namespace SurfaceComponents.MeshComponents
{
  /// <summary>
  /// Builds meshing settings from ten user inputs; every input has a default, so the component
  /// always produces output unless an input is explicitly emptied.
  /// </summary>
  public class Component_MeshSettingsCustom : GH_Component
    {
        /// <summary>
        /// Each implementation of GH_Component must provide a public 
        /// constructor without any arguments.
        /// Category represents the Tab in which the component will appear, 
        /// Subcategory the panel. If you use non-existing tab or panel names, 
        /// new tabs/panels will automatically be created.
        /// </summary>
        public Component_MeshSettingsCustom()
          : base("Settings (Custom)", "Custom Mesh Settings",
                 "Represents custom mesh settings.",
                 "Mesh", "Util")
        {
        }

 
        /// <summary>
        /// Registers all the input parameters for this component.
        /// </summary>
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
          pManager.AddBooleanParameter("Stitch Seams", "Stitch", "Edges of adjacent faces are matched up if True.", GH_ParamAccess.item, true);
          pManager.AddBooleanParameter("Simple Planes", "Planes", "Planar faces are meshed with a minimum amount of triangles.", GH_ParamAccess.item, false);
          pManager.AddBooleanParameter("Refine", "Refine", "Refine the initial grid if it exceeds tolerance accuracy.", GH_ParamAccess.item, true);
          pManager.AddIntegerParameter("Min Count", "Min", "Minimum number of quads in the initial grid per face.", GH_ParamAccess.item, 16);
          pManager.AddIntegerParameter("Max Count", "Max", "Maximum number of quads in the initial grid per face.", GH_ParamAccess.item, 400);
          pManager.AddNumberParameter("Aspect Ratio", "Aspect", "Maximum aspect ratio of quads in the initial grid.", GH_ParamAccess.item, 20.0);
          // A default of 0 here and for the edge lengths is passed on unchanged to the meshing
          // settings.
          pManager.AddNumberParameter("Max Distance", "Max Dist", "Maximum allowed distance between center of edges and underlying surface.", GH_ParamAccess.item, 0.0);
          pManager.AddNumberParameter("Max Angle", "Max Angle", "Maximum allowed angle (in degrees) between the normals of two adjacent quads.", GH_ParamAccess.item, 20.0);
          pManager.AddNumberParameter("Min Edge", "Min Edge", "Minimum allowed edge length.", GH_ParamAccess.item, 0.0);
          pManager.AddNumberParameter("Max Edge", "Max Edge", "Maximum allowed edge length.", GH_ParamAccess.item, 0.0);
        }

        /// <summary>
        /// Registers all the output parameters for this component.
        /// </summary>
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
          Param_MeshParameters param = new Param_MeshParameters();
          pManager.AddParameter(param, "Settings", "S", "Smooth mesh settings", GH_ParamAccess.item);
        }

        /// <summary>
        /// This is the method that actually does the work.
        /// </summary>
        /// <param name="DA">The DA object is used to retrieve from inputs and store in outputs.</param>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
          bool pa_Stitch = false, pa_Simple = false, pa_Refine = false;
          if (!DA.GetData(0, ref pa_Stitch)) return;
          if (!DA.GetData(1, ref pa_Simple)) return;
          if (!DA.GetData(2, ref pa_Refine)) return;

          int pa_MinGridCount = 0, pa_MaxGridCount = 0;
          if (!DA.GetData(3, ref pa_MinGridCount)) return;
          if (!DA.GetData(4, ref pa_MaxGridCount)) return;

          double pa_AspectRatio = 0.0, pa_MaxDist = 0.0, pa_MaxAngle = 0.0;
          if (!DA.GetData(5, ref pa_AspectRatio)) return;
          if (!DA.GetData(6, ref pa_MaxDist)) return;
          if (!DA.GetData(7, ref pa_MaxAngle)) return;

          double pa_MinSideLength = 0.0, pa_MaxSuideLength = 0.0;
          if (!DA.GetData(8, ref pa_MinSideLength)) return;
          if (!DA.GetData(9, ref pa_MaxSuideLength)) return;

          // Create mesh settings
          Rhino.Geometry.MeshingParameters m_set = new Rhino.Geometry.MeshingParameters();
          // The input asks whether to stitch, while the setting stores the opposite, hence the
          // negation.
          m_set.JaggedSeams = !pa_Stitch;
          m_set.RefineGrid = pa_Refine;
          m_set.SimplePlanes = pa_Simple;
          
          m_set.GridAspectRatio = pa_AspectRatio;
          m_set.MaximumEdgeLength = pa_MaxSuideLength;
          m_set.MinimumEdgeLength = pa_MinSideLength;
          // The input is in degrees and the setting takes radians: 20 degrees becomes about 0.349.
          m_set.GridAngle = Math.PI * (pa_MaxAngle / 180);
          // Both derived tolerances are zeroed so only the distance given by the user governs
          // accuracy.
          m_set.MinimumTolerance = 0;
          m_set.RelativeTolerance = 0;
          m_set.Tolerance = pa_MaxDist;
          m_set.GridMaxCount = pa_MaxGridCount;
          m_set.GridMinCount = pa_MinGridCount;

          DA.SetData(0, new GH_MeshingParameters(m_set));

        }


        /// <summary>
        /// Each component must have a unique Guid to identify it. 
        /// It is vital this Guid doesn't change otherwise old ghx files 
        /// that use the old ID will partially fail during loading.
        /// </summary>
        public override Guid ComponentGuid
        {
            get { return new Guid("{4A0180E5-D8F9-46e7-BD34-CED804601462}"); }
        }

        /// <summary>
        /// Provides an Icon for every component that will be visible in the User Interface.
        /// Icons need to be 24x24 pixels.
        /// </summary>
        protected override System.Drawing.Bitmap Icon
        { get { return Resources.MeshSettingsCustom_24x24; } }
    }
}
