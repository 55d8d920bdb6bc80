using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace Grasshopper.Kernel
{
    /// <summary>
    /// Learns which object tends to be placed after which (a first order Markov chain over
    /// component IDs) and suggests the likely next objects. The transition counts persist in the
    /// settings folder between sessions.
    /// </summary>
    public class GH_MarkovChain
    {
        private readonly Dictionary<Guid, Dictionary<Guid, int>> m_transitions = new Dictionary<Guid, Dictionary<Guid, int>>();
        private Guid m_last = Guid.Empty;

        /// <summary> The file the chain is stored in. </summary>
        private static string FilePath
        {
            get { return Path.Combine(Folders.SettingsFolder, "grasshopper_markov.txt"); }
        }

        /// <summary> Records that the object with this ID was placed after the previous one. </summary>
        public void ExtendHistory(Guid id)
        {
            if (m_last != Guid.Empty)
            {
                Dictionary<Guid, int> next;
                if (!m_transitions.TryGetValue(m_last, out next))
                {
                    next = new Dictionary<Guid, int>();
                    m_transitions.Add(m_last, next);
                }
                int count;
                next.TryGetValue(id, out count);
                next[id] = count + 1;
            }
            m_last = id;
        }

        /// <summary>
        /// The IDs that followed the most recently placed object, the most frequent first.
        /// Null when nothing has been placed yet or nothing ever followed it.
        /// </summary>
        public List<Guid> SuggestEvents()
        {
            if (m_last == Guid.Empty) return null;
            Dictionary<Guid, int> next;
            if (!m_transitions.TryGetValue(m_last, out next) || next.Count == 0) return null;

            List<KeyValuePair<Guid, int>> pairs = new List<KeyValuePair<Guid, int>>(next);
            pairs.Sort((a, b) => b.Value.CompareTo(a.Value));
            List<Guid> ids = new List<Guid>(pairs.Count);
            foreach (KeyValuePair<Guid, int> pair in pairs) ids.Add(pair.Key);
            return ids;
        }

        /// <summary> Forgets all transitions and the history. </summary>
        public void Clear()
        {
            m_transitions.Clear();
            m_last = Guid.Empty;
        }

        /// <summary> Reads the counts stored by WriteToDisc; a missing or damaged file leaves the chain empty. </summary>
        public void ReadFromDisc()
        {
            m_transitions.Clear();
            try
            {
                if (!File.Exists(FilePath)) return;
                foreach (string line in File.ReadAllLines(FilePath))
                {
                    string[] parts = line.Split(' ');
                    if (parts.Length != 3) continue;
                    Guid from, to;
                    int count;
                    if (!Guid.TryParse(parts[0], out from)) continue;
                    if (!Guid.TryParse(parts[1], out to)) continue;
                    if (!int.TryParse(parts[2], NumberStyles.Integer, CultureInfo.InvariantCulture, out count)) continue;
                    Dictionary<Guid, int> next;
                    if (!m_transitions.TryGetValue(from, out next))
                    {
                        next = new Dictionary<Guid, int>();
                        m_transitions.Add(from, next);
                    }
                    next[to] = count;
                }
            }
            catch (Exception)
            {
                m_transitions.Clear();
            }
        }

        /// <summary> Stores the counts, one "from to count" line per transition. </summary>
        public void WriteToDisc()
        {
            try
            {
                List<string> lines = new List<string>();
                foreach (KeyValuePair<Guid, Dictionary<Guid, int>> from in m_transitions)
                    foreach (KeyValuePair<Guid, int> to in from.Value)
                        lines.Add(string.Format(CultureInfo.InvariantCulture, "{0} {1} {2}", from.Key, to.Key, to.Value));
                Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
                File.WriteAllLines(FilePath, lines);
            }
            catch (Exception)
            {
            }
        }
    }
}
