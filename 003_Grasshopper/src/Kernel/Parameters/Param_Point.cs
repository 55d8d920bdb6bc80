/*
 * Holds three-dimensional point data for a Grasshopper parameter, with an optional text expression
 * that rewrites each non-null, valid point. After the base class collects volatile data,
 * OnVolatileDataCollected evaluates the expression with the point bound to x and stores the result
 * back in place. The expression is set from the context menu or the editor dialog, written under
 * InternalExpression, and read back from that key or from two older keys. Viewport preview draws a
 * cached point list that ClearData discards and DrawViewportWires rebuilds when needed. Gumballs
 * held by the attributes are hidden when the parameter is hidden, locked or removed, or when its
 * document closes, locks or unloads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using Grasshopper.Kernel.Types;
using Grasshopper.Getters;
using Grasshopper.Kernel.Expressions;
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using Grasshopper.GUI.HTML;
using Grasshopper.Kernel.Attributes;
using Grasshopper.Kernel.Undo;
using Grasshopper.Kernel.Undo.Actions;

using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Display;

namespace Grasshopper.Kernel.Parameters
{
  /// <summary>
  /// Point parameter class
  /// </summary>
  public class Param_Point : GH_PersistentGeometryParam<GH_Point>, IGH_ExpressionParameter, IGH_PreviewObject, IGH_BakeAwareObject
  {
    #region variables
    /// <summary>
    /// The menu, the editor and Read turn empty text into null, so most checks here only need to
    /// test for null; the Expression setter does not do this.
    /// </summary>
    private string m_expression;
    bool m_hidden;

    /// <summary>
    /// Valid points cached for drawing. Null means the cache has not been built yet or there was
    /// nothing to draw.
    /// </summary>
    Rhino.Collections.Point3dList m_draw_list;
    #endregion

    /// <summary>
    /// Initializes a new instance of the Grasshopper.Kernel.Parameters.Param_Point class.
    /// </summary>
    public Param_Point()
      : base(new GH_InstanceDescription("Point", "Pt",
          "Contains a collection of three-dimensional points",
          "Params", "Geometry"))
    {
    }

    public override void CreateAttributes()
    {
      m_attributes = new Param_PointAttributes(this);
    }

    #region casting methods
    protected override GH_Point InstantiateT() { return new GH_Point(); }
    /// <summary>
    /// Only a raw Point3d is converted here; any other input yields null.
    /// </summary>
    protected override GH_Point PreferredCast(object data)
    {
      if (data is Point3d)
        return new GH_Point((Point3d)data);
      return null;
    }
    /// <summary>
    /// The getter is seeded with the first existing item so the prompt starts from current data. A
    /// null result from the getter means the user cancelled.
    /// </summary>
    protected override GH_GetterResult Prompt_Singular(ref GH_Point value)
    {
      GH_PointGetter pg = new GH_PointGetter();
      pg.RecreateSetup(m_data.FirstItem(true));
      value = pg.GetPoint();
      if (value == null) return GH_GetterResult.cancel;
      return GH_GetterResult.success;
    }
    /// <summary>
    /// Works like Prompt_Singular, but a null list means cancel.
    /// </summary>
    protected override GH_GetterResult Prompt_Plural(ref List<GH_Point> values)
    {
      GH_PointGetter pg = new GH_PointGetter();
      pg.RecreateSetup(m_data.FirstItem(true));
      values = pg.GetPoints();
      if (values == null) return GH_GetterResult.cancel;
      return GH_GetterResult.success;
    }
    #endregion

    /// <summary>
    /// Redraws the views only when at least one gumball exists, so repeated calls cost nothing once
    /// they are hidden.
    /// </summary>
    private void HideGumballs()
    {
      Param_PointAttributes attributes = m_attributes as Param_PointAttributes;
      if (attributes == null) return;
      if (attributes.GumballCount == 0) return;

      attributes.HideAllGumballs();
      Instances.ActiveRhinoDoc.Views.Redraw();
    }

    #region solution methods
    /// <summary>
    /// Dropping the draw cache forces DrawViewportWires to rebuild it from the next data set
    /// instead of drawing stale points.
    /// </summary>
    public override void ClearData()
    {
      m_draw_list = null;
      base.ClearData();
    }

    /// <summary>
    /// Example: a branch holds [A, null, B], where A is valid and B is invalid. The null is
    /// skipped, B gets an error message and stays as it is, and A is replaced by the expression
    /// result or by null. List lengths never change.
    /// </summary>
    protected override void OnVolatileDataCollected()
    {
      base.OnVolatileDataCollected();

      #region apply point expression
      if (!(string.IsNullOrEmpty(m_expression)))
      {
        // The text is rewritten once and its symbols cached once, outside the loops, so each item
        // only needs a variable rebind and an evaluation.
        string expression_text = GH_ExpressionSyntaxWriter.RewriteForEvaluator(m_expression);


        try
        {
          GH_ExpressionParser parser = new GH_ExpressionParser();
          parser.CacheSymbols(expression_text);

          foreach (List<GH_Point> datalist in m_data.Branches)
          {
            if (datalist == null) continue;

            for (int i = 0; i < datalist.Count; i++)
            {
              if (datalist[i] == null) continue;

              // Clearing the variables before binding x keeps values from the previous item out of
              // this evaluation.
              parser.ClearVariables();
              Point3d pt = datalist[i].Value;

              if (!pt.IsValid)
              {
                this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "An invalid point was encountered");
                continue;
              }

              parser.AddVariable("x", pt);

              GH_Variant result = parser.Evaluate();
              if (result.Type == GH_VariantType.point)
              {
                datalist[i] = new GH_Point(result._Point); 
              }
              else
              {
                // The item is set to null instead of removed so this list stays the same length as
                // other lists matched against it.
                datalist[i] = null;
                this.AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Result of expression was not a point.");
              }
            }
          }
        }
        catch (Exception ex)
        {
          // An exception stops all remaining items. Items already replaced earlier in the loop
          // keep their new values.
          this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, string.Format("Expression generated an error: {0}", ex.Message));
        }
      }
      #endregion
    }
    #endregion

    #region parameter event methods
    /// <summary>
    /// Dropping the expression together with the base effects means later solutions pass points
    /// through unchanged.
    /// </summary>
    public override void RemoveEffects()
    {
      base.RemoveEffects();
      m_expression = null;
    }
    public override void RemovedFromDocument(GH_Document document)
    {
      HideGumballs();
    }
    /// <summary>
    /// Only Close, Lock and Unloaded hide gumballs; other context changes leave them visible.
    /// </summary>
    public override void DocumentContextChanged(GH_Document document, GH_DocumentContext context)
    {
      switch (context)
      {
      case GH_DocumentContext.Close:
      case GH_DocumentContext.Lock:
      case GH_DocumentContext.Unloaded:
        HideGumballs();
        break;
      }
    }
    #endregion

    #region formatting
    public override GH_StateTagList StateTags
    {
      get
      {
        var state_tags = base.StateTags;
        // The expression tag is added only for a non-empty expression.
        if (m_expression != null && m_expression.Length > 0)
          state_tags.Add(new GH_StateTag_Expression(m_expression)); 
        return state_tags;
      }
    }
    #endregion

    #region exposure
    public string Expression
    {
      get { return m_expression; }
      set { m_expression = value; }
    }
    public override GH_Exposure Exposure { get { return GH_Exposure.primary; } }
    #endregion

    #region internal parameter menu
    public override void AppendAdditionalMenuItems(ToolStripDropDown menu)
    {
      base.AppendAdditionalMenuItems(menu);


      // The text box gets an empty string instead of null when no expression is set.
      string expression = m_expression;
      if (expression == null) expression = string.Empty;

      ToolStripMenuItem expression_editor = Menu_AppendItem(menu, "Expression", null, Grasshopper.Resources.Res_ContextMenu.Modifier_Expression_16x16);

      Menu_AppendItem(expression_editor.DropDown, "Expression Editor", Menu_ExpressionEditorClick);
      Menu_AppendTextItem(expression_editor.DropDown, expression,
        Menu_ExpressionItemKeyDown, null,
        true, 200, true);

      // Places the Expression item relative to the listed standard data-mapping items.
      GH_DocumentObject.Menu_MoveItem(expression_editor, new string[] { "Simplify", "Graft", "Flatten", "Reverse" });
    }
    protected void Menu_ExpressionItemKeyDown(GH_MenuTextBox sender, KeyEventArgs e)
    {
      switch (e.KeyCode)
      {
      case Keys.Return:
        // The undo action captures the expression as it was before this edit, so undo restores the
        // old text.
        RecordUndoEvent("Expression", new GH_ExpressionUndoAction(this, Expression));
        e.Handled = true;
        #region apply the input
        string text = sender.Text;
        // An empty entry clears the expression instead of storing an empty string.
        if (text.Length == 0) m_expression = null;
        else m_expression = text;

        this.TriggerAutoSave();
        // An output parameter's data comes from its owning component, so the owner must be expired
        // too before the recompute.
        if (Kind == GH_ParamKind.output) ExpireOwner();
        ExpireSolution(true);
        #endregion
        break;
      case Keys.Escape:
        sender.CloseEntireMenuStructure();
        break;
      }
    }
    protected void Menu_ExpressionEditorClick(object sender, EventArgs e)
    {
      GH_ExpressionEditor ee = new GH_ExpressionEditor();
      ee.PreviewDelegate = ExpressionEditorPreviewButtonClicked;
      ee.Expression = m_expression;

      // The editor's test value for x is the first stored point. It falls back to the origin when
      // there is no data or the point is invalid.
      Point3d test_pt = Point3d.Unset;
      GH_Point pt = m_data.FirstItem(true);
      if (pt != null) test_pt = pt.Value;
      if (!test_pt.IsValid) test_pt = new Point3d(0, 0, 0);

      ee.Variables.Add("x", new GH_Variant(test_pt));

      GH_EtoUtil.CenterFormOnCursor(ee, true);
      if (ee.ShowModal(EtoExtensions.ToEto(Instances.DocumentEditor)))
      {
        // Undo is recorded only when the accepted text actually differs from the current
        // expression.
        if (Expression != ee.txtExpression.Text)
        {
          RecordUndoEvent("Expression", new GH_ExpressionUndoAction(this, Expression));

          Expression = ee.txtExpression.Text;
          if (Expression.Length == 0) Expression = null;
        }
      }

      // Expiring here even when the dialog is cancelled recomputes with the current expression,
      // which replaces results that a preview computed with temporary text.
      if (Kind == GH_ParamKind.output) ExpireOwner();
      ExpireSolution(true);
    }
    protected void ExpressionEditorPreviewButtonClicked(string sExpression)
    {
      //Overwrite the original expression without triggering the undo event.
      string original = m_expression;
      m_expression = sExpression;
      if (m_expression.Length == 0) m_expression = null;

      TriggerAutoSave();

      if (Kind == GH_ParamKind.output) ExpireOwner();
      ExpireSolution(true);

      // The previewed text only affects the solution triggered above. The stored expression, and
      // so what Write saves, stays unchanged.
      m_expression = original;
    }
    #endregion

    #region custom UI methods
    protected override System.Drawing.Bitmap Icon
    {
      get { return Grasshopper.Resources.Res_ObjectIcons.Param_Point_24x24; }
    }
    protected internal override string HtmlHelp_Source()
    {
      var html = new GH_HtmlFormatter(this);
      html.Title = "Point parameter";
      html.Description = "Represents a collection of 3D Point coordinates. <BR>" +
        Environment.NewLine +
        "Point parameters are capable of storing persistent data. You can set the persistent records through the parameter menu.";
      html.ContactURI = "contact@support.example";

      html.AddRemark("Point data is a bit special in that it can be both a Rhino object reference <I>and</I> an actual 3D coordinate. When you specify persistent point data, there's a command option that allows you to switch between different modes. Note that if you window select point objects for persistent storage, there is no saying in what order the points will be stored. If you need a specific order, then you must pick them one by one.", GH_HtmlFormatterPalette.Black, GH_HtmlFormatterPalette.White);

      html.AddRemark("If you reference points as being <I>on</I> a curve or edge, then you can specify how the relationship is constructed. The point can be defined both as a certain percentage along the curve span, or as a certain distance from the start or end.", GH_HtmlFormatterPalette.Black, GH_HtmlFormatterPalette.White);

      html.AddRemark("Point values that pass through this parameter can be post-processed by an expression by setting a custom expression string in the parameter menu. Note that expressions can result in invalid points (an expression can return numeric data for example). <BR> " +
           Environment.NewLine +
           "If the result of an expression is not a valid point, the corresponding data entry will be set to Null, but it will not be removed from the data set in order to avoid list mismaching down the line.", GH_HtmlFormatterPalette.Black, GH_HtmlFormatterPalette.White);

      html.AddRemark("Points are previewed as crosses in the viewport. Typically, these crosses are drawn as OpenGL sprites which results in a rather nippy display performance. However, all is not well in viewport-central and some video cards do not support Sprites. Grasshopper will detect these cards and draw point-crosses the old fashioned way instead, which results in slower display performance. <BR> " +
           Environment.NewLine +
           "It gets worse. Some graphics cards lie about what they can and cannot do, which results in massive communication mix-up which in turn results in a spectacular crash. <BR>" +
           Environment.NewLine +
           "If you are experiencing instant crashes, you should disable the 'Use OpenGL Sprites' option in the View menu.", GH_HtmlFormatterPalette.Black, GH_HtmlFormatterPalette.White);

      html.AddRemark("Points can instantiate themselves from a number of different data types. Points, Vectors, Colours and Planes are all interchangeable.", GH_HtmlFormatterPalette.Black, GH_HtmlFormatterPalette.White);

      html.AddRemark("If confronted with uncastable data, the parameter will contain an error message for each failed conversion", GH_HtmlFormatterPalette.Black, GH_HtmlFormatterPalette.White);

      return html.HtmlFormat();
    }
    #endregion

    #region IO
    public override Guid ComponentGuid
    {
      get { return new Guid("{FBAC3E32-F100-4292-8692-77240A42FD1A}"); }
    }

    public override bool Write(GH_IO.Serialization.GH_IWriter writer)
    {
      // Nothing is written when there is no expression, which Read treats the same as null.
      if (!string.IsNullOrEmpty(m_expression))
        writer.SetString("InternalExpression", m_expression);

      return base.Write(writer);
    }

    public override bool Read(GH_IO.Serialization.GH_IReader reader)
    {
      bool rc = base.Read(reader);
      // Reset first so an expression from before this read cannot survive when the file has none.
      m_expression = null;
      if (reader.ItemExists("InternalExpression"))
        m_expression = reader.GetString("InternalExpression");
      else
      {
        // The older keys are checked only when InternalExpression is absent. If both exist,
        // Expression wins because it is read second. Each is passed through
        // ReplaceExpressionVariable with NickName and "x", the variable name the evaluator binds.
        if (reader.ItemExists("ParameterExpression"))
        {
          m_expression = reader.GetString("ParameterExpression");
          m_expression = GH_ExpressionParam<IGH_Goo>.ReplaceExpressionVariable(m_expression, NickName, "x");
        }
        if (reader.ItemExists("Expression"))
        {
          m_expression = reader.GetString("Expression");
          m_expression = GH_ExpressionParam<IGH_Goo>.ReplaceExpressionVariable(m_expression, NickName, "x");
        }
      }
      if (string.IsNullOrEmpty(m_expression))
        m_expression = null;

      // Gumballs are hidden after loading and shown again only for a selected parameter while
      // gumball preview is enabled.
      HideGumballs();
      if (m_attributes != null)
      { // Attributes may not have been initialised yet at this moment!
        Param_PointAttributes attributes = m_attributes as Param_PointAttributes;
        if (attributes != null && attributes.Selected && CentralSettings.PreviewGumballs)
          attributes.ShowAllGumballs();
      }

      return rc;
    }

    #endregion

    #region IGH_PreviewObject implementation

    /// <summary>
    /// Setting true hides gumballs; setting false does not show them again.
    /// </summary>
    public bool Hidden {
      get
      {
        return m_hidden; 
      }
      set
      {
        m_hidden = value;
        if (value)
          HideGumballs();
      }
    }

    public override bool Locked
    {
      get { return base.Locked; }
      set
      {
        // Returning on an unchanged value avoids a redundant set and gumball hide.
        if (base.Locked == value)
          return;

        base.Locked = value;
        if (value)
          HideGumballs();
      }
    }

    public bool IsPreviewCapable
    {
      get { return true; }
    }

    public BoundingBox ClippingBox
    {
      get { return Preview_ComputeClippingBox(); }
    }

    /// <summary>
    /// Example: three items, one null and one invalid, give a capacity of 3 and one added point.
    /// TrimExcess then shrinks the storage to fit. With no data the cache stays null.
    /// </summary>
    void BuildDrawList()
    {
      int count = m_data.DataCount;
      if (count == 0) return;

      m_draw_list = new Rhino.Collections.Point3dList(count);

      foreach (List<GH_Point> list in m_data.Branches)
      {
        if (list == null) continue;
        
        for (int i = 0; i < list.Count; i++)
        {
          if (list[i] == null) continue;
          
          Point3d pt = list[i].Value;
          if (pt.IsValid) m_draw_list.Add(pt);
        }
      }

      m_draw_list.TrimExcess();
    }

    public void DrawViewportMeshes(IGH_PreviewArgs args)
    {
    }

    /// <summary>
    /// Two null checks are needed: the first triggers a lazy build, and the second covers data that
    /// was empty, which leaves the cache null. In that case a rebuild is tried again on the next
    /// draw.
    /// </summary>
    public void DrawViewportWires(IGH_PreviewArgs args)
    {
      if (m_draw_list == null) BuildDrawList();
      if (m_draw_list == null) return;

      if (m_draw_list.Count() == 0)
        return;

      Rhino.Display.PointStyle style = CentralSettings.PreviewPointStyle;

      // The selection state of the top-level attributes picks the colour. Points are drawn at size
      // 5 in the configured style.
      if (this.Attributes.GetTopLevel.Selected)
        args.Display.DrawPoints(m_draw_list, style, 5, args.WireColour_Selected);
      else
        args.Display.DrawPoints(m_draw_list, style, 5, args.WireColour);
    }
    #endregion

    #region IGH_BakeAwareData implementation
    /// <summary>
    /// Baking is offered only when the parameter holds data.
    /// </summary>
    public bool IsBakeCapable
    {
      get { return !m_data.IsEmpty; }
    }

    public void BakeGeometry(RhinoDoc doc, List<Guid> obj_ids)
    {
      BakeGeometry(doc, null, obj_ids);
    }

    /// <summary>
    /// With no attributes given, the document's defaults are used.
    /// </summary>
    public void BakeGeometry(RhinoDoc doc, ObjectAttributes att, List<Guid> obj_ids)
    {
      if (att == null) att = doc.CreateDefaultAttributes();

      // Each item is baked through its own bake implementation. Null items are skipped, and an ID
      // is collected only when that bake reports success.
      foreach (IGH_BakeAwareData data in m_data)
      {
        if (data == null)
          continue;

        Guid guid;
        if (data.BakeGeometry(doc, att, out guid))
          obj_ids.Add(guid);
      }
    }
    #endregion
  }
}
