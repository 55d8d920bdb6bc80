/*
 * Seven concrete merge components that differ only in how many input streams they offer, from two
 * to ten. The shared registration and merging come from Component_AbstractMerge. None of them
 * supplies an icon, and the inherited hidden exposure keeps them off the toolbar.
 */
using System;
using Grasshopper.Kernel;

namespace MathComponents.MergeComponents {
    public class Component_Merge2 : Component_AbstractMerge {
        public Component_Merge2() : base("Merge", "Merge", "Merge two streams into one.") { }

        /// <summary>
        /// The number of names sets the number of inputs; here there are two streams, labelled
        /// "Stream A" and "Stream B".
        /// </summary>
        protected override string[] InputVariableNames {
            get { return new string[] { "A", "B" }; }
        }

        /// <summary>
        /// Grasshopper identifies component types in saved files by ComponentGuid, so each merge
        /// variant needs its own fixed GUID; changing it would break existing documents.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("{86866576-6CC0-485a-9CD2-6F7D493F57F7}"); } }

        /// <summary>
        /// Returning null gives the component no icon bitmap.
        /// </summary>
        protected override System.Drawing.Bitmap Icon { get { return null; } }
    }

    /// <summary>
    /// Same merge with a third input, C.
    /// </summary>
    public class Component_Merge3 : Component_AbstractMerge {
        public Component_Merge3() : base("Merge 03", "M3", "Merge three streams into one.") { }

        protected override string[] InputVariableNames {
            get { return new string[] { "A", "B", "C" }; }
        }

        public override Guid ComponentGuid { get { return new Guid("{481F0339-1299-43ba-B15C-C07891A8F822}"); } }

        protected override System.Drawing.Bitmap Icon { get { return null; } }
    }

    public class Component_Merge4 : Component_AbstractMerge {
        public Component_Merge4() : base("Merge 04", "M4", "Merge four streams into one.") { }

        protected override string[] InputVariableNames {
            get { return new string[] { "A", "B", "C", "D" }; }
        }

        public override Guid ComponentGuid { get { return new Guid("{B5BE5D1F-717F-493c-B958-816957F271FD}"); } }

        protected override System.Drawing.Bitmap Icon { get { return null; } }
    }

    /// <summary>
    /// Five inputs, A to E.
    /// </summary>
    public class Component_Merge5 : Component_AbstractMerge {
        public Component_Merge5() : base("Merge 05", "M5", "Merge five streams into one.") { }

        protected override string[] InputVariableNames {
            get { return new string[] { "A", "B", "C", "D", "E" }; }
        }

        public override Guid ComponentGuid { get { return new Guid("{F4B0F7B4-5A10-46c4-8191-58D7D66FFDFF}"); } }

        protected override System.Drawing.Bitmap Icon { get { return null; } }
    }

    public class Component_Merge6 : Component_AbstractMerge {
        public Component_Merge6() : base("Merge 06", "M6", "Merge six streams into one.") { }

        protected override string[] InputVariableNames {
            get { return new string[] { "A", "B", "C", "D", "E", "F" }; }
        }

        public override Guid ComponentGuid { get { return new Guid("{AC9B4FAF-C9D5-4f6a-A5E9-58C0C2CAC116}"); } }

        protected override System.Drawing.Bitmap Icon { get { return null; } }
    }

    public class Component_Merge8 : Component_AbstractMerge {
        public Component_Merge8() : base("Merge 08", "M8", "Merge eight streams into one.") { }

        protected override string[] InputVariableNames {
            // Eight names give eight inputs, with the abbreviations running from A to H.
            get { return new string[] { "A", "B", "C", "D", "E", "F", "G", "H" }; }
        }

        public override Guid ComponentGuid { get { return new Guid("{A70AA477-0109-4e75-BA73-78725DCA0274}"); } }

        protected override System.Drawing.Bitmap Icon { get { return null; } }
    }

    public class Component_Merge10 : Component_AbstractMerge {
        public Component_Merge10() : base("Merge 10", "M10", "Merge ten streams into one.") { }

        protected override string[] InputVariableNames {
            // Ten inputs, A to J; a merge with more streams needs only a longer array and a new
            // GUID.
            get { return new string[] { "A", "B", "C", "D", "E", "F", "G", "H", "I", "J" }; }
        }

        public override Guid ComponentGuid { get { return new Guid("{22F66FF6-D281-453c-BD8C-36ED24026783}"); } }

        protected override System.Drawing.Bitmap Icon { get { return null; } }
    }
}
