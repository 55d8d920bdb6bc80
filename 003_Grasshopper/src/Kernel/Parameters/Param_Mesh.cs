/*
 * Holds polygon meshes as a persistent geometry parameter, wrapping each Rhino Mesh in a GH_Mesh.
 * Direct casting accepts only values that are already a Mesh and returns null for anything else.
 * Users can pick one or several meshes from the model through the prompts. The stored meshes are
 * drawn in viewports, passed on for rendering and baked into a Rhino document. Preview is split by
 * the document preview mode: shaded mode draws faces and optionally edges, and wireframe mode
 * draws only edges.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using Rhino;
using Rhino.DocObjects;
using Rhino.Geometry;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Attributes;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Expressions;
using Grasshopper.Getters;
using Grasshopper.GUI;
using Grasshopper.GUI.HTML;
using Grasshopper.Resources;

namespace Grasshopper.Kernel.Parameters
{
  public class Param_Mesh : GH_PersistentGeometryParam<GH_Mesh>, IGH_PreviewObject, IGH_BakeAwareObject, IGH_RenderAwareObject
  {

    #region members

    bool m_hidden;

    #endregion

    #region constructor

    public Param_Mesh()
      : base(new GH_InstanceDescription("Mesh", "Mesh", "Contains a collection of polygon meshes", "Params", "Geometry"))
    {
    }

    #endregion

    #region de/serialisation
    public override Guid ComponentGuid
    {
      // A new Guid is built from the same literal on every get, so each call returns an equal
      // value that identifies this parameter type.
      get { return new Guid("{1E936DF3-0EEA-4246-8549-514CB8862B7A}"); }
    }
    #endregion

    #region main core

    /// <summary>
    /// The core instantiation method. Don't pass null references to this method.
    /// </summary>
    protected override GH_Mesh InstantiateT()
    {
      return new GH_Mesh();
    }
    /// <summary>
    /// Parses incoming data into native data. Strict parsing rules apply. Notably, this interface ignores all string that refer to meshes.
    /// </summary>
    protected override GH_Mesh PreferredCast(object data)
    {
      // Only a real Mesh instance passes this test. Null, strings, boxes and any other geometry
      // all return null here.
      if (data is Mesh)
        return new GH_Mesh(data as Mesh);
      return null;
    }

    #endregion

    #region user interface
    protected override GH_GetterResult Prompt_Singular(ref GH_Mesh value)
    {
      value = GH_MeshGetter.GetMesh();
      // The getter returns null when the user aborts the pick, and that is reported as cancel.
      if (value == null) return GH_GetterResult.cancel;
      return GH_GetterResult.success;
    }
    protected override GH_GetterResult Prompt_Plural(ref List<GH_Mesh> values)
    {
      values = GH_MeshGetter.GetMeshes();
      // A null list and an empty selection both count as cancellation, so success always means at
      // least one mesh was picked.
      if (values == null || values.Count == 0) return GH_GetterResult.cancel;
      return GH_GetterResult.success;
    }

    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.tertiary; }
    }
    protected override Bitmap Icon
    {
      get { return Res_ObjectIcons.Param_Mesh_24x24; }
    }

    protected internal override string HtmlHelp_Source()
    {
      GH_HtmlFormatter html = new GH_HtmlFormatter(this);
      html.Title = "Mesh parameter";
      html.Description = "Represents a collection of <a/ href=\"http://en.wikipedia.org/wiki/Polygon_mesh\" target=\"_blank\">Mesh geometry</a>. Meshes in Rhino consist solely of triangles and quads. Meshes always contain a vertex array, a normal array (one for each vertex) and a face array. Meshes can optionally contain vertex texture coordinates and colours as well.";
      html.ContactURI = "support@vendor.example";

      html.AddRemark("Mesh data can either be inherited from other components inside the Grasshopper Network, or they can be referenced objects in the Rhino model. If you reference an existing Mesh, this Grasshopper Network becomes dependent to your current Rhino model.", GH_HtmlFormatterPalette.Black, GH_HtmlFormatterPalette.White);
      html.AddRemark("Meshes are drawn like other objects, unless they have False-Color data set.", GH_HtmlFormatterPalette.Black, GH_HtmlFormatterPalette.White);
      html.AddRemark("Mesh geometry can instantiate itself from other Meshes and Boxes. Other surface types are not yet auto-meshable.", GH_HtmlFormatterPalette.Black, GH_HtmlFormatterPalette.White);
      html.AddRemark("If confronted with uncastable data, the parameter will contain an error message for each failed conversion", GH_HtmlFormatterPalette.Black, GH_HtmlFormatterPalette.White);

      return html.HtmlFormat();
    }

    #endregion

    public bool Hidden
    {
      get { return m_hidden; }
      set { m_hidden = value; }
    }

    #region preview
    public bool IsPreviewCapable
    {
      get { return true; }
    }
    public BoundingBox ClippingBox
    {
      // This is recomputed from the current data on every read and is not cached.
      get { return Preview_ComputeClippingBox(); }
    }
    public void DrawViewportMeshes(IGH_PreviewArgs args)
    {
      // Faces are drawn only when the document is in shaded mode and the display can shade.
      // Otherwise the wires drawn by DrawViewportWires are the only preview.
      if (args.Document.PreviewMode == GH_PreviewMode.Shaded && args.Display.SupportsShading)
        Preview_DrawMeshes(args);
    }
    public void DrawViewportWires(IGH_PreviewArgs args)
    {
      // Wireframe mode always draws edges, and shaded mode draws them only when the global
      // mesh-edge setting is on. Any other preview mode draws no wires.
      switch (args.Document.PreviewMode)
      {
        case GH_PreviewMode.Wireframe:
          Preview_DrawWires(args);
          break;
        case GH_PreviewMode.Shaded:
          if (CentralSettings.PreviewMeshEdges == true)
            Preview_DrawWires(args);
          break;
      }
    }
    public void AppendRenderGeometry(GH_RenderArgs args)
    {
      Render_AppendGeometry(args);
    }
    #endregion

    #region baking
    public bool IsBakeCapable
    {
      // Baking is offered whenever the data holds any entry, even if that entry is null, because
      // null entries are skipped during the bake.
      get { return !m_data.IsEmpty; }
    }
    public void BakeGeometry(RhinoDoc doc, List<Guid> obj_ids)
    {
      // Passes null attributes so that the overload below falls back to the document's default
      // attributes.
      BakeGeometry(doc, null, obj_ids);
    }
    public void BakeGeometry(RhinoDoc doc, ObjectAttributes att, List<Guid> obj_ids)
    {
      // The default attributes are created once and shared by every item baked in this call.
      if (att == null)
        att = doc.CreateDefaultAttributes();

      foreach (IGH_BakeAwareData item in m_data)
      {
        if (item == null)
          continue;

        Guid id;
        // Only the ids of items that report a successful bake are appended. Failed items are
        // skipped silently, so obj_ids can grow by fewer entries than there are items.
        if (item.BakeGeometry(doc, att, out id))
          obj_ids.Add(id);
      }
    }
    #endregion
  }
}
