/*
 * Lists the stored efficiency calibration favourites in a sorted list box and lets the user rename
 * or remove the selected one. Each change goes through the selected EfficiencyCalibration, after
 * which the list is rebuilt from a freshly refreshed EfficiencyFavouritesCollection, so it shows
 * the stored state rather than the edited items.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace USBSpect.Controls
{
    public partial class EfficiencyCalibrationFavouritesForm : Form
    {
        public EfficiencyCalibrationFavouritesForm()
        {
            InitializeComponent();
            UpdateFavouritesList();
        }

        private void UpdateFavouritesList()
        {
            lstConfigurations.Items.Clear();

            var favourites = new EfficiencyFavouritesCollection();
            favourites.Refresh();

            lstConfigurations.Items.AddRange(favourites.ToArray());
            // Items show their DisplayName, and the sorted list box orders them by that text.
            lstConfigurations.DisplayMember = "DisplayName";
        }

        private void renameButton_Click(object sender, EventArgs e)
        {
            // The cast yields an item here because this button is enabled only while an
            // EfficiencyCalibration is selected.
            var selectedfavorite = lstConfigurations.SelectedItem as EfficiencyCalibration;
            var frmRename = new USBSpect.Controls.FavouriteEfficiencyCalibrationNameForm();
            frmRename.ConfigName = selectedfavorite.DisplayName;
            if (frmRename.ShowDialog() == DialogResult.OK)
            {
                selectedfavorite.ChangeDisplayName(frmRename.ConfigName);
                UpdateFavouritesList();
            }
        }

        private void removeButton_Click(object sender, EventArgs e)
        {
            if (lstConfigurations.SelectedItem == null)
                return;

            var selectedfavorite = lstConfigurations.SelectedItem as EfficiencyCalibration;
            if (MessageBox.Show(string.Format("Are you sure you wish to remove '{0}' from your favourites?", selectedfavorite.DisplayName)
                ,"Confirm?"
                ,MessageBoxButtons.YesNo
                ,MessageBoxIcon.Question) == DialogResult.No)
            {
                return;
            }

            selectedfavorite.RemoveFavourite();
            UpdateFavouritesList();
        }

        private void lstConfigurations_SelectedValueChanged(object sender, EventArgs e)
        {
            // Both buttons turn on only for a selected EfficiencyCalibration and turn off when
            // nothing of that type is selected.
            bool available = (lstConfigurations.SelectedItem as EfficiencyCalibration) != null;
            removeButton.Enabled = available;
            renameButton.Enabled = available;
        }
    }
}
