namespace ralsaza
{
    partial class NF_Validate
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

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NF_Validate));
            this.btnValidate = new System.Windows.Forms.Button();
            this.labelValidateStage2 = new System.Windows.Forms.Label();
            this.labelValidateStage3 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.pbValidateStage8 = new System.Windows.Forms.PictureBox();
            this.labelValidateStage8 = new System.Windows.Forms.Label();
            this.pbValidateStage7 = new System.Windows.Forms.PictureBox();
            this.labelValidateStage7 = new System.Windows.Forms.Label();
            this.pbValidateStage6 = new System.Windows.Forms.PictureBox();
            this.labelValidateStage6 = new System.Windows.Forms.Label();
            this.pbValidateStage5 = new System.Windows.Forms.PictureBox();
            this.labelValidateStage5 = new System.Windows.Forms.Label();
            this.pbValidateStage4 = new System.Windows.Forms.PictureBox();
            this.labelValidateStage4 = new System.Windows.Forms.Label();
            this.labelValidateStage1 = new System.Windows.Forms.Label();
            this.pbValidateStage1 = new System.Windows.Forms.PictureBox();
            this.labelExtIP = new System.Windows.Forms.Label();
            this.labelMiredexConfigNum = new System.Windows.Forms.Label();
            this.pbValidateStage2 = new System.Windows.Forms.PictureBox();
            this.pbValidateStage3 = new System.Windows.Forms.PictureBox();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.btnClose = new System.Windows.Forms.Button();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.bgWorkerValidateManual = new System.ComponentModel.BackgroundWorker();
            this.bgWorkerValidateManualLite = new System.ComponentModel.BackgroundWorker();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbValidateStage8)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbValidateStage7)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbValidateStage6)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbValidateStage5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbValidateStage4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbValidateStage1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbValidateStage2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbValidateStage3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // btnValidate
            // 
            this.btnValidate.Location = new System.Drawing.Point(188, 291);
            this.btnValidate.Name = "btnValidate";
            this.btnValidate.Size = new System.Drawing.Size(75, 23);
            this.btnValidate.TabIndex = 0;
            this.btnValidate.Text = "Validate";
            this.btnValidate.UseVisualStyleBackColor = true;
            this.btnValidate.Click += new System.EventHandler(this.btnValidate_Click);
            // 
            // labelValidateStage2
            // 
            this.labelValidateStage2.AutoSize = true;
            this.labelValidateStage2.Location = new System.Drawing.Point(42, 44);
            this.labelValidateStage2.Name = "labelValidateStage2";
            this.labelValidateStage2.Size = new System.Drawing.Size(131, 13);
            this.labelValidateStage2.TabIndex = 1;
            this.labelValidateStage2.Text = "Retrieve Configuration File";
            // 
            // labelValidateStage3
            // 
            this.labelValidateStage3.AutoSize = true;
            this.labelValidateStage3.Location = new System.Drawing.Point(42, 68);
            this.labelValidateStage3.Name = "labelValidateStage3";
            this.labelValidateStage3.Size = new System.Drawing.Size(78, 13);
            this.labelValidateStage3.TabIndex = 3;
            this.labelValidateStage3.Text = "Get External IP";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.pbValidateStage8);
            this.groupBox1.Controls.Add(this.labelValidateStage8);
            this.groupBox1.Controls.Add(this.pbValidateStage7);
            this.groupBox1.Controls.Add(this.labelValidateStage7);
            this.groupBox1.Controls.Add(this.pbValidateStage6);
            this.groupBox1.Controls.Add(this.labelValidateStage6);
            this.groupBox1.Controls.Add(this.pbValidateStage5);
            this.groupBox1.Controls.Add(this.labelValidateStage5);
            this.groupBox1.Controls.Add(this.pbValidateStage4);
            this.groupBox1.Controls.Add(this.labelValidateStage4);
            this.groupBox1.Controls.Add(this.labelValidateStage1);
            this.groupBox1.Controls.Add(this.pbValidateStage1);
            this.groupBox1.Controls.Add(this.labelExtIP);
            this.groupBox1.Controls.Add(this.labelMiredexConfigNum);
            this.groupBox1.Controls.Add(this.pbValidateStage2);
            this.groupBox1.Controls.Add(this.pbValidateStage3);
            this.groupBox1.Controls.Add(this.labelValidateStage2);
            this.groupBox1.Controls.Add(this.labelValidateStage3);
            this.groupBox1.Location = new System.Drawing.Point(6, 68);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(338, 215);
            this.groupBox1.TabIndex = 5;
            this.groupBox1.TabStop = false;
            // 
            // pbValidateStage8
            // 
            this.pbValidateStage8.BackgroundImage = global::ralsaza.Properties.Resources.question_mark;
            this.pbValidateStage8.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.pbValidateStage8.Location = new System.Drawing.Point(15, 175);
            this.pbValidateStage8.Name = "pbValidateStage8";
            this.pbValidateStage8.Size = new System.Drawing.Size(16, 16);
            this.pbValidateStage8.TabIndex = 18;
            this.pbValidateStage8.TabStop = false;
            // 
            // labelValidateStage8
            // 
            this.labelValidateStage8.AutoSize = true;
            this.labelValidateStage8.Location = new System.Drawing.Point(42, 178);
            this.labelValidateStage8.Name = "labelValidateStage8";
            this.labelValidateStage8.Size = new System.Drawing.Size(91, 13);
            this.labelValidateStage8.TabIndex = 17;
            this.labelValidateStage8.Text = "SWID Verification";
            // 
            // pbValidateStage7
            // 
            this.pbValidateStage7.BackgroundImage = global::ralsaza.Properties.Resources.question_mark;
            this.pbValidateStage7.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.pbValidateStage7.Location = new System.Drawing.Point(15, 153);
            this.pbValidateStage7.Name = "pbValidateStage7";
            this.pbValidateStage7.Size = new System.Drawing.Size(16, 16);
            this.pbValidateStage7.TabIndex = 16;
            this.pbValidateStage7.TabStop = false;
            // 
            // labelValidateStage7
            // 
            this.labelValidateStage7.AutoSize = true;
            this.labelValidateStage7.Location = new System.Drawing.Point(42, 156);
            this.labelValidateStage7.Name = "labelValidateStage7";
            this.labelValidateStage7.Size = new System.Drawing.Size(56, 13);
            this.labelValidateStage7.TabIndex = 15;
            this.labelValidateStage7.Text = "Get SWID";
            // 
            // pbValidateStage6
            // 
            this.pbValidateStage6.BackgroundImage = global::ralsaza.Properties.Resources.question_mark;
            this.pbValidateStage6.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.pbValidateStage6.Location = new System.Drawing.Point(15, 131);
            this.pbValidateStage6.Name = "pbValidateStage6";
            this.pbValidateStage6.Size = new System.Drawing.Size(16, 16);
            this.pbValidateStage6.TabIndex = 14;
            this.pbValidateStage6.TabStop = false;
            // 
            // labelValidateStage6
            // 
            this.labelValidateStage6.AutoSize = true;
            this.labelValidateStage6.Location = new System.Drawing.Point(42, 134);
            this.labelValidateStage6.Name = "labelValidateStage6";
            this.labelValidateStage6.Size = new System.Drawing.Size(85, 13);
            this.labelValidateStage6.TabIndex = 13;
            this.labelValidateStage6.Text = "Get Customer ID";
            // 
            // pbValidateStage5
            // 
            this.pbValidateStage5.BackgroundImage = global::ralsaza.Properties.Resources.question_mark;
            this.pbValidateStage5.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.pbValidateStage5.Location = new System.Drawing.Point(15, 109);
            this.pbValidateStage5.Name = "pbValidateStage5";
            this.pbValidateStage5.Size = new System.Drawing.Size(16, 16);
            this.pbValidateStage5.TabIndex = 12;
            this.pbValidateStage5.TabStop = false;
            // 
            // labelValidateStage5
            // 
            this.labelValidateStage5.AutoSize = true;
            this.labelValidateStage5.Location = new System.Drawing.Point(42, 112);
            this.labelValidateStage5.Name = "labelValidateStage5";
            this.labelValidateStage5.Size = new System.Drawing.Size(80, 13);
            this.labelValidateStage5.TabIndex = 11;
            this.labelValidateStage5.Text = "Get User Name";
            // 
            // pbValidateStage4
            // 
            this.pbValidateStage4.BackgroundImage = global::ralsaza.Properties.Resources.question_mark;
            this.pbValidateStage4.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.pbValidateStage4.Location = new System.Drawing.Point(15, 87);
            this.pbValidateStage4.Name = "pbValidateStage4";
            this.pbValidateStage4.Size = new System.Drawing.Size(16, 16);
            this.pbValidateStage4.TabIndex = 10;
            this.pbValidateStage4.TabStop = false;
            // 
            // labelValidateStage4
            // 
            this.labelValidateStage4.AutoSize = true;
            this.labelValidateStage4.Location = new System.Drawing.Point(42, 90);
            this.labelValidateStage4.Name = "labelValidateStage4";
            this.labelValidateStage4.Size = new System.Drawing.Size(95, 13);
            this.labelValidateStage4.TabIndex = 9;
            this.labelValidateStage4.Text = "Get Profile User ID";
            // 
            // labelValidateStage1
            // 
            this.labelValidateStage1.AutoSize = true;
            this.labelValidateStage1.Location = new System.Drawing.Point(42, 22);
            this.labelValidateStage1.Name = "labelValidateStage1";
            this.labelValidateStage1.Size = new System.Drawing.Size(100, 13);
            this.labelValidateStage1.TabIndex = 8;
            this.labelValidateStage1.Text = "Internet Connection";
            // 
            // pbValidateStage1
            // 
            this.pbValidateStage1.BackgroundImage = global::ralsaza.Properties.Resources.question_mark;
            this.pbValidateStage1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.pbValidateStage1.Location = new System.Drawing.Point(15, 19);
            this.pbValidateStage1.Name = "pbValidateStage1";
            this.pbValidateStage1.Size = new System.Drawing.Size(16, 16);
            this.pbValidateStage1.TabIndex = 7;
            this.pbValidateStage1.TabStop = false;
            // 
            // labelExtIP
            // 
            this.labelExtIP.AutoSize = true;
            this.labelExtIP.Location = new System.Drawing.Point(207, 68);
            this.labelExtIP.Name = "labelExtIP";
            this.labelExtIP.Size = new System.Drawing.Size(70, 13);
            this.labelExtIP.TabIndex = 6;
            this.labelExtIP.Text = "(99.99.99.99)";
            // 
            // labelMiredexConfigNum
            // 
            this.labelMiredexConfigNum.AutoSize = true;
            this.labelMiredexConfigNum.Location = new System.Drawing.Point(191, 44);
            this.labelMiredexConfigNum.Name = "labelMiredexConfigNum";
            this.labelMiredexConfigNum.Size = new System.Drawing.Size(103, 13);
            this.labelMiredexConfigNum.TabIndex = 5;
            this.labelMiredexConfigNum.Text = "(Configuration File 1)";
            // 
            // pbValidateStage2
            // 
            this.pbValidateStage2.BackgroundImage = global::ralsaza.Properties.Resources.question_mark;
            this.pbValidateStage2.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.pbValidateStage2.Location = new System.Drawing.Point(15, 41);
            this.pbValidateStage2.Name = "pbValidateStage2";
            this.pbValidateStage2.Size = new System.Drawing.Size(16, 16);
            this.pbValidateStage2.TabIndex = 2;
            this.pbValidateStage2.TabStop = false;
            // 
            // pbValidateStage3
            // 
            this.pbValidateStage3.BackgroundImage = global::ralsaza.Properties.Resources.question_mark;
            this.pbValidateStage3.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.pbValidateStage3.Location = new System.Drawing.Point(15, 65);
            this.pbValidateStage3.Name = "pbValidateStage3";
            this.pbValidateStage3.Size = new System.Drawing.Size(16, 16);
            this.pbValidateStage3.TabIndex = 4;
            this.pbValidateStage3.TabStop = false;
            // 
            // progressBar1
            // 
            this.progressBar1.Location = new System.Drawing.Point(6, 291);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(176, 23);
            this.progressBar1.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            this.progressBar1.TabIndex = 9;
            // 
            // btnClose
            // 
            this.btnClose.Location = new System.Drawing.Point(269, 291);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 23);
            this.btnClose.TabIndex = 11;
            this.btnClose.Text = "Close";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackgroundImage = global::ralsaza.Properties.Resources.MiredexTOP_Install2;
            this.pictureBox1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.pictureBox1.Location = new System.Drawing.Point(-170, -2);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(521, 73);
            this.pictureBox1.TabIndex = 10;
            this.pictureBox1.TabStop = false;
            // 
            // bgWorkerValidateManual
            // 
            this.bgWorkerValidateManual.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bgWorkerValidateManual_DoWork);
            // 
            // bgWorkerValidateManualLite
            // 
            this.bgWorkerValidateManualLite.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bgWorkerValidateManualLite_DoWork);
            // 
            // NF_Validate
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.ClientSize = new System.Drawing.Size(351, 320);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.progressBar1);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.btnValidate);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(526, 500);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(100, 300);
            this.Name = "NF_Validate";
            this.Text = "NF_Validate";
            this.Load += new System.EventHandler(this.NF_Validate_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbValidateStage8)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbValidateStage7)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbValidateStage6)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbValidateStage5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbValidateStage4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbValidateStage1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbValidateStage2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbValidateStage3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.Button btnValidate;
        private System.Windows.Forms.Label labelValidateStage2;
        private System.Windows.Forms.PictureBox pbValidateStage2;
        private System.Windows.Forms.Label labelValidateStage3;
        private System.Windows.Forms.PictureBox pbValidateStage3;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label labelMiredexConfigNum;
        private System.Windows.Forms.Label labelExtIP;
        private System.Windows.Forms.Label labelValidateStage1;
        private System.Windows.Forms.PictureBox pbValidateStage1;
        private System.Windows.Forms.ProgressBar progressBar1;
        private System.Windows.Forms.PictureBox pbValidateStage8;
        private System.Windows.Forms.Label labelValidateStage8;
        private System.Windows.Forms.PictureBox pbValidateStage7;
        private System.Windows.Forms.Label labelValidateStage7;
        private System.Windows.Forms.PictureBox pbValidateStage6;
        private System.Windows.Forms.Label labelValidateStage6;
        private System.Windows.Forms.PictureBox pbValidateStage5;
        private System.Windows.Forms.Label labelValidateStage5;
        private System.Windows.Forms.PictureBox pbValidateStage4;
        private System.Windows.Forms.Label labelValidateStage4;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Button btnClose;
        private System.ComponentModel.BackgroundWorker bgWorkerValidateManual;
        private System.ComponentModel.BackgroundWorker bgWorkerValidateManualLite;
    }
}
