using Rhino;
using Rhino.Commands;
using Rhino.Display;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.Input.Custom;
using Rhino.DocObjects;
using System;

namespace Commands.Commands
{
    /// <summary>
    /// Holds the result of a closest-point lookup; a new instance means "nothing found" until it is
    /// filled in.
    /// </summary>
    public class PointOnGeometry
    {
        // Index of object in Rhino's active document.
        public int ObjInd;
        // The closest point on the object.  If ObjInd is -1, then NO object
        // could be found.
        public Point3d ClosestPoint;
        // If the object is a polysurface or polycurve, the Ci
        // member will be set to indicate the face or curve ON THE
        // SAVED COPY OF THE OBJECT, NOT RIGHT NOW IN THE RHINO
        // DOCUMENT
        public ComponentIndex Ci;
        // if the object is a curve, then this gives the parameter
        public double S;
        // If the object is a surface, this is the u-parameter
        public double T;
        // if the object is a surface, this is the v-parameter
        public double U;
        // if the object is a meshgl, this is the u-parameter
        public double V;
        public Vector3d Normal;

        public PointOnGeometry()
        {
            // -1 marks "no object"; callers should check it before reading any other field.
            ObjInd = -1;
            ClosestPoint = Point3d.Unset;
            Ci = default(ComponentIndex);
            // Parameters that do not apply to the object type stay at RhinoMath.UnsetValue, not 0.
            S = T = U = V = RhinoMath.UnsetValue;
            Normal = Vector3d.Unset;
        }
    }
}
