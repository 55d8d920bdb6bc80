/*
 * Loads PNG images embedded in the assembly as manifest resources and hands them out as Bitmap
 * objects through read-only static properties. Every property passes a file name to the single
 * private helper, which adds the resource folder prefix, opens the embedded stream and decodes it.
 * Nothing is cached: each property read does a fresh lookup and decode and returns a new Bitmap.
 * Callers therefore own what they receive, and two reads never share an instance. No state is kept
 * between calls, and the properties can be read in any order.
 */
using System;
using System.Drawing;

namespace VectorComponents
{
  /// <summary>
  /// A top-level class with no access modifier is internal to this assembly; being static, it has
  /// no instances and only exposes the image getters.
  /// </summary>
  static class Resources
  {
    /// <summary>
    /// Private helper that turns a bare file name into a decoded image; it is the only place that
    /// touches the manifest, so the prefix and decoding rules for every image live here.
    /// </summary>
    static Bitmap Resource(string name)
    {
      // Manifest resource names are built from the default namespace, then the folder path with
      // dots in place of separators, then the file name, so "PlaneXY_24x24.png" becomes
      // "VectorComponents.Images.PlaneXY_24x24.png"; moving the images folder or changing the
      // default namespace means changing this prefix.
      name = String.Format("VectorComponents.Images.{0}", name);
      // The lookup is case-sensitive and must match the full name exactly; when no resource has
      // that name the call returns null instead of throwing, so a wrong file name is only detected
      // at the next line.
      var s = typeof(Resources).Assembly.GetManifestResourceStream(name);
      // Under GDI+ the Bitmap keeps depending on its source stream for its whole lifetime, so the
      // stream must stay open as long as the image is in use; a null stream from a missing
      // resource makes this constructor throw.
      return new Bitmap(s);
    }

    /// <summary>
    /// Each getter name mirrors its file name without the extension; adding an image means
    /// embedding the PNG in the images folder and adding a getter whose string matches that file
    /// exactly, since a mistyped string still compiles and only fails when the property is read.
    /// </summary>
    public static System.Drawing.Bitmap AdjustPlane_24x24 { get { return Resource("AdjustPlane_24x24.png"); } }

    public static System.Drawing.Bitmap AlignPlanes_24x24 { get { return Resource("AlignPlanes_24x24.png"); } }

    public static System.Drawing.Bitmap BarycentricPoint_24x24 { get { return Resource("BarycentricPoint_24x24.png"); } }

    /// <summary>
    /// The size suffix is part of the file name, not a scaling step: this getter loads the 64x64
    /// file as it is, while most of the getters here load 24x24 files.
    /// </summary>
    public static System.Drawing.Bitmap BlurrySprite_64x64 { get { return Resource("BlurrySprite_64x64.png"); } }

    public static System.Drawing.Bitmap CloudDisplay_24x24 { get { return Resource("CloudDisplay_24x24.png"); } }

    public static System.Drawing.Bitmap CoordinateMaskParameter_24x24 { get { return Resource("CoordinateMaskParameter_24x24.png"); } }

    public static System.Drawing.Bitmap CullDuplicatePoints_24x24 { get { return Resource("CullDuplicatePoints_24x24.png"); } }

    public static System.Drawing.Bitmap CurveFrame_24x24 { get { return Resource("CurveFrame_24x24.png"); } }

    public static System.Drawing.Bitmap CurveFramesHorizontal_24x24 { get { return Resource("CurveFramesHorizontal_24x24.png"); } }

    public static System.Drawing.Bitmap CurveFramesPerpendicular_24x24 { get { return Resource("CurveFramesPerpendicular_24x24.png"); } }

    public static System.Drawing.Bitmap CurveFrames_24x24 { get { return Resource("CurveFrames_24x24.png"); } }

    public static System.Drawing.Bitmap CurveHorizontalFrame_24x24 { get { return Resource("CurveHorizontalFrame_24x24.png"); } }

    public static System.Drawing.Bitmap CurvePerpendicularFrame_24x24 { get { return Resource("CurvePerpendicularFrame_24x24.png"); } }

    public static System.Drawing.Bitmap CylindricalPoint_24x24 { get { return Resource("CylindricalPoint_24x24.png"); } }

    public static System.Drawing.Bitmap Distance_24x24 { get { return Resource("Distance_24x24.png"); } }

    public static System.Drawing.Bitmap DivideCurveLength_24x24 { get { return Resource("DivideCurveLength_24x24.png"); } }

    public static System.Drawing.Bitmap DivideCurve_24x24 { get { return Resource("DivideCurve_24x24.png"); } }

    public static System.Drawing.Bitmap DivideDistance_24x24 { get { return Resource("DivideDistance_24x24.png"); } }

    public static System.Drawing.Bitmap DivideSurface_24x24 { get { return Resource("DivideSurface_24x24.png"); } }

    public static System.Drawing.Bitmap DotDisplay_24x24 { get { return Resource("DotDisplay_24x24.png"); } }

    public static System.Drawing.Bitmap FuzzySprite_64x64 { get { return Resource("FuzzySprite_64x64.png"); } }

    public static System.Drawing.Bitmap GenericClosestPoint_24x24 { get { return Resource("GenericClosestPoint_24x24.png"); } }

    public static System.Drawing.Bitmap HexagonalGrid_24x24 { get { return Resource("HexagonalGrid_24x24.png"); } }

    public static System.Drawing.Bitmap NumbersToPoints_24x24 { get { return Resource("NumbersToPoints_24x24.png"); } }

    public static System.Drawing.Bitmap Plane3Pt_24x24 { get { return Resource("Plane3Pt_24x24.png"); } }

    public static System.Drawing.Bitmap PlaneClosestPoint_24x24 { get { return Resource("PlaneClosestPoint_24x24.png"); } }

    public static System.Drawing.Bitmap PlaneComponents_24x24 { get { return Resource("PlaneComponents_24x24.png"); } }

    public static System.Drawing.Bitmap PlaneCoordinates_24x24 { get { return Resource("PlaneCoordinates_24x24.png"); } }

    public static System.Drawing.Bitmap PlaneFit_24x24 { get { return Resource("PlaneFit_24x24.png"); } }

    public static System.Drawing.Bitmap PlaneLineLine_24x24 { get { return Resource("PlaneLineLine_24x24.png"); } }

    public static System.Drawing.Bitmap PlaneLinePoint_24x24 { get { return Resource("PlaneLinePoint_24x24.png"); } }

    public static System.Drawing.Bitmap PlaneOffset_24x24 { get { return Resource("PlaneOffset_24x24.png"); } }

    public static System.Drawing.Bitmap PlaneOrigin_24x24 { get { return Resource("PlaneOrigin_24x24.png"); } }

    public static System.Drawing.Bitmap PlanePlaneIntersection_24x24 { get { return Resource("PlanePlaneIntersection_24x24.png"); } }

    public static System.Drawing.Bitmap PlanePoint_24x24 { get { return Resource("PlanePoint_24x24.png"); } }

    public static System.Drawing.Bitmap PlaneRegion_24x24 { get { return Resource("PlaneRegion_24x24.png"); } }

    public static System.Drawing.Bitmap PlaneXY_24x24 { get { return Resource("PlaneXY_24x24.png"); } }

    public static System.Drawing.Bitmap PlaneZ_24x24 { get { return Resource("PlaneZ_24x24.png"); } }

    public static System.Drawing.Bitmap PointComponents_24x24 { get { return Resource("PointComponents_24x24.png"); } }

    public static System.Drawing.Bitmap PointFromXYZ_24x24 { get { return Resource("PointFromXYZ_24x24.png"); } }

    public static System.Drawing.Bitmap PointGroups_24x24 { get { return Resource("PointGroups_24x24.png"); } }

    public static System.Drawing.Bitmap PointSetCPMultiple_24x24 { get { return Resource("PointSetCPMultiple_24x24.png"); } }

    public static System.Drawing.Bitmap PointSetCP_24x24 { get { return Resource("PointSetCP_24x24.png"); } }

    public static System.Drawing.Bitmap PointsToNumbers_24x24 { get { return Resource("PointsToNumbers_24x24.png"); } }

    public static System.Drawing.Bitmap PolarPointReverse_24x24 { get { return Resource("PolarPointReverse_24x24.png"); } }

    public static System.Drawing.Bitmap PolarPoint_24x24 { get { return Resource("PolarPoint_24x24.png"); } }

    public static System.Drawing.Bitmap Populate2D_24x24 { get { return Resource("Populate2D_24x24.png"); } }

    public static System.Drawing.Bitmap Populate3D_24x24 { get { return Resource("Populate3D_24x24.png"); } }

    public static System.Drawing.Bitmap RadialGrid_24x24 { get { return Resource("RadialGrid_24x24.png"); } }

    public static System.Drawing.Bitmap RandomPoints1D_24x24 { get { return Resource("RandomPoints1D_24x24.png"); } }

    public static System.Drawing.Bitmap RectangularGrid_24x24 { get { return Resource("RectangularGrid_24x24.png"); } }

    public static System.Drawing.Bitmap RotatePlane_24x24 { get { return Resource("RotatePlane_24x24.png"); } }

    public static System.Drawing.Bitmap SolarIncidence_24x24 { get { return Resource("SolarIncidence_24x24.png"); } }

    public static System.Drawing.Bitmap SortAlongCurve_24x24 { get { return Resource("SortAlongCurve_24x24.png"); } }

    public static System.Drawing.Bitmap SortPoints_24x24 { get { return Resource("SortPoints_24x24.png"); } }

    public static System.Drawing.Bitmap SphericalDistribution_24x24 { get { return Resource("SphericalDistribution_24x24.png"); } }

    public static System.Drawing.Bitmap SquareGrid_24x24 { get { return Resource("SquareGrid_24x24.png"); } }

    public static System.Drawing.Bitmap StraightenPlane_24x24 { get { return Resource("StraightenPlane_24x24.png"); } }

    public static System.Drawing.Bitmap SurfaceFrames_24x24 { get { return Resource("SurfaceFrames_24x24.png"); } }

    public static System.Drawing.Bitmap TriangularGrid_24x24 { get { return Resource("TriangularGrid_24x24.png"); } }

    public static System.Drawing.Bitmap TriplePlaneIntersection_24x24 { get { return Resource("TriplePlaneIntersection_24x24.png"); } }

    public static System.Drawing.Bitmap UnitVectorX_24x24 { get { return Resource("UnitVectorX_24x24.png"); } }

    public static System.Drawing.Bitmap UnitVectorY_24x24 { get { return Resource("UnitVectorY_24x24.png"); } }

    public static System.Drawing.Bitmap UnitVectorZ_24x24 { get { return Resource("UnitVectorZ_24x24.png"); } }

    public static System.Drawing.Bitmap Vector2Pt_24x24 { get { return Resource("Vector2Pt_24x24.png"); } }

    public static System.Drawing.Bitmap VectorAddition_24x24 { get { return Resource("VectorAddition_24x24.png"); } }

    public static System.Drawing.Bitmap VectorAmplitude_24x24 { get { return Resource("VectorAmplitude_24x24.png"); } }

    public static System.Drawing.Bitmap VectorAngle_24x24 { get { return Resource("VectorAngle_24x24.png"); } }

    /// <summary>
    /// The only getter whose file name has no size suffix, so nothing in the name states its pixel
    /// size; the decoded Bitmap reports whatever size the embedded file has.
    /// </summary>
    public static System.Drawing.Bitmap VectorComponentsLibrary { get { return Resource("VectorComponentsLibrary.png"); } }

    public static System.Drawing.Bitmap VectorComponents_24x24 { get { return Resource("VectorComponents_24x24.png"); } }

    public static System.Drawing.Bitmap VectorCrossProduct_24x24 { get { return Resource("VectorCrossProduct_24x24.png"); } }

    public static System.Drawing.Bitmap VectorDisplay2_24x24 { get { return Resource("VectorDisplay2_24x24.png"); } }

    /// <summary>
    /// This getter and the next two load 20x20 files, smaller than the 24x24 images; the three
    /// share one naming pattern and differ only in the middle word.
    /// </summary>
    public static System.Drawing.Bitmap VectorDisplayDefaultSizeMenuIcon_20x20 { get { return Resource("VectorDisplayDefaultSizeMenuIcon_20x20.png"); } }

    public static System.Drawing.Bitmap VectorDisplayRelativeSizeMenuIcon_20x20 { get { return Resource("VectorDisplayRelativeSizeMenuIcon_20x20.png"); } }

    public static System.Drawing.Bitmap VectorDisplayScreenSizeMenuIcon_20x20 { get { return Resource("VectorDisplayScreenSizeMenuIcon_20x20.png"); } }

    /// <summary>
    /// Distinct from VectorDisplay2 above: each getter maps to exactly one file, and these two
    /// names load different embedded images.
    /// </summary>
    public static System.Drawing.Bitmap VectorDisplay_24x24 { get { return Resource("VectorDisplay_24x24.png"); } }

    public static System.Drawing.Bitmap VectorDivide_24x24 { get { return Resource("VectorDivide_24x24.png"); } }

    public static System.Drawing.Bitmap VectorDotProduct_24x24 { get { return Resource("VectorDotProduct_24x24.png"); } }

    public static System.Drawing.Bitmap VectorFromXYZ_24x24 { get { return Resource("VectorFromXYZ_24x24.png"); } }

    public static System.Drawing.Bitmap VectorLength_24x24 { get { return Resource("VectorLength_24x24.png"); } }

    public static System.Drawing.Bitmap VectorMassAddition_24x24 { get { return Resource("VectorMassAddition_24x24.png"); } }

    public static System.Drawing.Bitmap VectorMultiply_24x24 { get { return Resource("VectorMultiply_24x24.png"); } }

    public static System.Drawing.Bitmap VectorReverse_24x24 { get { return Resource("VectorReverse_24x24.png"); } }

    public static System.Drawing.Bitmap VectorRotate_24x24 { get { return Resource("VectorRotate_24x24.png"); } }

    public static System.Drawing.Bitmap VectorUnitize_24x24 { get { return Resource("VectorUnitize_24x24.png"); } }

    public static System.Drawing.Bitmap WorldXYPlane_24x24 { get { return Resource("WorldXYPlane_24x24.png"); } }

    public static System.Drawing.Bitmap WorldXZPlane_24x24 { get { return Resource("WorldXZPlane_24x24.png"); } }

    /// <summary>
    /// Like every getter above, repeated reads return separate Bitmap objects; a caller that reads
    /// this in a loop decodes the file each time, so keep the result when the same image is needed
    /// repeatedly.
    /// </summary>
    public static System.Drawing.Bitmap WorldYZPlane_24x24 { get { return Resource("WorldYZPlane_24x24.png"); } }
  }
}
