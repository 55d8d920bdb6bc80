/*
 * Grasshopper component that offsets a surface's face by a given distance at document tolerance.
 * For trimmed input with Retrim set, it re-applies the original trims to the offset surface. A
 * zero distance returns the input unchanged, while invalid distances and failed offsets produce no
 * output. SetInitCode lets the distance be typed in as the component's initialization code.
 */
using System;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino;
using Rhino.Geometry;

namespace SurfaceComponents.SurfaceComponents
{
  public class Component_OffsetSurface : GH_Component, IGH_InitCodeAware
  {
    public Component_OffsetSurface() : base("Offset", "Offset", "Offset a surface by a fixed amount.", "Surface", "Util") { }
    public void SetInitCode(string code) => AssignInitCodeToInputParameter(1, code);
    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddSurfaceParameter("Surface", "S", "Base surface", GH_ParamAccess.item);
      pManager.AddNumberParameter("Distance", "D", "Offset distance", GH_ParamAccess.item, 0.0);
      pManager.AddBooleanParameter("Retrim", "T", "Retrim offset", GH_ParamAccess.item, true);
    }
    protected override void RegisterOutputParams(GH_OutputParamManager pManager) => pManager.AddSurfaceParameter("Surface", "S", "Offset result", GH_ParamAccess.item);
    protected override void SolveInstance(IGH_DataAccess DA)
    {
      GH_Surface iSrf = null;
      double d = double.NaN;
      bool retrim = true;
      if (!DA.GetData(0, ref iSrf))
        return;
      if (!DA.GetData(1, ref d))
        return;
      if (!DA.GetData(2, ref retrim))
        return;
      // A NaN or infinite distance ends the solve quietly, with no output and no message.
      if (!RhinoMath.IsValidDouble(d))
        return;

      if (d == 0.0)
      {
        DA.SetData(0, iSrf);
        return;
      }

      var surface = iSrf.Face.Offset(d, DocumentTolerance());
      if (surface is null)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Offset failed");
        return;
      }

      Brep result = null;
      // IsSurface is true for an untrimmed single-face Brep; only trimmed input can be retrimmed,
      // so in every other case the offset surface is converted as is.
      if (!iSrf.Value.IsSurface && retrim)
        result = Brep.CreateTrimmedSurface(iSrf.Face, surface, DocumentTolerance());
      else
        result = surface.ToBrep();

      DA.SetData(0, result);
    }
    public override GH_Exposure Exposure => GH_Exposure.quarternary | GH_Exposure.obscure;
    public override Guid ComponentGuid => new Guid("{B25C5762-F90E-4839-9FC5-74B74AB42B1E}");
    protected override System.Drawing.Bitmap Icon => global::SurfaceComponents.Resources.SurfaceOffset_24x24;
  }
}
