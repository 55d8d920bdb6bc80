/*
 * Wraps a GH_Path as goo data. The constructors and the Value setter replace a null path with new
 * GH_Path(), and CastFrom accepts paths, path goo, strings parsed by GH_Path.FromString, and
 * values GH_Convert can turn into an integer. CastTo returns the held path only when the target
 * type is assignable from GH_TypeLib.t_gh_path. Duplicate and ScriptVariable return new instances
 * built from the held path. The nested GH_Proxy lets an editor parse text into a fresh path and
 * show its length.
 */
using GH_IO;
using GH_IO.Serialization;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;

namespace Grasshopper.Kernel.Types
{
  public class GH_StructurePath : GH_Goo<GH_Path>
  {
    #region Constructors

    /// <summary>
    /// The parameterless form holds GH_Path(0), while null arguments in the other constructors
    /// become new GH_Path().
    /// </summary>
    public GH_StructurePath()
      : base(new GH_Path(0))
    {
    }

    public GH_StructurePath(GH_Path path)
      : base(path)
    {
      if (m_value == null)
        m_value = new GH_Path();
    }

    public GH_StructurePath(GH_StructurePath other)
      : base(other)
    {
      if (m_value == null)
        m_value = new GH_Path();
    }

    #endregion Constructors

    #region Properties (

    public override IGH_Goo Duplicate()
    {
      return DuplicatePath();
    }

    public GH_StructurePath DuplicatePath()
    {
      return new GH_StructurePath(this);
    }

    /// <summary>
    /// Gets or sets the current path value. Setting the Value to null will make it an empty path.
    /// </summary>
    public override GH_Path Value
    {
      get { return base.Value; }
      set
      {
        m_value = value;
        if (m_value == null)
          m_value = new GH_Path();
      }
    }

    /// <summary>
    /// A path is valid only when present and holding at least one index.
    /// </summary>
    public override bool IsValid
    {
      get
      {
        if (m_value == null)
          return false;
        if (m_value.Length == 0)
          return false;

        return true;
      }
    }

    public override string ToString()
    {
      return m_value.ToString();
    }

    public override string TypeDescription
    {
      get { return "A Grasshopper data structure path"; }
    }

    public override string TypeName
    {
      get { return "Path"; }
    }

    #endregion Properties

    #region Casting methods

    public override object ScriptVariable()
    {
      if (m_value == null)
        return null;
      else
        return new GH_Path(m_value);
    }

    public override bool CastFrom(object source)
    {
      if (source == null)
        return false;

      //1: Source is a path
      if (source is GH_Path)
      {
        m_value = new GH_Path((GH_Path)source);
        return true;
      }

      //2: Source is a any path goo
      if (source is GH_StructurePath)
      {
        m_value = new GH_Path(((GH_StructurePath)source).Value);
        return true;
      }

      //3: Source is a string type
      if (source is string || source is GH_String)
      {
        // Strings and GH_String goo go through ToString and are parsed into the held path; the
        // parse result is returned.
        if (m_value == null)
          m_value = new GH_Path();

        string source_string = source.ToString();
        return m_value.FromString(source_string);
      }

      //4: Source is a number
      int t_integer = 0;
      // Numbers are tried last, through GH_Convert with both conversion modes, and become a path
      // built from that single integer.
      if (GH_Convert.ToInt32(source, ref t_integer, GH_Conversion.Both))
      {
        m_value = new GH_Path(t_integer);
        return true;
      }

      return false;
    }

    public override bool CastTo<Q>(out Q target)
    {
      if (m_value == null)
      {
        target = default(Q);
        return false;
      }

      // Succeeds when Q is assignable from GH_TypeLib.t_gh_path, and the held path instance itself
      // is returned.
      if (typeof(Q).IsAssignableFrom(GH_TypeLib.t_gh_path))
      {
        object t_object = m_value;
        target = (Q)t_object;
        return true;
      }

      target = default(Q);
      return false;
    }

    #endregion Casting methods

    #region I/O methods

    public override bool Write(GH_IWriter writer)
    {
      // Write and Read fall back to GH_Path(0) so that serialization can always be handed to the
      // path.
      if (m_value == null)
        m_value = new GH_Path(0);

      return m_value.Write(writer);
    }

    public override bool Read(GH_IReader reader)
    {
      if (m_value == null)
        m_value = new GH_Path(0);

      return m_value.Read(reader);
    }

    #endregion I/O methods

    #region Proxying

    public override IGH_GooProxy EmitProxy()
    {
      return new GH_Proxy(this);
    }

    class GH_Proxy : GH_GooProxy<GH_StructurePath>
    {
      public GH_Proxy(GH_StructurePath Value)
        : base(Value)
      {
      }

      public override bool IsParsable
      {
        get
        {
          return true;
        }
      }

      /// <summary>
      /// The text is parsed into a fresh path that is assigned only on success, so a failed parse
      /// leaves the owner unchanged.
      /// </summary>
      public override bool FromString(string @in)
      {
        GH_Path t_path = new GH_Path();
        if (t_path.FromString(@in))
        {
          Owner.Value = t_path;
          return true;
        }

        return false;
      }

      [System.ComponentModel.Category("Path")]
      [System.ComponentModel.Description("The number of indices in the path")]
      public int Length
      {
        get
        {
          return Owner.m_value.Length;
        }
      }
    }
    #endregion
  }
}
