using System;
using System.Drawing;

using Rhino;
using Rhino.Geometry;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

using XformComponents.Properties;

namespace LinearXForms
{
  /// <summary>
  /// Represents the Mirror Surface component.
  /// </summary>
  public class Component_MirrorSurface_OBSOLETE : GH_Component
  {
    #region (constructor)
    /// <summary>
    /// Initializes a new instance of the Mirror Surface class.
    /// </summary>
    public Component_MirrorSurface_OBSOLETE()
      : base("Mirror Surface", "Mirror", "Mirror a point in a surface.", "Transform", "Morph")
    {
    }
    #endregion

    #region (other overrides)
    /// <summary>
    /// Gets the exposure of this component.
    /// </summary>
    public override GH_Exposure Exposure
    {
      // Hidden so that only older documents use this component.
      get { return GH_Exposure.hidden; }
    }
    #endregion

    #region (registration)
    /// <summary>
    /// Registers all the input parameters for this component.
    /// </summary>
    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddPointParameter("Point", "P", "Point to mirror", GH_ParamAccess.item);
      pManager.AddSurfaceParameter("Surface", "S", "Mirror surface", GH_ParamAccess.item);
      pManager.AddBooleanParameter("Frame", "F", "Mirror frame (if true, mirror behaviour extends beyond surface edge)", GH_ParamAccess.item, true);
    }

    /// <summary>
    /// Registers all the output parameters for this component.
    /// </summary>
    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddPointParameter("Point", "P", "Mirrored point", GH_ParamAccess.item);
      pManager.AddNumberParameter("Distance", "D", "Mirror distance", GH_ParamAccess.item);
    }
    #endregion

    #region (solution)
    /// <summary>
    /// This is the method that actually does the work.
    /// </summary>
    /// <param name="DA">The DA object is used to retrieve from inputs and store in outputs.</param>
    protected override void SolveInstance(IGH_DataAccess DA)
    {
      // Initialize local variables.
      Rhino.Geometry.Point3d Point = Point3d.Unset;
      Rhino.Geometry.Brep Brep = null;
      bool Frame = true;

      // Retrieve input parameters.
      if (!DA.GetData(0, ref Point)) return;
      // A surface input is read into a Brep.
      if (!DA.GetData(1, ref Brep)) return;
      if (!DA.GetData(2, ref Frame)) return;

      // Abort if input parameters are invalid.
      if (!Point.IsValid) return;
      // This check rejects an invalid Brep before the closest-point query.
      if (!Brep.IsValid) return;

      // Find closest point.
      Point3d Closest = Brep.ClosestPoint(Point);
      // The closest point is Unset when the query fails. That case is reported as an error and
      // nothing is output.
      if (!Closest.IsValid)
      {
        this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Brep closest point operation failed");
        return;
      }

      // With Frame on, the mirror plane is the tangent frame of the surface at the closest point,
      // so the mirror continues beyond the surface edge.
      if (Frame)
      {
        // Find closest frame
        Rhino.Geometry.Surface Face = Brep.Faces[0].DuplicateSurface();

        double U, V;
        // The UV parameters found here determine where FrameAt evaluates the tangent plane.
        if (!Face.ClosestPoint(Closest, out U, out V))
        {
          this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Surface closest point operation failed");
          return;
        }

        Plane Frame0;
        // The result of FrameAt is not checked.
        Face.FrameAt(U, V, out Frame0);

        // Mirror
        Transform Mirror = Transform.Mirror(Frame0);
        // Point3d is a struct, so Mirrored is a copy and Point stays unchanged.
        Point3d Mirrored = Point;
        Mirrored.Transform(Mirror);

        DA.SetData(0, Mirrored);
        // The reported distance runs from the original point to its mirror, twice its distance to
        // the mirror plane.
        DA.SetData(1, Point.DistanceTo(Mirrored));
      }
      else
      {
        // Mirror 
        Point3d Mirrored = Closest + (Closest - Point);
        DA.SetData(0, Mirrored);
        DA.SetData(1, Point.DistanceTo(Mirrored));
      }
    }
    #endregion

    #region (other overrides)
    /// <summary>
    /// Gets the unique ID for this component. Do not change this ID after release.
    /// </summary>
    public override Guid ComponentGuid
    {
      get { return new Guid("{3431F5C6-7578-4d26-A2B6-DFC064A9C65E}"); }
    }

    /// <summary>
    /// Gets the component icon
    /// </summary>
    protected override System.Drawing.Bitmap Icon
    {
      get { return Resources.SurfaceMirror_24x24; }
    }
    #endregion
  }
}
