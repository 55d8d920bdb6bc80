using GH_IO;
using GH_IO.Serialization;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;

namespace Grasshopper.Kernel
{
    /// <summary>
    /// Provides static methods to harvest definition components from gh*x files on disk.
    /// </summary>
    public sealed class GH_GHXHarvester
    {
        /// <summary>
        /// The only constructor is private, so no instance can ever be created; every member is
        /// static.
        /// </summary>
        private GH_GHXHarvester()
        {
            // Prevent people from stupidly creating instances of a static class.
        }

        /// <summary>
        /// Harvests pivot points from all objects inside a .gh or .ghx file.
        /// </summary>
        /// <param name="file">File to harvest.</param>
        /// <returns>List of points or null on error.</returns>
        public static List<PointF> HarvestPivots(string file)
        {
            if (file == null) throw new ArgumentNullException("file");
            // A missing file is reported as null rather than an exception, matching the
            // null-on-error contract; only a null path throws.
            if (!File.Exists(file)) return null;
            try
            {
                GH_Archive a = new GH_Archive();
                // A read that reports failure returns null, and so does any exception while
                // reading or harvesting.
                if (!a.ReadFromFile(file)) return null;
                return HarvestPivots(a);
            }
            catch (Exception)
            {
                return null;
            }
        }
        /// <summary>
        /// Harvests pivot points from all objects inside a GH_Archive instance.
        /// </summary>
        /// <param name="archive">Archive to harvest.</param>
        /// <returns>If successful, a list of all pivot points in the archive. On error, null is returned.</returns>
        public static List<PointF> HarvestPivots(GH_Archive archive)
        {
            if (archive == null) throw new ArgumentNullException("archive");
            return HarvestPivots(archive.GetRootNode);
        }
        /// <summary>
        /// Harvests pivot points from all nodes in an archive.
        /// </summary>
        /// <param name="node">Document root node to harvest.</param>
        /// <returns>If successful, a list of all pivot points in the document. On error, null is returned.</returns>
        public static List<PointF> HarvestPivots(GH_IReader node)
        {
            // The parameter name passed here is "archive", not "node", so the exception names the
            // caller-facing overload's argument.
            if (node == null) throw new ArgumentNullException("archive");
            try
            {
                List<PointF> pivots = new List<PointF>();
                // The walk is depth-first in chunk order, so points come out in the order their
                // chunks appear in the file, parents before children.
                HarvestPivots_Recursive(node, pivots);
                return pivots;
            }
            catch (Exception)
            {
                // Any exception during the walk discards the points gathered so far; callers get
                // null, never a partial list.
                return null;
            }
        }
        static void HarvestPivots_Recursive(GH_IReader node, List<PointF> pivots)
        {
            // Nodes without a Pivot item are skipped, and a Pivot that fails to parse is skipped
            // silently, so the list can hold fewer points than there are objects.
            if (node.ItemExists("Pivot"))
            {
                PointF p = new PointF();
                if (node.TryGetDrawingPointF("Pivot", ref p)) pivots.Add(p);
            }

            // Recursion depth equals chunk nesting depth, and there is no limit on it.
            if (node.ChunkCount > 0)
            {
                foreach (GH_IReader child in node.Chunks)
                {
                    HarvestPivots_Recursive(child, pivots);
                }
            }
        }

        public static List<RectangleF> HarvestBoundingBoxes(string file)
        {
            if (file == null) throw new ArgumentNullException("file");
            if (!File.Exists(file)) return null;
            try
            {
                GH_Archive a = new GH_Archive();
                if (!a.ReadFromFile(file)) return null;
                return HarvestBoundingBoxes(a);
            }
            catch (Exception)
            {
                return null;
            }
        }
        public static List<RectangleF> HarvestBoundingBoxes(GH_Archive archive)
        {
            if (archive == null) throw new ArgumentNullException("archive");
            return HarvestBoundingBoxes(archive.GetRootNode);
        }
        public static List<RectangleF> HarvestBoundingBoxes(GH_IReader node)
        {
            // Same argument name as the pivot overload; a null node is the only input that throws.
            if (node == null) throw new ArgumentNullException("archive");
            try
            {
                List<RectangleF> pivots = new List<RectangleF>();
                HarvestBoundingBoxes_Recursive(node, pivots);
                return pivots;
            }
            catch (Exception)
            {
                return null;
            }
        }
        static void HarvestBoundingBoxes_Recursive(GH_IReader node, List<RectangleF> pivots)
        {
            // Mirrors the pivot walk: only nodes with a readable BBox item add a rectangle, so an
            // archive with none yields an empty list, not null.
            if (node.ItemExists("BBox"))
            {
                RectangleF p = new RectangleF();
                if (node.TryGetDrawingRectangleF("BBox", ref p)) pivots.Add(p);
            }
            if (node.ChunkCount > 0)
            {
                foreach (GH_IReader child in node.Chunks)
                {
                    HarvestBoundingBoxes_Recursive(child, pivots);
                }
            }
        }
    }
}
