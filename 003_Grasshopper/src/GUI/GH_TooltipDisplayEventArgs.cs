/*
 * Carries data between GH_TooltipComponent and its PopulateTooltip handlers: the target control
 * and cursor position go in; title, text, description, icon, diagram and an optional stay-visible
 * region come back.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Grasshopper.GUI
{
   public sealed class GH_TooltipDisplayEventArgs : System.EventArgs
   {
      Bitmap m_icon;
      Bitmap m_diagram;
      string m_title;
      string m_text;
      string m_description;

      Control m_control;
      Point m_point;
      Rectangle m_region;

      /// <summary>
      /// Only created inside the library, with Region starting empty so the wiggle radius rule
      /// applies unless a handler sets one.
      /// </summary>
      internal GH_TooltipDisplayEventArgs(Control control, Point point)
      {
         m_region = Rectangle.Empty;
         m_control = control;
         m_point = point;
      }

      public Control Control
      {
         get { return m_control; }
      } // Parent control
      public Point Point
      {
         get { return m_point; }
      } // Mouse position inside Parent
      public Bitmap Icon
      {
         get { return m_icon; }
         set { m_icon = value; }
      }
      public Bitmap Diagram
      {
         get { return m_diagram; }
         set { m_diagram = value; }
      }
      public string Title
      {
         get { return m_title; }
         set { m_title = value; }
      }
      public string Text
      {
         get { return m_text; }
         set { m_text = value; }
      }
      public string Description
      {
         get { return m_description; }
         set { m_description = value; }
      }
      public bool Valid
      {
         // Example: Title null and Text "Area" is valid; both null or empty is not, and the
         // tooltip is then hidden.
         get { return (!string.IsNullOrEmpty(Title) || !string.IsNullOrEmpty(Text)); }
      }
      /// <summary>
      /// Uses the same client coordinates as Point; moving inside it keeps the tooltip open and
      /// makes it follow the cursor.
      /// </summary>
      public Rectangle Region
      {
         get { return m_region; }
         set { m_region = value; }
      }
   }
}
