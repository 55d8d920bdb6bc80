/*
 * A hidden test command that prompts for a variable name and value, then sets that environment
 * variable. A blank name fails with a message. A prompt that does not return Success ends the
 * command with that prompt's result.
 */
using System;
using Rhino;
using Rhino.Commands;
using Rhino.Input;

namespace Commands
{
  [CommandStyle(Style.Hidden)]
  public class TestSetEnvironmentVariableCommand : Command
  {
    public TestSetEnvironmentVariableCommand()
    {
    }

    public override string EnglishName
    {
      get { return "TestSetEnvironmentVariable"; }
    }

    protected override Result RunCommand(RhinoDoc doc, RunMode mode)
    {
      string variable_name = string.Empty;
      Result rc = RhinoGet.GetString("Variable Name", false, ref variable_name);
      if (rc != Result.Success)
        return rc;
      if (String.IsNullOrWhiteSpace(variable_name))
      {
        RhinoApp.WriteLine("Variable Name can not be empty");
        return Result.Failure;
      }

      string variable_value = string.Empty;
      rc = RhinoGet.GetString("Variable Value", false, ref variable_value);
      if (rc != Result.Success)
        return rc;

      // With no target given, this changes only the current process. An empty value removes the
      // variable rather than setting it.
      Environment.SetEnvironmentVariable(variable_name, variable_value);

      return Result.Success;
    }
  }
}
