/*
 * Implements a Rhino command that compares test points against selected curves, surfaces and
 * polysurfaces, keeping separate state for each open document. RunCommand gets that document's
 * PointDeviationData, resets it, then runs GetPoints and then GetCurvesAndSurfaces. It tests and
 * applies the results once, then either runs a command-line options loop (scripted mode) or opens
 * the registered panel. Per-document data is created on first request by DataForDocument and
 * removed when the document closes. Every data object receives the same shared DrawConduit.
 */
using System;
using System.Collections.Generic;
using Rhino;
using Rhino.Commands;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.Input.Custom;
using Rhino.DocObjects;
using Rhino.UI;

namespace Commands.Commands
{
  public class PointDeviationCommand : Command
  {
    /// <summary>
    /// Holds one PointDeviationData per open document, keyed by the runtime serial number, so picks and
    /// settings in one document never leak into another.
    /// </summary>
    readonly Dictionary<uint, PointDeviationData> m_data_dictionary = new Dictionary<uint, PointDeviationData>();
    /// <summary>
    /// Assigned from outside this class; RunCommand only uses it when it is non-null and the panel
    /// is visible.
    /// </summary>
    public PointDeviationDialog Panel { get; set; }

    /// <summary>
    /// One conduit instance, passed to every PointDeviationData that DataForDocument creates.
    /// </summary>
    public readonly DrawPtDeviationHair DrawConduit = new DrawPtDeviationHair();

    public PointDeviationCommand()
    {
      // RhinoDoc.CloseDocument is a static event, so the dictionary entry for a closing document
      // is dropped for as long as this command exists.
      RhinoDoc.CloseDocument += RemoveDocumentData;

      // Instance is static and set here, so constructing another command replaces it.
      Instance = this;
      var icon = CommandsPlugIn.GetIcon("Commands.Resources.point_deviation.ico");
      // Registering the dialog type as a panel is what lets RunCommand open it later in
      // interactive mode.
      Panels.RegisterPanel(PlugIn, typeof(PointDeviationDialog), "PointDeviation", icon);
    }

    /// <summary>
    /// Appends test locations to data.Points without clearing it: a point adds one location, a
    /// point cloud adds all of its points, and a mesh adds every vertex (a mesh with 8 vertices
    /// adds 8). Grips, curves and other types add nothing.
    /// </summary>
    void ConvertSelectedGeometry(PointDeviationData data, ObjRef obj)
    {
      ObjectType type = obj.Object().ObjectType;
      switch (type)
      {
        case ObjectType.Point:
          {
            Point point = obj.Point();
            if (point != null)
              data.Points.Add(point.Location);
          }
          break;
        case ObjectType.PointSet:
          {
            PointCloud cloud = obj.PointCloud();
            if (cloud != null)
              for (int i = 0, count = cloud.Count; i < count; i++)
                data.Points.Add(cloud[i].Location);
          }
          break;
        case ObjectType.Grip:
          break;
        case ObjectType.Mesh:
          {
            Mesh mesh = obj.Mesh();
            if (mesh != null)
              for (int i = 0, count = mesh.Vertices.Count; i < count; i++)
                data.Points.Add(mesh.Vertices[i]);
          }
          break;
        case ObjectType.Curve:
          break;
      }
    }

    /// <summary>
    /// Appends the id of each picked object to data.Objects. The geometry is looked up later by id.
    /// It returns true only when data.Objects is non-empty afterwards.
    /// </summary>
    public bool GetCurvesAndSurfaces(uint runtimedocSerialNumber)
    {
      PointDeviationData data = DataForDocument(runtimedocSerialNumber, true);
      if (data == null)
        return false;

      const ObjectType filter = ObjectType.Curve | ObjectType.Surface | ObjectType.Brep;
      var go = new GetObject();
      go.SetCommandPrompt(Localization.LocalizeString("Select curves, surfaces, and polysurfs to test", 86));
      go.AcceptNothing(false);
      go.SubObjectSelect = false;
      go.GroupSelect = true;
      go.GeometryFilter = filter;

      const GetResult res = GetResult.Object;
      // GetMultiple(1, 0) needs at least one object and sets no upper limit. Any result other than
      // Object returns false and leaves the data untouched.
      if (go.GetMultiple(1, 0) != res)
        return false;

      for (int i = 0, count = go.ObjectCount; i < count; i++)
      {
        if (go.Object(i) != null)
        {
          data.Objects.Add(go.Object(i).Object().Id);

          // Picked objects are deselected so their highlight does not stay visible. The redraw
          // below shows that change.
          if (go.Object(i).Object() != null)
            go.Object(i).Object().Select(false);
        }
      }

      RhinoDoc doc = RhinoDoc.FromRuntimeSerialNumber(runtimedocSerialNumber);
      if (doc != null) doc.Views.Redraw();
      return data.Objects.Count > 0;
    }

    /// <summary>
    /// Same selection flow as GetCurvesAndSurfaces, but each pick is turned into points by
    /// ConvertSelectedGeometry.
    /// </summary>
    public bool GetPoints(uint runtimedocSerialNumber)
    {
      PointDeviationData data = DataForDocument(runtimedocSerialNumber, true);
      if (data == null)
        return false;
      const ObjectType filter = ObjectType.Point | ObjectType.PointSet | ObjectType.Mesh | ObjectType.Grip;
      var go = new GetObject();
      go.SetCommandPrompt(Localization.LocalizeString("Select points to test", 253));
      go.AcceptNothing(false);
      go.SubObjectSelect = false;
      go.GroupSelect = true;
      go.GeometryFilter = filter;

      const GetResult res = GetResult.Object;
      if (go.GetMultiple(1, 0) != res)
        return false;

      for (int i = 0; i < go.ObjectCount; i++)
      {
        if (go.Object(i) != null)
        {
          ConvertSelectedGeometry(data, go.Object(i));
          if (go.Object(i).Object() != null)
            go.Object(i).Object().Select(false);
        }
      }
      RhinoDoc doc = RhinoDoc.FromRuntimeSerialNumber(runtimedocSerialNumber);
      if (doc != null) doc.Views.Redraw();
      // A selection made only of grips adds no points, so this returns false and RunCommand
      // cancels.
      return data.Points.Count > 0;
    }

    /// <summary>
    /// Creates data on demand for a valid document and returns null when doc is null.
    /// </summary>
    public PointDeviationData PointDeviationData(RhinoDoc doc)
    {
      return doc == null ? null : DataForDocument(doc.RuntimeSerialNumber, true);
    }

    /// <summary>
    /// With createIfNotFound false, an unknown serial number gives null. Every caller shown passes
    /// true.
    /// </summary>
    PointDeviationData DataForDocument(uint runtimeSerialNumber, bool createIfNotFound)
    {
      PointDeviationData data;
      if (m_data_dictionary.TryGetValue(runtimeSerialNumber, out data))
        return data;
      if (createIfNotFound)
      {
        data = new PointDeviationData(runtimeSerialNumber, DrawConduit);
        m_data_dictionary.Add(runtimeSerialNumber, data);
      }
      return data;
    }

    void RemoveDocumentData(object sender, DocumentEventArgs args)
    {
      if (m_data_dictionary.ContainsKey(args.Document.RuntimeSerialNumber))
        m_data_dictionary.Remove(args.Document.RuntimeSerialNumber);
    }

    ///<summary>The only instance of the PointDeviationCommand command.</summary>
    public static PointDeviationCommand Instance { get; private set; }

    public override string EnglishName
    {
      get { return LOC.COMMANDNAME("PointDeviation"); }
    }

    /// <summary>
    /// The three OptionDouble objects are created once, so edited values carry over between passes.
    /// Each pass that is not cancelled (an option edit or Enter) copies the values into data,
    /// retests and applies. Only an Option result repeats the loop. The final result is returned so
    /// the caller can tell Enter from Cancel.
    /// </summary>
    private static GetResult DeviationsCommandLine(PointDeviationData data)
    {
      var go = new GetOption();
      go.SetCommandPrompt(Localization.LocalizeString("Deviations", 220));
      go.AcceptNothing(true);

      var good = new OptionDouble(data.GoodDistance);
      go.AddOptionDouble(Localization.LocalizeCommandOptionName("GoodPoint", 228), ref good, Localization.LocalizeString("Good point", 221));

      var bad = new OptionDouble(data.BadDistance);
      go.AddOptionDouble(Localization.LocalizeCommandOptionName("BadPoint", 229), ref bad, Localization.LocalizeString("Bad point", 222));

      var ignore = new OptionDouble(data.IgnoreDistance);
      go.AddOptionDouble(Localization.LocalizeCommandOptionName("Ignore", 230), ref ignore, Localization.LocalizeString("Ignore", 223));

      var have_result = GetResult.Option;
      while (have_result == GetResult.Option)
      {
        have_result = go.Get();
        if (have_result != GetResult.Cancel)
        {
          data.GoodDistance = good.CurrentValue;
          data.BadDistance = bad.CurrentValue;
          data.IgnoreDistance = ignore.CurrentValue;
          data.TestPoints();
          data.Apply();
        }
      }

      return have_result;
    }

    private static GetResult PointDeviationCommandLine(ref bool bShowDeviationOptions, PointDeviationData data)
    {
      var have_result = GetResult.Option;
      while (have_result == GetResult.Option)
      {
        // The prompt is rebuilt on each pass because HairScale and MakeHairPermanent appear only
        // while ShowHair is true. Turning DisplayHair on therefore shows them on the next pass.
        var go = new GetOption();
        go.SetCommandPrompt(Localization.LocalizeString("PointDeviation Options", 224));
        go.AcceptNothing(true);

        var angle = new OptionDouble(data.ProximityAngle);
        go.AddOptionDouble(Localization.LocalizeCommandOptionName("ProximityAngle", 231), ref angle, Localization.LocalizeString("Proximity angle", 225));

        var hair = new OptionToggle(data.ShowHair, Localization.LocalizeCommandOptionValue("No", 235), Localization.LocalizeCommandOptionValue("Yes", 236));
        go.AddOptionToggle(Localization.LocalizeCommandOptionName("DisplayHair", 232), ref hair);

        // Both values are created even when they are hidden, so the copy-back below keeps data's
        // existing values unchanged.
        var hair_scale = new OptionDouble(data.HairScale);
        var permanent = new OptionToggle(data.CreateLines, Localization.LocalizeCommandOptionValue("No", 237), Localization.LocalizeCommandOptionValue("Yes", 238));
        if (data.ShowHair)
        {
          go.AddOptionDouble(Localization.LocalizeCommandOptionName("HairScale", 233), ref hair_scale, Localization.LocalizeString("Hair scale", 226));
          go.AddOptionToggle(Localization.LocalizeCommandOptionName("MakeHairPermanent", 234), ref permanent);
        }

        int idxDeviation = go.AddOption(Localization.LocalizeString("Deviations", 227));

        have_result = go.Get();
        // Choosing Deviations opens the nested prompt. Cancelling there cancels this loop too.
        // Otherwise have_result stays Option and the outer prompt appears again.
        if (have_result == GetResult.Option && go.Option().Index == idxDeviation)
        {
          bShowDeviationOptions = true;
          if (DeviationsCommandLine(data) == GetResult.Cancel)
            have_result = GetResult.Cancel;
        }
        // Enter and option edits both write settings back and retest. Cancel discards the edits
        // made on this pass.
        if (have_result != GetResult.Cancel)
        {
          data.ProximityAngle = angle.CurrentValue;
          data.ShowHair = hair.CurrentValue;
          data.HairScale = hair_scale.CurrentValue;
          data.CreateLines = permanent.CurrentValue;
          data.TestPoints();
          data.Apply();
        }
      }

      return have_result;
    }

    protected override Result RunCommand(RhinoDoc doc, RunMode mode)
    {
      // Adjusts a panel that is already visible before the new selection begins.
      if (Panel != null && Panels.IsPanelVisible(PointDeviationDialog.PanelId))
        Panel.SetMode(false, true);

      PointDeviationData data = PointDeviationData(doc);
      if (data == null)
        return Result.Failure;

      // Reset runs before selection because both Get methods append to the existing lists.
      data.Reset();

      // If either selection step fails or ends with nothing collected, the command returns Cancel.
      if (!GetPoints(doc.RuntimeSerialNumber))
        return Result.Cancel;

      if (!GetCurvesAndSurfaces(doc.RuntimeSerialNumber))
        return Result.Cancel;

      // Results are computed and shown once before any option editing.
      data.TestPoints();
      data.Apply();

      Result res = Result.Cancel;
      // Scripted runs stay on the command line. Interactive runs hand control to the panel and
      // report Success at once.
      if (mode == RunMode.Scripted)
      {
        bool show_options = false;
        GetResult r = PointDeviationCommandLine(ref show_options, data);
        if (r != GetResult.Cancel)
        {
          data.TestPoints();
          data.Apply();
          // Finish(false) runs for any non-cancel result. However, only ending the loop with Enter
          // (Nothing) reports Success.
          data.Finish(false);
        }
        if (r == GetResult.Nothing)
          res = Result.Success;
      }
      else
      {
        Panels.OpenPanel(PointDeviationDialog.PanelId);
        res = Result.Success;
      }
      return res;
    }
  }
}
