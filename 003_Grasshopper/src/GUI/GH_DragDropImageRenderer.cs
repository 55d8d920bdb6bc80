/*
 * Wraps the comctl32 ImageList drag-image functions so a control can show an image that follows
 * the cursor during a drag. Callers set ImageList and Owner, call StartDrag, call
 * PaintDragDropImage as the cursor moves, and finish with CompleteDrag or Dispose. m_startdrag
 * marks that the image still has to be entered into the owner window, which the next paint does.
 * HideDragDropImage removes the image and sets that flag again, so the following paint re-enters
 * it. Positions are the cursor in Owner client coordinates, or in screen coordinates when there is
 * no owner.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Grasshopper.GUI
{
  /// <summary>
  /// Provides a high level interface to the Win32 drag drop image support.
  /// </summary>
  public class GH_DragDropImageRenderer : IDisposable
  {

    #region Win32 SDK functions

    [DllImport("comctl32")]
    static extern int ImageList_BeginDrag(IntPtr himlTrack, int iTrack, int dxHotSpot, int dyHotSpot);

    [DllImport("comctl32")]
    static extern void ImageList_EndDrag();

    [DllImport("comctl32")]
    static extern int ImageList_DragEnter(IntPtr hwndLock, int x, int y);

    [DllImport("comctl32")]
    static extern int ImageList_DragLeave(IntPtr hwndLock);

    [DllImport("comctl32")]
    static extern int ImageList_DragMove(int x, int y);

    [DllImport("comctl32")]
    static extern int ImageList_SetDragCursorImage(IntPtr himlDrag, int iDrag, int dxHotSpot, int dyHotSpot);

    [DllImport("comctl32")]
    static extern int ImageList_DragShowNoLock(int fShow);

    [DllImport("comctl32")]
    static extern int ImageList_GetDragImage(ref PointAPI ppt, ref PointAPI pptHotSpot);

    #endregion

    #region Structures

    /// <summary>
    /// Two ints in declaration order, matching the native point arguments.
    /// </summary>
    private struct PointAPI
    {
      public int x;
      public int y;

      public override string ToString()
      {
        return string.Format("Point ({0},{1})", x, y);
      }
    }

    #endregion

    #region Data Declarations

    private ImageList m_imagelist;
    private Control m_owner;
    /// <summary>
    /// The window the image was entered into; it is passed back to ImageList_DragLeave.
    /// </summary>
    private IntPtr m_hWndLast;
    /// <summary>
    /// True from StartDrag or a hide until the next paint, which must call ImageList_DragEnter
    /// before moving the image.
    /// </summary>
    private bool m_startdrag;
    private bool m_dragging;
    private bool m_disposed;

    #endregion
    #region Construction & Cleanup

    public GH_DragDropImageRenderer()
    {
    }
    #endregion

    #region IDisposable Support

    /// <summary>
    /// The finalizer ends an unfinished drag if Dispose was never called.
    /// </summary>
    ~GH_DragDropImageRenderer()
    {
      if (!m_disposed)
      {
        Dispose();
      }
    }

    public void Dispose()
    {
      if (!m_disposed)
      {
        // Ends any active drag; m_disposed makes later calls skip this step.
        CompleteDrag();

        m_disposed = true;
      }
      GC.SuppressFinalize(this);
    }
    #endregion

    #region Public Properties

    /// <summary>
    /// Gets or sets the actual ImageList that will be used to render the drag drop image.
    /// </summary>
    public ImageList ImageList
    {
      get
      {
        return m_imagelist;
      }
      set
      {
        m_imagelist = value;
      }
    }

    public Control Owner
    {
      get
      {
        return m_owner;
      }
      set
      {
        m_owner = value;
      }
    }
    #endregion

    #region Public Methods

    /// <summary>
    /// Starts the drag & drop
    /// </summary>
    public void StartDrag(int imageIndex)
    {
      StartDrag(imageIndex, 0, 0);
    }

    /// <summary>
    /// Starts the drag & drop with offset
    /// </summary>
    public void StartDrag(int imageIndex, int xOffset, int yOffset)
    {
      // Any drag already in progress is ended first, so a second StartDrag replaces the first.
      CompleteDrag();

      if (m_imagelist == null)
        return;

      // xOffset and yOffset are the hot spot within the image. A zero return leaves the renderer
      // idle, and later paints do nothing.
      int nNum = ImageList_BeginDrag(m_imagelist.Handle, imageIndex, xOffset, yOffset);

      if (nNum != 0)
      {
        m_dragging = true;
        m_startdrag = true;
      }
    }

    /// <summary>
    /// Ends the drag & drop
    /// </summary>
    public void CompleteDrag()
    {
      if (m_dragging)
      {
        ImageList_EndDrag();
        // Leave uses the handle recorded at enter, which is then cleared.
        ImageList_DragLeave(m_hWndLast);
        m_hWndLast = IntPtr.Zero;
        m_dragging = false;
      }
    }

    public void PaintDragDropImage()
    {
      if (m_dragging)
      {
        IntPtr hWndOwner = IntPtr.Zero;
        Point p = Cursor.Position;
        if (Owner != null)
        {
          p = Owner.PointToClient(p);
        }

        if (m_startdrag)
        {
          if (Owner == null)
          {
            m_hWndLast = IntPtr.Zero;
          }
          else
          {
            m_hWndLast = Owner.Handle;
          }

          ImageList_DragEnter(m_hWndLast, p.X, p.Y);

          m_startdrag = false;
        }

        ImageList_DragMove(p.X, p.Y);
      }
    }

    public void HideDragDropImage(bool hide)
    {
      if (m_dragging)
      {
        if (hide == true)
        {
          ImageList_DragLeave(m_hWndLast);
          // Hiding leaves the window and re-arms the enter step. Unhiding just repaints, which
          // re-enters the image at the current cursor position.
          m_startdrag = true;
        }
        else
        {
          PaintDragDropImage();
        }
      }
    }

    #endregion
  }
}
