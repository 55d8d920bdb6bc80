namespace ZooCommon
{
  /// <summary>
  /// Provides logging methods for print debugging
  /// We went with a delegate because logging is so low level we didn't want this assembly referencing the Rhino Runtime Assembly
  /// </summary>
  public static class Log
  {
    /// <summary>
    /// A delegate that will be called with a log message
    /// </summary>
    /// <param name="Message">the log message</param>
    public delegate void LogHandler(string Message);

    /// <summary>
    /// This event is raised when a log message is to be printed
    /// </summary>
    public static event LogHandler Logger;

    /// <summary>
    /// To print a debug message
    /// </summary>
    /// <param name="message">message to print</param>
    public static void Message(string message)
    {
      // Without a subscriber, messages are dropped.
      if (Logger != null)
        Logger(message);
    }

    /// <summary>
    /// To print a debug message
    /// </summary>
    /// <param name="message">message to print in format for console</param>
    /// <param name="args">arguments to format</param>
    public static void Message(string message, params object[] args) => Message(string.Format(message, args));
  }
}
