using System.Collections.Generic;
using Rhino.Geometry;
using Rhino.Display;

namespace Grasshopper.Kernel
{
    /// <summary> Provides a basic IGH_ScriptInstance Interface. </summary>
    public interface IGH_ScriptInstance : IGH_PreviewObject
    {
        /// <summary>
        /// This method is called immediately before the script is run.
        /// </summary>
        void BeforeRunScript();

        /// <summary>
        /// This method is called immediately after the script is run.
        /// </summary>
        void AfterRunScript();

        /// <summary>
        /// This method is used to execute the script with the acquired variables.
        /// </summary>
        /// <param name="owner">The owning component.</param>
        /// <param name="rhinoDocument">The current Rhino document.</param>
        /// <param name="iteration">The current solution iteration count.</param>
        /// <param name="inputs">The input variables in correct order.</param>
        /// <param name="DA">Dataaccess object.</param>
        void InvokeRunScript(IGH_Component owner, object rhinoDocument, int iteration, List<object> inputs, IGH_DataAccess DA);
    }
}
