using GH_IO.Serialization;

namespace GH_IO;

/// <summary>
/// Implemented by everything that can write itself into an archive chunk and read itself back.
/// </summary>
public interface GH_ISerializable
{
  /// <summary>
  /// Writes the state of this instance into the chunk. Returns false when it could not.
  /// </summary>
  bool Write(GH_IWriter writer);
  /// <summary>
  /// Reads the state of this instance from the chunk. Returns false when it could not.
  /// </summary>
  bool Read(GH_IReader reader);
}
