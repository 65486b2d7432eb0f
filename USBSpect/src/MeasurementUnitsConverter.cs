/*
 * Maps the app's selected display unit system to dose and activity unit labels and a decimal
 * count, and converts dose and activity values between SI and US standard units. The label and
 * decimal properties read AppSettings.Instance.SelectedDisplayUnits on every access, so they
 * follow setting changes with no caching. The conversion methods take both unit systems as
 * arguments and never read settings.
 */
using System;

namespace USBSpect
{
    public static class MeasurementUnitsConverter
    {
        public static string DoseUnits
        {
            get
            {
                switch( AppSettings.Instance.SelectedDisplayUnits )
                {
                    case MeasurementUnit.SI:
                        return "μSv/h";
                    case MeasurementUnit.USStandard:
                        return "mrem/h";
                    default:
                        return "[Unknown]";
                }
            }
        }

        public static string ActivityUnits
        {
            get
            {
                switch( AppSettings.Instance.SelectedDisplayUnits )
                {
                    case MeasurementUnit.SI:
                        return "Bq";

                    case MeasurementUnit.USStandard:
                        return "µCi";

                    default:
                        return "[Unknown]";
                }
            }
        }

        /// <summary>
        /// SI becquerel values are shown as whole numbers, while microcurie values get three
        /// decimals because the same activity is 37000 times smaller in µCi; unknown systems fall
        /// back to zero decimals.
        /// </summary>
        public static int ActivityDecimals
        {
            get
            {
                switch( AppSettings.Instance.SelectedDisplayUnits )
                {
                    case MeasurementUnit.SI:
                        return 0;

                    case MeasurementUnit.USStandard:
                        return 3;

                    default:
                        return 0;
                }
            }
        }

        public static double GetDose( double doseIn, MeasurementUnit from, MeasurementUnit to )
        {
            // Same-system requests return the input unchanged, even for unit values that no other
            // branch handles.
            if(Equals(from, to))
                return doseIn;
            
            if(Equals(from, MeasurementUnit.SI))
            {
                if(Equals(to, MeasurementUnit.USStandard))
                {
                    // 1 mrem equals 10 μSv, so 25 μSv/h becomes 2.5 mrem/h.
                    return doseIn / 10.0;
                }
            }
            else if(Equals(from, MeasurementUnit.USStandard))
            {
                if(Equals(to, MeasurementUnit.SI))
                {
                    return doseIn * 10.0;
                }
            }

            // Any pair not matched above, such as a unit value outside SI and USStandard, ends
            // here.
            throw new Exception("No valid conversion exists");
        }

        public static double GetActivity( double activity, MeasurementUnit from, MeasurementUnit to )
        {
            if(Equals(from, to))
                return activity;

            if(Equals(from, MeasurementUnit.USStandard))
            {
                if(Equals(to, MeasurementUnit.SI))
                {
                    // 1 µCi equals 37000 Bq, so 0.5 µCi becomes 18500 Bq.
                    return activity * 37000.0;
                }
            }
            else if(Equals(from, MeasurementUnit.SI))
            {
                if(Equals(to, MeasurementUnit.USStandard))
                {
                    return activity / 37000.0;
                }
            }

            throw new Exception("No valid conversion exists");
        }
    }
}
