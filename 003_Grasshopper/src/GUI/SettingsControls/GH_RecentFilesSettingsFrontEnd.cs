/*
 * Keeps a recent-files settings panel in step with the shared recent-files server. On Load it
 * fills the digit scroller and info label from the server's current values, then subscribes to the
 * server's static change events so changes made elsewhere reach the panel; HandleDestroyed removes
 * those subscriptions. User edits flow the other way: the scroller writes the visible count back,
 * and the two buttons either prune missing records or, after confirmation, clear every record.
 */
using System;
using System.Windows.Forms;

using Grasshopper.GUI.MRU;

using Rhino.Runtime;

namespace Grasshopper.GUI.SettingsControls
{
    public partial class GH_RecentFilesSettingsFrontEnd : UserControl
    {
        public GH_RecentFilesSettingsFrontEnd() : base()
        {
            Load += GH_RecentFilesSettingsFrontEnd_Load;
            HandleDestroyed += GH_RecentFilesSettingsFrontEnd_HandleDestroyed;

            #region OSX fixes
            InitializeComponent();
            if (HostUtils.RunningOnOSX)
            {
              BackColor = System.Drawing.Color.Transparent;
            }
            #endregion
        }

        void GH_RecentFilesSettingsFrontEnd_Load(object sender, EventArgs e)
        {
            // Seed the controls before subscribing, because the events only report changes made
            // after this point.
            VisibleRecordCountChanged(GH_MRU_Server.VisibleRecords);
            MRURecordCountChanged(Instances.MruServer, Instances.MruServer.RecordCount);

            GH_MRU_Server.VisibleRecordCountChanged += VisibleRecordCountChanged;
            GH_MRU_Server.MRURecordCountChanged += MRURecordCountChanged;
        }

        void GH_RecentFilesSettingsFrontEnd_HandleDestroyed(object sender, EventArgs e)
        {
            // Static events hold a reference to this control, so without these removals it stays
            // reachable and keeps receiving updates after its window is destroyed.
            GH_MRU_Server.VisibleRecordCountChanged -= VisibleRecordCountChanged;
            GH_MRU_Server.MRURecordCountChanged -= MRURecordCountChanged;
        }

        void VisibleRecordCountChanged(int count)
        {
            RecentCount.Value = count;
        }
        void MRURecordCountChanged(GH_MRU_Server server, int count)
        {
            // Count changes from any other server instance are ignored.
            if (ReferenceEquals(server, Instances.MruServer))
                InfoLabel.Text = $"The MRU list currently contains {count} files";
        }

        void RecentCount_ValueChanged(object sender, Grasshopper.GUI.Base.GH_DigitScrollerEventArgs e)
        {
            // The designer sets zero decimal places and a range of 0 to 1000, so the value is
            // already a whole number; for example, 25 becomes 25.
            GH_MRU_Server.VisibleRecords = Convert.ToInt32(e.Value);
        }

        void RemoveMissingFiles_Click(object sender, EventArgs e)
        {
            Instances.MruServer.ClearMissingRecords();
        }

        void RemoveAllFiles_Click(object sender, EventArgs e)
        {
            // Cancel is the default button, and only an explicit Yes clears the list; No and
            // Cancel both leave it intact.
            if (MessageBox.Show("... you want to destroy the entire Recent Files database?" + Environment.NewLine + "This cannot be undone." , "Are you sure...", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button3) == DialogResult.Yes)
                Instances.MruServer.Clear();
        }
    }
}
