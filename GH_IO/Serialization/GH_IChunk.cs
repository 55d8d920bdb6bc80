using System.Collections.Generic;

namespace GH_IO.Serialization;

/// <summary>
/// What every chunk of an archive offers, whether it is being written or read: its name and
/// index, its items, how many sub-chunks it has, the archive it belongs to and a place for
/// messages.
/// </summary>
public interface GH_IChunk
{
  string Name { get; }
  /// <summary>
  /// Index given at creation, or -1 for a chunk made without one.
  /// </summary>
  int Index { get; }

  /// <summary>
  /// The archive this chunk belongs to, or null for a loose chunk.
  /// </summary>
  GH_Archive Archive { get; }
  /// <summary>
  /// File path of the archive, or null when there is no archive or it has no path yet.
  /// </summary>
  string ArchiveLocation { get; }

  List<GH_Item> Items { get; }
  int ItemCount { get; }
  int ChunkCount { get; }

  /// <summary>
  /// Adds a message to the archive this chunk belongs to.
  /// </summary>
  void AddMessage(string message, GH_Message_Type type);
}
