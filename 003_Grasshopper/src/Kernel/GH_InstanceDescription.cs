using System;
using System.Collections.Generic;
using GH_IO;
using GH_IO.Serialization;

namespace Grasshopper.Kernel
{
    /// <summary>
    /// Holds the name, nickname, description, category and ID of a Grasshopper instance.
    /// Base class of all document objects; also used on its own as a tag that carries these fields.
    /// </summary>
    public class GH_InstanceDescription : IGH_InstanceDescription
    {
        private string m_name = string.Empty;
        private string m_nickname = string.Empty;
        private string m_description = string.Empty;
        private string m_category = string.Empty;
        private string m_subcategory = string.Empty;
        private Guid m_guid;

        #region constructors
        public GH_InstanceDescription()
        {
            m_guid = Guid.NewGuid();
        }
        /// <summary> Copies the name, nickname, description and categories of another description. A new ID is made. </summary>
        public GH_InstanceDescription(IGH_InstanceDescription other)
          : this()
        {
            if (other == null) return;
            m_name = other.Name;
            m_nickname = other.NickName;
            m_description = other.Description;
            m_category = other.Category;
            m_subcategory = other.SubCategory;
        }
        public GH_InstanceDescription(string name, string nickname, string description, string category)
          : this(name, nickname, description, category, string.Empty)
        {
        }
        public GH_InstanceDescription(string name, string nickname, string description, string category, string subCategory)
          : this()
        {
            m_name = name;
            m_nickname = nickname;
            m_description = description;
            m_category = category;
            m_subcategory = subCategory;
        }
        #endregion

        /// <summary> Copies the name, nickname, description and categories of another description; the ID stays. </summary>
        public void CopyFrom(IGH_InstanceDescription other)
        {
            if (other == null) return;
            Name = other.Name;
            NickName = other.NickName;
            Description = other.Description;
            Category = other.Category;
            SubCategory = other.SubCategory;
        }

        #region properties
        public virtual string Name
        {
            get { return m_name; }
            set { m_name = value; }
        }
        public virtual string NickName
        {
            get { return m_nickname; }
            set { m_nickname = value; }
        }
        public virtual string Description
        {
            get { return m_description; }
            set { m_description = value; }
        }
        /// <summary> The Name and the Description combined. </summary>
        public virtual string InstanceDescription
        {
            get
            {
                if (string.IsNullOrEmpty(Description)) return Name;
                return Name + Environment.NewLine + Description;
            }
        }
        public string Category
        {
            get { return m_category; }
            set { m_category = value; }
        }
        public string SubCategory
        {
            get { return m_subcategory; }
            set { m_subcategory = value; }
        }
        /// <summary> Null unless a derived class names keywords. </summary>
        public virtual IEnumerable<string> Keywords
        {
            get { return null; }
        }
        public bool HasCategory
        {
            get { return !string.IsNullOrEmpty(m_category); }
        }
        public bool HasSubCategory
        {
            get { return HasCategory && !string.IsNullOrEmpty(m_subcategory); }
        }
        public Guid InstanceGuid
        {
            get { return m_guid; }
        }
        public void NewInstanceGuid()
        {
            m_guid = Guid.NewGuid();
        }
        public void NewInstanceGuid(Guid UUID)
        {
            m_guid = UUID;
        }
        #endregion

        #region serialization
        /// <summary> Writes the ID, name, nickname and description. </summary>
        public virtual bool Write(GH_IWriter writer)
        {
            writer.SetGuid("InstanceGuid", m_guid);
            writer.SetString("Name", Name);
            writer.SetString("NickName", NickName);
            if (!string.IsNullOrEmpty(m_description))
                writer.SetString("Description", m_description);
            return true;
        }
        /// <summary> Reads what Write stores; missing entries leave the fields as they are. </summary>
        public virtual bool Read(GH_IReader reader)
        {
            Guid id = Guid.Empty;
            if (reader.TryGetGuid("InstanceGuid", ref id)) m_guid = id;
            if (reader.ItemExists("Name")) m_name = reader.GetString("Name");
            if (reader.ItemExists("NickName")) m_nickname = reader.GetString("NickName");
            if (reader.ItemExists("Description")) m_description = reader.GetString("Description");
            return true;
        }
        /// <summary> Writes all fields, categories included. </summary>
        public bool WriteFull(GH_IWriter writer)
        {
            Write(writer);
            writer.SetString("Description", m_description ?? string.Empty);
            writer.SetString("Category", m_category ?? string.Empty);
            writer.SetString("SubCategory", m_subcategory ?? string.Empty);
            return true;
        }
        /// <summary> Reads what WriteFull stores. </summary>
        public bool ReadFull(GH_IReader reader)
        {
            Read(reader);
            if (reader.ItemExists("Category")) m_category = reader.GetString("Category");
            if (reader.ItemExists("SubCategory")) m_subcategory = reader.GetString("SubCategory");
            return true;
        }
        #endregion
    }
}
