using System.ComponentModel;

namespace USBSpect
{
	/// <summary>
	/// What the gamma, neutron and dose graphs share: identity, name, detector and visibility,
	/// with change notification.
	/// </summary>
	public abstract class MeasurementGraph : IMeasurementGraph, INotifyPropertyChanged
	{
		public delegate void DetectorChangedHandler(Detector previousDetector, Detector newDetector);

		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Raised after the detector was replaced, with the old and the new one (either may be null).
		/// </summary>
		public event DetectorChangedHandler DetectorChanged;

		private Detector _detector;
		private bool _visible = true;
		private string _name;

		protected MeasurementGraph(int uniqueID, string name)
		{
			UniqueID = uniqueID;
			_name = name;
		}

		public int UniqueID { get; private set; }

		/// <summary>
		/// The name the graph is shown under; the measurement keeps the name it was given.
		/// </summary>
		public virtual string Name
		{
			get { return _name; }
			set
			{
				if (_name != value)
				{
					_name = value;
					OnPropertyChanged("Name");
				}
			}
		}

		public abstract bool Saved { get; }

		public abstract double RealTime { get; }

		public abstract double LiveTime { get; }

		/// <summary>
		/// The detector the measurement comes from; null for a file or database measurement.
		/// </summary>
		public Detector Detector
		{
			get { return _detector; }
			set
			{
				if (_detector != value)
				{
					Detector previous = _detector;
					_detector = value;
					OnDetectorChanged(previous, value);
					DetectorChanged?.Invoke(previous, value);
					OnPropertyChanged("Detector");
				}
			}
		}

		/// <summary>
		/// True while the measurement comes from a detector.
		/// </summary>
		public bool IsDetectorSpectrum
		{
			get { return _detector != null; }
		}

		public virtual bool Visible
		{
			get { return _visible; }
			set
			{
				if (_visible != value)
				{
					_visible = value;
					OnPropertyChanged("Visible");
				}
			}
		}

		/// <summary>
		/// Seconds of dead time per counted event; the detector's when there is one.
		/// </summary>
		public double EventDeadTime
		{
			get { return _detector != null ? _detector.EventDeadTime : _eventDeadTime; }
			set
			{
				_eventDeadTime = value;
				if (_detector != null)
					_detector.EventDeadTime = value;
			}
		}
		private double _eventDeadTime;

		protected virtual void OnDetectorChanged(Detector previousDetector, Detector newDetector)
		{
		}

		protected void OnPropertyChanged(string propertyName)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}

		public override string ToString()
		{
			return Name;
		}
	}
}
