/*
 * Draws a grid button cell with no text and, when Image is set, the image centred on the button at
 * its own size.
 */
using System.Drawing;
using System.Windows.Forms;

namespace USBSpect.Controls
{
    /// <summary>
    /// A button cell that shows an image, centred, in place of text.
    /// </summary>
    public class DataGridViewImageButtonCell : DataGridViewButtonCell
    {
        public Image Image { get; set; }

        public override object Clone()
        {
            // The grid creates cells by cloning a template cell, and base.Clone does not know
            // about Image, so copying it here keeps the image on every new row.
            DataGridViewImageButtonCell cell = (DataGridViewImageButtonCell)base.Clone();
            cell.Image = this.Image;
            return cell;
        }

        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex,
            DataGridViewElementStates elementState, object value, object formattedValue, string errorText,
            DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            // The button is drawn without its text; the image sits on it.
            base.Paint(graphics, clipBounds, cellBounds, rowIndex, elementState, value, null, errorText,
                cellStyle, advancedBorderStyle, paintParts & ~DataGridViewPaintParts.ContentForeground);
            // With no image set, the cell is a blank button.
            if (Image != null)
            {
                // For example, a 100-pixel-wide cell and a 16-pixel image give an offset of (100 -
                // 16) / 2 = 42; an image larger than the cell gets a negative offset and overhangs
                // both sides equally.
                int x = cellBounds.Left + (cellBounds.Width - Image.Width) / 2;
                int y = cellBounds.Top + (cellBounds.Height - Image.Height) / 2;
                graphics.DrawImage(Image, x, y, Image.Width, Image.Height);
            }
        }
    }
}
