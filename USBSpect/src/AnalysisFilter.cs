/*
 * Holds the settings for filtering analysis results: lower and upper bounds for half-life and
 * energy, a minimum relative intensity, a value named FwnmN, and four flags that switch the
 * individual filters on or off. Every public setter stores its value and raises PropertyChanged
 * only when the value differs from the stored one, so bound views refresh only on real changes.
 * The copy constructor takes all settings from another instance.
 */
using System;
using System.ComponentModel;

namespace USBSpect
{
    public class AnalysisFilter : INotifyPropertyChanged
    {
        private Double _minimumHalfLife;
        private Double _maximumHalfLife;

        /// <summary>
        /// Filter by set minimum value
        /// </summary>
        private Double _minimumRelativeIntensity = 0.1;

        public double MinimumHalfLife
        {
            get => _minimumHalfLife;
            set
            {
                if (_minimumHalfLife != value)
                {
                    _minimumHalfLife = value;
                    NotifyPropertyChanged("MinimumHalfLife");
                }
            }
        }

        public double MaximumHalfLife
        {
            get => _maximumHalfLife;
            set
            {
                if (_maximumHalfLife != value)
                {
                    _maximumHalfLife = value;
                    NotifyPropertyChanged("MaximumHalfLife");
                }
            }
        }

        public double MinimumRelativeIntensity
        {
            get => _minimumRelativeIntensity;
            set
            {
                if (_minimumRelativeIntensity != value)
                {
                    _minimumRelativeIntensity = value;
                    NotifyPropertyChanged("MinimumRelativeIntensity");
                }
            }
        }

        /// <summary>
        /// Default energy window is 30 to 3000. Nothing here checks that the minimum stays below
        /// the maximum.
        /// </summary>
        private Double _minimumEnergy = 30;
        private Double _maximumEnergy = 3000;

        public double MinimumEnergy
        {
            get => _minimumEnergy;
            set
            {
                if (_minimumEnergy != value)
                {
                    _minimumEnergy = value;
                    NotifyPropertyChanged("MinimumEnergy");
                }
            }
        }

        public double MaximumEnergy
        {
            get => _maximumEnergy;
            set
            {
                if (_maximumEnergy != value)
                {
                    _maximumEnergy = value;
                    NotifyPropertyChanged("MaximumEnergy");
                }
            }
        }

        /// <summary>
        /// All four filter flags default to true, so every filter is active in a new instance.
        /// </summary>
        private bool _filterPassedEnergyLines = true;

        public bool FilterMinimumIntensity
        {
            get => _filterMinimumIntensity;
            set
            {
                if (_filterMinimumIntensity != value)
                {
                    _filterMinimumIntensity = value;
                    NotifyPropertyChanged("FilterMinimumIntensity");
                }
            }
        }

        public bool FilterEnergyRange
        {
            get => _filterEnergyRange;
            set
            {
                if (_filterEnergyRange != value)
                {
                    _filterEnergyRange = value;
                    NotifyPropertyChanged("FilterEnergyRange");
                }
            }
        }

        public bool FilterHalfLife
        {
            get => _filterHalfLife;
            set
            {
                if (_filterHalfLife != value)
                {
                    _filterHalfLife = value;
                    NotifyPropertyChanged("FilterHalfLife");
                }
            }
        }

        public bool FilterPassedEnergyLines
        {
            get => _filterPassedEnergyLines;
            set
            {
                if (_filterPassedEnergyLines != value)
                {
                    _filterPassedEnergyLines = value;
                    NotifyPropertyChanged("FilterPassedEnergyLines");
                }
            }
        }

        private bool _filterMinimumIntensity = true;
        private bool _filterEnergyRange = true;
        private bool _filterHalfLife = true;
        /// <summary>
        /// Defaults to 0.1, the same as the minimum relative intensity.
        /// </summary>
        private Double _fwnmN = 0.1;

        public Double FwnmN
        {
            get
            {
                return _fwnmN;
            }
            set
            {
                // With NaN this comparison is always true, so assigning NaN raises the event even
                // when NaN is already stored.
                if (_fwnmN != value)
                {
                    _fwnmN = value;
                    NotifyPropertyChanged("FwnmN");
                }
            }
        }

        public AnalysisFilter()
        {
        }

        /// <summary>
        /// Copies the settings but not the PropertyChanged subscribers, so the new instance starts
        /// with no listeners. Its later changes reach no one until something subscribes.
        /// </summary>
        public AnalysisFilter(AnalysisFilter rhs)
        {
            _filterEnergyRange = rhs._filterEnergyRange;
            _filterHalfLife = rhs._filterHalfLife;
            _filterMinimumIntensity = rhs._filterMinimumIntensity;
            _filterPassedEnergyLines = rhs._filterPassedEnergyLines;
            _maximumEnergy = rhs._maximumEnergy;
            _maximumHalfLife = rhs._maximumHalfLife;
            // Reads through the property rather than the field, which returns the same stored
            // value.
            _minimumEnergy = rhs.MinimumEnergy;
            _minimumHalfLife = rhs._minimumHalfLife;
            _minimumRelativeIntensity = rhs._minimumRelativeIntensity;
            _fwnmN = rhs._fwnmN;
        }

        /// <summary>
        /// When nothing is subscribed the event is null and the change is only stored, with no
        /// notification.
        /// </summary>
        private void NotifyPropertyChanged(String propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
