/*
 * Records the structure of whatever is wired into it, not its values: each path of the single
 * source becomes one GH_StructurePath in this parameter's data. During collection,
 * CollectVolatileData_FromSources makes each source collect first, skips sources that did not
 * reach the Collected or Computed phase, and feeds every path both to m_data and to a
 * GH_TreeBuilder. When DisplayGraph is on, the builder's paths grow a GH_GraphicBranch, and its
 * leaf angles and arc distribution are solved with the static angle constants. The result is
 * exposed through GraphicTree and GraphicTreeArgs. DisplayGraph and ScrollRatio are the state
 * written by Write and restored by Read, and the context menu toggles DisplayGraph and collects
 * again at once.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Attributes;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel.Types;
using Grasshopper;
using Grasshopper.Kernel.Data;
using Rhino.Geometry;
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas.Interaction;
using Grasshopper.GUI.HTML;

namespace Grasshopper.Kernel.Special
{
    /// <summary>
    /// Viewer for data structures
    /// </summary>
    public class GH_ParamViewer : GH_Param<GH_StructurePath>
    {
        /// <summary>
        /// Initializes a new instance of the GH_ParamViewer class.
        /// </summary>
        public GH_ParamViewer()
          : base(new GH_InstanceDescription("Param Viewer", "Viewer", "A viewer for data structures.", "Params", "Util"))
        {
            Optional = true;
            // Tree access makes the parameter deal with the whole data structure at once rather
            // than item by item.
            Access = GH_ParamAccess.tree;
        }

        public override void CreateAttributes()
        {
            // AddSource casts Attributes to GH_ParamViewerAttributes with 'as', so other
            // attributes would make that cast null and the AdjustLayout call throw.
            m_attributes = new GH_ParamViewerAttributes(this);
        }

        #region properties, fields and constants

        public override Guid ComponentGuid
        {
            get { return new Guid("{72A29B54-2E48-474b-A400-D2124C4EDF79}"); }
        }

        public override GH_Exposure Exposure
        {
            get
            {
                return GH_Exposure.primary;
            }
        }

        protected override Bitmap Icon
        {
            get
            {
                return Resources.Res_ObjectIcons.Obj_ParamViewer_24x24;
            }
        }

        public override GH_ParamKind Kind
        {
            get
            {
                return GH_ParamKind.floating;
            }
        }

        public GH_GraphicBranch GraphicTree
        {
            get { return m_graphic_tree; }
        }

        public GH_GraphicTreeDisplayArgs GraphicTreeArgs
        {
            get { return m_graphic_args; }
        }

        public bool DisplayGraph
        {
            get { return m_display_graph; }
            set { m_display_graph = value; }
        }

        public double ScrollRatio
        {
            get { return m_scroll; }
            set
            {
                m_scroll = value;
                // Clamped to the range 0 to 1, so 1.3 is stored as 1.0 and -0.2 as 0.0.
                m_scroll = Math.Min(m_scroll, 1.0);
                m_scroll = Math.Max(m_scroll, 0.0);
            }
        }

        /// <summary>
        /// Set back to null at the start of every collection, and built again only when
        /// DisplayGraph is on and at least one path was found.
        /// </summary>
        GH_GraphicBranch m_graphic_tree = null;
        /// <summary>
        /// Filled by SolveLeafAngles; its maxPathLength scales the arc distribution. It is replaced
        /// but never set back to null, so it may outlive the tree it was built for.
        /// </summary>
        GH_GraphicTreeDisplayArgs m_graphic_args = null;

        private bool m_display_graph = false;
        private double m_scroll = 0.0;

        /// <summary>
        /// Degrees converted to radians (90° ≈ 1.571, 135° ≈ 2.356, 10° ≈ 0.175) and passed as they
        /// are to SolveLeafAngles. They are static and shared by every viewer.
        /// </summary>
        static float tree_angle = 90.0f * (float)(Math.PI / 180.0);
        static float tree_spread = 135.0f * (float)(Math.PI / 180.0);
        static float leaf_angle = 10.0f * (float)(Math.PI / 180.0);
        #endregion

        #region methods
        public override void AddSource(IGH_Param source)
        {
            // The index is passed through, but the overload below always inserts at 0.
            AddSource(source, 0);
        }

        /// <summary>
        /// Adding the one source that is already connected returns early, so the existing wire and
        /// layout stay as they are.
        /// </summary>
        public override void AddSource(IGH_Param source, int index)
        {
            //Do NOT disturb the grip location when we can
            if (Sources.Count == 1 && object.ReferenceEquals(Sources[0], source))
                return;

            // Every existing source is dropped before the new one is added, so the viewer never
            // holds more than one.
            RemoveAllSources();
            base.AddSource(source, 0);

            //Layout needs to be refreshed when new sources have been added.
            if (Attributes == null || Instances.ActiveCanvas == null)
                return;

            // The layout is adjusted only while a wire is being dragged on the active canvas.
            // Otherwise the method ends without touching the layout.
            if (!(Instances.ActiveCanvas.ActiveInteraction is GH_WireInteraction))
                return;

            (Attributes as GH_ParamViewerAttributes).AdjustLayout();
        }

        protected override void CollectVolatileData_FromSources()
        {
            // Both are cleared first, so a source that fails or has no paths leaves no stale tree
            // or structure behind.
            m_graphic_tree = null;
            this.VolatileData.Clear();

            GH_TreeBuilder builder = new GH_TreeBuilder();

            foreach (IGH_Param src in this.Sources)
            {
                // The source is made to collect before its phase is checked. Sources still in any
                // phase other than Collected or Computed add nothing.
                src.CollectData();
                switch (src.Phase)
                {
                    case GH_SolutionPhase.Collected:
                    case GH_SolutionPhase.Computed:
                        break;
                    default:
                        continue;
                }
                if (src.VolatileData.PathCount == 0)
                    continue;

                // Only the paths are kept, not the items in them. A source with branches {0;0} and
                // {0;1} appends two GH_StructurePath entries, whatever the branch sizes.
                for (int p = 0; p <= src.VolatileData.PathCount - 1; p++)
                {
                    GH_Path path = src.VolatileData.Path(p);

                    m_data.Append(new GH_StructurePath(path));
                    builder.AddPathRecursive(path);
                }
            }

            if (DisplayGraph == true)
            {
                List<GH_Path> paths = builder.AllPaths;
                // This early return also skips the ExpireLayout call at the end of the method.
                if (paths == null || paths.Count == 0)
                    return;

                m_graphic_tree = new GH_GraphicBranch();
                m_graphic_tree.GrowTree(paths);
                m_graphic_args = new GH_GraphicTreeDisplayArgs();

                //Solve angles then proceed to arc distribution stage.
                m_graphic_tree.SolveLeafAngles(tree_angle, tree_spread, leaf_angle, m_graphic_args);
                // The argument is the reciprocal of the value SolveLeafAngles left in the args;
                // with maxPathLength at 4 it is 0.25.
                m_graphic_tree.Distribute_Phylogenetic(1.0 / m_graphic_args.maxPathLength);
            }

            // The layout is marked as outdated so the attributes measure it again for the new
            // paths or tree.
            this.Attributes.ExpireLayout();
        }

        protected override void CollectVolatileData_Custom()
        {
            // No source means nothing to describe, so both the tree and the data are cleared and
            // the viewer keeps no structure of its own.
            m_graphic_tree = null;
            this.VolatileData.Clear();
        }
        #endregion //methods

        protected internal override string HtmlHelp_Source()
        {
            // Builds the help page: the title, a description with an example tree drawn in box
            // characters and its listing as the viewer shows it, and a remark on the single-input
            // rule.
            GH_HtmlFormatter x = new GH_HtmlFormatter(this);
            x.Title = this.Name;
            string ascii = "~~~~~~~~~~5 <BR>" + Environment.NewLine +
                "~~4~~~~~~~● <BR>" + Environment.NewLine +
                "~~●~~~3~~~●~~~~~~~3 <BR>" + Environment.NewLine +
                "~~●~~~●~~~●~~~2~~~● <BR>" + Environment.NewLine +
                "~~●~~~●~~~●~~~●~~~● <BR>" + Environment.NewLine +
                "~~●~~~●~~~●~~~●~~~● <BR>" + Environment.NewLine +
                "~~║~~~║~~~║~~~║~~~║ <BR>" + Environment.NewLine +
                "~~║~{0;1}~║~{0;3}~║ <BR>" + Environment.NewLine +
                "~~║~~~║~~~║~~~║~~~║ <BR>" + Environment.NewLine +
                "{0;0}~║~{0;2}~║~{0;4} <BR>" + Environment.NewLine +
                "~~╚═══╩═══╬═══╩═══╝ <BR>" + Environment.NewLine +
                "~~~~~~~~~~║ <BR>" + Environment.NewLine +
                "~~~~~~~~~{0} <BR>" + Environment.NewLine +
                "~~~~~~~~~~║ <BR>" + Environment.NewLine +
                "~~~----───╨────----" + Environment.NewLine;

            x.Description = "As of Grasshopper 0.6, data can be stored in hierarchical structures not dissimilar to a branching tree. Data " +
                "is still stored in lists, but each list now has a 'path', which is a series of indices that describe the position of the " +
                "data branch inside the tree. <BR><BR>" + Environment.NewLine +

                "For example, if we divide 5 curves by length, each curve might give us a different amount of division points. All 4 " +
                "points that originate from the first curve will be stored in a branch at path {0;0} and all 5 points that originate " +
                "from the third curve will be stored at path {0;2} : <BR><BR>" + Environment.NewLine +

                "<code>" + GH_HtmlFormatter.ReplaceBoxDrawingCodes(ascii) + "</code> <BR><BR>" + Environment.NewLine +

                "Note that Branch {0} contains no data and is thus omitted from the data structure. <BR>" + Environment.NewLine +
                "The representation of this data tree in the param viewer will be: <BR>" + Environment.NewLine +
                "<code>" + Environment.NewLine +
                "Structure (Paths = 5) <BR>" + Environment.NewLine +
                "path {0;0} (N = 4) <BR>" + Environment.NewLine +
                "path {0;1} (N = 3) <BR>" + Environment.NewLine +
                "path {0;2} (N = 5) <BR>" + Environment.NewLine +
                "path {0;3} (N = 2) <BR>" + Environment.NewLine +
                "path {0;4} (N = 3) <BR> </code>";
            x.ContactURI = "contact@mail.example";
            // This remark matches AddSource, which removes all existing sources before adding the
            // new one.
            x.AddRemark("Param viewers can only be connected to a single input. If you try and add " +
                "more inputs, only the newest one will be kept.",
              GH_HtmlFormatterPalette.Black, GH_HtmlFormatterPalette.White);
            return x.HtmlFormat();
        }

        public override bool IconCapableUI
        {
            get
            {
                return false;
            }
        }

        public override void AppendAdditionalMenuItems(System.Windows.Forms.ToolStripDropDown menu)
        {
            // The item is shown checked when DisplayGraph is on, and clicking it runs
            // Menu_ToggleDisplayClicked.
            System.Windows.Forms.ToolStripMenuItem item = GH_DocumentObject.Menu_AppendItem(menu,
              "Draw Tree", Menu_ToggleDisplayClicked,
              Grasshopper.Resources.Res_ContextMenu.ParamViewer_DrawTree_16X16,
              true, this.DisplayGraph);
            item.Font = GH_FontServer.NewFont(item.Font, FontStyle.Bold);

            GH_DocumentObject.Menu_AppendSeparator(menu);

            Menu_AppendWireDisplay(menu);
            Menu_AppendDisconnectWires(menu);

            GH_DocumentObject.Menu_AppendSeparator(menu);
        }

        /// <summary>
        /// Data is collected again right away, so the tree is built or dropped without waiting for
        /// a new solution, and then the canvas is redrawn.
        /// </summary>
        public void Menu_ToggleDisplayClicked(object sender, EventArgs e)
        {
            DisplayGraph = !DisplayGraph;
            CollectVolatileData_FromSources();
            Instances.RedrawCanvas();
        }

        #region i/o

        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            // These key names must match the ones Read looks for.
            writer.SetBoolean("DisplayGraph", this.DisplayGraph);
            writer.SetDouble("ScrollRatio", this.ScrollRatio);

            return base.Write(writer);
        }

        public override bool Read(GH_IO.Serialization.GH_IReader reader)
        {
            // Defaults are set first, so a file that lacks either key loads with the graph off and
            // the scroll at 0.
            DisplayGraph = false;
            ScrollRatio = 0.0;

            // The fields are passed by ref because properties cannot be. This means the stored
            // scroll value does not go through the ScrollRatio clamp.
            reader.TryGetBoolean("DisplayGraph", ref m_display_graph);
            reader.TryGetDouble("ScrollRatio", ref m_scroll);

            return base.Read(reader);
        }
        #endregion //i/o
    }
}
