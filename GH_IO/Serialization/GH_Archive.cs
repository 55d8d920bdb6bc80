using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace GH_IO.Serialization;

/// <summary>
/// A whole archive: one root chunk that objects are appended to by name, the file path it was
/// read from or is written to, and the messages collected on the way. Failures are reported by
/// returning false (or null) and adding an error message, never by throwing.
/// </summary>
public class GH_Archive
{
  private GH_Chunk m_root;
  private readonly List<GH_Message> m_messages = new List<GH_Message>();

  public GH_Archive()
  {
    m_root = new GH_Chunk("Archive", -1, this);
  }

  /// <summary>
  /// File path of the archive. Set by ReadFromFile and WriteToFile, or by hand before objects are
  /// appended so they can store paths relative to it.
  /// </summary>
  public string Path { get; set; }

  /// <summary>
  /// The root chunk of the archive.
  /// </summary>
  public GH_IReader GetRootNode
  {
    get { return m_root; }
  }

  #region messages
  /// <summary>
  /// A copy of the messages collected so far, oldest first.
  /// </summary>
  public List<GH_Message> Messages
  {
    get { return new List<GH_Message>(m_messages); }
  }
  public void ClearMessages()
  {
    m_messages.Clear();
  }
  internal void AddMessage(string message, GH_Message_Type type)
  {
    m_messages.Add(new GH_Message(message, type));
  }
  #endregion

  #region objects
  /// <summary>
  /// Writes obj into a new root chunk with this name. A Write that returns false or throws leaves
  /// no chunk behind and returns false.
  /// </summary>
  public bool AppendObject(GH_ISerializable obj, string name)
  {
    if (obj == null) throw new ArgumentNullException("obj");
    GH_IWriter chunk = m_root.CreateChunk(name);
    try
    {
      if (obj.Write(chunk)) return true;
      AddMessage(string.Format("Object {0} did not write itself.", name), GH_Message_Type.error);
    }
    catch (Exception ex)
    {
      AddMessage(string.Format("Object {0} failed to write itself: {1}", name, ex.Message), GH_Message_Type.error);
    }
    m_root.RemoveChunk(chunk);
    return false;
  }
  /// <summary>
  /// Reads obj from the root chunk with this name. Returns false when there is no such chunk, or
  /// when Read returns false or throws.
  /// </summary>
  public bool ExtractObject(GH_ISerializable obj, string name)
  {
    if (obj == null) throw new ArgumentNullException("obj");
    GH_IReader chunk = m_root.FindChunk(name);
    if (chunk == null)
    {
      AddMessage(string.Format("The archive holds no object named {0}.", name), GH_Message_Type.error);
      return false;
    }
    try
    {
      if (obj.Read(chunk)) return true;
      AddMessage(string.Format("Object {0} did not read itself.", name), GH_Message_Type.error);
    }
    catch (Exception ex)
    {
      AddMessage(string.Format("Object {0} failed to read itself: {1}", name, ex.Message), GH_Message_Type.error);
    }
    return false;
  }
  #endregion

  #region forms
  /// <summary>
  /// The XML form of the archive, or null when it could not be made.
  /// </summary>
  public string Serialize_Xml()
  {
    try
    {
      return GH_ArchiveFormat.ToXml(m_root);
    }
    catch (Exception ex)
    {
      AddMessage("Archive could not be written as XML: " + ex.Message, GH_Message_Type.error);
      return null;
    }
  }
  /// <summary>
  /// Replaces the contents with the archive in this XML. On failure the contents are left as they
  /// were and false is returned.
  /// </summary>
  public bool Deserialize_Xml(string xml)
  {
    try
    {
      m_root = GH_ArchiveFormat.FromXml(xml, this);
      return true;
    }
    catch (Exception ex)
    {
      AddMessage("Archive XML is corrupt: " + ex.Message, GH_Message_Type.error);
      return false;
    }
  }
  /// <summary>
  /// The binary (compressed) form of the archive, or null when it could not be made.
  /// </summary>
  public byte[] Serialize_Binary()
  {
    try
    {
      return GH_ArchiveFormat.ToBinary(m_root);
    }
    catch (Exception ex)
    {
      AddMessage("Archive could not be written as binary: " + ex.Message, GH_Message_Type.error);
      return null;
    }
  }
  /// <summary>
  /// Replaces the contents with the archive in these bytes. On failure the contents are left as
  /// they were and false is returned.
  /// </summary>
  public bool Deserialize_Binary(byte[] data)
  {
    try
    {
      m_root = GH_ArchiveFormat.FromBinary(data, this);
      return true;
    }
    catch (Exception ex)
    {
      AddMessage("Binary archive is corrupt: " + ex.Message, GH_Message_Type.error);
      return false;
    }
  }
  #endregion

  #region files
  /// <summary>
  /// Writes the archive to a file: the XML form for a .ghx path, the binary form otherwise. An
  /// existing file is replaced only when overwrite is set; with createBackup it is first copied to
  /// the same path with ".bak" appended. Sets Path on success.
  /// </summary>
  public bool WriteToFile(string path, bool overwrite, bool createBackup)
  {
    if (string.IsNullOrEmpty(path))
    {
      AddMessage("No file path to write the archive to.", GH_Message_Type.error);
      return false;
    }
    try
    {
      if (File.Exists(path) && !overwrite)
      {
        AddMessage(string.Format("File {0} exists and may not be overwritten.", path), GH_Message_Type.error);
        return false;
      }
      string previous = Path;
      Path = path;
      byte[] data;
      if (string.Equals(System.IO.Path.GetExtension(path), ".ghx", StringComparison.OrdinalIgnoreCase))
      {
        string xml = Serialize_Xml();
        data = xml == null ? null : new UTF8Encoding(false).GetBytes(xml);
      }
      else
      {
        data = Serialize_Binary();
      }
      if (data == null)
      {
        Path = previous;
        return false;
      }

      if (createBackup && File.Exists(path)) File.Copy(path, path + ".bak", true);
      File.WriteAllBytes(path, data);
      return true;
    }
    catch (Exception ex)
    {
      AddMessage(string.Format("Archive could not be written to {0}: {1}", path, ex.Message), GH_Message_Type.error);
      return false;
    }
  }
  /// <summary>
  /// Reads an archive file in either form, told apart by its content. Sets Path on success. A
  /// missing or corrupt file returns false with an error message.
  /// </summary>
  public bool ReadFromFile(string path)
  {
    byte[] data;
    try
    {
      data = File.ReadAllBytes(path);
    }
    catch (Exception ex)
    {
      AddMessage(string.Format("Archive file {0} could not be read: {1}", path, ex.Message), GH_Message_Type.error);
      return false;
    }

    bool rc;
    if (GH_ArchiveFormat.IsBinary(data))
    {
      rc = Deserialize_Binary(data);
    }
    else
    {
      string text;
      using (StreamReader reader = new StreamReader(new MemoryStream(data), Encoding.UTF8, true))
      {
        text = reader.ReadToEnd();
      }
      rc = Deserialize_Xml(text);
    }
    if (rc) Path = path;
    return rc;
  }
  #endregion
}
