/*
 * Grasshopper component that generates a seeded list of random integers, numbers or points between
 * two limits. A context-menu choice sets the Type property. Its setter records an undo event and
 * swaps the Min, Max and Values parameters for ones of the matching kind, keeping their settings
 * and wires. SolveInstance then reads the limits with that same type. The chosen type is saved as
 * an integer in Write and restored in Read. Count and Seed are always integer parameters and are
 * never swapped.
 */
using System;
using System.Collections.Generic;

using Grasshopper.Kernel;
using Rhino.Geometry;
using GH_IO.Serialization;

using Grasshopper.Kernel.Parameters;
using System.Windows.Forms;

namespace XformComponents
{
    /// <summary>
    /// Creates random variables of particular type.
    /// </summary>
    public class Component_RandomVariableTypes : GH_Component, IGH_VariableParameterComponent
    {
        // Type of random number.
        public enum RandomType
        {
            /// <summary>
            /// These numeric values are what Write stores and Read casts back, so renumbering them
            /// would change how saved files load.
            /// </summary>
            Integer = 0,
            Double = 1,
            Point = 2
        }

        /// <summary>
        /// Must match the kind of parameters currently registered at input 0, input 1 and output 0,
        /// since SolveInstance reads the limits as this type.
        /// </summary>
        private RandomType _type = RandomType.Integer;

        /// <summary>
        /// Random between ranges
        /// </summary>
        public Component_RandomVariableTypes()
            : base("RandomEx", "RndEx", "Generate random data between extremes.", "Sets", "Sequence")
        {
            // Sets the initial "Integer" message to match the integer parameters registered by
            // default.
            UpdateMessage();
        }

        public override Guid ComponentGuid { get { return new Guid("{A12DDDBF-BB49-4EF4-AEB8-5653BC882CBD}"); } }
        public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Registered as integer parameters to match the default Integer type. The Type setter
            // replaces Min and Max when the type changes.
            pManager.AddIntegerParameter("Min", "L0", "Lower limit", GH_ParamAccess.item, 0);
            pManager.AddIntegerParameter("Max", "L1", "Upper limit", GH_ParamAccess.item, 100);
            pManager.AddIntegerParameter("Count", "N", "Number of values to generate", GH_ParamAccess.item, 10);
            pManager.AddIntegerParameter("Seed", "S", "Random Seed", GH_ParamAccess.item, 0);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddIntegerParameter("Values", "V", "Random values", GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            int n = 0;
            int seed = 0;

            if (!DA.GetData(2, ref n)) return;
            if (!DA.GetData(3, ref seed)) return;
            // A count of zero or less produces no output at all.
            if (n <= 0) return;
            // The same seed and the same limits always give the same sequence.
            var rnd = new Random(seed);

            switch (Type)
            {
                case RandomType.Integer:
                    int L0 = 0;
                    int L1 = 0;
                    if (!DA.GetData(0, ref L0)) return;
                    if (!DA.GetData(1, ref L1)) return;

                    var list = new List<int>(n);
                    for (var i = 0; i < n; i++)
                        list.Add(rnd.Next(L0, L1));
                    DA.SetDataList(0, list);
                    break;

                case RandomType.Double:
                    double dL0 = 0, dL1 = 0;
                    if (!DA.GetData(0, ref dL0)) return;
                    if (!DA.GetData(1, ref dL1)) return;

                    var dlist = new List<double>(n);
                    for (var i = 0; i < n; i++)
                        dlist.Add(dL0 + rnd.NextDouble() * (dL1 - dL0));
                    DA.SetDataList(0, dlist);
                    break;

                case RandomType.Point:
                    Point3d p0 = Point3d.Origin, p1 = Point3d.Origin;
                    if (!DA.GetData(0, ref p0)) return;
                    if (!DA.GetData(1, ref p1)) return;

                    var plist = new List<Point3d>(n);
                    double diffx = p1.X - p0.X;
                    double diffy = p1.Y - p0.Y;
                    double diffz = p1.Z - p0.Z;
                    for (var i = 0; i < n; i++)
                    {
                        // Each coordinate is drawn separately, so the points fill the axis-aligned
                        // box spanned by p0 and p1. For example, p0 (0,0,0) and p1 (10,2,0) give x
                        // in [0,10), y in [0,2) and z always 0.
                        double xpos = p0.X + rnd.NextDouble() * diffx;
                        double ypos = p0.Y + rnd.NextDouble() * diffy;
                        double zpos = p0.Z + rnd.NextDouble() * diffz;
                        plist.Add(new Point3d(xpos, ypos, zpos));
                    }
                    DA.SetDataList(0, plist);
                    break;
            }
        }

        protected override void AppendAdditionalComponentMenuItems(ToolStripDropDown menu)
        {
            // The last argument puts a check mark on the entry for the current type.
            Menu_AppendItem(menu, "Integers", IntegerClicked, true, Type == RandomType.Integer);
            Menu_AppendItem(menu, "Numbers", NumberClicked, true, Type == RandomType.Double);
            Menu_AppendItem(menu, "Points", PointClicked, true, Type == RandomType.Point);
        }

        void IntegerClicked(object sender, EventArgs e)
        {
            Type = RandomType.Integer;
            // Setting Type only expires without recomputing, so the click handler forces a new
            // solution with ExpireSolution(true).
            ExpireSolution(true);
        }
        void NumberClicked(object sender, EventArgs e)
        {
            Type = RandomType.Double;
            ExpireSolution(true);
        }
        void PointClicked(object sender, EventArgs e)
        {
            Type = RandomType.Point;
            ExpireSolution(true);
        }

        /// <summary>
        /// Get and set the type.
        /// </summary>
        public RandomType Type
        {
            get { return _type; }
            set
            {
                // Choosing the current type again does nothing, so no undo record or parameter
                // swap happens.
                if (_type == value)
                    return;

                // Recorded before the field and parameters change, so an undo can return to the
                // previous state.
                RecordUndoEvent("Type change");
                _type = value;
                switch (_type)
                {
                    case RandomType.Integer:
                        SwapParameters<Param_Integer>();
                        break;
                    case RandomType.Double:
                        SwapParameters<Param_Number>();
                        break;
                    case RandomType.Point:
                        SwapParameters<Param_Point>();
                        break;
                    default:
                        break;
                }
                UpdateMessage();
                // Marks the solution stale without recomputing. The menu handlers trigger the
                // recompute.
                ExpireSolution(false);
            }
        }

        private void UpdateMessage()
        {
            switch (_type)
            {
                case RandomType.Integer:
                    Message = "Integer";
                    break;
                case RandomType.Double:
                    Message = "Number";
                    break;
                case RandomType.Point:
                    Message = "Point";
                    break;
                default:
                    Message = "unknown";
                    break;
            }
        }

        /// <summary>
        /// Replaces input 0, input 1 and output 0 with new parameters of type T at the same
        /// indices. Settings and connections are copied first, so names, access and wiring carry
        /// over to the new kind.
        /// </summary>
        private void SwapParameters<T>() where T : IGH_Param, new()
        {
            var p0 = new T();
            var p1 = new T();
            var p2 = new T();

            CopySettings(Params.Input[0], p0);
            CopySettings(Params.Input[1], p1);
            CopySettings(Params.Output[0], p2);
            // Wires move to the new parameters before the old ones are unregistered, so they are
            // not lost along with the old parameters.
            MoveConnections(Params.Input[0], p0);
            MoveConnections(Params.Input[1], p1);
            MoveConnections(Params.Output[0], p2);

            Params.UnregisterInputParameter(Params.Input[0]);
            Params.RegisterInputParam(p0, 0);

            Params.UnregisterInputParameter(Params.Input[1]);
            Params.RegisterInputParam(p1, 1);

            Params.UnregisterOutputParameter(Params.Output[0]);
            Params.RegisterOutputParam(p2, 0);

            // Tells the component that its parameter set changed after all three replacements.
            Params.OnParametersChanged();
            ExpireSolution(false);
        }

        private void CopySettings(IGH_Param source, IGH_Param target)
        {
            target.Name = source.Name;
            target.NickName = source.NickName;
            target.Description = source.Description;
            target.Access = source.Access;
            target.DataMapping = source.DataMapping;
            target.Locked = source.Locked;
            target.Optional = source.Optional;
        }

        private void MoveConnections(IGH_Param param0, IGH_Param param1)
        {
            // Always takes index 0, because each RemoveSource shortens the list until it is empty.
            while (param0.SourceCount > 0)
            {
                var param = param0.Sources[0];
                param0.RemoveSource(param);
                param1.AddSource(param);
            }
            // Relies on ReplaceSource detaching param0 from the recipient, so the list shrinks and
            // the loop ends.
            while (param0.Recipients.Count > 0)
                param0.Recipients[0].ReplaceSource(param0, param1);
        }

        public override bool Write(GH_IWriter writer)
        {
            // Stored as an int, using the enum's numeric values.
            writer.SetInt32("RandomType", (Int32)_type);
            UpdateMessage();
            return base.Write(writer);
        }
        public override bool Read(GH_IReader reader)
        {
            // Assigns the field directly, which skips the setter's undo record, parameter swap and
            // message update.
            _type = (RandomType)reader.GetInt32("RandomType");
            return base.Read(reader);
        }

        #region IGH_VariableParameterComponent Members
        // nothing for these functions.
        bool IGH_VariableParameterComponent.CanInsertParameter(GH_ParameterSide side, int index) { return false; }
        /// <summary>
        /// Inserting and removing parameters are refused, so users cannot change the parameter
        /// count. Only the Type setter swaps parameters.
        /// </summary>
        bool IGH_VariableParameterComponent.CanRemoveParameter(GH_ParameterSide side, int index) { return false; }
        IGH_Param IGH_VariableParameterComponent.CreateParameter(GH_ParameterSide side, int index) { return null; }
        bool IGH_VariableParameterComponent.DestroyParameter(GH_ParameterSide side, int index) { return false; }
        void IGH_VariableParameterComponent.VariableParameterMaintenance() { }
        #endregion
    }
}
