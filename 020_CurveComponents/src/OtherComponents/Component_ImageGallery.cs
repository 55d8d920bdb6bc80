/*
 * Shows a stack of pages on the canvas whose front page displays a bitmap that changes on a timer,
 * taken either from images stored in the document or from downloaded URLs. ImageGalleryAttributes
 * lays out and draws the stack from ImageGallery.Image and opens the editor on double-click. Each
 * cycle runs like this: the timer ticks and stops itself, NextImage starts a worker thread, the
 * worker loads a bitmap and marshals AssignImage onto the document editor's thread, and
 * AssignImage restarts the timer. The index lists shared by these methods fix the order of images
 * and must be rebuilt whenever the source lists change.
 */
using System;
using System.IO;
using System.Drawing;
using System.Net;
using System.Threading;
using System.Collections.Generic;

using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.GUI.Canvas;
using System.Windows.Forms;

using GH_IO.Serialization;
using Grasshopper.GUI;
using System.Drawing.Imaging;

namespace OtherComponents
{
  /// <summary>
  /// Draws the gallery as three offset pages with the image inset in the front one; it has no grips
  /// because the object takes no input and gives no output.
  /// </summary>
  public class ImageGalleryAttributes : GH_Attributes<ImageGallery>
  {
    const int BorderWidth = 6;
    const int OverlapOffset = 4;

    public ImageGalleryAttributes(ImageGallery owner)
      : base(owner)
    {
      // Building the attributes starts the timer and fetches a first image, so a gallery begins
      // cycling as soon as it has attributes.
      owner.StartTimer();
      owner.NextImage();
    }

    public override bool HasInputGrip
    {
      get { return false; }
    }

    public override bool HasOutputGrip
    {
      get { return false; }
    }

    private Rectangle ImageBounds { get; set; }
    private Rectangle Page0 { get; set; }
    private Rectangle Page1 { get; set; }
    private Rectangle Page2 { get; set; }

    /// <summary>
    /// Sizes the stack around the current image, or around a 150 by 100 blank when none is loaded.
    /// For a 200 by 100 image at pivot (0,0): ImageBounds is (6,6,200,100), Page0 is (0,0,212,112),
    /// Page2 is (8,8,212,112) and Bounds is (0,0,220,120).
    /// </summary>
    protected override void Layout()
    {
      Size content_size = new Size(150, 100);

      Bitmap img = Owner.Image;
      if (img != null)
        content_size = new Size(img.Width, img.Height);

      Rectangle b0 = new Rectangle(
        Convert.ToInt32(Pivot.X) + BorderWidth,
        Convert.ToInt32(Pivot.Y) + BorderWidth,
        content_size.Width, content_size.Height);
      ImageBounds = b0;

      b0.Inflate(BorderWidth, BorderWidth);
      Page0 = b0;

      b0.Offset(OverlapOffset, OverlapOffset);
      Page1 = b0;

      b0.Offset(OverlapOffset, OverlapOffset);
      Page2 = b0;

      Bounds = RectangleF.Union(Page0, Page2);
    }

    public override GH_ObjectResponse RespondToMouseDoubleClick(GH_Canvas sender, GH_CanvasMouseEvent e)
    {
      if (e.Button == MouseButtons.Left)
      {
        Owner.ShowEditor();
        return GH_ObjectResponse.Handled;
      }

      return base.RespondToMouseDoubleClick(sender, e);
    }

    protected override void Render(GH_Canvas canvas, Graphics graphics, GH_CanvasChannel channel)
    {
      if (channel == GH_CanvasChannel.Objects)
      {
        Brush fill = null;
        if (Selected)
          fill = new SolidBrush(GH_Skin.palette_normal_selected.Fill);
        else
          fill = new SolidBrush(GH_Skin.palette_normal_standard.Fill);

        Pen edge = null;
        if (Selected)
          edge = new Pen(GH_Skin.palette_normal_selected.Edge);
        else
          edge = new Pen(GH_Skin.palette_normal_standard.Edge);


        // Pages are drawn back to front so Page0, which holds the image, overlaps the other two.
        graphics.FillRectangle(fill, Page2);
        graphics.DrawRectangle(edge, Page2);

        graphics.FillRectangle(fill, Page1);
        graphics.DrawRectangle(edge, Page1);

        graphics.FillRectangle(fill, Page0);
        graphics.DrawRectangle(edge, Page0);

        Bitmap img = Owner.Image;
        if (img == null)
        {
          graphics.FillRectangle(Brushes.White, ImageBounds);
          graphics.DrawRectangle(edge, ImageBounds);
        }
        else
        {
          // The interpolation mode is restored after drawing because the Graphics object is shared
          // with the rest of the canvas.
          var mode = graphics.InterpolationMode;
          graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
          graphics.DrawImage(img, ImageBounds);
          graphics.DrawRectangle(edge, ImageBounds);
          graphics.InterpolationMode = mode;
        }

        edge.Dispose();
        fill.Dispose();
      }
    }
  }

  public class ImageGallery : GH_DocumentObject
  {
    public ImageGallery()
      : base("Image Gallery", "Gallery", "Display a sequence of images", "Display", "Graphs")
    {
    }

    public override void CreateAttributes()
    {
      m_attributes = new ImageGalleryAttributes(this);
    }

    public override Guid ComponentGuid
    {
      get { return new Guid("{54AB3F01-A769-4742-A7BF-CEC48A1ACB6F}"); }
    }

    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.secondary | GH_Exposure.obscure; }
    }

    protected override System.Drawing.Bitmap Icon
    {
      get
      {
        return CurveComponents.Properties.Resources.ImageGallery_24x24;
      }
    }

    private Bitmap m_image;
    public Bitmap Image
    {
      get
      {
        // Until a bitmap has been assigned, the first local image stands in, so layout can already
        // size to it.
        Bitmap rc = m_image;
        if (rc == null && m_img.Count > 0)
          rc = m_img[0];
        return rc;
      }
    }

    private System.Windows.Forms.Timer m_timer;

    private bool m_useLocalImages = true;
    public bool UseLocalImages { get { return m_useLocalImages; } set { m_useLocalImages = value; } }
    private bool m_useRemoteImages = true;
    public bool UseRemoteImages { get { return m_useRemoteImages; } set { m_useRemoteImages = value; } }

    private int m_delay = 30;
    /// <summary>
    /// The delay is in seconds and is clamped to at least one; StartTimer multiplies it by 1000 for
    /// the timer interval.
    /// </summary>
    public int CycleDelay { get { return m_delay; } set { m_delay = Math.Max(value, 1); } }

    private bool m_randomize = false;
    public bool Randomize { get { return m_randomize; } set { m_randomize = value; } }

    public void StopTimer()
    {
      if (m_timer != null)
      {
        m_timer.Stop();
        m_timer.Tick -= TimerTick;
        m_timer.Dispose();
        m_timer = null;
      }
    }

    public void StartTimer()
    {
      StopTimer();
      // No timer runs while the editor is open; ShowEditor restarts it only after clearing
      // m_editor.
      if (m_editor != null)
        return;

      m_timer = new System.Windows.Forms.Timer();
      m_timer.Interval = 1000 * CycleDelay;
      m_timer.Tick += TimerTick;
      m_timer.Start();
    }

    private void TimerTick(object sender, EventArgs e)
    {
      // Stopping first makes each tick fire once; after a tick the timer is restarted by
      // AssignImage when the next image arrives, so a slow download delays the next cycle instead
      // of overlapping it. If the object is no longer in a document, the cycle ends here.
      StopTimer();
      {
        GH_Document doc = OnPingDocument();
        if (doc == null)
          return;
      }
      NextImage();
    }

    /// <summary>
    /// Entries are disposed and nulled but the list keeps its count; Read clears the lists right
    /// after calling this.
    /// </summary>
    internal void DisposeAllResources()
    {
      StopTimer();
      if (m_image != null)
      {
        m_image.Dispose();
        m_image = null;
      }
      for (int i = 0; i < m_img.Count; i++)
      {
        m_img[i].Dispose();
        m_img[i] = null;
      }
    }



    private List<int> m_urlIndex = new List<int>();
    private List<int> m_imgIndex = new List<int>();

    private List<string> m_url = new List<string>();
    private List<Bitmap> m_img = new List<Bitmap>();

    /// <summary>
    /// Builds the order in which positions map to list entries: identity order, or with Randomize a
    /// shuffle made by sorting the indices by random keys. Positions reset to zero and the Next
    /// methods increment before reading, so with three images and no shuffle the sequence continues
    /// 1, 2, 0, 1.
    /// </summary>
    internal void CreateIndexLists()
    {
      Random rand = new Random();

      int[] url_idx = new int[m_url.Count];
      int[] url_rnd = new int[m_url.Count];
      int i;
      for (i = 0; i < m_url.Count; i++)
      {
        url_idx[i] = i;
        url_rnd[i] = rand.Next();
      }

      int[] img_idx = new int[m_img.Count];
      int[] img_rnd = new int[m_img.Count];
      for (i = 0; i < m_img.Count; i++)
      {
        img_idx[i] = i;
        img_rnd[i] = rand.Next();
      }

      if (Randomize)
      {
        Array.Sort(url_rnd, url_idx);
        Array.Sort(img_rnd, img_idx);
      }

      m_urlIndex = new List<int>(url_idx);
      m_imgIndex = new List<int>(img_idx);

      m_idxImg = 0;
      m_idxUrl = 0;
    }

    #region read/write
    public override bool Write(GH_IWriter writer)
    {
      writer.SetInt32("CycleDelay", m_delay);
      writer.SetBoolean("Randomize", m_randomize);
      writer.SetBoolean("UseLocalImages", m_useLocalImages);
      writer.SetBoolean("UseRemoteImages", m_useRemoteImages);

      {
        int i;
        writer.SetInt32("RemoteCount", m_url.Count);
        for (i = 0; i < m_url.Count; i++)
          writer.SetString("RemoteUrl", i, m_url[i]);

        writer.SetInt32("LocalCount", m_img.Count);
        for (i = 0; i < m_img.Count; i++)
          writer.SetDrawingBitmap("LocalImage", i, m_img[i]);
      }
      return base.Write(writer);
    }
    public override bool Read(GH_IReader reader)
    {
      // Defaults are restored before the TryGet calls so a key missing from the file leaves the
      // default rather than the previous value.
      DisposeAllResources();
      m_delay = 30;
      m_randomize = false;
      m_useLocalImages = true;
      m_useRemoteImages = true;

      reader.TryGetInt32("CycleDelay", ref m_delay);
      reader.TryGetBoolean("Randomize", ref m_randomize);
      reader.TryGetBoolean("UseLocalImages", ref m_useLocalImages);
      reader.TryGetBoolean("UseRemoteImages", ref m_useRemoteImages);

      m_delay = Math.Max(m_delay, 1);

      // Clearing the index lists makes their counts differ from the loaded lists, so the next
      // NextImage rebuilds them.
      m_url.Clear();
      m_img.Clear();
      m_urlIndex.Clear();
      m_imgIndex.Clear();

      {
        int count;
        int i;

        count = reader.GetInt32("RemoteCount");
        for (i = 0; i < count; i++)
          m_url.Add(reader.GetString("RemoteUrl", i));

        count = reader.GetInt32("LocalCount");
        for (i = 0; i < count; i++)
          m_img.Add(reader.GetDrawingBitmap("LocalImage", i));
      }


      return base.Read(reader);
    }
    #endregion

    #region network updating
    int m_idxUrl = -1;
    int m_idxImg = -1;

    internal delegate void ImageUpdate(Bitmap image);

    /// <summary>
    /// Runs on the document editor's thread. The timer restarts before the null check so a failed
    /// fetch still schedules the next attempt.
    /// </summary>
    private void AssignImage(Bitmap image)
    {
      StartTimer();
      if (image == null)
        return;

      if (m_image != null)
      {
        m_image.Dispose();
        m_image = null;
      }

      GH_Document doc = OnPingDocument();
      if (doc == null)
        return;

      // The stored bitmap is a copy, so disposing it on the next assignment leaves the bitmaps in
      // the local image list intact.
      m_image = (Bitmap)image.Clone();
      Attributes.ExpireLayout();
      Instances.InvalidateCanvas();
    }

    /// <summary>
    /// Picks a source: the only enabled one if it has entries, otherwise the non-empty one, or a
    /// coin flip when both have entries. When no worker starts, or its source turns out empty,
    /// AssignImage is not called and no timer is restarted.
    /// </summary>
    public void NextImage()
    {
      Thread nextCheck = null;
      if (m_imgIndex.Count != m_img.Count || m_urlIndex.Count != m_url.Count)
        CreateIndexLists();

      if (!UseLocalImages && !UseRemoteImages)
      {
        return;
      }

      if (UseLocalImages && !UseRemoteImages)
      {
        if (m_img.Count == 0)
          return;
        nextCheck = new Thread(NextLocalImage);
      }
      else if (!UseLocalImages && UseRemoteImages)
      {
        if (m_url.Count == 0)
          return;
        nextCheck = new Thread(NextRemoteImage);
      }
      else if (m_url.Count == 0 && m_img.Count > 0)
      {
        nextCheck = new Thread(NextLocalImage);
      }
      else if (m_url.Count > 0 && m_img.Count == 0)
      {
        nextCheck = new Thread(NextRemoteImage);
      }
      else
      {
        Random rnd = new Random();
        if (rnd.NextDouble() < 0.5)
          nextCheck = new Thread(NextLocalImage);
        else
          nextCheck = new Thread(NextRemoteImage);
      }

      if (nextCheck == null)
        return;

      // The work runs on a below-normal thread so downloads don't hold up the canvas.
      nextCheck.Priority = ThreadPriority.BelowNormal;
      nextCheck.Start();
    }

    private void NextLocalImage()
    {
      try
      {
        if (m_img.Count == 0)
          return;

        // The position wraps to zero past the end of the index list; the index list then maps it
        // to an entry of m_img.
        m_idxImg++;
        if (m_idxImg < 0)
          m_idxImg = 0;

        if (m_idxImg >= m_imgIndex.Count)
          m_idxImg = 0;

        int image_index = m_imgIndex[m_idxImg];
        if (image_index >= m_img.Count)
          return;

        Bitmap img = m_img[image_index];
        if (img == null)
          return;

        Form f = Instances.DocumentEditor;
        if (f == null)
          return;

        // Invoke blocks until AssignImage has run on the editor's thread, where canvas updates and
        // the Windows Forms timer belong. Any exception in this method is swallowed and the
        // current image stays.
        f.Invoke(new ImageUpdate(AssignImage), img);

      }
      catch
      {
      }
    }

    private void NextRemoteImage()
    {
      try
      {
        if (m_url.Count == 0)
          return;

        m_idxUrl++;
        if (m_idxUrl < 0)
          m_idxUrl = 0;

        if (m_idxUrl >= m_urlIndex.Count)
          m_idxUrl = 0;

        int url_index = m_urlIndex[m_idxUrl];
        // An invalid URL throws here and reaches the outer catch, which still calls AssignImage
        // with null so the timer restarts.
        Uri url = new Uri(m_url[url_index]);
        Bitmap img = null;

        try
        {
          WebClient client = new WebClient();
          byte[] data = client.DownloadData(url);
          Stream str = new MemoryStream(data);
          // The decoded bitmap is copied so the result no longer depends on the memory stream,
          // which GDI+ needs kept open for a bitmap loaded from it.
          using (Bitmap tmp = new Bitmap(str))
            img = new Bitmap(tmp);
          str.Close();
        }
        catch (Exception ex)
        {
          // A failed download or decode is shown as an image of the error message instead of
          // stopping the cycle.
          img = ErrorBitmap(ex.Message);
        }

        if (img != null)
        {
          Form f = Instances.DocumentEditor;
          if (f == null)
            return;

          f.Invoke(new ImageUpdate(AssignImage), img);
        }
      }
      catch
      {
        try
        {
          Form f = Instances.DocumentEditor;
          if (f != null)
            f.Invoke(new ImageUpdate(AssignImage), (Bitmap)null);
        }
        catch
        {
        }
      }
    }

    private static Bitmap ErrorBitmap(string error)
    {
      Size measure = GH_FontServer.MeasureString(error, Control.DefaultFont);
      // The bitmap is the measured text size plus 20 pixels each way, leaving a 10 pixel margin
      // around the centered text.
      Rectangle bounds = new Rectangle(0, 0, measure.Width + 20, measure.Height + 20);
      StringFormat format = new StringFormat();
      format.Alignment = StringAlignment.Center;
      format.LineAlignment = StringAlignment.Center;
      format.Trimming = StringTrimming.EllipsisCharacter;


      Bitmap bitmap = new Bitmap(bounds.Width, bounds.Height, PixelFormat.Format24bppRgb);
      Graphics graphics = Graphics.FromImage(bitmap);
      graphics.Clear(SystemColors.Control);
      graphics.DrawString(error, Control.DefaultFont, Brushes.DarkRed, bounds, format);
      GH_GraphicsUtil.ShadowRectangle(graphics, bounds, 5, 50);

      format.Dispose();
      return bitmap;
    }
    #endregion

    #region editor
    private ImageGalleryEditor m_editor = null;
    /// <summary>
    /// Opens the modal editor; a second call while it is open does nothing.
    /// </summary>
    public void ShowEditor()
    {
      if (m_editor != null && !m_editor.IsDisposed)
        return;

      StopTimer();

      m_editor = new ImageGalleryEditor();
      m_editor.SetUrls(m_url.ToArray());
      m_editor.SetImages(m_img.ToArray());

      m_editor.CycleDelay = CycleDelay;
      m_editor.RandomizeOrder = Randomize;
      m_editor.UseLocalImages = UseLocalImages;
      m_editor.UseRemoteImages = UseRemoteImages;

      GH_WindowsFormUtil.CenterFormOnCursor(m_editor, true);

      if (m_editor.ShowDialog(Instances.DocumentEditor) == DialogResult.OK)
      {
        // The undo record is taken before the lists change so undo restores the previous settings
        // and images.
        RecordUndoEvent("Image Gallery change");

        m_url.Clear();
        m_url.AddRange(m_editor.GetUrls());

        m_img.Clear();
        m_img.AddRange(m_editor.GetImages());


        CycleDelay = m_editor.CycleDelay;
        Randomize = m_editor.RandomizeOrder;
        UseLocalImages = m_editor.UseLocalImages;
        UseRemoteImages = m_editor.UseRemoteImages;

        CreateIndexLists();
      }

      m_editor.Hide();
      m_editor.Dispose();
      // m_editor must be null before StartTimer, which refuses to start while an editor exists.
      m_editor = null;

      StartTimer();
      NextImage();
    }
    #endregion

  }
}
