/*
 * Records a canvas point together with whatever was found there: a document object, a group, an
 * input or output grip, or a balloon. Each Create method rejects a null argument, clears the
 * previous result and stores a species tag plus the object, so a later call replaces an earlier
 * one. The properties read that result back. Parameter refines it by searching the object's
 * attribute tree for a parameter whose pick region contains the stored point.
 */
using System;
using System.Drawing;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Special;

namespace Grasshopper.Kernel
{
  /// <summary>
  /// RelevantObjectData is used to track down what a user is pointing at.
  /// </summary>
  public class GH_RelevantObjectData
  {
    /// <summary>
    /// Which kind of hit was recorded; none until a Create method has run.
    /// </summary>
    private GH_ObjectSpecies m_type;
    private IGH_DocumentObject m_obj;
    private PointF m_point;

    public GH_RelevantObjectData(PointF pt)
    {
      m_point = pt;
    }
    private void ClearData()
    {
      m_type = GH_ObjectSpecies.none;
      m_obj = null;
    }
    public void CreateObjectData(IGH_DocumentObject obj)
    {
      if (obj == null) throw new ArgumentNullException("obj");

      ClearData();
      m_type = GH_ObjectSpecies.doc_object;
      m_obj = obj;
    }
    public void CreateGroupData(GH_Group group)
    {
      if (group == null) throw new ArgumentNullException("group");

      ClearData();
      m_type = GH_ObjectSpecies.group;
      m_obj = group;
    }
    public void CreateGripData(IGH_DocumentObject obj, bool is_input)
    {
      if (obj == null) throw new ArgumentNullException("obj");

      ClearData();
      if (is_input) m_type = GH_ObjectSpecies.grip_in; else m_type = GH_ObjectSpecies.grip_out;
      m_obj = obj;
    }
    public void CreateBalloonData(IGH_DocumentObject obj)
    {
      if (obj == null) throw new ArgumentNullException("obj");

      ClearData();
      m_type = GH_ObjectSpecies.balloon;
      m_obj = obj;
    }
    public void CreateWireData()
    {
      throw new MethodAccessException("Method CreateWireData() hasn't been implemented yet");
    }
    public PointF Point
    {
      get { return m_point; }
    }
    public GH_ObjectSpecies ObjectType
    {
      get { return m_type; }
    }
    public IGH_Attributes Attributes
    {
      get
      {
        if (m_obj == null) return null;
        return m_obj.Attributes;
      }
    }
    public IGH_DocumentObject Object
    {
      get { return m_obj; }
    }
    /// <summary>
    /// TopLevelObject and IsTopLevelObject dereference the stored object directly, so one of the
    /// Create methods must have run first.
    /// </summary>
    public IGH_DocumentObject TopLevelObject
    {
      get
      {
        return m_obj.Attributes.GetTopLevel.DocObject;
      }
    }
    public bool IsTopLevelObject
    {
      get
      {
        return m_obj.Attributes.IsTopLevel;
      }
    }
    public IGH_Param Parameter
    {
      get
      {
        if (m_obj == null) return null;
        if (m_obj is IGH_Param) return m_obj as IGH_Param;
        if (this.Attributes != null)
        {
          // The attribute tree is collected into a list and reversed. The search therefore visits
          // attributes in the reverse of the order AppendToAttributeTree added them, and returns
          // the first parameter whose pick region holds the point, or null if none does.
          var branch = new System.Collections.Generic.List<IGH_Attributes>();
          this.Attributes.AppendToAttributeTree(branch);
          branch.Reverse();

          foreach (var attribute in branch)
          {
            if (attribute.IsPickRegion(m_point) && attribute.DocObject is IGH_Param)
            {
              return attribute.DocObject as IGH_Param;
            }
          }
        }
        return null;
      }
    }
  }
}
