namespace USBSpect
{
    partial class USBSpectrometer
    {
        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.timerUpdate1 = new System.Windows.Forms.Timer(this.components);
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabelStatus = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusText = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabelDevice = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripSelectedDevice = new System.Windows.Forms.ToolStripStatusLabel();
            this.emptySpringLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.repeatAcquisitionStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.updateStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.updateStatusProgress = new System.Windows.Forms.ToolStripProgressBar();
            this.mainTabView = new System.Windows.Forms.TabControl();
            this.spectraTabPage = new System.Windows.Forms.TabPage();
            this.monitorTabPage = new System.Windows.Forms.TabPage();
            this.panelSpectrumDisplay = new System.Windows.Forms.Panel();
            this.spectrumPlot1 = new global::USBSpect.SpectrumPlot();
            this.panelSpectrumData = new System.Windows.Forms.Panel();
            this.detectorInformationPanel = new USBSpect.Controls.DetectorInformationPanel();
            this.label1 = new System.Windows.Forms.Label();
            this.labelCountRate = new System.Windows.Forms.Label();
            this.countRateBar = new System.Windows.Forms.ProgressBar();
            this.label8 = new System.Windows.Forms.Label();
            this.labelRealTime = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.labelLiveTime = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.labelDeadTime = new System.Windows.Forms.Label();
            this.groupBoxScaleMaximums = new System.Windows.Forms.GroupBox();
            this.labelScaleVert = new System.Windows.Forms.Label();
            this.labelVerticalMaximum = new System.Windows.Forms.Label();
            this.labelScaleHorz = new System.Windows.Forms.Label();
            this.labelHorizontalRangeCh = new System.Windows.Forms.Label();
            this.labelHorizontalRangeKeV = new System.Windows.Forms.Label();
            this.labelHorizontalLowCh = new System.Windows.Forms.Label();
            this.labelHorizontalLowKeV = new System.Windows.Forms.Label();
            this.labelHorizontalHighCh = new System.Windows.Forms.Label();
            this.labelHorizontalHighKeV = new System.Windows.Forms.Label();
            this.roiInformationPanel = new USBSpect.Controls.ROIInformationPanel();
            this.cursorDataPanel = new USBSpect.Controls.CursorDataPanel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.spectraOptionsToolStrip = new System.Windows.Forms.ToolStrip();
            this.showHideAllSpectraToolButton = new System.Windows.Forms.ToolStripButton();
            this.enableAllDetectorsToolButton = new System.Windows.Forms.ToolStripButton();
            this.closeAllFilesToolButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton2 = new System.Windows.Forms.ToolStripButton();
            this.flowLayoutPanelThumbnails = new USBSpect.Controls.ThumbnailsFlowLayoutPanel();
            this.rateMonitorControl = new USBSpect.Controls.RateMonitorControl();
            this.contextMenuSpectrumPlot1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.contextMenuStripPeak = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuItemEditPeakText = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemShowText = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemHideText = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemShowRoi = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemHideRoi = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemClearROIAdjustments = new System.Windows.Forms.ToolStripMenuItem();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.openFileDialogAnalysisConfig = new System.Windows.Forms.OpenFileDialog();
            this.saveFileDialogAnalysisConfig = new System.Windows.Forms.SaveFileDialog();
            this.ribbonBar = new C1.Win.C1Ribbon.C1Ribbon();
            this.ribbonAppMenu = new C1.Win.C1Ribbon.RibbonApplicationMenu();
            this.ribbonQat = new C1.Win.C1Ribbon.RibbonQat();
            this.ribbonConfigToolBar1 = new C1.Win.C1Ribbon.RibbonConfigToolBar();
            this.ribbonTopToolBar1 = new C1.Win.C1Ribbon.RibbonTopToolBar();
            this.ribbonBottomToolBar1 = new C1.Win.C1Ribbon.RibbonBottomToolBar();
            this.acquisitionRibbonTab = new C1.Win.C1Ribbon.RibbonTab();
            this.acquisitionTabPanel = new C1.Win.C1Ribbon.RibbonGroup();
            this.timeLimitsTabPanel = new C1.Win.C1Ribbon.RibbonGroup();
            this.autoRepeatsTabPanel = new C1.Win.C1Ribbon.RibbonGroup();
            this.setupRibbonTab = new C1.Win.C1Ribbon.RibbonTab();
            this.activeDeviceTabPanel = new C1.Win.C1Ribbon.RibbonGroup();
            this.measurementTabPanel = new C1.Win.C1Ribbon.RibbonGroup();
            this.ribbonGroup1 = new C1.Win.C1Ribbon.RibbonGroup();
            this.ribbonGroup2 = new C1.Win.C1Ribbon.RibbonGroup();
            this.graphRibbonTab = new C1.Win.C1Ribbon.RibbonTab();
            this.xAxisTabPanel = new C1.Win.C1Ribbon.RibbonGroup();
            this.yAxisTabPanel = new C1.Win.C1Ribbon.RibbonGroup();
            this.displayModeTabPanel = new C1.Win.C1Ribbon.RibbonGroup();
            this.zoomTabPanel = new C1.Win.C1Ribbon.RibbonGroup();
            this.roiTabPanel = new C1.Win.C1Ribbon.RibbonGroup();
            this.aggregateTabPanel = new C1.Win.C1Ribbon.RibbonGroup();
            this.analysisRibbonTab = new C1.Win.C1Ribbon.RibbonTab();
            this.peakAnalysisTabPanel = new C1.Win.C1Ribbon.RibbonGroup();
            this.activityAnalysisTabPanel = new C1.Win.C1Ribbon.RibbonGroup();
            this.analysisDisplayModeTabPanel = new C1.Win.C1Ribbon.RibbonGroup();
            this.nuclidesPanel = new C1.Win.C1Ribbon.RibbonGroup();
            this.setupActivityAnalysisTabPanel = new C1.Win.C1Ribbon.RibbonGroup();
            this.reportsRibbonTab = new C1.Win.C1Ribbon.RibbonTab();
            this.generalReportTabPanel = new C1.Win.C1Ribbon.RibbonGroup();
            this.midaReportTabPanel = new C1.Win.C1Ribbon.RibbonGroup();
            this.monitorRibbonTab = new C1.Win.C1Ribbon.RibbonTab();
            this.monitorsTabGroup = new C1.Win.C1Ribbon.RibbonGroup();
            this.Display = new C1.Win.C1Ribbon.RibbonGroup();
            this.deviceConfigurationRibbonTab = new C1.Win.C1Ribbon.RibbonTab();
            this.deviceConfigurationTabPage = new C1.Win.C1Ribbon.RibbonGroup();
            this.helpRibbonTab = new C1.Win.C1Ribbon.RibbonTab();
            this.documentsTabPanel = new C1.Win.C1Ribbon.RibbonGroup();
            this.maintananceTabPanel = new C1.Win.C1Ribbon.RibbonGroup();
            this.openFileFileItem = new C1.Win.C1Ribbon.RibbonButton();
            this.saveMeasurementFileItem = new C1.Win.C1Ribbon.RibbonButton();
            this.saveMeasurementAsFileItem = new C1.Win.C1Ribbon.RibbonButton();
            this.measurementDBFileItem = new C1.Win.C1Ribbon.RibbonButton();
            this.printSettingsFileItem = new C1.Win.C1Ribbon.RibbonButton();
            this.printPreviewFileItem = new C1.Win.C1Ribbon.RibbonButton();
            this.printFileItem = new C1.Win.C1Ribbon.RibbonButton();
            this.printMenuFileItem = new C1.Win.C1Ribbon.RibbonMenu();
            this.ribbonSeparator2 = new C1.Win.C1Ribbon.RibbonSeparator();
            this.scriptFileItem = new C1.Win.C1Ribbon.RibbonToggleButton();
            this.ribbonSeparator3 = new C1.Win.C1Ribbon.RibbonSeparator();
            this.backupDatabaseFileItem = new C1.Win.C1Ribbon.RibbonButton();
            this.restoreDatabaseFileItem = new C1.Win.C1Ribbon.RibbonButton();
            this.managedDetectorsFileItem = new C1.Win.C1Ribbon.RibbonButton();
            this.dbFileItem = new C1.Win.C1Ribbon.RibbonMenu();
            this.ribbonSeparator4 = new C1.Win.C1Ribbon.RibbonSeparator();
            this.preferencesFileItem = new C1.Win.C1Ribbon.RibbonButton();
            this.ribbonSeparator5 = new C1.Win.C1Ribbon.RibbonSeparator();
            this.exitFileItem = new C1.Win.C1Ribbon.RibbonButton();
            this.acquireButton = new C1.Win.C1Ribbon.RibbonButton();
            this.clearAllButton = new C1.Win.C1Ribbon.RibbonButton();
            this.liveTimeNumeric = new C1.Win.C1Ribbon.RibbonNumericBox();
            this.realTimeNumeric = new C1.Win.C1Ribbon.RibbonNumericBox();
            this.repeatsNumeric = new C1.Win.C1Ribbon.RibbonNumericBox();
            this.repeatsPrefixText = new C1.Win.C1Ribbon.RibbonTextBox();
            this.clearRepeatsCheck = new C1.Win.C1Ribbon.RibbonCheckBox();
            this.activeGammaDropdown = new C1.Win.C1Ribbon.RibbonComboBox();
            this.activeNeutronDropdown = new C1.Win.C1Ribbon.RibbonComboBox();
            this.activeDoseDropdown = new C1.Win.C1Ribbon.RibbonComboBox();
            this.deviceSettingsButton = new C1.Win.C1Ribbon.RibbonToggleButton();
            this.measurementInformationButton = new C1.Win.C1Ribbon.RibbonButton();
            this.energyCalibrationButton = new C1.Win.C1Ribbon.RibbonButton();
            this.autoCalibrateButton = new C1.Win.C1Ribbon.RibbonButton();
            this.blankLabel1 = new C1.Win.C1Ribbon.RibbonLabel();
            this.blankLabel2 = new C1.Win.C1Ribbon.RibbonLabel();
            this.testButton = new C1.Win.C1Ribbon.RibbonButton();
            this.xAxisIntervalDropdown = new C1.Win.C1Ribbon.RibbonComboBox();
            this.xAxisRangeNumeric = new C1.Win.C1Ribbon.RibbonNumericBox();
            this.labelChannelsValue = new C1.Win.C1Ribbon.RibbonLabel();
            this.verticalScaleDropdown = new C1.Win.C1Ribbon.RibbonComboBox();
            this.axisTypeLinearButton = new C1.Win.C1Ribbon.RibbonButton();
            this.axisTypeLogButton = new C1.Win.C1Ribbon.RibbonButton();
            this.axisTypeDropdown = new C1.Win.C1Ribbon.RibbonComboBox();
            this.energyOptionButton = new C1.Win.C1Ribbon.RibbonToggleButton();
            this.zoomInButton = new C1.Win.C1Ribbon.RibbonButton();
            this.zoomOutButton = new C1.Win.C1Ribbon.RibbonButton();
            this.zoomResetButton = new C1.Win.C1Ribbon.RibbonButton();
            this.roiStartButton = new C1.Win.C1Ribbon.RibbonButton();
            this.roiEndButton = new C1.Win.C1Ribbon.RibbonButton();
            this.roiClearButton = new C1.Win.C1Ribbon.RibbonButton();
            this.roiShowHideButton = new C1.Win.C1Ribbon.RibbonToggleButton();
            this.roiSubtractBackgroundButton = new C1.Win.C1Ribbon.RibbonToggleButton();
            this.roiFitGaussianButton = new C1.Win.C1Ribbon.RibbonButton();
            this.roiBlankLabel = new C1.Win.C1Ribbon.RibbonLabel();
            this.createAggregateButton = new C1.Win.C1Ribbon.RibbonButton();
            this.peakAnalysisNuclidesButton = new C1.Win.C1Ribbon.RibbonToggleButton();
            this.peakAnalysisOptionsButton = new C1.Win.C1Ribbon.RibbonToggleButton();
            this.peakAnalysisResultsButton = new C1.Win.C1Ribbon.RibbonToggleButton();
            this.peakAnalysisOrganiseFavouritesButton = new C1.Win.C1Ribbon.RibbonButton();
            this.ribbonSeparator6 = new C1.Win.C1Ribbon.RibbonSeparator();
            this.peakAnalysisFavouritesSaveAsFavouriteButton = new C1.Win.C1Ribbon.RibbonButton();
            this.peakAnalysisFavouritesDropDown = new C1.Win.C1Ribbon.RibbonMenu();
            this.showPeakROIButton = new C1.Win.C1Ribbon.RibbonToggleButton();
            this.showPeakCommentsButton = new C1.Win.C1Ribbon.RibbonToggleButton();
            this.activityAnalysisNuclidesButton = new C1.Win.C1Ribbon.RibbonToggleButton();
            this.activityAnalysisOptionsButton = new C1.Win.C1Ribbon.RibbonToggleButton();
            this.activityAnalysisResultsButton = new C1.Win.C1Ribbon.RibbonToggleButton();
            this.ribbonSeparator61 = new C1.Win.C1Ribbon.RibbonSeparator();
            this.activityAnalysisOrganiseFavouritesButton = new C1.Win.C1Ribbon.RibbonButton();
            this.activityAnalysisFavouritesSaveAsFavouriteButton = new C1.Win.C1Ribbon.RibbonButton();
            this.activityAnalysisFavouritesDropDown = new C1.Win.C1Ribbon.RibbonMenu();
            this.activityAnalysisSpacer1 = new C1.Win.C1Ribbon.RibbonLabel();
            this.activityAnalysisSpacer2 = new C1.Win.C1Ribbon.RibbonLabel();
            this.analysisEnergyOptionButton = new C1.Win.C1Ribbon.RibbonToggleButton();
            this.analysisNuclideDBButton = new C1.Win.C1Ribbon.RibbonToggleButton();
            this.radionuclideEfficiencyValueButton = new C1.Win.C1Ribbon.RibbonButton();
            this.generateStandardReportButton = new C1.Win.C1Ribbon.RibbonButton();
            this.midaReportSettingsButton = new C1.Win.C1Ribbon.RibbonButton();
            this.midaGenerateReportButton = new C1.Win.C1Ribbon.RibbonButton();
            this.createMonitorButton = new C1.Win.C1Ribbon.RibbonButton();
            this.rateMonitorIntervalDropdown = new C1.Win.C1Ribbon.RibbonComboBox();
            this.sigmaConfigurationButton = new C1.Win.C1Ribbon.RibbonButton();
            this.lcsConfigurationButton = new C1.Win.C1Ribbon.RibbonButton();
            this.cpgConfigurationButton = new C1.Win.C1Ribbon.RibbonButton();
            this.helpDocumentButton = new C1.Win.C1Ribbon.RibbonButton();
            this.aboutButton = new C1.Win.C1Ribbon.RibbonButton();
            this.enterNewLicenceButton = new C1.Win.C1Ribbon.RibbonButton();
            this.checkForUpdatesButton = new C1.Win.C1Ribbon.RibbonButton();
            this.statusStrip1.SuspendLayout();
            this.mainTabView.SuspendLayout();
            this.spectraTabPage.SuspendLayout();
            this.monitorTabPage.SuspendLayout();
            this.panelSpectrumDisplay.SuspendLayout();
            this.panelSpectrumData.SuspendLayout();
            this.groupBoxScaleMaximums.SuspendLayout();
            this.panel2.SuspendLayout();
            this.spectraOptionsToolStrip.SuspendLayout();
            this.contextMenuStripPeak.SuspendLayout();
            this.SuspendLayout();
            // 
            // ribbonBar
            // 
            this.ribbonBar.ApplicationMenuHolder = this.ribbonAppMenu;
            this.ribbonBar.BottomToolBarHolder = this.ribbonBottomToolBar1;
            this.ribbonBar.ConfigToolBarHolder = this.ribbonConfigToolBar1;
            this.ribbonBar.Location = new System.Drawing.Point(0, 0);
            this.ribbonBar.Name = "ribbonBar";
            this.ribbonBar.QatHolder = this.ribbonQat;
            this.ribbonBar.Tabs.Add(this.acquisitionRibbonTab);
            this.ribbonBar.Tabs.Add(this.setupRibbonTab);
            this.ribbonBar.Tabs.Add(this.graphRibbonTab);
            this.ribbonBar.Tabs.Add(this.analysisRibbonTab);
            this.ribbonBar.Tabs.Add(this.reportsRibbonTab);
            this.ribbonBar.Tabs.Add(this.monitorRibbonTab);
            this.ribbonBar.Tabs.Add(this.deviceConfigurationRibbonTab);
            this.ribbonBar.Tabs.Add(this.helpRibbonTab);
            this.ribbonBar.TopToolBarHolder = this.ribbonTopToolBar1;
            // 
            // ribbonAppMenu
            // 
            this.ribbonAppMenu.LeftPaneItems.Add(this.openFileFileItem);
            this.ribbonAppMenu.LeftPaneItems.Add(this.saveMeasurementFileItem);
            this.ribbonAppMenu.LeftPaneItems.Add(this.saveMeasurementAsFileItem);
            this.ribbonAppMenu.LeftPaneItems.Add(this.measurementDBFileItem);
            this.ribbonAppMenu.LeftPaneItems.Add(this.printMenuFileItem);
            this.ribbonAppMenu.LeftPaneItems.Add(this.ribbonSeparator2);
            this.ribbonAppMenu.LeftPaneItems.Add(this.scriptFileItem);
            this.ribbonAppMenu.LeftPaneItems.Add(this.ribbonSeparator3);
            this.ribbonAppMenu.LeftPaneItems.Add(this.dbFileItem);
            this.ribbonAppMenu.LeftPaneItems.Add(this.ribbonSeparator4);
            this.ribbonAppMenu.LeftPaneItems.Add(this.preferencesFileItem);
            this.ribbonAppMenu.LeftPaneItems.Add(this.ribbonSeparator5);
            this.ribbonAppMenu.LeftPaneItems.Add(this.exitFileItem);
            this.ribbonAppMenu.Text = "File";
            // 
            // openFileFileItem
            // 
            this.openFileFileItem.LargeImage = global::USBSpect.Properties.Resources.DocumentOpen;
            this.openFileFileItem.Name = "openFileFileItem";
            this.openFileFileItem.SmallImage = global::USBSpect.Properties.Resources.DocumentOpen;
            this.openFileFileItem.Text = "Open File...";
            this.openFileFileItem.ToolTip = "Open a spectrum or measurement file";
            this.openFileFileItem.Click += new System.EventHandler(this.openFileFileItem_Click);
            // 
            // saveMeasurementFileItem
            // 
            this.saveMeasurementFileItem.LargeImage = global::USBSpect.Properties.Resources.Save;
            this.saveMeasurementFileItem.Name = "saveMeasurementFileItem";
            this.saveMeasurementFileItem.SmallImage = global::USBSpect.Properties.Resources.Save;
            this.saveMeasurementFileItem.Text = "Save";
            this.saveMeasurementFileItem.ToolTip = "Save the active measurement to the database (F3)";
            this.saveMeasurementFileItem.Click += new System.EventHandler(this.saveMeasurementFileItem_Click);
            // 
            // saveMeasurementAsFileItem
            // 
            this.saveMeasurementAsFileItem.LargeImage = global::USBSpect.Properties.Resources.Save;
            this.saveMeasurementAsFileItem.Name = "saveMeasurementAsFileItem";
            this.saveMeasurementAsFileItem.SmallImage = global::USBSpect.Properties.Resources.Save;
            this.saveMeasurementAsFileItem.Text = "Save As...";
            this.saveMeasurementAsFileItem.ToolTip = "Save the active measurement to the database under a new name";
            this.saveMeasurementAsFileItem.Click += new System.EventHandler(this.saveMeasurementAsFileItem_Click);
            // 
            // measurementDBFileItem
            // 
            this.measurementDBFileItem.LargeImage = global::USBSpect.Properties.Resources.database;
            this.measurementDBFileItem.Name = "measurementDBFileItem";
            this.measurementDBFileItem.SmallImage = global::USBSpect.Properties.Resources.database;
            this.measurementDBFileItem.Text = "Measurement Database";
            this.measurementDBFileItem.ToolTip = "Open the measurement database";
            this.measurementDBFileItem.Click += new System.EventHandler(this.measurementDBFileItem_Click);
            // 
            // printMenuFileItem
            // 
            this.printMenuFileItem.Items.Add(this.printSettingsFileItem);
            this.printMenuFileItem.Items.Add(this.printPreviewFileItem);
            this.printMenuFileItem.Items.Add(this.printFileItem);
            this.printMenuFileItem.Name = "printMenuFileItem";
            this.printMenuFileItem.Text = "Print";
            this.printMenuFileItem.ToolTip = "Print the spectrum plot";
            // 
            // printSettingsFileItem
            // 
            this.printSettingsFileItem.Name = "printSettingsFileItem";
            this.printSettingsFileItem.Text = "Page Setup...";
            this.printSettingsFileItem.ToolTip = "Choose the printer and page settings";
            this.printSettingsFileItem.Click += new System.EventHandler(this.printSettingsFileItem_Click);
            // 
            // printPreviewFileItem
            // 
            this.printPreviewFileItem.Name = "printPreviewFileItem";
            this.printPreviewFileItem.Text = "Print Preview...";
            this.printPreviewFileItem.ToolTip = "Preview the printed spectrum plot";
            this.printPreviewFileItem.Click += new System.EventHandler(this.printPreviewFileItem_Click);
            // 
            // printFileItem
            // 
            this.printFileItem.Name = "printFileItem";
            this.printFileItem.Text = "Print...";
            this.printFileItem.ToolTip = "Print the spectrum plot";
            this.printFileItem.Click += new System.EventHandler(this.printFileItem_Click);
            // 
            // ribbonSeparator2
            // 
            this.ribbonSeparator2.Name = "ribbonSeparator2";
            // 
            // scriptFileItem
            // 
            this.scriptFileItem.Name = "scriptFileItem";
            this.scriptFileItem.Text = "Script";
            this.scriptFileItem.ToolTip = "Show or hide the script window";
            this.scriptFileItem.Click += new System.EventHandler(this.scriptFileItem_Click);
            // 
            // ribbonSeparator3
            // 
            this.ribbonSeparator3.Name = "ribbonSeparator3";
            // 
            // dbFileItem
            // 
            this.dbFileItem.Items.Add(this.backupDatabaseFileItem);
            this.dbFileItem.Items.Add(this.restoreDatabaseFileItem);
            this.dbFileItem.Items.Add(this.managedDetectorsFileItem);
            this.dbFileItem.LargeImage = global::USBSpect.Properties.Resources.database;
            this.dbFileItem.Name = "dbFileItem";
            this.dbFileItem.SmallImage = global::USBSpect.Properties.Resources.database;
            this.dbFileItem.Text = "Database";
            this.dbFileItem.ToolTip = "Database maintenance";
            // 
            // backupDatabaseFileItem
            // 
            this.backupDatabaseFileItem.Name = "backupDatabaseFileItem";
            this.backupDatabaseFileItem.Text = "Backup Database...";
            this.backupDatabaseFileItem.ToolTip = "How to back up the measurement database";
            this.backupDatabaseFileItem.Click += new System.EventHandler(this.backupDatabaseButton_Click);
            // 
            // restoreDatabaseFileItem
            // 
            this.restoreDatabaseFileItem.Name = "restoreDatabaseFileItem";
            this.restoreDatabaseFileItem.Text = "Restore Database...";
            this.restoreDatabaseFileItem.ToolTip = "How to restore the measurement database";
            this.restoreDatabaseFileItem.Click += new System.EventHandler(this.restoreDatabaseButton_Click);
            // 
            // managedDetectorsFileItem
            // 
            this.managedDetectorsFileItem.Name = "managedDetectorsFileItem";
            this.managedDetectorsFileItem.Text = "Manage Detectors...";
            this.managedDetectorsFileItem.ToolTip = "List, add, edit and delete detectors";
            this.managedDetectorsFileItem.Click += new System.EventHandler(this.manageDetectorsButton_Click);
            // 
            // ribbonSeparator4
            // 
            this.ribbonSeparator4.Name = "ribbonSeparator4";
            // 
            // preferencesFileItem
            // 
            this.preferencesFileItem.LargeImage = global::USBSpect.Properties.Resources.Settings;
            this.preferencesFileItem.Name = "preferencesFileItem";
            this.preferencesFileItem.SmallImage = global::USBSpect.Properties.Resources.Settings;
            this.preferencesFileItem.Text = "Preferences...";
            this.preferencesFileItem.ToolTip = "Program preferences";
            this.preferencesFileItem.Click += new System.EventHandler(this.preferencesFileItem_Click);
            // 
            // ribbonSeparator5
            // 
            this.ribbonSeparator5.Name = "ribbonSeparator5";
            // 
            // exitFileItem
            // 
            this.exitFileItem.LargeImage = global::USBSpect.Properties.Resources.Cancel;
            this.exitFileItem.Name = "exitFileItem";
            this.exitFileItem.SmallImage = global::USBSpect.Properties.Resources.Cancel;
            this.exitFileItem.Text = "Exit";
            this.exitFileItem.ToolTip = "Exit the program";
            this.exitFileItem.Click += new System.EventHandler(this.exitFileItem_Click);
            // 
            // acquisitionRibbonTab
            // 
            this.acquisitionRibbonTab.Groups.Add(this.acquisitionTabPanel);
            this.acquisitionRibbonTab.Groups.Add(this.timeLimitsTabPanel);
            this.acquisitionRibbonTab.Groups.Add(this.autoRepeatsTabPanel);
            this.acquisitionRibbonTab.Name = "acquisitionRibbonTab";
            this.acquisitionRibbonTab.Text = "Acquisition";
            // 
            // acquisitionTabPanel
            // 
            this.acquisitionTabPanel.Items.Add(this.acquireButton);
            this.acquisitionTabPanel.Items.Add(this.clearAllButton);
            this.acquisitionTabPanel.Name = "acquisitionTabPanel";
            this.acquisitionTabPanel.Text = "Acquisition";
            // 
            // acquireButton
            // 
            this.acquireButton.LargeImage = global::USBSpect.Properties.Resources.AcquisitionStart32;
            this.acquireButton.Name = "acquireButton";
            this.acquireButton.SmallImage = global::USBSpect.Properties.Resources.AcquisitionStart;
            this.acquireButton.Text = "Acquire";
            this.acquireButton.ToolTip = "Start acquisition (F1)";
            this.acquireButton.Click += new System.EventHandler(this.buttonAcquire_Click);
            // 
            // clearAllButton
            // 
            this.clearAllButton.LargeImage = global::USBSpect.Properties.Resources.Clear32;
            this.clearAllButton.Name = "clearAllButton";
            this.clearAllButton.SmallImage = global::USBSpect.Properties.Resources.Clear;
            this.clearAllButton.Text = "Clear";
            this.clearAllButton.ToolTip = "Clear the measurements of the enabled detectors (F2)";
            this.clearAllButton.Click += new System.EventHandler(this.clearAllButton_Click);
            // 
            // timeLimitsTabPanel
            // 
            this.timeLimitsTabPanel.Items.Add(this.liveTimeNumeric);
            this.timeLimitsTabPanel.Items.Add(this.realTimeNumeric);
            this.timeLimitsTabPanel.Name = "timeLimitsTabPanel";
            this.timeLimitsTabPanel.Text = "Time Limits";
            // 
            // liveTimeNumeric
            // 
            this.liveTimeNumeric.Maximum = new decimal(new int[] { 999999, 0, 0, 0 });
            this.liveTimeNumeric.Name = "liveTimeNumeric";
            this.liveTimeNumeric.Text = "Live time (s)";
            this.liveTimeNumeric.ToolTip = "Live time limit in seconds (0: no limit)";
            // 
            // realTimeNumeric
            // 
            this.realTimeNumeric.Maximum = new decimal(new int[] { 999999, 0, 0, 0 });
            this.realTimeNumeric.Name = "realTimeNumeric";
            this.realTimeNumeric.Text = "Real time (s)";
            this.realTimeNumeric.ToolTip = "Real time limit in seconds (0: no limit)";
            // 
            // autoRepeatsTabPanel
            // 
            this.autoRepeatsTabPanel.Items.Add(this.repeatsNumeric);
            this.autoRepeatsTabPanel.Items.Add(this.repeatsPrefixText);
            this.autoRepeatsTabPanel.Items.Add(this.clearRepeatsCheck);
            this.autoRepeatsTabPanel.Name = "autoRepeatsTabPanel";
            this.autoRepeatsTabPanel.Text = "Auto Repeats";
            // 
            // repeatsNumeric
            // 
            this.repeatsNumeric.Maximum = new decimal(new int[] { 9999, 0, 0, 0 });
            this.repeatsNumeric.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.repeatsNumeric.Name = "repeatsNumeric";
            this.repeatsNumeric.Text = "Repeats";
            this.repeatsNumeric.ToolTip = "Number of acquisitions to make one after the other";
            this.repeatsNumeric.Value = new decimal(new int[] { 1, 0, 0, 0 });
            this.repeatsNumeric.ValueChanged += new System.EventHandler(this.repeatsNumeric_ValueChanged);
            // 
            // repeatsPrefixText
            // 
            this.repeatsPrefixText.Enabled = false;
            this.repeatsPrefixText.Name = "repeatsPrefixText";
            this.repeatsPrefixText.Text = "";
            this.repeatsPrefixText.ToolTip = "Name prefix of the saved repeat measurements";
            // 
            // clearRepeatsCheck
            // 
            this.clearRepeatsCheck.Enabled = false;
            this.clearRepeatsCheck.Name = "clearRepeatsCheck";
            this.clearRepeatsCheck.Text = "Clear first";
            this.clearRepeatsCheck.ToolTip = "Clear the measurements before the first repeat";
            // 
            // setupRibbonTab
            // 
            this.setupRibbonTab.Groups.Add(this.activeDeviceTabPanel);
            this.setupRibbonTab.Groups.Add(this.measurementTabPanel);
            this.setupRibbonTab.Groups.Add(this.ribbonGroup1);
            this.setupRibbonTab.Groups.Add(this.ribbonGroup2);
            this.setupRibbonTab.Name = "setupRibbonTab";
            this.setupRibbonTab.Text = "Setup";
            // 
            // activeDeviceTabPanel
            // 
            this.activeDeviceTabPanel.Items.Add(this.activeGammaDropdown);
            this.activeDeviceTabPanel.Items.Add(this.activeNeutronDropdown);
            this.activeDeviceTabPanel.Items.Add(this.activeDoseDropdown);
            this.activeDeviceTabPanel.Name = "activeDeviceTabPanel";
            this.activeDeviceTabPanel.Text = "Active Device";
            // 
            // activeGammaDropdown
            // 
            this.activeGammaDropdown.Name = "activeGammaDropdown";
            this.activeGammaDropdown.Text = "No attached devices";
            this.activeGammaDropdown.ToolTip = "Gamma detector shown on the plot";
            this.activeGammaDropdown.SelectedIndexChanged += new System.EventHandler(this.activeGammaDropdown_SelectedIndexChanged);
            // 
            // activeNeutronDropdown
            // 
            this.activeNeutronDropdown.Name = "activeNeutronDropdown";
            this.activeNeutronDropdown.Text = "No attached devices";
            this.activeNeutronDropdown.ToolTip = "Neutron detector shown";
            this.activeNeutronDropdown.SelectedIndexChanged += new System.EventHandler(this.activeNeutronDropdown_SelectedIndexChanged);
            // 
            // activeDoseDropdown
            // 
            this.activeDoseDropdown.Name = "activeDoseDropdown";
            this.activeDoseDropdown.Text = "No attached devices";
            this.activeDoseDropdown.ToolTip = "Dose detector shown";
            this.activeDoseDropdown.SelectedIndexChanged += new System.EventHandler(this.activeDoseDropdown_SelectedIndexChanged);
            // 
            // measurementTabPanel
            // 
            this.measurementTabPanel.Items.Add(this.deviceSettingsButton);
            this.measurementTabPanel.Items.Add(this.measurementInformationButton);
            this.measurementTabPanel.Name = "measurementTabPanel";
            this.measurementTabPanel.Text = "Measurement";
            // 
            // deviceSettingsButton
            // 
            this.deviceSettingsButton.LargeImage = global::USBSpect.Properties.Resources.deviceSettings32;
            this.deviceSettingsButton.Name = "deviceSettingsButton";
            this.deviceSettingsButton.SmallImage = global::USBSpect.Properties.Resources.Settings;
            this.deviceSettingsButton.Text = "Detector Settings";
            this.deviceSettingsButton.ToolTip = "Show or hide the detector settings window";
            this.deviceSettingsButton.Click += new System.EventHandler(this.deviceSettingsButton_Click);
            // 
            // measurementInformationButton
            // 
            this.measurementInformationButton.LargeImage = global::USBSpect.Properties.Resources.EditDocument;
            this.measurementInformationButton.Name = "measurementInformationButton";
            this.measurementInformationButton.SmallImage = global::USBSpect.Properties.Resources.EditDocument;
            this.measurementInformationButton.Text = "Information";
            this.measurementInformationButton.ToolTip = "Measurement information";
            this.measurementInformationButton.Click += new System.EventHandler(this.measurementInformationButton_Click);
            // 
            // ribbonGroup1
            // 
            this.ribbonGroup1.Items.Add(this.energyCalibrationButton);
            this.ribbonGroup1.Items.Add(this.autoCalibrateButton);
            this.ribbonGroup1.Items.Add(this.blankLabel1);
            this.ribbonGroup1.Items.Add(this.blankLabel2);
            this.ribbonGroup1.Name = "ribbonGroup1";
            this.ribbonGroup1.Text = "Calibration";
            // 
            // energyCalibrationButton
            // 
            this.energyCalibrationButton.LargeImage = global::USBSpect.Properties.Resources.energyCalibration32;
            this.energyCalibrationButton.Name = "energyCalibrationButton";
            this.energyCalibrationButton.SmallImage = global::USBSpect.Properties.Resources.energyCalibration;
            this.energyCalibrationButton.Text = "Energy Calibration";
            this.energyCalibrationButton.ToolTip = "Energy calibration of the active measurement";
            this.energyCalibrationButton.Click += new System.EventHandler(this.energyCalibrationButton_Click);
            // 
            // autoCalibrateButton
            // 
            this.autoCalibrateButton.LargeImage = global::USBSpect.Properties.Resources.energyCalibration32;
            this.autoCalibrateButton.Name = "autoCalibrateButton";
            this.autoCalibrateButton.SmallImage = global::USBSpect.Properties.Resources.energyCalibration;
            this.autoCalibrateButton.Text = "Auto Calibrate";
            this.autoCalibrateButton.ToolTip = "Calibrate automatically";
            this.autoCalibrateButton.Visible = false;
            this.autoCalibrateButton.Click += new System.EventHandler(this.autoCalibrateButton_Click);
            // 
            // blankLabel1
            // 
            this.blankLabel1.Name = "blankLabel1";
            this.blankLabel1.Text = "";
            // 
            // blankLabel2
            // 
            this.blankLabel2.Name = "blankLabel2";
            this.blankLabel2.Text = "";
            // 
            // ribbonGroup2
            // 
            this.ribbonGroup2.Items.Add(this.testButton);
            this.ribbonGroup2.Name = "ribbonGroup2";
            this.ribbonGroup2.Text = "Developer";
            // 
            // testButton
            // 
            this.testButton.LargeImage = global::USBSpect.Properties.Resources.configuration32;
            this.testButton.Name = "testButton";
            this.testButton.SmallImage = global::USBSpect.Properties.Resources.Settings;
            this.testButton.Text = "Test Graph";
            this.testButton.ToolTip = "Open the test graph window";
            this.testButton.Click += new System.EventHandler(this.testButton_Click);
            // 
            // graphRibbonTab
            // 
            this.graphRibbonTab.Groups.Add(this.xAxisTabPanel);
            this.graphRibbonTab.Groups.Add(this.yAxisTabPanel);
            this.graphRibbonTab.Groups.Add(this.displayModeTabPanel);
            this.graphRibbonTab.Groups.Add(this.zoomTabPanel);
            this.graphRibbonTab.Groups.Add(this.roiTabPanel);
            this.graphRibbonTab.Groups.Add(this.aggregateTabPanel);
            this.graphRibbonTab.Name = "graphRibbonTab";
            this.graphRibbonTab.Text = "Graph";
            // 
            // xAxisTabPanel
            // 
            this.xAxisTabPanel.Items.Add(this.xAxisIntervalDropdown);
            this.xAxisTabPanel.Items.Add(this.xAxisRangeNumeric);
            this.xAxisTabPanel.Items.Add(this.labelChannelsValue);
            this.xAxisTabPanel.Name = "xAxisTabPanel";
            this.xAxisTabPanel.Text = "X Axis";
            // 
            // xAxisIntervalDropdown
            // 
            this.xAxisIntervalDropdown.Name = "xAxisIntervalDropdown";
            this.xAxisIntervalDropdown.Text = "";
            this.xAxisIntervalDropdown.ToolTip = "Energy per channel (keV)";
            this.xAxisIntervalDropdown.SelectedIndexChanged += new System.EventHandler(this.xAxisIntervalDropdown_SelectedIndexChanged);
            // 
            // xAxisRangeNumeric
            // 
            this.xAxisRangeNumeric.Maximum = new decimal(new int[] { 100000, 0, 0, 0 });
            this.xAxisRangeNumeric.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.xAxisRangeNumeric.Value = new decimal(new int[] { 3000, 0, 0, 0 });
            this.xAxisRangeNumeric.Name = "xAxisRangeNumeric";
            this.xAxisRangeNumeric.Text = "Full scale (keV)";
            this.xAxisRangeNumeric.ToolTip = "Energy full scale range (keV)";
            this.xAxisRangeNumeric.ValueChanged += new System.EventHandler(this.xAxisRangeNumeric_ValueChanged);
            // 
            // labelChannelsValue
            // 
            this.labelChannelsValue.Name = "labelChannelsValue";
            this.labelChannelsValue.Text = "";
            // 
            // yAxisTabPanel
            // 
            this.yAxisTabPanel.Items.Add(this.verticalScaleDropdown);
            this.yAxisTabPanel.Items.Add(this.axisTypeDropdown);
            this.yAxisTabPanel.Name = "yAxisTabPanel";
            this.yAxisTabPanel.Text = "Y Axis";
            // 
            // verticalScaleDropdown
            // 
            this.verticalScaleDropdown.Name = "verticalScaleDropdown";
            this.verticalScaleDropdown.Text = "";
            this.verticalScaleDropdown.ToolTip = "Vertical scale maximum (up/down arrows)";
            this.verticalScaleDropdown.SelectedIndexChanged += new System.EventHandler(this.verticalScaleDropdown_SelectedIndexChanged);
            this.verticalScaleDropdown.DropDownClosed += new System.EventHandler(this.verticalScaleDropdown_DropDownClosed);
            // 
            // axisTypeDropdown
            // 
            this.axisTypeDropdown.Items.Add(this.axisTypeLinearButton);
            this.axisTypeDropdown.Items.Add(this.axisTypeLogButton);
            this.axisTypeDropdown.Name = "axisTypeDropdown";
            this.axisTypeDropdown.Text = "";
            this.axisTypeDropdown.ToolTip = "Linear or logarithmic vertical axis";
            this.axisTypeDropdown.SelectedIndexChanged += new System.EventHandler(this.axisTypeDropdown_SelectedIndexChanged_1);
            // 
            // axisTypeLinearButton
            // 
            this.axisTypeLinearButton.Name = "axisTypeLinearButton";
            this.axisTypeLinearButton.Text = "Linear";
            // 
            // axisTypeLogButton
            // 
            this.axisTypeLogButton.Name = "axisTypeLogButton";
            this.axisTypeLogButton.Text = "Log";
            // 
            // displayModeTabPanel
            // 
            this.displayModeTabPanel.Items.Add(this.energyOptionButton);
            this.displayModeTabPanel.Name = "displayModeTabPanel";
            this.displayModeTabPanel.Text = "Display Mode";
            // 
            // energyOptionButton
            // 
            this.energyOptionButton.LargeImage = global::USBSpect.Properties.Resources.energy32;
            this.energyOptionButton.Name = "energyOptionButton";
            this.energyOptionButton.SmallImage = global::USBSpect.Properties.Resources.EnergyMode16;
            this.energyOptionButton.Text = "Energy";
            this.energyOptionButton.ToolTip = "Show the x axis in energy rather than channels";
            this.energyOptionButton.PressedChanged += new System.EventHandler(this.energyOptionButton_PressedChanged);
            // 
            // zoomTabPanel
            // 
            this.zoomTabPanel.Items.Add(this.zoomInButton);
            this.zoomTabPanel.Items.Add(this.zoomOutButton);
            this.zoomTabPanel.Items.Add(this.zoomResetButton);
            this.zoomTabPanel.Name = "zoomTabPanel";
            this.zoomTabPanel.Text = "Zoom";
            // 
            // zoomInButton
            // 
            this.zoomInButton.LargeImage = global::USBSpect.Properties.Resources.zoomIn32;
            this.zoomInButton.Name = "zoomInButton";
            this.zoomInButton.SmallImage = global::USBSpect.Properties.Resources.ZoomIn;
            this.zoomInButton.Text = "Zoom In";
            this.zoomInButton.ToolTip = "Zoom in (F4)";
            this.zoomInButton.Click += new System.EventHandler(this.zoomInButton_Click);
            // 
            // zoomOutButton
            // 
            this.zoomOutButton.LargeImage = global::USBSpect.Properties.Resources.zoomOut32;
            this.zoomOutButton.Name = "zoomOutButton";
            this.zoomOutButton.SmallImage = global::USBSpect.Properties.Resources.ZoomOut;
            this.zoomOutButton.Text = "Zoom Out";
            this.zoomOutButton.ToolTip = "Zoom out (F5)";
            this.zoomOutButton.Click += new System.EventHandler(this.zoomOutButton_Click);
            // 
            // zoomResetButton
            // 
            this.zoomResetButton.LargeImage = global::USBSpect.Properties.Resources.zoomOriginal32;
            this.zoomResetButton.Name = "zoomResetButton";
            this.zoomResetButton.SmallImage = global::USBSpect.Properties.Resources.ZoomOriginal;
            this.zoomResetButton.Text = "Full Scale";
            this.zoomResetButton.ToolTip = "Full scale (F6)";
            this.zoomResetButton.Click += new System.EventHandler(this.zoomResetButton_Click);
            // 
            // roiTabPanel
            // 
            this.roiTabPanel.Items.Add(this.roiStartButton);
            this.roiTabPanel.Items.Add(this.roiEndButton);
            this.roiTabPanel.Items.Add(this.roiClearButton);
            this.roiTabPanel.Items.Add(this.roiShowHideButton);
            this.roiTabPanel.Items.Add(this.roiSubtractBackgroundButton);
            this.roiTabPanel.Items.Add(this.roiFitGaussianButton);
            this.roiTabPanel.Items.Add(this.roiBlankLabel);
            this.roiTabPanel.Name = "roiTabPanel";
            this.roiTabPanel.Text = "ROI";
            // 
            // roiStartButton
            // 
            this.roiStartButton.LargeImage = global::USBSpect.Properties.Resources.ROIStart32;
            this.roiStartButton.Name = "roiStartButton";
            this.roiStartButton.SmallImage = global::USBSpect.Properties.Resources.ROIStart;
            this.roiStartButton.Text = "ROI Start";
            this.roiStartButton.ToolTip = "Start an ROI at the cursor (F8)";
            this.roiStartButton.Click += new System.EventHandler(this.roiStartOrEndButton_Click);
            // 
            // roiEndButton
            // 
            this.roiEndButton.LargeImage = global::USBSpect.Properties.Resources.ROIEnd32;
            this.roiEndButton.Name = "roiEndButton";
            this.roiEndButton.SmallImage = global::USBSpect.Properties.Resources.ROIStop;
            this.roiEndButton.Text = "ROI End";
            this.roiEndButton.ToolTip = "End the ROI at the cursor (F8)";
            this.roiEndButton.Click += new System.EventHandler(this.roiStartOrEndButton_Click);
            // 
            // roiClearButton
            // 
            this.roiClearButton.LargeImage = global::USBSpect.Properties.Resources.ROIClear32;
            this.roiClearButton.Name = "roiClearButton";
            this.roiClearButton.SmallImage = global::USBSpect.Properties.Resources.ROIClear;
            this.roiClearButton.Text = "Clear ROI";
            this.roiClearButton.ToolTip = "Clear the ROI at the cursor (F9)";
            this.roiClearButton.Click += new System.EventHandler(this.roiClearButton_Click);
            // 
            // roiShowHideButton
            // 
            this.roiShowHideButton.LargeImage = global::USBSpect.Properties.Resources.ROIShow32;
            this.roiShowHideButton.Name = "roiShowHideButton";
            this.roiShowHideButton.SmallImage = global::USBSpect.Properties.Resources.ROIShow;
            this.roiShowHideButton.Text = "Show ROIs";
            this.roiShowHideButton.ToolTip = "Show or hide the ROIs (F7)";
            this.roiShowHideButton.Click += new System.EventHandler(this.roiShowHideButton_Click);
            // 
            // roiSubtractBackgroundButton
            // 
            this.roiSubtractBackgroundButton.LargeImage = global::USBSpect.Properties.Resources.ROIHide32;
            this.roiSubtractBackgroundButton.Name = "roiSubtractBackgroundButton";
            this.roiSubtractBackgroundButton.SmallImage = global::USBSpect.Properties.Resources.ROIHide;
            this.roiSubtractBackgroundButton.Text = "Subtract Background";
            this.roiSubtractBackgroundButton.ToolTip = "Subtract the background under the ROIs";
            this.roiSubtractBackgroundButton.PressedChanged += new System.EventHandler(this.roiSubtractBackgroundButton_PressedChanged);
            // 
            // roiFitGaussianButton
            // 
            this.roiFitGaussianButton.LargeImage = global::USBSpect.Properties.Resources.ROIGaussian32;
            this.roiFitGaussianButton.Name = "roiFitGaussianButton";
            this.roiFitGaussianButton.SmallImage = global::USBSpect.Properties.Resources.ROIGaussian;
            this.roiFitGaussianButton.Text = "Gaussian Fit";
            this.roiFitGaussianButton.ToolTip = "Fit a Gaussian to the ROI at the cursor";
            this.roiFitGaussianButton.Click += new System.EventHandler(this.roiFitGaussianButton_Click);
            // 
            // roiBlankLabel
            // 
            this.roiBlankLabel.Name = "roiBlankLabel";
            this.roiBlankLabel.Text = "";
            // 
            // aggregateTabPanel
            // 
            this.aggregateTabPanel.Items.Add(this.createAggregateButton);
            this.aggregateTabPanel.Name = "aggregateTabPanel";
            this.aggregateTabPanel.Text = "Aggregate";
            // 
            // createAggregateButton
            // 
            this.createAggregateButton.LargeImage = global::USBSpect.Properties.Resources.Aggregate32;
            this.createAggregateButton.Name = "createAggregateButton";
            this.createAggregateButton.SmallImage = global::USBSpect.Properties.Resources.Aggregate;
            this.createAggregateButton.Text = "Create Aggregate";
            this.createAggregateButton.ToolTip = "Sum spectra into an aggregate spectrum";
            this.createAggregateButton.Click += new System.EventHandler(this.createAggregateButton_Click);
            // 
            // analysisRibbonTab
            // 
            this.analysisRibbonTab.Groups.Add(this.peakAnalysisTabPanel);
            this.analysisRibbonTab.Groups.Add(this.activityAnalysisTabPanel);
            this.analysisRibbonTab.Groups.Add(this.analysisDisplayModeTabPanel);
            this.analysisRibbonTab.Groups.Add(this.nuclidesPanel);
            this.analysisRibbonTab.Groups.Add(this.setupActivityAnalysisTabPanel);
            this.analysisRibbonTab.Name = "analysisRibbonTab";
            this.analysisRibbonTab.Text = "Analysis";
            // 
            // peakAnalysisTabPanel
            // 
            this.peakAnalysisTabPanel.Items.Add(this.peakAnalysisNuclidesButton);
            this.peakAnalysisTabPanel.Items.Add(this.peakAnalysisOptionsButton);
            this.peakAnalysisTabPanel.Items.Add(this.peakAnalysisResultsButton);
            this.peakAnalysisTabPanel.Items.Add(this.peakAnalysisFavouritesDropDown);
            this.peakAnalysisTabPanel.Items.Add(this.showPeakROIButton);
            this.peakAnalysisTabPanel.Items.Add(this.showPeakCommentsButton);
            this.peakAnalysisTabPanel.Name = "peakAnalysisTabPanel";
            this.peakAnalysisTabPanel.Text = "Peak Analysis";
            // 
            // peakAnalysisNuclidesButton
            // 
            this.peakAnalysisNuclidesButton.LargeImage = global::USBSpect.Properties.Resources.PeakAnalysisNuclides32;
            this.peakAnalysisNuclidesButton.Name = "peakAnalysisNuclidesButton";
            this.peakAnalysisNuclidesButton.SmallImage = global::USBSpect.Properties.Resources.PeakAnalysisNuclides;
            this.peakAnalysisNuclidesButton.Text = "Nuclides";
            this.peakAnalysisNuclidesButton.ToolTip = "Nuclides and energy lines of the peak analysis";
            this.peakAnalysisNuclidesButton.Click += new System.EventHandler(this.peakAnalysisNuclidesButton_Click);
            // 
            // peakAnalysisOptionsButton
            // 
            this.peakAnalysisOptionsButton.LargeImage = global::USBSpect.Properties.Resources.PeakAnalysisSettings32;
            this.peakAnalysisOptionsButton.Name = "peakAnalysisOptionsButton";
            this.peakAnalysisOptionsButton.SmallImage = global::USBSpect.Properties.Resources.PeakAnalysisSettings;
            this.peakAnalysisOptionsButton.Text = "Options";
            this.peakAnalysisOptionsButton.ToolTip = "Peak analysis options";
            this.peakAnalysisOptionsButton.Click += new System.EventHandler(this.peakAnalysisOptionsButton_Click);
            // 
            // peakAnalysisResultsButton
            // 
            this.peakAnalysisResultsButton.LargeImage = global::USBSpect.Properties.Resources.PeakAnalysisResults32;
            this.peakAnalysisResultsButton.Name = "peakAnalysisResultsButton";
            this.peakAnalysisResultsButton.SmallImage = global::USBSpect.Properties.Resources.PeakAnalysisResults;
            this.peakAnalysisResultsButton.Text = "Results";
            this.peakAnalysisResultsButton.ToolTip = "Peak analysis results";
            this.peakAnalysisResultsButton.Click += new System.EventHandler(this.peakAnalysisResultsButton_Click);
            // 
            // peakAnalysisFavouritesDropDown
            // 
            this.peakAnalysisFavouritesDropDown.Items.Add(this.peakAnalysisOrganiseFavouritesButton);
            this.peakAnalysisFavouritesDropDown.Items.Add(this.ribbonSeparator6);
            this.peakAnalysisFavouritesDropDown.Items.Add(this.peakAnalysisFavouritesSaveAsFavouriteButton);
            this.peakAnalysisFavouritesDropDown.LargeImage = global::USBSpect.Properties.Resources.Favourite;
            this.peakAnalysisFavouritesDropDown.Name = "peakAnalysisFavouritesDropDown";
            this.peakAnalysisFavouritesDropDown.SmallImage = global::USBSpect.Properties.Resources.Favourite;
            this.peakAnalysisFavouritesDropDown.Text = "Favourites";
            this.peakAnalysisFavouritesDropDown.ToolTip = "Apply a favourite peak analysis configuration";
            this.peakAnalysisFavouritesDropDown.DropDownOpening += new System.EventHandler(this.peakAnalysisFavouritesDropDown_DropDownOpening);
            // 
            // peakAnalysisOrganiseFavouritesButton
            // 
            this.peakAnalysisOrganiseFavouritesButton.Name = "peakAnalysisOrganiseFavouritesButton";
            this.peakAnalysisOrganiseFavouritesButton.SmallImage = global::USBSpect.Properties.Resources.Favourite;
            this.peakAnalysisOrganiseFavouritesButton.Text = "Organise Favourites...";
            this.peakAnalysisOrganiseFavouritesButton.ToolTip = "Rename or delete favourites";
            this.peakAnalysisOrganiseFavouritesButton.Click += new System.EventHandler(this.peakAnalysisOrganiseFavouritesButton_Click);
            // 
            // ribbonSeparator6
            // 
            this.ribbonSeparator6.Name = "ribbonSeparator6";
            // 
            // peakAnalysisFavouritesSaveAsFavouriteButton
            // 
            this.peakAnalysisFavouritesSaveAsFavouriteButton.Name = "peakAnalysisFavouritesSaveAsFavouriteButton";
            this.peakAnalysisFavouritesSaveAsFavouriteButton.SmallImage = global::USBSpect.Properties.Resources.FavouriteAdd;
            this.peakAnalysisFavouritesSaveAsFavouriteButton.Text = "Save As Favourite...";
            this.peakAnalysisFavouritesSaveAsFavouriteButton.ToolTip = "Save the configuration as a favourite";
            this.peakAnalysisFavouritesSaveAsFavouriteButton.Click += new System.EventHandler(this.peakAnalysisFavouritesSaveAsFavouriteButton_Click);
            // 
            // showPeakROIButton
            // 
            this.showPeakROIButton.LargeImage = global::USBSpect.Properties.Resources.ShowPeakROI;
            this.showPeakROIButton.Name = "showPeakROIButton";
            this.showPeakROIButton.SmallImage = global::USBSpect.Properties.Resources.ShowPeakROI;
            this.showPeakROIButton.Text = "Peak ROIs";
            this.showPeakROIButton.ToolTip = "Show the peak ROIs";
            this.showPeakROIButton.PressedChanged += new System.EventHandler(this.showPeakROIButton_PressedChanged);
            // 
            // showPeakCommentsButton
            // 
            this.showPeakCommentsButton.LargeImage = global::USBSpect.Properties.Resources.ShowPeakComments;
            this.showPeakCommentsButton.Name = "showPeakCommentsButton";
            this.showPeakCommentsButton.SmallImage = global::USBSpect.Properties.Resources.ShowPeakComments;
            this.showPeakCommentsButton.Text = "Peak Labels";
            this.showPeakCommentsButton.ToolTip = "Show the peak labels";
            this.showPeakCommentsButton.PressedChanged += new System.EventHandler(this.showPeakCommentsButton_PressedChanged);
            // 
            // activityAnalysisTabPanel
            // 
            this.activityAnalysisTabPanel.Items.Add(this.activityAnalysisNuclidesButton);
            this.activityAnalysisTabPanel.Items.Add(this.activityAnalysisOptionsButton);
            this.activityAnalysisTabPanel.Items.Add(this.activityAnalysisResultsButton);
            this.activityAnalysisTabPanel.Items.Add(this.activityAnalysisFavouritesDropDown);
            this.activityAnalysisTabPanel.Items.Add(this.activityAnalysisSpacer1);
            this.activityAnalysisTabPanel.Items.Add(this.activityAnalysisSpacer2);
            this.activityAnalysisTabPanel.Name = "activityAnalysisTabPanel";
            this.activityAnalysisTabPanel.Text = "Activity Analysis";
            // 
            // activityAnalysisNuclidesButton
            // 
            this.activityAnalysisNuclidesButton.LargeImage = global::USBSpect.Properties.Resources.ActivityNuclides32;
            this.activityAnalysisNuclidesButton.Name = "activityAnalysisNuclidesButton";
            this.activityAnalysisNuclidesButton.SmallImage = global::USBSpect.Properties.Resources.ActivityNuclides;
            this.activityAnalysisNuclidesButton.Text = "Nuclides";
            this.activityAnalysisNuclidesButton.ToolTip = "Nuclides of the activity analysis";
            this.activityAnalysisNuclidesButton.Click += new System.EventHandler(this.activityAnalysisNuclidesButton_Click);
            // 
            // activityAnalysisOptionsButton
            // 
            this.activityAnalysisOptionsButton.LargeImage = global::USBSpect.Properties.Resources.ActivitySettings32;
            this.activityAnalysisOptionsButton.Name = "activityAnalysisOptionsButton";
            this.activityAnalysisOptionsButton.SmallImage = global::USBSpect.Properties.Resources.ActivitySettings;
            this.activityAnalysisOptionsButton.Text = "Options";
            this.activityAnalysisOptionsButton.ToolTip = "Activity analysis options";
            this.activityAnalysisOptionsButton.Click += new System.EventHandler(this.activityAnalysisOptionsButton_Click);
            // 
            // activityAnalysisResultsButton
            // 
            this.activityAnalysisResultsButton.LargeImage = global::USBSpect.Properties.Resources.ActivityResults32;
            this.activityAnalysisResultsButton.Name = "activityAnalysisResultsButton";
            this.activityAnalysisResultsButton.SmallImage = global::USBSpect.Properties.Resources.ActivityResults;
            this.activityAnalysisResultsButton.Text = "Results";
            this.activityAnalysisResultsButton.ToolTip = "Activity analysis results";
            this.activityAnalysisResultsButton.Click += new System.EventHandler(this.activityAnalysisResultsButton_Click);
            // 
            // activityAnalysisFavouritesDropDown
            // 
            this.activityAnalysisFavouritesDropDown.Items.Add(this.ribbonSeparator61);
            this.activityAnalysisFavouritesDropDown.Items.Add(this.activityAnalysisOrganiseFavouritesButton);
            this.activityAnalysisFavouritesDropDown.Items.Add(this.activityAnalysisFavouritesSaveAsFavouriteButton);
            this.activityAnalysisFavouritesDropDown.LargeImage = global::USBSpect.Properties.Resources.Favourite;
            this.activityAnalysisFavouritesDropDown.Name = "activityAnalysisFavouritesDropDown";
            this.activityAnalysisFavouritesDropDown.SmallImage = global::USBSpect.Properties.Resources.Favourite;
            this.activityAnalysisFavouritesDropDown.Text = "Favourites";
            this.activityAnalysisFavouritesDropDown.ToolTip = "Apply a favourite activity analysis configuration";
            this.activityAnalysisFavouritesDropDown.DropDownOpening += new System.EventHandler(this.activityAnalysisFavouritesDropDown_DropDownOpening);
            // 
            // ribbonSeparator61
            // 
            this.ribbonSeparator61.Name = "ribbonSeparator61";
            // 
            // activityAnalysisOrganiseFavouritesButton
            // 
            this.activityAnalysisOrganiseFavouritesButton.Name = "activityAnalysisOrganiseFavouritesButton";
            this.activityAnalysisOrganiseFavouritesButton.SmallImage = global::USBSpect.Properties.Resources.Favourite;
            this.activityAnalysisOrganiseFavouritesButton.Text = "Organise Favourites...";
            this.activityAnalysisOrganiseFavouritesButton.ToolTip = "Rename or delete favourites";
            this.activityAnalysisOrganiseFavouritesButton.Click += new System.EventHandler(this.activityAnalysisManageFavouritesButton_Click);
            // 
            // activityAnalysisFavouritesSaveAsFavouriteButton
            // 
            this.activityAnalysisFavouritesSaveAsFavouriteButton.Name = "activityAnalysisFavouritesSaveAsFavouriteButton";
            this.activityAnalysisFavouritesSaveAsFavouriteButton.SmallImage = global::USBSpect.Properties.Resources.FavouriteAdd;
            this.activityAnalysisFavouritesSaveAsFavouriteButton.Text = "Save As Favourite...";
            this.activityAnalysisFavouritesSaveAsFavouriteButton.ToolTip = "Save the configuration as a favourite";
            this.activityAnalysisFavouritesSaveAsFavouriteButton.Click += new System.EventHandler(this.activityAnalysisSaveFavouriteButton_Click);
            // 
            // activityAnalysisSpacer1
            // 
            this.activityAnalysisSpacer1.Name = "activityAnalysisSpacer1";
            this.activityAnalysisSpacer1.Text = "";
            // 
            // activityAnalysisSpacer2
            // 
            this.activityAnalysisSpacer2.Name = "activityAnalysisSpacer2";
            this.activityAnalysisSpacer2.Text = "";
            // 
            // analysisDisplayModeTabPanel
            // 
            this.analysisDisplayModeTabPanel.Items.Add(this.analysisEnergyOptionButton);
            this.analysisDisplayModeTabPanel.Name = "analysisDisplayModeTabPanel";
            this.analysisDisplayModeTabPanel.Text = "Display Mode";
            // 
            // analysisEnergyOptionButton
            // 
            this.analysisEnergyOptionButton.LargeImage = global::USBSpect.Properties.Resources.energy32;
            this.analysisEnergyOptionButton.Name = "analysisEnergyOptionButton";
            this.analysisEnergyOptionButton.SmallImage = global::USBSpect.Properties.Resources.EnergyMode16;
            this.analysisEnergyOptionButton.Text = "Energy";
            this.analysisEnergyOptionButton.ToolTip = "Show the x axis in energy rather than channels";
            this.analysisEnergyOptionButton.PressedChanged += new System.EventHandler(this.analysisEnergyOptionButton_PressedChanged);
            // 
            // nuclidesPanel
            // 
            this.nuclidesPanel.Items.Add(this.analysisNuclideDBButton);
            this.nuclidesPanel.Name = "nuclidesPanel";
            this.nuclidesPanel.Text = "Nuclides";
            // 
            // analysisNuclideDBButton
            // 
            this.analysisNuclideDBButton.LargeImage = global::USBSpect.Properties.Resources.database;
            this.analysisNuclideDBButton.Name = "analysisNuclideDBButton";
            this.analysisNuclideDBButton.SmallImage = global::USBSpect.Properties.Resources.database;
            this.analysisNuclideDBButton.Text = "Nuclide Library";
            this.analysisNuclideDBButton.ToolTip = "Show or hide the nuclide library";
            this.analysisNuclideDBButton.Click += new System.EventHandler(this.analysisNuclideDBButton_Click);
            // 
            // setupActivityAnalysisTabPanel
            // 
            this.setupActivityAnalysisTabPanel.Items.Add(this.radionuclideEfficiencyValueButton);
            this.setupActivityAnalysisTabPanel.Name = "setupActivityAnalysisTabPanel";
            this.setupActivityAnalysisTabPanel.Text = "Setup";
            // 
            // radionuclideEfficiencyValueButton
            // 
            this.radionuclideEfficiencyValueButton.LargeImage = global::USBSpect.Properties.Resources.energyCalibration32;
            this.radionuclideEfficiencyValueButton.Name = "radionuclideEfficiencyValueButton";
            this.radionuclideEfficiencyValueButton.SmallImage = global::USBSpect.Properties.Resources.energyCalibration;
            this.radionuclideEfficiencyValueButton.Text = "Efficiency Values";
            this.radionuclideEfficiencyValueButton.ToolTip = "Efficiency values per geometry";
            this.radionuclideEfficiencyValueButton.Click += new System.EventHandler(this.radionuclideEfficiencyValueButton_Click);
            // 
            // reportsRibbonTab
            // 
            this.reportsRibbonTab.Groups.Add(this.generalReportTabPanel);
            this.reportsRibbonTab.Groups.Add(this.midaReportTabPanel);
            this.reportsRibbonTab.Name = "reportsRibbonTab";
            this.reportsRibbonTab.Text = "Reports";
            // 
            // generalReportTabPanel
            // 
            this.generalReportTabPanel.Items.Add(this.generateStandardReportButton);
            this.generalReportTabPanel.Name = "generalReportTabPanel";
            this.generalReportTabPanel.Text = "General";
            // 
            // generateStandardReportButton
            // 
            this.generateStandardReportButton.LargeImage = global::USBSpect.Properties.Resources.Export;
            this.generateStandardReportButton.Name = "generateStandardReportButton";
            this.generateStandardReportButton.SmallImage = global::USBSpect.Properties.Resources.Export;
            this.generateStandardReportButton.Text = "Standard Report";
            this.generateStandardReportButton.ToolTip = "Generate a report of the active measurement";
            this.generateStandardReportButton.Click += new System.EventHandler(this.generateReportButton_Click);
            // 
            // midaReportTabPanel
            // 
            this.midaReportTabPanel.Items.Add(this.midaReportSettingsButton);
            this.midaReportTabPanel.Items.Add(this.midaGenerateReportButton);
            this.midaReportTabPanel.Name = "midaReportTabPanel";
            this.midaReportTabPanel.Text = "MIDA";
            // 
            // midaReportSettingsButton
            // 
            this.midaReportSettingsButton.LargeImage = global::USBSpect.Properties.Resources.Settings;
            this.midaReportSettingsButton.Name = "midaReportSettingsButton";
            this.midaReportSettingsButton.SmallImage = global::USBSpect.Properties.Resources.Settings;
            this.midaReportSettingsButton.Text = "Settings";
            this.midaReportSettingsButton.ToolTip = "MIDA report settings";
            this.midaReportSettingsButton.Click += new System.EventHandler(this.midaReportSettingsButton_Click);
            // 
            // midaGenerateReportButton
            // 
            this.midaGenerateReportButton.LargeImage = global::USBSpect.Properties.Resources.Export;
            this.midaGenerateReportButton.Name = "midaGenerateReportButton";
            this.midaGenerateReportButton.SmallImage = global::USBSpect.Properties.Resources.Export;
            this.midaGenerateReportButton.Text = "Generate Report";
            this.midaGenerateReportButton.ToolTip = "Generate a MIDA report";
            this.midaGenerateReportButton.Click += new System.EventHandler(this.generateMIDAReport_Click);
            // 
            // monitorRibbonTab
            // 
            this.monitorRibbonTab.Groups.Add(this.monitorsTabGroup);
            this.monitorRibbonTab.Groups.Add(this.Display);
            this.monitorRibbonTab.Name = "monitorRibbonTab";
            this.monitorRibbonTab.Text = "Monitors";
            // 
            // monitorsTabGroup
            // 
            this.monitorsTabGroup.Items.Add(this.createMonitorButton);
            this.monitorsTabGroup.Name = "monitorsTabGroup";
            this.monitorsTabGroup.Text = "Monitors";
            // 
            // createMonitorButton
            // 
            this.createMonitorButton.LargeImage = global::USBSpect.Properties.Resources.add32;
            this.createMonitorButton.Name = "createMonitorButton";
            this.createMonitorButton.SmallImage = global::USBSpect.Properties.Resources.Add;
            this.createMonitorButton.Text = "Add Monitor";
            this.createMonitorButton.ToolTip = "Add a rate monitor";
            this.createMonitorButton.Click += new System.EventHandler(this.createMonitorButton_Click);
            // 
            // Display
            // 
            this.Display.Items.Add(this.rateMonitorIntervalDropdown);
            this.Display.Name = "Display";
            this.Display.Text = "Display";
            // 
            // rateMonitorIntervalDropdown
            // 
            this.rateMonitorIntervalDropdown.Name = "rateMonitorIntervalDropdown";
            this.rateMonitorIntervalDropdown.Text = "";
            this.rateMonitorIntervalDropdown.ToolTip = "Count rate interval";
            // 
            // deviceConfigurationRibbonTab
            // 
            this.deviceConfigurationRibbonTab.Groups.Add(this.deviceConfigurationTabPage);
            this.deviceConfigurationRibbonTab.Name = "deviceConfigurationRibbonTab";
            this.deviceConfigurationRibbonTab.Text = "Device Configuration";
            // 
            // deviceConfigurationTabPage
            // 
            this.deviceConfigurationTabPage.Items.Add(this.sigmaConfigurationButton);
            this.deviceConfigurationTabPage.Items.Add(this.lcsConfigurationButton);
            this.deviceConfigurationTabPage.Items.Add(this.cpgConfigurationButton);
            this.deviceConfigurationTabPage.Name = "deviceConfigurationTabPage";
            this.deviceConfigurationTabPage.Text = "Optimisation";
            // 
            // sigmaConfigurationButton
            // 
            this.sigmaConfigurationButton.LargeImage = global::USBSpect.Properties.Resources.configuration32;
            this.sigmaConfigurationButton.Name = "sigmaConfigurationButton";
            this.sigmaConfigurationButton.SmallImage = global::USBSpect.Properties.Resources.Settings;
            this.sigmaConfigurationButton.Text = "Sigma";
            this.sigmaConfigurationButton.ToolTip = "Sigma detector optimisation";
            this.sigmaConfigurationButton.Click += new System.EventHandler(this.sigmaConfigurationButton_Click);
            // 
            // lcsConfigurationButton
            // 
            this.lcsConfigurationButton.LargeImage = global::USBSpect.Properties.Resources.configuration32;
            this.lcsConfigurationButton.Name = "lcsConfigurationButton";
            this.lcsConfigurationButton.SmallImage = global::USBSpect.Properties.Resources.Settings;
            this.lcsConfigurationButton.Text = "LCS";
            this.lcsConfigurationButton.ToolTip = "LCS optimisation";
            this.lcsConfigurationButton.Click += new System.EventHandler(this.lcsConfigurationButton_Click);
            // 
            // cpgConfigurationButton
            // 
            this.cpgConfigurationButton.LargeImage = global::USBSpect.Properties.Resources.configuration32;
            this.cpgConfigurationButton.Name = "cpgConfigurationButton";
            this.cpgConfigurationButton.SmallImage = global::USBSpect.Properties.Resources.Settings;
            this.cpgConfigurationButton.Text = "CPG";
            this.cpgConfigurationButton.ToolTip = "CPG optimisation";
            this.cpgConfigurationButton.Click += new System.EventHandler(this.cpgConfigurationButton_Click);
            // 
            // helpRibbonTab
            // 
            this.helpRibbonTab.Groups.Add(this.documentsTabPanel);
            this.helpRibbonTab.Groups.Add(this.maintananceTabPanel);
            this.helpRibbonTab.Name = "helpRibbonTab";
            this.helpRibbonTab.Text = "Help";
            // 
            // documentsTabPanel
            // 
            this.documentsTabPanel.Items.Add(this.helpDocumentButton);
            this.documentsTabPanel.Items.Add(this.aboutButton);
            this.documentsTabPanel.Name = "documentsTabPanel";
            this.documentsTabPanel.Text = "Documents";
            // 
            // helpDocumentButton
            // 
            this.helpDocumentButton.LargeImage = global::USBSpect.Properties.Resources.Help;
            this.helpDocumentButton.Name = "helpDocumentButton";
            this.helpDocumentButton.SmallImage = global::USBSpect.Properties.Resources.Help;
            this.helpDocumentButton.Text = "User Manual";
            this.helpDocumentButton.ToolTip = "Open the user manual";
            this.helpDocumentButton.Click += new System.EventHandler(this.helpDocumentButton_Click);
            // 
            // aboutButton
            // 
            this.aboutButton.LargeImage = global::USBSpect.Properties.Resources.Help;
            this.aboutButton.Name = "aboutButton";
            this.aboutButton.SmallImage = global::USBSpect.Properties.Resources.Help;
            this.aboutButton.Text = "About";
            this.aboutButton.ToolTip = "About this program";
            this.aboutButton.Click += new System.EventHandler(this.aboutButton_Click);
            // 
            // maintananceTabPanel
            // 
            this.maintananceTabPanel.Items.Add(this.enterNewLicenceButton);
            this.maintananceTabPanel.Items.Add(this.checkForUpdatesButton);
            this.maintananceTabPanel.Name = "maintananceTabPanel";
            this.maintananceTabPanel.Text = "Maintenance";
            // 
            // enterNewLicenceButton
            // 
            this.enterNewLicenceButton.LargeImage = global::USBSpect.Properties.Resources.Tick;
            this.enterNewLicenceButton.Name = "enterNewLicenceButton";
            this.enterNewLicenceButton.SmallImage = global::USBSpect.Properties.Resources.Tick;
            this.enterNewLicenceButton.Text = "Enter Licence";
            this.enterNewLicenceButton.ToolTip = "Enter a new licence";
            this.enterNewLicenceButton.Click += new System.EventHandler(this.enterNewLicenceButton_Click);
            // 
            // checkForUpdatesButton
            // 
            this.checkForUpdatesButton.LargeImage = global::USBSpect.Properties.Resources.refresh;
            this.checkForUpdatesButton.Name = "checkForUpdatesButton";
            this.checkForUpdatesButton.SmallImage = global::USBSpect.Properties.Resources.refresh;
            this.checkForUpdatesButton.Text = "Check for Updates";
            this.checkForUpdatesButton.ToolTip = "Check for a newer version";
            this.checkForUpdatesButton.Click += new System.EventHandler(this.checkForUpdatesButton_Click);
            // 
            // timerUpdate1
            // 
            this.timerUpdate1.Interval = 100;
            this.timerUpdate1.Tick += new System.EventHandler(this.timerUpdate1_Tick);
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabelStatus,
            this.toolStripStatusText,
            this.toolStripStatusLabelDevice,
            this.toolStripSelectedDevice,
            this.emptySpringLabel,
            this.repeatAcquisitionStatusLabel,
            this.updateStatusLabel,
            this.updateStatusProgress});
            this.statusStrip1.Location = new System.Drawing.Point(0, 739);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(1184, 22);
            this.statusStrip1.TabIndex = 2;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // toolStripStatusLabelStatus
            // 
            this.toolStripStatusLabelStatus.Name = "toolStripStatusLabelStatus";
            this.toolStripStatusLabelStatus.Size = new System.Drawing.Size(42, 17);
            this.toolStripStatusLabelStatus.Text = "Status:";
            // 
            // toolStripStatusText
            // 
            this.toolStripStatusText.Name = "toolStripStatusText";
            this.toolStripStatusText.Size = new System.Drawing.Size(26, 17);
            this.toolStripStatusText.Text = "Idle";
            // 
            // toolStripStatusLabelDevice
            // 
            this.toolStripStatusLabelDevice.Margin = new System.Windows.Forms.Padding(20, 3, 0, 2);
            this.toolStripStatusLabelDevice.Name = "toolStripStatusLabelDevice";
            this.toolStripStatusLabelDevice.Size = new System.Drawing.Size(45, 17);
            this.toolStripStatusLabelDevice.Text = "Device:";
            // 
            // toolStripSelectedDevice
            // 
            this.toolStripSelectedDevice.Name = "toolStripSelectedDevice";
            this.toolStripSelectedDevice.Size = new System.Drawing.Size(112, 17);
            this.toolStripSelectedDevice.Text = "No attached devices";
            // 
            // emptySpringLabel
            // 
            this.emptySpringLabel.Name = "emptySpringLabel";
            this.emptySpringLabel.Size = new System.Drawing.Size(600, 17);
            this.emptySpringLabel.Spring = true;
            // 
            // repeatAcquisitionStatusLabel
            // 
            this.repeatAcquisitionStatusLabel.Name = "repeatAcquisitionStatusLabel";
            this.repeatAcquisitionStatusLabel.Size = new System.Drawing.Size(0, 17);
            // 
            // updateStatusLabel
            // 
            this.updateStatusLabel.Name = "updateStatusLabel";
            this.updateStatusLabel.Size = new System.Drawing.Size(118, 17);
            this.updateStatusLabel.Text = "Downloading Update:";
            this.updateStatusLabel.Visible = false;
            // 
            // updateStatusProgress
            // 
            this.updateStatusProgress.Name = "updateStatusProgress";
            this.updateStatusProgress.Size = new System.Drawing.Size(100, 16);
            this.updateStatusProgress.Visible = false;
            // 
            // mainTabView
            // 
            this.mainTabView.Controls.Add(this.spectraTabPage);
            this.mainTabView.Controls.Add(this.monitorTabPage);
            this.mainTabView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mainTabView.Location = new System.Drawing.Point(0, 85);
            this.mainTabView.Name = "mainTabView";
            this.mainTabView.SelectedIndex = 0;
            this.mainTabView.Size = new System.Drawing.Size(1184, 654);
            this.mainTabView.TabIndex = 1;
            this.mainTabView.SelectedIndexChanged += new System.EventHandler(this.mainTabView_SelectedIndexChanged);
            // 
            // spectraTabPage
            // 
            this.spectraTabPage.Controls.Add(this.panelSpectrumDisplay);
            this.spectraTabPage.Controls.Add(this.panelSpectrumData);
            this.spectraTabPage.Controls.Add(this.panel2);
            this.spectraTabPage.Location = new System.Drawing.Point(4, 22);
            this.spectraTabPage.Name = "spectraTabPage";
            this.spectraTabPage.Size = new System.Drawing.Size(1176, 628);
            this.spectraTabPage.TabIndex = 0;
            this.spectraTabPage.Text = "Spectra";
            this.spectraTabPage.UseVisualStyleBackColor = true;
            // 
            // monitorTabPage
            // 
            this.monitorTabPage.Controls.Add(this.rateMonitorControl);
            this.monitorTabPage.Location = new System.Drawing.Point(4, 22);
            this.monitorTabPage.Name = "monitorTabPage";
            this.monitorTabPage.Size = new System.Drawing.Size(1176, 628);
            this.monitorTabPage.TabIndex = 1;
            this.monitorTabPage.Text = "Monitors";
            this.monitorTabPage.UseVisualStyleBackColor = true;
            // 
            // rateMonitorControl
            // 
            this.rateMonitorControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rateMonitorControl.Location = new System.Drawing.Point(0, 0);
            this.rateMonitorControl.Name = "rateMonitorControl";
            this.rateMonitorControl.Size = new System.Drawing.Size(1176, 628);
            this.rateMonitorControl.TabIndex = 0;
            // 
            // panelSpectrumDisplay
            // 
            this.panelSpectrumDisplay.Controls.Add(this.spectrumPlot1);
            this.panelSpectrumDisplay.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelSpectrumDisplay.Location = new System.Drawing.Point(220, 0);
            this.panelSpectrumDisplay.Name = "panelSpectrumDisplay";
            this.panelSpectrumDisplay.Size = new System.Drawing.Size(706, 628);
            this.panelSpectrumDisplay.TabIndex = 1;
            // 
            // spectrumPlot1
            // 
            this.spectrumPlot1.AnalysisVisible = true;
            this.spectrumPlot1.BackColor = System.Drawing.Color.Black;
            this.spectrumPlot1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.spectrumPlot1.Location = new System.Drawing.Point(0, 0);
            this.spectrumPlot1.Name = "spectrumPlot1";
            this.spectrumPlot1.Size = new System.Drawing.Size(706, 628);
            this.spectrumPlot1.TabIndex = 0;
            this.spectrumPlot1.SizeChanged += new System.EventHandler(this.spectrumPlot1_SizeChanged);
            this.spectrumPlot1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.spectrumPlot1_KeyDown);
            this.spectrumPlot1.KeyUp += new System.Windows.Forms.KeyEventHandler(this.spectrumPlot1_KeyUp);
            this.spectrumPlot1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.spectrumPlot1_MouseDown);
            this.spectrumPlot1.MouseLeave += new System.EventHandler(this.spectrumPlot1_MouseLeave);
            this.spectrumPlot1.MouseMove += new System.Windows.Forms.MouseEventHandler(this.spectrumPlot1_MouseMove);
            this.spectrumPlot1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.spectrumPlot1_MouseUp);
            // 
            // panelSpectrumData
            // 
            this.panelSpectrumData.Controls.Add(this.detectorInformationPanel);
            this.panelSpectrumData.Controls.Add(this.label1);
            this.panelSpectrumData.Controls.Add(this.labelCountRate);
            this.panelSpectrumData.Controls.Add(this.countRateBar);
            this.panelSpectrumData.Controls.Add(this.label8);
            this.panelSpectrumData.Controls.Add(this.labelRealTime);
            this.panelSpectrumData.Controls.Add(this.label9);
            this.panelSpectrumData.Controls.Add(this.labelLiveTime);
            this.panelSpectrumData.Controls.Add(this.label13);
            this.panelSpectrumData.Controls.Add(this.labelDeadTime);
            this.panelSpectrumData.Controls.Add(this.groupBoxScaleMaximums);
            this.panelSpectrumData.Controls.Add(this.roiInformationPanel);
            this.panelSpectrumData.Controls.Add(this.cursorDataPanel);
            this.panelSpectrumData.AutoScroll = true;
            this.panelSpectrumData.Dock = System.Windows.Forms.DockStyle.Right;
            this.panelSpectrumData.Location = new System.Drawing.Point(836, 0);
            this.panelSpectrumData.Name = "panelSpectrumData";
            this.panelSpectrumData.Size = new System.Drawing.Size(340, 628);
            this.panelSpectrumData.TabIndex = 2;
            // 
            // detectorInformationPanel
            // 
            this.detectorInformationPanel.Location = new System.Drawing.Point(3, 3);
            this.detectorInformationPanel.Name = "detectorInformationPanel";
            this.detectorInformationPanel.Size = new System.Drawing.Size(241, 86);
            this.detectorInformationPanel.TabIndex = 0;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(6, 95);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(61, 13);
            this.label1.TabIndex = 2;
            this.label1.Text = "Count rate:";
            // 
            // labelCountRate
            // 
            this.labelCountRate.AutoSize = true;
            this.labelCountRate.Location = new System.Drawing.Point(90, 95);
            this.labelCountRate.Name = "labelCountRate";
            this.labelCountRate.Size = new System.Drawing.Size(32, 13);
            this.labelCountRate.TabIndex = 3;
            this.labelCountRate.Text = "0 cps";
            // 
            // countRateBar
            // 
            this.countRateBar.Location = new System.Drawing.Point(6, 113);
            this.countRateBar.Name = "countRateBar";
            this.countRateBar.Size = new System.Drawing.Size(235, 12);
            this.countRateBar.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            this.countRateBar.TabIndex = 3;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(6, 133);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(54, 13);
            this.label8.TabIndex = 4;
            this.label8.Text = "Real time:";
            // 
            // labelRealTime
            // 
            this.labelRealTime.AutoSize = true;
            this.labelRealTime.Location = new System.Drawing.Point(90, 133);
            this.labelRealTime.Name = "labelRealTime";
            this.labelRealTime.Size = new System.Drawing.Size(18, 13);
            this.labelRealTime.TabIndex = 5;
            this.labelRealTime.Text = "0 s";
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(6, 151);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(50, 13);
            this.label9.TabIndex = 6;
            this.label9.Text = "Live time:";
            // 
            // labelLiveTime
            // 
            this.labelLiveTime.AutoSize = true;
            this.labelLiveTime.Location = new System.Drawing.Point(90, 151);
            this.labelLiveTime.Name = "labelLiveTime";
            this.labelLiveTime.Size = new System.Drawing.Size(18, 13);
            this.labelLiveTime.TabIndex = 7;
            this.labelLiveTime.Text = "0 s";
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(6, 169);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(58, 13);
            this.label13.TabIndex = 8;
            this.label13.Text = "Dead time:";
            // 
            // labelDeadTime
            // 
            this.labelDeadTime.AutoSize = true;
            this.labelDeadTime.Location = new System.Drawing.Point(90, 169);
            this.labelDeadTime.Name = "labelDeadTime";
            this.labelDeadTime.Size = new System.Drawing.Size(21, 13);
            this.labelDeadTime.TabIndex = 9;
            this.labelDeadTime.Text = "0 %";
            // 
            // groupBoxScaleMaximums
            // 
            this.groupBoxScaleMaximums.Controls.Add(this.labelScaleVert);
            this.groupBoxScaleMaximums.Controls.Add(this.labelVerticalMaximum);
            this.groupBoxScaleMaximums.Controls.Add(this.labelScaleHorz);
            this.groupBoxScaleMaximums.Controls.Add(this.labelHorizontalRangeCh);
            this.groupBoxScaleMaximums.Controls.Add(this.labelHorizontalRangeKeV);
            this.groupBoxScaleMaximums.Controls.Add(this.labelHorizontalLowCh);
            this.groupBoxScaleMaximums.Controls.Add(this.labelHorizontalLowKeV);
            this.groupBoxScaleMaximums.Controls.Add(this.labelHorizontalHighCh);
            this.groupBoxScaleMaximums.Controls.Add(this.labelHorizontalHighKeV);
            this.groupBoxScaleMaximums.Location = new System.Drawing.Point(3, 190);
            this.groupBoxScaleMaximums.Name = "groupBoxScaleMaximums";
            this.groupBoxScaleMaximums.Size = new System.Drawing.Size(241, 84);
            this.groupBoxScaleMaximums.TabIndex = 10;
            this.groupBoxScaleMaximums.TabStop = false;
            this.groupBoxScaleMaximums.Text = "Scale";
            // 
            // labelScaleVert
            // 
            this.labelScaleVert.AutoSize = true;
            this.labelScaleVert.Location = new System.Drawing.Point(6, 20);
            this.labelScaleVert.Name = "labelScaleVert";
            this.labelScaleVert.Size = new System.Drawing.Size(45, 13);
            this.labelScaleVert.TabIndex = 1;
            this.labelScaleVert.Text = "Vertical:";
            // 
            // labelVerticalMaximum
            // 
            this.labelVerticalMaximum.AutoSize = true;
            this.labelVerticalMaximum.Location = new System.Drawing.Point(75, 20);
            this.labelVerticalMaximum.Name = "labelVerticalMaximum";
            this.labelVerticalMaximum.Size = new System.Drawing.Size(0, 13);
            this.labelVerticalMaximum.TabIndex = 2;
            this.labelVerticalMaximum.Text = "";
            // 
            // labelScaleHorz
            // 
            this.labelScaleHorz.AutoSize = true;
            this.labelScaleHorz.Location = new System.Drawing.Point(6, 40);
            this.labelScaleHorz.Name = "labelScaleHorz";
            this.labelScaleHorz.Size = new System.Drawing.Size(57, 13);
            this.labelScaleHorz.TabIndex = 3;
            this.labelScaleHorz.Text = "Horizontal:";
            // 
            // labelHorizontalRangeCh
            // 
            this.labelHorizontalRangeCh.AutoSize = true;
            this.labelHorizontalRangeCh.Location = new System.Drawing.Point(75, 40);
            this.labelHorizontalRangeCh.Name = "labelHorizontalRangeCh";
            this.labelHorizontalRangeCh.Size = new System.Drawing.Size(0, 13);
            this.labelHorizontalRangeCh.TabIndex = 4;
            this.labelHorizontalRangeCh.Text = "";
            // 
            // labelHorizontalRangeKeV
            // 
            this.labelHorizontalRangeKeV.AutoSize = true;
            this.labelHorizontalRangeKeV.Location = new System.Drawing.Point(155, 40);
            this.labelHorizontalRangeKeV.Name = "labelHorizontalRangeKeV";
            this.labelHorizontalRangeKeV.Size = new System.Drawing.Size(0, 13);
            this.labelHorizontalRangeKeV.TabIndex = 5;
            this.labelHorizontalRangeKeV.Text = "";
            // 
            // labelHorizontalLowCh
            // 
            this.labelHorizontalLowCh.AutoSize = true;
            this.labelHorizontalLowCh.Location = new System.Drawing.Point(75, 60);
            this.labelHorizontalLowCh.Name = "labelHorizontalLowCh";
            this.labelHorizontalLowCh.Size = new System.Drawing.Size(0, 13);
            this.labelHorizontalLowCh.TabIndex = 6;
            this.labelHorizontalLowCh.Text = "";
            // 
            // labelHorizontalLowKeV
            // 
            this.labelHorizontalLowKeV.AutoSize = true;
            this.labelHorizontalLowKeV.Location = new System.Drawing.Point(75, 60);
            this.labelHorizontalLowKeV.Name = "labelHorizontalLowKeV";
            this.labelHorizontalLowKeV.Size = new System.Drawing.Size(0, 13);
            this.labelHorizontalLowKeV.TabIndex = 7;
            this.labelHorizontalLowKeV.Text = "";
            // 
            // labelHorizontalHighCh
            // 
            this.labelHorizontalHighCh.AutoSize = true;
            this.labelHorizontalHighCh.Location = new System.Drawing.Point(155, 60);
            this.labelHorizontalHighCh.Name = "labelHorizontalHighCh";
            this.labelHorizontalHighCh.Size = new System.Drawing.Size(0, 13);
            this.labelHorizontalHighCh.TabIndex = 8;
            this.labelHorizontalHighCh.Text = "";
            // 
            // labelHorizontalHighKeV
            // 
            this.labelHorizontalHighKeV.AutoSize = true;
            this.labelHorizontalHighKeV.Location = new System.Drawing.Point(155, 60);
            this.labelHorizontalHighKeV.Name = "labelHorizontalHighKeV";
            this.labelHorizontalHighKeV.Size = new System.Drawing.Size(0, 13);
            this.labelHorizontalHighKeV.TabIndex = 9;
            this.labelHorizontalHighKeV.Text = "";
            // 
            // roiInformationPanel
            // 
            this.roiInformationPanel.Location = new System.Drawing.Point(3, 280);
            this.roiInformationPanel.Name = "roiInformationPanel";
            this.roiInformationPanel.Size = new System.Drawing.Size(333, 160);
            this.roiInformationPanel.TabIndex = 11;
            // 
            // cursorDataPanel
            // 
            this.cursorDataPanel.Location = new System.Drawing.Point(3, 446);
            this.cursorDataPanel.Name = "cursorDataPanel";
            this.cursorDataPanel.Size = new System.Drawing.Size(241, 67);
            this.cursorDataPanel.TabIndex = 12;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.flowLayoutPanelThumbnails);
            this.panel2.Controls.Add(this.spectraOptionsToolStrip);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel2.Location = new System.Drawing.Point(0, 0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(220, 628);
            this.panel2.TabIndex = 0;
            // 
            // spectraOptionsToolStrip
            // 
            this.spectraOptionsToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.spectraOptionsToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.showHideAllSpectraToolButton,
            this.enableAllDetectorsToolButton,
            this.closeAllFilesToolButton,
            this.toolStripButton2});
            this.spectraOptionsToolStrip.Location = new System.Drawing.Point(0, 0);
            this.spectraOptionsToolStrip.Name = "spectraOptionsToolStrip";
            this.spectraOptionsToolStrip.Size = new System.Drawing.Size(220, 25);
            this.spectraOptionsToolStrip.TabIndex = 0;
            this.spectraOptionsToolStrip.Text = "spectraOptionsToolStrip";
            // 
            // showHideAllSpectraToolButton
            // 
            this.showHideAllSpectraToolButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.showHideAllSpectraToolButton.Image = global::USBSpect.Properties.Resources.Eye;
            this.showHideAllSpectraToolButton.Name = "showHideAllSpectraToolButton";
            this.showHideAllSpectraToolButton.Size = new System.Drawing.Size(23, 22);
            this.showHideAllSpectraToolButton.Text = "Show or hide all spectra";
            this.showHideAllSpectraToolButton.Click += new System.EventHandler(this.showHideAllSpectraToolButton_Click);
            // 
            // enableAllDetectorsToolButton
            // 
            this.enableAllDetectorsToolButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.enableAllDetectorsToolButton.Image = global::USBSpect.Properties.Resources.Tick;
            this.enableAllDetectorsToolButton.Name = "enableAllDetectorsToolButton";
            this.enableAllDetectorsToolButton.Size = new System.Drawing.Size(23, 22);
            this.enableAllDetectorsToolButton.Text = "Enable or disable all detectors";
            this.enableAllDetectorsToolButton.Click += new System.EventHandler(this.enableDisableAllDetectorsToolButton_Click);
            // 
            // closeAllFilesToolButton
            // 
            this.closeAllFilesToolButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.closeAllFilesToolButton.Image = global::USBSpect.Properties.Resources.Delete;
            this.closeAllFilesToolButton.Name = "closeAllFilesToolButton";
            this.closeAllFilesToolButton.Size = new System.Drawing.Size(23, 22);
            this.closeAllFilesToolButton.Text = "Close all files";
            this.closeAllFilesToolButton.Click += new System.EventHandler(this.closeAllFilesToolButton_Click);
            // 
            // toolStripButton2
            // 
            this.toolStripButton2.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton2.Image = global::USBSpect.Properties.Resources.Untick;
            this.toolStripButton2.Name = "toolStripButton2";
            this.toolStripButton2.Size = new System.Drawing.Size(23, 22);
            this.toolStripButton2.Text = "toolStripButton2";
            this.toolStripButton2.Visible = false;
            // 
            // flowLayoutPanelThumbnails
            // 
            this.flowLayoutPanelThumbnails.AutoScroll = true;
            this.flowLayoutPanelThumbnails.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanelThumbnails.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flowLayoutPanelThumbnails.Location = new System.Drawing.Point(0, 25);
            this.flowLayoutPanelThumbnails.Name = "flowLayoutPanelThumbnails";
            this.flowLayoutPanelThumbnails.Size = new System.Drawing.Size(220, 603);
            this.flowLayoutPanelThumbnails.TabIndex = 1;
            this.flowLayoutPanelThumbnails.WrapContents = false;
            // 
            // contextMenuSpectrumPlot1
            // 
            this.contextMenuSpectrumPlot1.Name = "contextMenuSpectrumPlot1";
            this.contextMenuSpectrumPlot1.Size = new System.Drawing.Size(61, 4);
            this.contextMenuSpectrumPlot1.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.contextMenuSpectrumPlot1_ItemClicked);
            this.contextMenuSpectrumPlot1.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuSpectrumPlot1_Opening);
            // 
            // contextMenuStripPeak
            // 
            this.contextMenuStripPeak.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemEditPeakText,
            this.toolStripMenuItemShowText,
            this.toolStripMenuItemHideText,
            this.toolStripMenuItemShowRoi,
            this.toolStripMenuItemHideRoi,
            this.toolStripMenuItemClearROIAdjustments});
            this.contextMenuStripPeak.Name = "contextMenuStripPeak";
            this.contextMenuStripPeak.Size = new System.Drawing.Size(196, 136);
            // 
            // toolStripMenuItemEditPeakText
            // 
            this.toolStripMenuItemEditPeakText.Name = "toolStripMenuItemEditPeakText";
            this.toolStripMenuItemEditPeakText.Size = new System.Drawing.Size(195, 22);
            this.toolStripMenuItemEditPeakText.Text = "Edit Text...";
            this.toolStripMenuItemEditPeakText.Click += new System.EventHandler(this.toolStripMenuItemEditPeakText_Click);
            // 
            // toolStripMenuItemShowText
            // 
            this.toolStripMenuItemShowText.Name = "toolStripMenuItemShowText";
            this.toolStripMenuItemShowText.Size = new System.Drawing.Size(195, 22);
            this.toolStripMenuItemShowText.Text = "Show Text";
            this.toolStripMenuItemShowText.Click += new System.EventHandler(this.toolStripMenuItemShowText_Click);
            // 
            // toolStripMenuItemHideText
            // 
            this.toolStripMenuItemHideText.Name = "toolStripMenuItemHideText";
            this.toolStripMenuItemHideText.Size = new System.Drawing.Size(195, 22);
            this.toolStripMenuItemHideText.Text = "Hide Text";
            this.toolStripMenuItemHideText.Click += new System.EventHandler(this.toolStripMenuItemHideText_Click);
            // 
            // toolStripMenuItemShowRoi
            // 
            this.toolStripMenuItemShowRoi.Name = "toolStripMenuItemShowRoi";
            this.toolStripMenuItemShowRoi.Size = new System.Drawing.Size(195, 22);
            this.toolStripMenuItemShowRoi.Text = "Show ROI";
            this.toolStripMenuItemShowRoi.Click += new System.EventHandler(this.toolStripMenuItemShowRoi_Click);
            // 
            // toolStripMenuItemHideRoi
            // 
            this.toolStripMenuItemHideRoi.Name = "toolStripMenuItemHideRoi";
            this.toolStripMenuItemHideRoi.Size = new System.Drawing.Size(195, 22);
            this.toolStripMenuItemHideRoi.Text = "Hide ROI";
            this.toolStripMenuItemHideRoi.Click += new System.EventHandler(this.toolStripMenuItemHideRoi_Click);
            // 
            // toolStripMenuItemClearROIAdjustments
            // 
            this.toolStripMenuItemClearROIAdjustments.Name = "toolStripMenuItemClearROIAdjustments";
            this.toolStripMenuItemClearROIAdjustments.Size = new System.Drawing.Size(195, 22);
            this.toolStripMenuItemClearROIAdjustments.Text = "Clear ROI Adjustments";
            this.toolStripMenuItemClearROIAdjustments.Click += new System.EventHandler(this.toolStripMenuItemClearROIAdjustments_Click);
            // 
            // openFileDialogAnalysisConfig
            // 
            this.openFileDialogAnalysisConfig.DefaultExt = "msa";
            this.openFileDialogAnalysisConfig.Filter = "Analysis configuration (*.msa)|*.msa";
            // 
            // saveFileDialogAnalysisConfig
            // 
            this.saveFileDialogAnalysisConfig.DefaultExt = "msa";
            this.saveFileDialogAnalysisConfig.Filter = "Analysis configuration (*.msa)|*.msa";
            // 
            // USBSpectrometer
            // 
            this.AllowDrop = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1184, 761);
            this.Controls.Add(this.mainTabView);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.ribbonBar);
            this.KeyPreview = true;
            this.Name = "USBSpectrometer";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "USBSpect";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form1_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.USBSpectrometer_FormClosed);
            this.Load += new System.EventHandler(this.USBSpectrometer_Load);
            this.Shown += new System.EventHandler(this.USBSpectrometer_Shown);
            this.DragDrop += new System.Windows.Forms.DragEventHandler(this.USBSpectrometer_DragDrop);
            this.DragEnter += new System.Windows.Forms.DragEventHandler(this.USBSpectrometer_DragEnter);
            this.DragLeave += new System.EventHandler(this.USBSpectrometer_DragLeave);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.USBSpectrometer_KeyDown);
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.mainTabView.ResumeLayout(false);
            this.spectraTabPage.ResumeLayout(false);
            this.monitorTabPage.ResumeLayout(false);
            this.panelSpectrumDisplay.ResumeLayout(false);
            this.panelSpectrumData.ResumeLayout(false);
            this.panelSpectrumData.PerformLayout();
            this.groupBoxScaleMaximums.ResumeLayout(false);
            this.groupBoxScaleMaximums.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.spectraOptionsToolStrip.ResumeLayout(false);
            this.spectraOptionsToolStrip.PerformLayout();
            this.contextMenuStripPeak.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
