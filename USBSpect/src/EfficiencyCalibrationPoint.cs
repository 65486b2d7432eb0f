/*
 * Holds one calibration point: energy, measured efficiency and its absolute error, each raising
 * PropertyChanged only when its value changes. The copy constructor creates an independent point,
 * and points are ordered by energy alone.
 */
using System;
using System.ComponentModel;

namespace USBSpect
{
	public class EfficiencyCalibrationPoint : IComparable<EfficiencyCalibrationPoint>, INotifyPropertyChanged
	{
		#region Data Members
		private double _energy;

		public double Energy
		{
			get { return _energy; }
			set
			{
				if (_energy == value)
					return;
				_energy = value;
				this.OnPropertyChanged("Energy");
			}
		}

		private double _efficiency;

		public double Efficiency
		{
			get { return _efficiency; }
			set
			{
				if (_efficiency == value)
					return;
				_efficiency = value;
				this.OnPropertyChanged("Efficiency");
			}
		}

		private double _efficiencyError;

		public double EfficiencyError
		{
			get { return _efficiencyError; }
			set
			{
				if (_efficiencyError == value)
					return;
				_efficiencyError = value;
				this.OnPropertyChanged("EfficiencyError");
			}
		}
		#endregion

		public EfficiencyCalibrationPoint(double energy, double efficiency, double efficiencyError)
		{
			this.Energy = energy;
			this.Efficiency = efficiency;
			this.EfficiencyError = efficiencyError;
		}

		public EfficiencyCalibrationPoint(EfficiencyCalibrationPoint rhs)
		{
			this.Energy = rhs.Energy;
			this.Efficiency = rhs.Efficiency;
			this.EfficiencyError = rhs.EfficiencyError;
		}

		/// <summary>
		/// List.Sort in SaveToDB uses this, so stored and hashed points are in ascending energy;
		/// equal energies compare as equal.
		/// </summary>
		public int CompareTo(EfficiencyCalibrationPoint rhs)
		{
			return this.Energy.CompareTo(rhs.Energy);
		}

		public event PropertyChangedEventHandler PropertyChanged;
		protected void OnPropertyChanged(string propertyName)
		{
			if (this.PropertyChanged != null)
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
		}

	}
}
