/*
 * Lays out a dialog in two steps: AddRow once per field, then AddButtonsAndShow once, last, which
 * puts the buttons on the next free row and attaches the table to the form.
 */
using System;
using System.Windows.Forms;

namespace torrelio.ReInf.Settings.Forms
{
    /// <summary>
    /// The layout the settings dialogs share: labelled rows in a two-column table, then Salvar and Cancelar.
    /// </summary>
    internal static class DialogLayout
    {
        public static void AddRow(TableLayoutPanel table, string label, Control control)
        {
            table.Controls.Add(new Label { Text = label, AutoSize = true, Anchor = AnchorStyles.Left }, 0, table.RowCount);
            // Only this second Add advances RowCount, so the label and its control share one row.
            table.Controls.Add(control, 1, table.RowCount++);
        }

        public static void AddButtonsAndShow(Form form, TableLayoutPanel table, EventHandler save)
        {
            var btnSave = new Button { Text = "Salvar" };
            var btnCancel = new Button { Text = "Cancelar", DialogResult = DialogResult.Cancel };
            btnSave.Click += save;
            var buttons = new FlowLayoutPanel { AutoSize = true, FlowDirection = FlowDirection.RightToLeft, Dock = DockStyle.Fill };
            buttons.Controls.Add(btnCancel);
            buttons.Controls.Add(btnSave);
            table.Controls.Add(buttons, 1, table.RowCount++);
            form.Controls.Add(table);
            // Enter clicks Salvar, and Esc clicks Cancelar, whose DialogResult closes a modal
            // dialog. Salvar has no DialogResult, so its handler closes the dialog only by setting
            // one.
            form.AcceptButton = btnSave;
            form.CancelButton = btnCancel;
        }
    }
}
