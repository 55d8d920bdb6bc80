using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.ComponentModel;

using GH_IO;
using GH_IO.Serialization;
using GH_IO.Types;

using Microsoft;
using Microsoft.Win32;
using Microsoft.VisualBasic.CompilerServices;
using System.Windows.Forms;
using Grasshopper.GUI;

using Grasshopper.Kernel.Types;

namespace Grasshopper.Kernel
{
	/// <summary>
	/// Represents a settings management subsystem.
	/// Settings are read from and written to XML files in the settings folder, and they can also be managed by a GUI.
	/// </summary>
	public sealed class GH_SettingsServer : GH_ISerializable
	{
		/// <summary>
		/// Contains the name of this settings server.
		/// Name is used to generate a filename for persistence purposes.
		/// </summary>
		private string m_name;

        /// <summary>
        /// Collection of single settings. This table should not be accessed externally.
        /// </summary>
        private SortedList<string, GH_SingleSetting> m_table;

        /// <summary>
        /// Initializes a new instance of the GH_SettingsServer class with a database name.
        /// </summary>
        /// <param name="databaseName">unique database identifier, for example "Resource1" will load/save from/to Resource1.xml in the Grasshopper settings folder.</param>
        public GH_SettingsServer(string databaseName) 
            : this (databaseName, true)
        {
        }

		/// <summary>
		/// Initializes a new instance of the GH_SettingsServer class with a database name and a value specifying whether or not existing settings should be read from the database.
		/// </summary>
		/// <param name="databaseName">unique database identifier, for example "Resource1" will load/save from/to Resource1.xml in the Grasshopper settings folder.</param>
		/// <param name="loadSettings">If true, existing settings will be read from the database. Passing false will result in an empty collection of settings, no settings will be read.</param>
		public GH_SettingsServer(string databaseName, bool loadSettings)
        {
            m_name = databaseName;
            // With loadSettings false the file is never read, and ReadPersistentSettings cannot
            // run later because it is private and returns once the table exists.
            if (loadSettings) ReadPersistentSettings(); else m_table = new SortedList<string, GH_SingleSetting>();
        }
							    

		/// <summary>
		/// Gets the label assigned to this settings object.
		/// The Label is determined when the object is instantiated.
		/// </summary>
		public string DatabaseName
        {
            get { return m_name; }
        }

		/// <summary>
		/// Gets the number of single entries currently owned by this settings server.
		/// </summary>
		public int Count
        {
            get { return m_table.Count; }
        }


        #region object access members
		/// <summary>
		/// Determines whether a given string name is associated with an item in 
		/// this GH_SettingsServer object.
		/// </summary>
		/// <param name="name">Name to look for.</param>
		/// <returns>True if name is associated with an item in this GH_SettingsServer.</returns>
		public bool ConstainsEntry(string name)
        {
            return m_table.ContainsKey(name);
        }

        /// <summary>
        /// Returns the type of an entry associated with the specified string name.
        /// </summary>
        /// <param name="name">Name of entry to retrieve.</param>
        /// <returns>Value type of entry, returns GH_SettingsType._unknown if no entry could be found.</returns>
        public GH_SettingsType EntryType(string name)
        {
            // A null table is treated like a missing key rather than throwing.
            if (m_table == null) return GH_SettingsType._unknown;
            if (!(m_table.ContainsKey(name))) return GH_SettingsType._unknown;
            return m_table[name].m_typ;
        }

		/// <summary>
		/// Returns a list with the names of all entries (sorted alphabetically)
		/// </summary>
		/// <returns></returns>
		public List<string> EntryNames()
        {
            List<string> rc = new List<string>();
            if (!(m_table == null))
            {
                foreach (string entry in m_table.Keys)
                {
                    rc.Add(entry);
                }
            }
            return rc;
        }

        /// <summary>
        /// Retrieves a list of names matching a certain search string. The search is insensitive to white space.
        /// </summary>
        /// <param name="pattern">Search pattern.</param>
        /// <returns></returns>
        internal List<GH_SingleSetting> Search(string pattern)
        {
            List<GH_SingleSetting> rc = new List<GH_SingleSetting>();

            //Make search white space insensitive.
            pattern = "*" + pattern + "*";
            // Spaces become wildcards, so "grid size" matches "GridSize" and "Grid_Minor_Size".
            // Wrapping in "*" first makes the match a substring test; for example "a b" becomes
            // "*a*b*".
            pattern = pattern.Replace(" ", "*");
            // Collapses runs of "*" until the length stops changing; one pass of Replace on "****"
            // leaves "**", so a single pass is not enough. An empty pattern ends as "*" and
            // matches every key.
            while (true)
            {
                int iOld = pattern.Length;
                pattern = pattern.Replace("**", "*");
                if (pattern.Length == iOld) { break; }
            }
            // Both pattern and key are upper-cased so that the binary (case-sensitive) Like
            // comparison behaves case-insensitively.
            pattern = pattern.ToUpperInvariant();

            for (int i = 0; i <= m_table.Count - 1; i++)
            {
                if (StringType.StrLikeBinary(m_table.Keys[i].ToUpperInvariant(), pattern))
                {
                    rc.Add(m_table.Values[i]);
                }
            }
            return rc;
        }
        #endregion
        #region persistence members

		/// <summary>
		/// Writes the settings to persistent storage, such as XML.
		/// </summary>
		public void WritePersistentSettings()
        {
            if (m_table == null) { return; }
            // Forces invariant culture before serialising so that numbers and dates are written
            // the same way whatever the user's regional settings.
            Instances.EnforceInvariantCulture();
            try
            {
                GH_LooseChunk chunk = new GH_LooseChunk("Settings");
                this.Write(chunk);
                string text = chunk.Serialize_Xml();
                // Nothing is written when serialisation yields no text, so an existing file is not
                // replaced by an empty one.
                if (string.IsNullOrEmpty(text))
                    return;

                string settingsFolder = Folders.SettingsFolder;
                string filename = m_name + ".xml";
                string path = System.IO.Path.Combine(settingsFolder, filename);
                // Creates the settings folder on first save; WriteAllText would otherwise fail for
                // a missing directory.
                if (!System.IO.Directory.Exists(settingsFolder))
                {
                    System.IO.Directory.CreateDirectory(settingsFolder);
                }
                System.IO.File.WriteAllText(path, text);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Reads settings from persistent storage, such as XML.
        /// </summary>
        private void ReadPersistentSettings()
        {
            // Loading happens only while the table has never been created, so a server that
            // already holds entries is never reloaded over them.
            if (m_table != null) { return; }
            // The table is created before any file access, so even when the folder or file is
            // missing, or parsing throws, the server ends up with a valid empty table.
            m_table = new SortedList<string, GH_SingleSetting>();
            try
            {
                string settingsFolder = Folders.SettingsFolder;
                string filename = m_name + ".xml";
                string path = System.IO.Path.Combine(settingsFolder, filename);

                if (!System.IO.Directory.Exists(settingsFolder)) { return; }
                if (!System.IO.File.Exists(path)) { return; }
                string text = System.IO.File.ReadAllText(path);
                if (string.IsNullOrEmpty(text)) { return; }
                GH_LooseChunk chunk = new GH_LooseChunk("Settings");
                chunk.Deserialize_Xml(text);
                foreach (GH_Item item in chunk.Items)
                {
                    GH_SingleSetting setting = new GH_SingleSetting();
                    // Items that fail to read are skipped, so one bad entry does not prevent the
                    // rest from loading. An exception from Add, such as a duplicate key, leaves
                    // the catch with only the entries added so far.
                    if (setting.ReadFromArchive(chunk, item.Name))
                    {
                        m_table.Add(setting.m_key, setting);
                    }
                }
            }
            catch (Exception)
            {
            }
        }
        #endregion



        #region GH_ISerializable Members
        /// <summary>
        /// Writes the contents of this instance to a chunk of archive.
        /// </summary>
        /// <param name="writer">Archive writer.</param>
        /// <returns>true on success, false on failure.</returns>
        public bool Write(GH_IWriter writer)
        {
            // A server without a table writes nothing and still reports success.
            if (m_table == null) { return true; } //Gracefully accept empty settings objects.

            Instances.EnforceInvariantCulture();
            foreach (GH_SingleSetting instance in m_table.Values)
            {
                instance.WriteToArchive(writer);
            }
            return true;
        }

        /// <summary>
        /// Reads the contents of a chunk of archive and applies them to this instance.
        /// </summary>
        /// <param name="reader">Archive reader.</param>
        /// <returns>true on success, false on failure.</returns>
        public bool Read(GH_IReader reader)
        {
            // Entries are added on top of the current table; an entry whose key already exists
            // makes Add throw and is skipped, so existing values win over archived ones.
            for (int i = 0; i <= reader.ItemCount - 1; i++)
            {
                GH_Item item = reader.Items[i];

                try
                {
                    GH_SingleSetting setting = new GH_SingleSetting();
                    if (setting.ReadFromArchive(reader, item.Name))
                        m_table.Add(setting.m_key, setting);
                }
                catch (Exception)
                {
                }
            }
            return true;
        }
        #endregion

		/// <summary>
		/// Removes all settings in this server.
		/// </summary>
		public void Clear()
        {
            // Throws NullReferenceException if the table was never created; the constructors
            // always create one.
            m_table.Clear();
        }

		/// <summary>
		/// Removes the setting with the corresponding key.
		/// </summary>
		/// <param name="key">Key to remove.</param>
		public void DeleteValue(string key)
        {
            m_table.Remove(key);
        }

        private bool doesntmatter()
        {
            //This method is never called; it only references the localization members.
            System.String s = Rhino.UI.LOC.STR("a string");
            s = Rhino.UI.Localization.LocalizeString("a string", 1234);
            return true;
        }

        #region setting methods

        /// <summary>
        /// Sets a persistent setting into the database, overwriting an existing setting.
        /// </summary>
        /// <param name="instance"></param>
        internal void SetInstance(GH_SingleSetting instance)
        {
            // Removing before adding replaces an existing key instead of letting SortedList.Add
            // throw on a duplicate, and the new instance takes the place of the old one, including
            // its type.
            int iIndex = m_table.IndexOfKey(instance.m_key);
            if (iIndex >= 0) { m_table.RemoveAt(iIndex); }
            m_table.Add(instance.m_key, instance);
        }

		/// <summary>
		/// Adds a null entry to the persistent settings server.
		/// </summary>
		/// <param name="key">Entry name.</param>
		public void SetValue(string key)
        {
            GH_SingleSetting instance = new GH_SingleSetting(key);
            this.SetInstance(instance);
        }

		/// <summary>
		/// Adds a boolean entry to the persistent settings server.
		/// </summary>
		/// <param name="key">Entry name.</param>
		/// <param name="value">Entry value.</param>
		public void SetValue(string key, bool value)
        {
            GH_SingleSetting instance = new GH_SingleSetting(key, value);
            this.SetInstance(instance);
        }

		/// <summary>
		/// Adds a byte entry to the persistent settings server.
		/// </summary>
		/// <param name="key">Entry name.</param>
		/// <param name="value">Entry value.</param>
		public void SetValue(string key, byte value)
        {
            GH_SingleSetting instance = new GH_SingleSetting(key, value);
            this.SetInstance(instance);
        }

		/// <summary>
		/// Adds an integer entry to the persistent settings server.
		/// </summary>
		/// <param name="key">Entry name.</param>
		/// <param name="value">Entry value.</param>
		public void SetValue(string key, int value)
        {
            GH_SingleSetting instance = new GH_SingleSetting(key, value);
            this.SetInstance(instance);
        }

		/// <summary>
		/// Adds a double entry to the persistent settings server.
		/// </summary>
		/// <param name="key">Entry name.</param>
		/// <param name="value">Entry value.</param>
		public void SetValue(string key, double value)
        {
            GH_SingleSetting instance = new GH_SingleSetting(key, value);
            this.SetInstance(instance);
        }

		/// <summary>
		/// Adds a string entry to the persistent settings server.
		/// </summary>
		/// <param name="key">Entry name.</param>
		/// <param name="value">Entry value.</param>
		public void SetValue(string key, string value)
        {
            GH_SingleSetting instance = new GH_SingleSetting(key, value);
            this.SetInstance(instance);
        }

		/// <summary>
		/// Adds a DateTime entry to the persistent settings server.
		/// </summary>
		/// <param name="key">Entry name.</param>
		/// <param name="value">Entry value.</param>
		public void SetValue(string key, DateTime value)
        {
            GH_SingleSetting instance = new GH_SingleSetting(key, value);
            this.SetInstance(instance);
        }

		/// <summary>
		/// Adds a Color entry to the persistent settings server.
		/// </summary>
		/// <param name="key">Entry name.</param>
		/// <param name="value">Entry value.</param>
		public void SetValue(string key, Color value)
        {
            GH_SingleSetting instance = new GH_SingleSetting(key, value);
            this.SetInstance(instance);
        }

		/// <summary>
		/// Adds a Point entry to the persistent settings server.
		/// </summary>
		/// <param name="key">Entry name.</param>
		/// <param name="value">Entry value.</param>
		public void SetValue(string key, Point value)
        {
            GH_SingleSetting instance = new GH_SingleSetting(key, value);
            this.SetInstance(instance);
        }

		/// <summary>
		/// Adds a Size entry to the persistent settings server.
		/// </summary>
		/// <param name="key">Entry name.</param>
		/// <param name="value">Entry value.</param>
		public void SetValue(string key, Size value)
        {
            GH_SingleSetting instance = new GH_SingleSetting(key, value);
            this.SetInstance(instance);
        }

		/// <summary>
		/// Adds a rectangle entry to the persistent settings server.
		/// </summary>
		/// <param name="key">Entry name.</param>
		/// <param name="value">Entry value.</param>
		public void SetValue(string key, Rectangle value)
        {
            GH_SingleSetting instance = new GH_SingleSetting(key, value);
            this.SetInstance(instance);
        }
#endregion

        #region getting methods

        /// <summary>
        /// Returns null when the key is absent, which the GetValue overloads use to decide whether
        /// to store the default.
        /// </summary>
        internal GH_SingleSetting GetInstance(string key)
        {
            int iIndex = m_table.IndexOfKey(key);
            if (iIndex < 0) { return null; }
            return m_table.Values[iIndex];
        }

        /// <summary>
        /// Retrieves a string from the persistent data store. 
        /// If there is no entry for the given key, the default value is set in the database and returned to the user.
        /// </summary>
        /// <param name="key">The unique identifier for the desired value.</param>
        /// <param name="default">The value to set and return if there is no currently stored value for the given key.</param>
        /// <returns>The currently stored value for the given key, or the specified default value if there is no value with that key in the database.</returns>
        public string GetValue(string key, string @default)
        {
            #region late binding
            // The default is both the fallback result and, when the key is missing, the value
            // stored, so the first read of a key creates it in the table; it is saved only when
            // WritePersistentSettings is called.
            string @return = null;
            @return = @default;
            #endregion
            GH_SingleSetting single = this.GetInstance(key);
            if (single is null)
            {
                //null search returned
                SetValue(key, @default);
            }
            else
            {
                // An existing entry is returned converted to the requested type regardless of the
                // type it was stored with; a mismatched type can throw from the accessor.
                @return = single._String;
            }
            return @return;
        }


        /// <summary>
        /// Retrieves a boolean from the persistent data store. 
        /// If there is no entry for the given key, the default value is set in the database and returned to the user.
        /// </summary>
        /// <param name="key">The unique identifier for the desired value.</param>
        /// <param name="default">The value to set and return if there is no currently stored value for the given key.</param>
        /// <returns>The currently stored value for the given key, or the specified default value if there is no value with that key in the database.</returns>
        public bool GetValue(string key, bool @default)
        {
            #region late binding
            bool @return = false;
            @return = @default;
            #endregion
            GH_SingleSetting single = GetInstance(key);
            if (single is null)
            {
                //null search returned
                SetValue(key, @default);
            }
            else
            {
                @return = single._Boolean;
            }
            return @return;
        }


        /// <summary>
        /// Retrieves a byte from the persistent data store. 
        /// If there is no entry for the given key, the default value is set in the database and returned to the user.
        /// </summary>
        /// <param name="key">The unique identifier for the desired value.</param>
        /// <param name="default">The value to set and return if there is no currently stored value for the given key.</param>
        /// <returns>The currently stored value for the given key, or the specified default value if there is no value with that key in the database.</returns>
        public byte GetValue(string key, byte @default)
        {
            #region late binding
            byte @return = 0;
            @return = @default;
            #endregion
            GH_SingleSetting single = GetInstance(key);
            if (single is null)
            {
                //null search returned
                SetValue(key, @default);
            }
            else
            {
                @return = single._Byte;
            }
            return @return;
        }


        /// <summary>
        /// Retrieves an integer from the persistent data store. 
        /// If there is no entry for the given key, the default value is set in the database and returned to the user.
        /// </summary>
        /// <param name="key">The unique identifier for the desired value.</param>
        /// <param name="default">The value to set and return if there is no currently stored value for the given key.</param>
        /// <returns>The currently stored value for the given key, or the specified default value if there is no value with that key in the database.</returns>
        public int GetValue(string key, int @default)
        {
            #region late binding
            int @return = 0;
            @return = @default;
            #endregion
            GH_SingleSetting single = GetInstance(key);
            if (single is null)
            {
                //null search returned
                SetValue(key, @default);
            }
            else
            {
                // Throws InvalidCastException if the entry holds anything but a boxed int, since
                // _Integer unboxes directly.
                @return = single._Integer;
            }
            return @return;
        }


        /// <summary>
        /// Retrieves a double from the persistent data store. 
        /// If there is no entry for the given key, the default value is set in the database and returned to the user.
        /// </summary>
        /// <param name="key">The unique identifier for the desired value.</param>
        /// <param name="default">The value to set and return if there is no currently stored value for the given key.</param>
        /// <returns>The currently stored value for the given key, or the specified default value if there is no value with that key in the database.</returns>
        public double GetValue(string key, double @default)
        {
            #region late binding
            double @return = 0;
            @return = @default;
            #endregion
            GH_SingleSetting single = GetInstance(key);
            if (single is null)
            {
                //null search returned
                SetValue(key, @default);
            }
            else
            {
                @return = single._Double;
            }
            return @return;
        }


        /// <summary>
        /// Retrieves a DateTime from the persistent data store. 
        /// If there is no entry for the given key, the default value is set in the database and returned to the user.
        /// </summary>
        /// <param name="key">The unique identifier for the desired value.</param>
        /// <param name="default">The value to set and return if there is no currently stored value for the given key.</param>
        /// <returns>The currently stored value for the given key, or the specified default value if there is no value with that key in the database.</returns>
        public DateTime GetValue(string key, DateTime @default)
        {
            #region late binding
            DateTime @return = default(DateTime);
            @return = @default;
            #endregion
            GH_SingleSetting single = GetInstance(key);
            if (single is null)
            {
                //null search returned
                SetValue(key, @default);
            }
            else
            {
                @return = single._Date;
            }
            return @return;
        }


        /// <summary>
        /// Retrieves a Color from the persistent data store. 
        /// If there is no entry for the given key, the default value is set in the database and returned to the user.
        /// </summary>
        /// <param name="key">The unique identifier for the desired value.</param>
        /// <param name="default">The value to set and return if there is no currently stored value for the given key.</param>
        /// <returns>The currently stored value for the given key, or the specified default value if there is no value with that key in the database.</returns>
        public Color GetValue(string key, Color @default)
        {
            #region late binding
            Color @return = default(Color);
            @return = @default;
            #endregion
            GH_SingleSetting single = GetInstance(key);
            if (single is null)
            {
                //null search returned
                SetValue(key, @default);
            }
            else
            {
                // Throws if the stored entry is not a Color, because _Color unboxes directly; the
                // Size, Point and Rectangle overloads have the same rule.
                @return = single._Color;
            }
            return @return;
        }


        /// <summary>
        /// Retrieves a Size from the persistent data store. 
        /// If there is no entry for the given key, the default value is set in the database and returned to the user.
        /// </summary>
        /// <param name="key">The unique identifier for the desired value.</param>
        /// <param name="default">The value to set and return if there is no currently stored value for the given key.</param>
        /// <returns>The currently stored value for the given key, or the specified default value if there is no value with that key in the database.</returns>
        public Size GetValue(string key, Size @default)
        {
            #region late binding
            Size @return = default(Size);
            @return = @default;
            #endregion
            GH_SingleSetting single = GetInstance(key);
            if (single is null)
            {
                //null search returned
                SetValue(key, @default);
            }
            else
            {
                @return = single._Size;
            }
            return @return;
        }


        /// <summary>
        /// Retrieves a Point from the persistent data store. 
        /// If there is no entry for the given key, the default value is set in the database and returned to the user.
        /// </summary>
        /// <param name="key">The unique identifier for the desired value.</param>
        /// <param name="default">The value to set and return if there is no currently stored value for the given key.</param>
        /// <returns>The currently stored value for the given key, or the specified default value if there is no value with that key in the database.</returns>
        public Point GetValue(string key, Point @default)
        {
            #region late binding
            Point @return = default(Point);
            @return = @default;
            #endregion
            GH_SingleSetting single = GetInstance(key);
            if (single is null)
            {
                //null search returned
                SetValue(key, @default);
            }
            else
            {
                @return = single._Point;
            }
            return @return;
        }

        /// <summary>
        /// Retrieves a Rectangle from the persistent data store. 
        /// If there is no entry for the given key, the default value is set in the database and returned to the user.
        /// </summary>
        /// <param name="key">The unique identifier for the desired value.</param>
        /// <param name="default">The value to set and return if there is no currently stored value for the given key.</param>
        /// <returns>The currently stored value for the given key, or the specified default value if there is no value with that key in the database.</returns>
        public Rectangle GetValue(string key, Rectangle @default)
        {
            #region late binding
            Rectangle @return = default(Rectangle);
            @return = @default;
            #endregion
            GH_SingleSetting single = GetInstance(key);
            if (single is null)
            {
                //null search returned
                SetValue(key, @default);
            }
            else
            {
                @return = single._Rectangle;
            }
            return @return;
        }
        #endregion



        #region structs

        /// <summary>
        /// One named, typed entry. m_typ decides how m_val is written and which provider edits it;
        /// m_val is expected to hold a boxed value of the matching type.
        /// </summary>
        internal class GH_SingleSetting
        {
            internal string m_tag;
            internal string m_key;
            internal object m_val;
            internal GH_SettingsType m_typ;

            internal GH_SingleSetting()
            {
                m_key = null;
                m_val = null;
                m_typ = GH_SettingsType._null;
            }

            internal GH_SingleSetting(string key)
            {
                m_key = key;
                m_val = null;
                m_typ = GH_SettingsType._null;
            }

            internal GH_SingleSetting(string key, bool value)
            {
                m_key = key;
                m_val = value;
                m_typ = GH_SettingsType._boolean;
            }

            internal GH_SingleSetting(string key, byte value)
            {
                m_key = key;
                m_val = value;
                m_typ = GH_SettingsType._byte;
            }

            internal GH_SingleSetting(string key, int value)
            {
                m_key = key;
                m_val = value;
                m_typ = GH_SettingsType._integer;
            }

            internal GH_SingleSetting(string key, double value)
            {
                m_key = key;
                m_val = value;
                m_typ = GH_SettingsType._double;
            }

            internal GH_SingleSetting(string key, string value)
            {
                m_key = key;
                m_val = value;
                m_typ = GH_SettingsType._string;
            }

            internal GH_SingleSetting(string key, DateTime value)
            {
                m_key = key;
                m_val = value;
                m_typ = GH_SettingsType._date;
            }

            internal GH_SingleSetting(string key, Color value)
            {
                m_key = key;
                m_val = value;
                m_typ = GH_SettingsType._color;
            }

            internal GH_SingleSetting(string key, Point value)
            {
                m_key = key;
                m_val = value;
                m_typ = GH_SettingsType._point;
            }

            internal GH_SingleSetting(string key, Size value)
            {
                m_key = key;
                m_val = value;
                m_typ = GH_SettingsType._size;
            }

            internal GH_SingleSetting(string key, Rectangle value)
            {
                m_key = key;
                m_val = value;
                m_typ = GH_SettingsType._rectangle;
            }


            [Browsable(false)]
            internal string _String
            {
                // Formatting through "{0}" turns a null m_val into an empty string instead of
                // throwing, so string reads of _null entries yield "".
                get { return string.Format("{0}", m_val); }
            }

            [Browsable(false)]
            internal char _Char
            {
                get { return System.Convert.ToChar(m_val); }
            }

            [Browsable(false)]
            internal bool _Boolean
            {
                get { return System.Convert.ToBoolean(m_val); }
            }

            [Browsable(false)]
            internal byte _Byte
            {
                get { return System.Convert.ToByte(m_val); }
            }

            [Browsable(false)]
            internal int _Integer
            {
                // Unlike the Convert-based accessors, this is a direct unbox and throws if m_val
                // holds anything other than a boxed int, for example a byte or long read from an
                // archive.
                get { return (int)m_val; }
            }

            [Browsable(false)]
            internal double _Double
            {
                get { return System.Convert.ToDouble(m_val); }
            }

            [Browsable(false)]
            internal DateTime _Date
            {
                get { return System.Convert.ToDateTime(m_val); }
            }

            [Browsable(false)]
            internal Color _Color
            {
                // Direct unboxing: throws InvalidCastException when m_val is not a boxed Color.
                // The Size, Rectangle and Point accessors below behave the same way.
                get { return (Color)m_val; }
            }

            [Browsable(false)]
            internal Size _Size
            {
                get { return (Size)m_val; }
            }

            [Browsable(false)]
            internal Rectangle _Rectangle
            {
                get { return (Rectangle)m_val; }
            }

            [Browsable(false)]
            internal Point _Point
            {
                get { return (Point)m_val; }
            }


            /// <summary>
            /// Creates the subkey under HKEY_CURRENT_USER if it is missing. Each value is stored as
            /// a string with a type prefix that ReadFromRegistry parses; _unknown and _null entries
            /// write nothing.
            /// </summary>
            internal void WriteToRegistry(string iBasePath)
            {
                RegistryKey myKey = Registry.CurrentUser.CreateSubKey(iBasePath);
                switch (m_typ)
                {
                    case GH_SettingsType._unknown:
                        {
                            break;
                        }
                    case GH_SettingsType._null:
                        break;
                    case GH_SettingsType._boolean:
                        myKey.SetValue(m_key, string.Format("bln-{0}", m_val));
                        break;
                    case GH_SettingsType._byte:
                        myKey.SetValue(m_key, string.Format("byt-{0}", m_val));
                        break;
                    case GH_SettingsType._integer:
                        myKey.SetValue(m_key, string.Format("int-{0}", m_val));
                        break;
                    case GH_SettingsType._double:
                        myKey.SetValue(m_key, string.Format("dbl-{0}", m_val));
                        break;
                    case GH_SettingsType._string:
                        myKey.SetValue(m_key, string.Format("str-{0}", m_val));
                        break;
                    case GH_SettingsType._date:
                        {
                            DateTime d = this._Date;
                            myKey.SetValue(m_key, string.Format("dat-{0}", d.Ticks));
                            break;
                        }
                    case GH_SettingsType._color:
                        {
                            var C = this._Color;
                            // Written in alpha, red, green, blue order, which the four-part branch
                            // of the reader expects.
                            string cs = string.Format("col-{0};{1};{2};{3}", C.A, C.R, C.G, C.B);
                            myKey.SetValue(m_key, cs);
                            break;
                        }
                    case GH_SettingsType._point:
                        {
                            var P = this._Point;
                            myKey.SetValue(m_key, string.Format("pnt-{0};{1}", P.X, P.Y));
                            break;
                        }
                    case GH_SettingsType._size:
                        {
                            var S = this._Size;
                            myKey.SetValue(m_key, string.Format("siz-{0};{1}", S.Width, S.Height));
                            break;
                        }
                    case GH_SettingsType._rectangle:
                        {
                            var R = this._Rectangle;
                            // Encoded as "rec-left;top;width;height", the order the "rec-" reader
                            // passes to the Rectangle constructor.
                            myKey.SetValue(m_key, string.Format("rec-{0};{1};", R.Left, R.Top) + string.Format("{0};{1}", R.Width, R.Height));
                            break;
                        }
                }
            }

            /// <summary>
            /// Returns false on a missing key or value, an unknown prefix, or any parse failure; on
            /// failure m_key and m_typ may already have been changed.
            /// </summary>
            internal bool ReadFromRegistry(string iBasePath, string key)
            {
                try
                {
                    RegistryKey myKey = Registry.CurrentUser.OpenSubKey(iBasePath);
                    if (myKey == null) return false;
                    object ooo = myKey.GetValue(key);
                    if (ooo == null) return false;
                    string S = string.Format("{0}", ooo);
                    if (S == null) return false;
                    // Every encoded value carries a four-character prefix such as "int-"; values
                    // shorter than four characters make Substring throw and end in the catch,
                    // returning false.
                    var Data = S.Substring(4);
                    m_key = key;
                    // A stored "null" yields an entry with the key set and m_typ left as it was
                    // (_null for a fresh instance).
                    if (S == "null") { return true; }
                    if (S.StartsWith("bln-", StringComparison.OrdinalIgnoreCase))
                    {
                        m_typ = GH_SettingsType._boolean;
                        m_val = System.Convert.ToBoolean(Data);
                    }
                    else if (S.StartsWith("byt-", StringComparison.OrdinalIgnoreCase))
                    {
                        m_typ = GH_SettingsType._byte;
                        m_val = System.Convert.ToByte(Data);
                    }
                    else if (S.StartsWith("int-", StringComparison.OrdinalIgnoreCase))
                    {
                        m_typ = GH_SettingsType._integer;
                        this.m_val = System.Convert.ToInt32(Data);
                    }
                    else if (S.StartsWith("dbl-", StringComparison.OrdinalIgnoreCase))
                    {
                        // Values written under a culture with a comma decimal separator are
                        // normalised to a dot, but only when no dot is present, so "1,5" becomes
                        // "1.5" while "1,000.5" is left alone.
                        if (!(Data.Contains(".")))
                        {
                            Data = Data.Replace(",", ".");
                        }
                        m_typ = GH_SettingsType._double;
                        this.m_val = System.Convert.ToDouble(Data);
                    }
                    else if (S.StartsWith("str-", StringComparison.OrdinalIgnoreCase))
                    {
                        m_typ = GH_SettingsType._string;
                        this.m_val = System.Convert.ToString(Data);
                    }
                    else if (S.StartsWith("dat-", StringComparison.OrdinalIgnoreCase))
                    {
                        // Dates are kept as tick counts, the same form WriteToRegistry writes with
                        // "dat-".
                        long timeB = System.Convert.ToInt64(Data);
                        m_typ = GH_SettingsType._date;
                        this.m_val = new DateTime(timeB);
                    }
                    else if (S.StartsWith("col-", StringComparison.OrdinalIgnoreCase))
                    {
                        string[] cols = Data.Split(';');
                        m_typ = GH_SettingsType._color;
                        // Three parts are read as red, green and blue with full alpha; four parts
                        // as alpha, red, green, blue, matching the order WriteToRegistry uses. Any
                        // other count falls back to pink rather than failing.
                        if (cols.Length == 3)
                        {
                            this.m_val = Color.FromArgb(System.Convert.ToInt32(cols[0]), System.Convert.ToInt32(cols[1]), System.Convert.ToInt32(cols[2]));
                        }
                        else if (cols.Length == 4)
                        {
                            this.m_val = Color.FromArgb(System.Convert.ToInt32(cols[0]), System.Convert.ToInt32(cols[1]), System.Convert.ToInt32(cols[2]), System.Convert.ToInt32(cols[3]));
                        }
                        else
                        {
                            this.m_val = Color.Pink;
                        }
                    }
                    else if (S.StartsWith("pnt-", StringComparison.OrdinalIgnoreCase))
                    {
                        string[] pts = Data.Split(';');
                        m_typ = GH_SettingsType._point;
                        this.m_val = new Point(System.Convert.ToInt32(pts[0]), System.Convert.ToInt32(pts[1]));
                    }
                    else if (S.StartsWith("siz-", StringComparison.OrdinalIgnoreCase))
                    {
                        string[] sizs = Data.Split(';');
                        m_typ = GH_SettingsType._size;
                        this.m_val = new Size(System.Convert.ToInt32(sizs[0]), System.Convert.ToInt32(sizs[1]));
                    }
                    else if (S.StartsWith("rec-", StringComparison.OrdinalIgnoreCase))
                    {
                        string[] recs = Data.Split(';');
                        m_typ = GH_SettingsType._rectangle;
                        this.m_val = new Rectangle(System.Convert.ToInt32(recs[0]), System.Convert.ToInt32(recs[1]), System.Convert.ToInt32(recs[2]), System.Convert.ToInt32(recs[3]));
                    }
                    else
                    {
                        return false;
                    }
                }
                catch (Exception)
                {
                    return false;
                }
                return true;
            }


            internal void WriteToArchive(GH_IWriter writer)
            {
                // The tag, when present, is written as a comment ahead of the value.
                if (!(string.IsNullOrEmpty(m_tag)))
                {
                    writer.AddComment(m_tag);
                }

                switch (m_typ)
                {
                    case GH_SettingsType._unknown:
                        {
                            break;
                        }
                    case GH_SettingsType._null:
                        // Null entries are written as a fixed marker string because the archive
                        // has no typed null; ReadFromArchive recognises the same marker and turns
                        // it back into a _null entry. Both sides must keep the identical text.
                        writer.SetString(m_key, "{A1DD0535-FD3A-42E2-97A0-1ABA7E79F2A4}");
                        break;
                    case GH_SettingsType._boolean:
                        writer.SetBoolean(m_key, this._Boolean);
                        break;
                    case GH_SettingsType._byte:
                        writer.SetByte(m_key, this._Byte);
                        break;
                    case GH_SettingsType._integer:
                        writer.SetInt32(m_key, this._Integer);
                        break;
                    case GH_SettingsType._double:
                        writer.SetDouble(m_key, this._Double);
                        break;
                    case GH_SettingsType._string:
                        writer.SetString(m_key, this._String);
                        break;
                    case GH_SettingsType._date:
                        writer.SetDate(m_key, this._Date);
                        break;
                    case GH_SettingsType._color:
                        writer.SetDrawingColor(m_key, this._Color);
                        break;
                    case GH_SettingsType._point:
                        writer.SetDrawingPoint(m_key, this._Point);
                        break;
                    case GH_SettingsType._size:
                        writer.SetDrawingSize(m_key, this._Size);
                        break;
                    case GH_SettingsType._rectangle:
                        writer.SetDrawingRectangle(m_key, this._Rectangle);
                        break;
                }
            }

            /// <summary>
            /// Returns false when the item is missing or untyped, or when reading throws.
            /// </summary>
            internal bool ReadFromArchive(GH_IReader reader, string key)
            {
                try
                {
                    var iItem = reader.FindItem(key);
                    if (iItem is null) return false;
                    if (!iItem.HasType) return false;
                    this.m_key = key;
                    // The raw archive value is stored as-is and the type tag is chosen afterwards;
                    // an item type not listed below leaves m_typ at _null while m_val keeps that
                    // data, and the method still returns true.
                    this.m_val = iItem.InternalData;

                    switch (iItem.Type)
                    {
                        case GH_Types.gh_bool:
                            this.m_typ = GH_SettingsType._boolean;
                            break;
                        case GH_Types.gh_byte:
                            this.m_typ = GH_SettingsType._byte;
                            break;
                        case GH_Types.gh_int32:
                            this.m_typ = GH_SettingsType._integer;
                            break;
                        case GH_Types.gh_double:
                            this.m_typ = GH_SettingsType._double;
                            break;
                        case GH_Types.gh_date:
                            this.m_typ = GH_SettingsType._date;
                            break;
                        case GH_Types.gh_string:
                            {
                                // A stored string equal to this marker reads back as a null entry
                                // rather than as text; the match ignores case, so any casing of
                                // the marker in the file is treated as null. A genuine string
                                // setting holding exactly this text cannot survive a round trip.
                                if (!(m_val is null) 
                                    && ((string)m_val).Equals("{A1DD0535-FD3A-42E2-97A0-1ABA7E79F2A4}", StringComparison.OrdinalIgnoreCase))
                                {
                                    m_typ = GH_SettingsType._null;
                                    m_val = null;
                                }
                                else
                                {
                                    this.m_typ = GH_SettingsType._string;
                                }
                                break;
                            }
                        case GH_Types.gh_drawing_color:
                            this.m_typ = GH_SettingsType._color;
                            break;
                        case GH_Types.gh_drawing_point:
                            this.m_typ = GH_SettingsType._point;
                            break;
                        case GH_Types.gh_drawing_size:
                            this.m_typ = GH_SettingsType._size;
                            break;
                        case GH_Types.gh_drawing_rectangle:
                            this.m_typ = GH_SettingsType._rectangle;
                            break;
                    }
                }
                catch (Exception)
                {
                    return false;
                }
                return true;
            }


            /// <summary>
            /// Picks the property-grid adapter matching m_typ; _null, _unknown and any other type
            /// get the read-only name-only adapter.
            /// </summary>
            internal object ValueProvider()
            {
                switch (m_typ)
                {
                    case GH_SettingsType._boolean:
                        return new GH_SingleSettingBooleanProvider(this);
                    case GH_SettingsType._byte:
                        return new GH_SingleSettingByteProvider(this);
                    case GH_SettingsType._integer:
                        return new GH_SingleSettingIntegerProvider(this);
                    case GH_SettingsType._double:
                        return new GH_SingleSettingDoubleProvider(this);
                    case GH_SettingsType._string:
                        return new GH_SingleSettingStringProvider(this);
                    case GH_SettingsType._color:
                        return new GH_SingleSettingColorProvider(this);
                    case GH_SettingsType._date:
                        return new GH_SingleSettingDateProvider(this);
                    case GH_SettingsType._point:
                        return new GH_SingleSettingPointProvider(this);
                    case GH_SettingsType._size:
                        return new GH_SingleSettingSizeProvider(this);
                    case GH_SettingsType._rectangle:
                        return new GH_SingleSettingRectangleProvider(this);
                    default:
                        return new GH_SingleSettingNullProvider(this);
                }
            }


            public override string ToString()
            {
                return m_key;
            }
        }

        /// <summary>
        /// Property-grid adapter exposing only the name. Every adapter's constructor rejects a null
        /// owner or one whose m_typ differs from its own type.
        /// </summary>
        internal class GH_SingleSettingNullProvider
        {
            GH_SingleSetting m_setting = null;

            internal GH_SingleSettingNullProvider(GH_SingleSetting owner)
            {
                if (owner == null) { throw new ArgumentNullException("owner"); }
                if (owner.m_typ != GH_SettingsType._null) { throw new InvalidCastException("owner must be of type _null"); }
                m_setting = owner;
            }


            [Category("Setting")]
            [Description("Name of setting")]
            public string Name
            {
                get { return m_setting.m_key; }
            }
        }

        internal class GH_SingleSettingBooleanProvider
        {
            GH_SingleSetting m_setting = null;

            internal GH_SingleSettingBooleanProvider(GH_SingleSetting owner)
            {
                if (owner == null) { throw new ArgumentNullException("owner"); }
                if (owner.m_typ != GH_SettingsType._boolean) { throw new InvalidCastException("owner must be of type _boolean"); }
                m_setting = owner;
            }


            [Category("Setting")]
            [Description("Name of setting")]
            public string Name
            {
                get { return m_setting.m_key; }
            }

            [Category("Setting")]
            [Description("Value of setting")]
            public bool Value
            {
                get { return m_setting._Boolean; }
                // Writes straight into the shared setting, so grid edits change the server's table
                // at once; they reach disk only on the next WritePersistentSettings.
                set { m_setting.m_val = value; }
            }
        }

        internal class GH_SingleSettingByteProvider
        {
            GH_SingleSetting m_setting = null;

            internal GH_SingleSettingByteProvider(GH_SingleSetting owner)
            {
                if (owner == null) { throw new ArgumentNullException("owner"); }
                if (owner.m_typ != GH_SettingsType._byte) { throw new InvalidCastException("owner must be of type _byte"); }
                m_setting = owner;
            }

            [Category("Setting")]
            [Description("Name of setting")]
            public string Name
            {
                get { return m_setting.m_key; }
            }

            [Category("Setting")]
            [Description("Value of setting")]
            public byte Value
            {
                get { return m_setting._Byte; }
                set { m_setting.m_val = value; }
            }
        }

        internal class GH_SingleSettingIntegerProvider
        {
            GH_SingleSetting m_setting = null;

            internal GH_SingleSettingIntegerProvider(GH_SingleSetting owner)
            {
                if (owner == null) { throw new ArgumentNullException("owner"); }
                if (owner.m_typ != GH_SettingsType._integer) { throw new InvalidCastException("owner must be of type _integer"); }
                m_setting = owner;
            }

            [Category("Setting")]
            [Description("Name of setting")]
            public string Name
            {
                get { return m_setting.m_key; }
            }

            [Category("Setting")]
            [Description("Value of setting")]
            public string Value
            {
                // Edited as text; input that GH_Convert cannot turn into an integer is ignored and
                // the old value is kept.
                get { return m_setting._Integer.ToString(); }
                set
                {
                    var iNum = 0;
                    if (GH_Convert.ToInt32(value, ref iNum, GH_Conversion.Secondary))
                    {
                        m_setting.m_val = iNum;
                    }
                }
            }
        }

        internal class GH_SingleSettingDoubleProvider
        {
            GH_SingleSetting m_setting = null;

            internal GH_SingleSettingDoubleProvider(GH_SingleSetting owner)
            {
                if (owner == null) { throw new ArgumentNullException("owner"); }
                if (owner.m_typ != GH_SettingsType._double) { throw new InvalidCastException("owner must be of type _double"); }
                m_setting = owner;
            }

            [Category("Setting")]
            [Description("Name of setting")]
            public string Name
            {
                get { return m_setting.m_key; }
            }

            [Category("Setting")]
            [Description("Value of setting")]
            public string Value
            {
                // Shown using the current culture's formatting; unparsable input is ignored as in
                // the integer adapter.
                get { return m_setting._Double.ToString(); }
                set
                {
                    var dNum = 0.0;
                    if (GH_Convert.ToDouble(value, ref dNum, GH_Conversion.Secondary))
                    {
                        m_setting.m_val = dNum;
                    }
                }
            }
        }

        internal class GH_SingleSettingStringProvider
        {
            GH_SingleSetting m_setting = null;

            internal GH_SingleSettingStringProvider(GH_SingleSetting owner)
            {
                if (owner == null) { throw new ArgumentNullException("owner"); }
                if (owner.m_typ != GH_SettingsType._string) { throw new InvalidCastException("owner must be of type _string"); }
                m_setting = owner;
            }

            [Category("Setting")]
            [Description("Name of setting")]
            public string Name
            {
                get { return m_setting.m_key; }
            }

            [Category("Setting")]
            [Description("Value of setting")]
            public string Value
            {
                get { return m_setting._String; }
                set { m_setting.m_val = value; }
            }
        }


        internal class GH_SingleSettingColorProvider
        {
            GH_SingleSetting m_setting = null;

            internal GH_SingleSettingColorProvider(GH_SingleSetting owner)
            {
                if (owner == null) { throw new ArgumentNullException("owner"); }
                if (owner.m_typ != GH_SettingsType._color) { throw new InvalidCastException("owner must be of type _color"); }
                m_setting = owner;
            }

            [Category("Setting")]
            [Description("Name of setting")]
            public string Name
            {
                get { return m_setting.m_key; }
            }

            [Category("Setting")]
            [Description("Value of setting")]
            public Color Value
            {
                get { return m_setting._Color; }
                set { m_setting.m_val = value; }
            }
        }

        internal class GH_SingleSettingDateProvider
        {
            GH_SingleSetting m_setting = null;

            internal GH_SingleSettingDateProvider(GH_SingleSetting owner)
            {
                if (owner == null) { throw new ArgumentNullException("owner"); }
                if (owner.m_typ != GH_SettingsType._date) { throw new InvalidCastException("owner must be of type _date"); }
                m_setting = owner;
            }

            [Category("Setting")]
            [Description("Name of setting")]
            public string Name
            {
                get { return m_setting.m_key; }
            }

            [Category("Setting")]
            [Description("Value of setting")]
            public DateTime Value
            {
                get { return m_setting._Date; }
                set { m_setting.m_val = value; }
            }
        }

        internal class GH_SingleSettingPointProvider
        {
            GH_SingleSetting m_setting = null;

            internal GH_SingleSettingPointProvider(GH_SingleSetting owner)
            {
                if (owner == null) { throw new ArgumentNullException("owner"); }
                if (owner.m_typ != GH_SettingsType._point) { throw new InvalidCastException("owner must be of type _point"); }
                m_setting = owner;
            }

            [Category("Setting")]
            [Description("Name of setting")]
            public string Name
            {
                get { return m_setting.m_key; }
            }

            [Category("Setting")]
            [Description("Value of setting")]
            public Point Value
            {
                get { return m_setting._Point; }
                set { m_setting.m_val = value; }
            }
        }

        internal class GH_SingleSettingSizeProvider
        {
            GH_SingleSetting m_setting = null;

            internal GH_SingleSettingSizeProvider(GH_SingleSetting owner)
            {
                if (owner == null) { throw new ArgumentNullException("owner"); }
                if (owner.m_typ != GH_SettingsType._size) { throw new InvalidCastException("owner must be of type _size"); }
                m_setting = owner;
            }

            [Category("Setting")]
            [Description("Name of setting")]
            public string Name
            {
                get { return m_setting.m_key; }
            }

            [Category("Setting")]
            [Description("Value of setting")]
            public Size Value
            {
                get { return m_setting._Size; }
                set { m_setting.m_val = value; }
            }
        }

        internal class GH_SingleSettingRectangleProvider
        {
            GH_SingleSetting m_setting = null;

            internal GH_SingleSettingRectangleProvider(GH_SingleSetting owner)
            {
                if (owner == null) { throw new ArgumentNullException("owner"); }
                if (owner.m_typ != GH_SettingsType._rectangle) { throw new InvalidCastException("owner must be of type _rectangle"); }
                m_setting = owner;
            }

            [Category("Setting")]
            [Description("Name of setting")]
            public string Name
            {
                get { return m_setting.m_key; }
            }

            [Category("Setting")]
            [Description("Value of setting")]
            public Rectangle Value
            {
                get { return m_setting._Rectangle; }
                set { m_setting.m_val = value; }
            }
        }
        #endregion
        /// <summary>
        /// Opens the browser modally, centred on the cursor, and returns when the dialog is closed.
        /// </summary>
        public void ShowSettingsBrowser(IWin32Window parent)
        {
            GH_SettingsServerBrowser browser = new GH_SettingsServerBrowser();
            browser.Server = this;
            GH_WindowsFormUtil.CenterFormOnCursor(browser, true);
            browser.ShowDialog(parent);
        }
    }

}
