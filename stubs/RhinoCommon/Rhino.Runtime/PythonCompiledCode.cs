// Plain stand-in of the host's API (RhinoCommon), written from its callers: Python code compiled by a script scope.
namespace Rhino.Runtime
{
  public abstract class PythonCompiledCode
  {
    public abstract void Execute(PythonScript scope);
  }
}
