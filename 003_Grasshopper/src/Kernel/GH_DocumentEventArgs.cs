/*
 * Event argument classes for document notifications, each holding the document plus the detail
 * that changed. The enabled, context and modified arguments copy that state from the document in
 * their constructors. Handlers therefore see the value as it was when the event was raised, even
 * if the document changes again before they run. The object arguments copy the passed sequence
 * into a list of their own.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;

using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel.Attributes;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Special;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Undo;
using Grasshopper.Kernel.Undo.Actions;

using GH_IO.Serialization;

using Rhino.Commands;
using Rhino.Geometry;

namespace Grasshopper.Kernel
{
  public class GH_DocSettingsEventArgs : EventArgs
  {
    private GH_Document m_doc;

    private GH_DocumentSettings m_kind;

    internal GH_DocSettingsEventArgs(GH_Document doc, GH_DocumentSettings kind)
    {
      m_doc = doc;
      m_kind = kind;
    }

    public GH_Document Document => m_doc;

    public GH_DocumentSettings Kind => m_kind;
  }

  public class GH_DocEnabledEventArgs : EventArgs
  {
    private GH_Document m_doc;

    private bool m_enabled;

    internal GH_DocEnabledEventArgs(GH_Document doc)
    {
      m_doc = doc;
      // Reads doc.Enabled immediately, so a null doc throws a NullReferenceException here. Later
      // toggles of the document do not alter this stored value.
      m_enabled = doc.Enabled;
    }

    public GH_Document Document => m_doc;

    public bool Enabled => m_enabled;
  }

  public class GH_DocContextEventArgs : EventArgs
  {
    private GH_Document m_doc;

    private GH_DocumentContext m_context;

    internal GH_DocContextEventArgs(GH_Document doc)
    {
      m_doc = doc;
      // Captures the context when the arguments are built, following the same snapshot rule as the
      // enabled arguments.
      m_context = doc.Context;
    }

    public GH_Document Document => m_doc;

    public GH_DocumentContext Context => m_context;
  }

  public class GH_DocModifiedEventArgs : EventArgs
  {
    private GH_Document m_doc;

    private bool m_mod;

    internal GH_DocModifiedEventArgs(GH_Document doc)
    {
      m_doc = doc;
      m_mod = doc.IsModified;
    }

    public GH_Document Document => m_doc;

    public bool Modified => m_mod;
  }

  public class GH_DocObjectEventArgs : EventArgs
  {
    private GH_Document m_doc;

    private List<IGH_DocumentObject> m_objects;

    internal GH_DocObjectEventArgs(GH_Document doc, IEnumerable<IGH_DocumentObject> objs)
    {
      // Copies the sequence, so later changes to the caller's collection do not reach handlers. A
      // null objs gives an empty list and an ObjectCount of 0.
      m_objects = new List<IGH_DocumentObject>();
      m_doc = doc;
      if (objs != null)
        m_objects.AddRange(objs);
    }

    public GH_Document Document => m_doc;

    public int ObjectCount => m_objects.Count;

    /// <summary>
    /// Indices outside 0 to ObjectCount-1 throw ArgumentOutOfRangeException.
    /// </summary>
    public IGH_DocumentObject this[int index] => m_objects[index];

    /// <summary>
    /// Returns a new read-only wrapper over the internal list on each read, so handlers can read
    /// objects but cannot add or remove them.
    /// </summary>
    public ReadOnlyCollection<IGH_DocumentObject> Objects => m_objects.AsReadOnly();

    /// <summary>
    /// Builds a fresh list on every read, letting each object's attributes append into it and
    /// skipping null objects or null attributes. The result follows object order, and handlers may
    /// change it without affecting these arguments.
    /// </summary>
    public List<IGH_Attributes> Attributes
    {
      get
      {
        List<IGH_Attributes> list = new List<IGH_Attributes>();
        if (m_objects == null)
          return list;
        foreach (IGH_DocumentObject obj in m_objects)
        {
          if (obj != null && obj.Attributes != null)
            obj.Attributes.AppendToAttributeTree(list);
        }
        return list;
      }
    }
  }

  public class GH_DocUndoEventArgs : EventArgs
  {
    private GH_Document m_doc;

    private GH_UndoOperation m_op;

    private GH_UndoRecord m_rec;

    internal GH_DocUndoEventArgs(GH_Document doc, GH_UndoOperation op, GH_UndoRecord record)
    {
      m_doc = doc;
      m_op = op;
      m_rec = record;
    }

    public GH_Document Document => m_doc;

    public GH_UndoRecord Record => m_rec;
  }

  public class GH_DocFilePathEventArgs : EventArgs
  {
    private GH_Document m_document;
    private string m_oldPath;
    private string m_newPath;

    /// <summary>
    /// Unlike the other argument classes here, this constructor is public. It stores both paths as
    /// given, including null.
    /// </summary>
    public GH_DocFilePathEventArgs(GH_Document document, string oldPath, string newPath)
    {
      this.m_document = document;
      this.m_oldPath = oldPath;
      this.m_newPath = newPath;
    }

    public GH_Document Document => m_document;

    public string OldFilePath => m_oldPath;

    public string NewFilePath => m_newPath;
  }
}
