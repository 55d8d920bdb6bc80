/*
 * Event data for a document solution, carrying the document, a start time and a duration.
 */
using System;

namespace Grasshopper.Kernel
{
  public class GH_SolutionEventArgs : EventArgs
  {
    // Members
    private readonly GH_Document m_document;
    private readonly DateTime m_start = DateTime.MinValue;
    private readonly TimeSpan m_duration = TimeSpan.Zero;

    // Constructors
    internal GH_SolutionEventArgs(GH_Document doc)
    {
      m_document = doc;
      // The duration stays at TimeSpan.Zero with this overload.
      m_start = DateTime.Now;
    }
    internal GH_SolutionEventArgs(GH_Document doc, DateTime start, TimeSpan duration)
    {
      m_document = doc;
      m_start = start;
      m_duration = duration;
    }

    // Properties
    public GH_Document Document
    {
      get { return m_document; }
    }
    public DateTime StartTime
    {
      get { return m_start; }
    }
    [Obsolete("This property is obsolete")]
    public DateTime EndTime
    {
      // Derived rather than stored; a start of 10:00:00 with a 2 s duration gives 10:00:02.
      get { return StartTime + Duration; }
    }
    public TimeSpan Duration
    {
      get { return m_duration; }
    }
  }
}
