/*
 * Defines a parameter holding numeric matrices that wrap Rhino.Geometry.Matrix values. Users
 * cannot enter matrices through it. Both Rhino prompts cancel, and the single-value and
 * multi-value menu items are created disabled, so neither path sets values.
 */
using System;
using System.Collections.Generic;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Attributes;
using WinLinkLabel = System.Windows.Forms.LinkLabel;
using WinSaveFileDialog = System.Windows.Forms.SaveFileDialog;
using WinOpenFileDialog = System.Windows.Forms.OpenFileDialog;

using GH_IO.Serialization;
using System.Windows.Forms;
using System.Drawing;
using Grasshopper.GUI.HTML;

namespace Grasshopper.Kernel.Parameters
{
  public class Param_Matrix : GH_PersistentParam<GH_Matrix>
  {
    public Param_Matrix() :
      base(new GH_InstanceDescription("Matrix", "Matrix", "Contains a collection of numeric matrices", "Params", "Primitive"))
    {
    }

    protected override GH_Matrix InstantiateT()
    {
      return new GH_Matrix();
    }

    protected override GH_Matrix PreferredCast(object data)
    {
      // Only a Rhino.Geometry.Matrix is wrapped directly; anything else returns null from this
      // method.
      if (data is Rhino.Geometry.Matrix)
        return new GH_Matrix((Rhino.Geometry.Matrix)data);

      return null;
    }

    protected override GH_GetterResult Prompt_Singular(ref GH_Matrix value)
    {
      // Both prompts cancel and leave the passed values untouched.
      return GH_GetterResult.cancel;
    }

    protected override GH_GetterResult Prompt_Plural(ref List<GH_Matrix> value)
    {
      return GH_GetterResult.cancel;
    }

    public override GH_Exposure Exposure
    {
      get
      {
        return GH_Exposure.dropdown | GH_Exposure.secondary;
      }
    }

    /// <summary>
    /// 24x24 pixel icon associated with Matrix parameters
    /// </summary>
    protected override System.Drawing.Bitmap Icon
    {
      get
      {
        return Grasshopper.Resources.Res_ObjectIcons.Param_Matrix_24x24;
      }

    }

    protected override ToolStripMenuItem Menu_CustomSingleValueItem()
    {
      // The item is shown in the menu but disabled, since matrices have no text entry here.
      return new ToolStripMenuItem(string.Format("Set {0}", TypeName)) { Enabled = false };
    }

    protected override ToolStripMenuItem Menu_CustomMultiValueItem()
    {
      return new ToolStripMenuItem("Set Multiple Matrices") { Enabled = false };
    }

    public override Guid ComponentGuid
    {
      get { return new Guid("{BD4A8A18-A3CC-40ba-965B-3BE91FEE563B}"); }
    }
  } // class
} // namespace
