/*
 * Shows the radiation source categories from the shared RadiationSourceDB instance in a grid
 * sorted by name, and lets the user add, edit and delete them from a toolbar. Add and Edit open an
 * EditCategoryForm dialog and act only when it returns OK: a new category is added to the database
 * collection, and an edited one is saved with SaveToDB. Delete asks for confirmation and then
 * removes the category by its database id. Selecting a row enables Edit and Delete only for
 * user-editable categories.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using USBSpect.Model;

namespace USBSpect
{
	#region ManageCategoriesForm
	public class ManageCategoriesForm : Form
	{
		private System.ComponentModel.IContainer components;
		private ToolStrip toolStrip1;
		private ToolStripButton addButton;
		private ToolStripButton editButton;
		private ToolStripButton deleteButton;
		private GroupBox groupBox1;
		private DataGridView categoriesList;
		private DataGridViewTextBoxColumn NameColumn;
		private DataGridViewImageColumn isUserEditableColumn;

		/// <summary>
		/// Replaced in the constructor by a list built from the database categories, and used as
		/// the grid's data source.
		/// </summary>
		private SortableBindingList<MSRadiationSourceCategory> _bindingList = new SortableBindingList<MSRadiationSourceCategory>();

		#region Constructors

		public ManageCategoriesForm()
		{
			InitializeComponent();
			_bindingList = new SortableBindingList<MSRadiationSourceCategory>(RadiationSourceDB.Instance.RadiationSourceCategories);
			categoriesList.AutoGenerateColumns = false;
			categoriesList.DataSource = _bindingList;
			categoriesList.Sort(NameColumn, System.ComponentModel.ListSortDirection.Ascending);
		}

		#endregion

		#region Methods

		private void addButton_Click(object sender, EventArgs e)
		{
			MSRadiationSourceCategory newSource = new MSRadiationSourceCategory();
			EditCategoryForm editForm = new EditCategoryForm(newSource);
			if (editForm.ShowDialog() == DialogResult.OK)
			{
				RadiationSourceDB.Instance.RadiationSourceCategories.Add(newSource);
			}
		}
		private void editButton_Click(object sender, EventArgs e)
		{
			// MultiSelect is off, so at most one row can be selected and only row 0 is read; with
			// no selection the click does nothing.
			if(categoriesList.SelectedRows.Count == 0)
				return;

			MSRadiationSourceCategory editSource = categoriesList.SelectedRows[0].DataBoundItem as MSRadiationSourceCategory;
			
			if(editSource == null)
				return;

			EditCategoryForm editForm = new EditCategoryForm(editSource);
			if (editForm.ShowDialog() == DialogResult.OK)
			{
				editSource.SaveToDB();
			}
		}
		private void deleteButton_Click(object sender, EventArgs e)
		{
			if (categoriesList.SelectedRows.Count == 0)
				return;

			MSRadiationSourceCategory deleteSource = categoriesList.SelectedRows[0].DataBoundItem as MSRadiationSourceCategory;

			if (deleteSource == null)
				return;

			if (MessageBox.Show(this, string.Format("Are you sure you wish to delete the category '{0}'?", deleteSource.Name), "Delete Category?", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
			{
				// The category is removed by its DBId rather than by object reference.
				RadiationSourceDB.Instance.RadiationSourceCategories.Remove(deleteSource.DBId);
			}
		}
		/// <summary>
		/// Wired to the grid's SelectionChanged event in InitializeComponent.
		/// </summary>
		private void categoriesList_SelectedValueChanged(object sender, EventArgs e)
		{
			if(categoriesList.SelectedRows.Count == 0)
				return;

			RadiationSourceCategory selectedRow = categoriesList.SelectedRows[0].DataBoundItem as RadiationSourceCategory;

			editButton.Enabled = selectedRow.IsUserEditable;
			deleteButton.Enabled = selectedRow.IsUserEditable;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// The two columns bind by property name to Name and IsUserEditableImage; because the
		/// constructor turns AutoGenerateColumns off, only these two columns appear.
		/// </summary>
		private void InitializeComponent()
		{
			DataGridViewCellStyle alternatingRowStyle = new DataGridViewCellStyle();
			toolStrip1 = new ToolStrip();
			addButton = new ToolStripButton();
			editButton = new ToolStripButton();
			deleteButton = new ToolStripButton();
			groupBox1 = new GroupBox();
			categoriesList = new DataGridView();
			NameColumn = new DataGridViewTextBoxColumn();
			isUserEditableColumn = new DataGridViewImageColumn();
			toolStrip1.SuspendLayout();
			groupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)categoriesList).BeginInit();
			SuspendLayout();
			// 
			// toolStrip1
			// 
			toolStrip1.GripStyle = ToolStripGripStyle.Hidden;
			toolStrip1.Items.AddRange(new ToolStripItem[] { addButton, editButton, deleteButton });
			toolStrip1.Location = new Point(0, 0);
			toolStrip1.Name = "toolStrip1";
			toolStrip1.Size = new Size(407, 25);
			toolStrip1.TabIndex = 16;
			// 
			// addButton
			// 
			addButton.Image = USBSpect.Properties.Resources.Add;
			addButton.ImageTransparentColor = Color.Magenta;
			addButton.Name = "addButton";
			addButton.Size = new Size(49, 22);
			addButton.Text = "Add";
			addButton.ToolTipText = "Create new detector";
			addButton.Click += new EventHandler(addButton_Click);
			// 
			// editButton
			// 
			editButton.Image = USBSpect.Properties.Resources.EditDocument;
			editButton.ImageTransparentColor = Color.Magenta;
			editButton.Name = "editButton";
			editButton.Size = new Size(47, 22);
			editButton.Text = "Edit";
			editButton.ToolTipText = "Edit selected detector";
			editButton.Click += new EventHandler(editButton_Click);
			// 
			// deleteButton
			// 
			deleteButton.Image = USBSpect.Properties.Resources.Delete;
			deleteButton.ImageTransparentColor = Color.Magenta;
			deleteButton.Name = "deleteButton";
			deleteButton.Size = new Size(60, 22);
			deleteButton.Text = "Delete";
			deleteButton.ToolTipText = "Delete selected detector";
			deleteButton.Click += new EventHandler(deleteButton_Click);
			// 
			// groupBox1
			// 
			groupBox1.Controls.Add(categoriesList);
			groupBox1.Location = new Point(12, 28);
			groupBox1.Name = "groupBox1";
			groupBox1.Size = new Size(383, 299);
			groupBox1.TabIndex = 17;
			groupBox1.TabStop = false;
			groupBox1.Text = "Categories";
			// 
			// categoriesList
			// 
			categoriesList.AllowUserToAddRows = false;
			categoriesList.AllowUserToDeleteRows = false;
			categoriesList.AllowUserToResizeRows = false;
			alternatingRowStyle.BackColor = Color.AliceBlue;
			categoriesList.AlternatingRowsDefaultCellStyle = alternatingRowStyle;
			categoriesList.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
			categoriesList.BackgroundColor = SystemColors.Window;
			categoriesList.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			categoriesList.Columns.AddRange(new DataGridViewColumn[] { NameColumn, isUserEditableColumn });
			categoriesList.Dock = DockStyle.Fill;
			categoriesList.Location = new Point(3, 16);
			categoriesList.MultiSelect = false;
			categoriesList.Name = "categoriesList";
			categoriesList.RowHeadersVisible = false;
			categoriesList.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
			categoriesList.Size = new Size(377, 280);
			categoriesList.TabIndex = 15;
			categoriesList.SelectionChanged += new EventHandler(categoriesList_SelectedValueChanged);
			// 
			// NameColumn
			// 
			NameColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
			NameColumn.DataPropertyName = "Name";
			NameColumn.FillWeight = 77.41116f;
			NameColumn.HeaderText = "Name";
			NameColumn.Name = "NameColumn";
			NameColumn.ReadOnly = true;
			// 
			// isUserEditableColumn
			// 
			isUserEditableColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.ColumnHeader;
			isUserEditableColumn.DataPropertyName = "IsUserEditableImage";
			isUserEditableColumn.FillWeight = 95.17767f;
			isUserEditableColumn.HeaderText = "Custom";
			isUserEditableColumn.Name = "isUserEditableColumn";
			isUserEditableColumn.ReadOnly = true;
			isUserEditableColumn.Resizable = DataGridViewTriState.True;
			isUserEditableColumn.SortMode = DataGridViewColumnSortMode.Automatic;
			isUserEditableColumn.Width = 67;
			// 
			// ManageCategoriesForm
			// 
			AutoScaleDimensions = new SizeF(6f, 13f);
			AutoScaleMode = AutoScaleMode.Font;
			ClientSize = new Size(407, 339);
			Controls.Add(groupBox1);
			Controls.Add(toolStrip1);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			Name = "ManageCategoriesForm";
			StartPosition = FormStartPosition.CenterParent;
			Text = "Manage Nuclide Categories";
			toolStrip1.ResumeLayout(false);
			toolStrip1.PerformLayout();
			groupBox1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)categoriesList).EndInit();
			ResumeLayout(false);
			PerformLayout();
		}

		#endregion
	}

	#endregion

}
