/*
 * Provides a small bar where a user chooses a bitmap as an icon: through a file dialog, by
 * dropping a single image file, from a menu of variations of the current icon, or from a menu of
 * registered component icons. Browsed and dropped files go through AssignRemoteImage, which fits
 * them to the current icon's size, while menu picks replace the displayed image directly. Setting
 * Icon gives the starting image and clears the change flag, which any later pick sets again.
 * GH_IconTable keeps a static list of bitmaps, removes duplicates by hashing each one into a Guid
 * key, and reserves a lazily added placeholder entry for null.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using Grasshopper.Kernel;

namespace Grasshopper.GUI
{
  /// <summary>
  /// Provides a simple user interface object to create GH_Icons.
  /// </summary>
  // ReSharper disable once InconsistentNaming
  public class GH_IconPicker : UserControl {
    /// <summary>
    /// Drag handlers are attached to the control here and to lblIcon in InitializeComponent, so a
    /// drop works over either.
    /// </summary>
    public GH_IconPicker()
    {
      DragDrop += GH_IconPicker_DragDrop;
      DragOver += GH_IconPicker_DragOver;

      InitializeComponent();
    }

    /// <summary>
    /// m_icon is the size reference and the variation source. It only changes through Icon or
    /// AssignRemoteImage, not when a menu icon is picked.
    /// </summary>
    private Bitmap m_icon;
    private bool m_changed;

    private IContainer components;
    internal GH_IconLabel lblBrowse;
    internal Label lblIcon;
    internal GH_IconLabel lblVariations;
    internal ToolTip ToolTip;
    internal GH_IconLabel lblLibrary;

    public Bitmap Icon {
      // Reads the label's image, not m_icon, so a picked variation or library icon is what callers
      // get back.
      get { return (Bitmap)lblIcon.Image; }
      set
      {
        m_icon = value;
        lblIcon.Image = value;
        lblIcon.Invalidate();
        // A freshly assigned icon counts as unchanged; browsing, dropping or picking from a menu
        // sets the flag.
        m_changed = false;
      }
    }
    public bool IconChanged
    {
      get { return m_changed; }
    }

    /// <summary>
    /// Needs m_icon to be set, because its width and height are the target size. Any failure, such
    /// as an unreadable file, is caught before the icon is replaced, so the current icon stays.
    /// </summary>
    private void AssignRemoteImage(string path)
    {
      try
      {
        var img = new Bitmap(path);

        // An image no larger in either dimension is centred unscaled. If it is larger in either
        // dimension, it is stretched to fill, and its aspect ratio is not kept.
        if (img.Width != m_icon.Width || img.Height != m_icon.Height)
          if (img.Width <= m_icon.Width && img.Height <= m_icon.Height)
          {

            var bmp = new Bitmap(m_icon.Width, m_icon.Height, PixelFormat.Format32bppArgb);
            var g = Graphics.FromImage(bmp);
            g.Clear(Color.Transparent);
            g.InterpolationMode = InterpolationMode.NearestNeighbor;

            // Centring offset: for a 24x24 target and a 15x15 image, x is 12 - 7.5 = 4.5, which
            // Convert.ToInt32 rounds to the even number 4.
            int x = Convert.ToInt32((m_icon.Width * 0.5) - (img.Width * 0.5));
            int y = Convert.ToInt32((m_icon.Height * 0.5) - (img.Height * 0.5));

            g.DrawImage(img, x, y, img.Width, img.Height);
            img.Dispose();
            img = bmp;

          }
          else
          {

            var bmp = new Bitmap(m_icon.Width, m_icon.Height, PixelFormat.Format32bppArgb);
            var g = Graphics.FromImage(bmp);
            g.Clear(Color.Transparent);
            g.InterpolationMode = InterpolationMode.HighQualityBicubic;
            g.DrawImage(img, 0, 0, bmp.Width, bmp.Height);
            img.Dispose();
            img = bmp;

          }

        // The label gets a clone and the working bitmap is disposed right after, so only the clone
        // stays in use.
        m_icon = (Bitmap)img.Clone();
        lblIcon.Image = m_icon;
        m_changed = true;

        if (img != null)
          img.Dispose();

      }
      catch (Exception) { }
    }

    /// <summary>
    /// Builds a fresh pop-up each time the button is pressed, with one entry per variation of the
    /// current m_icon. The tooltip list must be at least as long as the variation list.
    /// </summary>
    private void lblVariations_MouseDown(object sender, MouseEventArgs e)
    {

      if (e.Button == MouseButtons.Left || e.Button == MouseButtons.Right)
      {
        try
        {

          var variations = GH_IconVariations.CreateIconVariations(m_icon);
          var texts = GH_IconVariations.CreateIconVariationTexts();

          var menu = new ToolStripDropDown();
          menu.LayoutStyle = ToolStripLayoutStyle.Table;

          // ReSharper disable once SuspiciousTypeConversion.Global
          var layout = (TableLayoutSettings)menu.LayoutSettings;
          layout.ColumnCount = 4;
          for (int i = 1; i <= 4; i++)
            layout.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 36.0f));
          layout.GrowStyle = TableLayoutPanelGrowStyle.AddRows;

          // Fills a 4-column grid row by row: entry i lands in column i % 4, row i / 4, so entry 5
          // is at (1, 1).
          int x = 0, y = 0;
          for (int i = 0; i <= variations.Count - 1; i++)
          {
            var item = GH_DocumentObject.Menu_AppendItem(menu, string.Empty, lblVariations_IconClicked, variations[i]);
            item.ToolTipText = texts[i];

            item.AutoSize = false;
            item.ImageScaling = ToolStripItemImageScaling.None;
            item.Width = 36;
            item.Height = 36;

            layout.SetCellPosition(item, new TableLayoutPanelCellPosition(x, y));
            x++;
            if (x > 3)
            {
              x = 0;
              y++;
            }
          }

          menu.Show(lblVariations, e.Location);

        }
        catch (Exception) { }
      }
      
    }

    /// <summary>
    /// Shared by the variation and library menus. The clicked entry's image is shown and the change
    /// flag set, but m_icon is left as it was.
    /// </summary>
    private void lblVariations_IconClicked(object sender, EventArgs e)
    {
      
      try
      {
        var item = (ToolStripMenuItem)sender;
        lblIcon.Image = item.Image;
        lblIcon.Invalidate();

        m_changed = true;
      }
      catch (Exception) { }
      
    }

    /// <summary>
    /// Lists icons from the component server's proxies, leaving out hidden, obsolete and icon-less
    /// ones, with each tooltip set to the object's name.
    /// </summary>
    private void lblLibrary_MouseDown(object sender, MouseEventArgs e)
    {
      
      if (e.Button == MouseButtons.Left || e.Button == MouseButtons.Right)
      {
        try
        {

          var images = new List<Bitmap>();
          var names = new List<string>();
          
          foreach (var obj in Instances.ComponentServer.ObjectProxies)
          {
            if (obj.Exposure == GH_Exposure.hidden) continue;
            if (obj.Icon == null) continue;
            if (obj.Obsolete) continue;
            images.Add(obj.Icon);
            names.Add(obj.Desc.Name);
          }
          
          var menu = new ToolStripDropDown();
          menu.LayoutStyle = ToolStripLayoutStyle.Table;

          var layout = (TableLayoutSettings)menu.LayoutSettings;
          layout.ColumnCount = 20;
          for (int i = 1; i <= layout.ColumnCount; i++)
            layout.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 36.0f));
          layout.GrowStyle = TableLayoutPanelGrowStyle.AddRows;

          // Same row-by-row fill with 20 columns: entry 45 goes to column 5, row 2.
          int x = 0, y = 0;
          for (int i = 0; i <= images.Count - 1; i++)
          {
            // Library entries reuse the variation click handler, so a library pick is assigned in
            // the same way.
            var item = GH_DocumentObject.Menu_AppendItem(menu, string.Empty, lblVariations_IconClicked, images[i]);
            item.ToolTipText = names[i];

            item.AutoSize = false;
            item.ImageScaling = ToolStripItemImageScaling.None;
            item.Width = 36;
            item.Height = 36;

            layout.SetCellPosition(item, new TableLayoutPanelCellPosition(x, y));
            x++;
            if (x >= layout.ColumnCount)
            {
              x = 0;
              y++;
            }
          }

          menu.Show(lblLibrary, e.Location);

        }
        catch (Exception) { }
      }
      
    }

    // ReSharper disable once InconsistentNaming
    private void lblBrowse_Click(object sender, EventArgs e)
    {
      
      var file = new OpenFileDialog();
      file.Title = "Browse for Icon files";
      // ReSharper disable once StringLiteralTypo
      file.Filter =
        "All Image Files|*.bmp;*.png;*.jpg;*.jpeg;*.gif;*.tif;*.tiff" +
        "|Portable Network Graphics (*.png)|*.png" +
        "|Windows Bitmap Graphics (*.bmp)|*.bmp" +
        "|Graphics Interchange Format (*.gif)|*.gif" +
        "|JPEG images (*.jpg)|*.jpg;*.jpeg" +
        "|Tagged Image File Format (*.tif)|*.tif;*.tiff";
      // The dialog is owned by the containing form. Cancelling leaves everything unchanged.
      if (file.ShowDialog(FindForm()) == DialogResult.OK)
      {
        AssignRemoteImage(file.FileName);
      }

    }

    /// <summary>
    /// Copy is only allowed for exactly one file whose extension, in any case, is one the browse
    /// filter lists; everything else is refused.
    /// </summary>
    private void GH_IconPicker_DragOver(object sender, DragEventArgs e)
    {

      if (e.Data.GetDataPresent(DataFormats.FileDrop))
      {
        try
        {
          e.Effect = DragDropEffects.None;
          var files = (string[])e.Data.GetData(DataFormats.FileDrop);
          if (files.Length == 1)
          {
            switch (Path.GetExtension(files[0]).ToUpperInvariant())
            {
              case ".BMP":
              case ".GIF":
              case ".PNG":
              case ".JPG":
              case ".JPEG":
              case ".TIF":
              case ".TIFF":
                e.Effect = DragDropEffects.Copy;
                break;
              default:
                break;
            }
          }
        }
        catch (Exception) { }
      }

    }

    /// <summary>
    /// A drop of several files is ignored. One file is loaded and fitted through AssignRemoteImage.
    /// </summary>
    private void GH_IconPicker_DragDrop(object sender, DragEventArgs e)
    {

      if (e.Data.GetDataPresent(DataFormats.FileDrop))
      {
        try
        {
          var files = (string[])e.Data.GetData(DataFormats.FileDrop);
          if (files.Length == 1)
            AssignRemoteImage(files[0]);
        }
        catch (Exception) { }
      }

    }

    private static Dictionary<string, int> _extensions;

    /// <summary>
    /// Releases the designer container, which holds the tooltip, before the base disposal that
    /// always runs.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCode]
    protected override void Dispose(bool disposing)
    {
      try
      {
        if (disposing && components != null)
          components.Dispose();
      }
      finally
      {
        base.Dispose(disposing);
      }
    }

    /// <summary>
    /// Builds the icon display on the left and three 32x32 buttons on the right, each with a
    /// tooltip and its handler.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    private void InitializeComponent()
    {
      components = new Container();
      var resources = new ComponentResourceManager(typeof(GH_IconPicker));
      lblBrowse = new GH_IconLabel();
      lblIcon = new Label();
      lblVariations = new GH_IconLabel();
      ToolTip = new ToolTip(components);
      lblLibrary = new GH_IconLabel();
      SuspendLayout();

      // lblBrowse
      lblBrowse.Cursor = Cursors.Hand;
      lblBrowse.Dock = DockStyle.Right;
      lblBrowse.Image = (Image)resources.GetObject("lblBrowse.Image");
      lblBrowse.LabelIcon = Grasshopper.Resources.Res_GUI.Generic_OpenFile_24x24;
      lblBrowse.Location = new Point(252, 0);
      lblBrowse.Name = "lblBrowse";
      lblBrowse.Size = new Size(32, 32);
      lblBrowse.TabIndex = 0;
      ToolTip.SetToolTip(lblBrowse, "Browse for Icon files…");
      lblBrowse.Click += lblBrowse_Click;

      // lblIcon
      lblIcon.AllowDrop = true;
      lblIcon.Dock = DockStyle.Left;
      lblIcon.Image = Grasshopper.Resources.Res_ObjectIcons.Obj_Unknown_24x24;
      lblIcon.Location = new Point(0, 0);
      lblIcon.Name = "lblIcon";
      lblIcon.Size = new Size(32, 32);
      lblIcon.TabIndex = 1;
      ToolTip.SetToolTip(lblIcon, "The current icon image");
      lblIcon.DragOver += GH_IconPicker_DragOver;
      lblIcon.DragDrop += GH_IconPicker_DragDrop;

      // lblVariations
      lblVariations.Dock = DockStyle.Right;
      lblVariations.Image = (Image)resources.GetObject("lblVariations.Image");
      lblVariations.LabelIcon = Grasshopper.Resources.Res_GUI.Generic_Variations_24x24;
      lblVariations.Location = new Point(188, 0);
      lblVariations.Name = "lblVariations";
      lblVariations.Size = new Size(32, 32);
      lblVariations.TabIndex = 2;
      ToolTip.SetToolTip(lblVariations, "Show Icon Variations…");
      lblVariations.MouseDown += lblVariations_MouseDown;

      // ToolTip
      ToolTip.AutoPopDelay = 32000;
      ToolTip.InitialDelay = 500;
      ToolTip.ReshowDelay = 100;

      // lblLibrary
      lblLibrary.Dock = DockStyle.Right;
      lblLibrary.Image = (Image)resources.GetObject("lblLibrary.Image");
      lblLibrary.LabelIcon = Grasshopper.Resources.Res_GUI.Generic_Library_24x24;
      lblLibrary.Location = new Point(220, 0);
      lblLibrary.Name = "lblLibrary";
      lblLibrary.Size = new Size(32, 32);
      lblLibrary.TabIndex = 3;
      ToolTip.SetToolTip(lblLibrary, "Show Icon Library…");
      lblLibrary.MouseDown += lblLibrary_MouseDown;

      // GH_IconPicker
      AllowDrop = true;
      AutoScaleDimensions = new SizeF(6f, 13f);
      AutoScaleMode = AutoScaleMode.Font;
      BackColor = SystemColors.Window;
      BorderStyle = BorderStyle.Fixed3D;
      Controls.Add(lblVariations);
      Controls.Add(lblLibrary);
      Controls.Add(lblIcon);
      Controls.Add(lblBrowse);
      Name = "GH_IconPicker";
      Size = new Size(284, 32);
      ResumeLayout(false);
    }

  }

  // ReSharper disable once InconsistentNaming
  public sealed class GH_IconTable
  {
    /// <summary>
    /// Instances can't be created; the table only exists as static state.
    /// </summary>
    private GH_IconTable() { }

    /// <summary>
    /// Registers an Icon image globally. This function will ensure that identical images are only stored once.
    /// </summary>
    /// <param name="icon">Icon image to register. If the icon image is null, the Index of the Null Icon will be returned.</param>
    /// <returns></returns>
    public static int RegisterIcon(Bitmap icon)
    {
      // On the first registration, the placeholder is added. Because AddIcon is only reached after
      // this step, the placeholder gets index 0. It is not put into the hash map, so registering
      // that same bitmap later adds a second entry.
      if (_nullIndex < 0)
      {
        _nullIndex = _iconTable.Count;
        _iconTable.Add(Grasshopper.Resources.Res_ObjectIcons.Obj_Unknown_24x24);
      }
      if (icon == null) return _nullIndex;
      return AddIcon(icon);
    }
    
    /// <summary>
    /// Returns a globally registered bitmap image based on index. If the index is negative,
    /// null will be returned.
    /// </summary>
    /// <param name="index">Index of the image. The index is provided by RegisterIcon.</param>
    /// <returns></returns>
    public static Bitmap Icon(int index)
    {
      // ReSharper disable once ArrangeMethodOrOperatorBody
      if (index < 0) return null;
      // A negative index yields null, while an index at or past Count throws from the list
      // indexer.
      return _iconTable[index];
    }

    #region Private Icon Members

    /// <summary>
    /// Created on first use. If neither MD5 nor SHA-512 can be built, the field stays null and each
    /// later access tries again without messages.
    /// </summary>
    private static System.Security.Cryptography.HashAlgorithm Hasher
    {
      get
      {
        if (_hasher == null)
        {
          // Construct first MD5 hasher. The MD5 algorithm is 
          // great at comparing large memory blocks quickly.
          // Hashing errors are not at all devastating for Grasshopper.
          try
          {
            _hasher = new System.Security.Cryptography.MD5CryptoServiceProvider();
          }
          catch (Exception)
          {
            if (_showErrors) 
              Rhino.RhinoApp.WriteLine("Could not construct an MD5 hashing algorithm, " +
                "this could be due to FIPS enforcement settings");
            _hasher = null;
          }
          // Construct a replacement SHA-512 hasher. The
          // SHA-512 algorithm is slower but more error proof.
          if (_hasher == null)
          {
            try
            {
              if (_showErrors) 
                Rhino.RhinoApp.WriteLine("Switching to SHA-512 hashing...");
              _hasher = new System.Security.Cryptography.SHA512CryptoServiceProvider();
            }
            catch (Exception)
            {
              if (_showErrors)
              {
                Rhino.RhinoApp.WriteLine("Well, could not construct a SHA-512 hashing algorithm either!");
                Rhino.RhinoApp.WriteLine("I'm giving up now, Grasshopper will not run correctly...");
              }
            }
          }
        }
        // Errors are reported only during the first access; later accesses stay silent.
        _showErrors = false;
        return _hasher;
      }
    }

    /// <summary>
    /// Bitmaps with identical hashed memory blocks share one index, and the first one registered is
    /// the one kept.
    /// </summary>
    private static int AddIcon(Bitmap icon)
    {

      // First we need to copy our image data to memory.
      // ReSharper disable once RedundantNameQualifier
      var mem = new Kernel.GH_MemoryBitmap(icon);

      // Next we need to compute the hash of the block.
      var hash = Hasher.ComputeHash(mem.m_block);
      // A Guid needs exactly 16 bytes, so a 64-byte SHA-512 hash is cut down to its first 16
      // bytes.
      if (hash.Length != 16) // MD5 hashes are exactly 16 bytes long.
        Array.Resize(ref hash, 16);
      var key = new Guid(hash); // Convert the byte array to a guid.
      mem.Release(false); // Dispose of the memory block, we don't need it anymore.

      // If this Guid has already been registered, return the index
      // of the previously stored image.
      if (_hashTable.ContainsKey(key)) return _hashTable[key];

      switch (icon.PixelFormat)
      {
        case PixelFormat.Format32bppPArgb:
          _iconTable.Add(icon);
          break;
        default:
          _iconTable.Add(icon);
          break;
      }

      // The new entry was just appended, so its index is the last one, and that index is stored
      // under the key.
      var index = _iconTable.Count - 1;
      _hashTable.Add(key, index);
      return index;
    }

    /// <summary>
    /// Convert any image to a premultiplied 32bpp image.
    /// </summary>
    /// <param name="img"></param>
    /// <returns></returns>
    public static Bitmap To32BppPArgb(System.Drawing.Image img)
    {

      // Copies at the original size with nearest-neighbour sampling, so pixels are not blended.
      Bitmap output = new Bitmap(img.Width, img.Height, PixelFormat.Format32bppPArgb);
      Graphics G = Graphics.FromImage(output);
      G.InterpolationMode = InterpolationMode.NearestNeighbor;
      // SourceCopy writes alpha straight through instead of blending over the empty target.
      G.CompositingMode = CompositingMode.SourceCopy;
      G.DrawImage(img, 0, 0, img.Width, img.Height);

      return output;

    }

    /// <summary>
    /// Convert any image to a standard 32bpp image.
    /// </summary>
    /// <param name="img"></param>
    /// <returns></returns>
    public static Bitmap To32BppArgb(System.Drawing.Image img)
    {

      // Same copy as To32BppPArgb, but into the non-premultiplied format.
      Bitmap output = new Bitmap(img.Width, img.Height, PixelFormat.Format32bppArgb);
      Graphics G = Graphics.FromImage(output);
      G.InterpolationMode = InterpolationMode.NearestNeighbor;
      G.CompositingMode = CompositingMode.SourceCopy;
      G.DrawImage(img, 0, 0, img.Width, img.Height);

      return output;

    }

    /// <summary>
    /// Resize any image to the given size and pixel format.
    /// </summary>
    /// <param name="img"></param>
    /// <param name="size"></param>
    /// <param name="mode"></param>
    /// <param name="format"></param>
    /// <returns></returns>
    public static Bitmap ResizeImage(System.Drawing.Image img, Size size, InterpolationMode mode, PixelFormat format)
    {
      // Stretches the whole image into the target size, with no regard for aspect ratio.
      Bitmap output = new Bitmap(size.Width, size.Height, format);
      Graphics G = Graphics.FromImage(output);
      G.InterpolationMode = mode;
      G.DrawImage(img, 0, 0, size.Width, size.Height);
      G.Dispose();

      return output;
    }

    /// <summary>
    /// Stores the guids of all registered Icon objects.
    /// </summary>
    private static SortedDictionary<Guid, int> _hashTable = new SortedDictionary<Guid, int>();

    /// <summary>
    /// Contains all registered icon images.
    /// </summary>
    private static List<Bitmap> _iconTable = new List<Bitmap>(1000);

    /// <summary>
    /// Index of the Null Icon.
    /// </summary>
    private static int _nullIndex = -1;

    // ReSharper disable once InconsistentNaming
    private static System.Security.Cryptography.HashAlgorithm _hasher;

    /// <summary>
    /// Determines whether hasher construction problems are reported on the command line.
    /// </summary>
    private static bool _showErrors = true;

    /// <summary>
    /// Returns the number of registered IconTable entries.
    /// </summary>
    // ReSharper disable once InconsistentNaming
    public static int Count
    {
      // The null check only guards the property; the list is created when the field is
      // initialised.
      get
      {
        // ReSharper disable once ArrangeMethodOrOperatorBody
        if (_iconTable == null) return 0;
        return _iconTable.Count;
      }
    }
    #endregion
  }
}
