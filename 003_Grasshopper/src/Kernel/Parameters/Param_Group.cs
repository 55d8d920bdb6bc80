/*
 * Holds geometry groups (GH_GeometryGroup). Preview, render geometry and clipping box calculation
 * all go through the base class helpers. Baking hands each non-null group to its own BakeGeometry
 * and collects the new object ids that succeed.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using Grasshopper.Kernel.Attributes;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Parameters;

using Rhino;
using Rhino.Geometry;
using Rhino.DocObjects;

using Grasshopper.Getters;
using Grasshopper.GUI.HTML;

using GH_IO.Serialization;
using DocObjects = Rhino.DocObjects;

namespace Grasshopper.Kernel.Parameters
{
  public class Param_Group : GH_Param<GH_GeometryGroup>, IGH_PreviewObject, IGH_BakeAwareObject, IGH_RenderAwareObject
  {
    #region Members
    /// <summary>
    /// Backing value for Hidden.
    /// </summary>
    private bool m_hidden = false;
    #endregion

    #region Constructors
    public Param_Group() : base(new GH_InstanceDescription("Group", "Grp", "Contains a collection of geometric groups", "Params", "Geometry")) { }
    #endregion

    protected override GH_GeometryGroup InstantiateT()
    {
      // New instances are empty groups.
      return new GH_GeometryGroup();
    }

    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.septenary | GH_Exposure.dropdown; }
    }
    protected override Bitmap Icon
    {
      get { return Resources.Res_ObjectIcons.Param_Group_24x24; }
    }

    public override string TypeName
    {
      get { return "Group"; }
    }

    protected internal override string HtmlHelp_Source()
    {
      var html = new GH_HtmlFormatter(this)
      {
        Title = "Group parameter",
        Description = "Represents a collection of grouped geometry.",
        ContactURI = "support@vendor.example",
      };

      html.AddRemark("If confronted with uncastable data, the parameter will contain an error message for each failed conversion",
        GH_HtmlFormatterPalette.Black, GH_HtmlFormatterPalette.White);

      return html.HtmlFormat();
    }

    #region IGH_PreviewObject Members
    public bool Hidden
    {
      get { return m_hidden; }
      set { m_hidden = value; }
    }
    public bool IsPreviewCapable
    {
      get { return true; }
    }
    public BoundingBox ClippingBox
    {
      // Computed by the shared preview helper over the current data.
      get { return this.Preview_ComputeClippingBox(); }
    }
    public void DrawViewportMeshes(IGH_PreviewArgs args)
    {
      // Unlike Param_Curve, groups draw meshes as well as wires.
      this.Preview_DrawMeshes(args);
    }
    public void DrawViewportWires(IGH_PreviewArgs args)
    {
      this.Preview_DrawWires(args);
    }
    #endregion

    #region IGH_RenderAwareObject Members
    public void AppendRenderGeometry(GH_RenderArgs args)
    {
      this.Render_AppendGeometry(args);
    }

    #endregion

    #region IGH_BakeAwareObject Members

    public bool IsBakeCapable
    {
      // Bake is offered whenever the data holds any item, including null ones.
      get { return (!m_data.IsEmpty); }
    }
    public void BakeGeometry(RhinoDoc doc, List<Guid> obj_ids)
    {
      this.BakeGeometry(doc, null, obj_ids);
    }
    public void BakeGeometry(RhinoDoc doc, DocObjects.ObjectAttributes att, List<Guid> obj_ids)
    {
      // Null attributes are replaced with the document defaults.
      if (att == null)
        att = doc.CreateDefaultAttributes();
      foreach (GH_GeometryGroup data in m_data)
      {
        if (data == null) continue;
        Guid new_guid;
        // Only successful bakes add an id to the caller's list.
        if (data.BakeGeometry(doc, att, out new_guid))
          obj_ids.Add(new_guid);
      }
    }

    #endregion

    public override Guid ComponentGuid
    {
      get { return new Guid("{B0851FC0-AB55-47d8-BDDA-CC6306A40176}"); }
    }
  }
}
