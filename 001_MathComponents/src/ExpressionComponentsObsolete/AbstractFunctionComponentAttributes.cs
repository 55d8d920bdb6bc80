/*
 * Opens the expression editor when the component is double-clicked inside its bounds, using its
 * first input parameter. Double-clicks outside the bounds return Ignore so other handlers can
 * respond.
 */
using System;
using System.Linq;
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Attributes;
using Grasshopper.Kernel.Special;
using Grasshopper.Kernel.Types;

namespace MathComponents.ExpressionComponentsObsolete
{
    public class AbstractFunctionComponentAttributes : GH_ComponentAttributes
    {
        public AbstractFunctionComponentAttributes(Component_AbstractFunction_OBSOLETE comp) :
            base(comp)
        {
        }

        public override GH_ObjectResponse RespondToMouseDoubleClick(GH_Canvas sender, GH_CanvasMouseEvent e)
        {
            if (this.Bounds.Contains(e.CanvasLocation))
            {

                // Only input 0 is used, and it must be an ExpressionParameter for this cast to
                // succeed.
                ExpressionComponents.ExpressionParameter param = (ExpressionComponents.ExpressionParameter)Owner.Params.Input[0];
                param.DisplayExpressionEditor();

                return GH_ObjectResponse.Handled;
            }
            else return GH_ObjectResponse.Ignore;
        }
    }
}
