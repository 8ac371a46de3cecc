using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;

namespace ralsaza
{
    /// <summary>
    /// Lists the tests of ralsaza.tst and runs the chosen one: CONSOLE=ON in a window of its own,
    /// otherwise with its output shown here when it ends.
    /// </summary>
    public partial class NF_Testing : Form
    {
        public NF_Testing()
        {
            InitializeComponent();
        }

        private void SetLanguageLabels()
        {
            try
            {
                this.RightToLeft = XmlApi.GetRightToLeft();
                this.Text = XmlApi.GetLangLabel("NF_Testing_title");
                lblNF_Testing_tests.Text = XmlApi.GetLangLabel("lblNF_Testing_tests");
                btnNF_Testing_run.Text = XmlApi.GetLangLabel("btnNF_Testing_run");
                btnNF_Testing_close.Text = XmlApi.GetLangLabel("btnNF_Testing_close");
            }
            catch (Exception e)
            {
                LOG.SendLog(MiredexDEF.MIREDEX_LOG_RALSAZA, true, e.ToString(), EventLogEntryType.Error);
            }
        }

        private void NF_Testing_Load(object sender, EventArgs e)
        {
            try
            {
                if (MiredexDEF.MIREDEX_REG_SETTINGS_Migdar_SELMEVEL_BOOL)
                {
                    pictureBox1.BackgroundImage = ralsaza.Properties.Resources.MiredexTOP_Install2_Selmevel;
                    this.Icon = ralsaza.Properties.Resources.nf_icon_green_Selmevel;
                }
                else
                {
                    pictureBox1.BackgroundImage = ralsaza.Properties.Resources.MiredexTOP_Install2;
                    this.Icon = ralsaza.Properties.Resources.nf_icon_green;
                }
                SetLanguageLabels();
                Test_Ini.read_test_file();
                lbNF_Testing_tests.Items.Clear();
                for (int i = 0; i < Test_Ini.m_NumOfTests; i++)
                {
                    lbNF_Testing_tests.Items.Add(Test_Ini.m_TestName[i]);
                }
                if (lbNF_Testing_tests.Items.Count > 0)
                {
                    lbNF_Testing_tests.SelectedIndex = 0;
                }
            }
            catch (Exception exc)
            {
                LOG.SendLog(MiredexDEF.MIREDEX_LOG_RALSAZA, true, exc.ToString(), EventLogEntryType.Error);
            }
        }

        private void btnNF_Testing_run_Click(object sender, EventArgs e)
        {
            int iTest = lbNF_Testing_tests.SelectedIndex;
            if (iTest < 0 || bgWorkerNF_Testing.IsBusy)
            {
                return;
            }
            btnNF_Testing_run.Enabled = false;
            tbNF_Testing_output.Text = "";
            bgWorkerNF_Testing.RunWorkerAsync(iTest);
        }

        /// <summary>
        /// The command's first word is the program, the rest its arguments.
        /// </summary>
        private void bgWorkerNF_Testing_DoWork(object sender, DoWorkEventArgs e)
        {
            int iTest = (int)e.Argument;
            string strCmd = Test_Ini.m_TestCmd[iTest].Trim();
            int iSpace = strCmd.IndexOf(' ');
            Process oProcess = new Process();
            oProcess.StartInfo.FileName = (-1 == iSpace) ? strCmd : strCmd.Substring(0, iSpace);
            oProcess.StartInfo.Arguments = (-1 == iSpace) ? "" : strCmd.Substring(iSpace + 1);
            try
            {
                if (Test_Ini.m_TestConsole[iTest])
                {
                    oProcess.StartInfo.UseShellExecute = true;
                    oProcess.Start();
                    e.Result = "";
                }
                else
                {
                    oProcess.StartInfo.UseShellExecute = false;
                    oProcess.StartInfo.CreateNoWindow = true;
                    oProcess.StartInfo.RedirectStandardOutput = true;
                    oProcess.StartInfo.RedirectStandardError = true;
                    oProcess.Start();
                    string strError = "";
                    oProcess.ErrorDataReceived += delegate(object o, DataReceivedEventArgs d) { if (null != d.Data) strError += d.Data + Environment.NewLine; };
                    oProcess.BeginErrorReadLine();
                    string strOutput = oProcess.StandardOutput.ReadToEnd();
                    oProcess.WaitForExit();
                    e.Result = strOutput + strError;
                }
            }
            catch (Exception exc)
            {
                LOG.SendLog(MiredexDEF.MIREDEX_LOG_RALSAZA, true, exc.ToString(), EventLogEntryType.Error);
                e.Result = XmlApi.GetLangLabel("NF_Testing_errStart") + Environment.NewLine + exc.Message;
            }
        }

        private void bgWorkerNF_Testing_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            tbNF_Testing_output.Text = ((string)e.Result).Replace("\r\n", "\n").Replace("\n", Environment.NewLine);
            btnNF_Testing_run.Enabled = true;
        }

        private void btnNF_Testing_close_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
