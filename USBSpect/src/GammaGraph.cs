using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using SpectDB;
using USBSpect.Controls;

namespace USBSpect
{
	/// <summary>
	/// A gamma spectrum as the main window shows it: its plot trace and ROI trace, ROIs, peak and
	/// activity analysis, and saving to the database. Changes of the spectrum are passed on as the
	/// graph's own events.
	/// </summary>
	public class GammaGraph : MeasurementGraph
	{
		public delegate void TraceColourChangedHandler(GammaGraph graph, Color previousColour, Color newColour);

		public event EventHandler AggregationChanged;
		public event EventHandler AggregationDataChanged;
		public event EventHandler CanBeAggregatedChanged;
		public event EventHandler CalibrationChanged;
		public event EventHandler DataChanged;
		public event EventHandler SavedChanged;
		public event EventHandler ActiveROIAnalysisResultsChanged;
		public event TraceColourChangedHandler TraceColourChanged;

		private readonly Spectrum _spectrum;
		private ROIAnalysisResults _activeROIAnalysisResults;
		private bool _canBeAggregated;
		private int _aggregationInputCount;
		private bool _lastSaved;
		private XAxisModeType _xAxisMode;

		public GammaGraph(string name, Spectrum spectrum, int uniqueID, int spectrumSize, Color plotColor, Color roiColor)
			: base(uniqueID, name)
		{
			_spectrum = spectrum;
			_spectrum.Name = name;
			InitialColor = plotColor;

			// The traces follow the spectrum's own channels (a file may hold fewer than the display).
			int channels = spectrum.Counts.Count;
			Trace = new Trace(name, channels, spectrum.Counts, true);
			Trace.LinePen = new Pen(plotColor, 1);
			Trace.SymbolPen = new Pen(plotColor);
			Trace.DrawMode = Trace.DrawModeType.Line;
			ROITrace = new Trace(name + " ROI", channels, channels, false);
			ROITrace.LinePen = new Pen(roiColor, 1);
			ROITrace.SymbolPen = new Pen(roiColor);
			ROITrace.DrawMode = Trace.DrawModeType.Line;
			ROITrace.Fill = true;
			MaskROI = new ROIMask(spectrum.Counts.Count);

			PeakAnalysisResults = new AnalysisResults();
			ActivityAnalysisResults = new ActivityAnalysisResults();

			_canBeAggregated = EvaluateCanBeAggregated();
			_aggregationInputCount = spectrum.AggregationInputs.Length;
			_lastSaved = Saved;

			_spectrum.DataChanged += Spectrum_DataChanged;
			_spectrum.IsDirtySet += Spectrum_IsDirtySet;
			_spectrum.PropertyChanged += Spectrum_PropertyChanged;
			_spectrum.energyCalib.CalibrationChanged += EnergyCalib_CalibrationChanged;
		}

		public Spectrum Spectrum
		{
			get { return _spectrum; }
		}

		/// <summary>
		/// The counts as the trace shows them.
		/// </summary>
		public IList<long> Counts
		{
			get { return Trace.Y; }
		}

		public override string Name
		{
			get { return base.Name; }
			set
			{
				if (base.Name != value)
				{
					Trace.Id = value;
					base.Name = value;
				}
			}
		}

		/// <summary>
		/// Saved in the database, or holding nothing worth saving.
		/// </summary>
		public override bool Saved
		{
			get { return _spectrum.saved || !_spectrum.HasData; }
		}

		/// <summary>
		/// The spectrum has changes that are not in the database.
		/// </summary>
		public bool RequiresSave
		{
			get { return !Saved; }
		}

		public override double RealTime
		{
			get { return _spectrum.RealTime; }
		}

		public override double LiveTime
		{
			get { return _spectrum.LiveTime; }
		}

		public override bool Visible
		{
			get { return base.Visible; }
			set
			{
				Trace.Visible = value;
				base.Visible = value;
			}
		}

		public Trace Trace { get; private set; }

		/// <summary>
		/// The counts of the ROI channels only (others -1), filled in by the main window.
		/// </summary>
		public Trace ROITrace { get; private set; }

		/// <summary>
		/// The ROIs are shown for this graph (the main window shows them for the active one); the
		/// ROI trace itself is shown while this is set and the graph is on screen.
		/// </summary>
		public bool ROIVisible { get; set; }

		public ROIMask MaskROI { get; private set; }

		/// <summary>
		/// The colour the graph was given when it was made, from the main window's colour pool.
		/// </summary>
		public Color InitialColor { get; private set; }

		public Color TraceColor
		{
			get { return Trace.LinePen.Color; }
			set
			{
				Color previous = Trace.LinePen.Color;
				if (previous != value)
				{
					Trace.LinePen = new Pen(value, Trace.LinePen.Width);
					Trace.SymbolPen = new Pen(value);
					TraceColourChanged?.Invoke(this, previous, value);
				}
			}
		}

		/// <summary>
		/// The spectrum's transformation: the energy intervals it is shown and analysed in.
		/// </summary>
		public TransformConfig Transformation
		{
			get { return _spectrum.Transformation; }
			set
			{
				if (_spectrum.Transformation != null)
				{
					_spectrum.Transformation.Changed -= Transformation_Changed;
					_spectrum.Transformation.EnergyCal.CalibrationChanged -= Transformation_Changed;
				}
				_spectrum.Transformation = value;
				if (value != null)
				{
					value.Changed += Transformation_Changed;
					value.EnergyCal.CalibrationChanged += Transformation_Changed;
				}
				UpdateTrace();
			}
		}

		/// <summary>
		/// In energy mode the trace shows the spectrum's counts as it gives them for its energy
		/// intervals (Spectrum.Counts), otherwise the channels as acquired.
		/// </summary>
		public XAxisModeType XAxisMode
		{
			get { return _xAxisMode; }
			set
			{
				_xAxisMode = value;
				UpdateTrace();
			}
		}

		/// <summary>
		/// Points the trace at the counts it shows; a change of their number resizes the traces and
		/// starts a new ROI mask, since the old regions named other channels.
		/// </summary>
		private void UpdateTrace()
		{
			IList<long> counts = XAxisMode == XAxisModeType.Energy ? _spectrum.Counts : _spectrum.eventCounts;
			if (counts.Count != Trace.X.Length)
			{
				Trace.InitialiseX(counts.Count);
				ROITrace.Initialise(counts.Count);
				MaskROI = new ROIMask(counts.Count);
			}
			Trace.Y = counts;
		}

		private void Transformation_Changed(object sender, EventArgs e)
		{
			UpdateTrace();
		}

		public AnalysisConfig PeakAnalysisConfig { get; set; }

		public AnalysisResults PeakAnalysisResults { get; private set; }

		public ActivityAnalysisConfig ActivityAnalysisConfig { get; set; }

		public ActivityAnalysisResults ActivityAnalysisResults { get; private set; }

		/// <summary>
		/// The statistics of the ROI the cursor is in; null when it is in none.
		/// </summary>
		public ROIAnalysisResults ActiveROIAnalysisResults
		{
			get { return _activeROIAnalysisResults; }
			set
			{
				_activeROIAnalysisResults = value;
				ActiveROIAnalysisResultsChanged?.Invoke(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// The spectrum may be an input of an aggregate: it is no aggregate itself.
		/// </summary>
		public bool CanBeAggregated
		{
			get { return EvaluateCanBeAggregated(); }
		}

		private bool EvaluateCanBeAggregated()
		{
			return _spectrum.SpectrumType != SpectrumType.Aggregate && !_spectrum.IsAggregating;
		}

		protected override void OnDetectorChanged(Detector previousDetector, Detector newDetector)
		{
			if (newDetector != null)
			{
				_spectrum.DetectorID = newDetector.DBId;
				_spectrum.DetectorSerialNumber = newDetector.SerialNumber;
				_spectrum.DetectorName = newDetector.Name;
				_spectrum.Name = newDetector.DisplayName;
				_spectrum.DetectorLLD = newDetector.LLD;
			}
		}

		/// <summary>
		/// Follows the thumbnail's colour choice.
		/// </summary>
		public void HookEvents(GammaThumbnail thumbnail, bool apply)
		{
			if (apply)
				thumbnail.ColorSelected += Thumbnail_ColorSelected;
			else
				thumbnail.ColorSelected -= Thumbnail_ColorSelected;
		}

		private void Thumbnail_ColorSelected(object sender, ColorSelectedEventArgs e)
		{
			TraceColor = e.Color;
		}

		public bool SaveSpectrumToDB(bool saveAsNew, List<GammaGraph> gammaArray, List<NeutronGraph> neutronArray)
		{
			return SaveSpectrumToDB(saveAsNew, null, gammaArray, neutronArray);
		}

		/// <summary>
		/// Saves the spectrum with its analysis configurations, under newName when given. A
		/// detector spectrum takes the neutron counts of the detectors' neutron graphs along.
		/// Aggregate inputs are saved too, and their graphs told. False when the save failed.
		/// </summary>
		public bool SaveSpectrumToDB(bool saveAsNew, string newName, List<GammaGraph> gammaArray, List<NeutronGraph> neutronArray)
		{
			if (!string.IsNullOrWhiteSpace(newName))
				_spectrum.Name = newName.Trim();

			if (IsDetectorSpectrum && neutronArray != null)
			{
				_spectrum.NeutronSummarys.Clear();
				foreach (NeutronGraph neutronGraph in neutronArray)
				{
					NeutronSummary summary = neutronGraph.CreateSummary();
					if (summary != null)
						_spectrum.NeutronSummarys.Add(summary);
				}
			}

			try
			{
				using (DBContext context = DB.CreateContext())
				{
					long measurementID = saveAsNew ? -1 : _spectrum.DBId;
					if (PeakAnalysisConfig != null)
					{
						PeakAnalysisConfig.SaveToDB(context, measurementID);
						_spectrum.AnalysisConfigID = PeakAnalysisConfig.DBId;
					}
					if (ActivityAnalysisConfig != null)
					{
						ActivityAnalysisConfig.SaveToDB(context, measurementID);
						_spectrum.ActivityAnalysisConfigID = ActivityAnalysisConfig.DBId;
					}
					if (_spectrum.Date == DateTime.MinValue)
						_spectrum.Date = DateTime.Now;
					_spectrum.SaveSpectrumToDB(context, saveAsNew);
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(string.Format("The measurement '{0}' could not be saved: {1}", Name, ex.Message), "Save Failed", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return false;
			}

			RaiseSavedChanged();
			if (gammaArray != null)
			{
				foreach (GammaGraph graph in gammaArray.Where(g => g != this && _spectrum.AggregationInputs.Contains(g.Spectrum)))
					graph.RaiseSavedChanged();
			}
			return true;
		}

		private void RaiseSavedChanged()
		{
			_lastSaved = Saved;
			SavedChanged?.Invoke(this, EventArgs.Empty);
		}

		private void Spectrum_IsDirtySet(object sender, EventArgs e)
		{
			if (_lastSaved != Saved)
				RaiseSavedChanged();
		}

		private void Spectrum_DataChanged(object sender, EventArgs e)
		{
			int inputs = _spectrum.AggregationInputs.Length;
			if (inputs != _aggregationInputCount)
			{
				_aggregationInputCount = inputs;
				AggregationChanged?.Invoke(this, EventArgs.Empty);
				UpdateCanBeAggregated();
			}
			else if (inputs > 0)
			{
				AggregationDataChanged?.Invoke(this, EventArgs.Empty);
			}
			UpdateTrace();
			DataChanged?.Invoke(this, EventArgs.Empty);
			if (_lastSaved != Saved)
				RaiseSavedChanged();
		}

		private void Spectrum_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "Name")
				OnPropertyChanged("Name");
			UpdateCanBeAggregated();
		}

		private void UpdateCanBeAggregated()
		{
			bool canBeAggregated = EvaluateCanBeAggregated();
			if (canBeAggregated != _canBeAggregated)
			{
				_canBeAggregated = canBeAggregated;
				CanBeAggregatedChanged?.Invoke(this, EventArgs.Empty);
			}
		}

		private void EnergyCalib_CalibrationChanged(object sender, EventArgs e)
		{
			UpdateTrace();
			CalibrationChanged?.Invoke(this, EventArgs.Empty);
		}
	}
}
