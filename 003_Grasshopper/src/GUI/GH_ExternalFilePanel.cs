/*
 * Shows one external file as a clickable card: an icon, the file size and modification date, a
 * path fitted to the width, and Delete and Load buttons stacked at the bottom. Setting File
 * replaces a deletion watcher and reads the file's attributes into cached fields, which painting
 * and the tooltip then use. Every area is recomputed from ClientRectangle by the Region
 * properties, so painting, click hit-testing and tooltip lookups share one layout. Clicks on the
 * two buttons raise parameterless events for the host to handle, and a click on the icon reveals
 * the file in the system file browser.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.VisualBasic;
using System.Runtime.ConstrainedExecution;
using System.Diagnostics;
using MonoMac.AppKit;
using MonoMac.Foundation;
using Rhino;
using Grasshopper.Kernel;
using Grasshopper.Resources;

namespace Grasshopper.GUI
{
  public class GH_ExternalFilePanel : GH_DoubleBufferedPanel
  {
    /// <summary>
    /// Height in pixels of one button row. The bottom two rows hold Delete and Load, and the icon
    /// square is twice this size.
    /// </summary>
    const int LayoutSize = 28;

    private string m_file;
    /// <summary>
    /// Starts true, so an unset or unreadable file paints with grey captions and no icon box.
    /// UpdateFileData resets it to this value before reading.
    /// </summary>
    private bool m_readonly = true;
    /// <summary>
    /// -1 here and DateTime.MinValue below mark unknown values, which SizeDescription and
    /// DateDescription turn into empty text.
    /// </summary>
    private long m_size = -1;
    private DateTime m_date = DateTime.MinValue;
    private Bitmap m_icon = null;
    /// <summary>
    /// Watches only for deletion of the current file. It is replaced whenever File changes and
    /// disposed along with the panel.
    /// </summary>
    private GH_FileWatcher m_watcher = null;
    private GH_TooltipComponent m_tooltip;

    public GH_ExternalFilePanel()
    {
      this.MouseClick += new MouseEventHandler(GH_ExternalFilePanel_MouseClick);
      this.MouseLeave += new EventHandler(GH_ExternalFilePanel_MouseLeave);
      this.MouseMove += new MouseEventHandler(GH_ExternalFilePanel_MouseMove);
      this.Disposed += new EventHandler(GH_ExternalFilePanel_Disposed);
      InitializeComponent();
    }

    /// <summary>
    /// Swapping the tooltip unhooks the populate handler from the old instance before hooking the
    /// new one, so an old tooltip stops filling in text for this panel.
    /// </summary>
    internal GH_TooltipComponent Tooltip
    {
      get { return m_tooltip; }
      set
      {
        if (m_tooltip != null)
          m_tooltip.PopulateTooltip -= new GH_TooltipComponent.PopulateTooltipEventHandler(Tooltip_PopulateTooltip);

        m_tooltip = value;

        if (m_tooltip != null)
          m_tooltip.PopulateTooltip += new GH_TooltipComponent.PopulateTooltipEventHandler(Tooltip_PopulateTooltip);
      }
    }

    private void InitializeComponent()
    {
      Tooltip = new GH_TooltipComponent();
      Tooltip.Target = this;
    }

    /// <summary>
    /// Releases the file watcher together with the panel.
    /// </summary>
    private void GH_ExternalFilePanel_Disposed(object sender, EventArgs e)
    {
      if (m_watcher != null)
      {
        m_watcher.Dispose();
        m_watcher = null;
      }
    }

    public string File
    {
      get { return m_file; }
      set
      {
        // Assigning the same path again does nothing, so the watcher and the cached data are not
        // rebuilt.
        if (m_file == value)
          return;

        m_file = value;

        // The old watcher is disposed before any new one is created, so the panel holds at most
        // one watcher.
        if (m_watcher != null)
        {
          m_watcher.Dispose();
          m_watcher = null;
        }

        // A null or empty path gets no watcher. UpdateFileData then throws inside its try block
        // and leaves the unknown values in place.
        if (!string.IsNullOrEmpty(m_file))
          m_watcher = GH_FileWatcher.CreateFileWatcher(m_file, GH_FileWatcherEvents.Deleted, new GH_FileWatcher.FileChangedSimple(FileDeleted));

        UpdateFileData();
      }
    }

    /// <summary>
    /// Clears the cached attributes first and then fills them from FileInfo. Any exception is
    /// swallowed, so fields read before the failure keep their new values and the rest stay at
    /// their reset values.
    /// </summary>
    private void UpdateFileData()
    {
      m_readonly = true;
      m_size = -1;
      m_date = DateTime.MinValue;
      if (m_icon != null)
      {
        m_icon.Dispose();
        m_icon = null;
      }

      try
      {
        FileInfo file = new FileInfo(File);
        m_readonly = file.IsReadOnly;
        m_size = file.Length;
        m_date = file.LastWriteTime;

        // The extension is compared case-insensitively, so "a.gha" and "A.GHA" both get the
        // assembly icon. Any other extension gets the generic icon.
        switch (Path.GetExtension(File).ToUpperInvariant())
        {
          case ".GHA":
            m_icon = Res_FileIcons.GH_Assembly_48;
            break;
          case ".GHUSER":
            m_icon = Res_FileIcons.GH_User_48;
            break;
          case ".GHCLUSTER":
            m_icon = Res_FileIcons.GH_Cluster_48;
            break;
          default:
            m_icon = Res_FileIcons.AssemblyUnk_32;
            break;
        }
      }
      catch (Exception)
      {
      }
    }

    /// <summary>
    /// Top area above the two button rows, inset 3 pixels. Example for a 200×150 client: the height
    /// becomes 150−56=94, and the inset gives (3,3,194,88).
    /// </summary>
    private Rectangle RegionFile
    {
      get
      {
        Rectangle bounds = this.ClientRectangle;
        bounds.Height -= (LayoutSize * 2);
        bounds.Inflate(-3, -3);
        return bounds;
      }
    }
    /// <summary>
    /// Icon square in the top-left corner of RegionFile, which is (3,3,56,56) in the example above.
    /// </summary>
    private Rectangle RegionIcon
    {
      get
      {
        Rectangle bounds = RegionFile;
        bounds.Width = (LayoutSize * 2);
        bounds.Height = (LayoutSize * 2);
        return bounds;
      }
    }
    /// <summary>
    /// Upper half of the strip right of the icon, starting after a 6-pixel gap and running to the
    /// panel's right edge. In the example this is (65,3,135,28).
    /// </summary>
    private Rectangle RegionFileSize
    {
      get
      {
        Rectangle bounds = RegionIcon;
        bounds.X = bounds.Right + 6;
        bounds.Width = this.ClientRectangle.Right - bounds.X;
        bounds.Height = bounds.Height / 2;
        return bounds;
      }
    }
    /// <summary>
    /// Lower half of the same strip, directly below the size text: (65,31,135,28).
    /// </summary>
    private Rectangle RegionFileDate
    {
      get
      {
        Rectangle bounds = RegionFileSize;
        bounds.Y += bounds.Height;
        return bounds;
      }
    }
    /// <summary>
    /// A single 24-pixel row 4 pixels below the icon, inset 2 pixels on each side: (5,63,190,24) in
    /// the example.
    /// </summary>
    private Rectangle RegionPath
    {
      get
      {
        Rectangle bounds = RegionFile;
        bounds.Y += ((LayoutSize * 2) + 4);
        bounds.Height = 24;
        bounds.Inflate(-2, 0);
        return bounds;
      }
    }
    /// <summary>
    /// Second-to-last button row, inset 3 pixels. For a 150-pixel-high client this is
    /// (3,97,194,22).
    /// </summary>
    private Rectangle RegionDelete
    {
      get
      {
        Rectangle bounds = this.ClientRectangle;
        bounds.Y = bounds.Bottom - ((LayoutSize * 2));
        bounds.Height = LayoutSize;
        bounds.Inflate(-3, -3);
        return bounds;
      }
    }
    /// <summary>
    /// Last button row, (3,125,194,22) in the example.
    /// </summary>
    private Rectangle RegionLoad
    {
      get
      {
        Rectangle bounds = this.ClientRectangle;
        bounds.Y = bounds.Bottom - LayoutSize;
        bounds.Height = LayoutSize;
        bounds.Inflate(-3, -3);
        return bounds;
      }
    }

    private string DateDescription
    {
      get
      {
        if (m_date == DateTime.MinValue)
          return string.Empty;

        return string.Format("{0} {1}", m_date.ToShortDateString(), m_date.ToShortTimeString());
      }
    }
    private string SizeDescription
    {
      get
      {
        // Sizes use decimal thresholds. For example, 999 gives "Size: 999 bytes", 1500 gives
        // "Size: 1.5 Kilobytes" and 2500000 gives "Size: 2.5 Megabytes". AppendLine also adds a
        // trailing newline.
        if (m_size < 0)
          return string.Empty;

        StringBuilder sb = new StringBuilder();
        if (m_size < Math.Pow(10, 3))
          sb.AppendLine(string.Format("Size: {0} bytes", m_size));
        else if (m_size < Math.Pow(10, 6))
          sb.AppendLine(string.Format("Size: {0:0.0} Kilobytes", m_size / Math.Pow(10, 3)));
        else
          sb.AppendLine(string.Format("Size: {0:0.0} Megabytes", m_size / Math.Pow(10, 6)));

        return sb.ToString();
      }
    }

    /// <summary>
    /// Neither event carries arguments. FileDeleteClicked is raised by the Delete button and also
    /// by FileDeleted when the watched file is gone.
    /// </summary>
    public event FileLoadClickedEventHandler FileLoadClicked;
    public event FileDeleteClickedEventHandler FileDeleteClicked;

    /// <summary>
    /// Checks regions in the same order as the click handler. A point outside all three regions
    /// leaves the tooltip arguments untouched.
    /// </summary>
    private void Tooltip_PopulateTooltip(object sender, GH_TooltipDisplayEventArgs e)
    {
      if (RegionLoad.Contains(e.Point))
      {
        e.Title = "Load External File";
        e.Text = "Load this version of the file and ignore the other one for now.";
        return;
      }
      if (RegionDelete.Contains(e.Point))
      {
        e.Title = "Delete External File";
        e.Text = "Delete this version of the file. It will be moved into the " + Environment.NewLine + "recycle bin and the other version will be loaded instead.";
        return;
      }
      if (RegionIcon.Contains(e.Point))
      {
        e.Title = "External File";
        e.Text = "Click here to view the external file in Windows Explorer.";
        return;
      }
    }

    /// <summary>
    /// Watcher callback. If a file still exists at the stored path, its data is re-read; otherwise
    /// the panel raises FileDeleteClicked just as the Delete button does. Exceptions are swallowed.
    /// </summary>
    private void FileDeleted(string filePath)
    {
      try
      {
        if (System.IO.File.Exists(m_file))
          UpdateFileData();
        else
        {
          filePath = null;

          if (FileDeleteClicked != null)
            FileDeleteClicked();
        }
      }
      catch (Exception)
      {
      }
    }

    /// <summary>
    /// Hover highlights are computed from the cursor position during painting, so every move and
    /// every exit forces a repaint.
    /// </summary>
    private void GH_ExternalFilePanel_MouseMove(object sender, MouseEventArgs e)
    {
      Invalidate();
    }
    private void GH_ExternalFilePanel_MouseLeave(object sender, EventArgs e)
    {
      Invalidate();
    }
    private void GH_ExternalFilePanel_MouseClick(object sender, MouseEventArgs e)
    {
      // Only left clicks count. Load and Delete raise their events whether or not the file is
      // read-only; only their drawing differs.
      if (e.Button == System.Windows.Forms.MouseButtons.Left)
      {
        if (RegionLoad.Contains(e.Location))
        {
          if (FileLoadClicked != null)
            FileLoadClicked();

          return;
        }
        if (RegionDelete.Contains(e.Location))
        {
          if (FileDeleteClicked != null)
            FileDeleteClicked();

          return;
        }
        if (RegionIcon.Contains(e.Location))
        {
          // First tries to open the system file browser with the file selected (Finder on macOS,
          // Explorer elsewhere) and returns if that call does not throw.
          try
          {
            if (Rhino.Runtime.HostUtils.RunningOnOSX)
              NSWorkspace.SharedWorkspace.ActivateFileViewer(new NSUrl[] { NSUrl.FromFilename(m_file) });
            else
              Process.Start("explorer.exe", "/select,\"" + m_file + "\"");

            return;
          }
          catch (Exception)
          {
          }

          // Reached only when the reveal call threw. It opens the containing folder instead, again
          // ignoring any error.
          try
          {
            if (Rhino.Runtime.HostUtils.RunningOnOSX)
              Process.Start(Path.GetDirectoryName(m_file));
            else
              Process.Start("explorer.exe", "\"" + Path.GetDirectoryName(m_file) + "\"");
          }
          catch (Exception)
          {
          }
        }
      }
    }

    /// <summary>
    /// All drawing happens here. OnPaint is overridden with an empty body, so the base panel paints
    /// nothing over this.
    /// </summary>
    protected override void OnPaintBackground(PaintEventArgs e)
    {
      e.Graphics.Clear(this.BackColor);
      e.Graphics.TextRenderingHint = GH_TextRenderingConstants.GH_CrispText;
      e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;

      // With no path, the panel stays blank after the clear.
      if (m_file == null) return;
      if (m_file.Length == 0) return;

      // The cursor position in client coordinates decides which regions get the hover highlight.
      Point mouse = this.PointToClient(Cursor.Position);
      Rectangle region_icon = this.RegionIcon;

      // The icon box and the icon are drawn only for writable files.
      if (!m_readonly)
      {
        if (region_icon.Contains(mouse))
          GH_GraphicsUtil.RenderHighlightBox(e.Graphics, region_icon, 3);
        else
          GH_GraphicsUtil.RenderHighlightBox(e.Graphics, region_icon, 3, Color.Transparent, SystemColors.ControlDark);

        if (m_icon != null)
        {
          GH_GraphicsUtil.RenderCenteredIcon(e.Graphics, RegionIcon, m_icon);
        }
      }

      e.Graphics.DrawString(DateDescription, this.Font, SystemBrushes.ControlDark, RegionFileDate, GH_TextRenderingConstants.NearCenter);
      e.Graphics.DrawString(SizeDescription, this.Font, SystemBrushes.ControlDark, RegionFileSize, GH_TextRenderingConstants.NearCenter);

      Rectangle region_path = RegionPath;
      // GH_Format.FormatFilePath fits the path text to the path region's width less 2 pixels.
      string actual = GH_Format.FormatFilePath(m_file, region_path.Width - 2, this.Font);
      e.Graphics.DrawString(actual, this.Font, SystemBrushes.ControlText, RegionPath, GH_TextRenderingConstants.NearCenter);

      Rectangle region_delete = RegionDelete;
      // For read-only files, the button captions are drawn in grey, with no box and no hover
      // highlight.
      if (m_readonly)
        e.Graphics.DrawString("Delete…", this.Font, SystemBrushes.ControlDark, region_delete, GH_TextRenderingConstants.CenterCenter);
      else
      {
        if (region_delete.Contains(mouse))
          GH_GraphicsUtil.RenderHighlightBox(e.Graphics, region_delete, 3);
        else
          GH_GraphicsUtil.RenderHighlightBox(e.Graphics, region_delete, 3, Color.Transparent, SystemColors.ControlDark);

        e.Graphics.DrawString("Delete…", this.Font, SystemBrushes.ControlText, region_delete, GH_TextRenderingConstants.CenterCenter);
      }

      Rectangle region_load = RegionLoad;
      if (m_readonly)
        e.Graphics.DrawString("Load", this.Font, SystemBrushes.ControlDark, region_load, GH_TextRenderingConstants.CenterCenter);
      else
      {
        if (region_load.Contains(mouse))
          GH_GraphicsUtil.RenderHighlightBox(e.Graphics, region_load, 3);
        else
          GH_GraphicsUtil.RenderHighlightBox(e.Graphics, region_load, 3, Color.Transparent, SystemColors.ControlDark);

        e.Graphics.DrawString("Load", this.Font, SystemBrushes.ControlText, region_load, GH_TextRenderingConstants.CenterCenter);
      }
    }
    protected override void OnPaint(PaintEventArgs e)
    {
    }

    #region events
    public delegate void FileLoadClickedEventHandler();
    public delegate void FileDeleteClickedEventHandler();
    #endregion


  }
}
