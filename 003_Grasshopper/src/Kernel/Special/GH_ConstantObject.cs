/*
 * Provides a floating parameter whose nickname becomes the name of a document-wide constant for
 * expressions. Once its data is collected, it checks that the name is valid and then defines the
 * constant on its owning document. The value is the first item converted to a variant, and an
 * empty variant is used when that item is null. Its attributes hide the output grip, so the
 * parameter has no output connections.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Expressions;
using Grasshopper.Kernel.Types;

using Grasshopper.Kernel.Attributes;
using Grasshopper.Kernel.Parameters;

using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using Grasshopper;

namespace Grasshopper.Kernel.Special
{
  public class GH_ConstantObjectAttributes : GH_FloatingParamAttributes
  {
    public GH_ConstantObjectAttributes(GH_ConstantObject owner)
      : base(owner)
    {
    }

    /// <summary>
    /// No output grip means wires cannot be drawn from this parameter; the value is reached by name
    /// only.
    /// </summary>
    public override bool HasOutputGrip
    {
      get
      {
        return false;
      }
    }
  }
  public class GH_ConstantObject : GH_Param<IGH_Goo>
  {
    public GH_ConstantObject()
      : base(new GH_InstanceDescription("Constant", "constant", "Define a document-wide constant for use in Expressions", "Params", "Primitive"))
    {
    }

    public override void CreateAttributes()
    {
      this.m_attributes = new GH_ConstantObjectAttributes(this);
    }
    protected override IGH_Goo InstantiateT()
    {
      return new GH_ObjectWrapper();
    }
    protected override void OnVolatileDataCollected()
    {
      // An invalid name stops processing, so no constant is defined under that name.
      if (!GH_ExpressionParser.IsValidVariableName(this.NickName))
      {
        base.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, string.Format("{0} is not a valid variable name", this.NickName));
        return;
      }
      // With no data the method returns quietly and defines nothing.
      if (this.VolatileData.IsEmpty)
      {
        return;
      }
      // More than one value is reported as an error, but processing continues with the first item.
      if (this.VolatileDataCount > 1)
      {
        base.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Constants can only be supplied with a single value. Only the first value will be handled");
      }
      GH_Document document = base.OnPingDocument();
      if (document == null)
      {
        base.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Owner document could not be found");
        return;
      }
      IGH_Goo goo = this.m_data.FirstItem(false);
      // A null first item still defines the name, using an empty GH_Variant.
      if (goo == null)
      {
        document.DefineConstant(this.NickName, new GH_Variant());
      }
      else
      {
        GH_Variant gH_Variant = GH_Convert.ToVariant(goo);
        // A value the expression language cannot represent is still defined, as a null variant,
        // with a warning.
        if (gH_Variant.Type == GH_VariantType.@null)
        {
          base.AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Value of constant cannot be represented by the Expression language");
        }
        document.DefineConstant(this.NickName, gH_Variant);
      }
    }
    public override GH_Exposure Exposure
    {
      get
      {
        return GH_Exposure.hidden;
      }
    }
    public override GH_ParamKind Kind
    {
      get
      {
        return GH_ParamKind.floating;
      }
    }
    protected override Bitmap Icon
    {
      get
      {
        return Grasshopper.Resources.Res_ObjectIcons.Param_Constant_24x24;
      }
    }
    public override Guid ComponentGuid
    {
      get
      {
        return new Guid("{4AD6703B-84CD-4957-A1B3-F1C6EC270D9C}");
      }
    }
  }
}
