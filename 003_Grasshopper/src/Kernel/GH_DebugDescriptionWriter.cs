using System;
using System.IO;
using System.Text;
using Grasshopper.Kernel;

namespace Grasshopper.Kernel
{
    /// <summary>
    /// Provides easy debug writing facilities for .NET objects.
    /// </summary>
    public class GH_DebugDescriptionWriter
    {
        /// <summary>
        /// Nesting level; each level indents lines by two spaces.
        /// </summary>
        private int m_depth;
        private StringBuilder m_data = new StringBuilder();

        /// <summary>
        /// Initializes a new instance of the <see cref="GH_DebugDescriptionWriter"/> class.
        /// </summary>
        public GH_DebugDescriptionWriter()
        {

        }

        /// <summary>
        /// Gets the current depth of this writer.
        /// </summary>
        public int Depth
        {
            get { return m_depth; }
        }

        /// <summary>
        /// Write a simple block-like description into the document.
        /// </summary>
        /// <param name="name">Block prefix.</param>
        public void CreateBlock(string name)
        {
            WriteLine(name);
            WriteLine("{");
            // Depth increases after the brace, so the brace lines up with the name and block
            // contents are indented.
            m_depth++;
        }
        /// <summary>
        /// Closed a created block.
        /// </summary>
        public void CloseBlock()
        {
            // Extra closes are ignored so the depth never goes negative.
            if (Depth == 0) return;
            // Depth decreases before writing, so the closing brace lines up with its opening one.
            m_depth--;
            WriteLine("}");
        }
        
        /// <summary>
        /// Write a blank line to the debug log.
        /// </summary>
        public void WriteLine()
        {
            WriteLine(string.Empty);
        }
        /// <summary>
        /// Write a line to the debug log.
        /// </summary>
        /// <param name="line">Line of text to write.</param>
        public void WriteLine(string line)
        {
            if (line == null) line = string.Empty;
            // At depth 3 the line gets 6 leading spaces.
            line = new string(' ', Depth*2) + line;
            m_data.AppendLine(line);
        }
        /// <summary>
        /// Write a line to a debug log.
        /// </summary>
        /// <param name="line">Line of text to write.</param>
        /// <param name="args">Text formatting arguments</param>
        public void WriteLine(string line, params object[] args)
        {
            if (line == null) line = string.Empty;
            try
            {
                // A bad format string or mismatched arguments is logged with the error text
                // instead of being thrown.
                string str = string.Format(line, args);
                line = str;
            }
            catch (Exception ex)
            {
                line = line + "  (formatting exception: " + ex.Message + ")";
            }

            line = new string(' ', Depth * 2) + line;
            m_data.AppendLine(line);
        }

        /// <summary>
        /// Creates a log and returns it as a string.
        /// </summary>
        /// <returns>Debug log.</returns>
        public string CreateLog()
        {
            return m_data.ToString();
        }
        /// <summary>
        /// Writes a debug log to disk.
        /// </summary>
        /// <param name="path">Path of file to create.</param>
        /// <returns>True if the file could be written, false if an error occured.</returns>
        public bool WriteLogToFile(string path)
        {
            try
            {
                // The whole log is written on each call and replaces any existing file.
                File.WriteAllText(path, CreateLog());
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
