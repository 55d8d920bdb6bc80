/*
 * Provides a script editor window with two text areas, one for the script and one for its
 * overrides, above a hand-drawn toolbar that shows the owning object's icon, a status message and
 * pluggable buttons. Callers fill the editor with SetSourceCode and read it back with
 * GetSourceCode; the OK button caches the script, saves the window size, raises SourceCodeChanged
 * and closes. Document and document-server events move the editor between states as its owner
 * object or document disappears and returns, and every state change repaints the toolbar. Scripts
 * are also backed up as binary files under the user's application data folder, where only a fixed
 * number are kept and any can be restored through a timeline menu.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms.VisualStyles;
using System.Reflection;
using System.Drawing.Drawing2D;

using GH_IO;
using Rhino.UI;
using Rhino.UI.Controls;
using Rhino.Runtime;

using Grasshopper.Kernel;
using Grasshopper.GUI.Base;
using Grasshopper.GUI.Canvas;
using Grasshopper.Documentation;
using Grasshopper.GUI.MRU;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Special;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Attributes;
using Grasshopper.Plugin;
using Eto.Forms;
using Eto.Drawing;

namespace Grasshopper.GUI.Script
{
  /// <summary>
  /// Default implementation of ScriptEditor form.
  /// </summary>
  public partial class GH_ScriptEditor : Eto.Forms.Form
  {
    /// <summary>
    /// Every constructed editor is added here and removed again on UnLoad; FindScriptEditor
    /// searches this list to reuse an open editor for an object.
    /// </summary>
    public static readonly List<GH_ScriptEditor> InstanceTable = new List<GH_ScriptEditor>();

    private enum EditorState
    {
      None,
      Valid,
      MissingScriptComponent,
      MissingGrasshopperDocument,
    }

    /// <summary>
    /// Set directly rather than through State, because the State setter repaints ToolPanel, which
    /// does not exist until InitializeComponent has run.
    /// </summary>
    private GH_ScriptEditor.EditorState m_editorState = EditorState.None;

    /// <summary>
    /// Kept apart from m_document so that a document reloaded with the same ID can be recognised in
    /// ServerDocumentAdded after the original instance is gone.
    /// </summary>
    private Guid m_documentId = Guid.Empty;

    private Guid m_objectId = Guid.Empty;

    private GH_Document m_document = null;

    /// <summary>
    /// The order of this list sets the toolbar layout: the first button sits at the far right and
    /// each later one sits one cell to its left.
    /// </summary>
    private readonly List<GH_ScriptEditorButton> Buttons = new List<GH_ScriptEditorButton>();

    /// <summary>
    /// Bounds of the button under the mouse that should be highlighted; Empty means none is.
    /// </summary>
    private System.Drawing.Rectangle m_hover = System.Drawing.Rectangle.Empty;

    /// <summary>
    /// Captured once at construction, so the icon still shows after the owner has been deleted.
    /// </summary>
    private System.Drawing.Bitmap m_objectIcon = null;

    private GH_ScriptLanguage m_language = GH_ScriptLanguage.CS;

    private const int ButtonSize = 32;

    private const int ButtonPadding = 2;

    /// <summary>
    /// Number of cached source files which can exist at any given time.
    /// </summary>
    public const int CacheLimit = 500;
    public GH_ScriptEditor(GH_ScriptLanguage language)
      : base()
    {
      this.Closing += GH_ScriptEditor_FormClosing;
      this.Load += GH_ScriptEditor_Load;
      this.UnLoad += GH_ScriptEditor_Disposed;

      // Registered before InitializeComponent runs, so the table also holds editors created
      // through this constructor alone, which have an empty object ID.
      GH_ScriptEditor.InstanceTable.Add(this);

      this.InitializeComponent();

      this.m_language = language;
      // Replaces the designer's client size with the size stored the last time OK was pressed,
      // falling back to 700 by 500.
      this.Width = Instances.Settings.GetValue("ScriptEditor:Width", 700);
      this.Height = Instances.Settings.GetValue("ScriptEditor:Height", 500);
    }

    public GH_ScriptEditor(GH_ScriptLanguage language, IGH_DocumentObject owner)
      : this(language)
    {
      // The owner must be non-null and must belong to a document; either failure throws, and the
      // editor then never reaches the Valid state.
      if (owner == null)
      {
        throw new ArgumentNullException("owner");
      }

      this.m_objectId = owner.InstanceGuid;
      this.m_objectIcon = owner.Icon_24x24;

      this.m_document = owner.OnPingDocument();
      if (this.m_document == null)
      {
        throw new ArgumentNullException("owner.OnPingDocument()");
      }

      this.m_documentId = this.m_document.DocumentID;

      // Hooks the owner document's add and delete events now; Load calls this again, and
      // AddDocumentHandlers unhooks first, so the handlers are never attached twice.
      this.AddDocumentHandlers();

      this.State = EditorState.Valid;
    }

    /// <summary>
    /// Returns the first open editor bound to the owner's instance ID, or null when none matches.
    /// </summary>
    public static GH_ScriptEditor FindScriptEditor(IGH_DocumentObject owner)
    {
      foreach (var editor in InstanceTable)
      {
        if (editor.m_objectId == owner.InstanceGuid)
        {
          return editor;
        }
      }

      return null;
    }

    void GH_ScriptEditor_Disposed(object sender, EventArgs e)
    {
      GH_ScriptEditor.InstanceTable.Remove(this);
    }
    void GH_ScriptEditor_Load(object sender, EventArgs e)
    {
      // These server subscriptions are removed again in the Closing handler.
      Instances.DocumentServer.DocumentRemoved += this.ServerDocumentRemoved;
      Instances.DocumentServer.DocumentAdded += this.ServerDocumentAdded;
      this.AddDocumentHandlers();

      foreach (var button in this.Buttons)
      {
        // Buttons are told about the form before LayoutToolbar gives them their bounds.
        button.FormHandleCreated(this);
      }

      this.LayoutToolbar();
    }
    protected override void OnUnLoad(EventArgs e)
    {
      base.OnUnLoad(e);

      foreach (var button in this.Buttons)
      {
        button.FormHandleDestroyed(this);
      }
    }
    void GH_ScriptEditor_FormClosing(object sender, CancelEventArgs e)
    {
      Instances.DocumentServer.DocumentRemoved -= this.ServerDocumentRemoved;
      Instances.DocumentServer.DocumentAdded -= this.ServerDocumentAdded;
      this.RemoveDocumentHandlers();
    }

    private EditorState State
    {
      get
      {
        return this.m_editorState;
      }
      set
      {
        this.m_editorState = value;
        // Every state change repaints the toolbar, because both the owner icon and the message
        // depend on the state.
        this.ToolPanel.Invalidate();
      }
    }

    private void AddDocumentHandlers()
    {
      // Unhooking first keeps repeated calls from attaching the same handler twice.
      this.RemoveDocumentHandlers();

      if (this.m_document == null)
      {
        return;
      }

      this.m_document.ObjectsDeleted += this.DocumentObjectsDeleted;
      this.m_document.ObjectsAdded += this.DocumentObjectsAdded;
    }
    private void RemoveDocumentHandlers()
    {
      if (this.m_document == null)
      {
        return;
      }

      this.m_document.ObjectsDeleted -= this.DocumentObjectsDeleted;
      this.m_document.ObjectsAdded -= this.DocumentObjectsAdded;
    }

    /// <summary>
    /// This only has an effect while the owner is missing: when an object with the remembered
    /// instance ID is added back, such as through an undo, the editor becomes Valid again.
    /// </summary>
    private void DocumentObjectsAdded(object sender, GH_DocObjectEventArgs e)
    {
      if (this.State != EditorState.MissingScriptComponent)
      {
        return;
      }

      foreach (var obj in e.Objects)
      {
        if (obj.InstanceGuid != this.m_objectId)
        {
          continue;
        }

        this.State = EditorState.Valid;
        break;
      }
    }
    /// <summary>
    /// This only has an effect while Valid; deleting the owner switches the editor to
    /// MissingScriptComponent and leaves m_document in place, so DocumentObjectsAdded can still
    /// detect the object's return.
    /// </summary>
    private void DocumentObjectsDeleted(object sender, GH_DocObjectEventArgs e)
    {
      if (this.State != EditorState.Valid)
      {
        return;
      }

      foreach (var obj in e.Objects)
      {
        if (obj.InstanceGuid != this.m_objectId)
        {
          continue;
        }

        this.State = EditorState.MissingScriptComponent;
        break;
      }
    }
    /// <summary>
    /// This only has an effect while the document is missing: a newly added document is accepted
    /// when its ID matches and it contains the owner object, and it then becomes the current
    /// document.
    /// </summary>
    private void ServerDocumentAdded(GH_DocumentServer sender, GH_Document doc)
    {
      if (this.State != EditorState.MissingGrasshopperDocument)
      {
        return;
      }

      if (doc.DocumentID != this.m_documentId)
      {
        return;
      }

      foreach (var obj in doc.Objects)
      {
        if (obj.InstanceGuid != this.m_objectId)
        {
          continue;
        }

        this.m_document = doc;
        this.State = EditorState.Valid;
        break;
      }
    }
    private void ServerDocumentRemoved(GH_DocumentServer sender, GH_Document doc)
    {
      if (this.m_document == null)
      {
        return;
      }

      // Matching is by reference, so only the exact document instance being removed counts; a
      // different instance with the same ID is handled by ServerDocumentAdded.
      if (object.ReferenceEquals(doc, this.m_document))
      {
        this.m_document = null;
        this.State = EditorState.MissingGrasshopperDocument;
      }
    }

    public GH_ScriptLanguage Language
    {
      get
      {
        return this.m_language;
      }
    }

    public System.Drawing.Point CurrentPosition
    {
      get
      {
        return System.Drawing.Point.Empty;
      }
    }
    public void SetCurrentPosition(System.Drawing.Point position)
    {

    }

    /// <summary>
    /// Lists the assemblies that contain a fixed set of framework, Rhino and Grasshopper types; the
    /// macOS interop assembly is added only when running on OSX.
    /// </summary>
    public static List<Assembly> DefaultAssemblies()
    {
      List<Assembly> assemblies = new List<Assembly>();

      assemblies.Add(Assembly.GetAssembly(typeof(System.Uri))); // System
      assemblies.Add(Assembly.GetAssembly(typeof(Utility)));
      assemblies.Add(Assembly.GetAssembly(typeof(GH_ISerializable))); // GH_IO
      assemblies.Add(Assembly.GetAssembly(typeof(Rhino.RhinoApp)));
      assemblies.Add(Assembly.GetAssembly(typeof(System.Xml.Formatting)));
      assemblies.Add(Assembly.GetAssembly(typeof(System.Xml.Linq.XText))); // System.Xml.Linq
      assemblies.Add(Assembly.GetAssembly(typeof(System.Linq.IQueryable))); // System.Core
      assemblies.Add(Assembly.GetAssembly(typeof(System.Windows.Forms.Appearance))); // System.Windows.Forms
      assemblies.Add(Assembly.GetAssembly(typeof(System.Drawing.Color))); // System.Drawing
      assemblies.Add(Assembly.GetAssembly(typeof(System.Data.ConflictOption)));
      assemblies.Add(Assembly.GetAssembly(typeof(System.Net.AuthenticationManager)));
      assemblies.Add(Assembly.GetAssembly(typeof(System.ServiceModel.AuditLevel))); // System.ServiceModel
      assemblies.Add(Assembly.GetAssembly(typeof(Microsoft.VisualBasic.AppWinStyle))); // Microsoft.VisualBasic
      assemblies.Add(Assembly.GetAssembly(typeof(Microsoft.SqlServer.Server.DataAccessKind)));
      if (HostUtils.RunningOnOSX)
      {
        assemblies.Add(Assembly.GetAssembly(typeof(MonoMac.ObjCRuntime.Runtime)));
      }

      return assemblies;
    }
    /// <summary>
    /// Gives the file paths of DefaultAssemblies, in the same order.
    /// </summary>
    public static List<string> DefaultAssemblyLocations()
    {
      List<string> refs = new List<string>();
      foreach (var ass in GH_ScriptEditor.DefaultAssemblies())
      {
        refs.Add(ass.Location);
      }

      return refs;
    }

    public void RegisterAssemblies(List<GH_CustomReference> customReferences = null)
    {
    }

    /// <summary>
    /// Sets the text body of this editor.
    /// </summary>
    /// <param name="code">Source code.</param>
    public void SetSourceCode(GH_CodeBlocks code)
    {
      // The first writable block goes to the Script editor and the second, if there is one, to the
      // Overrides editor; any further writable blocks are ignored.
      List<GH_CodeBlock> rw = code.Where(r => !r.ReadOnly).ToList();

      // At least one writable block is expected, since rw[0] is read whether or not the list is
      // empty.
      this.CodeEditor.Text = string.Join(Environment.NewLine, rw[0].Lines);
      this.CodeEditor2.Text = rw.Count > 1 ? string.Join(Environment.NewLine, rw[1].Lines) : string.Empty;

      this.FocusOnSource();
    }

    /// <summary>
    /// Retrieves the current source code in this editor.
    /// </summary>
    /// <returns>Sourece code.</returns>
    public GH_CodeBlocks GetSourceCode()
    {
      var rc = new GH_CodeBlocks();

      // Splitting with StringSplitOptions.None keeps empty lines, so an empty editor still gives a
      // block of one empty line, and "a" NewLine "b" gives two lines.
      string[] code = this.CodeEditor.Text.Split(new string[] { Environment.NewLine }, System.StringSplitOptions.None);
      // Both blocks are always writable and always present: index 0 holds the script and index 1
      // the overrides, which is the order ScriptToByteArray relies on.
      rc.Add(new GH_CodeBlock(code, false));

      code = this.CodeEditor2.Text.Split(new string[] { Environment.NewLine }, System.StringSplitOptions.None);
      rc.Add(new GH_CodeBlock(code, false));


      return rc;
    }

    public void FocusOnSource()
    {
    }

    /// <summary>
    /// Appends a certain amount of source code to the end of the editor.
    /// </summary>
    /// <param name="code">Source code.</param>
    public void AppendSourceCode(List<string> code)
    {
      // Appended code always goes to the Overrides editor, never to the Script editor.
      var rw = new StringBuilder(CodeEditor2.Text);
      // Non-blank text first gets a line break, so appended code starts on a line of its own;
      // AppendLine then ends the appended code with a newline as well.
      if (!string.IsNullOrWhiteSpace(rw.ToString())) rw.AppendLine();

      rw.AppendLine(string.Join(Environment.NewLine, code));

      this.CodeEditor2.Text = rw.ToString();
    }

    private void OKButton_Click(object sender, EventArgs e)
    {
      // Unhooking first means the document's events no longer reach a form that is about to close.
      this.RemoveDocumentHandlers();
      // The script goes into the cache before listeners receive it, so a backup exists whatever
      // the listener does.
      this.CacheCurrentScript();

      Instances.Settings.SetValue("ScriptEditor:Width", this.Width);
      Instances.Settings.SetValue("ScriptEditor:Height", this.Height);

      // Subscribers are expected to read the new text through GetSourceCode while the form is
      // still open, because Close follows straight after.
      if (SourceCodeChanged != null)
      {
        SourceCodeChanged(this);
      }

      this.Close();
    }

    public delegate void SourceCodeChangedEventHandler(GH_ScriptEditor sender);
    public event SourceCodeChangedEventHandler SourceCodeChanged;

    private void CacheButton_Click(object sender, EventArgs e)
    {
      CacheCurrentScript();
    }

    private void RestoreCacheLabel_LinkClicked(object sender, EventArgs e)
    {
      var files = GetAllCacheFiles();
      if (files == null)
      {
        return;
      }

      if (files.Count == 0)
      {
        return;
      }


      // A WinForms drop-down is used to host a GH_TimeLine control that lists the cache entries,
      // so the user can pick one by its save time.
      ToolStripDropDownMenu menu = new ToolStripDropDownMenu();
      menu.AutoSize = false;
      menu.Width = 250;
      menu.Height = 800;
      menu.AutoClose = true;
      menu.Padding = new System.Windows.Forms.Padding(0);
      menu.Margin = new System.Windows.Forms.Padding(0);
      menu.Renderer = null;
      menu.ShowCheckMargin = false;
      menu.ShowImageMargin = false;

      GH_TimeLine timeline = new GH_TimeLine();
      timeline.BackColor = System.Drawing.SystemColors.Window;
      timeline.BorderStyle = System.Windows.Forms.BorderStyle.None;
      timeline.Margin = new System.Windows.Forms.Padding(0);
      timeline.SetupTimeline(files);
      timeline.Width = 250;
      timeline.Height = 800;
      timeline.FileSelected += CacheMenuItemClicked;

      GH_DocumentObject.Menu_AppendCustomItem(menu, timeline);
      // Menu_AppendCustomItem places the timeline in the menu's first item, which is then sized to
      // fill the menu's display area.
      ToolStripControlHost host = (ToolStripControlHost)menu.Items[0];
      host.AutoSize = false;
      host.Width = menu.DisplayRectangle.Width;
      host.Height = menu.DisplayRectangle.Height;

      var sw = RestoreCacheLabel.ToSwf();

      // The menu opens at the cursor, converted into the client coordinates of the WinForms
      // counterpart of the restore link.
      menu.Show(sw, sw.PointToClient(System.Windows.Forms.Cursor.Position));
    }

    private void CacheMenuItemClicked(object sender, string path)
    {
      try
      {
        // Read or parse failures are ignored, and ByteArrayToScript writes to the editors only
        // after every field has been read, so a bad file leaves both editors unchanged.
        byte[] bytes = System.IO.File.ReadAllBytes(path);
        ByteArrayToScript(bytes);
      }
      catch (Exception)
      {

      }
    }

    public void AddButton(GH_ScriptEditorButton button)
    {
      if (button == null)
      {
        throw new ArgumentNullException("button");
      }

      // The new button gets no bounds until the next LayoutToolbar, which runs on Load and
      // whenever the panel is resized.
      this.Buttons.Add(button);
    }

    private void ToolPanel_SizeChanged(object sender, EventArgs e)
    {
      this.LayoutToolbar();
      this.ToolPanel.Invalidate();
    }

    /// <summary>
    /// Lays the buttons out right to left in square cells of ButtonSize, each inset by
    /// ButtonPadding and shrunk by one pixel. On a panel 829 wide, the first cell runs from x 797
    /// to 829 and y 0 to 32, and ends up at (799, 2) with a size of 27 by 27; the next cell runs
    /// from 765 to 797.
    /// </summary>
    private void LayoutToolbar()
    {
      int xm = this.ToolPanel.ClientRectangle.Right;
      int xn = xm - GH_ScriptEditor.ButtonSize;

      int yn = this.ToolPanel.ClientRectangle.Top;
      int ym = yn + GH_ScriptEditor.ButtonSize;
      foreach (var button in this.Buttons)
      {
        var rt = System.Drawing.Rectangle.FromLTRB(xn, yn, xm, ym);
        rt.Inflate(-ButtonPadding, -ButtonPadding);
        rt.Width -= 1;
        rt.Height -= 1;
        button.Bounds = rt;

        xn -= GH_ScriptEditor.ButtonSize;
        xm -= GH_ScriptEditor.ButtonSize;
      }
    }

    /// <summary>
    /// Uses the leftmost cell of the toolbar with the same inset as the buttons; on a panel 32 high
    /// it is the rectangle at (2, 2) measuring 27 by 27.
    /// </summary>
    private System.Drawing.Rectangle OwnerBounds
    {
      get
      {
        var rc = this.ToolPanel.ClientRectangle;
        rc.Width = GH_ScriptEditor.ButtonSize;
        rc.Inflate(-ButtonPadding, -ButtonPadding);
        rc.Height -= 1;
        rc.Width -= 1;

        return rc;
      }
    }
    /// <summary>
    /// Takes the strip between the owner cell and the buttons, inset by 5 horizontally. With a
    /// width of 829 and two buttons it starts at x 32 with a width of 733, then becomes x 37 with a
    /// width of 723 after the inset.
    /// </summary>
    private System.Drawing.Rectangle MessageBounds
    {
      get
      {
        var rc = this.ToolPanel.ClientRectangle;
        rc.X += GH_ScriptEditor.ButtonSize;
        rc.Width -= GH_ScriptEditor.ButtonSize;
        rc.Width -= GH_ScriptEditor.ButtonSize * this.Buttons.Count;
        rc.Inflate(-5, -ButtonPadding);
        return rc;
      }
    }

    private void GH_Tooltip_PopulateTooltip(object sender, GH_TooltipDisplayEventArgs e)
    {
      // Regions are checked in a fixed order: the owner icon first, but only when bound to an
      // object in a loaded document, then the message strip, then the buttons, with only the first
      // match filling the tooltip.
      if (this.m_objectId != Guid.Empty)
      {
        if (this.m_document != null)
        {
          if (this.OwnerBounds.Contains(e.Point))
          {
            var owner = this.m_document.FindObject(this.m_objectId, true);
            if (owner != null)
            {
              e.Icon = owner.Icon_24x24;
              e.Title = "Script owner: " + owner.NickName;
              e.Text = string.Format("This Script window is associated " +
                                     "with the {0} object called {1}",
                                     owner.Name, owner.NickName);
            }

            // Returns even when the owner cannot be found, so the tooltip over the owner cell then
            // stays empty.
            return;
          }
        }
      }

      if (this.MessageBounds.Contains(e.Point))
      {
        switch (this.State)
        {
          case (EditorState.None):
          case (EditorState.Valid):
            break;
          case (EditorState.MissingScriptComponent):
            e.Title = "Missing Object";
            e.Text = "The target script object no longer exists." + Environment.NewLine +
                     "The script cannot be written back to the document.";
            break;
          case (EditorState.MissingGrasshopperDocument):
            e.Title = "Missing Document";
            e.Text = "The document which contains the target script object" + Environment.NewLine +
                     "is no longer loaded in Grasshopper.";
            break;
          default:
            break;
        }

        return;
      }

      foreach (GH_ScriptEditorButton button in this.Buttons)
      {
        if (button.Bounds.Contains(e.Point))
        {
          button.PopulateTooltip(sender, e);
          break;
        }
      }
    }

    private void ToolPanel_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
    {
      System.Windows.Forms.MouseButtons button = e.Button;
      // Only the left button is handled, and only the first button whose bounds contain the point
      // receives it.
      if (button != System.Windows.Forms.MouseButtons.Left)
      {
        return;
      }

      foreach (GH_ScriptEditorButton rc in this.Buttons)
      {
        if (rc.Bounds.Contains(e.Location))
        {
          rc.RespondToMouseDown(this, e);
          this.ToolPanel.Invalidate();
          break;
        }
      }
    }

    private void ToolPanel_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
    {
      foreach (GH_ScriptEditorButton rc in this.Buttons)
      {
        if (rc.Bounds.Contains(e.Location))
        {
          if (rc.HighlightOnHover)
          {
            // The panel is repainted only when the hovered rectangle actually changes, so ordinary
            // mouse movement does not cause constant redraws.
            if (this.m_hover != rc.Bounds)
            {
              this.m_hover = rc.Bounds;
              this.ToolPanel.Invalidate();
            }
          }

          // Whenever the pointer is over any button the method returns here, so the previous hover
          // is not cleared.
          return;
        }
      }

      if (!this.m_hover.IsEmpty)
      {
        this.m_hover = System.Drawing.Rectangle.Empty;
        this.ToolPanel.Invalidate();
      }
    }
    private void ToolPanel_MouseLeave(object sender, EventArgs e)
    {
      if (!this.m_hover.IsEmpty)
      {
        this.m_hover = System.Drawing.Rectangle.Empty;
        this.ToolPanel.Invalidate();
      }
    }

    private void ToolPanel_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
    {
      // Drawing order matters: the background, owner icon and message come first, then hover and
      // highlight boxes, and the button icons last so they sit on top of the boxes.
      e.Graphics.Clear(this.ToolPanel.BackColor);

      this.RenderOwnerIcon(e.Graphics);
      this.RenderMessage(e.Graphics);

      e.Graphics.SmoothingMode = SmoothingMode.HighQuality;

      if (!this.m_hover.IsEmpty)
      {
        GH_GraphicsUtil.RenderHighlightBox(e.Graphics, this.m_hover, 2);
      }

      foreach (GH_ScriptEditorButton ge in this.Buttons)
      {
        if (!ge.Highlight)
        {
          continue;
        }

        GH_GraphicsUtil.RenderHighlightBox(e.Graphics, ge.Bounds, 2);
      }

      foreach (var button in this.Buttons)
      {
        GH_GraphicsUtil.RenderCenteredIcon(e.Graphics, button.Bounds, button.Icon);
      }
    }

    private void RenderOwnerIcon(System.Drawing.Graphics graphics)
    {
      switch (this.State)
      {
        case (EditorState.None):
          break;
        case (EditorState.Valid):
          if (this.m_objectIcon != null)
          {
            GH_GraphicsUtil.RenderCenteredIcon(graphics, this.OwnerBounds, this.m_objectIcon);
          }
          break;
        case (EditorState.MissingScriptComponent):
          if (this.m_objectIcon != null)
          {
            GH_GraphicsUtil.RenderCenteredIcon(graphics, this.OwnerBounds, this.m_objectIcon);
          }
          // In both missing states a delete marker is drawn over the remembered object icon in the
          // same cell.
          GH_GraphicsUtil.RenderCenteredIcon(graphics, this.OwnerBounds, Grasshopper.Resources.Res_GUI.LayoutDeleteActive_20x20);
          break;
        case (EditorState.MissingGrasshopperDocument):
          if (this.m_objectIcon != null)
          {
            GH_GraphicsUtil.RenderCenteredIcon(graphics, this.OwnerBounds, this.m_objectIcon);
          }
          GH_GraphicsUtil.RenderCenteredIcon(graphics, this.OwnerBounds, Grasshopper.Resources.Res_GUI.LayoutDeleteActive_20x20);
          break;
        default:
          break;
      }
    }

    private void RenderMessage(System.Drawing.Graphics graphics)
    {
      if (this.State == EditorState.None)
      {
        return;
      }

      string message = string.Empty;
      switch (this.State)
      {
        case (EditorState.Valid):
          if (this.m_document != null)
          {
            // The owner's existence is checked at paint time as well as through events; if it has
            // gone, the state is changed here, and the State setter then queues another repaint.
            var owner = this.m_document.FindObject(this.m_objectId, true);
            if (owner == null)
            {
              this.State = EditorState.MissingScriptComponent;
              message = "Script is no longer part of the document";
            }
            else
            {
              message = "Script component: " + owner.NickName;
            }
          }
          // When the state is Valid but there is no document, the message stays empty and nothing
          // visible is drawn.
          break;
        case (EditorState.MissingScriptComponent):
          message = "Script is no longer part of the document";
          break;
        case (EditorState.MissingGrasshopperDocument):
          message = "The relevant document is no longer loaded";
          break;
        default:
          break;
      }

      graphics.TextRenderingHint = GH_TextRenderingConstants.GH_CrispText;
      graphics.DrawString(message, this.ToolPanel.Font, SystemBrushes.ControlText, this.MessageBounds, GH_TextRenderingConstants.NearCenter);
    }

    public static string Cache_AppDataDirectory
    {
      get
      {
        // Resolves to ApplicationData\Grasshopper\ScriptBackup, creating the folder on demand; a
        // failure to create it is ignored and the path is returned anyway.
        string folder = System.Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
        folder = System.IO.Path.Combine(folder, "Grasshopper");
        folder = System.IO.Path.Combine(folder, "ScriptBackup");

        try
        {
          if (!System.IO.Directory.Exists(folder))
          {
            System.IO.Directory.CreateDirectory(folder);
          }
        }
        catch (Exception)
        {

        }

        return folder;
      }
    }

    public static List<GH_MRU_Entry> GetAllCacheFiles()
    {
      List<GH_MRU_Entry> path_list = new List<GH_MRU_Entry>();
      try
      {
        string app_data = Cache_AppDataDirectory;
        // Only .cache files directly inside the folder are listed. Each name, minus the extension,
        // must parse as DateTime ticks, and names that do not parse are skipped.
        string[] files = System.IO.Directory.GetFiles(app_data, "*.cache", System.IO.SearchOption.TopDirectoryOnly);
        for (int i = 0; i < files.Length; i++)
        {
          try
          {
            long time = 0;
            bool parsed_name = long.TryParse(System.IO.Path.GetFileNameWithoutExtension(files[i]), out time);
            if (parsed_name)
            {
              // Tick values outside the range DateTime accepts throw here, and the inner catch
              // skips that file.
              var stamp = new DateTime(time);
              var full_path = files[i];
              var display_name = string.Format("{0} ({1})", stamp.ToLongTimeString(), stamp.ToShortDateString());
              var mru = new GH_MRU_Entry(stamp, full_path);
              mru.FileName = display_name;
              path_list.Add(mru);
            }
          }
          catch (Exception)
          {

          }
        }
        // Any failure while listing, including a missing folder, yields whatever was collected so
        // far, which may be an empty list, and never null.
        return path_list;
      }
      catch (Exception)
      {
        return path_list;
      }
    }

    public bool CacheCurrentScript()
    {
      try
      {
        byte[] bytes = ScriptToByteArray();
        if (bytes == null)
        {
          return false;
        }

        // The file name holds the current tick count, which is the value GetAllCacheFiles parses
        // back as the entry's timestamp.
        string file_name = string.Format("{0}.cache", DateTime.Now.Ticks);

        file_name = System.IO.Path.Combine(Cache_AppDataDirectory, file_name);

        System.IO.File.WriteAllBytes(file_name, bytes);

        LimitScriptCache();

        return true;
      }
      catch (Exception ex)
      {
        // Failures are reported through Tracing.Assert under a fixed identifier, and the method
        // returns false instead of throwing.
        Tracing.Assert(new Guid("{7EA71613-FCE5-440d-AE8E-23458A229178}"), ex);

        return false;
      }
    }

    private void LimitScriptCache()
    {
      var files = GetAllCacheFiles();
      if (files == null)
      {
        return;
      }

      if (files.Count <= CacheLimit)
      {
        return;
      }

      // Ordering comes from GH_MRU_Entry's comparison; deletion starts from the front of the
      // sorted list.
      files.Sort();
      // The loop deletes entries 0 through Count minus CacheLimit; with 502 files it deletes
      // indices 0, 1 and 2. Deletion failures are ignored one file at a time.
      for (int i = 0; i <= files.Count - CacheLimit; i++)
      {
        try
        {
          System.IO.File.Delete(files[i].FilePath);
        }
        catch (Exception)
        {

        }
      }
    }

    private byte[] ScriptToByteArray()
    {
      var stream = new System.IO.MemoryStream();
      var writer = new System.IO.BinaryWriter(stream);

      // BinaryWriter writes strings with a length prefix, which ByteArrayToScript reads back with
      // ReadString in the same order.
      writer.Write("ScriptCache");
      writer.Write(DateTime.Now.Ticks);

      var code = this.GetSourceCode();
      // The count covers the lines of every block together, so a script of 3 lines plus overrides
      // of 2 lines writes 5. The boundary between the blocks is written after the lines.
      writer.Write(code.Sum(r => r.Lines.Count()));
      foreach (var block in code)
      {
        List<string> lines = block.Lines.ToList();
        for (int i = 0; i <= lines.Count - 1; i++)
        {
          string line = lines[i];
          writer.Write(line);
          // A read-only flag is stored after every line; blocks from GetSourceCode are always
          // writable, so these flags are false.
          writer.Write(block.ReadOnly);
        }
      }
      // The script's own line count follows, so a restore parts the overrides from the script.
      writer.Write(code[0].Lines.Count());

      byte[] data = stream.ToArray();
      writer.Close();
      stream.Dispose();

      return data;
    }
    private bool ByteArrayToScript(byte[] data)
    {
      if (data == null)
      {
        return false;
      }

      if (data.Length == 0)
      {
        return false;
      }

      var stream = new System.IO.MemoryStream(data, false);
      var reader = new System.IO.BinaryReader(stream);
      try
      {
        string header = reader.ReadString();
        // The marker is compared case-insensitively, and data with any other marker is rejected
        // before either editor is touched.
        if (!header.Equals("ScriptCache", StringComparison.OrdinalIgnoreCase))
        {
          return false;
        }

        // The timestamp has to be read even though the restore does not use it, to move the reader
        // past it.
        long stamp_ticks = reader.ReadInt64();
        var stamp = new DateTime(stamp_ticks);

        List<string> lines = new List<string>();
        // Cache format: the string marker, the save time in ticks, an Int32 total line count, then
        // for each line its text followed by a read-only flag, then the Int32 line count of the
        // script. A cache without that last count restores every line into the script editor.
        int num_lines = reader.ReadInt32();
        for (int i = 0; i <= num_lines - 1; i++)
        {
          string line = reader.ReadString();
          lines.Add(line);

          // This is read only to move past the flag stored after each line.
          bool ro_flag = reader.ReadBoolean();
        }
        int script_lines = stream.Position < stream.Length ? reader.ReadInt32() : num_lines;

        this.CodeEditor.Text = string.Join(Environment.NewLine, lines.Take(script_lines));
        // When every line belongs to the script, the Overrides editor keeps whatever it already
        // held rather than being cleared.
        if (script_lines < num_lines) { this.CodeEditor2.Text = string.Join(Environment.NewLine, lines.Skip(script_lines)); }
        this.FocusOnSource();
      }
      catch (System.Exception)
      {
        return false;
      }

      return true;
    }

    internal System.Drawing.Font EditorFont
    {
      get
      {
        // Reports only the Script editor's font, converted to a System.Drawing font.
        return this.CodeEditor.Font.ToSD();
      }
      set
      {
        // One converted Eto font is applied to both editors, so the script and the overrides
        // always share a font.
        var f = value.ToEto();
        CodeEditor.Font = f;
        CodeEditor2.Font = f;
      }
    }
  }
}
