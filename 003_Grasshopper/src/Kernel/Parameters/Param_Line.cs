/*
 * Defines a parameter holding line segments that can also draw its lines in the Rhino viewports
 * and bake them into a Rhino document. Lines come from Rhino through GH_LineGetter, singly or as a
 * list, or from casting a Rhino.Geometry.Line. The preview members report a clipping box built
 * from the valid stored lines. Baking walks the same stored data and adds the id of each
 * successfully baked object to the caller's list. A static helper stretches a line so it spans a
 * bounding box.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Attributes;
using WinLinkLabel = System.Windows.Forms.LinkLabel;
using WinSaveFileDialog = System.Windows.Forms.SaveFileDialog;
using WinOpenFileDialog = System.Windows.Forms.OpenFileDialog;

using GH_IO.Serialization;
using Grasshopper.Getters;
using Grasshopper.Kernel.Data;
using RC = Rhino.Commands;
using Grasshopper.GUI.HTML;
using Grasshopper.GUI;
using Rhino.Geometry;
using Rhino;
using Grasshopper.Kernel.Special;
using Grasshopper.Kernel.Parameters.Hints;
using Rhino.DocObjects;
using Grasshopper.GUI.Canvas;

namespace Grasshopper.Kernel.Parameters
{
  public class Param_Line : GH_PersistentParam<GH_Line>, IGH_PreviewObject, IGH_BakeAwareObject
  {
    /// <summary>
    /// Preview visibility flag exposed through Hidden; it starts false.
    /// </summary>
    bool m_hidden;

    public Param_Line() :
      base(new GH_InstanceDescription("Line", "Line", "Contaons a collection of line segments", "Params", "Geometry"))
    {
    }

    protected override GH_Line InstantiateT()
    {
      return new GH_Line();
    }

    protected override GH_Line PreferredCast(object data)
    {
      if (data is Rhino.Geometry.Line)
        return new GH_Line((Rhino.Geometry.Line)data);

      return null;
    }

    public override Guid ComponentGuid
    {
      get { return new Guid("{8529DBDF-9B6F-42e9-8E1F-C7A2BDE56A70}"); }
    }

    public override string TypeName
    {
      get
      {
        return "Line";
      }
    }
    
    public override GH_Exposure Exposure
    {
      get
      {
        return GH_Exposure.secondary;
      }
    }

    protected override Bitmap Icon
    {
      get
      {
        return Grasshopper.Resources.Res_ObjectIcons.Param_Line_24x24;
      }
    }

    protected override GH_GetterResult Prompt_Singular(ref GH_Line value)
    {
      // A null result from the getter means the user aborted the pick.
      value = GH_LineGetter.GetLine();
      if (value == null)
        return GH_GetterResult.cancel;

      return GH_GetterResult.success;
    }

    protected override GH_GetterResult Prompt_Plural(ref List<GH_Line> values)
    {
      // An empty list counts as a cancel, the same as null.
      values = GH_LineGetter.GetLines();
      if (values == null || values.Count == 0)
        return GH_GetterResult.cancel;

      return GH_GetterResult.success;
    }

    protected internal override string HtmlHelp_Source()
    {
      var html = new GH_HtmlFormatter(this)
      {
        Title = "Line parameter",
        Description = @"Represents a collection of Line primitives. Lines are stored as parametric (non-nurbs) curves internally and can thus not be linked to linear curve objects in the Rhino model since lines in Rhino are not guaranteed to remain lines. <BR> <BR>" + System.Environment.NewLine + "Line parameters are capable of storing persistent data. You can set the persistent records through the parameter menu."
      };
      html.ContactURI = @"contact@vendor.example";
      html.AddRemark(
        @"Lines always have a domain from zero to one (0.0 ~ 1.0).");
      html.AddRemark(
        @"Note that lines are treated as finite segments by some components and as infinite rays by others. Read the help topics of these components when in doubt.");
      html.AddRemark(
        @"Lines can instantiate themselves from other parametric lines and from linear curves. Although Line parameters do not accept Rhino object references, they are able to recognize linear nurbs curves when they are offered as input. This means you can sometimes feed lines through components that accept and output curve geometry and still end up with valid lines on the other end.");
      html.AddRemark(
        @"If confronted with uncastable data, the parameter will contain an error message for each failed conversion");

      return html.HtmlFormat();
    }

    #region previewing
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
      get
      {
        // Starts empty, so no data, or only null or invalid lines, gives an empty box.
        BoundingBox bbox = BoundingBox.Empty;

        if (m_data.IsEmpty)
          return bbox;

        foreach (GH_Line line in m_data.NonNulls)
        {
          if (!line.IsValid)
            continue;

          bbox.Union(line.Boundingbox);
        }

        return bbox;
      }
    }

    /// <summary>
    /// Lines have no shaded geometry, so nothing is drawn in the mesh pass.
    /// </summary>
    public void DrawViewportMeshes(IGH_PreviewArgs args)
    {
    }

    public void DrawViewportWires(IGH_PreviewArgs args)
    {
      Preview_DrawWires(args);
    }
    #endregion

    #region baking
    public bool IsBakeCapable
    {
      // True whenever any data is stored, even if every item is null; BakeGeometry skips null
      // items.
      get { return !m_data.IsEmpty; }
    }

    public void BakeGeometry(RhinoDoc doc, List<Guid> obj_ids)
    {
      BakeGeometry(doc, null, obj_ids);
    }

    public void BakeGeometry(RhinoDoc doc, ObjectAttributes att, List<Guid> obj_ids)
    {
      // Without attributes the document's default attributes are used.
      if (att == null)
        att = doc.CreateDefaultAttributes();

      foreach (IGH_BakeAwareData line in m_data)
      {
        if (line == null)
          continue;

        Guid id;
        // Only objects that actually bake add their id, so obj_ids can gain fewer entries than
        // there are items.
        if (line.BakeGeometry(doc, att, out id))
          obj_ids.Add(id);
      }
    }
    #endregion

    /// <summary>
    /// Returns Line.Unset when either the line or the box is invalid.
    /// </summary>
    public static Rhino.Geometry.Line LineThroughBox(Rhino.Geometry.Line P, Rhino.Geometry.BoundingBox B)
    {
      if (!P.IsValid) return Rhino.Geometry.Line.Unset;
      if (!B.IsValid) return Rhino.Geometry.Line.Unset;
      double[] tp = new double[8];

      // Each of the eight box corners is turned into a parameter on the infinite line through P.
      tp[0] = P.ClosestParameter(B.PointAt(0, 0, 0));
      tp[1] = P.ClosestParameter(B.PointAt(1, 0, 0));
      tp[2] = P.ClosestParameter(B.PointAt(1, 1, 0));
      tp[3] = P.ClosestParameter(B.PointAt(0, 1, 0));
      tp[4] = P.ClosestParameter(B.PointAt(0, 0, 1));
      tp[5] = P.ClosestParameter(B.PointAt(1, 0, 1));
      tp[6] = P.ClosestParameter(B.PointAt(1, 1, 1));
      tp[7] = P.ClosestParameter(B.PointAt(0, 1, 1));

      // Minimum and maximum start at the opposite extremes, so the first corner sets both.
      double[] rc = {double.MaxValue, double.MinValue};
      for (int i = 0; i < 8; i++)
      {
        rc[0] = Math.Min(rc[0], tp[i]);
        rc[1] = Math.Max(rc[1], tp[i]);
      }
      // The result spans the extreme parameters and keeps P's direction; for P from (0,0,0) to
      // (1,0,0) and a box from (2,-1,-1) to (5,1,1) the corners give 2 and 5, so the line runs
      // from (2,0,0) to (5,0,0).
      Line L = new Line(P.PointAt(rc[0]), P.PointAt(rc[1]));

      return L;
    }
  } // class
} // namespace
