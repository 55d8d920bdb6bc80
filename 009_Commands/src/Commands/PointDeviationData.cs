/*
 * Holds the state of a point-deviation test: a list of test points, the ids of the objects they
 * are measured against, each point's closest location on those objects, and a distance and angle
 * score derived from it. TestPoints fills the closest-point entries when they are empty, scores
 * each point and computes count, mean, median and standard deviation of the points that pass the
 * distance and angle filters. Every PropertyChanged notification runs Apply, which rebuilds the
 * colored hairs in the display conduit from those scores and redraws the views. Thresholds, scale
 * and colors are read from and written back to the command's persistent settings. Finish can add
 * the hairs to the document as lines, on one layer per color band, and prints the statistics.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Input.Custom;
using Rhino.UI;
using Rhino.UI.Controls;
using Eto.Forms;
using Eto.Drawing;
using System.Globalization;
using Rhino.DocObjects.Tables;
using Rhino.Display;
using Rhino.Runtime;
using Rhino.Runtime.InteropWrappers;

namespace Commands.Commands
{
  /// <summary>
  /// Points, Objects and Hairs are public lists filled by callers; TestPoints only recomputes
  /// closest points when Hairs is empty, so Hairs has to be cleared whenever Points or Objects
  /// change.
  /// </summary>
  public class PointDeviationData : Rhino.UI.ViewModel
  {

    /// <summary>
    /// Only the serial number is stored; Doc looks the document up again on every access.
    /// </summary>
    readonly uint m_document_run_time_serial_number;

    /// <summary>
    /// The distance settings are read in the order Good, Bad, Ignore because each setter rejects a
    /// value not larger than the previous limit; with a 0.01 tolerance the defaults become 0.01,
    /// 0.1 and 1.0. These setters also call TestPoints, which with empty lists only resets the
    /// statistics.
    /// </summary>
    public PointDeviationData(uint documentRunTimeSerialNumber, DrawPtDeviationHair displayConduit )
    {
      m_document_run_time_serial_number = documentRunTimeSerialNumber;
      Display = displayConduit;
      Display.ClearHairs();

      // ProximityAngle is in degrees (TestPoints and CreateHairs convert it with PI/180); the
      // default floors the model angle tolerance plus 0.05, and the setter raises anything below
      // 1.0 to 1.0.
      ProximityAngle = Command.Settings.GetDouble("ProximityAngle",
                                                  Doc != null ? Math.Floor(Doc.ModelAngleToleranceRadians + 0.05) : Math.Floor(RhinoMath.ToRadians(1.0) + 0.05));
      GoodDistance = Command.Settings.GetDouble("GoodDistance", Doc != null ? Doc.ModelAbsoluteTolerance : 0.01);
      BadDistance = Command.Settings.GetDouble("BadDistance", 10.0 * GoodDistance);
      IgnoreDistance = Command.Settings.GetDouble("IgnoreDistance", 10.0 * BadDistance);
      HairScale = Command.Settings.GetDouble("HairScale", 10.0);

      // Colors go straight into the backing fields rather than through the properties, so loading
      // them neither writes settings back nor redraws; the conduit receives them explicitly below.
      m_ignore_color = ConvertSystemColor(Command.Settings.GetColor("IgnoreColor", System.Drawing.Color.Red));
      m_bad_color = ConvertSystemColor(Command.Settings.GetColor("BadColor", System.Drawing.Color.Yellow));
      m_middle_color = ConvertSystemColor(Command.Settings.GetColor("MiddleColor", System.Drawing.Color.Green));
      m_good_color = ConvertSystemColor(Command.Settings.GetColor("GoodColor", System.Drawing.Color.Cyan));
      m_onsurf_color = ConvertSystemColor(Command.Settings.GetColor("OnSurfaceColor", System.Drawing.Color.Blue));

      Command.DrawConduit.SetColor(HairColor.OnSurface, OnSurfaceColor);
      Command.DrawConduit.SetColor(HairColor.Good, GoodColor);
      Command.DrawConduit.SetColor(HairColor.Middle, MiddleColor);
      Command.DrawConduit.SetColor(HairColor.Bad, BadColor);
      Command.DrawConduit.SetColor(HairColor.Ignore, IgnoreColor);

      // Subscribed only after every initial value is set, so the assignments above don't run
      // Apply. From here on any notification, including the statistic strings set inside
      // TestPoints, rebuilds the hairs and redraws.
      PropertyChanged += (sender, e) => { Apply(); };
      // This event is raised for every document; the handler filters by document and object id.
      RhinoDoc.ReplaceRhinoObject += OnReplaceRhinoObject;
    }

    /// <summary>
    /// The shared command instance, source of the persistent Settings and of the per-document data
    /// lookup.
    /// </summary>
    PointDeviationCommand Command
    {
      get { return PointDeviationCommand.Instance; }
    }

    public RhinoDoc Doc
    {
      get { return RhinoDoc.FromRuntimeSerialNumber(m_document_run_time_serial_number); }
    }

    /// <summary>
    /// The conduit that draws the hairs; Apply, Reset and Finish toggle its Enabled flag, and
    /// OnReplaceRhinoObject only reacts while it is enabled.
    /// </summary>
    public DrawPtDeviationHair Display { get; private set; }

    /// <summary>
    /// When a tested object is replaced, its stored closest points are stale. The handler clears
    /// the Hairs of the data found for that document, then runs TestPoints and Apply on this
    /// instance.
    /// </summary>
    void OnReplaceRhinoObject(object sender, RhinoReplaceObjectEventArgs args)
    {
      if (!Display.Enabled)
        return;

      var found = false;
      var data = Command.PointDeviationData(args.Document);
      if (data != null)
      {
        for (var i = 0; i < data.Objects.Count && !found; i++)
          if (data.Objects[i] == args.ObjectId)
            found = true;
      }

      if (found)
      {
        data.Hairs.Clear();
        TestPoints();
        Apply();
      }
    }

    /// <summary>
    /// Recomputes the statistics. Closest points and distance/angle pairs are rebuilt only when
    /// Hairs is empty; otherwise the cached DistanceAndAngles are reused, so threshold setters only
    /// refilter. Angle is a score in 0..1 where 1 means the offset runs along the surface normal,
    /// or perpendicular to a curve.
    /// </summary>
    public void TestPoints()
    {
      MinDistance = 0;
      MaxDistance = 0;
      PointCount = 0;
      MeanDistance = 0.0;
      MedianDistance = 0.0;
      StandardDeviation = 0.0;

      if (0 == Hairs.Count)
      {
        DistanceAndAngles.Clear();
        DistanceAndAngles.Capacity = Points.Count;
        GetClosestPoints();

        // One pair per point, in point order, so DistanceAndAngles[i] matches Points[i] and
        // Hairs[i].
        for (var i = 0; i < Points.Count; i++)
        {
          var pair = new DistAnglePair();
          DistanceAndAngles.Add(pair);

          Point3d pt = Point3d.Unset;
          Vector3d tan = Vector3d.Unset;
          int dimension = -1;
          bool successfulEval = false;
          // Hairs[i] is read for point i. GetClosestPoints leaves one entry per point, on the
          // closest of the objects, or with ObjInd -1 when no object was found.
          if (0 <= Hairs[i].ObjInd)
            successfulEval = EvaluateGeometry(out pt, out tan, out dimension, Doc.Objects.Find(Objects[Hairs[i].ObjInd]), Hairs[i].Ci, Hairs[i].S, Hairs[i].T, Points[i]);

          // A point with no usable closest location gets Dist = MaxValue, which is never below
          // IgnoreDistance, so it drops out of the statistics and gets no hair.
          if (!successfulEval)
          {
            DistanceAndAngles[i].Dist = double.MaxValue;
          }
          else
          {
            var vec = pt - Points[i];
            DistanceAndAngles[i].Dist = vec.Length;

            // Points within SqrtEpsilon of the geometry have no usable offset direction, so they
            // score as perfectly aligned.
            if (DistanceAndAngles[i].Dist < RhinoMath.SqrtEpsilon) // On the surface
            {
              DistanceAndAngles[i].Angle = 1.0;
            }
            else
            {
              vec.Unitize();
              // For a curve the dot with the tangent is the cosine of the angle to the tangent;
              // the next two lines turn it into the sine, so an offset perpendicular to the curve
              // scores 1. A cosine of 0.6 gives sqrt(1 - 0.36) = 0.8.
              if (1 == dimension)
              {
                DistanceAndAngles[i].Angle = vec * tan; // Farthest away is 0 radians
                var val = 1.0 - Math.Abs(DistanceAndAngles[i].Angle * DistanceAndAngles[i].Angle);
                DistanceAndAngles[i].Angle = val > 0.0 ? Math.Sqrt(val) : 0.0;
              }
              else
              {
                DistanceAndAngles[i].Angle = Math.Abs(vec * tan); // Cos(0) = 1 is good, Cos(pi) = -1 is good
              }
            }
          }
        }
      }

      var count = 0;
      var sum = 0.0;
      var sqsum = 0.0;
      // Scores are compared with the cosine of ProximityAngle in degrees: at the minimum of 1
      // degree the cutoff is about 0.99985, so only offsets within 1 degree of the normal pass.
      var cosproximity = Math.Cos(ProximityAngle * Math.PI / 180.0);
      var distignore = IgnoreDistance;
      // A pair counts only when it is closer than IgnoreDistance and within the proximity angle;
      // sum and sqsum feed the mean and the standard deviation.
      foreach (var pair in DistanceAndAngles)
      {
        if (pair.Dist >= distignore || pair.Angle < cosproximity)
          continue;
        count++;
        sum += pair.Dist;
        sqsum += pair.Dist * pair.Dist;
      }
      // The sort runs on a copy so DistanceAndAngles keeps point order for CreateHairs. The
      // comparer puts pairs above the angle cutoff first, by ascending distance, and min, max and
      // median are then read from the front using count.
      var comparer = new DistAngleComparer(cosproximity);
      List<DistAnglePair> dist_copy = new List<DistAnglePair>(DistanceAndAngles);

      dist_copy.Sort(comparer);

      if (count > 0)
      {
        MinDistance = dist_copy[0].Dist;
        MaxDistance = dist_copy[count - 1].Dist;

        PointCount = count;
        MeanDistance = sum / count;
        // Median example: count 5 reads index 2; count 4 averages indices 1 and 2.
        if (count % 2 == 1)
          MedianDistance = dist_copy[count / 2].Dist;
        else
          MedianDistance = 0.5 * (dist_copy[count / 2 - 1].Dist + dist_copy[count / 2].Dist);
        // Sample standard deviation from the running sums. Distances 1, 2 and 3 give sum 6 and
        // sqsum 14, so (14 - 36/3) / 2 = 1 and the result is 1.0; a single point gives 0.
        StandardDeviation = (count <= 1) ? 0.0 : Math.Sqrt((sqsum - sum * sum / count) / (count - 1));

        // The numeric properties don't notify by themselves, so they are raised here, and each
        // raise also runs Apply through the constructor's handler. When count is 0 this is
        // skipped, and only the string properties changed by the resets above notify.
        RaisePropertyChanged(() => PointCount);
        RaisePropertyChanged(() => MeanDistance);
        RaisePropertyChanged(() => MedianDistance);
        RaisePropertyChanged(() => StandardDeviation);
      }
    }

    /// <summary>
    /// Hairs are rebuilt while the conduit is disabled, and it is always enabled afterwards, so
    /// Apply shows the display even if it was off.
    /// </summary>
    public void Apply()
    {
      Display.Enabled = false;
      CreateHairs();
      Display.Enabled = true;
      Doc.Views.Redraw();
    }

    /// <summary>
    /// Min and Max are set only by TestPoints, raise no notification, and are read by PrintResults.
    /// </summary>
    public double MinDistance { get; private set; }

    public double MaxDistance { get; private set; }

    string m_point_count_string;
    /// <summary>
    /// The String properties carry the notifications: each numeric setter below formats its value
    /// into one, and SetProperty, as the color setters rely on, reports no change when the text is
    /// the same.
    /// </summary>
    public string PointCountString
    {
      get { return m_point_count_string; }
      private set { SetProperty(value, ref m_point_count_string); }
    }
    int m_point_count;
    public int PointCount
    {
      get { return m_point_count; }
      private set
      {
        m_point_count = value;
        PointCountString = m_point_count.ToString();
      }
    }

    string m_mean_distance_string;
    public string MeanDistanceString
    {
      get { return m_mean_distance_string; }
      private set { SetProperty(value, ref m_mean_distance_string); }
    }
    double m_mean_distance;
    public double MeanDistance
    {
      get { return m_mean_distance; }
      private set
      {
        m_mean_distance = value;
        // Formatted with the current culture for display, whereas PrintResults uses invariant G7.
        MeanDistanceString = m_mean_distance.ToString(System.Globalization.CultureInfo.CurrentCulture);
      }
    }

    string m_median_distance_string;
    public string MedianDistanceString
    {
      get { return m_median_distance_string; }
      private set { SetProperty(value, ref m_median_distance_string); }
    }
    double m_median_distance;
    public double MedianDistance
    {
      get { return m_median_distance; }
      private set
      {
        m_median_distance = value;
        MedianDistanceString = m_median_distance.ToString(System.Globalization.CultureInfo.CurrentCulture);
      }
    }

    string m_standard_deviation_string;
    public string StandardDeviationString
    {
      get { return m_standard_deviation_string; }
      private set { SetProperty(value, ref m_standard_deviation_string); }
    }
    double m_standard_deviation;
    public double StandardDeviation
    {
      get { return m_standard_deviation; }
      private set
      {
        m_standard_deviation = value;
        StandardDeviationString = m_standard_deviation.ToString(System.Globalization.CultureInfo.CurrentCulture);
      }
    }

    /// <summary>
    /// Eto components are floats in 0..1; scaling by 255 truncates, so 0.5 becomes 127.
    /// </summary>
    public static System.Drawing.Color ConvertEtoColor(Eto.Drawing.Color etocolor)
    {
      return System.Drawing.Color.FromArgb((int)(etocolor.A * 255), (int)(etocolor.R * 255), (int)(etocolor.G * 255), (int)(etocolor.B * 255));
    }

    /// <summary>
    /// Divides each byte by 255 to get Eto's 0..1 floats; Eto's constructor takes alpha last.
    /// </summary>
    public static Eto.Drawing.Color ConvertSystemColor(System.Drawing.Color color)
    {
      return new Eto.Drawing.Color( (float)(color.R / 255.0), (float)(color.G / 255.0), (float)(color.B / 255.0), (float)(color.A / 255.0));
    }

    Eto.Drawing.Color m_onsurf_color;
    public Eto.Drawing.Color OnSurfaceColor
    {
      get { return m_onsurf_color; }
      // Setting the current value returns early, so settings aren't rewritten and nothing redraws.
      // A change updates the conduit color, stores it as a System.Drawing color and redraws, and
      // the notification from SetProperty also rebuilds the hairs through Apply.
      set
      {
        if (!SetProperty(value, ref m_onsurf_color))
          return;
        Display.SetColor(HairColor.OnSurface, value);
        Command.Settings.SetColor("OnSurfaceColor", ConvertEtoColor(value));
        Doc.Views.Redraw();
      }
    }

    Eto.Drawing.Color m_good_color;
    public Eto.Drawing.Color GoodColor
    {
      get { return m_good_color; }
      set
      {
        if (!SetProperty(value, ref m_good_color))
          return;
        Display.SetColor(HairColor.Good, value);
        Command.Settings.SetColor("GoodColor", ConvertEtoColor(value));
        Doc.Views.Redraw();
      }
    }

    Eto.Drawing.Color m_middle_color;
    public Eto.Drawing.Color MiddleColor
    {
      get { return m_middle_color; }
      set
      {
        if (!SetProperty(value, ref m_middle_color))
          return;
        Display.SetColor(HairColor.Middle, value);
        Command.Settings.SetColor("MiddleColor", ConvertEtoColor(value));
        Doc.Views.Redraw();
      }
    }

    Eto.Drawing.Color m_bad_color;
    public Eto.Drawing.Color BadColor
    {
      get { return m_bad_color; }
      set
      {
        if (!SetProperty(value, ref m_bad_color))
          return;
        Display.SetColor(HairColor.Bad, value);
        Command.Settings.SetColor("BadColor", ConvertEtoColor(value));
        Doc.Views.Redraw();
      }
    }

    Eto.Drawing.Color m_ignore_color;
    public Eto.Drawing.Color IgnoreColor
    {
      get { return m_ignore_color; }
      set
      {
        if (!SetProperty(value, ref m_ignore_color))
          return;
        Display.SetColor(HairColor.Ignore, value);
        Command.Settings.SetColor("IgnoreColor", ConvertEtoColor(value));
        Doc.Views.Redraw();
      }
    }

    /// <summary>
    /// Read by Finish: when true, the drawn hairs are added to the document as lines.
    /// </summary>
    bool m_create_lines;
    public bool CreateLines
    {
      get { return m_create_lines; }
      set { SetProperty(value, ref m_create_lines); }
    }

    /// <summary>
    /// When false, CreateHairs adds only the colored points, without the lines.
    /// </summary>
    bool m_show_hair = true;
    public bool ShowHair
    {
      get { return m_show_hair; }
      set { SetProperty(value, ref m_show_hair); }
    }

    double m_hair_scale;
    public double HairScale
    {
      get { return m_hair_scale; }
      // Unlike the color setters, the value is persisted and TestPoints runs even when it is
      // unchanged; with cached pairs that only refilters, and Apply picks up the new hair length.
      set
      {
        SetProperty(value, ref m_hair_scale);
        Command.Settings.SetDouble("HairScale", value);
        TestPoints();
      }
    }

    double m_proximity_angle;
    public double ProximityAngle
    {
      get { return m_proximity_angle; }
      // Values below 1 degree are raised to 1 before being stored and persisted.
      set
      {
        if (value < 1.0)
          value = 1.0;
        SetProperty(value, ref m_proximity_angle);
        Command.Settings.SetDouble("ProximityAngle", value);
        TestPoints();
      }
    }

    double m_good_distance;
    public double GoodDistance
    {
      get { return m_good_distance; }
      set
      {
        SetProperty(value, ref m_good_distance);
        Command.Settings.SetDouble("GoodDistance", value);
        TestPoints();
      }
    }

    double m_bad_distance;
    public double BadDistance
    {
      get { return m_bad_distance; }
      // A value not above GoodDistance is ignored: it is not stored, not persisted and not
      // retested. GoodDistance itself is not checked against BadDistance.
      set
      {
        if (value <= GoodDistance)
          return;
        SetProperty(value, ref m_bad_distance);
        Command.Settings.SetDouble("BadDistance", value);
        TestPoints();
      }
    }

    double m_ignore_distance;
    public double IgnoreDistance
    {
      get { return m_ignore_distance; }
      // Same rule against BadDistance: IgnoreDistance must stay strictly above it.
      set
      {
        if (value <= BadDistance)
          return;
        SetProperty(value, ref m_ignore_distance);
        Command.Settings.SetDouble("IgnoreDistance", value);
        TestPoints();
      }
    }
    /// <summary>
    /// Returns layer indices in band order OnSurface, Good, Middle, Bad, Ignore; AddResultsToDoc
    /// indexes this array by the integer value of HairColor, so the order must match that enum.
    /// </summary>
    int[] GetLayerIndices(RhinoDoc doc)
    {
      var layer_ids = new int[5];
      layer_ids[0] = AddOrFindLayer(doc, Localization.LocalizeString("Point Test (on surface)", 71), ConvertEtoColor(OnSurfaceColor));
      layer_ids[1] = AddOrFindLayer(doc, Localization.LocalizeString("Point Test (good)", 74), ConvertEtoColor(GoodColor));
      layer_ids[2] = AddOrFindLayer(doc, Localization.LocalizeString("Point Test (mid)", 83), ConvertEtoColor(MiddleColor));
      layer_ids[3] = AddOrFindLayer(doc, Localization.LocalizeString("Point Test (bad)", 84), ConvertEtoColor(BadColor));
      layer_ids[4] = AddOrFindLayer(doc, Localization.LocalizeString("Point Test (ignore)", 85), ConvertEtoColor(IgnoreColor));
      return layer_ids;
    }

    /// <summary>
    /// An existing layer is reused as it is; the color is applied only when the layer is created.
    /// </summary>
    int AddOrFindLayer(RhinoDoc doc, string name, System.Drawing.Color color)
    {
      var index = doc.Layers.Find(name, true);
      return index >= 0 ? index : doc.Layers.Add(name, color);
    }

    /// <summary>
    /// Adds one line per hair held by the conduit, as built by CreateHairs and already stretched by
    /// HairScale, on the layer of its color band; Unknown entries are skipped.
    /// </summary>
    public void AddResultsToDoc(RhinoDoc doc)
    {
      // Each of the five bands' layers is added on the first call and found by name after that.
      var layer_ids = GetLayerIndices(doc);
      // A single attributes object is reused, and only its layer index changes per line.
      var attributes = new ObjectAttributes();

      HairColor[] color_types;
      var hairs = Display.GetHairs(out color_types);

      for (var i = 0; i < hairs.Length; i++)
      {
        var colortype = color_types[i];
        if (colortype != HairColor.Unknown)
        {
          attributes.LayerIndex = layer_ids[(int)colortype];
          Doc.Objects.AddLine(hairs[i], attributes);
        }
      }
    }

    /// <summary>
    /// Empties every list and statistic so that the next TestPoints starts from scratch; the
    /// notifications at the end run Apply, where CreateHairs returns at once because Hairs is
    /// empty.
    /// </summary>
    public void Reset()
    {
      Display.Enabled = false;
      Display.ClearHairs();
      Doc.Views.Redraw();

      Points.Clear();
      Objects.Clear();
      DistanceAndAngles.Clear();
      Hairs.Clear();

      PointCount = 0;
      MeanDistance = 0.0;
      MedianDistance = 0.0;
      StandardDeviation = 0.0;
      RaisePropertyChanged(() => PointCount);
      RaisePropertyChanged(() => MeanDistance);
      RaisePropertyChanged(() => MedianDistance);
      RaisePropertyChanged(() => StandardDeviation);
    }

    /// <summary>
    /// Expects Hairs to be empty on entry, as TestPoints checks, and leaves one entry per point,
    /// picked across all objects.
    /// </summary>
    void GetClosestPoints()
    {
      // Placeholders come first, one per point; the merge below replaces them, and a point that no
      // object reaches keeps its placeholder.
      foreach (var pt in Points)
        Hairs.Add(new PointOnGeometry());
      for (var i = 0; i < Objects.Count; i++)
      {
        var rhobj = Doc.Objects.Find(Objects[i]);
        // Missing objects, and geometry that is not a brep, surface or curve, append nothing, so
        // every appended block is exactly Points.Count long and stays aligned.
        if (rhobj == null)
          continue;

        var brep = rhobj.Geometry as Brep;
        var srf = rhobj.Geometry as Rhino.Geometry.Surface;
        var crv = rhobj.Geometry as Curve;

        if (null != brep)
        {
          foreach (var pt in Points)
          {
            var pogeo = new PointOnGeometry() { ObjInd = i };
            // For a brep, Ci also reports which face, edge or vertex is closest, with S and T as
            // its parameters; EvaluateGeometry later evaluates the location again from these.
            brep.ClosestPoint(pt, out pogeo.ClosestPoint, out pogeo.Ci, out pogeo.S, out pogeo.T, 0.0, out pogeo.Normal);
            Hairs.Add(pogeo);
          }
        }
        else if (null != srf)
        {
          foreach (var pt in Points)
          {
            var pogeo = new PointOnGeometry() { ObjInd = i };
            srf.ClosestPoint(pt, out pogeo.S, out pogeo.T);
            pogeo.ClosestPoint = srf.PointAt(pogeo.S, pogeo.T);
            pogeo.Ci = new ComponentIndex();
            // For surfaces and curves, Normal holds the offset from the closest point to the test
            // point, not a surface normal.
            pogeo.Normal = pt - pogeo.ClosestPoint;
            Hairs.Add(pogeo);
          }
        }
        else if (null != crv)
        {
          foreach (var pt in Points)
          {
            var pogeo = new PointOnGeometry() { ObjInd = i };
            crv.ClosestPoint(pt, out pogeo.S);
            pogeo.ClosestPoint = crv.PointAt(pogeo.S);
            pogeo.Ci = new ComponentIndex();
            pogeo.Normal = pt - pogeo.ClosestPoint;
            // Curves have a single parameter, so T is marked unset.
            pogeo.T = RhinoMath.UnsetValue;
            Hairs.Add(pogeo);
          }
        }
      }
      // Each object appended one entry per point after the placeholders. Each point keeps the
      // entry on the closest object.
      for (var j = Points.Count; j < Hairs.Count; j++)
      {
        // Entry j belongs to point j % Points.Count: with 3 points and 2 objects there are 9
        // entries, and j = 3..8 maps to points 0, 1, 2, 0, 1, 2. A later object replaces an
        // earlier one only when it is strictly closer.
        var k = j % Points.Count;
        if (Hairs[k].ObjInd < 0 || Points[k].DistanceTo(Hairs[j].ClosestPoint) < Points[k].DistanceTo(Hairs[k].ClosestPoint))
          Hairs[k] = Hairs[j];
      }
      // Drops the per-object blocks, leaving Hairs[i] for Points[i].
      Hairs.RemoveRange(Points.Count, Hairs.Count - Points.Count);
    }

    /// <summary>
    /// Band limits: [0] is Good and [3] is Bad, with [1] and [2] at one and two thirds of the way
    /// between. With Good 0.01 and Bad 0.1, [1] = 0.04 and [2] = 0.07; [4] is IgnoreDistance.
    /// </summary>
    double[] GetColorDistances()
    {
      var distances = new double[5];
      distances[0] = GoodDistance;
      distances[3] = BadDistance;
      distances[1] = (2.0 * distances[0] + distances[3]) / 3.0;
      distances[2] = (2.0 * distances[3] + distances[0]) / 3.0;
      distances[4] = IgnoreDistance;
      return distances;
    }

    /// <summary>
    /// Needs DistanceAndAngles filled by TestPoints for the same points; the cached pairs decide
    /// color and angle, and the geometry is evaluated again only for the hair's base point.
    /// </summary>
    public void CreateHairs()
    {
      if (Hairs.Count == 0 || Points.Count == 0)
        return;

      Display.ClearHairs();
      var distances = GetColorDistances();
      var cosproximity = Math.Cos(ProximityAngle * Math.PI / 180.0);

      for (var i = 0; i < Points.Count; i++)
      {
        Point3d p;
        Vector3d tangent;
        int dimension;

        var basepoint = Point3d.Unset; // not needed for closest point test
        if (Hairs[i].ObjInd < 0 ||
            !EvaluateGeometry(out p, out tangent, out dimension, Doc.Objects.Find(Objects[Hairs[i].ObjInd]),
                              Hairs[i].Ci, Hairs[i].S, Hairs[i].T, basepoint))
          continue;

        // The hair runs from the closest point toward the test point and is stretched by
        // HairScale: a 0.02 offset with scale 10 draws a 0.2 line.
        tangent = Points[i] - p;
        var q = HairScale * tangent + p;

        // The same angle cutoff as the statistics, so the points left out of them get no hair.
        if (DistanceAndAngles[i].Angle < cosproximity)
          continue;

        // With the limits above: 0.01 or less is OnSurface, 0.03 Good, 0.05 Middle, 0.08 Bad, 0.5
        // Ignore when IgnoreDistance is 1.0; anything farther stays Unknown and is not drawn.
        var colorenum = HairColor.Unknown;
        if (DistanceAndAngles[i].Dist <= distances[0])
          colorenum = HairColor.OnSurface;
        else if (DistanceAndAngles[i].Dist < distances[1])  // Surface to "Good" distance
          colorenum = HairColor.Good;
        else if (DistanceAndAngles[i].Dist < distances[2])  // "Good" distance to average
          colorenum = HairColor.Middle;
        else if (DistanceAndAngles[i].Dist < distances[3])  // average to "Bad" distance
          colorenum = HairColor.Bad;
        else if (DistanceAndAngles[i].Dist < distances[4])  // "Bad" to Ignore
          colorenum = HairColor.Ignore;

        if (colorenum != HairColor.Unknown)
        {
          if (ShowHair)
            Display.AddHair(new Line(p, q), Points[i], colorenum);
          else
            Display.AddPoint(Points[i], colorenum);
        }
      }
    }

    /// <summary>
    /// Evaluates a stored closest location again. It returns the point, a direction to compare
    /// offsets with (a surface normal or a curve tangent), and the dimension that TestPoints uses
    /// to choose how to score the angle. It returns false for a null object or a geometry type it
    /// does not handle.
    /// </summary>
    static bool EvaluateGeometry(out Point3d cp, out Vector3d tan, out int dimension, RhinoObject obj,
                  ComponentIndex compIndex, double s, double t, Point3d basePoint)
    {
      cp = Point3d.Unset;
      tan = Vector3d.Unset;
      dimension = 0;

      if (null == obj) return false;

      // Surfaces are tested before breps; dimension 2 tells the caller that tan is a normal.
      var srf = obj.Geometry as Rhino.Geometry.Surface;
      if (null != srf)
      {
        cp = srf.PointAt(s, t);
        tan = srf.NormalAt(s, t);
        dimension = 2;
        return true;
      }

      var brep = obj.Geometry as Brep;
      if (null != brep)
      {
        switch (compIndex.ComponentIndexType)
        {
          case ComponentIndexType.BrepFace:
            if (compIndex.Index < 0 || compIndex.Index >= brep.Faces.Count)
              return false;

            var face = brep.Faces[compIndex.Index];
            if (null == face)
              return false;
            cp = face.PointAt(s, t);
            tan = face.NormalAt(s, t);
            dimension = 2;
            break;

          // Several faces meet at an edge. The loop keeps the face normal most aligned, in either
          // direction, with the line from the edge point to basePoint; when basePoint is Unset,
          // normal stays zero, every dot is 0, and the last trim's face wins because ties use >=.
          case ComponentIndexType.BrepEdge:
            if (compIndex.Index < 0 || compIndex.Index >= brep.Edges.Count)
              return false;

            var edge = brep.Edges[compIndex.Index];
            if (null == edge)
              return false;
            cp = edge.PointAt(s);
            var normal = new Vector3d(0, 0, 0);
            if (Point3d.Unset != basePoint)
            {
              normal = basePoint - cp;
              normal.Unitize();
            }
            var maxdot = 0.0;
            foreach (var i in edge.TrimIndices())
            {
              var trim = brep.Trims[i];
              double u;
              if (trim.GetTrimParameter(s, out u))
              {
                // Trim points lie in the face's parameter space, so x and y are the surface u and
                // v.
                var pt = trim.PointAt(u);
                var normal_face = brep.Surfaces[trim.Face.SurfaceIndex].NormalAt(pt[0], pt[1]);
                var dot = Math.Abs(normal_face * normal);
                if (dot >= maxdot)
                {
                  maxdot = dot;
                  tan = normal_face;
                }
              }
            }
            dimension = 2;
            break;

          // A vertex gets the same treatment over every trim of every edge that uses it,
          // evaluating each trim at the end that touches the vertex.
          case ComponentIndexType.BrepVertex:
            var vertex = brep.Vertices[compIndex.Index];
            cp = vertex.Location;
            normal = new Vector3d(0, 0, 0);
            if (Point3d.Unset != basePoint)
            {
              normal = basePoint - cp;
              normal.Unitize();
            }
            maxdot = 0.0;
            foreach (var i in vertex.EdgeIndices())
            {
              var edge_i = brep.Edges[i];
              int which_one_based = (vertex == edge_i.StartVertex) ? 0 : 1;
              foreach (var j in edge_i.TrimIndices())
              {
                var trim = brep.Trims[j];
                if (trim.IsReversed())
                  which_one_based = 1 - which_one_based;
                var u = (which_one_based == 1) ? trim.Domain[1] : trim.Domain[0];
                var pt = trim.PointAt(u);
                var normal_face = brep.Surfaces[trim.Face.SurfaceIndex].NormalAt(pt[0], pt[1]);
                var dot = Math.Abs(normal_face * normal);
                if (dot >= maxdot)
                {
                  maxdot = dot;
                  tan = normal_face;
                }
              }
            }
            dimension = 2;
            break;
        }
        // Component types other than face, edge and vertex leave cp and tan Unset but still return
        // true.
        return true;
      }

      var crv = obj.Geometry as Curve;
      if (null != crv)
      {
        cp = crv.PointAt(s);
        tan = crv.TangentAt(s);
        dimension = 1;
        return true;
      }

      var cloud = obj.Geometry as PointCloud;
      if (null != cloud)
      {
        // Point clouds use the component index as the point index; tan stays Unset and dimension
        // is 0.
        cp = cloud[compIndex.Index].Location;
        dimension = 0;
        return true;
      }

      return false;
    }

    /// <summary>
    /// Cancelling skips both the lines and the printout; either way the conduit is switched off and
    /// the views redraw.
    /// </summary>
    public void Finish(bool bCancelled)
    {
      if (!bCancelled)
      {
        // The lines are grouped into one undo step; a serial of 0 means no record was opened, so
        // EndUndoRecord is skipped.
        uint sn = Doc.BeginUndoRecord("PointDeviation");
        if (CreateLines)
          AddResultsToDoc(Doc);
        if (sn > 0)
          Doc.EndUndoRecord(sn);

        PrintResults();
      }

      // Clean up
      Display.Enabled = false;
      Doc.Views.Redraw();
    }

    /// <summary>
    /// Prints nothing when there are no points; the close point count is the filtered count from
    /// TestPoints, printed next to the total.
    /// </summary>
    public void PrintResults()
    {
      if (0 < Points.Count)
      {
        RhinoApp.WriteLine(Localization.LocalizeString("Point test statistics:", 212));
        RhinoApp.WriteLine();

        RhinoApp.WriteLine(Localization.LocalizeString("Total points: {0}", 213), Points.Count);
        RhinoApp.WriteLine(Localization.LocalizeString("Close point count: {0}", 214), PointCount);
        RhinoApp.WriteLine(Localization.LocalizeString("Average distance: {0}", 215), DoubleToString(MeanDistance));
        RhinoApp.WriteLine(Localization.LocalizeString("Median distance: {0}", 216), DoubleToString(MedianDistance));
        RhinoApp.WriteLine(Localization.LocalizeString("Standard deviation: {0}", 217), DoubleToString(StandardDeviation));
        RhinoApp.WriteLine(Localization.LocalizeString("Maximum distance: {0}", 218), DoubleToString(MaxDistance));
        RhinoApp.WriteLine(Localization.LocalizeString("Minimum distance: {0}", 219), DoubleToString(MinDistance));
      }
    }

    /// <summary>
    /// Uses invariant G7, so 0.0123456789 prints as 0.01234568 whatever the user's locale.
    /// </summary>
    static string DoubleToString(double d)
    {
      return d.ToString("G7", System.Globalization.CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Parallel to Points, in point order; rebuilt only when Hairs is empty.
    /// </summary>
    public readonly List<DistAnglePair> DistanceAndAngles = new List<DistAnglePair>();
    /// <summary>
    /// Test points; changing them requires clearing Hairs so that TestPoints recomputes.
    /// </summary>
    public readonly List<Point3d> Points = new List<Point3d>();
    /// <summary>
    /// Ids of the objects measured against; Hairs[i].ObjInd indexes this list.
    /// </summary>
    public readonly List<Guid> Objects = new List<Guid>();
    /// <summary>
    /// After GetClosestPoints, one closest location per point; an empty list signals that
    /// everything must be recomputed.
    /// </summary>
    public readonly List<PointOnGeometry> Hairs = new List<PointOnGeometry>();

    #region Comparer

    /// <summary>
    /// Orders pairs for the min, max and median in TestPoints.
    /// </summary>
    class DistAngleComparer: IComparer<DistAnglePair>
    {

      private readonly double m_cos_out_angle;

      public DistAngleComparer(double cosOutAngle)
      {
        m_cos_out_angle = cosOutAngle;
      }

      #region IComparer<DistAnglePair> Members

      /// <summary>
      /// Nulls sort first. Two pairs strictly above the cutoff compare by distance, and if only one
      /// is above, it comes first. Two pairs below the cutoff compare equal, as do two above at the
      /// same distance.
      /// </summary>
      public int Compare(DistAnglePair x, DistAnglePair y)
      {
        if (x == null)
        {
          if (y == null)
          {
            // If x is null and y is null, they're
            // equal. 
            return 0;
          }

          // If x is null and y is not null, y
          // is greater. 
          return -1;
        }

        // If x is not null...
        //
        if (y == null)
          // ...and y is null, x is greater.
          return 1;

        if ( x.Angle > m_cos_out_angle && y.Angle > m_cos_out_angle ) 
        {
          if ( x.Dist < y.Dist )
            return -1;
          if ( x.Dist > y.Dist )
            return 1;
        } 
        else 
        {
          if (x.Angle > m_cos_out_angle)
            return -1;
          if (y.Angle > m_cos_out_angle)
            return 1;
        }
        return 0;
      }

      #endregion
    }

    #endregion
  }
}
