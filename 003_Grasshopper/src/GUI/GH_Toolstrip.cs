/*
 * A ToolStrip subclass that adds a ClickThrough flag, defaulting to true and shown under the
 * designer's Behavior category; the class itself is hidden from editor browsing.
 */
using System.ComponentModel;
using System.Windows.Forms;
using Grasshopper.Kernel.Special;

namespace Grasshopper.GUI
{
   [EditorBrowsable(EditorBrowsableState.Never)]
   public class GH_Toolstrip : ToolStrip
   {
            private bool m_clickthrough = true;
            public GH_Toolstrip() { }

      public GH_Toolstrip(params ToolStripItem[] items) : base(items) { }
      [Category("Behavior")]
      public bool ClickThrough
      {
         get { return m_clickthrough; }
         set { m_clickthrough = value; }
      }
   }
}
