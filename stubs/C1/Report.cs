// Stands in for ComponentOne C1Report and C1PrintPreviewDialog (C1.C1Report, C1.Win.C1Report,
// C1.Win.C1Preview): a plain report that lays its fields out as text and pictures on a
// PrintDocument, whose pages the preview window shows. Only the members the program calls.
//
// Layout file read by Load(stream, name):
//   <Reports>
//     <Report><Name>Report</Name>
//       <Fields>
//         <Field><Name>ReportTitle</Name><Text>Title</Text><Left>0</Left><Top>0</Top><Font>Arial, 14pt, style=Bold</Font></Field>
//         <Field><Name>SpectrumReport</Name><Visible>0</Visible><Subreport>Spectrum</Subreport><Top>600</Top></Field>
//         <Field><Name>GraphImage</Name><Picture /><Width>4320</Width><Height>4320</Height></Field>
//         <Field><Name>EnergyValue</Name><Text>Energy</Text><Calculated>-1</Calculated><Left>1440</Left></Field>
//       </Fields>
//     </Report>
//     <Report><Name>Spectrum</Name>...</Report>
//   </Reports>
// Left, Top, Width and Height are in twips (1/1440 inch); fields that share a Top share a line.
// <Visible>0</Visible> hides a field until the code shows it; <Subreport> names another report of
// the file, printed in the field's place; a <Calculated>-1</Calculated> field prints its Text's
// column of DataSource.Recordset once per record. A report with a recordset and no calculated
// field prints every column of the recordset.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using C1.Win.C1Report;

namespace C1.C1Report
{
    public class C1Report : Component, ISupportInitialize
    {
        public bool DisposeC1Document { get; set; }
        /// <summary>Designer copy of the layout; Load replaces it.</summary>
        public string ReportDefinition { get; set; }
        public string ReportName { get; set; }
        /// <summary>Report script run on open; kept, not run.</summary>
        public string OnOpen { get; set; }
        public ReportSections Sections { get; } = new ReportSections();
        public ReportDataSource DataSource { get; } = new ReportDataSource();
        public ReportFields Fields { get; } = new ReportFields();

        public void BeginInit() { }
        public void EndInit() { }

        /// <summary>Reads the report named <paramref name="reportName"/> from a layout file.</summary>
        public void Load(Stream stream, string reportName)
        {
            var reports = XDocument.Load(stream).Root.Elements("Report").ToList();
            Load(reports, reportName);
            ReportName = reportName;
        }

        private void Load(List<XElement> reports, string reportName)
        {
            var report = reports.FirstOrDefault(r => (string)r.Element("Name") == reportName)
                ?? throw new ArgumentException("The layout has no report named " + reportName);
            Fields.Clear();
            DataSource.Recordset = null;
            foreach (var f in report.Element("Fields")?.Elements("Field") ?? Enumerable.Empty<XElement>())
            {
                var field = new Field
                {
                    Name = (string)f.Element("Name"),
                    Text = (string)f.Element("Text"),
                    Visible = (string)f.Element("Visible") != "0",
                    Calculated = (string)f.Element("Calculated") == "-1",
                    Left = (int?)f.Element("Left") ?? 0,
                    Top = (int?)f.Element("Top") ?? 0,
                    Width = (int?)f.Element("Width") ?? 0,
                    Height = (int?)f.Element("Height") ?? 0,
                    Font = f.Element("Font") != null ? (Font)new FontConverter().ConvertFromInvariantString(f.Element("Font").Value) : null,
                };
                var sub = (string)f.Element("Subreport");
                if (!string.IsNullOrEmpty(sub))
                {
                    field.Subreport = new C1Report();
                    field.Subreport.Load(reports, sub);
                    field.Subreport.ReportName = sub;
                }
                Fields.Add(field);
            }
        }

        /// <summary>The report rendered as pages.</summary>
        public ReportDocument Document
        {
            get { return new ReportDocument(this) { DocumentName = ReportName }; }
        }
    }

    public class ReportSections
    {
        public ReportSection Detail { get; } = new ReportSection();
    }

    public class ReportSection
    {
        /// <summary>Report script run per printed record; kept, not run.</summary>
        public string OnPrint { get; set; }
    }

    public class ReportDataSource
    {
        /// <summary>The records printed by the detail fields (a DataTable).</summary>
        public object Recordset { get; set; }
    }

    public class ReportFields : List<Field>
    {
        public Field this[string name]
        {
            get { return Find(f => f.Name == name) ?? throw new KeyNotFoundException("The report has no field " + name); }
        }
    }

    public class Field
    {
        public string Name { get; set; }
        public string Text { get; set; }
        public bool Visible { get; set; } = true;
        public C1Report Subreport { get; set; }
        public Image Picture { get; set; }
        internal bool Calculated { get; set; }
        internal int Left { get; set; }
        internal int Top { get; set; }
        internal int Width { get; set; }
        internal int Height { get; set; }
        internal Font Font { get; set; }
    }
}

namespace C1.Win.C1Report
{
    using C1.C1Report;

    /// <summary>Prints a C1Report: its visible fields line by line, sub-reports in place, then records.</summary>
    public class ReportDocument : PrintDocument
    {
        private readonly C1Report _report;
        private List<Action<Graphics, float>> _blocks;
        private List<float> _heights;
        private int _next;

        internal ReportDocument(C1Report report) { _report = report; }

        protected override void OnBeginPrint(PrintEventArgs e)
        {
            base.OnBeginPrint(e);
            _blocks = new List<Action<Graphics, float>>();
            _heights = new List<float>();
            _next = 0;
            using (var bitmap = new Bitmap(1, 1))
            using (var g = Graphics.FromImage(bitmap))
                Lay(_report, g, 0);
        }

        protected override void OnPrintPage(PrintPageEventArgs e)
        {
            base.OnPrintPage(e);
            var area = e.MarginBounds;
            float y = area.Top;
            // Each block (a line, a picture or a record) goes whole onto a page.
            while (_next < _blocks.Count && (y == area.Top || y + _heights[_next] <= area.Bottom))
            {
                e.Graphics.TranslateTransform(area.Left, 0);
                _blocks[_next](e.Graphics, y);
                e.Graphics.ResetTransform();
                y += _heights[_next++];
            }
            e.HasMorePages = _next < _blocks.Count;
        }

        /// <summary>The pages drawn onto white letter-size images, 1/100 inch to the pixel, without a printer.</summary>
        internal List<Image> Pages()
        {
            var pages = new List<Image>();
            OnBeginPrint(new PrintEventArgs());
            for (bool more = true; more;)
            {
                var page = new Bitmap(850, 1100);
                using (var g = Graphics.FromImage(page))
                {
                    g.Clear(Color.White);
                    var e = new PrintPageEventArgs(g, new Rectangle(100, 100, 650, 900), new Rectangle(0, 0, 850, 1100), null);
                    OnPrintPage(e);
                    more = e.HasMorePages;
                }
                pages.Add(page);
            }
            return pages;
        }

        private static float Hundredths(int twips) { return twips / 14.4f; }

        private void Add(float height, Action<Graphics, float> draw)
        {
            _heights.Add(height);
            _blocks.Add(draw);
        }

        private void Lay(C1Report report, Graphics g, float indent)
        {
            var font = SystemFonts.DefaultFont;
            foreach (var line in report.Fields.Where(f => f.Visible && !f.Calculated).GroupBy(f => f.Top).OrderBy(l => l.Key))
            {
                var fields = line.OrderBy(f => f.Left).ToList();
                foreach (var field in fields.Where(f => f.Subreport != null))
                    Lay(field.Subreport, g, indent + Hundredths(field.Left));
                foreach (var field in fields.Where(f => f.Picture != null))
                {
                    var image = field.Picture;
                    float w = field.Width > 0 ? Hundredths(field.Width) : image.Width, h = field.Height > 0 ? Hundredths(field.Height) : image.Height;
                    float x = indent + Hundredths(field.Left);
                    Add(h + 4, (gr, y) => gr.DrawImage(image, x, y, w, h));
                }
                var texts = fields.Where(f => f.Subreport == null && f.Picture == null && !string.IsNullOrEmpty(f.Text)).ToList();
                if (texts.Count > 0)
                    Add(texts.Max(f => (f.Font ?? font).GetHeight(g)) + 2, (gr, y) =>
                    {
                        foreach (var f in texts)
                            gr.DrawString(f.Text, f.Font ?? font, Brushes.Black, indent + Hundredths(f.Left), y);
                    });
            }
            LayRecords(report, g, indent, font);
        }

        private void LayRecords(C1Report report, Graphics g, float indent, Font font)
        {
            var table = report.DataSource.Recordset as DataTable;
            if (table == null)
                return;
            var cells = report.Fields.Where(f => f.Visible && f.Calculated && table.Columns.Contains(f.Text))
                .Select(f => Tuple.Create(f.Text, indent + Hundredths(f.Left))).ToList();
            if (cells.Count == 0)
            {
                // No detail fields: every column, side by side, under a header of column names.
                cells = table.Columns.Cast<DataColumn>().Select((c, i) => Tuple.Create(c.ColumnName, indent + i * 110f)).ToList();
                var header = new Font(font, FontStyle.Bold);
                Add(header.GetHeight(g) + 2, (gr, y) => cells.ForEach(c => gr.DrawString(c.Item1, header, Brushes.Black, c.Item2, y)));
            }
            foreach (DataRow row in table.Rows)
                Add(font.GetHeight(g) + 2, (gr, y) => cells.ForEach(c => gr.DrawString(Convert.ToString(row[c.Item1]), font, Brushes.Black, c.Item2, y)));
        }
    }
}

namespace C1.Win.C1Preview
{
    using System.Windows.Forms;

    /// <summary>
    /// The print preview window: the report's pages drawn to images (so no printer is needed to
    /// see them), one under the other, with a button to print them.
    /// </summary>
    public class C1PrintPreviewDialog : Form
    {
        private readonly FlowLayoutPanel _pages = new FlowLayoutPanel
        {
            Dock = DockStyle.Fill, AutoScroll = true, FlowDirection = FlowDirection.TopDown, WrapContents = false, BackColor = Color.Gray,
        };

        public C1PrintPreviewDialog()
        {
            Text = "Print Preview";
            Size = new Size(920, 700);
            StartPosition = FormStartPosition.CenterParent;
            var bar = new ToolStrip { GripStyle = ToolStripGripStyle.Hidden };
            bar.Items.Add("Print...", null, (s, e) =>
            {
                using (var dialog = new PrintDialog { Document = (PrintDocument)Document, UseEXDialog = true })
                    if (dialog.ShowDialog(this) == DialogResult.OK)
                        dialog.Document.Print();
            });
            Controls.Add(_pages);
            Controls.Add(bar);
        }

        /// <summary>The report's pages (C1Report.Document).</summary>
        public object Document { get; set; }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            foreach (var page in (Document as ReportDocument)?.Pages() ?? new List<Image>())
                _pages.Controls.Add(new PictureBox { Image = page, SizeMode = PictureBoxSizeMode.AutoSize, Margin = new Padding(10) });
        }
    }
}
