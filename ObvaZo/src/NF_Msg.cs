/*
 * Shows a yes/no prompt: a borderless, read-only, scrollable text box holds the message, and each
 * button records its answer in DialogResult and closes the form.
 */
using System;
using System.Windows.Forms;
using System.Runtime;
using System.Drawing;
using System.Net.NetworkInformation;
using System.Net.Mime;
using DotRas;
  


namespace ObvaZo
{
    public class NF_Msg : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components;
        public System.Windows.Forms.TextBox tbNF_Msg;
        public System.Windows.Forms.Button btnNF_Msg_no;
        public System.Windows.Forms.Button btnNF_Msg_yes;

        public NF_Msg()
        {
           InitializeComponent();
        }

        private void btnNF_Msg_yes_Click(object sender, EventArgs e)
        {
            // Setting DialogResult before Close lets a ShowDialog caller read Yes afterwards.
            this.DialogResult = DialogResult.Yes;
            this.Close();
        }

        private void btnNF_Msg_no_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.No;
            this.Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// ControlBox is turned off, so the title bar has no close button and the two buttons are
        /// the visible way out.
        /// </summary>
        private void InitializeComponent()
        {
         
            this.tbNF_Msg = new System.Windows.Forms.TextBox();
            this.btnNF_Msg_no = new System.Windows.Forms.Button();
            this.btnNF_Msg_yes = new System.Windows.Forms.Button();
            this.SuspendLayout();

            this.tbNF_Msg.BackColor = System.Drawing.SystemColors.Control;
            this.tbNF_Msg.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.tbNF_Msg.Location = new System.Drawing.Point(12, 12);
            this.tbNF_Msg.Multiline = true;
            this.tbNF_Msg.Name = "tbNF_Msg";
            this.tbNF_Msg.ReadOnly = true;
            this.tbNF_Msg.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.tbNF_Msg.Size = new System.Drawing.Size(218, 118);
            this.tbNF_Msg.TabIndex = 5;


            this.btnNF_Msg_no.BackColor = System.Drawing.SystemColors.Control;
            this.btnNF_Msg_no.Location = new System.Drawing.Point(155, 136);
            this.btnNF_Msg_no.Name = "btnNF_Msg_no";
            this.btnNF_Msg_no.Size = new System.Drawing.Size(75, 23);
            this.btnNF_Msg_no.TabIndex = 4;
            this.btnNF_Msg_no.Text = "No";
            this.btnNF_Msg_no.UseVisualStyleBackColor = false;
            this.btnNF_Msg_no.Click += new System.EventHandler(this.btnNF_Msg_no_Click);

            this.btnNF_Msg_yes.BackColor = System.Drawing.SystemColors.Control;
            this.btnNF_Msg_yes.Location = new System.Drawing.Point(12, 136);
            this.btnNF_Msg_yes.Name = "btnNF_Msg_yes";
            this.btnNF_Msg_yes.Size = new System.Drawing.Size(75, 23);
            this.btnNF_Msg_yes.TabIndex = 3;
            this.btnNF_Msg_yes.Text = "Yes";
            this.btnNF_Msg_yes.UseVisualStyleBackColor = false;
            this.btnNF_Msg_yes.Click += new System.EventHandler(this.btnNF_Msg_yes_Click);


            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.ClientSize = new System.Drawing.Size(246, 178);
            this.ControlBox = false;
            this.Controls.Add(this.tbNF_Msg);
            this.Controls.Add(this.btnNF_Msg_no);
            this.Controls.Add(this.btnNF_Msg_yes);
            this.Name = "NF_Msg";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "NF_Msg";
            this.TopMost = true;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
