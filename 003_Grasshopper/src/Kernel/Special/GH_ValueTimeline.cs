/*
 * Hosts a component whose first input is a value domain and whose added inputs are interval
 * domains, each paired with a number output at the same index. The variable-parameter methods keep
 * the output count equal to the input count and copy the input nicknames onto the outputs.
 * SolveInstance writes a new, empty number tree to the output of each input whose tree it can
 * read. The nested ValueCurve holds grip points and lazily builds a linear, sine-blended or
 * interpolated curve through them, which ValueAt samples at a parameter between 0 and 1.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Grasshopper.Kernel.Special;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Data;

namespace Grasshopper.Kernel.Special
{
    /// <summary>
    /// Defines a special component that can hold a timeline.
    /// </summary>
    public class GH_ValueTimeline : GH_Component, IGH_VariableParameterComponent
    {
        /// <summary>
        /// Defines segment type for timeline.
        /// </summary>
        internal enum SegmentType
        {
            /// <summary>
            /// Linear segments.
            /// </summary>
            Linear,

            /// <summary>
            /// Sine segments.
            /// </summary>
            Sine,

            /// <summary>
            /// Interpolated Nurbs curve.
            /// </summary>
            Nurbs
        }

        /// <summary>
        /// Grips are 2D points in a unit square, with X as the time parameter and Y as the value.
        /// The curve built from them is cached until the segment type changes.
        /// </summary>
        internal class ValueCurve
        {
            private SegmentType m_type;
            private Rhino.Geometry.Curve m_curve;
            /// <summary>
            /// The default constructor seeds a straight ramp from (0,0) to (1,1).
            /// </summary>
            private List<Rhino.Geometry.Point2d> m_grips = new List<Rhino.Geometry.Point2d>();

            /// <summary>
            /// Initializes a new instance of the <see cref="ValueCurve"/> class.
            /// </summary>
            public ValueCurve()
            {
                m_grips.Add(new Rhino.Geometry.Point2d(0.0, 0.0));
                m_grips.Add(new Rhino.Geometry.Point2d(1.0, 1.0));
            }

            /// <summary>
            /// Initializes a new instance of the <see cref="ValueCurve"/> class.
            /// </summary>
            /// <param name="other"></param>
            public ValueCurve(ValueCurve other)
            {
                // Point2d is a struct, so the grips are copied by value, and the curve is
                // duplicated so the two instances never dispose a shared curve.
                m_grips.AddRange(other.m_grips);
                m_type = other.m_type;
                if (other.m_curve != null)
                {
                    m_curve = other.m_curve.DuplicateCurve();
                }
            }

            /// <summary>
            /// Gets and sets the operational type of the curve
            /// between the state points.
            /// </summary>
            public SegmentType Type
            {
                get
                {
                    return m_type;
                }
                set
                {
                    // Assigning the same type keeps the cached curve instead of rebuilding it.
                    if (m_type == value)
                    {
                        return;
                    }
                    m_type = value;
                    if (m_curve != null)
                    {
                        // Disposing the cache forces the Curve getter to rebuild it with the new
                        // segment type on the next access.
                        m_curve.Dispose();
                        m_curve = null;
                    }
                }
            }

            /// <summary>
            /// Gets the curve object that defines the profile.
            /// </summary>
            public Rhino.Geometry.Curve Curve
            {
                get
                {
                    if (m_curve != null)
                    {
                        return m_curve;
                    }
                    // The curve is built lazily on first access and stays until the segment type
                    // changes. It is null when there are no grips.
                    m_curve = this.CreateCurve();
                    return m_curve;
                }
            }

            private Rhino.Geometry.Curve CreateCurve()
            {
                if (m_grips.Count == 0)
                {
                    return null;
                }
                // A single grip cannot define a segment, so the curve becomes a flat line across
                // the whole 0 to 1 range at that grip's height.
                if (m_grips.Count == 1)
                {
                    m_curve = new Rhino.Geometry.LineCurve(new Rhino.Geometry.Point2d(0.0, m_grips[0].Y), new Rhino.Geometry.Point2d(1.0, m_grips[0].Y));
                    return m_curve;
                }
                switch (m_type)
                {
                    case SegmentType.Linear:
                        // Linear: straight segments joining the grips in list order.
                        var list = new System.Collections.Generic.List<Rhino.Geometry.Point3d>();
                        foreach (var point2d in m_grips)
                        {
                            list.Add(new Rhino.Geometry.Point3d(point2d.X, point2d.Y, 0.0));
                        }
                        m_curve = new Rhino.Geometry.PolylineCurve(list);
                        break;
                    case SegmentType.Sine:
                        var polyCurve = new Rhino.Geometry.PolyCurve();
                        // Sine: one rational cubic per pair of neighbouring grips, appended end to
                        // end. For example, 3 grips give 2 segments.
                        for (int i = 0; i <= m_grips.Count - 2; i++)
                        {
                            var item = this.CreateSineSegment(m_grips[i], m_grips[i + 1]);
                            polyCurve.Append(item);
                        }
                        m_curve = polyCurve;
                        break;
                    case SegmentType.Nurbs:
                        var list2 = new System.Collections.Generic.List<Rhino.Geometry.Point3d>();
                        foreach (var point2d2 in m_grips)
                        {
                            list2.Add(new Rhino.Geometry.Point3d(point2d2.X, point2d2.Y, 0.0));
                        }
                        // Nurbs: a degree 3 curve interpolated through all grips with uniform
                        // knots.
                        m_curve = Rhino.Geometry.Curve.CreateInterpolatedCurve(list2, 3, Rhino.Geometry.CurveKnotStyle.Uniform);
                        break;
                }
                return m_curve;
            }

            private Rhino.Geometry.Curve CreateSineSegment(Rhino.Geometry.Point2d p0, Rhino.Geometry.Point2d p1)
            {
                var num = 0.566177;
                var nurbsCurve = new Rhino.Geometry.NurbsCurve(3, 4);
                nurbsCurve.Points.SetPoint(0, p0.X, p0.Y, 0.0, 1.0);
                // Both interior control points sit at the segment's middle X, the first at the
                // start height and the second at the end height. The curve therefore leaves p0 and
                // arrives at p1 with a horizontal tangent. Both interior points carry the same
                // fixed weight.
                nurbsCurve.Points.SetPoint(1, 0.5 * (p0.X + p1.X), p0.Y, 0.0, num);
                nurbsCurve.Points.SetPoint(2, 0.5 * (p0.X + p1.X), p1.Y, 0.0, num);
                nurbsCurve.Points.SetPoint(3, p1.X, p1.Y, 0.0, 1.0);
                return nurbsCurve;
            }


            /// <summary>
            /// Evalutes the timeline at a parameter between 0.0 and 1.0.
            /// </summary>
            /// <param name="t"></param>
            /// <returns></returns>
            public double ValueAt(double t)
            {
                if (m_grips.Count == 0)
                {
                    return 0.0;
                }
                // Parameters at or beyond the ends return the first or last grip's Y directly, so
                // the curve is not built for them.
                if (t <= 0.0)
                {
                    return m_grips[0].Y;
                }
                if (t >= 1.0)
                {
                    return m_grips[m_grips.Count - 1].Y;
                }
                var curve = this.Curve;
                if (curve == null)
                {
                    return 0.0;
                }
                // Moving the world YZ plane to X = t gives the vertical plane x = t. Intersecting
                // it with the profile gives the value at t. For example, with linear grips (0,0)
                // and (1,1), t = 0.3 hits (0.3, 0.3) and returns 0.3.
                var plane = Rhino.Geometry.Plane.WorldYZ;
                plane.OriginX = t;
                var curveIntersections = Rhino.Geometry.Intersect.Intersection.CurvePlane(curve, plane, 1E-06);
                if (curveIntersections == null)
                {
                    return 0.0;
                }
                if (curveIntersections.Count == 0)
                {
                    return 0.0;
                }
                // If the curve crosses the plane more than once, only the first intersection's Y
                // is used.
                return curveIntersections[0].PointA.Y;
            }
        }



        private double m_offset = 0.5;

        /// <summary>
        /// Initializes a new instance of the <see cref="GH_ValueTimeline"/> class.
        /// </summary>
        public GH_ValueTimeline()
          : base("Timeline", "Timeline", "A timeline of values", "Params", "Special")
        {
        }

        /// <summary>
        /// Gets the unique ID for this component.
        /// </summary>
        public override Guid ComponentGuid
        {
            get { return new Guid("{33EB59B9-5F81-4ef5-8C89-46E6E744522B}"); }
        }
        /// <summary>
        /// Gets the component Exposure within the GH user interface.
        /// </summary>
        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.hidden; }
        }

        /// <summary>
        /// Gets the icon for this component.
        /// </summary>
        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return base.Icon;
            }
        }



        /// <summary>
        /// Registers all the input parameters for this component.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Input 0 is a fixed value domain. It is skipped by the renaming loop in
            // VariableParameterMaintenance, but it still gets a matching output.
            pManager.AddIntervalParameter("A", "A", "Value domain for parameter", GH_ParamAccess.item, new Rhino.Geometry.Interval(0.0, 1.0));
        }
        /// <summary>
        /// Registers all the output parameters for this component.
        /// </summary>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            // Called when no outputs exist yet. RepairParameterMatching adds one number output for
            // the single input and then names it.
            VariableParameterMaintenance();
        }

        public bool CanInsertParameter(GH_ParameterSide side, int index)
        {
            // Outputs are never added directly, because each one is created alongside an input in
            // CreateParameter.
            if (side == GH_ParameterSide.Output) { return false; }
            return true;
        }

        public bool CanRemoveParameter(GH_ParameterSide side, int index)
        {
            if (side == GH_ParameterSide.Output) { return false; }
            // At least one input must always remain.
            if (Params.Input.Count < 2) { return false; }

            return true;
        }

        public IGH_Param CreateParameter(GH_ParameterSide side, int index)
        {
            var output = new Grasshopper.Kernel.Parameters.Param_Number();
            // The paired number output is registered at the same index as the new input, which
            // keeps input i and output i in step.
            Params.RegisterOutputParam(output, index);

            var input = new Grasshopper.Kernel.Parameters.Param_Interval();
            input.SetPersistentData(new Rhino.Geometry.Interval(0, 1));
            // An empty nickname makes VariableParameterMaintenance invent a letter for the new
            // input.
            input.NickName = string.Empty;
            return input;
        }

        public bool DestroyParameter(GH_ParameterSide side, int index)
        {
            // Removes the output at the same index as the input being removed, keeping the pairs
            // aligned.
            Params.UnregisterOutputParameter(Params.Output[index]);
            return true;
        }

        public void VariableParameterMaintenance()
        {
            // Starts at 1, so the first input keeps the name given in RegisterInputParams.
            for (int i = 1; i <= Params.Input.Count - 1; i++)
            {
                var p = Params.Input[i];

                if (p.NickName == string.Empty)
                {
                    // Picks a letter that no current input uses as its nickname.
                    p.NickName = GH_ComponentParamServer.InventUniqueNickname("ABCDEFGHIJKLMNOPQRSTUVWXYZ", Params.Input);
                }

                p.Name = string.Format("Domain {0}", p.NickName);
                p.Description = "Numeric domain for all values";
                p.Access = GH_ParamAccess.tree;
                p.Optional = true;
            }

            // Outputs must match inputs one for one before the naming loop below indexes
            // Params.Output with input indices.
            RepairParameterMatching();

            for (int i = 0; i <= Params.Input.Count - 1; i++)
            {
                var nickname = Params.Input[i].NickName;
                // Each output takes its name, nickname and description from the input at the same
                // index.
                Params.Output[i].Name = string.Format("Value {0}", nickname);
                Params.Output[i].NickName = nickname;
                Params.Output[i].Description = string.Format("Interpolated values for {0}", nickname);
            }
        }
        private void RepairParameterMatching()
        {
            // When the counts already match, returning here also ends the mutual call with
            // VariableParameterMaintenance.
            if (Params.Output.Count == Params.Input.Count)
            {
                return;
            }

            while (true)
            {
                if (Params.Output.Count == Params.Input.Count)
                {
                    break;
                }

                if (Params.Output.Count < Params.Input.Count)
                {
                    // New outputs are appended at the end, and surplus outputs are removed from
                    // the end, until the counts are equal.
                    Params.RegisterOutputParam(new Grasshopper.Kernel.Parameters.Param_Number());
                }
                else
                {
                    Params.UnregisterOutputParameter(Params.Output[Params.Output.Count - 1]);
                }
            }
            // Re-runs the naming after the count change. By now the counts are equal, so the
            // nested RepairParameterMatching call returns at once.
            VariableParameterMaintenance();
        }


        /// <summary>
        /// This is the method that actually does the work.
        /// </summary>
        /// <param name="DA">The DA object can be used to retrieve data from input parameters and 
        /// to store data in output parameters.</param>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            for (int i = 0; i <= Params.Input.Count - 1; i++)
            {

                GH_Structure<GH_Interval> domains = null;
                // Inputs whose tree cannot be read are skipped, so their output is left unset for
                // this solution.
                if (!DA.GetDataTree(i, out domains))
                {
                    continue;
                }

                var output = new GH_Structure<GH_Number>();
                // Each readable input gets a new, empty number tree on the output at the same
                // index.
                DA.SetDataTree(i, output);
            }
        }

    }
}
