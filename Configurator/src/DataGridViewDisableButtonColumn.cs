/*
 * A DataGridView button column whose cells carry an Enabled flag. When the flag is false, the cell
 * draws its own background, its border and an inactive button with grey text instead of the
 * standard button. Clone copies the flag, so cells made from the template, and copies of a
 * disabled cell, keep it.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Configurator
{
    /// <summary>
    /// A button column whose cells can be disabled.
    /// </summary>
    public class DataGridViewDisableButtonColumn : DataGridViewButtonColumn
    {
        /// <summary>
        /// Setting CellTemplate makes every cell the column creates a
        /// DataGridViewDisableButtonCell, so each one has the Enabled flag.
        /// </summary>
        public DataGridViewDisableButtonColumn()
        {
            CellTemplate = new DataGridViewDisableButtonCell();
        }
    }

    /// <summary>
    /// A disabled cell is drawn as a greyed button; the grid's click handler checks Enabled, so its
    /// clicks do nothing.
    /// </summary>
    public class DataGridViewDisableButtonCell : DataGridViewButtonCell
    {
        /// <summary>
        /// Starts true, so a new cell draws as an ordinary button until something clears the flag.
        /// </summary>
        public bool Enabled { get; set; } = true;

        /// <summary>
        /// The grid makes new cells by cloning the template, so the copy from base.Clone is given
        /// this cell's Enabled value.
        /// </summary>
        public override object Clone()
        {
            var cell = (DataGridViewDisableButtonCell)base.Clone();
            cell.Enabled = Enabled;
            return cell;
        }

        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex,
            DataGridViewElementStates elementState, object value, object formattedValue, string errorText,
            DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            // An enabled cell is drawn entirely by the base button painter.
            if (Enabled)
            {
                base.Paint(graphics, clipBounds, cellBounds, rowIndex, elementState, value, formattedValue, errorText,
                    cellStyle, advancedBorderStyle, paintParts);
                return;
            }
            // Each part is drawn only when paintParts asks for it, the same test the base painter
            // makes.
            if ((paintParts & DataGridViewPaintParts.Background) == DataGridViewPaintParts.Background)
            {
                using (var brush = new SolidBrush(cellStyle.BackColor))
                {
                    graphics.FillRectangle(brush, cellBounds);
                }
            }
            if ((paintParts & DataGridViewPaintParts.Border) == DataGridViewPaintParts.Border)
            {
                PaintBorder(graphics, clipBounds, cellBounds, cellStyle, advancedBorderStyle);
            }
            // The button sits 2 px inside each edge of the cell. A 100 x 22 cell gives a 96 x 18
            // button at (X + 2, Y + 2).
            var button = new Rectangle(cellBounds.X + 2, cellBounds.Y + 2, cellBounds.Width - 4, cellBounds.Height - 4);
            ControlPaint.DrawButton(graphics, button, ButtonState.Inactive);
            TextRenderer.DrawText(graphics, formattedValue as string, cellStyle.Font, button, SystemColors.GrayText);
        }
    }
}
