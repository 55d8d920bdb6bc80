/*
 * Names the two script languages the editor model tells apart.
 */
namespace ScriptEditor.Model
{
  internal enum ScriptLanguage
  {
    RhinoScript,
    IronPython
  }
}
