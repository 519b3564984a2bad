/*
 * Drives the copy dialog. On load it finds the settings root, fills both profile lists and selects
 * their first entries, and each profile selection reloads that side's character list. The copy
 * button passes both profile suffixes and character ids to CopyToon and shows the message it
 * returns.
 */
using EVEStandard;
using EVEStandard.Enumerations;
using EVEStandard.Models.API;
using EVEProfileManager.Classes;
using static EVEProfileManager.Classes.FileHandling;

namespace EVEProfileManager {
    public partial class EVEProfileManagerForm : Form {
        private EVEStandardAPI esiClient;

        /// <summary>
        /// Set once in Form1_Load, and every path for the character loaders and the copy step is
        /// built from it, so it must be set before any profile is selected.
        /// </summary>
        public string RootProfilePath = "";

        public EVEProfileManagerForm() {
            InitializeComponent();
        }

        private void Form1_Load(object sender, EventArgs e) {
            this.Text = this.Text + " " + version;

            RootProfilePath = FindProfilePath(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "CCP\\EVE\\"));
            FindProfiles(RootProfilePath, cmbSourceProfile.Items);
            // Setting the index raises SelectedIndexChanged, which loads the source characters,
            // and it throws when no settings_ folder was found.
            cmbSourceProfile.SelectedIndex = 0;

            FindProfiles(RootProfilePath, cmbDestinationProfile.Items);
            cmbDestinationProfile.SelectedIndex = 0;
        }

        private void cmbSourceProfile_SelectedIndexChanged(object sender, EventArgs e) {
            // Replacing the data source makes the list show the new profile's characters, sorted
            // and listed by name and identified by character id; a data-bound list can't sort itself.
            cmbSourceToon.DataSource = FindCharacters(RootProfilePath, cmbSourceProfile.Text).OrderBy(o => o.Name).ToList();
            cmbSourceToon.DisplayMember = "Name";
            cmbSourceToon.ValueMember = "Id";
		}

        private void label1_Click(object sender, EventArgs e) {

        }

        private void cmbDestinationProfile_SelectedIndexChanged(object sender, EventArgs e) {
            cmbDestinationToon.DataSource = FindCharacters(RootProfilePath, cmbDestinationProfile.Text).OrderBy(o => o.Name).ToList();
            cmbDestinationToon.DisplayMember = "Name";
            cmbDestinationToon.ValueMember = "Id";
        }

		private void btnCopyToon_Click(object sender, EventArgs e) {
			// Items holds the ToonInfo list bound as DataSource; when no character is listed,
			// SelectedIndex is -1 and this line throws.
			int srcToon = ((ToonInfo)cmbSourceToon.Items[cmbSourceToon.SelectedIndex]).Id;
			int dstToon = ((ToonInfo)cmbDestinationToon.Items[cmbDestinationToon.SelectedIndex]).Id;

			string? errStr =CopyToon(RootProfilePath, cmbSourceProfile.Text, cmbDestinationProfile.Text, srcToon, dstToon);
            if (errStr != null) {
                MessageBox.Show(errStr);
            }
		}
	}
}
