/*
 * Supplies the canvas behaviour of the obsolete cluster component: selecting it also selects or
 * deselects every object in its internal document, hovering shows a tooltip with a thumbnail
 * diagram of the internal objects, and double-clicking opens the cluster properties editor. The
 * internal document is reached through the owning GH_Cluster_OBSOLETE, and the members that use it
 * handle a null document.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;

using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel.Undo.Actions;
using Grasshopper.Kernel.Attributes;

namespace Grasshopper.Kernel.Special
{
  /// <summary>
  /// Obsolete: Provides a component UI attributes class for clusters.
  /// </summary>
  public class GH_ClusterAttributes_OBSOLETE : GH_ComponentAttributes
  {
    #region constructors and overrides

    public GH_ClusterAttributes_OBSOLETE(GH_Cluster_OBSOLETE owner)
      : base(owner)
    {
    }

    private GH_Document ClusterDocument()
    {
      var cluster = (GH_Cluster_OBSOLETE)Owner;
      return cluster.InternalDocument;
    }

    public override bool Selected
    {
      get
      {
        return base.Selected;
      }
      set
      {
        // Returning early when the value is unchanged avoids walking the whole internal document
        // on redundant selection writes.
        if (base.Selected == value)
          return;

        base.Selected = value;
        GH_Document doc = ClusterDocument();
        if (null != doc)
        {
          foreach (IGH_DocumentObject obj in doc.Objects)
            obj.Attributes.Selected = value;
        }
      }
    }

    public override bool TooltipEnabled
    {
      get { return true; }
    }

    public override void SetupTooltip(PointF point, GH_TooltipDisplayEventArgs e)
    {
      e.Title = Owner.NickName;
      e.Text = Owner.Description;
      e.Icon = Owner.Icon_24x24;

      GH_Document doc = ClusterDocument();
      // A cluster with no internal document gets a text-only tooltip with no diagram.
      if (null == doc)
      {
        e.Description = "Empty Cluster";
      }
      else
      {
        List<IGH_DocumentObject> objects = new List<IGH_DocumentObject>();
        foreach (var obj in doc.Objects)
        {
          // Input and output hooks are left out of the thumbnail so it shows only the working
          // objects.
          if (obj is GH_ClusterInputHook)
            continue;
          if (obj is GH_ClusterOutputHook)
            continue;
          objects.Add(obj);
        }

        var painter = new GH_DocDiagramPainter();
        painter.IgnoreSelectedStates = true;
        painter.PaintDiagram(objects, 330, 180, 50);

        var bmp = painter.Image;
        if (bmp != null)
        {
          var gfx = Graphics.FromImage(bmp);
          GH_GraphicsUtil.ShadowRectangle(gfx, new Rectangle(0, 0, bmp.Width, bmp.Height), 10, 50);

          string copyright = ((GH_Cluster_OBSOLETE)Owner).AuthorCopyright;
          if (!string.IsNullOrEmpty(copyright))
          {
            SolidBrush brush = new SolidBrush(Color.FromArgb(120, Color.Black));
            gfx.TextRenderingHint = GH_TextRenderingConstants.GH_CrispText;
            gfx.DrawString(copyright, GH_FontServer.Small, brush, new Rectangle(0, 0, bmp.Width - 3, bmp.Height - 3), GH_TextRenderingConstants.StringFormat(StringAlignment.Far, StringAlignment.Far));
            brush.Dispose();
          }
        }
        e.Diagram = painter.Image;
      }
    }

    /// <summary>
    /// The event is always reported as handled, so the canvas does no further double-click
    /// processing for this object.
    /// </summary>
    public override GH_ObjectResponse RespondToMouseDoubleClick(GH_Canvas sender, GH_CanvasMouseEvent e)
    {
      ((GH_Cluster_OBSOLETE)Owner).DisplayClusterPropertiesEditor();
      return GH_ObjectResponse.Handled;
    }

    #endregion
  }
}
