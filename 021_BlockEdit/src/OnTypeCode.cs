namespace BlockEdit
{
  /// <summary>
  /// OpenNURBS chunk type values.  Some of these may not be reachable.
  /// To ask Rhino to decode a block, it must have a fully specified version
  /// i.e. one less than 8.
  /// </summary>
  enum OnTypeCode : uint
  {
    /// <summary>
    /// Any user defined ANONYMOUS chunk must have a typecode that doesn't 
    /// have any of the ON_CHUNK typecode flags set.  To make it easier to
    /// identify user defined chunks, the most significant bit (ON_CHUNK_TCFLAG)
    /// must be 0.
    /// <para>Unknown</para>
    /// </summary>
    User = 0x40000000,
    /// <summary>
    /// <para>Unknown</para>
    /// </summary>
    Crc = 0x00008000,
    /// <summary>
    /// <para>Unknown</para>
    /// </summary>
    Anonymous = 0x40008000,
    /// <summary>
    /// The table group is a bucket where many things are stored.  This is
    /// the most important identifier to look for.
    /// </summary>
    Table = 0x10000000,
    /// <summary>
    /// The table record is a record inside a table.
    /// </summary>
    TableRecord = 0x20000000,
    /// <summary>
    /// <para>Unknown</para>
    /// </summary>
    TableEndOf = 0xFFFFFFFF,
    /// <summary>
    /// Brep files or files that contain Brep objects seem to need this set to be
    /// opened.  It's how Rhino knows that the file is readable.
    /// </summary>
    EndOfFile = 0x00007FFF
  }
}
