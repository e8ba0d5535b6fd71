/*
 * Edits the token URL, user API URL, e-mail and password held in a ReinfWebApiData passed in by
 * the caller. The text boxes start from that object. Only a successful Salvar copies them back,
 * normalizes the URLs, writes the object to the program's configuration through ConfigUtil and
 * closes with OK. Cancelar leaves the object untouched. GetResult returns that same instance, not
 * a copy.
 */
using System;
using System.Windows.Forms;
using torrelio.ReInf.Settings.Model;
using torrelio.ReInf.Settings.Utility;

namespace torrelio.ReInf.Settings.Forms
{
    /// <summary>
    /// Configuracao da API de usuarios: URLs do servidor de token e da API, e-mail e senha do
    /// usuario que pede o token. Salvar grava as chaves no .config do programa e pede um token para
    /// conferir os dados.
    /// </summary>
    public class frmConfigApi : Form
    {
        /// <summary>
        /// Shared with the caller, so the changes made on save are also visible through the
        /// caller's own reference.
        /// </summary>
        private readonly ReinfWebApiData _reinfWebApiData;
        private readonly TextBox _txtAuthBaseApi = new TextBox { Width = 320 };
        private readonly TextBox _txtUserBaseApi = new TextBox { Width = 320 };
        private readonly TextBox _txtEmail = new TextBox { Width = 320 };
        private readonly TextBox _txtPassword = new TextBox { Width = 320, PasswordChar = '*' };

        public frmConfigApi(ReinfWebApiData reinfWebApiData)
        {
            _reinfWebApiData = reinfWebApiData;
            Text = "Configurações da API";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = false;
            MinimizeBox = false;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;

            _txtAuthBaseApi.Text = reinfWebApiData.AuthBaseApi;
            _txtUserBaseApi.Text = reinfWebApiData.UserBaseApi;
            _txtEmail.Text = reinfWebApiData.Email;
            _txtPassword.Text = reinfWebApiData.Password;

            var table = new TableLayoutPanel { ColumnCount = 2, AutoSize = true, Padding = new Padding(10) };
            DialogLayout.AddRow(table, "URL do token", _txtAuthBaseApi);
            DialogLayout.AddRow(table, "URL da API de usuários", _txtUserBaseApi);
            DialogLayout.AddRow(table, "E-mail", _txtEmail);
            DialogLayout.AddRow(table, "Senha", _txtPassword);

            DialogLayout.AddButtonsAndShow(this, table, btnSave_Click);
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            // E-mail is not part of this check; IsValidEmailAdress tests it next. Either failure
            // shows a warning and returns, which leaves the dialog open and the data unchanged.
            if (string.IsNullOrEmpty(_txtAuthBaseApi.Text) || string.IsNullOrEmpty(_txtUserBaseApi.Text) || string.IsNullOrEmpty(_txtPassword.Text))
            {
                MessageBox.Show("Todos os campos são obrigatórios.", "Atenção", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            if (!Util.Instance.IsValidEmailAdress(_txtEmail.Text))
            {
                MessageBox.Show("E-mail inválido.", "Atenção", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // As URLs base terminam em "/", pois "token" e "api/users" sao relativos a elas.
            _reinfWebApiData.AuthBaseApi = _txtAuthBaseApi.Text.TrimEnd('/') + "/";
            _reinfWebApiData.UserBaseApi = _txtUserBaseApi.Text.TrimEnd('/') + "/";
            _reinfWebApiData.Email = _txtEmail.Text;
            _reinfWebApiData.Password = _txtPassword.Text;
            ConfigUtil.Instance.SetValueToAppConfig(_reinfWebApiData);
            // Setting DialogResult closes the modal dialog, and it happens only after the values
            // are saved.
            DialogResult = DialogResult.OK;
        }

        public ReinfWebApiData GetResult()
        {
            return _reinfWebApiData;
        }
    }
}
