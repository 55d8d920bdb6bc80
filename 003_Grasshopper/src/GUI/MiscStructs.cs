/*
 * Small enumerations: an axis constraint, a binary or text comparison choice, and animation
 * phases.
 */
namespace Grasshopper.GUI
{
  public enum GH_Constraint
  {
    None,
    Vertical,
    Horizontal
  }
}

namespace Grasshopper
{
  public enum CompareMethod
  {
    Binary,
    Text
  }
}

namespace Grasshopper.GUI
{
  public enum GH_AnimationPhase
  {
    Before,
    During,
    After
  }
}
