/*
 * Samples pixels of an image file at 2D coordinates taken from upstream points, vectors or
 * anything that casts to a point. It outputs colours or single-channel numbers in a tree whose
 * paths mirror the input. ReloadImage loads the file from ImageFilePath: it hashes the file bytes
 * so an unchanged file is not decoded again, redraws the image into a 32bpp ARGB bitmap and drops
 * the cached thumbnail; when auto-update is on, a file watcher calls it again whenever the file
 * changes. During a solution, CollectVolatileData_FromSources gathers coordinates through
 * CollectSamples, maps them through the UV domain onto pixel space and reads them while
 * m_bitsLocked is set, and during that time Image returns null. Wrap mode, filter, interpolation
 * and domain are set from the context menu or the settings dialog and persisted by Write and Read;
 * Read falls back to an image embedded in the archive when no file can be loaded.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Security.Cryptography;
using System.Windows.Forms;
using Grasshopper.Kernel.Attributes;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using GH_IO.Serialization;
using Grasshopper.GUI;
using Grasshopper.GUI.Base;
using Grasshopper.GUI.Canvas;
using Grasshopper.GUI.HTML;
using Grasshopper.GUI.Gradient;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Parameters.Hints;
using Grasshopper.Kernel.Special;
using Grasshopper.Kernel.Types.Transforms;
using Grasshopper.Resources;


namespace Grasshopper.Kernel.Special
{
    /// <summary>
    /// A floating parameter whose output is produced only from its sources; a drop target for image
    /// files.
    /// </summary>
    public class GH_ImageSampler : GH_Param<IGH_Goo>, Grasshopper.GUI.IGH_FileDropTarget
    {
        /// <summary>
        /// Maps a byte channel from 0..255 onto 0..1, e.g. 128 * OneOver255 ≈ 0.502.
        /// </summary>
        private const double OneOver255 = 0.0039215686274509803921568627451;
        /// <summary>
        /// Maps Color.GetHue degrees from 0..360 onto 0..1, e.g. a hue of 90 becomes 0.25.
        /// </summary>
        private const double OneOver360 = 0.0027777777777777777777777777778;

        private string m_filePath = string.Empty;
        /// <summary>
        /// The first 16 bytes of the SHA-256 of the last loaded file's bytes; ReloadImage compares
        /// against it to skip an identical file, and it is reset to Guid.Empty on failure and in
        /// Read so that the next load always decodes.
        /// </summary>
        private Guid m_hash = Guid.Empty;
        private bool m_saveInFile = true;
        private bool m_autoUpdate = true;
        /// <summary>
        /// Exists only while auto-update is on and a path is set; UpdateWatcher disposes it and
        /// builds a new one whenever the path or the auto-update flag changes through their
        /// properties.
        /// </summary>
        private GH_FileWatcher m_fileWatcher = null;

        private Bitmap m_image = null; //Source material
        private Bitmap m_thumb = null; //Lower resolution image
        /// <summary>
        /// While this is set, Image reads null, and both the sampling pass and CreateDisplayImage
        /// return early.
        /// </summary>
        private bool m_bitsLocked = false; //True if image is being sampled by some thread

        /// <summary>
        /// Passed to GH_MemoryBitmap, which handles coordinates that fall outside the pixel grid;
        /// persisted as 0, 1 and 2 for Clamp, Tile and TileFlipXY.
        /// </summary>
        private WrapMode m_samplingWrapping = WrapMode.Tile;
        /// <summary>
        /// Chooses between GH_Colour output and a GH_Number for one channel, and also sets how the
        /// preview thumbnail is recoloured.
        /// </summary>
        private GH_SamplingFilter m_samplingFilter = GH_SamplingFilter.col;
        /// <summary>
        /// The input coordinate range that spans the whole image; the default unit square maps
        /// (0,0) to the bottom-left pixel and (1,1) to the top-right pixel.
        /// </summary>
        private UVInterval m_samplingIntervals = new UVInterval(new Interval(0, 1), new Interval(0, 1));
        /// <summary>
        /// When true, pixels are read at fractional coordinates; when false, coordinates are
        /// rounded to whole pixels.
        /// </summary>
        private bool m_samplingInterpolation = false;


        #region Constructors
        /// <summary>
        /// Central constructor
        /// </summary>
        public GH_ImageSampler()
        : base(new GH_InstanceDescription("Image Sampler", "Image", "Provides image (bitmap) sampling routines.", "Params", "Input"))
        {
        }
        /// <summary>
        /// Attempt to instantiate a Sampling object with an image located at a path.
        /// </summary>
        /// <param name="initial_image">Path of image file</param>
        public GH_ImageSampler(string initial_image)
        : this()
        {
            // The setter builds the file watcher before the first load.
            ImageFilePath = initial_image;
            ReloadImage();
        }
        #endregion

        public override void CreateAttributes()
        {
            m_attributes = new GH_ImageSamplerAttributes(this);
        }
        public override GH_ParamKind Kind
        {
            get { return GH_ParamKind.floating; }
        }
        public override string TypeName
        {
            get { return "Sample"; }
        }
        /// <summary>
        /// Rebuilds the output from scratch on every solution. The output stays empty when there
        /// are no sources, when another pass holds the bits, when no image can be loaded, or when
        /// the sources yield no branches.
        /// </summary>
        protected override void CollectVolatileData_FromSources()
        {
            VolatileData.Clear();
            if (SourceCount == 0) return;
            if (m_bitsLocked == true) return;
            // A null image triggers one reload attempt, for example after an earlier load failed.
            if (this.Image == null) { ReloadImage(); }
            Bitmap bmp = Image; if (bmp == null) return;
            DataTree<Rhino.Geometry.Point2d> sample_tree = CollectSamples();
            if (sample_tree.BranchCount == 0) return;

            //OK, we're good to go, sampling time!
            m_bitsLocked = true;
            // The lock flag is set before this is created, so Image reports null for as long as
            // the bits are held.
            GH_MemoryBitmap mb = new GH_MemoryBitmap(bmp, m_samplingWrapping);

            try
            {
                Color col = Color.Transparent;
                // Maximum pixel indices, so a coordinate equal to the domain maximum lands on the
                // last column or row and not one past it.
                int w = bmp.Width - 1, h = bmp.Height - 1;
                // Reciprocals of the domain lengths; a zero-length domain makes them infinite.
                double iw = 1.0 / m_samplingIntervals.U.Length;
                double ih = 1.0 / m_samplingIntervals.V.Length;

                for (int b = 0; b < sample_tree.BranchCount; b++)
                {
                    GH_Path p = sample_tree.Paths[b];
                    List<Point2d> stub = sample_tree.Branches[b];

                    // An empty input branch still produces an empty output branch, so the tree
                    // shape matches the input.
                    if (stub.Count == 0)
                    {
                        //Empty branch...
                        m_data.EnsurePath(sample_tree.Paths[b]);
                        continue;
                    }

                    for (int i = 0; i < stub.Count; i++)
                    {
                        // Unset or invalid points, which come from null items or failed casts, add
                        // a null entry so output indices stay aligned with input indices.
                        if (stub[i].IsValid == false)
                        {
                            //Invalid point
                            m_data.Append(default(IGH_Goo), p);
                            continue;
                        }

                        // Worked example: on a 101 × 51 image with the unit domain, point (0.5,
                        // 0.25) gives x = 0.5 × 100 = 50 and y = 50 − 0.25 × 50 = 37.5. V is
                        // flipped because bitmap rows count down from the top.
                        double x = (stub[i].X - m_samplingIntervals.U.Min) * iw;
                        double y = (stub[i].Y - m_samplingIntervals.V.Min) * ih;
                        x *= w; y = h - (y * h);

                        // A failed read becomes Color.Transparent, which has alpha 0 and white
                        // RGB, so the channel filters then report R, G, B and value as 1 and A as
                        // 0.
                        if (SamplerInterpolate) {
                            if (mb.Sample(x, y, ref col) == false) col = Color.Transparent;
                        }else {
                            // Convert.ToInt32 rounds half to even, so 37.5 becomes 38 and 36.5
                            // becomes 36.
                            int ix = Convert.ToInt32(x), iy = Convert.ToInt32(y);
                            if (mb.Sample(ix, iy, ref col) == false) col = Color.Transparent;
                        }

                        // The none filter appends nothing, so its output branches are shorter than
                        // the input branches.
                        switch (m_samplingFilter)
                        {
                            case GH_SamplingFilter.none:
                                break;
                            case GH_SamplingFilter.col:
                                m_data.Append(new GH_Colour(col), p);
                                break;
                            case GH_SamplingFilter.R:
                                m_data.Append(new GH_Number(col.R * OneOver255), p);
                                break;
                            case GH_SamplingFilter.G:
                                m_data.Append(new GH_Number(col.G * OneOver255), p);
                                break;
                            case GH_SamplingFilter.B:
                                m_data.Append(new GH_Number(col.B * OneOver255), p);
                                break;
                            case GH_SamplingFilter.A:
                                m_data.Append(new GH_Number(col.A * OneOver255), p);
                                break;
                            case GH_SamplingFilter.hue:
                                // GetHue returns degrees, so 180 becomes 0.5; GetSaturation and
                                // GetBrightness already return values in 0..1.
                                m_data.Append(new GH_Number(col.GetHue() * OneOver360), p);
                                break;
                            case GH_SamplingFilter.sat:
                                m_data.Append(new GH_Number(col.GetSaturation()), p);
                                break;
                            case GH_SamplingFilter.val:
                                m_data.Append(new GH_Number(col.GetBrightness()), p);
                                break;
                        }

                    } //END FOR are ALL SAMPLES

                } //END FOR are ALL BRANCHES
            }
            finally
            {
                // Runs even when sampling throws, so the lock flag always clears and Image can be
                // read again.
                if (mb != null)
                {
                    mb.Release(false);
                    mb = null;
                }
                m_bitsLocked = false;
            }
            m_data.TrimExcess();
        }
        /// <summary>
        /// Merges all sources into one tree of Point2d; branches from several sources that share a
        /// path are appended in source order. Points and vectors contribute only X and Y, and other
        /// data is cast to GH_Point. Anything null, invalid or uncastable becomes Point2d.Unset, so
        /// the sampling loop emits null at that index.
        /// </summary>
        private DataTree<Point2d> CollectSamples()
        {
            DataTree<Rhino.Geometry.Point2d> samples = new DataTree<Rhino.Geometry.Point2d>();

            foreach (IGH_Param src in Sources)
            {
                // Each source must be collected before its VolatileData is read; a source that
                // ends in any phase other than collected or computed is skipped.
                src.CollectData();
                if (src.Phase != GH_SolutionPhase.Collected && src.Phase != GH_SolutionPhase.Computed) continue;

                //Specialized data types
                if (src.VolatileData is GH_Structure<GH_Point>)
                {
                    GH_Structure<GH_Point> structure = src.VolatileData as GH_Structure<GH_Point>;
                    for (int b = 0; b < structure.PathCount; b++)
                    {
                        List<Point2d> stub = new List<Point2d>();
                        foreach (GH_Point point in structure.Branches[b])
                        {
                            if (point == null || point.IsValid == false)
                                stub.Add(Rhino.Geometry.Point2d.Unset);
                            else
                                stub.Add(new Point2d(point.Value.X, point.Value.Y));
                        }
                        samples.AddRange(stub, structure.Paths[b]);
                    }
                    continue;
                } 

                if (src.VolatileData is GH_Structure<GH_Vector>)
                {
                    GH_Structure<GH_Vector> structure = src.VolatileData as GH_Structure<GH_Vector>;
                    for (int b = 0; b < structure.PathCount; b++)
                    {
                        List<Point2d> stub = new List<Point2d>();
                        foreach (GH_Vector vector in structure.Branches[b])
                        {
                            if (vector == null || vector.IsValid == false)
                                stub.Add(Rhino.Geometry.Point2d.Unset);
                            else
                                stub.Add(new Point2d(vector.Value.X, vector.Value.Y));
                        }
                        samples.AddRange(stub, structure.Paths[b]);
                    }
                    continue;
                }

                //Not a specialized type.
                //we'll have to do some good old fashioned casting.
                if (src.VolatileData != null)
                {
                    for (int b = 0; b < src.VolatileData.PathCount; b++)
                    {
                        System.Collections.IList branch = src.VolatileData.Branch(b);
                        List<Point2d> stub = new List<Point2d>();
                        foreach (IGH_Goo goo in branch)
                        {
                            // Each item is cast on its own; a failed cast adds Unset and does not
                            // stop the branch.
                            GH_Point point = new GH_Point();
                            if (point.CastFrom(goo))
                                stub.Add(new Point2d(point.Value.X, point.Value.Y));
                            else
                                stub.Add(Rhino.Geometry.Point2d.Unset);
                        }
                        samples.AddRange(stub, src.VolatileData.Path(b));
                    }
                    continue;
                }
            }

            return samples;
        }
        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.tertiary; }
        }
        protected override System.Drawing.Bitmap Icon
        {
            get { return Grasshopper.Resources.Res_ObjectIcons.Obj_ImageSampler_24x24; }
        }
        public override bool IconCapableUI
        {
            get { return false; }
        }

        #region UI methods
        /// <summary>
        /// Check marks show the current wrap mode, filter and interpolation state.
        /// </summary>
        public override void AppendAdditionalMenuItems(ToolStripDropDown menu)
        {
            Menu_AppendItem(menu, "Image…", Menu_BrowseForImageClicked);
            Menu_AppendSeparator(menu);
            Menu_AppendItem(menu, "Clamp", Menu_ClampClicked, Res_ContextMenu.Sampling_Clamp_16x16, true, m_samplingWrapping == WrapMode.Clamp);
            Menu_AppendItem(menu, "Tile", Menu_TileClicked, Res_ContextMenu.Sampling_Tile_16x16, true, m_samplingWrapping == WrapMode.Tile);
            Menu_AppendItem(menu, "Flip", Menu_FlipClicked, Res_ContextMenu.Sampling_Flip_16x16, true, m_samplingWrapping == WrapMode.TileFlipXY);
            Menu_AppendSeparator(menu);

            ToolStripMenuItem sub = Menu_AppendItem(menu, "Filter");
            Menu_AppendItem(sub.DropDown, "Colour", Menu_ColourFilterClicked, Res_ContextMenu.Sample_Channel_Colour_16x16, true, m_samplingFilter == GH_SamplingFilter.col);
            Menu_AppendSeparator(sub.DropDown);
            Menu_AppendSeparator(menu);
            Menu_AppendItem(sub.DropDown, "Red", Menu_RedFilterClicked, Res_ContextMenu.Sample_Channel_Red_16x16, true, m_samplingFilter == GH_SamplingFilter.R);
            Menu_AppendItem(sub.DropDown, "Green", Menu_GreenFilterClicked, Res_ContextMenu.Sample_Channel_Green_16x16, true, m_samplingFilter == GH_SamplingFilter.G);
            Menu_AppendItem(sub.DropDown, "Blue", Menu_BlueFilterClicked, Res_ContextMenu.Sample_Channel_Blue_16x16, true, m_samplingFilter == GH_SamplingFilter.B);
            Menu_AppendItem(sub.DropDown, "Alpha (transparency)", Menu_AlphaFilterClicked, Res_ContextMenu.Sample_Channel_Alpha_16x16, true, m_samplingFilter == GH_SamplingFilter.A);
            Menu_AppendSeparator(sub.DropDown);
            Menu_AppendItem(sub.DropDown, "Hue", Menu_HueFilterClicked, Res_ContextMenu.Sample_Channel_Hue_16x16, true, m_samplingFilter == GH_SamplingFilter.hue);
            Menu_AppendItem(sub.DropDown, "Saturation", Menu_SatFilterClicked, Res_ContextMenu.Sample_Channel_Saturation_16x16, true, m_samplingFilter == GH_SamplingFilter.sat);
            Menu_AppendItem(sub.DropDown, "Value (brightness)", Menu_ValFilterClicked, Res_ContextMenu.Sample_Channel_Luminance_16x16, true, m_samplingFilter == GH_SamplingFilter.val);

            Menu_AppendItem(menu, "Interpolate", Menu_InterpolateClicked, true, m_samplingInterpolation);
            Menu_AppendSeparator(menu);
            Menu_AppendItem(menu, "Settings…", Menu_SettingsClicked);
            Menu_AppendSeparator(menu);

            base.AppendAdditionalMenuItems(menu); //Param menu options
        }
        /// <summary>
        /// Cancelling leaves the path and image unchanged. On OK, the undo record is taken before
        /// the path changes, so undo restores the previous path.
        /// </summary>
        private void Menu_BrowseForImageClicked(object sender, EventArgs e)
        {
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.Title = "Select image to sample";
            dialog.Filter = "All image formats|*.bmp;*.png;*.gif;*.jpg;*.jpeg" +
                            "|Windows Bitmap (*.bmp)|*.bmp" +
                            "|JPEG images (*.jpg; *.jpeg)|*.jpg;*.jpeg" +
                            "|Portable Network Graphics (*.png)|*.png" +
                            "|Graphics Interchange Format (*.gif)|*.gif";

            DialogResult result = dialog.ShowDialog(Instances.DocumentEditor);
            if (result != DialogResult.OK) return;

            RecordUndoEvent("Sampler File");
            ImageFilePath = dialog.FileName;
            ReloadImage();
            ExpireSolution(true);
        }
        /// <summary>
        /// As in every wrap and filter handler, the early return when nothing changes avoids an
        /// empty undo record and a needless solution.
        /// </summary>
        private void Menu_ClampClicked(object sender, EventArgs e)
        {
            if (m_samplingWrapping == WrapMode.Clamp) return;
            RecordUndoEvent("Sampler Wrap");
            m_samplingWrapping = WrapMode.Clamp;
            ExpireSolution(true);
        }
        private void Menu_TileClicked(object sender, EventArgs e)
        {
            if (m_samplingWrapping == WrapMode.Tile) return;
            RecordUndoEvent("Sampler Wrap");
            m_samplingWrapping = WrapMode.Tile;
            ExpireSolution(true);
        }
        private void Menu_FlipClicked(object sender, EventArgs e)
        {
            if (m_samplingWrapping == WrapMode.TileFlipXY) return;
            RecordUndoEvent("Sampler Wrap");
            m_samplingWrapping = WrapMode.TileFlipXY;
            ExpireSolution(true);
        }
        private void Menu_ColourFilterClicked(object sender, EventArgs e)
        {
            if (m_samplingFilter == GH_SamplingFilter.col) return;
            RecordUndoEvent("Sampler Filter");
            m_samplingFilter = GH_SamplingFilter.col;
            ExpireSolution(true);
        }
        private void Menu_RedFilterClicked(object sender, EventArgs e)
        {
            if (m_samplingFilter == GH_SamplingFilter.R) return;
            RecordUndoEvent("Sampler Filter");
            m_samplingFilter = GH_SamplingFilter.R;
            ExpireSolution(true);
        }
        private void Menu_GreenFilterClicked(object sender, EventArgs e)
        {
            if (m_samplingFilter == GH_SamplingFilter.G) return;
            RecordUndoEvent("Sampler Filter");
            m_samplingFilter = GH_SamplingFilter.G;
            ExpireSolution(true);
        }
        private void Menu_BlueFilterClicked(object sender, EventArgs e)
        {
            if (m_samplingFilter == GH_SamplingFilter.B) return;
            RecordUndoEvent("Sampler Filter");
            m_samplingFilter = GH_SamplingFilter.B;
            ExpireSolution(true);
        }
        private void Menu_AlphaFilterClicked(object sender, EventArgs e)
        {
            if (m_samplingFilter == GH_SamplingFilter.A) return;
            RecordUndoEvent("Sampler Filter");
            m_samplingFilter = GH_SamplingFilter.A;
            ExpireSolution(true);
        }
        private void Menu_HueFilterClicked(object sender, EventArgs e)
        {
            if (m_samplingFilter == GH_SamplingFilter.hue) return;
            RecordUndoEvent("Sampler Filter");
            m_samplingFilter = GH_SamplingFilter.hue;
            ExpireSolution(true);
        }
        private void Menu_SatFilterClicked(object sender, EventArgs e)
        {
            if (m_samplingFilter == GH_SamplingFilter.sat) return;
            RecordUndoEvent("Sampler Filter");
            m_samplingFilter = GH_SamplingFilter.sat;
            ExpireSolution(true);
        }
        private void Menu_ValFilterClicked(object sender, EventArgs e)
        {
            if (m_samplingFilter == GH_SamplingFilter.val) return;
            RecordUndoEvent("Sampler Filter");
            m_samplingFilter = GH_SamplingFilter.val;
            ExpireSolution(true);
        }
        /// <summary>
        /// Toggles on every click, so every click records an undo event.
        /// </summary>
        private void Menu_InterpolateClicked(object sender, EventArgs e)
        {
            RecordUndoEvent("Sampler Interpolation");
            m_samplingInterpolation = !m_samplingInterpolation;
            ExpireSolution(true);
        }
        private void Menu_SettingsClicked(object sender, EventArgs e)
        {
            DisplaySettings();
        }
        #endregion
        #region HyperText methods
        /// <summary>
        /// An image stored in the file with auto-update off is described as local, with no path.
        /// Otherwise the file name is shown; when there is no image and the file does not exist,
        /// the full missing path is reported instead.
        /// </summary>
        public override string InstanceDescription
        {
            get
            {
                if (ImageSaveInFile && ImageAutoUpdate == false)
                {
                    if (this.Image == null)
                    { return "No image"; }
                    return string.Format("Local image ({0} × {1})", Image.Width, Image.Height);
                }
                else
                {
                    if (this.Image == null)
                    {
                        if (System.IO.File.Exists(ImageFilePath) == false)
                        { return "Missing image file:" + System.Environment.NewLine + ImageFilePath; }
                        return "No image";
                    }
                    return string.Format("{0} ({1} × {2})", System.IO.Path.GetFileName(ImageFilePath), Image.Width, Image.Height);
                }
            }
        }
        /// <summary>
        /// The 40,000-pixel remark in this text matches the threshold used in CreateDisplayImage.
        /// </summary>
        protected internal override string HtmlHelp_Source()
        {
            GH_HtmlFormatter html = new GH_HtmlFormatter(this);
            html.Title = "Image sampler";
            html.Description = "The image sampler object allows you to evaluate pixel data stored in image files. You can instantiate an " +
                               "Image Sampler simply by dragging an image file from Windows Explorer onto a Grasshopper canvas. " +
                               "If you want to change the referenced file path, you can do so via the menu or the Image Sampler Settings dialog. " +
                               "The Image Sampler object has several options that pertain to the sampling algorithm, they can all be set via the " +
                               "context menu or the aforementioned Settings dialog: <BR><BR>" + System.Environment.NewLine +
                               "<dl>" + System.Environment.NewLine +
                               "<dt>Interpolate</dt>" + System.Environment.NewLine +
                               "<dd>If Interpolate is enabled, then images are sampled using floating point pixel coordinates. Values in between pixels are blended linearly.</dd>" + System.Environment.NewLine +
                               "<dt>Clamp</dt>" + System.Environment.NewLine +
                               "<dd>This option results in completely transparent colours when the image is sampled beyond the bounds.</dd>" + System.Environment.NewLine +
                               "<dt>Tile</dt>" + System.Environment.NewLine +
                               "<dd>This option will repeat the image ad infinitum in all directions.</dd>" + System.Environment.NewLine +
                               "<dt>Flip</dt>" + System.Environment.NewLine +
                               "<dd>This option will repeat <b>and</b> mirror the image ad infinitum in all directions.</dd>" + System.Environment.NewLine +
                               "<dt>X and Y domains</dt>" + System.Environment.NewLine +
                               "<dd>Defines the sampling range in both directions. By default the sampling range is {0.0 to 1.0} in both x and y. <BR><BR>" + System.Environment.NewLine +
                               "The preview image on the Image Sampler object will be degraded if the source file contains more than 40,000 pixels. This sampling algorithm always operates on the original data.";

            html.ContactURI = "contact@imagesampler.example";
            html.AddRemark("By default, the Image Sampler will update whenever the source image changes. You can disable this auto-update feature through the Settings dialog.", GH_HtmlFormatterPalette.Black, GH_HtmlFormatterPalette.White);
            html.AddRemark("You have to supply point coordinates in order to sample colours from the image. The z-coordinate of input points is ignored.", GH_HtmlFormatterPalette.Black, GH_HtmlFormatterPalette.White);
            return html.HtmlFormat();
        }
        #endregion //HyperText methods

        /// <summary>
        /// Access the persistent image save flag. 
        /// Determines whether the object tries to make a local copy of the source image as a Grasshopper archive object.
        /// If this flag is true, then the image is saved in the local .gh file. 
        /// </summary>
        public bool ImageSaveInFile
        {
            get { return m_saveInFile; }
            set { m_saveInFile = value; }
        }
        /// <summary>
        /// Access the persistent image file path. Is an empty string if no local file is associated with this object.
        /// </summary>
        public string ImageFilePath
        {
            get { return m_filePath; }
            // Every assignment, even of the same path, disposes the watcher and builds a new one;
            // the image is not loaded here, so callers follow this with ReloadImage.
            set
            {
                m_filePath = value;
                //Watcher must be updated.
                UpdateWatcher();
            }
        }
        /// <summary>
        /// Access the persistent image auto-update flag. If this is true, then the GH ImageSampler
        /// will monitor the source data file and update the image when it changes. If this is false, no update will happen.
        /// </summary>
        public bool ImageAutoUpdate
        {
            get { return m_autoUpdate; }
            // Like ImageFilePath, assigning this rebuilds the watcher, or leaves none when the
            // flag is false.
            set
            {
                m_autoUpdate = value;
                //Watcher must be updated.
                UpdateWatcher();
            }
        }
        /// <summary>
        /// Returns true if the Bitmap bits are locked for writing.
        /// This usually indicates that the Image Sampler is sampling data.
        /// When this flag is true, the Image getter will return a null 
        /// Bitmap instance because all the bits are being sampled.
        /// </summary>
        public bool ImageBitsLocked
        {
            get { return m_bitsLocked; }
        }
        /// <summary>
        /// Ensures that the m_fileWatcher  instance exist and catches any exceptions
        /// (lack of file system support, file not found) that might occur.
        /// </summary>
        private void UpdateWatcher()
        {
            //Clear the file watcher if needed
            if (m_fileWatcher != null)
            {
                // The old watcher is always disposed first, so turning auto-update off or clearing
                // the path leaves no watcher.
                m_fileWatcher.Dispose();
                m_fileWatcher = null;
            }

            //Should the file watcher be enabled?
            if (m_autoUpdate == false) return;
            if (string.IsNullOrWhiteSpace(ImageFilePath)) return;

            try
            {
                m_fileWatcher = GH_FileWatcher.CreateFileWatcher(
                    ImageFilePath,
                    GH_FileWatcherEvents.All,
                    FileChanged);
                // TimeSpan ticks are 100 ns, so 2,500,000 ticks sets a buffer of 0.25 seconds.
                m_fileWatcher.Buffer = new TimeSpan(2500000);
            }
            catch (Exception e)
            {
                // A failure is logged and the sampler carries on without auto-update.
                Tracing.Assert(new Guid("{2DBEF635-BFBB-4539-B36C-FF1AE03621CF}"),
                               "Something went wrong with while accessing the image via the Windows File System. The image will not autoupdate.", e);
                if (m_fileWatcher != null)
                {
                    m_fileWatcher.Dispose();
                    m_fileWatcher = null;
                }
            }
        }
        /// <summary>
        /// Called when the file watcher gets triggered by the windows file system.
        /// </summary>
        /// <param name="file_path"></param>
        private void FileChanged(string file_path)
        {
            // An event that arrives after auto-update was switched off disposes the watcher
            // instead of reloading.
            if (m_autoUpdate == false)
            {
                UpdateWatcher();
                return;
            }

            // ReloadImage returns early if the file hash is unchanged, but the solution is still
            // expired.
            ReloadImage();
            ExpireSolution(true);
        }
        /// <summary>
        /// Returns null if the bits are locked.
        /// Make sure that you return all your bits to their respective owners if you want this method to return a valid image.
        /// </summary>
        public Bitmap Image
        {
            // Reads null during a sampling pass, so every caller must handle null.
            get { return m_bitsLocked ? null : m_image; }
        }

        /// <summary>
        /// Gets a compatible fast-to-draw image.
        /// </summary>
        public Bitmap DisplayImage
        {
            get
            {
                // The thumbnail is built on first request and cached until ReloadImage, Read or
                // CreateDisplayImage discards it; if building fails this returns null and tries
                // again on the next call.
                if (this.Image == null) return null;
                if (m_thumb == null) CreateDisplayImage();
                return m_thumb;
            }
        }
        /// <summary>
        /// These setters only store values. They neither expire the solution nor rebuild the
        /// thumbnail; the menu handlers and DisplaySettings do that.
        /// </summary>
        public WrapMode SamplerWrapMode
        {
            get { return m_samplingWrapping; }
            set { m_samplingWrapping = value; }
        }
        public UVInterval SamplerDomain
        {
            get { return m_samplingIntervals; }
            set { m_samplingIntervals = value; }
        }
        public GH_SamplingFilter SamplerFilter
        {
            get { return m_samplingFilter; }
            set { m_samplingFilter = value; }
        }
        public bool SamplerInterpolate
        {
            get { return m_samplingInterpolation; }
            set { m_samplingInterpolation = value; }
        }

        /// <summary>
        /// A blank path returns at once and keeps whatever image is loaded, such as one read from
        /// the archive. A missing file adds an error message and also keeps the current image.
        /// </summary>
        internal void ReloadImage()
        {
            if (string.IsNullOrWhiteSpace(ImageFilePath)) return;

            try
            {
                if(!System.IO.File.Exists(ImageFilePath))
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, string.Format("Image does not exist: ({0})", ImageFilePath));
                    return;
                }
            }
            catch (Exception)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, string.Format("File does not exist: ({0})", ImageFilePath));
                return;
            }

            byte[] buffer = null;
            try
            {
                buffer = System.IO.File.ReadAllBytes(ImageFilePath);

                System.Security.Cryptography.HashAlgorithm provider = SHA256.Create();
                byte[] hash_bits = provider.ComputeHash(buffer);
                // The 32-byte SHA-256 is truncated to its first 16 bytes so it fits a Guid.
                Array.Resize(ref hash_bits, 16); //Compress down to 16 bytes.
                Guid hash = new Guid(hash_bits);

                // Identical bytes end the method with the current image and thumbnail untouched.
                if (hash == m_hash) return; //We're done! The file is the same as the file we already have.
                m_hash = hash;
            }
            catch (Exception)
            {
                // Clearing the hash when the read fails forces a full decode next time.
                m_hash = Guid.Empty;
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, string.Format("Could not create image file MD5 checksum ({0})", ImageFilePath));
                return;
            }

            if (buffer == null) return; //End here if the buffer was not allocated
            try
            {
                MemoryStream stream = new MemoryStream(buffer);
                // Decoding happens before the old bitmaps are disposed, so a file that fails to
                // decode leaves the previous image in place.
                Bitmap b = new Bitmap(stream);
                buffer = null;

                //Be certain it's all clean.
                if (m_image != null) { m_image.Dispose(); m_image = null; }
                if (m_thumb != null) { m_thumb.Dispose(); m_thumb = null; }

                // The decoded image is redrawn into a fresh 32bpp ARGB bitmap. Sampling then
                // always sees one pixel format, and the bitmap no longer depends on the
                // stream. Nearest-neighbour at 1:1 scale keeps the pixel values.
                m_image = new Bitmap(b.Width, b.Height, PixelFormat.Format32bppArgb);
                Graphics gfx = Graphics.FromImage(m_image);
                gfx.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor;
                gfx.DrawImage(b, 0, 0, b.Width, b.Height);
                gfx.Dispose();
                gfx = null;

                b.Dispose();
                b = null;
                stream.Close(); stream.Dispose(); //Dispose of the stream...
            }
            catch (Exception e)
            {
                // Resets the hash so the same file is decoded again on the next reload.
                m_hash = Guid.Empty;
                string msg = string.Format("Image file: {0} could not be opened", ImageFilePath);
                Tracing.Assert(new Guid("{19682E44-145E-411d-8A3E-A403503B8A92}"), msg, e);
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, msg);
            }
        }
        /// <summary>
        /// Scales large images down to about 40,000 pixels: 1000 × 400 has area 400,000, scale 200
        /// / √400,000 ≈ 0.316, giving 316 × 126. Images of 40,000 pixels or fewer keep their size,
        /// and each side is raised to at least 10, so 10000 × 5 becomes 8944 × 10.
        /// </summary>
        internal void CreateDisplayImage()
        {
            try
            {
                //Be certain it's all clean.
                if (m_thumb != null) { m_thumb.Dispose(); m_thumb = null; }
                // The old thumbnail is discarded even when the bits are locked, leaving
                // DisplayImage to try again later.
                if (m_bitsLocked == true) return;

                Bitmap bmp = Image;
                if (bmp == null) return;

                int src_width = bmp.Width, src_height = bmp.Height;
                long src_area = src_width * (long)src_height;
                double scale = 1.0;
                if (src_area > 40000)
                {
                    scale = 200.0 / Math.Sqrt(src_area);
                }

                int dst_width = Convert.ToInt32(scale * src_width);
                int dst_height = Convert.ToInt32(scale * src_height);
                dst_width = Math.Max(dst_width, 10);
                dst_height = Math.Max(dst_height, 10);

                Bitmap buffer = new Bitmap(dst_width, dst_height, PixelFormat.Format32bppArgb);
                Graphics buffer_gfx = Graphics.FromImage(buffer);
                buffer_gfx.DrawImage(bmp, 0, 0, dst_width, dst_height);
                buffer_gfx.Dispose();
                buffer_gfx = null;

                // Recolours the preview to match the active filter; col and none leave it
                // unchanged.
                switch (m_samplingFilter)
                {
                    case GH_SamplingFilter.col:
                        //It's a colour filter! Nothing to do here...!
                        break;
                    // Single-colour previews force alpha to 255 and set the other two colour
                    // channels to zero.
                    case GH_SamplingFilter.R:
                        GH_MemoryBitmap r = new GH_MemoryBitmap(buffer);
                        r.Filter_Equalize(GH_BitmapChannel.A, 255);
                        r.Filter_Equalize(GH_BitmapChannel.G, 0);
                        r.Filter_Equalize(GH_BitmapChannel.B, 0);
                        r.Release(true);
                        break;
                    case GH_SamplingFilter.G:
                        GH_MemoryBitmap g = new GH_MemoryBitmap(buffer);
                        g.Filter_Equalize(GH_BitmapChannel.A, 255);
                        g.Filter_Equalize(GH_BitmapChannel.R, 0);
                        g.Filter_Equalize(GH_BitmapChannel.B, 0);
                        g.Release(true);
                        break;
                    case GH_SamplingFilter.B:
                        GH_MemoryBitmap b = new GH_MemoryBitmap(buffer);
                        b.Filter_Equalize(GH_BitmapChannel.A, 255);
                        b.Filter_Equalize(GH_BitmapChannel.R, 0);
                        b.Filter_Equalize(GH_BitmapChannel.G, 0);
                        b.Release(true);
                        break;
                    case GH_SamplingFilter.A:
                        GH_MemoryBitmap a = new GH_MemoryBitmap(buffer);
                        // Alpha is shown as grey by copying it into R, G and B and then making
                        // every pixel opaque; without an alpha channel the preview is filled
                        // white.
                        if (a.HasAlphaChannel)
                        {
                            a.CopyChannel(GH_BitmapChannel.A, GH_BitmapChannel.R);
                            a.CopyChannel(GH_BitmapChannel.A, GH_BitmapChannel.G);
                            a.CopyChannel(GH_BitmapChannel.A, GH_BitmapChannel.B);
                            a.Filter_Equalize(GH_BitmapChannel.A, 255);
                        }
                        else
                        {
                            a.Filter_Equalize(GH_BitmapChannel.RGB, 255);
                        }
                        a.Release(true);
                        break;
                    // The hue, saturation and value previews make the buffer opaque before
                    // applying their GH_MemoryBitmap filter.
                    case GH_SamplingFilter.hue:
                        GH_MemoryBitmap h = new GH_MemoryBitmap(buffer);
                        h.Filter_Equalize(GH_BitmapChannel.A, 255);
                        h.Filter_SpectrumScale();
                        h.Release(true);
                        break;
                    case GH_SamplingFilter.sat:
                        GH_MemoryBitmap s = new GH_MemoryBitmap(buffer);
                        s.Filter_Equalize(GH_BitmapChannel.A, 255);
                        s.Filter_SatScale();
                        s.Release(true);
                        break;
                    case GH_SamplingFilter.val:
                        GH_MemoryBitmap v = new GH_MemoryBitmap(buffer);
                        v.Filter_Equalize(GH_BitmapChannel.A, 255);
                        v.Filter_GreyScale();
                        v.Release(true);
                        break;
                }

                // Assigned only after the filters succeed; any exception leaves m_thumb null.
                m_thumb = buffer;
            }
            catch (Exception)
            {
                //Doesn't matter...
            }
        }

        /// <summary>
        /// The undo record is taken before the dialog opens; on cancel it is removed and the
        /// settings are reverted. Whatever the outcome, the image is reloaded, the thumbnail
        /// rebuilt, the watcher rebuilt from the current path and flag, and the solution expired.
        /// </summary>
        public void DisplaySettings()
        {
            // Triggers an autosave before the modal dialog opens.
            TriggerAutoSave();

            Guid eventid = RecordUndoEvent("Image Sampler settings");
            GH_ImageSamplerSettingsDialog sd = new GH_ImageSamplerSettingsDialog();
            sd.Sampler = this;

            GH_EtoUtil.CenterFormOnCursor(sd, true);
            if (sd.ShowModal(Instances.EtoDocumentEditor))
            {
                sd.ApplySettings();
            }
            else
            {
                GH_Document doc = OnPingDocument();
                if (doc != null) { doc.UndoServer.RemoveRecord(eventid); }
                sd.RevertSettings();
            }

            sd.Dispose();
            sd = null;

            ReloadImage();
            CreateDisplayImage();
            UpdateWatcher();
            ExpireSolution(true);
        }

        #region GH_Version
        public override Guid ComponentGuid
        {
            get { return new Guid("{D69A3494-785B-4beb-969B-D2373F65ABFD}"); }
        }
        /// <summary>
        /// The path is stored twice, as a plain string and as a SetPath entry given the archive
        /// location; Read prefers ImagePath and falls back to FilePath only when ImagePath is
        /// absent. An embedded copy is written only when SaveInFile is set and Image is not null,
        /// so a save during sampling embeds nothing.
        /// </summary>
        public override bool Write(GH_IWriter writer)
        {
            writer.SetString("FilePath", ImageFilePath);
            writer.SetPath("ImagePath", ImageFilePath, writer.ArchiveLocation);
            writer.SetBoolean("SaveInFile", ImageSaveInFile);
            writer.SetBoolean("AutoUpdate", m_autoUpdate);
            writer.SetBoolean("Interpolate", m_samplingInterpolation);

            // Wrap modes other than these three write no Wrap item, so Read keeps Tile.
            switch (m_samplingWrapping)
            {
                case WrapMode.Clamp:
                    writer.SetInt32("Wrap", 0);
                    break;
                case WrapMode.Tile:
                    writer.SetInt32("Wrap", 1);
                    break;
                case WrapMode.TileFlipXY:
                    writer.SetInt32("Wrap", 2);
                    break;
            }

            writer.SetDouble("Umin", m_samplingIntervals.U.Min);
            writer.SetDouble("Umax", m_samplingIntervals.U.Max);
            writer.SetDouble("Vmin", m_samplingIntervals.V.Min);
            writer.SetDouble("Vmax", m_samplingIntervals.V.Max);

            // Both col and none are stored as Colour, so none reads back as col.
            switch (m_samplingFilter)
            {
                case GH_SamplingFilter.R:
                    writer.SetString("Filter", "Red");
                    break;
                case GH_SamplingFilter.G:
                    writer.SetString("Filter", "Green");
                    break;
                case GH_SamplingFilter.B:
                    writer.SetString("Filter", "Blue");
                    break;
                case GH_SamplingFilter.A:
                    writer.SetString("Filter", "Alpha");
                    break;
                case GH_SamplingFilter.hue:
                    writer.SetString("Filter", "Hue");
                    break;
                case GH_SamplingFilter.val:
                    writer.SetString("Filter", "Value");
                    break;
                case GH_SamplingFilter.sat:
                    writer.SetString("Filter", "Saturation");
                    break;
                default:
                    writer.SetString("Filter", "Colour");
                    break;
            }

            //Save a local copy of the image
            if (ImageSaveInFile && Image != null)
                writer.SetDrawingBitmap("LocalImage", Image);

            return base.Write(writer);
        }
        /// <summary>
        /// Resets every setting to a default first, so items absent from the archive do not inherit
        /// earlier values. SaveInFile defaults to false here but true for a new instance, so an
        /// archive without that item does not embed its image on the next save.
        /// </summary>
        public override bool Read(GH_IReader reader)
        {
            //Be sure we wipe out any previous lingering data.
            if (m_image != null) { m_image.Dispose(); m_image = null; }
            if (m_thumb != null) { m_thumb.Dispose(); m_thumb = null; }
            m_fileWatcher = null;
            m_bitsLocked = false;
            m_hash = Guid.Empty;
            m_filePath = null;
            m_autoUpdate = true;
            m_saveInFile = false;
            m_samplingInterpolation = false;
            m_samplingWrapping = WrapMode.Tile;
            m_samplingFilter = GH_SamplingFilter.col;

            // The first candidate path that exists is assigned through the property, which also
            // creates a watcher. The FilePath fallback writes the field directly and creates no
            // watcher.
            if (reader.ItemExists("ImagePath"))
            {
                string[] path_array = reader.GetPath("ImagePath", reader.ArchiveLocation);
                if (path_array != null)
                {
                    for (int i = 0; i < path_array.Length; i++)
                    {
                        if (System.IO.File.Exists(path_array[i]))
                        {
                            ImageFilePath = path_array[i];
                            break;
                        }
                    }
                }
            }
            else
            {
                //Obsolete parameter
                reader.TryGetString("FilePath", ref m_filePath);
            }
            reader.TryGetBoolean("SaveInFile", ref m_saveInFile);
            reader.TryGetBoolean("AutoUpdate", ref m_autoUpdate);
            reader.TryGetBoolean("Interpolate", ref m_samplingInterpolation);

            double umin = 0, umax = 0, vmin = 0, vmax = 0;
            // Missing domain items fall back to the unit interval in each direction.
            umin = 0; umax = 1; vmin = 0; vmax = 1;
            reader.TryGetDouble("Umin", ref umin);
            reader.TryGetDouble("Umax", ref umax);
            reader.TryGetDouble("Vmin", ref vmin);
            reader.TryGetDouble("Vmax", ref vmax);
            m_samplingIntervals.U = new Interval(umin, umax);
            m_samplingIntervals.V = new Interval(vmin, vmax);

            if (reader.ItemExists("Wrap"))
            {
                // An unknown number adds a warning and keeps Tile.
                int mode = reader.GetInt32("Wrap");
                switch (mode)
                {
                    case 0:
                        m_samplingWrapping = System.Drawing.Drawing2D.WrapMode.Clamp;
                        break;
                    case 1:
                        m_samplingWrapping = System.Drawing.Drawing2D.WrapMode.Tile;
                        break;
                    case 2:
                        m_samplingWrapping = System.Drawing.Drawing2D.WrapMode.TileFlipXY;
                        break;
                    default:
                        reader.AddMessage("Unknown Image-Wrap flag encountered. Reverting to default setting", GH_Message_Type.warning);
                        break;
                }
            }

            if (reader.ItemExists("Filter"))
            {
                string filt = reader.GetString("Filter");
                // Matching ignores case and accepts full names and short forms, e.g. "value", "V"
                // and "brightness" all select val; anything else adds a warning and keeps col.
                switch(filt.ToUpperInvariant())
                {
                    case "COLOUR":
                    case "COLOR":
                    case "C":
                        m_samplingFilter = GH_SamplingFilter.col;
                        break;
                    case "RED":
                    case "R":
                        m_samplingFilter = GH_SamplingFilter.R;
                        break;
                    case "GREEN":
                    case "G":
                        m_samplingFilter = GH_SamplingFilter.G;
                        break;
                    case "BLUE":
                    case "B":
                        m_samplingFilter = GH_SamplingFilter.B;
                        break;
                    case "ALPHA":
                    case "A":
                        m_samplingFilter = GH_SamplingFilter.A;
                        break;
                    case "HUE":
                    case "H":
                        m_samplingFilter = GH_SamplingFilter.hue;
                        break;
                    case "SAT":
                    case "S":
                    case "SATURATION":
                        m_samplingFilter = GH_SamplingFilter.sat;
                        break;
                    case "VAL":
                    case "V":
                    case "VALUE":
                    case "BRIGHTNESS":
                        m_samplingFilter = GH_SamplingFilter.val;
                        break;
                    default:
                        reader.AddMessage("Unknown Image-Filter flag encountered. Reverting to default setting", GH_Message_Type.warning);
                        break;
                }
            }

            //Load from file
            try
            {
                // When the path found so far does not exist, RelativeFilePath is resolved against
                // the archive's folder, e.g. img/a.png next to an archive in folder D becomes
                // D/img/a.png.
                if(!System.IO.File.Exists(m_filePath) && reader.ItemExists("RelativeFilePath"))
                {
                    string rel_path = reader.GetString("RelativeFilePath");
                    string arch_path = reader.Archive.Path;
                    arch_path = System.IO.Path.GetDirectoryName(arch_path);
                    rel_path = System.IO.Path.Combine(arch_path,rel_path);
                    rel_path = System.IO.Path.GetFullPath(rel_path);
                    ImageFilePath = rel_path;
                }
            }
            catch (Exception) { }
            // Because m_hash was cleared above, this always decodes when the file exists; a
            // failure only adds runtime messages.
            try { ReloadImage(); }
            catch (Exception) { /* It doesn't matter */ }

            //Load from archive if the file was not available.
            try
            {
                // The embedded copy is used only when no file could be loaded, so a file that
                // exists takes precedence over the saved copy.
                if (m_image == null && reader.ItemExists("LocalImage"))
                {
                    // This bitmap skips the 32bpp redraw in ReloadImage and sets no hash.
                    m_image = reader.GetDrawingBitmap("LocalImage");
                }
            }
            catch (Exception) { /* We don't care! */ }

            return base.Read(reader);
        }
        #endregion

        #region IGH_FileDropTarget
        /// <summary>
        /// Case-insensitive match on the extension, against the same five formats offered in the
        /// browse dialog.
        /// </summary>
        public bool AcceptableFile(string path)
        {
            string ext = System.IO.Path.GetExtension(path);
            if (ext.Equals(".bmp", StringComparison.OrdinalIgnoreCase)) return true;
            if (ext.Equals(".gif", StringComparison.OrdinalIgnoreCase)) return true;
            if (ext.Equals(".png", StringComparison.OrdinalIgnoreCase)) return true;
            if (ext.Equals(".jpg", StringComparison.OrdinalIgnoreCase)) return true;
            if (ext.Equals(".jpeg", StringComparison.OrdinalIgnoreCase)) return true;
            return false;
        }

        /// <summary>
        /// Returns true even when loading fails, in which case the failure appears as runtime
        /// messages; unlike the browse handler, no undo record is made.
        /// </summary>
        public bool HandleDrop(string path, PointF mouse_pt)
        {
            ImageFilePath = path;
            ReloadImage();
            ExpireSolution(true);
            return true;
        }
        #endregion
    } //END CLASS GH_IMAGESAMPLER
}
