/*
 * Three enumerations for documentation content: reader level, kind of link target, and text
 * display styles.
 */
namespace Grasshopper.Documentation
{
  public enum GH_Audience
  {
    Beginner,
    Intermediate,
    Expert
  }
  public enum GH_Target
  {
    Glossary,
    Topic,
    External
  }
  public enum GH_Style
  {
    None,
    WeakEmphasis,
    StrongEmphasis,
    Monospaced,
    Boxed,
    ChapterHeader,
    ParagraphHeader
  }
}
