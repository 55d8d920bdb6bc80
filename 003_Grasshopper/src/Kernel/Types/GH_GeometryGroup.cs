/*
 * Bundles any number of geometric goo items into one value that behaves as a single geometry item.
 * Members may be null. Most operations loop over the list and skip nulls: some combine the results
 * (validity, bounding boxes, loading), and others build a new group with one result per slot,
 * keeping nulls in their positions (duplication, transform, morph). Baking creates a Rhino group
 * and bakes each bake-aware member into it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using Grasshopper.GUI.Gradient;
using Rhino;
using Rhino.Display;
using Rhino.DocObjects;
using Rhino.Geometry;
using GH_IO;
using GH_IO.Serialization;

namespace Grasshopper.Kernel.Types
{
    /// <summary>
    /// Wraps a heterogeneous collection of geometric types and exposes them as a single unit.<br/>
    /// <para>You can use this type to work with multiple 2D and 3D types in a consistent way.</para>
    /// </summary>
    public class GH_GeometryGroup : IGH_GeometricGoo, IGH_BakeAwareData, IGH_PreviewData, GH_ISerializable
    {
        #region members
        /// <summary>
        /// Member list, exposed directly through Objects; entries may be null.
        /// </summary>
        private List<IGH_GeometricGoo> m_objects = new List<IGH_GeometricGoo>();
        #endregion

        public GH_GeometryGroup() { }

        #region duplication

        public IGH_Goo Duplicate()
        {
            return DuplicateGeometry();
        }
        /// <summary>
        /// Deep copy: each member is duplicated through its own DuplicateGeometry, and null slots
        /// stay null so indices line up.
        /// </summary>
        public IGH_GeometricGoo DuplicateGeometry()
        {
            var dup = new GH_GeometryGroup();
            foreach (var item in m_objects)
            {
                if (item == null)
                    dup.m_objects.Add(null);
                else
                    dup.m_objects.Add(item.DuplicateGeometry());
            }
            return dup;
        }

        #endregion

        #region proxies

        public IGH_GooProxy EmitProxy()
        {
            return new GH_GeometryGroupProxy(this);
        }
        public class GH_GeometryGroupProxy : GH_GooProxy<GH_GeometryGroup>
        {
            public GH_GeometryGroupProxy(GH_GeometryGroup owner) : base(owner) { }
        }

        #endregion

        /// <summary>
        /// Returns the internal list itself, so changes made through it alter this group.
        /// </summary>
        public List<IGH_GeometricGoo> Objects => m_objects;

        #region validity tests

        public bool IsValid
        {
            get
            {
                // Starts true, so an empty or all-null group is valid; &= still visits every
                // member.
                bool valid = true;
                foreach (var item in m_objects)
                {
                    if (item == null) continue;
                    valid &= item.IsValid;
                }
                return valid;
            }
        }
        public string IsValidWhyNot
        {
            get
            {
                // Returns the first non-empty reason given by a member; the fixed message covers a
                // member that is invalid but gives no reason.
                if (IsValid) return string.Empty;
                string reason = null;

                foreach (var item in m_objects)
                {
                    if (item == null) continue;
                    reason = item.IsValidWhyNot;
                    if (!string.IsNullOrEmpty(reason)) return reason;
                }

                return "This group is not valid, but I don't know why.";
            }
        }

        #endregion

        #region bounding boxes

        public BoundingBox GetBoundingBox(Rhino.Geometry.Transform xform)
        {
            // Starts empty and unions each member's box under xform; with no non-null members the
            // result stays BoundingBox.Empty.
            var box = BoundingBox.Empty;
            foreach (var goo in m_objects)
            {
                if (goo == null) continue;
                box.Union(goo.GetBoundingBox(xform));
            }
            return box;
        }

        /// <summary>
        /// Calculates a cumulative world axis-aligned bounding box which encompasses the entire group.
        /// </summary>
        public BoundingBox Boundingbox
        {
            get
            {
                var box = BoundingBox.Empty;
                foreach (var goo in m_objects)
                {
                    if (goo == null) continue;

                    box.Union(goo.Boundingbox);
                }
                return box;
            }
        }

        /// <summary>
        /// Calculates a cumulative world axis-aligned bounding box which encompasses the entire preview visualization.<br/>
        /// If the preview components' objects are not preview capable, they are ignored.
        /// </summary>
        public BoundingBox ClippingBox
        {
            get
            {
                var box = BoundingBox.Empty;
                foreach (var goo in m_objects)
                {
                    if (goo == null) continue;

                    // Members without preview data add nothing, so this box can be smaller than
                    // Boundingbox.
                    if (goo is IGH_PreviewData data)
                        box.Union(data.ClippingBox);
                }
                return box;
            }
        }

        #endregion

        #region referenced geometry methods

        public bool IsGeometryLoaded
        {
            get
            {
                // True for an empty group; false as soon as one member reports unloaded geometry.
                foreach (var item in m_objects)
                {
                    if (item == null) continue;
                    if (!item.IsGeometryLoaded) return false;
                }
                return true;
            }
        }
        /// <summary>
        /// The group itself is never a reference: ReferenceID is always Guid.Empty and setting it
        /// has no effect.
        /// </summary>
        public bool IsReferencedGeometry => false;

        public Guid ReferenceID
        {
            get => Guid.Empty;
            set { }
        }

        #endregion

        public string TypeName => "Group";

        public string TypeDescription => "A collection of objects";

        public override string ToString()
        {
            int count = m_objects.Count;
            // One member gives "Group with 1 object"; three give "Group with 3 objects".
            return count == 1 ? $"Group with {count} object" : $"Group with {m_objects.Count} objects";
        }

        public void ClearCaches()
        {
            foreach (var item in m_objects)
            {
                if (item == null) continue;
                item.ClearCaches();
            }
        }
        public bool LoadGeometry()
        {
            return LoadGeometry(Instances.ActiveRhinoDoc);
        }
        public bool LoadGeometry(RhinoDoc doc)
        {
            // &= does not short-circuit, so every member is asked to load even after one fails,
            // and the result is false if any member failed.
            bool success = true;
            foreach (var item in m_objects)
            {
                if (item == null) continue;
                success &= item.LoadGeometry(doc);
            }
            return success;
        }

        #region surgery

        public IGH_GeometricGoo Transform(Rhino.Geometry.Transform xform)
        {
            // Each slot holds the member's own Transform result, and nulls are kept; this group is
            // not changed.
            var result = new GH_GeometryGroup();
            foreach (var item in m_objects)
            {
                if (item == null)
                    result.m_objects.Add(null);
                else
                    result.m_objects.Add(item.Transform(xform));
            }
            return result;
        }
        public IGH_GeometricGoo Morph(SpaceMorph xmorph)
        {
            var result = new GH_GeometryGroup();
            foreach (var item in m_objects)
            {
                if (item == null)
                    result.m_objects.Add(null);
                else
                    result.m_objects.Add(item.Morph(xmorph));
            }
            return result;
        }

        #endregion

        public object ScriptVariable()
        {
            // Returns a plain list of the members' script values with nulls in place, not the
            // group itself.
            var list = new List<object>();
            foreach (var item in m_objects)
            {
                if (item == null)
                    list.Add(null);
                else
                    list.Add(item.ScriptVariable());
            }
            return list;
        }
        public bool CastFrom(object source)
        {
            // The list is cleared first, so a failed cast leaves an empty group.
            m_objects.Clear();

            if (source == null) return false;

            if (source is GH_GeometryGroup)
            {
                // Takes the other group's member references as they are, without duplicating them.
                m_objects.AddRange(((GH_GeometryGroup)source).Objects);
                return true;
            }

            if (source is IGH_GeometricGoo)
            {
                m_objects.Add((IGH_GeometricGoo)source);
                return true;
            }

            // A single convertible object becomes a one-member group; enumerables are tried only
            // after this fails.
            var converted = GH_Convert.ToGeometricGoo(source);
            if (converted != null)
            {
                m_objects.Add(converted);
                return true;
            }

            if (source is IEnumerable)
            {
                // Null items are kept as null slots and items that cannot be converted are
                // dropped. For example, [point, null, "text"] gives two slots if the string does
                // not convert, and a source holding only nulls still returns true.
                foreach (var item in (IEnumerable)source)
                {
                    if (item == null)
                        m_objects.Add(null);
                    else if (item is IGH_GeometricGoo goo)
                        m_objects.Add(goo);
                    else
                    {
                        converted = GH_Convert.ToGeometricGoo(item);
                        if (converted != null) m_objects.Add(converted);
                    }
                }
                return m_objects.Count > 0;
            }

            return false;
        }
        public bool CastTo<T>(out T target)
        {
            // Groups do not convert to other types; target stays at its default.
            target = default(T);
            return false;
        }

        public void DrawViewportWires(GH_PreviewWireArgs args)
        {
            foreach (var goo in m_objects)
            {
                if (goo == null) continue;
                if (goo is IGH_PreviewData data) data.DrawViewportWires(args);
            }
        }
        public void DrawViewportMeshes(GH_PreviewMeshArgs args)
        {
            foreach (var goo in m_objects)
            {
                if (goo == null) continue;
                if (goo is IGH_PreviewData data) data.DrawViewportMeshes(args);
            }
        }
        public bool BakeGeometry(RhinoDoc doc, ObjectAttributes att, out Guid obj_guid)
        {
            // The caller's attributes are duplicated, so adding the group membership does not
            // alter them.
            if (att == null)
                att = doc.CreateDefaultAttributes();
            else
                att = att.Duplicate();

            obj_guid = Guid.Empty;
            // Each bake creates a new Rhino group, and every member object joins it through the
            // attributes.
            var bake_group_index = doc.Groups.Add();
            att.AddToGroup(bake_group_index);

            foreach (var goo in m_objects)
            {
                if (goo == null) continue;
                if (goo is IGH_BakeAwareData data)
                {
                    // Each member gets its own copy of the attributes. The member Ids are not
                    // collected, so obj_guid stays Guid.Empty and the method returns true whatever
                    // the members report.
                    data.BakeGeometry(doc, att.Duplicate(), out var id);
                }
            }

            return true;
        }

        public bool Write(GH_IWriter writer)
        {
            return true;
        }
        public bool Read(GH_IReader reader)
        {
            return true;
        }
    }
}
