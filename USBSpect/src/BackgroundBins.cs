/*
 * Holds a left and right count of background bins, where -1 on both sides marks the pair as
 * disabled. Equality compares both sides, and the hash combines them.
 */
using System;


namespace USBSpect
{
    public struct BackgroundBins
    {
        public BackgroundBins(Int32 lhs, Int32 rhs)
        {
            _lhs = lhs;
            _rhs = rhs;
        }
        public BackgroundBins(Int32 background)
        {
            _lhs = background;
            _rhs = background;
        }

        public int LeftBackground
        {
            get => _lhs;
            set => _lhs = value;
        }

        public int RightBackground
        {
            get => _rhs;
            set => _rhs = value;
        }

        /// <summary>
        /// Write-only; sets both sides to the same count.
        /// </summary>
        public int EqualBackgroundBins
        {
            set
            {
                _rhs = value;
                _lhs = value;
            }
        }

        /// <summary>
        /// Not adjusted for the disabled state: a disabled pair (-1, -1) returns -2.
        /// </summary>
        public int TotalBackgroundBins
        {
            get
            {
                return (LeftBackground + RightBackground);
            }
        }

        public bool IsDisabled
        {
            get { return (_rhs == -1 && _lhs == -1); }
            // Any assignment sets both sides to -1, whatever the value passed.
            set { _rhs = _lhs = -1; }
        }

        public override bool Equals(object obj)
        {
            return (obj is BackgroundBins && this == (BackgroundBins)obj);
        }

        public static bool operator ==(BackgroundBins a, BackgroundBins b)
        {
            return (a.LeftBackground == b.LeftBackground && a.RightBackground == b.RightBackground);
        }

        public static bool operator !=(BackgroundBins a, BackgroundBins b)
        {
            return !(a == b);
        }

        public override int GetHashCode()
        {
            // XOR of the two sides makes equal sides hash to 0, e.g. (3, 3), and makes mirrored
            // pairs such as (2, 5) and (5, 2) hash the same. Those pairs still compare unequal.
            return _lhs.GetHashCode() ^ _rhs.GetHashCode();
        }

        private int _lhs;
        private int _rhs;
    }
}
