/*
 * Reports Grasshopper's version, a build date derived from the executing assembly's version
 * number, and the lines of a version history file that SyncVersionHistoryData fetches through the
 * external downloader.
 */
namespace Grasshopper
{
  using System;
  using System.Reflection;
  using System.IO;

  using Grasshopper.Kernel;
  using Grasshopper.GUI;
  using Grasshopper.GUI.Canvas;
  using Rhino;
  using Rhino.Geometry;
  using Rhino.Runtime.InProcess;
  using Rhino.DocObjects;

  using Grasshopper.GUI.HTML;

  using System.Text;

  public sealed class Versioning
  {
    private Versioning()
    {
    }

    public static GH_IO.Types.GH_Version Version
    {
      // A fixed value, created anew on each read.
      get { return new GH_IO.Types.GH_Version(0, 9, 80); }
    }

    public static string VersionString
    {
      get { return Version.ToString(); }
    }

    public static string BuildDate
    {
      get
      {
        Version v = Assembly.GetExecutingAssembly().GetName().Version;
        GH_IO.VersionNumber vn = new GH_IO.VersionNumber(v);

        return vn.Time.ToLongDateString() + " " + vn.Time.ToShortTimeString();
      }
    }

    public static void SyncVersionHistoryData()
    {
      // The download runs silently and is not awaited, so the file may not be updated when this
      // returns.
      Utility.InvokeDownloader(Folders.VersionHistoryUrl, Folders.VersionHistoryFile, true);
    }
    public static string[] VersionHistoryData()
    {
      // A missing, empty or unreadable file gives null.
      try
      {
        byte[] data = File.ReadAllBytes(Folders.VersionHistoryFile);
        if (data == null)
          return null;

        if (data.Length == 0)
          return null;

        Encoding e = Encoding.UTF8;
        string text = e.GetString(data);
        // Splits on each newline character separately, so a two-character newline leaves an empty
        // entry between lines.
        return text.Split(Environment.NewLine.ToCharArray());
      }
      catch(Exception)
      {
        return null;
      }
    }
  }
}
