/*
 * Grasshopper component that moves a list of geometry into a sane range and back. It unions all
 * bounding boxes into one and asks GH_SanityXForm for transforms based on that box. It outputs
 * each item after the forward transform, and also after the reverse transform is applied to that
 * result.
 */
using System;
using System.Collections.Generic;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Geometry;
using Rhino.Geometry;

namespace XformComponents
{
  /// <summary>
  /// Applies a sanity transformation to far-away, tiny or HUGE geometry.
  /// </summary>
  public class Component_SanityCheck : GH_Component
  {
    public Component_SanityCheck()
      : base("Sanity XForm", "MWHAHAHA!!", "Apply a sanity transformation to f a r - a w a y, tiny or HUGE geometry", "Transform", "Euclidean")
    { }

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddGeometryParameter("Geometry", "G", "Geometry to transform", GH_ParamAccess.list);
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddGeometryParameter("Geometry", "G", "Sane geometry", GH_ParamAccess.list);
      pManager.AddGeometryParameter("Wackometry", "W", "Reinstated insane geometry", GH_ParamAccess.list);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      List<IGH_GeometricGoo> goo = new List<IGH_GeometricGoo>();
      if (!DA.GetDataList(0, goo))
        return;
      // An empty list produces no outputs and no message.
      if (goo.Count == 0)
        return;

      // One box covers all items, so the same transform applies to every one and keeps their
      // relative positions.
      var bbox = goo[0].Boundingbox;
      for (var i = 1; i < goo.Count; i++)
        bbox.Union(goo[i].Boundingbox);

      var ssxform = new GH_SanityXForm();
      // A false result means no transform was made for this box, so the component leaves a remark
      // and outputs nothing.
      if (!ssxform.CreateSanityXForms(bbox))
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Remark, "Geometry was already deemed sane");
        return;
      }

      List<IGH_GeometricGoo> sane = new List<IGH_GeometricGoo>(goo.Count);
      List<IGH_GeometricGoo> insane = new List<IGH_GeometricGoo>(goo.Count);

      for (var i = 0; i < goo.Count; i++)
      {
        // The same duplicate is made sane, copied to the first output, then made insane again and
        // copied to the second. The second output is therefore the round-trip result.
        var duplicate = goo[i].DuplicateGeometry();
        ssxform.MakeSane(ref duplicate);
        sane.Add(duplicate.DuplicateGeometry());
        ssxform.MakeInsane(ref duplicate);
        insane.Add(duplicate.DuplicateGeometry());
      }

      DA.SetDataList(0, sane);
      DA.SetDataList(1, insane);
    }

    public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }
    public override Guid ComponentGuid { get { return new Guid("{03B3DB66-D7E8-4d2d-BC0C-122913317254}"); } }
  }
}
