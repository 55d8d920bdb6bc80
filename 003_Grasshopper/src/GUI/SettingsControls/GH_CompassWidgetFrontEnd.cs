/*
 * Binds three Eto checkboxes to options shared across GH_CompassWidget: whether the compass is
 * shown, whether object bubbles are drawn, and whether bubbles are limited to selected objects.
 * Load pulls the current values into the boxes and then subscribes to the widget's change events,
 * and UnLoad removes those subscriptions. Each box writes its value back and redraws the canvas.
 */
using System;
using Eto.Forms;
using Grasshopper.Kernel;
using Grasshopper.GUI.Widgets;
using Grasshopper.Kernel.Types;

namespace Grasshopper.GUI.SettingsControls
{
  public class GH_CompassWidgetFrontEnd : Eto.Forms.Panel
  {
    internal Eto.Forms.ImageView WidgetIcon;
    internal Eto.Forms.CheckBox checkShow;
    internal Eto.Forms.CheckBox checkDrawObjects;
    internal Eto.Forms.CheckBox checkDrawSelected;

    public GH_CompassWidgetFrontEnd ()
    {
      // UnLoad undoes the subscriptions made on Load, so the shared widget events stop calling
      // into this panel once it is unloaded.
      UnLoad += GH_CompassWidgetFrontEnd_HandleDestroyed;
      Load += GH_CompassWidgetFrontEnd_Load;
      InitializeComponent();
    }

    void GH_CompassWidgetFrontEnd_Load (object sender, EventArgs e)
    {
      // Both syncs run before subscribing, so the boxes start from the current widget state even
      // if no change event follows.
      WidgetVisibleChanged();
      WidgetDisplayChanged();
      GH_CompassWidget.WidgetVisibleChanged += WidgetVisibleChanged;
      GH_CompassWidget.WidgetDrawModeChanged += WidgetDisplayChanged;
    }
    void GH_CompassWidgetFrontEnd_HandleDestroyed (object sender, EventArgs e)
    {
      GH_CompassWidget.WidgetVisibleChanged -= WidgetVisibleChanged;
      GH_CompassWidget.WidgetDrawModeChanged -= WidgetDisplayChanged;
    }

    private void WidgetVisibleChanged ( )
    {
      checkShow.Checked = GH_CompassWidget.SharedVisible;
    }

    private void WidgetDisplayChanged ( )
    {
      checkDrawObjects.Checked = GH_CompassWidget.DrawObjects;
      checkDrawSelected.Checked = GH_CompassWidget.DrawSelectionOnly;
    }

    private void InitializeComponent ( )
    {
      this.WidgetIcon = new Eto.Forms.ImageView();
      this.checkDrawSelected = new Eto.Forms.CheckBox();
      this.checkShow = new Eto.Forms.CheckBox();
      this.checkDrawObjects = new Eto.Forms.CheckBox();

      checkDrawSelected.CheckedChanged += checkDrawSelected_CheckedChanged;
      checkShow.CheckedChanged += checkShow_CheckedChanged;
      checkDrawObjects.CheckedChanged += checkDrawObjects_CheckedChanged;

      WidgetIcon.Image = Grasshopper.EtoResources.Res_ComponentIcons.Widget_Compass_24x24;

      checkDrawSelected.Text = "Only draw selected objects";
      checkDrawSelected.ToolTip = "If checked, bubbles will be drawn only for selected objects";

      checkShow.Text = "Show Compass widget";

      checkDrawObjects.Text = "Draw object bubbles";
      checkDrawObjects.ToolTip = "If checked, small black bubbles will be drawn to indicate the position of components relative to the Compass";

      // The icon sits on the left, and the three checkboxes are stacked vertically inside an item
      // created with expand = true, so they take the remaining width.
      base.Content = new Eto.Forms.StackLayout( ){
        Orientation = Eto.Forms.Orientation.Horizontal,
        Spacing = 5,
        Items = {
          WidgetIcon,
          new StackLayoutItem( new Eto.Forms.StackLayout( ){
            Spacing = 5,
            Items = {
              checkShow,
              checkDrawObjects,
              checkDrawSelected
            }
          }, true )
        }
      };
    }

    private void checkShow_CheckedChanged (object sender, EventArgs e)
    {
      // Eto's Checked is a nullable bool, so a null (indeterminate) state is stored as false.
      GH_CompassWidget.SharedVisible = checkShow.Checked ?? false;
      Instances.RedrawCanvas();
    }

    private void checkDrawObjects_CheckedChanged (object sender, EventArgs e)
    {
      GH_CompassWidget.DrawObjects = checkDrawObjects.Checked ?? false;
      Instances.RedrawCanvas();
      // The selected-only option matters only while bubbles are drawn, so its box is enabled
      // exactly when "Draw object bubbles" is ticked; a null state disables it.
      checkDrawSelected.Enabled = checkDrawObjects.Checked ?? false;
    }

    private void checkDrawSelected_CheckedChanged (object sender, EventArgs e)
    {
      GH_CompassWidget.DrawSelectionOnly = checkDrawSelected.Checked ?? false;
      Instances.RedrawCanvas();
    }
  }
}
