using System;
using System.Drawing;
using System.Collections.Generic;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;

using Rhino;
using Rhino.Geometry;

namespace VectorComponents.PlaneComponents
{
  /// <summary>
  /// Align planes by rotating their x-axes around
  /// their z-axes so as to reduce the serial rotations.
  /// </summary>
  public class Component_AlignPlanes : GH_Component
  {
    /// <summary>
    /// Each implementation of GH_Component must provide a public
    /// constructor without any arguments.
    /// Category represents the Tab in which the component will appear,
    /// Subcategory the panel. If you use non-existing tab or panel names,
    /// new tabs/panels will automatically be created.
    /// </summary>
    public Component_AlignPlanes()
      : base("Align Planes", "Align",
        "Align planes by minimizing their serial rotation.",
        "Vector", "Plane")
    {
    }

    #region GH_Component overrides

    /// <summary>
    /// Registers all the input parameters for this component.
    /// </summary>
    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddPlaneParameter("Planes", "P", "Planes to align", GH_ParamAccess.list);

      pManager.AddPlaneParameter("Master", "M",
"Optional master plane (if omitted the first plane in P is the master plane).",
        GH_ParamAccess.item);
      pManager[1].Optional = true;
    }

    /// <summary>
    /// Registers all the output parameters for this component.
    /// </summary>
    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddPlaneParameter("Planes", "P", "Aligned planes", GH_ParamAccess.list);
    }

    /// <summary>
    /// This is the method that actually does the work.
    /// </summary>
    /// <param name="DA">The DA object is used to retrieve from inputs and store in outputs.</param>
    protected override void SolveInstance(IGH_DataAccess DA)
    {
      // Null items in the incoming list are kept as Plane.Unset so that the output list keeps the
      // same length and item order as the input.
      List<GH_Plane> gPlanes = new List<GH_Plane>();
      Plane master = Plane.Unset;

      if (!DA.GetDataList(0, gPlanes)) { return; }
      DA.GetData(1, ref master);

      List<Rhino.Geometry.Plane> planes = new List<Rhino.Geometry.Plane>(gPlanes.Count);

      foreach (GH_Plane gPlane in gPlanes)
      {
        if (gPlane == null)
          planes.Add(Plane.Unset);
        else
          planes.Add(gPlane.Value);
      }

      
      // With no valid master supplied, the first valid plane in the list becomes the master. That
      // plane is then aligned to itself and comes out unchanged.
      if (!master.IsValid)
      {
        foreach (Plane p in planes)
        {
          if (p.IsValid)
          {
            master = p;
            break;
          }
        }
      }

      // If every plane is invalid, master stays Unset and AlignPlanes returns false without
      // touching the list. The invalid entries then come out as nulls.
      AlignPlanes(planes, master);

      List<GH_Plane> gOut = new List<GH_Plane>();
      foreach (Plane p in planes)
      {
        // Invalid planes become null items, so that positions in the output still match positions
        // in the input.
        if (p.IsValid)
          gOut.Add(new GH_Plane(p));
        else
          gOut.Add(null);
      }

      DA.SetDataList(0, gOut);
    }

    /// <summary>
    /// Align a plane with another one such that they have coincident origins and similar x and y axes.
    /// </summary>
    /// <param name="planes">List of planes to align, starting with the second plane.</param>
    /// <param name="master">First plane to align.</param>
    public static bool AlignPlanes(List<Rhino.Geometry.Plane> planes, Rhino.Geometry.Plane master)
    {
      if (null == planes)
        return false;

      if (planes.Count == 0)
        return false;

      if (!master.IsValid)
        return false;

      // Each aligned plane becomes the reference for the next valid one, so the alignment runs
      // down the chain and never goes back to the original master. Invalid entries are skipped and
      // leave the chain where it was.
      for (int i = 0; i < planes.Count; i++)
      {
        if (!planes[i].IsValid)
          continue;
        
        planes[i] = AlignPlane(master, planes[i]);
        master = planes[i];
      }

      return true;
    }

    /// <summary>
    /// Align a plane with another such that they have a coincident origin and similar x and y axes.
    /// </summary>
    /// <param name="A">The plane to fix.</param>
    /// <param name="B">The plane to align.</param>
    private static Plane AlignPlane(Plane A, Plane B)
    {
      Point3d origin = B.Origin;
      Vector3d xAxis = B.XAxis;
      Vector3d yAxis = B.YAxis;
      Vector3d zAxis = B.ZAxis;

      // The tolerance is in radians, just under half pi. So any z-axes less than roughly 88
      // degrees apart count as the same direction, and any more than roughly 92 degrees apart
      // count as opposite. Only near-perpendicular normals fall into the skew case.
      switch (A.ZAxis.IsParallelTo(B.ZAxis, 1.5393804002589986))
      {
        case 0: // Skew
          // For near-perpendicular normals, A's x-axis is carried across by the rotation that
          // takes A's normal onto B's.
          Transform xform = Transform.Rotation(A.ZAxis, B.ZAxis, B.Origin);

          xAxis = A.XAxis;
          xAxis.Transform(xform);
          break;

        case 1: // Same direction
          // A's x-axis is projected into B to give the x-axis direction inside B. If A's x-axis is
          // perpendicular to B, this projection has zero length and Unitize cannot give a
          // direction.
          Point3d t1 = B.ClosestPoint(origin + A.XAxis);
          xAxis = t1 - origin;
          xAxis.Unitize();
          break;

        case -1: // Opposite directions
          Point3d t2 = B.ClosestPoint(origin + A.XAxis);
          // For opposite normals the projected direction is reversed, so that the result does not
          // flip relative to A when seen from the other side.
          xAxis = origin - t2;
          xAxis.Unitize();
          break;
      }

      // The y-axis is rebuilt as z cross x, so the frame stays right-handed about B's original
      // normal. Only the rotation about the normal changes.
      return new Plane(origin, xAxis, Vector3d.CrossProduct(zAxis, xAxis));
    }

    /// <summary>
    /// The Exposure property controls where in the panel a component icon 
    /// will appear. There are seven possible locations (primary to septenary), 
    /// each of which can be combined with the GH_Exposure.obscure flag, which 
    /// ensures the component will only be visible on panel dropdowns.
    /// </summary>
    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.tertiary | GH_Exposure.obscure; }
    }

    /// <summary>
    /// Provides an Icon for every component that will be visible in the User Interface.
    /// Icons need to be 24x24 pixels.
    /// </summary>
    protected override System.Drawing.Bitmap Icon
    {
      get
      {
        return global::VectorComponents.Resources.AlignPlanes_24x24;
      }
    }

    /// <summary>
    /// Each component must have a unique Guid to identify it. 
    /// It is vital this Guid doesn't change otherwise old ghx files 
    /// that use the old ID will partially fail during loading.
    /// </summary>
    public override Guid ComponentGuid
    {
      get { return new Guid("{2318AEE8-01FE-4ea8-9524-6966023FC622}"); }
    }

    #endregion
  }
}
