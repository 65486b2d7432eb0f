/*
 * A latitude/longitude value type with parsing, equality and text formatting, plus a best-effort
 * lookup of this machine's location from an HTTP geolocation response. Empty uses Double.MinValue
 * for both coordinates as a sentinel, which failed parses and failed lookups return. TryParse does
 * the actual parsing and Parse wraps it, turning failure into exceptions. MyIPLocation is filled
 * once, by a network call, when the type's static fields are initialized.
 */
using System;
using System.Globalization;
using INaturalist;

namespace ZenreRel
{
    public struct GeoLocation
    {
        /// <summary>
        /// IsEmpty compares against this by exact value, so only a location with both coordinates
        /// at Double.MinValue counts as empty.
        /// </summary>
        public static readonly GeoLocation Empty = new GeoLocation(Double.MinValue, Double.MinValue);
        public static readonly GeoLocation BritishEmbassyTokyo = new GeoLocation(35.688812, 139.742832);
        public static readonly GeoLocation BellevexNetPark = new GeoLocation(54.670555, -1.451311);

        /// <summary>
        /// Static field initializers run in textual order, so Empty is already set when
        /// GetMyIPLocation reads it.
        /// </summary>
        public static readonly GeoLocation MyIPLocation = GetMyIPLocation();

        public double Latitude;
        public double Longitude;

        /// <summary>
        /// Takes the URL from app settings, falling back to the built-in one, and returns Empty on
        /// any exception or when either coordinate is still zero.
        /// </summary>
        static public GeoLocation GetMyIPLocation()
        {
            GeoLocation myLocation = GeoLocation.Empty;
            try
            {
                HTTPGet httpGet = new HTTPGet();
                httpGet.Request(System.Configuration.ConfigurationManager.AppSettings["GeoLocationUrl"] ?? "http://ip-geo.appspot.com/geo_data.js");
                char[] separators = new char[] { ':', ',' };
                // Splitting on colon and comma turns "lat: 35.6, long: 139.7" into "lat", " 35.6",
                // " long", " 139.7", so each value is read from the token right after a token
                // containing "lat" or "long".
                string[] tokens = httpGet.ResponseBody.Split(separators);
                double longitude = 0;
                double latitude = 0;
                for (int i = 0; i < tokens.Length; i++)
                {
                    if (tokens[i].ToLower().Contains("long")) longitude = Convert.ToDouble(tokens[i + 1], CultureInfo.InvariantCulture);
                    if (tokens[i].ToLower().Contains("lat")) latitude = Convert.ToDouble(tokens[i + 1], CultureInfo.InvariantCulture);
                }
                if (latitude != 0 && longitude != 0)
                {
                    myLocation = new GeoLocation(latitude, longitude);
                }
            }
            catch { }
            return myLocation;
        }

        public GeoLocation(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        // indicates whether this location is 'Empty' or not
        public bool IsEmpty
        {
            get { return (this == GeoLocation.Empty); }
        }

        /// <summary>
        /// Returns false, with location set to Empty, for null or malformed input.
        /// </summary>
        static public bool TryParse(string latLng, out GeoLocation location)
        {
            bool success = false;

            location = GeoLocation.Empty;
            if (latLng != null)
            {
                latLng = latLng.Trim();
                // deal with form that may have surrounding parentheses
                if (latLng.Length > 2)
                {
                    // Only one outer parenthesis at each end is removed, so "(51.7548, -2.95363)"
                    // becomes "51.7548, -2.95363".
                    if (latLng[0] == '(')
                    {
                        latLng = latLng.Remove(0, 1);
                    }
                    if (latLng[latLng.Length - 1] == ')')
                    {
                        latLng = latLng.Remove(latLng.Length - 1, 1);
                    }
                }
                // Empty entries are dropped, so "1,,2" still gives two parts, while a third value
                // makes parsing fail.
                string[] parts = latLng.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

                if (parts.Length == 2)
                {
                    double latitude, longitude;
                    // The invariant culture means the decimal separator is always a dot, and
                    // NumberStyles.Float accepts the space left after the comma.
                    if (double.TryParse(parts[0], NumberStyles.Float, NumberFormatInfo.InvariantInfo, out latitude) &&
                        double.TryParse(parts[1], NumberStyles.Float, NumberFormatInfo.InvariantInfo, out longitude))
                    {
                        location = new GeoLocation(latitude, longitude);
                        success = true;
                    }
                }
            }
            return success;
        }

        // parses GeoLocation as a string e.g. "51.7548, -2.95363" or "(51.7548, -2.95363)"
        static public GeoLocation Parse(string latLng)
        {
            if (latLng == null)
            {
                throw new ArgumentNullException();
            }
            GeoLocation location;

            // Null is rejected above, so it raises ArgumentNullException rather than
            // FormatException.
            if (!TryParse(latLng, out location))
            {
                throw new FormatException(String.Format("'{0}' is not a valid GeoLocation", latLng));
            }
            return location;
        }

        public bool Equals(GeoLocation other)
        {
            // Coordinates are compared exactly, with no tolerance.
            return (other.Latitude == Latitude && other.Longitude == Longitude);
        }
        public override bool Equals(object obj)
        {
            return obj is GeoLocation && Equals((GeoLocation)obj);
        }
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        public static bool operator ==(GeoLocation a, GeoLocation b)
        {
            return a.Equals(b);
        }
        public static bool operator !=(GeoLocation a, GeoLocation b)
        {
            return !(a.Equals(b));
        }

        public override string ToString()
        {
            // The numbers are formatted with the current culture, whereas TryParse reads them with
            // the invariant culture.
            return String.Format("({0}, {1})", Latitude, Longitude);
        }
    }
}
