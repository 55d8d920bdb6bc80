using Eto.Drawing;
using Eto.Forms;
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Attributes;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using Grasshopper.GUI;
using Grasshopper.GUI.Base;
using Grasshopper.GUI.Canvas;
using Rhino.Geometry;
using System;
using System.Windows.Forms;

namespace GalapagosComponents {
  /// <summary>
  ///   A <see cref="Eto.Forms.Dialog"/> that allows the user to enter in the parameters required
  ///   when creating a new random GeneList.
  /// </summary>
  public partial class GalapagosGeneListEditor : Eto.Forms.Dialog<bool> {
    /// <summary>
    /// Dialog result is true only when OK closes it and false on Cancel; callers read the chosen
    /// count, decimals and range straight from the scroller and slider fields.
    /// </summary>
    public GalapagosGeneListEditor() {
      // Initialize the form
      InitializeComponent();
    }

    /// <summary>
    /// Handles the <see cref="GH_Slider.ValueChanged" /> event of the DecimalSlider control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">
    /// The <see cref="GH_SliderEventArgs" /> instance containing the event data.
    /// </param>
    private void DecimalSlider_ValueChanged(object sender, Grasshopper.GUI.Base.GH_SliderEventArgs e) {
      // Update the number of decimals displayed
      MinimumScroller.DecimalPlaces = Convert.ToInt32(DecimalSlider.Value);
      // Both range scrollers follow the decimal slider, whose range is 0 to 6, so the bounds never
      // show more digits than the genes will carry.
      MaximumScroller.DecimalPlaces = Convert.ToInt32(DecimalSlider.Value);
    }
  }
}
