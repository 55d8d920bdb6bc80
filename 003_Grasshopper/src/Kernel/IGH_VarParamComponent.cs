namespace Grasshopper.Kernel
{
    /// <summary> Provides a static way to manage variable parameter invocations. </summary>
    public interface IGH_VarParamComponent
    {
        /// <summary> Should this variableParam component expose inputs to the user interface? </summary>
        bool IsInputVariable { get; }

        /// <summary> Should this variableParam component expose outputs to the user interface? </summary>
        bool IsOutputVariable { get; }


        /// <summary> Retrieves if a parameter is a variable parameter. </summary>
        /// <param name="e">Construction Event Argument block.</param>
        bool IsVariableParam(GH_VarParamEventArgs e);

        /// <summary> Constructs a new param that is part of the variable collective. </summary>
        /// <param name="e">Construction event information parameter.</param>
        IGH_Param ConstructVariable(GH_VarParamEventArgs e);

        /// <summary> Invoked when the manager is constructed and ready to use. </summary>
        /// <param name="side">Side where variable parameter is maintained.</param>
        /// <param name="manager">Variable parameter manager.</param>
        void ManagerConstructed(GH_VarParamSide side, GUI.GH_VariableParameterManager manager);

        /// <summary> Invoked whenever a change has been made to the current parameter collective. </summary>
        /// <param name="side">Side where variable parameter was modified.</param>
        void ParametersModified(GH_VarParamSide side);
    }
}
