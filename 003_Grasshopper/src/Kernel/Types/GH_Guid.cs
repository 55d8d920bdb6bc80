using System;
using System.Linq;
using GH_IO.Serialization;
using System.ComponentModel;
using Rhino.Input.Custom;
using Grasshopper.GUI;
using Rhino.Input;

namespace Grasshopper.Kernel.Types
{
  /// <summary>
  /// Reference to a general ID (usually an object reference)
  /// </summary>
  public class GH_Guid : GH_Goo<Guid>
  {
    /// <summary>
    /// Default constructor.
    /// Wraps an empty Guid.
    /// </summary>
    public GH_Guid() : base(Guid.Empty) { }

    /// <summary>
    /// Default constructor.
    /// wraps a Guid.
    /// </summary>
    /// <param name="id">ID reference to wrap.</param>
    public GH_Guid(Guid id) : base(id) { }

    /// <summary>
    /// Duplication constructor.
    /// Wraps a copy of an existing reference.
    /// </summary>
    /// <param name="other">Reference to construct copy from.</param>
    public GH_Guid(GH_Guid other)
      : base(other.m_value)
    {

    }

    /// <summary>
    /// Creates a duplicate of the current data.
    /// </summary>
    public override IGH_Goo Duplicate()
    {
      // Returns a new wrapper around the same Guid value; since Guid is a value type, changing the
      // duplicate never affects this instance.
      return DuplicateGuid();
    }

    /// <summary>
    /// Duplicate this instance.
    /// </summary>
    /// <returns>An exact duplicate of the current instance.</returns>
    public GH_Guid DuplicateGuid()
    {
      return new GH_Guid(this);
    }

    /// <summary>
    /// Gets a value indicating whether this goo is valid.
    /// </summary>
    public override bool IsValid
    {
      // Every Guid, Guid.Empty included, counts as valid, so an unset or failed reference is not
      // flagged here; check the proxy's Empty property or compare against Guid.Empty instead.
      get { return true; }
    }

    /// <summary>
    /// Returns the string representation of the reference,
    /// as reported by the ToString() method.
    /// </summary>
    public override string ToString()
    {
      return m_value.ToString();
    }

    /// <summary>
    /// Gets a brief description about this object's content.
    /// </summary>
    public override string TypeDescription
    {
      get { return "A 128-bit universally unique identifier"; }
    }

    /// <summary>
    /// Gets a short type name for this object.
    /// </summary>
    public override string TypeName
    {
      get { return "Guid"; }
    }

    #region casting methods
    /// <summary>
    /// Convert anything into a Guid.
    /// </summary>
    /// <param name="source">Data source.</param>
    /// <returns>True on success, false on failure.</returns>
    public override bool CastFrom(object source)
    {
      // The converter writes straight into m_value by reference, so whatever it leaves there on a
      // failed conversion becomes the current value.
      return GH_Convert.ToGUID(source, ref m_value, GH_Conversion.Both);
    }

    /// <summary>
    /// Convert Guid reference into specified type.
    /// </summary>
    /// <typeparam name="T">Target type.</typeparam>
    /// <param name="target">Object where result should be stored.</param>
    /// <returns>True on success, false on failure.</returns>
    public override bool CastTo<T>(out T target)
    {
      // Succeeds only when T can hold a Guid (Guid itself, object, or an interface Guid
      // implements); every other target yields default(T) and false.
      if (typeof(T).IsAssignableFrom(GH_TypeLib.t_guid))
      {
        // Boxing first lets the generic cast compile, because a Guid cannot be cast directly to an
        // unconstrained T.
        object value = m_value;
        target = (T)value;
        return true;
      }

      target = default(T);
      return false;
    }
    #endregion

    #region (de)serialization
    /// <summary>
    /// Tries to write this object to a serializer.
    /// Encodes the ID as a Guid with a string name "id".
    /// </summary>
    /// <param name="writer">Serialization writer.</param>
    /// <returns>True on success, false on failure.</returns>
    public override bool Write(GH_IO.Serialization.GH_IWriter writer)
    {
      writer.SetGuid("id", m_value);
      return true;
    }

    /// <summary>
    /// Tries to read this object from a serializer.
    /// Looks for a string name "id" as Guid.
    /// </summary>
    /// <param name="reader">Deserialization reader.</param>
    /// <returns>True on success, false on failure.</returns>
    public override bool Read(GH_IO.Serialization.GH_IReader reader)
    {
      // The value is overwritten unconditionally and true is returned whatever the reader finds
      // under "id".
      m_value = reader.GetGuid("id");
      return true;
    }
    #endregion

    /// <summary>
    /// Returns a proxy object for UIs to interact with.
    /// </summary>
    public override IGH_GooProxy EmitProxy()
    {
      return new GH_Proxy(this);
    }

    /// <summary>
    /// Property-grid proxy: Construct lets the user pick an object in the model, and the read-only
    /// properties show the Guid byte by byte.
    /// </summary>
    private class GH_Proxy : GH_GooProxy<GH_Guid>
    {
      public GH_Proxy(GH_Guid Value)
        : base(Value)
      {
      }
      public override void Construct()
      {
        try
        {
          // The document editor is faded out so the user can pick in the viewport; the finally
          // block always fades it back in, including on cancel or exception.
          Instances.DocumentEditorFadeOut();

          GetObject go = new GetObject();
          go.SetCommandPrompt("Object reference ID");
          // Preselected objects are not taken as the answer, so the user must always pick
          // explicitly.
          go.EnablePreSelect(false, true);
          go.AcceptNothing(false);

          // If the pick is cancelled or returns anything other than an object, the existing value
          // stays unchanged.
          if (go.Get() != GetResult.Object) return;
          Owner.m_value = go.Object(0).ObjectId;
        }
        finally
        {
          Instances.DocumentEditorFadeIn();
        }
      }

      [Description("True if the Guid is empty"), Category("Misc")]
      public bool Empty
      {
        get { return Owner.Value == Guid.Empty; }
      }

      /// <summary>
      /// Each segment indexes Guid.ToByteArray(), whose byte order differs from the order of the
      /// hex text in ToString() for the first eight bytes. A fresh 16-byte array is built on every
      /// property read.
      /// </summary>
      [DisplayName("01 field"), Description("The first byte field"), Category("Fields")]
      public byte Segment_0 { get { return Owner.Value.ToByteArray()[0]; } }
      [DisplayName("02 field"), Description("The second byte field"), Category("Fields")]
      public byte Segment_1 { get { return Owner.Value.ToByteArray()[1]; } }
      [DisplayName("03 field"), Description("The third byte field"), Category("Fields")]
      public byte Segment_2 { get { return Owner.Value.ToByteArray()[2]; } }
      [DisplayName("04 field"), Description("The fourth byte field"), Category("Fields")]
      public byte Segment_3 { get { return Owner.Value.ToByteArray()[3]; } }
      [DisplayName("05 field"), Description("The fifth byte field"), Category("Fields")]
      public byte Segment_4 { get { return Owner.Value.ToByteArray()[4]; } }
      [DisplayName("06 field"), Description("The sixth byte field"), Category("Fields")]
      public byte Segment_5 { get { return Owner.Value.ToByteArray()[5]; } }
      [DisplayName("07 field"), Description("The seventh byte field"), Category("Fields")]
      public byte Segment_6 { get { return Owner.Value.ToByteArray()[6]; } }
      [DisplayName("08 field"), Description("The eighth byte field"), Category("Fields")]
      public byte Segment_7 { get { return Owner.Value.ToByteArray()[7]; } }
      [DisplayName("09 field"), Description("The ninth byte field"), Category("Fields")]
      public byte Segment_8 { get { return Owner.Value.ToByteArray()[8]; } }
      [DisplayName("10 field"), Description("The tenth byte field"), Category("Fields")]
      public byte Segment_9 { get { return Owner.Value.ToByteArray()[9]; } }
      [DisplayName("11 field"), Description("The eleventh byte field"), Category("Fields")]
      public byte Segment_10 { get { return Owner.Value.ToByteArray()[10]; } }
      [DisplayName("12 field"), Description("The twelfth byte field"), Category("Fields")]
      public byte Segment_11 { get { return Owner.Value.ToByteArray()[11]; } }
      [DisplayName("13 field"), Description("The thirteenth byte field"), Category("Fields")]
      public byte Segment_12 { get { return Owner.Value.ToByteArray()[12]; } }
      [DisplayName("14 field"), Description("The fourteenth byte field"), Category("Fields")]
      public byte Segment_13 { get { return Owner.Value.ToByteArray()[13]; } }
      [DisplayName("15 field"), Description("The fifteenth byte field"), Category("Fields")]
      public byte Segment_14 { get { return Owner.Value.ToByteArray()[14]; } }
      [DisplayName("16 field"), Description("The sixteenth byte field"), Category("Fields")]
      public byte Segment_15 { get { return Owner.Value.ToByteArray()[15]; } }
    }
  }
}
