/*
 * Lists the nuclide database in a grid and lets the user add, edit, delete or reset entries. The
 * grid is bound to a SortableBindingList that wraps RadiationSourceDB.Instance.RadiationSources,
 * so rows show the shared collection's objects rather than copies of them. RefreshList rebuilds
 * that binding and then recomputes the toolbar state, and each selection change recomputes it
 * again. Edits are made in place on the bound object, which is saved to the database only when the
 * edit dialog returns OK. The window position is read from AppSettings on load and written back on
 * closing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using USBSpect.Model;
using C1.Win.C1FlexGrid;

namespace USBSpect
{
    public partial class ManageNuclidesForm : Controls.DialogWindowBase
    {
        /// <summary>
        /// Replaced on every RefreshList call, and kept so that an edit can call UpdateItems on the
        /// list the grid is currently bound to.
        /// </summary>
        private SortableBindingList<MSRadiationSource> _bindingList;

        public ManageNuclidesForm()
        {
            InitializeComponent();

            // Binding has to happen before the sort, because sorting an unbound grid has no rows
            // to order.
            RefreshList();
            nuclidesList.Sort(NameColumn, ListSortDirection.Ascending);
        }

        private void RefreshList()
        {
            _bindingList = new SortableBindingList<MSRadiationSource>(RadiationSourceDB.Instance.RadiationSources);
            // The Half Life column is bound to HalfLifeString, so HalfLife is registered as its
            // sort override.
            _bindingList.AddSortOverride("HalfLifeString", "HalfLife");
            // Turned off so that only the five columns created in the designer appear, and not one
            // column per property of MSRadiationSource.
            nuclidesList.AutoGenerateColumns = false;
            nuclidesList.DataSource = _bindingList;

            UpdateButtonStates();
        }

        /// <summary>
        /// Edit is enabled whenever a row is selected, but Delete is enabled only for custom
        /// nuclides. Built-in entries can therefore be edited but never deleted from this form.
        /// Because MultiSelect is false, SelectedRows[0] is the only selected row.
        /// </summary>
        private void UpdateButtonStates()
        {
            var editEnabled = false;
            var deleteEnabled = false;
            if (nuclidesList.SelectedRows.Count > 0)
            {
                var nuclide = nuclidesList.SelectedRows[0].DataBoundItem as MSRadiationSource;
                editEnabled = true;
                deleteEnabled = nuclide.IsCustom;
            }
            editNuclideButton.Enabled = editEnabled;
            deleteNuclideButton.Enabled = deleteEnabled;
        }

        private void nuclidesList_SelectionChanged(object sender, EventArgs e)
        {
            UpdateButtonStates();
        }

        private void addNuclideButton_Click(object sender, EventArgs e)
        {
            // The new entry gets a fresh Guid as its DBId and is flagged custom, so once it exists
            // the Delete button will accept it.
            var nuclide = new MSRadiationSource
            {
                DBId = Guid.NewGuid(),
                IsCustom = true
            };

            var editForm = new EditNuclideForm(nuclide);
            editForm.ShowDialog(this);
        }

        private void editNuclideButton_Click(object sender, EventArgs e)
        {
            if (nuclidesList.SelectedRows.Count > 0)
            {
                // The edit form gets the same instance that is bound to the row, so its changes
                // are already on the row's object before the save.
                var nuclide = nuclidesList.SelectedRows[0].DataBoundItem as MSRadiationSource;
                var editForm = new EditNuclideForm(nuclide);
                var result = editForm.ShowDialog(this);
                if (result == DialogResult.OK)
                {
                    using (SpectDB.DBContext context = SpectDB.DB.CreateContext())
                    {
                        nuclide.SaveToDB(context);
                    }
                    // Makes the grid show the edited values, which were changed on an existing
                    // object and not through the list.
                    _bindingList.UpdateItems();
                }
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Called after base.OnLoad so that the stored rectangle is applied last.
            InitialisePosition(AppSettings.Instance.ManageNuclidesFormPosition);
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            AppSettings.Instance.ManageNuclidesFormPosition = new Rectangle(Location, Size);
            base.OnFormClosing(e);
        }

        private void deleteNuclideButton_Click(object sender, EventArgs e)
        {
            if (nuclidesList.SelectedRows.Count > 0)
            {
                try
                {
                    var nuclide = nuclidesList.SelectedRows[0].DataBoundItem as MSRadiationSource;
                    var result = MessageBox.Show(this, string.Format("Deleting the radiation source '{0}' will permanantly remove it from the database. All measurements that reference it will be updated and will no longer show the nuclide in analysis results.\nDelete '{0}'?", nuclide.Name), "Delete Nuclide?", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                    if (result == DialogResult.Yes)
                    {
                        // Removal is by DBId. Any exception, including one from the call that
                        // reads the nuclide name, is shown in the error box below.
                        RadiationSourceDB.Instance.RadiationSources.Remove(nuclide.DBId);
                        MessageBox.Show(this, string.Format("'{0}' Deleted", nuclide.Name), "Deleted", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(this, string.Format("Unable to delete nuclide - {0}", ex.Message), "Unexpected Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        private void categoriesButton_Click(object sender, EventArgs e)
        {
            var manageForm = new ManageCategoriesForm();
            manageForm.ShowDialog(this);
        }

        private void resetButton_Click(object sender, EventArgs e)
        {
            var result = MessageBox.Show(this, "Resetting the Nuclide database will remove all custom nuclides, energy lines and categories. All nuclide categories will also be reset. This can not be undone. Reset Database?", "Reset Database?", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
            if (result == DialogResult.Yes)
            {
                // The reset cannot be undone, so it runs only if the user answers Yes to two
                // prompts in a row.
                result = MessageBox.Show(this, "Resetting the Nuclide database can not be undone. Are you really sure?", "Final Warning", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                if (result == DialogResult.Yes)
                {
                    //Remove custom nuclides
                    foreach (var nuclide in RadiationSourceDB.Instance.RadiationSources.Where(x => x.IsCustom).ToArray())
                    {
                        // ToArray takes a snapshot of the custom nuclides, so removing them does
                        // not change the sequence being enumerated.
                        RadiationSourceDB.Instance.RadiationSources.Remove(nuclide);
                    }

                    //Remove custom energy lines
                    foreach (var nuclide in RadiationSourceDB.Instance.RadiationSources.Where(x => x.EnergyLines.Any(y => y.IsCustom)).ToArray())
                    {
                        foreach (var energy in nuclide.EnergyLines.Where(x => x.IsCustom).ToArray())
                        {
                            nuclide.EnergyLines.Remove(energy);
                        }
                    }

                    RadiationSourceDB.Instance.ResetCategoriesToDefault();

                    // Rebinds the grid to the collection after the reset changed it, and
                    // recomputes the button states.
                    RefreshList();
                    MessageBox.Show(this, "Nuclide database reset", "Success", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
        }
    }
}
