using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using Grasshopper.GUI.Canvas.Interaction;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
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
  public void SearchPopupKeepsTheTypingWithTheMouseLeftWhereItOpenedAndOverAHit()
  {
    InShownEditor(editor =>
    {
      var canvas = FindControl<GH_Canvas>(editor);
      var doc = new GH_Document(Rhino.RhinoDoc.ActiveDoc);
      canvas.Document = doc;
      Cursor.Position = canvas.PointToScreen(new Point(300, 200));
      Assert.True(canvas.ShowComponentSearchBox());
      var popup = editor.OwnedForms.OfType<GH_PopupSearchDialog>().Last();
      var box = popup.Controls.OfType<TextBox>().First();
      var hits = popup.Controls["pnlHits"];
      // Each key is posted to the focused window, as Mono's loop hands a typed key on. The list
      // growing around the resting pointer made a move over a hit, whose tooltip took the focus and
      // the keys after the first; the pointer moved onto the bottom hit shows that hit's tooltip.
      var xplat = typeof(Control).Assembly.GetType("System.Windows.Forms.XplatUI");
      var msg = xplat.Assembly.GetType("System.Windows.Forms.Msg");
      void Settle()
      {
        for (int i = 0; i < 10; i++) { Thread.Sleep(20); Application.DoEvents(); }
      }
      void Post(int message, int key)
      {
        xplat.GetMethod("PostMessage", BindingFlags.NonPublic | BindingFlags.Static, null, new[] { typeof(System.IntPtr), msg, typeof(System.IntPtr), typeof(System.IntPtr) }, null)
          .Invoke(null, new object[] { xplat.GetMethod("GetFocus", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null), System.Enum.ToObject(msg, message), (System.IntPtr)key, System.IntPtr.Zero });
        Settle();
      }
      foreach (char c in "addit")
        Post(0x102, c);
      Assert.Equal("addit", box.Text);
      Assert.False(GH_Tooltip.TooltipForm.Visible);
      Cursor.Position = hits.PointToScreen(new Point(10, hits.Height - 13));
      Settle();
      Assert.True(GH_Tooltip.TooltipForm.Visible);
      Post(0x100, (int)Keys.Return);
      Assert.True(popup.IsDisposed);
      Assert.Equal("Addition", doc.Objects.Single().Name);
    });
  }

  [Fact]
  public void ReturnInSetNumberBoxSetsTheNumberAndLeavesTheMenuOpenThenEscapeClosesIt()
  {
    InShownEditor(editor =>
    {
      var canvas = FindControl<GH_Canvas>(editor);
      canvas.Document = new GH_Document(Rhino.RhinoDoc.ActiveDoc);
      var param = (Param_Number)PlaceNumber(canvas, canvas.Document, new PointF(100, 100));
      var menu = new GH_CanvasMenuStrip();
      param.AppendMenuItems(menu);
      menu.Show(canvas, new Point(100, 100));
      var setNumber = menu.Items.OfType<ToolStripMenuItem>().First(item => item.Text == "Set Number");
      setNumber.ShowDropDown();
      var box = setNumber.DropDownItems.OfType<ToolStripTextBox>().First();
      box.Text = "7";
      box.Select();
      // Mono's message loop hands the key to the open drop-down, then to the box, then dispatches it.
      var key = Message.Create(box.TextBox.Handle, 0x100, (System.IntPtr)Keys.Return, System.IntPtr.Zero);
      Assert.NotEqual(PreProcessControlState.MessageProcessed, setNumber.DropDown.PreProcessControlMessage(ref key));
      Assert.NotEqual(PreProcessControlState.MessageProcessed, box.TextBox.PreProcessControlMessage(ref key));
      typeof(Control).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(box.TextBox, new object[] { new KeyEventArgs(Keys.Return) });

      Assert.Equal(7.0, param.PersistentData.FirstItem(false).Value);
      Assert.True(setNumber.DropDown.Visible);
      // Escape in the box closes the whole menu, which the canvas's menu disposes (a hidden one stayed open).
      typeof(Control).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(box.TextBox, new object[] { new KeyEventArgs(Keys.Escape) });
      Application.DoEvents();
      Assert.True(menu.IsDisposed);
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

  [Fact]
  public void FileSaveShowsItsMessageInTheStatusBar()
  {
    InShownEditor(editor =>
    {
      var canvas = FindControl<GH_Canvas>(editor);
      canvas.Document = new GH_Document(Rhino.RhinoDoc.ActiveDoc) { FilePath = Path.Combine(Local.NewFolder("GuiTests_"), "saved.ghx") };
      var file = (ToolStripMenuItem)editor.Controls.OfType<MenuStrip>().First().Items["mnuFile"];
      file.DropDownItems["mnuSaveDocument"].PerformClick();
      var label = FindControl<StatusStrip>(editor).Items["lblMessage"];
      // The message is shown on the status bar timer's first tick.
      for (int i = 0; i < 100 && !label.Text.StartsWith("Save successfully completed"); i++)
      {
        Thread.Sleep(10);
        Application.DoEvents();
      }
      Assert.StartsWith("Save successfully completed", label.Text);
    });
  }

  [Fact]
  public void AboutShowsTheBannerWithItsTextAndAClickClosesIt()
  {
    InShownEditor(editor =>
    {
      GH_Banner banner = null;
      Size size = Size.Empty;
      var shown = new Bitmap(600, 300);
      // The banner is modal: it is drawn and clicked from a timer of its own message loop.
      var timer = new System.Windows.Forms.Timer { Interval = 100 };
      timer.Tick += (s, e) =>
      {
        timer.Stop();
        banner = Application.OpenForms.OfType<GH_Banner>().Single(form => form.Modal);
        size = banner.Size;
        banner.DrawToBitmap(shown, banner.ClientRectangle);
        typeof(Control).GetMethod("OnMouseClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(banner, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 10, 10, 0) });
      };
      timer.Start();
      var help = (ToolStripMenuItem)editor.Controls.OfType<MenuStrip>().First().Items["mnuHelp"];
      help.DropDownItems["mnuAbout"].PerformClick();

      Assert.Equal(new Size(500, 200), size);
      Assert.True(banner.IsDisposed);
      // The copyright line is drawn at the bottom right of the banner.
      Color back = shown.GetPixel(2, 100);
      Assert.Contains(Enumerable.Range(300, 190), x => Enumerable.Range(180, 15).Any(y => shown.GetPixel(x, y) != back));
    });
  }

  private static System.Action<GH_NumberSliderPopup> SliderEdit;

  static GuiTests()
  {
    // The slider editor, once loaded, gets the running test's edit; it shows nothing here.
    Eto.Style.Add<GH_NumberSliderPopup>(null, dialog => dialog.Load += (s, e) => SliderEdit?.Invoke(dialog));
  }

  [Fact]
  public void SliderDoubleClickEditorAppliesRangeAndValueOnOkAndNothingOnCancel()
  {
    EtoHeadless.HeadlessPlatform.Init();
    var canvas = NewCanvas(out var doc);
    var slider = new Grasshopper.Kernel.Special.GH_NumberSlider();
    doc.AddObject(slider, false);
    slider.Attributes.PerformLayout();
    // The name part of the slider opens the editor.
    var name = new PointF(slider.Attributes.Bounds.Left + 3, slider.Attributes.Bounds.Top + 5);
    bool answer = false;
    void Edit(bool ok)
    {
      SliderEdit = dialog =>
      {
        // Each value is entered as a user's finished edit of that scroller.
        void Enter(string scroller, decimal value)
        {
          var digits = (GH_DigitScroller)typeof(GH_NumberSliderPopup).GetProperty(scroller, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dialog);
          digits.Value = value;
          digits.DigitScroller.OnValueChanged(false);
        }
        Enter("numUpper", 20);
        Enter("numLower", 10);
        Enter("numValue", 15);
        // The result starts at the other answer, so the closing button's own answer is seen.
        dialog.Result = !ok;
        (ok ? dialog.DefaultButton : dialog.AbortButton).PerformClick();
        answer = dialog.Result;
      };
      try { slider.Attributes.RespondToMouseDoubleClick(canvas, At(canvas, name, MouseButtons.Left)); }
      finally { SliderEdit = null; }
    }

    Edit(false);
    Assert.False(answer);
    Assert.Equal((0m, 1m, 0.25m), (slider.Slider.Minimum, slider.Slider.Maximum, slider.Slider.Value));
    Edit(true);
    Assert.True(answer);
    Assert.Equal((10m, 20m, 15m), (slider.Slider.Minimum, slider.Slider.Maximum, slider.Slider.Value));
  }

  [Fact]
  public void OpenedAndSavedFilesComeFirstInRecentFilesAfterRestart()
  {
    string folder = Local.NewFolder("GuiTests_");
    string saved = Path.Combine(folder, "saved.ghx"), opened = Path.Combine(folder, "opened.ghx");
    Assert.True(new GH_DocumentIO(new GH_Document(Rhino.RhinoDoc.ActiveDoc) { FilePath = saved }).Save());
    File.Copy(saved, opened);
    Assert.True(new GH_DocumentIO().Open(opened));

    // A restart reads the list that was written, newest last.
    var restarted = new Grasshopper.GUI.MRU.GH_MRU_Server();
    restarted.ReadList();
    Assert.Equal(new[] { saved, opened }, restarted.Records.Skip(restarted.Records.Count - 2).Select(r => r.FilePath));
    InShownEditor(editor =>
    {
      var file = (ToolStripMenuItem)editor.Controls.OfType<MenuStrip>().First().Items["mnuFile"];
      file.ShowDropDown();
      var recent = (ToolStripMenuItem)file.DropDownItems["mnuRecentFiles"];
      Assert.True(recent.Enabled);
      recent.ShowDropDown();
      Application.DoEvents();
      // The list is shown at its full size, not shrunk to the drop-down's empty size.
      Assert.True(recent.DropDown.Height >= 450);
      file.HideDropDown();
    });
  }

  [Fact]
  public void SetMultipleEditorGivesBackEveryItemItShowsNullsIncluded()
  {
    // One line per item, an empty one for a null item: a flat list, and branches under path lines.
    var flat = new GH_Structure<GH_Number>();
    flat.AppendRange(new[] { new GH_Number(1), null, new GH_Number(3) }, new GH_Path(0));
    var tree = new GH_Structure<GH_Number>();
    tree.Append(null, new GH_Path(0, 0));
    tree.AppendRange(new[] { new GH_Number(2), null }, new GH_Path(0, 1));
    foreach (var data in new[] { flat, tree })
    {
      var editor = new GH_MultilineGooEditor();
      editor.SetDataTree(data);
      var back = editor.GetDataTree<GH_Number>();
      Assert.Equal(data.Paths.Select(p => p.ToString()), back.Paths.Select(p => p.ToString()));
      Assert.Equal(data.FlattenData().Select(n => n?.Value), back.FlattenData().Select(n => n?.Value));
    }
  }

  [Fact]
  public void RibbonDropdownWithNothingToShowAndScrollBarTooNarrowForAGripAreMade()
  {
    // A panel's dropdown when all its items are hidden, and a bar two pixels wide painted: both threw.
    using (var dropdown = new Grasshopper.GUI.Ribbon.GH_RibbonDropdown())
    {
      dropdown.SetOwner(new Grasshopper.GUI.Ribbon.GH_RibbonPanel("Hidden"));
      dropdown.PopulateContent(new System.Collections.Generic.List<IGH_ObjectProxy>());
      Assert.Empty(dropdown.Controls.OfType<Panel>().SelectMany(panel => panel.Controls.Cast<Control>()));
    }
    using (var bar = new GH_VerticalScrollBar { Size = new Size(2, 100) })
    using (var shown = new Bitmap(2, 100))
    {
      Assert.True(bar.Grip.IsEmpty);
      bar.DrawToBitmap(shown, bar.ClientRectangle);
    }
  }
  private const BindingFlags Members = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance;

  [Fact]
  public void KnobOptionsShowTheRememberedValueAgainAndSamplerPreviewWithoutSamplerReverts()
  {
    EtoHeadless.HeadlessPlatform.Init();
    // Limits 0 to 10 show 10 for a value of 15; the user raising the maximum to 20 shows 15 again.
    var knob = new GH_ControlKnobOptionsForm { LimitValue = true, MinimumValue = 0, MaximumValue = 10, Value = 15 };
    Assert.Equal(10m, knob.Value);
    var maximum = (GH_DigitScroller)typeof(GH_ControlKnobOptionsForm).GetProperty("MaximumScroller", Members).GetValue(knob);
    maximum.Value = 20;
    maximum.DigitScroller.OnValueChanged(false);
    Assert.Equal(15m, knob.Value);

    // Preview with no sampler, then Cancel: the revert has nothing to restore.
    var sampler = new GH_ImageSamplerSettingsDialog();
    ((Eto.Forms.Button)typeof(GH_ImageSamplerSettingsDialog).GetField("btnPreview", Members).GetValue(sampler)).PerformClick();
    sampler.RevertSettings();
  }

  [Fact]
  public void CssStyleRefusedForAUsedSelectorIsNotWritten()
  {
    var sheet = new Grasshopper.GUI.HTML.GH_CssStyleSheet();
    sheet.AddStyle(new Grasshopper.GUI.HTML.GH_CssStyle("p", new Grasshopper.GUI.HTML.GH_CssProperty("color", "red")));
    Assert.ThrowsAny<System.ArgumentException>(() => sheet.AddStyle(new Grasshopper.GUI.HTML.GH_CssStyle("p", new Grasshopper.GUI.HTML.GH_CssProperty("color", "blue"))));
    Assert.Single(sheet.Styles);
    Assert.DoesNotContain("blue", sheet.FormatCss(0));
  }

  [Fact]
  public void RecentFilesClearedAndSavedStayClearedAfterRestart()
  {
    var server = new Grasshopper.GUI.MRU.GH_MRU_Server();
    server.ReadList();
    server.AppendRecentFileRecord(System.DateTime.Now, Path.Combine(Local.NewFolder("GuiTests_"), "cleared.ghx"));
    server.WriteList();
    server.Clear();
    server.WriteList();

    var restarted = new Grasshopper.GUI.MRU.GH_MRU_Server();
    restarted.ReadList();
    Assert.Equal(0, restarted.RecordCount);
    // The editor's own list goes back to the file for the tests that follow.
    Grasshopper.Instances.MruServer.WriteList();
  }

  [Fact]
  public void ScriptEditorShrinksOnDeactivateOpensTheParserAndRestoresACacheWithItsOverrides()
  {
    EtoHeadless.HeadlessPlatform.Init();
    // The window loses the focus with the pointer outside it (focus changes do not come headless).
    var editor = new Grasshopper.GUI.Script.GH_ScriptEditor(Grasshopper.GUI.Script.GH_ScriptLanguage.VB);
    var shrink = new Grasshopper.GUI.Script.GH_ShrinkEditorButton { Shrink = true };
    var frame = new Eto.Drawing.Rectangle(500, 500, 700, 500);
    editor.Bounds = frame;
    void Focus(string handler) => typeof(Grasshopper.GUI.Script.GH_ShrinkEditorButton).GetMethod(handler, Members).Invoke(shrink, new object[] { editor, System.EventArgs.Empty });
    Focus("WindowDeactivated");
    Assert.True(shrink.Shrunk);
    Assert.True(editor.ClientSize.Height < 200 && editor.MinimumSize.Height < 200);
    Focus("WindowActivated");
    Assert.Equal((frame, new Eto.Drawing.Size(320, 200)), (editor.Bounds, editor.MinimumSize));

    // A cached script comes back with its overrides in their own editor.
    var code = new Grasshopper.GUI.Script.GH_CodeBlocks();
    code.Add(new[] { "a", "b" }, false);
    code.Add(new[] { "o" }, false);
    editor.SetSourceCode(code);
    var data = typeof(Grasshopper.GUI.Script.GH_ScriptEditor).GetMethod("ScriptToByteArray", Members).Invoke(editor, null);
    code = new Grasshopper.GUI.Script.GH_CodeBlocks();
    code.Add(new[] { "x" }, false);
    code.Add(new[] { "y" }, false);
    editor.SetSourceCode(code);
    Assert.True((bool)typeof(Grasshopper.GUI.Script.GH_ScriptEditor).GetMethod("ByteArrayToScript", Members).Invoke(editor, new[] { data }));
    Assert.Equal(new[] { "a,b", "o" }, editor.GetSourceCode().Select(block => string.Join(",", block.Lines)));
    editor.Close();

    // The Read File component's parser has one writable block.
    var doc = new GH_Document(Rhino.RhinoDoc.ActiveDoc);
    var readFile = new Grasshopper.Kernel.Components.GH_ReadFileComponent();
    doc.AddObject(readFile, false);
    var parser = typeof(Grasshopper.Kernel.Components.GH_ReadFileComponent).GetNestedType("GH_ParserCode", BindingFlags.NonPublic);
    typeof(Grasshopper.Kernel.Components.GH_ReadFileComponent).GetProperty("ParserCode", Members).SetValue(readFile, parser.GetMethod("CreateDefaultCode").Invoke(null, null));
    readFile.Menu_ParserClicked(null, null);
    var opened = Grasshopper.GUI.Script.GH_ScriptEditor.FindScriptEditor(readFile);
    Assert.Equal("action = GH_LineParserAction.Include", opened.GetSourceCode()[0].Lines.First());
    opened.Close();
  }
}
