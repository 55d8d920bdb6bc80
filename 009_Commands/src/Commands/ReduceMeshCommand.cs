/*
 * Reduces the polygon count of user-selected meshes and replaces each selected object with its
 * reduced copy. RunCommand collects the meshes and totals their faces, counting each quad as two
 * triangles. CallUi then fills a shared mesh list in one of two ways. Interactive runs use a
 * dialog that can preview the result through a display conduit. Scripted runs ask for options on
 * the command line and reduce at once. RunCommand then swaps each selected object for the mesh at
 * the same index in that list.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using Eto.Drawing;
using Eto.Forms;
using Rhino;
using Rhino.UI;
using Rhino.Commands;
using Rhino.Display;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.Input.Custom;
using Rhino.DocObjects;
using Rhino.Collections;

namespace Commands.Commands
{
  public class ReduceMeshCommand : Rhino.Commands.Command
  {
    public ReduceMeshCommand()
    {

    }

    public override string EnglishName { get { return LOC.COMMANDNAME("ReduceMesh"); } }

    /// <summary>
    /// These fields are passed by ref into CallUi, so settings chosen in one run become the
    /// starting values for the next run on this command instance.
    /// </summary>
    private double m_reduction_percent;
    private bool m_planar_only;
    private int m_radio_button_checked;
    /// <summary>
    /// Accuracy runs from 1 (fast) to 10 (accurate); 7 is the default until a run changes it.
    /// </summary>
    private int m_accuracy = 7;

    private static double FractionToPercent(int subPart, int total)
    {
      // Example: subPart 250 of total 1000 gives 25.0; subPart 1200 of 1000 gives 120, which the
      // clamp below cuts to 100.
      double result = (100.0)*((double) subPart/total);
      // clamp result between 0 and 100
      return Math.Max(Math.Min(result, 100.0), 0.0);
    }

    private static int PercentMultiply(double percent, int total)
    {
      double result = percent/100.0*total;
      // Math.Round uses banker's rounding by default, so 50% of 5 (2.5) gives 2, not 3.
      return (int)Math.Round(result);
    }

    protected override Result RunCommand(RhinoDoc doc, RunMode mode)
    {
      // Have the user select some meshes
      GetObject go = new GetObject();
      go.SetCommandPrompt(Localization.LocalizeString("Select meshes",137));
      go.GeometryFilter = ObjectType.Mesh;
      // Minimum one object, and a maximum of 0 means there is no upper limit.
      go.GetMultiple(1, 0);
      if (go.Result() != GetResult.Object || go.ObjectCount < 1)
      {
        // Cancel and Nothing end quietly; any other failed result prints a message before
        // cancelling.
        if (go.Result() == GetResult.Cancel || go.Result() == GetResult.Nothing)
          return Result.Cancel;

        RhinoApp.WriteLine(Localization.LocalizeString("At least one mesh is required.",138));
        return Result.Cancel;
      }

      int faceCount = 0;
      for (int i = 0; i < go.ObjectCount; i++)
      {
        var meshGeom = go.Object(i).Mesh();
        if (meshGeom == null)
          return Result.Failure;

        // Quads count double so the total is in triangle units, matching how ReduceMeshFunction
        // counts faces after it splits quads.
        faceCount += meshGeom.Faces.TriangleCount + 2 * meshGeom.Faces.QuadCount;
      }

      // Scripted runs and macros get command-line options instead of the dialog.
      bool displayDialog = mode == RunMode.Interactive;

      RhinoList<Mesh> meshArray = new RhinoList<Mesh>();
      var rc = CallUi(doc, go, meshArray, faceCount, ref m_reduction_percent, ref m_planar_only,
        ref m_accuracy, ref m_radio_button_checked, displayDialog)
        ;

      // Hidden selected objects are shown again whether or not the reduction succeeded, before the
      // result is checked.
      foreach (var objRef in go.Objects())
      {
        var originalRhinoObject = objRef.Object();
        if (originalRhinoObject == null)
          return Result.Failure;

        if (originalRhinoObject.IsHidden)
        {
          doc.Objects.Show(originalRhinoObject, false);
        }
      }

      if (rc != Result.Success)
      {
        doc.Views.Redraw();
        return Result.Failure;
      }

      // meshArray is filled in selection order, so index i pairs each reduced mesh with
      // go.Object(i). Only as many objects are replaced as meshArray holds.
      for (int i = 0; i < meshArray.Count; i++)
      {
        doc.Objects.Replace(go.Object(i), meshArray[i]);
      }

      meshArray.Clear();
      doc.Views.Redraw();
      return Result.Success;
    }

    /// <summary>
    /// The interactive branch leaves the reduction to the dialog, which runs it on Preview or OK
    /// and fills meshArray. The ref settings are copied back only when the dialog returns true.
    /// </summary>
    public Result CallUi(RhinoDoc doc, GetObject go, RhinoList<Mesh> meshArray, int faceCount, ref double reducePercent, ref bool planarOnly, ref int accuracy, ref int radioButtonChecked, bool displayDialog)
    {
      if (displayDialog)
      {
        ReduceMeshDialog dialog = new ReduceMeshDialog(doc, go, meshArray, faceCount, reducePercent, planarOnly, accuracy, radioButtonChecked);
        bool rc = dialog.ShowSemiModal(doc, RhinoEtoApp.MainWindow);
        if (!rc)
          return Result.Cancel;

        reducePercent = dialog.ReducePercent;
        planarOnly = dialog.PlanarOnly;
        accuracy = dialog.Accuracy;
        radioButtonChecked = dialog.RadioButtonChecked;
      }
      else
      {
        if (!AskForOptions(faceCount, ref reducePercent, ref planarOnly, ref accuracy))
          return Result.Cancel;

        if (!ReduceMeshFunction(doc, go, meshArray, reducePercent, planarOnly, accuracy, false, false, null))
          return Result.Failure;
      }
      return Result.Success;
    }

    /// <summary>
    /// The outer loop rebuilds the GetString prompt after each option change, and the inner loop
    /// reads input until something changes. Pressing Enter accepts the current values. Choosing
    /// PlanarOnly sets planarOnly and ends at once. On cancel, any percentage or planar flag
    /// already written through the ref parameters stays changed in the caller.
    /// </summary>
    static bool AskForOptions(int originalTotalFaceCount, ref double faceReducePercentage, ref bool planarOnly, ref int accuracy)
    {
      int numberFaces = originalTotalFaceCount;
      bool end = true;

      OptionInteger number = new OptionInteger(numberFaces);
      OptionDouble percent = new OptionDouble(faceReducePercentage);
      // The bounds keep the command-line accuracy within the same 1 to 10 range as the dialog
      // slider.
      OptionInteger accuracyOption = new OptionInteger(accuracy, 1, 10);

      while (end)
      {
        GetString go = new GetString();
        go.SetCommandPrompt(Localization.LocalizeString("Choose mesh reduction option", 139));
        int faceCountGetId = go.AddOptionInteger(Localization.LocalizeCommandOptionName("FaceCount",78), ref number);
        int faceReductionGetId = go.AddOptionDouble(Localization.LocalizeCommandOptionName("ReductionPercentage",79), ref percent);
        int planarOnlyOptionGetId = go.AddOption(Localization.LocalizeCommandOptionName("PlanarOnly",80));
        int accuracyGetId = go.AddOptionInteger(Localization.LocalizeCommandOptionName("Accuracy",81), ref accuracyOption, Localization.LocalizeString("Accuracy (1=fast, 10=accurate)", 77));
        go.AcceptNothing( true );
        go.AcceptString(false);

        bool stayInLoop = true;
        while (stayInLoop)
        {
          GetResult res = go.Get();
          if (res == GetResult.Cancel)
            return false;

          if (res == GetResult.Nothing)
          {
            end=false;
            stayInLoop = false;
          }
          else if (res == GetResult.Option)
          {
            CommandLineOption cmd_option = go.Option();
            if (cmd_option == null)
              return false;

            int option_index = cmd_option.Index;
            if (planarOnlyOptionGetId == option_index)
            {
              planarOnly = true;
              end = false;
              stayInLoop = false;
              continue;
            }

            if (faceCountGetId == option_index)
            {
              numberFaces = number.CurrentValue;
              // Example: 1000 original faces and a chosen count of 400 gives 100 - 40 = 60 percent
              // reduction.
              faceReducePercentage = 100.0 - FractionToPercent(numberFaces, originalTotalFaceCount);
              stayInLoop = false;
              continue;
            }

            if (faceReductionGetId == option_index)
            {
              faceReducePercentage = percent.CurrentValue;
              // Example: 60 percent of 1000 faces gives 1000 - 600 = 400 remaining faces.
              numberFaces = originalTotalFaceCount - PercentMultiply(faceReducePercentage, originalTotalFaceCount);
              stayInLoop = false;
              continue;
            }

            if (accuracyGetId == option_index)
            {
              // The accuracy value is read only once, after the loops end, so only the prompt is
              // rebuilt here.
              stayInLoop = false;
              continue;
            }
          }
          else
          {
            RhinoApp.WriteLine(Localization.LocalizeString("Invalid option", 140));
          }

        }
      }
      // The chosen accuracy is copied back from accuracyOption for the caller.
      accuracy = accuracyOption.CurrentValue;
      return true;
    }

    /// <summary>
    /// Each selected mesh is duplicated and reduced, and the reduced copies are stored in meshArray
    /// in selection order. The originals are never changed here. The method returns false without
    /// finishing the list when a mesh fails or is cancelled, so meshArray may then hold fewer
    /// meshes than were selected. displayDialog picks message boxes over command-line messages, and
    /// display requests a redraw at the end.
    /// </summary>
    private static bool ReduceMeshFunction(RhinoDoc doc, GetObject go, RhinoList<Mesh> meshArray, double reducePercent, bool planarOnly, int accuracy, bool display, bool displayDialog, CancellationTokenSource cancelTokenSource)
    {
      if (go == null)
        return false;

      if (meshArray == null)
        return false;

      int objCount = go.ObjectCount;
      // The list is emptied first, so a second call, such as a repeated preview, replaces the
      // earlier results instead of adding to them.
      meshArray.Clear();
      meshArray.Capacity = objCount;

      int originalFaceCount = 0;
      foreach(ObjRef objRef in go.Objects())
        originalFaceCount += objRef.Mesh().Faces.TriangleCount + 2 * objRef.Mesh().Faces.QuadCount;

      int finalFaceCount = 0;

      if (cancelTokenSource == null)
        cancelTokenSource = new CancellationTokenSource();

      CancellationToken cancelToken = cancelTokenSource.Token;

      for (int i = 0; i < objCount; i++)
      {
        Mesh reducedMesh = go.Object(i).Mesh().DuplicateMesh();
        // Degenerate faces are removed before the target is computed, so they are left out of
        // objFaceCount.
        reducedMesh.Faces.CullDegenerateFaces();

        // Reduce() does not support quad-faces, so temporarily convert them to triangles
        if (!reducedMesh.Faces.ConvertQuadsToTriangles())
        {
          if (displayDialog)
          {
            Dialogs.ShowMessage(Localization.LocalizeString("Could not convert mesh quads into triangles.",141),
              Localization.LocalizeString("Mesh reduction error",142),
              ShowMessageButton.OK,
              ShowMessageIcon.Exclamation);
          }
          else
          {
            RhinoApp.WriteLine(Localization.LocalizeString("Could not convert mesh quads into triangles.", 143));
          }

          return false;
        }

        // After quad conversion every face is a triangle, so this is the triangle count.
        int objFaceCount = reducedMesh.Faces.Count;

        // Example: 1000 triangles with a 60 percent reduction gives a target of 400.
        int targetFaceCount = PercentMultiply(100.0 - reducePercent, objFaceCount);
        targetFaceCount = (int)Math.Max(1.0, targetFaceCount); // always have at least one face

        string prefix;
        if (objCount > 1)
          prefix = string.Format(CultureInfo.InvariantCulture.NumberFormat, Localization.LocalizeString("Preparing mesh reduction (Mesh {0} of {1})",144), i + 1, objCount);
        else
          prefix = string.Format(CultureInfo.InvariantCulture.NumberFormat, Localization.LocalizeString("Preparing mesh reduction.",145));

        RhinoApp.SetCommandPrompt(prefix);
        // Lets Rhino process pending messages so the new prompt is shown before the long Reduce
        // call.
        RhinoApp.Wait();

        // While Reduce runs, pressing Escape cancels the shared token source. The handler is
        // removed right after, so it does not stay attached between meshes.
        EventHandler eh = new EventHandler((object sender, EventArgs args) =>
        {
          cancelTokenSource.Cancel();
        });
        RhinoApp.EscapeKeyPressed += eh;
        string problemDescription;
        // planarOnly is passed negated as the second argument, so planar-only mode calls Reduce
        // with false there.
        bool success = reducedMesh.Reduce(targetFaceCount, !planarOnly, accuracy, false, cancelToken, null, out problemDescription);
        RhinoApp.EscapeKeyPressed -= eh;

        if (success && reducedMesh.IsValid)
        {
          // Faces are counted before quads are restored, keeping finalFaceCount in triangle units.
          finalFaceCount += reducedMesh.Faces.Count;
          // Adjacent triangles are merged back into quads using a 5 degree angle tolerance and a
          // 2.0 ratio limit.
          reducedMesh.Faces.ConvertTrianglesToQuads( 5.0*Math.PI / 180.0, 2.0); //5 degree tolerance
          meshArray.Add( reducedMesh );
        }
        else
        {
          // A user cancel returns without an error message; other failures are reported.
          if (cancelToken.IsCancellationRequested)
            return false;

          if (displayDialog)
          {
            Dialogs.ShowMessage(Localization.LocalizeString("Could not complete the mesh reduction.\nTry decreasing your reduction percentage or increasing your final face count.",146),
              Localization.LocalizeString("Mesh reduction error",147),
              ShowMessageButton.OK,
              ShowMessageIcon.Exclamation);
          }
          else
          {
            RhinoApp.WriteLine(Localization.LocalizeString("\nCould not complete the mesh reduction.\nTry decreasing your reduction percentage or increasing your final face count.", 148));
          }

          return false;
        }
      }

      // Example: 1000 faces reduced to 400 reports 60 %.
      int percentDif = (int)Math.Round(FractionToPercent(originalFaceCount - finalFaceCount, originalFaceCount));

      RhinoApp.WriteLine(string.Format(CultureInfo.InvariantCulture.NumberFormat, Localization.LocalizeString("Reduced from {0} faces to {1} faces ({2} %)",149), originalFaceCount, finalFaceCount, percentDif));
      RhinoApp.SetCommandPrompt(null);

      if (display)
        doc.Views.Redraw();

      return true;

    }

    /// <summary>
    /// A modal options dialog that can preview the reduction and runs it on OK if no matching
    /// preview exists. It shares meshArray with the command and the preview conduit. The public
    /// fields carry the chosen settings back to CallUi after the dialog closes.
    /// </summary>
    class ReduceMeshDialog : Dialog<bool>
    {
      private readonly RhinoDoc m_doc;
      private readonly GetObject m_go;
      private readonly RhinoList<Mesh> m_mesh_array;
      /// <summary>
      /// ReducePercent, PlanarOnly, Accuracy and RadioButtonChecked are read by CallUi after a true
      /// result.
      /// </summary>
      public double ReducePercent;
      public bool PlanarOnly;
      public int Accuracy;
      public int RadioButtonChecked;
      private readonly int m_face_count;
      /// <summary>
      /// True only while meshArray holds a successful preview made with the current settings;
      /// PullValuesFromDialog clears it when any setting has changed.
      /// </summary>
      private bool m_have_previewed;
      /// <summary>
      /// Guards the two linked NumericUpDown controls so that updating one from the other does not
      /// bounce back endlessly.
      /// </summary>
      private bool bReduceAmountSyncing;

      private Button m_preview_button;
      private NumericUpDown m_reduce_to_numeric_up_down;
      private NumericUpDown m_reduce_by_numeric_up_down;
      private Slider m_accuracy_slider;
      private RadioButton m_radio_button_0;
      private RadioButton m_radio_button_1;
      private RadioButton m_radio_button_2;
      private double m_previewed_reduce_percent;
      private int m_previewed_accuracy;
      private bool m_previewed_planar_only;
      private CancellationTokenSource m_cancellation_token_source;
      private DrawMeshPreviewDisplayConduit m_preview_display_conduit;

      public ReduceMeshDialog(RhinoDoc doc, GetObject go, RhinoList<Mesh> meshArray, int faceCount, double reducePercent, bool planarOnly, int accuracy, int radioButtonChecked)
      {
        m_doc = doc;
        m_go = go;
        m_mesh_array = meshArray;
        m_face_count = faceCount;
        this.ReducePercent = reducePercent;
        this.PlanarOnly = planarOnly;
        this.Accuracy = accuracy;
        this.RadioButtonChecked = radioButtonChecked;
        // BuildUi must run before UpdateUi, because UpdateUi enables and disables the controls
        // that BuildUi creates.
        BuildUi();
        UpdateUi();
        m_cancellation_token_source = null;
        bReduceAmountSyncing = false;
      }

      private void BuildUi()
      {
        const int separatorSpacing = 5;
        bool isOsx = Rhino.Runtime.HostUtils.RunningOnOSX; // set isOsx based on whether we're running on OSX or not

        // Dialog properties
        Title = Localization.LocalizeString("Reduce Mesh Options",150);
        Resizable = false;
        // Any close other than through the default button returns false, and CallUi treats that as
        // a cancel.
        Result = false; // if dialog is aborted - return false;

        // set up the available buttons
        DefaultButton = new Button { Text = isOsx ? Localization.LocalizeString("Reduce",185) : Localization.LocalizeString("O&K",151) };
        DefaultButton.Click += DefaultButton_Click;

        AbortButton = new Button { Text = Localization.LocalizeString("C&ancel",152) };
        AbortButton.Click += AbortButton_Click;

        m_preview_button = new Button { Text = Localization.LocalizeString("P&review",153) };
        m_preview_button.Click += previewButton_Click;

        Closed += OnClosed;

        Label startingPolygonCountLabel = new Label { Text = Localization.LocalizeString("Starting polygon count:",154) };
        Label startPolygonCountDisplay = new Label { Text = string.Format("{0}", m_face_count) };

        TableLayout startingPolygonCountLayout = new TableLayout
        {
          Spacing = new Size( separatorSpacing, separatorSpacing ),
          Rows = { new TableRow( startingPolygonCountLabel, startPolygonCountDisplay ) }
        };

        m_reduce_to_numeric_up_down = new NumericUpDown
        {
          Increment = 1,
          MinValue = 1,
          MaxValue = m_face_count,
          Value = PercentMultiply(100.0 - ReducePercent, m_face_count)
        };

        m_reduce_by_numeric_up_down = new NumericUpDown
        {
          DecimalPlaces = 0,
          Increment = 1,
          MinValue = 0,
          MaxValue = 100,
          Value = Math.Round(ReducePercent)
        };

        m_accuracy_slider = new Slider { MinValue=1, MaxValue=10, Value=Accuracy };

        m_reduce_to_numeric_up_down.ValueChanged += ReduceToNumericUpDownOnValueChanged;
        m_reduce_by_numeric_up_down.ValueChanged += ReduceByNumericUpDownOnValueChanged;

        Label polygonsLabel = new Label { Text = Localization.LocalizeString("polygons",156) };
        Label percentLabel = new Label { Text = Localization.LocalizeString("percent",158) };

        Label fastLabel = new Label { Text = Localization.LocalizeString("Fast",160), TextAlignment = TextAlignment.Left };
        Label accurateLabel = new Label { Text = Localization.LocalizeString("Accurate",161), TextAlignment = TextAlignment.Right };

        // The other two radio buttons name this one as their controller, which puts all three in
        // one exclusive group.
        m_radio_button_0 = new RadioButton(null) { Text = Localization.LocalizeString("Reduce to",155) };
        m_radio_button_1 = new RadioButton(m_radio_button_0) { Text = Localization.LocalizeString("Reduce by",157) };
        m_radio_button_2 = new RadioButton(m_radio_button_0) { Text = Localization.LocalizeString("Planar only",159) };

        m_radio_button_0.CheckedChanged += (a, b) => {
          if (m_radio_button_0.Checked)
            RadioButtonChecked = 0;
          UpdateUi();
        };
        m_radio_button_1.CheckedChanged += (a, b) => {
          if (m_radio_button_1.Checked)
            RadioButtonChecked = 1;
          UpdateUi(); // grayout unused radio button slider
        };
        m_radio_button_2.CheckedChanged += (a, b) => {
          if (m_radio_button_2.Checked)
            RadioButtonChecked = 2;
          UpdateUi(); // grayout unused radio button slider
        };

        // Restores the mode from the previous run. Values other than 0 to 2 leave no button
        // checked.
        switch (RadioButtonChecked)
        {
            case 0: m_radio_button_0.Checked = true; break;
            case 1: m_radio_button_1.Checked = true; break;
            case 2: m_radio_button_2.Checked = true; break;
        }

        TableLayout radioButtonsLayout = new TableLayout
        {
          Spacing = new Size(separatorSpacing, separatorSpacing),

          Rows =
          {
            new TableRow(m_radio_button_0, m_reduce_to_numeric_up_down, polygonsLabel),
            new TableRow(m_radio_button_1, m_reduce_by_numeric_up_down, percentLabel),
            new TableRow(m_radio_button_2, null)
          }
        };

        TableLayout accuracyLayout = new TableLayout
        {
          Spacing = new Size(separatorSpacing, separatorSpacing),

          Rows =
          {
            new TableRow(
              fastLabel,
              new TableCell(m_accuracy_slider, true),
              accurateLabel)
          }
        };

        TableLayout buttonLayout = new TableLayout
        {
          Spacing = new Size(separatorSpacing, separatorSpacing),

          Rows =
          {
            new TableRow(
              m_preview_button,
              null, //scale
              isOsx? AbortButton:DefaultButton,
              isOsx? DefaultButton:AbortButton
              )
            {
              // The button row takes up extra height when the dialog grows taller.
              ScaleHeight = true
            }
          }
        };

        Content = new TableLayout
        {
          Padding = new Padding(10),
          Spacing = new Size(separatorSpacing, separatorSpacing),
          Rows =
          {
             startingPolygonCountLayout,
             radioButtonsLayout,
             accuracyLayout,
             buttonLayout
          }
        };

        // The conduit is enabled right away. It draws nothing until meshArray holds one mesh for
        // each selected object.
        m_preview_display_conduit = new DrawMeshPreviewDisplayConduit(m_go, m_mesh_array) { Enabled = true };
      }

      /// <summary>
      /// The planar-only mode disables both count controls and the accuracy slider, since that mode
      /// uses none of them.
      /// </summary>
      private void UpdateUi()
      {
        switch (RadioButtonChecked)
        {
          case 0:
            m_reduce_to_numeric_up_down.Enabled = true;
            m_reduce_by_numeric_up_down.Enabled = false;
            m_accuracy_slider.Enabled = true;
            break;
          case 1:
            m_reduce_to_numeric_up_down.Enabled = false;
            m_reduce_by_numeric_up_down.Enabled = true;
            m_accuracy_slider.Enabled = true;
            break;
          case 2:
            m_reduce_to_numeric_up_down.Enabled = false;
            m_reduce_by_numeric_up_down.Enabled = false;
            m_accuracy_slider.Enabled = false;
            break;
        }
      }

      private void ReduceByNumericUpDownOnValueChanged(object sender, EventArgs eventArgs)
      {
        double reducePercentage = m_reduce_by_numeric_up_down.Value;
        // Example: 25 percent of 1000 faces gives a reduce-to value of 750. Setting that control
        // fires its own handler, which sees the sync flag and stops there.
        int targetCount = PercentMultiply(100.0 - reducePercentage, m_face_count);

        if (!bReduceAmountSyncing)
        {
          bReduceAmountSyncing = true;
          m_reduce_to_numeric_up_down.Value = targetCount;
          bReduceAmountSyncing = false;
        }
      }

      private void ReduceToNumericUpDownOnValueChanged(object sender, EventArgs eventArgs)
      {
        int targetCount = (int)m_reduce_to_numeric_up_down.Value;
        // Example: 750 of 1000 faces gives 25 percent, rounded to whole numbers to match the
        // control's zero decimal places.
        double result = 100.0 - FractionToPercent(targetCount, m_face_count);

        result = Math.Round(result);

        if (!bReduceAmountSyncing)
        {
          bReduceAmountSyncing = true;
          m_reduce_by_numeric_up_down.Value = result;
          bReduceAmountSyncing = false;
        }
      }

      private void OnClosed(object sender, EventArgs eventArgs)
      {
        // Cancels any reduction still running so that closing does not wait for it to finish.
        if (m_cancellation_token_source != null)
          m_cancellation_token_source.Cancel();

        // Clearing the cache and disabling the conduit lets the original objects draw normally
        // again.
        m_preview_display_conduit.ClearCustomMeshObjects();
        m_preview_display_conduit.Enabled = false;
      }

      private void previewButton_Click(object sender, EventArgs e)
      {
        m_have_previewed = false;
        // Both buttons stay disabled while the reduction runs and are enabled again whether or not
        // it succeeds.
        DefaultButton.Enabled = false;
        m_preview_button.Enabled = false;
        PullValuesFromDialog();
        m_cancellation_token_source = new CancellationTokenSource();

        // The conduit caches meshes by object id. Each run creates new Mesh instances, so the
        // cache must be cleared or the old preview would keep being drawn.
        if (m_preview_display_conduit != null )
          m_preview_display_conduit.ClearCustomMeshObjects();

        bool rc = ReduceMeshFunction(m_doc, m_go, m_mesh_array, ReducePercent, PlanarOnly, Accuracy, true, true, m_cancellation_token_source);
        if (rc) 
        {
          // Records the previewed settings so that OK can reuse this result instead of reducing
          // again.
          m_previewed_reduce_percent = ReducePercent;
          m_previewed_accuracy = Accuracy;
          m_previewed_planar_only = PlanarOnly;
          m_have_previewed = true;
        }

        DefaultButton.Enabled = true;
        m_preview_button.Enabled = true;
      }

      private void AbortButton_Click(object sender, EventArgs e)
      {
        if (m_cancellation_token_source != null)
          m_cancellation_token_source.Cancel();

        // Closing fires OnClosed, which cleans up the preview conduit.
        Close(false);
      }

      void DefaultButton_Click(object sender, EventArgs e)
      {
        // This must run before the check, because it clears m_have_previewed when the settings
        // differ from the preview.
        PullValuesFromDialog();
        if (!m_have_previewed)
        {
          // The dialog is hidden during the final reduction. Its result is not checked, and
          // RunCommand replaces only as many objects as meshArray holds.
          Visible = false;
          m_cancellation_token_source = new CancellationTokenSource();
          ReduceMeshFunction(m_doc, m_go, m_mesh_array, ReducePercent, PlanarOnly, Accuracy, false, true, m_cancellation_token_source);
        }
        Close(true);
      }

      /// <summary>
      /// In planar-only mode ReducePercent keeps its previous value, because neither count control
      /// is read.
      /// </summary>
      private void PullValuesFromDialog()
      {
        if (m_radio_button_0.Checked)
        {
          int targetCount = (int)m_reduce_to_numeric_up_down.Value;
          // The target count is turned into a reduction percentage.
          ReducePercent = 100.0 - FractionToPercent(targetCount, m_face_count);
        }
        else if (m_radio_button_1.Checked)
        {
          ReducePercent = m_reduce_by_numeric_up_down.Value;
        }

        Accuracy = m_accuracy_slider.Value;
        PlanarOnly = m_radio_button_2.Checked;
        // The preview is reused only when the percentage, accuracy and mode are exactly the ones
        // that were previewed.
        m_have_previewed = m_have_previewed && Math.Abs(m_previewed_reduce_percent - ReducePercent) < double.Epsilon
          && Accuracy == m_previewed_accuracy && PlanarOnly == m_previewed_planar_only;

        // Keeps RadioButtonChecked in line with the controls, so the next run reopens in the same
        // mode.
        if (m_radio_button_0.Checked)
          RadioButtonChecked = 0;
        else if (m_radio_button_1.Checked)
          RadioButtonChecked = 1;
        else if (m_radio_button_2.Checked)
          RadioButtonChecked = 2;
      }
    }

    /// <summary>
    /// Draws each selected object as the wireframe of its reduced mesh while meshArray holds one
    /// mesh per selected object. A found mesh is cached by object id for later frames until
    /// ClearCustomMeshObjects empties the cache.
    /// </summary>
    class DrawMeshPreviewDisplayConduit : DisplayConduit
    {
      private readonly GetObject m_go;
      private readonly RhinoList<Mesh> m_meshes;
      private readonly Dictionary<Guid,Mesh> m_guid_to_mesh_dict;

      public DrawMeshPreviewDisplayConduit(GetObject go, RhinoList<Mesh> meshes)
      {
        m_go = go;
        m_meshes = meshes;
        m_guid_to_mesh_dict = new Dictionary<Guid, Mesh>();
      }

      public void ClearCustomMeshObjects()
      {
        m_guid_to_mesh_dict.Clear();
      }

      protected override void PreDrawObject(DrawObjectEventArgs e)
      {
        // A partial list, left by a failed or cancelled run, disables the preview so that indexes
        // cannot be mismatched.
        if( m_meshes.Count < 0 || m_meshes.Count != m_go.ObjectCount )
          return;
        
        if (m_guid_to_mesh_dict.ContainsKey(e.RhinoObject.Id))
        {
          // Suppresses the normal drawing of the original object so that only the reduced
          // wireframe shows.
          e.DrawObject = false;
          Mesh m = m_guid_to_mesh_dict[e.RhinoObject.Id];
          e.Display.DrawMeshWires(m, e.Display.DisplayPipelineAttributes.ObjectColor);
        }
        else
        {
          // On a cache miss the selection is searched for this object so its index can be matched
          // to meshArray.
          for( int i=0; i<m_go.ObjectCount; i++ )
          {
            RhinoObject obj = m_go.Object(i).Object();
            if (obj == null )
              continue;
            if (obj.Id != e.RhinoObject.Id)
              continue;
            Mesh m = m_meshes[i];
            // A null entry leaves the object to draw normally, and nothing is cached for it.
            if (m == null)
              break;
            m_guid_to_mesh_dict.Add(obj.Id, m);
            e.DrawObject = false;
            e.Display.DrawMeshWires(m, e.Display.DisplayPipelineAttributes.ObjectColor);
            break;
          }
        }
      }
    }
  }
}
