using System.Collections.Generic;
using Rhino.Geometry;

namespace SurfaceComponents.SolidComponents
{
    /// <summary>
    /// Pieces of one region across successive boolean steps: Generation0 holds the current pieces,
    /// the results of a step collect apart until NextGeneration promotes them.
    /// </summary>
    public class CurveSets
    {
        public List<Curve> Generation0 = new List<Curve>();
        private List<Curve> m_generation1 = new List<Curve>();

        public CurveSets(Curve curve)
        {
            Generation0.Add(curve);
        }

        public void AppendNewCurves(Curve[] curves)
        {
            if (curves == null) return;
            foreach (Curve curve in curves)
                if (curve != null)
                    m_generation1.Add(curve);
        }

        public void NextGeneration()
        {
            Generation0 = m_generation1;
            m_generation1 = new List<Curve>();
        }
    }
}
