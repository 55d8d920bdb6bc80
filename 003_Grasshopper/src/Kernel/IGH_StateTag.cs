using System.Drawing;

namespace Grasshopper.Kernel
{
    /// <summary>
    /// Defines a component state tag object. An object can have multiple state tags.
    /// </summary>
    public interface IGH_StateTag
    {
        #region Properties
        /// <summary> Gets the icon for this IGH_StateTag. </summary>
        Bitmap Icon { get; }

        /// <summary> Gets the name for this IGH_StateTag. </summary>
        string Name { get; }

        /// <summary> Gets the description for this IGH_StateTag. </summary>
        string Description { get; }

        /// <summary> Gets or sets the state description. </summary>
        string StateDescription { get; set; }

        /// <summary> Gets or sets the rectangle that this state tag is allowed to use. </summary>
        Rectangle Stage { get; set; }
        #endregion
        #region Rendering
        /// <summary> Renders this state tag into a Graphics scene. </summary>
        /// <param name="graphics">Graphics scene to draw onto.</param>
        void Render(Graphics graphics);
        #endregion

    }
}
