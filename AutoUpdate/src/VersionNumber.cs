/*
 * Holds a four-part version, parses it from text and orders versions part by part, with null
 * sorting below any instance. Equality, hashing and the comparison operators all go through
 * CompareTo or ToString, so they agree with one another.
 */
using System;

namespace AutoUpdate
{
    /// <summary>
    /// A four part version number (major.minor.build.revision)
    /// </summary>
    [Serializable]
    public class VersionNumber : IComparable<VersionNumber>
    {
        public int Major
        {
            get;
            set;
        }

        public int Minor
        {
            get;
            set;
        }

        public int Build
        {
            get;
            set;
        }

        public int Revision
        {
            get;
            set;
        }

        public VersionNumber()
        {}

        public VersionNumber(int major, int minor, int build, int revision)
        {
            Major = major;
            Minor = minor;
            Build = build;
            Revision = revision;
        }

        /// <summary>
        /// reads "a.b.c.d"; missing parts are 0 and anything after a '+' or '-' (build metadata) is ignored
        /// </summary>
        public VersionNumber(string version)
        {
            int[] parts = new int[4];
            string[] items = version.Split('+', '-')[0].Split('.');
            for (int i = 0; i < items.Length && i < parts.Length; i++)
            {
                // A part that fails to parse, such as "x" or an empty item, is set to 0 by
                // TryParse.
                int.TryParse(items[i].Trim(), out parts[i]);
            }
            Major = parts[0];
            Minor = parts[1];
            Build = parts[2];
            Revision = parts[3];
        }

        public int CompareTo(VersionNumber other)
        {
            if (ReferenceEquals(other, null))
            {
                return 1;
            }
            if (Major != other.Major)
            {
                return Major.CompareTo(other.Major);
            }
            if (Minor != other.Minor)
            {
                return Minor.CompareTo(other.Minor);
            }
            if (Build != other.Build)
            {
                return Build.CompareTo(other.Build);
            }
            return Revision.CompareTo(other.Revision);
        }

        public static bool operator <=(VersionNumber a, VersionNumber b)
        {
            // The left operand must not be null, because CompareTo is called on it; a null right
            // operand sorts lowest.
            return a.CompareTo(b) <= 0;
        }

        public static bool operator >=(VersionNumber a, VersionNumber b)
        {
            return a.CompareTo(b) >= 0;
        }

        public static bool operator ==(VersionNumber a, VersionNumber b)
        {
            // Two nulls are equal and a null against an instance is not; an instance against null
            // reaches CompareTo, which returns 1.
            if (ReferenceEquals(a, null))
            {
                return ReferenceEquals(b, null);
            }
            return a.CompareTo(b) == 0;
        }

        public static bool operator !=(VersionNumber a, VersionNumber b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            return this == (obj as VersionNumber);
        }

        public override int GetHashCode()
        {
            // Equal versions always format to the same text, so the hash agrees with ==; changing
            // a part while the object is a hash set member or dictionary key changes its hash.
            return ToString().GetHashCode();
        }

        public override string ToString()
        {
            return string.Format("{0}.{1}.{2}.{3}", Major, Minor, Build, Revision);
        }
    }
}
