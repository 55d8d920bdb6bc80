/*
 * Defines a hidden Grasshopper number parameter that carries a mutation range, paired with
 * floating attributes that drop the input grip so the parameter only offers output. The range
 * starts at 0 to 1 and is read and replaced through Range. Its right-click menu adds a Mutation
 * Range item whose click handler calls DisplaySettings.
 */
using System;

using GH_IO;
using GH_IO.Serialization;

using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Attributes;

using Eto.Forms;
using Eto.Drawing;

using Rhino;
using Rhino.Geometry;

namespace GalapagosComponents
{
    public class Galapagos_NumberCollectionAttributes : GH_FloatingParamAttributes
    {
        public Galapagos_NumberCollectionAttributes(Galapagos_NumberCollection param)
            : base(param) { }
        /// <summary>
        /// Returning false removes the input grip, so wires can leave this parameter but never feed
        /// into it.
        /// </summary>
        public override bool HasInputGrip
        {
            get { return false; }
        }
        protected override void PrepareForRender(Grasshopper.GUI.Canvas.GH_Canvas canvas)
        {
            base.PrepareForRender(canvas);
        }
    }

    public class Galapagos_NumberCollection : GH_Param<GH_Number>
    {
        #region Fields

        /// <summary>
        /// Default mutation range is 0 to 1.
        /// </summary>
        private Rhino.Geometry.Interval m_range = new Rhino.Geometry.Interval(0, 1);

        #endregion

        public Galapagos_NumberCollection()
            : base(new GH_InstanceDescription("Number Set", "NumSet", "A set of mutable numerics", "Params", "Special")) { }

        #region RenderAttribs

        public override void CreateAttributes()
        {
            // Assigning the custom attributes here is what hides the input grip on the canvas.
            m_attributes = new Galapagos_NumberCollectionAttributes(this);
        }

        #endregion

        #region Overridden basic properties

        public override GH_Exposure Exposure
        {
            get
            {
                // Hidden exposure keeps the parameter off the component toolbar.
                return GH_Exposure.hidden;
            }
        }

        public override Guid ComponentGuid
        {
            // This fixed id identifies the parameter type in saved files, so changing it stops
            // existing documents from finding it.
            get { return new Guid("{6D62DC91-25DC-415c-A3B3-03D0A39C575A}"); }
        }

        protected override System.Drawing.Bitmap Icon
        {
            get { return null; }
        }

        #endregion

        /// <summary>
        /// Range from which mutation can reach
        /// </summary>
        public Rhino.Geometry.Interval Range
        {
            get
            {
                return m_range;
            }
            set
            {
                // The value is stored as given, with no check that its minimum is below its
                // maximum.
                m_range = value;
            }
        }

        #region Menu_RightClick

        public override void AppendAdditionalMenuItems(System.Windows.Forms.ToolStripDropDown menu)
        {
            base.AppendAdditionalMenuItems(menu);
            // Separators above and below set the Mutation Range item apart from the base menu
            // items.
            Menu_AppendSeparator(menu);
            Menu_AppendItem(menu, "Mutation Range", Menu_RangeClicked);
            Menu_AppendSeparator(menu);
        }

        private void Menu_RangeClicked(Object sender, EventArgs e)
        {
            DisplaySettings();
        }

        public void DisplaySettings()
        {
        }

        #endregion
    }
}
