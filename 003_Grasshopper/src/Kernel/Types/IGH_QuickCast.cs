/*
 * Lets a value report one GH_QuickCastType through QC_Type and be read directly as a bool,
 * integer, number, text, colour, point, vector, complex, matrix or interval through the matching
 * QC_ accessor. QC_Distance, QC_Hash and QC_CompareTo relate quick-cast values without a
 * conversion step. Every member is hidden from property grids and IntelliSense by its Browsable
 * and EditorBrowsable attributes.
 */
using System.ComponentModel;

namespace Grasshopper.Kernel.Types
{
    /// <summary>
    /// Provides a way for Grasshopper to extract information from data types without the need of a conversion step.
    /// </summary>
    public interface IGH_QuickCast
    {
        /// <summary>
        /// Tells which QC_ accessor matches this value; unset is among the possible kinds.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        GH_QuickCastType QC_Type { get; }

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        double QC_Distance(IGH_QuickCast other);

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        int QC_Hash();

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        bool QC_Bool();

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        int QC_Int();

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        double QC_Num();

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        string QC_Text();

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        System.Drawing.Color QC_Col();

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        Rhino.Geometry.Point3d QC_Pt();

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        Rhino.Geometry.Vector3d QC_Vec();

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        Complex QC_Complex();

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        Rhino.Geometry.Matrix QC_Matrix();

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        Rhino.Geometry.Interval QC_Interval();

        /// <summary>
        /// Returns an int that orders this value against another quick-cast value.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        int QC_CompareTo(IGH_QuickCast other);
    }
}
