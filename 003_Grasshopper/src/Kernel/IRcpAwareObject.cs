using Grasshopper.GUI.RemotePanel;

namespace Grasshopper.Kernel
{
    /// <summary>
    /// Provides support for Remote controls.
    /// </summary>
    public interface IRcpAwareObject
    {
        /// <summary> Requests this object to create a remote control representation. </summary>
        /// <returns>RemoteItem on success, NULL on failure.</returns>
        IRcpItem PublishRcpItem();
    }
}
