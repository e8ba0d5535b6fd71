namespace torrelio.ReInf.Settings.Forms
{
    partial class frmConfigMicroFlowConfigurations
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.rdGrpNamePattern = new DevExpress.XtraEditors.RadioGroup();
            this.panelControl1 = new DevExpress.XtraEditors.PanelControl();
            this.txtEvent9000 = new System.Windows.Forms.TextBox();
            this.lblEvent9000 = new DevExpress.XtraEditors.LabelControl();
            this.txtEvent3010 = new System.Windows.Forms.TextBox();
            this.lblEvent3010 = new DevExpress.XtraEditors.LabelControl();
            this.txtEvent2099 = new System.Windows.Forms.TextBox();
            this.lblEvent2099 = new DevExpress.XtraEditors.LabelControl();
            this.txtEvent2098 = new System.Windows.Forms.TextBox();
            this.lvlEvent2098 = new DevExpress.XtraEditors.LabelControl();
            this.txtEvent2060 = new System.Windows.Forms.TextBox();
            this.lvlEvent2060 = new DevExpress.XtraEditors.LabelControl();
            this.txtEvent2050 = new System.Windows.Forms.TextBox();
            this.lvlEvent2050 = new DevExpress.XtraEditors.LabelControl();
            this.txtEvent2040 = new System.Windows.Forms.TextBox();
            this.lvlEvent2040 = new DevExpress.XtraEditors.LabelControl();
            this.txtEvent2030 = new System.Windows.Forms.TextBox();
            this.lvlEvent2030 = new DevExpress.XtraEditors.LabelControl();
            this.txtEvent2020 = new System.Windows.Forms.TextBox();
            this.lvlEvent2020 = new DevExpress.XtraEditors.LabelControl();
            this.txtEvent2010 = new System.Windows.Forms.TextBox();
            this.lvlEvent2010 = new DevExpress.XtraEditors.LabelControl();
            this.txtEvent1070 = new System.Windows.Forms.TextBox();
            this.lblEvent1070 = new DevExpress.XtraEditors.LabelControl();
            this.txtEvent1000 = new System.Windows.Forms.TextBox();
            this.lblEvent1000 = new DevExpress.XtraEditors.LabelControl();
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            this.btnSave = new DevExpress.XtraEditors.SimpleButton();
            this.lblValidateError = new DevExpress.XtraEditors.LabelControl();
            ((System.ComponentModel.ISupportInitialize)(this.rdGrpNamePattern.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).BeginInit();
            this.panelControl1.SuspendLayout();
            this.SuspendLayout();
            // 
            // rdGrpNamePattern
            // 
            this.rdGrpNamePattern.Location = new System.Drawing.Point(12, 12);
            this.rdGrpNamePattern.Name = "rdGrpNamePattern";
            this.rdGrpNamePattern.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.rdGrpNamePattern.Properties.Appearance.Options.UseBackColor = true;
            this.rdGrpNamePattern.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.rdGrpNamePattern.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem(null, "Nomenclatura Padrão"),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(null, "Nomenclatura Customizada")});
            this.rdGrpNamePattern.Properties.ItemsLayout = DevExpress.XtraEditors.RadioGroupItemsLayout.Flow;
            this.rdGrpNamePattern.Properties.ItemVertAlignment = DevExpress.XtraEditors.RadioItemVertAlignment.Top;
            this.rdGrpNamePattern.Size = new System.Drawing.Size(300, 25);
            this.rdGrpNamePattern.TabIndex = 6;
            this.rdGrpNamePattern.SelectedIndexChanged += new System.EventHandler(this.rdGrpNamePattern_SelectedIndexChanged);
            // 
            // panelControl1
            // 
            this.panelControl1.Controls.Add(this.txtEvent9000);
            this.panelControl1.Controls.Add(this.lblEvent9000);
            this.panelControl1.Controls.Add(this.txtEvent3010);
            this.panelControl1.Controls.Add(this.lblEvent3010);
            this.panelControl1.Controls.Add(this.txtEvent2099);
            this.panelControl1.Controls.Add(this.lblEvent2099);
            this.panelControl1.Controls.Add(this.txtEvent2098);
            this.panelControl1.Controls.Add(this.lvlEvent2098);
            this.panelControl1.Controls.Add(this.txtEvent2060);
            this.panelControl1.Controls.Add(this.lvlEvent2060);
            this.panelControl1.Controls.Add(this.txtEvent2050);
            this.panelControl1.Controls.Add(this.lvlEvent2050);
            this.panelControl1.Controls.Add(this.txtEvent2040);
            this.panelControl1.Controls.Add(this.lvlEvent2040);
            this.panelControl1.Controls.Add(this.txtEvent2030);
            this.panelControl1.Controls.Add(this.lvlEvent2030);
            this.panelControl1.Controls.Add(this.txtEvent2020);
            this.panelControl1.Controls.Add(this.lvlEvent2020);
            this.panelControl1.Controls.Add(this.txtEvent2010);
            this.panelControl1.Controls.Add(this.lvlEvent2010);
            this.panelControl1.Controls.Add(this.txtEvent1070);
            this.panelControl1.Controls.Add(this.lblEvent1070);
            this.panelControl1.Controls.Add(this.txtEvent1000);
            this.panelControl1.Controls.Add(this.lblEvent1000);
            this.panelControl1.Location = new System.Drawing.Point(12, 43);
            this.panelControl1.Name = "panelControl1";
            this.panelControl1.Size = new System.Drawing.Size(472, 331);
            this.panelControl1.TabIndex = 7;
            // 
            // txtEvent9000
            // 
            this.txtEvent9000.BackColor = System.Drawing.Color.FromArgb(140, 189, 140);
            this.txtEvent9000.Enabled = false;
            this.txtEvent9000.Location = new System.Drawing.Point(76, 302);
            this.txtEvent9000.Name = "txtEvent9000";
            this.txtEvent9000.Size = new System.Drawing.Size(391, 21);
            this.txtEvent9000.TabIndex = 23;
            // 
            // lblEvent9000
            // 
            this.lblEvent9000.Location = new System.Drawing.Point(5, 305);
            this.lblEvent9000.Name = "lblEvent9000";
            this.lblEvent9000.Size = new System.Drawing.Size(65, 13);
            this.lblEvent9000.TabIndex = 22;
            this.lblEvent9000.Text = "Evento 9000:";
            // 
            // txtEvent3010
            // 
            this.txtEvent3010.BackColor = System.Drawing.Color.FromArgb(140, 189, 140);
            this.txtEvent3010.Enabled = false;
            this.txtEvent3010.Location = new System.Drawing.Point(76, 275);
            this.txtEvent3010.Name = "txtEvent3010";
            this.txtEvent3010.Size = new System.Drawing.Size(391, 21);
            this.txtEvent3010.TabIndex = 21;
            // 
            // lblEvent3010
            // 
            this.lblEvent3010.Location = new System.Drawing.Point(5, 278);
            this.lblEvent3010.Name = "lblEvent3010";
            this.lblEvent3010.Size = new System.Drawing.Size(65, 13);
            this.lblEvent3010.TabIndex = 20;
            this.lblEvent3010.Text = "Evento 3010:";
            // 
            // txtEvent2099
            // 
            this.txtEvent2099.BackColor = System.Drawing.Color.FromArgb(140, 189, 140);
            this.txtEvent2099.Enabled = false;
            this.txtEvent2099.Location = new System.Drawing.Point(76, 248);
            this.txtEvent2099.Name = "txtEvent2099";
            this.txtEvent2099.Size = new System.Drawing.Size(391, 21);
            this.txtEvent2099.TabIndex = 19;
            // 
            // lblEvent2099
            // 
            this.lblEvent2099.Location = new System.Drawing.Point(5, 251);
            this.lblEvent2099.Name = "lblEvent2099";
            this.lblEvent2099.Size = new System.Drawing.Size(65, 13);
            this.lblEvent2099.TabIndex = 18;
            this.lblEvent2099.Text = "Evento 2099:";
            // 
            // txtEvent2098
            // 
            this.txtEvent2098.BackColor = System.Drawing.Color.FromArgb(140, 189, 140);
            this.txtEvent2098.Enabled = false;
            this.txtEvent2098.Location = new System.Drawing.Point(76, 221);
            this.txtEvent2098.Name = "txtEvent2098";
            this.txtEvent2098.Size = new System.Drawing.Size(391, 21);
            this.txtEvent2098.TabIndex = 17;
            // 
            // lvlEvent2098
            // 
            this.lvlEvent2098.Location = new System.Drawing.Point(5, 224);
            this.lvlEvent2098.Name = "lvlEvent2098";
            this.lvlEvent2098.Size = new System.Drawing.Size(65, 13);
            this.lvlEvent2098.TabIndex = 16;
            this.lvlEvent2098.Text = "Evento 2098:";
            // 
            // txtEvent2060
            // 
            this.txtEvent2060.BackColor = System.Drawing.Color.FromArgb(140, 189, 140);
            this.txtEvent2060.Enabled = false;
            this.txtEvent2060.Location = new System.Drawing.Point(76, 194);
            this.txtEvent2060.Name = "txtEvent2060";
            this.txtEvent2060.Size = new System.Drawing.Size(391, 21);
            this.txtEvent2060.TabIndex = 15;
            // 
            // lvlEvent2060
            // 
            this.lvlEvent2060.Location = new System.Drawing.Point(5, 197);
            this.lvlEvent2060.Name = "lvlEvent2060";
            this.lvlEvent2060.Size = new System.Drawing.Size(65, 13);
            this.lvlEvent2060.TabIndex = 14;
            this.lvlEvent2060.Text = "Evento 2060:";
            // 
            // txtEvent2050
            // 
            this.txtEvent2050.BackColor = System.Drawing.Color.FromArgb(140, 189, 140);
            this.txtEvent2050.Enabled = false;
            this.txtEvent2050.Location = new System.Drawing.Point(76, 167);
            this.txtEvent2050.Name = "txtEvent2050";
            this.txtEvent2050.Size = new System.Drawing.Size(391, 21);
            this.txtEvent2050.TabIndex = 13;
            // 
            // lvlEvent2050
            // 
            this.lvlEvent2050.Location = new System.Drawing.Point(5, 170);
            this.lvlEvent2050.Name = "lvlEvent2050";
            this.lvlEvent2050.Size = new System.Drawing.Size(65, 13);
            this.lvlEvent2050.TabIndex = 12;
            this.lvlEvent2050.Text = "Evento 2050:";
            // 
            // txtEvent2040
            // 
            this.txtEvent2040.BackColor = System.Drawing.Color.FromArgb(140, 189, 140);
            this.txtEvent2040.Enabled = false;
            this.txtEvent2040.Location = new System.Drawing.Point(76, 140);
            this.txtEvent2040.Name = "txtEvent2040";
            this.txtEvent2040.Size = new System.Drawing.Size(391, 21);
            this.txtEvent2040.TabIndex = 11;
            // 
            // lvlEvent2040
            // 
            this.lvlEvent2040.Location = new System.Drawing.Point(5, 143);
            this.lvlEvent2040.Name = "lvlEvent2040";
            this.lvlEvent2040.Size = new System.Drawing.Size(65, 13);
            this.lvlEvent2040.TabIndex = 10;
            this.lvlEvent2040.Text = "Evento 2040:";
            // 
            // txtEvent2030
            // 
            this.txtEvent2030.BackColor = System.Drawing.Color.FromArgb(140, 189, 140);
            this.txtEvent2030.Enabled = false;
            this.txtEvent2030.Location = new System.Drawing.Point(76, 113);
            this.txtEvent2030.Name = "txtEvent2030";
            this.txtEvent2030.Size = new System.Drawing.Size(391, 21);
            this.txtEvent2030.TabIndex = 9;
            // 
            // lvlEvent2030
            // 
            this.lvlEvent2030.Location = new System.Drawing.Point(5, 116);
            this.lvlEvent2030.Name = "lvlEvent2030";
            this.lvlEvent2030.Size = new System.Drawing.Size(65, 13);
            this.lvlEvent2030.TabIndex = 8;
            this.lvlEvent2030.Text = "Evento 2030:";
            // 
            // txtEvent2020
            // 
            this.txtEvent2020.BackColor = System.Drawing.Color.FromArgb(140, 189, 140);
            this.txtEvent2020.Enabled = false;
            this.txtEvent2020.Location = new System.Drawing.Point(76, 86);
            this.txtEvent2020.Name = "txtEvent2020";
            this.txtEvent2020.Size = new System.Drawing.Size(391, 21);
            this.txtEvent2020.TabIndex = 7;
            // 
            // lvlEvent2020
            // 
            this.lvlEvent2020.Location = new System.Drawing.Point(5, 89);
            this.lvlEvent2020.Name = "lvlEvent2020";
            this.lvlEvent2020.Size = new System.Drawing.Size(65, 13);
            this.lvlEvent2020.TabIndex = 6;
            this.lvlEvent2020.Text = "Evento 2020:";
            // 
            // txtEvent2010
            // 
            this.txtEvent2010.BackColor = System.Drawing.Color.FromArgb(140, 189, 140);
            this.txtEvent2010.Enabled = false;
            this.txtEvent2010.Location = new System.Drawing.Point(76, 59);
            this.txtEvent2010.Name = "txtEvent2010";
            this.txtEvent2010.Size = new System.Drawing.Size(391, 21);
            this.txtEvent2010.TabIndex = 5;
            // 
            // lvlEvent2010
            // 
            this.lvlEvent2010.Location = new System.Drawing.Point(5, 62);
            this.lvlEvent2010.Name = "lvlEvent2010";
            this.lvlEvent2010.Size = new System.Drawing.Size(65, 13);
            this.lvlEvent2010.TabIndex = 4;
            this.lvlEvent2010.Text = "Evento 2010:";
            // 
            // txtEvent1070
            // 
            this.txtEvent1070.BackColor = System.Drawing.Color.FromArgb(140, 189, 140);
            this.txtEvent1070.Enabled = false;
            this.txtEvent1070.Location = new System.Drawing.Point(76, 32);
            this.txtEvent1070.Name = "txtEvent1070";
            this.txtEvent1070.Size = new System.Drawing.Size(391, 21);
            this.txtEvent1070.TabIndex = 3;
            // 
            // lblEvent1070
            // 
            this.lblEvent1070.Location = new System.Drawing.Point(5, 35);
            this.lblEvent1070.Name = "lblEvent1070";
            this.lblEvent1070.Size = new System.Drawing.Size(65, 13);
            this.lblEvent1070.TabIndex = 2;
            this.lblEvent1070.Text = "Evento 1070:";
            // 
            // txtEvent1000
            // 
            this.txtEvent1000.BackColor = System.Drawing.Color.FromArgb(140, 189, 140);
            this.txtEvent1000.Enabled = false;
            this.txtEvent1000.Location = new System.Drawing.Point(76, 5);
            this.txtEvent1000.Name = "txtEvent1000";
            this.txtEvent1000.Size = new System.Drawing.Size(391, 21);
            this.txtEvent1000.TabIndex = 1;
            // 
            // lblEvent1000
            // 
            this.lblEvent1000.Location = new System.Drawing.Point(5, 8);
            this.lblEvent1000.Name = "lblEvent1000";
            this.lblEvent1000.Size = new System.Drawing.Size(65, 13);
            this.lblEvent1000.TabIndex = 0;
            this.lblEvent1000.Text = "Evento 1000:";
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.CausesValidation = false;
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(409, 384);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 17;
            this.btnCancel.Text = "Cancelar";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnSave
            // 
            this.btnSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSave.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnSave.Location = new System.Drawing.Point(328, 384);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(75, 23);
            this.btnSave.TabIndex = 16;
            this.btnSave.Text = "Salvar";
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // lblValidateError
            // 
            this.lblValidateError.Appearance.ForeColor = System.Drawing.Color.Red;
            this.lblValidateError.Appearance.Options.UseForeColor = true;
            this.lblValidateError.Location = new System.Drawing.Point(12, 389);
            this.lblValidateError.Name = "lblValidateError";
            this.lblValidateError.Size = new System.Drawing.Size(175, 13);
            this.lblValidateError.TabIndex = 18;
            this.lblValidateError.Text = "* Todos os campos são obrigatórios.";
            this.lblValidateError.Visible = false;
            // 
            // frmConfigMicroFlowConfigurations
            // 
            this.AcceptButton = this.btnSave;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(496, 419);
            this.Controls.Add(this.lblValidateError);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.panelControl1);
            this.Controls.Add(this.rdGrpNamePattern);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "frmConfigMicroFlowConfigurations";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Configurar Nomenclatura dos Eventos";
            ((System.ComponentModel.ISupportInitialize)(this.rdGrpNamePattern.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).EndInit();
            this.panelControl1.ResumeLayout(false);
            this.panelControl1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private DevExpress.XtraEditors.RadioGroup rdGrpNamePattern;
        private DevExpress.XtraEditors.PanelControl panelControl1;
        private System.Windows.Forms.TextBox txtEvent9000;
        private DevExpress.XtraEditors.LabelControl lblEvent9000;
        private System.Windows.Forms.TextBox txtEvent3010;
        private DevExpress.XtraEditors.LabelControl lblEvent3010;
        private System.Windows.Forms.TextBox txtEvent2099;
        private DevExpress.XtraEditors.LabelControl lblEvent2099;
        private System.Windows.Forms.TextBox txtEvent2098;
        private DevExpress.XtraEditors.LabelControl lvlEvent2098;
        private System.Windows.Forms.TextBox txtEvent2060;
        private DevExpress.XtraEditors.LabelControl lvlEvent2060;
        private System.Windows.Forms.TextBox txtEvent2050;
        private DevExpress.XtraEditors.LabelControl lvlEvent2050;
        private System.Windows.Forms.TextBox txtEvent2040;
        private DevExpress.XtraEditors.LabelControl lvlEvent2040;
        private System.Windows.Forms.TextBox txtEvent2030;
        private DevExpress.XtraEditors.LabelControl lvlEvent2030;
        private System.Windows.Forms.TextBox txtEvent2020;
        private DevExpress.XtraEditors.LabelControl lvlEvent2020;
        private System.Windows.Forms.TextBox txtEvent2010;
        private DevExpress.XtraEditors.LabelControl lvlEvent2010;
        private System.Windows.Forms.TextBox txtEvent1070;
        private DevExpress.XtraEditors.LabelControl lblEvent1070;
        private System.Windows.Forms.TextBox txtEvent1000;
        private DevExpress.XtraEditors.LabelControl lblEvent1000;
        private DevExpress.XtraEditors.SimpleButton btnCancel;
        private DevExpress.XtraEditors.SimpleButton btnSave;
        private DevExpress.XtraEditors.LabelControl lblValidateError;
    }
}
