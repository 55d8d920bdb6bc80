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

        /// <summary>
        /// The document of the script file, added when it is not open yet; announced as opened
        /// either way.
        /// </summary>
        public static ScriptDocument Open(string path)
        {
            string fullPath = System.IO.Path.GetFullPath(path);
            ScriptDocument doc = null;
            foreach (var open in m_documents.Values)
                if (string.Equals(open.FullPath, fullPath, StringComparison.InvariantCultureIgnoreCase))
                    doc = open;
            if (doc == null)
            {
                doc = new ScriptDocument { Id = Guid.NewGuid(), FullPath = fullPath };
                m_documents.Add(doc.Id, doc);
            }
            DocumentEvents.FireOpenDocument(doc.Id);
            return doc;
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
