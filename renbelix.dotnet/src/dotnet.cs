/*
 * Wraps native numeric objects (a Gaussian fit, a polynomial fit, a matrix, a Jacobi SVD and two
 * calibration vectors) in disposable managed classes that each own one native pointer. Each
 * constructor gets raw memory from Module1, runs the matching native construct call, and frees
 * that memory if the call throws. Accessors then forward through the stored pointer, and most of
 * them return a default when it is null. SVD is built from a Matrix's pointer and hands back its
 * U, V and singular-value results wrapped as Matrix objects. Dispose destructs and frees the
 * native object and nulls the pointer, so disposing again does nothing.
 */
namespace renbelix.dotnet {

using System;
using System.Runtime.InteropServices;


public partial class GaussianFit : IDisposable {
  /// <summary>
  /// Holds the native object. It is null when allocation returned null or after disposal, and the
  /// guarded members then return 0 or do nothing.
  /// </summary>
  private unsafe renbelix.GaussianFit* _pInternal;

  public unsafe GaussianFit(double amplitude, double mean, double sigma, double backgroundM, double backgroundC)
  {
    renbelix.GaussianFit* memory = (renbelix.GaussianFit*)Module1.@new(40uL);
    // Set only after construction returns. If GaussianFit_Construct throws, it stays false, so the
    // finally block frees the raw memory and the exception propagates with no pointer stored.
    bool flag = false;
    renbelix.GaussianFit* instance;
    try
    {
      if (memory != null)
      {
        instance = Module1.GaussianFit_Construct(memory, amplitude, mean, sigma, backgroundM, backgroundC);
        flag = true;
      }
      else
      {
        // A null allocation leaves the wrapper holding a null pointer instead of throwing.
        instance = null;
        flag = true;
      }
    }
    finally
    {
      if (!flag)
      {
        // The size passed here must match the one given to new, and _dtor uses the same pair.
        Module1.delete(memory, 40uL);
      }
    }
    this._pInternal = instance;
  }

  public unsafe double Amplitude
  {
    get
    {
      renbelix.GaussianFit* @internal = this._pInternal;
      if (@internal != null)
      {
        // Reads the double stored at the very start of the native object; the setter writes to the
        // same place.
        return *(double*)@internal;
      }
      return 0.0;
    }
    set
    {
      renbelix.GaussianFit* @internal = this._pInternal;
      if (@internal != null)
      {
        *(double*)@internal = value;
      }
    }
  }

  /// <summary>
  /// Runs the native destructor before releasing the memory, then clears the field so a second call
  /// skips both steps.
  /// </summary>
  private unsafe void _dtor()
  {
    renbelix.GaussianFit* @internal = this._pInternal;
    if (@internal != null)
    {
      Module1.GaussianFit_Destruct(@internal);
      Module1.delete(@internal, 40uL);
      this._pInternal = null;
    }
  }

  /// <summary>
  /// Native memory is released only on the disposing path, so the native object stays allocated
  /// until Dispose() is called.
  /// </summary>
  protected virtual void Dispose(bool disposing)
  {
    if (disposing)
    {
      this._dtor();
    }
  }

  public void Dispose()
  {
    this.Dispose(true);
    GC.SuppressFinalize(this);
  }
}


public partial class Matrix : IDisposable {
  /// <summary>
  /// Unlike the other wrappers, Matrix memory comes from AlignedNew and goes back through
  /// AlignedDelete, in every constructor and in _dtor.
  /// </summary>
  private unsafe renbelix.Matrix* _pInternal;

  /// <summary>
  /// Builds a new native matrix from an existing one; rhs is passed straight to Matrix_Construct.
  /// </summary>
  public unsafe Matrix(renbelix.Matrix* rhs)
  {
    renbelix.Matrix* memory = (renbelix.Matrix*)Module1.AlignedNew(24uL);
    bool flag = false;
    renbelix.Matrix* instance;
    try
    {
      if (memory != null)
      {
        instance = Module1.Matrix_Construct(memory, rhs);
        flag = true;
      }
      else
      {
        instance = null;
        flag = true;
      }
    }
    finally
    {
      if (!flag)
      {
        Module1.AlignedDelete(memory);
      }
    }
    this._pInternal = instance;
  }

  public unsafe Matrix(int rows, int cols)
  {
    renbelix.Matrix* memory = (renbelix.Matrix*)Module1.AlignedNew(24uL);
    bool flag = false;
    renbelix.Matrix* instance;
    try
    {
      if (memory != null)
      {
        instance = Module1.Matrix_Construct(memory, rows, cols);
        flag = true;
      }
      else
      {
        instance = null;
        flag = true;
      }
    }
    finally
    {
      if (!flag)
      {
        Module1.AlignedDelete(memory);
      }
    }
    this._pInternal = instance;
  }

  public unsafe Matrix()
  {
    renbelix.Matrix* memory = (renbelix.Matrix*)Module1.AlignedNew(24uL);
    bool flag = false;
    renbelix.Matrix* instance;
    try
    {
      if (memory != null)
      {
        instance = Module1.Matrix_Construct(memory);
        flag = true;
      }
      else
      {
        instance = null;
        flag = true;
      }
    }
    finally
    {
      if (!flag)
      {
        Module1.AlignedDelete(memory);
      }
    }
    this._pInternal = instance;
  }

  /// <summary>
  /// Adopts an existing native pointer without allocating or constructing anything; SVD uses this
  /// to wrap its result matrices.
  /// </summary>
  internal unsafe Matrix(IntPtr ptr)
  {
    this._pInternal = (renbelix.Matrix*)ptr;
  }

  private unsafe double[,] AsArray()
  {
    renbelix.Matrix* @internal = this._pInternal;
    if (@internal == null)
    {
      // A null native matrix yields an empty 0x0 array, not null.
      return new double[0, 0];
    }
    // Dimensions are read from the native matrix and cast to int. For a 2x3 matrix the loops copy
    // six elements row by row, for example result[1,2] from Matrix_At(ptr, 1, 2).
    double[,] result = new double[(int)Module1.Matrix_Rows(this._pInternal), (int)Module1.Matrix_Cols(@internal)];
    for (int row = 0; row < Module1.Matrix_Rows(this._pInternal); row++)
    {
      for (int col = 0; col < Module1.Matrix_Cols(this._pInternal); col++)
      {
        result[row, col] = *Module1.Matrix_At(this._pInternal, row, col);
      }
    }
    return result;
  }

  /// <summary>
  /// Hands out the raw pointer while this wrapper keeps ownership; SVD passes it to
  /// JacobiSVD_Construct.
  /// </summary>
  public unsafe renbelix.Matrix* ptr()
  {
    return this._pInternal;
  }

  private unsafe void _dtor()
  {
    renbelix.Matrix* @internal = this._pInternal;
    if (@internal != null)
    {
      Module1.Matrix_Destruct(@internal);
      Module1.AlignedDelete(@internal);
      this._pInternal = null;
    }
  }

  public unsafe int rows()
  {
    renbelix.Matrix* @internal = this._pInternal;
    if (@internal != null)
    {
      return (int)Module1.Matrix_Rows(@internal);
    }
    return 0;
  }

  public unsafe int cols()
  {
    renbelix.Matrix* @internal = this._pInternal;
    if (@internal != null)
    {
      return (int)Module1.Matrix_Cols(@internal);
    }
    return 0;
  }

  /// <summary>
  /// Reads and writes go through the pointer returned by Matrix_At, so an assignment changes the
  /// native matrix in place.
  /// </summary>
  public unsafe double this[int r, int c]
  {
    get
    {
      return *Module1.Matrix_At(this._pInternal, r, c);
    }
    set
    {
      *Module1.Matrix_At(this._pInternal, r, c) = value;
    }
  }

  /// <summary>
  /// Each read builds a fresh array through AsArray, so writing into the returned array leaves the
  /// native matrix unchanged.
  /// </summary>
  public double[,] Values
  {
    get
    {
      return this.AsArray();
    }
  }

  public unsafe void SetZero()
  {
    renbelix.Matrix* @internal = this._pInternal;
    if (@internal != null)
    {
      Module1.Matrix_SetZero(@internal);
    }
  }

  public unsafe void SetIdentity()
  {
    renbelix.Matrix* @internal = this._pInternal;
    if (@internal != null)
    {
      Module1.Matrix_SetIdentity(@internal);
    }
  }

  /// <summary>
  /// Returns 0.0 for a null native matrix, the same value a singular matrix gives.
  /// </summary>
  public unsafe double Determinant()
  {
    renbelix.Matrix* @internal = this._pInternal;
    if (@internal != null)
    {
      return Module1.Matrix_Determinant(@internal);
    }
    return 0.0;
  }

  protected virtual void Dispose(bool disposing)
  {
    if (disposing)
    {
      this._dtor();
    }
  }

  public void Dispose()
  {
    this.Dispose(true);
    GC.SuppressFinalize(this);
  }
}


public partial class PolyFit : IDisposable {
  private unsafe renbelix.PolyFit* _pInternal;

  public unsafe PolyFit()
  {
    renbelix.PolyFit* memory = (renbelix.PolyFit*)Module1.@new(24uL);
    bool flag = false;
    renbelix.PolyFit* instance;
    try
    {
      if (memory != null)
      {
        instance = Module1.PolyFit_Construct(memory);
        flag = true;
      }
      else
      {
        instance = null;
        flag = true;
      }
    }
    finally
    {
      if (!flag)
      {
        Module1.delete(memory, 24uL);
      }
    }
    this._pInternal = instance;
  }

  private unsafe void _dtor()
  {
    renbelix.PolyFit* @internal = this._pInternal;
    if (@internal != null)
    {
      Module1.PolyFit_Destruct(@internal);
      Module1.delete(@internal, 24uL);
      this._pInternal = null;
    }
  }

  /// <summary>
  /// Forwards to the four-argument overload with double.MaxValue as the last argument; the result
  /// is marshalled as a one-byte bool.
  /// </summary>
  [return: MarshalAs(UnmanagedType.U1)]
  public bool Calculate(double[] xValues, double[] yValues, int order)
  {
    return this.Calculate(xValues, yValues, order, double.MaxValue);
  }

  protected virtual void Dispose(bool disposing)
  {
    if (disposing)
    {
      this._dtor();
    }
  }

  public void Dispose()
  {
    this.Dispose(true);
    GC.SuppressFinalize(this);
  }
}

public class SVD : IDisposable {
  private unsafe JacobiSVD* _pInternal;

  /// <summary>
  /// The decomposition starts at construction, when arg's native pointer goes to
  /// JacobiSVD_Construct. arg must be non-null, since arg.ptr() is called before any check.
  /// </summary>
  public unsafe SVD(Matrix arg)
  {
    JacobiSVD* memory = (JacobiSVD*)Module1.@new(96uL);
    bool flag = false;
    JacobiSVD* instance;
    try
    {
      if (memory != null)
      {
        instance = Module1.JacobiSVD_Construct(memory, arg.ptr());
        flag = true;
      }
      else
      {
        instance = null;
        flag = true;
      }
    }
    finally
    {
      if (!flag)
      {
        Module1.delete(memory, 96uL);
      }
    }
    this._pInternal = instance;
  }

  private unsafe void _dtor()
  {
    JacobiSVD* @internal = this._pInternal;
    if (@internal != null)
    {
      Module1.JacobiSVD_Destruct(@internal);
      Module1.delete(@internal, 96uL);
      this._pInternal = null;
    }
  }

  /// <summary>
  /// Wraps the native U result through the internal Matrix(IntPtr) constructor, which stores the
  /// pointer as given. Returns null once this SVD has been disposed.
  /// </summary>
  public unsafe Matrix getU()
  {
    JacobiSVD* @internal = this._pInternal;
    if (@internal != null)
    {
      return new Matrix((IntPtr)Module1.JacobiSVD_MatrixU(@internal));
    }
    return null;
  }

  /// <summary>
  /// Same pattern as getU, for the native V result.
  /// </summary>
  public unsafe Matrix getV()
  {
    JacobiSVD* @internal = this._pInternal;
    if (@internal != null)
    {
      return new Matrix((IntPtr)Module1.JacobiSVD_MatrixV(@internal));
    }
    return null;
  }

  /// <summary>
  /// Same pattern for the singular values, returned wrapped as a Matrix.
  /// </summary>
  public unsafe Matrix getW()
  {
    JacobiSVD* @internal = this._pInternal;
    if (@internal != null)
    {
      return new Matrix((IntPtr)Module1.JacobiSVD_SingularValues(@internal));
    }
    return null;
  }

  protected virtual void Dispose(bool disposing)
  {
    if (disposing)
    {
      this._dtor();
    }
  }

  public void Dispose()
  {
    this.Dispose(true);
    GC.SuppressFinalize(this);
  }
}


public class QuantEnergyCalibration : IDisposable {
  /// <summary>
  /// Native vector of energy descriptions, destructed and freed by _dtor.
  /// </summary>
  private unsafe std.EnergyDescriptionVector* _pCalibrations;

  /// <summary>
  /// Destructs and frees the vector, then clears the field even when it was already null, so a
  /// repeated call does nothing.
  /// </summary>
  private unsafe void _dtor()
  {
    std.EnergyDescriptionVector* @internal = this._pCalibrations;
    if (@internal != null)
    {
      Module1.EnergyDescriptionVector_Destruct(@internal);
      Module1.delete(@internal, 24uL);
    }
    this._pCalibrations = null;
  }

  /// <summary>
  /// Lends the raw vector pointer to code in this assembly while ownership stays with this object.
  /// </summary>
  internal unsafe std.EnergyDescriptionVector* ptr()
  {
    return this._pCalibrations;
  }

  protected virtual void Dispose(bool disposing)
  {
    if (disposing)
    {
      this._dtor();
    }
  }

  public void Dispose()
  {
    this.Dispose(true);
    GC.SuppressFinalize(this);
  }
}


public class QuantEfficiencyCalibration : IDisposable {
  /// <summary>
  /// Native vector of efficiency descriptions, released the same way as the energy vector.
  /// </summary>
  private unsafe std.EfficiencyDescriptionVector* _pCalibrations;

  private unsafe void _dtor()
  {
    std.EfficiencyDescriptionVector* @internal = this._pCalibrations;
    if (@internal != null)
    {
      Module1.EfficiencyDescriptionVector_Destruct(@internal);
      Module1.delete(@internal, 24uL);
    }
    this._pCalibrations = null;
  }

  /// <summary>
  /// Lends the raw pointer within the assembly; this object still frees it on Dispose.
  /// </summary>
  internal unsafe std.EfficiencyDescriptionVector* ptr()
  {
    return this._pCalibrations;
  }

  protected virtual void Dispose(bool disposing)
  {
    if (disposing)
    {
      this._dtor();
    }
  }

  public void Dispose()
  {
    this.Dispose(true);
    GC.SuppressFinalize(this);
  }
}

}
