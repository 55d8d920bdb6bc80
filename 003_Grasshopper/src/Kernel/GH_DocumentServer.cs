using GH_IO.Serialization;
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using Rhino;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Forms;

namespace Grasshopper.Kernel
{
  /// <summary>
  /// The GH_SearchHit class is a simple container for search notes.
  /// </summary>
  public class GH_SearchHit : IComparable<GH_SearchHit>
  {
    private IGH_DocumentObject m_object;
    private int m_weight;
    /// <summary>
    /// Initializes a new instance of the GH_SearchHit class.
    /// </summary>
    /// <param name="obj">The document object.</param>
    /// <param name="weight">The search hit weight.<para>Smaller values go before bigger values. In addition, a search hit of weight 0 is a perfect match</para></param>
    public GH_SearchHit(IGH_DocumentObject obj, int weight)
    {
      m_object = obj;
      m_weight = weight;
    }
    /// <summary>
    /// The IGH_DocumentObject involved in search hit.
    /// </summary>
    public IGH_DocumentObject Object
    {
      get { return m_object; }
    }
    /// <summary>
    /// The Weight is a number that indicates the strengths of a search hit.
    /// <para>Smaller values indicate better matches.</para>
    /// <para>Zero is a perfect match.</para>
    /// </summary>
    public int Weight
    {
      get { return m_weight; }
    }
    /// <summary>
    /// A null other sorts first, ahead of any hit; otherwise lower weight sorts earlier.
    /// </summary>
    public int CompareTo(GH_SearchHit other)
    {
      if (other == null) return 1;
      return m_weight.CompareTo(other.m_weight);
    }
  }
  /// <summary>
  /// The document server class is the factory class responsible for the creation
  /// and maintenance of Grasshopper definition documents.
  /// </summary>
  public sealed class GH_DocumentServer : System.Collections.Generic.IEnumerable<GH_Document>
  {
    // Members
    private readonly ObservableCollection<GH_Document> m_allDocuments;
    /// <summary>
    /// Filtered view over m_allDocuments; adding, indexing and counting go through this view, but
    /// RemoveDocument acts on the full list.
    /// </summary>
    private readonly Eto.Forms.FilterCollection<GH_Document> m_documents;

    // Constructors
    public GH_DocumentServer()
    {
      m_allDocuments = new ObservableCollection<GH_Document>();
      m_documents = new Eto.Forms.FilterCollection<GH_Document>(m_allDocuments);
    }

    // Events       
    public event DocumentAddedEventHandler DocumentAdded;
    public event DocumentRemovedEventHandler DocumentRemoved;

    /// <summary>
    /// Filters the active document based on it's serial number
    /// </summary>
    public void SetActiveDocument(uint documentId)
    {
      if (documentId != 0)
      {
        // The document's owning Rhino serial number must match the given id, so only that Rhino
        // document's definitions stay visible.
        Filter = doc => documentId == doc.RhinoDocument.RuntimeSerialNumber;
      }
      else
      {
        // No Rhino document, show no documents
        Filter = doc => false;
      }

      var canvas = Instances.ActiveCanvas;
      if (canvas == null)
        return;
      // Picks the first visible document flagged ActiveDoc, else the first visible one, else null
      // when the filter hides all.
      canvas.Document = this.FirstOrDefault(r => r.ActiveDoc) ?? this.FirstOrDefault();
    }

    public Func<GH_Document, bool> Filter { get { return m_documents.Filter; } set { m_documents.Filter = value; } }

    public IEnumerable<GH_Document> AllDocuments { get { return m_allDocuments.AsEnumerable(); } }

    public int AllDocumentCount { get { return m_allDocuments.Count; } }

    /// <summary>
    /// ADDS an existing Grasshopper document to the document list.
    /// </summary>
    /// <param name="document"></param>
    public void AddDocument(GH_Document document)
    {
      if (document == null)
        throw new ArgumentNullException("document");

      // Adding a document already in the view does nothing, and DocumentAdded is not raised again.
      if (m_documents.Contains(document))
        return;

      m_documents.Add(document);

      if (DocumentAdded != null)
        DocumentAdded(this, document);
    }

    /// <summary>
    /// Add a document (from a filepath) to this GH_DocumentServer.
    /// </summary>
    /// <param name="filepath">Document to load</param>
    /// <param name="makeActive">If true, the document is made active</param>
    public GH_Document AddDocument(string filepath, bool makeActive)
    {
      try
      {
        // A file already open is not loaded a second time; matching ignores case.
        int index = IndexOf(filepath);
        if (index < 0)
        {
          // Not yet loaded, read from disk.
          GH_DocumentIO docIO = new GH_DocumentIO();
          if (!docIO.Open(filepath))
            return null;

          // Add to ourselves.
          GH_Document doc = docIO.Document;
          if (doc == null)
            return null;

          // Pumps pending window messages before the document is registered and shown.
          Application.DoEvents();

          // Add the document everywhere.
          AddDocument(doc);
          if (makeActive)
          {
            GH_Canvas canvas = Instances.ActiveCanvas;
            if (canvas != null)
            {
              canvas.Document = doc;
              // A freshly opened file is marked unmodified even if loading or attaching it set the
              // flag.
              canvas.Document.IsModified = false;
              canvas.Refresh();

              Application.DoEvents();
              // The solution runs only once the canvas has repainted and pending UI messages are
              // processed.
              doc.NewSolution(false);
            }
          }

          return doc;
        }
        else
        {
          if (makeActive)
          {
            GH_Canvas canvas = Instances.ActiveCanvas;
            if (canvas != null)
            {
              canvas.Document = this[index];
              canvas.Refresh();

              Application.DoEvents();

              canvas.Document.NewSolution(false);
            }
          }

          return this[index];
        }
      }
      catch (Exception)
      {
        // Do nothing. 
        return null;
      }
    }

    public GH_Document AddNewDocument()
    {
      GH_Document doc = new GH_Document(RhinoDoc.ActiveDoc);

      if (CentralSettings.IsTemplateFile)
      {
        // If we managed to extract a template definition straight into the new document,
        // we can just clear the Source ID's and we're on our way.
        try
        {
          GH_Archive archive = new GH_Archive();
          if (!archive.ReadFromFile(CentralSettings.TemplateFile))
            throw new InvalidOperationException("Template file is corrupt");

          archive.ClearMessages();
          // rc is ignored; a partial extract still gives a document, and only an exception falls
          // back to a blank one.
          bool rc = archive.ExtractObject(doc, "Definition");
          doc.DestroyProxySources();
          doc.FilePath = null;
          doc.Properties.DateTag = DateTime.Now;
          // Null here becomes empty, and the null name below becomes "unnamed", so template
          // metadata does not carry over.
          doc.Properties.Description = null;
          doc.Properties.Revisions.Clear();
          doc.Properties.ProjectFileName = null;
        }
        catch (Exception)
        {
          // If an exception was thrown in the middle of creation, we better just create a new
          // document and forget about the one halfway initialized.
          doc = new GH_Document(RhinoDoc.ActiveDoc);
        }
      }

      AddDocument(doc);
      return doc;
    }
    /// <summary>
    /// Civilised way of removing documents while prompting the user for
    /// a save when appropriate.
    /// </summary>
    /// <param name="document"></param>
    /// <returns></returns>
    public bool SafeRemoveDocument(GH_Document document)
    {
      // None and No go straight to closing; Cancel, or a failed save, keeps the document open and
      // returns false.
      switch (GH_DocumentIO.SubsidiaryDocumentSavePrompt(document))
      {
        case DialogResult.None:
          break;

        case DialogResult.Yes:
          // Subsidiaries are updated before the save or the owner notice so they carry the current
          // state.
          document.UpdateAllSubsidiaries();

          IGH_DocumentOwner owner = document.Owner;
          if (owner == null)
          {
            // We're a self-managing document.
            GH_DocumentIO docIO = new GH_DocumentIO(document);
            if (docIO.Save() == false)
              return false;
          }
          else
          {
            // We're a guest and are being closed by our owner.
            owner.DocumentModified(document);
          }
          break;

        case DialogResult.No:
          break;

        case DialogResult.Cancel:
          return false;
      }

      // Runs for every answer except Cancel and a failed save.
      document.CloseAllSubsidiaries();
      RemoveDocument(document);

      return true;
    }
    /// <summary>
    /// Civilised way of removing documents.
    /// </summary>
    /// <param name="document"></param>
    public void RemoveDocument(GH_Document document)
    {
      // Membership is checked against the full list, so a document hidden by the filter can still
      // be removed.
      if (!m_allDocuments.Contains(document))
        return;

      IGH_DocumentOwner owner = document.Owner;
      if (owner != null)
      {
        owner.DocumentClosed(document);
        // Owner is told and cleared before the document is disabled and disposed.
        document.Owner = null;
      }

      document.Enabled = false;
      document.Context = GH_DocumentContext.Close;

      m_allDocuments.Remove(document);

      // Listeners get the document before it is disposed.
      if (DocumentRemoved != null)
        DocumentRemoved(this, document);

      document.DestroyAutoSaveFiles();
      document.Dispose();
    }
    /// <summary>
    /// Civilised way of removing all documents
    /// </summary>
    public void RemoveAllDocuments()
    {
      // Loops until the filtered view is empty; documents hidden by Filter stay open.
      while (true)
      {
        if (m_documents.Count == 0)
          break;

        // Always removes index 0, since each removal shifts the rest of the view down.
        RemoveDocument(m_documents[0]);
      }
    }
    /// <summary>
    /// Move a document to the front of the list.
    /// </summary>
    /// <param name="document"></param>
    public void PromoteDocument(GH_Document document)
    {
      if (document == null) return;
      int index = m_documents.IndexOf(document);
      if (index < 0) return;
      // Already at the front; nothing to move.
      if (index == 0) return;

      m_documents.RemoveAt(index);
      m_documents.Insert(0, document);
    }

    /// <summary>
    /// The DocumentCount property returns the number of documents within this server.
    /// </summary>
    public int DocumentCount
    {
      get { return m_documents.Count; }
    }
    /// <summary>
    /// The ModifiedDocumentCount property returns the number of modified documents within this server.
    /// </summary>
    public int ModifiedDocumentCount
    {
      get
      {
        int rc = 0;
        // Counts only documents visible through Filter.
        for (int i = 0; i <= m_documents.Count - 1; i++)
        {
          if (m_documents[i].IsModified)
            rc++;
        }
        return rc;
      }
    }
    /// <summary>
    /// The Documents property indexer returns a valid Grasshopper document instance.
    /// </summary>
    /// <param name="index">Valid numbers are between 0 and <see cref="GH_DocumentServer.DocumentCount"/></param>
    public GH_Document this[int index]
    {
      get
      {
        if (index < 0)
          throw (new IndexOutOfRangeException("index too low"));
        // Valid range is 0 to DocumentCount - 1; DocumentCount itself is too high.
        if (index >= m_documents.Count)
          throw (new IndexOutOfRangeException("index too high"));

        return m_documents[index];
      }
    }
    /// <summary>
    /// Find the next available disabled document.
    /// </summary>
    /// <returns></returns>
    public GH_Document NextAvailableDocument()
    {
      if (m_documents.Count == 0)
        return null;

      for (int i = 0; i <= m_documents.Count - 1; i++)
      {
        // Returns the first visible document whose Enabled is false, or null when none is.
        if (m_documents[i].Enabled == false)
          return m_documents[i];
        else
          continue;
      }
      return null;
    }
    /// <summary>
    /// The IndexOf function returns the integer index of a certain document within this server.
    /// </summary>
    /// <param name="doc"></param>
    /// <returns></returns>
    public int IndexOf(GH_Document doc)
    {
      return m_documents.IndexOf(doc);
    }
    /// <summary>
    /// Finds the index of a document based on the full file path that was
    /// used when opening (or saving) the document. If the document was not loaded from
    /// disk, this function will always return -1.
    /// </summary>
    /// <param name="filepath">Full file path</param>
    /// <returns>Index matching filepath</returns>
    public int IndexOf(string filepath)
    {
      for (int i = 0; i <= m_documents.Count - 1; i++)
      {
        // Documents without a file path are skipped, so unsaved documents never match.
        if (m_documents[i] == null)
          continue;
        if (m_documents[i].FilePath == null)
          continue;

        if (m_documents[i].FilePath.Equals(filepath, StringComparison.OrdinalIgnoreCase))
          return i;
      }

      return -1;
    }
    /// <summary>
    /// Check if a document is contained within this server.
    /// </summary>
    /// <param name="doc"></param>
    /// <returns></returns>
    public bool Contains(GH_Document doc)
    {
      return m_documents.Contains(doc);
    }
    /// <summary>
    /// Finds the associated index of an autosave file path.
    /// This function checks if the autosave path is valid for any of the documents
    /// it currently holds, if so it returns the associated index. If the path
    /// does not match an existing document this function will return -1.
    /// </summary>
    /// <param name="autoSavePath">Autosave file path</param>
    /// <returns>Associated document index</returns>
    public int IndexOfAutoSave(string autoSavePath)
    {
      if (autoSavePath == null)
        return -1;
      // Empty or null paths return -1 before Path.GetFileName is called.
      if (autoSavePath.Length == 0)
        return -1;

      string file_name_only = string.Empty;
      try
      {
        // Only the file name part is compared, so the folder of autoSavePath is ignored; the match
        // is case-sensitive.
        file_name_only = System.IO.Path.GetFileName(autoSavePath);
      }
      catch (Exception)
      {
        return -1;
      }

      for (int i = 0; i <= m_documents.Count - 1; i++)
      {
        if (m_documents[i].IsFilePathDefined == false)
          continue;

        string auto_file_name = GH_Document.AutoSaveFileName(m_documents[i].FilePath);

        if (auto_file_name.Equals(file_name_only, StringComparison.Ordinal))
          return i;
      }

      return -1;
    }
    /// <summary>
    /// DocumentNames builds and returns a list of all document project
    /// names. Document names that have not been saved will still be
    /// returned by this function.
    /// </summary>
    public List<string> DocumentNames
    {
      get
      {
        List<string> rc = new List<string>();

        foreach (GH_Document doc in m_documents)
        {
          // A trailing "*" marks unsaved changes, e.g. "unnamed*".
          if (doc.IsModified)
          {
            rc.Add(doc.Properties.ProjectFileName + "*");
          }
          else
          {
            rc.Add(doc.Properties.ProjectFileName);
          }
        }

        return rc;
      }
    }

    #region IEnumerable<GH_Document> Members
    public System.Collections.Generic.IEnumerator<GH_Document> GetEnumerator_Generic()
    {
      return m_documents.GetEnumerator();
    }

    System.Collections.Generic.IEnumerator<GH_Document> System.Collections.Generic.IEnumerable<GH_Document>.GetEnumerator()
    {
      return GetEnumerator_Generic();
    }
    #endregion

    #region IEnumerable Members
    public System.Collections.IEnumerator GetEnumerator()
    {
      return GetEnumerator_Generic();
    }
    #endregion

    public delegate void DocumentAddedEventHandler(GH_DocumentServer sender, GH_Document doc);
    public delegate void DocumentRemovedEventHandler(GH_DocumentServer sender, GH_Document doc);
  }
}
