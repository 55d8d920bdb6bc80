/*
 * Models one stop of a colour gradient: a parameter position with a left and a right colour, a
 * selection flag and an identifier. Grips sort by parameter, with the identifier breaking ties.
 * Write and Read persist the identifier, parameter and both colours, and Blend linearly
 * interpolates two colours channel by channel.
 */
using System;
using System.Drawing;
using GH_IO.Serialization;

namespace Grasshopper.GUI.Gradient
{
    public class GH_Grip : IComparable<GH_Grip>, GH_IO.GH_ISerializable
    {
        private Guid m_gripId;
        private bool m_selected;
        private double m_parameter;
        private Color m_colour0, m_colour1;

        public GH_Grip()
        {
            m_gripId = Guid.NewGuid();
        }

        public GH_Grip(double parameter, Color colour) : this(parameter, colour, colour) { }
        public GH_Grip(double parameter, Color colourLeft, Color colourRight) : this()
        {
            m_gripId = Guid.NewGuid();
            m_parameter = parameter;
            m_colour0 = colourLeft;
            m_colour1 = colourRight;
        }

        /// <summary>
        /// Copies every field including the identifier, so the copy compares and serializes as the
        /// same grip; call MutateId afterwards when a distinct grip is wanted.
        /// </summary>
        public GH_Grip(GH_Grip other)
        {
            if (other == null) throw new ArgumentNullException("other");

            m_gripId = other.m_gripId;
            m_selected = other.m_selected;
            m_parameter = other.m_parameter;
            m_colour0 = other.m_colour0;
            m_colour1 = other.m_colour1;
        }

        /// <summary>
        /// Orders by parameter first; equal parameters fall back to the identifier, so two distinct
        /// grips at the same position still get a fixed, non-zero order.
        /// </summary>
        public int CompareTo(GH_Grip other)
        {
            int cmp = m_parameter.CompareTo(other.m_parameter);
            if (cmp == 0) cmp = GripId.CompareTo(other.GripId);
            return cmp;
        }

        public Guid GripId => m_gripId;

        public void MutateId()
        {
            m_gripId = Guid.NewGuid();
        }
        public bool IsValid
        {
            get
            {
                // An empty identifier or a NaN parameter makes the grip invalid; infinite
                // parameters still pass.
                if (m_gripId == Guid.Empty) return false;
                if (double.IsNaN(m_parameter)) return false;
                return true;
            }
        }

        public bool Selected
        {
            get => m_selected;
            set => m_selected = value;
        }
        public double Parameter
        {
            get => m_parameter;
            set => m_parameter = value;
        }
        public Color ColourLeft
        {
            get => m_colour0;
            set => m_colour0 = value;
        }
        public Color ColourRight
        {
            get => m_colour1;
            set => m_colour1 = value;
        }
        public GH_GripType Type
        {
            get
            {
                // Equal left and right colours mean the gradient passes through this stop without
                // a jump.
                if (m_colour0 == m_colour1) return GH_GripType.Continuous;
                return GH_GripType.Discontinuous;
            }
        }

        public bool Write(GH_IWriter writer)
        {
            writer.SetGuid("Id", GripId);
            writer.SetDouble("Factor", Parameter);
            writer.SetDrawingColor("Colour", 0, m_colour0);
            writer.SetDrawingColor("Colour", 1, m_colour1);
            return true;
        }

        public bool Read(GH_IReader reader)
        {
            // Every field is reset first, so keys missing from the reader leave a fresh
            // identifier, parameter 0 and white colours instead of stale state.
            MutateId();

            Selected = false;
            m_parameter = 0.0;
            m_colour0 = Color.White;
            m_colour1 = Color.White;

            reader.TryGetDouble("factor", ref m_parameter);
            reader.TryGetDrawingColor("color", 0, ref m_colour0);
            reader.TryGetDrawingColor("color", 1, ref m_colour1);

            // These keys are read after the ones above and match what Write stores, so where both
            // sets are present these values win.
            reader.TryGetDouble("Factor", ref m_parameter);
            reader.TryGetDrawingColor("Colour", 0, ref m_colour0);
            reader.TryGetDrawingColor("Colour", 1, ref m_colour1);

            // The identifier is replaced only when one is stored; otherwise the new one from
            // MutateId stays.
            if (reader.ItemExists("Id")) m_gripId = reader.GetGuid("Id");
            return true;
        }

        private static int Clip255(int v) => v < 0 ? 0 : (v > 255 ? 255 : v);
        /// <summary>
        /// Convert.ToInt32 rounds halfway values to the nearest even integer, so 127.5 becomes 128
        /// and 126.5 becomes 126.
        /// </summary>
        private static int Clip255(double v) => v <= 0.0 ? 0 : (v >= 255.0 ? 255 : Convert.ToInt32(v));
        private static double Clip1(double v) => v < 0.0 ? 0.0 : (v > 1.0 ? 1.0 : v);

        private static Color RGB(int R, int G, int B) => Color.FromArgb(Clip255(R), Clip255(G), Clip255(B));
        private static Color ARGB(int A, int R, int G, int B) => Color.FromArgb(Clip255(A), Clip255(R), Clip255(G), Clip255(B));
        private static Color RGB(double R, double G, double B) => Color.FromArgb(Clip255(R), Clip255(G), Clip255(B));
        private static Color ARGB(double A, double R, double G, double B) => Color.FromArgb(Clip255(A), Clip255(R), Clip255(G), Clip255(B));

        /// <summary>
        /// Each channel is A + t·(B − A), then clamped; t is not limited, so values outside 0..1
        /// extrapolate before clipping. Example: a red channel from 0 to 255 at t = 0.5 gives
        /// 127.5, stored as 128.
        /// </summary>
        public static Color Blend(Color A, Color B, double t)
        {
            return ARGB(
                Convert.ToInt32(A.A) + t * (Convert.ToInt32(B.A) - A.A),
                Convert.ToInt32(A.R) + t * (Convert.ToInt32(B.R) - A.R),
                Convert.ToInt32(A.G) + t * (Convert.ToInt32(B.G) - A.G),
                Convert.ToInt32(A.B) + t * (Convert.ToInt32(B.B) - A.B));
        }
    }
}
