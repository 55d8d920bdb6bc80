/*
 * Extrudes a curve or brep profile in a straight line along an axis. The profile is first
 * re-oriented from its own plane onto a frame at the axis start, then extruded along the full axis
 * vector. SolveInstance tries four conversions in turn and passes curves to Extrude_Curve and
 * breps to Extrude_Face. Both of these methods fall back to AxisFrame when no valid axis plane is
 * supplied.
 */
using System;
using System.Drawing;

using Rhino.Geometry;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

namespace SurfaceComponents.SurfaceComponents
{
    public class Component_ExtrudeLinear : GH_Component
    {
        public Component_ExtrudeLinear()
          : base("Extrude Linear", "Extrude",
              "Extrude curves and surfaces along a straight path.",
              "Surface", "Freeform")
        {
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("Profile", "P", "Profile curve or surface", GH_ParamAccess.item);
            pManager.AddPlaneParameter("Orientation (P)", "Po", "Plane indicating orientation of profile shape",
                GH_ParamAccess.item, Plane.WorldXY);
            pManager.AddLineParameter("Axis", "A", "Extrusion axis", GH_ParamAccess.item);
            pManager.AddPlaneParameter("Orientation (A)", "Ao", "Optional orientational plane for the axis",
                GH_ParamAccess.item);

            // Only the axis plane is optional; when it is left empty, a frame is derived from the
            // axis line itself.
            pManager[3].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddBrepParameter("Extrusion", "E", "Extrusion result", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess iData)
        {
            IGH_GeometricGoo geometry=null;

            Plane prBase = Plane.Unset;
            Line axLine = Line.Unset;
            Plane axBase = Plane.Unset;

            if (!iData.GetData(0, ref geometry)) return;
            if (!iData.GetData(1, ref prBase)) return;
            if (!iData.GetData(2, ref axLine)) return;
            // The result is ignored. With no input, axBase stays Plane.Unset, whose IsValid is
            // false, and that sends both extrude methods to AxisFrame.
            iData.GetData(3, ref axBase);

            // An invalid plane or line ends the solve without any runtime message.
            if (!prBase.IsValid) return;
            if (!axLine.IsValid) return;

            Curve cCurve;
            Brep  bFace;

            // Each attempt clears its out variable first, and the first conversion that succeeds
            // returns. The order is primary curve, primary brep, secondary curve, then secondary
            // brep.
            cCurve = null;
            if ( GH_Convert.ToCurve_Primary(geometry, ref cCurve))
            {
                Brep bResult = Extrude_Curve(cCurve, prBase, axLine, axBase);

                if (bResult == null)
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Curve could not be extruded.");
                else
                    iData.SetData(0, bResult);

                return;
            }

            bFace = null;
            if (GH_Convert.ToBrep_Primary(geometry, ref bFace))
            {
                Brep bResult = Extrude_Face(bFace, prBase, axLine, axBase);

                if (bResult == null)
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Brep could not be extruded.");
                else
                    iData.SetData(0, bResult);

                return;
            }

            cCurve = null;
            if (GH_Convert.ToCurve_Secondary(geometry, ref cCurve))
            {
                Brep bResult = Extrude_Curve(cCurve, prBase, axLine, axBase);

                if (bResult == null)
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, geometry.TypeName + " could not be extruded.");
                else
                    iData.SetData(0, bResult);

                return;
            }

            bFace = null;
            if (GH_Convert.ToBrep_Secondary(geometry, ref bFace))
            {
                Brep bResult = Extrude_Face(bFace, prBase, axLine, axBase);

                if (bResult == null)
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, geometry.TypeName + " could not be extruded.");
                else
                    iData.SetData(0, bResult);

                return;
            }

            // Reached only when none of the four conversions succeeded.
            AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Cannot extrude " + geometry.TypeName + " geometry.");
        }

        /// <summary>
        /// Builds a frame at the axis start whose normal runs along the axis. For a non-vertical
        /// axis, the point one unit above the origin in world Z is projected into the plane, which
        /// gives a Y axis pointing as far upward as the plane allows; X is then Y crossed with the
        /// tangent. For example, an axis along world X gives X = world Y and Y = world Z. An axis
        /// with no X or Y component gets the world XY axes instead.
        /// </summary>
        static Plane AxisFrame(Line axis)
        {
          Plane frame = new Plane(axis.From, axis.UnitTangent);
          if (frame.ZAxis.X != 0 || frame.ZAxis.Y != 0)
          {
            double d1 = 0, d2 = 0;
            frame.ClosestParameter (frame.Origin + Vector3d.ZAxis, out d1, out d2);
            Vector3d vector = frame.PointAt (d1, d2) - frame.Origin;
            // Unitize fails on a zero-length vector, and in that case the frame keeps the axes the
            // Plane constructor chose.
            if (vector.Unitize ())
            {
              frame.YAxis = vector;
              frame.XAxis = Vector3d.CrossProduct (vector, axis.UnitTangent);
            }
          }
          else
            frame = new Plane(axis.From, Vector3d.XAxis, Vector3d.YAxis);
          return frame;
        }

        /// <summary>
        /// Works on a copy, so the caller's curve is never moved.
        /// </summary>
        public static Brep Extrude_Curve(Curve prCurve, Plane prBase, Line axLine, Plane axBase)
        {
            // Align with extrusion base and axis.
            Curve prLocal = prCurve.DuplicateCurve();

            if (!axBase.IsValid) axBase = AxisFrame(axLine);

            // Maps the profile from its own orientation plane onto the axis frame, so geometry at
            // prBase's origin ends up at the axis start.
            Transform profileTransform = Transform.PlaneToPlane(prBase, axBase);
            prLocal.Transform(profileTransform);

            // The full Direction vector is used, so the extrusion length equals the axis length.
            Surface body = Surface.CreateExtrusion(prLocal, axLine.Direction);

            if (body == null) return null;

            Brep bResult = body.ToBrep();
            // Kinked profiles become one face per smooth stretch.
            bResult.Faces.SplitKinkyFaces();

            return bResult;
        }

        public static Brep Extrude_Face(Brep prFace, Plane prBase, Line axLine, Plane axBase)
        {
            // Align with extrusion base and axis.
            Brep prLocal = prFace.DuplicateBrep();

            if (!axBase.IsValid) axBase = AxisFrame(axLine);

            Transform profileTransform = Transform.PlaneToPlane(prBase, axBase);
            prLocal.Transform(profileTransform);

            // Passes the moved copy and the full axis vector to Component_Extrude.ExtrudeBrep and
            // returns that result unchanged.
            return Component_Extrude.ExtrudeBrep(prLocal, axLine.Direction);
        }

        public override GH_Exposure Exposure { get { return GH_Exposure.tertiary | GH_Exposure.obscure; } }
        public override Guid ComponentGuid { get { return new Guid("{8EFD5EB9-A896-486e-9F98-D8D1A07A49F3}"); } }
        protected override System.Drawing.Bitmap Icon { get { return Resources.ExtrudeLinear_24x24; } }
    }
}
