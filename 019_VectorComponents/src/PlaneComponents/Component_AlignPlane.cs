using System;
using System.Drawing;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

using Rhino;
using Rhino.Geometry;
using Rhino.Runtime;

namespace VectorComponents.PlaneComponents
{
  /// <summary>
  /// Rotate a plane around its z-axis to align its x-axis with a guide direction
  /// </summary>
  public class Component_AlignPlane : GH_Component
  {
    /// <summary>
    /// Each implementation of GH_Component must provide a public
    /// constructor without any arguments.
    /// Category represents the Tab in which the component will appear, 
    /// Subcategory the panel. If you use non-existing tab or panel names, 
    /// new tabs/panels will automatically be created.
    /// </summary>
    public Component_AlignPlane()
      : base("Align Plane", "Align",
        "Perform minimal rotation to align a plane with a guide vector", "Vector", "Plane")
    {
    }

    /// <summary>
    /// Provides an Icon for every component that will be visible in the User Interface.
    /// Icons need to be 24x24 pixels.
    /// </summary>
    protected override System.Drawing.Bitmap Icon
    {
      get
      {
        return global::VectorComponents.Resources.StraightenPlane_24x24;
      }
    }

    /// <summary>
    /// Each component must have a unique Guid to identify it. 
    /// It is vital this Guid doesn't change otherwise old ghx files 
    /// that use the old ID will partially fail during loading.
    /// </summary>
    public override Guid ComponentGuid
    {
      get { return new Guid("{E76040EC-3B91-41e1-8E00-C74C23B89391}"); }
    }

    public override GH_Exposure Exposure
    {
      get
      {
        return GH_Exposure.tertiary | GH_Exposure.obscure;
      }
    }

    /// <summary>
    /// Registers all the input parameters for this component.
    /// </summary>
    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddPlaneParameter("Plane", "P", "Plane to straighten", GH_ParamAccess.item);
      pManager.AddVectorParameter("Direction", "D", "Straightening guide direction", GH_ParamAccess.item);
    }

    /// <summary>
    /// Registers all the output parameters for this component.
    /// </summary>
    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddPlaneParameter("Plane", "P", "Straightened plane", GH_ParamAccess.item);
      pManager.AddNumberParameter("Angle", "A", "Rotation angle", GH_ParamAccess.item);
    }

    /// <summary>
    /// This is the method that actually does the work.
    /// </summary>
    /// <param name="DA">The DA object is used to retrieve from inputs and store in outputs.</param>
    protected override void SolveInstance(IGH_DataAccess DA)
    {
      Plane P = Plane.Unset;
      Vector3d D = Vector3d.Unset;

      // Both inputs are needed. If either is missing, nothing is output.
      if (!DA.GetData(0, ref P)) { return; }
      if (!DA.GetData(1, ref D)) { return; }

      if (!P.IsValid) { return; }
      if (!D.IsValid) { return; }
      // A zero-length guide has no direction. The plane is passed through unchanged with a zero
      // angle, so that downstream data stays aligned.
      if (D.Length == 0) 
      {
        this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Cannot straighten a plane with a zero-length guide vector.");
        DA.SetData(0, P);
        DA.SetData(1, 0.0);
        return; 
      }

      double u, v;
      double angle;

      // The guide is projected into the plane as (u, v) parameters along its x and y axes.
      P.ClosestParameter(P.Origin + D, out u, out v);
      // The arguments are (u, v), not (v, u), so this angle is measured from the y-axis towards
      // the x-axis. For example, a guide along +x gives u=1, v=0, so the angle is pi/2 and the
      // rotation below is 0.
      angle = Math.Atan2(u, v);
      // Rotating by pi/2 minus the angle turns the x-axis onto the projected guide direction.
      P.Rotate(-angle + (0.5 * Math.PI), P.ZAxis, P.Origin);

      DA.SetData(0, P);
      // The reported angle is the same one that was applied in the rotation above.
      DA.SetData(1, (0.5 * Math.PI) - angle);
    }
  }
}
