using System;

using Rhino;
using Rhino.DocObjects;

namespace Grasshopper.Kernel
{
    /// <summary>
    /// <para>Serves as a container for miscellaneous data that needs to flow from Grasshopper into a render content instance.</para>
    /// </summary>
    public class GH_RenderArgs
    {
        /// <summary>
        /// Readonly fields can be assigned only in a constructor of this class, so the values seen
        /// through these properties never change after creation.
        /// </summary>
        private readonly RhinoDoc _document;
        private readonly ViewportInfo _viewport;
        private readonly Guid _pluginId;

        public GH_RenderArgs()
        {
        }

        /// <summary>
        /// The document against which to render.
        /// </summary>
        public RhinoDoc Document
        {
            get { return _document; }
        }

        /// <summary>
        /// The target viewport to render into.
        /// </summary>
        public ViewportInfo Viewport
        {
            get { return _viewport; }
        }

        /// <summary>
        /// Gets the Plugin Id of the document under which the request was submitted.
        /// </summary>
        public Guid PluginId
        {
            get { return _pluginId; }
        }
    }
}
