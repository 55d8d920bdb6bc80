using System;
using System.Collections.Generic;

namespace ScriptEditor.Model
{
    /// <summary>
    /// The script documents open in the editor, each known by its Guid.
    /// </summary>
    internal static class Documents
    {
        static readonly Dictionary<Guid, ScriptDocument> m_documents = new Dictionary<Guid, ScriptDocument>();

        /// <summary>
        /// Null when no open document has that id.
        /// </summary>
        public static ScriptDocument DocumentFromId(Guid id)
        {
            ScriptDocument doc;
            return m_documents.TryGetValue(id, out doc) ? doc : null;
        }
    }

    /// <summary>
    /// One script open in the editor; FullPath is empty until it is saved to or opened from a file.
    /// </summary>
    internal class ScriptDocument
    {
        public Guid Id { get; set; }
        public string FullPath { get; set; }
    }
}
