/*
 * Holds the settings for transforming a spectrum: an energy calibration, an interval count,
 * whether interpolation is restricted to integers, and an interpolation slope half-width. Each
 * setter raises Changed only when the new value differs, so listeners react only to real changes.
 * The copy constructor takes a Clone of the calibration and copies the three values but leaves
 * Changed without subscribers.
 */
using System;

namespace USBSpect
{
    /// <summary>
    /// Contains details of a transform on a spectrum
    /// </summary>
    public class TransformConfig
    {
        public event EventHandler Changed;
        /// <summary>
        /// This is replaced only by the copy constructor, and changes made inside the calibration
        /// do not raise Changed.
        /// </summary>
        public EnergyCalibration EnergyCal { get; private set; } = new EnergyCalibration();
        /// <summary>
        /// Math.Pow(2, 12) cast to int is 4096.
        /// </summary>
        private int _intervalCount = (int)Math.Pow(2, 12); //4k
        private bool _interpolateIntegersOnly = true;
        /// <summary>
        /// The first constructor leaves this at 0.
        /// </summary>
        private int _interpolationSlopeHalfWidth;

        public TransformConfig(int intervalCount, bool integersOnly)
        {
            _intervalCount = intervalCount;
            _interpolateIntegersOnly = integersOnly;
        }

        public TransformConfig(TransformConfig rhs)
        {
            EnergyCal = rhs.EnergyCal.Clone(-1);
            _intervalCount = rhs._intervalCount;
            _interpolateIntegersOnly = rhs._interpolateIntegersOnly;
            _interpolationSlopeHalfWidth = rhs._interpolationSlopeHalfWidth;
        }

        public int IntervalCount
        {
            get
            {
                return _intervalCount;
            }
            set
            {
                // Setting an equal value raises nothing, and setting 0 or a negative count is not
                // rejected here.
                if (_intervalCount != value)
                {
                    _intervalCount = value;
                    OnChanged();
                }
            }
        }

        public bool InterpolateIntegersOnly
        {
            get
            {
                return _interpolateIntegersOnly;
            }
            set
            {
                if (_interpolateIntegersOnly != value)
                {
                    _interpolateIntegersOnly = value;
                    OnChanged();
                }
            }
        }

        public int InterpolationSlopeHalfWidth
        {
            get
            {
                return _interpolationSlopeHalfWidth;
            }
            set
            {
                // An equal value raises nothing, and any int, including negatives, is accepted.
                if (_interpolationSlopeHalfWidth != value)
                {
                    _interpolationSlopeHalfWidth = value;
                    OnChanged();
                }
            }
        }

        /// <summary>
        /// Changed is raised synchronously with this object as sender, and nothing happens with no
        /// subscribers.
        /// </summary>
        void OnChanged()
        {
            if (Changed != null)
            {
                Changed(this, EventArgs.Empty);
            }
        }
    }
}
