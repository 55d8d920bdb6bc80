using Rhino.DocObjects;
using Rhino.DocObjects.Custom;
using Rhino.FileIO;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace BlockEdit
{
  [ClassId("30F4D832-4790-410b-8709-BE358517E2AE")]
  [Guid("B7347A9D-D6FB-4383-82D8-0149A73922BF")]
  public class BlockEditUserData : UserData
  {
    /// <summary>
    /// Do NOT change the read/write chunk version as it used to record user
    /// data which is attached to the RhinoObjects
    /// </summary>
    const int RHINO_OBJECT_CHUNK_VERSION = 2;

    /// <summary>
    /// Same typecode as the plug-in's document chunk; this data is stored separately, on each
    /// object.
    /// </summary>
    const uint CHUNK_TYPECODE = 0x40008000;

    public BlockEditUserData()
    {
      // A new instance counts as a temporary object until Attach or From sets otherwise.
      TempObject = true;
    }

    public BlockEditUserData(BlockEditUserData source)
    {
      From(source);
    }

    static string UserStringKey => "$temp_object$";

    public void From(BlockEditUserData source)
    {
      if (source == null)
      {
        return;
      }
      SelectedIRef = source.SelectedIRef;
      TempObject = source.TempObject;
      LockedObject = source.LockedObject;
      WasLocked = source.WasLocked;
      WasHidden = source.WasHidden;
      ItemWasRemoved = source.ItemWasRemoved;
      Transform = source.Transform;
    }


    public static bool Attach(RhinoObject rhinoObject, bool selectedIRef, bool tempObject, bool lockedObject, bool itemWasRemoved)
    {
      if (rhinoObject == null)
      {
        return false;
      }

      BlockEditUserData info;

      // Make sure we don't already have an info object attached.  This will 
      // probably never happen, but to be safe, handle it.
      BlockEditUserData existing = Get(rhinoObject);
      // Reuses data already attached so an object never carries two instances.
      info = existing;
      if (info == null)
      {
        info = new BlockEditUserData();
      }

      info.SelectedIRef = selectedIRef;
      // The locked, temp and removed flags are always false for the selected instance reference
      // itself.
      info.LockedObject = !selectedIRef && lockedObject; // not applicable if this is a geometry reference, option selected by the user
      info.TempObject = !selectedIRef && tempObject;     // not applicable if this is a geometry reference, option selected by the user
      info.ItemWasRemoved = !selectedIRef && itemWasRemoved;
      // Records the object's state before editing so it can be restored later.
      info.WasLocked = rhinoObject.IsLocked;
      info.WasHidden = rhinoObject.IsHidden;

      if (info.Attach(rhinoObject))
      {
        return true; // success!
      }

      // Only a newly created instance is disposed on failure; an attached one still belongs to the
      // object.
      if (!ReferenceEquals(info, existing))
      {
        info.Dispose();
      }

      return false;
    }

    public bool Attach(ObjRef objRef)
    {
      return objRef != null && Attach(objRef.Object());
    }

    public bool Attach(RhinoObject rhinoObject)
    {
      if (rhinoObject == null)
      {
        return false;
      }

      // The user string marks the object alongside the user data, and Delete clears it.
      rhinoObject.Attributes.SetUserString(UserStringKey, " ");
      bool rc = rhinoObject.Attributes.UserData.Add(this);
      return rc;
    }

    public static BlockEditUserData Get(ObjRef objRef)
    {
      return (objRef == null) ? null : Get(objRef.Object());
    }

    public static BlockEditUserData Get(RhinoObject rhinoObject)
    {
      object ud = rhinoObject?.Attributes?.UserData.Find(typeof(BlockEditUserData));
      return ud as BlockEditUserData;
    }

    public static bool Delete(ObjRef objRef)
    {
      return objRef != null && Delete(objRef.Object());
    }

    public static bool Delete(RhinoObject rhinoObject)
    {
      if (rhinoObject == null)
      {
        return false;
      }

      // NOTE:
      // No matter what we will not be editing this object.
      // Clear the attribute user string.

      rhinoObject.Attributes.SetUserString(UserStringKey, null);

      // Make sure have an info object attached
      BlockEditUserData info = Get(rhinoObject);
      if (info == null)
      {
        return false;
      }
      bool rc = rhinoObject.Attributes.UserData.Remove(info);
      return rc;
    }

    public static bool Delete(ObjectAttributes attributes)
    {
      if (attributes == null)
      {
        return false;
      }

      // NOTE:
      // No matter what we will not be editing this object.
      // Clear the attribute user string.

      attributes.SetUserString(UserStringKey, null);

      // Make sure have an info object attached
      BlockEditUserData info = attributes.UserData.Find(typeof(BlockEditUserData)) as BlockEditUserData;
      if (info == null)
      {
        return false;
      }
      bool rc = attributes.UserData.Remove(info);
      return rc;
    }

    protected override void OnDuplicate(UserData source)
    {
      base.OnDuplicate(source);
      From(source as BlockEditUserData);
    }

    public override string Description => string.Format(Rhino.UI.LOC.STR("InPlaceBlockEdit user data; TempObject={0}, LockedObject={1}, SelectedIRef={2}, WasLocked={3} WasHidden={4}", this), TempObject, LockedObject, SelectedIRef, WasLocked, WasHidden);

    public override bool ShouldWrite => true;

    /// <summary>
    /// Record the user data used with RhinoObjects
    /// </summary>
    protected override bool Write(BinaryArchiveWriter archive)
    {
      if (!archive.BeginWrite3dmChunk(CHUNK_TYPECODE, 1, 0))
      {
        return false;
      }
      // The minor version carries RHINO_OBJECT_CHUNK_VERSION, which Read uses to decide which
      // trailing booleans exist.
      bool rc = archive.BeginWrite3dmChunk(CHUNK_TYPECODE, 1, RHINO_OBJECT_CHUNK_VERSION);
      if (rc)
      {
        archive.WriteBool(TempObject);
        archive.WriteBool(LockedObject);
        archive.WriteBool(SelectedIRef);
        archive.WriteBool(WasLocked);
        // Order differs from the properties: ItemWasRemoved comes before WasHidden, and Read must
        // follow this order.
        archive.WriteBool(ItemWasRemoved);
        archive.WriteBool(WasHidden);
        rc = archive.EndWrite3dmChunk();
      }
      if (!archive.EndWrite3dmChunk())
      {
        rc = false;
      }
      return rc;
    }

    /// <summary>
    /// Read the chunk
    /// </summary>
    protected override bool Read(BinaryArchiveReader archive)
    {
      bool rc = archive.BeginRead3dmChunk(CHUNK_TYPECODE, out int major_version, out int minor_version);
      if (!rc)
      {
        return false;
      }
      if (major_version == 1 && minor_version >= 0)
      {
        rc = archive.BeginRead3dmChunk(CHUNK_TYPECODE, out int _ /*rhinoObjectChunkVersion*/, out int rhinoObjectMinorVersion);
        if (rc)
        {
          // should be wrapped in a try/catch to protect
          // against read failures. Not protecting here allowed
          // bad data to be possibly read in when tuning a file
          // previously saved with Rhino 4
          try
          {
            // Make sure to read in the same order as we wright
            TempObject = archive.ReadBool();
            LockedObject = archive.ReadBool();
            SelectedIRef = archive.ReadBool();
            WasLocked = archive.ReadBool();
            // Minor version 0 holds four booleans, 1 adds ItemWasRemoved and 2 adds WasHidden;
            // missing fields keep their current values.
            if (rhinoObjectMinorVersion > 0)
            {
              ItemWasRemoved = archive.ReadBool();
            }
            if (rhinoObjectMinorVersion > 1)
            {
              WasHidden = archive.ReadBool();
            }
          }
          catch( Exception )
          {
            rc = false;
          }

          // Closes the inner chunk, skipping any unread bytes, even after a failed read.
          rc = archive.EndRead3dmChunk(true) && rc;
        }
      }

      rc = archive.EndRead3dmChunk(true) && rc;
      return rc;
    }
    public bool SelectedIRef { get; set; }
    public bool TempObject { get; set; }
    public bool LockedObject { get; set; }
    public bool WasLocked { get; set; }
    public bool WasHidden { get; set; }
    public bool ItemWasRemoved { get; set; }
  }
}
