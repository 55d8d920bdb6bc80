using System.Drawing;
using System.ComponentModel;
using Rhino.Geometry;
using GH_IO.Serialization;
using System.Threading;
using Grasshopper.Kernel; using Grasshopper.Kernel.Parameters;
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using Grasshopper;

namespace Grasshopper.Kernel
{
    public partial class GH_ProcessForm
    {

        /// <summary>
        /// Binary units: 1 GB is 1024 * 1024 * 1024 bytes, so 1073741824 still fits in an int.
        /// </summary>
        private static int bytes_per_gigabyte = 1073741824;
        private static int bytes_per_megabyte = 1048576;
        private static int bytes_per_kilobyte = 1024;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        protected override void Dispose(bool disposing)
        {
            // The finally block makes base.Dispose run even if disposing the designer components
            // throws.
            try
            {
                // Components are only released on an explicit Dispose, not from a finalizer pass
                // where they may already be gone.
                if (disposing && components != null)
                    components.Dispose();
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        /// <summary>
        /// Designer-generated layout; edits here are overwritten when the form is regenerated in
        /// the designer.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough()]private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.tblInfo = new System.Windows.Forms.TableLayoutPanel();
            this.lblHandleCount = new System.Windows.Forms.Label();
            this._handlecount = new System.Windows.Forms.Label();
            this._privatebytes = new System.Windows.Forms.Label();
            this.lblPrivateBytesText = new System.Windows.Forms.Label();
            this._name = new System.Windows.Forms.Label();
            this.lblProcNameText = new System.Windows.Forms.Label();
            this._handle = new System.Windows.Forms.Label();
            this.lblHandleText = new System.Windows.Forms.Label();
            this.tmrUpdate = new System.Windows.Forms.Timer(this.components);
            this.pnlContent = new System.Windows.Forms.Panel();
            this.grpCaches = new System.Windows.Forms.GroupBox();
            this.TableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this._idrefcount = new System.Windows.Forms.Label();
            this.lblIdRefCount = new System.Windows.Forms.Label();
            this._mrufiles = new System.Windows.Forms.Label();
            this.lblMRUServer = new System.Windows.Forms.Label();
            this.lblDocumentList = new System.Windows.Forms.Label();
            this._documents = new System.Windows.Forms.Label();
            this._cursors = new System.Windows.Forms.Label();
            this.lblCursorCache = new System.Windows.Forms.Label();
            this._settings = new System.Windows.Forms.Label();
            this.lblSettingsCache = new System.Windows.Forms.Label();
            this._icons = new System.Windows.Forms.Label();
            this.lblIconCache = new System.Windows.Forms.Label();
            this._components = new System.Windows.Forms.Label();
            this.lblComponentCache = new System.Windows.Forms.Label();
            this.Panel1 = new System.Windows.Forms.Panel();
            this.grpProcess = new System.Windows.Forms.GroupBox();
            this.tblInfo.SuspendLayout();
            this.pnlContent.SuspendLayout();
            this.grpCaches.SuspendLayout();
            this.TableLayoutPanel1.SuspendLayout();
            this.grpProcess.SuspendLayout();
            this.SuspendLayout();
            //
            //tblInfo
            //
            this.tblInfo.ColumnCount = 2;
            this.tblInfo.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 120f));
            this.tblInfo.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100f));
            this.tblInfo.Controls.Add(this.lblHandleCount, 0, 3);
            this.tblInfo.Controls.Add(this._handlecount, 1, 3);
            this.tblInfo.Controls.Add(this._privatebytes, 1, 2);
            this.tblInfo.Controls.Add(this.lblPrivateBytesText, 0, 2);
            this.tblInfo.Controls.Add(this._name, 1, 1);
            this.tblInfo.Controls.Add(this.lblProcNameText, 0, 1);
            this.tblInfo.Controls.Add(this._handle, 1, 0);
            this.tblInfo.Controls.Add(this.lblHandleText, 0, 0);
            this.tblInfo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tblInfo.Location = new System.Drawing.Point(3, 16);
            this.tblInfo.Name = "tblInfo";
            this.tblInfo.RowCount = 4;
            this.tblInfo.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 16.66667f));
            this.tblInfo.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 16.66667f));
            this.tblInfo.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 16.66667f));
            this.tblInfo.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 16.66667f));
            this.tblInfo.Size = new System.Drawing.Size(294, 96);
            this.tblInfo.TabIndex = 0;
            //
            //lblHandleCount
            //
            this.lblHandleCount.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblHandleCount.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.lblHandleCount.Location = new System.Drawing.Point(5, 72);
            this.lblHandleCount.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.lblHandleCount.Name = "lblHandleCount";
            this.lblHandleCount.Size = new System.Drawing.Size(110, 24);
            this.lblHandleCount.TabIndex = 11;
            this.lblHandleCount.Text = "Handle Count";
            this.lblHandleCount.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            //
            //_handlecount
            //
            this._handlecount.Dock = System.Windows.Forms.DockStyle.Fill;
            this._handlecount.Location = new System.Drawing.Point(125, 72);
            this._handlecount.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this._handlecount.Name = "_handlecount";
            this._handlecount.Size = new System.Drawing.Size(164, 24);
            this._handlecount.TabIndex = 10;
            this._handlecount.Text = "<handle count>";
            this._handlecount.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            //
            //_privatebytes
            //
            this._privatebytes.Dock = System.Windows.Forms.DockStyle.Fill;
            this._privatebytes.Location = new System.Drawing.Point(125, 48);
            this._privatebytes.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this._privatebytes.Name = "_privatebytes";
            this._privatebytes.Size = new System.Drawing.Size(164, 24);
            this._privatebytes.TabIndex = 7;
            this._privatebytes.Text = "<private bytes>";
            this._privatebytes.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            //
            //lblPrivateBytesText
            //
            this.lblPrivateBytesText.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblPrivateBytesText.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.lblPrivateBytesText.Location = new System.Drawing.Point(5, 48);
            this.lblPrivateBytesText.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.lblPrivateBytesText.Name = "lblPrivateBytesText";
            this.lblPrivateBytesText.Size = new System.Drawing.Size(110, 24);
            this.lblPrivateBytesText.TabIndex = 6;
            this.lblPrivateBytesText.Text = "Private Bytes";
            this.lblPrivateBytesText.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            //
            //_name
            //
            this._name.Dock = System.Windows.Forms.DockStyle.Fill;
            this._name.Location = new System.Drawing.Point(125, 24);
            this._name.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this._name.Name = "_name";
            this._name.Size = new System.Drawing.Size(164, 24);
            this._name.TabIndex = 3;
            this._name.Text = "<name>";
            this._name.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            //
            //lblProcNameText
            //
            this.lblProcNameText.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblProcNameText.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.lblProcNameText.Location = new System.Drawing.Point(5, 24);
            this.lblProcNameText.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.lblProcNameText.Name = "lblProcNameText";
            this.lblProcNameText.Size = new System.Drawing.Size(110, 24);
            this.lblProcNameText.TabIndex = 2;
            this.lblProcNameText.Text = "Process Name";
            this.lblProcNameText.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            //
            //_handle
            //
            this._handle.Dock = System.Windows.Forms.DockStyle.Fill;
            this._handle.Location = new System.Drawing.Point(125, 0);
            this._handle.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this._handle.Name = "_handle";
            this._handle.Size = new System.Drawing.Size(164, 24);
            this._handle.TabIndex = 1;
            this._handle.Text = "<handle>";
            this._handle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            //
            //lblHandleText
            //
            this.lblHandleText.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblHandleText.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.lblHandleText.Location = new System.Drawing.Point(5, 0);
            this.lblHandleText.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.lblHandleText.Name = "lblHandleText";
            this.lblHandleText.Size = new System.Drawing.Size(110, 24);
            this.lblHandleText.TabIndex = 0;
            this.lblHandleText.Text = "Process Handle";
            this.lblHandleText.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            //
            //tmrUpdate
            //
            this.tmrUpdate.Enabled = true;
            //
            //pnlContent
            //
            this.pnlContent.AutoScroll = true;
            this.pnlContent.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pnlContent.Controls.Add(this.grpCaches);
            this.pnlContent.Controls.Add(this.Panel1);
            this.pnlContent.Controls.Add(this.grpProcess);
            this.pnlContent.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlContent.Location = new System.Drawing.Point(0, 0);
            this.pnlContent.Name = "pnlContent";
            this.pnlContent.Padding = new System.Windows.Forms.Padding(5, 5, 5, 0);
            this.pnlContent.Size = new System.Drawing.Size(314, 323);
            this.pnlContent.TabIndex = 1;
            //
            //grpCaches
            //
            this.grpCaches.Controls.Add(this.TableLayoutPanel1);
            this.grpCaches.Dock = System.Windows.Forms.DockStyle.Top;
            this.grpCaches.Location = new System.Drawing.Point(5, 133);
            this.grpCaches.Name = "grpCaches";
            this.grpCaches.Size = new System.Drawing.Size(300, 174);
            this.grpCaches.TabIndex = 1;
            this.grpCaches.TabStop = false;
            this.grpCaches.Text = "Caches";
            //
            //TableLayoutPanel1
            //
            this.TableLayoutPanel1.ColumnCount = 2;
            this.TableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 120f));
            this.TableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100f));
            this.TableLayoutPanel1.Controls.Add(this._idrefcount, 1, 6);
            this.TableLayoutPanel1.Controls.Add(this.lblIdRefCount, 0, 6);
            this.TableLayoutPanel1.Controls.Add(this._mrufiles, 1, 5);
            this.TableLayoutPanel1.Controls.Add(this.lblMRUServer, 0, 5);
            this.TableLayoutPanel1.Controls.Add(this.lblDocumentList, 0, 4);
            this.TableLayoutPanel1.Controls.Add(this._documents, 1, 4);
            this.TableLayoutPanel1.Controls.Add(this._cursors, 1, 3);
            this.TableLayoutPanel1.Controls.Add(this.lblCursorCache, 0, 3);
            this.TableLayoutPanel1.Controls.Add(this._settings, 1, 2);
            this.TableLayoutPanel1.Controls.Add(this.lblSettingsCache, 0, 2);
            this.TableLayoutPanel1.Controls.Add(this._icons, 1, 1);
            this.TableLayoutPanel1.Controls.Add(this.lblIconCache, 0, 1);
            this.TableLayoutPanel1.Controls.Add(this._components, 1, 0);
            this.TableLayoutPanel1.Controls.Add(this.lblComponentCache, 0, 0);
            this.TableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.TableLayoutPanel1.Location = new System.Drawing.Point(3, 16);
            this.TableLayoutPanel1.Name = "TableLayoutPanel1";
            this.TableLayoutPanel1.RowCount = 8;
            this.TableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 22f));
            this.TableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 22f));
            this.TableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 22f));
            this.TableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 22f));
            this.TableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 22f));
            this.TableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 22f));
            this.TableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 22f));
            this.TableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100f));
            this.TableLayoutPanel1.Size = new System.Drawing.Size(294, 155);
            this.TableLayoutPanel1.TabIndex = 1;
            //
            //_idrefcount
            //
            this._idrefcount.Dock = System.Windows.Forms.DockStyle.Fill;
            this._idrefcount.Location = new System.Drawing.Point(125, 132);
            this._idrefcount.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this._idrefcount.Name = "_idrefcount";
            this._idrefcount.Size = new System.Drawing.Size(164, 22);
            this._idrefcount.TabIndex = 15;
            this._idrefcount.Text = "<ref count>";
            this._idrefcount.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            //
            //lblIdRefCount
            //
            this.lblIdRefCount.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblIdRefCount.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.lblIdRefCount.Location = new System.Drawing.Point(5, 132);
            this.lblIdRefCount.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.lblIdRefCount.Name = "lblIdRefCount";
            this.lblIdRefCount.Size = new System.Drawing.Size(110, 22);
            this.lblIdRefCount.TabIndex = 14;
            this.lblIdRefCount.Text = "ID Ref Count";
            this.lblIdRefCount.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            //
            //_mrufiles
            //
            this._mrufiles.Dock = System.Windows.Forms.DockStyle.Fill;
            this._mrufiles.Location = new System.Drawing.Point(125, 110);
            this._mrufiles.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this._mrufiles.Name = "_mrufiles";
            this._mrufiles.Size = new System.Drawing.Size(164, 22);
            this._mrufiles.TabIndex = 13;
            this._mrufiles.Text = "<mru files>";
            this._mrufiles.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            //
            //lblMRUServer
            //
            this.lblMRUServer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblMRUServer.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.lblMRUServer.Location = new System.Drawing.Point(5, 110);
            this.lblMRUServer.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.lblMRUServer.Name = "lblMRUServer";
            this.lblMRUServer.Size = new System.Drawing.Size(110, 22);
            this.lblMRUServer.TabIndex = 12;
            this.lblMRUServer.Text = "MRU Server";
            this.lblMRUServer.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            //
            //lblDocumentList
            //
            this.lblDocumentList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblDocumentList.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.lblDocumentList.Location = new System.Drawing.Point(5, 88);
            this.lblDocumentList.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.lblDocumentList.Name = "lblDocumentList";
            this.lblDocumentList.Size = new System.Drawing.Size(110, 22);
            this.lblDocumentList.TabIndex = 11;
            this.lblDocumentList.Text = "Document Server";
            this.lblDocumentList.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            //
            //_documents
            //
            this._documents.Dock = System.Windows.Forms.DockStyle.Fill;
            this._documents.Location = new System.Drawing.Point(125, 88);
            this._documents.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this._documents.Name = "_documents";
            this._documents.Size = new System.Drawing.Size(164, 22);
            this._documents.TabIndex = 10;
            this._documents.Text = "<documents>";
            this._documents.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            //
            //_cursors
            //
            this._cursors.Dock = System.Windows.Forms.DockStyle.Fill;
            this._cursors.Location = new System.Drawing.Point(125, 66);
            this._cursors.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this._cursors.Name = "_cursors";
            this._cursors.Size = new System.Drawing.Size(164, 22);
            this._cursors.TabIndex = 9;
            this._cursors.Text = "<cursors>";
            this._cursors.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            //
            //lblCursorCache
            //
            this.lblCursorCache.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblCursorCache.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.lblCursorCache.Location = new System.Drawing.Point(5, 66);
            this.lblCursorCache.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.lblCursorCache.Name = "lblCursorCache";
            this.lblCursorCache.Size = new System.Drawing.Size(110, 22);
            this.lblCursorCache.TabIndex = 8;
            this.lblCursorCache.Text = "Cursor Cache";
            this.lblCursorCache.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            //
            //_settings
            //
            this._settings.Dock = System.Windows.Forms.DockStyle.Fill;
            this._settings.Location = new System.Drawing.Point(125, 44);
            this._settings.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this._settings.Name = "_settings";
            this._settings.Size = new System.Drawing.Size(164, 22);
            this._settings.TabIndex = 7;
            this._settings.Text = "<settings>";
            this._settings.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            //
            //lblSettingsCache
            //
            this.lblSettingsCache.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblSettingsCache.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.lblSettingsCache.Location = new System.Drawing.Point(5, 44);
            this.lblSettingsCache.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.lblSettingsCache.Name = "lblSettingsCache";
            this.lblSettingsCache.Size = new System.Drawing.Size(110, 22);
            this.lblSettingsCache.TabIndex = 6;
            this.lblSettingsCache.Text = "Settings Cache";
            this.lblSettingsCache.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            //
            //_icons
            //
            this._icons.Dock = System.Windows.Forms.DockStyle.Fill;
            this._icons.Location = new System.Drawing.Point(125, 22);
            this._icons.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this._icons.Name = "_icons";
            this._icons.Size = new System.Drawing.Size(164, 22);
            this._icons.TabIndex = 3;
            this._icons.Text = "<icons>";
            this._icons.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            //
            //lblIconCache
            //
            this.lblIconCache.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblIconCache.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.lblIconCache.Location = new System.Drawing.Point(5, 22);
            this.lblIconCache.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.lblIconCache.Name = "lblIconCache";
            this.lblIconCache.Size = new System.Drawing.Size(110, 22);
            this.lblIconCache.TabIndex = 2;
            this.lblIconCache.Text = "Icon Cache";
            this.lblIconCache.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            //
            //_components
            //
            this._components.Dock = System.Windows.Forms.DockStyle.Fill;
            this._components.Location = new System.Drawing.Point(125, 0);
            this._components.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this._components.Name = "_components";
            this._components.Size = new System.Drawing.Size(164, 22);
            this._components.TabIndex = 1;
            this._components.Text = "<comp count>";
            this._components.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            //
            //lblComponentCache
            //
            this.lblComponentCache.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblComponentCache.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.lblComponentCache.Location = new System.Drawing.Point(5, 0);
            this.lblComponentCache.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.lblComponentCache.Name = "lblComponentCache";
            this.lblComponentCache.Size = new System.Drawing.Size(110, 22);
            this.lblComponentCache.TabIndex = 0;
            this.lblComponentCache.Text = "Component Cache";
            this.lblComponentCache.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            //
            //Panel1
            //
            this.Panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.Panel1.Location = new System.Drawing.Point(5, 120);
            this.Panel1.Name = "Panel1";
            this.Panel1.Size = new System.Drawing.Size(300, 13);
            this.Panel1.TabIndex = 2;
            //
            //grpProcess
            //
            this.grpProcess.Controls.Add(this.tblInfo);
            this.grpProcess.Dock = System.Windows.Forms.DockStyle.Top;
            this.grpProcess.Location = new System.Drawing.Point(5, 5);
            this.grpProcess.Name = "grpProcess";
            this.grpProcess.Size = new System.Drawing.Size(300, 115);
            this.grpProcess.TabIndex = 0;
            this.grpProcess.TabStop = false;
            this.grpProcess.Text = "Win Process";
            //
            //GH_ProcessForm
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(314, 323);
            this.Controls.Add(this.pnlContent);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(330, 1000);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(330, 100);
            this.Name = "GH_ProcessForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Grasshopper Process data";
            this.tblInfo.ResumeLayout(false);
            this.pnlContent.ResumeLayout(false);
            this.grpCaches.ResumeLayout(false);
            this.TableLayoutPanel1.ResumeLayout(false);
            this.grpProcess.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        internal System.Windows.Forms.TableLayoutPanel tblInfo;
        internal System.Windows.Forms.Label lblHandleText;
        internal System.Windows.Forms.Label _name;
        internal System.Windows.Forms.Label lblProcNameText;
        internal System.Windows.Forms.Label _handle;
        internal System.Windows.Forms.Label lblPrivateBytesText;
        internal System.Windows.Forms.Label _privatebytes;
        internal System.Windows.Forms.Label lblHandleCount;
        internal System.Windows.Forms.Label _handlecount;
        /// <summary>
        /// Backing field for tmrUpdate; the property keeps exactly one Tick handler attached to
        /// whichever timer is assigned.
        /// </summary>
        private System.Windows.Forms.Timer withEventsField_tmrUpdate;
        internal System.Windows.Forms.Timer tmrUpdate {
            get { return withEventsField_tmrUpdate; }
            set {
                // Unhooking the old timer first stops a replaced timer from still calling
                // tmrUpdate_Tick.
                if (withEventsField_tmrUpdate != null) {
                    withEventsField_tmrUpdate.Tick -= tmrUpdate_Tick;
                }
                withEventsField_tmrUpdate = value;
                if (withEventsField_tmrUpdate != null) {
                    // InitializeComponent assigns tmrUpdate, so this is where the refresh handler
                    // gets attached.
                    withEventsField_tmrUpdate.Tick += tmrUpdate_Tick;
                }
            }
        }
        internal System.Windows.Forms.Panel pnlContent;
        internal System.Windows.Forms.GroupBox grpProcess;
        internal System.Windows.Forms.GroupBox grpCaches;
        internal System.Windows.Forms.Panel Panel1;
        internal System.Windows.Forms.TableLayoutPanel TableLayoutPanel1;
        internal System.Windows.Forms.Label _mrufiles;
        internal System.Windows.Forms.Label lblMRUServer;
        internal System.Windows.Forms.Label lblDocumentList;
        internal System.Windows.Forms.Label _documents;
        internal System.Windows.Forms.Label _cursors;
        internal System.Windows.Forms.Label lblCursorCache;
        internal System.Windows.Forms.Label _settings;
        internal System.Windows.Forms.Label lblSettingsCache;
        internal System.Windows.Forms.Label _icons;
        internal System.Windows.Forms.Label lblIconCache;
        internal System.Windows.Forms.Label _components;
        internal System.Windows.Forms.Label lblComponentCache;
        internal System.Windows.Forms.Label _idrefcount;
        internal System.Windows.Forms.Label lblIdRefCount;
    }
}
