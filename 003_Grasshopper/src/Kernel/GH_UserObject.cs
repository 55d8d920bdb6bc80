using System;
using System.IO;
using System.Collections.Generic;
using GH_IO.Serialization;
using Grasshopper.Kernel.Parameters;

using System.Drawing.Imaging;
using Grasshopper.Kernel.Expressions;
using Grasshopper.Kernel.Types;

namespace Grasshopper.Kernel
{
  /// <summary>
  /// Serializable user object
  /// </summary>
  public class GH_UserObject
  {
    #region Fields and Properties
    private string m_path;
    /// <summary>
    /// Each instance starts with a fresh random Guid, and ReadFromFile keeps it.
    /// </summary>
    private Guid m_guid = Guid.NewGuid();
    private Guid m_base;
    private byte[] m_data;
    private GH_InstanceDescription m_desc = new GH_InstanceDescription();
    private System.Drawing.Bitmap m_icon;

    /// <summary>
    /// A new object starts hidden, but Clear and ReadFromFile set the exposure to primary or to the
    /// stored value.
    /// </summary>
    private GH_Exposure m_exposure = GH_Exposure.hidden;

    /// <summary>
    /// Gets or sets the source path of this user object. Can be null or empty.
    /// </summary>
    public string Path
    {
      get { return m_path; }
      set { m_path = value; }
    }
    /// <summary>
    /// Gets or sets the unique ID of this user object.
    /// </summary>
    public Guid Guid
    {
      get { return m_guid; }
      set { m_guid = value; }
    }
    /// <summary>
    /// Gets or sets the base type ID of this user object.
    /// </summary>
    public Guid BaseGuid
    {
      get { return m_base; }
      set { m_base = value; }
    }
    /// <summary>
    /// Gets or sets the chunk data of this user object.
    /// </summary>
    public byte[] Data
    {
      get { return m_data; }
      set { m_data = value; }
    }
    /// <summary>
    /// Gets or sets the object icon for this user object.
    /// </summary>
    public System.Drawing.Bitmap Icon
    {
      get
      {
        // When no icon is set, the shared default resource is returned; Clear disposes only
        // m_icon, never this default.
        if (m_icon == null)
          return Grasshopper.Resources.Res_ObjectIcons.Obj_UserObject_24x24;

        return m_icon;
      }
      set { m_icon = value; }
    }

    /// <summary>
    /// Gets or sets the component exposure set when dragged out of a .ghuser file.
    /// </summary>
    public GH_Exposure Exposure
    {
      get { return m_exposure; }
      set { m_exposure = value; }
    }
    /// <summary>
    /// Gets or sets the object information.
    /// </summary>
    public GH_InstanceDescription Description
    {
      get { return m_desc; }
      set
      {
        // Null is replaced with an empty description so m_desc is never null.
        if (value == null)
          m_desc = new GH_InstanceDescription();
        else
          m_desc = value;
      }
    }
    #endregion


    /// <summary>
    /// Constructs a new default user object.
    /// </summary>
    public GH_UserObject()
    {
    }
    /// <summary>
    /// Constructs a new user object from a file source.
    /// </summary>
    /// <param name="source_file">Exsiting/valid source file.</param>
    public GH_UserObject(string source_file)
    {
      Path = source_file;
      ReadFromFile();
    }


    /// <summary>
    /// Sets the user object data from an actual object.
    /// </summary>
    /// <param name="obj"></param>
    public void SetDataFromObject(IGH_DocumentObject obj)
    {
      GH_LooseChunk chunk = new GH_LooseChunk("UserObject");
      obj.Write(chunk);

      this.m_data = chunk.Serialize_Binary();
    }

    /// <summary>
    /// Constructs a new valid path for this UserObject.
    /// </summary>
    /// <param name="avoid_conflict">If true, any existing file will be circumvented by appending _1, _2, _3 etc.</param>
    public void CreateDefaultPath(bool avoid_conflict)
    {
      string default_dir = Folders.DefaultUserObjectFolder;
      try
      {
        if (!Directory.Exists(default_dir))
          Directory.CreateDirectory(default_dir);
      }
      catch (Exception)
      {
        // When the folder cannot be created, m_path is left unchanged.
        return;
      }

      // The file name comes from the description name with no sanitising, so an empty name gives
      // ".ghuser".
      m_path = System.IO.Path.Combine(default_dir, string.Format("{0}.ghuser", m_desc.Name));

      if (avoid_conflict)
      {
        int index = 1;
        while (true)
        {
          // Tries Name.ghuser, then Name_1.ghuser, Name_2.ghuser and so on until a file name is
          // free.
          if (!File.Exists(m_path)) break;

          m_path = System.IO.Path.Combine(default_dir, string.Format("{0}_{1}.ghuser", m_desc.Name, index));
          index++;
        }
      }
    }
    /// <summary>
    /// Clears this User Object.
    /// </summary>
    public void Clear()
    {
      this.m_data = null;
      this.m_base = Guid.Empty;
      this.m_desc = new GH_InstanceDescription();
      this.m_exposure = GH_Exposure.primary;

      if (this.m_icon != null)
      {
        this.m_icon.Dispose();
        this.m_icon = null;
      }
    }
    /// <summary>
    /// Writes the User Object to its source file.
    /// </summary>
    /// <returns>True on success, False on failure. Usually the path is not set correctly.</returns>
    public bool SaveToFile()
    {
      // SetDataFromObject and a non-empty BaseGuid must both come first, or nothing is written.
      if (this.m_data == null) return false;
      if (this.m_base == Guid.Empty) return false;
      if (this.m_desc == null) return false;
      if (String.IsNullOrEmpty(this.m_path)) return false;

      GH_LooseChunk chunk = new GH_LooseChunk("UserObject");

      m_desc.WriteFull(chunk);
      chunk.SetGuid("BaseID", this.m_base);
      chunk.SetInt32("Exposure", (int)m_exposure);

      // The stored icon is written as PNG; when none is set, no "Icon" item is written and the
      // default icon is not saved.
      var icon_data = WriteImage(m_icon);
      if (icon_data != null)
        chunk.SetByteArray("Icon", icon_data);

      chunk.SetByteArray("Object", this.m_data);

      try
      {
        byte[] data = chunk.Serialize_Binary();
        if (data == null) return false;

        string dir = System.IO.Path.GetDirectoryName(this.m_path);
        if (!Directory.Exists(dir))
          Directory.CreateDirectory(dir);

        File.WriteAllBytes(this.m_path, data);
        return true;
      }
      catch (Exception)
      {
        return false;
      }
    }
    /// <summary>
    /// Reads the User Object from a source file.
    /// </summary>
    /// <exception cref="InvalidOperationException">If the path is not set or invalid, or if the file doesnt exist.</exception>
    public void ReadFromFile()
    {
      if (String.IsNullOrEmpty(this.m_path))
        throw new InvalidOperationException("Source path uri is not set");
      if (!File.Exists(this.m_path))
        throw new InvalidOperationException("UserObject source file doesn't exist");

      try
      {
        GH_LooseChunk chunk = new GH_LooseChunk("UserObject");
        chunk.Deserialize_Binary(File.ReadAllBytes(this.m_path));

        // Clear runs only after the file parses, so a corrupt file leaves the previous state in
        // place.
        this.Clear();

        m_desc.ReadFull(chunk);
        this.m_base = chunk.GetGuid("BaseID");
        // Stored as an integer and cast back without checking its range.
        this.m_exposure = (GH_Exposure)chunk.GetInt32("Exposure");

        if (chunk.ItemExists("Icon"))
          this.m_icon = ParseImage(chunk.GetByteArray("Icon"));

        this.m_data = chunk.GetByteArray("Object");
      }
      catch (Exception)
      {
        // Every read or parse error becomes the same InvalidOperationException.
        throw new InvalidOperationException("User Object source file is corrupt");
      }
    }


    /// <summary>
    /// Instantiates an object defined in the User Object. Proper attributes will also be created.
    /// </summary>
    /// <returns>An instantiated IGH_DocumentObject that can be added to an existing GH_Document.</returns>
    public IGH_DocumentObject InstantiateObject()
    {
      try
      {
        if (m_data == null) return null;

        // The base type is created first, and the stored chunk then overwrites its state.
        IGH_DocumentObject obj = Instances.ComponentServer.EmitObject(this.BaseGuid);
        if (obj == null)
        {
          Tracing.Assert(new Guid("{E1757621-73F5-415a-8A7D-A19AA235CA36}"), "The User Object could not be created as the base type is missing.");
          return null;
        }

        if (obj.Attributes == null)
          obj.CreateAttributes();

        GH_LooseChunk chunk = new GH_LooseChunk("UserObject");
        chunk.Deserialize_Binary(m_data);

        if (obj.Read(chunk) == false)
        {
          Tracing.Assert(new Guid("{E1757621-73F5-415a-8A7D-A19AA235CA36}"), "Base object deserialization failed");
          return null;
        }

        // Isolation plus new instance Guids for every object in the attribute tree keep the copy
        // from colliding with objects that are already placed.
        obj.IsolateObject();
        obj.Attributes.Selected = false;

        if (obj is GH_DocumentObject)
        {
          GH_DocumentObject dobj = (GH_DocumentObject)obj;
          dobj.SetIconOverride(this.Icon);
        }

        List<IGH_Attributes> attributes = new List<IGH_Attributes>();
        obj.Attributes.AppendToAttributeTree(attributes);


        SortedDictionary<Guid, Guid> swapped = new SortedDictionary<Guid, Guid>();

        foreach (var pair in attributes)
        {
          Guid pre = pair.DocObject.InstanceGuid;

          pair.DocObject.NewInstanceGuid();

          Guid post = pair.DocObject.InstanceGuid;

          // Maps each old Guid to its new one so dependent objects can remap their internal
          // references.
          swapped.Add(pre, post);
        }


        if (obj is IGH_InstanceGuidDependent)
        {
          ((IGH_InstanceGuidDependent)obj).InstanceGuidsChanged(swapped);
        }

        if (obj is GH_InstanceDescription)
        {
          GH_InstanceDescription description = (GH_InstanceDescription)obj;
          description.CopyFrom(this.Description);
        }

        return obj;
      }
      catch(Exception ex)
      {
        Tracing.Assert(new Guid("{BA753022-0A84-43c3-88ED-4D1C2963E178}"), "User Object failed to deserialize", ex);
        return null;
      }
    }


    internal static System.Drawing.Bitmap ParseImage(byte[] img)
    {
      if (img == null) return null;
      if (img.Length == 0) return null;

      try
      {
        // The stream is left open, since a Bitmap built from a stream needs that stream for as
        // long as it lives.
        MemoryStream stream = new MemoryStream(img);
        System.Drawing.Bitmap icon = new System.Drawing.Bitmap(stream);
        return icon;
      }
      catch (Exception)
      {
      }

      return null;
    }
    internal static byte[] WriteImage(System.Drawing.Bitmap img)
    {
      if (img == null) return null;
      try
      {
        // The capacity matches a 24x24 image at 4 bytes per pixel, 2304 bytes; it is only an
        // initial size.
        MemoryStream stream = new MemoryStream(24 * 24 * 4);
        img.Save(stream, ImageFormat.Png);
        return stream.ToArray();
      }
      catch (Exception)
      {
      }

      return null;
    }
  }

}
