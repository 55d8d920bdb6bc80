using System;
using System.Drawing;
using System.Windows.Forms;

using Rhino.Geometry;

using Grasshopper.Kernel;

namespace SurfaceComponents.AnalysisComponents
{
    public class Component_SurfaceDimensions : GH_Component
    {
       /// <summary>
       /// Default component constructor.
       /// </summary>
       public Component_SurfaceDimensions() : base("Dimensions", "Dim", "Get the approximate dimensions of a surface", "Surface", "Analysis"){}


       /// <summary>
       /// Registers all the input parameters for this component.
       /// </summary>
       protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
       {
           pManager.AddSurfaceParameter("Surface", "S", "Surface to measure", GH_ParamAccess.item);
       }

       /// <summary>
       /// Registers all the output parameters for this component.
       /// </summary>
       protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
       {
           pManager.AddNumberParameter("U dimension", "U", "Approximate dimension in U direction", GH_ParamAccess.item);
           pManager.AddNumberParameter("V dimension", "V", "Approximate dimension in V direction", GH_ParamAccess.item);
       }


       /// <summary>
       /// This is the method that actually does the work.
       /// </summary>
       /// <param name="DA">The DA object can be used to retrieve data from input parameters and 
       /// to store data in output parameters.</param>
       protected override void SolveInstance(IGH_DataAccess DA)
       {
           // Declare placeholder variables and assign initial invalid data.
           // This way, if the input parameters fail to supply valid data, we know when to abort.
           Brep brep = null;

           // Attempt to fetch data.
           if (!DA.GetData(0, ref brep)) { return; }

           double u_dim = 0.0;
           double v_dim = 0.0;
           // Only the first face is measured; a surface input arrives as a single-face brep.
           if (!brep.Faces[0].GetSurfaceSize(out u_dim, out v_dim)) {
               // A failed measurement warns and leaves both outputs without data instead of
               // returning zero.
               AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Surface size could not be measured");
               return;
           }

           DA.SetData(0, u_dim);
           DA.SetData(1, v_dim);
       }

       public override GH_Exposure Exposure { get { return GH_Exposure.secondary | GH_Exposure.obscure; } }
       public override Guid ComponentGuid { get { return new Guid("{F241E42E-8983-4ed3-B869-621C07630B00}"); } }
       protected override Bitmap Icon { get { return global::SurfaceComponents.Resources.SurfaceDimensions_24x24; } }
    }
}
