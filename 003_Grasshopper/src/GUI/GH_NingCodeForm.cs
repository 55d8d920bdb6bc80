/*
 * A small form that downloads a comma-separated list of sign-up codes on a background thread and
 * shows one of them for copying. On load it shows a wait message, disables the controls and starts
 * the worker. The worker fills the three message fields and marshals AssignMessage onto the UI
 * thread with Invoke, which re-enables the controls. The button copies m_code to the clipboard and
 * closes with OK.
 */
using System;
using System.Threading;
using System.Net;
using System.Windows.Forms;
using System.Drawing;

namespace Grasshopper.GUI
{
    public partial class GH_NingCodeForm : Form
    {
        #region Members

        /// <summary>
        /// Placeholder values shown by the first AssignMessage call during Load, until the worker
        /// replaces them.
        /// </summary>
        private string m_code = "?????";
        private string m_codeText = "Please wait while we retrieve a personal Ning sign-up code...";
        private Color m_codeColor = SystemColors.ControlText;

        #endregion

        #region Construction

        public GH_NingCodeForm()
        {
            this.Load += GH_NingCodeForm_Load;
            InitializeComponent();
        }

        #endregion

        #region Events

        private void GH_NingCodeForm_Load(object sender, EventArgs e)
        {
            AssignMessage();

            // AssignMessage enables both controls, so they must be disabled after it runs; they
            // are enabled again when the worker's result arrives.
            txtCode.Enabled = false;
            CloseButton.Enabled = false;

            Thread worker = new Thread(DownloadCode);
            // As a background thread, the worker does not keep the process alive if the form goes
            // away during the download.
            worker.IsBackground = true;
            worker.Priority = ThreadPriority.BelowNormal;
            worker.Start();
        }

        private void DownloadCode()
        {
            try
            {
                string code_path = @"http://files.example/grasshopper/NingCodes.txt";
                WebClient client = new WebClient();
                var list = client.DownloadString(code_path);
                client.Dispose();

                string[] codes = list.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

                // The generator is seeded from the machine name's hash code rather than the clock.
                // Next(0, Length) yields an index from 0 to Length−1. An empty list gives Length
                // 0, Next returns 0, and codes[0] throws, which lands in the catch below.
                Random rand = new Random(Environment.MachineName.GetHashCode());
                string code = codes[rand.Next(0, codes.Length)];

                m_code = code;
                m_codeText = "Copy/Paste this code into the Ning sign-up page:";
                m_codeColor = SystemColors.ControlText;

                // Controls may only be touched on the UI thread, so the update is run there
                // through Invoke.
                this.Invoke(new Action(AssignMessage));
            }
            catch(Exception)
            {
                // On any failure, the form falls back to a fixed code with the same instructions.
                m_code = "4x29FB";
                m_codeText = "Copy/Paste this code into the Ning sign-up page:";
                m_codeColor = SystemColors.ControlText;

                // The form may already be closed or its handle destroyed by now, so these two
                // Invoke failures are ignored.
                try
                {
                    this.Invoke(new Action(AssignMessage));
                }
                catch (ObjectDisposedException)
                { }
                catch (InvalidOperationException)
                { }
            }
        }

        private void AssignMessage()
        {
            CloseButton.Enabled = true;
            txtCode.Enabled = true;

            lblInfo.Text = m_codeText;
            txtCode.Text = m_code;
            txtCode.SelectAll();
            txtCode.ForeColor = m_codeColor;
        }

        private void CloseButton_Click(object sender, EventArgs e)
        {
            try
            {
                // If setting the clipboard or closing throws, the exception is swallowed and the
                // form stays open with its DialogResult unchanged.
                Eto.Forms.Clipboard clip = new Eto.Forms.Clipboard();
                clip.Text = m_code;
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception)
            { }
        }

        #endregion
    }
}
