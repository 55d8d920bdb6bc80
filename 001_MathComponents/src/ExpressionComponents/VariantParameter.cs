using System;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;

namespace MathComponents.ExpressionComponents
{
    /// <summary>
    /// Expression variable input: collects any data as variants, which expression components read
    /// as GH_Variant and bind to the parameter's nickname.
    /// </summary>
    public class VariantParameter : GH_Param<VariantType>
    {
        public VariantParameter()
          : base("Variant", "Var", "Contains a collection of expression variables", "Maths", "Script", GH_ParamAccess.item)
        {
        }

        /// <summary>
        /// The collected variants, typed.
        /// </summary>
        public new GH_Structure<VariantType> VolatileData
        {
            get { return m_data; }
        }

        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.hidden; }
        }

        public override Guid ComponentGuid
        {
            get { return new Guid("{5988F536-3EEA-433F-A5C8-C793B704BCAA}"); }
        }
    }
}
