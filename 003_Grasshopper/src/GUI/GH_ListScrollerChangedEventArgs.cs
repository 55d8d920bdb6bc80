/*
 * Carries the item text, its index and an intermediate flag for the list scroller's
 * SelectedIndexChanged event, fixed at construction.
 */
namespace Grasshopper.GUI
{
    using System;

    public class GH_ListScrollerChangedEventArgs : EventArgs
    {
        protected string m_item;
        protected int m_index;
        protected bool m_bIntermediate;

        public GH_ListScrollerChangedEventArgs(string nItem, int nIndex, bool bIntermediate)
        {
            this.m_item = nItem;
            this.m_index = nIndex;
            this.m_bIntermediate = bIntermediate;
        }

        public string Item
        {
            get
            {
                return this.m_item;
            }
        }

        public int Index
        {
            get
            {
                return this.m_index;
            }
        }

        /// <summary>
        /// Holds the bIntermediate value passed to GH_ListScroller.OnSelectedItemChanged; this
        /// class only stores it.
        /// </summary>
        public bool Intermediate
        {
            get
            {
                return this.m_bIntermediate;
            }
        }
    }
}
