/*
 * Exposes the path of the script file behind a command.
 */
namespace RhinoDLR_Python
{
  interface IScriptedCommand
  {
    string ScriptPath();
  }
}
