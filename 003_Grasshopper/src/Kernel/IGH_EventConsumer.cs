using Rhino.DocObjects;

namespace Grasshopper.Kernel
{
    /// <summary>
    /// Defines an interface for services that can handle RhinoObject modification events.
    /// </summary>
    public interface IGH_EventConsumer
    {
        /// <summary> Retrieve if this RhinoObject can update the Grasshopper objects it owns.</summary>
        /// <param name="obj">RhinoObject to inspect.</param>
        bool IsRelevantEvent(RhinoObject obj);
        /// <summary> Update one or more Grasshopper objects based on an event server queue.</summary>
        /// <param name="server">Event server to query for events.</param>
        void PartialExpiration(GH_CustomEventServer server);
        /// <summary> Update all Grasshopper objects based on an event server queue.</summary>
        /// <param name="server">Event server to query for events.</param>
        void TotalExpiration(GH_CustomEventServer server);
    }
}
