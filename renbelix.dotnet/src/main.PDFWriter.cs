using System;

/*----------------------------------------------------------------------------
// C#-side wrapper for C++ DLLs: the members of MSARapiDevice and PDFWriter
// that the program calls, and their enums
//---------------------------------------------------------------------------*/

namespace renbelix {
namespace dotnet {

//! result of opening a device
public enum MSADeviceResult
{
    mdOK = 0,
    mdNoDevice,
    mdNoDriver
}

//! page sizes, numerically equal to _HPDF_PageSizes
public enum PDF_PageSizes
{
    PDF_PAGE_SIZE_LETTER = 0,
    PDF_PAGE_SIZE_LEGAL,
    PDF_PAGE_SIZE_A3,
    PDF_PAGE_SIZE_A4,
    PDF_PAGE_SIZE_A5,
    PDF_PAGE_SIZE_B4,
    PDF_PAGE_SIZE_B5,
    PDF_PAGE_SIZE_EXECUTIVE
}

//! page directions, numerically equal to _HPDF_PageDirection
public enum PDF_PageDirection
{
    PDF_PAGE_PORTRAIT = 0,
    PDF_PAGE_LANDSCAPE
}

public enum PDF_TextAlignment
{
    PDF_TEXTALIGN_LEFT = 0,
    PDF_TEXTALIGN_RIGHT,
    PDF_TEXTALIGN_CENTER,
    PDF_TEXTALIGN_JUSTIFY
}

public partial class MSARapiDevice
{
//! opens the connection to the device, waiting up to timeout milliseconds
public unsafe MSADeviceResult Open(int timeout)
{
    return (MSADeviceResult)talvevex.MSARapiDevice.Open(m_pDevice, timeout);
}

public unsafe void Close()
{
    talvevex.MSARapiDevice.Close(m_pDevice);
}

//! fills the serials, product family and software version of the open device
public unsafe bool GetDeviceInfo(MSADeviceInfo info)
{
    return talvevex.MSARapiDevice.GetDeviceInfo(m_pDevice, info);
}

//! lists the stored measurements with the content selected by the MSA_* flags
public unsafe bool GetMeasurements(MSADeviceMeasurements list, int content)
{
    return talvevex.MSARapiDevice.GetMeasurements(m_pDevice, list, content);
}

//! reads the content selected by the MSA_* flags into one listed measurement
public unsafe bool GetMeasurement(MSADeviceMeasurement measurement, int content)
{
    return talvevex.MSARapiDevice.GetMeasurement(m_pDevice, measurement, content);
}

public unsafe bool DeleteMeasurement(MSADeviceMeasurement measurement)
{
    return talvevex.MSARapiDevice.DeleteMeasurement(m_pDevice, measurement);
}
}

public partial class PDFWriter
{
//! creates the writer; the file is written when the writer is disposed
public unsafe PDFWriter(string path)
{
    m_pWriter = talvevex.PDFWriter.CreatePDFWriter(path);
}

//! default font as "size,name", e.g. "16,Helvetica"
public unsafe void SetDefaults(string fontSpec)
{
    talvevex.PDFWriter.SetDefaults(m_pWriter, fontSpec);
}

public unsafe void SetTitle(string text, string fontSize, PDF_TextAlignment alignment, bool everyPage)
{
    talvevex.PDFWriter.SetTitle(m_pWriter, text, fontSize, (int)alignment, everyPage);
}

//! page numbers in the footer, format as "Page %d of %d"
public unsafe void SetNumbering(bool enabled, string format, string fontSize, PDF_TextAlignment alignment)
{
    talvevex.PDFWriter.SetNumbering(m_pWriter, enabled, format, fontSize, (int)alignment);
}

//! registers a font "size[,name]" and returns its handle for AddText
public unsafe uint SetFont(string fontSpec)
{
    return talvevex.PDFWriter.SetFont(m_pWriter, fontSpec);
}

//! columns as "40%,60%" or widths in points
public unsafe void SetColumns(string widths)
{
    talvevex.PDFWriter.SetColumns(m_pWriter, widths);
}

public void AddText(string text, PDF_TextAlignment alignment)
{
    AddText(text, alignment, 0);
}

public unsafe void AddText(string text, PDF_TextAlignment alignment, uint font)
{
    talvevex.PDFWriter.AddText(m_pWriter, text, (int)alignment, font);
}

//! ends the row and goes back to the first column
public void ColumnBreak()
{
    ColumnBreak(true);
}

//! table columns as "Name,100|Energy,90|..." (header, width in points)
public unsafe void BeginTable(string columns, string headerFont, string bodyFont)
{
    talvevex.PDFWriter.BeginTable(m_pWriter, columns, headerFont, bodyFont);
}

//! one table row as "a|b|...", options PDF_OPT_*
public unsafe void AddCells(string cells, uint options)
{
    talvevex.PDFWriter.AddCells(m_pWriter, cells, options);
}

public unsafe void AddJpeg(string path, PDF_TextAlignment alignment)
{
    talvevex.PDFWriter.AddJpeg(m_pWriter, path, (int)alignment);
}

//! embeds the file in the PDF
public unsafe void Attach(string path)
{
    talvevex.PDFWriter.Attach(m_pWriter, path);
}
}

}
}

// Namespaces named by the wrappers' using lines; the types they held are not used.
namespace renbelix.rfcap { }
namespace renbelix.count { }
namespace renbelix.spectrum { }
namespace renbelix.transport { }
