/*
 * A grid control for entering rows of numeric points. SetData builds a DataTable with one double
 * column per ColumnDesc, plus an optional read-only auto-incrementing counter column, and pads it
 * to a minimum row count. It then binds the table, applies the column formats and sizes the
 * columns to fill the width. Cell edits, row validation and DeleteRow raise DataChanged, and
 * listeners can reread the table through GetValidRows, which returns only fully filled rows
 * without the counter. The _validateRows flag is cleared while the grid is rebuilt or the
 * selection is moved in code, so those changes raise nothing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;

namespace USBSpect
{
    public class CalibrationInputGrid : C1FlexGrid
    {
        public delegate void DataChangedHandler(CalibrationInputGrid sender);
        /// <summary>
        /// The empty delegate lets DataChanged(this) be invoked without a null check when nobody
        /// has subscribed.
        /// </summary>
        public event DataChangedHandler DataChanged = delegate { };

        public struct ColumnDesc
        {
            public string Title { get; set; }
            public string Format { get; set; }
        }

        public DataTable DataSource
        {
            get { return base.DataSource as DataTable; }
            set { base.DataSource = value; }
        }

        public bool ShowRowCounts { get; private set; }

        public ColumnDesc[] Columns { get; private set; } = new ColumnDesc[0];

        private readonly Color AlternateBackColour = Color.AliceBlue;

        public bool IsReadOnly
        {
            get { return !AllowEditing; }
            set
            {
                AllowEditing = !value;
                // Only Paste is hidden in read-only mode; Copy stays available.
                pasteToolStripMenuItem.Visible = AllowEditing;

                if (value)
                {
                    Styles[CellStyleEnum.Alternate].BackColor = SystemColors.ControlLight;
                    Styles[CellStyleEnum.Alternate].ForeColor = SystemColors.GrayText;
                    Styles[CellStyleEnum.Normal].BackColor = SystemColors.Control;
                    Styles[CellStyleEnum.Normal].ForeColor = SystemColors.GrayText;
                }
                else
                {
                    Styles[CellStyleEnum.Alternate].BackColor = Color.AliceBlue;
                    Styles[CellStyleEnum.Alternate].ForeColor = Color.Black;
                    Styles[CellStyleEnum.Normal].BackColor = SystemColors.Window;
                    Styles[CellStyleEnum.Normal].ForeColor = SystemColors.WindowText;
                }
            }
        }

        /// <summary>
        /// While false, CellChanged and RowValidated do not raise DataChanged; SetData and AddData
        /// clear it around changes they make themselves.
        /// </summary>
        private bool _validateRows = true;

        public CalibrationInputGrid()
        {
            InitializeComponent();

            AllowAddNew = false;
            AllowDelete = false;
            AllowSorting = AllowSortingEnum.None;
            AutoClipboard = true;
            AutoGenerateColumns = true;
            Cols.Fixed = 0;
            KeyActionEnter = KeyActionEnum.MoveAcross;
            KeyActionTab = KeyActionEnum.MoveAcross;
            ShowErrors = true;

            EnterCell += flexGrid_EnterCell;

            Styles[CellStyleEnum.Alternate].BackColor = AlternateBackColour;

            CellChanged += CalibrationInputGrid_CellChanged;
            RowValidated += CalibrationInputGrid_RowValidated;
        }

        private void CalibrationInputGrid_RowValidated(object sender, RowColEventArgs e)
        {
            // Unlike the CellChanged path, this fires even when the validated row still has empty
            // cells.
            if (_validateRows)
                DataChanged(this);
        }

        /// <summary>
        /// Every grid column is checked, counter column included, so a single DBNull cell makes the
        /// row invalid.
        /// </summary>
        private bool RowHasValidValues(int rowIndex)
        {
            for (var i = 0; i < Cols.Count; i++)
                if (IsEmpty(Rows[rowIndex][i]))
                    return false;

            return true;
        }

        private void CalibrationInputGrid_CellChanged(object sender, RowColEventArgs e)
        {
            if (_validateRows && RowHasValidValues(e.Row))
                DataChanged(this);
        }

        /// <summary>
        /// Entering a single cell of a read-only table column (the counter column) moves the cursor
        /// one column right, if that column exists. This relies on grid column indexes matching
        /// table column indexes, which holds because Cols.Fixed is 0.
        /// </summary>
        private void flexGrid_EnterCell(object sender, EventArgs e)
        {
            // Make sure sensitive areas aren't editable
            if (Selection.IsSingleCell &&
                DataSource.Columns[Selection.LeftCol].ReadOnly &&
                Cols.Count > Selection.LeftCol + 1)
            {
                Select(Selection.TopRow, Selection.LeftCol + 1);
            }
        }

        /// <summary>
        /// Example: two ColumnDescs, three points, showRowCounts true, minRows 30 and seed 1 give
        /// columns "*" plus two doubles and 30 rows. The counter runs 1 to 30, rows 0–2 hold the
        /// points in columns 1–2, and the rest are DBNull.
        /// </summary>
        public void SetData(ColumnDesc[] columnDescs, double?[][] points, bool showRowCounts = true, int minRows = 30, int autoIncrementSeed = 1)
        {
            _validateRows = false;
            Columns = columnDescs;
            ShowRowCounts = showRowCounts;

            // The old table is unbound before the new one is built and bound.
            DataSource = null;
            var dataTable = new DataTable();

            if (ShowRowCounts)
            {
                var autoIncrColumn = dataTable.Columns.Add("*", typeof(int));
                autoIncrColumn.AutoIncrement = true;
                autoIncrColumn.AutoIncrementSeed = autoIncrementSeed;
                autoIncrColumn.ReadOnly = true;
            }

            foreach (var columnDesc in Columns)
            {
                dataTable.Columns.Add(columnDesc.Title, typeof(double));
            }

            var rows = Math.Max(points.Length, minRows);
            for (var i = 0; i < rows; i++)
            {
                var row = dataTable.NewRow();
                if (i < points.Length)
                {
                    // Point values are shifted past the counter column when it exists.
                    var n = showRowCounts ? 1 : 0;
                    for (var j = 0; j < points[i].Length; j++)
                        row[j + n] = points[i][j];
                }

                dataTable.Rows.Add(row);
            }

            DataSource = dataTable;

            // Formats are set after binding, because the grid columns are generated from the bound
            // table. Grid column i takes columnDescs[i - x0].
            var x0 = ShowRowCounts ? 1 : 0;
            for (var i = x0; i < Cols.Count; i++)
                ((RowCol)Cols[i]).Format = columnDescs[i - x0].Format;

            ResizeColumns();

            _validateRows = true;
        }

        /// <summary>
        /// The counter column gets 25 pixels and the other columns share the rest equally using
        /// integer division. For example, width 425 with three columns gives 25, 200 and 200.
        /// </summary>
        private void ResizeColumns()
        {
            if (Cols.Count == 0)
                return;

            int colW;

            if (ShowRowCounts)
            {
                Cols[0].Width = 25;
                colW = (ClientSize.Width - 25) / (Cols.Count - 1);
            }
            else
            {
                colW = ClientSize.Width / Cols.Count;
            }

            for (int i = ShowRowCounts ? 1 : 0; i < Cols.Count; i++)
                Cols[i].Width = colW;
        }

        protected override void OnClientSizeChanged(EventArgs e)
        {
            base.OnClientSizeChanged(e);

            ResizeColumns();
        }

        /// <summary>
        /// Unfilled DataTable cells hold DBNull.Value, which is what counts as empty here.
        /// </summary>
        public bool IsEmpty(object o)
        {
            return o.Equals(DBNull.Value);
        }

        /// <summary>
        /// Writes newPoint into the first row with any empty cell, starting after the counter
        /// column, and returns false when no row has one. A partly filled row is reused, and its
        /// leading cells are overwritten.
        /// </summary>
        public bool AddData(double?[] newPoint)
        {
            Select(0, 0);

            // Look for a place to put the new data point
            for (int i = 0; i < DataSource.Rows.Count; i++)
            {
                var row = DataSource.Rows[i];
                if (row.ItemArray.Any(x => IsEmpty(x)))
                {
                    var n = ShowRowCounts ? 1 : 0;
                    // If the point is shorter than the row, the cursor moves to the first cell
                    // after the written values. For example, with counter, A and B columns and a
                    // one-value point, it lands on B. Adding Rows.Fixed converts the table row
                    // index to a grid row.
                    if (n + newPoint.Length < row.ItemArray.Length)
                    {
                        _validateRows = false;
                        Select(i + Rows.Fixed, n + newPoint.Length);
                        _validateRows = true;
                    }

                    for (var x = 0; x < newPoint.Length; x++)
                        row[x + n] = newPoint[x];

                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Removes the selection's top grid row and returns false when there is no valid selection.
        /// </summary>
        public bool DeleteRow()
        {
            if (Selection.IsValid)
            {
                RemoveItem(Selection.TopRow);

                DataChanged(this);
                return true;
            }

            return false;
        }

        public double[][] GetValidRows()
        {
            var points = new List<double[]>();
            foreach (DataRow row in DataSource.Rows)
            {
                // Rows with any DBNull cell are skipped entirely.
                if (row.ItemArray.All(x => !IsEmpty(x)))
                {
                    // Remove row count, if existing
                    var n = ShowRowCounts ? row.ItemArray.Length - 1 : row.ItemArray.Length;
                    var arr = new double[n];
                    // Starting at index 1 drops the counter. Array.Copy unboxes each object cell
                    // into the double array.
                    Array.Copy(row.ItemArray, ShowRowCounts ? 1 : 0, arr, 0, arr.Length);

                    points.Add(arr);
                }
            }

            return points.ToArray();
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            base.OnEnabledChanged(e);

            // IsReadOnly sets these same styles, so whichever of the two ran last decides the back
            // colours.
            Styles["Normal"].BackColor = Enabled ? SystemColors.Window : SystemColors.InactiveCaption;
            Styles["Alternate"].BackColor = Enabled ? Color.AliceBlue : SystemColors.InactiveCaption;
            HighLight = Enabled ? HighLightEnum.WithFocus : HighLightEnum.Never;
        }

        #region Context Menu

        private void copyToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Copy();
        }

        private void pasteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Paste();
        }

        #endregion

        private IContainer components;
        private ContextMenuStrip contextMenu;
        private ToolStripMenuItem copyToolStripMenuItem;
        private ToolStripMenuItem pasteToolStripMenuItem;

        /// <summary>
        /// The components container owns the context menu, so disposing it disposes the menu too.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the Copy/Paste context menu, wires its click handlers and attaches it as this
        /// control's ContextMenuStrip.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            this.contextMenu = new ContextMenuStrip(this.components);
            this.copyToolStripMenuItem = new ToolStripMenuItem();
            this.pasteToolStripMenuItem = new ToolStripMenuItem();
            this.contextMenu.Items.AddRange(new ToolStripItem[] {
            this.copyToolStripMenuItem,
            this.pasteToolStripMenuItem});
            this.contextMenu.Name = "contextMenu";
            this.contextMenu.Size = new Size(103, 70);
            // 
            // copyToolStripMenuItem
            // 
            this.copyToolStripMenuItem.Name = "copyToolStripMenuItem";
            this.copyToolStripMenuItem.Size = new Size(102, 22);
            this.copyToolStripMenuItem.Text = "Copy";
            this.copyToolStripMenuItem.Click += new EventHandler(this.copyToolStripMenuItem_Click);
            // 
            // pasteToolStripMenuItem
            // 
            this.pasteToolStripMenuItem.Name = "pasteToolStripMenuItem";
            this.pasteToolStripMenuItem.Size = new Size(102, 22);
            this.pasteToolStripMenuItem.Text = "Paste";
            this.pasteToolStripMenuItem.Click += new EventHandler(this.pasteToolStripMenuItem_Click);
            // 
            // CalibrationInputGrid
            // 
            this.ContextMenuStrip = this.contextMenu;
        }
    }
}
