/*
 * Defines a grid button column whose Image property is kept on its image-button cell template
 * rather than on the column itself.
 */
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;

namespace USBSpect.Controls
{
    public class DataGridViewImageButtonColumn : DataGridViewButtonColumn
    {
        public DataGridViewImageButtonColumn()
        {
            // The Image property depends on this template type: if the template is later replaced
            // by another cell type, reading Image returns null and setting it does nothing.
            this.CellTemplate = new DataGridViewImageButtonCell();
        }

        public Image Image
        {
            get
            {
                DataGridViewImageButtonCell cell =
                    this.CellTemplate as DataGridViewImageButtonCell;
                if (cell != null)
                {
                    return cell.Image;
                }
                else
                {
                    return null;
                }
            }
            set
            {
                DataGridViewImageButtonCell cell =
                    this.CellTemplate as DataGridViewImageButtonCell;
                if (cell != null)
                {
                    cell.Image = value;
                }
            }
        }
    }
}
