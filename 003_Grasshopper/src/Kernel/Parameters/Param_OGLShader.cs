/*
 * Makes a persistent parameter of display materials whose single-value prompt delegates picking to
 * the RDK.rhp native plugin through P/Invoke. Prompt_Singular checks that the module is loaded in
 * the process and exports a version function reporting at least 1, then passes the current
 * material id to RDK_GetMaterial and stores the returned id. The multi-value prompt always
 * cancels, and the only menu entry calls Prompt_Singular and replaces the persistent data with the
 * single chosen material.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using Rhino.Display;
using Rhino.Geometry;
using Grasshopper.GUI.HTML;

// Native imports to interact with RDK.rhp plugin.
using System.Runtime.InteropServices;

namespace Grasshopper.Kernel.Parameters
{
  public class Param_OGLShader : GH_PersistentParam<GH_Material>
  {
    #region RDK.rhp runtime imports
    /// <summary>
    /// GetModuleHandle returns a handle only for a module already loaded in the process; it does
    /// not load RDK.rhp.
    /// </summary>
    [DllImport("kernel32.dll")]
    public static extern IntPtr GetModuleHandle(string lpModuleName);

    /// <summary>
    /// GetProcAddress returns zero when the export is missing, which is checked before any RDK
    /// entry point is called.
    /// </summary>
    [DllImport("kernel32")]
    public static extern IntPtr GetProcAddress(IntPtr hModule, string lpProcName);

    [DllImport("RDK.rhp")]
    public static extern int RDK_C_SDK_VERSION();

    /// <summary>
    /// Takes the material id to show first and returns the chosen id; the caller treats Guid.Empty
    /// as no choice.
    /// </summary>
    [DllImport("RDK.rhp")]
    public static extern Guid RDK_GetMaterial(Guid mat_id);
    #endregion

    public Param_OGLShader()
      : base(new GH_InstanceDescription("Shader", "Shader", "Contains a collection of display materials", "Params", "Primitive"))
    {
    }

    protected override GH_Material InstantiateT()
    {
      return new GH_Material();
    }

    protected override GH_GetterResult Prompt_Singular(ref GH_Material value)
    {
      // Without this check the RDK imports would be called with the plugin absent; the user gets a
      // command-line message and the prompt cancels.
      IntPtr rdk_dll = GetModuleHandle("RDK.rhp");
      if (rdk_dll == IntPtr.Zero)
      {
        Rhino.RhinoApp.WriteLine("The RDK needs to be installed for this feature to work");
        return GH_GetterResult.cancel;
      }

      IntPtr rdk_get_version = GetProcAddress(rdk_dll, "RDK_C_SDK_VERSION");
      // Short-circuit evaluation calls RDK_C_SDK_VERSION only when the export exists; a version
      // below 1 is rejected.
      if (rdk_get_version == IntPtr.Zero || RDK_C_SDK_VERSION() < 1)
      {
        Rhino.RhinoApp.WriteLine("You need a more recent RDK for this feature to work");
        return GH_GetterResult.cancel;
      }

      // With no existing value the RDK is given Guid.Empty as the starting material.
      Guid def_mat = Guid.Empty;
      if (value != null)
        def_mat = value.RDK_ID;

      Guid mat_id = RDK_GetMaterial(def_mat);

      if (mat_id == Guid.Empty)
        return GH_GetterResult.cancel;

      // A null value gets a new material built from the id; an existing one is updated in place
      // and its reference data refreshed to match the new id.
      if (value == null)
      {
        value = new GH_Material(mat_id);
      }
      else
      {
        value.RDK_ID = mat_id;
        value.RefreshReferenceData();
      }

      return GH_GetterResult.success;
    }
    /// <summary>
    /// Picking several materials at once is not supported, so this always cancels.
    /// </summary>
    protected override GH_GetterResult Prompt_Plural(ref List<GH_Material> values)
    {
      return GH_GetterResult.cancel;
    }

    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.tertiary | GH_Exposure.dropdown; }
    }
    protected override Bitmap Icon
    {
      get { return Grasshopper.Resources.Res_ObjectIcons.Param_OGLShader_24x24; }
    }
    public override string TypeName
    {
      get { return "Shader"; }
    }

    protected override void Menu_AppendPromptOne(ToolStripDropDown menu)
    {
      // The item is enabled only when the RDK module is loaded and the parameter has no sources.
      Menu_AppendItem(menu, "RDK material...", Menu_PickRDKShaderClicked, GetModuleHandle("RDK.rhp") != IntPtr.Zero && SourceCount == 0, false);
    }
    /// <summary>
    /// Left empty, so no multi-value prompt item is added to the menu.
    /// </summary>
    protected override void Menu_AppendPromptMore(ToolStripDropDown menu)
    {
    }
    /// <summary>
    /// The current material is passed as the starting choice only when there is exactly one
    /// persistent item. On success the persistent data is rebuilt to hold just that material,
    /// listeners are notified and the solution is expired so downstream objects recompute.
    /// </summary>
    private void Menu_PickRDKShaderClicked(object sender, EventArgs e)
    {
      GH_Material val = null;
      if (1 == PersistentDataCount)
        val = PersistentData.DataItem(0);

      if (GH_GetterResult.success != Prompt_Singular(ref val))
        return;
      
      PersistentData.Clear();
      PersistentData.Append(val);
      OnObjectChanged(GH_ObjectEventType.PersistentData);
      ExpireSolution(true);
    }

    protected internal override string HtmlHelp_Source()
    {
      GH_HtmlFormatter html = new GH_HtmlFormatter(this);
      html.Title = "Shader parameter";
      html.Description =
        "Represents a collection of Shader (shading material) values. Shaders are used during real-time and render-time display of geometry. " +
        "The Grasshopper shader is based on the Rhino basic material which supports a number of settings most of which can be viewed real-time in the viewport. <BR><BR>" + System.Environment.NewLine +
        "In addition, Grasshopper shaders can also reference RDK materials, which can contain procedural and bitmap textures and nested sub-shaders. " +
        "Note however that all advanced RDK shaders are downgraded to Rhino basic materials during OpenGL drawing. " +
        "If you do not have the RDK installed (or if you have an old version), the RDK menu option will be disabled. <BR> <BR>" + System.Environment.NewLine + System.Environment.NewLine +
        "Colour channels:" + System.Environment.NewLine +
        "<DL>" + System.Environment.NewLine +
        "<DT>Diffuse<dd>The Diffuse channel represents the basic colour. This channel is lighting dependent." + System.Environment.NewLine +
        "<DT>Emission<dd>The Emission channel colour is added to the Diffuse channel colour independent of lighting schemes. It can be used to make objects 'glow in the dark'." + System.Environment.NewLine +
        "<DT>Specular<dd>The Specular channel controls the colour of the highlight. Specular colour is blended with the light colour." + System.Environment.NewLine +
        "<DT>Ambient<dd>The Ambient channel is very similar to Emission, but it is not visible in OpenGL viewports." + System.Environment.NewLine +
        "<DT>Reflection<dd>The Reflection channel affects the colour of reflected objects. This channel has no visible effect on OpenGL viewports." + System.Environment.NewLine +
        "<DT>Transparent<dd>The Transparent channel affects the colour of refracted objects. This channel has no visible effect on OpenGL viewports." + System.Environment.NewLine +
        "</DL><BR>" + System.Environment.NewLine +
        "Value channels:" + System.Environment.NewLine +
        "<DL>" + System.Environment.NewLine +
        "<DT>IOR<dd>The IOR value of a shader represents the Index-Of-Refraction. This property has no visual effect on OpenGL viewports." + System.Environment.NewLine +
        "<DT>Name<dd>The Name value is an optional field which contains a human-friendly textual name for this shader." + System.Environment.NewLine +
        "<DT>Shine<dd>The Shine controls the size of the highlight. A low shine results in a crisp highlight and a high shine results in a smooth (and visually large) highlight. Zero results in no highlight." + System.Environment.NewLine +
        "<DT>Reflectivity<dd>Reflectivity controls the amount of reflection. This channel has no visible effect on OpenGL viewports." + System.Environment.NewLine +
        "<DT>Transparency<dd>Transparency controls how solid the object appears (inverse opacity)." + System.Environment.NewLine +
        "</DL><BR>" + System.Environment.NewLine +
        "Image channels:" + System.Environment.NewLine +
        "<DL>" + System.Environment.NewLine +
        "<DT>Texture<dd>When specified, the Texture channel overrides the Diffuse channel." + System.Environment.NewLine +
        "<DT>Bump<dd>The Bump channel permutates the normal vectors of a surface in order to give the illusion of relief." + System.Environment.NewLine +
        "<DT>Transparency<dd>When specified, the Transparency channel controls local opacity." + System.Environment.NewLine +
        "<DT>Emap<dd>When specified, the Emap channel mimics environmental reflection." + System.Environment.NewLine +
        "</DL>";
      html.ContactURI = "contact@support.example";

      html.AddRemark(
        "At this point it is not possible to set custom Texture channels on Grasshopper shaders.",
        GH_HtmlFormatterPalette.Black, GH_HtmlFormatterPalette.White);
      return html.HtmlFormat();
    }

    public override Guid ComponentGuid
    {
      get { return new Guid("{288cfe66-f3dc-4c9a-bb96-ef81f47fe724}"); }
    }
  }
}
