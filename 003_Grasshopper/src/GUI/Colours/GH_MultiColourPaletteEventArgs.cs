/*
 * Splits a list of colour buckets into Blank, Selected and Active lists once, when constructed.
 * The lists hold the same bucket objects, so later state changes show on the buckets but do not
 * move them between lists.
 */
using System;
using System.Collections.Generic;

namespace Grasshopper.GUI.Colours
{
  public class GH_MultiColourPaletteEventArgs : System.EventArgs
  {
    protected List<GH_ColourBucket> m_blank = new List<GH_ColourBucket>();
    protected List<GH_ColourBucket> m_selected = new List<GH_ColourBucket>();
    protected List<GH_ColourBucket> m_active = new List<GH_ColourBucket>();

    public GH_MultiColourPaletteEventArgs(List<GH_ColourBucket> nBuckets)
    {
      foreach (GH_ColourBucket b in nBuckets)
      {
        // A state outside these three values leaves the bucket out of every list.
        switch (b.m_State)
        {
          case GH_ColourBucketState.Blank: m_blank.Add(b); break;
          case GH_ColourBucketState.Selected: m_selected.Add(b); break;
          case GH_ColourBucketState.Active: m_active.Add(b); break;
        }
      }
    }

    public List<GH_ColourBucket> BlankBuckets
    {
      get { return m_blank; }
    }
    public List<GH_ColourBucket> SelectedBuckets
    {
      get { return m_selected; }
    }
    public List<GH_ColourBucket> ActiveBuckets
    {
      get { return m_active; }
    }
  }
}
