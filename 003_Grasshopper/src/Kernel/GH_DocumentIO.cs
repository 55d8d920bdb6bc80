using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using GH_IO;
using GH_IO.Serialization;
using Rhino;

namespace Grasshopper.Kernel
{
  /// <summary>
  /// Opens, saves and copies documents through GH_Archive. A document is stored as the archive
  /// object "Definition" (binary in .gh files, XML in .ghx files); copies go to a clipboard as the
  /// XML form of the copied objects. Paste always reads the clipboard into a new document, which
  /// then replaces Document.
  /// </summary>
  public class GH_DocumentIO
  {
    private const string DefinitionName = "Definition";
    private const string ThumbnailName = "Thumbnail";

    /// <summary>
    /// Holds the last copy made to the local clipboard.
    /// </summary>
    private static string m_localClipboard;

    private GH_Document m_doc;

    #region constructors
    public GH_DocumentIO()
    {
    }
    public GH_DocumentIO(GH_Document document)
    {
      m_doc = document;
    }
    #endregion

    /// <summary>
    /// Gets or sets the document this IO object works on.
    /// </summary>
    public GH_Document Document
    {
      get { return m_doc; }
      set { m_doc = value; }
    }

    #region open
    /// <summary>
    /// Reads a .gh or .ghx file into a new document, which replaces Document.
    /// The new document gets the file path and starts unmodified; the file goes first in the recent files.
    /// </summary>
    public bool Open(string path)
    {
      if (string.IsNullOrEmpty(path) || !File.Exists(path)) return false;

      GH_Archive archive = new GH_Archive();
      if (!archive.ReadFromFile(path)) return false;

      GH_Document doc = new GH_Document(RhinoDoc.ActiveDoc);
      if (!archive.ExtractObject(doc, DefinitionName)) return false;

      doc.FilePath = path;
      doc.Thumbnail = ReadThumbnail(archive);
      doc.IsModified = false;
      m_doc = doc;
      Instances.MruServer.AppendRecentFileRecord(DateTime.Now, path);
      Instances.MruServer.WriteList();
      return true;
    }
    /// <summary>
    /// Shows a file dialog for .gh/.ghx files and returns the chosen path, or null on cancel.
    /// </summary>
    public string OpenDocumentDialog(IWin32Window owner, string title)
    {
      using (OpenFileDialog dialog = new OpenFileDialog())
      {
        dialog.Title = title;
        dialog.Filter = FileFilter;
        dialog.CheckFileExists = true;
        if (dialog.ShowDialog(owner) != DialogResult.OK) return null;
        return dialog.FileName;
      }
    }
    #endregion

    #region save
    /// <summary>
    /// Writes Document to its file path; without a path this is SaveAs.
    /// A successful save clears the modified flag and puts the file first in the recent files.
    /// </summary>
    public bool Save()
    {
      if (m_doc == null) return false;
      if (!m_doc.IsFilePathDefined) return SaveAs();

      if (!WriteDocument(m_doc, m_doc.FilePath)) return false;
      m_doc.IsModified = false;
      Instances.MruServer.AppendRecentFileRecord(DateTime.Now, m_doc.FilePath);
      Instances.MruServer.WriteList();
      return true;
    }
    /// <summary>
    /// Asks for a new file path, then saves Document there.
    /// </summary>
    public bool SaveAs()
    {
      if (m_doc == null) return false;
      string path = SaveDocumentDialog(null, "Save As…");
      if (string.IsNullOrEmpty(path)) return false;

      m_doc.FilePath = path;
      return Save();
    }
    /// <summary>
    /// Writes a copy of Document beside its file, with the time in the name. The document keeps its
    /// path and modified flag.
    /// </summary>
    public bool SaveBackup()
    {
      if (m_doc == null || !m_doc.IsFilePathDefined) return false;

      string folder = Path.GetDirectoryName(m_doc.FilePath);
      string name = Path.GetFileNameWithoutExtension(m_doc.FilePath);
      string extension = Path.GetExtension(m_doc.FilePath);
      string backup = Path.Combine(folder, string.Format("{0} (backup {1:yyyy-MM-dd HH-mm-ss}){2}", name, DateTime.Now, extension));
      return WriteDocument(m_doc, backup);
    }
    /// <summary>
    /// Shows a file dialog for .gh/.ghx files and returns the chosen path, or null on cancel.
    /// </summary>
    public string SaveDocumentDialog(IWin32Window owner, string title)
    {
      using (SaveFileDialog dialog = new SaveFileDialog())
      {
        dialog.Title = title;
        dialog.Filter = FileFilter;
        dialog.AddExtension = true;
        dialog.DefaultExt = "gh";
        if (m_doc != null && m_doc.IsFilePathDefined)
          dialog.FileName = Path.GetFileName(m_doc.FilePath);
        if (dialog.ShowDialog(owner) != DialogResult.OK) return null;
        return dialog.FileName;
      }
    }

    private static string FileFilter
    {
      get { return "Grasshopper Files (*.gh;*.ghx)|*.gh;*.ghx|Grasshopper Binary (*.gh)|*.gh|Grasshopper Xml (*.ghx)|*.ghx"; }
    }

    private static bool WriteDocument(GH_Document doc, string path)
    {
      GH_Archive archive = new GH_Archive();
      archive.Path = path;
      if (!archive.AppendObject(doc, DefinitionName)) return false;
      if (doc.Thumbnail != null)
        archive.AppendObject(new ThumbnailWriter(doc.Thumbnail), ThumbnailName);
      return archive.WriteToFile(path, true, false);
    }
    #endregion

    #region thumbnails
    /// <summary>
    /// Writes and reads the thumbnail of a document as its own archive object.
    /// </summary>
    private class ThumbnailWriter : GH_ISerializable
    {
      internal Bitmap m_bitmap;

      internal ThumbnailWriter(Bitmap bitmap)
      {
        m_bitmap = bitmap;
      }
      public bool Write(GH_IWriter writer)
      {
        writer.SetDrawingBitmap(ThumbnailName, m_bitmap);
        return true;
      }
      public bool Read(GH_IReader reader)
      {
        if (!reader.ItemExists(ThumbnailName)) return false;
        m_bitmap = reader.GetDrawingBitmap(ThumbnailName);
        return true;
      }
    }
    private static Bitmap ReadThumbnail(GH_Archive archive)
    {
      ThumbnailWriter thumbnail = new ThumbnailWriter(null);
      if (!archive.ExtractObject(thumbnail, ThumbnailName)) return null;
      return thumbnail.m_bitmap;
    }
    /// <summary>
    /// Gets the thumbnail stored in a document file, or null if the file has none or cannot be read.
    /// </summary>
    public static Bitmap GetDocumentThumbnail(string path)
    {
      try
      {
        GH_Archive archive = new GH_Archive();
        if (!archive.ReadFromFile(path)) return null;
        return ReadThumbnail(archive);
      }
      catch (Exception)
      {
        return null;
      }
    }
    #endregion

    #region clipboard
    /// <summary>
    /// Copies all objects of Document to a clipboard.
    /// </summary>
    public bool Copy(GH_ClipboardType clipboard)
    {
      return Copy(clipboard, false);
    }
    /// <summary>
    /// Copies the selected objects (or all objects) of Document to a clipboard.
    /// </summary>
    public bool Copy(GH_ClipboardType clipboard, bool selectionOnly)
    {
      if (m_doc == null) return false;
      IList<IGH_DocumentObject> objects = selectionOnly ? m_doc.SelectedObjects() : m_doc.Objects;
      return Copy(clipboard, objects);
    }
    /// <summary>
    /// Copies the objects of Document with these IDs to a clipboard.
    /// </summary>
    public bool Copy(GH_ClipboardType clipboard, IEnumerable<Guid> ids)
    {
      if (m_doc == null || ids == null) return false;
      List<IGH_DocumentObject> objects = new List<IGH_DocumentObject>();
      foreach (Guid id in ids)
      {
        IGH_DocumentObject obj = m_doc.FindObject(id, true);
        if (obj != null) objects.Add(obj);
      }
      return Copy(clipboard, objects);
    }
    private bool Copy(GH_ClipboardType clipboard, IList<IGH_DocumentObject> objects)
    {
      if (objects == null || objects.Count == 0) return false;

      GH_Archive archive = new GH_Archive();
      if (!archive.AppendObject(new ObjectListWriter(m_doc, objects), DefinitionName)) return false;
      string xml = archive.Serialize_Xml();
      if (xml == null) return false;

      switch (clipboard)
      {
        case GH_ClipboardType.Local:
          m_localClipboard = xml;
          return true;
        case GH_ClipboardType.Global:
          try
          {
            File.WriteAllText(GlobalClipboardPath, xml);
            return true;
          }
          catch (Exception)
          {
            return false;
          }
        default:
          try
          {
            Clipboard.SetText(xml);
            return true;
          }
          catch (Exception)
          {
            return false;
          }
      }
    }
    /// <summary>
    /// Reads a clipboard into a new document, which replaces Document.
    /// Returns false when the clipboard holds no document.
    /// </summary>
    public bool Paste(GH_ClipboardType clipboard)
    {
      string xml = null;
      try
      {
        switch (clipboard)
        {
          case GH_ClipboardType.Local:
            xml = m_localClipboard;
            break;
          case GH_ClipboardType.Global:
            if (File.Exists(GlobalClipboardPath)) xml = File.ReadAllText(GlobalClipboardPath);
            break;
          default:
            if (Clipboard.ContainsText()) xml = Clipboard.GetText();
            break;
        }
      }
      catch (Exception)
      {
        return false;
      }
      if (string.IsNullOrEmpty(xml)) return false;

      GH_Archive archive = new GH_Archive();
      if (!archive.Deserialize_Xml(xml)) return false;

      GH_Document doc = new GH_Document(RhinoDoc.ActiveDoc);
      if (!archive.ExtractObject(doc, DefinitionName)) return false;

      m_doc = doc;
      return true;
    }
    /// <summary>
    /// The global clipboard is a file shared by all running instances.
    /// </summary>
    private static string GlobalClipboardPath
    {
      get { return Path.Combine(Path.GetTempPath(), "grasshopper_clipboard.ghx"); }
    }

    /// <summary>
    /// Writes a part of a document: the document settings and only the given objects.
    /// </summary>
    private class ObjectListWriter : GH_ISerializable
    {
      private readonly GH_Document m_document;
      private readonly IList<IGH_DocumentObject> m_objects;

      internal ObjectListWriter(GH_Document document, IList<IGH_DocumentObject> objects)
      {
        m_document = document;
        m_objects = objects;
      }
      public bool Write(GH_IWriter writer)
      {
        return m_document.Write(writer, m_objects);
      }
      public bool Read(GH_IReader reader)
      {
        return false;
      }
    }
    #endregion

    #region prompts
    /// <summary>
    /// Asks whether a document with unsaved changes (its own or in documents nested in it) should be
    /// saved first. Returns None without asking when there is nothing unsaved.
    /// </summary>
    public static DialogResult SubsidiaryDocumentSavePrompt(GH_Document document)
    {
      if (document == null) return DialogResult.None;
      if (!document.IsModified && document.ModifiedSubsidiaries == 0) return DialogResult.None;

      return MessageBox.Show(
        string.Format("{0} has unsaved changes. Do you want to save them first?", document.DisplayName),
        "Unsaved changes", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
    }
    #endregion
  }
}
