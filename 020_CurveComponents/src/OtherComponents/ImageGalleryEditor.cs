using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace OtherComponents
{
  /// <summary>
  /// Dialog that edits the contents of an Image Gallery: remote image addresses (one per line),
  /// local images held in the file, the cycle delay and the order and sources used.
  /// The gallery fills it before ShowDialog and reads it back when the dialog closes with OK.
  /// </summary>
  public class ImageGalleryEditor : Form
  {
    private readonly TextBox m_urlBox;
    private readonly ListBox m_imageList;
    private readonly NumericUpDown m_delayBox;
    private readonly CheckBox m_randomBox;
    private readonly CheckBox m_localBox;
    private readonly CheckBox m_remoteBox;
    private readonly List<Bitmap> m_images = new List<Bitmap>();

    public ImageGalleryEditor()
    {
      Text = "Image Gallery";
      FormBorderStyle = FormBorderStyle.SizableToolWindow;
      // Nothing here centres the form; it opens at whatever Location is set before it is shown.
      StartPosition = FormStartPosition.Manual;
      ShowInTaskbar = false;
      Size = new Size(420, 420);

      // No wrapping, so each long address shows on one line.
      m_urlBox = new TextBox { Multiline = true, ScrollBars = ScrollBars.Both, WordWrap = false, Dock = DockStyle.Fill };
      m_imageList = new ListBox { Dock = DockStyle.Fill };

      Button add = new Button { Text = "Add images...", Dock = DockStyle.Left, Width = 100 };
      add.Click += (s, e) => AddImageFiles();
      Button remove = new Button { Text = "Remove", Dock = DockStyle.Left, Width = 80 };
      remove.Click += (s, e) => RemoveSelectedImage();
      Panel imageButtons = new Panel { Dock = DockStyle.Bottom, Height = 26 };
      // Docked controls lay out from the last one added, so "Add images..." sits leftmost with
      // "Remove" beside it.
      imageButtons.Controls.Add(remove);
      imageButtons.Controls.Add(add);

      GroupBox urls = new GroupBox { Text = "Remote images (one address per line)", Dock = DockStyle.Fill };
      urls.Controls.Add(m_urlBox);
      GroupBox images = new GroupBox { Text = "Local images", Dock = DockStyle.Bottom, Height = 140 };
      images.Controls.Add(m_imageList);
      images.Controls.Add(imageButtons);

      // The delay is in whole seconds, at least one.
      m_delayBox = new NumericUpDown { Minimum = 1, Maximum = 86400, Value = 30, Dock = DockStyle.Left, Width = 80 };
      Label delayLabel = new Label { Text = "Cycle delay (s)", Dock = DockStyle.Left, Width = 90, TextAlign = ContentAlignment.MiddleLeft };
      m_randomBox = new CheckBox { Text = "Random order", Dock = DockStyle.Left, Width = 100 };
      m_localBox = new CheckBox { Text = "Local", Dock = DockStyle.Left, Width = 60, Checked = true };
      m_remoteBox = new CheckBox { Text = "Remote", Dock = DockStyle.Left, Width = 70, Checked = true };
      Panel options = new Panel { Dock = DockStyle.Bottom, Height = 26 };
      options.Controls.Add(m_remoteBox);
      options.Controls.Add(m_localBox);
      options.Controls.Add(m_randomBox);
      options.Controls.Add(m_delayBox);
      options.Controls.Add(delayLabel);

      Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Right, Width = 80 };
      Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Dock = DockStyle.Right, Width = 80 };
      Panel buttons = new Panel { Dock = DockStyle.Bottom, Height = 28 };
      buttons.Controls.Add(ok);
      buttons.Controls.Add(cancel);
      AcceptButton = ok;
      CancelButton = cancel;

      // The same rule puts the OK and Cancel strip at the very bottom, options above it, local
      // images above those, and leaves the address box, added first, to fill the rest.
      Controls.Add(urls);
      Controls.Add(images);
      Controls.Add(options);
      Controls.Add(buttons);
    }

    public void SetUrls(string[] urls)
    {
      // A null array clears the box.
      m_urlBox.Lines = urls ?? new string[0];
    }

    /// <summary>
    /// Returns the non-empty lines of the address box, trimmed.
    /// </summary>
    public string[] GetUrls()
    {
      // Blank lines are dropped; duplicates are kept in order.
      List<string> urls = new List<string>();
      foreach (string line in m_urlBox.Lines)
      {
        string url = line.Trim();
        if (url.Length > 0)
          urls.Add(url);
      }
      return urls.ToArray();
    }

    public void SetImages(Bitmap[] images)
    {
      // The editor holds the caller's bitmaps themselves and never disposes them, here or on
      // removal.
      m_images.Clear();
      m_imageList.Items.Clear();
      if (images == null)
        return;
      foreach (Bitmap image in images)
        AddImage(image, null);
    }

    public Bitmap[] GetImages()
    {
      // A new array, but the same bitmap objects.
      return m_images.ToArray();
    }

    public int CycleDelay
    {
      get { return Convert.ToInt32(m_delayBox.Value); }
      // Clamped so the control never rejects the value: 0 becomes 1, 100000 becomes 86400.
      set { m_delayBox.Value = Math.Max(m_delayBox.Minimum, Math.Min(m_delayBox.Maximum, value)); }
    }

    public bool RandomizeOrder
    {
      get { return m_randomBox.Checked; }
      set { m_randomBox.Checked = value; }
    }

    public bool UseLocalImages
    {
      get { return m_localBox.Checked; }
      set { m_localBox.Checked = value; }
    }

    public bool UseRemoteImages
    {
      get { return m_remoteBox.Checked; }
      set { m_remoteBox.Checked = value; }
    }

    private void AddImage(Bitmap image, string name)
    {
      if (image == null)
        return;
      m_images.Add(image);
      // The default name counts the image just added, so the first is "Image 1"; numbers are not
      // reassigned after removals.
      m_imageList.Items.Add(string.Format("{0} ({1}x{2})", name ?? "Image " + m_images.Count, image.Width, image.Height));
    }

    private void AddImageFiles()
    {
      using (OpenFileDialog dialog = new OpenFileDialog())
      {
        dialog.Multiselect = true;
        dialog.Filter = "Images|*.png;*.jpg;*.jpeg;*.bmp;*.gif;*.tif;*.tiff|All files|*.*";
        if (dialog.ShowDialog(this) != DialogResult.OK)
          return;
        foreach (string file in dialog.FileNames)
        {
          try
          {
            // The file is copied into memory so it is not kept locked.
            using (Image loaded = Image.FromFile(file))
              AddImage(new Bitmap(loaded), System.IO.Path.GetFileName(file));
          }
          catch (Exception ex)
          {
            // One unreadable file is reported and the rest still load.
            MessageBox.Show(this, ex.Message, "Image could not be read");
          }
        }
      }
    }

    private void RemoveSelectedImage()
    {
      // m_images and the list rows share indexes; every change touches both so they stay in step.
      int index = m_imageList.SelectedIndex;
      if (index < 0)
        return;
      m_images.RemoveAt(index);
      m_imageList.Items.RemoveAt(index);
    }
  }
}
