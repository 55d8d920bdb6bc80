using System;
using Grasshopper.Kernel;

namespace Grasshopper.GUI.Canvas
{
  /// <summary>
  /// Raised when a canvas switches documents; holds the document shown now and the one before.
  /// </summary>
  public class GH_CanvasDocumentChangedEventArgs : EventArgs
  {
    private readonly GH_Document m_new;
    private readonly GH_Document m_old;

    public GH_CanvasDocumentChangedEventArgs(GH_Document newDocument, GH_Document oldDocument)
    {
      m_new = newDocument;
      m_old = oldDocument;
    }

    public GH_Document NewDocument
    {
      get { return m_new; }
    }
    public GH_Document OldDocument
    {
      get { return m_old; }
    }
  }
}
