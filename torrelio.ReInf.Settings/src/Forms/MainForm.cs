/*
 * Loads MicroFlowConfig.xml and its template at construction, hands them to ConfigUtil, and then
 * places either an owner editor or a user list in pnlProperties, depending on the selected ribbon
 * page. Owner changes are saved by serializing the shared _config back to the same XML path, then
 * inserting owners into the database through DatabaseService and removing those no longer listed.
 * User changes are taken from the user list control and sent one at a time to the web API through
 * the WebApiService singleton, whose status is polled after each call. Errors go to the status
 * label, a message box and the Windows event log.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using torrelio.MicroFlow.Model.Config;
using torrelio.MicroFlow.Util;
using torrelio.ReInf.Settings.Model;
using torrelio.ReInf.Settings.Service;
using torrelio.ReInf.Settings.UserControls;
using torrelio.ReInf.Settings.Utility;
using System.Reflection;
using System.Net;
using System.Threading;
using DevExpress.XtraBars.Ribbon;

namespace torrelio.ReInf.Settings.Forms
{
    public partial class MainForm : RibbonForm
    {
        #region Fields
        /// <summary>
        /// Deserialized configuration shared with the owner editors; btnRemover replaces its Owners
        /// list and SaveConfigXml writes the whole object back.
        /// </summary>
        private MicroFlowConfig _config;
        /// <summary>
        /// Resolved once in ReadMicroFlowConfig and reused by SaveConfigXml, so saving overwrites
        /// the same file that was read at startup.
        /// </summary>
        private string _configPath;
        private DatabaseService _dbService;
        private bool _formLoading;
        private ucEditOwner _ucEditOwner;
        private ucUsers _ucUsers;
        private frmConfigUser _frmUser;
        private frmConfigApi _frmConfigApi;
        /// <summary>
        /// API settings read from the app config; IsAlreadySet decides whether the users page may
        /// open, and ConfigApi replaces the instance when its dialog is confirmed.
        /// </summary>
        private ReinfWebApiData _reinfWebApiData;
        /// <summary>
        /// Cached user list, filled from the database and replaced by the control's list in
        /// SaveUser; the ActionType of each entry decides which API call is made.
        /// </summary>
        private List<ReinfUserVO> _users;
        /// <summary>
        /// Outcome of the last poll in WriteApiUserStatus, read by SaveNewUser and UpdateUser right
        /// after it.
        /// </summary>
        private bool _userSaved;
        public DataTable OwnersDataTable;
        #endregion
        #region Initialization
        public MainForm()
        {
            InitializeComponent();
            // The order matters: the template step passes _config to ConfigUtil, and
            // InitializeObjects needs ConfigUtil initialized to build connection strings.
            ReadMicroFlowConfig();
            ReadMicroFlowConfigTemplate();
            InitializeObjects();
        }

        private void ReadMicroFlowConfig()
        {
            // Location is the assembly file path, so the first ".." steps from the file to its
            // folder and the second to that folder's parent; for bin/app.dll this resolves to a
            // Config folder beside bin.
            _configPath = Path.Combine(Assembly.GetExecutingAssembly().Location, @"..", @"..", @"Config", "MicroFlowConfig.xml");
            var xml = File.ReadAllText(_configPath);
            // The reads here are not wrapped in a try block, so a missing or unreadable XML file
            // makes the constructor throw.
            _config = XmlHelper.XmlDeserialize<MicroFlowConfig>(xml);
        }

        private void ReadMicroFlowConfigTemplate()
        {
            var templatePathConfig = Path.Combine(Assembly.GetExecutingAssembly().Location, @"..", @"..", @"Config", "MicroFlowConfigTemplate.xml");
            var xml = File.ReadAllText(templatePathConfig);
            var template = XmlHelper.XmlDeserialize<MicroFlowConfig>(xml);
            ConfigUtil.Instance.Initialize(_config, template);
        }

        private void InitializeObjects()
        {
            // The singleton's status codes are set to their default, zero, so codes left over from
            // earlier calls are not read as results.
            WebApiService.Instance.AuthStatusCode = default(HttpStatusCode);
            WebApiService.Instance.UserStatusCode = default(HttpStatusCode);
            _formLoading = true;
            // The database service is created only when at least one owner exists. Otherwise
            // _dbService stays null until a save in btnSalvar_ItemClick or the users page creates it.
            if (_config.Owners.Count > 0)
                _dbService = new DatabaseService(ConfigUtil.Instance.GetConnectionString(_config.Owners[0].Id), ConfigUtil.Instance.GetProvider(_config.Owners[0].Id));
            _reinfWebApiData = ConfigUtil.Instance.GetDataFromAppConfig();
        }

        private void LoadOwners()
        {
            // The false argument differs from the true that btnAdicionar passes; a fresh Owner is
            // passed in both cases.
            _ucEditOwner = new ucEditOwner(_config.Owners, new Owner(), false, this);
            // Clearing first leaves a single control in the panel, which the handlers rely on when
            // they read Controls[0].
            pnlProperties.Controls.Clear();
            pnlProperties.Controls.Add(_ucEditOwner);
        }

        private void LoaducUsers()
        {
            try
            {
                // Rebuilds the service from the first owner's connection settings before reading
                // users, so the calls use the settings of whatever owner is now first in the
                // list. Throws if the owner list is empty; the users page is only opened after
                // LoadUsersPage has checked the count.
                _dbService = new DatabaseService(ConfigUtil.Instance.GetConnectionString(_config.Owners[0].Id), ConfigUtil.Instance.GetProvider(_config.Owners[0].Id));
                // Each time the users page opens, the list is read again from the database,
                // replacing any cached list.
                _users = _dbService.GetUsers();

                _ucUsers = new ucUsers(_config.Owners, _users, ConfigUtil.Instance.GetConnectionString(_config.Owners[0].Id), this);
                pnlProperties.Controls.Clear();
                pnlProperties.Controls.Add(_ucUsers);
            }
            catch (Exception x)
            {
                WriteError(x, "Erro ao carregar a lista de usuários.");
            }
        }
        #endregion

        #region ButtonsClick
        private void MainForm_Shown(object sender, EventArgs e)
        {
            // The first owner editor is built before _formLoading is cleared, so building it
            // cannot raise a discard prompt.
            LoadOwners();
            _formLoading = false;
        }

        private void btnAdicionar_ItemClick_1(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (ValidateOwnerEditing())
                return;

            pnlProperties.Controls.Clear();
            // This editor is not stored in _ucEditOwner, so btnRemover keeps using the editor
            // built by the last LoadOwners call.
            pnlProperties.Controls.Add(new ucEditOwner(_config.Owners, new Owner(), true, this));
        }

        private void btnSalvar_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (ValidateOwnerEditing())
                return;

            if (MessageBox.Show("Deseja salvar o arquivo de configuração?", "Salvar", MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                // The service is missing when the form started with no owners; once an owner
                // exists it is built here from the first one, so the save can reach the database.
                if (_dbService == null && _config.Owners.Count > 0)
                    _dbService = new DatabaseService(ConfigUtil.Instance.GetConnectionString(_config.Owners[0].Id), ConfigUtil.Instance.GetProvider(_config.Owners[0].Id));
                SaveConfigurations();
                // The cached users are reloaded so that later user dialogs start from the database
                // state after the save.
                if (_dbService != null)
                    _users = _dbService.GetUsers();

                // SaveConfigurations catches and reports its own errors, so these flags are
                // cleared whether or not the save succeeded.
                btnSaveConfig.Enabled = false;
                (pnlProperties.Controls[0] as ucEditOwner).HasConfigChanges = false;
            }
        }

        private void SaveConfigurations()
        {
            try
            {
                // The XML is written before the database; if writing it throws,
                // SaveOwnersToDatabase is skipped and one error message is shown.
                SaveConfigXml();
                SaveOwnersToDatabase();
            }
            catch (Exception ex)
            {
                WriteError(ex, "Erro ao salvar configuração!");
            }
        }

        private void SaveConfigXml()
        {
            try
            {
                var xml = XmlHelper.XmlSerialize<MicroFlowConfig>(_config, false, false);
                File.WriteAllText(_configPath, xml);
            }
            catch (Exception ex)
            {
                // Wrapped so SaveConfigurations reports it; the inner exception still reaches the
                // event log through ex.ToString() in WriteError.
                throw new Exception("Erro ao salvar o arquivo de configuração.", ex);
            }
        }

        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Pending owner edits are checked first; the exit confirmation is asked only when
            // closing was not already cancelled.
            if (ValidateOwnerEditing())
                e.Cancel = true;
            else
                e.Cancel = false;

            if (!e.Cancel && MessageBox.Show("Deseja mesmo encerrar o Settings?", "Sair", MessageBoxButtons.YesNo) == DialogResult.No)
                e.Cancel = true;
        }

        private void ribbon_SelectedPageChanged(object sender, EventArgs e)
        {
            // Pages are told apart by Name, so any page not named ribbonPageOwners goes to
            // LoadUsersPage.
            if (ribbon.SelectedPage.Name == "ribbonPageOwners")
            {
                LoadOwnerPage();
            }
            else
            {
                LoadUsersPage();
            }
        }

        private void LoadOwnerPage()
        {
            // Pending user edits are offered for saving before the owner editor replaces the list;
            // HasChanges is cleared either way, so declining discards them.
            if (pnlProperties.Controls[0] is ucUsers)
            {
                if ((pnlProperties.Controls[0] as ucUsers).HasChanges)
                    if (MessageBox.Show("Deseja salvar as alterações de usuários?", "Atenção", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
                       SaveUser();
                (pnlProperties.Controls[0] as ucUsers).HasChanges = false;
            }
                LoadOwners();

        }

        private void LoadUsersPage()
        {
            if (_config.Owners.Count == 0)
            {
                MessageBox.Show("Nenhum owner foi criado!", "Erro", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                // Setting SelectedPage back to the first page raises SelectedPageChanged again,
                // which runs LoadOwnerPage.
                ribbon.SelectedPage = ribbon.Pages[0];
                return;
            }


            // When API settings are missing the dialog opens first; if it is cancelled,
            // IsAlreadySet stays false and the else branch returns to the owner page.
            if (!_reinfWebApiData.IsAlreadySet)
                ConfigApi();


            if (_reinfWebApiData.IsAlreadySet)
            {
                // Expects the owner editor in the panel; its unsaved changes are saved on request
                // before the users control replaces it, and the flag is cleared either way.
                if ((pnlProperties.Controls[0] as ucEditOwner).HasConfigChanges)
                    if (MessageBox.Show("Deseja salvar as alterações?", "Atenção", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
                        SaveConfigurations();
                (pnlProperties.Controls[0] as ucEditOwner).HasConfigChanges = false;

                LoaducUsers();
            }
            else
                ribbon.SelectedPage = ribbon.Pages[0];


        }

        private void btnAddUser_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // The dialog receives the cached list; a confirmed result is handed to the users
            // control and is not sent to the API here.
            _frmUser = new frmConfigUser(_users);

            if (_frmUser.ShowDialog() == DialogResult.OK)
                _ucUsers.SaveUser(_frmUser.GetResult());
        }

        private void btnSaveUser_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                SaveUser();
                // Reached only if SaveUser did not throw, so after an exception the flags stay set
                // and the changes can be saved again.
                _ucUsers.HasChanges = false;
                btnSaveUser.Enabled = false;
            }
            catch (Exception ex)
            {
                WriteError(ex, "Erro ao salvar usuário!");
            }
        }

        private void WriteError(Exception ex, string messageError)
        {
            // Reports in three places: red status text, a message box with the short text, and the
            // Windows event log with the full exception, including inner exceptions.
            WriteFormStatus(Color.Red, messageError);
            MessageBox.Show(string.Format("{0}. Consulte o log de eventos do windows para maiores informações!", messageError), "Erro", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            EventLogUtil.WriteMessageOnEventViewer(string.Format("{0}. Erro: {1}", messageError, ex.ToString()), EventLogEntryType.Error);
        }

        private void SaveUser()
        {
            // The control's list becomes the cache, so the ActionType resets below apply to the
            // objects the control returned.
            _users = _ucUsers.GetUserList();

            // The user calls send the bearer token that GetToken stores, so a fresh one is asked for
            // before any pending user is sent.
            if (_users.Exists(u => u.ActionType != UserActionType.DEFAULT))
                WebApiService.Instance.GetToken();

            // Only users marked NEW_USER or UPDATE_USER are sent to the API. Each one is reset to
            // DEFAULT after a successful call, so a second save does not send the same user again.
            foreach (var user in _users)
            {
                switch (user.ActionType)
                {
                    case UserActionType.NEW_USER:
                        SaveNewUser(user);
                        break;
                    case UserActionType.UPDATE_USER:
                        UpdateUser(user);
                        break;
                    default:
                        break;
                }
            }
        }

        private void SaveNewUser(ReinfUserVO user)
        {
            WriteFormStatus(Color.Black, "Criando novo usuário");
            // The call's return value is not used; the outcome is read afterwards from
            // UserApiStatus by WriteApiUserStatus.
            WebApiService.Instance.CreateUser(SetReinfUserPortal(user));
            WriteApiUserStatus(user.Name);
            // On failure the user keeps NEW_USER, so the next save sends it again.
            if (_userSaved)
                user.ActionType = UserActionType.DEFAULT;
        }

        private void UpdateUser(ReinfUserVO user)
        {
            WriteFormStatus(Color.Black, "Atualizando usuário");
            WebApiService.Instance.UpdateUser(SetReinfUserPortal(user));
            WriteApiUserStatus(user.Name);
            if (_userSaved)
                user.ActionType = UserActionType.DEFAULT;
        }

        private void WriteApiUserStatus(string userName)
        {
            // Blocks the calling thread while polling UserApiStatus every 500 ms. NOTFOUND,
            // BADREQUEST and UNDEFINED return at once with _userSaved false; any other status
            // other than OK keeps the loop running until OK or the 200th pass.
            _userSaved = false;
            var pass = WebApiService.Instance.UserApiStatus != ApiStatus.OK;

            if (WebApiService.Instance.UserApiStatus == ApiStatus.SENDING)
                WriteFormStatus(Color.Black, string.Format("Tentando contatar a API. Status do servidor {0}", WebApiService.Instance.UserApiStatus));

            var count = 0;
            // Every pass that reaches default sleeps, even the last one. If the status turns OK on
            // the third check, count is 3 and 1.5 seconds were slept; a status that never changes
            // costs 200 sleeps, about 100 seconds.
            while (pass)
            {
                count++;
                switch (WebApiService.Instance.UserApiStatus)
                {
                    case ApiStatus.NOTFOUND:
                        WriteFormStatus(Color.Red, string.Format("Status do servidor {0} - Message {1}", WebApiService.Instance.UserApiStatus, string.Format("Api de usuários '{0}' não encontrada ou indisponível", _reinfWebApiData.UserBaseApi)));
                        pass = false;
                        return;
                    case ApiStatus.BADREQUEST:
                        WriteFormStatus(Color.Red, "Ocorreu um erro do tipo Bad Request");
                        return;
                    case ApiStatus.UNDEFINED:
                        WriteFormStatus(Color.Red, "Ocorreu um erro não identificado ao salvar o usuário");
                        pass = false;
                        return;
                    default:
                        pass = WebApiService.Instance.UserApiStatus != ApiStatus.OK;
                        if (count == 200)
                        {
                            pass = false;
                            WriteFormStatus(Color.Red, "Ocorreu um erro não identificado ao salvar o usuário!");
                        }
                        Thread.Sleep(500);
                        break;
                }
            }

            _userSaved = WebApiService.Instance.UserApiStatus == ApiStatus.OK;
            if (WebApiService.Instance.UserApiStatus == ApiStatus.OK)
                WriteFormStatus(Color.Green, string.Format("Usuário '{0}' salvo com sucesso", userName));
            // Reached only when the loop ends without an early return; the code is then reset to
            // its default for the next call.
            WebApiService.Instance.UserStatusCode = default(HttpStatusCode);
        }

        private ReinfUserPortal SetReinfUserPortal(ReinfUserVO user)
        {
            var reinfUser = new ReinfUserPortal();
            // Maps the view object to the API shape: the password is copied as it is, and each
            // assigned owner's Name becomes the OwnerCnpj of one permission, so a user with no
            // owners is sent with an empty list.
            reinfUser.Id = user.UserId;
            reinfUser.Name = user.Name;
            reinfUser.Email = user.Email;
            reinfUser.Password = user.Password;
            reinfUser.OwnerPermissions = new List<OwnerPermission>();
            foreach (var owner in user.Owners)
                reinfUser.OwnerPermissions.Add(new OwnerPermission { OwnerCnpj = owner.Name });

            return reinfUser;
        }

        private void SaveOwnersToDatabase()
        {
            try
            {
                // Every configured owner is inserted, and then owners missing from the list are
                // deleted. The deletion must come after the inserts, because it receives the full
                // current list. Without any owner and database service there is nothing to write.
                if (_dbService == null && _config.Owners.Count == 0)
                    return;
                foreach (var owner in _config.Owners)
                    _dbService.InsertOwner(owner);

                _dbService.DeleteUnusedOwners(_config.Owners);
            }
            catch (Exception ex)
            {
                throw new Exception("Erro ao salvar owners na base", ex);
            }
        }

        private void btnRemover_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (ValidateOwnerEditing())
                return;

            if (MessageBox.Show("Deseja remover o owner selecionado?", "Remover", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
            {
                // The editor returns the list without the selected owner, and it replaces
                // _config.Owners; the removal is written to the XML and the database at once, then
                // the editor is rebuilt from the new list.
                _config.Owners = _ucEditOwner.RemoveSelectedItem();
                SaveConfigurations();
                LoadOwners();
            }
        }

        /// <summary>
        /// Returns true when the user chooses to keep editing, so the caller must abort. Nothing is
        /// asked while _formLoading is set. Note that _formLoading is set to true during
        /// initialization and cleared once the form has been shown.
        /// </summary>
        private bool ValidateOwnerEditing()
        {
            // Only an owner editor shown in the panel can hold owner changes; a ucUsers control is
            // skipped.
            if (!_formLoading)
                if (pnlProperties.Controls.Count > 0 && pnlProperties.Controls[0] is ucEditOwner && (pnlProperties.Controls[0] as ucEditOwner).HasChanges)
                    if (MessageBox.Show("Deseja mesmo cancelar as alterações?", "Atenção", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No)
                        return true;

            return false;
        }


        #endregion

        #region WriteStatus
        public void WriteFormStatus(Color color, string text)
        {
            // Invoke needs a Delegate, so the lambda is cast to DelegateMethod; WriteLog runs on
            // the label's UI thread and the call waits for it, also when called from that thread.
            lblStatusProcess.Invoke((DelegateMethod)(() => WriteLog(color, text)));
        }

        private void WriteLog(Color color, string message)
        {
            lblStatusProcess.ForeColor = color;
            lblStatusProcess.Text = message;
        }

        /// <summary>
        /// Parameterless delegate type, used to give the lambda in WriteFormStatus a concrete type.
        /// </summary>
        private delegate void DelegateMethod();
        #endregion

        private void btnConfig_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // Unlike LoadUsersPage, this opens the API dialog even when settings already exist, so
            // they can be edited.
            ConfigApi();


        }

        private void ConfigApi()
        {
            _frmConfigApi = new frmConfigApi(_reinfWebApiData);
            // When the dialog is cancelled, _reinfWebApiData keeps its previous value, including
            // IsAlreadySet.
            if (_frmConfigApi.ShowDialog() == DialogResult.OK)
            {
                _reinfWebApiData = _frmConfigApi.GetResult();
                MessageBox.Show("Configuração de API, salva com sucesso!", "Sucesso", MessageBoxButtons.OK);
            }

        }
    }
}
