// Plain stand-in of the host's API (RhinoCommon), written from its callers: the reader of a plug-in's data in a
// model file, the counterpart of BinaryArchiveWriter.
using System;
using System.IO;
using Rhino.Geometry;

namespace Rhino.FileIO
{
  public class BinaryArchiveReader
  {
    readonly BinaryReader m_reader;
    internal BinaryArchiveReader(Stream stream) { m_reader = new BinaryReader(stream); }

    public bool BeginRead3dmChunk(uint typecode, out int majorVersion, out int minorVersion)
    {
      majorVersion = minorVersion = 0;
      if (m_reader.BaseStream.Position >= m_reader.BaseStream.Length) return false;
      if (m_reader.ReadUInt32() != typecode) return false;
      majorVersion = m_reader.ReadInt32(); minorVersion = m_reader.ReadInt32();
      return true;
    }
    public bool BeginRead3dmChunk(out uint typecode, out long value)
    {
      typecode = 0; value = 0;
      if (m_reader.BaseStream.Position >= m_reader.BaseStream.Length) return false;
      typecode = m_reader.ReadUInt32(); value = m_reader.ReadInt64();
      return true;
    }
    /// <summary>
    /// Returns true without skipping the chunk's unread bytes, unlike RhinoCommon, which moves to
    /// the chunk's end.
    /// </summary>
    public bool EndRead3dmChunk(bool suppressPartiallyReadChunkWarning) { return true; }
    public bool ReadBool() { return m_reader.ReadBoolean(); }
    public uint ReadUInt() { return m_reader.ReadUInt32(); }
    public string ReadString() { return m_reader.ReadString(); }
    public Guid ReadGuid() { return new Guid(m_reader.ReadBytes(16)); }
    public Point3d ReadPoint3d() { return new Point3d(m_reader.ReadDouble(), m_reader.ReadDouble(), m_reader.ReadDouble()); }
    public Transform ReadTransform()
    {
      var x = new Transform();
      for (int r = 0; r < 4; r++) for (int c = 0; c < 4; c++) x[r, c] = m_reader.ReadDouble();
      return x;
    }
  }
}
