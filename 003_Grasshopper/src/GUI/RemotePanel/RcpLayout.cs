using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using GH_IO;
using GH_IO.Serialization;
using Grasshopper.Kernel;

namespace Grasshopper.GUI.RemotePanel
{
  /// <summary>
  /// Describes a remote control panel layout.
  /// </summary>
  public class RcpLayout : GH_ISerializable, IEnumerable<RcpGroup>
  {
    private readonly GH_Document _document;
    private readonly List<RcpGroup> _groups = new List<RcpGroup>();


    /// <summary>
    /// Represents the method that will handle events for layout changes.
    /// </summary>
    /// <param name="sender">Sender.</param>
    /// <param name="e">Event arguments.</param>
    public delegate void LayoutChangedEventHandler(object sender, RcpLayoutEventArgs e);
    
    /// <summary>
    /// Occurs when a layout change has been made.
    /// </summary>
    public event LayoutChangedEventHandler LayoutChanged;
  
    /// <summary>
    /// Raise the <see cref="LayoutChanged"/> event.
    /// </summary>
    public void OnLayoutChanged()
    {
      OnLayoutChanged(RcpLayoutKind.Generic);
    }

    /// <summary>
    /// Raise the <see cref="LayoutChanged"/> event, with a specific <see cref="RcpLayoutKind"/>.
    /// </summary>
    public void OnLayoutChanged(RcpLayoutKind kind)
    {
      // The event is only raised when there are subscribers.
      if (LayoutChanged != null)
        LayoutChanged(this, new RcpLayoutEventArgs(this, kind));
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="RcpLayout"/> class.
    /// </summary>
    public RcpLayout(GH_Document document)
    {
      _document = document;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="RcpLayout"/> class from a sequence of groups.
    /// </summary>
    /// <param name="document">Layout document.</param>
    /// <param name="groups">Initial groups.</param>
    public RcpLayout(GH_Document document, IEnumerable<RcpGroup> groups)
    {
      _document = document;
      // Every group taken in gets this layout's document, as Add does.
      _groups.AddRange(groups);
      foreach (RcpGroup group in _groups)
        group.Document = document;
    }

    /// <summary>
    /// Gets the <see cref="GH_Document"/> instance this layout belongs to.
    /// </summary>
    public GH_Document Document
    {
      get { return _document; }
    }

    /// <summary>
    /// Gets the number of groups in this layout.
    /// </summary>
    public int Count
    {
      get { return _groups.Count; }
    }

    /// <summary>
    /// Gets or sets the group on a given index.
    /// </summary>
    /// <param name="index">0-based group index.</param>
    /// <returns>
    /// Item on the index.
    /// </returns>
    public RcpGroup this[int index]
    {
      get { return _groups[index]; }
      // The setter stores the group as given, without assigning the document or checking for
      // duplicates as Add does.
      set { _groups[index] = value; }
    }

    /// <summary>
    /// Get access to the last available group, or create a new one. 
    /// Never returns <see langword="null"/> as long as document is not null.
    /// </summary>
    /// <returns>A valid group instance.</returns>
    public RcpGroup EnsureGroup()
    {
      // An empty layout gets one new group, so the loop below always has a candidate.
      if (_groups.Count == 0)
        Add(new RcpGroup());

      RcpGroup final = null;
      int maxY = int.MinValue;
      foreach (RcpGroup group in _groups)
      {
        // Picks the group whose bottom edge is lowest on screen; on a tie the earlier group wins
        // because of the strict comparison.
        if (group.Bounds.Bottom <= maxY) continue;
        final = group;
        maxY = group.Bounds.Bottom;
      }

      return final;
    }

    public void Add(RcpGroup group)
    {
      if (group == null) return;
      // Null and already-present groups are ignored, so a group appears at most once.
      if (_groups.Contains(group)) return;

      group.Document = Document;
      _groups.Add(group);
    }

    public void Remove(RcpGroup group)
    {
      _groups.Remove(group);
    }

    public void RemoveAt(int index)
    {
      _groups.RemoveAt(index);
    }

    /// <summary>
    /// Writes the layout to a data structure.
    /// </summary>
    /// <param name="writer">Writer to serialize to.</param>
    /// <returns>
    /// true on success.
    /// </returns>
    public bool Write(GH_IWriter writer)
    {
      // Everything goes into an "RcpLayout" chunk, the same name Read searches for.
      writer = writer.CreateChunk("RcpLayout");
      writer.SetInt32("GroupCount", Count);
      for (int i = 0; i <= Count - 1; i++)
      {
        // Group chunks are indexed 0 to Count-1, matching the GroupCount that Read loops over.
        GH_IWriter temp = writer.CreateChunk("Group", i);
        _groups[i].Write(temp);
      }
      return true;
    }

    /// <summary>
    /// Reads the layout from a data structure.
    /// </summary>
    /// <param name="reader">Reader to deserialize from.</param>
    /// <returns>
    /// true on success.
    /// </returns>
    public bool Read(GH_IReader reader)
    {
      // Clearing first means a missing chunk leaves an empty layout rather than the previous
      // groups.
      _groups.Clear();
      reader = reader.FindChunk("RcpLayout");
      // A document without a layout chunk still counts as a successful read.
      if (reader == null) return true;

      int groupCount = -1;
      // If GroupCount is absent it stays -1 and no groups are read.
      reader.TryGetInt32("GroupCount", ref groupCount);
      for (int i = 0; i <= groupCount - 1; i++)
      {
        GH_IReader temp = reader.FindChunk("Group", i);
        // Missing group chunks are skipped, so the layout may hold fewer groups than GroupCount.
        if (temp == null) continue;

        RcpGroup group = new RcpGroup();
        // The document is assigned before Read so the group already has it while reading.
        group.Document = Document;
        group.Read(temp);
        _groups.Add(group);
      }
      return true;
    }

    #region enumeration
    /// <summary>
    /// Gets a type-safe enumerator over this group.
    /// </summary>
    /// <returns>
    /// An enumerator that can be used to iterate through the collection.
    /// </returns>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public IEnumerator<RcpGroup> GetEnumerator()
    {
      return _groups.GetEnumerator();
    }

    /// <summary>
    /// Gets a non-type-safe enumerator over this group.
    /// </summary>
    /// <returns>
    /// An instance of System.Collections.IEnumerator, or null.
    /// </returns>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public IEnumerator GetEnumeratorNotTypeSafe()
    {
      return _groups.GetEnumerator();
    }

    System.Collections.IEnumerator IEnumerable.GetEnumerator()
    {
      return GetEnumeratorNotTypeSafe();
    }
    
    #endregion
  }
}
