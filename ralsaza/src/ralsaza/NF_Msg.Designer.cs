namespace ralsaza
{
    partial class NF_Msg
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
            this.tbNF_Msg = new System.Windows.Forms.TextBox();
            this.btnNF_Msg_no = new System.Windows.Forms.Button();
            this.btnNF_Msg_yes = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // tbNF_Msg
            // 
            this.tbNF_Msg.BackColor = System.Drawing.Color.White;
            this.tbNF_Msg.Location = new System.Drawing.Point(12, 12);
            this.tbNF_Msg.Multiline = true;
            this.tbNF_Msg.Name = "tbNF_Msg";
            this.tbNF_Msg.ReadOnly = true;
            this.tbNF_Msg.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.tbNF_Msg.Size = new System.Drawing.Size(218, 118);
            this.tbNF_Msg.TabIndex = 5;
            // 
            // btnNF_Msg_no
            // 
            this.btnNF_Msg_no.Location = new System.Drawing.Point(155, 136);
            this.btnNF_Msg_no.Name = "btnNF_Msg_no";
            this.btnNF_Msg_no.Size = new System.Drawing.Size(75, 23);
            this.btnNF_Msg_no.TabIndex = 4;
            this.btnNF_Msg_no.Text = "No";
            this.btnNF_Msg_no.UseVisualStyleBackColor = true;
            this.btnNF_Msg_no.Click += new System.EventHandler(this.btnNF_Msg_no_Click);
            // 
            // btnNF_Msg_yes
            // 
            this.btnNF_Msg_yes.Location = new System.Drawing.Point(12, 136);
            this.btnNF_Msg_yes.Name = "btnNF_Msg_yes";
            this.btnNF_Msg_yes.Size = new System.Drawing.Size(75, 23);
            this.btnNF_Msg_yes.TabIndex = 3;
            this.btnNF_Msg_yes.Text = "Yes";
            this.btnNF_Msg_yes.UseVisualStyleBackColor = true;
            this.btnNF_Msg_yes.Click += new System.EventHandler(this.btnNF_Msg_yes_Click);
            // 
            // NF_Msg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(246, 178);
            this.ControlBox = false;
            this.Controls.Add(this.tbNF_Msg);
            this.Controls.Add(this.btnNF_Msg_no);
            this.Controls.Add(this.btnNF_Msg_yes);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "NF_Msg";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "NF_Msg";
            this.TopMost = true;
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        public System.Windows.Forms.TextBox tbNF_Msg;
        public System.Windows.Forms.Button btnNF_Msg_no;
        public System.Windows.Forms.Button btnNF_Msg_yes;
    }
}
