/*
 * Provides the MacroEditor command and the panel it shows, where macro text is typed and run
 * through RhinoApp.RunScript. The command registers the panel type when constructed. Interactive
 * runs open the panel if it is hidden, while scripted runs loop over a Yes/No/Toggle Visible
 * prompt until Enter is pressed. The panel keeps its Run and Delete buttons enabled only while the
 * text has non-whitespace content. It runs the selection or the whole text, and its help image
 * opens localized scripting help.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;

using Rhino;
using Rhino.Commands;
using Rhino.Input;
using Rhino.UI;
using Rhino.Input.Custom;
using Rhino.Runtime;

using Eto;
using Eto.Drawing;
using Eto.Forms;

namespace Commands
{
  [Guid("A2B6FE36-461D-4260-A892-493EAC72CDFD")]
  [CommandStyle(Rhino.Commands.Style.DoNotRepeat)]
  public class MacroEditorCommand : Rhino.Commands.Command
  {
    /// <summary>
    /// Registers MacroEditorDialog as a panel with its icon when the command object is created;
    /// Instance is what DoHelp uses to find the command's Id.
    /// </summary>
    public MacroEditorCommand()
    {
      Instance = this;
      var file = CommandsPlugIn.GetIcon("Commands.Resources.MacroEditor.ico");
      Panels.RegisterPanel(PlugIn, typeof(MacroEditorDialog), LOC.STR("Macro Editor"), file);
    }

    /// <summary>The only instance of this command.</summary>
    public static MacroEditorCommand Instance { get; private set; }

    /// <returns>The command name as it appears on the Rhino command line.</returns>
    public override string EnglishName { get { return LOC.COMMANDNAME("MacroEditor"); } }

    public MacroEditorDialog Panel { get; set; }

    /// <summary>
    /// Help is displayed first on every run; in interactive mode an already visible panel is left
    /// as it is, and modes other than Interactive and Scripted only return Success.
    /// </summary>
    protected override Result RunCommand(RhinoDoc doc, RunMode mode)
    {
      DoHelp();
      if (mode == RunMode.Interactive)
      {
        if (!Panels.IsPanelVisible(MacroEditorDialog.PanelId))
        {
          Panels.OpenPanel(MacroEditorDialog.PanelId);
          return Result.Success;
        }
      }
      else if (mode == RunMode.Scripted)
      {
        string[] gets = {LOC.STR("Yes"), LOC.STR("No"), LOC.STR("Toggle")};

        while (true)
        {
          // The default index is recomputed on each pass, so after a Toggle the prompt shows the
          // new state.
          int i = Panels.IsPanelVisible(MacroEditorDialog.PanelId) ? 0 : 1;

          var go = new GetOption();
          go.SetCommandPrompt(LOC.STR("Choose MacroEditor option"));
          go.AddOptionList(LOC.STR("Visible"), gets, i);
          // AcceptNothing lets Enter end the loop with Success; any other result that is not an
          // option returns Cancel.
          go.AcceptNothing(true);

          GetResult res = go.Get();
          if (res == GetResult.Option)
          {
            var opt = go.Option();
            // An option whose Index is 0 ends the command with Failure.
            if (opt.Index == 0) return Result.Failure;

            i = opt.CurrentListOptionIndex;
            if (i == 0)
            {
              if (!Panels.IsPanelVisible(MacroEditorDialog.PanelId))
                Panels.OpenPanel(MacroEditorDialog.PanelId);
            }
            else if (i == 1)
            {
              if (Panels.IsPanelVisible(MacroEditorDialog.PanelId))
                Panels.ClosePanel(MacroEditorDialog.PanelId);
            }
            else
            {
              if (Panels.IsPanelVisible(MacroEditorDialog.PanelId))
                Panels.ClosePanel(MacroEditorDialog.PanelId);
              else
                Panels.OpenPanel(MacroEditorDialog.PanelId);
            }
          }
          else if (res == GetResult.Nothing)
            break;
          else
            return Result.Cancel;
        }
      }
      return Result.Success;
    }

    // MacroEditor.htm contains HTML with an anchor to this Instance so Help >> Help works for this command
    // MiscCommands.htm contains HTML with an anchor to this Instance so Scripting API documentation works
    // Update these doc files if the Guid is changed
    public static void DoHelp()
    {
      // Before the command object is constructed Instance is null and nothing is displayed.
      if (Instance != null)
        Rhino.Commands.Command.DisplayHelp(Instance.Id);
    }
  }

  [System.Runtime.InteropServices.Guid("52606b82-9bc4-493a-b2b4-d2073d995529")]
  public class MacroEditorDialog : Panel
  {
    /// <summary>
    /// The id comes from the Guid attribute on this class, so changing that attribute changes the
    /// id the command uses to open, close and query the panel.
    /// </summary>
    public static System.Guid PanelId { get { return typeof(MacroEditorDialog).GUID; } }

    public MacroEditorDialog()
    {
      MinimumSize = new Size(250, 400);

      // Run and Delete start disabled; OnMacroTextAreaChanged enables them once the text has
      // content.
      RunButton = new Button
      {
        Image = Bitmap.FromResource("Commands.Mac.play_icon.png"),
        Size = new Size(45, 30),
        ToolTip = LOC.STR("Run"),
        Enabled = false
      };
      RunButton.Click += (s, e) => OnClickRun();

      ClearButton = new Button
      {
        Image = Bitmap.FromResource("Commands.Mac.clear_icon.png"),
        Size = new Size(45, 30),
        ToolTip = LOC.STR("Delete"),
        Enabled = false
      };
      ClearButton.Click += (s, e) => OnClickClear();

      HelpImage = new ImageView
      {
        Image = Bitmap.FromResource("Commands.Mac.help_icon.png"),
        Size = new Size(25, 25),
        ToolTip = LOC.STR("Help")
      };
      HelpImage.MouseUp += (s, e) => OnClickHelp();

      #region layout

      var panelLayout = new TableLayout
      {
        Spacing = new Size(4, 0),
        Padding = new Padding(8, 4, 8, 0),
        Rows =
        {
          new TableRow(RunButton, ClearButton, null, HelpImage) // move help to the right
        }
      };

      MacroTextArea = new TextArea();

      var textLayout = new TableLayout()
      {
        Padding = new Padding(8, 4, 8, 8),
        Rows =
        {
          new TableRow(MacroTextArea)
        }
      };

      MacroTextArea.TextChanged += (s, e) => OnMacroTextAreaChanged();

      Content = new TableLayout
      {
        Rows =
        {
          new TableRow(panelLayout),
          new TableRow(textLayout)
        }
      };

      #endregion

      MacroTextArea.Focus();
    }

    TextArea MacroTextArea { get; set; }
    Button RunButton { get; set; }
    Button ClearButton { get; set; }
    ImageView HelpImage { get; set; }

    void OnClickRun()
    {
      // Leading and trailing whitespace is trimmed and each \r becomes \n, so "A\r\nB" becomes
      // "A\n\nB", and a newline is appended.
      var script = MacroTextArea.Text.Trim().Replace("\r", "\n") + Environment.NewLine;

      if (!string.IsNullOrWhiteSpace(script))
      {
        // A non-blank selection replaces the whole text and is run exactly as selected, without
        // trimming, line ending changes or the appended newline.
        if (!string.IsNullOrWhiteSpace(MacroTextArea.SelectedText))
          script = MacroTextArea.SelectedText;

        RhinoApp.RunScript(script, true);
      }

      // The script is written to the console whether or not it was run.
      Console.WriteLine(script);
    }

    void OnClickClear()
    {
      // Both buttons are disabled directly here as well, matching the now empty text.
      MacroTextArea.Text = string.Empty;
      RunButton.Enabled = false;
      ClearButton.Enabled = false;
    }

    /// <summary>
    /// Builds the help address from a base address, a platform part (the Rhino major version on
    /// Windows, mac on macOS, nothing otherwise), a lowercase culture directory and a fixed
    /// scripting topic, then opens it; any exception is reported and gives false, which the MouseUp
    /// handler ignores.
    /// </summary>
    bool OnClickHelp()
    {
      try
      {
        string url = "https://docs.teltera.com/rhino/";
        if (HostUtils.RunningOnWindows) url = url + RhinoApp.Version.Major + "/help/";
        else if (HostUtils.RunningOnOSX) url = url + "mac/help/";
        int id = Rhino.ApplicationSettings.AppearanceSettings.LanguageIdentifier;
        // For example, language identifier 1033 gives the culture name en-US, so the directory is
        // en-us/.
        string locale_dir = new System.Globalization.CultureInfo(id).ToString().ToLower() + "/";
        string topic = "index.htm#information/rhinoscripting.htm";
        Process.Start(url + locale_dir + topic);
      }
      catch (Exception ex)
      {
        HostUtils.ExceptionReport(ex);
        return false;
      }
      return true;
    }

    void OnMacroTextAreaChanged()
    {
      // Whitespace-only text counts as empty, so spaces or line breaks alone keep both buttons
      // disabled.
      if (!string.IsNullOrWhiteSpace(MacroTextArea.Text))
      {
        RunButton.Enabled = true;
        ClearButton.Enabled = true;
      }
      else
      {
        RunButton.Enabled = false;
        ClearButton.Enabled = false;
      }
    }
  }
}
