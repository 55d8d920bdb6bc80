/*
 * Two Eto dialogs for IGES export. The first only tells the user that the options dialog is off
 * and closes with Success when OK is pressed. The second lets the user pick an option set from a
 * dropdown and choose whether to show the dialog again. Its OK and Detailed Controls buttons both
 * go through OnOk, which saves the window position and the selected option index before closing.
 * Detailed Controls also sets "UseDetailedDialog" and closes with ShowDetailedDialog, while Cancel
 * closes without saving anything. Button text and order depend on whether the host is Windows.
 */
using Eto.Drawing;
using Eto.Forms;
using Rhino;
using Rhino.Commands;
using Rhino.Display;
using Rhino.Render.Fields;
using Rhino.Runtime;
using Rhino.UI;

namespace export_IGES
{
  class ExportIgesDisableDialogDialog : Dialog<Result>
  {
    public ExportIgesDisableDialogDialog()
    {
      Title = Localization.LocalizeString("Export IGES", 87);
      Resizable = false;
      // Cancel is the starting value, so closing the window any way other than OK returns Cancel.
      Result = Result.Cancel;

      // Initialize controls
      var defaultButton = new Button { Text = Localization.LocalizeString("OK", 88) };

      DefaultButton = defaultButton;
      DefaultButton.Click += (sender, e) =>
      {
        Close(Result.Success);
      };

      // Create layout

      var defaultPanel = new TableLayout
      {
        Padding = new Padding(0,10,0,0),
        Width = 50,
        Rows = {new TableRow(null, null, DefaultButton)}
      };
      var GeneralLayout = new TableLayout
      {
        Padding = new Padding(10),
        Rows =
        {
          new TableRow(
            new Label { Text = Localization.LocalizeString("The Export IGES options dialog has been turned off.\nTo edit Export IGES options use the Options button on the Export dialog.", 89) }
            ),
          null,
          null,
          defaultPanel
        }
      };

      Content = GeneralLayout;
    }
  }

  class ExportIgesSimpleDialog : Dialog<IgesDialogResult>
  {
    /// <summary>
    /// The constructor leaves this empty; SaveListIndex uses its SelectedKey to find the matching
    /// entry in the options table.
    /// </summary>
    public readonly DropDown OptionsList;
    public readonly CheckBox CheckDontShowDialog;
    public bool BInCommand;
    public ExportIgesSimpleDialog()
    {
      Title = Localization.LocalizeString("IGES Export Options", 90);
      Resizable = false;
      Result = IgesDialogResult.Cancel;

      // Initialize controls
      OptionsList = new DropDown();
      // The checkbox starts from the stored "DontShowDialog" setting, or false when that setting
      // is absent.
      CheckDontShowDialog = new CheckBox { Text = Localization.LocalizeString("Always use these settings.  Do not show this dialog again.", 91), Checked = ExportIgesPlugIn.Instance.Settings.GetBool("DontShowDialog", false) };
      
      // Create layout
      var topPanel = new TableLayout
      {
        Spacing = new Size(5, 5),
        Rows =
        {
          new TableRow(OptionsList),
          null,
          null,
          new TableRow(CheckDontShowDialog)
        }
      };

      string strOk = Localization.LocalizeString("OK", 92);
      // On hosts other than Windows, the confirming button reads Export instead of OK.
      if (!HostUtils.RunningOnWindows)
        strOk = Localization.LocalizeString("Export", 93);

      var defaultButton = new Button { Text = strOk };
      // Connect handler after object creation to avoid "use of unassigned local" errors
      DefaultButton = defaultButton;
      DefaultButton.Click += (sender, e) => { OnOk(IgesDialogResult.Success); };

      var abortButton = new Button { Text = Localization.LocalizeString("Cancel", 94) };
      // Connect handler after object creation to avoid "use of unassigned local" errors
      AbortButton = abortButton;
      AbortButton.Click += (sender, e) => { Close(IgesDialogResult.Cancel); };

      var helpButton = new Button { Text = Localization.LocalizeString("Help", 95) };
      helpButton.Click += (sender, e) =>  { CallForHelp(); };

      var detailedButton = new Button { Text = Localization.LocalizeString("Detailed Controls...", 96) };
      detailedButton.Click += (sender, e) => { DetailedDialog(); };


      // Available button 'order' under windows/osx are opposites, so set defined table indicies for each
      TableRow defaultPanel = new TableRow (null, DefaultButton, AbortButton, helpButton, detailedButton); // windows
      // On Windows the order after a stretch cell is OK, Cancel, Help, Detailed; on other hosts
      // Help is left out and OK comes last.
      if (!HostUtils.RunningOnWindows)
      {
        defaultPanel = new TableRow (null, null, detailedButton, AbortButton, DefaultButton); // mac
      }

      var bottomPanel = new TableLayout
      {
        Spacing = new Size(5, 5),
        Rows =
        {
          defaultPanel	,
        }
      };

      var GeneralLayout = new TableLayout
      {
        Padding = new Padding(10),
        Spacing = new Size(5, 5),
        Rows =
        {
          topPanel,
          null,
          null,
          bottomPanel
        }
      };
      Content = GeneralLayout;
    }

    void SaveListIndex()
    {
      // When FindOption returns -1 (no match for the selected key), the table keeps its previous
      // index, and that old index is still written to "CurrentIndex". For example, a key found at
      // 2 sets both the table index and the setting to 2.
      int index = ExportIgesPlugIn.Instance.OptionsTable.FindOption(OptionsList.SelectedKey, false);
      if (-1 != index)
      {
        ExportIgesPlugIn.Instance.OptionsTable.OptionIndex = index;
      }
      ExportIgesPlugIn.Instance.Settings.SetInteger("CurrentIndex", ExportIgesPlugIn.Instance.OptionsTable.OptionIndex);
    }

    void OnOk(IgesDialogResult result)
    {
      // This runs for both OK and Detailed Controls, so the position and selection are kept on
      // either path.
      EtoExtensions.SavePosition(this);
      // save the index of the currently selected options instance
      SaveListIndex();

      Close(result);
    }

    void DetailedDialog()
    {
      // Sets "UseDetailedDialog" to true, then closes through the same saving path as OK but
      // returns ShowDetailedDialog as the result.
      ExportIgesPlugIn.Instance.Settings.SetBool("UseDetailedDialog", true);
      OnOk(IgesDialogResult.ShowDetailedDialog);
    }

    void CallForHelp()
    {
      // Help is a native call, and the dialog stays open afterwards.
      UnsafeNativeMethods.CallIgesHelp();
    }
  }}
