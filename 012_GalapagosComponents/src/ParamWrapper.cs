/*
 * Holds a Grasshopper parameter and renders it as its nick name, or as a fixed placeholder text
 * when it is null.
 */
using Grasshopper.Kernel;
using Grasshopper.GUI.Canvas;

namespace GalapagosComponents
{
    public class ParamWrapper
    {
        public IGH_Param param;

        public ParamWrapper( IGH_Param local_param )
        {
            this.param = local_param;
        }

        public override string ToString()
        {
            if ( param == null ) return "blank param";
            return param.NickName;
        }
    }
}
