/*
 * A hidden command that flips the ValidationDebuggingEnabled flag in the plug-in settings and
 * reports the new state. The flag defaults to false, so the first run enables it and each later
 * run toggles it.
 */
using Rhino;
using Rhino.Commands;
using Rhino.Input;

namespace Commands
{
  [CommandStyle(Style.Hidden)]
  public class TestValidationDebugging : Command
  {
    public TestValidationDebugging()
    {
    }

    public override string EnglishName
    {
      get { return "TestValidationDebugging"; }
    }

    protected override Result RunCommand(RhinoDoc doc, RunMode mode)
    {
      bool state = !PlugIn.Settings.GetBool("ValidationDebuggingEnabled", false);
      if (state)
        RhinoApp.WriteLine("Validation debugging enabled");
      else
        RhinoApp.WriteLine("Validation debugging disabled");

      PlugIn.Settings.SetBool("ValidationDebuggingEnabled", state);
      return Result.Success;
    }
  }
}
