/*
 * Modal Eto dialog that hosts a meshing-parameters editor above a right-aligned OK/Cancel row,
 * returning true when closed by OK and false when closed by Cancel or abort.
 */
using System;
using System.Linq.Expressions;

using Grasshopper.GUI.Base;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;

using Eto.Forms;
using Eto.Drawing;

namespace Grasshopper.GUI
{
  /// <summary>
  /// Implements a Dialog for Meshing Parameters
  /// </summary>
  public class GH_MeshingParameterDialog : Dialog<bool>
  {
    public GH_MeshingParametersFrontEnd MeshingParameters;

    /// <summary>
    /// Initializes a new GH_MeshingParamterDialog
    /// </summary>
    public GH_MeshingParameterDialog() : base()
    {
      InitializeComponent();
    }

    /// <summary>
    /// The editor's parameters start out null, so callers assign them after construction; the null
    /// layout item acts as a spacer that pushes both buttons to the right.
    /// </summary>
    private void InitializeComponent()
    {
      this.MeshingParameters = new GH_MeshingParametersFrontEnd();
      var btOK = new Button { Text = "OK" };
      var btCancel = new Button { Text = "Cancel" };

      btOK.Click += (sender, e) => Close(true);
      btCancel.Click += (sender, e) => Close(false);

      MeshingParameters.Parameters = null;
      Content = new StackLayout
      {
        HorizontalContentAlignment = HorizontalAlignment.Stretch,
        Padding = 5,
        Items =
        {
          new StackLayoutItem(MeshingParameters, true),
          new StackLayout
          {
            Orientation = Orientation.Horizontal,
            Spacing = 2,
            Items =
						{
							null,
							btOK,
							btCancel
						}
          }
        }
      };

      DefaultButton = btOK;
      AbortButton = btCancel;
      MinimumSize = new Eto.Drawing.Size(260, 0);
      Title = "Mesh Parameters";
    }

    private void OkButton_Click(object sender, EventArgs e)
    {
      this.Close(true);
    }

    private void CancelButton_Click(object sender, EventArgs e)
    {
      this.Close(false);
    }
  }
}
