/*
 * Loads the assembly's embedded PNG images as GDI+ bitmaps, with one read-only property per image.
 * Every property passes its file name to one private helper. The helper adds the embedded-resource
 * prefix, opens the manifest stream and decodes it. Nothing is cached, so each property read
 * returns a new Bitmap that the caller holds.
 */
using System.Resources;
using System.Drawing;

namespace CurveComponents.Properties
{
  /// <summary>
  /// Static class used to access bitmaps within the assembly's resources
  /// </summary>
  static class Resources
  {
    /// <summary>
    /// Turns a bare file name into a full manifest resource name and decodes that resource. It has
    /// no lookup table, so any string is accepted and the name is only checked when the stream is
    /// opened.
    /// </summary>
    private static Bitmap Resource(string name)
    {
      // Worked example: "AdjustArc_24x24.png" becomes
      // "CurveComponents.Images.AdjustArc_24x24.png". Manifest names are matched exactly, so the
      // prefix and the file name must match the embedded resource character for character,
      // including case.
      name = string.Format("CurveComponents.Images.{0}", name);
      // GetManifestResourceStream returns null when no embedded resource has the composed name,
      // for example after a typo or a renamed image. The helper does not check for that before
      // decoding.
      System.IO.Stream str = typeof(Resources).Assembly.GetManifestResourceStream(name);
      // A null or non-image stream makes the Bitmap constructor throw, so a bad name fails on the
      // first read of its property, not at load time. A new Bitmap is built on every call, so
      // repeated reads never share one instance.
      return new Bitmap(str);
    }

    /// <summary>
    /// Each getter below calls the helper again on every access. Code that reads an icon often,
    /// such as a component's Icon property, decodes the PNG each time; keep the returned object if
    /// it is used more than once.
    /// </summary>
    public static System.Drawing.Bitmap AdjustArc_24x24 { get { return Resource("AdjustArc_24x24.png"); } }
    public static System.Drawing.Bitmap AdjustSeam_24x24 { get { return Resource("AdjustSeam_24x24.png"); } }
    public static System.Drawing.Bitmap Arc3Pt_24x24 { get { return Resource("Arc3Pt_24x24.png"); } }
    public static System.Drawing.Bitmap ArcCenter_24x24 { get { return Resource("ArcCenter_24x24.png"); } }
    public static System.Drawing.Bitmap ArcLength_24x24 { get { return Resource("ArcLength_24x24.png"); } }
    public static System.Drawing.Bitmap ArcSED_24x24 { get { return Resource("ArcSED_24x24.png"); } }
    public static System.Drawing.Bitmap Arc_24x24 { get { return Resource("Arc_24x24.png"); } }
    public static System.Drawing.Bitmap BezierCurve_24x24 { get { return Resource("BezierCurve_24x24.png"); } }
    public static System.Drawing.Bitmap BiArc_24x24 { get { return Resource("BiArc_24x24.png"); } }
    public static System.Drawing.Bitmap BlendCurveThroughPoint_24x24 { get { return Resource("BlendCurveThroughPoint_24x24.png"); } }
    public static System.Drawing.Bitmap BlendCurve_24x24 { get { return Resource("BlendCurve_24x24.png"); } }
    public static System.Drawing.Bitmap BlendMultipleCurves_24x24 { get { return Resource("BlendMultipleCurves_24x24.png"); } }
    public static System.Drawing.Bitmap Catenary_24x24 { get { return Resource("Catenary_24x24.png"); } }
    public static System.Drawing.Bitmap Circle3Pt_24x24 { get { return Resource("Circle3Pt_24x24.png"); } }
    public static System.Drawing.Bitmap CircleCNR_24x24 { get { return Resource("CircleCNR_24x24.png"); } }
    public static System.Drawing.Bitmap CirclePointTan_24x24 { get { return Resource("CirclePointTan_24x24.png"); } }
    public static System.Drawing.Bitmap CircleTT_24x24 { get { return Resource("CircleTT_24x24.png"); } }
    public static System.Drawing.Bitmap CircleTanTan2Curves_24x24 { get { return Resource("CircleTanTan2Curves_24x24.png"); } }
    public static System.Drawing.Bitmap CircleTanTan2_24x24 { get { return Resource("CircleTanTan2_24x24.png"); } }
    public static System.Drawing.Bitmap CircleTanTanTan_24x24 { get { return Resource("CircleTanTanTan_24x24.png"); } }
    public static System.Drawing.Bitmap CircleTanTan_24x24 { get { return Resource("CircleTanTan_24x24.png"); } }
    public static System.Drawing.Bitmap Circle_24x24 { get { return Resource("Circle_24x24.png"); } }
    public static System.Drawing.Bitmap CollapsePolyline_24x24 { get { return Resource("CollapsePolyline_24x24.png"); } }
    public static System.Drawing.Bitmap CrvOnSrf_24x24 { get { return Resource("CrvOnSrf_24x24.png"); } }
    public static System.Drawing.Bitmap CurveCC_24x24 { get { return Resource("CurveCC_24x24.png"); } }
    public static System.Drawing.Bitmap CurveCO_24x24 { get { return Resource("CurveCO_24x24.png"); } }
    public static System.Drawing.Bitmap CurveCVs_24x24 { get { return Resource("CurveCVs_24x24.png"); } }
    public static System.Drawing.Bitmap CurveClosed_24x24 { get { return Resource("CurveClosed_24x24.png"); } }
    public static System.Drawing.Bitmap CurveClosestPoint_24x24 { get { return Resource("CurveClosestPoint_24x24.png"); } }
    /// <summary>
    /// This entry and the CurveDerivative0 to CurveDerivative7 entries below have no "_24x24"
    /// suffix in either the property or the file name, so the string must stay without it.
    /// </summary>
    public static System.Drawing.Bitmap CurveComponentLibrary { get { return Resource("CurveComponentLibrary.png"); } }
    public static System.Drawing.Bitmap CurveControlPolygon_24x24 { get { return Resource("CurveControlPolygon_24x24.png"); } }
    public static System.Drawing.Bitmap CurveCurvature_24x24 { get { return Resource("CurveCurvature_24x24.png"); } }
    public static System.Drawing.Bitmap CurveCurveIntersection2_24x24 { get { return Resource("CurveCurveIntersection2_24x24.png"); } }
    public static System.Drawing.Bitmap CurveCurveIntersection_24x24 { get { return Resource("CurveCurveIntersection_24x24.png"); } }
    /// <summary>
    /// The eight CurveDerivative images are numbered 0 to 7 in both the property name and the file
    /// name. A new number needs its own property and a matching embedded file.
    /// </summary>
    public static System.Drawing.Bitmap CurveDerivative0 { get { return Resource("CurveDerivative0.png"); } }
    public static System.Drawing.Bitmap CurveDerivative1 { get { return Resource("CurveDerivative1.png"); } }
    public static System.Drawing.Bitmap CurveDerivative2 { get { return Resource("CurveDerivative2.png"); } }
    public static System.Drawing.Bitmap CurveDerivative3 { get { return Resource("CurveDerivative3.png"); } }
    public static System.Drawing.Bitmap CurveDerivative4 { get { return Resource("CurveDerivative4.png"); } }
    public static System.Drawing.Bitmap CurveDerivative5 { get { return Resource("CurveDerivative5.png"); } }
    public static System.Drawing.Bitmap CurveDerivative6 { get { return Resource("CurveDerivative6.png"); } }
    public static System.Drawing.Bitmap CurveDerivative7 { get { return Resource("CurveDerivative7.png"); } }
    public static System.Drawing.Bitmap CurveDerivatives_24x24 { get { return Resource("CurveDerivatives_24x24.png"); } }
    public static System.Drawing.Bitmap CurveEnds_24x24 { get { return Resource("CurveEnds_24x24.png"); } }
    public static System.Drawing.Bitmap CurveEvaluate_24x24 { get { return Resource("CurveEvaluate_24x24.png"); } }
    public static System.Drawing.Bitmap CurveExtremes_24x24 { get { return Resource("CurveExtremes_24x24.png"); } }
    public static System.Drawing.Bitmap CurveFlip_24x24 { get { return Resource("CurveFlip_24x24.png"); } }
    public static System.Drawing.Bitmap CurveLengthDomain_24x24 { get { return Resource("CurveLengthDomain_24x24.png"); } }
    public static System.Drawing.Bitmap CurveLengthParameter_24x24 { get { return Resource("CurveLengthParameter_24x24.png"); } }
    public static System.Drawing.Bitmap CurveLength_24x24 { get { return Resource("CurveLength_24x24.png"); } }
    public static System.Drawing.Bitmap CurveLineIntersection_24x24 { get { return Resource("CurveLineIntersection_24x24.png"); } }
    public static System.Drawing.Bitmap CurveOffsetLoose_24x24 { get { return Resource("CurveOffsetLoose_24x24.png"); } }
    public static System.Drawing.Bitmap CurveOffset_24x24 { get { return Resource("CurveOffset_24x24.png"); } }
    public static System.Drawing.Bitmap CurvePlanarity_24x24 { get { return Resource("CurvePlanarity_24x24.png"); } }
    public static System.Drawing.Bitmap CurvePlaneIntersection_24x24 { get { return Resource("CurvePlaneIntersection_24x24.png"); } }
    public static System.Drawing.Bitmap CurvePointAt_24x24 { get { return Resource("CurvePointAt_24x24.png"); } }
    public static System.Drawing.Bitmap CurvePointRelation_24x24 { get { return Resource("CurvePointRelation_24x24.png"); } }
    public static System.Drawing.Bitmap CurveSegmentLength_24x24 { get { return Resource("CurveSegmentLength_24x24.png"); } }
    public static System.Drawing.Bitmap CurveSelfIntersection_24x24 { get { return Resource("CurveSelfIntersection_24x24.png"); } }
    public static System.Drawing.Bitmap CurveSide_24x24 { get { return Resource("CurveSide_24x24.png"); } }
    public static System.Drawing.Bitmap CurveToPolyline_24x24 { get { return Resource("CurveToPolyline_24x24.png"); } }
    public static System.Drawing.Bitmap CurveTorsion_24x24 { get { return Resource("CurveTorsion_24x24.png"); } }
    public static System.Drawing.Bitmap CurvesPointRelation_24x24 { get { return Resource("CurvesPointRelation_24x24.png"); } }
    public static System.Drawing.Bitmap DashPattern_24x24 { get { return Resource("DashPattern_24x24.png"); } }
    public static System.Drawing.Bitmap DecomposeCurve_24x24 { get { return Resource("DecomposeCurve_24x24.png"); } }
    /// <summary>
    /// The property name and the string literal are kept identical apart from the ".png" extension.
    /// Renaming one without the other still compiles, but reading the property then fails at run
    /// time.
    /// </summary>
    public static System.Drawing.Bitmap DecomposeRectangle_24x24 { get { return Resource("DecomposeRectangle_24x24.png"); } }
    public static System.Drawing.Bitmap DimensionAligned_24x24 { get { return Resource("DimensionAligned_24x24.png"); } }
    public static System.Drawing.Bitmap DimensionAngleArc_24x24 { get { return Resource("DimensionAngleArc_24x24.png"); } }
    public static System.Drawing.Bitmap DimensionAngleCircle_24x24 { get { return Resource("DimensionAngleCircle_24x24.png"); } }
    public static System.Drawing.Bitmap DimensionAngleSimple_24x24 { get { return Resource("DimensionAngleSimple_24x24.png"); } }
    public static System.Drawing.Bitmap DimensionLine_24x24 { get { return Resource("DimensionLine_24x24.png"); } }
    public static System.Drawing.Bitmap DimensionLinear_24x24 { get { return Resource("DimensionLinear_24x24.png"); } }
    public static System.Drawing.Bitmap DimensionMarker_24x24 { get { return Resource("DimensionMarker_24x24.png"); } }
    public static System.Drawing.Bitmap DimensionSerial_24x24 { get { return Resource("DimensionSerial_24x24.png"); } }
    public static System.Drawing.Bitmap Discontinuity_24x24 { get { return Resource("Discontinuity_24x24.png"); } }
    public static System.Drawing.Bitmap Ellipse_24x24 { get { return Resource("Ellipse_24x24.png"); } }
    public static System.Drawing.Bitmap ExtendCurve_24x24 { get { return Resource("ExtendCurve_24x24.png"); } }
    public static System.Drawing.Bitmap FilletCorners_24x24 { get { return Resource("FilletCorners_24x24.png"); } }
    public static System.Drawing.Bitmap FilletCurve_24x24 { get { return Resource("FilletCurve_24x24.png"); } }
    public static System.Drawing.Bitmap FilletDistance_24x24 { get { return Resource("FilletDistance_24x24.png"); } }
    public static System.Drawing.Bitmap FitCircleToPoints_24x24 { get { return Resource("FitCircleToPoints_24x24.png"); } }
    public static System.Drawing.Bitmap FitCrv_24x24 { get { return Resource("FitCrv_24x24.png"); } }
    public static System.Drawing.Bitmap FitLineToPoints_24x24 { get { return Resource("FitLineToPoints_24x24.png"); } }
    public static System.Drawing.Bitmap ImageGallery_24x24 { get { return Resource("ImageGallery_24x24.png"); } }
    public static System.Drawing.Bitmap InCircle_24x24 { get { return Resource("InCircle_24x24.png"); } }
    public static System.Drawing.Bitmap InterpCrvWithTangents_24x24 { get { return Resource("InterpCrvWithTangents_24x24.png"); } }
    public static System.Drawing.Bitmap InterpCrv_24x24 { get { return Resource("InterpCrv_24x24.png"); } }
    public static System.Drawing.Bitmap IsoCurves_24x24 { get { return Resource("IsoCurves_24x24.png"); } }
    public static System.Drawing.Bitmap JoinCurves_24x24 { get { return Resource("JoinCurves_24x24.png"); } }
    public static System.Drawing.Bitmap KinkyCurve_24x24 { get { return Resource("KinkyCurve_24x24.png"); } }
    public static System.Drawing.Bitmap KnotVector_24x24 { get { return Resource("KnotVector_24x24.png"); } }
    public static System.Drawing.Bitmap Line2Pl_24x24 { get { return Resource("Line2Pl_24x24.png"); } }
    public static System.Drawing.Bitmap Line2Pt_24x24 { get { return Resource("Line2Pt_24x24.png"); } }
    /// <summary>
    /// Only the literal passed to the helper decides which resource loads. The property name is
    /// never used for the lookup, so two properties could point at the same image without any
    /// error.
    /// </summary>
    public static System.Drawing.Bitmap LineAB_24x24 { get { return Resource("LineAB_24x24.png"); } }
    public static System.Drawing.Bitmap LineLineIntersection_24x24 { get { return Resource("LineLineIntersection_24x24.png"); } }
    public static System.Drawing.Bitmap LinePlaneIntersection_24x24 { get { return Resource("LinePlaneIntersection_24x24.png"); } }
    public static System.Drawing.Bitmap LineSDL_24x24 { get { return Resource("LineSDL_24x24.png"); } }
    public static System.Drawing.Bitmap LolCats_24x24 { get { return Resource("LolCats_24x24.png"); } }
    public static System.Drawing.Bitmap MeshAngleDimensions_24x24 { get { return Resource("MeshAngleDimensions_24x24.png"); } }
    public static System.Drawing.Bitmap NurbsCurveEx_24x24 { get { return Resource("NurbsCurveEx_24x24.png"); } }
    public static System.Drawing.Bitmap NurbsCurve_24x24 { get { return Resource("NurbsCurve_24x24.png"); } }
    public static System.Drawing.Bitmap OffsetOnSurface_24x24 { get { return Resource("OffsetOnSurface_24x24.png"); } }
    public static System.Drawing.Bitmap PointListDisplay_24x24 { get { return Resource("PointListDisplay_24x24.png"); } }
    public static System.Drawing.Bitmap PointOrderDisplay_24x24 { get { return Resource("PointOrderDisplay_24x24.png"); } }
    public static System.Drawing.Bitmap Polyarc_24x24 { get { return Resource("Polyarc_24x24.png"); } }
    public static System.Drawing.Bitmap PolygonCenter_24x24 { get { return Resource("PolygonCenter_24x24.png"); } }
    public static System.Drawing.Bitmap Polygon_24x24 { get { return Resource("Polygon_24x24.png"); } }
    public static System.Drawing.Bitmap Polyline_24x24 { get { return Resource("Polyline_24x24.png"); } }
    public static System.Drawing.Bitmap Project_24x24 { get { return Resource("Project_24x24.png"); } }
    public static System.Drawing.Bitmap PullCurve_24x24 { get { return Resource("PullCurve_24x24.png"); } }
    public static System.Drawing.Bitmap Pull_24x24 { get { return Resource("Pull_24x24.png"); } }
    public static System.Drawing.Bitmap RebuildCurve_24x24 { get { return Resource("RebuildCurve_24x24.png"); } }
    public static System.Drawing.Bitmap Rectangle2Pt_24x24 { get { return Resource("Rectangle2Pt_24x24.png"); } }
    /// <summary>
    /// The lowercase "pt" here differs from "Rectangle2Pt" above. The lookup matches case exactly,
    /// so the literal has to follow the embedded file's own spelling, not the neighbouring names.
    /// </summary>
    public static System.Drawing.Bitmap Rectangle3pt_24x24 { get { return Resource("Rectangle3pt_24x24.png"); } }
    public static System.Drawing.Bitmap Rectangle_24x24 { get { return Resource("Rectangle_24x24.png"); } }
    public static System.Drawing.Bitmap ReducePolyline_24x24 { get { return Resource("ReducePolyline_24x24.png"); } }
    public static System.Drawing.Bitmap ShatterCurve_24x24 { get { return Resource("ShatterCurve_24x24.png"); } }
    public static System.Drawing.Bitmap ShortPath_24x24 { get { return Resource("ShortPath_24x24.png"); } }
    public static System.Drawing.Bitmap SimplifyCurve_24x24 { get { return Resource("SimplifyCurve_24x24.png"); } }
    public static System.Drawing.Bitmap SmoothPolyline_24x24 { get { return Resource("SmoothPolyline_24x24.png"); } }
    public static System.Drawing.Bitmap SplitCurveBRep_24x24 { get { return Resource("SplitCurveBRep_24x24.png"); } }
    public static System.Drawing.Bitmap SplitCurveMultipleBRep_24x24 { get { return Resource("SplitCurveMultipleBRep_24x24.png"); } }
    public static System.Drawing.Bitmap SteinerEllipse_24x24 { get { return Resource("SteinerEllipse_24x24.png"); } }
    public static System.Drawing.Bitmap SubCurve_24x24 { get { return Resource("SubCurve_24x24.png"); } }
    public static System.Drawing.Bitmap TangentCurve_24x24 { get { return Resource("TangentCurve_24x24.png"); } }
    public static System.Drawing.Bitmap TrimCurveBRep_24x24 { get { return Resource("TrimCurveBRep_24x24.png"); } }
    public static System.Drawing.Bitmap TrimCurveMultipleBRep_24x24 { get { return Resource("TrimCurveMultipleBRep_24x24.png"); } }
    public static System.Drawing.Bitmap TrimCurveMultipleRegions_24x24 { get { return Resource("TrimCurveMultipleRegions_24x24.png"); } }
    public static System.Drawing.Bitmap TrimCurveRegion_24x24 { get { return Resource("TrimCurveRegion_24x24.png"); } }
    public static System.Drawing.Bitmap TweenCurves_24x24 { get { return Resource("TweenCurves_24x24.png"); } }
    /// <summary>
    /// Adding an image takes two steps: embed the PNG under the Images folder so its manifest name
    /// carries the prefix, and add a property here with the same file name.
    /// </summary>
    public static System.Drawing.Bitmap TwoByFourJam_24x24 { get { return Resource("TwoByFourJam_24x24.png"); } }
  }
}
