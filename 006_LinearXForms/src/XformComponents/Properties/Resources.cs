/*
 * Loads the plugin's toolbar icons from images embedded in the assembly. Each public property
 * passes one image file name to the private Resource helper. That helper prefixes the name with
 * the XformComponents.Images namespace, opens the manifest resource stream from the assembly
 * holding this class, and builds a Bitmap from it. Nothing is cached, so each property read loads
 * the image again and returns a new Bitmap.
 */
using System.Drawing;

namespace XformComponents.Properties
{
	/// <summary>
	/// This class provides code to locate, load, and return
	/// icon resources as System.Drawing.Bitmap objects.
	/// </summary>
	static class Resources
	{
		static Bitmap Resource(string name)
		{
			// Embeded resources will be fully qualified
			// (namespace + path)
            name = string.Format("XformComponents.Images.{0}", name);

            // typeof(Resources).Assembly pins the lookup to this assembly, whichever assembly the
            // caller is in. The name must match the embedded resource exactly, including case and
            // the .png extension.
            var stream = typeof(Resources).Assembly.GetManifestResourceStream(name);

			// The stream stays open and is handed to the Bitmap, which under GDI+ rules needs it
			// for as long as the Bitmap lives.
			return new Bitmap(stream);
		} // Resource

		/// <summary>
		/// Every property follows one pattern: its name is the image file name without .png. A new
		/// icon needs the image embedded under Images plus a matching line here.
		/// </summary>
		public static Bitmap ApplyTransform_24x24 { get { return Resource("ApplyTransform_24x24.png"); } }
		/// <summary>
		/// Returned by Component_BendDeform.Icon.
		/// </summary>
		public static Bitmap BendMorph_24x24 { get { return Resource("BendMorph_24x24.png"); } }
		public static Bitmap BlendBox_24x24 { get { return Resource("BlendBox_24x24.png"); } }
		public static Bitmap BoxArray_24x24 { get { return Resource("BoxArray_24x24.png"); } }
		public static Bitmap BoxMapping_24x24 { get { return Resource("BoxMapping_24x24.png"); } }
		public static Bitmap BoxMorph_24x24 { get { return Resource("BoxMorph_24x24.png"); } }
		public static Bitmap CameraObscura_24x24 { get { return Resource("CameraObscura_24x24.png"); } }
		public static Bitmap CircumCentre_24x24 { get { return Resource("CircumCentre_24x24.png"); } }
		public static Bitmap CompoundTransformation_24x24 { get { return Resource("CompoundTransformation_24x24.png"); } }
		public static Bitmap CurveArray_24x24 { get { return Resource("CurveArray_24x24.png"); } }
		public static Bitmap CurveMirror_24x24 { get { return Resource("CurveMirror_24x24.png"); } }
		public static Bitmap DisplayMatrix_24x24 { get { return Resource("DisplayMatrix_24x24.png"); } }
		public static Bitmap FlowMorph_24x24 { get { return Resource("FlowMorph_24x24.png"); } }
		public static Bitmap InCentre_24x24 { get { return Resource("InCentre_24x24.png"); } }
		public static Bitmap InverseTransform_24x24 { get { return Resource("InverseTransform_24x24.png"); } }
		public static Bitmap Kaleidoscope_24x24 { get { return Resource("Kaleidoscope_24x24.png"); } }
		public static Bitmap LinearArray_24x24 { get { return Resource("LinearArray_24x24.png"); } }
		public static Bitmap MatrixDisplay_24x24 { get { return Resource("MatrixDisplay_24x24.png"); } }
		public static Bitmap Mealstrom_24x24 { get { return Resource("Mealstrom_24x24.png"); } }
		public static Bitmap Mirror_24x24 { get { return Resource("Mirror_24x24.png"); } }
		public static Bitmap MoveAwayFrom_24x24 { get { return Resource("MoveAwayFrom_24x24.png"); } }
		public static Bitmap MoveToPlane_24x24 { get { return Resource("MoveToPlane_24x24.png"); } }
		public static Bitmap Move_24x24 { get { return Resource("Move_24x24.png"); } }
		public static Bitmap OrientDir_24x24 { get { return Resource("OrientDir_24x24.png"); } }
		public static Bitmap Orient_24x24 { get { return Resource("Orient_24x24.png"); } }
		/// <summary>
		/// Returned by Component_ControlPointDeform.Icon.
		/// </summary>
		public static Bitmap PointDeform_24x24 { get { return Resource("PointDeform_24x24.png"); } }
		public static Bitmap PolarArray_24x24 { get { return Resource("PolarArray_24x24.png"); } }
		public static Bitmap ProjectAlong_24x24 { get { return Resource("ProjectAlong_24x24.png"); } }
		public static Bitmap Project_24x24 { get { return Resource("Project_24x24.png"); } }
		public static Bitmap RectangleMapping_24x24 { get { return Resource("RectangleMapping_24x24.png"); } }
		public static Bitmap RectangularArray_24x24 { get { return Resource("RectangularArray_24x24.png"); } }
		public static Bitmap RightTriangleTrigonometry_24x24 { get { return Resource("RightTriangleTrigonometry_24x24.png"); } }
		public static Bitmap Rotate3D_24x24 { get { return Resource("Rotate3D_24x24.png"); } }
		public static Bitmap RotateAxis_24x24 { get { return Resource("RotateAxis_24x24.png"); } }
		public static Bitmap RotateVector_24x24 { get { return Resource("RotateVector_24x24.png"); } }
		public static Bitmap Rotate_24x24 { get { return Resource("Rotate_24x24.png"); } }
		public static Bitmap ScaleNU_24x24 { get { return Resource("ScaleNU_24x24.png"); } }
		public static Bitmap Scale_24x24 { get { return Resource("Scale_24x24.png"); } }
		public static Bitmap ShearAngle_24x24 { get { return Resource("ShearAngle_24x24.png"); } }
		public static Bitmap ShearVector_24x24 { get { return Resource("ShearVector_24x24.png"); } }
		public static Bitmap SpatialDeformCustom_24x24 { get { return Resource("SpatialDeformCustom_24x24.png"); } }
		public static Bitmap SpatialDeform_24x24 { get { return Resource("SpatialDeform_24x24.png"); } }
		public static Bitmap SplitTransformation_24x24 { get { return Resource("SplitTransformation_24x24.png"); } }
		public static Bitmap SplopMorph_24x24 { get { return Resource("SplopMorph_24x24.png"); } }
		/// <summary>
		/// These strings, like all the others, must match the embedded file names character for
		/// character. Renaming only the file or only the string makes the lookup fail.
		/// </summary>
		public static Bitmap Sporph_24x24 { get { return Resource("Sporph_24x24.png"); } }
		public static Bitmap StretchMorph_24x24 { get { return Resource("StretchMorph_24x24.png"); } }
		public static Bitmap SurfacUVMorph_24x24 { get { return Resource("SurfacUVMorph_24x24.png"); } }
		public static Bitmap SurfaceBox_24x24 { get { return Resource("SurfaceBox_24x24.png"); } }
		public static Bitmap SurfaceMirror_24x24 { get { return Resource("SurfaceMirror_24x24.png"); } }
		public static Bitmap TaperMorph_24x24 { get { return Resource("TaperMorph_24x24.png"); } }
		/// <summary>
		/// Unlike the other entries, this resource name has no _24x24 size suffix.
		/// </summary>
		public static Bitmap TransformComponentsLibrary { get { return Resource("TransformComponentsLibrary.png"); } }
		public static Bitmap TriangleCentroid_24x24 { get { return Resource("TriangleCentroid_24x24.png"); } }
		public static Bitmap TriangleInCentre_24x24 { get { return Resource("TriangleInCentre_24x24.png"); } }
		public static Bitmap TriangleMapping_24x24 { get { return Resource("TriangleMapping_24x24.png"); } }
		public static Bitmap TriangleOrthoCentre_24x24 { get { return Resource("TriangleOrthoCentre_24x24.png"); } }
		public static Bitmap TriangleTrigonometry_24x24 { get { return Resource("TriangleTrigonometry_24x24.png"); } }
		public static Bitmap TwistMorph_24x24 { get { return Resource("TwistMorph_24x24.png"); } }
		public static Bitmap TwistedBoxFromCorners_24x24 { get { return Resource("TwistedBoxFromCorners_24x24.png"); } }
		/// <summary>
		/// Because each getter constructs a fresh Bitmap, no instance is shared between reads, and
		/// each caller holds its own copy.
		/// </summary>
		public static Bitmap TwistedBoxParam_24x24 { get { return Resource("TwistedBoxParam_24x24.png"); } }
    }
} // namespace
