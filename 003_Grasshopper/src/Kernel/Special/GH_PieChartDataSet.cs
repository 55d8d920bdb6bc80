/*
 * Counts how often each text tag occurs. Each data set keeps one pair per distinct tag plus the
 * running total of all counts, which the pie chart divides by to get wedge angles.
 */
using System.Collections.Generic;
using Rhino.DocObjects.Custom;

namespace Grasshopper.Kernel.Special
{
    public class GH_PieChartPair
    {
        public string tag;

        public int val;

        public GH_PieChartPair(string n_tag, int n_valence)
        {
            this.tag = n_tag;
            this.val = n_valence;
        }
    }

    public class GH_PieChartDataSet
    {
        int m_total_valence = 0;
        SortedList<string, GH_PieChartPair> m_pairs;

        public GH_PieChartDataSet()
        {
            // Pairs are kept sorted by the natural comparer, so wedges appear in that order rather
            // than in the order the tags were added.
            m_pairs = new SortedList<string, GH_PieChartPair>(new GH_Util.GH_NaturalComparer());
        }

        public int TotalValence
        {
            get { return m_total_valence; }
        }

        public IList<GH_PieChartPair> Pairs
        {
            get { return m_pairs.Values; }
        }

        public void AddTag(string tag)
        {
            int index = m_pairs.IndexOfKey(tag);

            if (index < 0)
            {
                m_pairs.Add(tag, new GH_PieChartPair(tag, 1));
            }
            else
            {
                // A repeated tag increments its existing pair. Adding "a", "b", "a" gives a=2, b=1
                // and a total of 3.
                m_pairs.Values[index].val += 1;
            }

            m_total_valence += 1;
        }
    }
}
