/*
 * Grasshopper component that tapers one geometry item toward or away from an axis. It reads the
 * axis, a start radius and an end radius, plus flat and infinite switches, builds a taper space
 * morph from them and applies it to a duplicate of the input.
 */
using System;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using Rhino.Geometry.Morphs;

namespace SquishyXMorphs
{
  /// <summary>
  /// Taper morph space transform
  /// </summary>
  public class Taper : MorphComponent
  {
    public Taper()
      : base("Taper", "Taper", "Deforms objects toward or away from an axis")
    { }

    protected override void RegisterInputParams(GH_InputParamManager PM)
    {
      PM.AddGeometryParameter("Geometry", "G", "Base geometry", GH_ParamAccess.item);
      // The axis and both radii have no defaults. Until they are supplied, SolveInstance returns
      // before building the morph.
      PM.AddLineParameter("Axis", "X", "Taper axis", GH_ParamAccess.item);
      PM.AddNumberParameter("Start", "R0", "Radius at start of taper axis", GH_ParamAccess.item);
      PM.AddNumberParameter("End", "R1", "Radius at end of taper axis", GH_ParamAccess.item);
      PM.AddBooleanParameter("Flat", "F", "If true, then a one-directional, one-dimensional taper is created.", GH_ParamAccess.item, false);
      PM.AddBooleanParameter("Infinite", "I", "If true, the deformation happens throughout the geometry, even if the axis is shorter. If false, the deformation takes place only the length of the axis.", GH_ParamAccess.item, false);
    }

    protected override void RegisterOutputParams(GH_OutputParamManager PM)
    {
      PM.AddGeometryParameter("Geometry", "G", "Morphed geometry", GH_ParamAccess.item);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      IGH_GeometricGoo geom = null;
      Line axis = Line.Unset;
      var R0 = Double.NaN;
      var R1 = Double.NaN;
      // This initial true is always replaced, because GetData on input 4 either succeeds, using at
      // least its false default, or makes the method return.
      var flat = true;
      var infinite = false;

      if (!DA.GetData(0, ref geom)) return;
      if (!DA.GetData(1, ref axis)) return;
      if (!DA.GetData(2, ref R0)) return;
      if (!DA.GetData(3, ref R1)) return;
      if (!DA.GetData(4, ref flat)) return;
      if (!DA.GetData(5, ref infinite)) return;

      // Argument order matters: axis start, axis end, start radius, end radius, flat, infinite.
      var taper = new TaperSpaceMorph(axis.From, axis.To, R0, R1, flat, infinite);
      taper.PreserveStructure = false;
      taper.QuickPreview = false;
      geom = geom.DuplicateGeometry().Morph(taper);
      DA.SetData(0, geom);
    }

    protected override System.Drawing.Bitmap Icon
    {
      get { return XformComponents.Properties.Resources.TaperMorph_24x24; }
    }

    public override Guid ComponentGuid
    {
      get { return new Guid("{AD0EE51E-C86F-4668-8DE5-B55B850F6001}"); }
    }
  }
}
