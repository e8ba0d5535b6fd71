/*
 * Lets the user browse, edit and save owners from a shared list. The grid is filled from _owners,
 * filtered by the search box, and selecting a row loads that owner into the form through
 * FillOwnerForm. Every field change goes through ValueChanged, which marks unsaved changes and
 * turns Save on only when AlreadyToSave passes. Saving validates the enabled controls, builds send
 * and return settings unless web service mode is checked, and hands everything to
 * ConfigUtil.Instance.CreateEditNewOwner. The flags _loadingOwnerData, _isInEdition and
 * _hasChanges decide whether grid selection, filling and edits count as user changes.
 */
using DevExpress.XtraEditors.DXErrorProvider;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Threading;
using torrelio.ReInf.Settings.Utility;
using torrelio.MicroFlow.Model.Config;
using torrelio.MicroFlow.Model.Agent;
using torrelio.ReInf.Settings.Model;
using torrelio.ReInf.Settings.Forms;
using DevExpress.LookAndFeel;
using DevExpress.XtraEditors;
using System.Data.SqlClient;
using DevExpress.XtraEditors.Repository;
using System.Data.OleDb;

namespace torrelio.ReInf.Settings.UserControls
{
    public partial class ucEditOwner : UserControl
    {
        #region _____________________________________CTOR______________________________________

        /// <summary>
        /// Fields are assigned before InitializeComponent because handlers wired there can run
        /// while the grid and form are filled. For example, ValueChanged calls EnableButtons, which
        /// uses _mainForm.
        /// </summary>
        public ucEditOwner(List<Owner> owners, Owner owner, bool inEdition, MainForm mainForm)
        {
            _owners = owners;
            _owner = owner;

            _isInEdition = inEdition;
            // When not editing, changes raised while the form is being filled are ignored. When
            // editing, they go through ValueChanged and update the Save button.
            _loadingOwnerData = !inEdition;
            this.HasConfigChanges = false;
            _mainForm = mainForm;

            InitializeComponent();
            InitializeCertificates();

            LoadGrid();
            FillOwnerForm();

            // Editing enables every section. An empty list disables them. Otherwise the sections
            // keep the state that FillOwnerForm left.
            if (inEdition)
                EnableFields(true);

            else if (owners.Count == 0)
                EnableFields(false);

            // Filling the form may have raised ValueChanged, so the change flag is cleared only
            // after filling ends.
            _hasChanges = false;
        }

        #endregion

        #region ________________________________CONSTRUTORAS/PROPRIEDADE_______________________________

        private Owner _owner;
        private Action _refreshGrid;
        private bool _isInEdition;
        private bool _hasChanges;
        private List<Owner> _owners;
        private MainForm _mainForm;

        /// <summary>
        /// This is the grid row that was current when the search text last changed. btnSave_Click
        /// reselects it after reloading the grid.
        /// </summary>
        private int _ownersCurrentRowIndex;
        /// <summary>
        /// While this is true, ValueChanged ignores control changes, so changes made by code are
        /// not counted as user edits.
        /// </summary>
        private bool _loadingOwnerData;
        public bool HasChanges { get { return _hasChanges; } }
        /// <summary>
        /// Set by any counted edit and by each save, and cleared only in the constructor.
        /// </summary>
        public bool HasConfigChanges { get; set; } = false;

        #endregion

        #region _______________________________FUNÇÕES GERAIS_________________________________

        /// <summary>
        /// Leaves the grid, the search box and the Save button untouched. The Save button is driven
        /// by EnableButtons.
        /// </summary>
        private void EnableFields(bool enable)
        {
            grpCore.Enabled = enable;
            grpControlComunication.Enabled = enable;
            btnCancel.Enabled = enable;
            chkComunicationMode.Enabled = enable;
        }

        /// <summary>
        /// Keeps the current search filter, so a reload after save or cancel shows the same
        /// filtered rows.
        /// </summary>
        private void LoadGrid()
        {
            CreateGridStructure();

            if (string.IsNullOrEmpty(txtOwnerSearch.Text))
                RefreshGridOwners();
            else
                SearchInGridOwners(txtOwnerSearch.Text);
        }

        /// <summary>
        /// The column order is a contract. The row arrays in RefreshGridOwners and
        /// SearchInGridOwners use the same six positions, and cell 0 is parsed as the owner id by
        /// grdOwners_SelectionChanged and RemoveSelectedItem.
        /// </summary>
        private void CreateGridStructure()
        {
            grdOwners.Columns.Clear();

            DataGridHelper.CreateColumn("ID", typeof(string), 40, grdOwners);
            DataGridHelper.CreateColumn("CNPJ", typeof(string), 100, grdOwners);
            DataGridHelper.CreateColumn("Nome", typeof(string), 223, grdOwners);
            DataGridHelper.CreateColumn("Formato", typeof(string), 80, grdOwners);
            DataGridHelper.CreateColumn("Envio via", typeof(string), 80, grdOwners);
            DataGridHelper.CreateColumn("Retorno via", typeof(string), 80, grdOwners);
            DataGridHelper.SetDefaultDataGridViewAppearance(grdOwners);
        }

        /// <summary>
        /// The certificate list is loaded once, at construction, and is not refreshed when the
        /// owner changes.
        /// </summary>
        private void InitializeCertificates()
        {
            List<string> certificateNames = Util.Instance.GetAllCertificates();
            cmbBxCertificado.Properties.Items.AddRange(certificateNames);
        }

        /// <summary>
        /// Runs only for an owner with a positive id. For id 0 or below, the controls keep whatever
        /// they already hold.
        /// </summary>
        private void FillOwnerForm()
        {
            if (_owner.Id > 0)
            {
                grpCore.Enabled = true;
                grpControlComunication.Enabled = true;

                // The CNPJ box shows Owner.Name and the Nome box shows Owner.Description. These
                // are the same fields the grid shows under the CNPJ and Nome headers.
                txtCNPJ.Text = Convert.ToString(_owner.Name);
                txtNome.Text = Convert.ToString(_owner.Description);

                cmbBxCertificado.SelectedItem = null;
                // The certificate name is stored in ConfigUtil under the owner id. It is mapped
                // back to a combo entry through its issued-to name.
                cmbBxCertificado.SelectedItem = Util.Instance.GetCertificateNameByIssuedToName(ConfigUtil.Instance.GetCertificateName(_owner.Id));

                // Index 0 (TXT) is chosen only when the format text equals FormatType.Txt's text.
                // Any other value shows index 1 (XML).
                rdGrpFormato.SelectedIndex = Util.Instance.GetFormatType(_owner) == FormatType.Txt.GetText() ? 0 : 1;
                // If any parameter value contains "preprodefdreinf", FindIndex returns 0 or more
                // and index 0 (Homologação) is chosen. Otherwise it returns -1 and index 1
                // (Produção) is chosen.
                rdGrpTipoAmbiente.SelectedIndex = _owner.ConfigParameters.FindIndex(x => x.Value.Contains("preprodefdreinf")) == -1 ? 1 : 0;

                // The provider enum is cast straight to an index. Its order must match the radio
                // items, SQL Server then Oracle, which SaveOwner also relies on when it picks the
                // template.
                rdGrpCoreDatabase.SelectedIndex = (int)ConfigUtil.Instance.GetProvider(_owner.Id);
                txtConnectionStringCore.Text = ConfigUtil.Instance.GetConnectionString(_owner.Id);
                // With no RETORNO_INTEGRACAO parameter, index 0 is chosen. Otherwise the stored
                // value is converted to an int, so "1" selects the second item and a non-numeric
                // value throws FormatException.
                rdGrpIntegracaoReprocessamento.SelectedIndex = _owner.ConfigParameters.FindIndex(x => x.Name.Equals("RETORNO_INTEGRACAO")) == -1 ? 0 : Convert.ToInt32(_owner.ConfigParameters.Find(x => x.Name == "RETORNO_INTEGRACAO").Value);
                FillProxyFields();

                #region Dados de comunicação

                // A missing send or return configuration means web service mode. Checking the box
                // also runs chkComunicationMode_CheckedChanged, which clears the four
                // communication fields.
                if (_owner.SendConfiguration == null || _owner.ReturnConfiguration == null)
                {
                    chkComunicationMode.Checked = true;
                    grpControlComunication.Enabled = false;
                }
                else
                {

                    if (Util.Instance.GetSendTypeEnum(_owner).HasValue)
                    {
                        SendReturnType type = (SendReturnType)Util.Instance.GetSendTypeEnum(_owner);

                        // Setting the index first matters. rdGrpEntrada_SelectedIndexChanged
                        // clears txtInputValue and _inputTableName, so the value is written after
                        // it.
                        rdGrpEntrada.SelectedIndex = (int)type;
                        // Type 0 is a directory and shows its path and file count. Any other type
                        // shows the database connection string and the document count.
                        txtInputValue.Text = (int)type == 0 ? _owner.SendConfiguration.DirectoryConfig.Path : _owner.SendConfiguration.DatabaseConfig.ConnectionString;
                        txtSendQuantity.Text = Convert.ToString((int)type == 0 ? _owner.SendConfiguration.DirectoryConfig.QuantityFilesToSend : _owner.SendConfiguration.DatabaseConfig.QuantityDocumentsToExtract);
                        // The owner's list becomes the working send list that SaveOwner attaches
                        // for directory sending.
                        _sendMicroFlowConfiguration = _owner.SendConfiguration.MicroFlowConfigurations;
                    }

                    if (Util.Instance.GetReturnTypeEnum(_owner).HasValue)
                    {
                        SendReturnType type = (SendReturnType)Util.Instance.GetReturnTypeEnum(_owner);

                        rdGrpSaida.SelectedIndex = (int)type;
                        txtOutputValue.Text = (int)type == 0 ? _owner.ReturnConfiguration.DirectoryConfig.Path : _owner.ReturnConfiguration.DatabaseConfig.ConnectionString;
                        // The return quantity is stored as text and is copied without conversion.
                        txtReturnQuantity.Text = _owner.ReturnConfiguration.QuantityDocumentsToReturn;
                        _returnMicroFlowConfiguration = _owner.ReturnConfiguration.MicroFlowConfigurations;
                    }
                }


                #endregion
            }
        }

        private void FillProxyFields()
        {
            // First throws if the USEPROXY parameter is missing. Only the exact text "true" turns
            // the proxy on.
            if (_owner.ConfigParameters.First(c => c.Name == "USEPROXY").Value == "true")
            {
                // Checking the box also runs chkUseProxy_CheckedChanged. The explicit Enabled
                // keeps the group right when the check state did not change.
                chkUseProxy.Checked = true;
                proxyGroupControl.Enabled = true;
                txtUrl.Text = _owner.ConfigParameters.First(c => c.Name == "PROXYURL").Value;
                txtUser.Text = _owner.ConfigParameters.First(c => c.Name == "PROXYUSER").Value;
                txtPass.Text = _owner.ConfigParameters.First(c => c.Name == "PROXYPASS").Value;
            }
            else
            {
                chkUseProxy.Checked = false;
                proxyGroupControl.Enabled = false;
            }
        }

        #region ______________________________Botões EVENTOS________________________________________

        private void txtConnectionStringCore_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            // The table name returned for the core connection is not used. Passing "coretable"
            // makes the dialog helpers start with an empty table name.
            string oldTableName = string.Empty;

            switch (rdGrpCoreDatabase.SelectedIndex)
            {
                case 0:
                    // The helpers return null on cancel, so ?? keeps the text already in the box.
                    txtConnectionStringCore.Text = OpenAndGetConnectionStringSqlServer(txtConnectionStringCore.Text, "coretable", out oldTableName)
                                                    ?? txtConnectionStringCore.Text;
                    break;
                case 1:
                    txtConnectionStringCore.Text = OpenAndGetConnectionStringOracle(txtConnectionStringCore.Text, "coretable", out oldTableName)
                                                    ?? txtConnectionStringCore.Text;
                    break;
            }
        }

        private void txtConnectionStringEntrada_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            // The first time a dialog opens, the table names are seeded from the owner's saved
            // configuration. Names picked later in this session take precedence.
            _inputTableName = _inputTableName ?? _owner.SendConfiguration?.DatabaseConfig?.InputTableName;
            _integrationTableName = _integrationTableName ?? _owner.ReturnConfiguration?.DatabaseConfig?.IntegrationTableName;

            switch (rdGrpEntrada.SelectedIndex)
            {
                case 0:
                    // For directory sending, the button opens the send microflow configuration
                    // dialog instead of a connection dialog. The path itself is typed into the
                    // box.
                    CreateSendMicroFlowConfigurations();
                    break;

                case 1:
                    // The out argument overwrites _inputTableName even on cancel. In that case the
                    // helper returns the previous name, so nothing is lost.
                    txtInputValue.Text = OpenAndGetConnectionStringSqlServer(txtInputValue.Text, "inputtable", out _inputTableName)
                                                            ?? txtInputValue.Text;
                    break;

                case 2:
                    txtInputValue.Text = OpenAndGetConnectionStringOracle(txtInputValue.Text, "inputtable", out _inputTableName)
                                                            ?? txtInputValue.Text;
                    break;
            }
        }

        private string _inputTableName = null;
        private string _integrationTableName = null;

        /// <summary>
        /// This has no case for index 0, so a directory return path is only typed.
        /// "integratriontable" is not "inputtable", so the helpers read _integrationTableName for
        /// it.
        /// </summary>
        private void txtConnectionStringSaida_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            _inputTableName = _inputTableName ?? _owner.SendConfiguration?.DatabaseConfig?.InputTableName;
            _integrationTableName = _integrationTableName ?? _owner.ReturnConfiguration?.DatabaseConfig?.IntegrationTableName;

            switch (rdGrpSaida.SelectedIndex)
            {
                case 1:
                    txtOutputValue.Text = OpenAndGetConnectionStringSqlServer(txtOutputValue.Text, "integratriontable", out _integrationTableName)
                                                        ?? txtOutputValue.Text;
                    break;

                case 2:
                    txtOutputValue.Text = OpenAndGetConnectionStringOracle(txtOutputValue.Text, "integratriontable", out _integrationTableName)
                                                        ?? txtOutputValue.Text;
                    break;
            }
        }

        #endregion

        #region ___________________________Microflow configurations EVENTOS___________________________

        /// <summary>
        /// These are working copies for this form. The send list is written back to the owner when
        /// its dialog is confirmed. The return list reaches the owner only through SaveOwner.
        /// </summary>
        private List<MicroFlowConfiguration> _sendMicroFlowConfiguration = new List<MicroFlowConfiguration>();
        private List<MicroFlowConfiguration> _returnMicroFlowConfiguration = new List<MicroFlowConfiguration>();

        private void CreateSendMicroFlowConfigurations()
        {
            frmConfigMicroFlowConfigurations frmMicroFlowConfig = new frmConfigMicroFlowConfigurations(_sendMicroFlowConfiguration, "send");

            if (frmMicroFlowConfig.ShowDialog() == DialogResult.OK)
            {
                // A send configuration is created on demand, so the microflow list can be stored
                // on an owner that had none.
                _sendMicroFlowConfiguration = frmMicroFlowConfig.GetResult();
                if (_owner.SendConfiguration == null)
                    _owner.SendConfiguration = new SendConfig();

                if (_owner.SendConfiguration.MicroFlowConfigurations == null)
                    _owner.SendConfiguration.MicroFlowConfigurations = new List<MicroFlowConfiguration>();

                _owner.SendConfiguration.MicroFlowConfigurations = _sendMicroFlowConfiguration;
            }
        }

        private void CreateReturnMicroFlowConfigurations()
        {
            frmConfigMicroFlowConfigurations frmMicroFlowConfig = new frmConfigMicroFlowConfigurations(_returnMicroFlowConfiguration, "return");

            // Unlike the send list, the result stays only in the field until SaveOwner attaches it
            // for directory return.
            if (frmMicroFlowConfig.ShowDialog() == DialogResult.OK)
                _returnMicroFlowConfiguration = frmMicroFlowConfig.GetResult();
        }

        #endregion


        private string OpenAndGetConnectionStringSqlServer(string connectionString, string typeTable, out string tableName)
        {
            // "inputtable" selects _inputTableName, "coretable" selects an empty name, and any
            // other text selects _integrationTableName.
            string olTablename = typeTable.Equals("inputtable") ? _inputTableName : _integrationTableName;
            if (typeTable.Equals("coretable"))
                olTablename = string.Empty;

            var frmSqlConnection = new frmConfigConnectionStringSqlServer(connectionString, olTablename, typeTable);
            if (frmSqlConnection.ShowDialog() == DialogResult.OK)
            {
                // On OK, the caller receives the dialog's table name and connection string. On
                // cancel, it receives the previous table name and null.
                tableName = frmSqlConnection.GetTableName();
                return frmSqlConnection.GetResult();
            }
            tableName = olTablename;
            return null;
        }

        /// <summary>
        /// This mirrors the SQL Server helper, with the same table name choice and the same null on
        /// cancel.
        /// </summary>
        private string OpenAndGetConnectionStringOracle(string connectionString, string typeTable, out string tableName)
        {
            string olTablename = typeTable.Equals("inputtable") ? _inputTableName : _integrationTableName;
            if (typeTable.Equals("coretable"))
                olTablename = string.Empty;

            var frmOracleConnection = new frmConfigConnectionStringOracle(connectionString, olTablename, typeTable);
            if (frmOracleConnection.ShowDialog() == DialogResult.OK)
            {
                tableName = frmOracleConnection.GetTableName();
                return frmOracleConnection.GetResult();
            }
            tableName = olTablename;
            return null;
        }

        private string OpenAndGetDirectory()
        {
            var fbDlg = new FolderBrowserDialog();
            if (fbDlg.ShowDialog() == DialogResult.OK)
                return fbDlg.SelectedPath;

            // Null signals a cancelled folder dialog, the same convention the connection helpers
            // use.
            return null;
        }

        #region _______________________________EVENTOS BOTÕES______________________________________

        private void btnSave_Click(object sender, EventArgs e)
        {
            // The grid is reloaded and flags are set after SaveOwner returns, whether it saved or
            // stopped at validation.
            SaveOwner();

            LoadGrid();
            // The count check keeps the remembered index valid when the reload produces fewer
            // rows.
            if (grdOwners.Rows.Count > _ownersCurrentRowIndex)
                grdOwners.Rows[_ownersCurrentRowIndex].Selected = true;

            this.HasConfigChanges = true;
            // Saving here updates the in-memory configuration. The main form's save-config button
            // is what persists it.
            _mainForm.btnSaveConfig.Enabled = true;

        }

        private void SaveOwner()
        {
            // Each enabled control gets focus in tab order and Validate runs after each move. The
            // first control that fails keeps focus, and the method returns before any
            // configuration is built.
            var validationControlList = new List<Control>();
            GetValidationControls(Controls, validationControlList);

            foreach (var control in validationControlList.OrderBy(c => c.TabIndex))
            {
                control.Select();
                if (!Validate())
                    return;
            }

            TemplateEnum templateEnum;
            // Format and core database give four templates. For example, XML (1) with Oracle (1)
            // gives Oracle_XML.
            if (rdGrpFormato.SelectedIndex == 0)
                templateEnum = rdGrpCoreDatabase.SelectedIndex == 0 ? TemplateEnum.SQLServer_TXT : TemplateEnum.Oracle_TXT;
            else
                templateEnum = rdGrpCoreDatabase.SelectedIndex == 0 ? TemplateEnum.SQLServer_XML : TemplateEnum.Oracle_XML;

            string appConfigSendkey;
            string appConfigReturnkey;
            // Index 0 (Homologação) uses the HML URL keys. Any other index uses the PRD keys.
            if (rdGrpTipoAmbiente.SelectedIndex == 0)
            {
                appConfigSendkey = "URL_REINF_HML";
                appConfigReturnkey = "URL_REINF_RETORNO_HML";
            }

            else
            {
                appConfigSendkey = "URL_REINF_PRD";
                appConfigReturnkey = "URL_REINF_RETORNO_PRD";
            }

            // Web service mode passes no send or return configuration and 0 for the
            // integration-return choice.
            if (chkComunicationMode.Checked)
                ConfigUtil.Instance.CreateEditNewOwner(templateEnum, appConfigSendkey, appConfigReturnkey, txtCNPJ.Text, txtNome.Text, txtConnectionStringCore.Text,
                                                        cmbBxCertificado.Text, rdGrpFormato.SelectedIndex, chkUseProxy.Checked,
                                                        txtUrl.Text, txtUser.Text, txtPass.Text, _owner.Id, null, null, 0);
            else
            {
                SendConfig sendConfiguration = new SendConfig
                {
                    Timer = "1000"
                };
                if (rdGrpEntrada.SelectedIndex == 0)
                {
                    sendConfiguration.DirectoryConfig = new MicroFlow.Model.Agent.DirectoryConfig();
                    sendConfiguration.DirectoryConfig.Path = txtInputValue.Text;
                    // The file pattern follows the chosen format: TXT gives "*.txt" and XML gives
                    // "*.xml".
                    sendConfiguration.DirectoryConfig.SearchNamePattern = rdGrpFormato.SelectedIndex == 0 ? "*.txt" : "*.xml";
                    // int.Parse throws on empty text. AlreadyToSave requires this field outside
                    // web service mode, and the mask allows digits only.
                    sendConfiguration.DirectoryConfig.QuantityFilesToSend = int.Parse(txtSendQuantity.Text);
                    sendConfiguration.MicroFlowConfigurations = _sendMicroFlowConfiguration;
                }
                else
                {
                    sendConfiguration.DatabaseConfig = new DatabaseConfig();
                    sendConfiguration.DatabaseConfig.ConnectionString = txtInputValue.Text;
                    // A table name picked in this session wins over the one stored on the owner.
                    sendConfiguration.DatabaseConfig.InputTableName = _inputTableName ?? _owner.SendConfiguration?.DatabaseConfig?.InputTableName;
                    // Index 1 gives SQLSERVER and index 2 gives ORACLE. The same mapping is used
                    // for return.
                    sendConfiguration.DatabaseConfig.Provider = rdGrpEntrada.SelectedIndex == 1 ? "SQLSERVER" : "ORACLE";
                    sendConfiguration.DatabaseConfig.QuantityDocumentsToExtract = int.Parse(txtSendQuantity.Text);
                }

                ReturnConfig returnConfiguration = new ReturnConfig();
                // The quantity is copied as text without being checked, so an empty box stores an
                // empty string.
                returnConfiguration.QuantityDocumentsToReturn = txtReturnQuantity.Text;
                returnConfiguration.Timer = "1000";

                if (rdGrpSaida.SelectedIndex == 0)
                {
                    returnConfiguration.DirectoryConfig = new MicroFlow.Model.Agent.DirectoryConfig();
                    returnConfiguration.DirectoryConfig.Path = txtOutputValue.Text;
                    returnConfiguration.DirectoryConfig.SearchNamePattern = rdGrpFormato.SelectedIndex == 0 ? "*.txt" : "*.xml";
                    returnConfiguration.MicroFlowConfigurations = _returnMicroFlowConfiguration;
                }
                else
                {
                    returnConfiguration.DatabaseConfig = new DatabaseConfig();
                    returnConfiguration.DatabaseConfig.ConnectionString = txtOutputValue.Text;
                    // As with input, the session's table name is used before the stored one.
                    returnConfiguration.DatabaseConfig.IntegrationTableName = _integrationTableName ?? _owner.ReturnConfiguration?.DatabaseConfig?.IntegrationTableName;
                    returnConfiguration.DatabaseConfig.Provider = rdGrpSaida.SelectedIndex == 1 ? "SQLSERVER" : "ORACLE";
                }

                ConfigUtil.Instance.CreateEditNewOwner(templateEnum,
                    appConfigSendkey, appConfigReturnkey,
                    txtCNPJ.Text, txtNome.Text, txtConnectionStringCore.Text, cmbBxCertificado.Text,
                     rdGrpFormato.SelectedIndex, chkUseProxy.Checked, txtUrl.Text, txtUser.Text,
                    txtPass.Text, _owner.Id, sendConfiguration, returnConfiguration, rdGrpIntegracaoReprocessamento.SelectedIndex);
            }

            // LoadGrid runs here only in edit mode. grdOwners_SelectionChanged sets edit mode
            // before calling SaveOwner, so its own handler returns early during the reload.
            _hasChanges = false;
            if (_isInEdition)
                LoadGrid();

            _isInEdition = false;
        }

        /// <summary>
        /// It descends only into controls whose exact type is GroupControl. It adds every enabled
        /// control, including the groups. Children of a disabled group report Enabled as false, so
        /// proxy fields are skipped while the proxy group is off.
        /// </summary>
        private void GetValidationControls(Control.ControlCollection controls, List<Control> validationControlList)
        {
            foreach (Control control in controls)
            {
                if (control.GetType() == typeof(GroupControl))
                    GetValidationControls(control.Controls, validationControlList);

                if (control.Enabled)
                    validationControlList.Add(control);
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Leaving edit mode first lets the selection made below reach
            // grdOwners_SelectionChanged and refill the form.
            _isInEdition = false;

            if (!_hasChanges)
            {
                LoadGrid();
                SelectFirstRow();
            }
            else
            {
                DialogResult result = MessageBox.Show("Deseja mesmo cancelar as alterações?", "Atenção", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                if (result == DialogResult.Yes)
                {
                    _hasChanges = false;
                    LoadGrid();
                    SelectFirstRow();
                }
                // If the user answers No, the edits stay in the form, but Save stays off until the
                // next counted change.
                btnSave.Enabled = false;
            }
        }

        /// <summary>
        /// Selecting row 0 raises SelectionChanged, which loads that owner into the form.
        /// </summary>
        private void SelectFirstRow()
        {
            if (grdOwners.Rows.Count > 0)
                grdOwners.Rows[0].Selected = true;
        }
        private void chkComunicationMode_CheckedChanged(object sender, EventArgs e)
        {
            // Web service mode disables the whole communication group. The four fields are cleared
            // and turned white; unchecking restores the same yellow the designer gives them.
            grpControlComunication.Enabled = !chkComunicationMode.Checked;


            if (chkComunicationMode.Checked)
            {
                txtSendQuantity.Text = "";
                txtInputValue.Text = "";
                txtReturnQuantity.Text = "";
                txtOutputValue.Text = "";

                txtSendQuantity.BackColor = Color.White;
                txtInputValue.BackColor = Color.White;
                txtReturnQuantity.BackColor = Color.White;
                txtOutputValue.BackColor = Color.White;
            }
            else
            {
                txtSendQuantity.BackColor = Color.FromArgb(255, 255, 198);
                txtInputValue.BackColor = Color.FromArgb(255, 255, 198);
                txtReturnQuantity.BackColor = Color.FromArgb(255, 255, 198);
                txtOutputValue.BackColor = Color.FromArgb(255, 255, 198);

            }
            // Toggling the mode counts as an edit and re-checks whether Save can be enabled.
            ValueChanged(sender, e);
        }


        private void rdGrpCoreDatabase_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Switching provider clears the core connection string, so the user must open the
            // connection dialog again for the new provider.
            txtConnectionStringCore.Text = string.Empty;
        }

        private void rdGrpEntrada_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A directory path is typed. A database connection is read-only, in the same green as
            // the core connection box, and is set only through the dialog. The table name is
            // reset, so the next dialog starts empty.
            txtInputValue.ReadOnly = rdGrpEntrada.SelectedIndex != 0;
            txtInputValue.Text = string.Empty;
            _inputTableName = null;
            if (rdGrpEntrada.SelectedIndex != 0)
                txtInputValue.BackColor = Color.FromArgb(140, 189, 140);
            else
                txtInputValue.BackColor = Color.FromArgb(255, 255, 198);
        }

        private void rdGrpSaida_SelectedIndexChanged(object sender, EventArgs e)
        {
            // This mirrors input: database return makes the box read-only and drops the table name
            // picked earlier.
            txtOutputValue.ReadOnly = rdGrpSaida.SelectedIndex != 0;
            txtOutputValue.Text = string.Empty;
            _integrationTableName = null;

            if (rdGrpSaida.SelectedIndex != 0)
                txtOutputValue.BackColor = Color.FromArgb(140, 189, 140);
            else
                txtOutputValue.BackColor = Color.FromArgb(255, 255, 198);


        }

        private void chkUseProxy_CheckedChanged(object sender, EventArgs e)
        {
            // Turning the proxy off clears the URL, user and password. Turning it on colors only
            // the URL.
            proxyGroupControl.Enabled = chkUseProxy.Checked;

            if (!chkUseProxy.Checked)
            {
                txtUrl.Text = "";
                txtUser.Text = "";
                txtPass.Text = "";
                txtUrl.BackColor = Color.FromName("White");
                txtUser.BackColor = Color.FromName("White");
                txtPass.BackColor = Color.FromName("White");
            }
            else
                txtUrl.BackColor = Color.FromArgb(255, 255, 198);

            // This calls EnableButtons directly rather than ValueChanged, so toggling the proxy
            // alone does not mark the owner as changed.
            EnableButtons();
        }

        private void rdGrpFormato_SelectedIndexChanged(object sender, EventArgs e)
        {
            // For a stored owner whose chosen format text (TXT or XML) differs from its saved
            // format, the working microflow lists are dropped. This happens only when the owner
            // has a send microflow list.
            if (_owner.Id > 0)
            {
                if (Util.Instance.GetFormatType(_owner) != rdGrpFormato.Properties.Items[rdGrpFormato.SelectedIndex].Description)
                {
                    if (_owner.SendConfiguration?.MicroFlowConfigurations != null)
                    {
                        _sendMicroFlowConfiguration = null;
                        _returnMicroFlowConfiguration = null;
                    }
                }
            }
        }

        #endregion _________________________________________________________________________________

        public List<Owner> RemoveSelectedItem()
        {
            // The id comes from cell 0 of the first selected row. The matching owner is removed
            // from the same list the caller passed in, and the grid is not reloaded here.
            int ownerId = int.Parse(grdOwners.SelectedRows[0].Cells[0].Value.ToString());
            int indexOwner = _owners.FindIndex(o => o.Id == ownerId);
            _owners.RemoveAt(indexOwner);

            return _owners;
        }

        #endregion _________________________________________________________________________________

        #region _____________________________________EVENTOS GRIDVIEW________________________________

        private void grdOwners_SelectionChanged(object sender, EventArgs e)
        {
            // Edit mode blocks this handler, which also stops reloads inside SaveOwner from
            // re-entering it.
            if (_isInEdition)
                return;


            // Form filling below must not count as an edit.
            _loadingOwnerData = true;

            if (_hasChanges)
            {
                // Edit mode is set during the prompt and save, so grid reloads inside SaveOwner do
                // not re-enter this handler. FillOwnerForm then refills the owner that was just
                // saved, before the new selection is read.
                _isInEdition = true;
                DialogResult result = MessageBox.Show("Deseja salvar as alterações do owner?", "Atenção", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                if (result == DialogResult.Yes)
                {
                    SaveOwner();
                    FillOwnerForm();
                    grdOwners.Rows[grdOwners.CurrentRow.Index].Selected = true;
                    _mainForm.btnSaveConfig.Enabled = true;
                }
                // The flag is cleared whether the user saved or declined, so declining discards
                // the pending edits.
                _hasChanges = false;
                _isInEdition = false;
            }

            if (grdOwners.SelectedRows.Count > 0)
            {
                int ownerId = int.Parse(grdOwners.SelectedRows[0].Cells[0].Value.ToString());
                _owner = _owners.Find(o => o.Id == ownerId);

                FillOwnerForm();
                // When no row is selected, _loadingOwnerData stays true and later edits are
                // ignored until a row is selected.
                _loadingOwnerData = false;
            }
        }

        #endregion _________________________________________________________________________________

        #region _____________________________________EVENTOS GERAIS__________________________________

        private void ValueChanged(object sender, EventArgs e)
        {
            // Most designer-wired change events share this handler. Changes made while filling are
            // skipped.
            if (_loadingOwnerData)
                return;
            _hasChanges = true;
            this.HasConfigChanges = true;
            EnableButtons();
        }

        private void EnableButtons()
        {
            if (!AlreadyToSave())
            {
                // The status text is written in red in both cases. An empty string clears the
                // warning.
                _mainForm.WriteFormStatus(Color.Red, "ATENÇÃO:  Existem informações para serem preenchidas");
                btnSave.Enabled = false;
            }
            else
            {
                _mainForm.WriteFormStatus(Color.Red, "");
                btnSave.Enabled = true;
            }
        }

        private void RefreshGridOwners()
        {
            // Rows are added in list order, using the column positions set by CreateGridStructure.
            grdOwners.DataSource = null;
            grdOwners.Rows.Clear();

            foreach (var owner in _owners)
            {
                grdOwners.Rows.Insert(grdOwners.Rows.Count, new object[] { owner.Id,
                                                                           owner.Name,
                                                                           owner.Description,
                                                                        Util.Instance.GetFormatType(owner),
                                                                        Util.Instance.GetSendType(owner),
                                                                        Util.Instance.GetReturnType(owner)} );
            }

            grdOwners.ColumnHeadersDefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;

            // Clearing the current cell's selection leaves no row highlighted after a reload.
            if (grdOwners.CurrentCell != null)
                grdOwners.CurrentCell.Selected = false;
        }

        #endregion _________________________________________________________________________________

        private void txtOwnerSearch_EditValueChanged(object sender, EventArgs e)
        {
            // The index is recorded before filtering changes the rows, so a later save can
            // reselect that position.
            if (grdOwners.CurrentRow != null)
                _ownersCurrentRowIndex = grdOwners.CurrentRow.Index;

            SearchInGridOwners(txtOwnerSearch.Text);

            // Selecting the first filtered row loads that owner into the form.
            SelectFirstRow();
        }


        private void SearchInGridOwners(string searchPattern)
        {
            grdOwners.DataSource = null;
            grdOwners.Rows.Clear();

            // The match is a case-sensitive substring test on the id text, Name and Description.
            // For example, "12" matches id 112. An empty pattern matches every owner.
            var ownersFiltered = _owners.Where(o => o.Id.ToString().Contains(searchPattern) || o.Name.Contains(searchPattern)
                                                 || o.Description.Contains(searchPattern)).ToList();

            foreach (var owner in ownersFiltered)
            {
                grdOwners.Rows.Insert(grdOwners.Rows.Count, new object[] { owner.Id, owner.Name, owner.Description, Util.Instance.GetFormatType(owner), Util.Instance.GetSendType(owner), Util.Instance.GetReturnType(owner)} );
            }

            grdOwners.ColumnHeadersDefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;

            if (grdOwners.CurrentCell != null)
                grdOwners.CurrentCell.Selected = false;
        }

        /// <summary>
        /// Required fields are CNPJ, name, core connection and certificate. Proxy URL, user and
        /// password are required only when the proxy is on. The input and output values are
        /// required only outside web service mode, and so is the send quantity.
        /// </summary>
        private bool AlreadyToSave()
        {
            bool proxyControlsOK = true;
            if (chkUseProxy.Checked)
                proxyControlsOK = !string.IsNullOrEmpty(txtUrl.Text) && !string.IsNullOrEmpty(txtUser.Text)
                                   && !string.IsNullOrEmpty(txtPass.Text);

            bool nonUseCommunicationControlsOK = true;
            if (!chkComunicationMode.Checked)
                nonUseCommunicationControlsOK = !string.IsNullOrEmpty(txtInputValue.Text) && !string.IsNullOrEmpty(txtOutputValue.Text)
                                                && !string.IsNullOrEmpty(txtSendQuantity.Text);


            // Only empty text fails, so a field holding just spaces passes. The return quantity is
            // not checked here.
            return (!string.IsNullOrEmpty(txtCNPJ.Text) && !string.IsNullOrEmpty(txtNome.Text)
                       && !string.IsNullOrEmpty(txtConnectionStringCore.Text)
                       && !string.IsNullOrEmpty(cmbBxCertificado.Text)) && proxyControlsOK && nonUseCommunicationControlsOK;
        }
    }
}
