using System;
using System.Collections.Generic;

namespace Grasshopper.GUI.Script
{
    /// <summary>
    /// A code block holds lines of text and a flag to indicate whether these
    /// lines of text are read-only or not.
    /// </summary>
    public class GH_CodeBlock
    {
        // ReSharper disable once InconsistentNaming
        private readonly List<string> m_lines = new List<string>();

        /// <summary>
        /// Gets or sets a value indicating whether this block is read/write or not.
        /// </summary>
        public bool ReadOnly { get; set; }

        /// <summary>
        /// Gets read-only access to the lines that make up this block.
        /// </summary>
        public IEnumerable<string> Lines
        {
            get { return m_lines; }
        }

        /// <summary>
        /// Initializes a new instance of the GH_CodeBlock class.
        /// </summary>
        public GH_CodeBlock()
        {
        }

        /// <summary>
        /// Initializes a new instance of the GH_CodeBlock class.
        /// </summary>
        /// <param name="line">Single line to add to the block.</param>
        /// <param name="readonly">Specify whether this block is read-only or not.</param>
        public GH_CodeBlock(string line, bool @readonly)
        {
            m_lines.Add(line);
            ReadOnly = @readonly;
        }

        /// <summary>
        /// Initializes a new instance of the GH_CodeBlock class.
        /// </summary>
        /// <param name="lines">Multiple lines to add to the block.</param>
        /// <param name="readonly">Specify whether this block is read-only or not.</param>
        public GH_CodeBlock(IEnumerable<string> lines, bool @readonly)
        {
            m_lines.AddRange(lines);
            // Blocks built from a complete sequence are not expected to grow, so spare capacity is
            // released.
            m_lines.TrimExcess();
            ReadOnly = @readonly;
        }

        /// <summary>
        /// Appends a single line to the end of this code block. This method performs no
        /// string splitting ops. Empty strings are accepted.
        /// </summary>
        /// <param name="line">Line to add.</param>
        public void AddLine(string line)
        {
            m_lines.Add(line);
        }

        /// <summary>
        /// Appends multiple line strings to the end of this code block. No string splitting ops
        /// are performed. The enumerable data is read, copied and added as confirmed individual
        /// lines of text. Line breaks contained within should not be present.
        /// </summary>
        /// <param name="lines">Lines to add.</param>
        public void AddLines(IEnumerable<string> lines)
        {
            m_lines.AddRange(lines);
        }

        /// <summary>
        /// Returns a text representation of this code block.
        /// This is generally used for debugging purposes only.
        /// </summary>
        /// <returns>Text representation of this code block.</returns>
        public override string ToString()
        {
            // Joining uses Environment.NewLine, the same delimiter that GH_CodeBlocks.Add splits
            // on, so a block can round-trip through its text.
            return string.Join(Environment.NewLine, Lines);
        }
    }

    /// <summary>
    /// Container class for indexible code blocks.
    /// </summary>
    public class GH_CodeBlocks : List<GH_CodeBlock>
    {
        /// <summary>
        /// Initializes a new instance of the GH_CodeBlocks class.
        /// </summary>
        public GH_CodeBlocks()
        {
        }

        /// <summary>
        /// Appends new blocks of code to the end of this list, one block for each line.
        /// This method performs line splitting by newline sequences.
        /// </summary>
        /// <param name="line">Lines of text.</param>
        /// <param name="readonly">True if the code should be appended as read-only.</param>
        public void Add(string line, bool @readonly)
        {
            // Each line becomes its own block, so read-only state and mutable-block indexing work
            // per line. For example, "a\r\nb" with a Windows newline gives two blocks, "a" and
            // "b".
            var lines = StringSplit(Environment.NewLine, line);
            if (lines == null)
            {
                Add(new GH_CodeBlock(string.Empty, @readonly));
                return;
            }

            // With a single chunk that chunk is kept as one block; StringSplit returns exactly one
            // chunk when no newline is present or only a trailing one.
            if (lines.Count < 2)
            {
                Add(new GH_CodeBlock(lines[0], @readonly));
                return;
            }

            foreach (var l in lines)
            {
                Add(new GH_CodeBlock(l, @readonly));
            }
        }

        /// <summary>
        /// Appends a single code block made up of multiple lines.
        /// </summary>
        /// <param name="lines">Lines of text.</param>
        /// <param name="readonly">True if the text should be read-only.</param>
        public void Add(IEnumerable<string> lines, bool @readonly)
        {
            Add(new GH_CodeBlock(lines, @readonly));
        }

        /// <summary>
        /// Concatenates all lines in all blocks together in a sequential list.
        /// </summary>
        /// <param name="lines">An empty array of lines.</param>
        /// <param name="readonly">An empty array of flags.</param>
        public void GetAllLines(ref string[] lines, ref bool[] @readonly)
        {
            var er_lines = new List<string>();
            var er_block = new List<bool>();
            // The two output arrays are parallel and stay equal in length: entry k in the flags
            // array is the ReadOnly value of the block that owns line k.
            for (var i = 0; i <= Count - 1; i++)
            {
                foreach (var line in this[i].Lines)
                {
                    er_lines.Add(line);
                    er_block.Add(this[i].ReadOnly);
                }
            }

            lines = er_lines.ToArray();
            @readonly = er_block.ToArray();
        }

        /// <summary>
        /// Index counts only editable blocks, skipping read-only ones. For example, with blocks
        /// [RO, RW, RO, RW], index 1 returns the fourth block. Null is returned for a negative or
        /// out-of-range index.
        /// </summary>
        public GH_CodeBlock GetMutableCodeBlock(int index)
        {
            var c = -1;
            // ReSharper disable once LoopCanBeConvertedToQuery
            for (var i = 0; i <= Count - 1; i++)
            {
                if (this[i].ReadOnly)
                    continue;

                c++;
                if (c == index)
                    return this[i];

                if (c > index)
                    return null;
            }

            return null;
        }

        /// <summary>
        /// Splits a long text stream into chunks.
        /// </summary>
        /// <param name="delim">Chunk delimiter.</param>
        /// <param name="stream">Input stream.</param>
        /// <returns></returns>
        public static List<string> StringSplit(string delim, string stream)
        {
            var current = 0;
            var nextPos = -1;
            var chunks = new List<string>();

            while (true)
            {
                // A null stream throws here. The search is culture-sensitive because no
                // StringComparison is passed.
                nextPos = stream.IndexOf(delim, current);
                if (nextPos < 0)
                {
                    chunks.Add(stream.Substring(current));
                    break;
                }

                // A trailing delimiter produces no final empty chunk, because the loop stops once
                // current reaches the end. For example, "a\n" gives ["a"], while "a\nb" gives
                // ["a","b"]. An empty stream gives one empty chunk.
                chunks.Add(stream.Substring(current, nextPos - current));
                current = nextPos + delim.Length;
                if (current >= stream.Length)
                    break;
            }

            return chunks;
        }

        /// <summary>
        /// Merges consecutive code blocks that share the same read-only state.
        /// </summary>
        /// <returns>Number of blocks that were merged together.</returns>
        public int MergeConsecutiveBlocks()
        {
            var initial = Count;
            // The list is snapshotted before clearing so that iteration reads the original blocks
            // while new merged blocks are appended to this list.
            var temp = new List<GH_CodeBlock>(this);
            Clear();

            GH_CodeBlock target = null;
            for (var i = 0; i <= temp.Count - 1; i++)
            {
                // A new target is started whenever the read-only flag changes, so the order of
                // lines is preserved and only adjacent runs are merged. For example, [RW,RW,RO,RW]
                // becomes [RW,RO,RW] and the method returns 1.
                if (target == null || target.ReadOnly != temp[i].ReadOnly)
                {
                    target = new GH_CodeBlock
                        {ReadOnly = temp[i].ReadOnly};
                    Add(target);
                }

                // Lines are copied into new blocks, so the original block objects are no longer in
                // the list after merging.
                target.AddLines(temp[i].Lines);
            }

            return initial - Count;
        }
    }
}
