/*
 * Edits a Rhino MeshingParameters object through a panel of Eto group boxes holding checkboxes and
 * digit scrollers. Assigning Parameters first copies every setting into the controls, converting
 * angles from radians to degrees, and only then stores the object. While the controls are being
 * loaded the stored reference is null, so the change handlers neither write nor notify. After
 * that, each control's change handler writes its value back into the stored object, converting
 * degrees to radians and decimals to int or double, and raises MeshingParametersChanged with that
 * same object. Wrapper properties keep each handler attached to whichever control instance is
 * assigned.
 */
using System;

using Eto.Drawing;
using Eto.Forms;
using Grasshopper.GUI.Base;
using Rhino;
using Rhino.Geometry;

using DockStyle = System.Windows.Forms.DockStyle;
using Point = System.Drawing.Point;
using Size = System.Drawing.Size;

namespace Grasshopper.GUI
{
    /// <summary>
    /// Provides UI controls for MeshingParameters editing.
    /// </summary>
    public class GH_MeshingParametersFrontEnd : Panel
    {
        /// <summary>
        /// Object being edited. It is null while the Parameters setter loads the controls, and the
        /// handlers and OnMeshingParametersChanged use that null to stay silent. Handlers write
        /// into this reference itself, so the object a caller assigned is the one that changes.
        /// </summary>
        private MeshingParameters m_parameters;

        #region Events
        /// <summary>
        /// Signals that Meshing parameters are updated.
        /// </summary>
        public  event MeshingParametersChangedEventHandler MeshingParametersChanged;

        /// <summary>
        /// Delegate for MeshingParameters change events.
        /// </summary>
        /// <param name="sender">Control.</param>
        /// <param name="e">New MeshingParameters.</param>
        public delegate void MeshingParametersChangedEventHandler(Object sender, GH_MeshingParametersEventArgs e);

        /// <summary>
        /// Raises nothing while no parameters are held, so control changes made during loading, or
        /// before Load supplies defaults, never reach listeners.
        /// </summary>
        private void OnMeshingParametersChanged()
        {
            if (m_parameters == null)
                return;

            // Copying the delegate to a local means a listener unsubscribing between the null test
            // and the call cannot cause a null invocation.
            var h = MeshingParametersChanged;
            if (h != null) h(this, new GH_MeshingParametersEventArgs(m_parameters));
        }
        #endregion

        /// <summary>
        /// Gets/sets the effective Meshing parameters.
        /// </summary>
        public MeshingParameters Parameters
        {
            get { return m_parameters; }
            set
            {
                // Cleared before the controls are set. Each assignment below may fire its change
                // handler, and with a null reference those handlers neither write into the
                // previous object nor raise MeshingParametersChanged, so loading a new object
                // produces no change events.
                m_parameters = null;

                if (value == null)
                {
                    // A null assignment falls back to the coarse preset, so once the setter has
                    // run the getter never returns null.
                    value = MeshingParameters.Coarse;
                }

                SimplePlanes.Checked = value.SimplePlanes;
                JaggedSeams.Checked = value.JaggedSeams;
                RefineGrid.Checked = value.RefineGrid;
                MinimumGridCount.Value = Convert.ToDecimal(value.GridMinCount);
                MaximumGridCount.Value = Convert.ToDecimal(value.GridMaxCount);
                GridAmplification.Value = Convert.ToDecimal(value.GridAmplification);
                // Angles are held in radians but shown in degrees; for example, a GridAngle of π/4
                // appears as 45 in a scroller whose range is 0 to 90.
                GridAngle.Value = Convert.ToDecimal(RhinoMath.ToDegrees(value.GridAngle));
                GridAspectRatio.Value = Convert.ToDecimal(value.GridAspectRatio);
                MinimumEdgeLength.Value = Convert.ToDecimal(value.MinimumEdgeLength);
                MaximumEdgeLength.Value = Convert.ToDecimal(value.MaximumEdgeLength);
                RefineAngle.Value = Convert.ToDecimal(RhinoMath.ToDegrees(value.RefineAngle));
                RelativeTolerance.Value = Convert.ToDecimal(value.RelativeTolerance);
                Tolerance.Value = Convert.ToDecimal(value.Tolerance);

                // Stored last, so the handlers start writing back only once every control already
                // shows the new object's values.
                m_parameters = value;
            }
        }

        /// <summary>
        /// Default constructor.
        /// </summary>
        public GH_MeshingParametersFrontEnd()
        {
            // Load is hooked before the controls are built; its handler only supplies defaults
            // when nothing was assigned beforehand.
            Load += GH_MeshingParametersFrontEnd_Load;
            InitializeComponent();
        }

        private void GH_MeshingParametersFrontEnd_Load(object sender, EventArgs e)
        {
            // A Parameters assignment made before the panel loads is kept; otherwise the coarse
            // preset is loaded so that the controls and the edited object agree.
            if (m_parameters == null)
                Parameters = MeshingParameters.Coarse;
        }

        #region Events
        /// <summary>
        /// CheckBox.Checked is a nullable bool, so comparing with true turns an indeterminate
        /// (null) state into false. The write happens before notifying, so listeners see the new
        /// value.
        /// </summary>
        private void RefineGrid_CheckedChanged(object sender, EventArgs e)
        {
            if (m_parameters != null)
                m_parameters.RefineGrid = (RefineGrid.Checked == true);
            OnMeshingParametersChanged();
        }

        private void SimplePlanes_CheckedChanged(object sender, EventArgs e)
        {
            if (m_parameters != null)
                m_parameters.SimplePlanes = (SimplePlanes.Checked == true);
            OnMeshingParametersChanged();
        }

        private void JaggedSeams_CheckedChanged(object sender, EventArgs e)
        {
            if (m_parameters != null)
                m_parameters.JaggedSeams = (JaggedSeams.Checked == true);
            OnMeshingParametersChanged();
        }


        /// <summary>
        /// Convert.ToInt32 rounds the decimal to the nearest integer with halves going to even, so
        /// 2.5 gives 2 and 3.5 gives 4.
        /// </summary>
        private void MinimumGridCount_ValueChanged(object sender, GH_DigitScrollerEventArgs e)
        {
            if (m_parameters != null)
                m_parameters.GridMinCount = Convert.ToInt32(MinimumGridCount.Value);
            OnMeshingParametersChanged();
        }

        private void MaximumGridCount_ValueChanged(object sender, GH_DigitScrollerEventArgs e)
        {
            if (m_parameters != null)
                m_parameters.GridMaxCount = Convert.ToInt32(MaximumGridCount.Value);
            OnMeshingParametersChanged();
        }

        /// <summary>
        /// Decimal values are cast to double and written without further scaling; the scroller
        /// range is 0 to 1000.
        /// </summary>
        private void GridAmplification_ValueChanged(object sender, GH_DigitScrollerEventArgs e)
        {
            if (m_parameters != null)
                m_parameters.GridAmplification = (double)GridAmplification.Value;
            OnMeshingParametersChanged();
        }

        private void GridAngle_ValueChanged(object sender, GH_DigitScrollerEventArgs e)
        {
            // Degrees are converted back to radians, so 45 becomes about 0.7854. This is the
            // reverse of the conversion in the Parameters setter.
            if (m_parameters != null)
                m_parameters.GridAngle = RhinoMath.ToRadians((double)GridAngle.Value);
            OnMeshingParametersChanged();
        }

        private void GridAspectRatio_ValueChanged(object sender, GH_DigitScrollerEventArgs e)
        {
            if (m_parameters != null)
                m_parameters.GridAspectRatio = (double)GridAspectRatio.Value;
            OnMeshingParametersChanged();
        }

        private void MinimumEdgeLength_ValueChanged(object sender, GH_DigitScrollerEventArgs e)
        {
            if (m_parameters != null)
                m_parameters.MinimumEdgeLength = (double)MinimumEdgeLength.Value;
            OnMeshingParametersChanged();
        }

        private void MaximumEdgeLength_ValueChanged(object sender, GH_DigitScrollerEventArgs e)
        {
            if (m_parameters != null)
                m_parameters.MaximumEdgeLength = (double)MaximumEdgeLength.Value;
            OnMeshingParametersChanged();
        }

        /// <summary>
        /// The absolute tolerance passes straight through, with no unit conversion, unlike the two
        /// angle settings.
        /// </summary>
        private void Tolerance_ValueChanged(object sender, GH_DigitScrollerEventArgs e)
        {
            if (m_parameters != null)
                m_parameters.Tolerance = (double)Tolerance.Value;
            OnMeshingParametersChanged();
        }

        private void RelativeTolerance_ValueChanged(object sender, GH_DigitScrollerEventArgs e)
        {
            if (m_parameters != null)
                m_parameters.RelativeTolerance = (double)RelativeTolerance.Value;
            OnMeshingParametersChanged();
        }

        /// <summary>
        /// This uses the same degree-to-radian conversion as GridAngle; the scroller allows 0 to 90
        /// degrees, which is at most about 1.5708 radians.
        /// </summary>
        private void RefineAngle_ValueChanged(object sender, GH_DigitScrollerEventArgs e)
        {
            if (m_parameters != null)
                m_parameters.RefineAngle = RhinoMath.ToRadians((double)RefineAngle.Value);
            OnMeshingParametersChanged();
        }
        #endregion

        #region UI Designer
        /// <summary>
        /// Builds every control, then nests them into three group boxes stacked vertically, each
        /// with its own StackLayout. The scrollers and separators are passed through
        /// EtoExtensions.ToEto before being placed in those Eto layouts. Controls are assigned
        /// through the wrapper properties rather than the fields, which is what attaches their
        /// change handlers. Initial values use the decimal(int[]) form, whose fourth element holds
        /// the scale in bits 16 to 23: 131072 is scale 2, so {0,0,0,131072} is 0.00, and
        /// {45000,0,0,196608} is 45.000. Any handler fired by these start-up values finds no
        /// parameters held.
        /// </summary>
        private void InitializeComponent()
        {
            ToolTip = new System.Windows.Forms.ToolTip();
            PostProcessGroup = new GroupBox();
            PostProcessGroup.Padding = new Padding(5);
            PostProcessGroup.Text = "Post Process Effects";
            JaggedSeams = new CheckBox();
            JaggedSeams.Text = "Jagged Seams";
            JaggedSeams.ToolTip = "When checked, meshes are not adjusted along edges to match up with their neighbours";
            SimplePlanes = new CheckBox();
            SimplePlanes.Text = "Simple Planes";
            SimplePlanes.ToolTip = "When checked, surfaces that can be represented by a simple mesh, will.";
            RefinementGroup = new GroupBox();
            RefinementGroup.Padding = new Padding(5);
            RefinementGroup.Text = "Refinement";
            RefineAngle = new GH_DigitScroller();
            RefineAngle.AllowRadixDrag = false;
            RefineAngle.AllowTextInput = true;
            RefineAngle.DecimalPlaces = 2;
            RefineAngle.DigitAlign = GH_DigitAlign.Right;
            RefineAngle.Digits = 4;
            RefineAngle.Dock = DockStyle.Fill;
            RefineAngle.Location = new Point(0, 121);
            RefineAngle.Margin = new System.Windows.Forms.Padding(0, 1, 0, 1);
            RefineAngle.MaximumValue = new decimal(new[] { 90, 0, 0, 0 });
            RefineAngle.MinimumValue = new decimal(new[] { 0, 0, 0, 0 });
            RefineAngle.Name = "RefineAngle";
            RefineAngle.Prefix = "Tolerance (angle)";
            RefineAngle.Radix = 2;
            RefineAngle.ShowTextInputOnDoubleClick = true;
            RefineAngle.ShowTextInputOnKeyDown = true;
            RefineAngle.Size = new Size(236, 20);
            RefineAngle.Suffix = "°";
            RefineAngle.TabIndex = 7;
            ToolTip.SetToolTip(RefineAngle, "Maximum allowed difference (in degrees) between the mesh normal and the surface normal");
            RefineAngle.Value = new decimal(new[] { 0, 0, 0, 131072 });
            RelativeTolerance = new GH_DigitScroller();
            RelativeTolerance.AllowRadixDrag = false;
            RelativeTolerance.AllowTextInput = true;
            RelativeTolerance.DecimalPlaces = 3;
            RelativeTolerance.DigitAlign = GH_DigitAlign.Right;
            RelativeTolerance.Digits = 6;
            RelativeTolerance.Dock = DockStyle.Fill;
            RelativeTolerance.Location = new Point(0, 99);
            RelativeTolerance.Margin = new System.Windows.Forms.Padding(0, 1, 0, 1);
            RelativeTolerance.MaximumValue = new decimal(new[] { 1000, 0, 0, 0 });
            RelativeTolerance.MinimumValue = new decimal(new[] { 0, 0, 0, 0 });
            RelativeTolerance.Name = "RelativeTolerance";
            RelativeTolerance.Prefix = "Tolerance (relative)";
            RelativeTolerance.Radix = 3;
            RelativeTolerance.ShowTextInputOnDoubleClick = true;
            RelativeTolerance.ShowTextInputOnKeyDown = true;
            RelativeTolerance.Size = new Size(236, 20);
            RelativeTolerance.Suffix = null;
            RelativeTolerance.TabIndex = 6;
            ToolTip.SetToolTip(RelativeTolerance, "Maximum allowed relative tolerance");
            RelativeTolerance.Value = new decimal(new[] { 0, 0, 0, 196608 });
            Tolerance = new GH_DigitScroller();
            Tolerance.AllowRadixDrag = false;
            Tolerance.AllowTextInput = true;
            Tolerance.DecimalPlaces = 3;
            Tolerance.DigitAlign = GH_DigitAlign.Right;
            Tolerance.Digits = 6;
            Tolerance.Dock = DockStyle.Fill;
            Tolerance.Location = new Point(0, 77);
            Tolerance.Margin = new System.Windows.Forms.Padding(0, 1, 0, 1);
            Tolerance.MaximumValue = new decimal(new[] { 1000, 0, 0, 0 });
            Tolerance.MinimumValue = new decimal(new[] { 0, 0, 0, 0 });
            Tolerance.Name = "Tolerance";
            Tolerance.Prefix = "Tolerance";
            Tolerance.Radix = 3;
            Tolerance.ShowTextInputOnDoubleClick = true;
            Tolerance.ShowTextInputOnKeyDown = true;
            Tolerance.Size = new Size(236, 20);
            Tolerance.Suffix = null;
            Tolerance.TabIndex = 5;
            ToolTip.SetToolTip(Tolerance, "Maximum allowed deviation between the base surface and the mesh");
            Tolerance.Value = new decimal(new[] { 0, 0, 0, 196608 });
            GH_HorizontalSeparator2 = new GH_HorizontalSeparator();
            GH_HorizontalSeparator2.DisplayMode = GH_SeparatorDisplay.EtchedFading;
            GH_HorizontalSeparator2.Dock = DockStyle.Fill;
            GH_HorizontalSeparator2.Location = new Point(0, 66);
            GH_HorizontalSeparator2.Margin = new System.Windows.Forms.Padding(0);
            GH_HorizontalSeparator2.Name = "GH_HorizontalSeparator2";
            GH_HorizontalSeparator2.Size = new Size(236, 10);
            GH_HorizontalSeparator2.TabIndex = 4;
            MaximumEdgeLength = new GH_DigitScroller();
            MaximumEdgeLength.AllowRadixDrag = false;
            MaximumEdgeLength.AllowTextInput = true;
            MaximumEdgeLength.DecimalPlaces = 2;
            MaximumEdgeLength.DigitAlign = GH_DigitAlign.Right;
            MaximumEdgeLength.Digits = 7;
            MaximumEdgeLength.Dock = DockStyle.Fill;
            MaximumEdgeLength.Location = new Point(0, 45);
            MaximumEdgeLength.Margin = new System.Windows.Forms.Padding(0, 1, 0, 1);
            MaximumEdgeLength.MaximumValue = new decimal(new[] { 10000000, 0, 0, 0 });
            MaximumEdgeLength.MinimumValue = new decimal(new[] { 0, 0, 0, 0 });
            MaximumEdgeLength.Name = "MaximumEdgeLength";
            MaximumEdgeLength.Prefix = "Max Edge-Length";
            MaximumEdgeLength.Radix = 5;
            MaximumEdgeLength.ShowTextInputOnDoubleClick = true;
            MaximumEdgeLength.ShowTextInputOnKeyDown = true;
            MaximumEdgeLength.Size = new Size(236, 20);
            MaximumEdgeLength.Suffix = null;
            MaximumEdgeLength.TabIndex = 2;
            ToolTip.SetToolTip(MaximumEdgeLength, "Maximum allowed edge length for mesh faces");
            MaximumEdgeLength.Value = new decimal(new[] { 0, 0, 0, 131072 });
            RefineGrid = new CheckBox();
            RefineGrid.Text = "Refine Base-Grid";
            RefineGrid.ToolTip = "When checked, the base sampling grid will be sub-divided based on the settings be low";
            MinimumEdgeLength = new GH_DigitScroller();
            MinimumEdgeLength.AllowRadixDrag = false;
            MinimumEdgeLength.AllowTextInput = true;
            MinimumEdgeLength.DecimalPlaces = 2;
            MinimumEdgeLength.DigitAlign = GH_DigitAlign.Right;
            MinimumEdgeLength.Digits = 7;
            MinimumEdgeLength.Dock = DockStyle.Fill;
            MinimumEdgeLength.Location = new Point(0, 23);
            MinimumEdgeLength.Margin = new System.Windows.Forms.Padding(0, 1, 0, 1);
            MinimumEdgeLength.MaximumValue = new decimal(new[] { 10000000, 0, 0, 0 });
            MinimumEdgeLength.MinimumValue = new decimal(new[] { 0, 0, 0, 0 });
            MinimumEdgeLength.Name = "MinimumEdgeLength";
            MinimumEdgeLength.Prefix = "Min Edge-Length";
            MinimumEdgeLength.Radix = 5;
            MinimumEdgeLength.ShowTextInputOnDoubleClick = true;
            MinimumEdgeLength.ShowTextInputOnKeyDown = true;
            MinimumEdgeLength.Size = new Size(236, 20);
            MinimumEdgeLength.Suffix = null;
            MinimumEdgeLength.TabIndex = 1;
            ToolTip.SetToolTip(MinimumEdgeLength, "Minimum allowed edge length for mesh faces");
            MinimumEdgeLength.Value = new decimal(new[] { 0, 0, 0, 131072 });
            GridGroup = new GroupBox();
            GridGroup.Padding = new Padding(5);
            GridGroup.Text = "Base Sampling Grid";
            GridAspectRatio = new GH_DigitScroller();
            GridAspectRatio.AllowRadixDrag = false;
            GridAspectRatio.AllowTextInput = true;
            GridAspectRatio.DecimalPlaces = 3;
            GridAspectRatio.DigitAlign = GH_DigitAlign.Right;
            GridAspectRatio.Digits = 6;
            GridAspectRatio.Dock = DockStyle.Fill;
            GridAspectRatio.Location = new Point(0, 99);
            GridAspectRatio.Margin = new System.Windows.Forms.Padding(0, 1, 0, 1);
            GridAspectRatio.MaximumValue = new decimal(new[] { 10, 0, 0, 0 });
            GridAspectRatio.MinimumValue = new decimal(new[] { 0, 0, 0, 0 });
            GridAspectRatio.Name = "GridAspectRatio";
            GridAspectRatio.Prefix = "Aspect";
            GridAspectRatio.Radix = 3;
            GridAspectRatio.ShowTextInputOnDoubleClick = true;
            GridAspectRatio.ShowTextInputOnKeyDown = true;
            GridAspectRatio.Size = new Size(236, 20);
            GridAspectRatio.Suffix = "Δ";
            GridAspectRatio.TabIndex = 6;
            ToolTip.SetToolTip(GridAspectRatio, "The maximum allowed aspect ratio of sampling quads");
            GridAspectRatio.Value = new decimal(new[] { 10000, 0, 0, 196608 });
            GridAngle = new GH_DigitScroller();
            GridAngle.AllowRadixDrag = false;
            GridAngle.AllowTextInput = true;
            GridAngle.DecimalPlaces = 3;
            GridAngle.DigitAlign = GH_DigitAlign.Right;
            GridAngle.Digits = 6;
            GridAngle.Dock = DockStyle.Fill;
            GridAngle.Location = new Point(0, 77);
            GridAngle.Margin = new System.Windows.Forms.Padding(0, 1, 0, 1);
            GridAngle.MaximumValue = new decimal(new[] { 90, 0, 0, 0 });
            GridAngle.MinimumValue = new decimal(new[] { 0, 0, 0, 0 });
            GridAngle.Name = "GridAngle";
            GridAngle.Prefix = "Angle";
            GridAngle.Radix = 3;
            GridAngle.ShowTextInputOnDoubleClick = true;
            GridAngle.ShowTextInputOnKeyDown = true;
            GridAngle.Size = new Size(236, 20);
            GridAngle.Suffix = "°";
            GridAngle.TabIndex = 5;
            ToolTip.SetToolTip(GridAngle, "The maximum allowed angle (in degrees) between the surface normal and the sampling quad");
            GridAngle.Value = new decimal(new[] { 45000, 0, 0, 196608 });
            GridAmplification = new GH_DigitScroller();
            GridAmplification.AllowRadixDrag = false;
            GridAmplification.AllowTextInput = true;
            GridAmplification.DecimalPlaces = 3;
            GridAmplification.DigitAlign = GH_DigitAlign.Right;
            GridAmplification.Digits = 6;
            GridAmplification.Dock = DockStyle.Fill;
            GridAmplification.Location = new Point(0, 45);
            GridAmplification.Margin = new System.Windows.Forms.Padding(0, 1, 0, 1);
            GridAmplification.MaximumValue = new decimal(new[] { 1000, 0, 0, 0 });
            GridAmplification.MinimumValue = new decimal(new[] { 0, 0, 0, 0 });
            GridAmplification.Name = "GridAmplification";
            GridAmplification.Prefix = "Amplify";
            GridAmplification.Radix = 3;
            GridAmplification.ShowTextInputOnDoubleClick = true;
            GridAmplification.ShowTextInputOnKeyDown = true;
            GridAmplification.Size = new Size(236, 20);
            GridAmplification.Suffix = "×";
            GridAmplification.TabIndex = 4;
            ToolTip.SetToolTip(GridAmplification, "Sampling grid quad count amplification factor");
            GridAmplification.Value = new decimal(new[] { 1000, 0, 0, 196608 });
            MaximumGridCount = new GH_DigitScroller();
            MaximumGridCount.AllowRadixDrag = false;
            MaximumGridCount.AllowTextInput = true;
            MaximumGridCount.DecimalPlaces = 0;
            MaximumGridCount.DigitAlign = GH_DigitAlign.Right;
            MaximumGridCount.Digits = 7;
            MaximumGridCount.Dock = DockStyle.Fill;
            MaximumGridCount.Location = new Point(0, 23);
            MaximumGridCount.Margin = new System.Windows.Forms.Padding(0, 1, 0, 1);
            MaximumGridCount.MaximumValue = new decimal(new[] { 100000, 0, 0, 0 });
            MaximumGridCount.MinimumValue = new decimal(new[] { 0, 0, 0, 0 });
            MaximumGridCount.Name = "MaximumGridCount";
            MaximumGridCount.Prefix = "Maximum";
            MaximumGridCount.Radix = -1;
            MaximumGridCount.ShowTextInputOnDoubleClick = true;
            MaximumGridCount.ShowTextInputOnKeyDown = true;
            MaximumGridCount.Size = new Size(236, 20);
            MaximumGridCount.Suffix = null;
            MaximumGridCount.TabIndex = 2;
            ToolTip.SetToolTip(MaximumGridCount, "Maximum number of grid quads in the initial sampling grid");
            MaximumGridCount.Value = new decimal(new[] { 100, 0, 0, 0 });
            MinimumGridCount = new GH_DigitScroller();
            MinimumGridCount.AllowRadixDrag = false;
            MinimumGridCount.AllowTextInput = true;
            MinimumGridCount.DecimalPlaces = 0;
            MinimumGridCount.DigitAlign = GH_DigitAlign.Right;
            MinimumGridCount.Digits = 7;
            MinimumGridCount.Dock = DockStyle.Fill;
            MinimumGridCount.Location = new Point(0, 1);
            MinimumGridCount.Margin = new System.Windows.Forms.Padding(0, 1, 0, 1);
            MinimumGridCount.MaximumValue = new decimal(new[] { 100000, 0, 0, 0 });
            MinimumGridCount.MinimumValue = new decimal(new[] { 0, 0, 0, 0 });
            MinimumGridCount.Name = "MinimumGridCount";
            MinimumGridCount.Prefix = "Minimum";
            MinimumGridCount.Radix = -1;
            MinimumGridCount.ShowTextInputOnDoubleClick = true;
            MinimumGridCount.ShowTextInputOnKeyDown = true;
            MinimumGridCount.Size = new Size(236, 20);
            MinimumGridCount.Suffix = null;
            MinimumGridCount.TabIndex = 1;
            ToolTip.SetToolTip(MinimumGridCount, "Minimum number of grid quads in the initial sampling grid");
            MinimumGridCount.Value = new decimal(new[] { 0, 0, 0, 0 });
            GH_HorizontalSeparator1 = new GH_HorizontalSeparator();
            GH_HorizontalSeparator1.DisplayMode = GH_SeparatorDisplay.EtchedFading;
            GH_HorizontalSeparator1.Dock = DockStyle.Fill;
            GH_HorizontalSeparator1.Location = new Point(0, 66);
            GH_HorizontalSeparator1.Margin = new System.Windows.Forms.Padding(0);
            GH_HorizontalSeparator1.Name = "GH_HorizontalSeparator1";
            GH_HorizontalSeparator1.Size = new Size(236, 10);
            GH_HorizontalSeparator1.TabIndex = 3;
            GridGroup.Content = new StackLayout
            {
              HorizontalContentAlignment = HorizontalAlignment.Stretch,
              Spacing = 2,
              Items =
              {
                new StackLayoutItem(EtoExtensions.ToEto(MinimumGridCount)),
                new StackLayoutItem(EtoExtensions.ToEto(MaximumGridCount)),
                new StackLayoutItem(EtoExtensions.ToEto(GridAmplification)),
                new StackLayoutItem(EtoExtensions.ToEto(GH_HorizontalSeparator1)),
                new StackLayoutItem(EtoExtensions.ToEto(GridAngle)),
                new StackLayoutItem(EtoExtensions.ToEto(GridAspectRatio))
              }
            };
            RefinementGroup.Content = new StackLayout
            {
              HorizontalContentAlignment = HorizontalAlignment.Stretch,
              Spacing = 2,
              Items =
              {
                new StackLayoutItem(RefineGrid),
                new StackLayoutItem(EtoExtensions.ToEto(MinimumEdgeLength)),
                new StackLayoutItem(EtoExtensions.ToEto(MaximumEdgeLength)),
                new StackLayoutItem(EtoExtensions.ToEto(GH_HorizontalSeparator2)),
                new StackLayoutItem(EtoExtensions.ToEto(Tolerance)),
                new StackLayoutItem(EtoExtensions.ToEto(RelativeTolerance)),
                new StackLayoutItem(EtoExtensions.ToEto(RefineAngle))
              }
            };
            PostProcessGroup.Content = new StackLayout
            {
              HorizontalContentAlignment = HorizontalAlignment.Stretch,
              Spacing = 2,
              Items =
              {
                new StackLayoutItem(SimplePlanes),
                new StackLayoutItem(JaggedSeams)
              }
            };
            Content = new StackLayout
            {
              HorizontalContentAlignment = HorizontalAlignment.Stretch,
              Spacing = 2,
              Items =
              {
                new StackLayoutItem(GridGroup),
                new StackLayoutItem(RefinementGroup),
                new StackLayoutItem(PostProcessGroup)
              }
            };
        }

        /// <summary>
        /// Every wrapper property below follows this pattern: detach the handler from the old
        /// control, store the new one, then attach to it. Replacing a control therefore leaves no
        /// stale subscription, and reassigning the same control does not double the handler.
        /// </summary>
        internal GH_DigitScroller MinimumGridCount
        {
            get
            {
                return withEventsField_MinimumGridCount;
            }
            set
            {
                if (withEventsField_MinimumGridCount != null)
                {
                    withEventsField_MinimumGridCount.ValueChanged -= MinimumGridCount_ValueChanged;
                }
                withEventsField_MinimumGridCount = value;
                if (withEventsField_MinimumGridCount != null)
                {
                    withEventsField_MinimumGridCount.ValueChanged += MinimumGridCount_ValueChanged;
                }
            }
        }
        internal GH_DigitScroller MaximumGridCount
        {
            get
            {
                return withEventsField_MaximumGridCount;
            }
            set
            {
                if (withEventsField_MaximumGridCount != null)
                {
                    withEventsField_MaximumGridCount.ValueChanged -= MaximumGridCount_ValueChanged;
                }
                withEventsField_MaximumGridCount = value;
                if (withEventsField_MaximumGridCount != null)
                {
                    withEventsField_MaximumGridCount.ValueChanged += MaximumGridCount_ValueChanged;
                }
            }
        }
        /// <summary>
        /// Checkboxes subscribe to CheckedChanged instead of ValueChanged, but otherwise use the
        /// same detach, store and attach sequence.
        /// </summary>
        internal CheckBox RefineGrid
        {
            get
            {
                return withEventsField_RefineGrid;
            }
            set
            {
                if (withEventsField_RefineGrid != null)
                {
                    withEventsField_RefineGrid.CheckedChanged -= RefineGrid_CheckedChanged;
                }
                withEventsField_RefineGrid = value;
                if (withEventsField_RefineGrid != null)
                {
                    withEventsField_RefineGrid.CheckedChanged += RefineGrid_CheckedChanged;
                }
            }
        }
        internal GH_DigitScroller MinimumEdgeLength
        {
            get
            {
                return withEventsField_MinimumEdgeLength;
            }
            set
            {
                if (withEventsField_MinimumEdgeLength != null)
                {
                    withEventsField_MinimumEdgeLength.ValueChanged -= MinimumEdgeLength_ValueChanged;
                }
                withEventsField_MinimumEdgeLength = value;
                if (withEventsField_MinimumEdgeLength != null)
                {
                    withEventsField_MinimumEdgeLength.ValueChanged += MinimumEdgeLength_ValueChanged;
                }
            }
        }
        internal GH_DigitScroller MaximumEdgeLength
        {
            get
            {
                return withEventsField_MaximumEdgeLength;
            }
            set
            {
                if (withEventsField_MaximumEdgeLength != null)
                {
                    withEventsField_MaximumEdgeLength.ValueChanged -= MaximumEdgeLength_ValueChanged;
                }
                withEventsField_MaximumEdgeLength = value;
                if (withEventsField_MaximumEdgeLength != null)
                {
                    withEventsField_MaximumEdgeLength.ValueChanged += MaximumEdgeLength_ValueChanged;
                }
            }
        }
        internal GH_DigitScroller GridAmplification
        {
            get
            {
                return withEventsField_GridAmplification;
            }
            set
            {
                if (withEventsField_GridAmplification != null)
                {
                    withEventsField_GridAmplification.ValueChanged -= GridAmplification_ValueChanged;
                }
                withEventsField_GridAmplification = value;
                if (withEventsField_GridAmplification != null)
                {
                    withEventsField_GridAmplification.ValueChanged += GridAmplification_ValueChanged;
                }
            }
        }
        internal GH_DigitScroller GridAngle
        {
            get
            {
                return withEventsField_GridAngle;
            }
            set
            {
                if (withEventsField_GridAngle != null)
                {
                    withEventsField_GridAngle.ValueChanged -= GridAngle_ValueChanged;
                }
                withEventsField_GridAngle = value;
                if (withEventsField_GridAngle != null)
                {
                    withEventsField_GridAngle.ValueChanged += GridAngle_ValueChanged;
                }
            }
        }
        internal GH_DigitScroller GridAspectRatio
        {
            get
            {
                return withEventsField_GridAspectRatio;
            }
            set
            {
                if (withEventsField_GridAspectRatio != null)
                {
                    withEventsField_GridAspectRatio.ValueChanged -= GridAspectRatio_ValueChanged;
                }
                withEventsField_GridAspectRatio = value;
                if (withEventsField_GridAspectRatio != null)
                {
                    withEventsField_GridAspectRatio.ValueChanged += GridAspectRatio_ValueChanged;
                }
            }
        }
        internal GH_DigitScroller Tolerance
        {
            get
            {
                return withEventsField_Tolerance;
            }
            set
            {
                if (withEventsField_Tolerance != null)
                {
                    withEventsField_Tolerance.ValueChanged -= Tolerance_ValueChanged;
                }
                withEventsField_Tolerance = value;
                if (withEventsField_Tolerance != null)
                {
                    withEventsField_Tolerance.ValueChanged += Tolerance_ValueChanged;
                }
            }
        }
        internal GH_DigitScroller RelativeTolerance
        {
            get
            {
                return withEventsField_RelativeTolerance;
            }
            set
            {
                if (withEventsField_RelativeTolerance != null)
                {
                    withEventsField_RelativeTolerance.ValueChanged -= RelativeTolerance_ValueChanged;
                }
                withEventsField_RelativeTolerance = value;
                if (withEventsField_RelativeTolerance != null)
                {
                    withEventsField_RelativeTolerance.ValueChanged += RelativeTolerance_ValueChanged;
                }
            }
        }
        /// <summary>
        /// Shown with the prefix "Tolerance (angle)", yet it is bound to
        /// MeshingParameters.RefineAngle through RefineAngle_ValueChanged.
        /// </summary>
        internal GH_DigitScroller RefineAngle
        {
            get
            {
                return withEventsField_RefineAngle;
            }
            set
            {
                if (withEventsField_RefineAngle != null)
                {
                    withEventsField_RefineAngle.ValueChanged -= RefineAngle_ValueChanged;
                }
                withEventsField_RefineAngle = value;
                if (withEventsField_RefineAngle != null)
                {
                    withEventsField_RefineAngle.ValueChanged += RefineAngle_ValueChanged;
                }
            }
        }
        internal CheckBox SimplePlanes
        {
            get
            {
                return withEventsField_SimplePlanes;
            }
            set
            {
                if (withEventsField_SimplePlanes != null)
                {
                    withEventsField_SimplePlanes.CheckedChanged -= SimplePlanes_CheckedChanged;
                }
                withEventsField_SimplePlanes = value;
                if (withEventsField_SimplePlanes != null)
                {
                    withEventsField_SimplePlanes.CheckedChanged += SimplePlanes_CheckedChanged;
                }
            }
        }
        internal CheckBox JaggedSeams
        {
            get
            {
                return withEventsField_JaggedSeams;
            }
            set
            {
                if (withEventsField_JaggedSeams != null)
                {
                    withEventsField_JaggedSeams.CheckedChanged -= JaggedSeams_CheckedChanged;
                }
                withEventsField_JaggedSeams = value;
                if (withEventsField_JaggedSeams != null)
                {
                    withEventsField_JaggedSeams.CheckedChanged += JaggedSeams_CheckedChanged;
                }
            }
        }
        /// <summary>
        /// Hides the inherited ToolTip member so that ToolTip.SetToolTip calls use a WinForms
        /// ToolTip provider for the scrollers; the checkboxes instead set their own ToolTip text
        /// directly.
        /// </summary>
        private new System.Windows.Forms.ToolTip ToolTip;
        internal GroupBox GridGroup;
        /// <summary>
        /// Backing fields of the wrapper properties. Assign through the properties, because writing
        /// a field directly skips the handler wiring.
        /// </summary>
        GH_DigitScroller withEventsField_MinimumGridCount;

        GH_DigitScroller withEventsField_MaximumGridCount;

        internal GroupBox RefinementGroup;
        CheckBox withEventsField_RefineGrid;

        GH_DigitScroller withEventsField_MinimumEdgeLength;

        GH_DigitScroller withEventsField_MaximumEdgeLength;

        /// <summary>
        /// Visual dividers inside GridGroup and RefinementGroup; they have no handlers and play no
        /// part in the parameters.
        /// </summary>
        internal GH_HorizontalSeparator GH_HorizontalSeparator1;
        GH_DigitScroller withEventsField_GridAmplification;
        GH_DigitScroller withEventsField_GridAngle;
        internal GH_HorizontalSeparator GH_HorizontalSeparator2;
        GH_DigitScroller withEventsField_GridAspectRatio;
        GH_DigitScroller withEventsField_Tolerance;
        GH_DigitScroller withEventsField_RelativeTolerance;
        GH_DigitScroller withEventsField_RefineAngle;
        /// <summary>
        /// Holds the two post-process checkboxes, SimplePlanes and JaggedSeams, which are placed
        /// after the grid and refinement groups.
        /// </summary>
        internal GroupBox PostProcessGroup;
        CheckBox withEventsField_SimplePlanes;


        CheckBox withEventsField_JaggedSeams;
        #endregion
    }
}
