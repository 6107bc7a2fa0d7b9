namespace RenlaVia.Win
{
    partial class DbConfig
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
            groupBox1 = new GroupBox();
            cmbServer = new ComboBox();
            groupBox2 = new GroupBox();
            txtPassword = new TextBox();
            lblPassword = new Label();
            txtUser = new TextBox();
            lblUser = new Label();
            radioSqlServer = new RadioButton();
            radioWindows = new RadioButton();
            groupBox3 = new GroupBox();
            cmbDb = new ComboBox();
            btnTest = new Button();
            btnOk = new Button();
            btnCancel = new Button();
            groupBox1.SuspendLayout();
            groupBox2.SuspendLayout();
            groupBox3.SuspendLayout();
            SuspendLayout();
            // 
            // groupBox1
            // 
            groupBox1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            groupBox1.Controls.Add(cmbServer);
            groupBox1.Location = new Point(12, 12);
            groupBox1.Name = "groupBox1";
            groupBox1.Size = new Size(338, 80);
            groupBox1.TabIndex = 0;
            groupBox1.TabStop = false;
            groupBox1.Text = "Sunucu";
            // 
            // cmbServer
            // 
            cmbServer.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            cmbServer.FormattingEnabled = true;
            cmbServer.Items.AddRange(new object[] { ".", ".\\SQLEXPRESS", ".\\FLAP" });
            cmbServer.Location = new Point(6, 26);
            cmbServer.Name = "cmbServer";
            cmbServer.Size = new Size(326, 28);
            cmbServer.TabIndex = 0;
            // 
            // groupBox2
            // 
            groupBox2.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            groupBox2.Controls.Add(txtPassword);
            groupBox2.Controls.Add(lblPassword);
            groupBox2.Controls.Add(txtUser);
            groupBox2.Controls.Add(lblUser);
            groupBox2.Controls.Add(radioSqlServer);
            groupBox2.Controls.Add(radioWindows);
            groupBox2.Location = new Point(12, 98);
            groupBox2.Name = "groupBox2";
            groupBox2.Size = new Size(338, 175);
            groupBox2.TabIndex = 1;
            groupBox2.TabStop = false;
            groupBox2.Text = "Güvenlik";
            // 
            // txtPassword
            // 
            txtPassword.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            txtPassword.Location = new Point(104, 119);
            txtPassword.Name = "txtPassword";
            txtPassword.Size = new Size(228, 27);
            txtPassword.TabIndex = 5;
            txtPassword.UseSystemPasswordChar = true;
            txtPassword.Visible = false;
            // 
            // lblPassword
            // 
            lblPassword.AutoSize = true;
            lblPassword.Location = new Point(6, 122);
            lblPassword.Name = "lblPassword";
            lblPassword.Size = new Size(50, 20);
            lblPassword.TabIndex = 4;
            lblPassword.Text = "Parola";
            lblPassword.Visible = false;
            // 
            // txtUser
            // 
            txtUser.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            txtUser.Location = new Point(104, 86);
            txtUser.Name = "txtUser";
            txtUser.Size = new Size(228, 27);
            txtUser.TabIndex = 3;
            txtUser.Visible = false;
            // 
            // lblUser
            // 
            lblUser.AutoSize = true;
            lblUser.Location = new Point(6, 89);
            lblUser.Name = "lblUser";
            lblUser.Size = new Size(92, 20);
            lblUser.TabIndex = 2;
            lblUser.Text = "Kullanıcı Adı";
            lblUser.Visible = false;
            // 
            // radioSqlServer
            // 
            radioSqlServer.AutoSize = true;
            radioSqlServer.Location = new Point(6, 56);
            radioSqlServer.Name = "radioSqlServer";
            radioSqlServer.Size = new Size(166, 24);
            radioSqlServer.TabIndex = 1;
            radioSqlServer.Text = "SQL Server güvenliği";
            radioSqlServer.UseVisualStyleBackColor = true;
            radioSqlServer.CheckedChanged += radioSqlServer_CheckedChanged;
            // 
            // radioWindows
            // 
            radioWindows.AutoSize = true;
            radioWindows.Checked = true;
            radioWindows.Location = new Point(6, 26);
            radioWindows.Name = "radioWindows";
            radioWindows.Size = new Size(156, 24);
            radioWindows.TabIndex = 0;
            radioWindows.TabStop = true;
            radioWindows.Text = "Windows güvenliği";
            radioWindows.UseVisualStyleBackColor = true;
            radioWindows.CheckedChanged += radioWindows_CheckedChanged;
            // 
            // groupBox3
            // 
            groupBox3.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            groupBox3.Controls.Add(cmbDb);
            groupBox3.Location = new Point(12, 279);
            groupBox3.Name = "groupBox3";
            groupBox3.Size = new Size(338, 80);
            groupBox3.TabIndex = 2;
            groupBox3.TabStop = false;
            groupBox3.Text = "Veritabanı";
            // 
            // cmbDb
            // 
            cmbDb.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            cmbDb.FormattingEnabled = true;
            cmbDb.Items.AddRange(new object[] { ".", ".\\SQLEXPRESS", ".\\FLAP" });
            cmbDb.Location = new Point(6, 26);
            cmbDb.Name = "cmbDb";
            cmbDb.Size = new Size(326, 28);
            cmbDb.TabIndex = 0;
            cmbDb.Enter += cmbDb_Enter;
            // 
            // btnTest
            // 
            btnTest.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            btnTest.Location = new Point(12, 382);
            btnTest.Name = "btnTest";
            btnTest.Size = new Size(94, 29);
            btnTest.TabIndex = 3;
            btnTest.Text = "Test Et";
            btnTest.UseVisualStyleBackColor = true;
            btnTest.Click += btnTest_Click;
            // 
            // btnOk
            // 
            btnOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnOk.DialogResult = DialogResult.OK;
            btnOk.Location = new Point(156, 382);
            btnOk.Name = "btnOk";
            btnOk.Size = new Size(94, 29);
            btnOk.TabIndex = 4;
            btnOk.Text = "Tamam";
            btnOk.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Location = new Point(256, 382);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new Size(94, 29);
            btnCancel.TabIndex = 5;
            btnCancel.Text = "İptal";
            btnCancel.UseVisualStyleBackColor = true;
            // 
            // DbConfig
            // 
            AcceptButton = btnOk;
            AutoScaleDimensions = new SizeF(8F, 20F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = btnCancel;
            ClientSize = new Size(362, 423);
            Controls.Add(btnCancel);
            Controls.Add(btnOk);
            Controls.Add(btnTest);
            Controls.Add(groupBox3);
            Controls.Add(groupBox2);
            Controls.Add(groupBox1);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "DbConfig";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Veritabanı Bağlantısı";
            groupBox1.ResumeLayout(false);
            groupBox2.ResumeLayout(false);
            groupBox2.PerformLayout();
            groupBox3.ResumeLayout(false);
            ResumeLayout(false);
        }

        #endregion

        private GroupBox groupBox1;
        private ComboBox cmbServer;
        private GroupBox groupBox2;
        private RadioButton radioWindows;
        private RadioButton radioSqlServer;
        private TextBox txtUser;
        private Label lblUser;
        private TextBox txtPassword;
        private Label lblPassword;
        private GroupBox groupBox3;
        private ComboBox cmbDb;
        private Button btnTest;
        private Button btnOk;
        private Button btnCancel;
    }
}
