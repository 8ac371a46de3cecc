/*
 * Yes/No prompt: the caller fills the public read-only text box, and each button sets DialogResult
 * and closes, so ShowDialog returns Yes or No.
 */
using System;
using System.Windows.Forms;
 
namespace ralsaza
{
    public partial class NF_Msg : Form
    {
        public NF_Msg()
        {
            InitializeComponent();
        }

        private void btnNF_Msg_yes_Click(object sender, EventArgs e)
        {
            // Set before Close so a modal caller reads Yes.
            this.DialogResult = System.Windows.Forms.DialogResult.Yes;
            this.Close();
        }

        private void btnNF_Msg_no_Click(object sender, EventArgs e)
        {
            this.DialogResult = System.Windows.Forms.DialogResult.No;
            this.Close();
        }
    }
}
