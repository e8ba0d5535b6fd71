/*
 * Base dialog that edits a connection string as separate fields, one for each key a subclass
 * chooses, plus a table name unless typeTable is "coretable". DbConnectionStringBuilder parses the
 * incoming string to fill the fields. Salvar only validates and closes with OK. The caller then
 * reads GetResult, which rebuilds the string from the fields, and GetTableName.
 */
using System;
using System.Data.Common;
using System.Drawing;
using System.Windows.Forms;

namespace torrelio.ReInf.Settings.Forms
{
    /// <summary>
    /// Base dos dialogos de string de conexao: um campo por chave da string de conexao e, fora do
    /// banco core ("coretable"), o nome da tabela de entrada ou de integracao.
    /// </summary>
    public class frmConfigConnectionString : Form
    {
        private readonly string[] _keys;
        private readonly TextBox[] _values;
        private readonly TextBox _txtTableName = new TextBox { Width = 320 };
        private readonly string _typeTable;

        /// <summary>
        /// labels and keys are parallel: labels[i] captions the field for keys[i], so labels needs
        /// at least as many entries as keys.
        /// </summary>
        protected frmConfigConnectionString(string title, string[] labels, string[] keys, string connectionString, string tableName, string typeTable)
        {
            _keys = keys;
            _typeTable = typeTable;
            Text = title;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = false;
            MinimizeBox = false;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;

            var builder = new DbConnectionStringBuilder();
            try
            {
                // A null string is treated as empty, so every field starts blank.
                builder.ConnectionString = connectionString ?? string.Empty;
            }
            catch (ArgumentException)
            {
                // Texto que nao e string de conexao: o dialogo abre vazio.
            }

            var table = new TableLayoutPanel { ColumnCount = 2, AutoSize = true, Padding = new Padding(10) };
            _values = new TextBox[keys.Length];
            for (var i = 0; i < keys.Length; i++)
            {
                object value;
                // A key missing from the parsed string starts as an empty field.
                _values[i] = new TextBox { Width = 320, Text = builder.TryGetValue(keys[i], out value) ? Convert.ToString(value) : string.Empty };
                if (keys[i] == "Password")
                    _values[i].PasswordChar = '*';
                DialogLayout.AddRow(table, labels[i], _values[i]);
            }

            if (typeTable != "coretable")
            {
                _txtTableName.Text = tableName;
                // "inputtable" gives the field the input table caption. Any other value that is
                // not core gets the integration table caption.
                DialogLayout.AddRow(table, typeTable == "inputtable" ? "Tabela de entrada" : "Tabela de integração", _txtTableName);
            }

            DialogLayout.AddButtonsAndShow(this, table, btnSave_Click);
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            foreach (var value in _values)
            {
                if (string.IsNullOrEmpty(value.Text))
                {
                    MessageBox.Show("Todos os campos são obrigatórios.", "Atenção", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
            }

            if (_typeTable != "coretable" && string.IsNullOrEmpty(_txtTableName.Text))
            {
                MessageBox.Show("Informe o nome da tabela.", "Atenção", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Starts from an empty builder, so only the subclass keys are written. A key that was in
        /// the original string but is not in _keys, such as a timeout, is left out of the result.
        /// The builder quotes values that need it.
        /// </summary>
        public string GetResult()
        {
            var builder = new DbConnectionStringBuilder();
            for (var i = 0; i < _keys.Length; i++)
                builder[_keys[i]] = _values[i].Text;
            return builder.ConnectionString;
        }

        public string GetTableName()
        {
            return _typeTable == "coretable" ? string.Empty : _txtTableName.Text;
        }
    }
}
