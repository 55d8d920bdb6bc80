using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using System.Collections.Generic;
using GH_IO;
using GH_IO.Serialization;

namespace Grasshopper.GUI.IconEditor
{
  // ReSharper disable once InconsistentNaming
  /// <summary>
  /// Base class for all objects used in the icon editor.
  /// </summary>
  public abstract class GH_IconObject : IGH_IconObject, GH_ISerializable
  {
    /// <summary>
    /// Size bounds the layout image and is the reference space used when Resize remaps Pivot.
    /// </summary>
    private Size m_size;
    private Point m_pivot;
    private Bitmap m_image;

    #region object properties
    /// <summary>
    /// Gets the unique identifier for this object.
    /// </summary>
    public abstract Guid ObjectID { get; }

    /// <summary>
    /// Gets and sets the size of an object.
    /// </summary>
    public Size Size
    {
      get
      {
        return m_size;
      }
      set
      {
        m_size = value;
      }
    }

    /// <summary>
    /// Gets and sets the geometric pivot of an object.
    /// </summary>
    public virtual Point Pivot
    {
      get
      {
        return m_pivot;
      }
      set
      {
        m_pivot = value;
      }
    }

    /// <summary>
    /// Returns the layout image that represents the object. This image will be created
    /// on an as needed basis.
    /// </summary>
    public Bitmap Image
    {
      get
      {
        // Built lazily on first access; Resize clears it, so the next access rebuilds it at the
        // new size.
        if (m_image == null) CreateImage();
        return m_image;
      }
    }

    #endregion

    #region virtual overrides
    /// <summary>
    /// Returns a list of all the Grips managed by the icon object.
    /// </summary>
    /// <returns></returns>
    public virtual List<IGH_IconObjectGrip> Grips()
    {
      return null;
    }

    /// <summary>
    /// Override this method to recalculate all components of the object with respect to the new size.
    /// </summary>
    /// <param name="newSize"></param>
    public virtual void Resize(Size newSize)
    {
      // The pivot must be remapped against the old size before m_size is overwritten, or it would
      // be scaled by the new size twice.
      m_pivot = RemapCoordinate(m_pivot, m_size, newSize);
      m_size = newSize;
      DestroyImage();
    }
    #endregion

    /// <summary>
    /// Override this method to determine whether a PointF object lies within the boundaries of the icon object.
    /// </summary>
    /// <param name="pt"></param>
    /// <returns></returns>
    public abstract bool Contains(PointF pt);

    /// <summary>
    /// Implement drawing methods and operations in other overrided of this method. Do not call this method directly.
    /// </summary>
    /// <param name="G"></param>
    public abstract void RenderObject(Graphics G);

    /// <summary>
    /// Remaps an input coordinate from old space bounded by oldSize to new space bounded by newSize.
    /// </summary>
    /// <param name="pt"></param>
    /// <param name="oldSize"></param>
    /// <param name="newSize"></param>
    /// <returns></returns>
    private PointF RemapCoordinate(PointF pt, Size oldSize, Size newSize)
    {

      double x = pt.X;
      double y = pt.Y;

      // A zero old dimension maps the coordinate to 0 instead of dividing by zero.
      if (oldSize.Width == 0)
      {
        x = 0.0;
      }
      else
      {
        // Converts to a 0..1 fraction of the old size, then scales by the new size; e.g. x=6 in
        // width 12 resized to 24 gives 12.
        x = x / oldSize.Width;
      }

      if (oldSize.Height == 0)
      {
        y = 0.0;
      }
      else
      {
        y = y / oldSize.Height;
      }

      x *= newSize.Width;
      y *= newSize.Height;

      return new PointF(Convert.ToSingle(x), Convert.ToSingle(y));
    }
    private Point RemapCoordinate(Point pt, Size oldSize, Size newSize)
    {

      double x = pt.X;
      double y = pt.Y;

      if (oldSize.Width == 0)
        x = 0.0;
      else
        x = x / oldSize.Width;
      if (oldSize.Height == 0)
        y = 0.0;
      else
        y = y / oldSize.Height;

      x *= newSize.Width;
      y *= newSize.Height;

      // Floors rather than rounds, so e.g. 5 in width 12 resized to 8 gives 3.33, which becomes 3.
      x = Math.Floor(x);
      y = Math.Floor(y);

      return new Point(Convert.ToInt32(x), Convert.ToInt32(y));
    }

    /// <summary>
    /// Destroys the preview image.
    /// </summary>
    private void DestroyImage()
    {
      if (m_image != null)
      {
        m_image.Dispose();
        m_image = null;
      }
    }
    
    /// <summary>
    /// Creates the preview image.
    /// </summary>
    private void CreateImage()
    {

      DestroyImage();
      // A zero or negative dimension leaves m_image null, so Image returns null in that case.
      if (m_size.Width <= 0) return;
      if (m_size.Height <= 0) return;
      
      m_image = new Bitmap(m_size.Width, m_size.Height, PixelFormat.Format32bppArgb);
      var G = Graphics.FromImage(m_image);
      
      // The derived class draws onto a transparent 32bpp ARGB surface the size of the object.
      RenderObject(G);
      
      G.Flush();
      G.Dispose();
    }

    /// <summary>
    /// Default constructor.
    /// </summary>
    /// <returns></returns>
    protected GH_IconObject() { }

    /// <summary>
    /// Serializes this object to a stream.
    /// </summary>
    /// <param name="writer"></param>
    /// <returns></returns>
    public abstract bool Write(GH_IWriter writer);

    /// <summary>
    /// Deserializes this object from a stream.
    /// </summary>
    /// <param name="reader"></param>
    /// <returns></returns>
    public abstract bool Read(GH_IReader reader);

  }

}
