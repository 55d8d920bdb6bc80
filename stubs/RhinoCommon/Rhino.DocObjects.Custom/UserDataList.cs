// Plain stand-in of the host's API (RhinoCommon), written from its callers: the user data attached to object
// attributes, at most one of each class.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Rhino.DocObjects.Custom
{
  public class UserDataList
  {
    readonly List<UserData> m_items = new List<UserData>();
    public bool Add(UserData userdata)
    {
      if (userdata == null || m_items.Contains(userdata) || Find(userdata.GetType()) != null) return false;
      m_items.Add(userdata);
      return true;
    }
    public bool Remove(UserData userdata) { return m_items.Remove(userdata); }
    public UserData Find(Type userdataType) { return m_items.FirstOrDefault(u => u.GetType() == userdataType); }
    internal UserDataList Copy()
    {
      var copy = new UserDataList();
      copy.m_items.AddRange(m_items.Select(u => u.Copy()));
      return copy;
    }
  }
}
