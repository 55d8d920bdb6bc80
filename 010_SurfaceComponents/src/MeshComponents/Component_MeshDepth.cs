using System;
using System.Drawing;

using Grasshopper.GUI.Gradient;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;

using Rhino;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;

namespace SurfaceComponents.MeshComponents
{
  /// <summary>
  /// Component to validate the depth of a mesh.
  /// </summary>
  public class Component_MeshDepth : GH_Component
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="Component_MeshDepth"/> class.
    /// </summary>
    public Component_MeshDepth()
      : base("Mesh Depth", "MDepth", "Validate the depth of a mesh.", "Mesh", "Analysis")
    {
    }

    /// <summary>
    /// Gets the Exposure of this instance, which is Hidden.
    /// </summary>
    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.hidden; }
    }

    /// <summary>
    /// Gets the unique ID for this component. Do not change this ID after release.
    /// </summary>
    public override Guid ComponentGuid
    {
      get { return new Guid(0x7A3B2A0, 0xC4D0, 0x4638, 0x90, 0x44, 0x39, 0xAC, 0x46, 0x81, 0xE7, 0x82); }
    }

    /// <summary>
    /// Gets the icon.
    /// </summary>
    /// <value>
    /// The icon.
    /// </value>
    protected override Bitmap Icon
    {
      get { return null; }
    }

    /// <summary>
    /// Registers the input parameters.
    /// </summary>
    /// <param name="pManager">The p manager.</param>
    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddMeshParameter("Mesh", "M", "Mesh for inclusion test (only closed meshes will be considered)", GH_ParamAccess.item);
      pManager.AddNumberParameter("Minimum", "Min", "Minimum valid mesh depth.", GH_ParamAccess.item, 1.0);
      pManager.AddNumberParameter("Maximum", "Max", "Maximum valid mesh depth.", GH_ParamAccess.item, 10.0);
    }

    /// <summary>
    /// Registers the output parameters.
    /// </summary>
    /// <param name="pManager">The p manager.</param>
    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddMeshParameter("Mesh", "M", "Coloured mesh", GH_ParamAccess.item);
      pManager.AddBooleanParameter("Valid", "V", "True if mesh does not exceed limits", GH_ParamAccess.item);
    }

    /// <summary>
    /// This is the method that actually does the work.
    /// </summary>
    /// <param name="DA">The DA object can be used to retrieve data from input parameters and
    /// to store data in output parameters.</param>
    protected override void SolveInstance(IGH_DataAccess DA)
    {
      Mesh M = null;
      double minValue = 0.0;
      double maxValue = double.MaxValue;

      if (!DA.GetData(0, ref M)) return;
      if (!DA.GetData(1, ref minValue)) return;
      if (!DA.GetData(2, ref maxValue)) return;

      // Negative limits are clamped to zero, because a depth is a distance and cannot be negative.
      minValue = Math.Max(minValue, 0.0);
      maxValue = Math.Max(maxValue, 0.0);
      // This also rejects equal limits, which would leave no width for the gradient grips built
      // between min and max.
      if (maxValue <= minValue)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Maximum valid depth must be greater than the minimum valid depth.");
        return;
      }

      GH_Gradient gradiant = CreateGradient(minValue, maxValue);

      // Every vertex starts white. Each one is then recoloured by its own depth below.
      M.VertexColors.CreateMonotoneMesh(Color.White);
      // The ray starts slightly inside the wall so that it does not hit the face it leaves from.
      // The offset is added back to the measured distance.
      double bias = 0.02;

      for (int i = 0; i <= M.Vertices.Count - 1; ++i)
      {
        Point3d vertex = M.Vertices[i];
        // The vertex normal is reversed so the ray points into the material. This assumes Normals
        // holds one entry for each vertex.
        Vector3d normal = M.Normals[i] * -1;
        Ray3d ray = new Ray3d(vertex + normal * bias, normal);

        double rayParam = Intersection.MeshRay(M, ray);
        // When nothing is hit, the depth counts as unbounded and takes the colour of the last
        // grip.
        if (!RhinoMath.IsValidDouble(rayParam) || rayParam < 0.0)
        {
          M.VertexColors.SetColor(i, gradiant.ColourAt(double.MaxValue));
        }
        else
        {
          Point3d rayPoint = ray.PointAt(rayParam);
          // For example, a hit 4.98 along the ray plus the 0.02 bias gives a depth of 5.0.
          double value = rayPoint.DistanceTo(ray.Position) + bias;

          M.VertexColors.SetColor(i, gradiant.ColourAt(value));
        }
      }

      DA.SetData(0, M);
    }

    /// <summary>
    /// Builds grips from depth to colour. Below min the colour is red, from min to max it runs
    /// through greens at 20 percent steps, and above max it turns to blues.
    /// </summary>
    private GH_Gradient CreateGradient(double min, double max)
    {
      GH_Gradient gradient = new GH_Gradient();

      // A separate grip at zero is added only when min is above zero, so that it does not coincide
      // with the min grip.
      if (min > 0.0)
        gradient.AddGrip(0.0, Color.Crimson);

      // The two colours at min give a hard break, from the out-of-range colour below to the valid
      // colour above.
      gradient.AddGrip(min, Color.OrangeRed, Color.PaleGreen);
      gradient.AddGrip(min + 0.2 * (max - min), Color.LawnGreen);
      gradient.AddGrip(min + 0.4 * (max - min), Color.YellowGreen);
      gradient.AddGrip(min + 0.6 * (max - min), Color.DarkSeaGreen);
      gradient.AddGrip(min + 0.8 * (max - min), Color.ForestGreen);
      // The two colours at max give a second hard break, into the too-thick range.
      gradient.AddGrip(max, Color.DarkGreen, Color.Cyan);

      if (max < double.MaxValue)
      {
        gradient.AddGrip(max * 1.5, Color.SkyBlue);
        gradient.AddGrip(max * 2.0, Color.Blue);
      }

      gradient.AddGrip(double.MaxValue, Color.DarkBlue);
      return gradient;
    }
  }
}
