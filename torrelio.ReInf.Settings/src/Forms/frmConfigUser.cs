/*
 * Collects the name, e-mail and password for a new portal user and checks them against the
 * existing list passed in. Salvar runs the checks and closes with OK only when all of them pass.
 * GetResult then turns the fields into a new active ReinfUserVO marked NEW_USER, with an empty
 * owner list.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using torrelio.MicroFlow.Model.Config;
using torrelio.ReInf.Settings.Model;
using torrelio.ReInf.Settings.Utility;

namespace torrelio.ReInf.Settings.Forms
{
    /// <summary>
    /// Novo usuario do portal: nome, e-mail (unico na lista) e senha. As permissoes de owner sao
    /// marcadas depois, na lista de usuarios.
    /// </summary>
    public class frmConfigUser : Form
    {
        private readonly List<ReinfUserVO> _users;
        private readonly TextBox _txtName = new TextBox { Width = 300 };
        private readonly TextBox _txtEmail = new TextBox { Width = 300 };
        private readonly TextBox _txtPassword = new TextBox { Width = 300, PasswordChar = '*' };
        private readonly TextBox _txtConfirm = new TextBox { Width = 300, PasswordChar = '*' };

        public frmConfigUser(List<ReinfUserVO> users)
        {
            // A null list becomes an empty one, so the duplicate e-mail check below still runs.
            _users = users ?? new List<ReinfUserVO>();
            Text = "Novo usuário";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = false;
            MinimizeBox = false;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;

            var table = new TableLayoutPanel { ColumnCount = 2, AutoSize = true, Padding = new Padding(10) };
            DialogLayout.AddRow(table, "Nome", _txtName);
            DialogLayout.AddRow(table, "E-mail", _txtEmail);
            DialogLayout.AddRow(table, "Senha", _txtPassword);
            DialogLayout.AddRow(table, "Confirmar senha", _txtConfirm);

            DialogLayout.AddButtonsAndShow(this, table, btnSave_Click);
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            string error = null;
            if (string.IsNullOrEmpty(_txtName.Text) || string.IsNullOrEmpty(_txtPassword.Text))
                error = "Todos os campos são obrigatórios.";
            else if (!Util.Instance.IsValidEmailAdress(_txtEmail.Text))
                error = "E-mail inválido.";
            else if (_users.Exists(u => string.Equals(u.Email, _txtEmail.Text, StringComparison.OrdinalIgnoreCase)))
                error = "Já existe um usuário com este e-mail.";
            else if (_txtPassword.Text != _txtConfirm.Text)
                error = "A confirmação não confere com a senha.";

            if (error != null)
            {
                MessageBox.Show(error, "Atenção", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // Reached only with no error; setting DialogResult then closes the dialog.
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Builds a new object from the current field values on each call. UserId is not set here.
        /// </summary>
        public ReinfUserVO GetResult()
        {
            return new ReinfUserVO
            {
                Name = _txtName.Text,
                Email = _txtEmail.Text,
                Password = _txtPassword.Text,
                Owners = new List<Owner>(),
                IsActive = true,
                ActionType = UserActionType.NEW_USER
            };
        }
    }
}
