/*
 * Opens the expression editor of the owning obsolete expression component when the user
 * double-clicks inside the component's bounds on the canvas.
 */
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel.Attributes;

namespace MathComponents.ExpressionComponentsObsolete {
    [System.Obsolete]
    public class ExpressionComponentAttributes_OBSOLETE : GH_ComponentAttributes {
        public ExpressionComponentAttributes_OBSOLETE(Component_Expression_N_OBSOLETE comp)
          : base(comp) { }

        public override GH_ObjectResponse RespondToMouseDoubleClick(GH_Canvas sender, GH_CanvasMouseEvent e) {
            // Double-clicks outside Bounds return Ignore, so the canvas can handle them instead.
            if (Bounds.Contains(e.CanvasLocation)) {
                ((Component_Expression_N_OBSOLETE)Owner).DisplayExpressionEditor();
                return GH_ObjectResponse.Handled;
            } else return GH_ObjectResponse.Ignore;
        }
    }
}
