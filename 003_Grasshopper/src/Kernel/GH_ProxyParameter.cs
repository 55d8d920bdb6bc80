using System;
using Grasshopper.Kernel.Types;

namespace Grasshopper.Kernel
{
    /// <summary>
    /// A stand-in source that only records the ID of a parameter that is not present yet (for
    /// example while a file is being read). GH_Param.RelinkProxySources swaps it for the real
    /// parameter once that one exists; proxies can be removed without warning.
    /// </summary>
    public class GH_ProxyParameter : GH_Param<IGH_Goo>, IGH_ProxyParameter
    {
        private readonly Guid m_proxy;

        public GH_ProxyParameter(Guid proxyId)
          : base(new GH_InstanceDescription("Proxy", "Proxy", "Stands in for the parameter " + proxyId.ToString("B"), "Params", "Util"))
        {
            m_proxy = proxyId;
            CreateAttributes();
        }

        /// <summary> Gets the ID of the parameter this proxy stands in for. </summary>
        public Guid ProxyGuid
        {
            get { return m_proxy; }
        }

        public override Guid ComponentGuid
        {
            get { return new Guid("{0F2D6A0E-41C4-4B4A-9E37-6B1E4C8A2D51}"); }
        }
    }
}
