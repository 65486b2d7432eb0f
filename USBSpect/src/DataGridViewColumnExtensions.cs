using System.Globalization;
using System.Windows.Forms;

namespace USBSpect
{
    public static class DataGridViewColumnExtensions
    {
        /// <summary>
        /// Sets the display format of a column by name; a numeric column is right aligned when asked.
        /// </summary>
        public static void ConfigureColumn(this DataGridView dataGridView, string columnName, string format, bool alignRight)
        {
            DataGridViewColumn column = dataGridView.Columns[columnName];
            if (column == null)
                return;
            column.DefaultCellStyle.Format = format;
            column.DefaultCellStyle.FormatProvider = CultureInfo.CurrentCulture;
            if (alignRight)
                column.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
        }
    }
}
