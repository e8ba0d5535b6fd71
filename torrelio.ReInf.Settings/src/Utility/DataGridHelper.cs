/*
 * Static helpers for WinForms grids: one applies alternating row colors, selection colors and a
 * 9-point header font, the other appends a text-box column of a given header, value type and
 * width.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace torrelio.ReInf.Settings.Utility
{
    public class DataGridHelper
    {
        public static void SetDefaultDataGridViewAppearance(DataGridView grid)
        {
            grid.RowsDefaultCellStyle.BackColor = Color.WhiteSmoke;
            grid.AlternatingRowsDefaultCellStyle.BackColor = Color.FromArgb(224, 224, 224);
            grid.DefaultCellStyle.SelectionBackColor = Color.FromArgb(55, 93, 59);
            grid.DefaultCellStyle.SelectionBackColor = Color.FromArgb(0, 153, 153);
            grid.DefaultCellStyle.SelectionForeColor = Color.White;

            var cellStyle = grid.ColumnHeadersDefaultCellStyle;
            cellStyle.ForeColor = Color.Black;
            // The header font keeps the grid's own font family at 9 points.
            cellStyle.Font = new Font(grid.Font.FontFamily, 9);
        }

        /// <summary>
        /// The text-box cell serves as the template for every cell in the column; size is the
        /// column width in pixels.
        /// </summary>
        public static void CreateColumn(string name, Type type, int size, DataGridView grid)
        {
            var column = new DataGridViewColumn(new DataGridViewTextBoxCell());
            column.HeaderText = name;
            column.ValueType = type;
            column.Width = size;
            grid.Columns.Add(column);
        }
    }
}
