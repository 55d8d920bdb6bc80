using System.Drawing.Drawing2D;
using Grasshopper.Resources;

namespace Grasshopper.Kernel
{
  /// <summary>
  /// Provides a GhTag for 'Unitized' data on a Parameter.
  /// </summary>
  internal class GH_StateTag_Unitize : GH_StateTag_Reparameterize
  {
    #region properties
    /// <summary>
    /// Gets the tag name
    /// </summary>
    public override string Name
    {
      get { return "Unitize"; }
    }

    /// <summary>
    /// This class adds no icon or render code of its own. It keeps what it inherits from
    /// GH_StateTag_Reparameterize and changes only the name and description.
    /// </summary>
    public override string Description
    {
      get { return "Vectors inside this parameter are unitized"; }
    }
    #endregion

    #region constructor

    /// <summary>
    /// Initializes a new instance of the GH_StateTag_Unitize class.
    /// </summary>
    public GH_StateTag_Unitize() : base()
    {
    }

    #endregion
  }
}
