/*
 * Grasshopper component that translates one geometry item by a vector and outputs the moved copy.
 * Its hidden exposure keeps it out of the toolbar panels.
 */
using System;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;

namespace LinearXForms
{
  public class Component_Move_OBSOLETE : GH_Component
  {
    public Component_Move_OBSOLETE() : base("Move", "Move", "Translate (move) an object along a vector.", "Transform", "Euclidean") { }
    public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }
    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddGeometryParameter("Geometry", "G", "Base geometry", GH_ParamAccess.item);
      pManager.AddVectorParameter("Translation", "T", "Translation vector", GH_ParamAccess.item);
    }
    protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
    {
      pManager.AddGeometryParameter("Geometry", "G", "Translated geometry", GH_ParamAccess.item);
    }

    /// <summary>
    /// Returns without output when either input is missing or the vector is invalid. A zero vector
    /// passes the incoming item through unchanged. Otherwise a duplicate is translated, so the
    /// input geometry is left untouched, and the value returned by Transform is kept because it may
    /// be a different object.
    /// </summary>
    protected override void SolveInstance(IGH_DataAccess DA)
    {
      IGH_GeometricGoo goo = null;
      Vector3d move = Vector3d.Unset;

      if (!DA.GetData(0, ref goo)) return;
      if (!DA.GetData(1, ref move)) return;

      if (!move.IsValid) return;
      if (move.IsZero)
      {
        DA.SetData(0, goo);
        return;
      }

      IGH_GeometricGoo mgoo = goo.DuplicateGeometry();
      mgoo = mgoo.Transform(Transform.Translation(move));
      DA.SetData(0, mgoo);
    }

    public override Guid ComponentGuid
    {
      // Saved definitions refer to the component by this Guid, so it has to stay fixed.
      get { return new Guid("{B40F28A2-BA30-4ac2-AFE5-A6ECE7F985FC}"); }
    }

    protected override System.Drawing.Bitmap Icon
    {
      get { return XformComponents.Properties.Resources.Move_24x24; }
    }
  }
}
