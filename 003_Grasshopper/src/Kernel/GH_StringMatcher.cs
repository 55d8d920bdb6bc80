using System;
using System.Collections.Generic;

namespace Grasshopper.Kernel
{
    /// <summary>
    /// Scores how well a search term matches a text, for the search boxes and the component finder.
    /// The levels are tried from strict to loose (exact, start, word exact, word start, contains,
    /// fuzzy) and the first enabled level that matches gives the weight (see GH_MatchWeight).
    /// </summary>
    public static class GH_StringMatcher
    {
        private static readonly char[] WordSeparators = { ' ', '\t', '\r', '\n', '-', '_', '.', ',', ';', ':', '(', ')', '[', ']', '{', '}', '/', '\\' };

        /// <summary> Weight of the best match at any level, fuzzy matching included. </summary>
        public static int ComputeWeight(string text, string term, StringComparison comparison)
        {
            return ComputeWeight(text, term, GH_MatchLevel.All, comparison);
        }

        /// <summary> Weight of the best match among the given levels; 0 when nothing matches. </summary>
        public static int ComputeWeight(string text, string term, GH_MatchLevel levels, StringComparison comparison)
        {
            if (string.IsNullOrEmpty(text) || string.IsNullOrEmpty(term)) return 0;

            if ((levels & GH_MatchLevel.Exact) != 0 && string.Equals(text, term, comparison))
                return (int)GH_MatchWeight.Exact;
            if ((levels & GH_MatchLevel.Start) != 0 && text.StartsWith(term, comparison))
                return (int)GH_MatchWeight.Start;

            string[] words = text.Split(WordSeparators, StringSplitOptions.RemoveEmptyEntries);
            if ((levels & GH_MatchLevel.WordExact) != 0)
                foreach (string word in words)
                    if (string.Equals(word, term, comparison)) return (int)GH_MatchWeight.WordExact;
            if ((levels & GH_MatchLevel.WordStart) != 0)
                foreach (string word in words)
                    if (word.StartsWith(term, comparison)) return (int)GH_MatchWeight.WordStart;

            if ((levels & GH_MatchLevel.Contains) != 0 && text.IndexOf(term, comparison) >= 0)
                return (int)GH_MatchWeight.Contains;

            if ((levels & GH_MatchLevel.Fuzzy) != 0)
            {
                // A word counts as a fuzzy hit when at most a third of the term's characters need editing.
                bool ignoreCase = comparison == StringComparison.OrdinalIgnoreCase ||
                                  comparison == StringComparison.CurrentCultureIgnoreCase ||
                                  comparison == StringComparison.InvariantCultureIgnoreCase;
                string t = ignoreCase ? term.ToUpperInvariant() : term;
                int allowed = t.Length / 3;
                if (allowed > 0)
                    foreach (string word in words)
                    {
                        string w = ignoreCase ? word.ToUpperInvariant() : word;
                        if (LevenshteinDistance(w, t) <= allowed) return (int)GH_MatchWeight.Fuzzy;
                    }
            }
            return 0;
        }

        /// <summary>
        /// The number of single character insertions, deletions or substitutions that turn a into b.
        /// </summary>
        public static int LevenshteinDistance(string a, string b)
        {
            if (a == null) a = string.Empty;
            if (b == null) b = string.Empty;
            if (a.Length == 0) return b.Length;
            if (b.Length == 0) return a.Length;

            int[] prev = new int[b.Length + 1];
            int[] curr = new int[b.Length + 1];
            for (int j = 0; j <= b.Length; j++) prev[j] = j;

            for (int i = 1; i <= a.Length; i++)
            {
                curr[0] = i;
                for (int j = 1; j <= b.Length; j++)
                {
                    int cost = (a[i - 1] == b[j - 1]) ? 0 : 1;
                    curr[j] = Math.Min(Math.Min(curr[j - 1] + 1, prev[j] + 1), prev[j - 1] + cost);
                }
                int[] swap = prev; prev = curr; curr = swap;
            }
            return prev[b.Length];
        }
    }
}
