/*
 * Shows two file panels side by side under an info label and lets the user either load one of two
 * conflicting files or delete one, which means loading the other. Each panel's load and delete
 * events are wired through the FileA and FileB property setters, and every handler sets the load
 * code before closing the dialog with true. LoadFileCode then reports the choice: 1 loads A, 2
 * loads B, and 0 means the dialog closed without a panel button.
 */
using Eto.Drawing;

namespace Grasshopper.GUI
{
  public class GH_ExternalFileConflictDialog : Eto.Forms.Dialog<bool>
  {
    /// <summary>
    /// The load choice returned by LoadFileCode; it stays 0 until one of the four panel handlers
    /// runs.
    /// </summary>
    int m_loadFile;
    internal GH_VerticalSeparator Separator;
    internal Eto.Forms.Label InfoLabel;
    private GH_ExternalFilePanel m_fileA;
    private GH_ExternalFilePanel m_fileB;

    public GH_ExternalFileConflictDialog()
    {
      InitializeComponent();
    }
    public string FilePathA
    {
      get { return FileA.File; }
      set { FileA.File = value; }
    }
    public string FilePathB
    {
      get { return FileB.File; }
      set { FileB.File = value; }
    }
    public int LoadFileCode { get { return m_loadFile; } }

    private void FileA_FileDeleteClicked()
    {
      // Deleting A leaves B as the file to load, hence 2. The code is set before the delete, so it
      // holds even if deleting fails, because ProperDeleteFile reports its own exceptions.
      m_loadFile = 2;
      ProperDeleteFile(FilePathA);
      Close(true);
    }
    private void FileB_FileDeleteClicked()
    {
      // Mirror of the A case: deleting B leaves A to load, hence 1.
      m_loadFile = 1;
      ProperDeleteFile(FilePathB);
      Close(true);
    }

    private void FileA_FileLoadClicked()
    {
      m_loadFile = 1;
      Close(true);
    }
    private void FileB_FileLoadClicked()
    {
      m_loadFile = 2;
      Close(true);
    }

    /// <summary>
    /// Recycles the file, or the whole containing folder when Directory.GetFiles and GetDirectories
    /// both report that folder empty. Any exception, such as a missing directory, goes to the
    /// host's exception report instead of propagating, so the calling handler still closes the
    /// dialog.
    /// </summary>
    private void ProperDeleteFile(string file)
    {
      try
      {
        var info = new System.IO.FileInfo(file);
        string path = info.DirectoryName;
        string[] files = System.IO.Directory.GetFiles(path);
        string[] folders = System.IO.Directory.GetDirectories(path);

        if (files.Length == 0 && folders.Length == 0)
        {
          PlatformHelpers.RecycleDirectory(path);
        }
        else
        {
          PlatformHelpers.RecycleFile(file);
        }
      }
      catch (System.Exception ex)
      {
        Rhino.Runtime.HostUtils.ExceptionReport(ex);
      }
    }

    /// <summary>
    /// Moves files to the OSX 'trash' - without further fanfare. 
    /// Will return FALSE if the item(s) could not be moved.
    /// </summary>
    private bool TrashItemMac(string item)
    {
      // Calls NSFileManager's trashItemAtURL:resultingItemURL:error: by a raw message send, and
      // returns false when the running system's file manager doesn't respond to that selector.
      var sel = new MonoMac.ObjCRuntime.Selector("trashItemAtURL:resultingItemURL:error:");
      if (MonoMac.Foundation.NSFileManager.DefaultManager.RespondsToSelector(sel))
      {
        var url = MonoMac.Foundation.NSUrl.FromFilename(item);
        // Native slot for the NSError out-parameter. It is zeroed first, so if nothing is written
        // the read-back gives a null object and the method returns true. The slot is freed before
        // returning.
        var errorPtr = System.Runtime.InteropServices.Marshal.AllocHGlobal(System.IntPtr.Size);
        System.Runtime.InteropServices.Marshal.WriteIntPtr(errorPtr, System.IntPtr.Zero);
        // The resulting-URL argument is passed as zero, and success is judged from the error slot
        // rather than from the call's bool result.
        MonoMac.ObjCRuntime.Messaging.bool_objc_msgSend_IntPtr_IntPtr_IntPtr(MonoMac.Foundation.NSFileManager.DefaultManager.Handle, sel.Handle, url.Handle, System.IntPtr.Zero, errorPtr);
        var error = MonoMac.ObjCRuntime.Runtime.GetNSObject<MonoMac.Foundation.NSError>(System.Runtime.InteropServices.Marshal.ReadIntPtr(errorPtr));
        System.Runtime.InteropServices.Marshal.FreeHGlobal(errorPtr);
        return (error == null);
      }
      return false;
    }

    /// <summary>
    /// Builds the layout: the info label on top, then a row of panel A, the separator and panel B,
    /// with both panel cells set to stretch. Assigning FileA and FileB here goes through the
    /// property setters, which attach the event handlers.
    /// </summary>
    private void InitializeComponent()
    {
      Separator = new GH_VerticalSeparator();
      FileA = new GH_ExternalFilePanel();
      FileB = new GH_ExternalFilePanel();
      InfoLabel = new Eto.Forms.Label();

      Separator.Size = new System.Drawing.Size(20, 168);

      FileA.Dock = System.Windows.Forms.DockStyle.Fill;
      FileA.File = string.Empty;
      FileA.Location = new System.Drawing.Point(0, 0);
      FileA.Margin = new System.Windows.Forms.Padding(0);
      FileA.Name = "FileA";
      FileA.Size = new System.Drawing.Size(254, 168);
      FileA.TabIndex = 1;

      FileB.Dock = System.Windows.Forms.DockStyle.Fill;
      FileB.File = string.Empty;
      FileB.Location = new System.Drawing.Point(274, 0);
      FileB.Margin = new System.Windows.Forms.Padding(0);
      FileB.Name = "FileB";
      FileB.Size = new System.Drawing.Size(254, 168);
      FileB.TabIndex = 2;

      InfoLabel.Size = new Size(528, 92);
      InfoLabel.Text = "<info></info>";
      InfoLabel.VerticalAlignment = Eto.Forms.VerticalAlignment.Top;

      Content = new Eto.Forms.TableLayout
      {
        Rows =
        {
          InfoLabel,
          Eto.Forms.TableLayout.Horizontal(2,
            new Eto.Forms.TableCell(FileA.ToEto(), true),
            Separator.ToEto(),
            new Eto.Forms.TableCell(FileB.ToEto(), true))
        }
      };
      MinimumSize = new Size(420, 300);
      Padding = 3;
      Title = "File Conflict";
    }

    internal GH_ExternalFilePanel FileA
    {
      get { return m_fileA; }
      // Detaches the handlers from the outgoing panel before attaching them to the new one. This
      // way a replaced panel can no longer close this dialog, and reassigning the same panel
      // doesn't subscribe it twice.
      set
      {
        if (m_fileA != null)
        {
          m_fileA.FileDeleteClicked -= FileA_FileDeleteClicked;
          m_fileA.FileLoadClicked -= FileA_FileLoadClicked;
        }
        m_fileA = value;
        if (m_fileA != null)
        {
          m_fileA.FileDeleteClicked += FileA_FileDeleteClicked;
          m_fileA.FileLoadClicked += FileA_FileLoadClicked;
        }
      }
    }
    internal GH_ExternalFilePanel FileB
    {
      get { return m_fileB; }
      set
      {
        if (m_fileB != null)
        {
          m_fileB.FileDeleteClicked -= FileB_FileDeleteClicked;
          m_fileB.FileLoadClicked -= FileB_FileLoadClicked;
        }
        m_fileB = value;
        if (m_fileB != null)
        {
          m_fileB.FileDeleteClicked += FileB_FileDeleteClicked;
          m_fileB.FileLoadClicked += FileB_FileLoadClicked;
        }
      }
    }
  }
}
