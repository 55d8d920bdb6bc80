using System;
using System.Collections;
using System.Collections.Generic;

using Grasshopper;
using Gphcc = Grasshopper.Kernel;
using Osc = Grasshopper.Kernel;
using Gph = Grasshopper.Kernel;

namespace Grasshopper.Kernel
{
  /// <summary>
  /// Start and end stamps of one solution. Nothing checks that the end comes after the start.
  /// </summary>
  public struct GH_SolutionSpan
  {
    readonly DateTime m_t0;
    readonly DateTime m_t1;

    public GH_SolutionSpan(DateTime t0, DateTime t1)
    {
      m_t0 = t0;
      m_t1 = t1;
    }

    /// <summary>
    /// When (in local system time) did this solution start? 
    /// </summary>
    public DateTime StartTime
    {
      get { return m_t0; }
    }
    /// <summary>
    /// When (in local system time) did this solution end?
    /// </summary>
    public DateTime EndTime
    {
      get { return m_t1; }
    }
  }

  public class GH_DocumentTreeNode
  {
    readonly GH_Document m_document;
    readonly List<GH_DocumentTreeNode> m_subNodes = new List<GH_DocumentTreeNode>();

    public GH_DocumentTreeNode(GH_Document node)
    {
      m_document = node;
    }

    public GH_Document Document
    {
      get { return m_document; }
    }
    public List<GH_DocumentTreeNode> SubNodes
    {
      get { return m_subNodes; }
    }

    /// <summary>
    /// Depth-first, pre-order walk: a node is added before its children, and each child gets level
    /// + 1. The two lists stay the same length and index-aligned.
    /// </summary>
    internal void AppendToList(int level, List<GH_Document> documents, List<int> depth)
    {
      documents.Add(m_document);
      depth.Add(level);

      foreach (GH_DocumentTreeNode node in m_subNodes)
        node.AppendToList(level + 1, documents, depth);
    }
  }

  /// <summary>
  /// Tree of documents whose owner object lives inside another document, built from every document
  /// the server holds at construction time.
  /// </summary>
  public class GH_DocumentTree : IGH_DebugDescription
  {
    readonly GH_DocumentTreeNode m_root;

    public GH_DocumentTree(GH_Document root)
    {
      if (root == null) throw new ArgumentNullException("root");

      m_root = new GH_DocumentTreeNode(root);
      // The tree is built only here, so documents opened or closed later are not reflected until a
      // new tree is made.
      SolveTree();
    }

    /// <summary>
    /// Rebuild the tree.
    /// </summary>
    void SolveTree()
    {
      m_root.SubNodes.Clear();
      GrowTree(m_root);
    }
    // Recursive function to grow tree.
    void GrowTree(GH_DocumentTreeNode root)
    {
      for (int i = 0; i <= Instances.DocumentServer.DocumentCount - 1; i++)
      {
        GH_Document doc = Instances.DocumentServer[i];
        if (doc == null)
          continue; // Document is invalid

        IGH_DocumentObject ghOwner = doc.Owner as IGH_DocumentObject;
        if (ghOwner == null)
          continue; // Owner is not a Grasshopper object

        Guid id = ghOwner.InstanceGuid;
        if (id == Guid.Empty)
          continue; // Owner has invalid id

        // Second argument false limits the lookup; a document owned from deeper inside a nested
        // document is found through that nested node's own recursion instead.
        if (root.Document.FindObject(id, false) == null)
          continue; // Not my doc

        var child = new GH_DocumentTreeNode(doc);
        root.SubNodes.Add(child);
        GrowTree(child);
      }
    }

    public GH_DocumentTreeNode Root
    {
      get { return m_root; }
    }
    public GH_Document RootDocument
    {
      get { return m_root.Document; }
    }

    /// <summary>
    /// Every document in the tree ordered deepest first, so nested documents come before the
    /// documents that contain them. For depths 0,1,2,1 the result lists the depth-2 document, then
    /// the two depth-1 documents, then the root.
    /// </summary>
    public IEnumerable<GH_Document> FlatCollection
    {
      get
      {
        List<GH_Document> documents = new List<GH_Document>();
        List<int> depth = new List<int>();
        m_root.AppendToList(0, documents, depth);
        GH_Document[] D = documents.ToArray();
        int[] W = depth.ToArray();

        // Depth numbers are 0 through to N, highest number meaning deepest.
        // We can sort depth numbers in ascending order along with document list.
        Array.Sort(W, D);

        // Clear documents and reverse order. This is our flat collection with highest
        // level documents first.
        documents.Clear();
        documents.AddRange(D);
        documents.Reverse();
        return documents;
      }
    }

    #region IGH_DebugDescription Members

    /// <summary>
    /// Writes an indented tree of display names; the finally block keeps the opened block closed
    /// even if writing fails.
    /// </summary>
    public void AppendToDebugLog(GH_DebugDescriptionWriter writer)
    {
      if (m_root == null) return;
      if (m_root.Document == null) return;

      writer.CreateBlock("Subsidiary Tree");

      try
      {
        WriteSubNodeStringList(m_root, 0, writer);
      }
      finally
      {
        writer.CloseBlock();
      }
    }

    void WriteSubNodeStringList(GH_DocumentTreeNode node, int indent, GH_DebugDescriptionWriter writer)
    {
      string prefix = string.Empty;
      // The root line has no prefix; each deeper level adds two spaces before the arrow.
      if (indent > 0)
      {
        prefix = new string(' ', indent);
        prefix += "→ ";
      }

      writer.WriteLine("{0}{1}",
        prefix,
        node.Document.DisplayName
        );

      // Add child-nodes
      foreach (GH_DocumentTreeNode subNode in node.SubNodes)
        WriteSubNodeStringList(subNode, indent + 2, writer);
    }
    #endregion
  }
}
