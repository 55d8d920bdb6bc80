using System;
using System.IO;

namespace Grasshopper.Kernel
{
  /// <summary>
  /// Represents a Grasshopper external file, which may be required when loading documents.
  /// </summary>
  public class GH_ExternalFile
  {
    string m_path;
    string m_name;
    GH_ExternalFileType m_type;

    /// <summary>
    /// Size and hash are read lazily and then cached for the life of this instance; -1 means the
    /// size has not been read yet.
    /// </summary>
    long m_size = -1;
    Guid m_hash = Guid.Empty;

    /// <summary>
    /// Construct a new external file reference.
    /// </summary>
    /// <param name="path">File path. Path cannot be null or empty.</param>
    public GH_ExternalFile(string path)
    {
      if (string.IsNullOrEmpty(path))
        throw new ArgumentNullException("path");

      m_path = path;
      m_name = Path.GetFileNameWithoutExtension(path);


      // Extension matching ignores case, so "Foo.gha" and "FOO.GHA" both map to Assembly; a path
      // with no extension gives an empty string and falls to Unknown.
      string ext = Path.GetExtension(path).ToUpperInvariant();
      switch (ext)
      {
        case ".DLL":
        case ".GHA":
          {
            m_type = GH_ExternalFileType.Assembly;
            break;
          }
        case ".GHUSER":
          {
            m_type = GH_ExternalFileType.UserObject;
            break;
          }
        case ".GHCLUSTER":
          {
            m_type = GH_ExternalFileType.Cluster;
            break;
          }
        default:
          {
            m_type = GH_ExternalFileType.Unknown;
            break;
          }
      }
    }

    /// <summary>
    /// Gets the full path of the external file.
    /// </summary>
    public string FilePath { get { return m_path; } }
    /// <summary>
    /// Gets the name of the external file, without folder and extension.
    /// </summary>
    public string FileName { get { return m_name; } }
    /// <summary>
    /// Gets the external file type.
    /// </summary>
    public GH_ExternalFileType FileType { get { return m_type; } }
    
    /// <summary>
    /// Gets the file hash.
    /// </summary>
    public Guid FileHash
    {
      get
      {
        // Guid.Empty marks "not computed", so a file whose hash came out as Guid.Empty would be
        // hashed again on every read.
        if (m_hash == Guid.Empty)
          m_hash = GH_Convert.FileToHash(FilePath);
        
        return m_hash;
      }
    }
    /// <summary>
    /// Gets the file size.
    /// </summary>
    public long FileSize
    {
      get
      {
        // A later change to the file on disk is not seen once the size has been cached.
        if (m_size < 0)
        {
          FileInfo info = new FileInfo(FilePath);
          m_size = info.Length;          
        }
        return m_size;
      }
    }

    /// <summary>
    /// Compare with another external file reference. 
    /// File sizes are compared first, hashes are compared second.
    /// </summary>
    /// <param name="other">Other file to compare with.</param>
    /// <returns>True if files are identical, false otherwise.</returns>
    public bool IsIdenticalTo(GH_ExternalFile other)
    {
      if (other == null)
        return false;
      // Size is checked first because it is cheap; only files of equal size pay for hashing both
      // contents.
      if (FileSize != other.FileSize)
        return false;
      // Both hashes are computed here, and the file must exist; a missing file makes FileSize
      // throw before this line is reached.
      if (FileHash != other.FileHash)
        return false;

      return true;
    }
  }
}
