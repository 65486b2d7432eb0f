namespace USBSpect
{
    partial class MeasurementLibrary
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            this.notesFilterText = new System.Windows.Forms.TextBox();
            this.measurementGrid = new System.Windows.Forms.DataGridView();
            this.createdColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.nameColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.detectorSerialColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.detectorTypeColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.masterDeviceTypeColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.masterDeviceSerialColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.notesColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.locationColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.realTimeColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.liveTimeColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.acquisitionDateColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.notesFilterLabel = new System.Windows.Forms.Label();
            this.detectorTypeLabel = new System.Windows.Forms.Label();
            this.detectorTypeFilterCombo = new System.Windows.Forms.ComboBox();
            this.modifiedDateFilter = new System.Windows.Forms.CheckBox();
            this.nameFilterText = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.resetFiltersButton = new System.Windows.Forms.Button();
            this.filtersGroup = new System.Windows.Forms.GroupBox();
            this.filterScrollPanel = new System.Windows.Forms.Panel();
            this.masterSerialFilterCombo = new System.Windows.Forms.ComboBox();
            this.masterSerialFilterLabel = new System.Windows.Forms.Label();
            this.masterTypeFilterCombo = new System.Windows.Forms.ComboBox();
            this.masterTypeFilterLabel = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.serialFilterCombo = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.dateFilterTo = new System.Windows.Forms.DateTimePicker();
            this.label1 = new System.Windows.Forms.Label();
            this.dateFilterFrom = new System.Windows.Forms.DateTimePicker();
            this.toolStrip = new System.Windows.Forms.ToolStrip();
            this.loadToolButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.editInformationToolButton = new System.Windows.Forms.ToolStripButton();
            this.deleteToolButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.importToolButton = new System.Windows.Forms.ToolStripButton();
            this.importFromDeviceToolButton = new System.Windows.Forms.ToolStripButton();
            this.exportToolButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.settingsToolButton = new System.Windows.Forms.ToolStripButton();
            ((System.ComponentModel.ISupportInitialize)(this.measurementGrid)).BeginInit();
            this.filtersGroup.SuspendLayout();
            this.filterScrollPanel.SuspendLayout();
            this.toolStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // notesFilterText
            // 
            this.notesFilterText.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.notesFilterText.Location = new System.Drawing.Point(6, 335);
            this.notesFilterText.Name = "notesFilterText";
            this.notesFilterText.Size = new System.Drawing.Size(131, 20);
            this.notesFilterText.TabIndex = 6;
            this.notesFilterText.TextChanged += new System.EventHandler(this.notesFilterText_TextChanged);
            // 
            // measurementGrid
            // 
            this.measurementGrid.AllowUserToAddRows = false;
            this.measurementGrid.AllowUserToDeleteRows = false;
            this.measurementGrid.AllowUserToOrderColumns = true;
            this.measurementGrid.AllowUserToResizeRows = false;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.AliceBlue;
            dataGridViewCellStyle1.ForeColor = System.Drawing.Color.Black;
            this.measurementGrid.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            this.measurementGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.measurementGrid.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.measurementGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.measurementGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.createdColumn,
            this.nameColumn,
            this.detectorSerialColumn,
            this.detectorTypeColumn,
            this.masterDeviceTypeColumn,
            this.masterDeviceSerialColumn,
            this.notesColumn,
            this.locationColumn,
            this.realTimeColumn,
            this.liveTimeColumn,
            this.acquisitionDateColumn});
            this.measurementGrid.Location = new System.Drawing.Point(169, 40);
            this.measurementGrid.Name = "measurementGrid";
            this.measurementGrid.RowHeadersVisible = false;
            this.measurementGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.measurementGrid.Size = new System.Drawing.Size(577, 504);
            this.measurementGrid.TabIndex = 1;
            this.measurementGrid.CellMouseDoubleClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.measurementGrid_CellMouseDoubleClick);
            this.measurementGrid.SelectionChanged += new System.EventHandler(this.measurementGrid_SelectionChanged);
            this.measurementGrid.KeyDown += new System.Windows.Forms.KeyEventHandler(this.measurementGrid_KeyDown);
            // 
            // createdColumn
            // 
            this.createdColumn.DataPropertyName = "Created";
            this.createdColumn.HeaderText = "Created";
            this.createdColumn.Name = "createdColumn";
            this.createdColumn.ReadOnly = true;
            // 
            // nameColumn
            // 
            this.nameColumn.DataPropertyName = "Name";
            this.nameColumn.HeaderText = "Name";
            this.nameColumn.Name = "nameColumn";
            this.nameColumn.ReadOnly = true;
            // 
            // detectorSerialColumn
            // 
            this.detectorSerialColumn.DataPropertyName = "DetectorSerial";
            this.detectorSerialColumn.HeaderText = "Detector Serial";
            this.detectorSerialColumn.Name = "detectorSerialColumn";
            this.detectorSerialColumn.ReadOnly = true;
            // 
            // detectorTypeColumn
            // 
            this.detectorTypeColumn.DataPropertyName = "DetectorType";
            this.detectorTypeColumn.HeaderText = "Detector Type";
            this.detectorTypeColumn.Name = "detectorTypeColumn";
            this.detectorTypeColumn.ReadOnly = true;
            // 
            // masterDeviceTypeColumn
            // 
            this.masterDeviceTypeColumn.DataPropertyName = "CaptureDeviceType";
            this.masterDeviceTypeColumn.HeaderText = "Capture Device";
            this.masterDeviceTypeColumn.Name = "masterDeviceTypeColumn";
            this.masterDeviceTypeColumn.ReadOnly = true;
            // 
            // masterDeviceSerialColumn
            // 
            this.masterDeviceSerialColumn.DataPropertyName = "CaptureDeviceSerial";
            this.masterDeviceSerialColumn.HeaderText = "Capture Device Serial";
            this.masterDeviceSerialColumn.Name = "masterDeviceSerialColumn";
            this.masterDeviceSerialColumn.ReadOnly = true;
            // 
            // notesColumn
            // 
            this.notesColumn.DataPropertyName = "Notes";
            this.notesColumn.HeaderText = "Notes";
            this.notesColumn.Name = "notesColumn";
            this.notesColumn.ReadOnly = true;
            // 
            // locationColumn
            // 
            this.locationColumn.DataPropertyName = "Location";
            this.locationColumn.HeaderText = "Location";
            this.locationColumn.Name = "locationColumn";
            this.locationColumn.ReadOnly = true;
            this.locationColumn.Visible = false;
            // 
            // realTimeColumn
            // 
            this.realTimeColumn.DataPropertyName = "RealTimeText";
            this.realTimeColumn.HeaderText = "Real Time";
            this.realTimeColumn.Name = "realTimeColumn";
            this.realTimeColumn.ReadOnly = true;
            this.realTimeColumn.Visible = false;
            // 
            // liveTimeColumn
            // 
            this.liveTimeColumn.DataPropertyName = "LiveTimeText";
            this.liveTimeColumn.HeaderText = "Live Time";
            this.liveTimeColumn.Name = "liveTimeColumn";
            this.liveTimeColumn.ReadOnly = true;
            this.liveTimeColumn.Visible = false;
            // 
            // acquisitionDateColumn
            // 
            this.acquisitionDateColumn.DataPropertyName = "AcquisitionDate";
            this.acquisitionDateColumn.HeaderText = "Acquisition Date";
            this.acquisitionDateColumn.Name = "acquisitionDateColumn";
            this.acquisitionDateColumn.ReadOnly = true;
            this.acquisitionDateColumn.Visible = false;
            // 
            // notesFilterLabel
            // 
            this.notesFilterLabel.AutoSize = true;
            this.notesFilterLabel.Location = new System.Drawing.Point(3, 319);
            this.notesFilterLabel.Name = "notesFilterLabel";
            this.notesFilterLabel.Size = new System.Drawing.Size(81, 13);
            this.notesFilterLabel.TabIndex = 24;
            this.notesFilterLabel.Text = "Notes contains:";
            // 
            // detectorTypeLabel
            // 
            this.detectorTypeLabel.AutoSize = true;
            this.detectorTypeLabel.Location = new System.Drawing.Point(3, 199);
            this.detectorTypeLabel.Name = "detectorTypeLabel";
            this.detectorTypeLabel.Size = new System.Drawing.Size(75, 13);
            this.detectorTypeLabel.TabIndex = 23;
            this.detectorTypeLabel.Text = "Detector Type";
            // 
            // detectorTypeFilterCombo
            // 
            this.detectorTypeFilterCombo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.detectorTypeFilterCombo.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Suggest;
            this.detectorTypeFilterCombo.FormattingEnabled = true;
            this.detectorTypeFilterCombo.Location = new System.Drawing.Point(4, 215);
            this.detectorTypeFilterCombo.Name = "detectorTypeFilterCombo";
            this.detectorTypeFilterCombo.Size = new System.Drawing.Size(131, 21);
            this.detectorTypeFilterCombo.Sorted = true;
            this.detectorTypeFilterCombo.TabIndex = 5;
            this.detectorTypeFilterCombo.TextChanged += new System.EventHandler(this.detectorTypeFilterCombo_TextChanged);
            // 
            // modifiedDateFilter
            // 
            this.modifiedDateFilter.AutoSize = true;
            this.modifiedDateFilter.Location = new System.Drawing.Point(6, 90);
            this.modifiedDateFilter.Name = "modifiedDateFilter";
            this.modifiedDateFilter.Size = new System.Drawing.Size(114, 17);
            this.modifiedDateFilter.TabIndex = 2;
            this.modifiedDateFilter.Text = "Use Modified Date";
            this.modifiedDateFilter.UseVisualStyleBackColor = true;
            this.modifiedDateFilter.CheckedChanged += new System.EventHandler(this.modifiedDateFilter_CheckedChanged);
            // 
            // nameFilterText
            // 
            this.nameFilterText.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.nameFilterText.Location = new System.Drawing.Point(4, 136);
            this.nameFilterText.Name = "nameFilterText";
            this.nameFilterText.Size = new System.Drawing.Size(131, 20);
            this.nameFilterText.TabIndex = 3;
            this.nameFilterText.TextChanged += new System.EventHandler(this.nameFilterText_TextChanged);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(3, 119);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(38, 13);
            this.label4.TabIndex = 20;
            this.label4.Text = "Name:";
            // 
            // resetFiltersButton
            // 
            this.resetFiltersButton.Location = new System.Drawing.Point(15, 373);
            this.resetFiltersButton.Name = "resetFiltersButton";
            this.resetFiltersButton.Size = new System.Drawing.Size(114, 23);
            this.resetFiltersButton.TabIndex = 8;
            this.resetFiltersButton.Text = "&Reset";
            this.resetFiltersButton.UseVisualStyleBackColor = true;
            this.resetFiltersButton.Click += new System.EventHandler(this.resetFiltersButton_Click);
            // 
            // filtersGroup
            // 
            this.filtersGroup.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.filtersGroup.Controls.Add(this.filterScrollPanel);
            this.filtersGroup.Location = new System.Drawing.Point(12, 40);
            this.filtersGroup.Name = "filtersGroup";
            this.filtersGroup.Size = new System.Drawing.Size(151, 439);
            this.filtersGroup.TabIndex = 0;
            this.filtersGroup.TabStop = false;
            this.filtersGroup.Text = "Filters";
            // 
            // filterScrollPanel
            // 
            this.filterScrollPanel.AutoScroll = true;
            this.filterScrollPanel.Controls.Add(this.masterSerialFilterCombo);
            this.filterScrollPanel.Controls.Add(this.masterSerialFilterLabel);
            this.filterScrollPanel.Controls.Add(this.masterTypeFilterCombo);
            this.filterScrollPanel.Controls.Add(this.masterTypeFilterLabel);
            this.filterScrollPanel.Controls.Add(this.notesFilterText);
            this.filterScrollPanel.Controls.Add(this.notesFilterLabel);
            this.filterScrollPanel.Controls.Add(this.detectorTypeLabel);
            this.filterScrollPanel.Controls.Add(this.detectorTypeFilterCombo);
            this.filterScrollPanel.Controls.Add(this.modifiedDateFilter);
            this.filterScrollPanel.Controls.Add(this.nameFilterText);
            this.filterScrollPanel.Controls.Add(this.label4);
            this.filterScrollPanel.Controls.Add(this.resetFiltersButton);
            this.filterScrollPanel.Controls.Add(this.label3);
            this.filterScrollPanel.Controls.Add(this.serialFilterCombo);
            this.filterScrollPanel.Controls.Add(this.label2);
            this.filterScrollPanel.Controls.Add(this.dateFilterTo);
            this.filterScrollPanel.Controls.Add(this.label1);
            this.filterScrollPanel.Controls.Add(this.dateFilterFrom);
            this.filterScrollPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.filterScrollPanel.Location = new System.Drawing.Point(3, 16);
            this.filterScrollPanel.Name = "filterScrollPanel";
            this.filterScrollPanel.Size = new System.Drawing.Size(145, 420);
            this.filterScrollPanel.TabIndex = 0;
            // 
            // masterSerialFilterCombo
            // 
            this.masterSerialFilterCombo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.masterSerialFilterCombo.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Suggest;
            this.masterSerialFilterCombo.FormattingEnabled = true;
            this.masterSerialFilterCombo.Location = new System.Drawing.Point(6, 295);
            this.masterSerialFilterCombo.Name = "masterSerialFilterCombo";
            this.masterSerialFilterCombo.Size = new System.Drawing.Size(131, 21);
            this.masterSerialFilterCombo.Sorted = true;
            this.masterSerialFilterCombo.TabIndex = 28;
            this.masterSerialFilterCombo.TextChanged += new System.EventHandler(this.masterSerialFilterCombo_TextChanged);
            // 
            // masterSerialFilterLabel
            // 
            this.masterSerialFilterLabel.AutoSize = true;
            this.masterSerialFilterLabel.Location = new System.Drawing.Point(3, 279);
            this.masterSerialFilterLabel.Name = "masterSerialFilterLabel";
            this.masterSerialFilterLabel.Size = new System.Drawing.Size(110, 13);
            this.masterSerialFilterLabel.TabIndex = 27;
            this.masterSerialFilterLabel.Text = "Capture Device Serial";
            // 
            // masterTypeFilterCombo
            // 
            this.masterTypeFilterCombo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.masterTypeFilterCombo.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Suggest;
            this.masterTypeFilterCombo.FormattingEnabled = true;
            this.masterTypeFilterCombo.Location = new System.Drawing.Point(6, 255);
            this.masterTypeFilterCombo.Name = "masterTypeFilterCombo";
            this.masterTypeFilterCombo.Size = new System.Drawing.Size(131, 21);
            this.masterTypeFilterCombo.Sorted = true;
            this.masterTypeFilterCombo.TabIndex = 26;
            this.masterTypeFilterCombo.TextChanged += new System.EventHandler(this.masterTypeFilterCombo_TextChanged);
            // 
            // masterTypeFilterLabel
            // 
            this.masterTypeFilterLabel.AutoSize = true;
            this.masterTypeFilterLabel.Location = new System.Drawing.Point(3, 239);
            this.masterTypeFilterLabel.Name = "masterTypeFilterLabel";
            this.masterTypeFilterLabel.Size = new System.Drawing.Size(108, 13);
            this.masterTypeFilterLabel.TabIndex = 25;
            this.masterTypeFilterLabel.Text = "Capture Device Type";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(1, 159);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(80, 13);
            this.label3.TabIndex = 14;
            this.label3.Text = "Detector Serial:";
            // 
            // serialFilterCombo
            // 
            this.serialFilterCombo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.serialFilterCombo.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Suggest;
            this.serialFilterCombo.FormattingEnabled = true;
            this.serialFilterCombo.Location = new System.Drawing.Point(4, 175);
            this.serialFilterCombo.Name = "serialFilterCombo";
            this.serialFilterCombo.Size = new System.Drawing.Size(133, 21);
            this.serialFilterCombo.TabIndex = 4;
            this.serialFilterCombo.TextChanged += new System.EventHandler(this.serialFilterCombo_TextChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(3, 48);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(23, 13);
            this.label2.TabIndex = 12;
            this.label2.Text = "To:";
            // 
            // dateFilterTo
            // 
            this.dateFilterTo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dateFilterTo.Location = new System.Drawing.Point(6, 64);
            this.dateFilterTo.Name = "dateFilterTo";
            this.dateFilterTo.Size = new System.Drawing.Size(133, 20);
            this.dateFilterTo.TabIndex = 1;
            this.dateFilterTo.ValueChanged += new System.EventHandler(this.dateFilterTo_ValueChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(3, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(59, 13);
            this.label1.TabIndex = 10;
            this.label1.Text = "Date From:";
            // 
            // dateFilterFrom
            // 
            this.dateFilterFrom.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dateFilterFrom.Location = new System.Drawing.Point(6, 25);
            this.dateFilterFrom.Name = "dateFilterFrom";
            this.dateFilterFrom.Size = new System.Drawing.Size(133, 20);
            this.dateFilterFrom.TabIndex = 0;
            this.dateFilterFrom.ValueChanged += new System.EventHandler(this.dateFilterFrom_ValueChanged);
            // 
            // toolStrip
            // 
            this.toolStrip.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.toolStrip.AutoSize = false;
            this.toolStrip.Dock = System.Windows.Forms.DockStyle.None;
            this.toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.loadToolButton,
            this.toolStripSeparator1,
            this.editInformationToolButton,
            this.deleteToolButton,
            this.toolStripSeparator2,
            this.importToolButton,
            this.importFromDeviceToolButton,
            this.exportToolButton,
            this.toolStripSeparator3,
            this.settingsToolButton});
            this.toolStrip.Location = new System.Drawing.Point(169, 12);
            this.toolStrip.Name = "toolStrip";
            this.toolStrip.Size = new System.Drawing.Size(577, 25);
            this.toolStrip.TabIndex = 0;
            this.toolStrip.Text = "toolStrip1";
            // 
            // loadToolButton
            // 
            this.loadToolButton.Image = global::USBSpect.Properties.Resources.DocumentOpen;
            this.loadToolButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.loadToolButton.Name = "loadToolButton";
            this.loadToolButton.Size = new System.Drawing.Size(53, 22);
            this.loadToolButton.Text = "Load";
            this.loadToolButton.ToolTipText = "Load selected measurement(s)";
            this.loadToolButton.Click += new System.EventHandler(this.loadButton_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // editInformationToolButton
            // 
            this.editInformationToolButton.Image = global::USBSpect.Properties.Resources.EditDocument;
            this.editInformationToolButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.editInformationToolButton.Name = "editInformationToolButton";
            this.editInformationToolButton.Size = new System.Drawing.Size(113, 22);
            this.editInformationToolButton.Text = "Edit Information";
            this.editInformationToolButton.Click += new System.EventHandler(this.editInformationToolButton_Click);
            // 
            // deleteToolButton
            // 
            this.deleteToolButton.Image = global::USBSpect.Properties.Resources.Delete;
            this.deleteToolButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.deleteToolButton.Name = "deleteToolButton";
            this.deleteToolButton.Size = new System.Drawing.Size(60, 22);
            this.deleteToolButton.Text = "Delete";
            this.deleteToolButton.ToolTipText = "Delete selected measurement(s)";
            this.deleteToolButton.Click += new System.EventHandler(this.deleteToolButton_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
            // 
            // importToolButton
            // 
            this.importToolButton.Image = global::USBSpect.Properties.Resources.Import;
            this.importToolButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.importToolButton.Name = "importToolButton";
            this.importToolButton.Size = new System.Drawing.Size(63, 22);
            this.importToolButton.Text = "Import";
            this.importToolButton.ToolTipText = "Import measurements from file(s)";
            this.importToolButton.Click += new System.EventHandler(this.importFileButton_Click);
            // 
            // importFromDeviceToolButton
            // 
            this.importFromDeviceToolButton.Image = global::USBSpect.Properties.Resources.Import;
            this.importFromDeviceToolButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.importFromDeviceToolButton.Name = "importFromDeviceToolButton";
            this.importFromDeviceToolButton.Size = new System.Drawing.Size(132, 22);
            this.importFromDeviceToolButton.Text = "Import From Device";
            this.importFromDeviceToolButton.Click += new System.EventHandler(this.importFromDeviceToolButton_Click);
            // 
            // exportToolButton
            // 
            this.exportToolButton.Image = global::USBSpect.Properties.Resources.Export;
            this.exportToolButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.exportToolButton.Name = "exportToolButton";
            this.exportToolButton.Size = new System.Drawing.Size(60, 22);
            this.exportToolButton.Text = "Export";
            this.exportToolButton.ToolTipText = "Export selected measurements";
            this.exportToolButton.Click += new System.EventHandler(this.exportFileButton_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(6, 25);
            // 
            // settingsToolButton
            // 
            this.settingsToolButton.Image = global::USBSpect.Properties.Resources.Settings;
            this.settingsToolButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.settingsToolButton.Name = "settingsToolButton";
            this.settingsToolButton.Size = new System.Drawing.Size(69, 22);
            this.settingsToolButton.Text = "Settings";
            this.settingsToolButton.Click += new System.EventHandler(this.settingsToolButton_Click);
            // 
            // MeasurementLibrary
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(755, 556);
            this.Controls.Add(this.measurementGrid);
            this.Controls.Add(this.toolStrip);
            this.Controls.Add(this.filtersGroup);
            this.Name = "MeasurementLibrary";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Measurement Database";
            this.Load += new System.EventHandler(this.MeasurementLibrary_Load);
            ((System.ComponentModel.ISupportInitialize)(this.measurementGrid)).EndInit();
            this.filtersGroup.ResumeLayout(false);
            this.filterScrollPanel.ResumeLayout(false);
            this.filterScrollPanel.PerformLayout();
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TextBox notesFilterText;
        private System.Windows.Forms.DataGridView measurementGrid;
        private System.Windows.Forms.Label notesFilterLabel;
        private System.Windows.Forms.Label detectorTypeLabel;
        private System.Windows.Forms.ComboBox detectorTypeFilterCombo;
        private System.Windows.Forms.CheckBox modifiedDateFilter;
        private System.Windows.Forms.TextBox nameFilterText;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Button resetFiltersButton;
        private System.Windows.Forms.GroupBox filtersGroup;
        private System.Windows.Forms.Panel filterScrollPanel;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ComboBox serialFilterCombo;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.DateTimePicker dateFilterTo;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.DateTimePicker dateFilterFrom;
        private System.Windows.Forms.ToolStrip toolStrip;
        private System.Windows.Forms.ToolStripButton loadToolButton;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton deleteToolButton;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripButton importToolButton;
        private System.Windows.Forms.ToolStripButton exportToolButton;
        private System.Windows.Forms.ToolStripButton importFromDeviceToolButton;
        private System.Windows.Forms.ToolStripButton editInformationToolButton;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripButton settingsToolButton;
        private System.Windows.Forms.ComboBox masterSerialFilterCombo;
        private System.Windows.Forms.Label masterSerialFilterLabel;
        private System.Windows.Forms.ComboBox masterTypeFilterCombo;
        private System.Windows.Forms.Label masterTypeFilterLabel;
        private System.Windows.Forms.DataGridViewTextBoxColumn createdColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn nameColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn detectorSerialColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn detectorTypeColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn masterDeviceTypeColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn masterDeviceSerialColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn notesColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn locationColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn realTimeColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn liveTimeColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn acquisitionDateColumn;
    }
}
