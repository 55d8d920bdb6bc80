/*
 * Connects the engine's standard streams to Rhino's command line. Writes are buffered until a
 * chunk ends in a newline, then sent to m_output or to RhinoApp.Write. Reads prompt for one line
 * with GetString, and any pending unterminated output becomes the prompt, so text printed without
 * a newline right before an input call appears as the prompt. The stream cannot seek, and its
 * length and position members throw.
 */
using System;
using System.Linq;
using System.Text;
using Rhino.Input.Custom;
using Rhino;
using Rhino.Input;
using System.IO;

namespace RhinoPython
{
    class RhinoStdInputOutputStream : Stream
    {
        public Action<string> m_output;
        public override bool CanRead
        {
            get { return true; }
        }

        public override bool CanSeek
        {
            get { return false; }
        }

        public override bool CanWrite
        {
            get { return true; }
        }

        public override void Flush()
        {
        }

        public override long Length
        {
            get { throw new Exception("The method or operation is not implemented."); }
        }

        public override long Position
        {
            get
            {
                throw new Exception("The method or operation is not implemented.");
            }
            set
            {
                throw new Exception("The method or operation is not implemented.");
            }
        }

        /// <summary>
        /// Each call prompts for one line and returns its bytes plus "\n"; a cancelled or failed
        /// get returns 0, which the Stream contract treats as end of input. Length is the smallest
        /// of count, the space left in buffer and the encoded size, so a 10-byte line with count 4
        /// copies 4 bytes.
        /// </summary>
        public override int Read(byte[] buffer, int offset, int count)
        {
            int length = 0;
            GetString gs = new GetString();
            // The pending text is cleared after becoming the prompt, so it is not written out
            // again later.
            if (sb.Length > 0)
            {
                gs.SetCommandPrompt(sb.ToString());
                sb.Length = 0;
            }
            else
            {
                gs.SetCommandPrompt(">>");
            }

            gs.GetLiteralString();
            if (gs.CommandResult() == Rhino.Commands.Result.Success)
            {
                string s = gs.StringResult() + "\n";
                System.Text.Encoding encoding = System.Text.Encoding.Default;
                byte[] bytes = encoding.GetBytes(s);
                if (bytes != null && bytes.Length > 0)
                {
                    int remaining = buffer.Length - offset;
                    length = remaining < bytes.Length ? remaining : bytes.Length;
                    length = count < length ? count : length;
                    Array.Copy(bytes, 0, buffer, offset, length);
                }
            }
            gs.Dispose();
            return length;
        }

        public override long Seek(long offset, SeekOrigin origin)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public override void SetLength(long value)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Holds written text not yet ended by a newline; Read also consumes it as the prompt.
        /// </summary>
        readonly StringBuilder sb = new StringBuilder();
        /// <summary>
        /// Carriage returns are removed, so lines end in "\n" only. A chunk is emitted only when it
        /// ends in a newline: "a\nb" followed by "c\n" goes out as one string, "a\nbc\n".
        /// </summary>
        public override void Write(byte[] buffer, int offset, int count)
        {
            System.Text.Encoding encoding = System.Text.Encoding.Default;
            string line = encoding.GetString(buffer, offset, count).Replace("\r", string.Empty);

            if (line.EndsWith("\n"))
            {
                sb.Append(line);
                if (m_output != null)
                { 
                    m_output(sb.ToString());
                }
                else
                {
                    RhinoApp.Write(sb.ToString());
                }
                sb.Length = 0;
            }
            else
            {
                sb.Append(line);
                return;
            }




        }
    }
}
