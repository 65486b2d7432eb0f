namespace renbelix.dotnet {

using System;
using System.Runtime.InteropServices;


public partial class GaussianFit {

  /// <summary>
  /// Fits over the points whose x (channel) lies in roiStart..roiEnd, starting from the constructor's
  /// parameters; the results are read back only when this returns true.
  /// </summary>
  [return: MarshalAs(UnmanagedType.U1)]
  public unsafe bool Fit(double[] xValues, double[] yValues, uint roiStart, uint roiEnd)
  {
    renbelix.GaussianFit* @internal = this._pInternal;
    if (@internal != null)
    {
      return Module1.GaussianFit_Fit(@internal, xValues, yValues, roiStart, roiEnd);
    }
    return false;
  }

  public unsafe double Mean
  {
    get
    {
      renbelix.GaussianFit* @internal = this._pInternal;
      return @internal != null ? @internal->mean : 0.0;
    }
  }

  public unsafe double Sigma
  {
    get
    {
      renbelix.GaussianFit* @internal = this._pInternal;
      return @internal != null ? @internal->sigma : 0.0;
    }
  }

  public unsafe double BackgroundM
  {
    get
    {
      renbelix.GaussianFit* @internal = this._pInternal;
      return @internal != null ? @internal->backgroundM : 0.0;
    }
  }

  public unsafe double BackgroundC
  {
    get
    {
      renbelix.GaussianFit* @internal = this._pInternal;
      return @internal != null ? @internal->backgroundC : 0.0;
    }
  }
}


public partial class Matrix {

  /// <summary>Adopts a native matrix made by one of the Matrix_* functions into aligned memory.</summary>
  private static unsafe Matrix Adopt(renbelix.Matrix* result)
  {
    return new Matrix((IntPtr)result);
  }

  public unsafe Matrix SubMatrix(int row, int col, int rows, int cols)
  {
    return Adopt(Module1.Matrix_Block((renbelix.Matrix*)Module1.AlignedNew(24uL), this._pInternal, row, col, rows, cols));
  }

  public unsafe Matrix Transpose()
  {
    return Adopt(Module1.Matrix_Transpose((renbelix.Matrix*)Module1.AlignedNew(24uL), this._pInternal));
  }

  public static unsafe Matrix operator *(Matrix lhs, Matrix rhs)
  {
    return Adopt(Module1.Matrix_Multiply((renbelix.Matrix*)Module1.AlignedNew(24uL), lhs._pInternal, rhs._pInternal));
  }
}


public partial class PolyFit {

  /// <summary>
  /// Least-squares polynomial of the given order through the points; fails when the RMS
  /// residual is above maxResidual.
  /// </summary>
  [return: MarshalAs(UnmanagedType.U1)]
  public unsafe bool Calculate(double[] xValues, double[] yValues, int order, double maxResidual)
  {
    renbelix.PolyFit* @internal = this._pInternal;
    if (@internal != null)
    {
      return Module1.PolyFit_Calculate(@internal, xValues, yValues, order, maxResidual);
    }
    return false;
  }

  /// <summary>Coefficients in ascending powers: c0 + c1·x + c2·x² + …</summary>
  public unsafe double[] GetCoefficients()
  {
    renbelix.PolyFit* @internal = this._pInternal;
    if (@internal == null)
    {
      return new double[0];
    }
    double[] result = new double[@internal->count];
    for (int i = 0; i < result.Length; i++)
    {
      result[i] = @internal->coefficients[i];
    }
    return result;
  }
}

}
