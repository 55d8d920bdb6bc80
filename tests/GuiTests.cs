using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using Grasshopper.GUI.Canvas.Interaction;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Xunit;

namespace Tests;

/// <summary>
/// The canvas and the editor window are WinForms controls on the editor's shared component server,
/// so these tests do not run side by side with other tests.
/// </summary>
[CollectionDefinition("GuiTests", DisableParallelization = true)]
public class GuiTestsCollection
{
}

/// <summary>
/// The canvas rules the editor's jobs rest on, driven through the canvas and its interactions.
/// </summary>
[Collection("GuiTests")]
public class GuiTests
{
  private static GH_Canvas NewCanvas(out GH_Document doc)
  {
    var canvas = new GH_Canvas { Size = new Size(800, 600) };
    doc = new GH_Document(Rhino.RhinoDoc.ActiveDoc);
    canvas.Document = doc;
    return canvas;
  }

  /// <summary>A canvas mouse event at a point given in canvas units.</summary>
  internal static GH_CanvasMouseEvent At(GH_Canvas canvas, PointF canvasPoint, MouseButtons button)
  {
    PointF control = canvas.Viewport.ProjectPoint(canvasPoint);
    return new GH_CanvasMouseEvent(canvas.Viewport, new MouseEventArgs(button, 1, (int)System.Math.Round(control.X), (int)System.Math.Round(control.Y), 0));
  }

  private static IGH_Param PlaceNumber(GH_Canvas canvas, GH_Document doc, PointF at)
  {
    Assert.True(canvas.InstantiateNewObject(new Param_Number().ComponentGuid, at, false));
    var param = (IGH_Param)doc.Objects[doc.ObjectCount - 1];
    // The canvas lays objects out when it paints them.
    param.Attributes.PerformLayout();
    return param;
  }

  [Fact]
  public void CanvasPlacesComponentCentredOnPoint()
  {
    var canvas = NewCanvas(out var doc);
    var param = PlaceNumber(canvas, doc, new PointF(150, 120));

    Assert.Equal(1, doc.ObjectCount);
    RectangleF bounds = param.Attributes.Bounds;
    Assert.Equal(150f, 0.5f * (bounds.Left + bounds.Right), 1);
    Assert.Equal(120f, 0.5f * (bounds.Top + bounds.Bottom), 1);
  }

  [Fact]
  public void WireInteractionConnectsOutputToInput()
  {
    var canvas = NewCanvas(out var doc);
    var a = PlaceNumber(canvas, doc, new PointF(100, 100));
    var b = PlaceNumber(canvas, doc, new PointF(300, 160));

    var wire = new GH_WireInteraction(canvas, At(canvas, a.Attributes.OutputGrip, MouseButtons.Left), a);
    canvas.ActiveInteraction = wire;
    wire.RespondToMouseMove(canvas, At(canvas, b.Attributes.InputGrip, MouseButtons.Left));
    var response = wire.RespondToMouseUp(canvas, At(canvas, b.Attributes.InputGrip, MouseButtons.Left));

    Assert.Equal(GH_ObjectResponse.Release, response);
    Assert.Single(b.Sources);
    Assert.Same(a, b.Sources[0]);
    Assert.Empty(a.Sources);
  }

  [Fact]
  public void WindowDraggedRightSelectsOnlyObjectsInside()
  {
    var canvas = NewCanvas(out var doc);
    var inside = PlaceNumber(canvas, doc, new PointF(100, 100));
    var across = PlaceNumber(canvas, doc, new PointF(300, 100));
    RectangleF b = across.Attributes.Bounds;

    // The window runs from the top left to the middle of the second object.
    var from = new PointF(20, 20);
    var to = new PointF(0.5f * (b.Left + b.Right), 200);
    var select = new GH_WindowSelectInteraction(canvas, At(canvas, from, MouseButtons.Left));
    canvas.ActiveInteraction = select;
    select.RespondToMouseMove(canvas, At(canvas, to, MouseButtons.Left));
    select.RespondToMouseUp(canvas, At(canvas, to, MouseButtons.Left));

    Assert.True(inside.Attributes.Selected);
    Assert.False(across.Attributes.Selected);
  }

  [Fact]
  public void WindowDraggedLeftSelectsObjectsItTouches()
  {
    var canvas = NewCanvas(out var doc);
    var inside = PlaceNumber(canvas, doc, new PointF(100, 100));
    var across = PlaceNumber(canvas, doc, new PointF(300, 100));
    RectangleF b = across.Attributes.Bounds;

    var from = new PointF(0.5f * (b.Left + b.Right), 200);
    var to = new PointF(20, 20);
    var select = new GH_WindowSelectInteraction(canvas, At(canvas, from, MouseButtons.Left));
    canvas.ActiveInteraction = select;
    select.RespondToMouseMove(canvas, At(canvas, to, MouseButtons.Left));
    select.RespondToMouseUp(canvas, At(canvas, to, MouseButtons.Left));

    Assert.True(inside.Attributes.Selected);
    Assert.True(across.Attributes.Selected);
  }
  [Fact]
  public void EditorOpensWithMenuRibbonTabsAndEmptyCanvas()
  {
    InShownEditor(editor =>
    {
      var menu = editor.Controls.OfType<MenuStrip>().First();
      Assert.NotEmpty(menu.Items);
      var ribbon = FindControl<Grasshopper.GUI.Ribbon.GH_Ribbon>(editor);
      Assert.NotEmpty(ribbon.Tabs);
      Assert.Contains(ribbon.Tabs, tab => tab.Panels.Count > 0);
      var canvas = FindControl<GH_Canvas>(editor);
      Assert.False(canvas.IsDocument);
    });
  }

  [Fact]
  public void SearchPopupPlacesComponentOnEnterAndClosesOnEscape()
  {
    InShownEditor(editor =>
    {
      var canvas = FindControl<GH_Canvas>(editor);
      var doc = new GH_Document(Rhino.RhinoDoc.ActiveDoc);
      canvas.Document = doc;
      // Each key reaches the popup's text box while it has the focus; hiding the popup takes it away.
      GH_PopupSearchDialog Type(string text, Keys key)
      {
        Assert.True(canvas.ShowComponentSearchBox(canvas.PointToScreen(new Point(300, 200))));
        var popup = editor.OwnedForms.OfType<GH_PopupSearchDialog>().Last();
        var box = popup.Controls.OfType<TextBox>().First();
        box.Focus();
        box.Text = text;
        typeof(Control).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(box, new object[] { new KeyEventArgs(key) });
        Application.DoEvents();
        return popup;
      }

      Assert.True(Type("Addition", Keys.Return).IsDisposed);
      Assert.Equal("Addition", doc.Objects.Single().Name);
      Assert.True(Type("Pan", Keys.Escape).IsDisposed);
      Assert.Equal(1, doc.ObjectCount);
    });
  }

  [Fact]
  public void FileMenuDropsRibbonLayoutSubmenuOnCloseAndRebuildsItOnOpening()
  {
    InShownEditor(editor =>
    {
      var file = (ToolStripMenuItem)editor.Controls.OfType<MenuStrip>().First().Items["mnuFile"];
      var layout = (ToolStripMenuItem)file.DropDownItems["mnuRibbonLayout"];
      foreach (bool open in new[] { true, false, true, false })
      {
        if (open) file.ShowDropDown(); else file.HideDropDown();
        Application.DoEvents();
        Assert.Equal(open, layout.HasDropDownItems);
      }
    });
  }

  private static void InShownEditor(System.Action<GH_DocumentEditor> job)
  {
    var editor = new GH_DocumentEditor();
    editor.Show();
    Application.DoEvents();
    try
    {
      job(editor);
    }
    finally
    {
      editor.Close();
    }
  }

  private static T FindControl<T>(Control parent) where T : Control
  {
    foreach (Control child in parent.Controls)
    {
      if (child is T found) return found;
      T deeper = FindControl<T>(child);
      if (deeper != null) return deeper;
    }
    return null;
  }
}
