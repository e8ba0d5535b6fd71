namespace torrelio.ReInf.Settings.UserControls
{
    partial class ucEditOwner
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            DevExpress.XtraEditors.Controls.EditorButtonImageOptions editorButtonImageOptions1 = new DevExpress.XtraEditors.Controls.EditorButtonImageOptions();
            DevExpress.XtraEditors.DXErrorProvider.ConditionValidationRule conditionValidationRule1 = new DevExpress.XtraEditors.DXErrorProvider.ConditionValidationRule();
            DevExpress.XtraEditors.Controls.EditorButtonImageOptions editorButtonImageOptions2 = new DevExpress.XtraEditors.Controls.EditorButtonImageOptions();
            DevExpress.XtraEditors.DXErrorProvider.ConditionValidationRule conditionValidationRule2 = new DevExpress.XtraEditors.DXErrorProvider.ConditionValidationRule();
            DevExpress.XtraEditors.DXErrorProvider.ConditionValidationRule conditionValidationRule3 = new DevExpress.XtraEditors.DXErrorProvider.ConditionValidationRule();
            DevExpress.XtraEditors.DXErrorProvider.ConditionValidationRule conditionValidationRule4 = new DevExpress.XtraEditors.DXErrorProvider.ConditionValidationRule();
            DevExpress.XtraEditors.DXErrorProvider.ConditionValidationRule conditionValidationRule5 = new DevExpress.XtraEditors.DXErrorProvider.ConditionValidationRule();
            DevExpress.XtraEditors.DXErrorProvider.ConditionValidationRule conditionValidationRule6 = new DevExpress.XtraEditors.DXErrorProvider.ConditionValidationRule();
            DevExpress.XtraEditors.DXErrorProvider.ConditionValidationRule conditionValidationRule7 = new DevExpress.XtraEditors.DXErrorProvider.ConditionValidationRule();
            DevExpress.XtraEditors.DXErrorProvider.ConditionValidationRule conditionValidationRule8 = new DevExpress.XtraEditors.DXErrorProvider.ConditionValidationRule();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            this.btnSave = new DevExpress.XtraEditors.SimpleButton();
            this.grpControlComunication = new DevExpress.XtraEditors.GroupControl();
            this.grpSaida = new DevExpress.XtraEditors.GroupControl();
            this.txtReturnQuantity = new DevExpress.XtraEditors.SpinEdit();
            this.labelControl5 = new DevExpress.XtraEditors.LabelControl();
            this.txtOutputValue = new DevExpress.XtraEditors.ButtonEdit();
            this.rdGrpSaida = new DevExpress.XtraEditors.RadioGroup();
            this.grpEntrada = new DevExpress.XtraEditors.GroupControl();
            this.txtSendQuantity = new DevExpress.XtraEditors.SpinEdit();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.txtInputValue = new DevExpress.XtraEditors.ButtonEdit();
            this.rdGrpEntrada = new DevExpress.XtraEditors.RadioGroup();
            this.chkComunicationMode = new DevExpress.XtraEditors.CheckEdit();
            this.dxVpOwner = new DevExpress.XtraEditors.DXErrorProvider.DXValidationProvider(this.components);
            this.txtOwnerSearch = new DevExpress.XtraEditors.TextEdit();
            this.txtUrl = new DevExpress.XtraEditors.TextEdit();
            this.txtConnectionStringCore = new DevExpress.XtraEditors.ButtonEdit();
            this.cmbBxCertificado = new DevExpress.XtraEditors.ComboBoxEdit();
            this.txtCNPJ = new DevExpress.XtraEditors.TextEdit();
            this.txtCNPJ.KeyPress += (s, e) =>
            {
                if (char.IsLetter(e.KeyChar))
                    e.KeyChar = char.ToUpper(e.KeyChar);
            };
            this.txtNome = new DevExpress.XtraEditors.TextEdit();
            this.behaviorManager1 = new DevExpress.Utils.Behaviors.BehaviorManager(this.components);
            this.grdOwners = new System.Windows.Forms.DataGridView();
            this.labelControl9 = new DevExpress.XtraEditors.LabelControl();
            this.backgroundWorker2 = new System.ComponentModel.BackgroundWorker();
            this.fileSystemWatcher1 = new System.IO.FileSystemWatcher();
            this.backgroundWorker1 = new System.ComponentModel.BackgroundWorker();
            this.grpCore = new DevExpress.XtraEditors.GroupControl();
            this.groupControlIntegracao = new DevExpress.XtraEditors.GroupControl();
            this.rdGrpIntegracaoReprocessamento = new DevExpress.XtraEditors.RadioGroup();
            this.groupControl2 = new DevExpress.XtraEditors.GroupControl();
            this.rdGrpTipoAmbiente = new DevExpress.XtraEditors.RadioGroup();
            this.proxyGroupControl = new DevExpress.XtraEditors.GroupControl();
            this.labelControl8 = new DevExpress.XtraEditors.LabelControl();
            this.txtPass = new DevExpress.XtraEditors.TextEdit();
            this.labelControl7 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl6 = new DevExpress.XtraEditors.LabelControl();
            this.txtUser = new DevExpress.XtraEditors.TextEdit();
            this.chkUseProxy = new DevExpress.XtraEditors.CheckEdit();
            this.groupControl4 = new DevExpress.XtraEditors.GroupControl();
            this.rdGrpCoreDatabase = new DevExpress.XtraEditors.RadioGroup();
            this.groupControl3 = new DevExpress.XtraEditors.GroupControl();
            this.rdGrpFormato = new DevExpress.XtraEditors.RadioGroup();
            this.labelControl4 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            ((System.ComponentModel.ISupportInitialize)(this.grpControlComunication)).BeginInit();
            this.grpControlComunication.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grpSaida)).BeginInit();
            this.grpSaida.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtReturnQuantity.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtOutputValue.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rdGrpSaida.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.grpEntrada)).BeginInit();
            this.grpEntrada.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtSendQuantity.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtInputValue.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rdGrpEntrada.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkComunicationMode.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dxVpOwner)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtOwnerSearch.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtUrl.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtConnectionStringCore.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbBxCertificado.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtCNPJ.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtNome.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.behaviorManager1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.grdOwners)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.fileSystemWatcher1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.grpCore)).BeginInit();
            this.grpCore.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlIntegracao)).BeginInit();
            this.groupControlIntegracao.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.rdGrpIntegracaoReprocessamento.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl2)).BeginInit();
            this.groupControl2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.rdGrpTipoAmbiente.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.proxyGroupControl)).BeginInit();
            this.proxyGroupControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtPass.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtUser.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkUseProxy.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl4)).BeginInit();
            this.groupControl4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.rdGrpCoreDatabase.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl3)).BeginInit();
            this.groupControl3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.rdGrpFormato.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.CausesValidation = false;
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(457, 234);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 15;
            this.btnCancel.Text = "Cancelar";
            this.btnCancel.ToolTip = "Cancelar operação";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnSave
            // 
            this.btnSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSave.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnSave.Enabled = false;
            this.btnSave.Location = new System.Drawing.Point(372, 234);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(75, 23);
            this.btnSave.TabIndex = 14;
            this.btnSave.Text = "Salvar";
            this.btnSave.ToolTip = "Salvar owner na grid";
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // grpControlComunication
            // 
            this.grpControlComunication.Controls.Add(this.grpSaida);
            this.grpControlComunication.Controls.Add(this.grpEntrada);
            this.grpControlComunication.Controls.Add(this.btnSave);
            this.grpControlComunication.Controls.Add(this.btnCancel);
            this.grpControlComunication.Location = new System.Drawing.Point(640, 408);
            this.grpControlComunication.Name = "grpControlComunication";
            this.grpControlComunication.Size = new System.Drawing.Size(547, 260);
            this.grpControlComunication.TabIndex = 34;
            this.grpControlComunication.Text = "Reinf Agent";
            // 
            // grpSaida
            // 
            this.grpSaida.Controls.Add(this.txtReturnQuantity);
            this.grpSaida.Controls.Add(this.labelControl5);
            this.grpSaida.Controls.Add(this.txtOutputValue);
            this.grpSaida.Controls.Add(this.rdGrpSaida);
            this.grpSaida.Location = new System.Drawing.Point(14, 121);
            this.grpSaida.Name = "grpSaida";
            this.grpSaida.Size = new System.Drawing.Size(515, 89);
            this.grpSaida.TabIndex = 25;
            this.grpSaida.Text = "Integração";
            // 
            // txtReturnQuantity
            // 
            this.txtReturnQuantity.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtReturnQuantity.EditValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.txtReturnQuantity.Location = new System.Drawing.Point(429, 25);
            this.txtReturnQuantity.Name = "txtReturnQuantity";
            this.txtReturnQuantity.Properties.Appearance.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(198)))));
            this.txtReturnQuantity.Properties.Appearance.Options.UseBackColor = true;
            this.txtReturnQuantity.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.txtReturnQuantity.Properties.EditValueChangedFiringMode = DevExpress.XtraEditors.Controls.EditValueChangedFiringMode.Default;
            this.txtReturnQuantity.Properties.Mask.EditMask = "[0-9]+";
            this.txtReturnQuantity.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
            this.txtReturnQuantity.Properties.MaxValue = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.txtReturnQuantity.Properties.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.txtReturnQuantity.Size = new System.Drawing.Size(63, 20);
            this.txtReturnQuantity.TabIndex = 42;
            this.txtReturnQuantity.ToolTip = "Quantidade de arquivos de integração que serão retornados.";
            this.txtReturnQuantity.EditValueChanged += new System.EventHandler(this.ValueChanged);
            // 
            // labelControl5
            // 
            this.labelControl5.Location = new System.Drawing.Point(281, 31);
            this.labelControl5.Name = "labelControl5";
            this.labelControl5.Size = new System.Drawing.Size(119, 13);
            this.labelControl5.TabIndex = 30;
            this.labelControl5.Text = "Quantidade de arquivos:";
            // 
            // txtOutputValue
            // 
            this.txtOutputValue.Location = new System.Drawing.Point(10, 54);
            this.txtOutputValue.Name = "txtOutputValue";
            this.txtOutputValue.Properties.Appearance.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(198)))));
            this.txtOutputValue.Properties.Appearance.Options.UseBackColor = true;
            editorButtonImageOptions1.Location = DevExpress.XtraEditors.ImageLocation.Default;
            this.txtOutputValue.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(editorButtonImageOptions1, DevExpress.XtraEditors.Controls.ButtonPredefines.Close, null)});
            this.txtOutputValue.Size = new System.Drawing.Size(484, 20);
            this.txtOutputValue.TabIndex = 13;
            conditionValidationRule1.ErrorText = "";
            this.dxVpOwner.SetValidationRule(this.txtOutputValue, conditionValidationRule1);
            this.txtOutputValue.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.txtConnectionStringSaida_ButtonClick);
            this.txtOutputValue.EditValueChanged += new System.EventHandler(this.ValueChanged);
            this.txtOutputValue.TextChanged += new System.EventHandler(this.ValueChanged);
            // 
            // rdGrpSaida
            // 
            this.rdGrpSaida.Location = new System.Drawing.Point(7, 23);
            this.rdGrpSaida.Name = "rdGrpSaida";
            this.rdGrpSaida.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.rdGrpSaida.Properties.Appearance.Options.UseBackColor = true;
            this.rdGrpSaida.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.rdGrpSaida.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem(null, "Diretório"),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(null, "SQL Server"),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(null, "Oracle")});
            this.rdGrpSaida.Properties.ItemsLayout = DevExpress.XtraEditors.RadioGroupItemsLayout.Flow;
            this.rdGrpSaida.Properties.ItemVertAlignment = DevExpress.XtraEditors.RadioItemVertAlignment.Top;
            this.rdGrpSaida.Size = new System.Drawing.Size(213, 25);
            this.rdGrpSaida.TabIndex = 11;
            this.rdGrpSaida.SelectedIndexChanged += new System.EventHandler(this.rdGrpSaida_SelectedIndexChanged);
            this.rdGrpSaida.TextChanged += new System.EventHandler(this.ValueChanged);
            // 
            // grpEntrada
            // 
            this.grpEntrada.Controls.Add(this.txtSendQuantity);
            this.grpEntrada.Controls.Add(this.labelControl1);
            this.grpEntrada.Controls.Add(this.txtInputValue);
            this.grpEntrada.Controls.Add(this.rdGrpEntrada);
            this.grpEntrada.Location = new System.Drawing.Point(14, 26);
            this.grpEntrada.Name = "grpEntrada";
            this.grpEntrada.Size = new System.Drawing.Size(514, 89);
            this.grpEntrada.TabIndex = 24;
            this.grpEntrada.Text = "Envio";
            // 
            // txtSendQuantity
            // 
            this.txtSendQuantity.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtSendQuantity.EditValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.txtSendQuantity.Location = new System.Drawing.Point(423, 20);
            this.txtSendQuantity.Name = "txtSendQuantity";
            this.txtSendQuantity.Properties.Appearance.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(198)))));
            this.txtSendQuantity.Properties.Appearance.Options.UseBackColor = true;
            this.txtSendQuantity.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.txtSendQuantity.Properties.EditValueChangedFiringMode = DevExpress.XtraEditors.Controls.EditValueChangedFiringMode.Default;
            this.txtSendQuantity.Properties.Mask.EditMask = "[0-9]+";
            this.txtSendQuantity.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
            this.txtSendQuantity.Properties.MaxValue = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.txtSendQuantity.Properties.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.txtSendQuantity.Size = new System.Drawing.Size(69, 20);
            this.txtSendQuantity.TabIndex = 42;
            this.txtSendQuantity.ToolTip = "Quantidade de arquivos para processamento, por interação.";
            this.txtSendQuantity.EditValueChanged += new System.EventHandler(this.ValueChanged);
            // 
            // labelControl1
            // 
            this.labelControl1.Location = new System.Drawing.Point(279, 31);
            this.labelControl1.Name = "labelControl1";
            this.labelControl1.Size = new System.Drawing.Size(119, 13);
            this.labelControl1.TabIndex = 29;
            this.labelControl1.Text = "Quantidade de arquivos:";
            // 
            // txtInputValue
            // 
            this.txtInputValue.Location = new System.Drawing.Point(10, 54);
            this.txtInputValue.Name = "txtInputValue";
            this.txtInputValue.Properties.Appearance.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(198)))));
            this.txtInputValue.Properties.Appearance.Options.UseBackColor = true;
            editorButtonImageOptions2.Location = DevExpress.XtraEditors.ImageLocation.Default;
            this.txtInputValue.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(editorButtonImageOptions2, DevExpress.XtraEditors.Controls.ButtonPredefines.Close, null)});
            this.txtInputValue.Size = new System.Drawing.Size(484, 20);
            this.txtInputValue.TabIndex = 10;
            conditionValidationRule2.ErrorText = "";
            this.dxVpOwner.SetValidationRule(this.txtInputValue, conditionValidationRule2);
            this.txtInputValue.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.txtConnectionStringEntrada_ButtonClick);
            this.txtInputValue.EditValueChanged += new System.EventHandler(this.ValueChanged);
            this.txtInputValue.TextChanged += new System.EventHandler(this.ValueChanged);
            // 
            // rdGrpEntrada
            // 
            this.rdGrpEntrada.Location = new System.Drawing.Point(7, 23);
            this.rdGrpEntrada.Name = "rdGrpEntrada";
            this.rdGrpEntrada.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.rdGrpEntrada.Properties.Appearance.Options.UseBackColor = true;
            this.rdGrpEntrada.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.rdGrpEntrada.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem(null, "Diretório"),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(null, "SQL Server"),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(null, "Oracle")});
            this.rdGrpEntrada.Properties.ItemsLayout = DevExpress.XtraEditors.RadioGroupItemsLayout.Flow;
            this.rdGrpEntrada.Properties.ItemVertAlignment = DevExpress.XtraEditors.RadioItemVertAlignment.Top;
            this.rdGrpEntrada.Size = new System.Drawing.Size(213, 25);
            this.rdGrpEntrada.TabIndex = 8;
            this.rdGrpEntrada.SelectedIndexChanged += new System.EventHandler(this.rdGrpEntrada_SelectedIndexChanged);
            this.rdGrpEntrada.TextChanged += new System.EventHandler(this.ValueChanged);
            // 
            // chkComunicationMode
            // 
            this.chkComunicationMode.Location = new System.Drawing.Point(640, 383);
            this.chkComunicationMode.Name = "chkComunicationMode";
            this.chkComunicationMode.Properties.Caption = "Padrão de Comunicação via WebService";
            this.chkComunicationMode.Size = new System.Drawing.Size(219, 19);
            this.chkComunicationMode.TabIndex = 7;
            this.chkComunicationMode.CheckedChanged += new System.EventHandler(this.chkComunicationMode_CheckedChanged);
            this.chkComunicationMode.TextChanged += new System.EventHandler(this.ValueChanged);
            // 
            // dxVpOwner
            // 
            this.dxVpOwner.ValidationMode = DevExpress.XtraEditors.DXErrorProvider.ValidationMode.Auto;
            // 
            // txtOwnerSearch
            // 
            this.txtOwnerSearch.EditValue = "";
            this.txtOwnerSearch.Location = new System.Drawing.Point(79, 14);
            this.txtOwnerSearch.Name = "txtOwnerSearch";
            this.txtOwnerSearch.Properties.Appearance.BackColor = System.Drawing.Color.White;
            this.txtOwnerSearch.Properties.Appearance.Options.UseBackColor = true;
            this.txtOwnerSearch.Size = new System.Drawing.Size(549, 20);
            this.txtOwnerSearch.TabIndex = 39;
            this.txtOwnerSearch.ToolTip = "Pesquisar owner na grid";
            conditionValidationRule3.ErrorText = "";
            this.dxVpOwner.SetValidationRule(this.txtOwnerSearch, conditionValidationRule3);
            this.txtOwnerSearch.EditValueChanged += new System.EventHandler(this.txtOwnerSearch_EditValueChanged);
            // 
            // txtUrl
            // 
            this.txtUrl.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtUrl.Location = new System.Drawing.Point(70, 23);
            this.txtUrl.Name = "txtUrl";
            this.txtUrl.Size = new System.Drawing.Size(439, 20);
            this.txtUrl.TabIndex = 26;
            this.txtUrl.ToolTip = "URL do proxy";
            conditionValidationRule4.ErrorText = "";
            this.dxVpOwner.SetValidationRule(this.txtUrl, conditionValidationRule4);
            this.txtUrl.EditValueChanged += new System.EventHandler(this.ValueChanged);
            // 
            // txtConnectionStringCore
            // 
            this.txtConnectionStringCore.EditValue = "";
            this.txtConnectionStringCore.Location = new System.Drawing.Point(7, 57);
            this.txtConnectionStringCore.Name = "txtConnectionStringCore";
            this.txtConnectionStringCore.Properties.Appearance.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(140)))), ((int)(((byte)(189)))), ((int)(((byte)(140)))));
            this.txtConnectionStringCore.Properties.Appearance.Options.UseBackColor = true;
            this.txtConnectionStringCore.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.txtConnectionStringCore.Properties.ReadOnly = true;
            this.txtConnectionStringCore.Size = new System.Drawing.Size(336, 20);
            this.txtConnectionStringCore.TabIndex = 6;
            conditionValidationRule5.ErrorText = "";
            this.dxVpOwner.SetValidationRule(this.txtConnectionStringCore, conditionValidationRule5);
            this.txtConnectionStringCore.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.txtConnectionStringCore_ButtonClick);
            this.txtConnectionStringCore.EditValueChanged += new System.EventHandler(this.ValueChanged);
            // 
            // cmbBxCertificado
            // 
            this.cmbBxCertificado.Location = new System.Drawing.Point(72, 55);
            this.cmbBxCertificado.Name = "cmbBxCertificado";
            this.cmbBxCertificado.Properties.Appearance.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(198)))));
            this.cmbBxCertificado.Properties.Appearance.Options.UseBackColor = true;
            this.cmbBxCertificado.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cmbBxCertificado.Size = new System.Drawing.Size(463, 20);
            this.cmbBxCertificado.TabIndex = 40;
            this.cmbBxCertificado.ToolTip = "Certificado utilizado pelo owner";
            conditionValidationRule6.ErrorText = "";
            this.dxVpOwner.SetValidationRule(this.cmbBxCertificado, conditionValidationRule6);
            this.cmbBxCertificado.SelectedIndexChanged += new System.EventHandler(this.ValueChanged);
            this.cmbBxCertificado.EditValueChanged += new System.EventHandler(this.ValueChanged);
            // 
            // txtCNPJ
            // 
            this.txtCNPJ.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtCNPJ.Location = new System.Drawing.Point(73, 29);
            this.txtCNPJ.Name = "txtCNPJ";
            this.txtCNPJ.Properties.Appearance.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(198)))));
            this.txtCNPJ.Properties.Appearance.Options.UseBackColor = true;
            this.txtCNPJ.Properties.Mask.EditMask = "[A-Z0-9]+";
            this.txtCNPJ.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
            this.txtCNPJ.Properties.MaxLength = 14;
            this.txtCNPJ.Size = new System.Drawing.Size(157, 20);
            this.txtCNPJ.TabIndex = 38;
            this.txtCNPJ.ToolTip = "CNPJ do owner";
            conditionValidationRule7.ErrorText = "";
            this.dxVpOwner.SetValidationRule(this.txtCNPJ, conditionValidationRule7);
            this.txtCNPJ.EditValueChanged += new System.EventHandler(this.ValueChanged);
            // 
            // txtNome
            // 
            this.txtNome.Location = new System.Drawing.Point(275, 28);
            this.txtNome.Name = "txtNome";
            this.txtNome.Properties.Appearance.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(198)))));
            this.txtNome.Properties.Appearance.Options.UseBackColor = true;
            this.txtNome.Size = new System.Drawing.Size(260, 20);
            this.txtNome.TabIndex = 39;
            this.txtNome.ToolTip = "Nome do owner";
            conditionValidationRule8.ErrorText = "";
            this.dxVpOwner.SetValidationRule(this.txtNome, conditionValidationRule8);
            this.txtNome.EditValueChanged += new System.EventHandler(this.ValueChanged);
            // 
            // grdOwners
            // 
            this.grdOwners.AllowUserToAddRows = false;
            this.grdOwners.AllowUserToDeleteRows = false;
            this.grdOwners.AllowUserToOrderColumns = true;
            this.grdOwners.AllowUserToResizeColumns = false;
            this.grdOwners.AllowUserToResizeRows = false;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.grdOwners.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.grdOwners.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.grdOwners.DefaultCellStyle = dataGridViewCellStyle2;
            this.grdOwners.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.grdOwners.Location = new System.Drawing.Point(22, 43);
            this.grdOwners.MultiSelect = false;
            this.grdOwners.Name = "grdOwners";
            this.grdOwners.ReadOnly = true;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.grdOwners.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.grdOwners.RowHeadersVisible = false;
            this.grdOwners.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.grdOwners.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.grdOwners.Size = new System.Drawing.Size(607, 622);
            this.grdOwners.TabIndex = 38;
            this.grdOwners.TabStop = false;
            this.grdOwners.SelectionChanged += new System.EventHandler(this.grdOwners_SelectionChanged);
            // 
            // labelControl9
            // 
            this.labelControl9.Location = new System.Drawing.Point(23, 17);
            this.labelControl9.Name = "labelControl9";
            this.labelControl9.Size = new System.Drawing.Size(50, 13);
            this.labelControl9.TabIndex = 40;
            this.labelControl9.Text = "Pesquisar:";
            // 
            // fileSystemWatcher1
            // 
            this.fileSystemWatcher1.EnableRaisingEvents = true;
            this.fileSystemWatcher1.SynchronizingObject = this;
            // 
            // grpCore
            // 
            this.grpCore.Controls.Add(this.groupControlIntegracao);
            this.grpCore.Controls.Add(this.groupControl2);
            this.grpCore.Controls.Add(this.proxyGroupControl);
            this.grpCore.Controls.Add(this.chkUseProxy);
            this.grpCore.Controls.Add(this.groupControl4);
            this.grpCore.Controls.Add(this.groupControl3);
            this.grpCore.Controls.Add(this.cmbBxCertificado);
            this.grpCore.Controls.Add(this.labelControl4);
            this.grpCore.Controls.Add(this.txtCNPJ);
            this.grpCore.Controls.Add(this.labelControl3);
            this.grpCore.Controls.Add(this.txtNome);
            this.grpCore.Controls.Add(this.labelControl2);
            this.grpCore.Location = new System.Drawing.Point(640, 3);
            this.grpCore.Name = "grpCore";
            this.grpCore.Size = new System.Drawing.Size(547, 374);
            this.grpCore.TabIndex = 41;
            this.grpCore.Text = "Reinf Core";
            // 
            // groupControlIntegracao
            // 
            this.groupControlIntegracao.Controls.Add(this.rdGrpIntegracaoReprocessamento);
            this.groupControlIntegracao.Location = new System.Drawing.Point(6, 177);
            this.groupControlIntegracao.Name = "groupControlIntegracao";
            this.groupControlIntegracao.Size = new System.Drawing.Size(529, 47);
            this.groupControlIntegracao.TabIndex = 49;
            this.groupControlIntegracao.Text = "Retorno integração de reprocessamento";
            // 
            // rdGrpIntegracaoReprocessamento
            // 
            this.rdGrpIntegracaoReprocessamento.Location = new System.Drawing.Point(8, 17);
            this.rdGrpIntegracaoReprocessamento.Name = "rdGrpIntegracaoReprocessamento";
            this.rdGrpIntegracaoReprocessamento.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.rdGrpIntegracaoReprocessamento.Properties.Appearance.Options.UseBackColor = true;
            this.rdGrpIntegracaoReprocessamento.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.rdGrpIntegracaoReprocessamento.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem(null, "Integração de autorização"),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(null, "Integração de documento reprocessado")});
            this.rdGrpIntegracaoReprocessamento.Properties.ItemsLayout = DevExpress.XtraEditors.RadioGroupItemsLayout.Flow;
            this.rdGrpIntegracaoReprocessamento.Properties.ItemVertAlignment = DevExpress.XtraEditors.RadioItemVertAlignment.Top;
            this.rdGrpIntegracaoReprocessamento.Size = new System.Drawing.Size(495, 25);
            this.rdGrpIntegracaoReprocessamento.TabIndex = 43;
            this.rdGrpIntegracaoReprocessamento.SelectedIndexChanged += new System.EventHandler(this.ValueChanged);
            // 
            // groupControl2
            // 
            this.groupControl2.Controls.Add(this.rdGrpTipoAmbiente);
            this.groupControl2.Location = new System.Drawing.Point(76, 83);
            this.groupControl2.Name = "groupControl2";
            this.groupControl2.Size = new System.Drawing.Size(99, 87);
            this.groupControl2.TabIndex = 45;
            this.groupControl2.Text = "Ambiente";
            // 
            // rdGrpTipoAmbiente
            // 
            this.rdGrpTipoAmbiente.Location = new System.Drawing.Point(5, 23);
            this.rdGrpTipoAmbiente.Name = "rdGrpTipoAmbiente";
            this.rdGrpTipoAmbiente.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.rdGrpTipoAmbiente.Properties.Appearance.Options.UseBackColor = true;
            this.rdGrpTipoAmbiente.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.rdGrpTipoAmbiente.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem(null, "Homologação"),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(null, "Produção")});
            this.rdGrpTipoAmbiente.Properties.ItemVertAlignment = DevExpress.XtraEditors.RadioItemVertAlignment.Top;
            this.rdGrpTipoAmbiente.Properties.SelectedIndexChanged += new System.EventHandler(this.ValueChanged);
            this.rdGrpTipoAmbiente.Size = new System.Drawing.Size(95, 39);
            this.rdGrpTipoAmbiente.TabIndex = 4;
            this.rdGrpTipoAmbiente.ToolTip = "Tipo de ambiente";
            this.rdGrpTipoAmbiente.SelectedIndexChanged += new System.EventHandler(this.ValueChanged);
            // 
            // proxyGroupControl
            // 
            this.proxyGroupControl.Controls.Add(this.labelControl8);
            this.proxyGroupControl.Controls.Add(this.txtPass);
            this.proxyGroupControl.Controls.Add(this.labelControl7);
            this.proxyGroupControl.Controls.Add(this.txtUrl);
            this.proxyGroupControl.Controls.Add(this.labelControl6);
            this.proxyGroupControl.Controls.Add(this.txtUser);
            this.proxyGroupControl.Enabled = false;
            this.proxyGroupControl.Location = new System.Drawing.Point(7, 255);
            this.proxyGroupControl.Name = "proxyGroupControl";
            this.proxyGroupControl.Size = new System.Drawing.Size(528, 114);
            this.proxyGroupControl.TabIndex = 48;
            this.proxyGroupControl.Text = "Proxy";
            // 
            // labelControl8
            // 
            this.labelControl8.Location = new System.Drawing.Point(9, 78);
            this.labelControl8.Name = "labelControl8";
            this.labelControl8.Size = new System.Drawing.Size(34, 13);
            this.labelControl8.TabIndex = 31;
            this.labelControl8.Text = "Senha:";
            // 
            // txtPass
            // 
            this.txtPass.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtPass.Location = new System.Drawing.Point(70, 75);
            this.txtPass.Name = "txtPass";
            this.txtPass.Properties.PasswordChar = '*';
            this.txtPass.Size = new System.Drawing.Size(439, 20);
            this.txtPass.TabIndex = 30;
            this.txtPass.ToolTip = "Senha do usuário do proxy";
            this.txtPass.EditValueChanged += new System.EventHandler(this.ValueChanged);
            // 
            // labelControl7
            // 
            this.labelControl7.Location = new System.Drawing.Point(9, 52);
            this.labelControl7.Name = "labelControl7";
            this.labelControl7.Size = new System.Drawing.Size(40, 13);
            this.labelControl7.TabIndex = 29;
            this.labelControl7.Text = "Usuário:";
            // 
            // labelControl6
            // 
            this.labelControl6.Location = new System.Drawing.Point(9, 26);
            this.labelControl6.Name = "labelControl6";
            this.labelControl6.Size = new System.Drawing.Size(23, 13);
            this.labelControl6.TabIndex = 27;
            this.labelControl6.Text = "URL:";
            // 
            // txtUser
            // 
            this.txtUser.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtUser.Location = new System.Drawing.Point(70, 49);
            this.txtUser.Name = "txtUser";
            this.txtUser.Size = new System.Drawing.Size(439, 20);
            this.txtUser.TabIndex = 28;
            this.txtUser.ToolTip = "Usuário do proxy";
            this.txtUser.EditValueChanged += new System.EventHandler(this.ValueChanged);
            // 
            // chkUseProxy
            // 
            this.chkUseProxy.Location = new System.Drawing.Point(6, 230);
            this.chkUseProxy.Name = "chkUseProxy";
            this.chkUseProxy.Properties.Caption = "Usar proxy";
            this.chkUseProxy.Size = new System.Drawing.Size(219, 19);
            this.chkUseProxy.TabIndex = 47;
            this.chkUseProxy.CheckedChanged += new System.EventHandler(this.chkUseProxy_CheckedChanged);
            // 
            // groupControl4
            // 
            this.groupControl4.Controls.Add(this.rdGrpCoreDatabase);
            this.groupControl4.Controls.Add(this.txtConnectionStringCore);
            this.groupControl4.Location = new System.Drawing.Point(181, 83);
            this.groupControl4.Name = "groupControl4";
            this.groupControl4.Size = new System.Drawing.Size(354, 87);
            this.groupControl4.TabIndex = 46;
            this.groupControl4.Text = "Conexão de Banco do Core";
            // 
            // rdGrpCoreDatabase
            // 
            this.rdGrpCoreDatabase.Location = new System.Drawing.Point(2, 26);
            this.rdGrpCoreDatabase.Name = "rdGrpCoreDatabase";
            this.rdGrpCoreDatabase.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.rdGrpCoreDatabase.Properties.Appearance.Options.UseBackColor = true;
            this.rdGrpCoreDatabase.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.rdGrpCoreDatabase.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem(null, "SQL Server"),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(null, "Oracle")});
            this.rdGrpCoreDatabase.Properties.ItemsLayout = DevExpress.XtraEditors.RadioGroupItemsLayout.Flow;
            this.rdGrpCoreDatabase.Properties.ItemVertAlignment = DevExpress.XtraEditors.RadioItemVertAlignment.Top;
            this.rdGrpCoreDatabase.Size = new System.Drawing.Size(152, 25);
            this.rdGrpCoreDatabase.TabIndex = 5;
            this.rdGrpCoreDatabase.SelectedIndexChanged += new System.EventHandler(this.rdGrpCoreDatabase_SelectedIndexChanged);
            // 
            // groupControl3
            // 
            this.groupControl3.Controls.Add(this.rdGrpFormato);
            this.groupControl3.Location = new System.Drawing.Point(7, 83);
            this.groupControl3.Name = "groupControl3";
            this.groupControl3.Size = new System.Drawing.Size(65, 87);
            this.groupControl3.TabIndex = 44;
            this.groupControl3.Text = "Formato";
            // 
            // rdGrpFormato
            // 
            this.rdGrpFormato.Location = new System.Drawing.Point(7, 23);
            this.rdGrpFormato.Name = "rdGrpFormato";
            this.rdGrpFormato.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.rdGrpFormato.Properties.Appearance.Options.UseBackColor = true;
            this.rdGrpFormato.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.rdGrpFormato.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem(null, "TXT"),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(null, "XML")});
            this.rdGrpFormato.Properties.ItemVertAlignment = DevExpress.XtraEditors.RadioItemVertAlignment.Top;
            this.rdGrpFormato.Properties.SelectedIndexChanged += new System.EventHandler(this.ValueChanged);
            this.rdGrpFormato.Properties.EditValueChanged += new System.EventHandler(this.ValueChanged);
            this.rdGrpFormato.Size = new System.Drawing.Size(47, 39);
            this.rdGrpFormato.TabIndex = 4;
            this.rdGrpFormato.ToolTip = "Formato do arquivo";
            this.rdGrpFormato.SelectedIndexChanged += new System.EventHandler(this.rdGrpFormato_SelectedIndexChanged);
            // 
            // labelControl4
            // 
            this.labelControl4.Location = new System.Drawing.Point(11, 58);
            this.labelControl4.Name = "labelControl4";
            this.labelControl4.Size = new System.Drawing.Size(56, 13);
            this.labelControl4.TabIndex = 43;
            this.labelControl4.Text = "Certificado:";
            // 
            // labelControl3
            // 
            this.labelControl3.Location = new System.Drawing.Point(38, 32);
            this.labelControl3.Name = "labelControl3";
            this.labelControl3.Size = new System.Drawing.Size(29, 13);
            this.labelControl3.TabIndex = 42;
            this.labelControl3.Text = "CNPJ:";
            // 
            // labelControl2
            // 
            this.labelControl2.Location = new System.Drawing.Point(239, 32);
            this.labelControl2.Name = "labelControl2";
            this.labelControl2.Size = new System.Drawing.Size(31, 13);
            this.labelControl2.TabIndex = 41;
            this.labelControl2.Text = "Nome:";
            // 
            // ucEditOwner
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.Controls.Add(this.grpCore);
            this.Controls.Add(this.labelControl9);
            this.Controls.Add(this.txtOwnerSearch);
            this.Controls.Add(this.grdOwners);
            this.Controls.Add(this.chkComunicationMode);
            this.Controls.Add(this.grpControlComunication);
            this.Name = "ucEditOwner";
            this.Size = new System.Drawing.Size(1211, 574);
            ((System.ComponentModel.ISupportInitialize)(this.grpControlComunication)).EndInit();
            this.grpControlComunication.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.grpSaida)).EndInit();
            this.grpSaida.ResumeLayout(false);
            this.grpSaida.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtReturnQuantity.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtOutputValue.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rdGrpSaida.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.grpEntrada)).EndInit();
            this.grpEntrada.ResumeLayout(false);
            this.grpEntrada.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtSendQuantity.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtInputValue.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rdGrpEntrada.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkComunicationMode.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dxVpOwner)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtOwnerSearch.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtUrl.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtConnectionStringCore.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbBxCertificado.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtCNPJ.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtNome.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.behaviorManager1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.grdOwners)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.fileSystemWatcher1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.grpCore)).EndInit();
            this.grpCore.ResumeLayout(false);
            this.grpCore.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlIntegracao)).EndInit();
            this.groupControlIntegracao.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.rdGrpIntegracaoReprocessamento.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl2)).EndInit();
            this.groupControl2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.rdGrpTipoAmbiente.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.proxyGroupControl)).EndInit();
            this.proxyGroupControl.ResumeLayout(false);
            this.proxyGroupControl.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtPass.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtUser.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkUseProxy.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl4)).EndInit();
            this.groupControl4.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.rdGrpCoreDatabase.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl3)).EndInit();
            this.groupControl3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.rdGrpFormato.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private DevExpress.XtraEditors.SimpleButton btnCancel;
        private DevExpress.XtraEditors.SimpleButton btnSave;
        private DevExpress.XtraEditors.GroupControl grpControlComunication;
        private DevExpress.XtraEditors.GroupControl grpEntrada;
        private DevExpress.XtraEditors.RadioGroup rdGrpEntrada;
        private DevExpress.XtraEditors.ButtonEdit txtInputValue;
        private DevExpress.XtraEditors.CheckEdit chkComunicationMode;
        private DevExpress.XtraEditors.GroupControl grpSaida;
        private DevExpress.XtraEditors.ButtonEdit txtOutputValue;
        private DevExpress.XtraEditors.RadioGroup rdGrpSaida;
        private DevExpress.XtraEditors.LabelControl labelControl5;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraEditors.DXErrorProvider.DXValidationProvider dxVpOwner;
        private DevExpress.Utils.Behaviors.BehaviorManager behaviorManager1;
        private System.Windows.Forms.DataGridView grdOwners;
        private DevExpress.XtraEditors.TextEdit txtOwnerSearch;
        private DevExpress.XtraEditors.LabelControl labelControl9;
        private System.ComponentModel.BackgroundWorker backgroundWorker2;
        private System.IO.FileSystemWatcher fileSystemWatcher1;
        private DevExpress.XtraEditors.GroupControl grpCore;
        private DevExpress.XtraEditors.GroupControl groupControl2;
        private DevExpress.XtraEditors.RadioGroup rdGrpTipoAmbiente;
        private DevExpress.XtraEditors.GroupControl proxyGroupControl;
        private DevExpress.XtraEditors.LabelControl labelControl8;
        private DevExpress.XtraEditors.TextEdit txtPass;
        private DevExpress.XtraEditors.LabelControl labelControl7;
        private DevExpress.XtraEditors.TextEdit txtUrl;
        private DevExpress.XtraEditors.LabelControl labelControl6;
        private DevExpress.XtraEditors.TextEdit txtUser;
        private DevExpress.XtraEditors.CheckEdit chkUseProxy;
        private DevExpress.XtraEditors.GroupControl groupControl4;
        private DevExpress.XtraEditors.RadioGroup rdGrpCoreDatabase;
        private DevExpress.XtraEditors.ButtonEdit txtConnectionStringCore;
        private DevExpress.XtraEditors.GroupControl groupControl3;
        private DevExpress.XtraEditors.RadioGroup rdGrpFormato;
        private DevExpress.XtraEditors.ComboBoxEdit cmbBxCertificado;
        private DevExpress.XtraEditors.LabelControl labelControl4;
        private DevExpress.XtraEditors.TextEdit txtCNPJ;
        private DevExpress.XtraEditors.LabelControl labelControl3;
        private DevExpress.XtraEditors.TextEdit txtNome;
        private DevExpress.XtraEditors.LabelControl labelControl2;
        private System.ComponentModel.BackgroundWorker backgroundWorker1;
        private DevExpress.XtraEditors.SpinEdit txtReturnQuantity;
        private DevExpress.XtraEditors.SpinEdit txtSendQuantity;
        private DevExpress.XtraEditors.GroupControl groupControlIntegracao;
        private DevExpress.XtraEditors.RadioGroup rdGrpIntegracaoReprocessamento;
    }
}
