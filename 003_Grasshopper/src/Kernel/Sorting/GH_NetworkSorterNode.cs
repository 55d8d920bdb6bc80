/*
 * Performs one step of a force-directed layout for a single document object. Callers construct a
 * node, call ConstructLinkForces and ConstructNodeForces, then AdjustTarget. AdjustTarget adds the
 * two accumulated forces, damps and clamps them, and moves the object. m_pivot is the centre of
 * the bounds captured at construction, and AdjustTarget does not update it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Grasshopper.Kernel.Sorting
{
    public class GH_NetworkSorterNode
    {
        protected IGH_DocumentObject m_target;

        protected PointF m_pivot;

        protected float m_pull_x;

        protected float m_pull_y;
        protected float m_push_x;

        protected float m_push_y;

        public GH_NetworkSorterNode(IGH_DocumentObject obj_target)
        {
            m_target = obj_target;
            RectangleF bounds = obj_target.Attributes.Bounds;
            m_pivot = new PointF((0.5f * (bounds.Left + bounds.Right)), (0.5f * (bounds.Top + bounds.Bottom)));
        }

        /// <summary>
        /// Sums a force over every parameter in the target's attribute tree, including child
        /// attributes, and every source wired into it. Each force points from the source's output
        /// grip to the parameter's input grip and has magnitude 1000/d². Example: grips 10 apart
        /// along x give d² = 100, strength 10 and a force of (10, 0). Coincident grips are skipped
        /// so there is no division by zero.
        /// </summary>
        public void ConstructLinkForces()
        {
            m_pull_x = 0;
            m_pull_y = 0;
            List<IGH_Attributes> attributesList = new List<IGH_Attributes>();
            m_target.Attributes.AppendToAttributeTree(attributesList);
            foreach (IGH_Attributes attributes in attributesList)
            {
                if (attributes.DocObject is IGH_Param)
                {
                    IGH_Param param = (IGH_Param)attributes.DocObject;
                    PointF ptInput = param.Attributes.InputGrip;
                    PointF ptSource = PointF.Empty;
                    foreach (IGH_Param source in param.Sources)
                    {
                        ptSource = source.Attributes.OutputGrip;
                        float x = ptInput.X - ptSource.X;
                        float y = ptInput.Y - ptSource.Y;
                        float lengthSquared = (x * x) + (y * y);
                        if (lengthSquared <= 0f)
                            continue;
                        float length = Convert.ToSingle(Math.Sqrt(lengthSquared));
                        float strength = 1000f / lengthSquared;
                        x /= length;
                        y /= length;
                        x *= strength;
                        y *= strength;
                        m_pull_x += x;
                        m_pull_y += y;
                    }
                }
            }
        }

        /// <summary>
        /// Adds a repulsion from every other object, matched by InstanceGuid, so the target in the
        /// list is ignored. The force points from the nearest point on that object's bounds to the
        /// pivot, with magnitude 1000/d⁴; at d = 10 that is 0.1. A pivot within about 0.32 of the
        /// box, or inside it, adds a fixed (100, 100) instead.
        /// </summary>
        public void ConstructNodeForces(List<IGH_DocumentObject> objs)
        {
            m_push_x = 0;
            m_push_y = 0;
            foreach (IGH_DocumentObject obj in objs)
            {
                if (m_target.InstanceGuid != obj.InstanceGuid)
                {
                    PointF closest;
                    closest = default(PointF);
                    RectangleClosestPoint(obj.Attributes.Bounds, ref closest);
                    float x = m_pivot.X - closest.X;
                    float y = m_pivot.Y - closest.Y;
                    float lengthSquared = (x * x) + (y * y);
                    if (lengthSquared < 0.1f)
                    {
                        m_push_x += 100f;
                        m_push_y += 100f;
                    }
                    else
                    {
                        float length = Convert.ToSingle(Math.Sqrt(lengthSquared));
                        float strength = 1000f / (lengthSquared * lengthSquared);
                        x /= length;
                        y /= length;
                        x *= strength;
                        y *= strength;
                        m_push_x += x;
                        m_push_y += y;
                    }
                }
            }
        }

        /// <summary>
        /// Clamps the pivot into the rectangle along each axis, giving the nearest point on the
        /// rectangle. A pivot inside the rectangle is returned unchanged.
        /// </summary>
        protected void RectangleClosestPoint(RectangleF rec, ref PointF pt)
        {
            if (m_pivot.X <= rec.Left)
            {
                if (m_pivot.Y <= rec.Top)
                {
                    pt.X = rec.Left;
                    pt.Y = rec.Top;
                }
                else if (m_pivot.Y >= rec.Bottom)
                {
                    pt.X = rec.Left;
                    pt.Y = rec.Bottom;
                }
                else
                {
                    pt.X = rec.Left;
                    pt.Y = m_pivot.Y;
                }
            }
            else if (m_pivot.X >= rec.Right)
            {
                if (m_pivot.Y <= rec.Top)
                {
                    pt.X = rec.Right;
                    pt.Y = rec.Top;
                }
                else if (m_pivot.Y >= rec.Bottom)
                {
                    pt.X = rec.Right;
                    pt.Y = rec.Bottom;
                }
                else
                {
                    pt.X = rec.Right;
                    pt.Y = m_pivot.Y;
                }
            }
            else
            {
                if (m_pivot.Y <= rec.Top)
                {
                    pt.X = m_pivot.X;
                    pt.Y = rec.Top;
                }
                else if (m_pivot.Y >= rec.Bottom)
                {
                    pt.X = m_pivot.X;
                    pt.Y = rec.Bottom;
                }
                else
                {
                    pt.X = m_pivot.X;
                    pt.Y = m_pivot.Y;
                }
            }
        }

        /// <summary>
        /// Example: pull (10, 0) plus push (0.1, 0) with bDamp 0.5 gives (5.05, 0). A fixed overlap
        /// push of (100, 100) is cut to ±bLimit on each axis. A zero result moves nothing and skips
        /// the layout; otherwise PerformLayout refreshes the attributes after the pivot is moved.
        /// </summary>
        public void AdjustTarget(float bDamp = 1.0f, float bLimit = 100f)
        {
            float x = m_pull_x + m_push_x;
            float y = m_pull_y + m_push_y;

            x *= bDamp;
            y *= bDamp;

            x = Math.Min(Math.Max(-bLimit, x), bLimit);
            y = Math.Min(Math.Max(-bLimit, y), bLimit);

            if ((x != 0) || (y != 0))
            {
                m_target.Attributes.Pivot = m_target.Attributes.Pivot + new SizeF(x, y);
                m_target.Attributes.PerformLayout();
            }
        }
    }
}
