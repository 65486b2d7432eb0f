/*
 * Lets the user manage the favourite activity-analysis configurations held in
 * RadiationSourceDB.Instance.FavouriteActivityAnalysisConfigs, keyed by DBId, and choose which one
 * AppSettings stores as the default. The list box holds a freshly built built-in configuration
 * plus every favourite, and is rebuilt after each rename or removal so the shown names stay
 * current. A stored default id of -1 stands for the built-in entry. The buttons start disabled and
 * are enabled by the selection handler, so the click handlers rely on an item being selected.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace USBSpect
{
    public partial class ActivityAnalysisConfigFavourites : Form
    {
        public ActivityAnalysisConfigFavourites()
        {
            InitializeComponent();
        }

        private void UpdateFavouritesList()
        {
            // The selection is captured before clearing and restored by reference; favourites are
            // added back as the same dictionary objects, so a renamed favourite stays selected.
            object selectedObject = lstConfigurations.SelectedItem;
            lstConfigurations.Items.Clear();

            // A new object stands for the built-in configuration on every rebuild; the selection
            // handler recognises it by its DBId of -1.
            ActivityAnalysisConfig defaultConfig = new ActivityAnalysisConfig("(Bellevex default)");
            lstConfigurations.Items.Add(defaultConfig);

            foreach (var entry in RadiationSourceDB.Instance.FavouriteActivityAnalysisConfigs)
            {
                lstConfigurations.Items.Add(entry.Value);
            }

            lstConfigurations.DisplayMember = "DisplayName";
            lstConfigurations.SelectedItem = selectedObject;
        }

        /// <summary>
        /// Three cases: -1 shows the built-in name, an id missing from the favourites warns the
        /// user and shows None, and any other id shows that favourite's DisplayName, e.g. an id
        /// mapped to a favourite named "Soil" gives "Default = Soil".
        /// </summary>
        private void UpdateDefaultConfig()
        {
            if (AppSettings.Instance.DefaultActivityAnalysisConfig == -1)
            {
                defaultConfigLabel.Text = "Default = (Bellevex default)";
            }
            else if (!RadiationSourceDB.Instance.FavouriteActivityAnalysisConfigs.ContainsKey(AppSettings.Instance.DefaultActivityAnalysisConfig))
            {
                MessageBox.Show("Your currently selected default configuration has been removed. The default has been set to 'None'", "Default Changed", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                defaultConfigLabel.Text = "Default = None";
            }
            else
            {
                defaultConfigLabel.Text = string.Format("Default = {0}", RadiationSourceDB.Instance.FavouriteActivityAnalysisConfigs[AppSettings.Instance.DefaultActivityAnalysisConfig].DisplayName);
            }
        }

        private void AnalysisConfigFavourites_Load(object sender, EventArgs e)
        {
            UpdateFavouritesList();
            UpdateDefaultConfig();
        }

        private void removebutton_Click(object sender, EventArgs e)
        {
            ActivityAnalysisConfig item = lstConfigurations.SelectedItem as ActivityAnalysisConfig;
            if (lstConfigurations.SelectedItem == null) 
            {
                return;
            }

            // The current default cannot be removed until another default is chosen, which keeps
            // the stored default id pointing at an existing favourite.
            if (item.DBId == AppSettings.Instance.DefaultActivityAnalysisConfig)
            {
                MessageBox.Show("You can not delete your default favourite. Please assign a new default before deleting this favourite.", "Default Favourite", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }

            if (MessageBox.Show(string.Format("Are you sure you wish to remove '{0}' from your favourites?", item.DisplayName), "Confirm?", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
            {
                return;
            }

            // The entry leaves the in-memory dictionary, RemoveFavourite is called on the object
            // itself, and the list is rebuilt so the entry disappears.
            RadiationSourceDB.Instance.FavouriteActivityAnalysisConfigs.Remove(item.DBId);
            item.RemoveFavourite();
            UpdateFavouritesList();

            if (AppSettings.Instance.DefaultActivityAnalysisConfig == item.DBId)
            {
                AppSettings.Instance.DefaultActivityAnalysisConfig = -1;
            }
        }

        private void lstConfigurations_SelectedValueChanged(object sender, EventArgs e)
        {
            // Set Default stays available for the built-in entry, but Rename and Remove are
            // enabled only for stored favourites, so those handlers are not reached with the
            // built-in entry.
            bool enableButtons = (lstConfigurations.SelectedItem != null);
            bool defaultSelected = ((lstConfigurations.SelectedItem != null) && ((lstConfigurations.SelectedItem as ActivityAnalysisConfig).DBId == -1));
            setDefaultButton.Enabled = enableButtons;
            renameButton.Enabled = enableButtons && !defaultSelected;
            removeButton.Enabled = enableButtons && !defaultSelected;
        }

        private void renameButton_Click(object sender, EventArgs e)
        {
            ActivityAnalysisConfig selectedConfig = lstConfigurations.SelectedItem as ActivityAnalysisConfig;

            FavouriteConfigNameForm form = new FavouriteConfigNameForm();
            form.IsActivityConfig = true;
            form.ConfigName = selectedConfig.DisplayName;
            if (form.ShowDialog() == DialogResult.OK)
            {
                // The in-memory name changes first so the rebuilt list shows it; the same name is
                // written to the database by DBId inside a context that the using block disposes.
                selectedConfig.ChangeDisplayName(form.ConfigName);

                using (var db = SpectDB.DB.CreateContext())
                {
                    db.ChangeActivityConfigName(selectedConfig.DBId, form.ConfigName);
                }

                UpdateFavouritesList();
            }
        }

        private void SetDefaultButton_Click(object sender, EventArgs e) // Sets the selected config as the default config
        {
            ActivityAnalysisConfig selectedConfig = lstConfigurations.SelectedItem as ActivityAnalysisConfig;

            // Choosing the current default again does nothing; otherwise the id is saved to
            // settings at once and the label refreshed.
            if (selectedConfig.DBId != AppSettings.Instance.DefaultActivityAnalysisConfig)
            {
                AppSettings.Instance.DefaultActivityAnalysisConfig = selectedConfig.DBId;
                AppSettings.Instance.Save();
                UpdateDefaultConfig();
            }
        }
    }
}
