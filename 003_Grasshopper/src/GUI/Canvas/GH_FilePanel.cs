using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Drawing.Imaging;
using System.IO;
using Grasshopper.Kernel;
using Grasshopper.GUI.Canvas;
using Grasshopper.GUI.Canvas.Interaction;
using Grasshopper.GUI;

namespace Grasshopper.GUI.Canvas
{
  /// <summary>
  /// This file watcher is specifically designed for the GH_StartPage.
  /// There may be a better place for it in the future, but for now, it
  /// lives here.
  /// </summary>
  public class GH_FilePanel
  {
    public const int PanelPadding = 4;
    public const int PanelWidth = 150;
    public const int PanelHeight = 76;

    #region Fields
    /// <summary>
    /// Owns the periodic file poller; Dispose stops it.
    /// </summary>
    private GH_AsynchFileData m_watcher;
    private bool m_valid;
    /// <summary>
    /// 0 shows the title, and 1 slides the text down by a full client height so the thumbnail above
    /// comes into view.
    /// </summary>
    private readonly GH_Animator<float> m_imageTween = GH_Animator.SingleAnimator(0f, 0f);
    private readonly GH_Animator<Point> m_locationTween = GH_Animator.PointAnimator(Point.Empty, Point.Empty);
    #endregion
    #region Construction
    /// <summary>
    /// Private; instances come from NewPanel, which also wires up the watcher.
    /// </summary>
    private GH_FilePanel()
      : base()
    {
      Hover = false;

      m_imageTween.Interpolation = GH_Interpolation.EaseInAndOut;
      m_locationTween.Interpolation = GH_Interpolation.EaseInAndOut;
    }
    /// <summary>
    /// Immediately release object resources.
    /// </summary>
    public void Dispose()
    {
      // Stops the watcher after releasing the bitmap, so no further change callbacks refresh the
      // thumbnail.
      if (TargetThumbnail != null) TargetThumbnail.Dispose();
      TargetThumbnail = null;

      if (m_watcher != null) m_watcher.StopPeriodicUpdate();
      m_watcher = null;
    }
    /// <summary>
    /// Create a new FilePanel.
    /// </summary>
    /// <param name="targetFile">Full path to the target file. This file does not need to exist.</param>
    /// <returns>A new FilePanel or null on failure.</returns>
    public static GH_FilePanel NewPanel(string targetFile, DateTime targetDate)
    {
      try
      {
        var panel = new GH_FilePanel();
        panel.TargetFile = targetFile;
        panel.TargetDate = targetDate;
        // Constructs the panel without an Instances.InvalidateCanvas call yet; any exception here
        // gives null instead of a panel.
        panel.m_watcher = new GH_AsynchFileData(targetFile, true, panel.TargetFileChanged);
        panel.m_watcher.StartPeriodicUpdate();

        // m_watcher is set before this direct call, so the first pass goes through the file-data
        // path when there is file data.
        panel.TargetFileChanged(panel.m_watcher);

        return panel;
      }
      catch (Exception)
      {
        return null;
      }
    }
    #endregion

    #region Public Properties
    /// <summary>
    /// Gets or sets the panel color.
    /// </summary>
    public Color Color { get; set; }
    /// <summary>
    /// Gets or sets a flag to indicate whether this panel is in hover state or not.
    /// </summary>
    public bool Hover { get; set; }
    /// <summary>
    /// Gets or sets the date the document was created or last modified.
    /// </summary>
    public DateTime TargetDate { get; set; }
    /// <summary>
    /// Gets or sets the full path to the target file.
    /// </summary>
    public string TargetFile { get; set; }
    /// <summary>
    /// Gets or sets a reference to the target thumbnail.
    /// </summary>
    public Bitmap TargetThumbnail { get; set; }
    #endregion

    #region EventHadlers
    /// <summary>
    /// Gets called whenever the target file changes.
    /// The target file can be changed externally or by simple creating a file
    /// watcher that did not exist before.
    /// </summary>
    /// <param name="watcher"></param>
    public void TargetFileChanged(GH_AsynchFileData watcher)
    {
      // Each change replaces the bitmap, so the old one is disposed to avoid leaking GDI handles.
      if (TargetThumbnail != null) TargetThumbnail.Dispose();
      TargetThumbnail = null;

      // The blank-file case returns before the canvas is invalidated.
      if (m_watcher == null || m_watcher.IsFileData == false)
      {
        /* This is the "Blank File" Case. */
        m_valid = true;
        TargetThumbnail = DefaultThumbnail();
        return;
      }

      m_valid = watcher.FileExists;
      if (watcher.FileThumbnail == null)
        /* File does not exist - or - file thumbnail extraction failed */
        TargetThumbnail = DefaultThumbnail();
      else
        /* File exists and thumbnail was extracted. */
        TargetThumbnail = (Bitmap)m_watcher.FileThumbnail.Clone();

      Instances.InvalidateCanvas();
    }
    /// <summary>
    /// Creates a default thumbnail image (in case a new are invalid file is inspected).
    /// </summary>
    /// <returns>A bitmap, non-null.</returns>
    private Bitmap DefaultThumbnail()
    {
      // 150 x 100, which is taller than the 76-pixel panel; RenderCenteredIcon centres it in the
      // image area.
      Rectangle bounds = new Rectangle(0, 0, PanelWidth, 100);
      Bitmap bmp = new Bitmap(bounds.Width, bounds.Height, PixelFormat.Format24bppRgb);
      Graphics G = Graphics.FromImage(bmp);

      HatchBrush hatchMe = new HatchBrush(HatchStyle.DarkUpwardDiagonal, Color.FromArgb(180, 180, 180), Color.FromArgb(220, 220, 220));
      G.FillRectangle(hatchMe, bounds);
      hatchMe.Dispose();

      GH_GraphicsUtil.ShadowRectangle(G, bounds, 10, 50);

      // GetExtension on a null TargetFile returns null, so ToUpperInvariant would throw here.
      switch (Path.GetExtension(TargetFile).ToUpperInvariant())
      {
        case (".GH"):
          {
            Bitmap pageIcon = Grasshopper.Resources.Res_FileIcons.MRU_GH_32x36;
            GH_GraphicsUtil.RenderCenteredIcon(G, bounds, pageIcon);
            pageIcon.Dispose();
            break;
          }
        case (".GHX"):
          {
            Bitmap pageIcon = Grasshopper.Resources.Res_FileIcons.MRU_GHX_32x36;
            GH_GraphicsUtil.RenderCenteredIcon(G, bounds, pageIcon);
            pageIcon.Dispose();
            break;
          }
        default:
          {
            Bitmap pageIcon = Grasshopper.Resources.Res_FileIcons.AssemblyUnk_32;
            GH_GraphicsUtil.RenderCenteredIcon(G, bounds, pageIcon);
            pageIcon.Dispose();
            break;
          }
      }

      G.Dispose();
      return bmp;
    }
    #endregion

    #region Animation
    /// <summary>
    /// Call this function when the mouse enters the panel space.
    /// </summary>
    public void MouseEnter()
    {
      m_imageTween.AdjustAnimation(1.0f, 100);
    }
    public void MouseLeave()
    {
      m_imageTween.AdjustAnimation(0.0f, 200);
    }

    /// <summary>
    /// Determines whether the panel is still in motion.
    /// </summary>
    public bool IsAnimating
    {
      get
      {
        if (m_imageTween.Phase != GH_AnimationPhase.After) return true;
        if (m_locationTween.Phase != GH_AnimationPhase.After) return true;

        return false;
      }
    }
    /// <summary>
    /// Gets the current panel location on canvas.
    /// </summary>
    public Point Location { get { return m_locationTween.CurrentValue(); } set { m_locationTween.ValueB = value; } }
    /// <summary>
    /// Force a new panel location, given the start and duration times in milliseconds.
    /// </summary>
    /// <param name="point"></param>
    /// <param name="start"></param>
    /// <param name="duration"></param>
    public void SetNewLocation(Point point, int start, int duration)
    {
      DateTime utcNow = DateTime.UtcNow;
      // 10000 ticks are one millisecond, so start and duration are taken in milliseconds.
      DateTime utcStart = utcNow + new TimeSpan(10000L * start);
      DateTime utcStop = utcNow + new TimeSpan(10000L * start + 10000L * duration);

      m_locationTween.AdjustAnimation(point, utcStart, utcStop);
    }
    #endregion

    /// <summary>
    /// Gets the bounding box of the panel in absolute coordinates.
    /// </summary>
    public Rectangle Bounds
    {
      get
      {
        int x = Location.X - (PanelWidth / 2);
        int y = Location.Y - (PanelHeight / 2);
        return new Rectangle(x, y, PanelWidth, PanelHeight);
      }
    }
    /// <summary>
    /// Gets the bounding box of the inner part of the panel in absolute coordinates.
    /// </summary>
    public Rectangle ClientBounds
    {
      get
      {
        Rectangle res = Bounds;
        res.Inflate(-PanelPadding, -PanelPadding);
        return res;
      }
    }
    public Rectangle TextBounds
    {
      get
      {
        Rectangle text = ClientBounds;
        float anim = m_imageTween.CurrentValue();
        // The text slides down by the eased tween value times the client height.
        text.Y = Convert.ToInt32(text.Y + anim * text.Height);
        return text;
      }
    }
    public Rectangle ImageBounds
    {
      get
      {
        Rectangle image = TextBounds;
        // The image sits one client height plus 1 pixel above the text, so the two move together.
        image.Y -= image.Height + 1;
        return image;
      }
    }
    public string DisplayName
    {
      get
      {
        return Path.GetFileNameWithoutExtension(TargetFile);
      }
    }
    public string DisplayDate
    {
      get
      {
        // Uses local time, so TargetDate is expected to be local. The checks run largest first: 30
        // or more days shows "> month", 1 to 30 days shows days, 1 to 24 hours shows hours, and
        // anything less shows "< hour".
        TimeSpan delta = DateTime.Now - TargetDate;
        if (delta.TotalDays >= 30.0) return "> month";
        if (delta.TotalHours >= 24.0) return delta.TotalDays.ToString("#0.0") + " days";
        if (delta.TotalHours >= 1.0) return delta.TotalHours.ToString("#0.0") + " hours";
        return "< hour";
      }
    }
    /// <summary>
    /// Renders the filepanel in absolute coordinates.
    /// </summary>
    /// <param name="graphics">Graphics object to draw on.</param>
    public void RenderPanel(Graphics graphics)
    {
      graphics.TextRenderingHint = GH_TextRenderingConstants.GH_CrispText;
      graphics.InterpolationMode = InterpolationMode.NearestNeighbor;

      Rectangle outer = Bounds;
      Rectangle inner = ClientBounds;
      Rectangle imageBnds = ImageBounds;
      Rectangle textBnds = TextBounds;
      Rectangle dateBnds = textBnds;
      dateBnds.Height = 20; dateBnds.Y += 6;

      Color rColor = Color;
      if (m_valid == false) rColor = Color.FromArgb(180, 0, 0);

      SolidBrush backBrush = new SolidBrush(rColor);
      graphics.FillRectangle(backBrush, outer);
      backBrush.Dispose();

      // Text is clipped to the client area so the sliding labels don't paint over the padding.
      graphics.SetClip(inner);

      if (inner.IntersectsWith(textBnds))
      {
        SolidBrush textBrush = new SolidBrush(GH_GraphicsUtil.ForegroundColour(rColor, 200));
        graphics.DrawString(DisplayName, GH_FontServer.Large, textBrush, textBnds, GH_TextRenderingConstants.CenterCenter);
        textBrush.Dispose();
      }
      // DateTime.MinValue means no date, so the date line is left out.
      if (TargetDate > DateTime.MinValue && inner.IntersectsWith(dateBnds))
      {
        SolidBrush textBrush = new SolidBrush(GH_GraphicsUtil.ForegroundColour(rColor, 50));
        graphics.DrawString(DisplayDate, GH_FontServer.Large, textBrush, dateBnds, GH_TextRenderingConstants.CenterCenter);
        textBrush.Dispose();
      }

      graphics.ResetClip();

      if (inner.IntersectsWith(imageBnds))
      {
        // The image rectangle slides past the top of the panel, so it is clipped to the visible
        // overlap.
        Rectangle imageClip = Rectangle.Intersect(inner, imageBnds);
        graphics.SetClip(imageClip);
        if (m_valid)
        {
          GH_GraphicsUtil.RenderCenteredIcon(graphics, imageBnds, TargetThumbnail);
        }
        else
        {
          SolidBrush textBrush = new SolidBrush(GH_GraphicsUtil.ForegroundColour(rColor, 200));
          graphics.DrawString("Missing!", GH_FontServer.Large, textBrush, imageBnds, GH_TextRenderingConstants.CenterCenter);
          textBrush.Dispose();
        }
        graphics.ResetClip();
      }
    }
  }
}
