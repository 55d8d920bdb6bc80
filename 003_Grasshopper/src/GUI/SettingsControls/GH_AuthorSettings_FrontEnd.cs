/*
 * Builds an Eto panel that edits seven author fields and keeps them synchronised both ways with
 * the static CentralSettings store. The constructor creates the text controls through properties
 * whose setters attach per-field TextChanged handlers, then lays the controls out as labelled
 * rows. When the panel loads, it copies the current settings into the controls and subscribes to
 * the settings' change events so outside edits show up. Each control edit writes straight back to
 * its matching setting. On unload the same seven subscriptions are removed.
 */
using System;
using Eto.Forms;
using Eto.Drawing;

namespace Grasshopper.GUI.SettingsControls
{
	public class GH_AuthorSettings_FrontEnd : Panel
	{
		public GH_AuthorSettings_FrontEnd()
		{
			// UnLoad is paired with Load so that every subscription added in the load handler has
			// a matching removal.
			this.UnLoad += GH_AuthorSettings_FrontEnd_HandleDestroyed;
			this.Load += GH_AuthorSettings_FrontEnd_Load;

			// This must run before the layout is built, because the TableRow arguments read the
			// box properties and would otherwise receive null controls.
			InitializeComponent();
			this.Content = new TableLayout
			(
				new TableRow("Name", NameBox),
				new TableRow("Company", CompanyBox),
				new TableRow("Copyright", CopyrightBox),
				new TableRow("Address", AddressBox),
				new TableRow("Website", WebsiteBox),
				new TableRow("E-mail", EmailBox),
				new TableRow("Phone", PhoneBox)
			)
			{
				// Spacing is the gap between cells and Padding is the margin around the whole
				// table, both in pixels.
				Spacing = new Size(5, 5), 
				Padding = 10
			};
		}

		void GH_AuthorSettings_FrontEnd_Load(object sender, EventArgs e)
		{
			// The boxes are filled before subscribing, so the panel shows the current values even
			// if no change event is ever raised.
			AuthorDataChanged();
			// CentralSettings is accessed statically, so these handlers keep this panel reachable
			// until the unload handler removes them.
			CentralSettings.AuthorNameChanged += AuthorDataChanged;
			CentralSettings.AuthorCompanyChanged += AuthorDataChanged;
			CentralSettings.AuthorCopyrightChanged += AuthorDataChanged;
			CentralSettings.AuthorAddressChanged += AuthorDataChanged;
			CentralSettings.AuthorWebsiteChanged += AuthorDataChanged;
			CentralSettings.AuthorEMailChanged += AuthorDataChanged;
			CentralSettings.AuthorPhoneChanged += AuthorDataChanged;
		}

		/// <summary>
		/// This removes exactly the seven handlers added in the load handler; any new field
		/// subscribed there needs a matching removal here.
		/// </summary>
		void GH_AuthorSettings_FrontEnd_HandleDestroyed(object sender, EventArgs e)
		{
			CentralSettings.AuthorNameChanged -= AuthorDataChanged;
			CentralSettings.AuthorCompanyChanged -= AuthorDataChanged;
			CentralSettings.AuthorCopyrightChanged -= AuthorDataChanged;
			CentralSettings.AuthorAddressChanged -= AuthorDataChanged;
			CentralSettings.AuthorWebsiteChanged -= AuthorDataChanged;
			CentralSettings.AuthorEMailChanged -= AuthorDataChanged;
			CentralSettings.AuthorPhoneChanged -= AuthorDataChanged;
		}



		/// <summary>
		/// One parameterless handler serves all seven change events and always refreshes every box,
		/// whichever setting actually changed.
		/// </summary>
		private void AuthorDataChanged()
		{
			NameBox.Text = CentralSettings.AuthorName;
			CompanyBox.Text = CentralSettings.AuthorCompany;
			CopyrightBox.Text = CentralSettings.AuthorCopyright;
			AddressBox.Text = CentralSettings.AuthorAddress;
			WebsiteBox.Text = CentralSettings.AuthorWebsite;
			EmailBox.Text = CentralSettings.AuthorEMail;
			PhoneBox.Text = CentralSettings.AuthorPhone;

		}

        private TextBox _NameBox;

        internal TextBox NameBox
        {
            get
            {
                return _NameBox;
            }
            set
            {
                // The old control is detached before it is replaced so that it stops writing into
                // CentralSettings. Assigning null just clears the field without attaching
                // anything.
                if (_NameBox != null)
                {
                    _NameBox.TextChanged -= NameBox_TextChanged;
                }

                _NameBox = value;
                if (_NameBox != null)
                {
                    _NameBox.TextChanged += NameBox_TextChanged;
                }
            }
        }

        private TextBox _CompanyBox;

        internal TextBox CompanyBox
        {
            get
            {
                return _CompanyBox;
            }
            set
            {
                if (_CompanyBox != null)
                {
                    _CompanyBox.TextChanged -= CompanyBox_TextChanged;
                }

                _CompanyBox = value;
                if (_CompanyBox != null)
                {
                    _CompanyBox.TextChanged += CompanyBox_TextChanged;
                }
            }
        }

        private TextBox _CopyrightBox;

        internal TextBox CopyrightBox
        {
            get
            {
                return _CopyrightBox;
            }
            set
            {
                if (_CopyrightBox != null)
                {
                    _CopyrightBox.TextChanged -= copyrightBox_TextChanged;
                }

                _CopyrightBox = value;
                if (_CopyrightBox != null)
                {
                    _CopyrightBox.TextChanged += copyrightBox_TextChanged;
                }
            }
        }

        private TextArea _AddressBox;

        /// <summary>
        /// The address uses a multi-line TextArea instead of a single-line TextBox but is wired the
        /// same way as the other fields.
        /// </summary>
        internal TextArea AddressBox
        {
            get
            {
                return _AddressBox;
            }
            set
            {
                if (_AddressBox != null)
                {
                    _AddressBox.TextChanged -= AddressBox_TextChanged;
                }

                _AddressBox = value;
                if (_AddressBox != null)
                {
                    _AddressBox.TextChanged += AddressBox_TextChanged;
                }
            }
        }

        private TextBox _EmailBox;

        internal TextBox EmailBox
        {
            get
            {
                return _EmailBox;
            }
            set
            {
                if (_EmailBox != null)
                {
                    _EmailBox.TextChanged -= EmailBox_TextChanged;
                }

                _EmailBox = value;
                if (_EmailBox != null)
                {
                    _EmailBox.TextChanged += EmailBox_TextChanged;
                }
            }
        }

        private TextBox _WebsiteBox;

        internal TextBox WebsiteBox
        {
            get
            {
                return _WebsiteBox;
            }
            set
            {
                if (_WebsiteBox != null)
                {
                    _WebsiteBox.TextChanged -= WebsiteBox_TextChanged;
                }

                _WebsiteBox = value;
                if (_WebsiteBox != null)
                {
                    _WebsiteBox.TextChanged += WebsiteBox_TextChanged;
                }
            }
        }

        private TextBox _PhoneBox;

        internal TextBox PhoneBox
        {
            get
            {
                return _PhoneBox;
            }
            set
            {
                if (_PhoneBox != null)
                {
                    _PhoneBox.TextChanged -= PhoneBox_TextChanged;
                }

                _PhoneBox = value;
                if (_PhoneBox != null)
                {
                    _PhoneBox.TextChanged += PhoneBox_TextChanged;
                }
            }
        }

        /// <summary>
        /// Each handler copies the whole current text of its box into the matching setting on every
        /// change, so settings follow keystrokes with no separate save step.
        /// </summary>
        private void NameBox_TextChanged(object sender, EventArgs e)
		{
			CentralSettings.AuthorName = NameBox.Text;
		}

		private void CompanyBox_TextChanged(object sender, EventArgs e)
		{
			CentralSettings.AuthorCompany = CompanyBox.Text;
		}

		private void copyrightBox_TextChanged(object sender, EventArgs e)
		{
			CentralSettings.AuthorCopyright = CopyrightBox.Text;
		}

		private void AddressBox_TextChanged(object sender, EventArgs e)
		{
			CentralSettings.AuthorAddress = AddressBox.Text;
		}

		private void WebsiteBox_TextChanged(object sender, EventArgs e)
		{
			CentralSettings.AuthorWebsite = WebsiteBox.Text;
		}

		private void EmailBox_TextChanged(object sender, EventArgs e)
		{
			CentralSettings.AuthorEMail = EmailBox.Text;
		}

		private void PhoneBox_TextChanged(object sender, EventArgs e)
		{
			CentralSettings.AuthorPhone = PhoneBox.Text;
		}
		/// <summary>
		/// Every control is assigned through its property, not its backing field, so each setter
		/// attaches its TextChanged handler at creation time.
		/// </summary>
		private void InitializeComponent()
		{
			this.PhoneBox = new TextBox();
			this.EmailBox = new TextBox();
			this.WebsiteBox = new TextBox();
			this.AddressBox = new TextArea();
			this.AddressBox.AcceptsTab = false;
			this.CopyrightBox = new TextBox();
			this.CompanyBox = new TextBox();
			this.NameBox = new TextBox();
		}
	}
}
