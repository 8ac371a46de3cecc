namespace ralsaza
{
    partial class NF_Setting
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
            this.gbNF_Setting_dialer = new System.Windows.Forms.GroupBox();
            this.pictureBoxCredentials = new System.Windows.Forms.PictureBox();
            this.btnCheckCredentials = new System.Windows.Forms.Button();
            this.tbNF_Setting_password = new System.Windows.Forms.TextBox();
            this.tbNF_Setting_username = new System.Windows.Forms.TextBox();
            this.lblNF_Setting_password = new System.Windows.Forms.Label();
            this.lblNF_Setting_username = new System.Windows.Forms.Label();
            this.rbNF_Setting_router = new System.Windows.Forms.RadioButton();
            this.cbNF_Setting_autodial = new System.Windows.Forms.CheckBox();
            this.rbNF_Setting_adsl = new System.Windows.Forms.RadioButton();
            this.rbNF_Setting_vpn = new System.Windows.Forms.RadioButton();
            this.gbNF_Setting_language = new System.Windows.Forms.GroupBox();
            this.cbNF_Setting_language = new System.Windows.Forms.ComboBox();
            this.btnNF_SettingOK = new System.Windows.Forms.Button();
            this.btnNF_Setting_cancel = new System.Windows.Forms.Button();
            this.gbNF_Setting_uninstall = new System.Windows.Forms.GroupBox();
            this.lblUninstall = new System.Windows.Forms.Label();
            this.btnUninstall = new System.Windows.Forms.Button();
            this.buttonREMOVE = new System.Windows.Forms.Button();
            this.buttonCheckKey = new System.Windows.Forms.Button();
            this.buttonGenerateKey = new System.Windows.Forms.Button();
            this.textBoxCheckKey = new System.Windows.Forms.TextBox();
            this.textBoxGenerate = new System.Windows.Forms.TextBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.gbConnectionType = new System.Windows.Forms.GroupBox();
            this.btnSupport = new System.Windows.Forms.Button();
            this.gbNF_Setting_support = new System.Windows.Forms.GroupBox();
            this.lblSupport = new System.Windows.Forms.Label();
            this.button2 = new System.Windows.Forms.Button();
            this.button3 = new System.Windows.Forms.Button();
            this.button4 = new System.Windows.Forms.Button();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.textBox2 = new System.Windows.Forms.TextBox();
            this.gbNF_Setting_dialer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxCredentials)).BeginInit();
            this.gbNF_Setting_language.SuspendLayout();
            this.gbNF_Setting_uninstall.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.gbConnectionType.SuspendLayout();
            this.gbNF_Setting_support.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbNF_Setting_dialer
            // 
            this.gbNF_Setting_dialer.BackColor = System.Drawing.Color.Transparent;
            this.gbNF_Setting_dialer.Controls.Add(this.pictureBoxCredentials);
            this.gbNF_Setting_dialer.Controls.Add(this.btnCheckCredentials);
            this.gbNF_Setting_dialer.Controls.Add(this.tbNF_Setting_password);
            this.gbNF_Setting_dialer.Controls.Add(this.tbNF_Setting_username);
            this.gbNF_Setting_dialer.Controls.Add(this.lblNF_Setting_password);
            this.gbNF_Setting_dialer.Controls.Add(this.lblNF_Setting_username);
            this.gbNF_Setting_dialer.Location = new System.Drawing.Point(225, 78);
            this.gbNF_Setting_dialer.Name = "gbNF_Setting_dialer";
            this.gbNF_Setting_dialer.Size = new System.Drawing.Size(245, 116);
            this.gbNF_Setting_dialer.TabIndex = 5;
            this.gbNF_Setting_dialer.TabStop = false;
            this.gbNF_Setting_dialer.Text = "Dialer";
            // 
            // pictureBoxCredentials
            // 
            this.pictureBoxCredentials.Image = global::ralsaza.Properties.Resources.question_mark;
            this.pictureBoxCredentials.Location = new System.Drawing.Point(211, 74);
            this.pictureBoxCredentials.Name = "pictureBoxCredentials";
            this.pictureBoxCredentials.Size = new System.Drawing.Size(28, 27);
            this.pictureBoxCredentials.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBoxCredentials.TabIndex = 8;
            this.pictureBoxCredentials.TabStop = false;
            // 
            // btnCheckCredentials
            // 
            this.btnCheckCredentials.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
            this.btnCheckCredentials.Location = new System.Drawing.Point(107, 73);
            this.btnCheckCredentials.Name = "btnCheckCredentials";
            this.btnCheckCredentials.Size = new System.Drawing.Size(94, 29);
            this.btnCheckCredentials.TabIndex = 7;
            this.btnCheckCredentials.Text = "Check";
            this.btnCheckCredentials.UseVisualStyleBackColor = true;
            this.btnCheckCredentials.Click += new System.EventHandler(this.btnCheckCredentials_Click);
            // 
            // tbNF_Setting_password
            // 
            this.tbNF_Setting_password.Location = new System.Drawing.Point(107, 47);
            this.tbNF_Setting_password.Name = "tbNF_Setting_password";
            this.tbNF_Setting_password.PasswordChar = '*';
            this.tbNF_Setting_password.Size = new System.Drawing.Size(132, 20);
            this.tbNF_Setting_password.TabIndex = 3;
            // 
            // tbNF_Setting_username
            // 
            this.tbNF_Setting_username.Enabled = false;
            this.tbNF_Setting_username.Location = new System.Drawing.Point(107, 21);
            this.tbNF_Setting_username.Name = "tbNF_Setting_username";
            this.tbNF_Setting_username.Size = new System.Drawing.Size(132, 20);
            this.tbNF_Setting_username.TabIndex = 2;
            // 
            // lblNF_Setting_password
            // 
            this.lblNF_Setting_password.AutoSize = true;
            this.lblNF_Setting_password.Location = new System.Drawing.Point(16, 50);
            this.lblNF_Setting_password.Name = "lblNF_Setting_password";
            this.lblNF_Setting_password.Size = new System.Drawing.Size(53, 13);
            this.lblNF_Setting_password.TabIndex = 1;
            this.lblNF_Setting_password.Text = "Password";
            // 
            // lblNF_Setting_username
            // 
            this.lblNF_Setting_username.AutoSize = true;
            this.lblNF_Setting_username.Location = new System.Drawing.Point(16, 24);
            this.lblNF_Setting_username.Name = "lblNF_Setting_username";
            this.lblNF_Setting_username.Size = new System.Drawing.Size(55, 13);
            this.lblNF_Setting_username.TabIndex = 0;
            this.lblNF_Setting_username.Text = "Username";
            // 
            // rbNF_Setting_router
            // 
            this.rbNF_Setting_router.AutoSize = true;
            this.rbNF_Setting_router.Location = new System.Drawing.Point(6, 91);
            this.rbNF_Setting_router.Name = "rbNF_Setting_router";
            this.rbNF_Setting_router.Size = new System.Drawing.Size(81, 17);
            this.rbNF_Setting_router.TabIndex = 9;
            this.rbNF_Setting_router.TabStop = true;
            this.rbNF_Setting_router.Text = "WiFi Router";
            this.rbNF_Setting_router.UseVisualStyleBackColor = true;
            this.rbNF_Setting_router.Visible = false;
            this.rbNF_Setting_router.CheckedChanged += new System.EventHandler(this.rbNF_Setting_router_CheckedChanged);
            // 
            // cbNF_Setting_autodial
            // 
            this.cbNF_Setting_autodial.AutoSize = true;
            this.cbNF_Setting_autodial.Location = new System.Drawing.Point(64, 47);
            this.cbNF_Setting_autodial.Name = "cbNF_Setting_autodial";
            this.cbNF_Setting_autodial.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.cbNF_Setting_autodial.Size = new System.Drawing.Size(126, 17);
            this.cbNF_Setting_autodial.TabIndex = 6;
            this.cbNF_Setting_autodial.Text = "התחברות אוטומטית";
            this.cbNF_Setting_autodial.UseVisualStyleBackColor = true;
            this.cbNF_Setting_autodial.CheckedChanged += new System.EventHandler(this.cbNF_Setting_autodial_CheckedChanged);
            // 
            // rbNF_Setting_adsl
            // 
            this.rbNF_Setting_adsl.AutoSize = true;
            this.rbNF_Setting_adsl.Location = new System.Drawing.Point(159, 91);
            this.rbNF_Setting_adsl.Name = "rbNF_Setting_adsl";
            this.rbNF_Setting_adsl.Size = new System.Drawing.Size(53, 17);
            this.rbNF_Setting_adsl.TabIndex = 5;
            this.rbNF_Setting_adsl.TabStop = true;
            this.rbNF_Setting_adsl.Text = "ADSL";
            this.rbNF_Setting_adsl.UseVisualStyleBackColor = true;
            this.rbNF_Setting_adsl.Visible = false;
            // 
            // rbNF_Setting_vpn
            // 
            this.rbNF_Setting_vpn.AutoSize = true;
            this.rbNF_Setting_vpn.Location = new System.Drawing.Point(93, 91);
            this.rbNF_Setting_vpn.Name = "rbNF_Setting_vpn";
            this.rbNF_Setting_vpn.Size = new System.Drawing.Size(47, 17);
            this.rbNF_Setting_vpn.TabIndex = 4;
            this.rbNF_Setting_vpn.TabStop = true;
            this.rbNF_Setting_vpn.Text = "VPN";
            this.rbNF_Setting_vpn.UseVisualStyleBackColor = true;
            this.rbNF_Setting_vpn.Visible = false;
            // 
            // gbNF_Setting_language
            // 
            this.gbNF_Setting_language.BackColor = System.Drawing.Color.Transparent;
            this.gbNF_Setting_language.Controls.Add(this.cbNF_Setting_language);
            this.gbNF_Setting_language.Location = new System.Drawing.Point(3, 78);
            this.gbNF_Setting_language.Name = "gbNF_Setting_language";
            this.gbNF_Setting_language.Size = new System.Drawing.Size(216, 64);
            this.gbNF_Setting_language.TabIndex = 6;
            this.gbNF_Setting_language.TabStop = false;
            this.gbNF_Setting_language.Text = "Language";
            // 
            // cbNF_Setting_language
            // 
            this.cbNF_Setting_language.FormattingEnabled = true;
            this.cbNF_Setting_language.Location = new System.Drawing.Point(16, 24);
            this.cbNF_Setting_language.Name = "cbNF_Setting_language";
            this.cbNF_Setting_language.Size = new System.Drawing.Size(121, 21);
            this.cbNF_Setting_language.TabIndex = 2;
            // 
            // btnNF_SettingOK
            // 
            this.btnNF_SettingOK.Location = new System.Drawing.Point(289, 319);
            this.btnNF_SettingOK.Name = "btnNF_SettingOK";
            this.btnNF_SettingOK.Size = new System.Drawing.Size(94, 29);
            this.btnNF_SettingOK.TabIndex = 8;
            this.btnNF_SettingOK.Text = "&OK";
            this.btnNF_SettingOK.UseVisualStyleBackColor = true;
            this.btnNF_SettingOK.Click += new System.EventHandler(this.btnNF_SettingOK_Click);
            // 
            // btnNF_Setting_cancel
            // 
            this.btnNF_Setting_cancel.Location = new System.Drawing.Point(180, 319);
            this.btnNF_Setting_cancel.Name = "btnNF_Setting_cancel";
            this.btnNF_Setting_cancel.Size = new System.Drawing.Size(94, 29);
            this.btnNF_Setting_cancel.TabIndex = 10;
            this.btnNF_Setting_cancel.Text = "Cancel";
            this.btnNF_Setting_cancel.UseVisualStyleBackColor = true;
            this.btnNF_Setting_cancel.Click += new System.EventHandler(this.btnNF_Setting_cancel_Click);
            // 
            // gbNF_Setting_uninstall
            // 
            this.gbNF_Setting_uninstall.BackColor = System.Drawing.Color.Transparent;
            this.gbNF_Setting_uninstall.Controls.Add(this.lblUninstall);
            this.gbNF_Setting_uninstall.Controls.Add(this.btnUninstall);
            this.gbNF_Setting_uninstall.Controls.Add(this.buttonREMOVE);
            this.gbNF_Setting_uninstall.Controls.Add(this.buttonCheckKey);
            this.gbNF_Setting_uninstall.Controls.Add(this.buttonGenerateKey);
            this.gbNF_Setting_uninstall.Controls.Add(this.textBoxCheckKey);
            this.gbNF_Setting_uninstall.Controls.Add(this.textBoxGenerate);
            this.gbNF_Setting_uninstall.Location = new System.Drawing.Point(3, 148);
            this.gbNF_Setting_uninstall.Name = "gbNF_Setting_uninstall";
            this.gbNF_Setting_uninstall.Size = new System.Drawing.Size(216, 69);
            this.gbNF_Setting_uninstall.TabIndex = 7;
            this.gbNF_Setting_uninstall.TabStop = false;
            this.gbNF_Setting_uninstall.Text = "Uninstall";
            // 
            // lblUninstall
            // 
            this.lblUninstall.AutoSize = true;
            this.lblUninstall.Location = new System.Drawing.Point(7, 19);
            this.lblUninstall.Name = "lblUninstall";
            this.lblUninstall.Size = new System.Drawing.Size(161, 13);
            this.lblUninstall.TabIndex = 9;
            this.lblUninstall.Text = "Requires Administrative Priviliges";
            // 
            // btnUninstall
            // 
            this.btnUninstall.Location = new System.Drawing.Point(116, 34);
            this.btnUninstall.Name = "btnUninstall";
            this.btnUninstall.Size = new System.Drawing.Size(94, 29);
            this.btnUninstall.TabIndex = 8;
            this.btnUninstall.Text = "Uninstall";
            this.btnUninstall.UseVisualStyleBackColor = true;
            this.btnUninstall.Click += new System.EventHandler(this.btnUninstall_Click);
            // 
            // buttonREMOVE
            // 
            this.buttonREMOVE.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
            this.buttonREMOVE.Location = new System.Drawing.Point(381, 47);
            this.buttonREMOVE.Name = "buttonREMOVE";
            this.buttonREMOVE.Size = new System.Drawing.Size(43, 16);
            this.buttonREMOVE.TabIndex = 7;
            this.buttonREMOVE.Text = "Remove";
            this.buttonREMOVE.UseVisualStyleBackColor = true;
            this.buttonREMOVE.Visible = false;
            this.buttonREMOVE.Click += new System.EventHandler(this.buttonREMOVE_Click);
            // 
            // buttonCheckKey
            // 
            this.buttonCheckKey.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
            this.buttonCheckKey.Location = new System.Drawing.Point(322, 38);
            this.buttonCheckKey.Name = "buttonCheckKey";
            this.buttonCheckKey.Size = new System.Drawing.Size(53, 15);
            this.buttonCheckKey.TabIndex = 6;
            this.buttonCheckKey.Text = "Check";
            this.buttonCheckKey.UseVisualStyleBackColor = true;
            this.buttonCheckKey.Visible = false;
            this.buttonCheckKey.Click += new System.EventHandler(this.buttonCheckKey_Click);
            // 
            // buttonGenerateKey
            // 
            this.buttonGenerateKey.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
            this.buttonGenerateKey.Location = new System.Drawing.Point(324, 19);
            this.buttonGenerateKey.Name = "buttonGenerateKey";
            this.buttonGenerateKey.Size = new System.Drawing.Size(53, 15);
            this.buttonGenerateKey.TabIndex = 5;
            this.buttonGenerateKey.Text = "Generate";
            this.buttonGenerateKey.UseVisualStyleBackColor = true;
            this.buttonGenerateKey.Visible = false;
            this.buttonGenerateKey.Click += new System.EventHandler(this.buttonGenerateKey_Click);
            // 
            // textBoxCheckKey
            // 
            this.textBoxCheckKey.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBoxCheckKey.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
            this.textBoxCheckKey.Location = new System.Drawing.Point(381, 19);
            this.textBoxCheckKey.Name = "textBoxCheckKey";
            this.textBoxCheckKey.Size = new System.Drawing.Size(11, 23);
            this.textBoxCheckKey.TabIndex = 4;
            this.textBoxCheckKey.Visible = false;
            // 
            // textBoxGenerate
            // 
            this.textBoxGenerate.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBoxGenerate.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
            this.textBoxGenerate.Location = new System.Drawing.Point(398, 16);
            this.textBoxGenerate.Name = "textBoxGenerate";
            this.textBoxGenerate.ReadOnly = true;
            this.textBoxGenerate.Size = new System.Drawing.Size(24, 23);
            this.textBoxGenerate.TabIndex = 3;
            this.textBoxGenerate.Visible = false;
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackgroundImage = global::ralsaza.Properties.Resources.MiredexTOP_Install2_Selmevel;
            this.pictureBox1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.pictureBox1.Location = new System.Drawing.Point(-43, 0);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(524, 74);
            this.pictureBox1.TabIndex = 17;
            this.pictureBox1.TabStop = false;
            // 
            // gbConnectionType
            // 
            this.gbConnectionType.Controls.Add(this.rbNF_Setting_router);
            this.gbConnectionType.Controls.Add(this.cbNF_Setting_autodial);
            this.gbConnectionType.Controls.Add(this.rbNF_Setting_vpn);
            this.gbConnectionType.Controls.Add(this.rbNF_Setting_adsl);
            this.gbConnectionType.Location = new System.Drawing.Point(225, 200);
            this.gbConnectionType.Name = "gbConnectionType";
            this.gbConnectionType.Size = new System.Drawing.Size(245, 114);
            this.gbConnectionType.TabIndex = 18;
            this.gbConnectionType.TabStop = false;
            this.gbConnectionType.Text = "Connection Type";
            // 
            // btnSupport
            // 
            this.btnSupport.Location = new System.Drawing.Point(116, 35);
            this.btnSupport.Name = "btnSupport";
            this.btnSupport.Size = new System.Drawing.Size(94, 29);
            this.btnSupport.TabIndex = 19;
            this.btnSupport.Text = "Remote";
            this.btnSupport.UseVisualStyleBackColor = true;
            this.btnSupport.Click += new System.EventHandler(this.btnRemote_Click);
            // 
            // gbNF_Setting_support
            // 
            this.gbNF_Setting_support.BackColor = System.Drawing.Color.Transparent;
            this.gbNF_Setting_support.Controls.Add(this.lblSupport);
            this.gbNF_Setting_support.Controls.Add(this.btnSupport);
            this.gbNF_Setting_support.Controls.Add(this.button2);
            this.gbNF_Setting_support.Controls.Add(this.button3);
            this.gbNF_Setting_support.Controls.Add(this.button4);
            this.gbNF_Setting_support.Controls.Add(this.textBox1);
            this.gbNF_Setting_support.Controls.Add(this.textBox2);
            this.gbNF_Setting_support.Location = new System.Drawing.Point(3, 223);
            this.gbNF_Setting_support.Name = "gbNF_Setting_support";
            this.gbNF_Setting_support.Size = new System.Drawing.Size(216, 69);
            this.gbNF_Setting_support.TabIndex = 20;
            this.gbNF_Setting_support.TabStop = false;
            this.gbNF_Setting_support.Text = "Support";
            // 
            // lblSupport
            // 
            this.lblSupport.AutoSize = true;
            this.lblSupport.Location = new System.Drawing.Point(7, 19);
            this.lblSupport.Name = "lblSupport";
            this.lblSupport.Size = new System.Drawing.Size(109, 13);
            this.lblSupport.TabIndex = 9;
            this.lblSupport.Text = "Remote Management";
            // 
            // button2
            // 
            this.button2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
            this.button2.Location = new System.Drawing.Point(381, 47);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(43, 16);
            this.button2.TabIndex = 7;
            this.button2.Text = "Remove";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Visible = false;
            // 
            // button3
            // 
            this.button3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
            this.button3.Location = new System.Drawing.Point(322, 38);
            this.button3.Name = "button3";
            this.button3.Size = new System.Drawing.Size(53, 15);
            this.button3.TabIndex = 6;
            this.button3.Text = "Check";
            this.button3.UseVisualStyleBackColor = true;
            this.button3.Visible = false;
            // 
            // button4
            // 
            this.button4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
            this.button4.Location = new System.Drawing.Point(324, 19);
            this.button4.Name = "button4";
            this.button4.Size = new System.Drawing.Size(53, 15);
            this.button4.TabIndex = 5;
            this.button4.Text = "Generate";
            this.button4.UseVisualStyleBackColor = true;
            this.button4.Visible = false;
            // 
            // textBox1
            // 
            this.textBox1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBox1.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
            this.textBox1.Location = new System.Drawing.Point(381, 19);
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new System.Drawing.Size(11, 23);
            this.textBox1.TabIndex = 4;
            this.textBox1.Visible = false;
            // 
            // textBox2
            // 
            this.textBox2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBox2.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
            this.textBox2.Location = new System.Drawing.Point(398, 16);
            this.textBox2.Name = "textBox2";
            this.textBox2.ReadOnly = true;
            this.textBox2.Size = new System.Drawing.Size(24, 23);
            this.textBox2.TabIndex = 3;
            this.textBox2.Visible = false;
            // 
            // NF_Setting
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.ClientSize = new System.Drawing.Size(477, 355);
            this.Controls.Add(this.gbNF_Setting_support);
            this.Controls.Add(this.gbConnectionType);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.gbNF_Setting_uninstall);
            this.Controls.Add(this.btnNF_Setting_cancel);
            this.Controls.Add(this.btnNF_SettingOK);
            this.Controls.Add(this.gbNF_Setting_language);
            this.Controls.Add(this.gbNF_Setting_dialer);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "NF_Setting";
            this.Text = "NF_Setting";
            this.Load += new System.EventHandler(this.NF_Setting_Load);
            this.gbNF_Setting_dialer.ResumeLayout(false);
            this.gbNF_Setting_dialer.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxCredentials)).EndInit();
            this.gbNF_Setting_language.ResumeLayout(false);
            this.gbNF_Setting_uninstall.ResumeLayout(false);
            this.gbNF_Setting_uninstall.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.gbConnectionType.ResumeLayout(false);
            this.gbConnectionType.PerformLayout();
            this.gbNF_Setting_support.ResumeLayout(false);
            this.gbNF_Setting_support.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox gbNF_Setting_language;
        private System.Windows.Forms.ComboBox cbNF_Setting_language;
        private System.Windows.Forms.CheckBox cbNF_Setting_autodial;
        private System.Windows.Forms.RadioButton rbNF_Setting_adsl;
        private System.Windows.Forms.RadioButton rbNF_Setting_vpn;
        private System.Windows.Forms.TextBox tbNF_Setting_username;
        private System.Windows.Forms.Label lblNF_Setting_password;
        private System.Windows.Forms.Label lblNF_Setting_username;
        private System.Windows.Forms.Button btnNF_SettingOK;
        private System.Windows.Forms.GroupBox gbNF_Setting_dialer;
        private System.Windows.Forms.TextBox tbNF_Setting_password;
        private System.Windows.Forms.Button btnNF_Setting_cancel;
        private System.Windows.Forms.Button btnCheckCredentials;
        private System.Windows.Forms.PictureBox pictureBoxCredentials;
        private System.Windows.Forms.GroupBox gbNF_Setting_uninstall;
        private System.Windows.Forms.TextBox textBoxGenerate;
        private System.Windows.Forms.TextBox textBoxCheckKey;
        private System.Windows.Forms.Button buttonGenerateKey;
        private System.Windows.Forms.Button buttonCheckKey;
        private System.Windows.Forms.Button buttonREMOVE;
        private System.Windows.Forms.Button btnUninstall;
        private System.Windows.Forms.Label lblUninstall;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.GroupBox gbConnectionType;
        public System.Windows.Forms.RadioButton rbNF_Setting_router;
        private System.Windows.Forms.Button btnSupport;
        private System.Windows.Forms.GroupBox gbNF_Setting_support;
        private System.Windows.Forms.Label lblSupport;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.Button button3;
        private System.Windows.Forms.Button button4;
        private System.Windows.Forms.TextBox textBox1;
        private System.Windows.Forms.TextBox textBox2;
    }
}
