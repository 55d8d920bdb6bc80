using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Grasshopper.Kernel;

namespace Grasshopper.GUI.Ribbon
{
  /// <summary>
  /// Base layout block; Region is the outer rectangle, ContentRegion lies inside the margin and
  /// ClientRegion inside margin plus padding.
  /// </summary>
  public abstract class GH_RibbonContentBase
  {
    private bool m_visible;
    private Padding m_margin = new Padding(0);
    private Padding m_padding = new Padding(0);
    public Rectangle Region;

    protected GH_RibbonContentBase()
    {
    }

    public bool Visible
    {
      get
      {
        return m_visible;
      }
      set
      {
        m_visible = value;
      }
    }

    /// <summary>
    /// Determines inner padding of the panel. The client region is inset by this amount.
    /// </summary>
    public Padding Padding
    {
      get
      {
        return m_padding;
      }
      set
      {
        m_padding = value;
      }
    }

    /// <summary>
    /// Shortcut to the inner padding's top property.
    /// </summary>
    public int Padding_Top
    {
      get
      {
        return m_padding.Top;
      }
      set
      {
        // Padding is a struct, so this changes the field directly; a copy from the Padding getter
        // would not change the stored value.
        m_padding.Top = value;
      }
    }

    /// <summary>
    /// Shortcut to the inner padding's left property.
    /// </summary>
    public int Padding_Left
    {
      get
      {
        return m_padding.Left;
      }
      set
      {
        m_padding.Left = value;
      }
    }

    /// <summary>
    /// Shortcut to the inner padding's right property.
    /// </summary>
    public int Padding_Right
    {
      get
      {
        return m_padding.Right;
      }
      set
      {
        m_padding.Right = value;
      }
    }

    /// <summary>
    /// Shortcut to the inner padding's bottom property.
    /// </summary>
    public int Padding_Bottom
    {
      get
      {
        return m_padding.Bottom;
      }
      set
      {
        m_padding.Bottom = value;
      }
    }

    /// <summary>
    /// Determines outer margin of the panel. The content region is inset by this amount prior to
    /// client-inset.
    /// </summary>
    public Padding Margin
    {
      get
      {
        return m_margin;
      }
      set
      {
        m_margin = value;
      }
    }

    /// <summary>
    /// Shortcut to the outer margin's top property.
    /// </summary>
    public int Margin_Top
    {
      get
      {
        return m_margin.Top;
      }
      set
      {
        m_margin.Top = value;
      }
    }

    /// <summary>
    /// Shortcut to the outer margin's left property.
    /// </summary>
    public int Margin_Left
    {
      get
      {
        return m_margin.Left;
      }
      set
      {
        m_margin.Left = value;
      }
    }

    /// <summary>
    /// Shortcut to the outer margin's right property.
    /// </summary>
    public int Margin_Right
    {
      get
      {
        return m_margin.Right;
      }
      set
      {
        m_margin.Right = value;
      }
    }

    /// <summary>
    /// Shortcut to the outer margin's bottom property.
    /// </summary>
    public int Margin_Bottom
    {
      get
      {
        return m_margin.Bottom;
      }
      set
      {
        m_margin.Bottom = value;
      }
    }

    public virtual bool Contains(Point pt)
    {
      return ContentRegion.Contains(pt);
    }

    /// <summary>
    /// Gets or sets the Content region of this Panel. The Content region describes the full rectangular area bound by the
    /// outer margins of the panel.
    /// </summary>
    public Rectangle ContentRegion
    {
      get
      {
        // Example: Region (0,0,100,50) with margin 2 on all sides gives content (2,2,96,46).
        return Rectangle.FromLTRB(Region.Left + m_margin.Left, Region.Top + m_margin.Top, Region.Right - m_margin.Right, Region.Bottom - m_margin.Bottom);
      }
      set
      {
        // Setting is the inverse of the getter and keeps the current margin, so change the margin
        // first.
        Region = Rectangle.FromLTRB(value.Left - m_margin.Left, value.Top - m_margin.Top, value.Right + m_margin.Right, value.Bottom + m_margin.Bottom);
      }
    }

    /// <summary>
    /// Gets or sets the Client region of this Panel. The Client region describes the rectangular area
    /// bound by the outer margins AND inner padding.
    /// </summary>
    public Rectangle ClientRegion
    {
      get
      {
        return Rectangle.FromLTRB(Region.Left + (m_margin.Left + m_padding.Left), Region.Top + (m_margin.Top + m_padding.Top), Region.Right - (m_margin.Right + m_padding.Right), Region.Bottom - (m_margin.Bottom + m_padding.Bottom));
      }
      set
      {
        // Setting keeps the current margin and padding; changing either later moves ClientRegion,
        // not Region.
        Region = Rectangle.FromLTRB(value.Left - (m_margin.Left + m_padding.Left), value.Top - (m_margin.Top + m_padding.Top), value.Right + (m_margin.Right + m_padding.Right), value.Bottom + (m_margin.Bottom + m_padding.Bottom));
      }
    }

    public virtual void PerformLayout()
    {
    }
  }
}
