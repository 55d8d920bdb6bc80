/*
 * Builds one output list by reading a pattern of stream indices: position i of the result is taken
 * from position i of the stream named by pattern[i]. Input 0 is the fixed integer pattern. The
 * inputs after it are a variable number of generic list streams, renumbered from 0 whenever inputs
 * change. A bad index or a stream that is too short raises an error message. An upgrade object
 * swaps an older component identity to this one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel;
using Rhino.Geometry;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Special;

namespace MathComponents.ArrayComponents
{
    public class Component_PickNChoose : GH_Component, IGH_VariableParameterComponent
    {
        public override GH_Exposure Exposure { get { return GH_Exposure.secondary | GH_Exposure.obscure; } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.PickNChoose_24x24; } }
        public override Guid ComponentGuid { get { return new Guid("{03B801EB-87CD-476a-A591-257FE5D5BF0F}"); } }
        protected override string HelpDescription
        {
            get
            {
                return base.Description + " The pattern is specified as a list of index values (integers) that define the order in which input data is collected. For example, imagine three input streams: <BR><BR> " + System.Environment.NewLine + 
                    "<code>" + System.Environment.NewLine + 
                    "(0) = {A;B;C;D;E;F} <BR>" + System.Environment.NewLine + 
                    "(1) = {K;L;M;N;O;P} <BR>" + System.Environment.NewLine + 
                    "(2) = {U;V;W;X;Y;Z} </code><BR><BR>" + System.Environment.NewLine + 
                    "When we pick from these three streams using this pattern {0, 1, 0, 1, 2, 2} we'll get the following output stream:<BR><BR>" + System.Environment.NewLine + 
                    "<code> {A;L;C;N;Y;Z} </code>";
            }
        }

        public Component_PickNChoose() : base("Pick'n'Choose", "P'n'C", "Pick and choose from a set of input data.", "Sets", "List")
        { }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Input 0 is always the pattern. Insert and remove both refuse index 0, so stream k
            // always sits at input k+1.
            pManager.AddIntegerParameter("Pattern", "P", "Pick pattern of input indices", GH_ParamAccess.list);
            pManager.AddGenericParameter("", "", "", GH_ParamAccess.list);
            pManager.AddGenericParameter("", "", "", GH_ParamAccess.list);
            // Stream names are set here for the two default streams, and the pattern defaults to
            // {0,1}.
            VariableParameterMaintenance();
            ((Param_Integer)pManager[0]).SetPersistentData(new object[] { 0, 1 });
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Result", "R", "Picked result", GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            //Get pick pattern
            var pattern = new List<int>();
            // Nothing is output when the pattern is missing or empty.
            if (!DA.GetDataList<int>(0, pattern))
                return;
            if (pattern.Count == 0)
                return;

            //Get the various input streams
            var input_data = new List<List<IGH_Goo>>();
            // Starts at 1 to skip the pattern, so input_data[0] is stream 0.
            for (int i = 1; i <= Params.Input.Count - 1; i++)
            {
                var data = new List<IGH_Goo>();
                DA.GetDataList(i, data);
                input_data.Add(data);
            }

            //Process pick statement
            var output_data = new List<IGH_Goo>();
            for (int i = 0; i <= pattern.Count - 1; i++)
            { 
                var index = pattern[i];
                // An index outside the streams raises an error and adds no item, so the result
                // becomes shorter than the pattern.
                if (index < 0 || index >= input_data.Count)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Pattern index is out of range");
                    continue;
                }

                var data = input_data[index];
                // The item is taken at the pattern position, not a per-stream counter, so pattern
                // {0,1,0,1,2,2} reads items 0, 1, 2, 3, 4 and 5 from alternating streams.
                if (i < data.Count)
                    output_data.Add(data[i]);
                else
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Input stream too short for pattern");
                    // A null is added so later results stay aligned with their pattern positions.
                    output_data.Add(null);
                }
            }

            DA.SetDataList(0, output_data);
        }

        public bool CanInsertParameter(GH_ParameterSide side, int index)
        {
            if (side == GH_ParameterSide.Output) return false;
            if (index == 0) return false;
            return true;
        }
        public bool CanRemoveParameter(GH_ParameterSide side, int index)
        {
            if (side == GH_ParameterSide.Output) return false;
            // Removal needs more than three inputs, so the pattern plus at least two streams
            // always remain.
            if (Params.Input.Count <= 3) return false;
            if (index == 0) return false;
            return true;
        }
        public IGH_Param CreateParameter(GH_ParameterSide side, int index)
        {
            return new Param_GenericObject();
        }
        public bool DestroyParameter(GH_ParameterSide side, int index)
        {
            return true;
        }
        /// <summary>
        /// Renumbers every stream from 0 after each change, so the nicknames always match the index
        /// values used in the pattern.
        /// </summary>
        public void VariableParameterMaintenance()
        {
            for (int i = 1; i <= Params.Input.Count - 1; i++)
            {
                IGH_Param p = Params.Input[i];
                p.NickName = string.Format("{0}", (i - 1));
                p.Name = string.Format("Stream {0}", (i - 1));
                p.Description = string.Format("Input stream {0}", (i - 1));
                p.Access = GH_ParamAccess.list;
                p.MutableNickName = false;
                p.Optional = true;
            }
        }
    }

    public class Upgrade_PickNChooseComponent : IGH_UpgradeObject
    {
        public Guid UpgradeFrom { get { return new Guid("{4356EF8F-0CA1-4632-9C39-9E6DCD2B9496}"); } }
        public Guid UpgradeTo { get { return new Guid("{03B801EB-87CD-476a-A591-257FE5D5BF0F}"); } }
        public DateTime Version { get { return new DateTime(2011, 12, 5, 21, 2, 0); } }
        /// <summary>
        /// Returns null when the target is not a component; otherwise it is swapped for this
        /// component's identity.
        /// </summary>
        public IGH_DocumentObject Upgrade(IGH_DocumentObject target, GH_Document document)
        {
            IGH_Component component = target as IGH_Component;
            if (component == null) return null;
            return GH_UpgradeUtil.SwapComponents(component, this.UpgradeTo);
        }
    }
}
