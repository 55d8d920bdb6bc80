using System;

namespace Grasshopper.Kernel
{
  /// <summary>
  /// A GH_LoadingException describes an exception that occured during the loading of a plug-in.
  /// </summary>
  public class GH_LoadingException
  {
    private string m_name;
    private string m_type;
    private string m_message;

    /// <summary>
    /// Creates a new loading exception with the supplied message and a generic exception type.
    /// </summary>
    /// <param name="name">Name of the culprit plug-in.</param>
    /// <param name="message">Message to describe the exception.</param>
    public GH_LoadingException(string name, string message)
      : this(name, message, "System.UnknownException")
    { }
    /// <summary>
    /// Creates a new loading exception with based on supplied message and type (but arbitrary) strings.
    /// </summary>
    /// <param name="name">Name of the culprit plug-in.</param>
    /// <param name="message">Message to describe the exception.</param>
    /// <param name="type">Type to describe the exception.</param>
    public GH_LoadingException(string name, string message, string type)
    {
      // No argument is checked, so any of these strings may be null.
      m_name = name;
      m_message = message;
      m_type = type;
    }
    /// <summary>
    /// Create a new loading exception with Message and Type inferred from a C# exception instance.
    /// </summary>
    /// <param name="name">Name of the culprit plug-in.</param>
    /// <param name="ex">An exception that was caught.</param>
    public GH_LoadingException(string name, Exception ex)
    {
      m_name = name;
      // ex must not be null or this throws NullReferenceException.
      m_message = ex.Message;
      // Only the short type name is stored (e.g. "IOException"), unlike the default
      // "System.UnknownException" which carries a namespace, so callers comparing Type must allow
      // for both forms.
      m_type = ex.GetType().Name;
    }

    /// <summary>
    /// The name of the plug-in that caused the exception.
    /// </summary>
    public string Name
    {
      get { return m_name; }
    }
    /// <summary>
    /// The message associated with the exception.
    /// </summary>
    public string Message
    {
      get { return m_message; }
    }
    /// <summary>
    /// The type of exception.
    /// </summary>
    public string Type
    {
      get { return m_type; }
    }
  }

}
