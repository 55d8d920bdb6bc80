/*
 * Grasshopper parameter that stores meshing settings and lets the user edit one persistent value
 * through the Eto meshing dialog. The context menu offers only a single-value prompt; the plural
 * prompt always cancels. Editing works on a duplicate, so persistent data is replaced and the
 * solution expired only after OK.
 */
using System;
using Grasshopper.GUI;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Grasshopper.Kernel.Special;
using Grasshopper.Kernel.Types;

using Rhino.Geometry;

namespace Grasshopper.Kernel.Parameters
{
  public class Param_MeshParameters : GH_PersistentParam<GH_MeshingParameters>
  {
    public Param_MeshParameters()
      : base(new GH_InstanceDescription("Mesher Settings", "Mesh", "Represents a list of Meshing settings.", "Params", "Geometry"))
    {
    }
    public override GH_Exposure Exposure
    {
      get
      {
        return GH_Exposure.hidden;
      }
    }
    protected override Bitmap Icon
    {
      get { return Grasshopper.Resources.Res_ObjectIcons.Param_MeshSettings_24x24; }
    }
    public override Guid ComponentGuid
    {
      get { return new Guid("{C3407FDA-B505-4686-9165-38FE7A9274CF}"); }
    }

    /// <summary>
    /// A null value falls back to coarse settings; the dialog is given a duplicate, so on cancel
    /// the caller's value is left as it was and on OK the duplicate replaces it.
    /// </summary>
    protected override GH_GetterResult Prompt_Singular(ref GH_MeshingParameters value)
    {
      GH_MeshingParameters meshingParameters = value;
      if (meshingParameters == null)
      {
        meshingParameters = new GH_MeshingParameters(MeshingParameters.Coarse);
      }
      GH_MeshingParameters ghMeshingParameters = meshingParameters.DuplicateMesherSettings();
      GH_MeshingParameterDialog gHMeshingParameterDialog = new GH_MeshingParameterDialog();
      gHMeshingParameterDialog.MeshingParameters.Parameters = ghMeshingParameters.Value;
      GH_EtoUtil.CenterFormOnCursor(gHMeshingParameterDialog, true);
      if (gHMeshingParameterDialog.ShowModal(Instances.EtoDocumentEditor))
      {
        value = ghMeshingParameters;
        return GH_GetterResult.success;
      }
      return GH_GetterResult.cancel;
    }

    protected override GH_GetterResult Prompt_Plural(ref List<GH_MeshingParameters> values)
    {
      return GH_GetterResult.cancel;
    }

    protected override void Menu_AppendPromptOne(ToolStripDropDown menu)
    {
      GH_DocumentObject.Menu_AppendItem(menu, "Set Mesh Options", new EventHandler(this.Menu_SetSingleClicked));
    }
    protected override void Menu_AppendPromptMore(ToolStripDropDown menu)
    {
    }
    /// <summary>
    /// Exactly one persistent item is used as the starting point; with none or several, a fresh
    /// default value is used, and success replaces all of them with the single result.
    /// </summary>
    private void Menu_SetSingleClicked(object sender, EventArgs e)
    {
      GH_MeshingParameters ghMeshingParameters = null;
      if (this.PersistentDataCount == 1)
      {
        ghMeshingParameters = this.PersistentData.DataItem(0);
      }
      else
      {
        ghMeshingParameters = new Kernel.Types.GH_MeshingParameters();
      }
      if (this.Prompt_Singular(ref ghMeshingParameters) == GH_GetterResult.success)
      {
        this.PersistentData.Clear();
        this.PersistentData.Append(ghMeshingParameters);
        // Expiring with recompute makes downstream components pick up the new settings.
        this.ExpireSolution(true);
      }
    }
  }

}
