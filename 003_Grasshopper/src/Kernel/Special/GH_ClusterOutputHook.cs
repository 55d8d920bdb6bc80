/*
 * Defines a cluster output hook parameter that stores its data as generic object wrappers. Built
 * from a target parameter, it sits beside that parameter's output grip, copies its name, nickname
 * and description, and takes it as a source. After collection, its data goes through the generic
 * object cleanup.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using GeometryBase = Rhino.Geometry.GeometryBase;
using Resources = Grasshopper.Resources.Res_ObjectIcons;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Parameters;

namespace Grasshopper.Kernel.Special
{
  public class GH_ClusterOutputHook : GH_ClusterHook
  {
    public GH_ClusterOutputHook()
      : base(new GH_InstanceDescription("Cluster Output", "Output", "Represents a cluster output parameter", "Params", "Util"))
    {
    }

    public GH_ClusterOutputHook(IGH_Param target)
      : this()
    {
      CreateAttributes();
      // Attributes must exist before the pivot is set, hence CreateAttributes first; the pivot is
      // offset by (40, -12) from the target's output grip.
      Attributes.Pivot = target.Attributes.OutputGrip + new Size(40, -12);
      Attributes.ExpireLayout();

      Name = target.Name;
      NickName = target.NickName;
      Description = target.Description;

      // Registers the target as a source of this hook.
      AddSource(target);
    }

    public override void CreateAttributes()
    {
      m_attributes = new GH_ClusterOutputHookAttributes(this);
    }

    public override Guid ComponentGuid
    {
      get { return ObjID; }
    }

    public static Guid ObjID
    {
      get { return new Guid("{A4B285FE-2E13-4204-B65C-189AA6704DA5}"); }
    }

    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.tertiary; }
    }

    protected override Bitmap Icon
    {
      get { return Grasshopper.Resources.Res_ObjectIcons.Obj_ClusterOutput_24x24; }
    }

    protected override IGH_Goo InstantiateT()
    {
      return new GH_ObjectWrapper();
    }

    protected override IGH_Goo PreferredCast(object data)
    {
      // Data that GH_Convert.ToGoo cannot wrap yields null.
      IGH_Goo goo = GH_Convert.ToGoo(data);
      if (goo != null)
        return goo;

      return null;
    }

    protected override void OnVolatileDataCollected()
    {
      // Runs the shared generic-object cleanup on freshly collected data.
      Param_GenericObject.GenericDataCleanup(m_data);
    }
  }
}
