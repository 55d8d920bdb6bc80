using System;

namespace Grasshopper.Kernel
{
    /// <summary>
    /// This interface allows Grasshopper to dynamically alter the number and nature of parameters exposed to the user.
    /// </summary>
    public interface IGH_VariableParameterComponent
    {
        /// <summary>
        /// Return true if the user can insert a parameter into Input or Output
        /// at position index. Index can range from 0 to Params.Count to
        /// include the last item.
        /// </summary>
        bool CanInsertParameter(GH_ParameterSide side, int index);

        /// <summary>
        /// Return true if the user can remove the input or output parameter at location index.
        /// </summary>
        bool CanRemoveParameter(GH_ParameterSide side, int index);

        /// <summary>
        /// Creates a new parameter for insertion at location index.
        /// </summary>
        IGH_Param CreateParameter(GH_ParameterSide side, int index);

        /// <summary>
        /// Return true if the parameter is destroyed successfully, false otherwise.
        /// </summary>
        bool DestroyParameter(GH_ParameterSide side, int index);

        /// <summary>
        /// Invoked to maintain the variable parameters after they have been modified.
        /// </summary>
        void VariableParameterMaintenance();
    }
}
