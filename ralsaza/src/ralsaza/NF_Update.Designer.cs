namespace ralsaza
{
    partial class NF_Update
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
            this.backgroundWorker1 = new System.ComponentModel.BackgroundWorker();
            this.btnNF_Update_download = new System.Windows.Forms.Button();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.labelPercentage = new System.Windows.Forms.Label();
            this.btnNF_Update_cancel = new System.Windows.Forms.Button();
            this.labelCurrentVersionSVC = new System.Windows.Forms.Label();
            this.labelLatestVersionSVC = new System.Windows.Forms.Label();
            this.labelCurrentVersionSVCNum = new System.Windows.Forms.Label();
            this.labelLatestVersionSVCNum = new System.Windows.Forms.Label();
            this.gbVersion = new System.Windows.Forms.GroupBox();
            this.btnClose = new System.Windows.Forms.Button();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.labelCurrentVersionDRV = new System.Windows.Forms.Label();
            this.labelLatestVersionDRVNum = new System.Windows.Forms.Label();
            this.labelLatestVersionDRV = new System.Windows.Forms.Label();
            this.labelCurrentVersionDRVNum = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.gbVersion.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // backgroundWorker1
            // 
            this.backgroundWorker1.WorkerReportsProgress = true;
            this.backgroundWorker1.WorkerSupportsCancellation = true;
            this.backgroundWorker1.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorker1_DoWork);
            this.backgroundWorker1.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorker1_RunWorkerCompleted);
            this.backgroundWorker1.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.backgroundWorker1_ProgressChanged);
            // 
            // btnNF_Update_download
            // 
            this.btnNF_Update_download.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
            this.btnNF_Update_download.Location = new System.Drawing.Point(213, 59);
            this.btnNF_Update_download.Name = "btnNF_Update_download";
            this.btnNF_Update_download.Size = new System.Drawing.Size(87, 26);
            this.btnNF_Update_download.TabIndex = 5;
            this.btnNF_Update_download.Text = "Update Now";
            this.btnNF_Update_download.UseVisualStyleBackColor = true;
            this.btnNF_Update_download.Click += new System.EventHandler(this.btnNF_Update_download_Click);
            // 
            // progressBar1
            // 
            this.progressBar1.Location = new System.Drawing.Point(7, 165);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(191, 23);
            this.progressBar1.TabIndex = 6;
            // 
            // labelPercentage
            // 
            this.labelPercentage.AutoSize = true;
            this.labelPercentage.BackColor = System.Drawing.Color.Transparent;
            this.labelPercentage.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
            this.labelPercentage.Location = new System.Drawing.Point(225, 166);
            this.labelPercentage.Name = "labelPercentage";
            this.labelPercentage.Size = new System.Drawing.Size(59, 20);
            this.labelPercentage.TabIndex = 7;
            this.labelPercentage.Text = "100 %";
            // 
            // btnNF_Update_cancel
            // 
            this.btnNF_Update_cancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
            this.btnNF_Update_cancel.Location = new System.Drawing.Point(213, 88);
            this.btnNF_Update_cancel.Name = "btnNF_Update_cancel";
            this.btnNF_Update_cancel.Size = new System.Drawing.Size(87, 26);
            this.btnNF_Update_cancel.TabIndex = 8;
            this.btnNF_Update_cancel.Text = "Cancel";
            this.btnNF_Update_cancel.UseVisualStyleBackColor = true;
            this.btnNF_Update_cancel.Click += new System.EventHandler(this.btnNF_Update_cancel_Click);
            // 
            // labelCurrentVersionSVC
            // 
            this.labelCurrentVersionSVC.AutoSize = true;
            this.labelCurrentVersionSVC.BackColor = System.Drawing.Color.Transparent;
            this.labelCurrentVersionSVC.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
            this.labelCurrentVersionSVC.Location = new System.Drawing.Point(6, 26);
            this.labelCurrentVersionSVC.Name = "labelCurrentVersionSVC";
            this.labelCurrentVersionSVC.Size = new System.Drawing.Size(118, 13);
            this.labelCurrentVersionSVC.TabIndex = 9;
            this.labelCurrentVersionSVC.Text = "Current Service Version";
            // 
            // labelLatestVersionSVC
            // 
            this.labelLatestVersionSVC.AutoSize = true;
            this.labelLatestVersionSVC.BackColor = System.Drawing.Color.Transparent;
            this.labelLatestVersionSVC.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
            this.labelLatestVersionSVC.Location = new System.Drawing.Point(6, 46);
            this.labelLatestVersionSVC.Name = "labelLatestVersionSVC";
            this.labelLatestVersionSVC.Size = new System.Drawing.Size(113, 13);
            this.labelLatestVersionSVC.TabIndex = 10;
            this.labelLatestVersionSVC.Text = "Latest Service Version";
            // 
            // labelCurrentVersionSVCNum
            // 
            this.labelCurrentVersionSVCNum.AutoSize = true;
            this.labelCurrentVersionSVCNum.BackColor = System.Drawing.Color.Transparent;
            this.labelCurrentVersionSVCNum.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
            this.labelCurrentVersionSVCNum.Location = new System.Drawing.Point(154, 26);
            this.labelCurrentVersionSVCNum.Name = "labelCurrentVersionSVCNum";
            this.labelCurrentVersionSVCNum.Size = new System.Drawing.Size(25, 13);
            this.labelCurrentVersionSVCNum.TabIndex = 11;
            this.labelCurrentVersionSVCNum.Text = "1.0";
            this.labelCurrentVersionSVCNum.Click += new System.EventHandler(this.labelCurrentVersion_Click);
            // 
            // labelLatestVersionSVCNum
            // 
            this.labelLatestVersionSVCNum.AutoSize = true;
            this.labelLatestVersionSVCNum.BackColor = System.Drawing.Color.Transparent;
            this.labelLatestVersionSVCNum.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
            this.labelLatestVersionSVCNum.Location = new System.Drawing.Point(154, 46);
            this.labelLatestVersionSVCNum.Name = "labelLatestVersionSVCNum";
            this.labelLatestVersionSVCNum.Size = new System.Drawing.Size(25, 13);
            this.labelLatestVersionSVCNum.TabIndex = 12;
            this.labelLatestVersionSVCNum.Text = "1.0";
            // 
            // gbVersion
            // 
            this.gbVersion.BackColor = System.Drawing.Color.Transparent;
            this.gbVersion.Controls.Add(this.label1);
            this.gbVersion.Controls.Add(this.labelCurrentVersionDRV);
            this.gbVersion.Controls.Add(this.labelLatestVersionDRVNum);
            this.gbVersion.Controls.Add(this.labelLatestVersionDRV);
            this.gbVersion.Controls.Add(this.labelCurrentVersionDRVNum);
            this.gbVersion.Controls.Add(this.labelCurrentVersionSVC);
            this.gbVersion.Controls.Add(this.labelLatestVersionSVCNum);
            this.gbVersion.Controls.Add(this.labelLatestVersionSVC);
            this.gbVersion.Controls.Add(this.labelCurrentVersionSVCNum);
            this.gbVersion.Location = new System.Drawing.Point(7, 47);
            this.gbVersion.Name = "gbVersion";
            this.gbVersion.Size = new System.Drawing.Size(200, 113);
            this.gbVersion.TabIndex = 13;
            this.gbVersion.TabStop = false;
            this.gbVersion.Text = "Versions";
            this.gbVersion.Enter += new System.EventHandler(this.gbVersion_Enter);
            // 
            // btnClose
            // 
            this.btnClose.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
            this.btnClose.Location = new System.Drawing.Point(213, 120);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(87, 26);
            this.btnClose.TabIndex = 14;
            this.btnClose.Text = "Close";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackgroundImage = global::ralsaza.Properties.Resources.MiredexTOP_Install2;
            this.pictureBox1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.pictureBox1.Location = new System.Drawing.Point(-1, -1);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(311, 44);
            this.pictureBox1.TabIndex = 15;
            this.pictureBox1.TabStop = false;
            // 
            // labelCurrentVersionDRV
            // 
            this.labelCurrentVersionDRV.AutoSize = true;
            this.labelCurrentVersionDRV.BackColor = System.Drawing.Color.Transparent;
            this.labelCurrentVersionDRV.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
            this.labelCurrentVersionDRV.Location = new System.Drawing.Point(6, 73);
            this.labelCurrentVersionDRV.Name = "labelCurrentVersionDRV";
            this.labelCurrentVersionDRV.Size = new System.Drawing.Size(110, 13);
            this.labelCurrentVersionDRV.TabIndex = 13;
            this.labelCurrentVersionDRV.Text = "Current Driver Version";
            // 
            // labelLatestVersionDRVNum
            // 
            this.labelLatestVersionDRVNum.AutoSize = true;
            this.labelLatestVersionDRVNum.BackColor = System.Drawing.Color.Transparent;
            this.labelLatestVersionDRVNum.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
            this.labelLatestVersionDRVNum.Location = new System.Drawing.Point(154, 93);
            this.labelLatestVersionDRVNum.Name = "labelLatestVersionDRVNum";
            this.labelLatestVersionDRVNum.Size = new System.Drawing.Size(25, 13);
            this.labelLatestVersionDRVNum.TabIndex = 16;
            this.labelLatestVersionDRVNum.Text = "1.0";
            // 
            // labelLatestVersionDRV
            // 
            this.labelLatestVersionDRV.AutoSize = true;
            this.labelLatestVersionDRV.BackColor = System.Drawing.Color.Transparent;
            this.labelLatestVersionDRV.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
            this.labelLatestVersionDRV.Location = new System.Drawing.Point(6, 93);
            this.labelLatestVersionDRV.Name = "labelLatestVersionDRV";
            this.labelLatestVersionDRV.Size = new System.Drawing.Size(105, 13);
            this.labelLatestVersionDRV.TabIndex = 14;
            this.labelLatestVersionDRV.Text = "Latest Driver Version";
            // 
            // labelCurrentVersionDRVNum
            // 
            this.labelCurrentVersionDRVNum.AutoSize = true;
            this.labelCurrentVersionDRVNum.BackColor = System.Drawing.Color.Transparent;
            this.labelCurrentVersionDRVNum.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
            this.labelCurrentVersionDRVNum.Location = new System.Drawing.Point(154, 73);
            this.labelCurrentVersionDRVNum.Name = "labelCurrentVersionDRVNum";
            this.labelCurrentVersionDRVNum.Size = new System.Drawing.Size(25, 13);
            this.labelCurrentVersionDRVNum.TabIndex = 15;
            this.labelCurrentVersionDRVNum.Text = "1.0";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(15, 59);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(169, 13);
            this.label1.TabIndex = 17;
            this.label1.Text = "------------------------------------------------------";
            // 
            // NF_Update
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.ClientSize = new System.Drawing.Size(307, 196);
            this.ControlBox = false;
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.gbVersion);
            this.Controls.Add(this.btnNF_Update_cancel);
            this.Controls.Add(this.labelPercentage);
            this.Controls.Add(this.progressBar1);
            this.Controls.Add(this.btnNF_Update_download);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "NF_Update";
            this.Text = "NF_Update";
            this.Load += new System.EventHandler(this.NF_Update_Load);
            this.gbVersion.ResumeLayout(false);
            this.gbVersion.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.ComponentModel.BackgroundWorker backgroundWorker1;
        private System.Windows.Forms.Button btnNF_Update_download;
        private System.Windows.Forms.ProgressBar progressBar1;
        private System.Windows.Forms.Label labelPercentage;
        private System.Windows.Forms.Button btnNF_Update_cancel;
        private System.Windows.Forms.Label labelCurrentVersionSVC;
        private System.Windows.Forms.Label labelLatestVersionSVC;
        private System.Windows.Forms.Label labelCurrentVersionSVCNum;
        private System.Windows.Forms.Label labelLatestVersionSVCNum;
        private System.Windows.Forms.GroupBox gbVersion;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Label labelCurrentVersionDRV;
        private System.Windows.Forms.Label labelLatestVersionDRVNum;
        private System.Windows.Forms.Label labelLatestVersionDRV;
        private System.Windows.Forms.Label labelCurrentVersionDRVNum;
        private System.Windows.Forms.Label label1;
    }
}
