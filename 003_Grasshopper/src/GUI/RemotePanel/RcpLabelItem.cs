using System;
using System.Drawing;
using Grasshopper.Kernel;

namespace Grasshopper.GUI.RemotePanel
{
  /// <summary>
  /// Free text item that occupies a full row of its group. Its height follows the wrapped text, so
  /// it is measured again on every read.
  /// </summary>
  public sealed class RcpLabelItem : RcpItem
  {
    #region properties
    public RcpLabelItem(string text)
    {
      // A null is stored as empty text, so Text is non-null after construction; the setter itself
      // does not guard against null.
      if (text == null)
        text = string.Empty;
      Text = text;
    }

    /// <summary>
    /// The text contained in this item.
    /// </summary>
    public string Text { get; set; }

    /// <summary>
    /// Gets the ideal height of this item.
    /// </summary>
    public override int DesiredHeight
    {
      get
      {
        // The wrap width is 10 px narrower than the bounds, matching the 5 px inset on each side
        // that Render applies.
        SizeF textSize = GH_FontServer.MeasureString(Text, GH_FontServer.Standard, Bounds.Width - 10);
        // The 6 px are padding around the text. For example, a 13.6 px text height gives 13 + 6 =
        // 19.
        int height = ((int)(textSize.Height)) + 6;

        // A floor of 16 px keeps an empty label clickable. Even empty text yields at least 16.
        height = Math.Max(height, 16);

        return height;
      }
    }

    /// <summary>
    /// Labels belong to no document object, hence the empty id.
    /// </summary>
    public override Guid OwnerInstanceId
    {
      get { return Guid.Empty; }
    }
    #endregion

    /// <summary>
    /// Renders the label item.
    /// </summary>
    /// <param name="graphics">The graphics used to render the label.</param>
    public override void Render(Graphics graphics)
    {
      Rectangle bounds = Bounds;
      // A 5 px inset on each side matches the width used in DesiredHeight.
      bounds.Inflate(-5, -5);

      StringFormat format = new StringFormat();
      format.Alignment = StringAlignment.Near;
      format.LineAlignment = StringAlignment.Center;
      // Text that does not fit the inset bounds ends in an ellipsis instead of being clipped
      // mid-glyph.
      format.Trimming = StringTrimming.EllipsisCharacter;
                
      graphics.DrawString(Text, GH_FontServer.Standard, Brushes.Black, bounds, format);

      format.Dispose();
    }
  }
}
