/*
 * Lets code restrict what a user may do on a canvas. Each validator answers yes or no to questions
 * about accepting, creating, deleting or dragging objects, showing menus or the search box,
 * creating or deleting wires, and navigating. The abstract base allows everything and remembers
 * its canvas between AddedToCanvas and RemovedFromCanvas. The collection holds several validators
 * and says yes only when every one that applies to the canvas's current document says yes. The
 * drop-target and wire validators each wait for one expected action and block several others
 * meanwhile; they paint a hint after the canvas objects are drawn, and on success run a callback
 * and ask the canvas to remove them.
 */
using System;
using System.Collections.Generic;
using Grasshopper.Kernel;

using Grasshopper.GUI.Canvas;

using Grasshopper.Kernel.Special;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;

namespace Grasshopper.GUI.Canvas
{
  public abstract class GH_CanvasValidator : IGH_CanvasValidator
  {
    /// <summary>
    /// Set only by AddedToCanvas and cleared by RemovedFromCanvas, so it is null whenever the
    /// validator is not attached.
    /// </summary>
    private GH_Canvas m_canvas;

    protected GH_CanvasValidator()
    {
    }

    protected GH_Canvas Canvas
    {
      get { return m_canvas; }
    }

    /// <summary>
    /// Null while the validator is detached or when the canvas has no document, so subclasses must
    /// check it before use.
    /// </summary>
    protected GH_Document Document
    {
      get { return m_canvas == null ? null : m_canvas.Document; }
    }

    /// <summary>
    /// Stores the canvas that Canvas and Document read; the overrides in this file call it before
    /// doing their own work.
    /// </summary>
    public virtual void AddedToCanvas(GH_Canvas canvas)
    {
      m_canvas = canvas;
    }

    public virtual void RemovedFromCanvas(GH_Canvas canvas)
    {
      m_canvas = null;
    }

    /// <summary>
    /// By default a validator applies to every document; the collection uses this answer to decide
    /// which validators it asks at all.
    /// </summary>
    public virtual bool AppliesToDocument(Guid id)
    {
      return true;
    }
    
    /// <summary>
    /// Every permission check below defaults to true, so a subclass only overrides the actions it
    /// wants to block or watch.
    /// </summary>
    public virtual bool CanAcceptObject(Guid id)
    {
      return true;
    }

    public virtual bool CanDeleteObject(IGH_DocumentObject @object)
    {
      return true;
    }

    public virtual bool CanDragObject(IGH_DocumentObject @object, PointF dragFromPoint)
    {
      return true;
    }

    public virtual bool CanCreateObject(Guid id, PointF pt)
    {
      return true;
    }

    public virtual bool CanShowCanvasMenu(PointF pt)
    {
      return true;
    }

    public virtual bool CanShowObjectMenu(IGH_DocumentObject @object)
    {
      return true;
    }

    public virtual bool CanShowComponentSearchBox(PointF pt)
    {
      return true;
    }

    public virtual bool CanCreateWire(IGH_Param source, IGH_Param target)
    {
      return true;
    }

    public virtual bool CanDeleteWire(IGH_Param source, IGH_Param target)
    {
      return true;
    }

    public virtual bool CanNavigateCanvas()
    {
      return true;
    }
  }

  /// <summary>
  /// Combines its validators with a logical AND. An action is allowed only if all validators that
  /// apply to the current document allow it, and with no such validators every check returns true.
  /// </summary>
  class GH_CanvasValidatorCollection : GH_CanvasValidator
  {
    #region Fields
    /// <summary>
    /// Validators are asked in insertion order, and the first refusal stops the loop, so later
    /// validators are not called for that check.
    /// </summary>
    readonly List<IGH_CanvasValidator> m_validators = new List<IGH_CanvasValidator>();
    #endregion

    #region Constructors
    public GH_CanvasValidatorCollection()
    {
    }
    #endregion
    
    #region Overrides
    /// <summary>
    /// Passes the attachment on to the validators already held before recording the canvas itself.
    /// </summary>
    public override void AddedToCanvas(GH_Canvas canvas)
    {
      foreach (var validator in m_validators)
        validator.AddedToCanvas(canvas);
      base.AddedToCanvas(canvas);
    }

    public override void RemovedFromCanvas(GH_Canvas canvas)
    {
      foreach (var validator in m_validators)
        validator.RemovedFromCanvas(canvas);
      // Detaching drops every held validator, so they must be added again after the collection is
      // reattached.
      m_validators.Clear();
      base.RemovedFromCanvas(canvas);
    }
    #endregion

    #region Validator control
    /// <summary>
    /// Ignored for null, for duplicates, and while the collection has no canvas; an accepted
    /// validator is attached to the collection's canvas right away.
    /// </summary>
    internal void AddValidator(IGH_CanvasValidator validator)
    {
      if (validator == null)
        return;
      if (Canvas == null)
        return;
      if (m_validators.Contains(validator))
        return;
      
      m_validators.Add(validator);
      validator.AddedToCanvas(Canvas);
    }

    internal void RemoveValidator(IGH_CanvasValidator validator)
    {
      if (validator == null)
        return;
      if (!m_validators.Contains(validator))
        return;

      m_validators.Remove(validator);
      // Uses the collection's current canvas, which is null if the collection itself has been
      // detached.
      validator.RemovedFromCanvas(Canvas);
    }
    #endregion

    #region Drop target support
    
    /// <summary>
    /// Guid.Empty is returned when there is no document, so validators whose association is empty
    /// match a canvas without a document.
    /// </summary>
    private Guid CurrentDocumentID()
    {
      var doc = Document;
      return doc == null ? Guid.Empty : doc.DocumentID;
    }

    public override bool AppliesToDocument(Guid id)
    {
      // the collection delegate applies to all documents
      return true;
    }

    /// <summary>
    /// Returns a new list instead of m_validators itself, so changes made to m_validators during a
    /// check do not disturb the loop iterating the result.
    /// </summary>
    private List<IGH_CanvasValidator> RelevantValidators()
    {
      var docID = CurrentDocumentID();
      var rv = new List<IGH_CanvasValidator>();

      foreach(var v in m_validators)
      {
        if (!v.AppliesToDocument(docID)) continue;
        rv.Add(v);
      }

      return rv;
    }

    public override bool CanAcceptObject(Guid id)
    {
      // Example: with validators A (applies, allows) and B (applies, refuses), the answer is
      // false. If B's AppliesToDocument is false for the current document, B is skipped and the
      // answer is true.
      foreach (var v in RelevantValidators())
        if (!v.CanAcceptObject(id))
          return false;
      
      return true;
    }

    public override bool CanDeleteObject(IGH_DocumentObject @object)
    {
      foreach (var v in RelevantValidators())
        if (!v.CanDeleteObject(@object))
          return false;
      
      return true;
    }

    public override bool CanCreateObject(Guid id, PointF pt)
    {
      foreach (var v in RelevantValidators())
        if (!v.CanCreateObject(id, pt))
          return false;

      return true;
    }

    public override bool CanShowCanvasMenu(PointF pt)
    {
      foreach (var v in RelevantValidators())
        if (!v.CanShowCanvasMenu(pt))
          return false;

      return true;
    }

    public override bool CanShowComponentSearchBox(PointF pt)
    {
      foreach (var v in RelevantValidators())
        if (!v.CanShowComponentSearchBox(pt))
          return false;

      return true;
    }
    #endregion

    #region Wire drawing and routing feedback

    public override bool CanCreateWire(IGH_Param source, IGH_Param target)
    {
      foreach (var v in RelevantValidators())
        if (!v.CanCreateWire(source, target))
          return false;

      return true;
    }

    public override bool CanDeleteWire(IGH_Param source, IGH_Param target)
    {
      foreach (var v in RelevantValidators())
        if (!v.CanDeleteWire(source, target))
          return false;

      return true;
    }
    #endregion

    #region GUI Restriction support

    public override bool CanDragObject(IGH_DocumentObject @object, PointF dragFromPoint)
    {
      foreach (var v in RelevantValidators())
        if (!v.CanDragObject(@object, dragFromPoint))
          return false;
      return true;
    }

    /// <summary>
    /// Same AND rule as the other checks: one applicable validator returning false blocks
    /// navigation.
    /// </summary>
    public override bool CanNavigateCanvas()
    {
      foreach (var v in RelevantValidators())
        if (!v.CanNavigateCanvas())
          return false;

      return true;
    }

    #endregion

  }//--end of class

  /// <summary>
  /// Marks an elliptical region and accepts creation of one specific object type only inside it.
  /// Once a single object of that type is added to the document, it runs DropDelegate and asks the
  /// canvas to remove it.
  /// </summary>
  public class GH_CanvasDropTargetValidator : GH_CanvasValidator
  {
    public GH_CanvasDropTargetValidator()
    {
      // With these empty values, no region is drawn and no object type is accepted until the
      // caller sets them.
      DocumentAssociation = Guid.Empty;
      DropRegion = RectangleF.Empty;
      DropID = Guid.Empty;
      DropText = null;
    }

    public override void AddedToCanvas(GH_Canvas canvas)
    {
      base.AddedToCanvas(canvas);
      // These subscriptions are undone in RemovedFromCanvas; without that, the canvas would keep
      // painting and notifying this validator after it is removed.
      canvas.CanvasPostPaintObjects += RenderRegion;
      canvas.Document_ObjectsAdded += ObjectsAdded;

      // Binds the validator to the document shown when it was added, so later AppliesToDocument
      // checks exclude it on other documents.
      if (canvas != null && canvas.Document != null)
        DocumentAssociation = canvas.Document.DocumentID;
    }

    public override void RemovedFromCanvas(GH_Canvas canvas)
    {
      base.RemovedFromCanvas(canvas);
      canvas.CanvasPostPaintObjects -= RenderRegion;
      canvas.Document_ObjectsAdded -= ObjectsAdded;
    }

    #region Properties

    private Guid DocumentAssociation
    {
      get; set;
    }

    public RectangleF DropRegion
    {
      get; set;
    }

    /// <summary>
    /// True only inside the ellipse inscribed in DropRegion, not anywhere in the whole rectangle.
    /// Example: for region (0,0,100,50), point (90,25) gives x=0.8, y=0 and distance 0.8, so it is
    /// inside; point (95,45) gives x=0.9, y=0.8 and distance about 1.2, so it is outside even
    /// though it lies in the rectangle.
    /// </summary>
    private bool IsOnDropRegion(PointF pt)
    {
      // An empty region contains no point, so this test also keeps the divisions below from
      // running with a zero size.
      if (!DropRegion.Contains(pt))
        return false;

      // scale coordinate to -1..1 on each axis
      double x = (double)(pt.X - DropRegion.X) / (double)(DropRegion.Width);
      double y = (double)(pt.Y - DropRegion.Y) / (double)(DropRegion.Height);
      x *= 2;
      y *= 2;
      x-=1;
      y-=1;

      double dist = Math.Sqrt(x * x + y * y);
      return dist < 1.0;
    }

    public Guid DropID
    {
      get; set;
    }

    public string DropText
    {
      get; set;
    }

    public Action DropDelegate
    {
      get; set;
    }
    #endregion

    #region Overrides
    public override bool AppliesToDocument(Guid id)
    {
      return DocumentAssociation == id;
    }

    public override bool CanAcceptObject(Guid id)
    {
      // Exact match only; while this validator applies, every other object type is refused.
      return DropID == id;
    }

    public override bool CanCreateObject(Guid id, PointF pt)
    {
      if (!CanAcceptObject(id))
        return false;
      return IsOnDropRegion(pt);
    }

    /// <summary>
    /// Dragging, deleting, the canvas menu and the search box are all blocked while the validator
    /// applies, which leaves the drop as the expected action.
    /// </summary>
    public override bool CanDragObject(IGH_DocumentObject @object, PointF dragFromPoint)
    {
      return false;
    }

    public override bool CanDeleteObject(IGH_DocumentObject @object)
    {
      return false;
    }

    public override bool CanShowComponentSearchBox(PointF pt)
    {
      return false;
    }
    public override bool CanShowCanvasMenu(PointF pt)
    {
      return false;
    }
    #endregion

    /// <summary>
    /// Reacts only when exactly one object is added; adding several at once, even if the drop type
    /// is among them, does not complete it. The delegate runs before the removal request.
    /// </summary>
    private void ObjectsAdded(GH_Document document, GH_DocObjectEventArgs e)
    {
      if (e.ObjectCount == 1 && e[0].ComponentGuid == DropID)
      {
        if (DropDelegate != null)
          DropDelegate();
        Canvas.RemoveValidator(this);
      }
    }

    #region Render routines
    private void RenderRegion(GH_Canvas canvas)
    {
      // Nothing is drawn until a non-empty region is set.
      if (DropRegion.IsEmpty) return;
      // A validator bound to a document draws only while that document is shown; an unbound one
      // draws on any document.
      if (DocumentAssociation != Guid.Empty)
      {
        var doc = Document;
        if (doc == null) return;
        if (doc.DocumentID != DocumentAssociation) return;
      }
      using (var p = new Pen(Color.DarkBlue, 5.0f))
      {
        // Short dashes with round caps, 5 units wide, drawn over the finished objects.
        p.DashPattern = new[] {2.0f, 2.0f};
        p.EndCap = LineCap.Round;
        p.StartCap = LineCap.Round;
        canvas.Graphics.DrawEllipse(p, DropRegion);
      }

      if (!string.IsNullOrWhiteSpace(DropText))
      {
        using (var b = new SolidBrush(Color.DarkBlue))
        {
          canvas.Graphics.DrawString(DropText, GH_FontServer.Large, b, DropRegion,
            GH_TextRenderingConstants.CenterCenter);
        }
      }
    }
    #endregion

  }//--end of class

  /// <summary>
  /// Waits for the user to connect one specific output parameter to one specific input parameter
  /// and draws a dotted hint along that wire. Meanwhile it blocks object creation, dragging, the
  /// canvas menu, the search box and wire deletion.
  /// </summary>
  public class GH_CanvasWireValidator : GH_CanvasValidator
  {
    public GH_CanvasWireValidator()
    {
      DocumentAssociation = Guid.Empty;
      WireSourceText = "Click";
      WireTargetText = "Release";
      WireMotionText = "Drag";
    }

    public override void AddedToCanvas(GH_Canvas canvas)
    {
      base.AddedToCanvas(canvas);
      canvas.CanvasPostPaintObjects += RenderWire;

      // Same document binding as the drop-target validator uses.
      if (canvas != null && canvas.Document != null)
        DocumentAssociation = canvas.Document.DocumentID;
    }

    public override void RemovedFromCanvas(GH_Canvas canvas)
    {
      base.RemovedFromCanvas(canvas);
      canvas.CanvasPostPaintObjects -= RenderWire;
    }

    #region Properties

    private Guid DocumentAssociation
    {
      get; set;
    }

    public Guid WireSource
    {
      get; set;
    }

    public Guid WireTarget
    {
      get; set;
    }

    public string WireSourceText
    {
      get; set;
    }

    public string WireTargetText
    {
      get; set;
    }

    public string WireMotionText
    {
      get; set;
    }

    public Action WireDelegate
    {
      get; set;
    }
    #endregion

    #region Overrides
    public override bool AppliesToDocument(Guid id)
    {
      return DocumentAssociation == id;
    }

    public override bool CanAcceptObject(Guid id)
    {
      return false;
    }

    public override bool CanCreateObject(Guid id, PointF pt)
    {
      return false;
    }

    public override bool CanDragObject(IGH_DocumentObject @object, PointF dragFromPoint)
    {
      return false;
    }

    public override bool CanShowComponentSearchBox(PointF pt)
    {
      return false;
    }

    public override bool CanShowCanvasMenu(PointF pt)
    {
      return false;
    }

    /// <summary>
    /// Only the configured source-to-target pair is allowed, and every other connection is refused.
    /// On a match the delegate runs and removal is requested before true is returned, so the wire
    /// is still created.
    /// </summary>
    public override bool CanCreateWire(IGH_Param source, IGH_Param target)
    {
      if (source.InstanceGuid != WireSource) 
        return false;
      if (target.InstanceGuid != WireTarget)
        return false;

      // the exact wire was found
      if (WireDelegate != null)
        WireDelegate();
      Canvas.RemoveValidator(this);
      
      return true;
    }

    public override bool CanDeleteWire(IGH_Param source, IGH_Param target)
    {
      return false;
    }

    #endregion

    #region Render routines
    /// <summary>
    /// Does nothing unless both parameters are found in the canvas's current document.
    /// </summary>
    private void RenderWire(GH_Canvas canvas)
    {
      var doc = canvas.Document;
      if (doc == null) return;
      var source = doc.FindParameter(WireSource);
      var target = doc.FindParameter(WireTarget);
      if (source == null) return;
      if (target == null) return;

      var pt_output = source.Attributes.OutputGrip;
      var pt_input = target.Attributes.InputGrip;
      // Ends the hint slightly to the left of the input grip.
      pt_input.X -= 5.0f;

      var path = GH_Painter.ConnectionPath(pt_output, pt_input, GH_WireDirection.right, GH_WireDirection.left);
      var pen = new Pen(Brushes.Black, 6.0f);
      pen.StartCap = LineCap.Round;
      pen.EndCap = LineCap.Round;
      pen.DashCap = DashCap.Round;
      pen.LineJoin = LineJoin.Round;
      // Near-zero dashes with round caps and a gap of 2 turn the 6-unit line into a row of dots.
      pen.DashPattern = new[] {0.1f, 2.0f};
      canvas.Graphics.DrawPath(pen, path);
      pen.Dispose();
      path.Dispose();
    }
    #endregion
  }//--end of class
}
