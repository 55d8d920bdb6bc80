namespace Grasshopper.Kernel
{
    /// <summary>
    /// The state of a group of parameters, emitted by GH_ComponentParamServer.EmitSyncObject and
    /// handed back to Sync after the component was rebuilt. Opaque to callers.
    /// </summary>
    public interface IGH_SyncObject
    {
    }
}
