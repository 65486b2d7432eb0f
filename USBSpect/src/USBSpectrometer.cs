/*
 * Main application window: a ribbon form that also acts as a script host. Here it declares its
 * controls, display constants and acquisition and cursor state, and implements control of peak
 * analysis. Switching analysis on through IsPeakAnalysisEnabled is gated by LicenceManager and
 * only marks the analysis dirty. UpdateAnalysis then recomputes results into the active GammaGraph
 * and calls UpdateAnalysisDisplay, which turns those results into coloured PeakInfo markers on the
 * spectrum plot. OnActiveAnalysisChanged moves the configuration event handlers from the old graph
 * to the new one and rebinds or closes the three analysis tool windows, all fetched from
 * WindowMgr. These members share the enable and dirty flags, the hover and active peak references
 * and the per-source colour assignment.
 */
using C1.Win.C1Ribbon;
using C1.Win.C1Chart;
using ZenreRel;
using ScriptInterfaces;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Printing;
using System.IO.Ports;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using USBSpect.Controls;
using USBSpect.Model;
using USBSpect.Properties;

namespace USBSpect
{
    /// <summary>
    /// This is the primary multispect window
    /// </summary>
    public partial class USBSpectrometer : C1RibbonForm, IScriptHost
    {
        // Analysis/settings file extensions
        public const string AnalysisConfigExt = "msa";

        private DoseGraph m_kspectDoseGraph;
        private int _nextUniqueGraphID;
        private IMeasurementGraph _activeMeasurementGraph;
        private NeutronGraph m_kspectNeutronGraph;
        public const int DATABASE_VERSION = 21;
        private const int LATEST_DB_SETUP_VERSION = 2;
        private const int LAST_SQL2008_SETUP_VERSION = 1;
        public const int WINDOW_XOFFSET = 10;
        public const int WINDOW_YOFFSET = 10;
        public const int UPDATE_INTERVAL = 100;
        public const int PASSCOUNTS_INTERVAL = 100;
        public const int COUNTRATE_INTERVAL = 1000;
        public const int COUNTRATEBAR_DISPLAY_MAXIMUM = 50;
        public const int COUNTRATEBAR_COUNTRATE_MAXIMUM = 32000;
        public const double COUNTRATEBAR_NORMALIZATION = 3.58;
        public const int COUNTRATEBAR_DISPLAYONE_LIMIT = 4;
        public const int CURSOR_LARGESTEP_WAIT = 4000;
        public const int NUMBER_REPORT_LIMIT = 500;
        public const int ZOOM_MINIMUMCHANNELS = 32;
        public const int VERTSCALE_LINEAR = 0;
        public const int VERTSCALE_LOG = 1;
        public const int ACTION_STATUSBARMESSAGE_INFO = 1;
        public const int ACTION_STATUSBARMESSAGE_ERROR = 2;
        public const int FORMTEXT_DISPLAYTEXT = 1;
        public const int FORMTEXT_DISPLAYERROR = 2;
        public const string MENU_NOATTACHEDDEVICES = "No attached devices";
        public const string STATUS_NOATTACHEDDEVICES = "No attached devices";
        public const int SPECTRUMSIZE_MAXINDEX = 4;
        private System.Collections.Generic.List<SortableColor> _spectrumColors;
        private System.Windows.Forms.ToolStripMenuItem[] contextMenuItemsSpectrumPlot;
        private string homeDirPath;
        private System.Drawing.Bitmap printBitmap;
        private System.Drawing.Printing.PageSettings printPageSettings;
        private System.Drawing.Printing.PrinterSettings printPrinterSettings;
        public string pSpectScriptSource;
        public ScriptInterfaces.IScriptScript scriptScript;
        private bool scriptRunning;
        private bool m_scriptStopRequested;
        private bool commandLineScript;
        public USBSpectConfig defaultUSBSpectConfig;
        public Trace rOIAnalysisTrace;
        private bool _showSelectedDeviceInStatusBar;
        private XAxisModeType _xAxisMode;
        public int spectrumVerticalScaleIndex;
        public bool displayUpdated;
        private bool _newDataReady;
        public bool rOIEnable;
        private bool _isDefiningROI;
        public int _currentROIStartChannel;
        private Cursor mainCursor;
        private double mainCursorEnergy;
        private bool mainCursorEnergyValid;
        public int mainCursorIndexMin;
        public int mainCursorIndexMax;
        public int[] mainCursorKeyDown;
        private bool mainCursorDrag;
        private bool fullViewDrag;
        private bool cursorUpdated;
        private int originalLLDValue;
        /// <summary>
        /// Both this and _hoverPeak are reset to null by the IsPeakAnalysisEnabled setter when
        /// analysis is switched off.
        /// </summary>
        private PeakInfo _activePeak;
        private PeakInfo _hoverPeak;
        private SpectrumPlot.HitTestResult _hoverPeakHitTestResult;
        public bool[] specialKeysDown;
        private int _repeatAcquisitionsRemaining;
        private bool _repeatAcquisitionsEnabled;
        private double _energyInterval;
        private AutoUpdate.AutoUpdateManager m_autoUpdateMgr;
        private bool m_updateCheckForced;
        private SerialEntryForm _serialEntryForm;
        private GammaGraph m_kspectGammaGraph;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Timer timerUpdate1;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabelStatus;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusText;
        private System.Windows.Forms.Panel panelSpectrumData;
        private System.Windows.Forms.GroupBox groupBoxScaleMaximums;
        private System.Windows.Forms.Label labelScaleVert;
        private System.Windows.Forms.Label labelVerticalMaximum;
        private System.Windows.Forms.Label labelScaleHorz;
        private System.Windows.Forms.Label labelHorizontalRangeCh;
        private System.Windows.Forms.Label labelCountRate;
        private System.Windows.Forms.Label labelRealTime;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label labelHorizontalRangeKeV;
        private System.Windows.Forms.Panel panelSpectrumDisplay;
        private System.Windows.Forms.Label labelHorizontalLowKeV;
        private System.Windows.Forms.Label labelHorizontalLowCh;
        private System.Windows.Forms.Label labelHorizontalHighKeV;
        private System.Windows.Forms.Label labelHorizontalHighCh;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabelDevice;
        private System.Windows.Forms.ContextMenuStrip contextMenuSpectrumPlot1;
        private System.Windows.Forms.ToolStripStatusLabel toolStripSelectedDevice;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label labelLiveTime;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Label labelDeadTime;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.ProgressBar countRateBar;
        private USBSpect.Controls.ThumbnailsFlowLayoutPanel flowLayoutPanelThumbnails;
        private System.Windows.Forms.OpenFileDialog openFileDialogAnalysisConfig;
        private System.Windows.Forms.SaveFileDialog saveFileDialogAnalysisConfig;
        private System.Windows.Forms.ContextMenuStrip contextMenuStripPeak;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemEditPeakText;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemShowText;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemHideText;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemShowRoi;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemHideRoi;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemClearROIAdjustments;
        private System.Windows.Forms.ToolStripStatusLabel emptySpringLabel;
        private System.Windows.Forms.ToolStripStatusLabel updateStatusLabel;
        private System.Windows.Forms.ToolStripProgressBar updateStatusProgress;
        private SpectrumPlot spectrumPlot1;
        private System.Windows.Forms.ToolStripButton toolStripButton2;
        private USBSpect.Controls.DetectorInformationPanel detectorInformationPanel;
        private USBSpect.Controls.ROIInformationPanel roiInformationPanel;
        private USBSpect.Controls.CursorDataPanel cursorDataPanel;
        private System.Windows.Forms.TabControl mainTabView;
        private System.Windows.Forms.TabPage spectraTabPage;
        private System.Windows.Forms.TabPage monitorTabPage;
        private System.Windows.Forms.Panel panel2;
        private USBSpect.Controls.RateMonitorControl rateMonitorControl;
        private C1.Win.C1Ribbon.C1Ribbon ribbonBar;
        private C1.Win.C1Ribbon.RibbonApplicationMenu ribbonAppMenu;
        private C1.Win.C1Ribbon.RibbonConfigToolBar ribbonConfigToolBar1;
        private C1.Win.C1Ribbon.RibbonQat ribbonQat;
        private C1.Win.C1Ribbon.RibbonTab acquisitionRibbonTab;
        private C1.Win.C1Ribbon.RibbonGroup acquisitionTabPanel;
        private C1.Win.C1Ribbon.RibbonButton acquireButton;
        private C1.Win.C1Ribbon.RibbonButton clearAllButton;
        private C1.Win.C1Ribbon.RibbonGroup timeLimitsTabPanel;
        private C1.Win.C1Ribbon.RibbonNumericBox liveTimeNumeric;
        private C1.Win.C1Ribbon.RibbonNumericBox realTimeNumeric;
        private C1.Win.C1Ribbon.RibbonGroup autoRepeatsTabPanel;
        private C1.Win.C1Ribbon.RibbonNumericBox repeatsNumeric;
        private C1.Win.C1Ribbon.RibbonTextBox repeatsPrefixText;
        private C1.Win.C1Ribbon.RibbonCheckBox clearRepeatsCheck;
        private C1.Win.C1Ribbon.RibbonTab setupRibbonTab;
        private C1.Win.C1Ribbon.RibbonGroup activeDeviceTabPanel;
        private C1.Win.C1Ribbon.RibbonComboBox activeGammaDropdown;
        private C1.Win.C1Ribbon.RibbonComboBox activeNeutronDropdown;
        private C1.Win.C1Ribbon.RibbonGroup measurementTabPanel;
        private C1.Win.C1Ribbon.RibbonToggleButton deviceSettingsButton;
        private C1.Win.C1Ribbon.RibbonButton measurementInformationButton;
        private C1.Win.C1Ribbon.RibbonButton measurementDBFileItem;
        private C1.Win.C1Ribbon.RibbonButton saveMeasurementFileItem;
        private C1.Win.C1Ribbon.RibbonButton saveMeasurementAsFileItem;
        private C1.Win.C1Ribbon.RibbonButton openFileFileItem;
        private C1.Win.C1Ribbon.RibbonMenu printMenuFileItem;
        private C1.Win.C1Ribbon.RibbonButton printSettingsFileItem;
        private C1.Win.C1Ribbon.RibbonButton printPreviewFileItem;
        private C1.Win.C1Ribbon.RibbonButton printFileItem;
        private C1.Win.C1Ribbon.RibbonTab graphRibbonTab;
        private C1.Win.C1Ribbon.RibbonGroup xAxisTabPanel;
        private C1.Win.C1Ribbon.RibbonGroup yAxisTabPanel;
        private C1.Win.C1Ribbon.RibbonGroup displayModeTabPanel;
        private C1.Win.C1Ribbon.RibbonGroup zoomTabPanel;
        private C1.Win.C1Ribbon.RibbonGroup roiTabPanel;
        private C1.Win.C1Ribbon.RibbonComboBox xAxisIntervalDropdown;
        private C1.Win.C1Ribbon.RibbonNumericBox xAxisRangeNumeric;
        private C1.Win.C1Ribbon.RibbonComboBox verticalScaleDropdown;
        private C1.Win.C1Ribbon.RibbonComboBox axisTypeDropdown;
        private C1.Win.C1Ribbon.RibbonToggleButton energyOptionButton;
        private C1.Win.C1Ribbon.RibbonButton zoomInButton;
        private C1.Win.C1Ribbon.RibbonButton zoomOutButton;
        private C1.Win.C1Ribbon.RibbonButton zoomResetButton;
        private C1.Win.C1Ribbon.RibbonButton roiStartButton;
        private C1.Win.C1Ribbon.RibbonButton roiClearButton;
        private C1.Win.C1Ribbon.RibbonTab analysisRibbonTab;
        private C1.Win.C1Ribbon.RibbonGroup peakAnalysisTabPanel;
        private C1.Win.C1Ribbon.RibbonToggleButton peakAnalysisNuclidesButton;
        private C1.Win.C1Ribbon.RibbonToggleButton peakAnalysisOptionsButton;
        private C1.Win.C1Ribbon.RibbonToggleButton peakAnalysisResultsButton;
        private C1.Win.C1Ribbon.RibbonGroup activityAnalysisTabPanel;
        private C1.Win.C1Ribbon.RibbonToggleButton activityAnalysisNuclidesButton;
        private C1.Win.C1Ribbon.RibbonToggleButton activityAnalysisOptionsButton;
        private C1.Win.C1Ribbon.RibbonToggleButton activityAnalysisResultsButton;
        private C1.Win.C1Ribbon.RibbonTab helpRibbonTab;
        private C1.Win.C1Ribbon.RibbonGroup documentsTabPanel;
        private C1.Win.C1Ribbon.RibbonButton helpDocumentButton;
        private C1.Win.C1Ribbon.RibbonButton aboutButton;
        private C1.Win.C1Ribbon.RibbonGroup maintananceTabPanel;
        private C1.Win.C1Ribbon.RibbonButton enterNewLicenceButton;
        private C1.Win.C1Ribbon.RibbonButton checkForUpdatesButton;
        private C1.Win.C1Ribbon.RibbonSeparator ribbonSeparator2;
        private C1.Win.C1Ribbon.RibbonToggleButton scriptFileItem;
        private C1.Win.C1Ribbon.RibbonSeparator ribbonSeparator3;
        private C1.Win.C1Ribbon.RibbonLabel labelChannelsValue;
        private C1.Win.C1Ribbon.RibbonButton axisTypeLinearButton;
        private C1.Win.C1Ribbon.RibbonButton axisTypeLogButton;
        private C1.Win.C1Ribbon.RibbonSeparator ribbonSeparator4;
        private C1.Win.C1Ribbon.RibbonButton preferencesFileItem;
        private C1.Win.C1Ribbon.RibbonSeparator ribbonSeparator5;
        private C1.Win.C1Ribbon.RibbonButton exitFileItem;
        private C1.Win.C1Ribbon.RibbonTab deviceConfigurationRibbonTab;
        private C1.Win.C1Ribbon.RibbonGroup deviceConfigurationTabPage;
        private C1.Win.C1Ribbon.RibbonButton sigmaConfigurationButton;
        private C1.Win.C1Ribbon.RibbonButton lcsConfigurationButton;
        private C1.Win.C1Ribbon.RibbonButton cpgConfigurationButton;
        private C1.Win.C1Ribbon.RibbonTab reportsRibbonTab;
        private C1.Win.C1Ribbon.RibbonGroup generalReportTabPanel;
        private C1.Win.C1Ribbon.RibbonButton generateStandardReportButton;
        private C1.Win.C1Ribbon.RibbonGroup midaReportTabPanel;
        private C1.Win.C1Ribbon.RibbonButton midaReportSettingsButton;
        private C1.Win.C1Ribbon.RibbonButton midaGenerateReportButton;
        private C1.Win.C1Ribbon.RibbonButton autoCalibrateButton;
        private C1.Win.C1Ribbon.RibbonTab monitorRibbonTab;
        private C1.Win.C1Ribbon.RibbonGroup monitorsTabGroup;
        private C1.Win.C1Ribbon.RibbonButton createMonitorButton;
        private C1.Win.C1Ribbon.RibbonGroup Display;
        private C1.Win.C1Ribbon.RibbonMenu dbFileItem;
        private C1.Win.C1Ribbon.RibbonButton backupDatabaseFileItem;
        private C1.Win.C1Ribbon.RibbonButton restoreDatabaseFileItem;
        private C1.Win.C1Ribbon.RibbonButton managedDetectorsFileItem;
        private C1.Win.C1Ribbon.RibbonGroup analysisDisplayModeTabPanel;
        private C1.Win.C1Ribbon.RibbonToggleButton analysisEnergyOptionButton;
        private System.Windows.Forms.ToolStripStatusLabel repeatAcquisitionStatusLabel;
        private C1.Win.C1Ribbon.RibbonGroup aggregateTabPanel;
        private C1.Win.C1Ribbon.RibbonButton createAggregateButton;
        private C1.Win.C1Ribbon.RibbonGroup ribbonGroup1;
        private C1.Win.C1Ribbon.RibbonButton energyCalibrationButton;
        private C1.Win.C1Ribbon.RibbonLabel blankLabel2;
        private C1.Win.C1Ribbon.RibbonLabel blankLabel1;
        private C1.Win.C1Ribbon.RibbonToggleButton showPeakROIButton;
        private C1.Win.C1Ribbon.RibbonToggleButton showPeakCommentsButton;
        private C1.Win.C1Ribbon.RibbonComboBox rateMonitorIntervalDropdown;
        private C1.Win.C1Ribbon.RibbonGroup setupActivityAnalysisTabPanel;
        private C1.Win.C1Ribbon.RibbonButton radionuclideEfficiencyValueButton;
        private C1.Win.C1Ribbon.RibbonMenu peakAnalysisFavouritesDropDown;
        private C1.Win.C1Ribbon.RibbonButton peakAnalysisOrganiseFavouritesButton;
        private C1.Win.C1Ribbon.RibbonSeparator ribbonSeparator6;
        private C1.Win.C1Ribbon.RibbonButton peakAnalysisFavouritesSaveAsFavouriteButton;
        private C1.Win.C1Ribbon.RibbonMenu activityAnalysisFavouritesDropDown;
        private C1.Win.C1Ribbon.RibbonSeparator ribbonSeparator61;
        private C1.Win.C1Ribbon.RibbonButton activityAnalysisOrganiseFavouritesButton;
        private C1.Win.C1Ribbon.RibbonButton activityAnalysisFavouritesSaveAsFavouriteButton;
        private C1.Win.C1Ribbon.RibbonLabel activityAnalysisSpacer1;
        private C1.Win.C1Ribbon.RibbonLabel activityAnalysisSpacer2;
        private C1.Win.C1Ribbon.RibbonBottomToolBar ribbonBottomToolBar1;
        private C1.Win.C1Ribbon.RibbonToggleButton roiSubtractBackgroundButton;
        private C1.Win.C1Ribbon.RibbonTopToolBar ribbonTopToolBar1;
        private C1.Win.C1Ribbon.RibbonToggleButton roiShowHideButton;
        private C1.Win.C1Ribbon.RibbonButton roiEndButton;
        private C1.Win.C1Ribbon.RibbonGroup ribbonGroup2;
        private C1.Win.C1Ribbon.RibbonButton testButton;
        private System.Windows.Forms.ToolStrip spectraOptionsToolStrip;
        private System.Windows.Forms.ToolStripButton showHideAllSpectraToolButton;
        private System.Windows.Forms.ToolStripButton enableAllDetectorsToolButton;
        private C1.Win.C1Ribbon.RibbonButton roiFitGaussianButton;
        private C1.Win.C1Ribbon.RibbonLabel roiBlankLabel;
        private C1.Win.C1Ribbon.RibbonComboBox activeDoseDropdown;
        private C1.Win.C1Ribbon.RibbonGroup nuclidesPanel;
        private C1.Win.C1Ribbon.RibbonToggleButton analysisNuclideDBButton;
        private System.Windows.Forms.ToolStripButton closeAllFilesToolButton;
        private ScriptWorker m_scriptWorker;
        private const int DEFAULT_SIGMA_LLD = 80;
        private const double DEFAULT_SIGMA_EVENT_DEADTIME = 5.813e-05;
        private const int DEFAULT_TN15_LLD = 250;
        private const double DEFAULT_TN15_EVENT_DEADTIME = 5.813e-05;
        private const int OLD_VENDOR_ID = 1240;
        private const int BELLEVEX_VENDOR_ID = 10842;

        #region Peak Analysis
        // Peak analysis


        private bool _peakAnalysisDirty;

        /// <summary>
        /// Set by RecalcFwhmMultiplier from the active configuration's PeakWidthFWnMN, and 0 when
        /// no configuration is active.
        /// </summary>
        private double _fwhmMultiplier;

        /// <summary>
        /// Cache behind the PeakColors property; stays null until that property is first read.
        /// </summary>
        private List<SortableColor> _peakColors;

        /// <summary>
        /// Slot in PeakColors given to the next radiation source that has no colour yet.
        /// UpdateAnalysisDisplay advances it and wraps it to 0 on reaching PeakColors.Count, so
        /// colours repeat once the set is used up.
        /// </summary>
        private int _nextRadiationSourceColorIndex;

        /// <summary>
        /// Pass-through to the application settings singleton. The setter writes only when the
        /// value differs, so assigning the current value leaves the settings untouched.
        /// </summary>
        public long DefaultAnalysisConfig
        {
            get
            {
                return AppSettings.Instance.DefaultAnalysisConfig;
            }
            set
            {
                if (AppSettings.Instance.DefaultAnalysisConfig != value)
                {
                    AppSettings.Instance.DefaultAnalysisConfig = value;
                }
            }
        }

        /// <summary>
        /// Raw on/off choice. The setter below changes it only while the Analysis feature is
        /// licensed, and the getter ANDs it with the licence check again. A flag left true
        /// therefore reads as false once the feature is no longer available.
        /// </summary>
        private bool _isPeakAnalysisEnabled;
        public bool IsPeakAnalysisEnabled
        {
            get
            {
                // NOTE: Peak analysis is ON if there is a licence for it and a valid analysis config is
                // latched on - null analysis option is gone, no configs == no analysis
                return LicenceManager.Instance.IsFeatureAvailable(ProductFeatures.Analysis) && _isPeakAnalysisEnabled;
            }
            set
            {
                // Nothing happens when the value is unchanged or the Analysis feature is
                // unlicensed, so a request to enable without a licence is silently ignored.
                if ((_isPeakAnalysisEnabled != value) && LicenceManager.Instance.IsFeatureAvailable(ProductFeatures.Analysis))
                {
                    _isPeakAnalysisEnabled = value;
                    // Enabling only marks the analysis dirty; results and plot markers are rebuilt
                    // when UpdateAnalysis runs.
                    if (_isPeakAnalysisEnabled)
                    {
                        // Attempt to latch onto the analysis configuration
                        PeakAnalysisDirty = true;
                    }
                    else
                    {
                        // Was enabled, now need to disable
                        _hoverPeak = null;
                        // Both peak references are dropped so that neither keeps pointing at a
                        // marker that stops being maintained once analysis is off.
                        _activePeak = null;
                        // Clearing the flag means no recalculation is pending while analysis is
                        // off; enabling again sets it back to true.
                        PeakAnalysisDirty = false;
                        // With the flag now false, UpdateAnalysisDisplay hides the peak layer on
                        // every gamma graph and skips the table refresh. This happens only if an
                        // analysis configuration is active, because that method returns before
                        // doing anything otherwise.
                        UpdateAnalysisDisplay(false);
                    }
                }
            }
        }

        /// <summary>
        /// Whether or not some source data for the analysis has changed, so the analysis needs
        /// to be recalculated.
        /// </summary>
        public bool PeakAnalysisDirty
        {
            get
            {
                return _peakAnalysisDirty;
            }
            // Plain setter with no side effects. In this region it is set true on enabling, and
            // false after UpdateAnalysis or on disabling.
            set { _peakAnalysisDirty = value;}
        }


        /// <summary>
        /// Show or hide the peak analysis nuclides (configuration) window
        /// </summary>
        /// <param name="show"></param>
        /// <returns></returns>
        private bool ShowPeakAnalysisNuclidesForm(bool show)
        {
            // Returns true only when the window was hidden and has just been shown. Asking to show
            // an already visible window, or asking to hide, returns false.
            bool rc = false;

            // The form is fetched from the WindowMgr singleton by its ID, and its Visible state
            // alone decides whether the call shows it, closes it or does nothing.
            PeakAnalysisNuclidesForm wnd = WindowMgr.Instance.GetWindow<PeakAnalysisNuclidesForm>(WindowMgr.WindowID.PeakAnalysisNuclides);

            if (show)
            {
                if (!wnd.Visible)
                {
                    // The configuration is assigned before Show so that the form's first display
                    // is already bound to it. It can be null, since other members here check
                    // ActivePeakAnalysis for null.
                    wnd.AnalysisConfig = ActivePeakAnalysis;
                    
                    // Show(this) makes the main window the owner, the standard WinForms
                    // owned-window relation that keeps the form above this window and minimises it
                    // along with it.
                    wnd.Show(this);
                    rc = true;
                }
            }
            else
            {
                if (wnd.Visible)
                {
                    wnd.Close();
                }
            }
            return rc;
        }

        /// <summary>
        /// Show or hide the peak analysis table form
        /// </summary>
        /// <param name="show"></param>
        /// <returns></returns>
        private bool ShowPeakAnalysisTableForm(bool show)
        {
            bool rc = false;
            PeakAnalysisTableForm wnd = WindowMgr.Instance.GetWindow<PeakAnalysisTableForm>(WindowMgr.WindowID.PeakAnalysisTable);
            if (show)
            {
                if (!wnd.Visible)
                {
                    // The as cast yields null when the active graph is not a GammaGraph, so the
                    // table can open with no measurement attached.
                    wnd.Measurement = ActiveMeasurementGraph as GammaGraph;
                    wnd.Show(this);
                    rc = true;
                }
            }
            else
            {
                if (wnd.Visible)
                {
                    wnd.Close();
                }
            }
            return rc;
        }

        /// <summary>
        /// Show or hide the peak analysis settings form
        /// </summary>
        /// <param name="show"></param>
        /// <returns></returns>
        private bool ShowPeakAnalysisOptionsForm(bool show)
        {
            bool rc = false;
            PeakAnalysisOptionsForm wnd = WindowMgr.Instance.GetWindow<PeakAnalysisOptionsForm>(WindowMgr.WindowID.PeakAnalysisOptions);
            if (show)
            {
                if (!wnd.Visible)
                {
                    // Bound the same way as the nuclides form: the options form receives the
                    // active configuration, which may be null.
                    wnd.AnalysisConfig = ActivePeakAnalysis;
                    wnd.Show(this);
                    rc = true;
                }
            }
            else
            {
                if (wnd.Visible)
                {
                    wnd.Close();
                }
            }
            return rc;
        }

        /// <summary>
        /// Only recomputes the width multiplier from whichever configuration is active at call
        /// time; with none active the multiplier becomes 0.
        /// </summary>
        public void InitialiseAnalysis()
        {
            RecalcFwhmMultiplier();
        }

        /// <summary>
        /// Respond to any changes whenever the active analysis is changed
        /// </summary>
        private void OnActiveAnalysisChanged(IMeasurementGraph oldGraph)
        {
            // Detach first: the three handlers are removed from the previous gamma graph's
            // configuration so that events from a configuration that is no longer active stop
            // reaching this form. A null or non-gamma old graph has nothing to detach.
            if (oldGraph is GammaGraph)
            {
                var gmaOld = oldGraph as GammaGraph;
                if (oldGraph != null && gmaOld.PeakAnalysisConfig != null)
                {
                    gmaOld.PeakAnalysisConfig.RadiationSourceChanged -= _analysisConfig_RadiationSourceChanged;
                    gmaOld.PeakAnalysisConfig.EnergyLineChanged -= _analysisConfig_EnergyLineChanged;
                    gmaOld.PeakAnalysisConfig.PropertyChanged -= _analysisConfig_PropertyChanged;
                }
            }

            // The same three handlers are attached to the newly active configuration, if there is
            // one.
            if (ActivePeakAnalysis != null)
            {
                ActivePeakAnalysis.RadiationSourceChanged += _analysisConfig_RadiationSourceChanged;
                ActivePeakAnalysis.EnergyLineChanged += _analysisConfig_EnergyLineChanged;
                ActivePeakAnalysis.PropertyChanged += _analysisConfig_PropertyChanged;
            }
            // gma is null when the new active graph is not a gamma graph; in that case every
            // visible tool window below is closed.
            var gma = ActiveMeasurementGraph as GammaGraph;
            var analysisTableForm = 
                    WindowMgr.Instance.GetWindow<PeakAnalysisTableForm>(WindowMgr.WindowID.PeakAnalysisTable);

            // All three tool windows follow the same rule. An open window is rebound when the
            // active graph is a gamma graph whose spectrum has a valid calibration, and closed
            // otherwise. Hidden windows are left alone; the Show helpers bind them when they are
            // opened.
            if (analysisTableForm.Visible)          
            {
                if (gma != null && gma.Spectrum != null && gma.Spectrum.CalibrationValid)
                {
                    analysisTableForm.Measurement = gma;
                }
                else
                {
                    // Close the table - we don't have a valid spectrum active now
                    analysisTableForm.Close();
                }
            }

            var analysisNuclidesWindow = WindowMgr.Instance.GetWindow<PeakAnalysisNuclidesForm>(WindowMgr.WindowID.PeakAnalysisNuclides);
            if (analysisNuclidesWindow.Visible)
            {
                if (gma != null && gma.Spectrum != null && gma.Spectrum.CalibrationValid)
                {
                    analysisNuclidesWindow.AnalysisConfig = ActivePeakAnalysis;
                }
                else
                {
                    // Close the window - we don't have a valid spectrum active now
                    analysisNuclidesWindow.Close();
                }
            }

            var analysisOptionsWindow = WindowMgr.Instance.GetWindow<PeakAnalysisOptionsForm>(WindowMgr.WindowID.PeakAnalysisOptions);
            if (analysisOptionsWindow.Visible)
            {
                if (gma != null && gma.Spectrum != null && gma.Spectrum.CalibrationValid)
                {
                    analysisOptionsWindow.AnalysisConfig = ActivePeakAnalysis;
                }
                else
                {
                    // Close the window - we don't have a valid spectrum active now
                    analysisOptionsWindow.Close();
                }
            }
        }

        /// <summary>
        /// Make the peak analysis results visible/hidden
        /// </summary>
        public void ShowPeakAnalysisWindows(bool enable)
        {
            // Each form is shown only if WindowMgr reports it hidden, and the Show helpers check
            // Visible again themselves, so repeated calls do not reopen or rebind windows that are
            // already up.
            if (enable)
            {
                // Show the analysis configuration form if not already visible
                if (!WindowMgr.Instance.IsVisible(WindowMgr.WindowID.PeakAnalysisNuclides))
                {
                    ShowPeakAnalysisNuclidesForm(true);
                }

                // Show the analysis results form if not already visible
                if (!WindowMgr.Instance.IsVisible(WindowMgr.WindowID.PeakAnalysisTable))
                {
                    ShowPeakAnalysisTableForm(true);
                }

                // Show the analysis options form if not already visible
                if (!WindowMgr.Instance.IsVisible(WindowMgr.WindowID.PeakAnalysisOptions))
                {
                    ShowPeakAnalysisOptionsForm(true);
                }

                // This goes through the licence-gated setter, so without the Analysis feature the
                // windows still open but the flag stays false.
                IsPeakAnalysisEnabled = true;
            }
            else
            {
                
                // Hide the analysis configuration form if currently visible
                if (WindowMgr.Instance.IsVisible(WindowMgr.WindowID.PeakAnalysisNuclides))
                {
                    ShowPeakAnalysisNuclidesForm(false);
                }

                // Hide the analysis results form if currently visible
                if (WindowMgr.Instance.IsVisible(WindowMgr.WindowID.PeakAnalysisTable))
                {
                    ShowPeakAnalysisTableForm(false);
                }

                // Hide the analysis options form if currently visible
                if (WindowMgr.Instance.IsVisible(WindowMgr.WindowID.PeakAnalysisOptions))
                {
                    ShowPeakAnalysisOptionsForm(false);
                }

                // Switching off runs the setter's disable path, which clears the peak references,
                // drops any pending recalculation and refreshes the plot.
                IsPeakAnalysisEnabled = false;

                // But don't change the latched active analysis
            }
            // These controls follow the effective state read back from the property, not the
            // requested one. For example, enable = true without a licence leaves the peak ROI,
            // peak comments and favourites controls all disabled.
            showPeakROIButton.Enabled = IsPeakAnalysisEnabled;
            showPeakCommentsButton.Enabled = IsPeakAnalysisEnabled;

            this.peakAnalysisFavouritesDropDown.Enabled = IsPeakAnalysisEnabled;
        }

        /// <summary>
        /// Perform an update of the analysis using the current analysis configuration, settings and spectrum. There
        /// must be a valid analysis configuration and active spectrum (with valid calibration).
        /// </summary>
        public void UpdateAnalysis()
        {
            // Only perform the calculations if there is an active analysis
            if (ActivePeakAnalysis != null)
            {
                // Precondition: while a configuration is active, ActiveMeasurementGraph must be a
                // GammaGraph, because the cast result is dereferenced without a null check.
                var gma = ActiveMeasurementGraph as GammaGraph;
                // Results are written into the graph's own PeakAnalysisResults, which
                // UpdateAnalysisDisplay reads back to build the plot markers and the colour map.
                ActivePeakAnalysis.UpdateAnalysis(gma.Spectrum, gma.PeakAnalysisResults);
            }
            // The flag is cleared even when no configuration is active, so a pending request is
            // dropped rather than kept.
            PeakAnalysisDirty = false;
            // The display refresh follows straight away so that the results table and plot markers
            // reflect the newly computed results.
            UpdateAnalysisDisplay(true);
        }


        /// <summary>
        /// Perform plotting updates relating to peak analysis
        /// </summary>
        public void UpdateAnalysisDisplay(bool timerEvent)
        {
            // Both values are read once. The loop below uses gma for the results and graph for the
            // markers; these are the same object, because markers are built only when graph is the
            // active graph.
            AnalysisConfig config = ActivePeakAnalysis;
            GammaGraph gma = ActiveMeasurementGraph as GammaGraph;

            // With no configuration nothing is touched, including the visibility of markers
            // already on the plot.
            if (config == null)
            {
                return;
            }

            // Update the peak analysis results window if it's open and peak analysis is currently enabled
            if (IsPeakAnalysisEnabled && WindowMgr.Instance.IsVisible(WindowMgr.WindowID.PeakAnalysisTable))
            {
                // The table is refreshed only while analysis is enabled, even if its window
                // happens to be open.
                WindowMgr.Instance.GetWindow<PeakAnalysisTableForm>(WindowMgr.WindowID.PeakAnalysisTable).RefreshAnalysisResults();
            }

            // Set plot object global config based on config
            spectrumPlot1.HideAllPeakText = config.HideAllText;
            // The configuration-wide hide switches apply to the whole plot; the per-line HideText
            // and HideRoi settings are applied to each marker further down.
            spectrumPlot1.HideAllPeakRois = config.HideAllRoi;

            // Only the active gamma graph gets markers, and only while analysis is enabled. Every
            // other graph has its peak layer hidden, but its PeakInfo list is left in place.
            foreach (GammaGraph graph in GammaArray)
            {

                if (IsPeakAnalysisEnabled && graph == ActiveMeasurementGraph)
                {

                    var trace = graph.Trace;
                    var peaks = trace.Peaks;
                    // Holds the DBId of each energy line placed in this pass. The sweep after the
                    // loop uses it to remove markers whose line is no longer included in the
                    // results.
                    Dictionary<Guid, PeakInfo> matchedPeaks = new Dictionary<Guid, PeakInfo>();

                    var spectrum = graph.Spectrum;
                    // Markers are rebuilt only while the spectrum reports IsTransforming, since
                    // the positions below are converted through spectrum.Transformation.EnergyCal.
                    // Otherwise the existing markers are left as they were, but still shown.
                    if (spectrum.IsTransforming)
                    {
                        trace.PeaksVisible = true;

                        // Sort out the line colours

                        foreach (RadiationSourceAnalysis source in gma.PeakAnalysisResults.RadiationSources)
                        {
                            System.Drawing.Color colorIndex;
                            if (!_radiationSourceColors.TryGetValue(source.RadiationSource, out colorIndex))
                            {
                                colorIndex = PeakColors[_nextRadiationSourceColorIndex].Color;
                                _radiationSourceColors.Add(source.RadiationSource, colorIndex);

                                if (++_nextRadiationSourceColorIndex >= PeakColors.Count)
                                {
                                    _nextRadiationSourceColorIndex = 0;
                                }
                            }

                            // Match this radiation source with peaks on the plot
                            foreach (var analysis in source.EnergyLines)
                            {
                                // Lines excluded from the results get no marker. Any marker they
                                // already had is removed by the sweep below, because their DBId
                                // never enters matchedPeaks.
                                if (analysis.IncludedInResults)
                                {
                                    // The peak collection's indexer finds the existing marker for
                                    // this line analysis. Null means there is none yet, so a new
                                    // one is created and added only after all of its fields are
                                    // filled.
                                    var peakInfo = peaks[analysis];
                                    bool addPeakInfo = false;
                                    if (peakInfo == null)
                                    {
                                        peakInfo = new PeakInfo(analysis);
                                        addPeakInfo = true;
                                    }

                                    // Per-line display settings (user text and hide switches) come
                                    // from the configuration, indexed by the energy line cast to
                                    // MSEnergyLine.
                                    var lineConfig = config[analysis.EnergyLine as MSEnergyLine];

                                    peakInfo.Title = source.NuclideName;
                                    peakInfo.SubTitle = analysis.Energy.ToString("0.00");
                                    peakInfo.Text = lineConfig.UserText;
                                    peakInfo.TextVisible = !lineConfig.HideText;
                                    // Bounds need a Valid analysis and a line not marked HideRoi,
                                    // highlighted bounds need only a Valid analysis, and IsValid
                                    // also needs PeakDetected. Example: a Valid line with HideRoi
                                    // set and no detected peak shows only highlighted bounds, and
                                    // IsValid is false.
                                    peakInfo.BoundsVisible = analysis.State == AnalysisState.Valid && (!lineConfig.HideRoi);
                                    peakInfo.HighlightedBoundsVisible = analysis.State == AnalysisState.Valid;
                                    // CentreX and PeakX convert energies to channels through the
                                    // spectrum's energy calibration. LowX and HighX are copied
                                    // directly from the analysis's ROI channel values, so all four
                                    // x values are in channels.
                                    peakInfo.CentreX = spectrum.Transformation.EnergyCal.ToChannel(analysis.Energy);
                                    peakInfo.PeakY = analysis.PeakGrossCount;
                                    peakInfo.PeakX = spectrum.Transformation.EnergyCal.ToChannel(analysis.PeakEnergy);
                                    peakInfo.LowX = analysis.RoiLowChannel;
                                    peakInfo.HighX = analysis.RoiHighChannel;
                                    peakInfo.BackgroundSlope = analysis.BackgroundSlope;
                                    peakInfo.BackgroundOffset = analysis.BackgroundOffset;
                                    peakInfo.IsValid = analysis.State == AnalysisState.Valid && analysis.PeakDetected;
                                    // Centre, bounds and text all take the source's colour, so
                                    // every line of one nuclide is drawn in the same colour.
                                    peakInfo.CentreColor = colorIndex;
                                    peakInfo.BoundColor = colorIndex;
                                    peakInfo.TextColor = colorIndex;

                                    if (addPeakInfo)
                                    {
                                        peaks.Add(peakInfo);

                                    }

                                    var msEnergyLineAnalysis = analysis.EnergyLine as MSEnergyLine;
                                    // Dictionary.Add throws ArgumentException on a repeated key,
                                    // so each included line in one pass must carry a distinct
                                    // DBId.
                                    matchedPeaks.Add(msEnergyLineAnalysis.DBId, peakInfo);
                                }
                            }
                        }

                        // Walking from the end lets Remove run inside the loop without shifting
                        // entries that are still to be visited. Example: with markers for DBIds 3,
                        // 7 and 9 where only 3 and 9 matched, index 1 is removed and index 0 is
                        // still visited next.
                        for (int i = peaks.Peaks.Count - 1; i >= 0; i--)
                        {
                            var peakInfo = peaks.Peaks[i];
                            var msEnergyLineAnalysis = peakInfo.EnergyLineAnalysis.EnergyLine as MSEnergyLine;
                            if (!matchedPeaks.ContainsKey(msEnergyLineAnalysis.DBId))
                            {
                                peaks.Remove(peakInfo);
                            }
                        }

                    }
                }
                else
                {
                    // Hiding only clears visibility; these markers reappear if this graph becomes
                    // active while analysis is enabled.
                    graph.Trace.PeaksVisible = false;
                }
            }
            // A single repaint request covers every graph changed in the loop.
            spectrumPlot1.Invalidate();
        }

        private bool LoadAnalysisConfig()
        {
            return false;
        }

        /// <summary>
        /// Built once, on first read, by GetBrightColorSet from the normal and highlight cursor
        /// colours, then reused. Its Count bounds _nextRadiationSourceColorIndex.
        /// </summary>
        private List<SortableColor> PeakColors
        {
            get
            {
                if (_peakColors == null)
                {
                    _peakColors = SortableColor.GetBrightColorSet(new SortableColor[] { new SortableColor(COLOR_CURSORNORMAL), new SortableColor(COLOR_CURSORHIGHLIGHT) });
                }
                return _peakColors;
            }
        }

        private const int PEAK_ANALYSIS_UPDATE_RATE = 500;

        /// <summary>
        /// Computes sqrt(ln(1/f) / ln 2) with f = PeakWidthFWnMN; for a Gaussian this is the width
        /// at fraction f of the maximum divided by the FWHM. Example: f = 0.5 gives 1, and f = 0.1
        /// gives sqrt(2.3026 / 0.6931), about 1.82. f = 1 gives 0, f = 0 gives infinity and f above
        /// 1 gives NaN; with no configuration active the result is 0.
        /// </summary>
        private void RecalcFwhmMultiplier()
        {
            if (ActivePeakAnalysis != null)
            {
                _fwhmMultiplier = Math.Sqrt(-Math.Log(ActivePeakAnalysis.PeakWidthFWnMN) / Math.Log(2));
            }
            else
            {
                _fwhmMultiplier = 0;
            }
        }

        /// <summary>
        /// Change the text in the peak matching the given energy line.
        /// </summary>
        /// <param name="peakInfo"></param>
        public void HandlePeakTextChanged(PeakInfo peakInfo)
        {
            // Stores the marker's edited text as UserText on the matching line in the active
            // configuration; with no configuration the edit is not stored. UpdateAnalysisDisplay
            // copies UserText back into peakInfo.Text, so an edit survives the next display
            // refresh only if it was stored here.
            if (ActivePeakAnalysis != null)
            {
                ActivePeakAnalysis[peakInfo.EnergyLineAnalysis.EnergyLine as MSEnergyLine].UserText = peakInfo.Text;
            }
        }
        #endregion
    }
}
