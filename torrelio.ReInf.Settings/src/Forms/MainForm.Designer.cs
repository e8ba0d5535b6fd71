namespace torrelio.ReInf.Settings.Forms
{
    partial class MainForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.ribbon = new DevExpress.XtraBars.Ribbon.RibbonControl();
            this.btnAdicionar = new DevExpress.XtraBars.BarButtonItem();
            this.btnRemover = new DevExpress.XtraBars.BarButtonItem();
            this.btnSaveConfig = new DevExpress.XtraBars.BarButtonItem();
            this.btnAddUser = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem2 = new DevExpress.XtraBars.BarButtonItem();
            this.btnSaveUser = new DevExpress.XtraBars.BarButtonItem();
            this.barStaticTextStatus = new DevExpress.XtraBars.BarStaticItem();
            this.statusBar = new DevExpress.XtraBars.BarHeaderItem();
            this.btnConfig = new DevExpress.XtraBars.BarButtonItem();
            this.ribbonPageOwners = new DevExpress.XtraBars.Ribbon.RibbonPage();
            this.ribbonPageGroup1 = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.ribbonPageUsers = new DevExpress.XtraBars.Ribbon.RibbonPage();
            this.Cadastro = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.ribbonPageGroup2 = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.ribbonStatusBar = new DevExpress.XtraBars.Ribbon.RibbonStatusBar();
            this.pnlProperties = new DevExpress.XtraEditors.PanelControl();
            this.behaviorManager1 = new DevExpress.Utils.Behaviors.BehaviorManager(this.components);
            this.lblStatus = new System.Windows.Forms.Label();
            this.lblStatusProcess = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.ribbon)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pnlProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.behaviorManager1)).BeginInit();
            this.SuspendLayout();
            // 
            // ribbon
            // 
            this.ribbon.AutoHideEmptyItems = true;
            // 
            // 
            // 
            this.ribbon.ExpandCollapseItem.Id = 0;
            this.ribbon.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.ribbon.ExpandCollapseItem,
            this.btnAdicionar,
            this.btnRemover,
            this.btnSaveConfig,
            this.btnAddUser,
            this.barButtonItem2,
            this.btnSaveUser,
            this.barStaticTextStatus,
            this.statusBar,
            this.btnConfig});
            this.ribbon.Location = new System.Drawing.Point(0, 0);
            this.ribbon.MaxItemId = 142;
            this.ribbon.Name = "ribbon";
            this.ribbon.Pages.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPage[] {
            this.ribbonPageOwners,
            this.ribbonPageUsers});
            this.ribbon.ShowApplicationButton = DevExpress.Utils.DefaultBoolean.True;
            this.ribbon.ShowExpandCollapseButton = DevExpress.Utils.DefaultBoolean.True;
            this.ribbon.Size = new System.Drawing.Size(1221, 162);
            this.ribbon.StatusBar = this.ribbonStatusBar;
            this.ribbon.ToolbarLocation = DevExpress.XtraBars.Ribbon.RibbonQuickAccessToolbarLocation.Hidden;
            this.ribbon.TransparentEditorsMode = DevExpress.Utils.DefaultBoolean.False;
            this.ribbon.SelectedPageChanged += new System.EventHandler(this.ribbon_SelectedPageChanged);
            // 
            // btnAdicionar
            // 
            this.btnAdicionar.Caption = "Adicionar";
            this.btnAdicionar.Id = 1;
            this.btnAdicionar.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("btnAdicionar.ImageOptions.SvgImage")));
            this.btnAdicionar.Name = "btnAdicionar";
            this.btnAdicionar.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnAdicionar_ItemClick_1);
            // 
            // btnRemover
            // 
            this.btnRemover.Caption = "Remover";
            this.btnRemover.Id = 2;
            this.btnRemover.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("btnRemover.ImageOptions.SvgImage")));
            this.btnRemover.Name = "btnRemover";
            this.btnRemover.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnRemover_ItemClick);
            // 
            // btnSaveConfig
            // 
            this.btnSaveConfig.Caption = "Salvar";
            this.btnSaveConfig.Id = 9;
            this.btnSaveConfig.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("btnSaveConfig.ImageOptions.SvgImage")));
            this.btnSaveConfig.Name = "btnSaveConfig";
            this.btnSaveConfig.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnSalvar_ItemClick);
            // 
            // btnAddUser
            // 
            this.btnAddUser.Caption = "Adicionar";
            this.btnAddUser.Id = 136;
            this.btnAddUser.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("btnAddUser.ImageOptions.SvgImage")));
            this.btnAddUser.Name = "btnAddUser";
            this.btnAddUser.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnAddUser_ItemClick);
            // 
            // barButtonItem2
            // 
            this.barButtonItem2.Caption = "barButtonItem2";
            this.barButtonItem2.Id = 137;
            this.barButtonItem2.Name = "barButtonItem2";
            // 
            // btnSaveUser
            // 
            this.btnSaveUser.Caption = "Salvar";
            this.btnSaveUser.Enabled = false;
            this.btnSaveUser.Id = 138;
            this.btnSaveUser.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("btnSaveUser.ImageOptions.SvgImage")));
            this.btnSaveUser.Name = "btnSaveUser";
            this.btnSaveUser.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnSaveUser_ItemClick);
            // 
            // barStaticTextStatus
            // 
            this.barStaticTextStatus.Caption = "Salvo";
            this.barStaticTextStatus.Id = 139;
            this.barStaticTextStatus.Name = "barStaticTextStatus";
            // 
            // statusBar
            // 
            this.statusBar.Caption = "barHeaderItem1";
            this.statusBar.Id = 140;
            this.statusBar.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("statusBar.ImageOptions.SvgImage")));
            this.statusBar.Name = "statusBar";
            // 
            // btnConfig
            // 
            this.btnConfig.Caption = "Configurações";
            this.btnConfig.Id = 141;
            this.btnConfig.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("btnConfig.ImageOptions.Image")));
            this.btnConfig.ImageOptions.LargeImage = ((System.Drawing.Image)(resources.GetObject("btnConfig.ImageOptions.LargeImage")));
            this.btnConfig.Name = "btnConfig";
            this.btnConfig.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnConfig_ItemClick);
            // 
            // ribbonPageOwners
            // 
            this.ribbonPageOwners.Groups.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPageGroup[] {
            this.ribbonPageGroup1});
            this.ribbonPageOwners.Image = ((System.Drawing.Image)(resources.GetObject("ribbonPageOwners.Image")));
            this.ribbonPageOwners.Name = "ribbonPageOwners";
            this.ribbonPageOwners.Text = "Owners";
            // 
            // ribbonPageGroup1
            // 
            this.ribbonPageGroup1.ItemLinks.Add(this.btnAdicionar);
            this.ribbonPageGroup1.ItemLinks.Add(this.btnRemover);
            this.ribbonPageGroup1.ItemLinks.Add(this.btnSaveConfig);
            this.ribbonPageGroup1.Name = "ribbonPageGroup1";
            this.ribbonPageGroup1.Text = "Cadastro";
            // 
            // ribbonPageUsers
            // 
            this.ribbonPageUsers.Groups.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPageGroup[] {
            this.Cadastro,
            this.ribbonPageGroup2});
            this.ribbonPageUsers.Image = ((System.Drawing.Image)(resources.GetObject("ribbonPageUsers.Image")));
            this.ribbonPageUsers.Name = "ribbonPageUsers";
            this.ribbonPageUsers.Text = "Users";
            // 
            // Cadastro
            // 
            this.Cadastro.ItemLinks.Add(this.btnAddUser);
            this.Cadastro.ItemLinks.Add(this.btnSaveUser);
            this.Cadastro.Name = "Cadastro";
            this.Cadastro.Text = "Cadastro";
            // 
            // ribbonPageGroup2
            // 
            this.ribbonPageGroup2.ItemLinks.Add(this.btnConfig);
            this.ribbonPageGroup2.Name = "ribbonPageGroup2";
            this.ribbonPageGroup2.Text = "configurações da API";
            // 
            // ribbonStatusBar
            // 
            this.ribbonStatusBar.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.ribbonStatusBar.Dock = System.Windows.Forms.DockStyle.None;
            this.ribbonStatusBar.Location = new System.Drawing.Point(0, 740);
            this.ribbonStatusBar.Name = "ribbonStatusBar";
            this.ribbonStatusBar.Ribbon = this.ribbon;
            this.ribbonStatusBar.Size = new System.Drawing.Size(1218, 31);
            // 
            // pnlProperties
            // 
            this.pnlProperties.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.pnlProperties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.pnlProperties.Location = new System.Drawing.Point(2, 164);
            this.pnlProperties.Name = "pnlProperties";
            this.pnlProperties.Size = new System.Drawing.Size(1216, 574);
            this.pnlProperties.TabIndex = 3;
            // 
            // lblStatus
            // 
            this.lblStatus.AutoSize = true;
            this.lblStatus.Location = new System.Drawing.Point(51, 877);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new System.Drawing.Size(35, 13);
            this.lblStatus.TabIndex = 6;
            this.lblStatus.Text = "label1";
            // 
            // lblStatusProcess
            // 
            this.lblStatusProcess.AutoSize = true;
            this.lblStatusProcess.BackColor = System.Drawing.Color.LightGray;
            this.lblStatusProcess.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblStatusProcess.Location = new System.Drawing.Point(35, 748);
            this.lblStatusProcess.Name = "lblStatusProcess";
            this.lblStatusProcess.Size = new System.Drawing.Size(0, 14);
            this.lblStatusProcess.TabIndex = 58;
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1221, 772);
            this.Controls.Add(this.lblStatusProcess);
            this.Controls.Add(this.lblStatus);
            this.Controls.Add(this.pnlProperties);
            this.Controls.Add(this.ribbonStatusBar);
            this.Controls.Add(this.ribbon);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "MainForm";
            this.Ribbon = this.ribbon;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.StatusBar = this.ribbonStatusBar;
            this.Text = "TORRELIO Reinf Core Settings";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
            this.Shown += new System.EventHandler(this.MainForm_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.ribbon)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pnlProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.behaviorManager1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private DevExpress.XtraBars.Ribbon.RibbonControl ribbon;
        private DevExpress.XtraBars.Ribbon.RibbonPage ribbonPageOwners;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroup1;
        private DevExpress.XtraBars.Ribbon.RibbonStatusBar ribbonStatusBar;
        private DevExpress.XtraBars.BarButtonItem btnAdicionar;
        private DevExpress.XtraBars.BarButtonItem btnRemover;
        private DevExpress.XtraBars.BarButtonItem barButtonItem3;
        private DevExpress.XtraBars.BarButtonItem barButtonItem4;
        private DevExpress.XtraBars.BarButtonItem barButtonItem5;
        private DevExpress.XtraBars.BarButtonItem barButtonItem6;
        private DevExpress.XtraBars.BarButtonItem barButtonItem7;
        private DevExpress.XtraEditors.PanelControl pnlProperties;
        private DevExpress.Utils.Behaviors.BehaviorManager behaviorManager1;
        private DevExpress.XtraBars.Ribbon.RibbonPage ribbonPageUsers;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup Cadastro;
        private DevExpress.XtraBars.BarButtonItem btnAddUser;
        private DevExpress.XtraBars.BarButtonItem barButtonItem2;
        private DevExpress.XtraBars.BarStaticItem barStaticTextStatus;
        private System.Windows.Forms.Label lblStatus;
        private DevExpress.XtraBars.BarHeaderItem statusBar;
        private System.Windows.Forms.Label lblStatusProcess;
        public DevExpress.XtraBars.BarButtonItem btnSaveUser;
        public DevExpress.XtraBars.BarButtonItem btnSaveConfig;
        private DevExpress.XtraBars.BarButtonItem btnConfig;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroup2;
    }
}
