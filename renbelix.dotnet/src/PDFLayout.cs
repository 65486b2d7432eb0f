/*
 * Lays out a PDF document from a stream of calls and draws it with PDFsharp. PDFLayout keeps a
 * running vertical position and lays content into the columns of the current row. Text, images,
 * rules and table rows advance that position and start a new page when the next item does not fit.
 * Fonts come from system TrueType files through SystemFontResolver, which the layout installs
 * before making any font. talvevex.PDFWriter exposes each operation over a pointer to a small
 * struct that holds a GCHandle on the layout. The writer must be destroyed to save the file,
 * because page numbers are stamped only once the page count is known.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using PdfSharp;
using PdfSharp.Drawing;
using PdfSharp.Fonts;
using PdfSharp.Pdf;

/*----------------------------------------------------------------------------
// The native PDF writer behind renbelix.dotnet.PDFWriter: page, margin, column,
// table, text, image and rule layout, drawn with PDFsharp.
//---------------------------------------------------------------------------*/

//! page sizes of the native writer (the managed PDF_PageSizes is cast to these)
public enum _HPDF_PageSizes
{
    /// <summary>
    /// The numeric order of these members is the index into the page size table in
    /// talvevex.PDFWriter.AddPage, so the two lists must stay in step.
    /// </summary>
    HPDF_PAGE_SIZE_LETTER = 0,
    HPDF_PAGE_SIZE_LEGAL,
    HPDF_PAGE_SIZE_A3,
    HPDF_PAGE_SIZE_A4,
    HPDF_PAGE_SIZE_A5,
    HPDF_PAGE_SIZE_B4,
    HPDF_PAGE_SIZE_B5,
    HPDF_PAGE_SIZE_EXECUTIVE
}

public enum _HPDF_PageDirection
{
    HPDF_PAGE_PORTRAIT = 0,
    HPDF_PAGE_LANDSCAPE
}

namespace renbelix {

//! the native writer object: a handle on its layout state
[StructLayout(LayoutKind.Sequential)]
internal struct PDFWriter
{
    /// <summary>
    /// Holds a GCHandle converted to a pointer, which keeps the PDFLayout alive and reachable from
    /// the struct.
    /// </summary>
    public IntPtr m_layout;
}

//! layout state of one PDF file
internal class PDFLayout
{
    /// <summary>
    /// Space in points between a cell's border and its text on each side. It is counted twice in
    /// each cell's inner width and in each row's height.
    /// </summary>
    const double CellPadding = 2;

    readonly string m_path;
    readonly PdfDocument m_doc = new PdfDocument();
    readonly List<XFont> m_fonts = new List<XFont>();
    PdfPage m_page;
    PageSize m_pageSize;
    PageOrientation m_orientation;
    XGraphics m_gfx;
    /// <summary>
    /// The margins are in points, so the default of 36 is half an inch at 72 points per inch.
    /// </summary>
    double m_left = 36, m_top = 36, m_right = 36, m_bottom = 36;
    /// <summary>
    /// The top of the current row, which is the lowest point reached by content that has been
    /// finished.
    /// </summary>
    double m_y;

    XFont m_default;
    string m_defaultFamily = "Helvetica";

    // columns of the current row
    double[] m_columnWidths = { 1.0 };
    bool m_columnsInPercent = true;
    /// <summary>
    /// The next free y position in each column of the current row, so that columns fill
    /// independently until FinishRow takes the lowest.
    /// </summary>
    double[] m_columnY = new double[1];
    int m_column;
    double m_rowTop;

    // title and numbering
    string m_title;
    XFont m_titleFont;
    XStringAlignment m_titleAlign;
    bool m_titleEveryPage;
    string m_numbering;
    XFont m_numberingFont;
    XStringAlignment m_numberingAlign;

    // table
    string[] m_tableHeaders;
    /// <summary>
    /// m_tableHeaders is null whenever no table is open, and AddCells checks it.
    /// </summary>
    double[] m_tableWidths;
    XFont m_tableHeaderFont, m_tableFont;

    public PDFLayout(string path)
    {
        SystemFontResolver.Install();
        m_path = path;
        // Streams are written uncompressed: the Flate streams PDFsharp writes here lack their
        // zlib checksum, which readers then report as damaged.
        m_doc.Options.NoCompression = true;
        m_doc.Options.CompressContentStreams = false;
        // m_default is still null here, so MakeFont takes its size from the spec and falls back to
        // 12 only when the spec has no number.
        m_default = MakeFont("12");
        // A page is started at once so that every drawing call has a page and graphics to work
        // with.
        AddPage(PageSize.A4, PageOrientation.Portrait);
    }

    /// <summary>
    /// The numbering band is reserved at the bottom of every page. Content stops above it because
    /// Save draws the page numbers there later.
    /// </summary>
    double PageBottom { get { return m_page.Height.Point - m_bottom - (m_numbering != null ? m_numberingFont.GetHeight() : 0); } }
    double ContentWidth { get { return m_page.Width.Point - m_left - m_right; } }

    //! font spec "size[,name]", e.g. "16,Helvetica-Bold" or "12"
    XFont MakeFont(string spec)
    {
        // Each part that parses as a number sets the size, and any other non-empty part sets the
        // name, so "Helvetica-Bold,16" works as well as "16,Helvetica-Bold". When a part repeats,
        // the last one wins.
        string[] parts = (spec ?? "").Split(',');
        double size = m_default != null ? m_default.Size : 12;
        string name = m_defaultFamily;
        foreach (string part in parts)
        {
            double value;
            if (double.TryParse(part.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out value))
                size = value;
            else if (part.Trim().Length > 0)
                name = part.Trim();
        }
        XFontStyleEx style = XFontStyleEx.Regular;
        // The style comes from words in the name. For "Helvetica-Bold", the family passed on is
        // "Helvetica" in bold. SystemFontResolver ignores the family and chooses a file by style
        // alone.
        if (name.IndexOf("Bold", StringComparison.OrdinalIgnoreCase) >= 0)
            style |= XFontStyleEx.Bold;
        if (name.IndexOf("Oblique", StringComparison.OrdinalIgnoreCase) >= 0 || name.IndexOf("Italic", StringComparison.OrdinalIgnoreCase) >= 0)
            style |= XFontStyleEx.Italic;
        int dash = name.IndexOf('-');
        return new XFont(dash > 0 ? name.Substring(0, dash) : name, size, style, new XPdfFontOptions(PdfFontEncoding.WinAnsi));
    }

    static XStringAlignment Align(int alignment)
    {
        // HPDF_TALIGN_LEFT, RIGHT, CENTER, JUSTIFY; justified text is set flush left.
        switch (alignment)
        {
            // Alignment 1 maps to right-aligned, 2 to centred, and every other value to the left.
            case 1: return XStringAlignment.Far;
            case 2: return XStringAlignment.Center;
            default: return XStringAlignment.Near;
        }
    }

    public void SetMargin(float left, float top, float right, float bottom)
    {
        m_left = left; m_top = top; m_right = right; m_bottom = bottom;
        // Raising the top margin above the current position moves the position down to the new
        // margin.
        if (m_y < m_top)
            StartRow(m_top);
    }

    public void SetDefaults(string fontSpec)
    {
        string[] parts = fontSpec.Split(',');
        // The family given here becomes the default for every later spec that has no name,
        // including the title and table fonts.
        if (parts.Length > 1)
            m_defaultFamily = parts[1].Trim();
        m_default = MakeFont(fontSpec);
    }

    public uint SetFont(string fontSpec)
    {
        m_fonts.Add(MakeFont(fontSpec));
        // Handles are one-based positions in m_fonts, and the same spec added twice gets two
        // handles.
        return (uint)m_fonts.Count;
    }

    XFont Font(uint handle)
    {
        // Handle 0 or any handle never returned by SetFont falls back to the default font.
        return handle >= 1 && handle <= m_fonts.Count ? m_fonts[(int)handle - 1] : m_default;
    }

    public void SetTitle(string text, string fontSize, int alignment, bool everyPage)
    {
        m_title = text;
        // Appending "-Bold" to the default family makes the title font bold.
        m_titleFont = MakeFont(fontSize + "," + m_defaultFamily + "-Bold");
        m_titleAlign = Align(alignment);
        m_titleEveryPage = everyPage;
        // The text also becomes the document's Title metadata, and it is drawn at the current
        // position at once.
        m_doc.Info.Title = text;
        DrawTitle();
    }

    void DrawTitle()
    {
        FinishRow();
        DrawLine(m_title, m_titleFont, m_titleAlign, m_left, ContentWidth, m_y);
        // Content resumes 1.5 title-line heights below the title's top.
        StartRow(m_y + m_titleFont.GetHeight() * 1.5);
    }

    public void SetNumbering(bool enabled, string format, string fontSize, int alignment)
    {
        m_numbering = enabled ? format : null;
        m_numberingFont = MakeFont(fontSize);
        m_numberingAlign = Align(alignment);
    }

    public bool AddPage(PageSize size, PageOrientation direction)
    {
        // The previous page's graphics are disposed before the new page gets its own graphics.
        m_gfx?.Dispose();
        m_page = m_doc.AddPage();
        m_page.Size = m_pageSize = size;
        m_page.Orientation = m_orientation = direction;
        m_gfx = XGraphics.FromPdfPage(m_page);
        // The column layout carries over to the new page, and every column restarts at the top
        // margin.
        StartRow(m_top);
        if (m_title != null && m_titleEveryPage)
            DrawTitle();
        return true;
    }

    public void PageBreak()
    {
        AddPage(m_pageSize, m_orientation);
    }

    //! columns as "40%,60%" (parts of the text width) or "100,200" (points)
    public void SetColumns(string widths)
    {
        FinishRow();
        string[] parts = widths.Split(',');
        m_columnWidths = new double[parts.Length];
        // One "%" anywhere in the text makes every part a fraction. "40%,60%" gives 0.4 and 0.6 of
        // the text width, while "100,200" gives widths in points.
        m_columnsInPercent = widths.Contains("%");
        for (int i = 0; i < parts.Length; i++)
            m_columnWidths[i] = double.Parse(parts[i].Trim().TrimEnd('%'), CultureInfo.InvariantCulture) / (m_columnsInPercent ? 100.0 : 1.0);
        // The current row is finished first, so the new columns start below the lowest content of
        // the old ones.
        StartRow(m_y);
    }

    double ColumnX(int column)
    {
        double x = m_left;
        // A column's left edge is the margin plus the widths of the columns before it. On A4 (595
        // points wide) with 36-point margins and columns "40%,60%", column 1 starts at 36 + 0.4 ×
        // 523 = 245.2.
        for (int i = 0; i < column; i++)
            x += ColumnWidth(i);
        return x;
    }

    double ColumnWidth(int column)
    {
        return m_columnsInPercent ? m_columnWidths[column] * ContentWidth : m_columnWidths[column];
    }

    void StartRow(double y)
    {
        m_y = m_rowTop = y;
        m_columnY = new double[m_columnWidths.Length];
        // Every column starts the row at the same y.
        for (int i = 0; i < m_columnY.Length; i++)
            m_columnY[i] = y;
        m_column = 0;
    }

    //! the row ends at the lowest of its columns
    void FinishRow()
    {
        foreach (double y in m_columnY)
            m_y = Math.Max(m_y, y);
    }

    public void ColumnBreak(bool reset)
    {
        // A break from the last column, or any reset, starts a new row below the lowest column.
        // Otherwise the next column continues at its own y.
        if (reset || m_column == m_columnWidths.Length - 1)
        {
            FinishRow();
            StartRow(m_y);
        }
        else
        {
            m_column++;
        }
    }

    public void LineBreak()
    {
        FinishRow();
        // The default font's line height is added below the lowest column.
        StartRow(m_y + m_default.GetHeight());
    }

    public void AddSpace(float height, float width)
    {
        FinishRow();
        StartRow(m_y + height);
    }

    public void AddHR(float height)
    {
        FinishRow();
        EnsureSpace(height);
        // The rule is drawn across the full text width, in the middle of the reserved band.
        double y = m_y + height / 2;
        m_gfx.DrawLine(XPens.Black, m_left, y, m_left + ContentWidth, y);
        StartRow(m_y + height);
    }

    public void DrawColumnOutlines()
    {
        // Each outline runs from the row's top down to its lowest column, so all columns get the
        // same height.
        double bottom = m_rowTop;
        foreach (double y in m_columnY)
            bottom = Math.Max(bottom, y);
        for (int i = 0; i < m_columnWidths.Length; i++)
            m_gfx.DrawRectangle(XPens.Gray, ColumnX(i), m_rowTop, ColumnWidth(i), bottom - m_rowTop);
    }

    //! a new page when the next height does not fit; the current column continues at its top
    void EnsureSpace(double height)
    {
        // The check measures from whichever is lower, the row top or the current column's next
        // free y.
        double y = Math.Max(m_y, m_columnY[m_column]);
        // A break happens only when something already sits below the top margin, so an item taller
        // than a whole page is drawn on a fresh page instead of breaking forever.
        if (y + height > PageBottom && y > m_top)
        {
            int column = m_column;
            PageBreak();
            // PageBreak resets the row to column 0, so the column index is restored and the text
            // continues in the same column at the top of the new page.
            m_column = column;
        }
    }

    public void AddText(string text, int alignment, uint font)
    {
        XFont f = Font(font);
        double x = ColumnX(m_column), width = ColumnWidth(m_column);
        foreach (string line in Wrap(text ?? "", f, width))
        {
            // Space is checked line by line, so long text flows across pages.
            EnsureSpace(f.GetHeight());
            DrawLine(line, f, Align(alignment), x, width, m_columnY[m_column]);
            m_columnY[m_column] += f.GetHeight();
        }
    }

    void DrawLine(string line, XFont font, XStringAlignment alignment, double x, double width, double y)
    {
        var format = new XStringFormat { Alignment = alignment, LineAlignment = XLineAlignment.Near };
        m_gfx.DrawString(line, font, XBrushes.Black, new XRect(x, y, width, font.GetHeight()), format);
    }

    //! word wrap to the width; a word wider than the width stands alone on its line
    List<string> Wrap(string text, XFont font, double width)
    {
        var lines = new List<string>();
        foreach (string paragraph in text.Replace("\r\n", "\n").Split('\n'))
        {
            string line = "";
            foreach (string word in paragraph.Split(' '))
            {
                string candidate = line.Length == 0 ? word : line + " " + word;
                // Words are added greedily until the measured line would exceed the width.
                // Splitting on single spaces keeps runs of spaces as empty words, and each newline
                // ends a line. Empty text gives one empty line, so it still advances one line
                // height.
                if (line.Length > 0 && m_gfx.MeasureString(candidate, font).Width > width)
                {
                    lines.Add(line);
                    line = word;
                }
                else
                {
                    line = candidate;
                }
            }
            lines.Add(line);
        }
        return lines;
    }

    //! text cut to the width, with "..." where it was cut
    string Fit(string text, XFont font, double width)
    {
        if (m_gfx.MeasureString(text, font).Width <= width)
            return text;
        // Characters are dropped from the end until the text plus "..." fits. When nothing fits,
        // only "..." is returned.
        while (text.Length > 0 && m_gfx.MeasureString(text + "...", font).Width > width)
            text = text.Substring(0, text.Length - 1);
        return text + "...";
    }

    public void AddJpeg(string path, int alignment)
    {
        XImage image = XImage.FromFile(path);
        double width = ColumnWidth(m_column);
        // The image is scaled down to the column width with its aspect ratio kept, and it is never
        // enlarged. An 800 by 400 point image in a 200-point column draws at 200 by 100.
        double w = Math.Min(image.PointWidth, width);
        double h = image.PointHeight * w / image.PointWidth;
        EnsureSpace(h);
        double x = ColumnX(m_column);
        // Alignment 1 right-aligns the image within the column, and 2 centres it.
        if (alignment == 1)
            x += width - w;
        else if (alignment == 2)
            x += (width - w) / 2;
        m_gfx.DrawImage(image, x, m_columnY[m_column], w, h);
        m_columnY[m_column] += h;
    }

    public void Attach(string path)
    {
        // The whole file is read into memory and embedded under its file name only, without the
        // folder.
        m_doc.AddEmbeddedFile(Path.GetFileName(path), new MemoryStream(File.ReadAllBytes(path)));
    }

    //! columns "Name,100|Energy,90|..." in points, narrowed together when wider than the text width
    public void BeginTable(string columns, string headerFont, string bodyFont)
    {
        FinishRow();
        StartRow(m_y);
        string[] cols = columns.Split('|');
        m_tableHeaders = new string[cols.Length];
        m_tableWidths = new double[cols.Length];
        double total = 0;
        for (int i = 0; i < cols.Length; i++)
        {
            // The last comma splits each entry, so headers may contain commas. An entry with no
            // width gets 100 points.
            int comma = cols[i].LastIndexOf(',');
            m_tableHeaders[i] = comma >= 0 ? cols[i].Substring(0, comma) : cols[i];
            m_tableWidths[i] = comma >= 0 ? double.Parse(cols[i].Substring(comma + 1), CultureInfo.InvariantCulture) : 100;
            total += m_tableWidths[i];
        }
        // Columns wider in total than the text width are scaled by the same factor. Two 300-point
        // columns on a 523-point text width become 261.5 each.
        if (total > ContentWidth)
            for (int i = 0; i < cols.Length; i++)
                m_tableWidths[i] *= ContentWidth / total;
        m_tableHeaderFont = MakeFont(headerFont);
        m_tableFont = MakeFont(bodyFont);
        // The header row is always drawn on a single line, with its text cut to fit.
        DrawTableRow(m_tableHeaders, m_tableHeaderFont, m_tableHeaderFont, true, false);
    }

    public void AddCells(string cells, uint options)
    {
        if (m_tableHeaders == null)
            return;
        bool firstIsHeader = (options & renbelix.dotnet.PDFWriter.PDF_OPT_COLUMNHEADER) != 0;
        bool right = (options & renbelix.dotnet.PDFWriter.PDF_OPT_HEADERRIGHT) != 0;
        string[] values = cells.Split('|');
        // A row that does not fit is drawn on a new page, after the header row is repeated there.
        if (!DrawTableRow(values, m_tableFont, firstIsHeader ? m_tableHeaderFont : m_tableFont, (options & renbelix.dotnet.PDFWriter.PDF_OPT_SINGLELINE) != 0, right))
        {
            PageBreak();
            DrawTableRow(m_tableHeaders, m_tableHeaderFont, m_tableHeaderFont, true, false);
            DrawTableRow(values, m_tableFont, firstIsHeader ? m_tableHeaderFont : m_tableFont, (options & renbelix.dotnet.PDFWriter.PDF_OPT_SINGLELINE) != 0, right);
        }
    }

    //! false when the row does not fit on the page
    bool DrawTableRow(string[] values, XFont font, XFont firstFont, bool singleLine, bool right)
    {
        var lines = new List<string>[m_tableWidths.Length];
        double height = 0;
        for (int i = 0; i < lines.Length; i++)
        {
            XFont f = i == 0 ? firstFont : font;
            string value = i < values.Length ? values[i] : "";
            // The row height is the tallest cell: its line count times the font height, plus
            // padding above and below. A cell of three lines of height h makes the row 3h + 4
            // points. Missing values give blank cells, and values beyond the column count are
            // ignored.
            double inner = m_tableWidths[i] - 2 * CellPadding;
            lines[i] = singleLine ? new List<string> { Fit(value, f, inner) } : Wrap(value, f, inner);
            height = Math.Max(height, lines[i].Count * f.GetHeight() + 2 * CellPadding);
        }
        // The same rule as EnsureSpace applies: a row is refused only when something already sits
        // above it on the page.
        if (m_y + height > PageBottom && m_y > m_top)
            return false;
        double x = m_left;
        for (int i = 0; i < lines.Length; i++)
        {
            XFont f = i == 0 ? firstFont : font;
            m_gfx.DrawRectangle(XPens.Black, x, m_y, m_tableWidths[i], height);
            double y = m_y + CellPadding;
            foreach (string line in lines[i])
            {
                // With the right-align option, every cell except the first is right-aligned.
                DrawLine(line, f, right && i > 0 ? XStringAlignment.Far : XStringAlignment.Near, x + CellPadding, m_tableWidths[i] - 2 * CellPadding, y);
                y += f.GetHeight();
            }
            x += m_tableWidths[i];
        }
        // The next content starts directly below the row, so consecutive rows share a border line.
        StartRow(m_y + height);
        return true;
    }

    public void EndTable()
    {
        m_tableHeaders = null;
        // A gap of half a default line is left below the table.
        StartRow(m_y + m_default.GetHeight() / 2);
    }

    //! page numbers are drawn once the page count is known, then the file is written
    public void Save()
    {
        // The last page's graphics must be released before page graphics are opened again in
        // Append mode to stamp the numbers.
        m_gfx?.Dispose();
        m_gfx = null;
        if (m_numbering != null)
        {
            for (int i = 0; i < m_doc.PageCount; i++)
            {
                PdfPage page = m_doc.Pages[i];
                // The first "%d" becomes the page number and the second becomes the page count, so
                // "Page %d of %d" on the second of five pages reads "Page 2 of 5".
                string text = ReplaceFirst(ReplaceFirst(m_numbering, "%d", (i + 1).ToString()), "%d", m_doc.PageCount.ToString());
                using (XGraphics gfx = XGraphics.FromPdfPage(page, XGraphicsPdfPageOptions.Append))
                {
                    var format = new XStringFormat { Alignment = m_numberingAlign, LineAlignment = XLineAlignment.Near };
                    double h = m_numberingFont.GetHeight();
                    // The number is drawn in the band that PageBottom kept free above the bottom
                    // margin.
                    gfx.DrawString(text, m_numberingFont, XBrushes.Black, new XRect(m_left, page.Height.Point - m_bottom - h, page.Width.Point - m_left - m_right, h), format);
                }
            }
        }
        m_doc.Save(m_path);
        m_doc.Close();
    }

    static string ReplaceFirst(string text, string what, string with)
    {
        int i = text.IndexOf(what, StringComparison.Ordinal);
        // The comparison is ordinal, and text without the marker is returned unchanged.
        return i < 0 ? text : text.Substring(0, i) + with + text.Substring(i + what.Length);
    }
}

//! TrueType fonts from the system for PDFsharp: Helvetica and the other families map to
//! Arial on Windows, to Liberation Sans or DejaVu Sans elsewhere
internal class SystemFontResolver : IFontResolver
{
    static readonly string[][] Candidates =
    {
        new[] { "arial.ttf", "LiberationSans-Regular.ttf", "DejaVuSans.ttf" },
        new[] { "arialbd.ttf", "LiberationSans-Bold.ttf", "DejaVuSans-Bold.ttf" },
        new[] { "ariali.ttf", "LiberationSans-Italic.ttf", "DejaVuSans-Oblique.ttf" },
        new[] { "arialbi.ttf", "LiberationSans-BoldItalic.ttf", "DejaVuSans-BoldOblique.ttf" },
    };

    static readonly string[] Folders =
    {
        Path.Combine(Environment.GetEnvironmentVariable("WINDIR") ?? "C:\\Windows", "Fonts"),
        "/usr/share/fonts/truetype/liberation",
        "/usr/share/fonts/truetype/liberation2",
        "/usr/share/fonts/truetype/dejavu",
    };

    static readonly object s_lock = new object();

    public static void Install()
    {
        // The resolver is a process-wide PDFsharp setting. The lock lets concurrent writers set it
        // only once, and an already installed resolver is kept.
        lock (s_lock)
        {
            if (GlobalFontSettings.FontResolver == null)
                GlobalFontSettings.FontResolver = new SystemFontResolver();
        }
    }

    public FontResolverInfo ResolveTypeface(string familyName, bool isBold, bool isItalic)
    {
        // Every family resolves to one of four faces by style alone: bold adds 1 and italic adds
        // 2, so bold italic is "face3".
        return new FontResolverInfo("face" + ((isBold ? 1 : 0) + (isItalic ? 2 : 0)));
    }

    public byte[] GetFont(string faceName)
    {
        // The digit after "face" picks the row of candidate files. Each candidate name is tried in
        // every folder, in order, and the first file that exists is used.
        string[] names = Candidates[faceName[4] - '0'];
        foreach (string name in names)
            foreach (string folder in Folders)
            {
                string path = Path.Combine(folder, name);
                if (File.Exists(path))
                    return File.ReadAllBytes(path);
            }
        throw new FileNotFoundException("No TrueType font found for " + faceName + " (install fonts-dejavu-core or fonts-liberation)");
    }
}

}

namespace talvevex {

//! the native writer's entry points, over renbelix.PDFLayout
internal static unsafe class PDFWriter
{
    static renbelix.PDFLayout Layout(renbelix.PDFWriter* writer)
    {
        // The GCHandle stored in the struct leads back to the layout object.
        return (renbelix.PDFLayout)GCHandle.FromIntPtr(writer->m_layout).Target;
    }

    public static renbelix.PDFWriter* CreatePDFWriter(string path)
    {
        var layout = new renbelix.PDFLayout(path);
        renbelix.PDFWriter* writer = (renbelix.PDFWriter*)Module1.@new((ulong)sizeof(renbelix.PDFWriter));
        // The allocated handle keeps the layout from being collected while only native memory
        // refers to it. It stays alive until DestroyPDFWriter frees it.
        writer->m_layout = GCHandle.ToIntPtr(GCHandle.Alloc(layout));
        return writer;
    }

    public static void DestroyPDFWriter(renbelix.PDFWriter* writer)
    {
        if (writer == null)
            return;
        GCHandle handle = GCHandle.FromIntPtr(writer->m_layout);
        // Destroying the writer saves the file. The finally block frees the handle and the struct
        // even when Save throws.
        try
        {
            ((renbelix.PDFLayout)handle.Target).Save();
        }
        finally
        {
            handle.Free();
            Module1.delete(writer, (ulong)sizeof(renbelix.PDFWriter));
        }
    }

    public static void SetMargin(renbelix.PDFWriter* w, float left, float top, float right, float bottom) { Layout(w).SetMargin(left, top, right, bottom); }
    public static void SetMargin(renbelix.PDFWriter* w, float width) { Layout(w).SetMargin(width, width, width, width); }
    public static void AddSpace(renbelix.PDFWriter* w, float height, float width) { Layout(w).AddSpace(height, width); }
    public static void EndTable(renbelix.PDFWriter* w) { Layout(w).EndTable(); }
    public static void ColumnBreak(renbelix.PDFWriter* w, bool reset) { Layout(w).ColumnBreak(reset); }
    public static void DrawColumnOutlines(renbelix.PDFWriter* w) { Layout(w).DrawColumnOutlines(); }
    public static void PageBreak(renbelix.PDFWriter* w) { Layout(w).PageBreak(); }
    public static void LineBreak(renbelix.PDFWriter* w) { Layout(w).LineBreak(); }
    public static void AddHR(renbelix.PDFWriter* w, float height) { Layout(w).AddHR(height); }
    public static void SetDefaults(renbelix.PDFWriter* w, string fontSpec) { Layout(w).SetDefaults(fontSpec); }
    public static void SetTitle(renbelix.PDFWriter* w, string text, string fontSize, int alignment, bool everyPage) { Layout(w).SetTitle(text, fontSize, alignment, everyPage); }
    public static void SetNumbering(renbelix.PDFWriter* w, bool enabled, string format, string fontSize, int alignment) { Layout(w).SetNumbering(enabled, format, fontSize, alignment); }
    public static uint SetFont(renbelix.PDFWriter* w, string fontSpec) { return Layout(w).SetFont(fontSpec); }
    public static void SetColumns(renbelix.PDFWriter* w, string widths) { Layout(w).SetColumns(widths); }
    public static void AddText(renbelix.PDFWriter* w, string text, int alignment, uint font) { Layout(w).AddText(text, alignment, font); }
    public static void BeginTable(renbelix.PDFWriter* w, string columns, string headerFont, string bodyFont) { Layout(w).BeginTable(columns, headerFont, bodyFont); }
    public static void AddCells(renbelix.PDFWriter* w, string cells, uint options) { Layout(w).AddCells(cells, options); }
    public static void AddJpeg(renbelix.PDFWriter* w, string path, int alignment) { Layout(w).AddJpeg(path, alignment); }
    public static void Attach(renbelix.PDFWriter* w, string path) { Layout(w).Attach(path); }

    public static bool AddPage(renbelix.PDFWriter* w, _HPDF_PageSizes size, _HPDF_PageDirection direction)
    {
        // This table follows the member order of _HPDF_PageSizes, and any orientation other than
        // landscape means portrait.
        PageSize[] sizes = { PageSize.Letter, PageSize.Legal, PageSize.A3, PageSize.A4, PageSize.A5, PageSize.B4, PageSize.B5, PageSize.Executive };
        return Layout(w).AddPage(sizes[(int)size], direction == _HPDF_PageDirection.HPDF_PAGE_LANDSCAPE ? PageOrientation.Landscape : PageOrientation.Portrait);
    }
}

}
