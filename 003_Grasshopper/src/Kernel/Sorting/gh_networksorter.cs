/*
 * Lays out document objects by simulated forces. CreateNodeList wraps each object to move in a
 * node, replacing any earlier nodes, and CreateContext supplies the objects that those nodes are
 * checked against. Sort runs two passes: every node builds its link forces and its forces against
 * the context first, and only then does each node's AdjustTarget run with the damping and limit
 * values.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Special;

using Grasshopper.Kernel.Sorting;
namespace Grasshopper.Kernel.Sorting
{
    public class GH_NetworkSorter
    {
        protected List<IGH_DocumentObject> m_context;
        protected List<GH_NetworkSorterNode> m_nodes = new List<GH_NetworkSorterNode>();
        public GH_NetworkSorter()
        {

        }

        public void CreateNodeList(List<IGH_DocumentObject> objs)
        {
            m_nodes.Clear();
            m_nodes.Capacity = objs.Count;

            foreach (IGH_DocumentObject obj in objs)
            {
                GH_NetworkSorterNode node = new GH_NetworkSorterNode(obj);
                m_nodes.Add(node);
            }
        }

        public void CreateContext(List<IGH_DocumentObject> objs)
        {
            m_context = objs;
        }

        public void Sort(float bDamp = 1f, float bLimit = 100f)
        {
            // Sort throws if CreateContext was never called, and returns with nothing done when
            // there are no nodes.
            if (m_context == null)
                throw (new Exception("Context hasn't been constructed"));
            if (m_nodes.Count == 0)
                return;

            //'Sequence nodes, construct link forces
            foreach (GH_NetworkSorterNode node in m_nodes)
            {
                node.ConstructLinkForces();
                node.ConstructNodeForces(m_context);
            }

            //'Repel-slide all the nodes
            foreach (GH_NetworkSorterNode node in m_nodes)
            {
                node.AdjustTarget(bDamp, bLimit);
            }
        }
    }
}
