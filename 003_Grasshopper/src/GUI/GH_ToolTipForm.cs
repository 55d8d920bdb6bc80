using System;
using System.Drawing;
using System.Windows.Forms;

namespace Grasshopper.GUI
{
   /// <summary>
   /// The borderless window behind the shared tooltip. It shows an icon and a title in a header,
   /// then the text, an optional diagram and an optional description, in the colours of its palette.
   /// ToolTipLayout sizes the window to its content.
   /// </summary>
   public class GH_ToolTipForm : Form
   {
      /// <summary>
      /// The gap around the window edge and between stacked blocks.
      /// </summary>
      private const int Margin_ = 6;
      /// <summary>
      /// Titles, text and descriptions wrap at this width in pixels.
      /// </summary>
      private const int MaxTextWidth = 400;

      private Image m_icon;
      private Image m_diagram;
      private string m_title;
      private string m_text;
      private string m_description;
      private GH_TooltipPalette m_palette = GH_TooltipPalette.Yellow;

      public GH_ToolTipForm()
      {
         FormBorderStyle = FormBorderStyle.None;
         ShowInTaskbar = false;
         StartPosition = FormStartPosition.Manual;
         TopMost = true;
         // Mono focuses every form it shows, whatever ShowWithoutActivation says; a disabled one it cannot.
         Enabled = false;
         // A placeholder size; ToolTipLayout sets the real one.
         Size = new Size(50, 20);
         // All drawing happens in OnPaint, double-buffered and without a separate background
         // erase.
         SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint, true);
      }

      /// <summary>A tooltip never takes the focus from the window under the mouse.</summary>
      protected override bool ShowWithoutActivation
      {
         get { return true; }
      }

      public Image TT_Icon
      {
         get { return m_icon; }
         set { m_icon = value; }
      }
      public Image TT_Diagram
      {
         get { return m_diagram; }
         set { m_diagram = value; }
      }
      public string TT_Title
      {
         get { return m_title; }
         set { m_title = value; }
      }
      public string TT_Text
      {
         get { return m_text; }
         set { m_text = value; }
      }
      public string TT_Description
      {
         get { return m_description; }
         set { m_description = value; }
      }
      public GH_TooltipPalette TT_Palette
      {
         get { return m_palette; }
         // Only the palette repaints by itself. After changing the icon, title, text, diagram or
         // description, call ToolTipLayout.
         set { m_palette = value; Invalidate(); }
      }

      private Font TitleFont
      {
         // Returns a new font on each read, and the caller disposes it.
         get { return new Font(Font, FontStyle.Bold); }
      }

      /// <summary>
      /// The blocks of the tooltip from top to bottom: header (icon and title), text, diagram,
      /// description. Empty blocks take no room.
      /// </summary>
      private void ComputeBlocks(Graphics g, out Rectangle header, out Rectangle text, out Rectangle diagram, out Rectangle description)
      {
         int y = Margin_;
         int width = 0;

         Size title = Size.Empty;
         if (!string.IsNullOrEmpty(m_title))
            using (Font tf = TitleFont)
               title = Size.Ceiling(g.MeasureString(m_title, tf, MaxTextWidth));
         Size icon = m_icon == null ? Size.Empty : m_icon.Size;
         header = Rectangle.Empty;
         if (title.Width > 0 || icon.Width > 0)
         {
            // The margin between icon and title counts only when both are present. For example, a
            // 24 by 24 icon and a 100 by 16 title give a header 130 wide and 24 high.
            header = new Rectangle(Margin_, y, icon.Width + (icon.Width > 0 && title.Width > 0 ? Margin_ : 0) + title.Width, Math.Max(icon.Height, title.Height));
            y = header.Bottom + Margin_;
            width = Math.Max(width, header.Width);
         }

         text = Rectangle.Empty;
         if (!string.IsNullOrEmpty(m_text))
         {
            Size ts = Size.Ceiling(g.MeasureString(m_text, Font, MaxTextWidth));
            text = new Rectangle(Margin_, y, ts.Width, ts.Height);
            y = text.Bottom + Margin_;
            width = Math.Max(width, text.Width);
         }

         diagram = Rectangle.Empty;
         if (m_diagram != null)
         {
            diagram = new Rectangle(Margin_, y, m_diagram.Width, m_diagram.Height);
            y = diagram.Bottom + Margin_;
            width = Math.Max(width, diagram.Width);
         }

         description = Rectangle.Empty;
         if (!string.IsNullOrEmpty(m_description))
         {
            Size ds = Size.Ceiling(g.MeasureString(m_description, Font, MaxTextWidth));
            description = new Rectangle(Margin_, y, ds.Width, ds.Height);
            y = description.Bottom + Margin_;
            width = Math.Max(width, description.Width);
         }

         // A present header widens to the widest block, while an empty one stays empty.
         header.Width = Math.Max(header.Width, header.IsEmpty ? 0 : width);
      }

      /// <summary>
      /// Resizes the window to fit the current content.
      /// </summary>
      public void ToolTipLayout()
      {
         // The 1 by 1 bitmap exists only to provide a Graphics for measuring text.
         using (Bitmap bmp = new Bitmap(1, 1))
         using (Graphics g = Graphics.FromImage(bmp))
         {
            Rectangle header, text, diagram, description;
            ComputeBlocks(g, out header, out text, out diagram, out description);
            Rectangle all = Rectangle.Union(Rectangle.Union(header, text), Rectangle.Union(diagram, description));
            // The window reaches the bottom-right corner of all blocks plus one margin, with at
            // least 10 per side. For example, a lone text block 200 wide at x 6 gives a width of
            // 212. With no content at all, the size is 16 by 16.
            Size = new Size(Math.Max(all.Right, 10) + Margin_, Math.Max(all.Bottom, 10) + Margin_);
         }
         Invalidate();
      }

      private void PaletteColours(out Color back, out Color edge, out Color fore)
      {
         switch (m_palette)
         {
            case GH_TooltipPalette.White: back = Color.White; edge = Color.DimGray; fore = Color.Black; break;
            case GH_TooltipPalette.Black: back = Color.FromArgb(30, 30, 30); edge = Color.Black; fore = Color.White; break;
            case GH_TooltipPalette.Grey: back = Color.Gainsboro; edge = Color.DimGray; fore = Color.Black; break;
            case GH_TooltipPalette.Orange: back = Color.FromArgb(255, 200, 120); edge = Color.FromArgb(120, 60, 0); fore = Color.Black; break;
            case GH_TooltipPalette.Red: back = Color.FromArgb(255, 150, 140); edge = Color.FromArgb(120, 0, 0); fore = Color.Black; break;
            case GH_TooltipPalette.Green: back = Color.FromArgb(190, 240, 160); edge = Color.FromArgb(0, 80, 0); fore = Color.Black; break;
            // Covers Yellow and any other palette value.
            default: back = Color.FromArgb(255, 255, 225); edge = Color.FromArgb(118, 118, 118); fore = Color.Black; break;
         }
      }

      protected override void OnPaint(PaintEventArgs e)
      {
         Graphics g = e.Graphics;
         Color back, edge, fore;
         PaletteColours(out back, out edge, out fore);
         g.Clear(back);
         // The width and height are reduced by one because DrawRectangle also covers the right and
         // bottom pixel rows.
         using (Pen pen = new Pen(edge))
            g.DrawRectangle(pen, 0, 0, Width - 1, Height - 1);

         Rectangle header, text, diagram, description;
         // The blocks are measured again with the paint Graphics instead of being stored from
         // ToolTipLayout.
         ComputeBlocks(g, out header, out text, out diagram, out description);
         using (SolidBrush brush = new SolidBrush(fore))
         {
            int x = header.X;
            if (m_icon != null)
            {
               g.DrawImage(m_icon, x, header.Y, m_icon.Width, m_icon.Height);
               // The title starts one margin after the icon, matching the header width from
               // ComputeBlocks.
               x += m_icon.Width + Margin_;
            }
            if (!string.IsNullOrEmpty(m_title))
               using (Font tf = TitleFont)
                  g.DrawString(m_title, tf, brush, new RectangleF(x, header.Y, MaxTextWidth, header.Height));
            if (!text.IsEmpty)
               g.DrawString(m_text, Font, brush, text);
            if (m_diagram != null)
               g.DrawImage(m_diagram, diagram);
            if (!description.IsEmpty)
               g.DrawString(m_description, Font, brush, description);
         }
      }
   }
}
