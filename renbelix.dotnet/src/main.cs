using System;
using System.Data.OleDb;
using renbelix.rfcap;

/*----------------------------------------------------------------------------
// C#-side wrapper for C++ DLLs
//----------------------------------------------------------------------------
// Requires: dorvalix
//---------------------------------------------------------------------------*/


namespace renbelix { 
namespace dotnet {
//! The wrapper class for CMSARapiDevice
public partial class MSARapiDevice : IDisposable
{
/*
	wrapper for generic MSA device functions
*/

public static int MSA_MIN = 0x0;
/// <summary>
/// Bit flags for selecting content; combine them with OR, e.g. MSA_NOTES | MSA_GPS gives 0x21.
/// MSA_MIN sets no bit.
/// </summary>
public static int MSA_NOTES = 0x1;
public static int MSA_SPECTRUM = 0x2;
public static int MSA_ANALYSIS = 0x4;
public static int MSA_ACTIVITY = 0x8;
public static int MSA_IDENTIFY = 0x10;
public static int MSA_GPS = 0x20;
public static int MSA_SPECTRUM_BMP = 0x40;
public static int MSA_RADBAR_BMP = 0x80;
public static int MSA_IMAGE_BMP = 0x100;
/// <summary>
/// Sets all 16 low bits, so it covers every flag above plus the unassigned bits up to 0x8000.
/// </summary>
public static int MSA_ALL = 0xffff;

public MSARapiDevice()
{
    unsafe {
        m_pDevice = talvevex.MSARapiDevice.CreateNew();
    }
}

unsafe private CMSARapiDevice* m_pDevice;

#region IDisposable Support

//! protected implementation of Dispose pattern.
protected virtual void Dispose(bool disposing)
{
    // The native device is freed only on this path; with no finalizer, an instance that is never
    // disposed keeps its native object.
    if (disposing) {
        unsafe {talvevex.MSARapiDevice.DestroyObject(m_pDevice);}
    }
}

public void Dispose()
{
    Dispose(true);
    GC.SuppressFinalize(this);
}

#endregion
}

//! The wrapper class for CHeatshrink
/*! for (de)compression of scanned data */
public class Heatshrink : IDisposable
{
public Heatshrink(int window, int lookahead)
{
    unsafe {
        m_pHeatshrink = talvevex.Heatshrink.CreateNew(window, lookahead);
    }
}

public Heatshrink()
{
    unsafe {
	    // Same as Heatshrink(10, 5): window 10, lookahead 5.
	    m_pHeatshrink = talvevex.Heatshrink.CreateNew(10, 5);
    }
}

unsafe private renbelix.Heatshrink* m_pHeatshrink;

#region IDisposable Support

//! protected implementation of Dispose pattern.
protected virtual void Dispose(bool disposing)
{
    if (disposing) {
        unsafe {talvevex.Heatshrink.DestroyObject(m_pHeatshrink);}
    }
}

public void Dispose()
{
    Dispose(true);
    GC.SuppressFinalize(this);
}
#endregion
}

//! The wrapper class for CPDFWriter
/*! write native Adobe PDF files */
public partial class PDFWriter : IDisposable
{
#region writer options enum
/// <summary>
/// Option bits that combine with OR, e.g. PDF_OPT_SINGLELINE | PDF_OPT_HEADERRIGHT gives 0x5.
/// </summary>
public static uint PDF_OPT_SINGLELINE   = 0x00000001;
public static uint PDF_OPT_COLUMNHEADER = 0x00000002;
public static uint PDF_OPT_HEADERRIGHT  = 0x00000004;
#endregion

//! sets global margin for PDF
public unsafe void SetMargin( float left, float top, float right, float bottom)
{
    talvevex.PDFWriter.SetMargin(m_pWriter,left,top,right,bottom);
}
//! sets global margin for PDF
public unsafe void SetMargin(float width)
{
    talvevex.PDFWriter.SetMargin(m_pWriter,width);
}

//! adds new page of the existing PDF file
public unsafe bool AddPage(PDF_PageSizes size, PDF_PageDirection direction)
{
    // Plain casts to the native enums, so every PDF_PageSizes and PDF_PageDirection value must
    // match _HPDF_PageSizes and _HPDF_PageDirection numerically.
    return talvevex.PDFWriter.AddPage(m_pWriter, (_HPDF_PageSizes)size, (_HPDF_PageDirection)direction);
}

//! adds space to the PDF
public unsafe void AddSpace(float height, float width)
{
    talvevex.PDFWriter.AddSpace(m_pWriter,height,width);
}
//! adds space to the PDF
public unsafe void AddSpace(float height)
{
    // Passes width 0.0f to the two-argument native call.
    talvevex.PDFWriter.AddSpace(m_pWriter,height,0.0f);
}

//! ends a table
public unsafe void EndTable()
{
    talvevex.PDFWriter.EndTable(m_pWriter);
}



//! creates the break of a column
public unsafe void ColumnBreak(bool reset)
{
    talvevex.PDFWriter.ColumnBreak(m_pWriter,reset);
}
//! draws the borders of the columns
public unsafe void DrawColumnOutlines()
{
    talvevex.PDFWriter.DrawColumnOutlines(m_pWriter);
}




//! adds the page break to the PDF
public unsafe void PageBreak()
{
    talvevex.PDFWriter.PageBreak(m_pWriter);
}
//! adds the line break to the PDF
public unsafe void LineBreak()
{
    talvevex.PDFWriter.LineBreak(m_pWriter);
}

//! adds a horizontal line to the PDF
public unsafe void AddHR(float height)
{
    talvevex.PDFWriter.AddHR(m_pWriter,height);
}



unsafe private renbelix.PDFWriter* m_pWriter;




#region IDisposable Support
//! protected implementation of Dispose pattern.
protected virtual void Dispose(bool disposing)
{
    // The native writer is freed only here; a PDFWriter that is never disposed keeps it.
    if (disposing) {
        unsafe {talvevex.PDFWriter.DestroyPDFWriter(m_pWriter);}
    }
}

public void Dispose()
{
    Dispose(true);
    GC.SuppressFinalize(this);
}

#endregion
}

//! contains information about a particular device
public class MSADeviceInfo
{
    public string m_deviceSerial;
    public string m_productSerial;
    public string m_productFamily;
    public string m_softwareVersion;
}

//! describes a particular measurement of a particular type
public class MSADeviceMeasurements : System.Collections.Generic.List<MSADeviceMeasurement>
{
}

public class RegisterLogger
{
}

public class BTUtilities : IDisposable
{
	unsafe private renbelix.BTUtilities* m_pBTUtilities;
	public unsafe BTUtilities()
	{
        m_pBTUtilities = talvevex.BTUtilities.CreateNew();
	}

    #region IDisposable Support
	//! protected implementation of Dispose pattern.
	protected virtual void Dispose(bool disposing)
	{
        // As with the other wrappers, the native object is released only when Dispose() is called.
        if (disposing) {
            unsafe {
                talvevex.BTUtilities.DestroyObject(m_pBTUtilities);
            }
        }
	}

	public void Dispose()
	{
		Dispose(true);
		GC.SuppressFinalize(this);
	}

    #endregion
}
}
}
