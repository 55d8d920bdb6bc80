/*
 * Fills a small tool window with live process and cache figures. The constructor hooks Load before
 * the controls are built; on load and on each tick of the designer's enabled timer, UpdateInfo
 * reads process values from GH_Process and counts from the shared Instances servers and writes
 * them into the value labels. Process and cache figures are read in separate try blocks, so a
 * failure in one leaves the other section updated. FormatBytes turns the private-bytes count into
 * readable text.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows.Forms;

using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;

namespace Grasshopper.Kernel
{
  /// <summary>
  /// Window showing process and cache information.
  /// </summary>
  [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling",
    Justification = "Designer code.")]
  public partial class GH_ProcessForm : Form
  {
    /// <summary>
    /// Initializes a new instance of the Grasshopper.Kernel#GH_ProcessForm class.
    /// </summary>
    public GH_ProcessForm()
    {
      Load += new EventHandler(GH_ProcessForm_Load);

      // This call is required by the Windows Form Designer.
      InitializeComponent();
    }
    private void GH_ProcessForm_Load(object sender, EventArgs e)
    {
      // The text-rendering fix runs before the first fill, so the initial values are drawn with
      // the adjusted setting.
      GH_WindowsControlUtil.FixTextRenderingDefault(Controls);
      UpdateInfo();
    }
    private void tmrUpdate_Tick(object sender, EventArgs e)
    {
      UpdateInfo();
    }

    private void UpdateInfo()
    {
      try
      {
        // 8 * IntPtr.Size gives the pointer width in bits, for example 8 bytes gives "64 bit" and
        // 4 bytes gives "32 bit".
        _handle.Text = string.Format("{0} ({1} bit)", GH_Process.Handle, 8 * IntPtr.Size);
        _name.Text = GH_Process.Name;
        _privatebytes.Text = FormatBytes(GH_Process.PrivateBytes);
        _handlecount.Text = GH_Process.HandleCount.ToString();
      }
      catch (Exception)
      {
        // Turning the timer off stops every later refresh, the cache section included, so this
        // section is not retried and does not fail on every tick.
        tmrUpdate.Enabled = false;
        _handle.Text = "...";
        _name.Text = "...";
        _privatebytes.Text = "...";
        _handlecount.Text = "...";
      }
      try
      {
        if (!Instances.IsComponentServer)
        {
          _components.Text = "none";
        }
        else
        {
          _components.Text = Instances.ComponentServer.ObjectProxies.Count.ToString();
        }
        // An empty icon table shows "none" rather than "0", matching how absent servers are shown.
        if (GH_IconTable.Count == 0)
        {
          _icons.Text = "none";
        }
        else
        {
          _icons.Text = GH_IconTable.Count.ToString();
        }
        if (Instances.Settings == null)
        {
          _settings.Text = "none";
        }
        else
        {
          _settings.Text = Instances.Settings.Count.ToString();
        }
        if (!Instances.IsCursorServer)
        {
          _cursors.Text = "none";
        }
        else
        {
          _cursors.Text = Instances.CursorServer.Count.ToString();
        }

        _documents.Text = Instances.DocumentServer.DocumentCount.ToString();
        if (!Instances.IsMruServer)
        {
          _mrufiles.Text = "none";
        }
        else
        {
          _mrufiles.Text = Instances.MruServer.RecordCount.ToString();
        }
        // The reference count needs both an active canvas and a document loaded in it; otherwise
        // it shows "none".
        if (!(Instances.ActiveCanvas == null))
        {
          GH_Document doc = Instances.ActiveCanvas.Document;
          if (!(doc == null))
          {
            _idrefcount.Text = doc.EventServer.GuidTableRefCount.ToString();
          }
          else
          {
            _idrefcount.Text = "none";
          }
        }
        else
        {
          _idrefcount.Text = "none";
        }
      }
      catch (Exception)
      {
        // The timer stays enabled here, so the cache figures are read again on the next tick.
        _components.Text = "...";
        _icons.Text = "...";
        _settings.Text = "...";
        _cursors.Text = "...";
        _documents.Text = "...";
        _mrufiles.Text = "...";
      }
    }
    /// <summary>
    /// FormatBytes over given bytes size
    /// </summary>
    /// <param name="B">Bytes</param>
    /// <returns>string of formated bytes</returns>
    public static string FormatBytes(long B)
    {
      // Each unit is used once the value reaches that unit, for example 1572864 gives "1.50MB" and
      // 1023 gives "1023 bytes"; the decimal separator follows the current culture.
      if (B >= bytes_per_gigabyte)
      {
        return string.Format("{0:0.00}GB", B / (double)bytes_per_gigabyte);
      }
      else if (B >= bytes_per_megabyte)
      {
        return string.Format("{0:0.00}MB", B / (double)bytes_per_megabyte);
      }
      else if (B >= bytes_per_kilobyte)
      {
        return string.Format("{0:0.00}kB", B / (double)bytes_per_kilobyte);
      }
      else
      {
        return string.Format("{0} bytes", B);
      }
    }
  }
}
