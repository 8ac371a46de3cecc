namespace ObvaZo
{
    partial class NF_Uninstall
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
            this.lblNF_Uninstall = new System.Windows.Forms.Label();
            this.btnNF_Uninstall_yes = new System.Windows.Forms.Button();
            this.btnNF_Uninstall_no = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblNF_Uninstall
            // 
            this.lblNF_Uninstall.Location = new System.Drawing.Point(12, 12);
            this.lblNF_Uninstall.Name = "lblNF_Uninstall";
            this.lblNF_Uninstall.Size = new System.Drawing.Size(296, 70);
            this.lblNF_Uninstall.TabIndex = 0;
            this.lblNF_Uninstall.Text = "lblNF_Uninstall";
            // 
            // btnNF_Uninstall_yes
            // 
            this.btnNF_Uninstall_yes.Location = new System.Drawing.Point(12, 90);
            this.btnNF_Uninstall_yes.Name = "btnNF_Uninstall_yes";
            this.btnNF_Uninstall_yes.Size = new System.Drawing.Size(90, 26);
            this.btnNF_Uninstall_yes.TabIndex = 1;
            this.btnNF_Uninstall_yes.Text = "Uninstall";
            this.btnNF_Uninstall_yes.UseVisualStyleBackColor = true;
            this.btnNF_Uninstall_yes.Click += new System.EventHandler(this.btnNF_Uninstall_yes_Click);
            // 
            // btnNF_Uninstall_no
            // 
            this.btnNF_Uninstall_no.Location = new System.Drawing.Point(218, 90);
            this.btnNF_Uninstall_no.Name = "btnNF_Uninstall_no";
            this.btnNF_Uninstall_no.Size = new System.Drawing.Size(90, 26);
            this.btnNF_Uninstall_no.TabIndex = 2;
            this.btnNF_Uninstall_no.Text = "No";
            this.btnNF_Uninstall_no.UseVisualStyleBackColor = true;
            this.btnNF_Uninstall_no.Click += new System.EventHandler(this.btnNF_Uninstall_no_Click);
            // 
            // NF_Uninstall
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(320, 128);
            this.Controls.Add(this.lblNF_Uninstall);
            this.Controls.Add(this.btnNF_Uninstall_yes);
            this.Controls.Add(this.btnNF_Uninstall_no);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "NF_Uninstall";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "NF_Uninstall";
            this.Load += new System.EventHandler(this.NF_Uninstall_Load);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label lblNF_Uninstall;
        private System.Windows.Forms.Button btnNF_Uninstall_yes;
        private System.Windows.Forms.Button btnNF_Uninstall_no;
    }
}
