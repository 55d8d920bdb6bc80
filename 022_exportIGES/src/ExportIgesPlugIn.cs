/*
 * Registers an IGES exporter with the host and, before each write, lets the user pick an export
 * type and header details, then passes the document to a native writer. WriteFile clamps the model
 * unit, runs UI, and calls the native writer only when UI reports Success. UI takes one of two
 * routes. The command-line route is CommandLineUI. The dialog route is DialogUI, a loop in which
 * each Eto dialog closes with the IgesDialogResult of the next dialog to show. The two routes
 * share state only through the plug-in Settings, the m_units field and the lazily built
 * OptionsTable, reaching it through the static Instance. After either route, UI reads header
 * values back out of Settings into the native header and stores the options table, so UI must run
 * before the native write.
 */
using System;
using Rhino.UI;

namespace export_IGES
{

  ///<summary>
  /// Every RhinoCommon .rhp assembly must have one and only one PlugIn-derived
  /// class. DO NOT create instances of this class yourself. It is the
  /// responsibility of Rhino to create an instance of this class.
  ///</summary>
  public class ExportIgesPlugIn : Rhino.PlugIns.FileExportPlugIn
  {
    /// <summary>
    /// Unit system used as the default whenever the "Units" setting is read. WriteFile seeds it
    /// from the document, clamped to 1..10. The command line, the detailed dialog and its
    /// SaveSettings overwrite it. List positions map to it as index + 1.
    /// </summary>
    private Rhino.UnitSystem m_units;
    /// <summary>
    /// Built on first access by OptionsTable. Every reader, including the nested dialogs through
    /// Instance, goes through that property rather than this field.
    /// </summary>
    private IgesOptionTable m_options_table;
    /// <summary>
    /// Loaded from the plug-in profile in LoadSharedSettings and written back in
    /// SaveSharedSettings. No other member of this class reads or writes it.
    /// </summary>
    private bool m_layer_level_mapping;
    /// <summary>
    /// Starts as an empty string so SaveSharedSettings has a non-null value to write even if
    /// LoadSharedSettings has not run.
    /// </summary>
    private string m_layer_level_mapping_file = string.Empty;
    private string m_layer_level_mapping_flavor = string.Empty;
    /// <summary>
    /// The host creates the single instance. Storing it in Instance is what lets the nested dialog
    /// classes reach Settings, m_units and OptionsTable.
    /// </summary>
    public ExportIgesPlugIn()
    {
      Instance = this;
    }

    ///<summary>Gets the only instance of the ExportIgesPlugIn plug-in.</summary>
    public static ExportIgesPlugIn Instance { get; private set; }

    /// <summary>
    /// Offers one file type with two extensions, "igs" and "iges". Because the list holds a single
    /// entry, WriteFile has no need to branch on its index argument.
    /// </summary>
    protected override Rhino.PlugIns.FileTypeList AddFileTypes(Rhino.FileIO.FileWriteOptions options)
    {
      var rc = new Rhino.PlugIns.FileTypeList();
      rc.AddFileType("IGES (*.igs)", "igs", "iges");
      return rc;
    }

    /// <summary>
    /// Runs the option UI, then the native writer. It returns Success only when both the UI returns
    /// Success and the native call returns true; every other outcome is Failure.
    /// </summary>
    protected override Rhino.PlugIns.WriteFileResult WriteFile(string filename, int index, Rhino.RhinoDoc doc, Rhino.FileIO.FileWriteOptions options)
    {
      m_units = doc.ModelUnitSystem;
      // Microns and Miles bound the ten unit values (1 to 10) that GetUnitSystemNameList offers.
      // Any other unit, such as None or a custom unit, falls back to Millimeters. This keeps
      // "Units - 1" usable as a list index in both UI routes.
      if (m_units < Rhino.UnitSystem.Microns || m_units > Rhino.UnitSystem.Miles)
      {
        m_units = Rhino.UnitSystem.Millimeters;
      }

      // When the caller suppresses dialog boxes, as a scripted export does, bShowDialog is false
      // and UI uses the command-line prompt. Passing false for bInCommand lets the
      // "DontShowDialog" setting skip the dialogs.
      var result = UI(!options.SuppressDialogBoxes, false);
      // Cancel and any other non-Success result stop the export before anything is written.
      if (result != Rhino.Commands.Result.Success)
        return Rhino.PlugIns.WriteFileResult.Failure;

      // The native writer receives the file name plus native pointers to the document and the
      // write options. The header values it needs were pushed earlier by UI through
      // IgesHeaderSetDetails, so this call must follow UI.
      bool rc = UnsafeNativeMethods.WriteIGESFile(filename, Rhino.Runtime.Interop.NativeRhinoDocPointer(doc), Rhino.Runtime.Interop.FileWriteOptionsConstPointer(options));

      if (rc)
        return Rhino.PlugIns.WriteFileResult.Success;

      return Rhino.PlugIns.WriteFileResult.Failure;
    }

    /// <summary>
    /// Lazily creates the table of export types. The first time it is read, it builds a table
    /// holding one entry with the localized default name and then lets ReadFromSettings load the
    /// stored types from Settings. Later reads return the same table.
    /// </summary>
    public IgesOptionTable OptionsTable
    {
      get
      {
        if (m_options_table == null)
        {
          m_options_table = new IgesOptionTable();
          // The default entry is added before anything is read from Settings, so it is present
          // even when no types have been stored.
          IgesOptions options = new IgesOptions(); options.Name = IgesOptions.LocalizedDefaultName();
          m_options_table.Add(options);
          // default set
          m_options_table.ReadFromSettings(Settings);
        }
        return m_options_table;
      }
    }
    // The shared (layer mapping) settings live in the host's plug-in profile: read when the plug-in
    // loads, written back when it shuts down.
    protected override Rhino.PlugIns.LoadReturnCode OnLoad(ref string errorMessage)
    {
      LoadSharedSettings();
      return Rhino.PlugIns.LoadReturnCode.Success;
    }
    protected override void OnShutdown()
    {
      SaveSharedSettings();
    }
    /// <summary>
    /// The three key names here must match those in LoadSharedSettings exactly, or values saved at
    /// shutdown will not be found at the next load.
    /// </summary>
    private void SaveSharedSettings()
    {
      SaveProfileString("LayerLevelMappingFile", m_layer_level_mapping_file);
      SaveProfileString("LayerLevelMappingFlavor", m_layer_level_mapping_flavor);
      SaveProfileBool("LayerLevelMapping", m_layer_level_mapping);
    }
    private void LoadSharedSettings()
    {
      m_layer_level_mapping_file = LoadProfileString("LayerLevelMappingFile");
      m_layer_level_mapping_flavor = LoadProfileString("LayerLevelMappingFlavor");
      m_layer_level_mapping = LoadProfileBool("LayerLevelMapping");
    }

    /// <summary>
    /// Profile values are stored under this plug-in's Id, so keys only need to be unique within the
    /// plug-in.
    /// </summary>
    private void SaveProfileString(string key, string value)
    {
      UnsafeNativeMethods.CRhinoPlugIn_SaveProfileString(Id, key, value);
    }

    private void SaveProfileBool(string key, bool value)
    {
      UnsafeNativeMethods.CRhinoPlugIn_SaveProfileBool(Id, key, value);
    }

    /// <summary>
    /// Passes a native string buffer owned by a StringWrapper to the native loader and copies the
    /// result out with ToString. The using block disposes the buffer only after the copy has been
    /// made.
    /// </summary>
    private string LoadProfileString(string key)
    {
      using (var sh = new Rhino.Runtime.InteropWrappers.StringWrapper())
      {
        IntPtr pString = sh.NonConstPointer;
        UnsafeNativeMethods.CRhinoPlugIn_LoadProfileString(Id, key, pString);
        return sh.ToString();
      }
    }

    private bool LoadProfileBool(string key)
    {
      // Starts as false, and that is the value returned if the native call leaves the ref argument
      // unchanged.
      bool rc = false;
      UnsafeNativeMethods.CRhinoPlugIn_LoadProfileBool(Id, key, ref rc);
      return rc;
    }

    /// <summary>
    /// Shows the modal per-type editor for the given IgesOptions. It returns Success only when OK
    /// was pressed, because the dialog's Result starts as Cancel and only OnOk closes it with
    /// Success. On OK, OnOk has already written the control values into the dialog's options
    /// object.
    /// </summary>
    public Rhino.Commands.Result ShowEditTypeDetailsDialog(ref IgesOptions options)
    {
      ExportIgesEditTypeDetailsDialog dialog = new ExportIgesEditTypeDetailsDialog(ref options);
      // Restores the saved window position. OnOk calls SavePosition, so the position persists only
      // when the user confirms.
      dialog.RestorePosition();
      return dialog.ShowModal(Rhino.UI.RhinoEtoApp.MainWindow);
    }

    /// <summary>
    /// Builds ten name pairs for unit values 1 through 10, storing unit i at index i - 1. For
    /// example, Millimeters (2) sits at index 1 and Miles (10) at index 9. Each pair holds the enum
    /// name and the localized name. Callers turn a chosen index back into a unit by adding 1.
    /// </summary>
    private Rhino.UI.LocalizeStringPair[] GetUnitSystemNameList()
    {
      var list = new Rhino.UI.LocalizeStringPair[10];
      for (int i = 1; i <= 10; i++)
      {
        list[i - 1] = new Rhino.UI.LocalizeStringPair(((Rhino.UnitSystem) i).ToString(), Rhino.UI.Localization.UnitSystemName((Rhino.UnitSystem) i, true, false, false));
      }
      return list;
    }

    /// <summary>
    /// Command-line version of the option UI. It loops on one GetString prompt that offers a
    /// ListTypes option, a unit list and a tolerance value, and it also accepts a typed type name.
    /// It returns Cancel only when the prompt is cancelled; pressing Enter ends the loop with
    /// Success.
    /// </summary>
    private Rhino.Commands.Result CommandLineUI()
    {
      // Uses the stored "Units" value, or the current m_units if none is stored. Subtracting 1
      // turns it into the list position passed to AddOptionList.
      int unitSettings = Instance.Settings.GetInteger("Units", (int)m_units);

      var go = new Rhino.Input.Custom.GetString();
      // Accepting nothing lets an empty Enter end the loop. Get then returns Nothing, which is
      // neither Option nor String, so the method returns Success.
      go.AcceptNothing(true);
      int type_list_index = go.AddOption("ListTypes");
      Rhino.UI.LocalizeStringPair[] unitList = GetUnitSystemNameList();
      int unit_system_option_index = go.AddOptionList(Rhino.UI.Localization.LocalizeCommandOptionName("UnitSystem", 18), unitList, unitSettings - 1);
      // The tolerance option starts from the stored "Tolerance" value, default 0.001. The prompt
      // edits option_double in place, and the value is saved only after the loop ends.
      Rhino.Input.Custom.OptionDouble option_double = new Rhino.Input.Custom.OptionDouble(Instance.Settings.GetDouble("Tolerance", 0.001));
      go.AddOptionDouble(Rhino.UI.Localization.LocalizeCommandOptionName("Tolerance", 19), ref option_double);

      // Seeded with Option so the while loop runs at least once.
      var result = Rhino.Input.GetResult.Option;
      // Choosing an option or typing text shows the prompt again. Any other result, such as
      // Nothing or Cancel, ends the loop.
      while (result == Rhino.Input.GetResult.Option || result == Rhino.Input.GetResult.String)
      {
        // The prompt is rebuilt on every pass, so after a typed name changes the current type, the
        // next prompt shows the new name.
        go.SetCommandPrompt(string.Format("IGES Export Type: {0}", Instance.OptionsTable.CurrentOption().Name));
        result = go.Get();
        if (result == Rhino.Input.GetResult.Option)
        {
          if (unit_system_option_index == go.OptionIndex())
          {
            // Converts the list position back to a unit by adding 1; for example, position 2
            // becomes Centimeters (3). The value is stored at once, so later reads in UI see it.
            m_units = (Rhino.UnitSystem) (go.Option().CurrentListOptionIndex + 1);
            Instance.Settings.SetInteger("Units", (int) m_units);
          }
          else if (type_list_index == go.OptionIndex())
          {
            // Prints the name of each table entry, indices 0 to Count - 1, to the command line.
            // The prompt then repeats.
            for (int i = 0; i < Instance.OptionsTable.Count; i++)
              Rhino.RhinoApp.WriteLine(OptionsTable[i].Name);
          }
        }
        else if (result == Rhino.Input.GetResult.String)
        {
          // Looks up the typed text as a type name. A result of -1 means no match; the current
          // type then stays as it was and a message is printed.
          int optionIndex = Instance.OptionsTable.FindOption(go.StringResult(), false);
          if (optionIndex != -1)
            Instance.OptionsTable.OptionIndex = optionIndex;
          else
            Rhino.RhinoApp.WriteLine("{0} is not a valid IGES export type.\n", go.StringResult());
        }
      }
      // The tolerance is stored however the loop ended, including after a cancel.
      Instance.Settings.SetDouble("Tolerance", option_double.CurrentValue);
      if (result == Rhino.Input.GetResult.Cancel)
        return Rhino.Commands.Result.Cancel;
      return Rhino.Commands.Result.Success;
    }

    /// <summary>
    /// Drives the dialogs as a loop over IgesDialogResult values. Each dialog returns either a
    /// final result (Success or Cancel) or the code of the dialog to show next. The
    /// "UseDetailedDialog" setting (default false) chooses the first dialog. Example: detailed
    /// dialog, then Edit Types returns ShowEditTypesDialog, then Close returns ShowDetailedDialog,
    /// then OK returns Success, which ends the loop.
    /// </summary>
    public Rhino.Commands.Result DialogUI(bool bInCommand)
    {
      var result = Instance.Settings.GetBool("UseDetailedDialog", false) ? IgesDialogResult.ShowDetailedDialog : IgesDialogResult.ShowSimpleDialog;
      while ((result != IgesDialogResult.Cancel) && (result != IgesDialogResult.Success))
      {
        if ( result == IgesDialogResult.ShowDetailedDialog)
          result = ShowDetailedDialog(bInCommand);
        else if ( result == IgesDialogResult.ShowSimpleDialog)
          result = ShowSimpleDialog(bInCommand);
        else if ( result == IgesDialogResult.ShowEditTypesDialog)
          result = ShowEditTypesDialog(bInCommand);

      }

      // Success maps to Success; every other way out, that is Cancel, maps to Cancel.
      if (result == IgesDialogResult.Success)
        return Rhino.Commands.Result.Success;
      return Rhino.Commands.Result.Cancel;
    }

    /// <summary>
    /// Chooses between the dialog and command-line routes, then hands the stored header details to
    /// the native side and stores the options table. It returns the chosen route's result, or
    /// Success when dialogs are allowed but switched off.
    /// </summary>
    public Rhino.Commands.Result UI(bool bShowDialog, bool bInCommand)
    {
      var result = Rhino.Commands.Result.Success;
      if (bShowDialog)
      {
        // With "DontShowDialog" set and not running inside a command, no dialog appears and result
        // stays Success, so the export goes ahead with the stored settings. Inside a command the
        // dialog is always shown.
        if (!Instance.Settings.GetBool("DontShowDialog", false) || bInCommand)
          result = DialogUI(bInCommand);
      }
      else
      {
        result = CommandLineUI();
      }
      
      // Header details are read back from settings after either UI path. This way the dialogs and
      // the command line feed the native header the same way. If "Units" was never stored, the
      // document unit is passed.
      int unit = Instance.Settings.GetInteger("Units", (int)m_units);
      UnsafeNativeMethods.IgesHeaderSetDetails(
        Instance.Settings.GetString("Author", string.Empty),
        Instance.Settings.GetString("Organization", string.Empty),
        Instance.Settings.GetString("Sender", string.Empty),
        Instance.Settings.GetString("Receiver", string.Empty),
        unit,
        Instance.Settings.GetDouble("Tolerance", 0.001),
        Instance.Settings.GetBool("NotesInStartSection", true),
        Instance.Settings.GetBool("RenderColorAsIgesColor", true));

      // Runs after either route and whatever the result, so a current-type change made before a
      // cancel is still stored.
      Instance.OptionsTable.WriteToSettings(Instance.Settings);
      return result;
    }

    /// <summary>
    /// Modal editor for one export type, returning a command Result. The constructor fills its
    /// controls from an IgesOptions through the three tab builders. OnOk copies the controls back
    /// into that same options object and closes with Success. Cancel or closing the window leaves
    /// Result at Cancel.
    /// </summary>
    class ExportIgesEditTypeDetailsDialog:
      Eto.Forms.Dialog<Rhino.Commands.Result>
    {
      /// <summary>
      /// The options shown by the tabs and written by OnOk. It is assigned in the constructor
      /// before any tab is built.
      /// </summary>
      readonly IgesOptions m_options;
      readonly Eto.Forms.TextBox m_name_edit;
      readonly Eto.Forms.DropDown m_version_control;
      readonly Eto.Forms.DropDown m_text_type_control;
      readonly Eto.Forms.TextBox m_scale_edit;
      readonly Eto.Forms.DropDown m_points_control;
      readonly Eto.Forms.DropDown m_crv_degree_control;
      readonly Eto.Forms.CheckBox m_crv_composite_check;
      readonly Eto.Forms.CheckBox m_crv_simple_check;
      readonly Eto.Forms.CheckBox m_crv_rational_check;
      readonly Eto.Forms.CheckBox m_crv_clamp_check;

      readonly Eto.Forms.DropDown m_surfaces_control;
      readonly Eto.Forms.DropDown m_polysurfaces_control;
      readonly Eto.Forms.DropDown m_solids_control;
      readonly Eto.Forms.DropDown m_srf_degree_control;
      readonly Eto.Forms.CheckBox m_srf_simple_check;
      readonly Eto.Forms.CheckBox m_srf_rational_check;
      readonly Eto.Forms.CheckBox m_srf_clamp_check;
      readonly Eto.Forms.CheckBox m_srf_closed_check;
      readonly Eto.Forms.CheckBox m_srf_bipolar_check;

      /// <summary>
      /// Every control must exist before the tab builders run, because GeneralTab, CurveTab and
      /// SurfaceTab fill these fields with items and values. m_options must likewise be assigned
      /// before the title and tabs read it.
      /// </summary>
      public ExportIgesEditTypeDetailsDialog(ref IgesOptions inputOptions)
      {
        m_name_edit = new Eto.Forms.TextBox();
        m_version_control = new Eto.Forms.DropDown();
        m_text_type_control = new Eto.Forms.DropDown();
        m_scale_edit = new Eto.Forms.TextBox();
        m_points_control = new Eto.Forms.DropDown();
        m_crv_degree_control = new Eto.Forms.DropDown();
        m_crv_composite_check = new Eto.Forms.CheckBox();
        m_crv_simple_check = new Eto.Forms.CheckBox();
        m_crv_rational_check = new Eto.Forms.CheckBox();
        m_crv_clamp_check = new Eto.Forms.CheckBox();

        m_surfaces_control = new Eto.Forms.DropDown();
        m_polysurfaces_control = new Eto.Forms.DropDown();
        m_solids_control = new Eto.Forms.DropDown();
        m_srf_degree_control = new Eto.Forms.DropDown();
        m_srf_simple_check = new Eto.Forms.CheckBox();
        m_srf_rational_check = new Eto.Forms.CheckBox();
        m_srf_clamp_check = new Eto.Forms.CheckBox();
        m_srf_closed_check = new Eto.Forms.CheckBox();
        m_srf_bipolar_check = new Eto.Forms.CheckBox();

        m_options = inputOptions;

        Title = string.Format(Rhino.UI.Localization.LocalizeString("IGES Type Details - {0}", 43), m_options.Name);
        Resizable = false;

        // Preset to Cancel, so closing the window by any route other than OK reports Cancel.
        Result = Rhino.Commands.Result.Cancel;

        var tabs = new Eto.Forms.TabControl();
        tabs.Pages.Add(new Eto.Forms.TabPage {Text = Rhino.UI.Localization.LocalizeString("General", 44), Content = GeneralTab()});
        tabs.Pages.Add(new Eto.Forms.TabPage {Text = Rhino.UI.Localization.LocalizeString("Points and Curves", 45), Content = CurveTab()});
        tabs.Pages.Add(new Eto.Forms.TabPage {Text = Rhino.UI.Localization.LocalizeString("Surfaces", 46), Content = SurfaceTab()});

        var layout = new Eto.Forms.TableLayout(tabs) {
          Spacing = new Eto.Drawing.Size(5, 5)
        };

        string btnOkCaption = Rhino.UI.Localization.LocalizeString("OK", 47);
        DefaultButton = new Eto.Forms.Button { Text = btnOkCaption };
        // OK goes through OnOk, which copies every control into m_options before closing with
        // Success. Cancel closes without copying anything.
        DefaultButton.Click += (sender, e) => OnOk(Rhino.Commands.Result.Success);

        AbortButton = new Eto.Forms.Button { Text = Rhino.UI.Localization.LocalizeString("Cancel", 49) };
        AbortButton.Click += (sender, e) => Close(Rhino.Commands.Result.Cancel);

        var helpBtn = new Eto.Forms.Button { Text = Rhino.UI.Localization.LocalizeString("Help", 50) };
        helpBtn.Click += (sender, e) => CallForHelp();

        // On Windows the row is an empty leading cell followed by OK, Cancel and Help. Elsewhere
        // it is Cancel then OK, with no Help button.
        var buttons = new Eto.Forms.TableRow(null, DefaultButton, AbortButton, helpBtn);
        if (!Rhino.Runtime.HostUtils.RunningOnWindows)
          buttons = new Eto.Forms.TableRow(null, AbortButton, DefaultButton);

        var actionLayout = new Eto.Forms.TableLayout { Spacing = new Eto.Drawing.Size(5, 5), Rows = { buttons } };

        Content = new Eto.Forms.TableLayout
        {          
          Padding = new Eto.Drawing.Padding(10),
          Spacing = new Eto.Drawing.Size(5, 5),
          Rows =
          {
            layout,
            null,
            null,
            actionLayout
          }
        };
      }

      /// <summary>
      /// Fills the name, IGES version, line-ending type and scale controls from m_options. Each
      /// dropdown item's key is the enum member name, so the current value is selected by comparing
      /// names, and OnOk parses the selected key back into the enum.
      /// </summary>
      Eto.Forms.Control GeneralTab()
      {
        var panel = new Eto.Forms.Panel();

        m_name_edit.Text = m_options.Name;

        m_version_control.Items.Add("5.2", IgesOptions.IgeswVersion.Igv52.ToString());
        m_version_control.Items.Add("5.3", IgesOptions.IgeswVersion.Igv53.ToString());
        // If the stored value matches none of the listed keys, nothing is selected. OnOk's parse
        // of the selected key then does not give a defined value, and the version keeps its old
        // value.
        foreach (var l in m_version_control.Items)
        {
          if (l.Key == m_options.IgesVersion.ToString())
          {
            m_version_control.SelectedKey = l.Key;
            break;
          }
        }

        m_text_type_control.Items.Add("Windows (CRLF)", IgesOptions.Eol.Crlf.ToString());
        m_text_type_control.Items.Add("Mac OS X, Unix (LF)", IgesOptions.Eol.Lf.ToString());
        m_text_type_control.Items.Add("Mac OS 9 (CR)", IgesOptions.Eol.Cr.ToString());
        foreach (var l in m_text_type_control.Items)
        {
          if (l.Key == m_options.EolType.ToString())
          {
            m_text_type_control.SelectedKey = l.Key;
            break;
          }
        }

        // Shown in invariant culture so OnOk can parse it with the same culture. For example, 0.5
        // appears as "0.5" whatever the user's locale.
        m_scale_edit.Text = m_options.Scale.ToString(System.Globalization.CultureInfo.InvariantCulture);

        // The two branches build the same rows in the same order. Labels are left-aligned on
        // Windows and right-aligned elsewhere.
        if(Rhino.Runtime.HostUtils.RunningOnWindows)
        {
          panel.Content = new Eto.Forms.TableLayout
          {
            Spacing = new Eto.Drawing.Size(5, 5),
            Rows =
            {
              new Eto.Forms.TableRow(
                new Eto.Forms.Label
                {
                  Text = Rhino.UI.Localization.LocalizeString("Name:", 51), 
                  TextAlignment = Eto.Forms.TextAlignment.Left
                },
                m_name_edit),

              new Eto.Forms.TableRow(
                new Eto.Forms.Label
                {
                  Text = Rhino.UI.Localization.LocalizeString("IGES Version:", 52),
                  TextAlignment = Eto.Forms.TextAlignment.Left
                },
                m_version_control
                ),

              new Eto.Forms.TableRow(
                new Eto.Forms.Label
                {
                  Text = Rhino.UI.Localization.LocalizeString("Text file type:", 53),
                  TextAlignment = Eto.Forms.TextAlignment.Left
                },
                m_text_type_control
                ),

              new Eto.Forms.TableRow(
                new Eto.Forms.Label
                {
                  Text = Rhino.UI.Localization.LocalizeString("Scale:", 54),
                  TextAlignment = Eto.Forms.TextAlignment.Left
                },
                m_scale_edit
              )
            }
          };
        }
        else
        {
          panel.Content = new Eto.Forms.TableLayout
          {
            Spacing = new Eto.Drawing.Size(5, 5),
            Rows =
            {
              new Eto.Forms.TableRow(
                new Eto.Forms.Label
                {
                  Text = Rhino.UI.Localization.LocalizeString("Name:", 51), 
                  TextAlignment = Eto.Forms.TextAlignment.Right
                },

              m_name_edit
              ),

              new Eto.Forms.TableRow(
                new Eto.Forms.Label
                {
                  Text = Rhino.UI.Localization.LocalizeString("IGES Version:", 52),
                  TextAlignment = Eto.Forms.TextAlignment.Right
                },
                m_version_control
              ),

              new Eto.Forms.TableRow(
                new Eto.Forms.Label
                {
                  Text = Rhino.UI.Localization.LocalizeString("Text file type:", 53),
                  TextAlignment = Eto.Forms.TextAlignment.Right
                },
                m_text_type_control
                ),

              new Eto.Forms.TableRow(
                new Eto.Forms.Label
                {
                  Text = Rhino.UI.Localization.LocalizeString("Scale:", 54),
                  TextAlignment = Eto.Forms.TextAlignment.Right
                },
                m_scale_edit
              )
            }
          };
        }

        return panel;
      }

      /// <summary>
      /// Fills the point-object dropdown (two choices), the curve degree dropdown (three choices)
      /// and four curve checkboxes from m_options. Dropdown keys are enum member names, matched by
      /// name here and parsed back in OnOk.
      /// </summary>
      Eto.Forms.Control CurveTab()
      {
        var panel = new Eto.Forms.Panel();

        m_points_control.Items.Add(Rhino.UI.Localization.LocalizeString("116 (Separate points)", 55), IgesOptions.PointObjects.PoSeparate.ToString());
        m_points_control.Items.Add(Rhino.UI.Localization.LocalizeString("106-2 (Layer point sets)", 56), IgesOptions.PointObjects.PoSets.ToString());
        foreach (var l in m_points_control.Items)
        {
          if (l.Key == m_options.PointType.ToString())
          {
            m_points_control.SelectedKey = l.Key;
            break;
          }
        }

        m_crv_degree_control.Items.Add(Rhino.UI.Localization.LocalizeString("No limit", 57), IgesOptions.MaxDegree.MdNoLimit.ToString());
        m_crv_degree_control.Items.Add("3", IgesOptions.MaxDegree.Md3.ToString());
        m_crv_degree_control.Items.Add("5", IgesOptions.MaxDegree.Md5.ToString());
        foreach (var l in m_crv_degree_control.Items)
        {
          if (l.Key == m_options.CurveMaxDegree.ToString())
          {
            m_crv_degree_control.SelectedKey = l.Key;
            break;
          }
        }

        m_crv_composite_check.Text = Rhino.UI.Localization.LocalizeString("Composite curves as single B-spline", 60);
        m_crv_composite_check.Checked = m_options.CompositeCurvesAsSingleBsplines;

        m_crv_simple_check.Text = Rhino.UI.Localization.LocalizeString("Use simple entities when possible", 61);
        m_crv_simple_check.Checked = m_options.SimplifyCurves;

        m_crv_rational_check.Text = Rhino.UI.Localization.LocalizeString("Fit rational curves", 62);
        m_crv_rational_check.Checked = m_options.FitRationalCurves;

        m_crv_clamp_check.Text = Rhino.UI.Localization.LocalizeString("Clamp end knots", 63);
        m_crv_clamp_check.Checked = m_options.ClampCurveEndKnots;

        // On Windows the two dropdown rows sit in a nested table above the checkboxes. Elsewhere
        // everything is in one table, and each checkbox gets an empty first cell so it lines up
        // with the dropdowns rather than the labels.
        if (Rhino.Runtime.HostUtils.RunningOnWindows)
        {
          var tableLayout = new Eto.Forms.TableLayout
          {
            Rows =
            {
              new Eto.Forms.TableRow(
                new Eto.Forms.Label
                {
                  Text = Rhino.UI.Localization.LocalizeString("Point objects:", 58), 
                  TextAlignment = Eto.Forms.TextAlignment.Left
                },
                m_points_control
              ),

              new Eto.Forms.TableRow(
                new Eto.Forms.Label
                {
                  Text = Rhino.UI.Localization.LocalizeString("Max degree:", 59),
                  TextAlignment = Eto.Forms.TextAlignment.Left
                },
                m_crv_degree_control
              )
            }
          };

          panel.Content = new Eto.Forms.TableLayout
          {
            Spacing = new Eto.Drawing.Size(5, 5),
            Rows =
            {
              new Eto.Forms.TableRow(
                new Eto.Forms.TableCell(
                  tableLayout
                )
              ),
              null,
              null,
              new Eto.Forms.TableRow(m_crv_composite_check),
              new Eto.Forms.TableRow(m_crv_simple_check),
              new Eto.Forms.TableRow(m_crv_rational_check),
              new Eto.Forms.TableRow(m_crv_clamp_check)
            }
          };
        }
        else
        {
          panel.Content = new Eto.Forms.TableLayout
          {
            Spacing = new Eto.Drawing.Size(5, 5),
            Rows =
            {
              new Eto.Forms.TableRow(
                new Eto.Forms.Label
                {
                  Text = Rhino.UI.Localization.LocalizeString("Point objects:", 58), 
                  TextAlignment = Eto.Forms.TextAlignment.Right
                },
                m_points_control
              ),

              new Eto.Forms.TableRow(
                new Eto.Forms.Label
                {
                  Text = Rhino.UI.Localization.LocalizeString("Max degree:", 59),
                  TextAlignment = Eto.Forms.TextAlignment.Right
                },
                m_crv_degree_control
              ),

              null,
              null,
              new Eto.Forms.TableRow(null, m_crv_composite_check),
              new Eto.Forms.TableRow(null, m_crv_simple_check),
              new Eto.Forms.TableRow(null, m_crv_rational_check),
              new Eto.Forms.TableRow(null, m_crv_clamp_check)
            } 
          };
        }

        return panel;
      }

      /// <summary>
      /// Fills the surface, polysurface and solid type dropdowns, the surface degree dropdown and
      /// five surface checkboxes from m_options. The same name-keyed scheme as the other tabs lets
      /// OnOk parse the selections back.
      /// </summary>
      Eto.Forms.Control SurfaceTab()
      {
        var panel = new Eto.Forms.Panel();

        m_surfaces_control.Items.Add("143", IgesOptions.Surfaces.Srf143.ToString());
        m_surfaces_control.Items.Add("144", IgesOptions.Surfaces.Srf144.ToString());
        m_surfaces_control.Items.Add(Rhino.UI.Localization.LocalizeString("128 + 3D Trim curves", 64), IgesOptions.Surfaces.Srf128.ToString());
        foreach (var l in m_surfaces_control.Items)
        {
          if (l.Key == m_options.SurfaceType.ToString())
          {
            m_surfaces_control.SelectedKey = l.Key;
            break;
          }
        }

        m_polysurfaces_control.Items.Add(Rhino.UI.Localization.LocalizeString("Separate surfaces", 65), IgesOptions.PolySurfaces.PsrfSeparate.ToString());
        m_polysurfaces_control.Items.Add(Rhino.UI.Localization.LocalizeString("402-7 (Unordered group)", 66), IgesOptions.PolySurfaces.PsrfUnorderedGroup.ToString());
        foreach (var l in m_polysurfaces_control.Items)
        {
          if (l.Key == m_options.PolySurfaceType.ToString())
          {
            m_polysurfaces_control.SelectedKey = l.Key;
            break;
          }
        }

        m_solids_control.Items.Add(Rhino.UI.Localization.LocalizeString("Separate surfaces", 67), IgesOptions.Solids.SldSeparate.ToString());
        m_solids_control.Items.Add("184", IgesOptions.Solids.Sld184.ToString());
        m_solids_control.Items.Add(Rhino.UI.Localization.LocalizeString("186 (Manifold Brep)", 68), IgesOptions.Solids.SldManifoldBRep.ToString());
        m_solids_control.Items.Add(Rhino.UI.Localization.LocalizeString("402-7 (Unordered group)", 69), IgesOptions.Solids.SldUnorderedGroup.ToString());
        foreach (var l in m_solids_control.Items)
        {
          if (l.Key == m_options.SolidType.ToString())
          {
            m_solids_control.SelectedKey = l.Key;
            break;
          }
        }

        m_srf_degree_control.Items.Add(Rhino.UI.Localization.LocalizeString("No limit", 70), IgesOptions.MaxDegree.MdNoLimit.ToString());
        m_srf_degree_control.Items.Add("3", IgesOptions.MaxDegree.Md3.ToString());
        m_srf_degree_control.Items.Add("5", IgesOptions.MaxDegree.Md5.ToString());
        foreach (var l in m_srf_degree_control.Items)
        {
          if (l.Key == m_options.MaxSurfaceDegree.ToString())
          {
            m_srf_degree_control.SelectedKey = l.Key;
            break;
          }
        }

        m_srf_simple_check.Text = Rhino.UI.Localization.LocalizeString("Use simple entities when possible", 71);
        m_srf_simple_check.Checked = m_options.SimplifySurfaces;

        m_srf_rational_check.Text = Rhino.UI.Localization.LocalizeString("Fit rational surfaces", 72);
        m_srf_rational_check.Checked = m_options.FitRationalSurfaces;

        m_srf_clamp_check.Text = Rhino.UI.Localization.LocalizeString("Clamp end knots", 73);
        m_srf_clamp_check.Checked = m_options.ClampSurfaceEndKnots;

        m_srf_closed_check.Text = Rhino.UI.Localization.LocalizeString("Split closed surfaces", 74);
        m_srf_closed_check.Checked = m_options.SplitClosedSurfaces;

        m_srf_bipolar_check.Text = Rhino.UI.Localization.LocalizeString("Split bipolar surfaces", 75);
        m_srf_bipolar_check.Checked = m_options.SplitBiPolarSurfaces;

        // Same structure as CurveTab. On Windows the dropdowns go in a nested table; elsewhere
        // there is one table, and each checkbox row starts with an empty cell.
        if (Rhino.Runtime.HostUtils.RunningOnWindows)
        {
          var tableLayout = new Eto.Forms.TableLayout
          {
            Rows =
            {
              new Eto.Forms.TableRow(
                 new Eto.Forms.Label
                 {
                   Text = Rhino.UI.Localization.LocalizeString("Solids:", 76), 
                   TextAlignment = Eto.Forms.TextAlignment.Left
                 },

                m_solids_control
              ),
              new Eto.Forms.TableRow(
                new Eto.Forms.Label
                {
                  Text = Rhino.UI.Localization.LocalizeString("Polysurfaces:", 77), 
                  TextAlignment = Eto.Forms.TextAlignment.Left
                }, 
                m_polysurfaces_control
              ),
              new Eto.Forms.TableRow(
                new Eto.Forms.Label
                {
                  Text = Rhino.UI.Localization.LocalizeString("Surfaces:", 78), 
                  TextAlignment = Eto.Forms.TextAlignment.Left
                }, 
                m_surfaces_control
              ),
              new Eto.Forms.TableRow(
                new Eto.Forms.Label {
                  Text = Rhino.UI.Localization.LocalizeString("Max degree:", 79), 
                  TextAlignment = Eto.Forms.TextAlignment.Left
                }, 
                m_srf_degree_control
              )
            }
          };

          panel.Content = new Eto.Forms.TableLayout
          {
            Spacing = new Eto.Drawing.Size(5, 5),
            Rows = {
              new Eto.Forms.TableRow(
                new Eto.Forms.TableCell(
                  tableLayout
                )
              ),
              null,
              null,
              new Eto.Forms.TableRow(m_srf_simple_check),
              new Eto.Forms.TableRow(m_srf_rational_check),
              new Eto.Forms.TableRow(m_srf_clamp_check),
              new Eto.Forms.TableRow(m_srf_closed_check),
              new Eto.Forms.TableRow(m_srf_bipolar_check)
            }
          };
        }
        else
        {
          panel.Content = new Eto.Forms.TableLayout
          {
            Spacing = new Eto.Drawing.Size(5, 5),
            Rows =
            {
              new Eto.Forms.TableRow(
                new Eto.Forms.Label {
                  Text = Rhino.UI.Localization.LocalizeString("Solids:", 76), 
                  TextAlignment = Eto.Forms.TextAlignment.Right
                }, 
                m_solids_control
              ),
              new Eto.Forms.TableRow(
                new Eto.Forms.Label {
                  Text = Rhino.UI.Localization.LocalizeString("Polysurfaces:", 77), 
                  TextAlignment = Eto.Forms.TextAlignment.Right
                }, 
                m_polysurfaces_control
              ),
              new Eto.Forms.TableRow(
                new Eto.Forms.Label {
                  Text = Rhino.UI.Localization.LocalizeString("Surfaces:", 78), 
                  TextAlignment = Eto.Forms.TextAlignment.Right
                }, 
                m_surfaces_control
              ),
              new Eto.Forms.TableRow(
                new Eto.Forms.Label {
                  Text = Rhino.UI.Localization.LocalizeString("Max degree:", 79), 
                  TextAlignment = Eto.Forms.TextAlignment.Right
                },
                m_srf_degree_control
              ),
              null,
              null,
              new Eto.Forms.TableRow(null, m_srf_simple_check),
              new Eto.Forms.TableRow(null, m_srf_rational_check),
              new Eto.Forms.TableRow(null, m_srf_clamp_check),
              new Eto.Forms.TableRow(null, m_srf_closed_check),
              new Eto.Forms.TableRow(null, m_srf_bipolar_check)
            }
          };
        }
        return panel;
      }
      void CallForHelp()
      {
        // Opens help through the native call; the dialog stays open.
        UnsafeNativeMethods.CallIgesHelp();
      }

      /// <summary>
      /// Saves the window position, then copies every control into m_options and closes with the
      /// given result. The name is taken exactly as typed, even if empty. Each dropdown value
      /// changes only when its key parses to a defined enum member. Each checkbox maps an
      /// indeterminate (null) state to false.
      /// </summary>
      void OnOk(Rhino.Commands.Result result)
      {
        this.SavePosition();

        m_options.Name = m_name_edit.Text;

        IgesOptions.IgeswVersion igsVersion;
        // TryParse also accepts numeric text such as "7", which can produce a value that is not a
        // declared member. IsDefined rejects such values, so only a listed version replaces the
        // current one.
        if (Enum.TryParse(m_version_control.SelectedKey, out igsVersion) && Enum.IsDefined(typeof(IgesOptions.IgeswVersion), igsVersion))
          m_options.IgesVersion = igsVersion;

        IgesOptions.Eol eol;
        if (Enum.TryParse(m_text_type_control.SelectedKey, out eol) && Enum.IsDefined(typeof(IgesOptions.Eol), eol))
          m_options.EolType = eol;

        double sc;
        // Text that does not parse as a number leaves the previous scale. The scale is shown and
        // read back in invariant culture.
        if (double.TryParse(m_scale_edit.Text, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out sc))
          m_options.Scale = sc;

        IgesOptions.PointObjects po;
        if (Enum.TryParse(m_points_control.SelectedKey, out po) && Enum.IsDefined(typeof(IgesOptions.PointObjects), po))
          m_options.PointType = po;

        IgesOptions.MaxDegree cmd;
        if (Enum.TryParse(m_crv_degree_control.SelectedKey, out cmd) && Enum.IsDefined(typeof(IgesOptions.MaxDegree), cmd))
          m_options.CurveMaxDegree = cmd;

        // Checked is a nullable bool, and ?? false turns the indeterminate state into false.
        m_options.CompositeCurvesAsSingleBsplines = m_crv_composite_check.Checked ?? false;
        m_options.SimplifyCurves = m_crv_simple_check.Checked ?? false;
        m_options.FitRationalCurves = m_crv_rational_check.Checked ?? false;
        m_options.ClampCurveEndKnots = m_crv_clamp_check.Checked ?? false;

        IgesOptions.Surfaces srf;
        if (Enum.TryParse(m_surfaces_control.SelectedKey, out srf) && Enum.IsDefined(typeof(IgesOptions.Surfaces), srf))
          m_options.SurfaceType = srf;

        IgesOptions.PolySurfaces psrf;
        if (Enum.TryParse(m_polysurfaces_control.SelectedKey, out psrf) && Enum.IsDefined(typeof(IgesOptions.PolySurfaces), psrf))
          m_options.PolySurfaceType = psrf;

        IgesOptions.Solids sld;
        if (Enum.TryParse(m_solids_control.SelectedKey, out sld) && Enum.IsDefined(typeof(IgesOptions.Solids), sld))
          m_options.SolidType = sld;

        IgesOptions.MaxDegree srfcmd;
        if (Enum.TryParse(m_srf_degree_control.SelectedKey, out srfcmd) && Enum.IsDefined(typeof(IgesOptions.MaxDegree), srfcmd))
          m_options.MaxSurfaceDegree = srfcmd;

        m_options.SimplifySurfaces = m_srf_simple_check.Checked ?? false;
        m_options.FitRationalSurfaces = m_srf_rational_check.Checked ?? false;
        m_options.ClampSurfaceEndKnots = m_srf_clamp_check.Checked ?? false;
        m_options.SplitClosedSurfaces = m_srf_closed_check.Checked ?? false;
        m_options.SplitBiPolarSurfaces = m_srf_bipolar_check.Checked ?? false;

        // Closes with Success, the value the OK handler passes in, so ShowEditTypeDetailsDialog
        // reports that the options were accepted.
        Close(result);
      }
    }
    /// <summary>
    /// Shows the type-management dialog with the non-deleted type names and the current type
    /// selected. It returns the dialog's closing code to DialogUI. That code is ShowEditTypesDialog
    /// after an action, ShowDetailedDialog after Close, or Success if the window is closed without
    /// a button, because the dialog's Result starts as Success.
    /// </summary>
    public IgesDialogResult ShowEditTypesDialog(bool bInCommand)
    {
      var dialog = new ExportIgesEditTypesDialog {BInCommand = bInCommand};
      dialog.RestorePosition();
      var options = OptionsTable;

      // Stays -1 unless the current table index belongs to a listed entry.
      int currentTypeIndex = -1;

      for (int i = 0; i < options.Count; i++)
      {
        if (!options[i].Deleted)
        {
          dialog.OptionsList.Items.Add( options[i].Name );
          // Table and list positions differ when entries are deleted. Example: with four entries,
          // entry 1 deleted and OptionIndex 2, the list holds entries 0, 2 and 3, so entry 2 is
          // selected at list position 1.
          if (options.OptionIndex == i)
            currentTypeIndex = dialog.OptionsList.Items.Count - 1;
        }
      }

      // When the current entry is deleted or out of range, no item is selected.
      if (currentTypeIndex >= 0)
        dialog.OptionsList.SelectedIndex = currentTypeIndex;
      return dialog.ShowModal(Rhino.UI.RhinoEtoApp.MainWindow);
    }
    /// <summary>
    /// Shows the simple dialog with the type list and the "do not show again" box. It returns its
    /// closing code to DialogUI. A change to that box, confirmed outside a command, is followed by
    /// one extra notice dialog.
    /// </summary>
    public IgesDialogResult ShowSimpleDialog(bool bInCommand)
    {
      // The same gate as in UI. With "DontShowDialog" set and not inside a command, it returns
      // Success without showing anything. This matters when DialogUI reaches this method from
      // another dialog.
      if (!(!Instance.Settings.GetBool("DontShowDialog", false) || bInCommand))
        return IgesDialogResult.Success;

      // Both branches create the same dialog type. The flag is set only when true, because a new
      // dialog's BInCommand is already false.
      var dialog = bInCommand ? new ExportIgesSimpleDialog {BInCommand = bInCommand} : new ExportIgesSimpleDialog();
      dialog.RestorePosition();
      var options = OptionsTable;

      int currentTypeIndex = -1;
      for (var i = 0; i < options.Count; i++)
      {
        if (!options[i].Deleted)
        {
          dialog.OptionsList.Items.Add(options[i].Name);
          // Converts the current table index into a list position that skips deleted entries, as
          // in ShowEditTypesDialog.
          if (options.OptionIndex == i)
            currentTypeIndex = dialog.OptionsList.Items.Count - 1;
        }
      }
      if (currentTypeIndex >= 0)
        dialog.OptionsList.SelectedIndex = currentTypeIndex;

      dialog.CheckDontShowDialog.Checked = Instance.Settings.GetBool("DontShowDialog", false);

      // Reads the setting again before ShowModal so that after the dialog closes, a changed
      // checkbox can be told apart from an unchanged one.
      bool old = Instance.Settings.GetBool("DontShowDialog", false);
      var result = dialog.ShowModal(Rhino.UI.RhinoEtoApp.MainWindow);

      if (result == IgesDialogResult.Success)
      {
        if (!bInCommand)
        {
          // The notice appears only when the box was toggled and the dialog was confirmed outside
          // a command.
          if (old != (dialog.CheckDontShowDialog.Checked ?? false))
          {
            var disableDialogDialog = new ExportIgesDisableDialogDialog();
            disableDialogDialog.ShowModal(Rhino.UI.RhinoEtoApp.MainWindow);
          }
        }
      }
      return result;
    }

    /// <summary>
    /// Shows the detailed dialog filled from Settings, the unit list and the type table. It returns
    /// the dialog's closing code, or Success at once when the "DontShowDialog" gate skips it. On
    /// Success, m_units is taken from the chosen unit.
    /// </summary>
    public IgesDialogResult ShowDetailedDialog(bool bInCommand)
    {
      var result = IgesDialogResult.Success;

      if (!Instance.Settings.GetBool("DontShowDialog", false) || bInCommand)
      {
        var dialog = bInCommand ? new ExportIgesDetailedDialog {BInCommand = bInCommand} : new ExportIgesDetailedDialog();
        dialog.RestorePosition();
        var options = OptionsTable;

        // Selects position 0 before the items are added. If the current type is found among the
        // listed entries, the loop below replaces that selection.
        dialog.OptionsList.SelectedIndex = 0;
        for (var i = 0; i < options.Count; i++)
        {
          if (!options[i].Deleted)
          {
            dialog.OptionsList.Items.Add( options[i].Name );
            if (options.OptionIndex == i)
              dialog.OptionsList.SelectedIndex = dialog.OptionsList.Items.Count - 1;
          }
        }


        // Adds the localized unit names in the order of GetUnitSystemNameList, so list position =
        // unit value - 1.
        var unitList = GetUnitSystemNameList();
        for (var i = 0; i < unitList.Length; i++)
          dialog.UnitsList.Items.Add(unitList[i].Local);

        // m_units is replaced by the stored unit when one exists, so list position = unit - 1. For
        // example, Inches (8) selects position 7.
        int unitSettings = Instance.Settings.GetInteger("Units", (int) m_units);
        m_units = (Rhino.UnitSystem) unitSettings;
        dialog.UnitsList.SelectedIndex = (int)m_units - 1;
        dialog.CheckDontShowDialog.Checked = Instance.Settings.GetBool("DontShowDialog", false);
        dialog.CheckNotes.Checked = Instance.Settings.GetBool("NotesInStartSection", true);
        dialog.CheckRenderColor.Checked = Instance.Settings.GetBool("RenderColorAsIgesColor", true);

        dialog.AuthorEdit.Text = Instance.Settings.GetString("Author", string.Empty);
        dialog.OrganizationEdit.Text = Instance.Settings.GetString("Organization", string.Empty);
        dialog.SendersEdit.Text = Instance.Settings.GetString("Sender", string.Empty);
        dialog.ReceiversEdit.Text = Instance.Settings.GetString("Receiver", string.Empty);
        // Shown in invariant culture; SaveSettings parses it back with the invariant culture.
        dialog.TolEdit.Text = Instance.Settings.GetDouble("Tolerance", 0.001).ToString(System.Globalization.CultureInfo.InvariantCulture);

        // Captured before ShowModal so a toggle of the checkbox can be detected afterwards.
        bool old = Instance.Settings.GetBool("DontShowDialog", false);
        result = dialog.ShowModal(Rhino.UI.RhinoEtoApp.MainWindow);

        if (result == IgesDialogResult.Success)
        {
          if (!bInCommand)
          {
            if (old != (dialog.CheckDontShowDialog.Checked ?? false))
            {
              var disableDialogDialog = new ExportIgesDisableDialogDialog();
              disableDialogDialog.ShowModal(Rhino.UI.RhinoEtoApp.MainWindow);
            }
          }
          // Maps the chosen position back to a unit by adding 1, the same value SaveSettings has
          // already written to "Units".
          m_units = (Rhino.UnitSystem) (dialog.UnitsList.SelectedIndex + 1);
        }
      }
      return result;
    }

    /// <summary>
    /// Detailed export dialog. Its controls are public fields so ShowDetailedDialog can fill them
    /// before ShowModal. OK, Simple Controls and Edit Types all save the controls to Settings
    /// through OnOk, then close with the code DialogUI should act on next. Cancel and closing the
    /// window report Cancel without saving.
    /// </summary>
    class ExportIgesDetailedDialog :
      Eto.Forms.Dialog<IgesDialogResult>
    {
      public bool BInCommand;
      public readonly Eto.Forms.DropDown OptionsList;
      public readonly Eto.Forms.DropDown UnitsList;
      public readonly Eto.Forms.CheckBox CheckDontShowDialog;
      public readonly Eto.Forms.CheckBox CheckNotes;
      public readonly Eto.Forms.CheckBox CheckRenderColor;
      public readonly Eto.Forms.TextBox AuthorEdit;
      public readonly Eto.Forms.TextBox OrganizationEdit;
      public readonly Eto.Forms.TextBox SendersEdit;
      public readonly Eto.Forms.TextBox ReceiversEdit;
      public readonly Eto.Forms.TextBox TolEdit;


      public ExportIgesDetailedDialog()
      {
        Title = Rhino.UI.Localization.LocalizeString("IGES Export Detailed Options", 21);
        Resizable = false;
        // Preset to Cancel, so closing the window without a button ends DialogUI with Cancel.
        Result = IgesDialogResult.Cancel;

        OptionsList = new Eto.Forms.DropDown();
        UnitsList = new Eto.Forms.DropDown();
        CheckDontShowDialog = new Eto.Forms.CheckBox
        {
          Text = Rhino.UI.Localization.LocalizeString("Always use these settings.  Do not show this dialog again.", 22)
        };

        var editTypesButton = new Eto.Forms.Button { Text = Rhino.UI.Localization.LocalizeString("Edit Types...", 23) };
        editTypesButton.Click += (sender, e) => EditTypes();

        AuthorEdit = new Eto.Forms.TextBox();
        OrganizationEdit = new Eto.Forms.TextBox();
        SendersEdit = new Eto.Forms.TextBox();
        ReceiversEdit = new Eto.Forms.TextBox();
        TolEdit = new Eto.Forms.TextBox();
        CheckNotes = new Eto.Forms.CheckBox {Text = Rhino.UI.Localization.LocalizeString("Include Rhino notes in IGES file", 24)};
        CheckRenderColor = new Eto.Forms.CheckBox {Text = Rhino.UI.Localization.LocalizeString("Use render color as IGES entity color", 25)};
        
        Eto.Forms.TableLayout layout;
        // On Windows the notes, render-colour and "do not show" checkboxes sit in the outer
        // layout. Elsewhere they sit in the inner table under an empty first cell, and labels are
        // right-aligned.
        if (Rhino.Runtime.HostUtils.RunningOnWindows)
        {
          var tableLayout = new Eto.Forms.TableLayout
          {
            Spacing = new Eto.Drawing.Size(5, 5),
            Rows =
            {
              new Eto.Forms.TableRow(
                new Eto.Forms.Label {Text = Rhino.UI.Localization.LocalizeString("Author:", 26)},
                AuthorEdit
              ),

              new Eto.Forms.TableRow(
                new Eto.Forms.Label {Text = Rhino.UI.Localization.LocalizeString("Organization:", 27)},

                OrganizationEdit
              ),
              new Eto.Forms.TableRow(
                new Eto.Forms.Label {Text = Rhino.UI.Localization.LocalizeString("Sender's product ID:", 28)}, 
                SendersEdit
              ),
              new Eto.Forms.TableRow(
                new Eto.Forms.Label {Text = Rhino.UI.Localization.LocalizeString("Receiver's product ID:", 29)}, 
                ReceiversEdit
              ),
              null,
              null,
              new Eto.Forms.TableRow(
                new Eto.Forms.Label {Text = Rhino.UI.Localization.LocalizeString("IGES Tolerance:", 30)}, 
                TolEdit
              ),
              new Eto.Forms.TableRow(
                new Eto.Forms.Label{Text = Rhino.UI.Localization.LocalizeString("IGES Units:", 31)}, 
                UnitsList
              )
            }
          };

          layout = new Eto.Forms.TableLayout
          {
            Spacing = new Eto.Drawing.Size(5, 5),
            Rows =
            {
              new Eto.Forms.TableRow(OptionsList, editTypesButton),
              null,
              null,
              new Eto.Forms.TableRow(tableLayout),
              null,
              null,
              new Eto.Forms.TableRow(CheckNotes),
              new Eto.Forms.TableRow(CheckRenderColor),
              null,
              null,
              new Eto.Forms.TableRow(CheckDontShowDialog)
            }
          };
        }
        else
        {
          var tableLayout = new Eto.Forms.TableLayout
          {
            Spacing = new Eto.Drawing.Size(5, 5),
            Rows =
            {
              new Eto.Forms.TableRow(
                new Eto.Forms.Label
                {
                  Text = Rhino.UI.Localization.LocalizeString("Author:", 32), 
                  TextAlignment = Eto.Forms.TextAlignment.Right
                },
                AuthorEdit
              ),
              new Eto.Forms.TableRow(
                new Eto.Forms.Label
                {
                  Text = Rhino.UI.Localization.LocalizeString("Organization:", 33), 
                  TextAlignment = Eto.Forms.TextAlignment.Right
                },
                OrganizationEdit
              ),
              new Eto.Forms.TableRow(
                new Eto.Forms.Label
                {
                  Text = Rhino.UI.Localization.LocalizeString("Sender's product ID:", 34), 
                  TextAlignment = Eto.Forms.TextAlignment.Right
                }, 
                SendersEdit
              ),
              new Eto.Forms.TableRow(
                new Eto.Forms.Label
                {
                  Text = Rhino.UI.Localization.LocalizeString("Receiver's product ID:", 35), 
                  TextAlignment = Eto.Forms.TextAlignment.Right
                }, 
                ReceiversEdit
              ),
              null,
              null,
              new Eto.Forms.TableRow(
                new Eto.Forms.Label
                {
                  Text = Rhino.UI.Localization.LocalizeString("IGES Tolerance:", 36), 
                  TextAlignment = Eto.Forms.TextAlignment.Right
                }, 
                TolEdit
              ),
              new Eto.Forms.TableRow(
                new Eto.Forms.Label
                {
                  Text = Rhino.UI.Localization.LocalizeString("IGES Units:", 37), 
                  TextAlignment = Eto.Forms.TextAlignment.Right
                }, 
                UnitsList
              ),
              null,
              null,
              new Eto.Forms.TableRow(null, CheckNotes),
              new Eto.Forms.TableRow(null, CheckRenderColor),
              null,
              null,
              new Eto.Forms.TableRow(null, CheckDontShowDialog)
            }
          };
          layout = new Eto.Forms.TableLayout
          {
            Spacing = new Eto.Drawing.Size(5, 5),
            Rows =
            {
              new Eto.Forms.TableRow(OptionsList, editTypesButton),
              null,
              null,
              new Eto.Forms.TableRow(tableLayout)
            }
          };
        }

        // On non-Windows hosts the confirm button reads "Export" instead of "OK"; its handler is
        // the same.
        string btnOkCaption = Rhino.UI.Localization.LocalizeString("OK", 38);
        if (!Rhino.Runtime.HostUtils.RunningOnWindows)
          btnOkCaption = Rhino.UI.Localization.LocalizeString("Export", 39);

        DefaultButton = new Eto.Forms.Button { Text = btnOkCaption };
        DefaultButton.Click += (sender, e) => OnOk(IgesDialogResult.Success);

        AbortButton = new Eto.Forms.Button { Text = Rhino.UI.Localization.LocalizeString("Cancel", 40) };
        AbortButton.Click += (sender, e) => Close(IgesDialogResult.Cancel);

        var helpBtn = new Eto.Forms.Button { Text = Rhino.UI.Localization.LocalizeString("Help", 41) };
        helpBtn.Click += (sender, e) => CallForHelp();

        var simpleBtn = new Eto.Forms.Button { Text = Rhino.UI.Localization.LocalizeString("Simple Controls...", 42) };
        simpleBtn.Click += (sender, e) => SimpleDialog();

        // On Windows the order is OK, Cancel, Help, Simple Controls. Elsewhere it is Simple
        // Controls, Cancel, then the default button, with no Help.
        var buttons = new Eto.Forms.TableRow(null, DefaultButton, AbortButton, helpBtn, simpleBtn);
        if (!Rhino.Runtime.HostUtils.RunningOnWindows)
          buttons = new Eto.Forms.TableRow(null, null, simpleBtn, AbortButton, DefaultButton);

        var actionLayout = new Eto.Forms.TableLayout { Spacing = new Eto.Drawing.Size(5, 5), Rows = { buttons } };

        Content = new Eto.Forms.TableLayout
        {
          Padding = new Eto.Drawing.Padding(10),
          Spacing = new Eto.Drawing.Size(5, 5),
          Rows =
          {
            layout,
            null,
            null,
            actionLayout
          }
        };
      }

      /// <summary>
      /// Writes every control to Settings. UI later reads these keys to fill the native header. The
      /// tolerance is stored only if it parses in invariant culture; for example, "0,01" fails
      /// because Float style allows no thousands separator, so the previous tolerance stays.
      /// </summary>
      private void SaveSettings()
      {
        ExportIgesPlugIn.Instance.Settings.SetBool("NotesInStartSection", CheckNotes.Checked ?? false);
        ExportIgesPlugIn.Instance.Settings.SetBool("RenderColorAsIgesColor", CheckRenderColor.Checked ?? false) ;
        ExportIgesPlugIn.Instance.Settings.SetBool("DontShowDialog", CheckDontShowDialog.Checked ?? false);
        ExportIgesPlugIn.Instance.Settings.SetString("Author", AuthorEdit.Text);
        ExportIgesPlugIn.Instance.Settings.SetString("Organization", OrganizationEdit.Text);
        ExportIgesPlugIn.Instance.Settings.SetString("Sender", SendersEdit.Text);
        ExportIgesPlugIn.Instance.Settings.SetString("Receiver", ReceiversEdit.Text);

        double tol;
        if (double.TryParse(TolEdit.Text, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out tol))
          ExportIgesPlugIn.Instance.Settings.SetDouble("Tolerance", tol);

        // List position + 1 gives the unit, matching the order used to fill UnitsList. The unit is
        // kept both in m_units and in the "Units" setting.
        ExportIgesPlugIn.Instance.m_units = (Rhino.UnitSystem) (UnitsList.SelectedIndex + 1);
        ExportIgesPlugIn.Instance.Settings.SetInteger("Units", (int) ExportIgesPlugIn.Instance.m_units);

        // The selected key is looked up as a type name. When there is no match, OptionIndex keeps
        // its value, and that value is the one stored as "CurrentIndex".
        int newTypeIndex = ExportIgesPlugIn.Instance.OptionsTable.FindOption(OptionsList.SelectedKey, false);
        if (newTypeIndex != -1)
          ExportIgesPlugIn.Instance.OptionsTable.OptionIndex = newTypeIndex;

        ExportIgesPlugIn.Instance.Settings.SetInteger("CurrentIndex", ExportIgesPlugIn.Instance.OptionsTable.OptionIndex);
      }
      /// <summary>
      /// Saves the window position and the settings before closing. Every button that uses it
      /// therefore keeps the user's edits, whichever dialog DialogUI shows next.
      /// </summary>
      void OnOk(IgesDialogResult result)
      {
        this.SavePosition();
        SaveSettings();
        Close(result);
      }

      /// <summary>
      /// Clearing "UseDetailedDialog" makes later DialogUI runs open the simple dialog first. The
      /// close code makes the current run switch to it now.
      /// </summary>
      void SimpleDialog()
      {
        ExportIgesPlugIn.Instance.Settings.SetBool("UseDetailedDialog", false);
        OnOk(IgesDialogResult.ShowSimpleDialog);
      }

      /// <summary>
      /// Saves the current edits, then hands control to the type-management dialog through
      /// DialogUI.
      /// </summary>
      void EditTypes()
      {
        OnOk(IgesDialogResult.ShowEditTypesDialog);
      }

      void CallForHelp()
      {
        UnsafeNativeMethods.CallIgesHelp();
      }
    }
    /// <summary>
    /// Type-management dialog listing the export types, with New, Copy, Edit, Delete, Close and
    /// Help buttons. Each editing action closes this dialog, changes the table, and returns
    /// ShowEditTypesDialog, so DialogUI reopens it with a freshly built list. Close makes the
    /// selected type current and returns ShowDetailedDialog.
    /// </summary>
    class ExportIgesEditTypesDialog :
      Eto.Forms.Dialog<IgesDialogResult>
    {
      public bool BInCommand;
      public readonly Eto.Forms.DropDown OptionsList;
      public ExportIgesEditTypesDialog()
      {
        Title = Rhino.UI.Localization.LocalizeString("IGES Export Types", 80);
        Resizable = false;
        // Preset to Success, so closing the window without a button ends DialogUI with Success.
        Result = IgesDialogResult.Success;

        OptionsList = new Eto.Forms.DropDown();

        var layout = new Eto.Forms.TableLayout
        {
          Spacing = new Eto.Drawing.Size(5, 5),
          Rows =
          {
            new Eto.Forms.TableRow(OptionsList),
            null,
            null
          }
        };

        DefaultButton = new Eto.Forms.Button { Text = Rhino.UI.Localization.LocalizeString("Close", 81) };
        DefaultButton.Click += (sender, e) => OnOk();

        var helpBtn = new Eto.Forms.Button { Text = Rhino.UI.Localization.LocalizeString("Help", 82) };
        helpBtn.Click += (sender, e) => CallForHelp();

        var newButton = new Eto.Forms.Button { Text = Rhino.UI.Localization.LocalizeString("New...", 83) };
        newButton.Click += (sender, e) => NewIgesOption();

        var copyButton = new Eto.Forms.Button { Text = Rhino.UI.Localization.LocalizeString("Copy Type", 84 ) };
        copyButton.Click += (sender, e) => CopyIgesOption();

        var editButton = new Eto.Forms.Button { Text = Rhino.UI.Localization.LocalizeString("Edit...", 85) };
        editButton.Click += (sender, e) => EditIgesOption();

        var deleteButton = new Eto.Forms.Button {Text = Rhino.UI.Localization.LocalizeString("Delete", 86)};
        deleteButton.Click += (sender, e) => DeleteIgesOption();

        // Both branches put the action buttons in a column beside the list. On Windows the bottom
        // row is Close and Help with 5-pixel spacing. Elsewhere there is only Close and no
        // spacing.
        if (!Rhino.Runtime.HostUtils.RunningOnWindows)
        {
          var buttonsLayout = new Eto.Forms.TableLayout
          {
            Spacing = new Eto.Drawing.Size(0, 0),
            Rows =
            {
              new Eto.Forms.TableRow(newButton),
              new Eto.Forms.TableRow(copyButton),
              new Eto.Forms.TableRow(editButton),
              new Eto.Forms.TableRow(deleteButton)
            }
          };

          Content = new Eto.Forms.TableLayout
          {
            Padding = new Eto.Drawing.Padding(10),
            Rows =
            {
              new Eto.Forms.TableRow(layout, buttonsLayout),
              null,
              new Eto.Forms.TableRow(null, DefaultButton)
            }
          };
        }
        else
        {
          var buttonsLayout = new Eto.Forms.TableLayout
          {
            Spacing = new Eto.Drawing.Size(5, 5),
            Rows =
            {
              new Eto.Forms.TableRow(newButton),
              new Eto.Forms.TableRow(copyButton),
              new Eto.Forms.TableRow(editButton),
              new Eto.Forms.TableRow(deleteButton)
            }
          };

          Content = new Eto.Forms.TableLayout
          {
            Padding = new Eto.Drawing.Padding(10),
            Spacing = new Eto.Drawing.Size(5, 5),
            Rows =
            {
              new Eto.Forms.TableRow(layout, buttonsLayout),
              null,
              null,
              new Eto.Forms.TableRow(DefaultButton, helpBtn)
            }
          };
        }
      }

      /// <summary>
      /// Makes the selected type current when its key matches a name in the table, then returns to
      /// the detailed dialog.
      /// </summary>
      void OnOk()
      {
        int newTypeIndex = ExportIgesPlugIn.Instance.OptionsTable.FindOption(OptionsList.SelectedKey, false);
        if (newTypeIndex != -1)
          ExportIgesPlugIn.Instance.OptionsTable.OptionIndex = newTypeIndex;

        Close(IgesDialogResult.ShowDetailedDialog);
      }

      /// <summary>
      /// Closes this dialog before opening the modal type editor, so only the editor is shown while
      /// it runs. The editor's result comes back through the out parameter.
      /// </summary>
      void EditOption(ref IgesOptions options, out Rhino.Commands.Result result)
      {
        this.SavePosition();
        Close();
        result = ExportIgesPlugIn.Instance.ShowEditTypeDetailsDialog(ref options);
      }

      /// <summary>
      /// Creates a type with default values and a name from Unnamed, and lets the user edit it. On
      /// Success it appends the type to the table and makes it current. Either way it returns
      /// ShowEditTypesDialog so the list is rebuilt.
      /// </summary>
      void NewIgesOption()
      {
        IgesOptions options = new IgesOptions();

        string unnamed;
        ExportIgesPlugIn.Instance.OptionsTable.Unnamed(out unnamed);
        options.Name = unnamed;

        Rhino.Commands.Result result;
        EditOption(ref options, out result);
        // When the editor is cancelled, nothing is added and the current type is unchanged.
        if (result == Rhino.Commands.Result.Success)
        {
          ExportIgesPlugIn.Instance.OptionsTable.AddOption(options, false);
          // Makes the last index, Count - 1, current; that is the position this code uses for the
          // entry just added.
          ExportIgesPlugIn.Instance.OptionsTable.OptionIndex = ExportIgesPlugIn.Instance.OptionsTable.Count - 1;
        }
        Close(IgesDialogResult.ShowEditTypesDialog);
      }
      
      /// <summary>
      /// Builds a new IgesOptions from the selected entry and opens the editor on it. On Success
      /// the edited object is added to the table as a further entry and made current. With no
      /// matching selection, nothing is edited or added.
      /// </summary>
      void CopyIgesOption()
      {
        int i = ExportIgesPlugIn.Instance.OptionsTable.FindOption(OptionsList.SelectedKey, false);
        if (i != -1)
        {
          var options = new IgesOptions(ExportIgesPlugIn.Instance.OptionsTable.OptionAt(i));
          Rhino.Commands.Result result;
          EditOption(ref options, out result);
          if (result == Rhino.Commands.Result.Success)
          {
            ExportIgesPlugIn.Instance.OptionsTable.AddOption(options, false);
            ExportIgesPlugIn.Instance.OptionsTable.OptionIndex = ExportIgesPlugIn.Instance.OptionsTable.Count - 1;
          }
        }

        Close(IgesDialogResult.ShowEditTypesDialog);
      }

      /// <summary>
      /// Opens the editor on an IgesOptions built from the selected entry. On Success, ModifyOption
      /// writes the result back at the same index i, and i becomes current. On cancel, ModifyOption
      /// is not called.
      /// </summary>
      void EditIgesOption()
      {
        int i = ExportIgesPlugIn.Instance.OptionsTable.FindOption(OptionsList.SelectedKey, false);
        if (i != -1)
        {
          var options = new IgesOptions(ExportIgesPlugIn.Instance.OptionsTable.OptionAt(i));
          Rhino.Commands.Result result;
          EditOption(ref options, out result);
          if (result == Rhino.Commands.Result.Success)
          {
            ExportIgesPlugIn.Instance.OptionsTable.ModifyOption(options, i, false);
            ExportIgesPlugIn.Instance.OptionsTable.OptionIndex = i;
          }
        }

        Close(IgesDialogResult.ShowEditTypesDialog);
      }

      void DeleteIgesOption()
      {
        int i = ExportIgesPlugIn.Instance.OptionsTable.FindOption(OptionsList.SelectedKey, false);
        if (i != -1)
        {
          // Removes entry i through DeleteOption, then picks a new current type with the search
          // below. With no matching selection, the table is left alone.
          ExportIgesPlugIn.Instance.OptionsTable.DeleteOption(i, false);
          // Moves the current type to the nearest non-deleted entry before the deleted one, or
          // else to the first non-deleted entry in the table.
          var table = ExportIgesPlugIn.Instance.OptionsTable;
          // Example: with entries 0 and 1 flagged Deleted and i = 2, the backward scan checks 1
          // and 0 and ends at -1. The forward scan then starts at 0 and stops at the first entry
          // not flagged Deleted.
          int j = i - 1;
          while (j >= 0 && table[j].Deleted)
            j--;
          if (j < 0)
          {
            j = 0;
            // The forward scan stops at Count - 1 whether or not that last entry is deleted, so j
            // never goes past the end of the table.
            while (j < table.Count - 1 && table[j].Deleted)
              j++;
          }
          table.OptionIndex = j;
        }
        Close(IgesDialogResult.ShowEditTypesDialog);
      }

      void CallForHelp()
      {
        // Opens help through the native call and leaves the dialog and the table untouched.
        UnsafeNativeMethods.CallIgesHelp();
      }
    }
  }
}
