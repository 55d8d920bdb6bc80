using System.Collections.Generic;
using Rhino.Geometry;

namespace Grasshopper.Kernel
{
    /// <summary>
    /// A C#  or VB scripting instance holds all overridable methods in
    /// order to facilitate a document editing/casting from the RhinoScript context.
    /// </summary>
    public abstract class GH_ScriptInstance : IGH_ScriptInstance, IGH_PreviewObject
    {
        /// <summary>
        /// Protected constructor to prevent gratuitous instantiation.
        /// </summary>
        protected GH_ScriptInstance()
        {
        }

        /// <summary>
        /// Get a bounding box around all preview geometry in this instance.
        /// </summary>
        public virtual BoundingBox ClippingBox
        {
            // An empty box means the instance contributes no preview geometry to clipping unless a
            // script overrides this.
            get { return BoundingBox.Empty; }
        }

        /// <summary>
        /// Draws all meshes.
        /// </summary>
        /// <param name="args">PreviewArgs for this preview layer.</param>
        public virtual void DrawViewportMeshes(IGH_PreviewArgs args)
        {
        }

        /// <summary>
        /// Draws all wires and points.
        /// </summary>
        /// <param name="args">Preview arguments.</param>
        public virtual void DrawViewportWires(IGH_PreviewArgs args)
        {
        }

        /// <summary>
        /// This method may perform operations before <see cref="InvokeRunScript"/>
        /// is initiated by the Component. RunScript may not always be called, RunScript
        /// may be called multiple times for the same inputs.
        ///
        /// This method will never be called concurrently by a Component.
        /// </summary>
        public virtual void BeforeRunScript()
        {
        }

        /// <summary>
        /// This method will be called closely after RunScript is finished, even
        /// though RunScript may have been called multiple times.
        /// 
        /// This method therefore provides an excellent opportunity to dispose
        /// any structures that were created in <see cref="BeforeRunScript"/>,
        /// that don't make sense to keep alive outside of the InvokeRunScript flow.
        /// </summary>
        public virtual void AfterRunScript()
        {
        }

        /// <summary>
        /// This method must be overridden in any deriving
        /// implementations.
        /// </summary>
        /// <param name="owner">Owner component.</param>
        /// <param name="rhinoDocument">The document that owns the definition currently being solved.</param>
        /// <param name="iteration">Iteration number.</param>
        /// <param name="inputs">All the input variables.</param>
        /// <param name="DA">A Grasshopper data access object for getting inputs/setting outputs.</param>
        public abstract void InvokeRunScript(IGH_Component owner, object rhinoDocument, int iteration, List<object> inputs, IGH_DataAccess DA);

        /// <summary>
        /// Script instances are never hidden; the setter discards any value so the preview state
        /// cannot be turned off through this interface.
        /// </summary>
        public bool Hidden
        {
            get { return false; }
            set { }
        }
        /// <summary>
        /// Always preview capable so that preview overrides inserted by the snippet button are
        /// drawn.
        /// </summary>
        public bool IsPreviewCapable
        {
            get { return true; }
        }
    }
}
