// Plain stand-in of the host's API (RhinoCommon), written from its callers: the base of a Python script scope that
// a scripting plug-in provides; its output goes to the host's command line unless set.
using System;
using System.Collections.Generic;

namespace Rhino.Runtime
{
  public abstract class PythonScript
  {
    protected PythonScript() { Output = RhinoApp.Write; }

    public Action<string> Output { get; set; }
    public object ScriptContextDoc { get; set; }
    public int ContextId { get; } = 1;

    public abstract PythonCompiledCode Compile(string script);
    public abstract bool ContainsVariable(string name);
    public abstract IEnumerable<string> GetVariableNames();
    public abstract object GetVariable(string name);
    public abstract void SetVariable(string name, object value);
    public abstract void RemoveVariable(string name);
    public abstract string GetStackTraceFromException(Exception ex);
    public abstract object EvaluateExpression(string statements, string expression);
    public abstract bool ExecuteFile(string path);
    public abstract bool ExecuteScript(string script);
    public virtual void SetupScriptContext(object doc) { ScriptContextDoc = doc; }
    public virtual object CreateTextEditorControl(string script, Action<string> helpcallback) { return null; }
  }
}
