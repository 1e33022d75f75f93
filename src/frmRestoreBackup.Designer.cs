namespace DBRestore
{
    partial class frmRestoreBackup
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmRestoreBackup));
            this.btnRestore = new DevExpress.XtraEditors.SimpleButton();
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            this.btnBack = new DevExpress.XtraEditors.SimpleButton();
            this.btnNext = new DevExpress.XtraEditors.SimpleButton();
            this.pnlBackup = new System.Windows.Forms.Panel();
            this.group2 = new DevExpress.XtraEditors.GroupControl();
            this.btnOpenBackupFolder = new DevExpress.XtraEditors.SimpleButton();
            this.btnOpenExtractFolder = new DevExpress.XtraEditors.SimpleButton();
            this.txtExtractPath = new DevExpress.XtraEditors.TextEdit();
            this.label1 = new System.Windows.Forms.Label();
            this.btnRefreshBackupInfo = new DevExpress.XtraEditors.SimpleButton();
            this.txtBackupFolder = new DevExpress.XtraEditors.TextEdit();
            this.xtraTabControl1 = new DevExpress.XtraTab.XtraTabControl();
            this.xtraTabPage1 = new DevExpress.XtraTab.XtraTabPage();
            this.lblWarning = new DevExpress.XtraEditors.LabelControl();
            this.txtBackupInfoBackupDateTime = new DevExpress.XtraEditors.LabelControl();
            this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
            this.txtBackupInfoLastDXReceiveIDWeb = new DevExpress.XtraEditors.TextEdit();
            this.labelControl17 = new DevExpress.XtraEditors.LabelControl();
            this.txtBackupInfoLastDXSendIDWeb = new DevExpress.XtraEditors.TextEdit();
            this.labelControl18 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl13 = new DevExpress.XtraEditors.LabelControl();
            this.txtBackupInfoStoreName = new DevExpress.XtraEditors.TextEdit();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.txtBackupInfoLastDXReceiveIDLocal = new DevExpress.XtraEditors.TextEdit();
            this.labelControl11 = new DevExpress.XtraEditors.LabelControl();
            this.txtBackupInfoCUID = new DevExpress.XtraEditors.TextEdit();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.txtBackupInfoCP = new DevExpress.XtraEditors.TextEdit();
            this.txtBackupInfoLastDXSendIDLocal = new DevExpress.XtraEditors.TextEdit();
            this.labelControl10 = new DevExpress.XtraEditors.LabelControl();
            this.txtBackupInfoDBVersion = new DevExpress.XtraEditors.TextEdit();
            this.labelControl8 = new DevExpress.XtraEditors.LabelControl();
            this.xtraTabPage2 = new DevExpress.XtraTab.XtraTabPage();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.gridFullBackupSet = new DevExpress.XtraGrid.GridControl();
            this.gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gridFullBackupFiles = new DevExpress.XtraGrid.GridControl();
            this.gridView2 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.xtraTabPage3 = new DevExpress.XtraTab.XtraTabPage();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.gridDiffBackupSet = new DevExpress.XtraGrid.GridControl();
            this.gridView3 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gridDiffBackupFiles = new DevExpress.XtraGrid.GridControl();
            this.gridView4 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.labelControl9 = new DevExpress.XtraEditors.LabelControl();
            this.lblBackupFile = new System.Windows.Forms.Label();
            this.group3 = new DevExpress.XtraEditors.GroupControl();
            this.btnDropDatabase = new DevExpress.XtraEditors.SimpleButton();
            this.btnOpenDataFolder = new DevExpress.XtraEditors.SimpleButton();
            this.txtRestoreDataPath = new DevExpress.XtraEditors.TextEdit();
            this.txtRestoreLDFName = new DevExpress.XtraEditors.TextEdit();
            this.labelControl16 = new DevExpress.XtraEditors.LabelControl();
            this.txtRestoreToDatabase = new DevExpress.XtraEditors.TextEdit();
            this.labelControl4 = new DevExpress.XtraEditors.LabelControl();
            this.txtRestoreMDFName = new DevExpress.XtraEditors.TextEdit();
            this.labelControl15 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl14 = new DevExpress.XtraEditors.LabelControl();
            this.pnlDBConnections = new System.Windows.Forms.Panel();
            this.lblWrongStartupFolder = new DevExpress.XtraEditors.LabelControl();
            this.group1 = new DevExpress.XtraEditors.GroupControl();
            this.labelControl25 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl5 = new DevExpress.XtraEditors.LabelControl();
            this.lblValidatingWeb = new DevExpress.XtraEditors.LabelControl();
            this.lblValidatingLocal = new DevExpress.XtraEditors.LabelControl();
            this.txtWebDBDatabase = new DevExpress.XtraEditors.TextEdit();
            this.labelControl24 = new DevExpress.XtraEditors.LabelControl();
            this.btnWebDBTest = new DevExpress.XtraEditors.SimpleButton();
            this.labelControl6 = new DevExpress.XtraEditors.LabelControl();
            this.txtWebDBPassword = new DevExpress.XtraEditors.TextEdit();
            this.labelControl7 = new DevExpress.XtraEditors.LabelControl();
            this.txtWebDBUserName = new DevExpress.XtraEditors.TextEdit();
            this.labelControl12 = new DevExpress.XtraEditors.LabelControl();
            this.txtWebDBHost = new DevExpress.XtraEditors.TextEdit();
            this.labelControl19 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl20 = new DevExpress.XtraEditors.LabelControl();
            this.btnLocalDBTest = new DevExpress.XtraEditors.SimpleButton();
            this.txtLocalDBPassword = new DevExpress.XtraEditors.TextEdit();
            this.labelControl21 = new DevExpress.XtraEditors.LabelControl();
            this.txtLocalDBUserName = new DevExpress.XtraEditors.TextEdit();
            this.labelControl22 = new DevExpress.XtraEditors.LabelControl();
            this.txtLocalDBHost = new DevExpress.XtraEditors.TextEdit();
            this.labelControl23 = new DevExpress.XtraEditors.LabelControl();
            this.splashScreenManager1 = new DevExpress.XtraSplashScreen.SplashScreenManager(this, typeof(global::DBRestore.WaitForm1), true, true);
            this.lblRestoringPercent = new DevExpress.XtraEditors.LabelControl();
            this.lblRestoringText = new DevExpress.XtraEditors.LabelControl();
            this.pnlBackup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.group2)).BeginInit();
            this.group2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtExtractPath.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtBackupFolder.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.xtraTabControl1)).BeginInit();
            this.xtraTabControl1.SuspendLayout();
            this.xtraTabPage1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtBackupInfoLastDXReceiveIDWeb.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtBackupInfoLastDXSendIDWeb.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtBackupInfoStoreName.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtBackupInfoLastDXReceiveIDLocal.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtBackupInfoCUID.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtBackupInfoCP.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtBackupInfoLastDXSendIDLocal.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtBackupInfoDBVersion.Properties)).BeginInit();
            this.xtraTabPage2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridFullBackupSet)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridFullBackupFiles)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView2)).BeginInit();
            this.xtraTabPage3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridDiffBackupSet)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridDiffBackupFiles)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.group3)).BeginInit();
            this.group3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtRestoreDataPath.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtRestoreLDFName.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtRestoreToDatabase.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtRestoreMDFName.Properties)).BeginInit();
            this.pnlDBConnections.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.group1)).BeginInit();
            this.group1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtWebDBDatabase.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtWebDBPassword.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtWebDBUserName.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtWebDBHost.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtLocalDBPassword.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtLocalDBUserName.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtLocalDBHost.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // btnRestore
            // 
            this.btnRestore.Location = new System.Drawing.Point(404, 512);
            this.btnRestore.Name = "btnRestore";
            this.btnRestore.Size = new System.Drawing.Size(100, 32);
            this.btnRestore.TabIndex = 4;
            this.btnRestore.Text = "Restore";
            this.btnRestore.Click += new System.EventHandler(this.btnRestore_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(510, 512);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(100, 32);
            this.btnCancel.TabIndex = 5;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnBack
            // 
            this.btnBack.Location = new System.Drawing.Point(12, 512);
            this.btnBack.Name = "btnBack";
            this.btnBack.Size = new System.Drawing.Size(100, 32);
            this.btnBack.TabIndex = 1;
            this.btnBack.Text = "Back";
            this.btnBack.Click += new System.EventHandler(this.btnBack_Click);
            // 
            // btnNext
            // 
            this.btnNext.Location = new System.Drawing.Point(118, 512);
            this.btnNext.Name = "btnNext";
            this.btnNext.Size = new System.Drawing.Size(100, 32);
            this.btnNext.TabIndex = 2;
            this.btnNext.Text = "Next";
            this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
            // 
            // pnlBackup
            // 
            this.pnlBackup.Controls.Add(this.group2);
            this.pnlBackup.Controls.Add(this.group3);
            this.pnlBackup.Location = new System.Drawing.Point(12, 12);
            this.pnlBackup.Name = "pnlBackup";
            this.pnlBackup.Size = new System.Drawing.Size(600, 486);
            this.pnlBackup.TabIndex = 3;
            // 
            // group2
            // 
            this.group2.Controls.Add(this.btnOpenBackupFolder);
            this.group2.Controls.Add(this.btnOpenExtractFolder);
            this.group2.Controls.Add(this.txtExtractPath);
            this.group2.Controls.Add(this.label1);
            this.group2.Controls.Add(this.btnRefreshBackupInfo);
            this.group2.Controls.Add(this.txtBackupFolder);
            this.group2.Controls.Add(this.xtraTabControl1);
            this.group2.Controls.Add(this.labelControl9);
            this.group2.Controls.Add(this.lblBackupFile);
            this.group2.Location = new System.Drawing.Point(3, 3);
            this.group2.Name = "group2";
            this.group2.Size = new System.Drawing.Size(594, 349);
            this.group2.TabIndex = 0;
            this.group2.Text = "Select Backup Location";
            // 
            // btnOpenBackupFolder
            // 
            this.btnOpenBackupFolder.Location = new System.Drawing.Point(489, 30);
            this.btnOpenBackupFolder.Name = "btnOpenBackupFolder";
            this.btnOpenBackupFolder.Size = new System.Drawing.Size(54, 23);
            this.btnOpenBackupFolder.TabIndex = 39;
            this.btnOpenBackupFolder.Text = "Locate...";
            this.btnOpenBackupFolder.Click += new System.EventHandler(this.btnOpenBackupFolder_Click);
            // 
            // btnOpenExtractFolder
            // 
            this.btnOpenExtractFolder.Location = new System.Drawing.Point(529, 57);
            this.btnOpenExtractFolder.Name = "btnOpenExtractFolder";
            this.btnOpenExtractFolder.Size = new System.Drawing.Size(54, 23);
            this.btnOpenExtractFolder.TabIndex = 4;
            this.btnOpenExtractFolder.Text = "Open...";
            this.btnOpenExtractFolder.Click += new System.EventHandler(this.btnOpenExtractFolder_Click);
            // 
            // txtExtractPath
            // 
            this.txtExtractPath.Location = new System.Drawing.Point(122, 60);
            this.txtExtractPath.Name = "txtExtractPath";
            this.txtExtractPath.Properties.ReadOnly = true;
            this.txtExtractPath.Size = new System.Drawing.Size(401, 20);
            this.txtExtractPath.TabIndex = 3;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(8, 63);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(86, 13);
            this.label1.TabIndex = 38;
            this.label1.Text = "Extraction folder:";
            // 
            // btnRefreshBackupInfo
            // 
            this.btnRefreshBackupInfo.Image = global::DBRestore.Properties.Resources.refresh;
            this.btnRefreshBackupInfo.ImageLocation = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            this.btnRefreshBackupInfo.Location = new System.Drawing.Point(549, 30);
            this.btnRefreshBackupInfo.Name = "btnRefreshBackupInfo";
            this.btnRefreshBackupInfo.Size = new System.Drawing.Size(34, 23);
            this.btnRefreshBackupInfo.TabIndex = 2;
            this.btnRefreshBackupInfo.Click += new System.EventHandler(this.btnRefreshBackupInfo_Click);
            // 
            // txtBackupFolder
            // 
            this.txtBackupFolder.Location = new System.Drawing.Point(122, 32);
            this.txtBackupFolder.Name = "txtBackupFolder";
            this.txtBackupFolder.Properties.ReadOnly = true;
            this.txtBackupFolder.Size = new System.Drawing.Size(361, 20);
            this.txtBackupFolder.TabIndex = 0;
            // 
            // xtraTabControl1
            // 
            this.xtraTabControl1.Location = new System.Drawing.Point(11, 95);
            this.xtraTabControl1.Name = "xtraTabControl1";
            this.xtraTabControl1.SelectedTabPage = this.xtraTabPage1;
            this.xtraTabControl1.Size = new System.Drawing.Size(574, 247);
            this.xtraTabControl1.TabIndex = 5;
            this.xtraTabControl1.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.xtraTabPage1,
            this.xtraTabPage2,
            this.xtraTabPage3});
            // 
            // xtraTabPage1
            // 
            this.xtraTabPage1.Controls.Add(this.lblWarning);
            this.xtraTabPage1.Controls.Add(this.txtBackupInfoBackupDateTime);
            this.xtraTabPage1.Controls.Add(this.labelControl3);
            this.xtraTabPage1.Controls.Add(this.txtBackupInfoLastDXReceiveIDWeb);
            this.xtraTabPage1.Controls.Add(this.labelControl17);
            this.xtraTabPage1.Controls.Add(this.txtBackupInfoLastDXSendIDWeb);
            this.xtraTabPage1.Controls.Add(this.labelControl18);
            this.xtraTabPage1.Controls.Add(this.labelControl13);
            this.xtraTabPage1.Controls.Add(this.txtBackupInfoStoreName);
            this.xtraTabPage1.Controls.Add(this.labelControl1);
            this.xtraTabPage1.Controls.Add(this.txtBackupInfoLastDXReceiveIDLocal);
            this.xtraTabPage1.Controls.Add(this.labelControl11);
            this.xtraTabPage1.Controls.Add(this.txtBackupInfoCUID);
            this.xtraTabPage1.Controls.Add(this.labelControl2);
            this.xtraTabPage1.Controls.Add(this.txtBackupInfoCP);
            this.xtraTabPage1.Controls.Add(this.txtBackupInfoLastDXSendIDLocal);
            this.xtraTabPage1.Controls.Add(this.labelControl10);
            this.xtraTabPage1.Controls.Add(this.txtBackupInfoDBVersion);
            this.xtraTabPage1.Controls.Add(this.labelControl8);
            this.xtraTabPage1.Name = "xtraTabPage1";
            this.xtraTabPage1.Size = new System.Drawing.Size(568, 219);
            this.xtraTabPage1.Text = "Backup Snapshot Info";
            // 
            // lblWarning
            // 
            this.lblWarning.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblWarning.Appearance.ForeColor = System.Drawing.Color.Red;
            this.lblWarning.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this.lblWarning.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.lblWarning.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.lblWarning.Location = new System.Drawing.Point(14, 179);
            this.lblWarning.Name = "lblWarning";
            this.lblWarning.Size = new System.Drawing.Size(542, 14);
            this.lblWarning.TabIndex = 62;
            this.lblWarning.Text = "Warning:";
            this.lblWarning.Visible = false;
            // 
            // txtBackupInfoBackupDateTime
            // 
            this.txtBackupInfoBackupDateTime.Appearance.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtBackupInfoBackupDateTime.Location = new System.Drawing.Point(123, 11);
            this.txtBackupInfoBackupDateTime.Name = "txtBackupInfoBackupDateTime";
            this.txtBackupInfoBackupDateTime.Size = new System.Drawing.Size(240, 19);
            this.txtBackupInfoBackupDateTime.TabIndex = 61;
            this.txtBackupInfoBackupDateTime.Text = "December 31, 2013  11.59.59 PM";
            // 
            // labelControl3
            // 
            this.labelControl3.Location = new System.Drawing.Point(14, 16);
            this.labelControl3.Name = "labelControl3";
            this.labelControl3.Size = new System.Drawing.Size(83, 13);
            this.labelControl3.TabIndex = 60;
            this.labelControl3.Text = "Backup taken on:";
            // 
            // txtBackupInfoLastDXReceiveIDWeb
            // 
            this.txtBackupInfoLastDXReceiveIDWeb.Location = new System.Drawing.Point(437, 125);
            this.txtBackupInfoLastDXReceiveIDWeb.Name = "txtBackupInfoLastDXReceiveIDWeb";
            this.txtBackupInfoLastDXReceiveIDWeb.Properties.ReadOnly = true;
            this.txtBackupInfoLastDXReceiveIDWeb.Size = new System.Drawing.Size(119, 20);
            this.txtBackupInfoLastDXReceiveIDWeb.TabIndex = 59;
            // 
            // labelControl17
            // 
            this.labelControl17.Location = new System.Drawing.Point(304, 128);
            this.labelControl17.Name = "labelControl17";
            this.labelControl17.Size = new System.Drawing.Size(125, 13);
            this.labelControl17.TabIndex = 58;
            this.labelControl17.Text = "Last DXReceive ID (Web):";
            // 
            // txtBackupInfoLastDXSendIDWeb
            // 
            this.txtBackupInfoLastDXSendIDWeb.Location = new System.Drawing.Point(437, 99);
            this.txtBackupInfoLastDXSendIDWeb.Name = "txtBackupInfoLastDXSendIDWeb";
            this.txtBackupInfoLastDXSendIDWeb.Properties.ReadOnly = true;
            this.txtBackupInfoLastDXSendIDWeb.Size = new System.Drawing.Size(119, 20);
            this.txtBackupInfoLastDXSendIDWeb.TabIndex = 57;
            // 
            // labelControl18
            // 
            this.labelControl18.Location = new System.Drawing.Point(304, 102);
            this.labelControl18.Name = "labelControl18";
            this.labelControl18.Size = new System.Drawing.Size(111, 13);
            this.labelControl18.TabIndex = 56;
            this.labelControl18.Text = "Last DXSend ID (Web):";
            // 
            // labelControl13
            // 
            this.labelControl13.Location = new System.Drawing.Point(304, 154);
            this.labelControl13.Name = "labelControl13";
            this.labelControl13.Size = new System.Drawing.Size(17, 13);
            this.labelControl13.TabIndex = 55;
            this.labelControl13.Text = "CP:";
            // 
            // txtBackupInfoStoreName
            // 
            this.txtBackupInfoStoreName.Location = new System.Drawing.Point(123, 47);
            this.txtBackupInfoStoreName.Name = "txtBackupInfoStoreName";
            this.txtBackupInfoStoreName.Properties.ReadOnly = true;
            this.txtBackupInfoStoreName.Size = new System.Drawing.Size(433, 20);
            this.txtBackupInfoStoreName.TabIndex = 41;
            // 
            // labelControl1
            // 
            this.labelControl1.Location = new System.Drawing.Point(14, 50);
            this.labelControl1.Name = "labelControl1";
            this.labelControl1.Size = new System.Drawing.Size(59, 13);
            this.labelControl1.TabIndex = 40;
            this.labelControl1.Text = "Store name:";
            // 
            // txtBackupInfoLastDXReceiveIDLocal
            // 
            this.txtBackupInfoLastDXReceiveIDLocal.Location = new System.Drawing.Point(157, 125);
            this.txtBackupInfoLastDXReceiveIDLocal.Name = "txtBackupInfoLastDXReceiveIDLocal";
            this.txtBackupInfoLastDXReceiveIDLocal.Properties.ReadOnly = true;
            this.txtBackupInfoLastDXReceiveIDLocal.Size = new System.Drawing.Size(119, 20);
            this.txtBackupInfoLastDXReceiveIDLocal.TabIndex = 52;
            // 
            // labelControl11
            // 
            this.labelControl11.Location = new System.Drawing.Point(14, 128);
            this.labelControl11.Name = "labelControl11";
            this.labelControl11.Size = new System.Drawing.Size(137, 13);
            this.labelControl11.TabIndex = 51;
            this.labelControl11.Text = "Last DXReceive ID (Backup):";
            // 
            // txtBackupInfoCUID
            // 
            this.txtBackupInfoCUID.Location = new System.Drawing.Point(123, 73);
            this.txtBackupInfoCUID.Name = "txtBackupInfoCUID";
            this.txtBackupInfoCUID.Properties.ReadOnly = true;
            this.txtBackupInfoCUID.Size = new System.Drawing.Size(433, 20);
            this.txtBackupInfoCUID.TabIndex = 43;
            // 
            // labelControl2
            // 
            this.labelControl2.Location = new System.Drawing.Point(14, 76);
            this.labelControl2.Name = "labelControl2";
            this.labelControl2.Size = new System.Drawing.Size(29, 13);
            this.labelControl2.TabIndex = 42;
            this.labelControl2.Text = "CUID:";
            // 
            // txtBackupInfoCP
            // 
            this.txtBackupInfoCP.Location = new System.Drawing.Point(437, 151);
            this.txtBackupInfoCP.Name = "txtBackupInfoCP";
            this.txtBackupInfoCP.Properties.ReadOnly = true;
            this.txtBackupInfoCP.Size = new System.Drawing.Size(119, 20);
            this.txtBackupInfoCP.TabIndex = 48;
            // 
            // txtBackupInfoLastDXSendIDLocal
            // 
            this.txtBackupInfoLastDXSendIDLocal.Location = new System.Drawing.Point(157, 99);
            this.txtBackupInfoLastDXSendIDLocal.Name = "txtBackupInfoLastDXSendIDLocal";
            this.txtBackupInfoLastDXSendIDLocal.Properties.ReadOnly = true;
            this.txtBackupInfoLastDXSendIDLocal.Size = new System.Drawing.Size(119, 20);
            this.txtBackupInfoLastDXSendIDLocal.TabIndex = 50;
            // 
            // labelControl10
            // 
            this.labelControl10.Location = new System.Drawing.Point(14, 102);
            this.labelControl10.Name = "labelControl10";
            this.labelControl10.Size = new System.Drawing.Size(123, 13);
            this.labelControl10.TabIndex = 49;
            this.labelControl10.Text = "Last DXSend ID (Backup):";
            // 
            // txtBackupInfoDBVersion
            // 
            this.txtBackupInfoDBVersion.Location = new System.Drawing.Point(157, 151);
            this.txtBackupInfoDBVersion.Name = "txtBackupInfoDBVersion";
            this.txtBackupInfoDBVersion.Properties.ReadOnly = true;
            this.txtBackupInfoDBVersion.Size = new System.Drawing.Size(119, 20);
            this.txtBackupInfoDBVersion.TabIndex = 47;
            // 
            // labelControl8
            // 
            this.labelControl8.Location = new System.Drawing.Point(14, 154);
            this.labelControl8.Name = "labelControl8";
            this.labelControl8.Size = new System.Drawing.Size(55, 13);
            this.labelControl8.TabIndex = 46;
            this.labelControl8.Text = "DB version:";
            // 
            // xtraTabPage2
            // 
            this.xtraTabPage2.Controls.Add(this.label3);
            this.xtraTabPage2.Controls.Add(this.label2);
            this.xtraTabPage2.Controls.Add(this.gridFullBackupSet);
            this.xtraTabPage2.Controls.Add(this.gridFullBackupFiles);
            this.xtraTabPage2.Name = "xtraTabPage2";
            this.xtraTabPage2.Size = new System.Drawing.Size(568, 219);
            this.xtraTabPage2.Text = "Full Backup Info";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(3, 106);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(221, 13);
            this.label3.TabIndex = 36;
            this.label3.Text = "Full Backup Logical/Physical File Information:";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(3, 9);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(140, 13);
            this.label2.TabIndex = 35;
            this.label2.Text = "Full Backup Set Information:";
            // 
            // gridFullBackupSet
            // 
            this.gridFullBackupSet.Location = new System.Drawing.Point(3, 25);
            this.gridFullBackupSet.MainView = this.gridView1;
            this.gridFullBackupSet.Name = "gridFullBackupSet";
            this.gridFullBackupSet.Size = new System.Drawing.Size(540, 69);
            this.gridFullBackupSet.TabIndex = 2;
            this.gridFullBackupSet.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView1});
            // 
            // gridView1
            // 
            this.gridView1.GridControl = this.gridFullBackupSet;
            this.gridView1.Name = "gridView1";
            this.gridView1.OptionsView.ColumnAutoWidth = false;
            this.gridView1.OptionsView.ShowGroupPanel = false;
            // 
            // gridFullBackupFiles
            // 
            this.gridFullBackupFiles.Location = new System.Drawing.Point(3, 122);
            this.gridFullBackupFiles.MainView = this.gridView2;
            this.gridFullBackupFiles.Name = "gridFullBackupFiles";
            this.gridFullBackupFiles.Size = new System.Drawing.Size(540, 94);
            this.gridFullBackupFiles.TabIndex = 1;
            this.gridFullBackupFiles.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView2});
            // 
            // gridView2
            // 
            this.gridView2.GridControl = this.gridFullBackupFiles;
            this.gridView2.Name = "gridView2";
            this.gridView2.OptionsView.ColumnAutoWidth = false;
            this.gridView2.OptionsView.ShowGroupPanel = false;
            // 
            // xtraTabPage3
            // 
            this.xtraTabPage3.Controls.Add(this.label4);
            this.xtraTabPage3.Controls.Add(this.label5);
            this.xtraTabPage3.Controls.Add(this.gridDiffBackupSet);
            this.xtraTabPage3.Controls.Add(this.gridDiffBackupFiles);
            this.xtraTabPage3.Name = "xtraTabPage3";
            this.xtraTabPage3.Size = new System.Drawing.Size(568, 219);
            this.xtraTabPage3.Text = "Differential Backup Info";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(3, 106);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(255, 13);
            this.label4.TabIndex = 40;
            this.label4.Text = "Differential Backup Logical/Physical File Information:";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(3, 9);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(174, 13);
            this.label5.TabIndex = 39;
            this.label5.Text = "Differential Backup Set Information:";
            // 
            // gridDiffBackupSet
            // 
            this.gridDiffBackupSet.Location = new System.Drawing.Point(3, 25);
            this.gridDiffBackupSet.MainView = this.gridView3;
            this.gridDiffBackupSet.Name = "gridDiffBackupSet";
            this.gridDiffBackupSet.Size = new System.Drawing.Size(540, 69);
            this.gridDiffBackupSet.TabIndex = 38;
            this.gridDiffBackupSet.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView3});
            // 
            // gridView3
            // 
            this.gridView3.GridControl = this.gridDiffBackupSet;
            this.gridView3.Name = "gridView3";
            this.gridView3.OptionsView.ColumnAutoWidth = false;
            this.gridView3.OptionsView.ShowGroupPanel = false;
            // 
            // gridDiffBackupFiles
            // 
            this.gridDiffBackupFiles.Location = new System.Drawing.Point(3, 122);
            this.gridDiffBackupFiles.MainView = this.gridView4;
            this.gridDiffBackupFiles.Name = "gridDiffBackupFiles";
            this.gridDiffBackupFiles.Size = new System.Drawing.Size(540, 94);
            this.gridDiffBackupFiles.TabIndex = 37;
            this.gridDiffBackupFiles.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView4});
            // 
            // gridView4
            // 
            this.gridView4.GridControl = this.gridDiffBackupFiles;
            this.gridView4.Name = "gridView4";
            this.gridView4.OptionsView.ColumnAutoWidth = false;
            this.gridView4.OptionsView.ShowGroupPanel = false;
            // 
            // labelControl9
            // 
            this.labelControl9.Location = new System.Drawing.Point(12, 254);
            this.labelControl9.Name = "labelControl9";
            this.labelControl9.Size = new System.Drawing.Size(17, 13);
            this.labelControl9.TabIndex = 32;
            this.labelControl9.Text = "CP:";
            // 
            // lblBackupFile
            // 
            this.lblBackupFile.AutoSize = true;
            this.lblBackupFile.Location = new System.Drawing.Point(8, 35);
            this.lblBackupFile.Name = "lblBackupFile";
            this.lblBackupFile.Size = new System.Drawing.Size(108, 13);
            this.lblBackupFile.TabIndex = 13;
            this.lblBackupFile.Text = "Select backup folder:";
            // 
            // group3
            // 
            this.group3.Controls.Add(this.btnDropDatabase);
            this.group3.Controls.Add(this.btnOpenDataFolder);
            this.group3.Controls.Add(this.txtRestoreDataPath);
            this.group3.Controls.Add(this.txtRestoreLDFName);
            this.group3.Controls.Add(this.labelControl16);
            this.group3.Controls.Add(this.txtRestoreToDatabase);
            this.group3.Controls.Add(this.labelControl4);
            this.group3.Controls.Add(this.txtRestoreMDFName);
            this.group3.Controls.Add(this.labelControl15);
            this.group3.Controls.Add(this.labelControl14);
            this.group3.Location = new System.Drawing.Point(3, 367);
            this.group3.Name = "group3";
            this.group3.Size = new System.Drawing.Size(594, 116);
            this.group3.TabIndex = 1;
            this.group3.Text = "Restore Path";
            // 
            // btnDropDatabase
            // 
            this.btnDropDatabase.Location = new System.Drawing.Point(449, 29);
            this.btnDropDatabase.Name = "btnDropDatabase";
            this.btnDropDatabase.Size = new System.Drawing.Size(131, 23);
            this.btnDropDatabase.TabIndex = 1;
            this.btnDropDatabase.Text = "Drop Database...";
            this.btnDropDatabase.Click += new System.EventHandler(this.btnDropDatabase_Click);
            // 
            // btnOpenDataFolder
            // 
            this.btnOpenDataFolder.Location = new System.Drawing.Point(526, 55);
            this.btnOpenDataFolder.Name = "btnOpenDataFolder";
            this.btnOpenDataFolder.Size = new System.Drawing.Size(54, 23);
            this.btnOpenDataFolder.TabIndex = 3;
            this.btnOpenDataFolder.Text = "Open...";
            this.btnOpenDataFolder.Click += new System.EventHandler(this.btnOpenDataFolder_Click);
            // 
            // txtRestoreDataPath
            // 
            this.txtRestoreDataPath.Location = new System.Drawing.Point(135, 58);
            this.txtRestoreDataPath.Name = "txtRestoreDataPath";
            this.txtRestoreDataPath.Properties.ReadOnly = true;
            this.txtRestoreDataPath.Size = new System.Drawing.Size(385, 20);
            this.txtRestoreDataPath.TabIndex = 2;
            // 
            // txtRestoreLDFName
            // 
            this.txtRestoreLDFName.Location = new System.Drawing.Point(410, 84);
            this.txtRestoreLDFName.Name = "txtRestoreLDFName";
            this.txtRestoreLDFName.Properties.ReadOnly = true;
            this.txtRestoreLDFName.Size = new System.Drawing.Size(170, 20);
            this.txtRestoreLDFName.TabIndex = 5;
            // 
            // labelControl16
            // 
            this.labelControl16.Location = new System.Drawing.Point(337, 87);
            this.labelControl16.Name = "labelControl16";
            this.labelControl16.Size = new System.Drawing.Size(67, 13);
            this.labelControl16.TabIndex = 60;
            this.labelControl16.Text = "Log file name:";
            // 
            // txtRestoreToDatabase
            // 
            this.txtRestoreToDatabase.EditValue = "";
            this.txtRestoreToDatabase.Location = new System.Drawing.Point(135, 32);
            this.txtRestoreToDatabase.Name = "txtRestoreToDatabase";
            this.txtRestoreToDatabase.Size = new System.Drawing.Size(170, 20);
            this.txtRestoreToDatabase.TabIndex = 0;
            this.txtRestoreToDatabase.Validating += new System.ComponentModel.CancelEventHandler(this.txtRestoreToDatabase_Validating);
            // 
            // labelControl4
            // 
            this.labelControl4.Location = new System.Drawing.Point(12, 35);
            this.labelControl4.Name = "labelControl4";
            this.labelControl4.Size = new System.Drawing.Size(103, 13);
            this.labelControl4.TabIndex = 7;
            this.labelControl4.Text = "Restore to database:";
            // 
            // txtRestoreMDFName
            // 
            this.txtRestoreMDFName.Location = new System.Drawing.Point(135, 84);
            this.txtRestoreMDFName.Name = "txtRestoreMDFName";
            this.txtRestoreMDFName.Properties.ReadOnly = true;
            this.txtRestoreMDFName.Size = new System.Drawing.Size(170, 20);
            this.txtRestoreMDFName.TabIndex = 4;
            // 
            // labelControl15
            // 
            this.labelControl15.Location = new System.Drawing.Point(11, 87);
            this.labelControl15.Name = "labelControl15";
            this.labelControl15.Size = new System.Drawing.Size(73, 13);
            this.labelControl15.TabIndex = 58;
            this.labelControl15.Text = "Data file name:";
            // 
            // labelControl14
            // 
            this.labelControl14.Location = new System.Drawing.Point(11, 61);
            this.labelControl14.Name = "labelControl14";
            this.labelControl14.Size = new System.Drawing.Size(111, 13);
            this.labelControl14.TabIndex = 56;
            this.labelControl14.Text = "Restore data to folder:";
            // 
            // pnlDBConnections
            // 
            this.pnlDBConnections.Controls.Add(this.lblWrongStartupFolder);
            this.pnlDBConnections.Controls.Add(this.group1);
            this.pnlDBConnections.Location = new System.Drawing.Point(12, 12);
            this.pnlDBConnections.Name = "pnlDBConnections";
            this.pnlDBConnections.Size = new System.Drawing.Size(598, 483);
            this.pnlDBConnections.TabIndex = 0;
            // 
            // lblWrongStartupFolder
            // 
            this.lblWrongStartupFolder.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblWrongStartupFolder.Appearance.ForeColor = System.Drawing.Color.Red;
            this.lblWrongStartupFolder.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.lblWrongStartupFolder.Location = new System.Drawing.Point(94, 357);
            this.lblWrongStartupFolder.Name = "lblWrongStartupFolder";
            this.lblWrongStartupFolder.Size = new System.Drawing.Size(432, 88);
            this.lblWrongStartupFolder.TabIndex = 3;
            this.lblWrongStartupFolder.Text = resources.GetString("lblWrongStartupFolder.Text");
            // 
            // group1
            // 
            this.group1.Controls.Add(this.labelControl25);
            this.group1.Controls.Add(this.labelControl5);
            this.group1.Controls.Add(this.lblValidatingWeb);
            this.group1.Controls.Add(this.lblValidatingLocal);
            this.group1.Controls.Add(this.txtWebDBDatabase);
            this.group1.Controls.Add(this.labelControl24);
            this.group1.Controls.Add(this.btnWebDBTest);
            this.group1.Controls.Add(this.labelControl6);
            this.group1.Controls.Add(this.txtWebDBPassword);
            this.group1.Controls.Add(this.labelControl7);
            this.group1.Controls.Add(this.txtWebDBUserName);
            this.group1.Controls.Add(this.labelControl12);
            this.group1.Controls.Add(this.txtWebDBHost);
            this.group1.Controls.Add(this.labelControl19);
            this.group1.Controls.Add(this.labelControl20);
            this.group1.Controls.Add(this.btnLocalDBTest);
            this.group1.Controls.Add(this.txtLocalDBPassword);
            this.group1.Controls.Add(this.labelControl21);
            this.group1.Controls.Add(this.txtLocalDBUserName);
            this.group1.Controls.Add(this.labelControl22);
            this.group1.Controls.Add(this.txtLocalDBHost);
            this.group1.Controls.Add(this.labelControl23);
            this.group1.Location = new System.Drawing.Point(3, 3);
            this.group1.Name = "group1";
            this.group1.Size = new System.Drawing.Size(594, 323);
            this.group1.TabIndex = 0;
            this.group1.Text = "Database Connection";
            // 
            // labelControl25
            // 
            this.labelControl25.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelControl25.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this.labelControl25.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.labelControl25.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.labelControl25.Location = new System.Drawing.Point(11, 286);
            this.labelControl25.Name = "labelControl25";
            this.labelControl25.Size = new System.Drawing.Size(568, 31);
            this.labelControl25.TabIndex = 65;
            this.labelControl25.Text = "IMPORTANT: Data cannot be restored to an existing database. You have to provide " +
    "a new database in the next screen.";
            // 
            // labelControl5
            // 
            this.labelControl5.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this.labelControl5.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.labelControl5.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.labelControl5.Location = new System.Drawing.Point(12, 204);
            this.labelControl5.Name = "labelControl5";
            this.labelControl5.Size = new System.Drawing.Size(573, 68);
            this.labelControl5.TabIndex = 64;
            this.labelControl5.Text = resources.GetString("labelControl5.Text");
            // 
            // lblValidatingWeb
            // 
            this.lblValidatingWeb.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblValidatingWeb.Location = new System.Drawing.Point(456, 166);
            this.lblValidatingWeb.Name = "lblValidatingWeb";
            this.lblValidatingWeb.Size = new System.Drawing.Size(65, 13);
            this.lblValidatingWeb.TabIndex = 30;
            this.lblValidatingWeb.Text = "Validating...";
            this.lblValidatingWeb.Visible = false;
            // 
            // lblValidatingLocal
            // 
            this.lblValidatingLocal.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblValidatingLocal.Location = new System.Drawing.Point(150, 141);
            this.lblValidatingLocal.Name = "lblValidatingLocal";
            this.lblValidatingLocal.Size = new System.Drawing.Size(65, 13);
            this.lblValidatingLocal.TabIndex = 25;
            this.lblValidatingLocal.Text = "Validating...";
            this.lblValidatingLocal.Visible = false;
            // 
            // txtWebDBDatabase
            // 
            this.txtWebDBDatabase.EditValue = "";
            this.txtWebDBDatabase.Location = new System.Drawing.Point(375, 136);
            this.txtWebDBDatabase.Name = "txtWebDBDatabase";
            this.txtWebDBDatabase.Size = new System.Drawing.Size(210, 20);
            this.txtWebDBDatabase.TabIndex = 7;
            // 
            // labelControl24
            // 
            this.labelControl24.Location = new System.Drawing.Point(317, 139);
            this.labelControl24.Name = "labelControl24";
            this.labelControl24.Size = new System.Drawing.Size(50, 13);
            this.labelControl24.TabIndex = 29;
            this.labelControl24.Text = "Database:";
            // 
            // btnWebDBTest
            // 
            this.btnWebDBTest.Location = new System.Drawing.Point(375, 162);
            this.btnWebDBTest.Name = "btnWebDBTest";
            this.btnWebDBTest.Size = new System.Drawing.Size(75, 25);
            this.btnWebDBTest.TabIndex = 8;
            this.btnWebDBTest.Text = "Test";
            this.btnWebDBTest.Click += new System.EventHandler(this.btnWebDBTest_Click);
            // 
            // labelControl6
            // 
            this.labelControl6.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelControl6.Location = new System.Drawing.Point(317, 31);
            this.labelControl6.Name = "labelControl6";
            this.labelControl6.Size = new System.Drawing.Size(129, 13);
            this.labelControl6.TabIndex = 26;
            this.labelControl6.Text = "Web database connection:";
            // 
            // txtWebDBPassword
            // 
            this.txtWebDBPassword.EditValue = "";
            this.txtWebDBPassword.Location = new System.Drawing.Point(375, 110);
            this.txtWebDBPassword.Name = "txtWebDBPassword";
            this.txtWebDBPassword.Properties.PasswordChar = '*';
            this.txtWebDBPassword.Size = new System.Drawing.Size(210, 20);
            this.txtWebDBPassword.TabIndex = 6;
            // 
            // labelControl7
            // 
            this.labelControl7.Location = new System.Drawing.Point(317, 113);
            this.labelControl7.Name = "labelControl7";
            this.labelControl7.Size = new System.Drawing.Size(50, 13);
            this.labelControl7.TabIndex = 25;
            this.labelControl7.Text = "Password:";
            // 
            // txtWebDBUserName
            // 
            this.txtWebDBUserName.EditValue = "";
            this.txtWebDBUserName.Location = new System.Drawing.Point(375, 84);
            this.txtWebDBUserName.Name = "txtWebDBUserName";
            this.txtWebDBUserName.Size = new System.Drawing.Size(210, 20);
            this.txtWebDBUserName.TabIndex = 5;
            // 
            // labelControl12
            // 
            this.labelControl12.Location = new System.Drawing.Point(317, 87);
            this.labelControl12.Name = "labelControl12";
            this.labelControl12.Size = new System.Drawing.Size(52, 13);
            this.labelControl12.TabIndex = 24;
            this.labelControl12.Text = "Username:";
            // 
            // txtWebDBHost
            // 
            this.txtWebDBHost.EditValue = "";
            this.txtWebDBHost.Location = new System.Drawing.Point(375, 58);
            this.txtWebDBHost.Name = "txtWebDBHost";
            this.txtWebDBHost.Size = new System.Drawing.Size(210, 20);
            this.txtWebDBHost.TabIndex = 4;
            // 
            // labelControl19
            // 
            this.labelControl19.Location = new System.Drawing.Point(317, 61);
            this.labelControl19.Name = "labelControl19";
            this.labelControl19.Size = new System.Drawing.Size(26, 13);
            this.labelControl19.TabIndex = 23;
            this.labelControl19.Text = "Host:";
            // 
            // labelControl20
            // 
            this.labelControl20.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelControl20.Location = new System.Drawing.Point(11, 31);
            this.labelControl20.Name = "labelControl20";
            this.labelControl20.Size = new System.Drawing.Size(131, 13);
            this.labelControl20.TabIndex = 19;
            this.labelControl20.Text = "Local database connection:";
            // 
            // btnLocalDBTest
            // 
            this.btnLocalDBTest.Location = new System.Drawing.Point(69, 136);
            this.btnLocalDBTest.Name = "btnLocalDBTest";
            this.btnLocalDBTest.Size = new System.Drawing.Size(75, 25);
            this.btnLocalDBTest.TabIndex = 3;
            this.btnLocalDBTest.Text = "Test";
            this.btnLocalDBTest.Click += new System.EventHandler(this.btnLocalDBTest_Click);
            // 
            // txtLocalDBPassword
            // 
            this.txtLocalDBPassword.EditValue = "";
            this.txtLocalDBPassword.Location = new System.Drawing.Point(69, 110);
            this.txtLocalDBPassword.Name = "txtLocalDBPassword";
            this.txtLocalDBPassword.Properties.PasswordChar = '*';
            this.txtLocalDBPassword.Size = new System.Drawing.Size(210, 20);
            this.txtLocalDBPassword.TabIndex = 2;
            // 
            // labelControl21
            // 
            this.labelControl21.Location = new System.Drawing.Point(11, 113);
            this.labelControl21.Name = "labelControl21";
            this.labelControl21.Size = new System.Drawing.Size(50, 13);
            this.labelControl21.TabIndex = 12;
            this.labelControl21.Text = "Password:";
            // 
            // txtLocalDBUserName
            // 
            this.txtLocalDBUserName.EditValue = "";
            this.txtLocalDBUserName.Location = new System.Drawing.Point(69, 84);
            this.txtLocalDBUserName.Name = "txtLocalDBUserName";
            this.txtLocalDBUserName.Size = new System.Drawing.Size(210, 20);
            this.txtLocalDBUserName.TabIndex = 1;
            // 
            // labelControl22
            // 
            this.labelControl22.Location = new System.Drawing.Point(11, 87);
            this.labelControl22.Name = "labelControl22";
            this.labelControl22.Size = new System.Drawing.Size(52, 13);
            this.labelControl22.TabIndex = 10;
            this.labelControl22.Text = "Username:";
            // 
            // txtLocalDBHost
            // 
            this.txtLocalDBHost.EditValue = "";
            this.txtLocalDBHost.Location = new System.Drawing.Point(69, 58);
            this.txtLocalDBHost.Name = "txtLocalDBHost";
            this.txtLocalDBHost.Size = new System.Drawing.Size(210, 20);
            this.txtLocalDBHost.TabIndex = 0;
            // 
            // labelControl23
            // 
            this.labelControl23.Location = new System.Drawing.Point(11, 61);
            this.labelControl23.Name = "labelControl23";
            this.labelControl23.Size = new System.Drawing.Size(26, 13);
            this.labelControl23.TabIndex = 7;
            this.labelControl23.Text = "Host:";
            // 
            // lblRestoringPercent
            // 
            this.lblRestoringPercent.Appearance.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblRestoringPercent.Location = new System.Drawing.Point(348, 517);
            this.lblRestoringPercent.Name = "lblRestoringPercent";
            this.lblRestoringPercent.Size = new System.Drawing.Size(43, 19);
            this.lblRestoringPercent.TabIndex = 62;
            this.lblRestoringPercent.Text = "100%";
            this.lblRestoringPercent.Visible = false;
            // 
            // lblRestoringText
            // 
            this.lblRestoringText.Location = new System.Drawing.Point(231, 521);
            this.lblRestoringText.Name = "lblRestoringText";
            this.lblRestoringText.Size = new System.Drawing.Size(113, 13);
            this.lblRestoringText.TabIndex = 63;
            this.lblRestoringText.Text = "Restoring DIFF backup:";
            this.lblRestoringText.Visible = false;
            // 
            // lblWarning
            // 
            this.lblWarning.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblWarning.Appearance.ForeColor = System.Drawing.Color.Red;
            this.lblWarning.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this.lblWarning.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.lblWarning.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.lblWarning.Location = new System.Drawing.Point(14, 187);
            this.lblWarning.Name = "lblWarning";
            this.lblWarning.Size = new System.Drawing.Size(542, 25);
            this.lblWarning.TabIndex = 62;
            this.lblWarning.Text = "Warning:";
            this.lblWarning.Visible = false;
            // 
            // frmRestoreBackup
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(622, 557);
            this.Controls.Add(this.lblRestoringText);
            this.Controls.Add(this.lblRestoringPercent);
            this.Controls.Add(this.btnBack);
            this.Controls.Add(this.btnNext);
            this.Controls.Add(this.btnRestore);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.pnlBackup);
            this.Controls.Add(this.pnlDBConnections);
            this.MaximizeBox = false;
            this.Name = "frmRestoreBackup";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Database Restore";
            this.Load += new System.EventHandler(this.frmRestoreBackup_Load);
            this.pnlBackup.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.group2)).EndInit();
            this.group2.ResumeLayout(false);
            this.group2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtExtractPath.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtBackupFolder.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.xtraTabControl1)).EndInit();
            this.xtraTabControl1.ResumeLayout(false);
            this.xtraTabPage1.ResumeLayout(false);
            this.xtraTabPage1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtBackupInfoLastDXReceiveIDWeb.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtBackupInfoLastDXSendIDWeb.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtBackupInfoStoreName.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtBackupInfoLastDXReceiveIDLocal.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtBackupInfoCUID.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtBackupInfoCP.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtBackupInfoLastDXSendIDLocal.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtBackupInfoDBVersion.Properties)).EndInit();
            this.xtraTabPage2.ResumeLayout(false);
            this.xtraTabPage2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridFullBackupSet)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridFullBackupFiles)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView2)).EndInit();
            this.xtraTabPage3.ResumeLayout(false);
            this.xtraTabPage3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridDiffBackupSet)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridDiffBackupFiles)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.group3)).EndInit();
            this.group3.ResumeLayout(false);
            this.group3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtRestoreDataPath.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtRestoreLDFName.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtRestoreToDatabase.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtRestoreMDFName.Properties)).EndInit();
            this.pnlDBConnections.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.group1)).EndInit();
            this.group1.ResumeLayout(false);
            this.group1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtWebDBDatabase.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtWebDBPassword.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtWebDBUserName.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtWebDBHost.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtLocalDBPassword.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtLocalDBUserName.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtLocalDBHost.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private DevExpress.XtraEditors.SimpleButton btnRestore;
        private DevExpress.XtraEditors.SimpleButton btnCancel;
        private DevExpress.XtraEditors.SimpleButton btnBack;
        private DevExpress.XtraEditors.SimpleButton btnNext;
        private System.Windows.Forms.Panel pnlBackup;
        private System.Windows.Forms.Panel pnlDBConnections;
        private DevExpress.XtraEditors.GroupControl group1;
        private DevExpress.XtraEditors.GroupControl group2;
        private DevExpress.XtraEditors.GroupControl group3;
        private DevExpress.XtraEditors.SimpleButton btnWebDBTest;
        private DevExpress.XtraEditors.LabelControl labelControl6;
        private DevExpress.XtraEditors.TextEdit txtWebDBPassword;
        private DevExpress.XtraEditors.LabelControl labelControl7;
        private DevExpress.XtraEditors.TextEdit txtWebDBUserName;
        private DevExpress.XtraEditors.LabelControl labelControl12;
        private DevExpress.XtraEditors.TextEdit txtWebDBHost;
        private DevExpress.XtraEditors.LabelControl labelControl19;
        private DevExpress.XtraEditors.LabelControl labelControl20;
        private DevExpress.XtraEditors.SimpleButton btnLocalDBTest;
        private DevExpress.XtraEditors.TextEdit txtLocalDBPassword;
        private DevExpress.XtraEditors.LabelControl labelControl21;
        private DevExpress.XtraEditors.TextEdit txtLocalDBUserName;
        private DevExpress.XtraEditors.LabelControl labelControl22;
        private DevExpress.XtraEditors.TextEdit txtLocalDBHost;
        private DevExpress.XtraEditors.LabelControl labelControl23;
        private DevExpress.XtraEditors.SimpleButton btnRefreshBackupInfo;
        private DevExpress.XtraEditors.TextEdit txtBackupFolder;
        private DevExpress.XtraTab.XtraTabControl xtraTabControl1;
        private DevExpress.XtraTab.XtraTabPage xtraTabPage1;
        private DevExpress.XtraEditors.LabelControl labelControl13;
        private DevExpress.XtraEditors.TextEdit txtBackupInfoStoreName;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraEditors.TextEdit txtBackupInfoLastDXReceiveIDLocal;
        private DevExpress.XtraEditors.LabelControl labelControl11;
        private DevExpress.XtraEditors.TextEdit txtBackupInfoCUID;
        private DevExpress.XtraEditors.LabelControl labelControl2;
        private DevExpress.XtraEditors.TextEdit txtBackupInfoCP;
        private DevExpress.XtraEditors.TextEdit txtBackupInfoLastDXSendIDLocal;
        private DevExpress.XtraEditors.LabelControl labelControl10;
        private DevExpress.XtraEditors.TextEdit txtBackupInfoDBVersion;
        private DevExpress.XtraEditors.LabelControl labelControl8;
        private DevExpress.XtraTab.XtraTabPage xtraTabPage2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        private DevExpress.XtraGrid.GridControl gridFullBackupSet;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView1;
        private DevExpress.XtraGrid.GridControl gridFullBackupFiles;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView2;
        private DevExpress.XtraTab.XtraTabPage xtraTabPage3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private DevExpress.XtraGrid.GridControl gridDiffBackupSet;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView3;
        private DevExpress.XtraGrid.GridControl gridDiffBackupFiles;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView4;
        private DevExpress.XtraEditors.LabelControl labelControl9;
        private System.Windows.Forms.Label lblBackupFile;
        private DevExpress.XtraEditors.LabelControl txtBackupInfoBackupDateTime;
        private DevExpress.XtraEditors.LabelControl labelControl3;
        private DevExpress.XtraEditors.TextEdit txtBackupInfoLastDXReceiveIDWeb;
        private DevExpress.XtraEditors.LabelControl labelControl17;
        private DevExpress.XtraEditors.TextEdit txtBackupInfoLastDXSendIDWeb;
        private DevExpress.XtraEditors.LabelControl labelControl18;
        private DevExpress.XtraEditors.TextEdit txtRestoreDataPath;
        private DevExpress.XtraEditors.TextEdit txtExtractPath;
        private System.Windows.Forms.Label label1;
        private DevExpress.XtraEditors.SimpleButton btnOpenExtractFolder;
        private DevExpress.XtraEditors.SimpleButton btnOpenDataFolder;
        private DevExpress.XtraEditors.LabelControl lblWrongStartupFolder;
        private DevExpress.XtraEditors.TextEdit txtWebDBDatabase;
        private DevExpress.XtraEditors.LabelControl labelControl24;
        private DevExpress.XtraEditors.LabelControl lblRestoringPercent;
        private DevExpress.XtraEditors.LabelControl lblRestoringText;
        private DevExpress.XtraEditors.LabelControl lblValidatingWeb;
        private DevExpress.XtraEditors.LabelControl lblValidatingLocal;
        private DevExpress.XtraEditors.TextEdit txtRestoreToDatabase;
        private DevExpress.XtraEditors.LabelControl labelControl4;
        private DevExpress.XtraEditors.TextEdit txtRestoreMDFName;
        private DevExpress.XtraEditors.LabelControl labelControl15;
        private DevExpress.XtraEditors.LabelControl labelControl14;
        private DevExpress.XtraEditors.TextEdit txtRestoreLDFName;
        private DevExpress.XtraEditors.LabelControl labelControl16;
        private DevExpress.XtraEditors.SimpleButton btnDropDatabase;
        private DevExpress.XtraEditors.LabelControl labelControl5;
        private DevExpress.XtraEditors.LabelControl labelControl25;
        private DevExpress.XtraEditors.SimpleButton btnOpenBackupFolder;
        private DevExpress.XtraEditors.LabelControl lblWarning;
        private DevExpress.XtraSplashScreen.SplashScreenManager splashScreenManager1;
    }
}
