/*
 * Hosts a remote control panel that follows whichever Grasshopper document is shown on the active
 * canvas and shows that document's remote panel layout. On load it subscribes to canvas creation
 * and destruction, and to the active canvas's DocumentChanged event, so every document switch ends
 * in the Document setter. That setter moves the document event subscriptions, enables or disables
 * the toolbar, and hands the document's RemotePanelLayout to the layout control. Toolbar clicks
 * either change the document's preview mode or add groups, labels and separators to that layout,
 * then call OnLayoutChanged. The button properties below wire their Click handlers in their
 * setters, so InitializeComponent must run before any click can arrive.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Eto.Forms;
using Eto.Drawing;
using Grasshopper;

using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel;

namespace Grasshopper.GUI.RemotePanel
{
  [Guid("B45A29B1-4343-4035-989E-044E8580D9CF")]
  public class RemoteControlPanel : Eto.Forms.Panel
  {
    /// <summary>
    /// The field starts as a non-null document, so assigning null during Load is not skipped by the
    /// reference check in the setter, and the buttons are disabled.
    /// </summary>
    GH_Document _document = new GH_Document(Rhino.RhinoDoc.ActiveDoc);

    #region Constructor and Destructor


    /// <summary>
    /// InitializeComponent creates the controls and, through the property setters, attaches all
    /// Click and EditModeChanged handlers.
    /// </summary>
    public RemoteControlPanel()
    {
      UnLoad += RemoteControlPanel_HandleDestroyed;
      Load += GH_RemotePanel_Load;
      InitializeComponent();
    }

    private void GH_RemotePanel_Load(object sender, EventArgs e)
    {
      // Listening for canvas creation lets canvases that appear after the panel loads also forward
      // their document changes here.
      Instances.CanvasCreated += CanvasCreated;
      Instances.CanvasDestroyed += CanvasDestroyed;

      if (Instances.ActiveCanvas == null)
      {
        this.Document = null;
      }
      else
      {
        this.Document = Instances.ActiveCanvas.Document;
        Instances.ActiveCanvas.DocumentChanged += this.CanvasDocumentChanged;
      }
    }

    /// <summary>
    /// Clearing Document detaches the document's SettingsChanged and ObjectsDeleted handlers and
    /// disables the toolbar.
    /// </summary>
    private void RemoteControlPanel_HandleDestroyed(object sender, EventArgs e)
    {
      if (Instances.ActiveCanvas != null) { Instances.ActiveCanvas.DocumentChanged -= this.CanvasDocumentChanged; }
      this.Document = null;
    }

    private void CanvasCreated(GH_Canvas canvas)
    {
      canvas.DocumentChanged += this.CanvasDocumentChanged;
    }

    private void CanvasDestroyed(GH_Canvas canvas)
    {
      canvas.DocumentChanged -= this.CanvasDocumentChanged;
    }

    private void CanvasDocumentChanged(object sender, GH_CanvasDocumentChangedEventArgs e)
    {
      this.Document = e.NewDocument;
    }

    #endregion

     
    #region Properties and Methods

    public GH_Document Document
    {
      get { return _document; }
      set
      {
        // The same document is ignored, so its handlers are never attached twice.
        if (ReferenceEquals(_document, value)) { return; }

        if (_document != null)
        {
          _document.SettingsChanged -= DocumentSettingsChanged;
          _document.ObjectsDeleted -= DocumentObjectsDeleted;
          _document = null;
        }

        _document = value;

        if (_document == null)
        {
          // With no document, no preview mode should appear selected, so each button is unchecked
          // as well as disabled.
          PreviewOffButton.Enabled = false;
          PreviewOffButton.Checked = false;
          PreviewWireframeButton.Enabled = false;
          PreviewWireframeButton.Checked = false;
          PreviewShadedButton.Enabled = false;
          PreviewShadedButton.Checked = false;

          LayoutControl.RcpLayout = null;
        }
        else
        {
          _document.SettingsChanged += DocumentSettingsChanged;
          _document.ObjectsDeleted += DocumentObjectsDeleted;
          PreviewOffButton.Enabled = true;
          PreviewWireframeButton.Enabled = true;
          PreviewShadedButton.Enabled = true;

          // A synthetic Preview settings event sets the three preview buttons from the new
          // document's current PreviewMode.
          DocumentSettingsChanged(_document, new GH_DocSettingsEventArgs(_document, GH_DocumentSettings.Preview));

          LayoutControl.RcpLayout = _document.RemotePanelLayout;
        }

        if (Document == null)
        {
          EditModeButton.Enabled = false;
          // Edit mode is switched off whenever there is no document to edit.
          LayoutControl.EditMode = false;
        }
        else
        {
          EditModeButton.Enabled = true;
        }
      }
    }

    private void DocumentObjectsDeleted(object sender, GH_DocObjectEventArgs e)
    {
    }

    private void DocumentSettingsChanged(object sender, GH_DocSettingsEventArgs e)
    {
      // Only Preview changes are handled; every other setting kind is ignored.
      switch (e.Kind)
      {
        case GH_DocumentSettings.Preview:
          // Exactly one of the three buttons ends up checked when PreviewMode is one of these
          // three values, so they act like a radio group.
          PreviewOffButton.Checked = (e.Document.PreviewMode == GH_PreviewMode.Disabled);
          PreviewWireframeButton.Checked = (e.Document.PreviewMode == GH_PreviewMode.Wireframe);
          PreviewShadedButton.Checked = (e.Document.PreviewMode == GH_PreviewMode.Shaded);
          break;
      }
    }

    /// <summary>
    /// Only the document's mode is set here; the Checked states are refreshed by
    /// DocumentSettingsChanged when the document reports a Preview settings change.
    /// </summary>
    private void PreviewOffButton_Click(object sender, EventArgs e)
    {
      if (_document == null) return;

      _document.PreviewMode = GH_PreviewMode.Disabled;
    }

    private void PreviewWireframeButton_Click(object sender, EventArgs e)
    {
      if (_document == null) return;

      _document.PreviewMode = GH_PreviewMode.Wireframe;
    }

    private void PreviewShadedButton_Click(object sender, EventArgs e)
    {
      if (_document == null) return;

      _document.PreviewMode = GH_PreviewMode.Shaded;
    }

    private void AddSeparatorButton_Click(object sender, EventArgs e)
    {
      if (_document == null) return;

      // An empty layout first gets a group by simulating a click on Add Group, because a separator
      // needs a group to live in.
      if (Document.RemotePanelLayout.Count == 0)
        AddGroupButton.PerformClick();

      // Counting again covers the case where the simulated click added no group.
      if (Document.RemotePanelLayout.Count == 0)
        return;

      RcpGroup group = LayoutControl.BottomMostGroup;
      if (group == null)
        return;

      // The separator is appended to the group the layout control reports as bottom-most, and the
      // group is expanded so the new item shows.
      group.AddItem(new RcpSeparatorItem());
      group.Expand();
      this.LayoutControl.ScrollBar.TargetRatio = 1.0;
      // Listeners are told about the change only after the item is in place.
      Document.RemotePanelLayout.OnLayoutChanged();
    }

    private void AddLabelButton_Click(object sender, EventArgs e)
    {
      if (_document == null) return;

      // Same sequence as for separators: make sure a group exists, then append to the bottom-most
      // group.
      if (Document.RemotePanelLayout.Count == 0)
        AddGroupButton.PerformClick();

      if (Document.RemotePanelLayout.Count == 0)
        return;

      RcpGroup group = LayoutControl.BottomMostGroup;
      if (group == null)
        return;

      // New labels start with the fixed text "custom label".
      group.AddItem(new RcpLabelItem("custom label"));
      group.Expand();
      this.LayoutControl.ScrollBar.TargetRatio = 1.0;
      Document.RemotePanelLayout.OnLayoutChanged();
    }

    private void AddGroupButton_Click(object sender, EventArgs e)
    {
      if (_document == null) return;

      RcpGroup group = new RcpGroup();
      group.Colour = System.Drawing.SystemColors.ControlDark;
      group.Name = "New Group";
      group.Expand();
      // The large Y of 10000 places the new group beneath groups with a smaller Y.
      group.Bounds = new System.Drawing.Rectangle(0, 10000, 100, 100);
      Document.RemotePanelLayout.Add(group);
      Document.RemotePanelLayout.OnLayoutChanged();

    }

    private void EditModeButton_Click(object sender, EventArgs e)
    {
      // Only the flag is flipped; the toolbar is updated by GroupList_EditModeChanged when the
      // layout control raises EditModeChanged.
      this.LayoutControl.EditMode = !this.LayoutControl.EditMode;
    }

    private void GroupList_EditModeChanged(object sender, EventArgs e)
    {
      this.EditModeButton.Checked = this.LayoutControl.EditMode;
      // The add buttons are visible only in edit mode; InitializeComponent creates them hidden.
      this.AddGroupButton.Visible = this.LayoutControl.EditMode;
      this.AddLabelButton.Visible = this.LayoutControl.EditMode;
      this.AddSeparatorButton.Visible = this.LayoutControl.EditMode;
    }

    #endregion

    #region Designer Support Code

    /// <summary>
    /// Builds Windows Forms controls, then wraps the toolstrip and layout control with ToEto and
    /// stacks them as two rows of an Eto TableLayout. Assigning each button property runs its
    /// setter, which attaches the matching Click handler.
    /// </summary>
    private void InitializeComponent()
    {

      this.LayoutControl = new RemotePanel.RcpLayoutControl();
      this.Toolbar = new GH_Toolstrip();
      this.PreviewOffButton = new System.Windows.Forms.ToolStripButton();
      this.PreviewWireframeButton = new System.Windows.Forms.ToolStripButton();
      this.PreviewShadedButton = new System.Windows.Forms.ToolStripButton();
      this.EditModeButton = new System.Windows.Forms.ToolStripButton();
      this.AddGroupButton = new System.Windows.Forms.ToolStripButton();
      this.AddLabelButton = new System.Windows.Forms.ToolStripButton();
      this.AddSeparatorButton = new System.Windows.Forms.ToolStripButton();
      this.Toolbar.SuspendLayout();
      this.SuspendLayout();
      // 
      // LayoutControl
      // 
      this.LayoutControl.Dock = System.Windows.Forms.DockStyle.Fill;
      this.LayoutControl.EditMode = false;
      this.LayoutControl.Location = new System.Drawing.Point(0, 31);
      this.LayoutControl.Name = "LayoutControl";
      this.LayoutControl.RcpLayout = null;
      this.LayoutControl.Size = new System.Drawing.Size(269, 419);
      this.LayoutControl.TabIndex = 1;
      // 
      // Toolbar
      // 
      this.Toolbar.AllowMerge = false;
      this.Toolbar.ClickThrough = true;
      this.Toolbar.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
      this.Toolbar.ImageScalingSize = new System.Drawing.Size(24, 24);
      this.Toolbar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.PreviewOffButton,
            this.PreviewWireframeButton,
            this.PreviewShadedButton,
            this.EditModeButton,
            this.AddGroupButton,
            this.AddLabelButton,
            this.AddSeparatorButton});
      this.Toolbar.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.HorizontalStackWithOverflow;
      this.Toolbar.Location = new System.Drawing.Point(0, 0);
      this.Toolbar.Name = "Toolbar";
      this.Toolbar.Size = new System.Drawing.Size(269, 31);
      this.Toolbar.Stretch = true;
      this.Toolbar.TabIndex = 0;
      // 
      // PreviewOffButton
      // 
      this.PreviewOffButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.PreviewOffButton.Image = global::Grasshopper.Resources.Res_CanvasToolbar.Preview_Off_24x24;
      this.PreviewOffButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
      this.PreviewOffButton.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.PreviewOffButton.Name = "PreviewOffButton";
      this.PreviewOffButton.Text = "Preview Off";
      // 
      // PreviewWireframeButton
      // 
      this.PreviewWireframeButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.PreviewWireframeButton.Image = global::Grasshopper.Resources.Res_CanvasToolbar.Preview_Wireframe_24x24;
      this.PreviewWireframeButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
      this.PreviewWireframeButton.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.PreviewWireframeButton.Name = "PreviewWireframeButton";
      this.PreviewWireframeButton.Text = "Preview Wireframe";
      // 
      // PreviewShadedButton
      // 
      this.PreviewShadedButton.Checked = true;
      this.PreviewShadedButton.CheckState = System.Windows.Forms.CheckState.Checked;
      this.PreviewShadedButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.PreviewShadedButton.Image = global::Grasshopper.Resources.Res_CanvasToolbar.Preview_Shaded_24x24;
      this.PreviewShadedButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
      this.PreviewShadedButton.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.PreviewShadedButton.Name = "PreviewShadedButton";
      this.PreviewShadedButton.Text = "Preview Shaded";
      // 
      // EditModeButton
      // 
      this.EditModeButton.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
      this.EditModeButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.EditModeButton.Image = global::Grasshopper.Resources.Res_CanvasToolbar.Edit_Mode_24x24;
      this.EditModeButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
      this.EditModeButton.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.EditModeButton.Name = "EditModeButton";
      this.EditModeButton.Text = "Edit Panel";
      // 
      // AddGroupButton
      // 
      this.AddGroupButton.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
      this.AddGroupButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.AddGroupButton.Image = global::Grasshopper.Resources.Res_CanvasToolbar.Add_Group_24x24;
      this.AddGroupButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
      this.AddGroupButton.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.AddGroupButton.Name = "AddGroupButton";
      this.AddGroupButton.Text = "Add Group";
      this.AddGroupButton.Visible = false;
      // 
      // AddLabelButton
      // 
      this.AddLabelButton.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
      this.AddLabelButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.AddLabelButton.Image = global::Grasshopper.Resources.Res_CanvasToolbar.Add_Label_24x24;
      this.AddLabelButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
      this.AddLabelButton.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.AddLabelButton.Name = "AddLabelButton";
      this.AddLabelButton.Text = "Add Group";
      this.AddLabelButton.ToolTipText = "Add user label to last group";
      this.AddLabelButton.Visible = false;
      // 
      // AddSeparatorButton
      // 
      this.AddSeparatorButton.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
      this.AddSeparatorButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.AddSeparatorButton.Image = global::Grasshopper.Resources.Res_CanvasToolbar.Add_Separator_24x24;
      this.AddSeparatorButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
      this.AddSeparatorButton.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.AddSeparatorButton.Name = "AddSeparatorButton";
      this.AddSeparatorButton.Text = "Add Separator";
      this.AddSeparatorButton.ToolTipText = "Add separator to last group";
      this.AddSeparatorButton.Visible = false;
      // 
      // RemoteControlPanel
      // 
      base.Content = new TableLayout
      {
        Rows =
        {
          this.Toolbar.ToEto(),
          this.LayoutControl.ToEto()
        }
      };
      this.Size = new Eto.Drawing.Size(269, 453);
      this.Toolbar.ResumeLayout();
      base.ResumeLayout();
    }

    /// <summary>
    /// Backing field of LayoutControl; its setter keeps the EditModeChanged subscription on
    /// whichever control is current.
    /// </summary>
    private RemotePanel.RcpLayoutControl withEventsField_LayoutControl;

    internal RcpLayoutControl LayoutControl
    {
      get { return withEventsField_LayoutControl; }
      set
      {
        // The handler is removed from the old control before the swap, so a replaced control no
        // longer drives this panel.
        if (withEventsField_LayoutControl != null)
        {
          withEventsField_LayoutControl.EditModeChanged -= GroupList_EditModeChanged;
        }

        withEventsField_LayoutControl = value;

        if (withEventsField_LayoutControl != null)
        {
          withEventsField_LayoutControl.EditModeChanged += GroupList_EditModeChanged;
        }
      }
    }

    internal GH_Toolstrip Toolbar;
    /// <summary>
    /// Each button below uses the same pattern: the setter detaches the Click handler from the old
    /// button and attaches it to the new one, and null is allowed on either side.
    /// </summary>
    private ToolStripButton withEventsField_PreviewOffButton;
    internal ToolStripButton PreviewOffButton
    {
      get { return withEventsField_PreviewOffButton;}
      set
      {
        if (withEventsField_PreviewOffButton != null)
        {
          withEventsField_PreviewOffButton.Click -= PreviewOffButton_Click;
        }
        withEventsField_PreviewOffButton = value;
        if (withEventsField_PreviewOffButton != null)
        {
          withEventsField_PreviewOffButton.Click += PreviewOffButton_Click;
        }
      }
    }

    private ToolStripButton withEventsField_PreviewWireframeButton;
    internal ToolStripButton PreviewWireframeButton
    {
      get { return withEventsField_PreviewWireframeButton;}
      set
      {
        if (withEventsField_PreviewWireframeButton != null)
        {
          withEventsField_PreviewWireframeButton.Click -= PreviewWireframeButton_Click;
        }
        withEventsField_PreviewWireframeButton = value;
        if (withEventsField_PreviewWireframeButton != null)
        {
          withEventsField_PreviewWireframeButton.Click += PreviewWireframeButton_Click;
        }
      }
    }

    private ToolStripButton withEventsField_PreviewShadedButton;
    internal ToolStripButton PreviewShadedButton
    {
      get { return withEventsField_PreviewShadedButton;}
      set
      {
        if (withEventsField_PreviewShadedButton != null)
        {
          withEventsField_PreviewShadedButton.Click -= PreviewShadedButton_Click;
        }
        withEventsField_PreviewShadedButton = value;
        if (withEventsField_PreviewShadedButton != null)
        {
          withEventsField_PreviewShadedButton.Click += PreviewShadedButton_Click;
        }
      }
    }

    /// <summary>
    /// The edit button toggles LayoutControl.EditMode; its Checked state is set from
    /// EditModeChanged rather than by the click itself.
    /// </summary>
    private ToolStripButton withEventsField_EditModeButton;
    internal ToolStripButton EditModeButton
    {
      get { return withEventsField_EditModeButton;}
      set
      {
        if (withEventsField_EditModeButton != null)
        {
          withEventsField_EditModeButton.Click -= EditModeButton_Click;
        }
        withEventsField_EditModeButton = value;
        if (withEventsField_EditModeButton != null)
        {
          withEventsField_EditModeButton.Click += EditModeButton_Click;
        }
      }
    }

    private ToolStripButton withEventsField_AddGroupButton;
    internal ToolStripButton AddGroupButton
    {
      get { return withEventsField_AddGroupButton;}
      set
      {
        if (withEventsField_AddGroupButton != null)
        {
          withEventsField_AddGroupButton.Click -= AddGroupButton_Click;
        }
        withEventsField_AddGroupButton = value;
        if (withEventsField_AddGroupButton != null)
        {
          withEventsField_AddGroupButton.Click += AddGroupButton_Click;
        }
      }
    }

    private ToolStripButton withEventsField_AddLabelButton;
    internal ToolStripButton AddLabelButton
    {
      get { return withEventsField_AddLabelButton;}
      set
      {
        if (withEventsField_AddLabelButton != null)
        {
          withEventsField_AddLabelButton.Click -= AddLabelButton_Click;
        }
        withEventsField_AddLabelButton = value;
        if (withEventsField_AddLabelButton != null)
        {
          withEventsField_AddLabelButton.Click += AddLabelButton_Click;
        }
      }
    }

    /// <summary>
    /// The separator button's handler may simulate an Add Group click before adding its item.
    /// </summary>
    private ToolStripButton withEventsField_AddSeparatorButton;
    internal ToolStripButton AddSeparatorButton
    {
      get { return withEventsField_AddSeparatorButton;}
      set
      {
        if (withEventsField_AddSeparatorButton != null)
        {
          withEventsField_AddSeparatorButton.Click -= AddSeparatorButton_Click;
        }
        withEventsField_AddSeparatorButton = value;
        if (withEventsField_AddSeparatorButton != null)
        {
          withEventsField_AddSeparatorButton.Click += AddSeparatorButton_Click;
        }
      }
    }
    #endregion
  }
}
