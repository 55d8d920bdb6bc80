namespace Grasshopper.Kernel {
    /// <summary>
    /// When implemented by Grasshopper assemblies, this class securely passes information to the Grasshopper kernel without any 
    /// direct interaction with Grasshopper usercode. Your derived class must always have a parameterless constructor.
    /// </summary>
    public abstract class GH_AssemblyPriority {
        /// <summary>
        /// Called by the kernel to decide how this assembly is loaded; derived classes must keep a
        /// parameterless constructor so the kernel can create them.
        /// </summary>
        public abstract GH_LoadingInstruction PriorityLoad();

        protected GH_AssemblyPriority() {
        }
    }
}
