/*
 * Three transform descriptions, a plane-to-plane orientation, a translation by a vector and a
 * projection onto a plane, each hold a little geometry and turn it into a Rhino Transform matrix
 * only when ToMatrix is called. Each also gives a display string and saves its fields as separate
 * named doubles through the GH_IO writer, which Read later fetches by the same keys. A plane is
 * stored as its origin plus its X and Y axes; the Z axis is not written and comes back when Read
 * rebuilds the Plane from those axes. Duplicate rebuilds an instance from the current fields, and
 * Reverse builds the opposite operation where one exists.
 */
using Rhino.Geometry;
using GH_IO;
using GH_IO.Serialization;

namespace Grasshopper.Kernel.Types.Transforms
{
    /// <summary>
    /// Defines an orienation transform. Orientation transforms take geometry from a Source plane and map it
    /// so that is oriented in a Target plane.
    /// </summary>
    public class Orientation : ITransform, GH_ISerializable
    {
        /// <summary>
        /// Source and target frames; the parameterless constructor leaves both at the default Plane
        /// value until the properties or Read set them.
        /// </summary>
        Plane m_source;
        Plane m_target;

        public Orientation() { }
        public Orientation(Plane source, Plane target)
        {
            m_source = source;
            m_target = target;
        }

        public ITransform Duplicate()
        {
            return new Orientation(m_source, m_target);
        }

        public ITransform Reverse()
        {
            // Swapping the frames gives the mapping that carries geometry from the target frame
            // back to the source frame.
            return new Orientation(TargetFrame, SourceFrame);
        }

        public Plane SourceFrame
        {
            get { return m_source; }
            set { m_source = value; }
        }

        public Plane TargetFrame
        {
            get { return m_target; }
            set { m_target = value; }
        }

        public string Name
        {
            get { return "Orientation"; }
        }

        /// <summary>
        /// Builds the matrix in two change-of-basis steps through WorldXY. The WorldXY branches are
        /// the same product with the factor that has WorldXY on both sides left out.
        /// </summary>
        public Transform ToMatrix()
        {
            // Equal frames need no motion, so identity is returned before any basis change is
            // computed.
            if (m_source == m_target) return Transform.Identity;

            if (m_source == Plane.WorldXY)
            {
                if (m_target == Plane.WorldXY)
                    return Transform.Identity;
                return Transform.ChangeBasis(m_target, Plane.WorldXY);
            }

            if (m_target == Plane.WorldXY)
            {
                return Transform.ChangeBasis(Plane.WorldXY, m_source);
            }

            // In the general case t1 * t0 applies t0 first. For example, a source at origin
            // (1,0,0) and a target at (0,5,0), both with world axes, give a net move of (-1,5,0).
            Transform t0 = Transform.ChangeBasis(Plane.WorldXY, m_source);
            Transform t1 = Transform.ChangeBasis(m_target, Plane.WorldXY);
            return t1 * t0;
        }

        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// Writes 18 doubles: origin, X axis and Y axis for each of the two frames. The key names
        /// must stay the same as those Read uses.
        /// </summary>
        public bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            writer.SetDouble("source.origin.x", m_source.OriginX);
            writer.SetDouble("source.origin.y", m_source.OriginY);
            writer.SetDouble("source.origin.z", m_source.OriginZ);

            writer.SetDouble("source.xaxis.x", m_source.XAxis.X);
            writer.SetDouble("source.xaxis.y", m_source.XAxis.Y);
            writer.SetDouble("source.xaxis.z", m_source.XAxis.Z);

            writer.SetDouble("source.yaxis.x", m_source.YAxis.X);
            writer.SetDouble("source.yaxis.y", m_source.YAxis.Y);
            writer.SetDouble("source.yaxis.z", m_source.YAxis.Z);

            writer.SetDouble("target.origin.x", m_target.OriginX);
            writer.SetDouble("target.origin.y", m_target.OriginY);
            writer.SetDouble("target.origin.z", m_target.OriginZ);

            writer.SetDouble("target.xaxis.x", m_target.XAxis.X);
            writer.SetDouble("target.xaxis.y", m_target.XAxis.Y);
            writer.SetDouble("target.xaxis.z", m_target.XAxis.Z);

            writer.SetDouble("target.yaxis.x", m_target.YAxis.X);
            writer.SetDouble("target.yaxis.y", m_target.YAxis.Y);
            writer.SetDouble("target.yaxis.z", m_target.YAxis.Z);

            return true;
        }

        public bool Read(GH_IO.Serialization.GH_IReader reader)
        {
            // Each frame is rebuilt from its origin and its two stored axes, so Read only fills
            // the fields that Write saved.
            Point3d so = new Point3d(reader.GetDouble("source.origin.x"), reader.GetDouble("source.origin.y"), reader.GetDouble("source.origin.z"));
            Vector3d sx = new Vector3d(reader.GetDouble("source.xaxis.x"), reader.GetDouble("source.xaxis.y"), reader.GetDouble("source.xaxis.z"));
            Vector3d sy = new Vector3d(reader.GetDouble("source.yaxis.x"), reader.GetDouble("source.yaxis.y"), reader.GetDouble("source.yaxis.z"));
            m_source = new Plane(so, sx, sy);

            Point3d to = new Point3d(reader.GetDouble("target.origin.x"), reader.GetDouble("target.origin.y"), reader.GetDouble("target.origin.z"));
            Vector3d tx = new Vector3d(reader.GetDouble("target.xaxis.x"), reader.GetDouble("target.xaxis.y"), reader.GetDouble("target.xaxis.z"));
            Vector3d ty = new Vector3d(reader.GetDouble("target.yaxis.x"), reader.GetDouble("target.yaxis.y"), reader.GetDouble("target.yaxis.z"));
            m_target = new Plane(to, tx, ty);

            return true;
        }
    }

    /// <summary>
    /// Translation instructs rhino to move geometry a certain distance along a vector.
    /// </summary>
    public class Translation : ITransform, GH_ISerializable
    {
        /// <summary>
        /// Offset that is applied to geometry, with its length in model units.
        /// </summary>
        Vector3d m_translation;

        public Translation() { }

        public Translation(Vector3d translation)
        {
            m_translation = translation;
        }

        public ITransform Duplicate()
        {
            return new Translation(m_translation);
        }

        public ITransform Reverse()
        {
            // Negating the vector undoes the move; for example, (1,2,0) reverses to (-1,-2,0).
            return new Translation(-TranslationVector);
        }

        public Vector3d TranslationVector
        {
            get { return m_translation; }
            set { m_translation = value; }
        }

        public string Name
        {
            get { return "Translation"; }
        }

        public Transform ToMatrix()
        {
            return Transform.Translation(m_translation);
        }

        public override string ToString()
        {
            // A Z that is exactly zero drops the third value. The format 0.0# shows one or two
            // decimals, so (3, 1.256, 0) gives "Move (3.0,1.26)". The decimal separator follows
            // the current culture.
            if (m_translation.Z == 0)
                return string.Format("Move ({0:0.0#},{1:0.0#})", m_translation.X, m_translation.Y);
            return string.Format("Move ({0:0.0#},{1:0.0#},{2:0.0#})", m_translation.X, m_translation.Y, m_translation.Z);
        }

        public bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            // Uses the short keys tx, ty and tz, which Read expects.
            writer.SetDouble("tx", m_translation.X);
            writer.SetDouble("ty", m_translation.Y);
            writer.SetDouble("tz", m_translation.Z);

            return true;
        }

        public bool Read(GH_IO.Serialization.GH_IReader reader)
        {
            m_translation = new Vector3d(reader.GetDouble("tx"), reader.GetDouble("ty"), reader.GetDouble("tz"));

            return true;
        }
    }

    /// <summary>
    /// Projection instructs Rhino to project (deform) geometry onto a plane.
    /// </summary>
    public class Projection : ITransform, GH_ISerializable
    {
        /// <summary>
        /// Plane that geometry is flattened onto; its origin and normal both matter for the matrix.
        /// </summary>
        Plane m_plane;

        public Projection() { }

        public Projection(Plane plane)
        {
            m_plane = plane;
        }

        public ITransform Duplicate()
        {
            return new Projection(m_plane);
        }

        public ITransform Reverse()
        {
            // A projection loses depth and cannot be undone, so Reverse returns another projection
            // onto the same plane, just as Duplicate does.
            return new Projection(ProjectionPlane);
        }

        public Plane ProjectionPlane
        {
            get { return m_plane; }
            set { m_plane = value; }
        }

        public string Name
        {
            get { return "Projection"; }
        }

        public Transform ToMatrix()
        {
            return Transform.PlanarProjection(m_plane);
        }

        public override string ToString()
        {
            // IsParallelTo returns nonzero for both parallel and opposite vectors within the
            // 0.0001 angle tolerance, so a normal of (0,0,-1) is also labelled XY. The origin is
            // not checked, so a plane at z=5 still reads "Projection XY". Any other normal gets
            // the plain label.
            if (m_plane.ZAxis.IsParallelTo(Vector3d.ZAxis, 0.0001) != 0)
                return "Projection XY";
            if (m_plane.ZAxis.IsParallelTo(Vector3d.YAxis, 0.0001) != 0)
                return "Projection XZ";
            if (m_plane.ZAxis.IsParallelTo(Vector3d.XAxis, 0.0001) != 0)
                return "Projection YZ";
            return "Projection";
        }

        public bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            // Same origin, X-axis and Y-axis layout as the Orientation frames, under the prefix
            // "plane".
            writer.SetDouble("plane.origin.x", m_plane.OriginX);
            writer.SetDouble("plane.origin.y", m_plane.OriginY);
            writer.SetDouble("plane.origin.z", m_plane.OriginZ);

            writer.SetDouble("plane.xaxis.x", m_plane.XAxis.X);
            writer.SetDouble("plane.xaxis.y", m_plane.XAxis.Y);
            writer.SetDouble("plane.xaxis.z", m_plane.XAxis.Z);

            writer.SetDouble("plane.yaxis.x", m_plane.YAxis.X);
            writer.SetDouble("plane.yaxis.y", m_plane.YAxis.Y);
            writer.SetDouble("plane.yaxis.z", m_plane.YAxis.Z);

            return true;
        }

        public bool Read(GH_IO.Serialization.GH_IReader reader)
        {
            // Rebuilds the plane from the stored origin and the two stored axes; its normal is
            // derived from those axes.
            Point3d so = new Point3d(reader.GetDouble("plane.origin.x"), reader.GetDouble("plane.origin.y"), reader.GetDouble("plane.origin.z"));
            Vector3d sx = new Vector3d(reader.GetDouble("plane.xaxis.x"), reader.GetDouble("plane.xaxis.y"), reader.GetDouble("plane.xaxis.z"));
            Vector3d sy = new Vector3d(reader.GetDouble("plane.yaxis.x"), reader.GetDouble("plane.yaxis.y"), reader.GetDouble("plane.yaxis.z"));
            m_plane = new Plane(so, sx, sy);

            return true;
        }
    }
}
