/*
 * Grasshopper component that converts a point into polar angles and a radius relative to a plane.
 * Radius is the distance from the plane origin, and phi is the angle from the plane X axis to the
 * point's projection in the plane. Theta is a vertical angle whose reference depends on m_planeUp.
 * That mode is toggled from the context menu, shown as the component message, recorded for undo,
 * and stored by Write and Read.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using GH_IO.Serialization;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel;
using Rhino.Geometry;

namespace VectorComponents.PointComponents
{
    public class Component_PointPolarReverse: GH_Component
    {
        #region Private members

        /// <summary>
        /// True measures theta up from the plane's XY plane; false measures it down from the
        /// plane's Z axis.
        /// </summary>
        private bool m_planeUp = true;

        #endregion Private members

        #region Public constructors

        /// <summary>
        /// UpdateMessage runs here so a new instance shows its mode label before any file is read.
        /// </summary>
        public Component_PointPolarReverse() : base
        (
            "To Polar",
            "Polar",
            "Convert a 3D point to plane polar coordinates.",
            "Vector",
            "Point"
        )
        { UpdateMessage();}

        #endregion Public constructors

        #region Event handlers

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddPointParameter("Point", "P",
                "3D point to transcribe",
                GH_ParamAccess.item
                );

            pManager.AddPlaneParameter("System", "S",
                "Plane defining polar coordinate space",
                GH_ParamAccess.item, Plane.WorldXY);
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddNumberParameter("Phi", "P",
                "Planar angle in radians (counter-clockwise starting at the plane X-axis)",
                GH_ParamAccess.item
                );

            pManager.AddNumberParameter("Theta", "T",
                "Vertical angle in radians",
                GH_ParamAccess.item
                );

            pManager.AddNumberParameter("Radius", "R",
                "Distance from system origin to point",
                GH_ParamAccess.item
                );
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Point3d point = Point3d.Unset;
            Plane plane = Plane.Unset;

            if (! DA.GetData(0, ref point)) { return; }
            if (! DA.GetData(1, ref plane)) { return; }
            if (! point.IsValid)  { return; }
            if (! plane.IsValid)  { return; }

            var diff = point - plane.Origin;
            double radius = diff.Length;

            // A point at the origin has no direction, so all three outputs are set to zero instead
            // of computing angles.
            if (radius < 1.0e-32)
            {
                // Degenerate case where point is identical with origin.
                DA.SetData(0, 0.0);
                DA.SetData(1, 0.0);
                DA.SetData(2, 0.0);
            }
            else
            {
                // Compute spherical Z-angle.
                if (m_planeUp)
                {
                    // Radius was taken from diff before this, so unitizing only affects the angle
                    // input.
                    diff.Unitize();
                    // Subtracting from π/2 turns the angle from the Z axis into elevation above
                    // the XY plane; for point (0,2,0) on WorldXY it gives 0, while pole-down mode
                    // gives π/2.
                    DA.SetData(1, (0.5*Math.PI) - Vector3d.VectorAngle(plane.ZAxis, diff));
                }
                else
                {
                    DA.SetData(1, Vector3d.VectorAngle(plane.ZAxis, diff));
                }

                // Planar angle.
                var projected = plane.ClosestPoint(point);
                var proj_diff = projected - plane.Origin;

                // A point straight along the plane normal projects onto the origin, leaving no
                // direction for phi, which is set to 0.
                if (proj_diff.IsTiny(1.0e-32))
                    {
                        DA.SetData(0, 0.0);
                    }
                else
                    {
                        // Passing the plane measures the angle within it; for (0,2,0) on WorldXY,
                        // phi is π/2.
                        DA.SetData(0, Vector3d.VectorAngle(plane.XAxis, proj_diff, plane));
                    }
                    // Radius.
                    DA.SetData(2, radius);
            }
        }

        #endregion Event handlers

        #region IGH_Component Members

        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.secondary | GH_Exposure.obscure; }
        }

        protected override Bitmap Icon
        {
            get { return Resources.PolarPointReverse_24x24; }
        }

        public override Guid ComponentGuid
        {
            get { return new Guid("{61647BA2-31EB-4921-9632-DF81E3286F7D}"); }
        }

        #endregion IGH_Component Members

        protected override void AppendAdditionalComponentMenuItems(ToolStripDropDown menu)
        {
            // The check mark shows the pole-down state, the inverse of m_planeUp.
            ToolStripMenuItem item = Menu_AppendItem(menu, "Pole Down Angles", this.Menu_PoleDownClicked, true, m_planeUp == false);
            item.ToolTipText = "When checked, theta angles are measured from the" + Environment.NewLine + "system z-axis rather than the system XY plane";

        }

        private void Menu_PoleDownClicked(object sender, EventArgs e)
        {
            if (m_planeUp)
            {
                // The undo record is taken before the field changes so undo restores the previous
                // mode.
                RecordUndoEvent("Pole Down");
                m_planeUp = false;
            }
            else
            {
                RecordUndoEvent("Plane Up");
                m_planeUp = true;
            }
            UpdateMessage();
            // Expiring the solution recomputes theta in the new mode.
            this.ExpireSolution(true);
        }

        private void UpdateMessage()
        {
            if (m_planeUp)
            {
                Message = "Plane Up";
            }
            else
            {
                Message = "Pole Down";
            }
        }

        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            // Only the non-default pole-down mode is written; plane-up leaves no key.
            if (m_planeUp == false)
            {
                writer.SetBoolean("AnglePoleDown", true);
            }

            return base.Write(writer);
        }

        public override bool Read(GH_IO.Serialization.GH_IReader reader)
        {
            // Resetting to plane-up first means files without the key load in the default mode.
            m_planeUp = true;
            if (reader.ItemExists("AnglePoleDown"))
            {
                m_planeUp = !reader.GetBoolean("AnglePoleDown");
            }

            UpdateMessage();
            return base.Read(reader);
        }
    }
}
