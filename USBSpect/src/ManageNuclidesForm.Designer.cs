namespace USBSpect
{
    partial class ManageNuclidesForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ManageNuclidesForm));
            this.contextMenuStripCategories = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuItemAddCategory = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemDeleteCategory = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemRenameCategory = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStripIsotopes = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuItemTest = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripButtonFind = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonAddCategory = new System.Windows.Forms.ToolStripButton();
            this.nuclidesList = new System.Windows.Forms.DataGridView();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.addNuclideButton = new System.Windows.Forms.ToolStripButton();
            this.editNuclideButton = new System.Windows.Forms.ToolStripButton();
            this.deleteNuclideButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.categoriesButton = new System.Windows.Forms.ToolStripButton();
            this.resetButton = new System.Windows.Forms.ToolStripButton();
            this.NameColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.AtomicMassColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.HalfLifeColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.EnergyLinesColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.IsCustom = new System.Windows.Forms.DataGridViewImageColumn();
            this.contextMenuStripCategories.SuspendLayout();
            this.contextMenuStripIsotopes.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nuclidesList)).BeginInit();
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // contextMenuStripCategories
            // 
            this.contextMenuStripCategories.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemAddCategory,
            this.toolStripMenuItemDeleteCategory,
            this.toolStripMenuItemRenameCategory});
            this.contextMenuStripCategories.Name = "contextMenuStripCategories";
            this.contextMenuStripCategories.ShowImageMargin = false;
            this.contextMenuStripCategories.Size = new System.Drawing.Size(155, 70);
            // 
            // toolStripMenuItemAddCategory
            // 
            this.toolStripMenuItemAddCategory.Name = "toolStripMenuItemAddCategory";
            this.toolStripMenuItemAddCategory.Size = new System.Drawing.Size(154, 22);
            this.toolStripMenuItemAddCategory.Text = "Add new category...";
            // 
            // toolStripMenuItemDeleteCategory
            // 
            this.toolStripMenuItemDeleteCategory.Name = "toolStripMenuItemDeleteCategory";
            this.toolStripMenuItemDeleteCategory.Size = new System.Drawing.Size(154, 22);
            this.toolStripMenuItemDeleteCategory.Text = "Delete";
            // 
            // toolStripMenuItemRenameCategory
            // 
            this.toolStripMenuItemRenameCategory.Name = "toolStripMenuItemRenameCategory";
            this.toolStripMenuItemRenameCategory.Size = new System.Drawing.Size(154, 22);
            this.toolStripMenuItemRenameCategory.Text = "Rename";
            // 
            // contextMenuStripIsotopes
            // 
            this.contextMenuStripIsotopes.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemTest});
            this.contextMenuStripIsotopes.Name = "contextMenuStripIsotopes";
            this.contextMenuStripIsotopes.ShowCheckMargin = true;
            this.contextMenuStripIsotopes.ShowImageMargin = false;
            this.contextMenuStripIsotopes.Size = new System.Drawing.Size(96, 26);
            // 
            // toolStripMenuItemTest
            // 
            this.toolStripMenuItemTest.Name = "toolStripMenuItemTest";
            this.toolStripMenuItemTest.Size = new System.Drawing.Size(95, 22);
            this.toolStripMenuItemTest.Text = "Test";
            // 
            // toolStripButtonFind
            // 
            this.toolStripButtonFind.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonFind.Image = global::USBSpect.Properties.Resources.Search;
            this.toolStripButtonFind.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonFind.Name = "toolStripButtonFind";
            this.toolStripButtonFind.Size = new System.Drawing.Size(23, 20);
            this.toolStripButtonFind.Text = "Find";
            this.toolStripButtonFind.ToolTipText = "Find nuclides by energy";
            // 
            // toolStripButtonAddCategory
            // 
            this.toolStripButtonAddCategory.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonAddCategory.Image = global::USBSpect.Properties.Resources.Add;
            this.toolStripButtonAddCategory.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonAddCategory.Name = "toolStripButtonAddCategory";
            this.toolStripButtonAddCategory.Size = new System.Drawing.Size(23, 20);
            this.toolStripButtonAddCategory.Text = "Add category";
            // 
            // nuclidesList
            // 
            this.nuclidesList.AllowUserToAddRows = false;
            this.nuclidesList.AllowUserToDeleteRows = false;
            this.nuclidesList.AllowUserToResizeRows = false;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.AliceBlue;
            this.nuclidesList.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            this.nuclidesList.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.nuclidesList.BackgroundColor = System.Drawing.SystemColors.Window;
            this.nuclidesList.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.nuclidesList.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.NameColumn,
            this.AtomicMassColumn,
            this.HalfLifeColumn,
            this.EnergyLinesColumn,
            this.IsCustom});
            this.nuclidesList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.nuclidesList.Location = new System.Drawing.Point(0, 25);
            this.nuclidesList.MultiSelect = false;
            this.nuclidesList.Name = "nuclidesList";
            this.nuclidesList.RowHeadersVisible = false;
            this.nuclidesList.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.nuclidesList.Size = new System.Drawing.Size(482, 230);
            this.nuclidesList.TabIndex = 14;
            this.nuclidesList.SelectionChanged += new System.EventHandler(this.nuclidesList_SelectionChanged);
            // 
            // toolStrip1
            // 
            this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addNuclideButton,
            this.editNuclideButton,
            this.deleteNuclideButton,
            this.toolStripSeparator1,
            this.categoriesButton,
            this.resetButton});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(482, 25);
            this.toolStrip1.TabIndex = 15;
            // 
            // addNuclideButton
            // 
            this.addNuclideButton.Image = global::USBSpect.Properties.Resources.Add;
            this.addNuclideButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.addNuclideButton.Name = "addNuclideButton";
            this.addNuclideButton.Size = new System.Drawing.Size(93, 22);
            this.addNuclideButton.Text = "Add Nuclide";
            this.addNuclideButton.ToolTipText = "Create new detector";
            this.addNuclideButton.Click += new System.EventHandler(this.addNuclideButton_Click);
            // 
            // editNuclideButton
            // 
            this.editNuclideButton.Image = global::USBSpect.Properties.Resources.EditDocument;
            this.editNuclideButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.editNuclideButton.Name = "editNuclideButton";
            this.editNuclideButton.Size = new System.Drawing.Size(91, 22);
            this.editNuclideButton.Text = "Edit Nuclide";
            this.editNuclideButton.ToolTipText = "Edit selected detector";
            this.editNuclideButton.Click += new System.EventHandler(this.editNuclideButton_Click);
            // 
            // deleteNuclideButton
            // 
            this.deleteNuclideButton.Image = global::USBSpect.Properties.Resources.Delete;
            this.deleteNuclideButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.deleteNuclideButton.Name = "deleteNuclideButton";
            this.deleteNuclideButton.Size = new System.Drawing.Size(104, 22);
            this.deleteNuclideButton.Text = "Delete Nuclide";
            this.deleteNuclideButton.ToolTipText = "Delete selected detector";
            this.deleteNuclideButton.Click += new System.EventHandler(this.deleteNuclideButton_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // categoriesButton
            // 
            this.categoriesButton.Image = global::USBSpect.Properties.Resources.Settings;
            this.categoriesButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.categoriesButton.Name = "categoriesButton";
            this.categoriesButton.Size = new System.Drawing.Size(129, 22);
            this.categoriesButton.Text = "Manage Categories";
            this.categoriesButton.Click += new System.EventHandler(this.categoriesButton_Click);
            // 
            // resetButton
            // 
            this.resetButton.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.resetButton.Image = global::USBSpect.Properties.Resources.Cancel;
            this.resetButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.resetButton.Name = "resetButton";
            this.resetButton.Size = new System.Drawing.Size(150, 20);
            this.resetButton.Text = "Reset Nuclide Database";
            this.resetButton.Click += new System.EventHandler(this.resetButton_Click);
            // 
            // NameColumn
            // 
            this.NameColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.NameColumn.DataPropertyName = "Name";
            this.NameColumn.HeaderText = "Name";
            this.NameColumn.Name = "NameColumn";
            this.NameColumn.ReadOnly = true;
            // 
            // AtomicMassColumn
            // 
            this.AtomicMassColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.ColumnHeader;
            this.AtomicMassColumn.DataPropertyName = "AtomicMass";
            this.AtomicMassColumn.HeaderText = "Atomic Mass";
            this.AtomicMassColumn.Name = "AtomicMassColumn";
            this.AtomicMassColumn.ReadOnly = true;
            this.AtomicMassColumn.Width = 92;
            // 
            // HalfLifeColumn
            // 
            this.HalfLifeColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.ColumnHeader;
            this.HalfLifeColumn.DataPropertyName = "HalfLifeString";
            this.HalfLifeColumn.HeaderText = "Half Life";
            this.HalfLifeColumn.Name = "HalfLifeColumn";
            this.HalfLifeColumn.ReadOnly = true;
            this.HalfLifeColumn.Width = 71;
            // 
            // EnergyLinesColumn
            // 
            this.EnergyLinesColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.ColumnHeader;
            this.EnergyLinesColumn.DataPropertyName = "NumEnergyLines";
            this.EnergyLinesColumn.HeaderText = "Energy Lines";
            this.EnergyLinesColumn.Name = "EnergyLinesColumn";
            this.EnergyLinesColumn.ReadOnly = true;
            this.EnergyLinesColumn.Width = 93;
            // 
            // IsCustom
            // 
            this.IsCustom.DataPropertyName = "IsCustomImage";
            this.IsCustom.HeaderText = "Custom";
            this.IsCustom.Name = "IsCustom";
            this.IsCustom.ReadOnly = true;
            this.IsCustom.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.IsCustom.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            // 
            // ManageNuclidesForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(482, 255);
            this.Controls.Add(this.nuclidesList);
            this.Controls.Add(this.toolStrip1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "ManageNuclidesForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Nuclide Database";
            this.contextMenuStripCategories.ResumeLayout(false);
            this.contextMenuStripIsotopes.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nuclidesList)).EndInit();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.ToolStripButton toolStripButtonFind;
        private System.Windows.Forms.ToolStripButton toolStripButtonAddCategory;
        private System.Windows.Forms.ContextMenuStrip contextMenuStripCategories;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemAddCategory;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemDeleteCategory;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemRenameCategory;
        private System.Windows.Forms.ContextMenuStrip contextMenuStripIsotopes;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemTest;
        private System.Windows.Forms.DataGridView nuclidesList;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton addNuclideButton;
        private System.Windows.Forms.ToolStripButton editNuclideButton;
        private System.Windows.Forms.ToolStripButton deleteNuclideButton;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton categoriesButton;
        private System.Windows.Forms.ToolStripButton resetButton;
        private System.Windows.Forms.DataGridViewTextBoxColumn NameColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn AtomicMassColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn HalfLifeColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn EnergyLinesColumn;
        private System.Windows.Forms.DataGridViewImageColumn IsCustom;
    }
}
