/*
 * Serves the plugin's icon images, which are PNG files embedded in the assembly as manifest
 * resources. Each public property passes a file name to the private Resource helper. That helper
 * adds the embedded-resource folder prefix, opens the resource stream and decodes it into a
 * Bitmap. Components such as the facet dome and sphere fit read these properties from their Icon
 * overrides.
 */
using System;
using System.Drawing;

namespace TriangulationComponents {
	static class Resources {
		/// <summary>
		/// Looks up an embedded resource by its manifest name and decodes it. Callers pass only the
		/// file name, so the full resource path is built here.
		/// </summary>
		static Bitmap Resource(String name) {
			// Manifest names join the default namespace, folder and file name with dots. For
			// example, "Voronoi_24x24.png" becomes
			// "TriangulationComponents.Images.Voronoi_24x24.png", and the file must be embedded
			// under exactly that name.
			name = string.Format("TriangulationComponents.Images.{0}", name);
			var s = typeof(Resources).Assembly.GetManifestResourceStream(name);
			var bmp = new Bitmap(s);
			return bmp;
		}
		/// <summary>
		/// Every getter decodes a fresh Bitmap on each access rather than returning a cached
		/// instance.
		/// </summary>
		public static Bitmap Connectivity_24x24 { get { return Resource("Connectivity_24x24.png"); } }
		public static Bitmap ConvexHull_24x24 { get { return Resource("ConvexHull_24x24.png"); } }
		public static Bitmap Delaunay_24x24 { get { return Resource("Delaunay_24x24.png"); } }
		public static Bitmap FacetDome_24x24 { get { return Resource("FacetDome_24x24.png"); } }
		public static Bitmap IsovistSample_24x24 { get { return Resource("IsovistSample_24x24.png"); } }
		public static Bitmap Isovist_24x24 { get { return Resource("Isovist_24x24.png"); } }
		public static Bitmap MeshSmooth_24x24 { get { return Resource("MeshSmooth_24x24.png"); } }
		public static Bitmap MetaBallEx_24x24 { get { return Resource("MetaBallEx_24x24.png"); } }
		public static Bitmap MetaBallPoint_24x24 { get { return Resource("MetaBallPoint_24x24.png"); } }
		public static Bitmap MetaBall_24x24 { get { return Resource("MetaBall_24x24.png"); } }
		public static Bitmap OcTree_24x24 { get { return Resource("OcTree_24x24.png"); } }
		public static Bitmap ProjectPoint_24x24 { get { return Resource("ProjectPoint_24x24.png"); } }
		public static Bitmap Proximity2D_24x24 { get { return Resource("Proximity2D_24x24.png"); } }
		public static Bitmap Proximity3D_24x24 { get { return Resource("Proximity3D_24x24.png"); } }
		public static Bitmap QuadTree_24x24 { get { return Resource("QuadTree_24x24.png"); } }
		public static Bitmap SphereFit_24x24 { get { return Resource("SphereFit_24x24.png"); } }
		public static Bitmap Substrate_24x24 { get { return Resource("Substrate_24x24.png"); } }
		public static Bitmap TriangulationComponentsLibrary { get { return Resource("TriangulationComponentsLibrary.png"); } }
		public static Bitmap Voronoi3DCell_24x24 { get { return Resource("Voronoi3DCell_24x24.png"); } }
		public static Bitmap Voronoi3D_24x24 { get { return Resource("Voronoi3D_24x24.png"); } }
		public static Bitmap VoronoiRecursive_24x24 { get { return Resource("VoronoiRecursive_24x24.png"); } }
		public static Bitmap Voronoi_24x24 { get { return Resource("Voronoi_24x24.png"); } }

	}
}
