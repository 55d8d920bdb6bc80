/*
 * Grasshopper component that expresses a point in the axis system of a plane, returning its
 * coordinates along the plane's X, Y and Z axes. The in-plane pair comes from ClosestParameter,
 * which projects the point onto the plane. The third value is the signed distance from the plane
 * along its normal. With the default WorldXY plane, the outputs equal the point's world
 * coordinates.
 */
using System;
using Grasshopper.Kernel;
using Rhino.Geometry;

namespace VectorComponents.PointComponents
{
    public class Component_PlaneCoordinates : GH_Component
    {
        #region Public constructors

        public Component_PlaneCoordinates() : base
        (
            "Plane Coordinates",
            "PlCoord",
            "Get the coordinates of a point in a plane axis system.",
            "Vector",
            "Plane"
        )
        { }

        #endregion Public constructors

        #region Event handlers

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddPointParameter("Point", "P",
                "Input point",
                GH_ParamAccess.item
                );

            // WorldXY is used when the System input is left unconnected.
            pManager.AddPlaneParameter("System", "S",
                "Local coordinate system",
                GH_ParamAccess.item, Plane.WorldXY
                );
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddNumberParameter("X coordinate", "X",
                "Point {x} coordinate",
                GH_ParamAccess.item
                );

            pManager.AddNumberParameter("Y coordinate", "Y",
                "Point {y} coordinate",
                GH_ParamAccess.item
                );

            pManager.AddNumberParameter("Z coordinate", "Z",
                "Point {z} coordinate",
                GH_ParamAccess.item
                );
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Point3d pointPosition = Point3d.Unset;
            Plane systemPlane = Plane.WorldXY;

            if (! DA.GetData(0, ref pointPosition)) { return; }
            if (! DA.GetData(1, ref systemPlane)) { return; }
            if (! pointPosition.IsValid) { return; }
            // An invalid plane stops the solve, so no projection is attempted on it.
            if (! systemPlane.IsValid) { return; }

            double uParam = 0.0;
            double vParam = 0.0;
            double wParam = 0.0;

            // For a plane at origin (1,1,0) with world axes and point (4,5,-2), projection gives
            // u=3 and v=4.
            systemPlane.ClosestParameter(pointPosition, out uParam, out vParam);
            // Plane.DistanceTo is signed, so points below the plane along its Z axis give negative
            // values; the example above yields -2.
            wParam = systemPlane.DistanceTo(pointPosition);

            DA.SetData(0, uParam);
            DA.SetData(1, vParam);
            DA.SetData(2, wParam);
        }
        #endregion Event handlers

        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.tertiary | GH_Exposure.obscure; }
        }

        protected override System.Drawing.Bitmap Icon
        {
            get { return Resources.PlaneCoordinates_24x24; }
        }

        public override Guid ComponentGuid
        {
            get { return new Guid("{5F127FA4-CA61-418E-BB2D-E3739D900F1F}"); }
        }
    }
}
