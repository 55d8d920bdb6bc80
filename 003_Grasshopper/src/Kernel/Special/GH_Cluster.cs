using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;
using Grasshopper.Kernel.Undo;
using Grasshopper.Kernel.Undo.Actions;

namespace Grasshopper.Kernel.Special
{
  /// <summary>
  /// A cluster: a component that runs a nested document, made from a selection of objects or read
  /// from a file. It is built on the older cluster object and adds the link to its source file and
  /// the password keys, and it owns the copy of its nested document that is edited on the canvas.
  /// </summary>
  public class GH_Cluster : GH_Cluster_OBSOLETE, IGH_DocumentOwner
  {
    private string m_filePath;

    /// <summary>
    /// Initializes a new empty cluster object.
    /// </summary>
    public GH_Cluster()
    {
    }

    public override Guid ComponentGuid
    {
      get { return new Guid("{F31D8D7A-7536-4ac8-9C96-FDE61CA70A9B}"); }
    }

    /// <summary>
    /// Gets the ID of the nested document, or Guid.Empty while there is none.
    /// </summary>
    public Guid DocumentId
    {
      get { return InternalDocument == null ? Guid.Empty : InternalDocument.DocumentID; }
    }
    /// <summary>
    /// Gets the file this cluster was read from, or null.
    /// </summary>
    public string FilePath
    {
      get { return m_filePath; }
    }

    /// <summary>
    /// Turns the selected objects of a document into this cluster. The selected objects are copied
    /// into the nested document; optionally the cluster takes their place in the document, and the
    /// change is recorded for undo.
    /// </summary>
    public bool CreateFromSelection(GH_Document document, bool addToDocument, bool removeSelection, bool recordUndo)
    {
      if (document == null)
        throw new ArgumentNullException(nameof(document));

      var selection = document.SelectedObjects();
      // The removal is recorded before the objects downstream are wired to the cluster, so that its
      // undo wires them to the selection again; removal and addition are one record.
      GH_UndoRecord record = recordUndo && removeSelection ? document.UndoUtil.CreateRemoveObjectEvent("Cluster", selection) : new GH_UndoRecord("Cluster");
      if (!CreateFromSelection(document))
        return false;

      if (removeSelection)
        document.RemoveObjects(selection, false);
      if (addToDocument)
      {
        document.AddObject(this, false);
        record.AddAction(new GH_AddObjectAction(this));
      }
      if (recordUndo)
        document.UndoUtil.RecordEvent(record);
      return true;
    }

    /// <summary>
    /// Reads a document file into this cluster and places it at the pivot.
    /// Throws an IOException if the file cannot be read.
    /// </summary>
    public void CreateFromFilePath(string path, Point pivot)
    {
      GH_DocumentIO io = new GH_DocumentIO();
      if (!io.Open(path))
        throw new IOException("Cluster file could not be read: " + path);

      CreateFromDocument(io.Document);
      m_filePath = path;

      if (Attributes == null)
        CreateAttributes();
      Attributes.Pivot = pivot;
      Attributes.ExpireLayout();
    }

    public override void AppendAdditionalMenuItems(ToolStripDropDown menu)
    {
      base.AppendAdditionalMenuItems(menu);
      Menu_AppendSeparator(menu);
      Menu_AppendItem(menu, "Edit Cluster", Menu_EditClusterClicked, InternalDocument != null);
    }
    /// <summary>
    /// Opens a copy of the nested document on the canvas, owned by this cluster. Saved edits come
    /// back through DocumentModified; a discarded copy leaves the cluster as it was.
    /// </summary>
    private void Menu_EditClusterClicked(object sender, EventArgs e)
    {
      GH_Document copy = GH_Document.DuplicateDocument(InternalDocument);
      if (copy == null)
        return;

      copy.Owner = this;
      Instances.DocumentServer.AddDocument(copy);
      Instances.ActiveCanvas.Document = copy;
    }

    /// <summary>
    /// Takes a copy of a handed-back document as the nested document, since the server disposes the
    /// one handed back. The inputs and outputs are rebuilt and get the old wires (proxies aside) by
    /// index, and the cluster keeps its place.
    /// </summary>
    public new void DocumentModified(GH_Document document)
    {
      GH_Document copy = GH_Document.DuplicateDocument(document);
      if (copy == null)
        return;

      List<List<IGH_Param>> sources = Params.Input.ConvertAll(p => new List<IGH_Param>(p.Sources));
      List<List<IGH_Param>> recipients = Params.Output.ConvertAll(p => new List<IGH_Param>(p.Recipients));
      PointF pivot = Attributes.Pivot;

      CreateFromDocument(copy);
      Attributes.Pivot = pivot;
      Attributes.ExpireLayout();

      for (int i = 0; i < Math.Min(sources.Count, Params.Input.Count); i++)
        foreach (IGH_Param source in sources[i])
          if (!(source is IGH_ProxyParameter))
            Params.Input[i].AddSource(source);
      for (int i = 0; i < Math.Min(recipients.Count, Params.Output.Count); i++)
        foreach (IGH_Param recipient in recipients[i])
          recipient.AddSource(Params.Output[i]);
      ExpireSolution(true);
    }

    #region password keys
    /// <summary>
    /// Makes the key of a password (its SHA-256 hash). Null for an empty password.
    /// </summary>
    public static byte[] CreateKey(string password)
    {
      if (string.IsNullOrEmpty(password))
        return null;
      using (SHA256 sha = SHA256.Create())
        return sha.ComputeHash(Encoding.UTF8.GetBytes(password));
    }
    /// <summary>
    /// True when both keys exist and are identical.
    /// </summary>
    public static bool DoKeysMatch(byte[] a, byte[] b)
    {
      if (a == null || b == null) return false;
      if (a.Length != b.Length) return false;
      for (int i = 0; i < a.Length; i++)
        if (a[i] != b[i]) return false;
      return true;
    }
    #endregion
  }
}
