namespace RenlaVia.Win
{
    partial class ServerConfig
    {
        /// <summary>
        ///  Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        ///  Clean up any resources being used.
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
        ///  Required method for Designer support - do not modify
        ///  the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ServerConfig));
            panel1 = new System.Windows.Forms.Panel();
            label3 = new System.Windows.Forms.Label();
            label2 = new System.Windows.Forms.Label();
            label1 = new System.Windows.Forms.Label();
            trayIcon = new System.Windows.Forms.NotifyIcon(components);
            trayMenu = new System.Windows.Forms.ContextMenuStrip(components);
            ShowForm = new System.Windows.Forms.ToolStripMenuItem();
            toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            ExitApp = new System.Windows.Forms.ToolStripMenuItem();
            tab = new System.Windows.Forms.TabControl();
            pageSettings = new System.Windows.Forms.TabPage();
            groupBox5 = new System.Windows.Forms.GroupBox();
            radioTest = new System.Windows.Forms.RadioButton();
            radioDefinedPrinters = new System.Windows.Forms.RadioButton();
            groupBox4 = new System.Windows.Forms.GroupBox();
            lblStatus = new System.Windows.Forms.Label();
            btnToggleService = new System.Windows.Forms.Button();
            label9 = new System.Windows.Forms.Label();
            groupBox2 = new System.Windows.Forms.GroupBox();
            cmbLocalPort = new System.Windows.Forms.ComboBox();
            txtLocalAddress = new System.Windows.Forms.TextBox();
            label7 = new System.Windows.Forms.Label();
            groupBox1 = new System.Windows.Forms.GroupBox();
            btnSysDbConfig = new System.Windows.Forms.Button();
            txtSysConnectionString = new System.Windows.Forms.TextBox();
            label5 = new System.Windows.Forms.Label();
            btnDbConfig = new System.Windows.Forms.Button();
            txtConnectionString = new System.Windows.Forms.TextBox();
            label4 = new System.Windows.Forms.Label();
            pagePermissions = new System.Windows.Forms.TabPage();
            groupBox3 = new System.Windows.Forms.GroupBox();
            btnLogin = new System.Windows.Forms.Button();
            txtPassword = new System.Windows.Forms.TextBox();
            label8 = new System.Windows.Forms.Label();
            txtUserName = new System.Windows.Forms.TextBox();
            label10 = new System.Windows.Forms.Label();
            permissionsGroup = new System.Windows.Forms.GroupBox();
            btnCopyPermissions = new System.Windows.Forms.Button();
            chkIsMobileUser = new System.Windows.Forms.CheckBox();
            permissionsList = new System.Windows.Forms.CheckedListBox();
            userListGroup = new System.Windows.Forms.GroupBox();
            userList = new System.Windows.Forms.ListBox();
            pageLog = new System.Windows.Forms.TabPage();
            txtLog = new System.Windows.Forms.RichTextBox();
            btnShowLogHistory = new System.Windows.Forms.Button();
            panel1.SuspendLayout();
            trayMenu.SuspendLayout();
            tab.SuspendLayout();
            pageSettings.SuspendLayout();
            groupBox5.SuspendLayout();
            groupBox4.SuspendLayout();
            groupBox2.SuspendLayout();
            groupBox1.SuspendLayout();
            pagePermissions.SuspendLayout();
            groupBox3.SuspendLayout();
            permissionsGroup.SuspendLayout();
            userListGroup.SuspendLayout();
            pageLog.SuspendLayout();
            SuspendLayout();
            // 
            // panel1
            // 
            panel1.BackColor = System.Drawing.Color.SeaGreen;
            panel1.Controls.Add(label3);
            panel1.Controls.Add(label2);
            panel1.Controls.Add(label1);
            panel1.Dock = System.Windows.Forms.DockStyle.Top;
            panel1.Location = new System.Drawing.Point(0, 0);
            panel1.Name = "panel1";
            panel1.Size = new System.Drawing.Size(690, 80);
            panel1.TabIndex = 0;
            // 
            // label3
            // 
            label3.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            label3.AutoSize = true;
            label3.Font = new System.Drawing.Font("Segoe UI", 24F);
            label3.ForeColor = System.Drawing.Color.White;
            label3.Location = new System.Drawing.Point(613, 9);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(75, 54);
            label3.TabIndex = 2;
            label3.Text = "🌐";
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Font = new System.Drawing.Font("Segoe UI", 8F);
            label2.ForeColor = System.Drawing.Color.White;
            label2.Location = new System.Drawing.Point(13, 44);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(247, 19);
            label2.TabIndex = 1;
            label2.Text = "© 2025, Örnek Yazılım Ltd.";
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Bold);
            label1.ForeColor = System.Drawing.Color.White;
            label1.Location = new System.Drawing.Point(13, 9);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(258, 28);
            label1.TabIndex = 0;
            label1.Text = "Flap Restaurant Servis 3.0";
            // 
            // trayIcon
            // 
            trayIcon.BalloonTipIcon = System.Windows.Forms.ToolTipIcon.Info;
            trayIcon.BalloonTipTitle = "Flap Servis";
            trayIcon.ContextMenuStrip = trayMenu;
            trayIcon.Icon = (System.Drawing.Icon)resources.GetObject("trayIcon.Icon");
            trayIcon.Text = "Flap Servis 3.0";
            trayIcon.Visible = true;
            // 
            // trayMenu
            // 
            trayMenu.ImageScalingSize = new System.Drawing.Size(20, 20);
            trayMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { ShowForm, toolStripSeparator1, ExitApp });
            trayMenu.Name = "trayMenu";
            trayMenu.Size = new System.Drawing.Size(225, 62);
            // 
            // ShowForm
            // 
            ShowForm.BackColor = System.Drawing.SystemColors.Control;
            ShowForm.Font = new System.Drawing.Font("Tahoma", 10.2F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 162);
            ShowForm.Name = "ShowForm";
            ShowForm.Overflow = System.Windows.Forms.ToolStripItemOverflow.AsNeeded;
            ShowForm.Size = new System.Drawing.Size(224, 26);
            ShowForm.Text = "FLAP SERVİS'i aç";
            ShowForm.Click += ShowForm_Click;
            // 
            // toolStripSeparator1
            // 
            toolStripSeparator1.ForeColor = System.Drawing.SystemColors.ControlText;
            toolStripSeparator1.Name = "toolStripSeparator1";
            toolStripSeparator1.Size = new System.Drawing.Size(221, 6);
            // 
            // ExitApp
            // 
            ExitApp.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 162);
            ExitApp.Name = "ExitApp";
            ExitApp.Size = new System.Drawing.Size(224, 26);
            ExitApp.Text = "Çıkış";
            ExitApp.Click += ExitApp_Click;
            // 
            // tab
            // 
            tab.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            tab.Controls.Add(pageSettings);
            tab.Controls.Add(pagePermissions);
            tab.Controls.Add(pageLog);
            tab.Location = new System.Drawing.Point(14, 87);
            tab.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            tab.Name = "tab";
            tab.SelectedIndex = 0;
            tab.Size = new System.Drawing.Size(663, 585);
            tab.TabIndex = 6;
            // 
            // pageSettings
            // 
            pageSettings.Controls.Add(groupBox5);
            pageSettings.Controls.Add(groupBox4);
            pageSettings.Controls.Add(groupBox2);
            pageSettings.Controls.Add(groupBox1);
            pageSettings.Location = new System.Drawing.Point(4, 29);
            pageSettings.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            pageSettings.Name = "pageSettings";
            pageSettings.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
            pageSettings.Size = new System.Drawing.Size(655, 552);
            pageSettings.TabIndex = 0;
            pageSettings.Text = "Ayarlar";
            pageSettings.UseVisualStyleBackColor = true;
            // 
            // groupBox5
            // 
            groupBox5.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            groupBox5.Controls.Add(radioTest);
            groupBox5.Controls.Add(radioDefinedPrinters);
            groupBox5.Location = new System.Drawing.Point(7, 261);
            groupBox5.Name = "groupBox5";
            groupBox5.Size = new System.Drawing.Size(640, 67);
            groupBox5.TabIndex = 6;
            groupBox5.TabStop = false;
            groupBox5.Text = "Yazıcılar";
            // 
            // radioTest
            // 
            radioTest.AutoSize = true;
            radioTest.Location = new System.Drawing.Point(217, 28);
            radioTest.Margin = new System.Windows.Forms.Padding(2, 1, 2, 1);
            radioTest.Name = "radioTest";
            radioTest.Size = new System.Drawing.Size(147, 24);
            radioTest.TabIndex = 1;
            radioTest.Text = "Test yazıcısı (PDF)";
            radioTest.UseVisualStyleBackColor = true;
            radioTest.CheckedChanged += printerRadios_CheckedChanged;
            // 
            // radioDefinedPrinters
            // 
            radioDefinedPrinters.AutoSize = true;
            radioDefinedPrinters.Checked = true;
            radioDefinedPrinters.Location = new System.Drawing.Point(6, 28);
            radioDefinedPrinters.Margin = new System.Windows.Forms.Padding(2, 1, 2, 1);
            radioDefinedPrinters.Name = "radioDefinedPrinters";
            radioDefinedPrinters.Size = new System.Drawing.Size(203, 24);
            radioDefinedPrinters.TabIndex = 0;
            radioDefinedPrinters.TabStop = true;
            radioDefinedPrinters.Text = "Tanımlı yazıcılar (önerilen)";
            radioDefinedPrinters.UseVisualStyleBackColor = true;
            radioDefinedPrinters.CheckedChanged += printerRadios_CheckedChanged;
            // 
            // groupBox4
            // 
            groupBox4.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            groupBox4.Controls.Add(lblStatus);
            groupBox4.Controls.Add(btnToggleService);
            groupBox4.Controls.Add(label9);
            groupBox4.Location = new System.Drawing.Point(7, 189);
            groupBox4.Name = "groupBox4";
            groupBox4.Size = new System.Drawing.Size(640, 67);
            groupBox4.TabIndex = 5;
            groupBox4.TabStop = false;
            groupBox4.Text = "Servis";
            // 
            // lblStatus
            // 
            lblStatus.AutoSize = true;
            lblStatus.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            lblStatus.ForeColor = System.Drawing.Color.Gray;
            lblStatus.Location = new System.Drawing.Point(150, 28);
            lblStatus.Name = "lblStatus";
            lblStatus.Size = new System.Drawing.Size(90, 20);
            lblStatus.TabIndex = 3;
            lblStatus.Text = "Durduruldu";
            lblStatus.Click += lblStatus_Click;
            // 
            // btnToggleService
            // 
            btnToggleService.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            btnToggleService.Location = new System.Drawing.Point(513, 23);
            btnToggleService.Name = "btnToggleService";
            btnToggleService.Size = new System.Drawing.Size(120, 31);
            btnToggleService.TabIndex = 2;
            btnToggleService.TabStop = false;
            btnToggleService.Text = "Başlat";
            btnToggleService.UseVisualStyleBackColor = true;
            btnToggleService.Click += btnToggleService_Click;
            // 
            // label9
            // 
            label9.AutoSize = true;
            label9.Location = new System.Drawing.Point(6, 28);
            label9.Name = "label9";
            label9.Size = new System.Drawing.Size(104, 20);
            label9.TabIndex = 0;
            label9.Text = "Servis Durumu";
            // 
            // groupBox2
            // 
            groupBox2.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            groupBox2.Controls.Add(cmbLocalPort);
            groupBox2.Controls.Add(txtLocalAddress);
            groupBox2.Controls.Add(label7);
            groupBox2.Location = new System.Drawing.Point(7, 117);
            groupBox2.Name = "groupBox2";
            groupBox2.Size = new System.Drawing.Size(640, 67);
            groupBox2.TabIndex = 3;
            groupBox2.TabStop = false;
            groupBox2.Text = "Ağ";
            // 
            // cmbLocalPort
            // 
            cmbLocalPort.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            cmbLocalPort.BackColor = System.Drawing.SystemColors.Control;
            cmbLocalPort.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cmbLocalPort.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            cmbLocalPort.FormattingEnabled = true;
            cmbLocalPort.Items.AddRange(new object[] { "5025", "5035", "5045", "5055" });
            cmbLocalPort.Location = new System.Drawing.Point(513, 27);
            cmbLocalPort.Name = "cmbLocalPort";
            cmbLocalPort.Size = new System.Drawing.Size(119, 28);
            cmbLocalPort.TabIndex = 2;
            cmbLocalPort.TabStop = false;
            cmbLocalPort.SelectedIndexChanged += cmbLocalPort_SelectedIndexChanged;
            // 
            // txtLocalAddress
            // 
            txtLocalAddress.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            txtLocalAddress.Location = new System.Drawing.Point(150, 25);
            txtLocalAddress.Name = "txtLocalAddress";
            txtLocalAddress.ReadOnly = true;
            txtLocalAddress.Size = new System.Drawing.Size(356, 27);
            txtLocalAddress.TabIndex = 1;
            txtLocalAddress.TabStop = false;
            // 
            // label7
            // 
            label7.AutoSize = true;
            label7.Location = new System.Drawing.Point(6, 28);
            label7.Name = "label7";
            label7.Size = new System.Drawing.Size(93, 20);
            label7.TabIndex = 0;
            label7.Text = "Servis Adresi";
            // 
            // groupBox1
            // 
            groupBox1.Controls.Add(btnSysDbConfig);
            groupBox1.Controls.Add(txtSysConnectionString);
            groupBox1.Controls.Add(label5);
            groupBox1.Controls.Add(btnDbConfig);
            groupBox1.Controls.Add(txtConnectionString);
            groupBox1.Controls.Add(label4);
            groupBox1.Location = new System.Drawing.Point(7, 7);
            groupBox1.Name = "groupBox1";
            groupBox1.Size = new System.Drawing.Size(640, 105);
            groupBox1.TabIndex = 2;
            groupBox1.TabStop = false;
            groupBox1.Text = "Veritabanı";
            // 
            // btnSysDbConfig
            // 
            btnSysDbConfig.Location = new System.Drawing.Point(513, 61);
            btnSysDbConfig.Name = "btnSysDbConfig";
            btnSysDbConfig.Size = new System.Drawing.Size(120, 31);
            btnSysDbConfig.TabIndex = 4;
            btnSysDbConfig.TabStop = false;
            btnSysDbConfig.Text = "Ayarla...";
            btnSysDbConfig.UseVisualStyleBackColor = true;
            btnSysDbConfig.Click += btnSysDbConfig_Click;
            // 
            // txtSysConnectionString
            // 
            txtSysConnectionString.Location = new System.Drawing.Point(150, 61);
            txtSysConnectionString.Name = "txtSysConnectionString";
            txtSysConnectionString.ReadOnly = true;
            txtSysConnectionString.Size = new System.Drawing.Size(356, 27);
            txtSysConnectionString.TabIndex = 3;
            txtSysConnectionString.TabStop = false;
            // 
            // label5
            // 
            label5.AutoSize = true;
            label5.Location = new System.Drawing.Point(7, 65);
            label5.Name = "label5";
            label5.Size = new System.Drawing.Size(108, 20);
            label5.TabIndex = 3;
            label5.Text = "Flap Veritabanı";
            // 
            // btnDbConfig
            // 
            btnDbConfig.Location = new System.Drawing.Point(513, 23);
            btnDbConfig.Name = "btnDbConfig";
            btnDbConfig.Size = new System.Drawing.Size(120, 33);
            btnDbConfig.TabIndex = 2;
            btnDbConfig.TabStop = false;
            btnDbConfig.Text = "Ayarla...";
            btnDbConfig.UseVisualStyleBackColor = true;
            btnDbConfig.Click += btnDbConfig_Click;
            // 
            // txtConnectionString
            // 
            txtConnectionString.Location = new System.Drawing.Point(150, 25);
            txtConnectionString.Name = "txtConnectionString";
            txtConnectionString.ReadOnly = true;
            txtConnectionString.Size = new System.Drawing.Size(356, 27);
            txtConnectionString.TabIndex = 1;
            txtConnectionString.TabStop = false;
            // 
            // label4
            // 
            label4.AutoSize = true;
            label4.Location = new System.Drawing.Point(6, 28);
            label4.Name = "label4";
            label4.Size = new System.Drawing.Size(138, 20);
            label4.TabIndex = 0;
            label4.Text = "Restoran Veritabanı";
            // 
            // pagePermissions
            // 
            pagePermissions.Controls.Add(groupBox3);
            pagePermissions.Controls.Add(permissionsGroup);
            pagePermissions.Controls.Add(userListGroup);
            pagePermissions.Location = new System.Drawing.Point(4, 29);
            pagePermissions.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            pagePermissions.Name = "pagePermissions";
            pagePermissions.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
            pagePermissions.Size = new System.Drawing.Size(655, 552);
            pagePermissions.TabIndex = 1;
            pagePermissions.Text = "Yetkiler";
            pagePermissions.UseVisualStyleBackColor = true;
            // 
            // groupBox3
            // 
            groupBox3.Controls.Add(btnLogin);
            groupBox3.Controls.Add(txtPassword);
            groupBox3.Controls.Add(label8);
            groupBox3.Controls.Add(txtUserName);
            groupBox3.Controls.Add(label10);
            groupBox3.Location = new System.Drawing.Point(7, 7);
            groupBox3.Name = "groupBox3";
            groupBox3.Size = new System.Drawing.Size(640, 105);
            groupBox3.TabIndex = 0;
            groupBox3.TabStop = false;
            groupBox3.Text = "Yönetici Girişi";
            // 
            // btnLogin
            // 
            btnLogin.Location = new System.Drawing.Point(513, 61);
            btnLogin.Name = "btnLogin";
            btnLogin.Size = new System.Drawing.Size(120, 31);
            btnLogin.TabIndex = 3;
            btnLogin.Text = "Giriş";
            btnLogin.UseVisualStyleBackColor = true;
            btnLogin.Click += btnLogin_Click;
            // 
            // txtPassword
            // 
            txtPassword.BackColor = System.Drawing.SystemColors.Window;
            txtPassword.Location = new System.Drawing.Point(150, 61);
            txtPassword.Name = "txtPassword";
            txtPassword.PasswordChar = '*';
            txtPassword.Size = new System.Drawing.Size(356, 27);
            txtPassword.TabIndex = 2;
            // 
            // label8
            // 
            label8.AutoSize = true;
            label8.Location = new System.Drawing.Point(7, 65);
            label8.Name = "label8";
            label8.Size = new System.Drawing.Size(50, 20);
            label8.TabIndex = 3;
            label8.Text = "Parola";
            // 
            // txtUserName
            // 
            txtUserName.BackColor = System.Drawing.SystemColors.Window;
            txtUserName.Location = new System.Drawing.Point(150, 25);
            txtUserName.Name = "txtUserName";
            txtUserName.Size = new System.Drawing.Size(356, 27);
            txtUserName.TabIndex = 1;
            // 
            // label10
            // 
            label10.AutoSize = true;
            label10.Location = new System.Drawing.Point(6, 28);
            label10.Name = "label10";
            label10.Size = new System.Drawing.Size(92, 20);
            label10.TabIndex = 0;
            label10.Text = "Kullanıcı Adı";
            // 
            // permissionsGroup
            // 
            permissionsGroup.Controls.Add(btnCopyPermissions);
            permissionsGroup.Controls.Add(chkIsMobileUser);
            permissionsGroup.Controls.Add(permissionsList);
            permissionsGroup.Location = new System.Drawing.Point(234, 119);
            permissionsGroup.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            permissionsGroup.Name = "permissionsGroup";
            permissionsGroup.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
            permissionsGroup.Size = new System.Drawing.Size(413, 425);
            permissionsGroup.TabIndex = 2;
            permissionsGroup.TabStop = false;
            permissionsGroup.Text = "Yetkiler";
            permissionsGroup.Visible = false;
            // 
            // btnCopyPermissions
            // 
            btnCopyPermissions.Location = new System.Drawing.Point(7, 386);
            btnCopyPermissions.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            btnCopyPermissions.Name = "btnCopyPermissions";
            btnCopyPermissions.Size = new System.Drawing.Size(272, 31);
            btnCopyPermissions.TabIndex = 2;
            btnCopyPermissions.Text = "Tüm Kullanıcılara Kopyala";
            btnCopyPermissions.UseVisualStyleBackColor = true;
            btnCopyPermissions.Visible = false;
            btnCopyPermissions.Click += btnCopyPermissions_Click;
            // 
            // chkIsMobileUser
            // 
            chkIsMobileUser.AutoSize = true;
            chkIsMobileUser.Location = new System.Drawing.Point(7, 27);
            chkIsMobileUser.Name = "chkIsMobileUser";
            chkIsMobileUser.Size = new System.Drawing.Size(130, 24);
            chkIsMobileUser.TabIndex = 0;
            chkIsMobileUser.Text = "Mobil Kullanıcı";
            chkIsMobileUser.UseVisualStyleBackColor = true;
            chkIsMobileUser.CheckedChanged += chkIsMobileUser_CheckedChanged;
            // 
            // permissionsList
            // 
            permissionsList.BorderStyle = System.Windows.Forms.BorderStyle.None;
            permissionsList.ColumnWidth = 330;
            permissionsList.FormattingEnabled = true;
            permissionsList.Items.AddRange(new object[] { "Masa İptal Edebilsin", "Masa Aktarabilsin", "Hesap Alabilsin", "Hesap Yazdırabilsin", "Fiyat Değiştirebilsin", "İndirim Yapabilsin", "İkram Yapabilsin", "İptal Edebilsin", "Yazdırılanı İptal Edebilsin", "Kalan Ürün Miktarını Görebilsin", "Tüm Masalara Müdehale Edebilsin", "Tekrar Yazdırabilsin" });
            permissionsList.Location = new System.Drawing.Point(30, 61);
            permissionsList.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            permissionsList.MultiColumn = true;
            permissionsList.Name = "permissionsList";
            permissionsList.Size = new System.Drawing.Size(376, 330);
            permissionsList.TabIndex = 1;
            permissionsList.Visible = false;
            permissionsList.ItemCheck += permissionsList_ItemCheck;
            // 
            // userListGroup
            // 
            userListGroup.Controls.Add(userList);
            userListGroup.Location = new System.Drawing.Point(7, 119);
            userListGroup.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            userListGroup.Name = "userListGroup";
            userListGroup.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
            userListGroup.Size = new System.Drawing.Size(221, 425);
            userListGroup.TabIndex = 1;
            userListGroup.TabStop = false;
            userListGroup.Text = "Kullanıcılar";
            userListGroup.Visible = false;
            // 
            // userList
            // 
            userList.BorderStyle = System.Windows.Forms.BorderStyle.None;
            userList.FormattingEnabled = true;
            userList.Items.AddRange(new object[] { "<Varsayılan>" });
            userList.Location = new System.Drawing.Point(7, 28);
            userList.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            userList.Name = "userList";
            userList.Size = new System.Drawing.Size(207, 380);
            userList.TabIndex = 0;
            userList.SelectedIndexChanged += userList_SelectedIndexChanged;
            // 
            // pageLog
            // 
            pageLog.Controls.Add(txtLog);
            pageLog.Controls.Add(btnShowLogHistory);
            pageLog.Location = new System.Drawing.Point(4, 29);
            pageLog.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            pageLog.Name = "pageLog";
            pageLog.Size = new System.Drawing.Size(655, 552);
            pageLog.TabIndex = 2;
            pageLog.Text = "Log";
            pageLog.UseVisualStyleBackColor = true;
            // 
            // txtLog
            // 
            txtLog.BackColor = System.Drawing.SystemColors.Window;
            txtLog.BorderStyle = System.Windows.Forms.BorderStyle.None;
            txtLog.Dock = System.Windows.Forms.DockStyle.Fill;
            txtLog.Font = new System.Drawing.Font("Consolas", 9F);
            txtLog.Location = new System.Drawing.Point(0, 0);
            txtLog.Name = "txtLog";
            txtLog.ReadOnly = true;
            txtLog.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.ForcedVertical;
            txtLog.Size = new System.Drawing.Size(655, 552);
            txtLog.TabIndex = 1;
            txtLog.TabStop = false;
            txtLog.Text = ">";
            // 
            // btnShowLogHistory
            // 
            btnShowLogHistory.Dock = System.Windows.Forms.DockStyle.Bottom;
            btnShowLogHistory.Location = new System.Drawing.Point(0, 521);
            btnShowLogHistory.Name = "btnShowLogHistory";
            btnShowLogHistory.Size = new System.Drawing.Size(655, 31);
            btnShowLogHistory.TabIndex = 2;
            btnShowLogHistory.TabStop = false;
            btnShowLogHistory.Text = "Log Geçmişi";
            btnShowLogHistory.UseVisualStyleBackColor = true;
            btnShowLogHistory.Click += btnShowLogHistory_Click;
            // 
            // ServerConfig
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(690, 688);
            Controls.Add(tab);
            Controls.Add(panel1);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
            MaximizeBox = false;
            Name = "ServerConfig";
            StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            Text = "Flap Restaurant Servis 3";
            FormClosing += ServerConfig_FormClosing;
            Load += ServerConfig_Load;
            Resize += ServerConfig_Resize;
            panel1.ResumeLayout(false);
            panel1.PerformLayout();
            trayMenu.ResumeLayout(false);
            tab.ResumeLayout(false);
            pageSettings.ResumeLayout(false);
            groupBox5.ResumeLayout(false);
            groupBox5.PerformLayout();
            groupBox4.ResumeLayout(false);
            groupBox4.PerformLayout();
            groupBox2.ResumeLayout(false);
            groupBox2.PerformLayout();
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            pagePermissions.ResumeLayout(false);
            groupBox3.ResumeLayout(false);
            groupBox3.PerformLayout();
            permissionsGroup.ResumeLayout(false);
            permissionsGroup.PerformLayout();
            userListGroup.ResumeLayout(false);
            pageLog.ResumeLayout(false);
            ResumeLayout(false);
        }

        #endregion
        private Panel panel1;
        private Label label2;
        private Label label1;
        private Label label3;
        private NotifyIcon trayIcon;
        private ContextMenuStrip trayMenu;
        private ToolStripMenuItem ShowForm;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem ExitApp;
        private GroupBox groupBox1;
        private Button btnDbConfig;
        private TextBox txtConnectionString;
        private Label label4;
        private Button btnSysDbConfig;
        private TextBox txtSysConnectionString;
        private Label label5;
        private GroupBox userListGroup;
        private RichTextBox txtLog;
        private GroupBox groupBox5;
        private RadioButton radioTest;
        private RadioButton radioDefinedPrinters;
        private GroupBox groupBox4;
        private Label lblStatus;
        private Button btnToggleService;
        private Label label9;
        private GroupBox groupBox2;
        private ComboBox cmbLocalPort;
        private TextBox txtLocalAddress;
        private Label label7;
        private GroupBox permissionsGroup;
        private ListBox userList;
        private TabPage pageSettings;
        private TabPage pagePermissions;
        private TabPage pageLog;
        private TabControl tab;
        private GroupBox groupBox3;
        private Button btnLogin;
        private TextBox txtPassword;
        private Label label8;
        private TextBox txtUserName;
        private Label label10;
        private CheckedListBox permissionsList;
        private Button btnCopyPermissions;
        private CheckBox chkIsMobileUser;
        private Button btnShowLogHistory;
    }
}
