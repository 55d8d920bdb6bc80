/*
 * Declares HairColor, six named values from OnSurface to Unknown.
 */
namespace Commands.Commands
{
  public enum HairColor
  {
    OnSurface,
    Good,
    Middle,
    Bad,
    Ignore,
    Unknown
  }
}
