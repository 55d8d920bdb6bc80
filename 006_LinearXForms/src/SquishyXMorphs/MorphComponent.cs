using System;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using Rhino.Geometry.Morphs;

namespace SquishyXMorphs
{
  /// <summary>
  /// Base class for all Space Morphing Components
  /// </summary>
  public abstract class MorphComponent : GH_Component
  {
    /// <summary>
    /// Constructor for space morph components
    /// </summary>
    /// <param name="name">Component Name</param>
    /// <param name="nickname">Component Nickname</param>
    /// <param name="description">Component Description</param>
    protected MorphComponent(String name, String nickname, String description)
      : base(name, nickname, description, "Transform", "Morph")
    { }

    /// <summary>
    /// Stretch and Twist override this with secondary alone, so only Splop and Taper also stay
    /// obscure.
    /// </summary>
    public override GH_Exposure Exposure { get { return GH_Exposure.secondary | GH_Exposure.obscure; } }
  }
}
