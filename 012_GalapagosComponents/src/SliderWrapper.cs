/*
 * Holds a Grasshopper number slider and renders it as its nick name; a null slider yields a fixed
 * placeholder text instead of throwing.
 */
using Grasshopper.Kernel;
using Grasshopper.GUI.Canvas;

namespace GalapagosComponents
{
    public class SliderWrapper
    {
        public Grasshopper.Kernel.Special.GH_NumberSlider slider;

        public SliderWrapper( Grasshopper.Kernel.Special.GH_NumberSlider local_slider )
        {
            this.slider = local_slider;
        }

        public override string ToString()
        {
            if ( slider == null ) return "blank slider";
            return slider.NickName;
        }
    }
}
