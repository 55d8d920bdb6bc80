// Plain stand-in of the host's API (RhinoCommon), written from its callers: the writer of a plug-in's data in a
// model file: chunks (type code, version) and plain values, written to a stream.
using System;
using System.IO;
using Rhino.Geometry;

namespace Rhino.FileIO
{
  public class BinaryArchiveWriter
  {
    readonly BinaryWriter m_writer;
    internal BinaryArchiveWriter(Stream stream) { m_writer = new BinaryWriter(stream); }

    public bool BeginWrite3dmChunk(uint typecode, int majorVersion, int minorVersion)
    {
      m_writer.Write(typecode); m_writer.Write(majorVersion); m_writer.Write(minorVersion);
      return true;
    }
    public bool BeginWrite3dmChunk(uint typecode, long value) { m_writer.Write(typecode); m_writer.Write(value); return true; }
    public bool EndWrite3dmChunk() { m_writer.Flush(); return true; }
    public void WriteBool(bool value) { m_writer.Write(value); }
    public void WriteUInt(uint value) { m_writer.Write(value); }
    public void WriteString(string value) { m_writer.Write(value ?? ""); }
    public void WriteGuid(Guid value) { m_writer.Write(value.ToByteArray()); }
    public void WritePoint3d(Point3d value) { m_writer.Write(value.X); m_writer.Write(value.Y); m_writer.Write(value.Z); }
    public void WriteTransform(Transform value)
    {
      for (int r = 0; r < 4; r++) for (int c = 0; c < 4; c++) m_writer.Write(value[r, c]);
    }
  }
}
