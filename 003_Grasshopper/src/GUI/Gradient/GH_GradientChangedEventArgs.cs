/*
 * Carries a gradient and an intermediate flag as event data for a gradient change; both are set
 * once in the constructor and only readable afterwards.
 */
using System;

namespace Grasshopper.GUI.Gradient
{
    public class GH_GradientChangedEventArgs : EventArgs
    {
        private GH_Gradient m_gradient;
        private bool m_intermediate;

        public GH_GradientChangedEventArgs(GH_Gradient gradient, bool intermediate)
        {
            m_gradient = gradient;
            m_intermediate = intermediate;
        }

        public GH_Gradient Gradient => m_gradient;
        public bool Intermediate => m_intermediate;
    }
}
