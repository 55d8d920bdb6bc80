using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Threading;
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Rhino;
using Rhino.Geometry;
using Xunit;
using static Tests.HostExample;

namespace Tests;

/// <summary>
/// The start: GrasshopperPlugin.rhp loaded by the host example's own loader, its commands
/// run as the host runs them, through RhinoApp.RunScript; the editor is a WinForms window, so these
/// share the GUI collection.
/// </summary>
[Collection("GuiTests")]
public class StartTests
{
  static readonly string Bin = AppDomain.CurrentDomain.BaseDirectory;

  static StartTests()
  {
    EtoHeadless.HeadlessPlatform.Init();
    HostExample.LoadPlugIn("GrasshopperPlugin.rhp");
  }

  static Guid Proxy(string category, string subCategory, string name)
  {
    return Instances.ComponentServer.ObjectProxies
      .Single(p => p.Desc.Category == category && p.Desc.SubCategory == subCategory && p.Desc.Name == name && p.Exposure != GH_Exposure.hidden).Guid;
  }

  /// <summary>
  /// Numbers 2 and 3 (a core parameter) -> Mass Addition (MathComponents.gha) -> Length of Line SDL
  /// (CurveComponents.gha) from (1,2,0) along X: written as a .ghx through GH_DocumentIO, as the editor saves.
  /// </summary>
  static string WriteTestDocument(string folder)
  {
    var doc = new GH_Document(RhinoDoc.ActiveDoc);
    var numbers = new Param_Number { NickName = "N" };
    numbers.PersistentData.Append(new GH_Number(2), new GH_Path(0));
    numbers.PersistentData.Append(new GH_Number(3), new GH_Path(0));
    var sum = (IGH_Component)Instances.ComponentServer.EmitObject(Proxy("Maths", "Operators", "Mass Addition"));
    var line = (IGH_Component)Instances.ComponentServer.EmitObject(Proxy("Curve", "Primitive", "Line SDL"));
    doc.AddObject(numbers, false);
    doc.AddObject(sum, false);
    doc.AddObject(line, false);
    sum.Params.Input[0].AddSource(numbers);
    line.Params.Input[2].AddSource(sum.Params.Output[0]);
    ((Param_Point)line.Params.Input[0]).PersistentData.Append(new GH_Point(new Point3d(1, 2, 0)));
    var direction = (Param_Vector)line.Params.Input[1];
    direction.PersistentData.Clear();
    direction.PersistentData.Append(new GH_Vector(Vector3d.XAxis));
    string path = Path.Combine(folder, "start.ghx");
    doc.FilePath = path;
    Assert.True(new GH_DocumentIO(doc).Save());
    return path;
  }

  static GH_Document Active => Instances.ActiveCanvas.Document;

  static IGH_Component LineOf(GH_Document doc) => doc.Objects.OfType<IGH_Component>().Single(c => c.Name == "Line SDL");

  static Line SolvedLine(GH_Document doc) => ((GH_Line)LineOf(doc).Params.Output[0].VolatileData.AllData(true).Single()).Value;

  [Fact]
  public void GrasshopperCommandOpensEditorWithLoadedLibraries()
  {
    Assert.True(RunScript("Grasshopper").Ok);
    Assert.True(Instances.DocumentEditor.Visible);
    // The component server it shows has loaded the libraries from bin/Components.
    var loaded = Instances.ComponentServer.Libraries.Select(l => Path.GetFileName(l.Location)).ToList();
    Assert.Contains("MathComponents.gha", loaded);
    Assert.Contains("CurveComponents.gha", loaded);
    // ExplicitHistory opens the same editor.
    Assert.True(RunScript("-Grasshopper Window Hide _Enter").Ok);
    Assert.False(Instances.DocumentEditor != null && Instances.DocumentEditor.Visible);
    Assert.True(RunScript("ExplicitHistory").Ok);
    Assert.True(Instances.DocumentEditor.Visible);
  }

  [Fact]
  public void ScriptedDocumentOpensSolvesSavesAndReopens()
  {
    string folder = Local.NewFolder("StartTests_");
    string ghx = WriteTestDocument(folder);
    Assert.True(RunScript("-Grasshopper Document Open \"" + ghx + "\" _Enter").Ok);
    Assert.Equal(ghx, Active.FilePath);
    Assert.Equal(new Line(1, 2, 0, 6, 2, 0), SolvedLine(Active));

    foreach (var name in new[] { "saved.gh", "saved.ghx" })
    {
      string path = Path.Combine(folder, name);
      Assert.True(RunScript("-Grasshopper Document SaveAs \"" + path + "\" _Enter").Ok);
      var io = new GH_DocumentIO();
      Assert.True(io.Open(path));
      Assert.Equal(Active.Objects.Select(o => o.InstanceGuid).OrderBy(g => g), io.Document.Objects.Select(o => o.InstanceGuid).OrderBy(g => g));
    }
    Assert.True(RunScript("-Grasshopper Document Save _Enter").Ok);

    Assert.True(RunScript("-Grasshopper Document Open \"" + Path.Combine(folder, "saved.gh") + "\" _Enter").Ok);
    Assert.Equal(new Line(1, 2, 0, 6, 2, 0), SolvedLine(Active));
    Assert.True(RunScript("-Grasshopper Document Close _Enter").Ok);
    Assert.True(RunScript("-Grasshopper Document CloseAll _Enter").Ok);
    Assert.Equal(0, Instances.DocumentServer.DocumentCount);
  }

  [Fact]
  public void ScriptedWindowSolverAndBannerOptions()
  {
    Assert.True(RunScript("-Grasshopper Window Hide _Enter").Ok);
    Assert.True(RunScript("-Grasshopper Window Load _Enter").Ok);
    Assert.False(Instances.DocumentEditor.Visible);
    Assert.True(RunScript("-Grasshopper Window Toggle _Enter").Ok);
    Assert.True(Instances.DocumentEditor.Visible);
    Assert.True(RunScript("-Grasshopper Window Toggle _Enter").Ok);
    Assert.False(Instances.DocumentEditor.Visible);
    Assert.True(RunScript("-Grasshopper Window Show _Enter").Ok);
    Assert.True(Instances.DocumentEditor.Visible);

    Assert.True(RunScript("-Grasshopper Solver Disable _Enter").Ok);
    Assert.False(GH_Document.EnableSolutions);
    Assert.True(RunScript("-Grasshopper Solver Toggle _Enter").Ok);
    Assert.True(GH_Document.EnableSolutions);
    Assert.True(RunScript("-Grasshopper Solver Disable _Enter").Ok);
    Assert.True(RunScript("-Grasshopper Solver Enable _Enter").Ok);
    Assert.True(GH_Document.EnableSolutions);

    Assert.True(RunScript("-Grasshopper Banner Disable _Enter").Ok);
    Assert.False(Instances.AutoShowBanner);
    Assert.True(RunScript("-Grasshopper Banner Enable _Enter").Ok);
    Assert.True(Instances.AutoShowBanner);
  }

  [Fact]
  public void ScriptedLineTakesSeveralOptionGroups()
  {
    string ghx = WriteTestDocument(Local.NewFolder("StartTests_"));
    try
    {
      Assert.True(RunScript("-Grasshopper Banner Disable Solver Disable Document Open \"" + ghx + "\" _Enter").Ok);
      Assert.False(Instances.AutoShowBanner);
      Assert.False(GH_Document.EnableSolutions);
      Assert.Equal(ghx, Active.FilePath);
    }
    finally { RunScript("-Grasshopper Solver Enable Banner Enable _Enter"); }
  }

  [Fact]
  public void BakeSelectedPutsSolvedLineIntoHostDocument()
  {
    string ghx = WriteTestDocument(Local.NewFolder("StartTests_"));
    Assert.True(RunScript("-Grasshopper Document Open \"" + ghx + "\" _Enter").Ok);
    LineOf(Active).Attributes.Selected = true;
    var before = RhinoDoc.ActiveDoc.Objects.Select(o => o.Id).ToList();

    // The editor's Bake Selected runs -_GrasshopperBake through the host, as its menu does.
    var old = Console.Out;
    var output = new StringWriter();
    Console.SetOut(output);
    try { MenuItem("mnuBakeSelected").PerformClick(); }
    finally { Console.SetOut(old); }

    var added = RhinoDoc.ActiveDoc.Objects.Where(o => !before.Contains(o.Id)).ToList();
    Assert.Single(added);
    Assert.Contains("Added LineCurve " + added[0].Id, output.ToString());
    var curve = (Curve)added[0].Geometry;
    Assert.Equal(new Point3d(1, 2, 0), curve.PointAtStart);
    Assert.Equal(new Point3d(6, 2, 0), curve.PointAtEnd);
    Assert.Equal(Rhino.Commands.Result.Success, Rhino.Commands.Command.LastCommandResult);
  }

  [Fact]
  public void HostExampleStartsPluginAndSavesOpenedDocument()
  {
    string folder = Local.NewFolder("StartTests_");
    string ghx = WriteTestDocument(folder);
    string gh = Path.Combine(folder, "host.gh");
    HostExample.Run("-Grasshopper Document Open \"" + ghx + "\" _Enter\n-Grasshopper Document SaveAs \"" + gh + "\" _Enter\nExit\n", null, "GrasshopperPlugin.rhp");
    var saved = new GH_DocumentIO();
    Assert.True(saved.Open(gh));
    var original = new GH_DocumentIO();
    Assert.True(original.Open(ghx));
    Assert.Equal(original.Document.Objects.Select(o => o.InstanceGuid).OrderBy(g => g), saved.Document.Objects.Select(o => o.InstanceGuid).OrderBy(g => g));
  }

  [Fact]
  public void PythonScriptDrivesEditorThroughPluginObject()
  {
    // A slider (0..10 at 2) into Mass Addition, opened by a script in a host where Grasshopper was never typed.
    string folder = Local.NewFolder("StartTests_");
    var doc = new GH_Document(RhinoDoc.ActiveDoc);
    var slider = new Grasshopper.Kernel.Special.GH_NumberSlider();
    slider.Slider.Maximum = 10;
    slider.Slider.Value = 2;
    var sum = (IGH_Component)Instances.ComponentServer.EmitObject(Proxy("Maths", "Operators", "Mass Addition"));
    doc.AddObject(slider, false);
    doc.AddObject(sum, false);
    sum.Params.Input[0].AddSource(slider);
    doc.FilePath = Path.Combine(folder, "slider.ghx");
    Assert.True(new GH_DocumentIO(doc).Save());
    string script = Path.Combine(folder, "drive.py");
    File.WriteAllText(script, "import Rhino, clr, System\n" +
      "gh = Rhino.RhinoApp.GetPlugInObject('GrasshopperPlugin')\n" +
      "print('opened', gh.OpenDocument(r'" + doc.FilePath + "'), gh.SetSliderValue('" + slider.InstanceGuid + "', 7))\n" +
      "gh.RunSolver(False)\n" +
      "clr.AddReference('Grasshopper')\n" +
      "import Grasshopper\n" +
      "canvas = Grasshopper.Instances.ActiveCanvas\n" +
      "sum = [o for o in canvas.Document.Objects if o.Name == 'Mass Addition'][0]\n" +
      "print('sum', list(sum.Params.Output[0].VolatileData.AllData(True))[0])\n" +
      "print('drawn', canvas.GenerateHiResImageTile(canvas.Viewport, System.Drawing.Color.White) is not None)\n");
    var (output, exitCode) = HostExample.Run("-RunPythonScript \"" + script + "\"\nExit\n", null, "RhinoDLR_Python.rhp", "GrasshopperPlugin.rhp");
    Assert.Equal(0, exitCode);
    Assert.Contains("opened True True", output);
    Assert.Contains("sum 7.0", output);
    // The plug-in's OnLoad loaded the skin, so the canvas objects draw without a display error.
    Assert.Contains("drawn True", output);
    Assert.DoesNotContain("display error", output);
  }

  /// <summary>
  /// Runs the host with the typed lines, then a script that drives the editor's own controls (its
  /// main menu strip as `menu`, `Raise(control, 'OnMouseDown', e)` for an event the control raises
  /// itself), then Exit; its settings under folder.
  /// </summary>
  static (string Output, int ExitCode) RunEditorScript(string folder, string lines, string script)
  {
    string file = Path.Combine(folder, "editor.py");
    File.WriteAllText(file, EditorScript + script);
    return HostExample.Run(lines + "-RunPythonScript \"" + file + "\"\nExit\n", folder, "RhinoDLR_Python.rhp", "GrasshopperPlugin.rhp");
  }

  const string EditorScript = "import clr; clr.AddReference('Grasshopper'); clr.AddReference('System.Windows.Forms')\nimport Grasshopper, System\n" +
    "from System.Windows.Forms import Application, Control, Keys, MenuStrip, MouseButtons, MouseEventArgs\n" +
    "menu = [c for c in Grasshopper.Instances.DocumentEditor.Controls if isinstance(c, MenuStrip)][0]\n" +
    "def Raise(control, name, e): clr.GetClrType(Control).GetMethod(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(control, (e,))\n" +
    "F = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Instance\n" +
    "def RightClick(o):\n" +
    "  canvas = Grasshopper.Instances.ActiveCanvas; o.Attributes.ExpireLayout(); o.Attributes.PerformLayout(); b = o.Attributes.Bounds\n" +
    "  at = canvas.Viewport.ProjectPoint(System.Drawing.PointF(b.X + b.Width / 2, b.Y + b.Height / 2))\n" +
    "  Raise(canvas, 'OnMouseUp', MouseEventArgs(MouseButtons.Right, 1, int(at.X), int(at.Y), 0))\n" +
    "  return clr.GetClrType(Application).GetProperty('KeyboardCapture', F).GetValue(None)\n" +
    "def Post(box, keys):\n" +
    "  xplat = clr.GetClrType(Control).Assembly.GetType('System.Windows.Forms.XplatUI'); msg = xplat.Assembly.GetType('System.Windows.Forms.Msg')\n" +
    "  post = xplat.GetMethod('PostMessage', F, None, System.Array[System.Type]((System.IntPtr, msg, System.IntPtr, System.IntPtr)), None)\n" +
    "  for key in keys: post.Invoke(None, (box.Handle, System.Enum.ToObject(msg, 0x102 if len(key) == 1 else 0x100), System.IntPtr(ord(key) if len(key) == 1 else int(getattr(Keys, key))), System.IntPtr.Zero))\n";

  [Fact]
  public void RecentFilesOpenedAndPickedThenHostExitsWithZero()
  {
    // File > Recent Files opened three times, then a file picked from it: a list left to the
    // finalizer ended the host with 255 after the display closed.
    string folder = Local.NewFolder("StartTests_");
    string ghx = WriteTestDocument(folder);
    var (output, exitCode) = RunEditorScript(folder, "-Grasshopper Document Open \"" + ghx + "\" _Enter\n-Grasshopper Document Close _Enter\n", "file = menu.Items['mnuFile']\n" +
      "recent = file.DropDownItems['mnuRecentFiles']\n" +
      "for pick in (False, False, False, True):\n" +
      "  file.ShowDropDown(); recent.ShowDropDown(); Application.DoEvents()\n" +
      "  if pick: Raise(recent.DropDownItems[0].Control, 'OnMouseDown', MouseEventArgs(MouseButtons.Left, 1, 100, 20, 0))\n" +
      "  else: recent.HideDropDown(); file.HideDropDown()\n" +
      "  Application.DoEvents()\n" +
      "print('opened', Grasshopper.Instances.ActiveCanvas.Document.FilePath)\n");
    Assert.True(exitCode == 0, output);
    Assert.Contains("opened " + ghx, output);
    string settings = Path.Combine(folder, "Host", "Plug-ins");
    Assert.Contains(ghx, File.ReadAllText(Path.Combine(settings, "grasshopper_mru.xml")));
    Assert.True(File.Exists(Path.Combine(settings, "grasshopper_gui.xml")));
  }

  [Fact]
  public void DocumentsMenuOpenedAndRowClickedThenHostExitsWithZero()
  {
    // The documents menu opened three times with two documents, then the first one's row clicked:
    // rows left to the finalizer ended the host with 255 after the display closed.
    string first = WriteTestDocument(Local.NewFolder("StartTests_")), folder = Local.NewFolder("StartTests_"), second = WriteTestDocument(folder);
    var (output, exitCode) = RunEditorScript(folder, "-Grasshopper Document Open \"" + first + "\" _Enter\n-Grasshopper Document Open \"" + second + "\" _Enter\n",
      "documents = menu.Items['mnuDocuments']\n" +
      "for click in (False, False, True):\n" +
      "  documents.ShowDropDown(); Application.DoEvents()\n" +
      "  rows = [i.Control for i in documents.DropDownItems if hasattr(i, 'Control')]\n" +
      "  if click: Raise([r for r in rows if r.Document.FilePath == '" + first + "'][0], 'OnMouseClick', MouseEventArgs(MouseButtons.Left, 1, 20, 20, 0))\n" +
      "  else: documents.HideDropDown()\n" +
      "  Application.DoEvents()\n" +
      "print('active', Grasshopper.Instances.ActiveCanvas.Document.FilePath)\n");
    Assert.True(exitCode == 0, output);
    Assert.Contains("active " + first, output);
  }

  [Fact]
  public void RibbonDropdownClosedByItsLabelThenLeftShownAndHostExitsWithZero()
  {
    // The Input panel's drop-down closed by a release on a label (as a drag from it ends), then
    // opened again and left shown: its disposal lost the focus and closed it anew, until SIGSEGV.
    var (output, exitCode) = RunEditorScript(Local.NewFolder("StartTests_"), "Grasshopper\n",
      "panel = [p for p in Grasshopper.Instances.DocumentEditor.Controls.Find('Ribbon', True)[0].ActiveTab.Panels if p.Name == 'Input'][0]\n" +
      "for leave in (False, True):\n" +
      "  dropdown = panel.DisplayDropdown(True); Application.DoEvents()\n" +
      "  if not leave: Raise(dropdown.Controls['pnlContent'].Controls[0], 'OnMouseUp', MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0))\n" +
      "  Application.DoEvents()\n" +
      "  print('disposed', dropdown.IsDisposed)\n");
    Assert.True(exitCode == 0, output);
    Assert.Contains("disposed True\ndisposed False", output);
  }

  [Fact]
  public void PreviewPlaneSizeShownThenDisplayOpenedTwiceMoreShowsTheStoredSize()
  {
    // Each opening of Display put a new text box in the sub-menu; the one it took out was not
    // disposed, and Mono painting it ended the host. The box, once focused, disabled the menu for good.
    var (output, exitCode) = RunEditorScript(Local.NewFolder("StartTests_"), "Grasshopper\n", "display = menu.Items['mnuDisplay']\n" +
      "for i in range(3):\n" +
      "  display.ShowDropDown(); display.DropDownItems['mnuPlaneRadius'].ShowDropDown(); Application.DoEvents()\n" +
      "  box = display.DropDownItems['mnuPlaneRadius'].DropDownItems[0]; print('size', box.Text, display.DropDown.Enabled)\n" +
      "  Raise(box.Control, 'OnGotFocus', System.EventArgs.Empty); display.HideDropDown(); Application.DoEvents()\n");
    Assert.True(exitCode == 0, output);
    // The stored radius 4 shows as a plane size of 8.
    Assert.Equal(3, output.Split('\n').Count(line => line.Trim() == "size 8.0 True"));
  }

  [Fact]
  public void NavigationPaneClosesByItsIconAndByLosingTheFocus()
  {
    // Closing destroys the pane's window, which takes its focus: the LostFocus handler closed the
    // closing pane again, and again, until the host ended with SIGSEGV.
    string folder = Local.NewFolder("StartTests_"), ghx = WriteTestDocument(folder);
    var (output, exitCode) = RunEditorScript(folder, "-Grasshopper Document Open \"" + ghx + "\" _Enter\n", "from Grasshopper.GUI.Canvas import GH_NavigationPaneDialog\n" +
      "for way in ('icon', 'focus'):\n" +
      "  Grasshopper.Instances.ActiveCanvas.ShowNavigationPane(); Application.DoEvents()\n" +
      "  pane = [f for f in Grasshopper.Instances.DocumentEditor.OwnedForms if isinstance(f, GH_NavigationPaneDialog)][-1]\n" +
      "  click = MouseEventArgs(MouseButtons.Left, 1, pane.Width - 14, 14, 0)\n" +
      "  if way == 'icon': Raise(pane, 'OnMouseDown', click); Raise(pane, 'OnMouseUp', click)\n" +
      "  else: Raise(pane, 'OnLostFocus', System.EventArgs.Empty)\n" +
      "  Application.DoEvents()\n" +
      "  print('closed by', way, pane.IsDisposed)\n");
    Assert.True(exitCode == 0, output);
    Assert.Contains("closed by icon True", output);
    Assert.Contains("closed by focus True", output);
  }

  [Fact]
  public void ObjectMenuNameBoxTakesReturnAndEscapeThenHostExitsWithZero()
  {
    // Run once for each line typed after it: prints the Number param's name and whether the menu
    // before was disposed, right-clicks the param as a user does and posts the line's keys (a key's
    // name, or a character) to the name box of the menu shown; an empty line opens Set Multiple
    // Numbers instead, then closes the menu. A key ended the host, Return and Escape left the menu
    // open, the editor was squeezed to a strip and a menu left to the finalizer ended the host with 255.
    string folder = Local.NewFolder("StartTests_");
    string ghx = WriteTestDocument(folder), script = Path.Combine(folder, "name.py");
    File.WriteAllText(script, EditorScript + @"canvas = Grasshopper.Instances.ActiveCanvas; param = [o for o in canvas.Document.Objects if o.Name == 'Number'][0]
Application.DoEvents(); last = System.AppDomain.CurrentDomain.GetData('menu')
print('name', param.NickName, last is None or last.IsDisposed)
param.Attributes.Pivot = System.Drawing.PointF(200, 100); menu = RightClick(param); System.AppDomain.CurrentDomain.SetData('menu', menu)
keys = input().split(); box = menu.Items[0].Control.Controls[0]; box.Focus()
Post(box, keys)
if not keys:
  item = [i for i in menu.Items if i.Text == 'Set Multiple Numbers'][0]; item.ShowDropDown(); Application.DoEvents()
  host = item.DropDownItems[0]; print('editor', host.Control.Height >= 300 and host.Bounds.Height >= host.Control.Height); menu.Close()
");
    string run = "-RunPythonScript \"" + script + "\"\n";
    var (output, exitCode) = HostExample.Run("-Grasshopper Document Open \"" + ghx + "\" _Enter\n" + run + "End A b Return\n" + run + "c Escape\n" + run + "\nExit\n",
      folder, "RhinoDLR_Python.rhp", "GrasshopperPlugin.rhp");
    Assert.True(exitCode == 0, output);
    Assert.Contains("name N True", output);
    Assert.True(2 == output.Split('\n').Count(line => line.StartsWith("name NAb True")), output);
    Assert.Contains("editor True", output);
  }

  [Fact]
  public void KeysTypedInMenuControlsReachThemThenHostExitsWithZero()
  {
    // Each run prints the values and whether the last sub-menu is open, then opens the sub-menu
    // the line names (object, item, control) with the pointer out of its way, focuses the
    // control's text box, selects the host item as a jump of the mouse leaves it and posts the
    // keys (a character as typed, a key's name as pressed, its character following); or it
    // clicks Commit changes. A key in a box within a container ended the host; Return in Set
    // Multiple Numbers closed the menus or was lost, and in the Domain picker it set nothing.
    string folder = Local.NewFolder("StartTests_"), ghx = Path.Combine(folder, "keys.ghx"), script = Path.Combine(folder, "keys.py");
    var doc = new GH_Document(RhinoDoc.ActiveDoc);
    var objects = new IGH_DocumentObject[] { new Param_Number { NickName = "N" }, new Param_Interval2D { NickName = "D" }, new Grasshopper.Kernel.Special.GH_BarGraph { NickName = "B" } };
    for (int i = 0; i < 3; i++) { doc.AddObject(objects[i], false); objects[i].Attributes.Pivot = new System.Drawing.PointF(100 + 200 * i, 100); }
    doc.FilePath = ghx;
    Assert.True(new GH_DocumentIO(doc).Save());
    File.WriteAllText(script, EditorScript + @"from System.Windows.Forms import TextBox
canvas = Grasshopper.Instances.ActiveCanvas; objs = dict((o.NickName, o) for o in canvas.Document.Objects)
System.Windows.Forms.Cursor.Position = System.Drawing.Point(0, 0); Application.DoEvents(); item = System.AppDomain.CurrentDomain.GetData('item')
def state(): return '%s %s %s' % (objs['B'].BarCount, [str(v) for o in (objs['N'], objs['D']) for v in o.PersistentData.AllData(True)], item is not None and item.DropDown.Visible)
print('typed', state()); line = input().split('|')
if line[0] == 'Commit':
  item.DropDownItems[1].PerformClick(); Application.DoEvents(); print('committed', state())
else:
  if item is not None and item.DropDown.Visible: item.Owner.Close()
  menu = RightClick(objs[line[0]])
  item = [i for i in menu.Items if i.Text == line[1]][0]; item.ShowDropDown(); Application.DoEvents(); System.AppDomain.CurrentDomain.SetData('item', item)
  host = item.DropDownItems[0]; box = host.Control.Controls.Find(line[2], True)[0] if line[2] else host.Control
  if not isinstance(box, TextBox): box = [c for c in box.Controls if isinstance(c, TextBox)][0]
  box.Focus(); box.SelectAll(); host.Select()
  Post(box, line[3].split())
");
    string run = "-RunPythonScript \"" + script + "\"\n";
    var (output, exitCode) = HostExample.Run("-Grasshopper Document Open \"" + ghx + "\" _Enter\n" + run + "N|Set Multiple Numbers|DataBox|D1 Return D2\n" + run + "Commit\n" +
      run + "D|Domain|numUMin|5 Return\n" + run + "B|Bars||5 Return\n" + run + "Commit\nExit\n", folder, "RhinoDLR_Python.rhp", "GrasshopperPlugin.rhp");
    Assert.True(exitCode == 0, output);
    string numbers = "['1.0', '2.0'", domain = numbers + ", 'u:{5.0 To 1.0} v:{0.0 To 1.0}']";
    Assert.Equal(new[] { "typed 10 [] False", "typed 10 [] True", "committed 10 " + numbers + "] False", "typed 10 " + numbers + "] False",
      "typed 10 " + domain + " True", "typed 5 " + domain + " True", "committed 5 " + domain + " False" },
      output.Split('\n').Where(line => line.StartsWith("typed") || line.StartsWith("committed")));
  }

  [Fact]
  public void MenusWithHostedControlsLeftOpenThenHostExitsWithZero()
  {
    // A Domain² param's Domain and a Colour param's Colour, each right-clicked as a user does and
    // left open at Exit: the drop-downs were left to the finalizer, which ended the host with 255.
    string folder = Local.NewFolder("StartTests_"), ghx = WriteTestDocument(folder);
    var (output, exitCode) = RunEditorScript(folder, "-Grasshopper Document Open \"" + ghx + "\" _Enter\n", "from Grasshopper.Kernel.Parameters import Param_Colour, Param_Interval2D\n" +
      "canvas = Grasshopper.Instances.ActiveCanvas\n" +
      "for y, param, name in ((100, Param_Interval2D(), 'Domain'), (150, Param_Colour(), 'Colour')):\n" +
      "  canvas.Document.AddObject(param, False); param.Attributes.Pivot = System.Drawing.PointF(200, y); shown = RightClick(param)\n" +
      "  item = [i for i in shown.Items if i.Text == name][0]; item.ShowDropDown(); Application.DoEvents(); print('open', name, item.DropDown.Visible)\n");
    Assert.True(exitCode == 0, output);
    Assert.True(2 == output.Split('\n').Count(line => line.StartsWith("open ") && line.EndsWith(" True")), output);
    Assert.True(File.Exists(Path.Combine(folder, "Host", "Plug-ins", "grasshopper_gui.xml")));
  }

  [Fact]
  public void FoldersAndDeveloperSettingsCommandsRun()
  {
    Assert.True(RunScript("GrasshopperFolders Settings").Ok);
    // Without a folder chosen there is nothing to open.
    Assert.False(RunScript("GrasshopperFolders _Enter").Ok);
    // The dialog is shown through the Eto stand-in, whose ShowModal returns its default: not OK.
    var (ok, output) = RunScript("GrasshopperDeveloperSettings");
    Assert.False(ok);
    Assert.DoesNotContain("failed", output);
  }

  [Fact]
  public void ExportHelpWritesHelpPagesIntoChosenFolder()
  {
    string folder = Local.NewFolder("StartTests_");
    // The folder dialog opens on the folder used last; OK takes it.
    Instances.Settings.SetValue("Help:ExportFolder", folder);
    var timer = new System.Windows.Forms.Timer { Interval = 200 };
    timer.Tick += (s, e) =>
    {
      var dialog = System.Windows.Forms.Application.OpenForms.Cast<System.Windows.Forms.Form>().LastOrDefault(f => f.AcceptButton != null);
      if (dialog == null) return;
      timer.Stop();
      dialog.AcceptButton.PerformClick();
    };
    timer.Start();
    Assert.True(RunScript("Grasshopper").Ok);
    // Help > Export Help runs "! _GrasshopperExportHelp" through the host.
    try { MenuItem("mnuExportHelp").PerformClick(); }
    finally { timer.Dispose(); }
    var pages = Directory.GetFiles(folder, "*.htm").Select(Path.GetFileName).ToList();
    Assert.Contains(pages, p => p.StartsWith("Grasshopper(") && p.EndsWith("Help Summary.htm"));
    Assert.Contains("Curve.Primitive.4c619bc9-39fd-4717-82a6-1e07ea237bbe.htm", pages);
  }

  // View > Remote Control Panel opens the panel on the canvas's document (the one whose published items it shows).
  [Fact]
  public void RemoteControlPanelFromViewMenuFollowsTheCanvasDocument()
  {
    Assert.True(RunScript("-Grasshopper Document Open \"" + WriteTestDocument(Local.NewFolder("StartTests_")) + "\" _Enter").Ok);
    MenuItem("mnuRemoteControlPanel").PerformClick();
    try { Assert.Same(Active, ((Grasshopper.GUI.RemotePanel.RemoteControlPanel)OpenedPanel(Instances.GrasshopperPluginId)).Document); }
    finally { Instances.HideRemotePanel(); }
  }

  [Fact]
  public void GetSDKDocumentationDownloadsFromSetAddress()
  {
    string prefix = "http://127.0.0.1:" + Local.FreePort() + "/";
    byte[] zip = { 80, 75, 5, 6, 1, 2, 3 };
    using var listener = new HttpListener();
    listener.Prefixes.Add(prefix);
    listener.Start();
    var server = new Thread(() =>
    {
      var context = listener.GetContext();
      context.Response.ContentLength64 = zip.Length;
      context.Response.OutputStream.Write(zip, 0, zip.Length);
      context.Response.Close();
    }) { IsBackground = true };
    server.Start();
    Instances.Settings.SetValue("SDK:DocumentationUrl", prefix + "GrasshopperSDK.zip");
    string target = Path.Combine(Folders.SettingsFolder, "GrasshopperSDK.zip");
    if (File.Exists(target)) File.Delete(target);

    var run = RunScript("GrasshopperGetSDKDocumentation");
    Assert.True(run.Ok, run.Output);
    Assert.Equal(zip, File.ReadAllBytes(target));

    // An address that nothing answers ends the download with an error: the command fails.
    Instances.Settings.SetValue("SDK:DocumentationUrl", "http://127.0.0.1:" + Local.FreePort() + "/GrasshopperSDK.zip");
    run = RunScript("GrasshopperGetSDKDocumentation");
    Assert.False(run.Ok, run.Output);
    Assert.Contains("SDK documentation download failed.", run.Output);
  }

  /// <summary>Compiles a tiny library with mono's C# compiler; references are paths.</summary>
  static string Compile(string folder, string name, string extension, string source, params string[] references)
  {
    string cs = Path.Combine(folder, name + ".cs");
    File.WriteAllText(cs, source);
    string output = Path.Combine(folder, name + extension);
    string facades = Path.Combine(Path.GetDirectoryName(typeof(object).Assembly.Location), "Facades", "netstandard.dll");
    var refs = references.Concat(new[] { "System.Drawing.dll", "System.Windows.Forms.dll", facades }).Select(r => " -r:\"" + r + "\"");
    var info = new ProcessStartInfo("mcs", "-target:library -nowarn:1685 -out:\"" + output + "\"" + string.Concat(refs) + " \"" + cs + "\"")
    {
      RedirectStandardOutput = true,
      UseShellExecute = false,
    };
    using (var mcs = Process.Start(info))
    {
      string log = mcs.StandardOutput.ReadToEnd();
      mcs.WaitForExit();
      Assert.True(mcs.ExitCode == 0, log);
    }
    return output;
  }

  const string PlainComponent = @"
using System;
using Grasshopper.Kernel;
public class {0} : GH_Component
{{
  public {0}() : base(""{1}"", ""{1}"", ""A test component"", ""StartTests"", ""Rules"") {{ }}
  protected override void RegisterInputParams(GH_InputParamManager p) {{ }}
  protected override void RegisterOutputParams(GH_OutputParamManager p) {{ }}
  protected override void SolveInstance(IGH_DataAccess da) {{ }}
  public override Guid ComponentGuid {{ get {{ return new Guid(""{{5A27E5A3-0C1A-4B5E-9E33-6A1D2E7C0B11}}""); }} }}
}}";

  [Fact]
  public void UnloadPluginAndTheLibraryLoadingRules()
  {
    string folder = Local.NewFolder("StartTests_");
    string[] gh = { Path.Combine(Bin, "Grasshopper.dll"), Path.Combine(Bin, "GH_IO.dll"), Path.Combine(Bin, "RhinoCommon.dll") };
    // No info class: the server describes it by a stub of the assembly.
    string plain = Compile(folder, "StartTestsPlain", ".gha", string.Format(PlainComponent, "PlainComponent", "Plain"), gh);
    // An info class, and a component with the Guid of the one above.
    string withInfo = Compile(folder, "StartTestsInfo", ".gha", string.Format(PlainComponent, "CopyComponent", "Copy") + @"
public class StartTestsInfo : GH_AssemblyInfo
{
  public override string Name { get { return ""Start Tests Info""; } }
  public override Guid Id { get { return new Guid(""{7D0C52F4-1D55-4D0B-8C51-2F3A4B5C6D7E}""); } }
}", gh);
    // Built against a newer Grasshopper than this one (its public type alone would load).
    Directory.CreateDirectory(Path.Combine(folder, "newer"));
    string newerKernel = Compile(Path.Combine(folder, "newer"), "Grasshopper", ".dll", "[assembly: System.Reflection.AssemblyVersion(\"1.0.9999.0\")] public class NewerBase { }");
    string newer = Compile(folder, "StartTestsNewer", ".gha", "class Hidden : NewerBase { } public class NewerThing { }", newerKernel);

    Environment.SetEnvironmentVariable("GRASSHOPPER_PLUGINS", string.Join(";", plain, withInfo, newer));
    try
    {
      var before = Instances.ComponentServer;
      Assert.True(RunScript("GrasshopperUnloadPlugin").Ok);
      Assert.Null(Instances.DocumentEditor);
      // The next use loads every library again, the listed ones too.
      var server = Instances.ComponentServer;
      Assert.NotSame(before, server);
      var libraries = server.Libraries;

      var stub = libraries.Single(l => l.Location == plain);
      Assert.IsType<GH_AssemblyInfoStub>(stub);
      Assert.Equal("StartTestsPlain", stub.Name);
      var info = libraries.Single(l => l.Location == withInfo);
      Assert.Equal("Start Tests Info", info.Name);
      Assert.Equal(new Guid("{7D0C52F4-1D55-4D0B-8C51-2F3A4B5C6D7E}"), info.Id);
      Assert.DoesNotContain(libraries, l => l.Location == newer);

      // The first component of a Guid stays; the later one is discarded.
      Assert.Equal("Plain", server.EmitObject(new Guid("{5A27E5A3-0C1A-4B5E-9E33-6A1D2E7C0B11}")).Name);
      Assert.Equal(1, server.DiscardedProxies);

      // The kernel's core libraries are known by the ids their info classes give.
      Assert.True(libraries.Single(l => Path.GetFileName(l.Location) == "MathComponents.gha").IsCoreLibrary);
      Assert.False(stub.IsCoreLibrary);
    }
    finally
    {
      Environment.SetEnvironmentVariable("GRASSHOPPER_PLUGINS", null);
      RunScript("GrasshopperUnloadPlugin");
    }
  }
}
