/*
 * Registers the plug-in and stores in-place block edit state in the 3dm file as plug-in document
 * data. It also loads icons from embedded resources and keeps one persisted setting. On save,
 * Rhino asks ShouldCallWriteDocument whether to write, and WriteDocument then wraps the editor
 * collection's data in an outer and an inner chunk that share one typecode. On open or merge,
 * ReadDocument consumes the outer chunk and ReadDocumentHelper the inner one, so the nesting must
 * match on both sides. The static Instance is set in the constructor, and the settings property
 * relies on it.
 */
using System;
using System.IO;
using BlockEdit.UI;
using Rhino;
using Rhino.DocObjects;
using Rhino.FileIO;
using Rhino.PlugIns;
using Rhino.UI;

namespace BlockEdit
{
  public class BlockEditPlugIn : PlugIn
  {
    public BlockEditPlugIn()
    {
      Instance = this;
    }
    public static BlockEditPlugIn Instance { get; private set; }

    const string PROMPT_TO_PROMPT_TO_SHELL_EXECUTE_KEY = "PromptToPromptToShellExecute";

    /// <summary>
    /// Typecode shared by the outer and inner chunk; the readers only open chunks with this exact
    /// value, so data already saved under it depends on it staying the same.
    /// </summary>
    const uint CHUNK_TYPECODE = 0x40008000;

    protected override LoadReturnCode OnLoad(ref string errorMessage)
    {
      var rc = base.OnLoad(ref errorMessage);
      return (rc != LoadReturnCode.Success) ? rc : LoadReturnCode.Success;
    }

    /// <summary>
    /// Data is written only while an in-place edit is running on the active document and its model
    /// has been prepared for editing, so ordinary saves carry no BlockEdit data.
    /// </summary>
    protected override bool ShouldCallWriteDocument(FileWriteOptions options)
    {
      var doc = RhinoDoc.ActiveDoc;
      if (doc == null)
      {
        return false;
      }
      Editor blockEdit = Editor.TryGet(doc.RuntimeSerialNumber);
      return blockEdit != null && blockEdit.InPlaceEditIsRunning && blockEdit.Collection.ModelPreparedForEdit;
    }

    protected override void WriteDocument(RhinoDoc doc, BinaryArchiveWriter archive, FileWriteOptions options)
    {
      if (!archive.BeginWrite3dmChunk(CHUNK_TYPECODE, 1, 0))
      {
        return;
      }

      // Inner chunk, version 1.0, which ReadDocumentHelper opens after ReadDocument has opened the
      // outer one.
      bool rc = archive.BeginWrite3dmChunk(CHUNK_TYPECODE, 1, 0);

      if (rc)
      {
        Editor blockEdit = Editor.Get(doc.RuntimeSerialNumber);
        rc = blockEdit.Collection.WriteDocument(doc, archive, options);
        if (!archive.EndWrite3dmChunk())
        {
          rc = false;
        }
      }
      // The outer chunk is closed even when the inner write failed, which keeps the archive's
      // chunk nesting balanced.
      if (!archive.EndWrite3dmChunk())
      {
        rc = false;
      }
      if (!rc)
      {
        RhinoApp.WriteLine(Rhino.UI.LOC.STR("Error writing BlockEdit document data"));
      }
    }

    protected override void ReadDocument(RhinoDoc doc, BinaryArchiveReader archive, FileReadOptions options)
    {
      // NOTE:
      // ReadDocument gets called twice.  The first time is when the user
      // opens the archive.  The second time is when Rhino merges the opened
      // archive for on demand loading of the reference models.

      if (!archive.BeginRead3dmChunk(CHUNK_TYPECODE, out int major_version, out int minor_version))
      {
        return;
      }

      bool rc = true;
      // Only major version 1 is parsed; for any other version the body is skipped, and
      // EndRead3dmChunk(true) closes the chunk without a partial-read warning.
      if (major_version == 1 && minor_version >= 0)
      {
        rc = ReadDocumentHelper(doc, archive, options);
      }

      // EndRead3dmChunk is evaluated before rc, so the chunk is closed even after a failed read.
      rc = archive.EndRead3dmChunk(true) && rc;
      if (!rc)
      {
        RhinoApp.WriteLine(Rhino.UI.LOC.STR("Error reading BlockEdit plug-in data", this));
      }
    }

    protected bool ReadDocumentHelper(RhinoDoc doc, BinaryArchiveReader archive, FileReadOptions options)
    {
      bool rc = archive.BeginRead3dmChunk(CHUNK_TYPECODE, out int _ /*major_version*/, out int _ /*minor_version*/);
      if (!rc)
      {
        return false;
      }
      try
      {
        // be_doc records whether TryGet found an editor for this document before Get is called;
        // when the read is not an open (for example a merge) and none existed beforehand, the
        // editor is removed again after reading.
        Editor be_doc = Editor.TryGet(doc);
        Editor blockEdit = Editor.Get(doc.RuntimeSerialNumber);
        rc = blockEdit != null && blockEdit.Collection.ReadDocument(doc, archive, options);
        if (!options.OpenMode && be_doc == null)
        {
          Editor.RemoveEditor(doc.RuntimeSerialNumber);
        }
      }
      catch( Exception )
      {
        rc = false;
      }

      rc = archive.EndRead3dmChunk(true) && rc;
      return rc;
    }

    /// <summary>
    /// Loads a manifest resource from the assembly that holds EditItem, for example
    /// "BlockEdit.resources.question.png". Returns null when the name is not found or the bitmap
    /// cannot be built.
    /// </summary>
    public static System.Drawing.Bitmap GetBitmap(string resourceName)
    {
      try
      {
        using (System.IO.Stream manifestResourceStream = typeof(EditItem).Assembly.GetManifestResourceStream(resourceName))
        {
          if (manifestResourceStream == null)
          {
            return null;
          }
          var bitmap = new System.Drawing.Bitmap(manifestResourceStream);
          return bitmap;
        }
      }
      catch (Exception)
      {
        return null;
      }
    }

    public static Eto.Drawing.Image GetImage(string resourceId)
    {
      var bmp = GetBitmap(resourceId);

      if( bmp == null )
        return null;
      
      return bmp.ToEto();
    }

    /// <summary>
    /// Persisted in the plug-in settings, and reads as true until it has been set.
    /// </summary>
    public static bool PromptToPromptToShellExecute
    {
      get
      {
        return Instance.Settings.GetBool(PROMPT_TO_PROMPT_TO_SHELL_EXECUTE_KEY, true);
      }

      set
      {
        Instance.Settings.SetBool(PROMPT_TO_PROMPT_TO_SHELL_EXECUTE_KEY, value);
      }
    }
  }
}
