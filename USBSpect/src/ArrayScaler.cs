/*
 * Turns an integer-indexed sequence into polynomial values. The indexer gets an integer coordinate
 * for index i and evaluates, at that coordinate, the polynomial whose coefficients are fetched
 * fresh on every read. Length comes from its own callback.
 */
using System;

namespace USBSpect
{
  public class ArrayScaler
  {
    #region data members
    private readonly GetCoefficients _getCoefficients;
    private readonly GetIndexedInt _getCoord;
    private readonly GetInt _getLength;
    #endregion

    #region public interface
    public ArrayScaler(GetCoefficients getCoefficients, GetIndexedInt getCoord, GetInt getLength)
    {
      _getCoefficients = getCoefficients;
      _getCoord = getCoord;
      _getLength = getLength;
    }

    public double this[int i]
    {
      get
      {
        int x = _getCoord(i);
        double[] coefficients = _getCoefficients();
        // With no coefficients or only a constant term, the result is 0.
        if (coefficients.Length < 2)
        {
          return 0;
        }

        // For example, coefficients {1, 2, 3} and x = 4 give 1 + 8 + 3·16 = 57.
        double ret = coefficients[0] + coefficients[1] * x;
        for (int c=2; c<coefficients.Length; c++)
        {
          ret += coefficients[c] * Math.Pow(x, c);
        }

        return ret;
      }
    }

    public int Length
    {
      get { return _getLength(); }
    }
    #endregion

    public delegate double[] GetCoefficients();

    public delegate int GetInt();

    public delegate int GetIndexedInt(int x);
  }
}
