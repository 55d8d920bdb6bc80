/*
 * Supplies the component icons as bitmaps loaded from images embedded in the assembly. Each
 * property passes its file name to Resource, which adds the namespace prefix, opens the manifest
 * stream and builds a new Bitmap on every call.
 */
using System;
using System.Drawing;
using System.IO;

namespace FieldComponents.Properties
{
	internal static class Resources
	{
		private static Bitmap Resource(string name)
		{
			// Embedded resource names are the default namespace plus folder path, so e.g.
			// "PointCharge_24x24.png" is looked up as
			// "FieldComponents.Images.PointCharge_24x24.png".
			name = string.Format("FieldComponents.Images.{0}", name);
			Type typeFromHandle = typeof(Resources);
			// A name that matches no embedded resource gives a null stream, and the Bitmap
			// constructor then throws rather than returning an empty image.
			Stream manifestResourceStream = typeFromHandle.Assembly.GetManifestResourceStream(name);
			return new Bitmap(manifestResourceStream);
		}

		/// <summary>
		/// Each property name matches its image file name without the .png extension; a renamed
		/// image needs its string here changed to match.
		/// </summary>
		public static Bitmap BreakField_24x24
		{
			get
			{
				return Resource("BreakField_24x24.png");
			}
		}

		public static Bitmap EvaluateField_24x24
		{
			get
			{
				return Resource("EvaluateField_24x24.png");
			}
		}

		public static Bitmap FieldArrowSection_24x24
		{
			get
			{
				return Resource("FieldArrowSection_24x24.png");
			}
		}

		public static Bitmap FieldDirectionSection_24x24
		{
			get
			{
				return Resource("FieldDirectionSection_24x24.png");
			}
		}

		public static Bitmap FieldLine_24x24
		{
			get
			{
				return Resource("FieldLine_24x24.png");
			}
		}

		public static Bitmap FieldPerpendicularSection_24x24
		{
			get
			{
				return Resource("FieldPerpendicularSection_24x24.png");
			}
		}

		public static Bitmap FieldStrengthSection_24x24
		{
			get
			{
				return Resource("FieldStrengthSection_24x24.png");
			}
		}

		public static Bitmap LineCharge_24x24
		{
			get
			{
				return Resource("LineCharge_24x24.png");
			}
		}

		public static Bitmap MergeField_24x24
		{
			get
			{
				return Resource("MergeField_24x24.png");
			}
		}

		public static Bitmap PointCharge_24x24
		{
			get
			{
				return Resource("PointCharge_24x24.png");
			}
		}

		public static Bitmap SpinForce_24x24
		{
			get
			{
				return Resource("SpinForce_24x24.png");
			}
		}

		public static Bitmap VectorForce_24x24
		{
			get
			{
				return Resource("VectorForce_24x24.png");
			}
		}
	}
}
