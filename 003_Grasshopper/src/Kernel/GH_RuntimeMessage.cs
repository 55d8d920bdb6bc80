using System;

namespace Grasshopper.Kernel
{
    /// <summary>
    /// A message with a level and a source, stamped with the time it was made (shown in the
    /// editor's status bar).
    /// </summary>
    public class GH_RuntimeMessage
    {
        private readonly string m_message;
        private readonly GH_RuntimeMessageLevel m_type;
        private readonly DateTime m_event;

        public GH_RuntimeMessage(string message, GH_RuntimeMessageLevel type, string source)
        {
            m_message = message;
            m_type = type;
            m_event = DateTime.Now;
        }

        public string Message { get { return m_message; } }
        public GH_RuntimeMessageLevel Type { get { return m_type; } }
        /// <summary> The moment the message was made. </summary>
        public DateTime Event { get { return m_event; } }
    }
}
