using System.Globalization;

namespace USBSpect
{
    public static class DisplayFormat
    {
        /// <summary>
        /// A half-life already divided by its display unit, as number text only (the unit is in a combo beside it).
        /// </summary>
        public static string GetHalfLifeThresholdDisplayString(double halfLife)
        {
            if (double.IsInfinity(halfLife) || double.IsNaN(halfLife))
                return "0";
            return halfLife.ToString("0.####", CultureInfo.CurrentCulture);
        }
    }
}
