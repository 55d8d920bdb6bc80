using System;
using System.Drawing;
using System.Collections.Generic;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

using Rhino;
using Rhino.Geometry;

namespace VectorComponents.PointComponents
{

  /// <summary>
  /// Deconstruct a point into {x,y,z} coordinates in its
  /// parent WorldXY space
  /// </summary>
  public class Component_DeconstructPoint : GH_Component
  {
    /// <summary>
    /// Each implementation of GH_Component must provide a public
    /// constructor without any arguments.
    /// Category represents the Tab in which the component will appear,
    /// Subcategory the panel. If you use non-existing tab or panel names,
    /// new tabs/panels will automatically be created.
    /// </summary>
    public Component_DeconstructPoint()
      : base("Deconstruct", "pDecon", 
        "Deconstruct a point into its component parts.",
        "Vector", "Point")
    {
    }

    /// <summary>
    /// Registers all the input parameters for this component.
    /// </summary>
    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddPointParameter("Point", "P", "Input point", GH_ParamAccess.item);
    }

    /// <summary>
    /// Registers all the output parameters for this component.
    /// </summary>
    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddNumberParameter("X component", "X", "Point {x} component", GH_ParamAccess.item);
      pManager.AddNumberParameter("Y component", "Y", "Point {y} component", GH_ParamAccess.item);
      pManager.AddNumberParameter("Z component", "Z", "Point {z} component", GH_ParamAccess.item);
    }

    /// <summary>
    /// This is the method that actually does the work.
    /// </summary>
    /// <param name="DA">The DA object is used to retrieve from inputs and store in outputs.</param>
    protected override void SolveInstance(IGH_DataAccess DA)
    {
      Point3d p = Point3d.Unset;

      if (!DA.GetData(0, ref p)) { return; }

      // Unset or invalid points produce no outputs, not zeros.
      if (!p.IsValid) { return; }

      DA.SetData(0, p.X);
      DA.SetData(1, p.Y);
      DA.SetData(2, p.Z);
    }

    /// <summary>
    /// The Exposure property controls where in the panel a component icon 
    /// will appear. There are seven possible locations (primary to septenary), 
    /// each of which can be combined with the GH_Exposure.obscure flag, which 
    /// ensures the component will only be visible on panel dropdowns.
    /// </summary>
    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.primary; }
    }

    /// <summary>
    /// Provides an Icon for every component that will be visible in the User Interface.
    /// Icons need to be 24x24 pixels.
    /// </summary>
    protected override System.Drawing.Bitmap Icon
    {
      get
      {
        return global::VectorComponents.Resources.PointComponents_24x24;
      }
    }

    /// <summary>
    /// Each component must have a unique Guid to identify it. 
    /// It is vital this Guid doesn't change otherwise old ghx files 
    /// that use the old ID will partially fail during loading.
    /// </summary>
    public override Guid ComponentGuid
    {
      get { return new Guid("{9ABAE6B7-FA1D-448c-9209-4A8155345841}"); }
    }

    public override IEnumerable<string> Keywords
    {
      get
      {
        return (new string[] { "XYZ", "Decompose", "Coordinates" });
      }
    }
  }
  /// <summary>
  /// Deconstruct a point into {x,y,z} coordinates in its {plane} space
  /// </summary>
  public class Component_DeconstructPoint_OBSOLETE : GH_Component
  {
    /// <summary>
    /// Each implementation of GH_Component must provide a public
    /// constructor without any arguments.
    /// Category represents the Tab in which the component will appear,
    /// Subcategory the panel. If you use non-existing tab or panel names,
    /// new tabs/panels will automatically be created.
    /// </summary>
    public Component_DeconstructPoint_OBSOLETE()
      : base("Deconstruct Point", "DePoint",
        "Deconstruct a point into its component parts.",
        "Vector", "Point")
    {
    }

    /// <summary>
    /// Registers all the input parameters for this component.
    /// </summary>
    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddPointParameter("Point", "P", "Input point", GH_ParamAccess.item);
      pManager.AddPlaneParameter("System", "S", "Local coordinate system", GH_ParamAccess.item, Plane.WorldXY);
      pManager.HideParameter(1);
    }

    /// <summary>
    /// Registers all the output parameters for this component.
    /// </summary>
    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddNumberParameter("X coordinate", "X", "Point {x} coordinate", GH_ParamAccess.item);
      pManager.AddNumberParameter("Y coordinate", "Y", "Point {y} coordinate", GH_ParamAccess.item);
      pManager.AddNumberParameter("Z coordinate", "Z", "Point {z} coordinate", GH_ParamAccess.item);
    }

    /// <summary>
    /// This is the method that actually does the work.
    /// </summary>
    /// <param name="DA">The DA object is used to retrieve from inputs and store in outputs.</param>
    protected override void SolveInstance(IGH_DataAccess DA)
    {
      Point3d p = Point3d.Unset;
      Plane s = Plane.WorldXY;

      double x = 0, y = 0, z = 0;

      if (!DA.GetData(0, ref p)) { return; }
      if (!DA.GetData(1, ref s)) { return; }

      if (!p.IsValid) { return; }
      if (!s.IsValid) { return; }

      // The x and y values are the point's projected parameters along the system's x and y axes.
      s.ClosestParameter(p, out x, out y);
      // The signed distance from the plane is the local z. It is positive on the side the z-axis
      // points to.
      z = s.DistanceTo(p);

      DA.SetData(0, x);
      DA.SetData(1, y);
      DA.SetData(2, z);
    }

    /// <summary>
    /// The Exposure property controls where in the panel a component icon 
    /// will appear. There are seven possible locations (primary to septenary), 
    /// each of which can be combined with the GH_Exposure.obscure flag, which 
    /// ensures the component will only be visible on panel dropdowns.
    /// </summary>
    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.hidden; }
    }

    /// <summary>
    /// Provides an Icon for every component that will be visible in the User Interface.
    /// Icons need to be 24x24 pixels.
    /// </summary>
    protected override System.Drawing.Bitmap Icon
    {
      get
      {
        return global::VectorComponents.Resources.PointComponents_24x24;
      }
    }

    /// <summary>
    /// Each component must have a unique Guid to identify it. 
    /// It is vital this Guid doesn't change otherwise old ghx files 
    /// that use the old ID will partially fail during loading.
    /// </summary>
    public override Guid ComponentGuid
    {
      get { return new Guid("{670FCDBA-DA07-4eb4-B1C1-BFA0729D767D}"); }
    }
  }
  
  /// <summary>
  /// Upgrade Deconstruct Point component from GH v0.7
  /// </summary>
  public class Upgrader_DeconstructPoint : IGH_UpgradeObject
  {
    public Upgrader_DeconstructPoint()
    {
    }

    public DateTime Version
    {
      get { return new DateTime(2013, 4, 25, 14, 48, 0); }
    }

    public Guid UpgradeFrom
    {
      get { return new Guid("{670FCDBA-DA07-4eb4-B1C1-BFA0729D767D}"); }
    }

    public Guid UpgradeTo
    {
      get { return new Guid("{9ABAE6B7-FA1D-448c-9209-4A8155345841}"); }
    }

    public IGH_DocumentObject Upgrade(IGH_DocumentObject target, GH_Document document)
    {
      Component_DeconstructPoint_OBSOLETE old = target as Component_DeconstructPoint_OBSOLETE;
      if (null == old) { return null; }

      bool new_ok = true;

      // A wired system input could carry any plane, so the world-space decomposition cannot stand
      // in for it.
      if (old.Params.Input[1].SourceCount > 0)
      {
        // Cannot upgrade, local system has sources!
        new_ok = false;
      }
      else
      {
        Grasshopper.Kernel.Parameters.Param_Plane p = old.Params.Input[1] as Grasshopper.Kernel.Parameters.Param_Plane;
        if (null != p)
        {
          if (p.PersistentDataCount > 1)
          {
            // Multiple embedded planes, cannot upgrade!
            new_ok = false;
          }
          else if (p.PersistentDataCount == 1)
          {
            GH_Plane gh_p = p.PersistentData.FirstItem(true);
            // Only a single stored plane that is exactly WorldXY keeps results the same once the
            // system input is gone. If no plane is stored, the default WorldXY applies.
            if (null != gh_p && gh_p.Value != Plane.WorldXY)
            {
              new_ok = false;
            }
          }
        }
      }

      if (new_ok)
      {
        // We can upgrade to v0.8 cPointDecon
        Component_DeconstructPoint @new = new Component_DeconstructPoint();
        GH_UpgradeUtil.MigrateInputParameters(old, @new, new int[] { 0 }, new int[] { 0 });
        GH_UpgradeUtil.MigrateOutputParameters(old, @new);
        GH_UpgradeUtil.SwapComponents(old, @new, false);
        return @new;        
      }
      else
      {
        // We must replace with a plane coordinates component
        Component_PlaneCoordinates replace = new Component_PlaneCoordinates();
        // Here the whole component is swapped, and the final argument of SwapComponents is true.
        // Parameters are not migrated index by index as in the other branch.
        GH_UpgradeUtil.SwapComponents(old, replace, true);
        return replace;
      }
    }
  }
}
