/*
 * Provides an Eto row with a path text box and a "…" button for choosing either a folder or a
 * file. Whether it picks a folder or a file depends only on Filter: when Filter is null or empty
 * it picks folders, otherwise files. Typing, assigning Path or changing Filter recolours the text,
 * black for acceptable and red for rejected. With RequireExisting set, the path must exist on
 * disk; without it, IsValidPath checks only the path's syntax. The browse button opens a folder,
 * open-file or save-file dialog. On OK, it writes the choice back to Path and raises PathChanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using Rhino.Runtime;
using Eto.Drawing;
using Eto.Forms;

namespace Grasshopper.GUI
{
  public class GH_FolderPathBrowser : StackLayout
  {

    #region Member Variables

    /// <summary>
    /// Null or empty means folder mode; otherwise pairs of "Name|*.ext;*.ext2" separated by '|',
    /// parsed by AddFilters.
    /// </summary>
    private string m_filter = null;
    /// <summary>
    /// Chooses between existence checks and syntax-only checks, and in file mode between the open
    /// and save dialogs.
    /// </summary>
    private bool m_requiresExisting = true;
		/// <summary>
		/// Used as the title of whichever dialog the browse button opens.
		/// </summary>
		private string m_browseText = string.Empty;

    internal TextBox txtPath;
    internal Button btnBrowse;

    #endregion

    #region Events/Handlers

    /// <summary>
    /// The second argument carries the text box contents at the moment of the change.
    /// </summary>
    public delegate void PathChangedEventHandler(GH_FolderPathBrowser sender, string nPath);
    public event PathChangedEventHandler PathChanged;

    #endregion

    #region Properties

    public string Path
    {
      get
      {
        return this.txtPath.Text;
      }
      set
      {
        this.txtPath.Text = value;
        ReevaluateValidity();
      }
    }
    public string BrowseText
    {
      get
      {
				return m_browseText;
      }
      set
      {
        m_browseText = value;
      }
    }
    public string Filter
    {
      get
      {
        return m_filter;
      }
      set
      {
        m_filter = value;
        ReevaluateValidity();
      }
    }
    public bool RequireExisting
    {
      get
      {
        return m_requiresExisting;
      }
      set
      {
        m_requiresExisting = value;
      }
    }

    public bool IsFolderBrowser
    {
      get
      {
        return string.IsNullOrEmpty(m_filter);
      }
    }
    public bool IsFileBrowser
    {
      get
      {
        return !IsFolderBrowser;
      }
    }
    #endregion


    /// <summary>
    /// The enabled handler is attached before the children exist, so anything raising
    /// EnabledChanged during construction would find txtPath still null.
    /// </summary>
    public GH_FolderPathBrowser() : base()
    {
      this.EnabledChanged += GH_FolderPathBrowser_EnabledChanged;
      InitializeComponent();
    }

    /// <summary>
    /// The text box is added with expand set so it takes the spare width, and clearing MinimumSize
    /// lets the button shrink to the ellipsis.
    /// </summary>
    private void InitializeComponent()
    {
      this.Orientation = Orientation.Horizontal;
      this.txtPath = new TextBox();
      this.txtPath.TextChanged += txtPath_TextChanged;
      this.txtPath.KeyDown += txtPath_KeyDown;
      this.btnBrowse = new Button();
      this.btnBrowse.Click += btnBrowse_Click;
      this.btnBrowse.Text = "…";
      this.btnBrowse.MinimumSize = Size.Empty;
      this.VerticalContentAlignment = VerticalAlignment.Center;
      this.Items.Add(new StackLayoutItem(this.txtPath, true));
      this.Items.Add(this.btnBrowse);
    }

    void txtPath_TextChanged(object sender, EventArgs e)
    {
      ReevaluateValidity();
      if (PathChanged != null) PathChanged(this, this.txtPath.Text);
    }

    void txtPath_KeyDown(object sender, KeyEventArgs e)
    {
    }

    /// <summary>
    /// RequireExisting off: a folder path must pass IsValidPath, and a file path only needs its
    /// directory part to pass, with any exception from GetDirectoryName counting as invalid.
    /// RequireExisting on: the folder or file must exist on disk.
    /// </summary>
    private void ReevaluateValidity()
    {
      if (RequireExisting == false && this.IsFolderBrowser)
      {
        if (IsValidPath(this.txtPath.Text))
          this.txtPath.TextColor = SystemColors.ControlText;
        else
          this.txtPath.TextColor = Colors.Red;
      }
      else if (RequireExisting == false && this.IsFileBrowser)
      {
        try
        {
          string dirname = System.IO.Path.GetDirectoryName(this.txtPath.Text);
          if (IsValidPath(dirname))
            this.txtPath.TextColor = SystemColors.ControlText;
          else
            this.txtPath.TextColor = Colors.Red;
        }
        catch (Exception)
        {
          this.txtPath.TextColor = Colors.Red;
        }
      }
      else if (this.IsFolderBrowser)
      {
        if (Directory.Exists(this.txtPath.Text))
          this.txtPath.TextColor = SystemColors.ControlText;
        else
          this.txtPath.TextColor = Colors.Red;
      }
      else if (this.IsFileBrowser)
      {
        if (File.Exists(this.txtPath.Text))
          this.txtPath.TextColor = SystemColors.ControlText;
        else
          this.txtPath.TextColor = Colors.Red;
      }
    }
    private void btnBrowse_Click(object sender, EventArgs e)
    {
      if (IsFolderBrowser)
      {
        // Browsing is routed by mode, and PathChanged is raised here only when the dialog returned
        // OK.
        if (BrowseForFolder()) if (PathChanged != null) PathChanged(this, this.txtPath.Text);
      }
      else
      {
        if (BrowseForFile()) if (PathChanged != null) PathChanged(this, this.txtPath.Text);
      }
    }
    private bool BrowseForFolder()
    {
      var x = new SelectFolderDialog();
      x.Title = m_browseText;
      try
      {
        // The current text seeds the dialog only if it names an existing directory; a malformed
        // path that throws is ignored, so the dialog opens at its default.
        if (Directory.Exists(this.Path))
          x.Directory = this.Path;
      }
      catch (Exception) { }


      // Only on Windows is this control passed as the dialog owner; elsewhere the dialog is shown
      // without a parent.
      if (x.ShowDialog(HostUtils.RunningOnWindows ? this : null) == DialogResult.Ok)
      {
        this.Path = x.Directory;
        if (PathChanged != null) PathChanged(this, this.Path);
        return true;
      }
      else
        return false;

    }

    /// <summary>
    /// Entries are taken two at a time, and a trailing unpaired name is skipped because the loop
    /// stops at Length - 1. Example: "Text|*.txt;*.csv" gives a filter named "Text" with extensions
    /// ".txt" and ".csv", since leading asterisks are trimmed.
    /// </summary>
    private void AddFilters(ICollection<FileFilter> filterCollection)
    {
      var filters = this.Filter.Split(new[] { '|' });
      for (int i = 0; i < filters.Length - 1; i += 2)
      {
        var name = filters[i];
        var extensions = filters[i + 1].Split(new[] { ';' });
        var filter = new FileFilter()
        {
          Name = name,
          Extensions = extensions.Select(r => r.TrimStart(new[] { '*' })).ToArray()
        };
        filterCollection.Add(filter);
      }

    }

    private bool OpenFile(string filter, string file)
    {
      var x = new OpenFileDialog();
      x.Title = this.BrowseText;
      AddFilters(x.Filters);
      try
      {
        if (File.Exists(this.Path))
          x.FileName = this.Path;
      }
      catch (Exception) { }

      if (x.ShowDialog(HostUtils.RunningOnWindows ? this : null) == DialogResult.Ok)
      {
        this.Path = x.FileName;
        if (PathChanged != null) PathChanged(this, this.Path);
        return true;
      }
      else
        return false;
    }

    private bool SaveFile(string filter, string file)
    {
      var x = new SaveFileDialog();
      x.Title = this.BrowseText;
      AddFilters(x.Filters);
      try
      {
        if (File.Exists(this.Path))
          x.FileName = this.Path;
      }
      catch (Exception) { }

      if (x.ShowDialog(HostUtils.RunningOnWindows ? this : null) == DialogResult.Ok)
      {
        this.Path = x.FileName;
        if (PathChanged != null) PathChanged(this, this.Path);
        return true;
      }
      else
        return false;
    }

    /// <summary>
    /// An existing file is required for an open dialog; otherwise a save dialog allows naming a
    /// file that does not exist yet.
    /// </summary>
    private bool BrowseForFile()
    {
      if (RequireExisting)
        return OpenFile(Filter, this.Path);
      else
        return SaveFile(Filter, this.Path);
    }

    /// <summary>
    /// Disabling makes the text read-only rather than disabling the box, and the browse button
    /// follows the control's enabled state.
    /// </summary>
    private void GH_FolderPathBrowser_EnabledChanged(object sender, EventArgs e)
    {
      if (this.Enabled)
        txtPath.ReadOnly = false;
      else
        txtPath.ReadOnly = true;

      this.btnBrowse.Enabled = this.Enabled;
    }
    private void GH_FolderPathBrowser_BackColorChanged(object sender, EventArgs e)
    {

    }
    /// <summary>
    /// On macOS the only check is that GetDirectoryName returns something. For example, "/Users/a"
    /// gives "/Users" and passes, while "a" gives an empty string and fails. Elsewhere a regular
    /// expression checks Windows-style syntax, and any exception, such as from a null input,
    /// returns false.
    /// </summary>
    public static bool IsValidPath(string pathString)
    {
      if (HostUtils.RunningOnOSX)
      {
        try
        {
          return !string.IsNullOrEmpty(System.IO.Path.GetDirectoryName(pathString));
        }
        catch
        {
          return false;
        }
      }
      else
      {
        try
        {
          if (System.IO.Path.GetPathRoot(pathString).Length >= 248) // max Length for being able to create dirs on disk
            return false;

          // Accepts an optional drive letter or backslash root, then backslash-separated segments
          // that are ".", ".." or names free of \ / : * ? " | < >. Each name must not start or end
          // with a dot or a space.
          var pattern = @"^(([a-zA-Z]:|\\)\\)?(((\.)|(\.\.)|([^\\/:\*\?""\|<>\. ](([^\\/:\*\?""\|<>\. ])|([^\\/:\*\?""\|<>]*[^\\/:\*\?""\|<>\. ]))?))\\)*[^\\/:\*\?""\|<>\. ](([^\\/:\*\?""\|<>\. ])|([^\\/:\*\?""\|<>]*[^\\/:\*\?""\|<>\. ]))?$";
          var r = new System.Text.RegularExpressions.Regex(pattern);

          return r.IsMatch(pathString);
        }
        catch (Exception)
        {
          return false;
        }
      }
    }
  }
}
