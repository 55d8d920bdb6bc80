/*
 * Shows a dialog that edits a list of assembly reference paths, with a second list of recently
 * used paths and an optional extra list of suggested paths. Paths go into the referenced list
 * through the public add methods, a file picker, or drag-and-drop from the recent or extra lists.
 * They come out through Assemblies and AssembliesChanged. On Load the referenced list view is
 * rebuilt and the history is read from a settings store keyed "grasshopper_assemblyhistory". On
 * closing, every current reference is stamped into the history with the current time and the
 * history is written back. Callers should add assemblies and assign extra assemblies before the
 * form loads, or call UpdateUI afterwards, because the views are only rebuilt on Load and on user
 * actions.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Drawing;
using System.Collections;
using System.Diagnostics;
using System.Windows.Forms;
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections.ObjectModel;

namespace Grasshopper.GUI.Script
{	
    /// <summary>
    /// Collects the assemblies that are to be referenced by various Script_Instance components.
    /// </summary>
    public partial class GH_AssemblyBrowser : Form
    {
        #region Members

        /// <summary>
        /// Set only by user actions (the file picker, the delete keys and drops), never by
        /// AddAssembly or AddAssemblies called from code.
        /// </summary>
        private bool m_changed = false;
        /// <summary>
        /// Reference paths in insertion order, stored exactly as given; AddAssembly keeps them free
        /// of case-insensitive duplicates.
        /// </summary>
        private List<string> m_assemblies = new List<string>();
        /// <summary>
        /// Recently used paths with timestamps; filled by LoadHistory, added to by UpdateHistory
        /// and persisted by SaveHistory.
        /// </summary>
        private List<GH_HistoricAssembly> m_history = new List<GH_HistoricAssembly>();
        
        #endregion

        /// <summary>
        /// Initializes a new instance of the GH_AssemblyBrowser class.
        /// </summary>
        public GH_AssemblyBrowser()
        {
            // Handlers are attached before InitializeComponent, so they are in place whatever the
            // designer code does.
            this.FormClosing += GH_AssemblyBrowser_FormClosing;
            this.Load += GH_AssemblyBrowser_Load;
            this.InitializeComponent();
        }

        /// <summary>
        /// Builds the views only once, when the form first loads, so references added before
        /// showing the form appear without an explicit UpdateUI call.
        /// </summary>
        private void GH_AssemblyBrowser_Load(object sender, EventArgs e)
        {
            GH_WindowsControlUtil.FixTextRenderingDefault(this.Controls);

            this.UpdateReferencedUI();
            // LoadHistory also rebuilds the recent list view, so no separate history UI call is
            // needed here.
            this.LoadHistory();

            // The extra tab stays visible only if AssignExtraAssemblies ran before Load and listed
            // at least one existing file.
            if (this.ExtraList.Items.Count == 0)
                this.ExtraTab.Hide();
        }
        /// <summary>
        /// History must be updated before saving, otherwise references chosen in this session would
        /// not be recorded.
        /// </summary>
        private void GH_AssemblyBrowser_FormClosing(object sender, FormClosingEventArgs e)
        {
            this.UpdateHistory();
            this.SaveHistory();
        }

        #region Fields/properties

        /// <summary>
        /// Gets the entire history of this assembly browser.
        /// </summary>
        List<GH_HistoricAssembly> History
        {
            get { return m_history; }
        }
        /// <summary>
        /// Gets a read-only list of script references.
        /// </summary>
        public ReadOnlyCollection<string> Assemblies
        {
            get
            {
                // The wrapper is a view over the live list, so later additions or removals show
                // through it; callers cannot modify it.
                ReadOnlyCollection<string> asms = new ReadOnlyCollection<string>(m_assemblies);
                return asms;
            }
        }
        #endregion

        #region Public Interface
        /// <summary>
        /// Adds a range of assembly references to this assembly browser.
        /// </summary>
        /// <param name="paths">Full paths to all assemblies to add.</param>
        public void AddAssemblies(IEnumerable<string> paths)
        {
            // Each path goes through AddAssembly, so duplicates within the input are dropped too;
            // the list view is not refreshed here.
            foreach (string path in paths)
                this.AddAssembly(path);
        }
        /// <summary>
        /// Adds an assembly reference to this assembly browser.
        /// </summary>
        /// <param name="path">Full path to this assembly.</param>
        public void AddAssembly(string path)
        {
            // Linear scan; a path differing only in letter case, such as "C:\A.dll" against
            // "c:\a.dll", counts as already present and is ignored.
            foreach (string str in m_assemblies)
            {
                if (str.Equals(path, StringComparison.OrdinalIgnoreCase))
                    return;
            }

            m_assemblies.Add(path);
        }
        /// <summary>
        /// Updates all visual aspects of this assembly browser.
        /// </summary>
        public void UpdateUI()
        {
            this.UpdateReferencedUI();
        }
        /// <summary>
        /// Reconfigures all visual aspects of the referenced assembly listview.
        /// </summary>
        private void UpdateReferencedUI()
        {
            // Rebuilds groups and items from scratch on every call, so it reflects the current
            // list even after removals.
            ReferencedList.SuspendLayout();
            ReferencedList.Groups.Clear();

            ListViewGroup groupDLL = new ListViewGroup("*.dll");
            ListViewGroup groupEXE = new ListViewGroup("*.exe");
            ListViewGroup groupGHA = new ListViewGroup("*.gha");
            ListViewGroup groupRHP = new ListViewGroup("*.rhp");
            ListViewGroup groupOTH = new ListViewGroup("other");

            ReferencedList.Groups.Add(groupDLL);
            ReferencedList.Groups.Add(groupEXE);
            ReferencedList.Groups.Add(groupGHA);
            ReferencedList.Groups.Add(groupRHP);
            ReferencedList.Groups.Add(groupOTH);

            ReferencedList.Items.Clear();
            // Each item's Tag holds the full path, which ReferencedList_KeyDown later uses to
            // remove the entry from the list.
            foreach (string asm in Assemblies)
            {
                ListViewItem itm = new ListViewItem();
                itm.Text = Path.GetFileNameWithoutExtension(asm);
                itm.Tag = asm;
                itm.ToolTipText = asm;

                // Upper-casing makes the match case-insensitive, so ".Dll" falls into the dll
                // group; a path with no extension yields an empty string and lands in "other".
                // Image indexes 0 to 4 follow the same order as the groups.
                switch (Path.GetExtension(asm).ToUpperInvariant())
                {
                    case ".DLL":
                        itm.Group = groupDLL;
                        itm.ImageIndex = 0;
                        break;
                    case ".EXE":
                        itm.Group = groupEXE;
                        itm.ImageIndex = 1;
                        break;
                    case ".GHA":
                        itm.Group = groupGHA;
                        itm.ImageIndex = 2;
                        break;
                    case ".RHP":
                        itm.Group = groupRHP;
                        itm.ImageIndex = 3;
                        break;
                    default:
                        itm.Group = groupOTH;
                        itm.ImageIndex = 4;
                        break;
                }

                ReferencedList.Items.Add(itm);
            }

            ReferencedList.ResumeLayout();
        }
        /// <summary>
        /// Reconfigures all visual aspects of the history assembly listview.
        /// </summary>
        private void UpdateHistoryUI()
        {
            RecentList.SuspendLayout();
            RecentList.Groups.Clear();

            ListViewGroup grpJust = new ListViewGroup("Just now");
            ListViewGroup grpToday = new ListViewGroup("Today");
            ListViewGroup grpWeek = new ListViewGroup("Last 7 days");
            ListViewGroup grpOlder = new ListViewGroup("Older");

            RecentList.Groups.Add(grpJust);
            RecentList.Groups.Add(grpToday);
            RecentList.Groups.Add(grpWeek);
            RecentList.Groups.Add(grpOlder);

            RecentList.Items.Clear();
            foreach (GH_HistoricAssembly history in this.History)
            {
                // Entries whose file is gone are hidden from the view but stay in History, so they
                // are still saved.
                if (!File.Exists(history.Path)) continue;

                ListViewItem itm = new ListViewItem();
                itm.Text = Path.GetFileNameWithoutExtension(history.Path);
                itm.Tag = history.Path;
                itm.ToolTipText = history.Path;

                // Buckets by elapsed time: 30 minutes goes to "Just now", 5 hours to "Today", 30
                // hours (1.25 days) to "Last 7 days", 10 days to "Older". A date in the future
                // gives a negative age and lands in "Just now".
                TimeSpan age = DateTime.Now - history.Date;
                if (age.TotalHours <= 1.0)
                {
                    itm.Group = grpJust;
                }
                else if (age.TotalHours <= 24.0)
                {
                    itm.Group = grpToday;
                }
                else if (age.TotalDays <= 7.0)
                {
                    itm.Group = grpWeek;
                }
                else
                {
                    itm.Group = grpOlder;
                }

                // Same extension-to-image mapping as the referenced list, but grouping here is by
                // age rather than by extension.
                switch (Path.GetExtension(history.Path).ToUpperInvariant())
                {
                    case ".DLL":
                        itm.ImageIndex = 0;
                        break;
                    case ".EXE":
                        itm.ImageIndex = 1;
                        break;
                    case ".GHA":
                        itm.ImageIndex = 2;
                        break;
                    case ".RHP":
                        itm.ImageIndex = 3;
                        break;
                    default:
                        itm.ImageIndex = 4;
                        break;
                }

                RecentList.Items.Add(itm);
            }

            RecentList.ResumeLayout();
        }
        /// <summary>
        /// Updates the entire history of this assembly browser with current paths.
        /// Call this method only to add to the history, to make sure nothing is lost.
        /// </summary>
        private void UpdateHistory()
        {
            foreach (string path in this.Assemblies)
            {
                // Iterates backwards so RemoveAt does not skip the element that shifts into the
                // removed slot; every case-insensitive match is removed, not only the first.
                for (int i = History.Count - 1; i >= 0; i--)
                {
                    if (History[i].Path.Equals(path, StringComparison.OrdinalIgnoreCase))
                        History.RemoveAt(i);
                }

                // Re-inserted with the current time, so a reference used again moves to the front
                // and its old timestamp is replaced. Example: history [a.dll from last week] and
                // reference "A.DLL" give history [A.DLL, now].
                GH_HistoricAssembly ha = new GH_HistoricAssembly();
                ha.Path = path;
                ha.Date = DateTime.Now;

                History.Insert(0, ha);
            }
        }
        /// <summary>
        /// Loads the entire history of this assembly browser from the Grasshopper settings server.
        /// </summary>
        private void LoadHistory()
        {
            var server = new Kernel.GH_SettingsServer("grasshopper_assemblyhistory");
            
            // Clearing first means repeated loads replace the history rather than append to it.
            this.History.Clear();
            // Probes 101 slots, 0 to 100, and skips any index lacking either its path key or its
            // date key, so gaps in the stored numbering are tolerated.
            for (int i = 0; i <= 100; i++)
            {
                if (!server.ConstainsEntry("path_" + i))
                    continue;
                if (!server.ConstainsEntry("date_" + i))
                    continue;

                GH_HistoricAssembly ha = new GH_HistoricAssembly();
                ha.Path = server.GetValue("path_" + i, string.Empty);
                ha.Date = server.GetValue("date_" + i, DateTime.MinValue);

                this.History.Add(ha);
            }

            this.UpdateHistoryUI();
        }
        /// <summary>
        /// Saves the entire history of this assembly browser to the Grasshopper settings server.
        /// </summary>
        private void SaveHistory()
        {
            var server = new Kernel.GH_SettingsServer("grasshopper_assemblyhistory");
            // The store is wiped first, so keys with higher indexes left over from a longer
            // earlier history do not survive.
            server.Clear();

            // CompareTo orders by Date ascending; reversing puts the newest first, so the cap
            // below keeps the most recent entries.
            this.History.Sort();
            this.History.Reverse();

            // Writes at most 100 entries (indexes 0 to 99): with 150 entries the bound is Min(149,
            // 99) = 99; with an empty history it is -1 and nothing is written.
            for (int i = 0; i <= Math.Min(this.History.Count - 1, 99); i++)
            {
                server.SetValue("path_" + i, History[i].Path);
                server.SetValue("date_" + i, History[i].Date);
            }

            // Values set above are written out here; LoadHistory reads them back by the same
            // "path_" and "date_" key names.
            server.WritePersistentSettings();
        }
        /// <summary>
        /// Configures the extra assembly tab.
        /// </summary>
        /// <param name="tabName">Tab name.</param>
        /// <param name="assemblies">Full paths to all assemblies to list.</param>
        public void AssignExtraAssemblies(string tabName, IEnumerable<string> assemblies)
        {
            // The list is rebuilt from scratch, so each call replaces the previous extra
            // assemblies instead of adding to them.
            ExtraTab.Text = tabName;

            ExtraList.SuspendLayout();
            ExtraList.Groups.Clear();

            ListViewGroup groupDLL = new ListViewGroup("*.dll");
            ListViewGroup groupEXE = new ListViewGroup("*.exe");
            ListViewGroup groupGHA = new ListViewGroup("*.gha");
            ListViewGroup groupRHP = new ListViewGroup("*.rhp");
            ListViewGroup groupOTH = new ListViewGroup("other");

            ExtraList.Groups.Add(groupDLL);
            ExtraList.Groups.Add(groupEXE);
            ExtraList.Groups.Add(groupGHA);
            ExtraList.Groups.Add(groupRHP);
            ExtraList.Groups.Add(groupOTH);

            ExtraList.Items.Clear();
            foreach (string asm in assemblies)
            {
                // Paths that do not exist on disk are skipped, so an input with no existing files
                // leaves the list empty, and Load then hides the tab.
                if (!File.Exists(asm))
                    continue;

                ListViewItem itm = new ListViewItem();
                itm.Text = Path.GetFileNameWithoutExtension(asm);
                itm.Tag = asm;
                itm.ToolTipText = asm;

                switch (Path.GetExtension(asm).ToUpperInvariant())
                {
                    case ".DLL":
                        itm.Group = groupDLL;
                        itm.ImageIndex = 0;
                        break;
                    case ".EXE":
                        itm.Group = groupEXE;
                        itm.ImageIndex = 1;
                        break;
                    case ".GHA":
                        itm.Group = groupGHA;
                        itm.ImageIndex = 2;
                        break;
                    case ".RHP":
                        itm.Group = groupRHP;
                        itm.ImageIndex = 3;
                        break;
                    default:
                        itm.Group = groupOTH;
                        itm.ImageIndex = 4;
                        break;
                }

                ExtraList.Items.Add(itm);
            }

            ExtraList.ResumeLayout();
        }
        /// <summary>
        /// Gets a value which indicates whether this assembly browser was used.
        /// </summary>
        public bool AssembliesChanged
        {
            get { return m_changed; }
        }
        #endregion

        private void AddReferenceLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Multiselect lets one dialog add several references; files already present (ignoring
            // case) are dropped by AddAssembly.
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Multiselect = true;
            ofd.Title = "Assembly References";
            ofd.Filter = ".NET Assemblies (*.dll)|*.dll|.NET Executables (*.exe)|*.exe|.NET Rhino Plug-Ins (*.rhp)|*.rhp|Grasshopper Assemblies (*.gha)|*.gha|All Files (*.*)|*.*";

            if (ofd.ShowDialog() == DialogResult.OK)
            {
                this.AddAssemblies(ofd.FileNames);
                this.UpdateReferencedUI();

                // Set only when the dialog returns OK; cancelling leaves the flag unchanged.
                m_changed = true;
            }
        }
        /// <summary>
        /// Shared by the recent and extra lists: dragging an item starts a drag carrying its full
        /// path string, which ReferencedList_DragEnter and ReferencedList_DragDrop accept.
        /// </summary>
        private void GenericList_ItemDrag(object sender, ItemDragEventArgs e)
        {
            var itm = e.Item as ListViewItem;
            if (itm == null) return;

            DoDragDrop(itm.Tag, DragDropEffects.All);
        }
        private void ReferencedList_KeyDown(object sender, KeyEventArgs e)
        {
            // Both Delete and Backspace remove the selected references.
            if (e.KeyCode == Keys.Delete || e.KeyCode == Keys.Back)
            {
                if (ReferencedList.SelectedItems.Count == 0) return;

                foreach (ListViewItem itm in ReferencedList.SelectedItems)
                {
                    string path = itm.Tag as string;
                    if (path == null) continue;

                    // List.Remove matches exactly, case included; that works because each item's
                    // Tag is the same path string that was added.
                    m_assemblies.Remove(path);
                }

                m_changed = true;
                this.UpdateReferencedUI();
            }
        }
        /// <summary>
        /// Accepts only string data that names an existing file, so a path dropped from history
        /// whose file has since been deleted is refused.
        /// </summary>
        private void ReferencedList_DragEnter(object sender, DragEventArgs e)
        {
            string path = e.Data.GetData(DataFormats.StringFormat) as string;
            if (path != null && path.Length > 0 && File.Exists(path))
            {
                e.Effect = DragDropEffects.Copy;
                return;
            }

            e.Effect = DragDropEffects.None;
        }
        private void ReferencedList_DragDrop(object sender, DragEventArgs e)
        {
            // The same checks run again on drop, and the path still goes through AddAssembly's
            // duplicate check.
            string path = e.Data.GetData(DataFormats.StringFormat) as string;
            if (path != null && path.Length > 0 && File.Exists(path))
            {
                this.AddAssembly(path);
                this.UpdateReferencedUI();
                m_changed = true;
                return;
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        [DebuggerNonUserCode()]
        protected override void Dispose(bool disposing)
        {
            // The finally block makes sure base.Dispose runs even if disposing the components
            // throws.
            try
            {
                if (disposing && components != null)
                {
                    components.Dispose();
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        #region " Windows Form Designer generated code "

        private System.ComponentModel.IContainer components;
        internal System.Windows.Forms.Panel pnlControls;
        internal System.Windows.Forms.Button btnOK;
        internal System.Windows.Forms.Button btnCancel;
        internal System.Windows.Forms.TableLayoutPanel ReferencedLayout;
        internal System.Windows.Forms.Label ReferencedLabel;
        private System.Windows.Forms.ListView m_referencedList;
        private System.Windows.Forms.ListView m_recentList;
        internal System.Windows.Forms.ImageList FileIcons;
        internal System.Windows.Forms.Panel ReferencedPanel;
        private System.Windows.Forms.LinkLabel m_addReferenceLink;
        internal System.Windows.Forms.TabControl AdditionalTabs;
        internal System.Windows.Forms.TabPage RecentTab;
        internal System.Windows.Forms.TabPage ExtraTab;
        private System.Windows.Forms.ListView m_extraList;

        /// <summary>
        /// Designer-style wrapper: assigning a new list view unhooks the handlers from the old one
        /// and hooks them to the new one, so InitializeComponent's assignment wires up keyboard and
        /// drop handling.
        /// </summary>
        internal System.Windows.Forms.ListView ReferencedList
        {
            get { return m_referencedList; }
            set
            {
                if (m_referencedList != null)
                {
                    m_referencedList.KeyDown -= ReferencedList_KeyDown;
                    m_referencedList.DragEnter -= ReferencedList_DragEnter;
                    m_referencedList.DragDrop -= ReferencedList_DragDrop;
                }
                m_referencedList = value;
                if (m_referencedList != null)
                {
                    m_referencedList.KeyDown += ReferencedList_KeyDown;
                    m_referencedList.DragEnter += ReferencedList_DragEnter;
                    m_referencedList.DragDrop += ReferencedList_DragDrop;
                }
            }
        }
        /// <summary>
        /// Only dragging is wired here; items in this list act as drag sources for the referenced
        /// list.
        /// </summary>
        internal System.Windows.Forms.ListView RecentList
        {
            get { return m_recentList; }
            set
            {
                if (m_recentList != null)
                    m_recentList.ItemDrag -= GenericList_ItemDrag;
                m_recentList = value;
                if (m_recentList != null)
                    m_recentList.ItemDrag += GenericList_ItemDrag;
            }
        }
        /// <summary>
        /// Wires the link click to the file picker whenever the designer assigns the link control.
        /// </summary>
        internal System.Windows.Forms.LinkLabel AddReferenceLink
        {
            get { return m_addReferenceLink; }
            set
            {
                if (m_addReferenceLink != null)
                    m_addReferenceLink.LinkClicked -= AddReferenceLink_LinkClicked;
                m_addReferenceLink = value;
                if (m_addReferenceLink != null)
                    m_addReferenceLink.LinkClicked += AddReferenceLink_LinkClicked;
            }
        }
        /// <summary>
        /// Like RecentList, this list is only a drag source for the referenced list.
        /// </summary>
        internal System.Windows.Forms.ListView ExtraList
        {
            get { return m_extraList; }
            set
            {
                if (m_extraList != null)
                    m_extraList.ItemDrag -= GenericList_ItemDrag;
                m_extraList = value;
                if (m_extraList != null)
                    m_extraList.ItemDrag += GenericList_ItemDrag;
            }
        }

        #endregion

        /// <summary>
        /// Parses a full assembly display name and returns its version text. Any failure returns
        /// "&lt;unknown&gt;", including a malformed name, or a name with no version part, which
        /// makes Version null so the ToString call throws.
        /// </summary>
        private string FindVersion(string fullname)
        {
            try
            {
                AssemblyName an = new AssemblyName(fullname);
                return an.Version.ToString();
            }
            catch (Exception)
            {
                return "<unknown>";
            }
        }
    }

    /// <summary>
    /// Represents an assembly reference that was used in the past.
    /// </summary>
    public class GH_HistoricAssembly : IComparable<GH_HistoricAssembly>
    {
        /// <summary>
        /// Full path as it was entered; matching against current references ignores case.
        /// </summary>
        public string Path;
        /// <summary>
        /// Time the path was last recorded in the history; used for the age groups in the recent
        /// list and for the newest-first order when saving.
        /// </summary>
        public DateTime Date;

        public GH_HistoricAssembly()
        {
        }

        /// <summary>
        /// Orders by Date alone, so two entries with the same timestamp compare as equal whatever
        /// their paths.
        /// </summary>
        public int CompareTo(GH_HistoricAssembly other)
        {
			return this.Date.CompareTo(other.Date);
        }
    }
}
