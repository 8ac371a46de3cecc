namespace FullInstall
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
            this.pbNF_Banner = new System.Windows.Forms.PictureBox();
            this.pbNF_Logo = new System.Windows.Forms.PictureBox();
            this.lblNF_Welcome = new System.Windows.Forms.Label();
            this.lblNF_Username = new System.Windows.Forms.Label();
            this.tbNF_Username = new System.Windows.Forms.TextBox();
            this.lblNF_Password = new System.Windows.Forms.Label();
            this.tbNF_Password = new System.Windows.Forms.TextBox();
            this.pbNF_Settings = new System.Windows.Forms.PictureBox();
            this.lblNF_Settings = new System.Windows.Forms.Label();
            this.pbNF_Files = new System.Windows.Forms.PictureBox();
            this.lblNF_Files = new System.Windows.Forms.Label();
            this.pbNF_Driver = new System.Windows.Forms.PictureBox();
            this.lblNF_Driver = new System.Windows.Forms.Label();
            this.pbNF_Config = new System.Windows.Forms.PictureBox();
            this.lblNF_Config = new System.Windows.Forms.Label();
            this.pbNF_Register = new System.Windows.Forms.PictureBox();
            this.lblNF_Register = new System.Windows.Forms.Label();
            this.pbNF_AutoStart = new System.Windows.Forms.PictureBox();
            this.lblNF_AutoStart = new System.Windows.Forms.Label();
            this.pbNF_Start = new System.Windows.Forms.PictureBox();
            this.lblNF_Start = new System.Windows.Forms.Label();
            this.btnNF_Install = new System.Windows.Forms.Button();
            this.btnNF_Close = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.pbNF_Banner)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbNF_Logo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbNF_Settings)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbNF_Files)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbNF_Driver)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbNF_Config)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbNF_Register)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbNF_AutoStart)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbNF_Start)).BeginInit();
            this.SuspendLayout();
            // 
            // pbNF_Banner
            // 
            this.pbNF_Banner.BackgroundImage = global::FullInstall.Properties.Resources.MiredexTOP_Install2;
            this.pbNF_Banner.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.pbNF_Banner.Location = new System.Drawing.Point(0, 0);
            this.pbNF_Banner.Name = "pbNF_Banner";
            this.pbNF_Banner.Size = new System.Drawing.Size(460, 64);
            this.pbNF_Banner.TabIndex = 0;
            this.pbNF_Banner.TabStop = false;
            // 
            // pbNF_Logo
            // 
            this.pbNF_Logo.BackgroundImage = global::FullInstall.Properties.Resources.MiredexLOGO;
            this.pbNF_Logo.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.pbNF_Logo.Location = new System.Drawing.Point(12, 72);
            this.pbNF_Logo.Name = "pbNF_Logo";
            this.pbNF_Logo.Size = new System.Drawing.Size(96, 48);
            this.pbNF_Logo.TabIndex = 1;
            this.pbNF_Logo.TabStop = false;
            // 
            // lblNF_Welcome
            // 
            this.lblNF_Welcome.Location = new System.Drawing.Point(120, 76);
            this.lblNF_Welcome.Name = "lblNF_Welcome";
            this.lblNF_Welcome.Size = new System.Drawing.Size(328, 40);
            this.lblNF_Welcome.TabIndex = 2;
            this.lblNF_Welcome.Text = "Enter your ADSL user name and password, then click Install.";
            // 
            // lblNF_Username
            // 
            this.lblNF_Username.Location = new System.Drawing.Point(12, 135);
            this.lblNF_Username.Name = "lblNF_Username";
            this.lblNF_Username.Size = new System.Drawing.Size(130, 17);
            this.lblNF_Username.TabIndex = 3;
            this.lblNF_Username.Text = "User name";
            // 
            // tbNF_Username
            // 
            this.tbNF_Username.Location = new System.Drawing.Point(150, 132);
            this.tbNF_Username.Name = "tbNF_Username";
            this.tbNF_Username.Size = new System.Drawing.Size(200, 20);
            this.tbNF_Username.TabIndex = 4;
            // 
            // lblNF_Password
            // 
            this.lblNF_Password.Location = new System.Drawing.Point(12, 163);
            this.lblNF_Password.Name = "lblNF_Password";
            this.lblNF_Password.Size = new System.Drawing.Size(130, 17);
            this.lblNF_Password.TabIndex = 5;
            this.lblNF_Password.Text = "Password";
            // 
            // tbNF_Password
            // 
            this.tbNF_Password.Location = new System.Drawing.Point(150, 160);
            this.tbNF_Password.Name = "tbNF_Password";
            this.tbNF_Password.PasswordChar = '*';
            this.tbNF_Password.Size = new System.Drawing.Size(200, 20);
            this.tbNF_Password.TabIndex = 6;
            // 
            // pbNF_Settings
            // 
            this.pbNF_Settings.BackgroundImage = global::FullInstall.Properties.Resources.question_mark;
            this.pbNF_Settings.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.pbNF_Settings.Location = new System.Drawing.Point(15, 196);
            this.pbNF_Settings.Name = "pbNF_Settings";
            this.pbNF_Settings.Size = new System.Drawing.Size(16, 16);
            this.pbNF_Settings.TabIndex = 7;
            this.pbNF_Settings.TabStop = false;
            // 
            // lblNF_Settings
            // 
            this.lblNF_Settings.Location = new System.Drawing.Point(42, 197);
            this.lblNF_Settings.Name = "lblNF_Settings";
            this.lblNF_Settings.Size = new System.Drawing.Size(300, 17);
            this.lblNF_Settings.TabIndex = 8;
            this.lblNF_Settings.Text = "Save the settings";
            // 
            // pbNF_Files
            // 
            this.pbNF_Files.BackgroundImage = global::FullInstall.Properties.Resources.question_mark;
            this.pbNF_Files.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.pbNF_Files.Location = new System.Drawing.Point(15, 220);
            this.pbNF_Files.Name = "pbNF_Files";
            this.pbNF_Files.Size = new System.Drawing.Size(16, 16);
            this.pbNF_Files.TabIndex = 9;
            this.pbNF_Files.TabStop = false;
            // 
            // lblNF_Files
            // 
            this.lblNF_Files.Location = new System.Drawing.Point(42, 221);
            this.lblNF_Files.Name = "lblNF_Files";
            this.lblNF_Files.Size = new System.Drawing.Size(300, 17);
            this.lblNF_Files.TabIndex = 10;
            this.lblNF_Files.Text = "Keep the product files";
            // 
            // pbNF_Driver
            // 
            this.pbNF_Driver.BackgroundImage = global::FullInstall.Properties.Resources.question_mark;
            this.pbNF_Driver.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.pbNF_Driver.Location = new System.Drawing.Point(15, 244);
            this.pbNF_Driver.Name = "pbNF_Driver";
            this.pbNF_Driver.Size = new System.Drawing.Size(16, 16);
            this.pbNF_Driver.TabIndex = 11;
            this.pbNF_Driver.TabStop = false;
            // 
            // lblNF_Driver
            // 
            this.lblNF_Driver.Location = new System.Drawing.Point(42, 245);
            this.lblNF_Driver.Name = "lblNF_Driver";
            this.lblNF_Driver.Size = new System.Drawing.Size(300, 17);
            this.lblNF_Driver.TabIndex = 12;
            this.lblNF_Driver.Text = "Install the driver";
            // 
            // pbNF_Config
            // 
            this.pbNF_Config.BackgroundImage = global::FullInstall.Properties.Resources.question_mark;
            this.pbNF_Config.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.pbNF_Config.Location = new System.Drawing.Point(15, 268);
            this.pbNF_Config.Name = "pbNF_Config";
            this.pbNF_Config.Size = new System.Drawing.Size(16, 16);
            this.pbNF_Config.TabIndex = 13;
            this.pbNF_Config.TabStop = false;
            // 
            // lblNF_Config
            // 
            this.lblNF_Config.Location = new System.Drawing.Point(42, 269);
            this.lblNF_Config.Name = "lblNF_Config";
            this.lblNF_Config.Size = new System.Drawing.Size(300, 17);
            this.lblNF_Config.TabIndex = 14;
            this.lblNF_Config.Text = "Get the configuration file";
            // 
            // pbNF_Register
            // 
            this.pbNF_Register.BackgroundImage = global::FullInstall.Properties.Resources.question_mark;
            this.pbNF_Register.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.pbNF_Register.Location = new System.Drawing.Point(15, 292);
            this.pbNF_Register.Name = "pbNF_Register";
            this.pbNF_Register.Size = new System.Drawing.Size(16, 16);
            this.pbNF_Register.TabIndex = 15;
            this.pbNF_Register.TabStop = false;
            // 
            // lblNF_Register
            // 
            this.lblNF_Register.Location = new System.Drawing.Point(42, 293);
            this.lblNF_Register.Name = "lblNF_Register";
            this.lblNF_Register.Size = new System.Drawing.Size(300, 17);
            this.lblNF_Register.TabIndex = 16;
            this.lblNF_Register.Text = "Register this installation";
            // 
            // pbNF_AutoStart
            // 
            this.pbNF_AutoStart.BackgroundImage = global::FullInstall.Properties.Resources.question_mark;
            this.pbNF_AutoStart.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.pbNF_AutoStart.Location = new System.Drawing.Point(15, 316);
            this.pbNF_AutoStart.Name = "pbNF_AutoStart";
            this.pbNF_AutoStart.Size = new System.Drawing.Size(16, 16);
            this.pbNF_AutoStart.TabIndex = 17;
            this.pbNF_AutoStart.TabStop = false;
            // 
            // lblNF_AutoStart
            // 
            this.lblNF_AutoStart.Location = new System.Drawing.Point(42, 317);
            this.lblNF_AutoStart.Name = "lblNF_AutoStart";
            this.lblNF_AutoStart.Size = new System.Drawing.Size(300, 17);
            this.lblNF_AutoStart.TabIndex = 18;
            this.lblNF_AutoStart.Text = "Start with Windows";
            // 
            // pbNF_Start
            // 
            this.pbNF_Start.BackgroundImage = global::FullInstall.Properties.Resources.question_mark;
            this.pbNF_Start.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.pbNF_Start.Location = new System.Drawing.Point(15, 340);
            this.pbNF_Start.Name = "pbNF_Start";
            this.pbNF_Start.Size = new System.Drawing.Size(16, 16);
            this.pbNF_Start.TabIndex = 19;
            this.pbNF_Start.TabStop = false;
            // 
            // lblNF_Start
            // 
            this.lblNF_Start.Location = new System.Drawing.Point(42, 341);
            this.lblNF_Start.Name = "lblNF_Start";
            this.lblNF_Start.Size = new System.Drawing.Size(300, 17);
            this.lblNF_Start.TabIndex = 20;
            this.lblNF_Start.Text = "Start the program";
            // 
            // btnNF_Install
            // 
            this.btnNF_Install.Location = new System.Drawing.Point(252, 374);
            this.btnNF_Install.Name = "btnNF_Install";
            this.btnNF_Install.Size = new System.Drawing.Size(92, 28);
            this.btnNF_Install.TabIndex = 21;
            this.btnNF_Install.Text = "Install";
            this.btnNF_Install.UseVisualStyleBackColor = true;
            this.btnNF_Install.Click += new System.EventHandler(this.btnNF_Install_Click);
            // 
            // btnNF_Close
            // 
            this.btnNF_Close.Location = new System.Drawing.Point(356, 374);
            this.btnNF_Close.Name = "btnNF_Close";
            this.btnNF_Close.Size = new System.Drawing.Size(92, 28);
            this.btnNF_Close.TabIndex = 22;
            this.btnNF_Close.Text = "Close";
            this.btnNF_Close.UseVisualStyleBackColor = true;
            this.btnNF_Close.Click += new System.EventHandler(this.btnNF_Close_Click);
            // 
            // MainForm
            // 
            this.AcceptButton = this.btnNF_Install;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(460, 414);
            this.Controls.Add(this.pbNF_Banner);
            this.Controls.Add(this.pbNF_Logo);
            this.Controls.Add(this.lblNF_Welcome);
            this.Controls.Add(this.lblNF_Username);
            this.Controls.Add(this.tbNF_Username);
            this.Controls.Add(this.lblNF_Password);
            this.Controls.Add(this.tbNF_Password);
            this.Controls.Add(this.pbNF_Settings);
            this.Controls.Add(this.lblNF_Settings);
            this.Controls.Add(this.pbNF_Files);
            this.Controls.Add(this.lblNF_Files);
            this.Controls.Add(this.pbNF_Driver);
            this.Controls.Add(this.lblNF_Driver);
            this.Controls.Add(this.pbNF_Config);
            this.Controls.Add(this.lblNF_Config);
            this.Controls.Add(this.pbNF_Register);
            this.Controls.Add(this.lblNF_Register);
            this.Controls.Add(this.pbNF_AutoStart);
            this.Controls.Add(this.lblNF_AutoStart);
            this.Controls.Add(this.pbNF_Start);
            this.Controls.Add(this.lblNF_Start);
            this.Controls.Add(this.btnNF_Install);
            this.Controls.Add(this.btnNF_Close);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = global::FullInstall.Properties.Resources.nf_icon_green;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MainForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Installation";
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.Shown += new System.EventHandler(this.MainForm_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.pbNF_Banner)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbNF_Logo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbNF_Settings)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbNF_Files)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbNF_Driver)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbNF_Config)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbNF_Register)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbNF_AutoStart)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbNF_Start)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.PictureBox pbNF_Banner;
        private System.Windows.Forms.PictureBox pbNF_Logo;
        private System.Windows.Forms.Label lblNF_Welcome;
        private System.Windows.Forms.Label lblNF_Username;
        public System.Windows.Forms.TextBox tbNF_Username;
        private System.Windows.Forms.Label lblNF_Password;
        public System.Windows.Forms.TextBox tbNF_Password;
        public System.Windows.Forms.PictureBox pbNF_Settings;
        private System.Windows.Forms.Label lblNF_Settings;
        public System.Windows.Forms.PictureBox pbNF_Files;
        private System.Windows.Forms.Label lblNF_Files;
        public System.Windows.Forms.PictureBox pbNF_Driver;
        private System.Windows.Forms.Label lblNF_Driver;
        public System.Windows.Forms.PictureBox pbNF_Config;
        private System.Windows.Forms.Label lblNF_Config;
        public System.Windows.Forms.PictureBox pbNF_Register;
        private System.Windows.Forms.Label lblNF_Register;
        public System.Windows.Forms.PictureBox pbNF_AutoStart;
        private System.Windows.Forms.Label lblNF_AutoStart;
        public System.Windows.Forms.PictureBox pbNF_Start;
        private System.Windows.Forms.Label lblNF_Start;
        private System.Windows.Forms.Button btnNF_Install;
        private System.Windows.Forms.Button btnNF_Close;
    }
}
