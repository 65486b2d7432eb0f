using System.Windows.Forms;

namespace USBSpect
{
    public static class DataGridViewExtensions
    {
        /// <summary>
        /// The item a row is bound to, or default(T) when the row has none of that type (such as
        /// the new-row placeholder).
        /// </summary>
        public static T GetRowDataItem<T>(this DataGridView dataGridView, DataGridViewRow row) where T : class
        {
            if (row == null || row.Index < 0 || row.IsNewRow)
                return null;
            return row.DataBoundItem as T;
        }
    }
}
