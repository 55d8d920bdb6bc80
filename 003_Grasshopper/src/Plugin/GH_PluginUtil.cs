/*
 * Static helpers that start up, shut down and persist Grasshopper inside Rhino, plus Win32 calls
 * aimed at Rhino's main window. LoadGrasshopper sets process-wide state and registers the remote
 * control panel with the plugin found by its id. UnloadGrasshopper releases resources, offers to
 * save modified documents, closes the editor and canvas, deletes autosave files and empties the
 * document server, in that order. SaveSettings writes each kind of stored data on its own. A
 * private routine turns a semicolon-delimited text file into a merged, deduplicated file sorted by
 * key.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
using System.Runtime.InteropServices;

using Microsoft.VisualBasic.FileIO;

using Rhino;
using Rhino.Runtime;
using Rhino.PlugIns;
using Rhino.UI;
using Rhino.UI.Controls;

using System.Windows.Forms;

using System.Xml.Serialization;

using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.GUI;
using Grasshopper.GUI.Base;
using Grasshopper.GUI.Canvas;
using Grasshopper.GUI.Script;
using Grasshopper.GUI.HTML;
using Grasshopper.GUI.RemotePanel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Special;
using Grasshopper.Resources;

using Grasshopper.Documentation;

namespace Grasshopper.Plugin
{
  /// <summary> 
  /// Useful methods for working with Grasshopper plugins.
  /// </summary>
  public sealed class GH_PluginUtil
  {
    /// <summary>
    /// Win32 entry points from user32; the helpers below call them only with Rhino's main window
    /// handle.
    /// </summary>
    [DllImport("user32.dll")]
    public static extern void SetFocus(IntPtr hWnd);
    [DllImport("user32.dll")]
    public static extern bool BringWindowToTop(IntPtr hWnd);
    [DllImport("user32.dll")]
    public static extern IntPtr SendMessage(IntPtr hWnd, Int32 msg, Int32 wParam, IntPtr lParam);

    /// <summary>
    /// Standard Win32 WM_CHAR message id; sent with SendMessage, the window receives wParam as a
    /// character code.
    /// </summary>
    private const Int32 WM_CHAR = 0x0102;

    #region basics
    private GH_PluginUtil()
    {
      //No instances
    }
    /// <summary>
    /// Returns false only when the Grasshopper plugin cannot be found by its id; the culture, skin
    /// and canvas steps have already run by then, but no panel is registered. The message argument
    /// is never written.
    /// </summary>
    public static bool LoadGrasshopper(ref string message)
    {
      #region rhino alerts
      Rhino.Runtime.HostUtils.DisplayOleAlerts(false);
      #endregion

      #region set invariant culture
      Instances.EnforceInvariantCulture();
      #endregion

      #region load editor skin
			GH_Skin.LoadSkin();
      #endregion

      #region app settings
      GH_Canvas.DisplayVoronoiWarning = true;
      #endregion

      #region register control panel
      var plugIn = Rhino.PlugIns.PlugIn.Find(Grasshopper.Instances.GrasshopperPluginId);
      if (plugIn == null)
      {
        return false;
      }
      Rhino.UI.Panels.RegisterPanel(plugIn, typeof(Grasshopper.GUI.RemotePanel.RemoteControlPanel), "Grasshopper", Grasshopper.Resources.Res_GUI.GrasshopperRemotePanel_16x16);

      #endregion

      return true;
    }
    /// <summary>
    /// Always returns true. The save dialog comes before autosave files are deleted, so the user
    /// can save before those copies disappear.
    /// </summary>
    public static bool UnloadGrasshopper()
    {
      #region release resources

      GH_Timer.DestroyBlockIcon();
      GC.Collect();
      // On Mono it waits for pending finalizers; on other runtimes it waits on the full-collection
      // approach and completion calls instead.
      if (Rhino.Runtime.HostUtils.RunningInMono)
        GC.WaitForPendingFinalizers();
      else
      {
        GC.WaitForFullGCApproach();
        GC.WaitForFullGCComplete();
      }

      #endregion

      #region save documents and close canvas

      // The dialog is shown only when at least one document is modified, but it receives every
      // document. It is modal, so the teardown waits until the user is done.
      if (Instances.DocumentServer.ModifiedDocumentCount > 0)
      {
        GH_MultiDocSave dialog = new GH_MultiDocSave();
        for (int i = 0; i <= Instances.DocumentServer.DocumentCount - 1; i++)
        {
          dialog.AddDocument(Instances.DocumentServer[i]);
        }
        GH_EtoUtil.CenterFormOnScreen(dialog, true);
        dialog.ShowModal();
      }

      // Calls the editor's closing handler directly, as if its owner were closing, with cancel set
      // to false.
      if (Grasshopper.Instances.DocumentEditor != null)
      { Grasshopper.Instances.DocumentEditor.DocumentEditorFormClosing(Grasshopper.Instances.DocumentEditor, new System.Windows.Forms.FormClosingEventArgs(System.Windows.Forms.CloseReason.FormOwnerClosing, false)); } 
      // Detaches the canvas from its document before the server's documents are removed further
      // down.
      if (Grasshopper.Instances.ActiveCanvas != null)
      { Grasshopper.Instances.ActiveCanvas.Document = null; }

      for (int i = 0; i <= Instances.DocumentServer.DocumentCount - 1; i++)
      {
        Instances.DocumentServer[i].DestroyAutoSaveFiles();
      }

      #endregion

      #region close down the document server

      Grasshopper.Instances.DocumentServer.RemoveAllDocuments();

      #endregion

      return true;
    }
    /// <summary>
    /// Each step has its own try with an empty catch, so one failure neither stops the later writes
    /// nor reaches the caller. The order is dialog positions, settings, skin, recent-file list,
    /// Markov chain, then closing the debug log.
    /// </summary>
    public static void SaveSettings()
    {
      try
      {
        if (Instances.DocumentEditor != null)
        {
          Instances.DocumentEditor.StoreDialogPositionData();
        }
      }
      catch (Exception)
      {
      }

      try
      {
        Instances.Settings.WritePersistentSettings();
      }
      catch (Exception)
      {
      }

      try
      {
        Grasshopper.GUI.Canvas.GH_Skin.SaveSkin();
      }
      catch (Exception)
      {
      }

      try
      {
        // The recent-file list and the Markov chain are written only when their Is… flags report
        // that they exist.
        if (Instances.IsMruServer)
        {
          Grasshopper.Instances.MruServer.WriteList();
        }
      }
      catch (Exception)
      {
      }

      try
      {
        if (Instances.IsMarkovChain)
        {
          Grasshopper.Instances.MarkovChain.WriteToDisc();
        }
      }
      catch (Exception)
      {
      }

      try
      {
        Grasshopper.Tracing.CloseDebugLog();
      }
      catch (Exception)
      {
      }
    }
    #endregion

    #region win32 magic
    /// <summary>
    /// Each window helper returns quietly when Rhino has no main window handle, which is zero.
    /// </summary>
    public static void FocusOnRhino()
    {
      IntPtr hWnd = Rhino.RhinoApp.MainWindowHandle();
      if (hWnd == IntPtr.Zero)
      {
        return;
      }
      SetFocus(hWnd);
    }
    /// <summary>
    /// Raises Rhino's window first, then gives it keyboard focus.
    /// </summary>
    public static void BringRhinoToTop()
    {
      IntPtr hWnd = Rhino.RhinoApp.MainWindowHandle();
      if (hWnd == IntPtr.Zero)
      {
        return;
      }
      BringWindowToTop(hWnd);
      SetFocus(hWnd);
    }
    public static void SendKeyCodeToRhino(int key)
    {
      IntPtr hWnd = Rhino.RhinoApp.MainWindowHandle();
      if (hWnd == IntPtr.Zero)
      {
        return;
      }
      // SendMessage is synchronous, so this returns only after Rhino has handled the character;
      // lParam is zero.
      SendMessage(hWnd, WM_CHAR, key, IntPtr.Zero);
    }
    public static void SendKeyCodeToRhino(char key)
    {
      IntPtr hWnd = Rhino.RhinoApp.MainWindowHandle();
      if (hWnd == IntPtr.Zero)
      {
        return;
      }
      throw (new GhNotImplementedException());
    }
    public static void SendKeyCodeToRhino(string key)
    {
      IntPtr hWnd = Rhino.RhinoApp.MainWindowHandle();
      if (hWnd == IntPtr.Zero)
      {
        return;
      }
      throw (new GhNotImplementedException());
    }
    #endregion

    /// <summary>
    /// Asks for an input file and writes "&lt;name&gt;_parsed.txt" next to it. Each line is split
    /// on ';', and the second piece is the key. For example, "en;Hello;x(y);z" gives key "Hello"
    /// with data ["en","x","y","z"].
    /// </summary>
    private static void ParseCulture()
    {
      string ipath = null;
      string opath = null;

      System.Windows.Forms.OpenFileDialog ofd = new System.Windows.Forms.OpenFileDialog();
      if (ofd.ShowDialog() != System.Windows.Forms.DialogResult.OK) { return; }

      ipath = ofd.FileName;
      opath = System.IO.Path.GetDirectoryName(ipath) + "\\" + System.IO.Path.GetFileNameWithoutExtension(ipath) + "_parsed.txt";

      string[] scripts = System.IO.File.ReadAllLines(ipath);
      SortedDictionary<string, List<string>> data = new SortedDictionary<string, List<string>>();

      foreach (string rline in scripts)
      {
        //Trim line
        string line = rline.Trim();
        //Skip empty lines 
        if (string.IsNullOrWhiteSpace(line)) { continue; }
        //Skip comments
        if (line[0] == '#') { continue; }
        //Split line with ';'
        string[] pieces = line.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
        //Skip invalid lines
        if (pieces == null) { continue; }
        // A line needs at least two pieces, because the key is taken from index 1.
        if (pieces.Length < 2) { continue; }
        //Grap key and data pieces
        string key = pieces[1].Trim();
        List<string> splitterData = new List<string>();
        for (int i = 0; i < pieces.Length; i++)
        {
          if (i == 1) { continue; }
          string pice = pieces[i].Trim();

          // Handles a piece only when a ')' follows its first '('. For "x(y)", the ')' is removed
          // to give "x(y", and a split on '(' yields "x" and "y".
          int opened = pice.IndexOf("(");
          if (opened >= 0 && pice.IndexOf(")") > opened)
          {
            //Remove trailing parenthesis
            pice = pice.Replace(")", string.Empty);
            //Split with parenthesis
            string[] excessd = pice.Split(new char[] { '(' }, StringSplitOptions.RemoveEmptyEntries);
            foreach (string excess in excessd)
            {
              splitterData.Add(excess.Trim());
            }
          }
          else
          {
            splitterData.Add(pice);
          }
        }

        // Lines with the same key are merged by appending their data to the list already stored.
        if (data.ContainsKey(key))
        {
          List<string> knownData = data[key];
          knownData.AddRange(splitterData);
        }
        else { data.Add(key, splitterData); }
      }

      // Removes case-insensitive duplicates and keeps the first occurrence. For example,
      // ["A","b","a"] becomes ["A","b"].
      foreach (List<string> data2 in data.Values)
      {
        for (int i = data2.Count - 2; i >= 0; i--)
        {
          for (int j = data2.Count - 1; j >= i + 1; j--)
          {
            if (data2[i].Equals(data2[j], StringComparison.OrdinalIgnoreCase))
            {
              data2.RemoveAt(j);
            }
          }
        }
      }

      StringBuilder entries = new StringBuilder();
      foreach (KeyValuePair<string, List<string>> datas in data)
      {
        StringBuilder entry = new StringBuilder();
        // One output line per key in the sorted dictionary's order, shaped like "Hello;en;x;y;z".
        entry.AppendLine(String.Format("{0};{1}", datas.Key.Trim(), string.Join(";", datas.Value)));
        entries.Append(entry.ToString());
      }

      System.IO.File.WriteAllText(opath, entries.ToString());
    }
  }
}
