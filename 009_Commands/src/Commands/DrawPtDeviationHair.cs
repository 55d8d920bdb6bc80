/*
 * Draws deviation markers in Rhino's viewport overlay, each a point with an optional line, tinted
 * by a color slot chosen through HairColor. Callers fill the shared list with AddHair or AddPoint
 * and set slot colors with SetColor. DrawOverlay then paints every entry, in insertion order, on
 * each redraw. Adding only appends, so ClearHairs is needed before refilling to avoid duplicates.
 */
using System.Collections.Generic;
using Eto.Drawing;
using Rhino.Display;
using Rhino.Geometry;

namespace Commands.Commands
{
    public class DrawPtDeviationHair : DisplayConduit
    {
        /// <summary>
        /// One drawn entry: always a point, plus Line when DrawLne is true; ColorIndex picks the
        /// slot in m_colors.
        /// </summary>
        class Hair
        {
            public HairColor ColorIndex { get; set; }
            public bool DrawLne { get; set; }
            public Point3d Point { get; set; }
            public Line Line { get; set; }
        }

        /// <summary>
        /// One color per slot, indexed by (int)HairColor; slots never set through SetColor keep
        /// default(Color).
        /// </summary>
        readonly System.Drawing.Color[] m_colors = new System.Drawing.Color[5];
        readonly List<Hair> m_hairs = new List<Hair>();

        public Line[] GetHairs(out HairColor[] colors)
        {
            List<Line> result = new List<Line>();
            List<HairColor> color_result = new List<HairColor>();

            foreach( var hair in m_hairs)
            {
                // Point-only entries are skipped, so both arrays stay parallel and may be shorter
                // than the hair list.
                if( hair.DrawLne)
                {
                    result.Add(hair.Line);
                    color_result.Add(hair.ColorIndex);
                }
            }

            colors = color_result.ToArray();
            return result.ToArray();
        }

        public void SetColor(HairColor which, Color color)
        {
            // Unknown is ignored, so no slot changes for it.
            if (which != HairColor.Unknown)
            {
                m_colors[(int)which] = PointDeviationData.ConvertEtoColor(color);
            }
        }

        public void ClearHairs()
        {
            m_hairs.Clear();
        }

        public void AddHair(Line l, Point3d p, HairColor which)
        {
            Hair hair = new Hair()
            {
                Line = l,
                DrawLne = true,
                Point = p,
                ColorIndex = which
            };
            m_hairs.Add(hair);
        }

        public void AddPoint(Point3d p, HairColor which)
        {
            Hair hair = new Hair()
            {
                DrawLne = false,
                Point = p,
                ColorIndex = which
            };
            m_hairs.Add(hair);
        }

        protected override void DrawOverlay(DrawEventArgs e)
        {
            foreach (var hair in m_hairs)
            {
                var color = m_colors[(int)hair.ColorIndex];

                if (hair.DrawLne)
                {
                    e.Display.DrawLine(hair.Line, color);
                }
                e.Display.DrawPoint(hair.Point, Rhino.Display.PointStyle.ControlPoint, 2, color);
            }
        }
    }
}
