using System;

namespace Grasshopper.Kernel
{
  /// <summary>
  /// Arguments of GH_DocumentObject.ObjectChanged: what changed, as a known event type (Unset for
  /// a custom event).
  /// </summary>
  public class GH_ObjectChangedEventArgs : EventArgs
  {
    private readonly GH_ObjectEventType m_type;

    public GH_ObjectChangedEventArgs(IGH_DocumentObject sender, GH_ObjectEventType type)
      : this(sender, type, null)
    {
    }
    public GH_ObjectChangedEventArgs(IGH_DocumentObject sender, GH_ObjectEventType type, object tag)
    {
      m_type = type;
    }
    /// <summary> A custom event leaves Type at Unset. </summary>
    public GH_ObjectChangedEventArgs(IGH_DocumentObject sender, string customType)
      : this(sender, customType, null)
    {
    }
    public GH_ObjectChangedEventArgs(IGH_DocumentObject sender, string customType, object tag)
    {
      m_type = GH_ObjectEventType.Unset;
    }

    public GH_ObjectEventType Type => m_type;
  }

  /// <summary>
  /// Arguments of GH_DocumentObject.SolutionExpired. Recompute asks the document for a new solution.
  /// </summary>
  public class GH_SolutionExpiredEventArgs : EventArgs
  {
    private readonly bool m_recompute;

    public GH_SolutionExpiredEventArgs(bool recompute)
    {
      m_recompute = recompute;
    }

    public bool Recompute => m_recompute;
  }

  /// <summary>
  /// Arguments of GH_DocumentObject.DisplayExpired. ForceRedraw redraws the canvas at once rather
  /// than invalidating it.
  /// </summary>
  public class GH_DisplayExpiredEventArgs : EventArgs
  {
    private readonly bool m_redraw;

    public GH_DisplayExpiredEventArgs(bool redraw)
    {
      m_redraw = redraw;
    }

    public bool ForceRedraw => m_redraw;
  }

  /// <summary>
  /// Arguments of GH_DocumentObject.PreviewExpired. ForceRedraw redraws the host viewports at once.
  /// </summary>
  public class GH_PreviewExpiredEventArgs : EventArgs
  {
    private readonly bool m_redraw;

    public GH_PreviewExpiredEventArgs(bool redraw)
    {
      m_redraw = redraw;
    }

    public bool ForceRedraw => m_redraw;
  }

  /// <summary>
  /// Arguments of GH_DocumentObject.PingDocument: the document that owns the object fills in
  /// Document.
  /// </summary>
  public class GH_PingDocumentEventArgs : EventArgs
  {
    public GH_Document Document { get; set; }
  }

  /// <summary>
  /// Arguments of GH_DocumentObject.AttributesChanged.
  /// </summary>
  public class GH_AttributesChangedEventArgs : EventArgs
  {
  }
}
