using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.ComponentModel;
using System.Linq;
using System.Text;
using GH_IO.Serialization;
using Eto.Forms;

using Grasshopper.GUI;
using System.IO;

namespace Grasshopper.Kernel
{
  /// <summary>
  /// Stores properties and meta data for the Grasshopper document.
  /// </summary>
  public class GH_DocumentProperties : GH_IO.GH_ISerializable
  {
    #region fields
    /// <summary>
    /// Starts empty, but any value passed through ProjectFileName that is null or empty becomes
    /// "unnamed".
    /// </summary>
    private string m_name = string.Empty;
    private string m_description = string.Empty;
    private string m_copyright = string.Empty;
    /// <summary>
    /// Both Date and DateTag read this field; only DateTag can change it.
    /// </summary>
    private DateTime m_date = DateTime.Now;
    private List<GH_Revision> m_revisions = new List<GH_Revision>();
    /// <summary>
    /// These are the same defaults Read restores before it parses a file.
    /// </summary>
    private Point m_viewTarget = new Point(10, 10);
    private float m_viewZoom = 1.0f;
    private List<GUI.Canvas.GH_NamedView> m_viewList = new List<GUI.Canvas.GH_NamedView>();
    #endregion fields

    #region constructors
    /// <summary>
    /// Initializes a new instance of the GH_DocumentProperties class.
    /// </summary>
    public GH_DocumentProperties()
    {
    }
    #endregion constructors

    /// <summary>
    /// Show a document properties dialog
    /// </summary>
    public void DisplayProperties()
    {
      // SetDocumentProperties fills the dialog's fields from this object before it is shown
      // modally over the Eto document editor; edits are written back only by the dialog's OK
      // handler.
      var editor = new GH_DocumentPropertiesEditor();
      editor.SetDocumentProperties(this);
      GUI.GH_EtoUtil.CenterFormOnCursor(editor, true);
      editor.ShowModal(Grasshopper.Instances.EtoDocumentEditor);

    }


    #region properties
    public string Description
    {
      get { return m_description; }
      set
      {
        m_description = value;
      }
    }

    /// <summary>
    /// Hidden from property grids and IntelliSense but still written to and read from the file.
    /// </summary>
    [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
    public string CopyRight
    {
      get { return m_copyright; }
      set
      {
        m_copyright = value;
      }
    }

    [Description("Revision messages"), Category("Revisions")]
    public List<GH_Revision> Revisions
    {
      get { return m_revisions; }
    }
    #endregion properties

    #region Internal properties
    [Browsable(false)]
    public string ProjectFileName
    {
      get { return m_name; }
      set
      {
        // Null or empty input is replaced, so the getter never returns an empty name; for example,
        // setting "" stores "unnamed".
        m_name = value;
        if (string.IsNullOrEmpty(m_name))
        {
          m_name = "unnamed";
        }
      }
    }

    /// <summary>
    /// A read-only view of the same date as DateTag, exposed to property grids while DateTag stays
    /// hidden.
    /// </summary>
    [Description("Last saved modification"), Category("Properties")]
    public DateTime Date
    {
      get { return m_date; }
    }
    [Browsable(false)]
    public DateTime DateTag
    {
      get { return m_date; }
      set
      {
        m_date = value;
      }
    }
    [Browsable(false)]
    public Point ViewTarget
    {
      get { return m_viewTarget; }
      set { m_viewTarget = value; }
    }
    [Browsable(false)]
    public float ZoomFactor
    {
      get { return m_viewZoom; }
      set { m_viewZoom = value; }
    }
    [Browsable(false)]
    public List<GUI.Canvas.GH_NamedView> ViewList
    {
      get { return m_viewList; }
    }
    #endregion Internal properties

    #region (de)serialization
    public bool Write(GH_IO.Serialization.GH_IWriter writer)
    {
      GH_IWriter chunk = writer.CreateChunk("DefinitionProperties");
      chunk.SetString("Name", this.ProjectFileName);
      chunk.SetString("Description", this.Description);
      chunk.SetString("CopyRight", this.CopyRight);
      chunk.SetDate("Date", this.Date);

      GH_IWriter revisions = chunk.CreateChunk("Revisions");
      // The count is stored so Read knows how many indexed "Revision" chunks to look for.
      revisions.SetInt32("RevisionCount", this.Revisions.Count);
      for (int i = 0; i < this.Revisions.Count; i++)
      {
        // Each revision goes into its own chunk keyed by name plus index 0..Count-1, the same keys
        // Read looks up.
        GH_IWriter revision = revisions.CreateChunk("Revision", i);
        this.Revisions[i].Write(revision);
      }

      GH_IWriter properties = chunk.CreateChunk("Projection");
      properties.SetDrawingPoint("Target", this.ViewTarget);
      properties.SetSingle("Zoom", this.ZoomFactor);

      // Store the named views
      GH_IWriter namedViews = chunk.CreateChunk("Views");
      // Named views follow the same count-plus-indexed-chunk scheme as the revisions.
      namedViews.SetInt32("ViewCount", this.ViewList.Count);
      for (int i = 0; i < this.ViewList.Count; i++)
      {
        GH_IWriter namedView = namedViews.CreateChunk("View", i);
        this.ViewList[i].Write(namedView);
      }

      return true;
    }
    #endregion (de)serialization
    public bool Read(GH_IO.Serialization.GH_IReader reader)
    {
      // Restore defaults
      this.m_name = "unnamed";
      this.m_description = string.Empty;
      this.m_copyright = string.Empty;
      this.m_viewTarget = new Point(10, 10);
      this.m_viewZoom = 1.0f;
      this.m_revisions.Clear();
      this.m_viewList.Clear();

      // set properties
      GH_IReader header = reader.FindChunk("DefinitionProperties");
      // Going through the setter maps a null or empty stored name to "unnamed".
      this.ProjectFileName = header.GetString("Name");
      this.Description = header.GetString("Description");
      header.TryGetString("CopyRight", ref this.m_copyright);
      this.m_date = header.GetDate("Date");

      // Load revisions
      GH_IReader revisions = header.FindChunk("Revisions");
      if (revisions != null)
      {
        int revision_count = revisions.GetInt32("RevisionCount");
        // If an indexed chunk is missing, an error message is logged and that entry is skipped, so
        // the list can end up shorter than the count; with a count of 3 and chunk 1 missing, two
        // revisions load.
        for (int i = 0; i < revision_count; i++)
        {
          GH_IReader revision = revisions.FindChunk("Revision", i);
          if (revision == null)
          {
            reader.AddMessage("Missing revision entry. File might be corrupt.", GH_Message_Type.error);
            continue;
          }
          GH_Revision rvs = new GH_Revision();
          rvs.Read(revision);
          this.m_revisions.Add(rvs);
        }
      }

      // Read view target
      GH_IReader projection = header.FindChunk("Projection");
      this.m_viewTarget = projection.GetDrawingPoint("Target");
      this.m_viewZoom = projection.GetSingle("Zoom");

      // Read named views
      GH_IReader views = header.FindChunk("Views");
      if (views != null)
      {
        int view_count = views.GetInt32("ViewCount");
        for (int i = 0; i < view_count; i++)
        {
          GH_IReader view = views.FindChunk("View", i);
          if (view == null)
          {
            reader.AddMessage("Missing named view entry. File might be corrupt.", GH_Message_Type.error);
            continue;
          }
          GUI.Canvas.GH_NamedView nv = new GUI.Canvas.GH_NamedView();
          nv.Read(view);
          this.m_viewList.Add(nv);
        }
      }
      return true;
    }
  }
}

namespace Grasshopper.GUI
{
  /// <summary>
  /// A modal dialog that returns true on OK and false on Cancel.
  /// </summary>
  public class GH_DocumentPropertiesEditor : Eto.Forms.Dialog<bool>
  {
    /// <summary>
    /// The document properties being edited
    /// </summary>
    protected Kernel.GH_DocumentProperties m_ActiveProperties;

    internal Eto.Forms.Button btnOK;
    internal Eto.Forms.Button btnCancel;
    internal Eto.Forms.Label blProjectName;
    internal Eto.Forms.TextBox txtProjectName;
    internal Eto.Forms.Label lblProjectDate;
    internal Eto.Forms.TextArea txtCopyright;
    internal Eto.Forms.Label Label1;
    internal Eto.Forms.TextArea txtDescription;
    internal Eto.Forms.Label Label2;
    internal Eto.Forms.TextBox txtDate;
    internal Eto.Forms.Label lblRevisions;
    internal Eto.Forms.ListBox lstRevisions;
    internal Eto.Forms.Button btnAddRevision;
    internal Eto.Forms.TextArea txtRevisionTag;

    /// <summary>
    /// The list box's data store, mirroring m_ActiveProperties.Revisions; ReloadRevisionList
    /// rebuilds it after every add or delete.
    /// </summary>
    readonly ObservableCollection<Kernel.GH_Revision> revisions = new ObservableCollection<Kernel.GH_Revision>();

    public GH_DocumentPropertiesEditor()
    {
      this.InitializeComponent();
    }

    public void SetDocumentProperties(Kernel.GH_DocumentProperties Props)
    {
      m_ActiveProperties = Props;
      this.Title = string.Format("Properties for {0}", Props.ProjectFileName);
      this.txtProjectName.Text = Props.ProjectFileName;
      // The date is shown as text in a read-only box and is never written back.
      this.txtDate.Text = string.Format("{0} {1}", Props.Date.ToLongDateString(), Props.Date.ToShortTimeString());
      this.txtCopyright.Text = Props.CopyRight;
      this.txtDescription.Text = Props.Description;
      ReloadRevisionList();
      // Assigned after the reload, so the list box binds to an already populated collection.
      lstRevisions.DataStore = revisions;
    }

    void ReloadRevisionList()
    {
      // Clears and refills rather than diffing, so it stays in the same order as the document's
      // list.
      this.revisions.Clear();
      foreach (var rev in m_ActiveProperties.Revisions)
        revisions.Add(rev);
    }

    private void lstRevisions_SelectedIndexChanged(object sender, EventArgs e)
    {
      // With no selection the detail box is emptied instead of keeping stale text.
      if (lstRevisions.SelectedValue == null)
      {
        txtRevisionTag.Text = string.Empty;
        return;
      }

      Kernel.GH_Revision rev = (Kernel.GH_Revision)lstRevisions.SelectedValue;
      txtRevisionTag.Text = rev.Description;
    }

    private void lstRevisions_KeyDown(object sender, KeyEventArgs e)
    {
      if (lstRevisions.SelectedValue == null)
        return;

      switch (e.KeyData)
      {
        // Delete and Backspace both remove the selected entry, and only after confirmation.
        case Keys.Delete:
        case Keys.Backspace:
          var answer = Rhino.UI.Dialogs.ShowMessage("Are you sure you want to delete\nthe selected revision tag?", "Grasshopper Revision Manager", Rhino.UI.ShowMessageButton.YesNoCancel, Rhino.UI.ShowMessageIcon.Question);
          // No, Cancel and closing the message all leave the list unchanged.
          if (answer != Rhino.UI.ShowMessageResult.Yes)
            return;
          // Removes from the document's own list right away, not only from the dialog copy.
          m_ActiveProperties.Revisions.Remove((Kernel.GH_Revision)lstRevisions.SelectedValue);
          ReloadRevisionList();
          break;
      }
    }
    void btnCancel_Click(object sender, EventArgs e)
    {
      this.Close(false);
    }

    private void btnAddRevision_Click(object sender, EventArgs e)
    {
      var rev = new Kernel.GH_Revision();
      var editor = new GH_RevisionEditor();

      editor.lblDate.Text = string.Format("Date: {0} {1}", rev.Date.ToLongDateString(), rev.Date.ToShortTimeString());
      // A placeholder that is stored as the description if the user confirms without editing it.
      editor.txtRevision.Text = "<Enter revision information here…>";

      GUI.GH_EtoUtil.CenterFormOnCursor(editor, true);
      // The new revision gets the timestamp taken when it was constructed, not when OK is pressed.
      if (!editor.ShowModal(this))
        return;

      rev.Description = editor.txtRevision.Text;
      // Added straight to the document's list; the reload then shows it in the list box.
      m_ActiveProperties.Revisions.Add(rev);
      ReloadRevisionList();
    }

    private void btnOK_Click(object sender, EventArgs e)
    {
      m_ActiveProperties.ProjectFileName = txtProjectName.Text;
      m_ActiveProperties.CopyRight = txtCopyright.Text;
      m_ActiveProperties.Description = txtDescription.Text;

      // Rebuilt from the dialog's collection, which already matches the document list after every
      // add or delete.
      m_ActiveProperties.Revisions.Clear();
      foreach (var rev in revisions)
        m_ActiveProperties.Revisions.Add(rev);

      this.Close(true);
    }

    private void InitializeComponent()
    {
      btnOK = new Eto.Forms.Button();
      btnCancel = new Eto.Forms.Button();
      lblRevisions = new Eto.Forms.Label();
      txtDate = new Eto.Forms.TextBox();
      txtDescription = new Eto.Forms.TextArea();
      Label2 = new Eto.Forms.Label();
      txtCopyright = new Eto.Forms.TextArea();
      Label1 = new Eto.Forms.Label();
      lblProjectDate = new Eto.Forms.Label();
      blProjectName = new Eto.Forms.Label();
      txtProjectName = new Eto.Forms.TextBox();
      lstRevisions = new Eto.Forms.ListBox();
      txtRevisionTag = new Eto.Forms.TextArea();
      btnAddRevision = new Eto.Forms.Button();

      btnOK.Text = "OK";
      btnOK.Click += btnOK_Click;

      btnCancel.Click += btnCancel_Click;
      btnCancel.Text = "Cancel";

      lblRevisions.Text = "Revisions";
      lblRevisions.VerticalAlignment = VerticalAlignment.Center;

      txtDate.ReadOnly = true;
      txtDate.BackgroundColor = Eto.Drawing.SystemColors.WindowBackground;
      txtDate.Width = 200;

      txtDescription.Size = new Eto.Drawing.Size(200, 100);

      Label2.Text = "Description";
      Label2.VerticalAlignment = VerticalAlignment.Center;

      txtCopyright.Size = new Eto.Drawing.Size(200, 40);

      Label1.Text = "Copyright";
      Label1.VerticalAlignment = VerticalAlignment.Center;

      lblProjectDate.Text = "Date";
      lblProjectDate.VerticalAlignment = VerticalAlignment.Center;

      blProjectName.Text = "Name";
      blProjectName.VerticalAlignment = VerticalAlignment.Center;

      txtProjectName.ReadOnly = true;
      txtProjectName.BackgroundColor = Eto.Drawing.SystemColors.WindowBackground;
      txtProjectName.Width = 200;

      lstRevisions.Size = new Eto.Drawing.Size(200, 47);
      lstRevisions.SelectedIndexChanged += lstRevisions_SelectedIndexChanged;
      lstRevisions.KeyDown += lstRevisions_KeyDown;

      txtRevisionTag.ReadOnly = true;
      txtRevisionTag.Size = new Eto.Drawing.Size(200, 73);
      txtRevisionTag.BackgroundColor = Eto.Drawing.SystemColors.WindowBackground;

      btnAddRevision.Text = "Add Revision…";
      btnAddRevision.Click += btnAddRevision_Click;

      this.Padding = 3;
      this.Title = "<title>";
      this.Resizable = true;
      this.Content = new StackLayout
      {
        HorizontalContentAlignment = HorizontalAlignment.Stretch,
        Spacing = 2,
        Items =
        {
          new StackLayoutItem(new TableLayout
          {
            Spacing = new Eto.Drawing.Size(2, 2),
            Rows =
            {
              new TableRow(blProjectName, txtProjectName),
              new TableRow(lblProjectDate, txtDate),
              new TableRow(Label1, txtCopyright),
              new TableRow(Label2, txtDescription),
              new TableRow(lblRevisions, new StackLayout
              {
                HorizontalContentAlignment = HorizontalAlignment.Stretch,
                Items =
                {
                  new StackLayoutItem(lstRevisions, true),
                  txtRevisionTag,
                  btnAddRevision
                }
              }) { ScaleHeight = true }
            }
          }, true),
          new StackLayout
          {
            Orientation = Orientation.Horizontal,
            Spacing = 2,
            Items = { null, btnOK, btnCancel }
          }
        }
      };
      this.DefaultButton = btnOK;
      this.AbortButton = btnCancel;
    }
  }
}
