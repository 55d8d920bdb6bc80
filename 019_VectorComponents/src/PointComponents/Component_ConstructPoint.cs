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
  /// Create a point from Cartesian {x,y,z} coordinates.
  /// </summary>
  public class Component_ConstructPoint : GH_Component
  {
    /// <summary>
    /// Each implementation of GH_Component must provide a public
    /// constructor without any arguments.
    /// Category represents the Tab in which the component will appear,
    /// Subcategory the panel. If you use non-existing tab or panel names,
    /// new tabs/panels will automatically be created.
    /// </summary>
    public Component_ConstructPoint()
      : base("Construct Point", "Pt",
        "Construct a point from {xyz} coordinates.",
        "Vector", "Point")
    {
    }

    /// <summary>
    /// Registers all the input parameters for this component.
    /// </summary>
    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddNumberParameter("X coordinate", "X", "{x} coordinate", GH_ParamAccess.item, 0.0);
      pManager.AddNumberParameter("Y coordinate", "Y", "{y} coordinate", GH_ParamAccess.item, 0.0);
      pManager.AddNumberParameter("Z coordinate", "Z", "{z} coordinate", GH_ParamAccess.item, 0.0);
    }

    /// <summary>
    /// Registers all the output parameters for this component.
    /// </summary>
    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddPointParameter("Point", "Pt", "Point coordinate", GH_ParamAccess.item);
    }

    /// <summary>
    /// This is the method that actually does the work.
    /// </summary>
    /// <param name="DA">The DA object is used to retrieve from inputs and store in outputs.</param>
    protected override void SolveInstance(IGH_DataAccess DA)
    {
      double x = double.NaN; 
      double y = double.NaN;
      double z = double.NaN;

      if (!DA.GetData(0, ref x)) { return; }
      if (!DA.GetData(1, ref y)) { return; }
      if (!DA.GetData(2, ref z)) { return; }

      // Non-finite or unset coordinates produce no output item, rather than an invalid point.
      if (!RhinoMath.IsValidDouble(x)) { return; }
      if (!RhinoMath.IsValidDouble(y)) { return; }
      if (!RhinoMath.IsValidDouble(z)) { return; }

      DA.SetData(0, new Point3d(x, y, z));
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
        return global::VectorComponents.Resources.PointFromXYZ_24x24;
      }
    }

    /// <summary>
    /// Each component must have a unique Guid to identify it. 
    /// It is vital this Guid doesn't change otherwise old ghx files 
    /// that use the old ID will partially fail during loading.
    /// </summary>
    public override Guid ComponentGuid
    {
      get { return new Guid("{3581F42A-9592-4549-BD6B-1C0FC39D067B}"); }
    }

    public override IEnumerable<string> Keywords
    {
      get
      {
        // Extra search terms for finding this component by name.
        return (new string[] { "XYZ" });
      }
    }
  }
  /// <summary>
  /// Create a point from Cartesian and locally oriented {x,y,z,plane} coordinates.
  /// </summary>
  public class Component_ConstructPoint_OBSOLETE : GH_Component
  {
    /// <summary>
    /// Each implementation of GH_Component must provide a public
    /// constructor without any arguments.
    /// Category represents the Tab in which the component will appear,
    /// Subcategory the panel. If you use non-existing tab or panel names,
    /// new tabs/panels will automatically be created.
    /// </summary>
    public Component_ConstructPoint_OBSOLETE()
      : base("Construct Point", "Pt",
        "Construct a point from individual coordinates.",
        "Vector", "Point")
    {
    }

    /// <summary>
    /// Registers all the input parameters for this component.
    /// </summary>
    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddNumberParameter("X coordinate", "X", "{x} coordinate", GH_ParamAccess.item, 0.0);
      pManager.AddNumberParameter("Y coordinate", "Y", "{y} coordinate", GH_ParamAccess.item, 0.0);
      pManager.AddNumberParameter("Z coordinate", "Z", "{z} coordinate", GH_ParamAccess.item, 0.0);
      pManager.AddPlaneParameter("System", "S", "Coordinate system for point", GH_ParamAccess.item, Plane.WorldXY);
      // The system input is hidden in the canvas preview.
      pManager.HideParameter(3);
    }

    /// <summary>
    /// Registers all the output parameters for this component.
    /// </summary>
    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddPointParameter("Point", "Pt", "Point coordinate", GH_ParamAccess.item);
    }

    /// <summary>
    /// This is the method that actually does the work.
    /// </summary>
    /// <param name="DA">The DA object is used to retrieve from inputs and store in outputs.</param>
    protected override void SolveInstance(IGH_DataAccess DA)
    {
      double x = double.NaN;
      double y = double.NaN;
      double z = double.NaN;
      Plane system = Plane.WorldXY;

      if (!DA.GetData(0, ref x)) { return; }
      if (!DA.GetData(1, ref y)) { return; }
      if (!DA.GetData(2, ref z)) { return; }
      if (!DA.GetData(3, ref system)) { return; }

      if (!RhinoMath.IsValidDouble(x)) { return; }
      if (!RhinoMath.IsValidDouble(y)) { return; }
      if (!RhinoMath.IsValidDouble(z)) { return; }
      if (!system.IsValid) { return; }

      // The coordinates are read as offsets along the system's x, y and z axes from its origin.
      // With WorldXY they are plain world coordinates.
      DA.SetData(0, system.PointAt(x, y, z));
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
        return global::VectorComponents.Resources.PointFromXYZ_24x24;
      }
    }

    /// <summary>
    /// Each component must have a unique Guid to identify it. 
    /// It is vital this Guid doesn't change otherwise old ghx files 
    /// that use the old ID will partially fail during loading.
    /// </summary>
    public override Guid ComponentGuid
    {
      get { return new Guid("{8A5AAE11-8775-4ee5-B4FC-DB3A1BD89C2F}"); }
    }
  }

  /// <summary>
  /// Upgrade Construct Point component from GH v0.7
  /// </summary>
  public class Upgrader_ConstructPoint : IGH_UpgradeObject
  {
    public Upgrader_ConstructPoint()
    {
    }

    public DateTime Version
    {
      get { return new DateTime(2012, 1, 9, 8, 50, 0); }
    }

    public Guid UpgradeFrom
    {
      get { return new Guid("{8A5AAE11-8775-4ee5-B4FC-DB3A1BD89C2F}"); }
    }

    public Guid UpgradeTo
    {
      get { return new Guid("{3581F42A-9592-4549-BD6B-1C0FC39D067B}"); }
    }

    /// <summary>
    /// The target must be the obsolete component. Any other object returns null and is not
    /// upgraded.
    /// </summary>
    public IGH_DocumentObject Upgrade(IGH_DocumentObject target, GH_Document document)
    {
      Component_ConstructPoint_OBSOLETE old = target as Component_ConstructPoint_OBSOLETE;
      if (null == old) { return null; }

      bool new_ok = true;

      // A wired system input could carry any plane, so the plain XYZ component cannot stand in for
      // it.
      if (old.Params.Input[3].SourceCount > 0)
      {
        // System plane has sources, cannot upgrade!
        new_ok = false;
      }
      else
      {
        Grasshopper.Kernel.Parameters.Param_Plane p = old.Params.Input[3] as Grasshopper.Kernel.Parameters.Param_Plane;
        if (null != p)
        {
          // If no plane is stored, the input's default of WorldXY applies, so the component can
          // still upgrade to plain XYZ.
          if (p.PersistentDataCount > 1)
          {
            // Multiple embedded planes, cannot upgrade!
            new_ok = false;
          }
          else if (p.PersistentDataCount == 1)
          {
            GH_Plane gh_p = p.PersistentData.FirstItem(true);

            // Only a single stored plane that is exactly WorldXY lets the upgrade drop the system
            // input.
            if (null != gh_p && gh_p.Value != Plane.WorldXY)
            {
              new_ok = false;
            }
          }
        }
      }

      if (new_ok)
      {
        // We can upgrade to v0.8 cPointCartesian
        Component_ConstructPoint @new = new Component_ConstructPoint();
        // Only X, Y and Z are carried across. The system input (index 3) is dropped, because it is
        // known to be WorldXY.
        GH_UpgradeUtil.MigrateInputParameters(old, @new, new int[] { 0, 1, 2 }, new int[] { 0, 1, 2 });
        GH_UpgradeUtil.MigrateOutputParameters(old, @new);
        GH_UpgradeUtil.SwapComponents(old, @new, false);
        return @new;
      }
      else
      {
        // We must replace with v0.8 cOriented
        Component_PointOriented replace = new Component_PointOriented();
        // The old inputs x, y, z, system are mapped onto new indices 1, 2, 3, 0. This order fits
        // the replacement component, which takes its plane at index 0.
        GH_UpgradeUtil.MigrateInputParameters(old, replace, new int[] { 0, 1, 2, 3 }, new int[] { 1, 2, 3, 0 });
        GH_UpgradeUtil.MigrateOutputParameters(old, replace);
        GH_UpgradeUtil.SwapComponents(old, replace, false);
        return replace;
      }
    }
  }
}
