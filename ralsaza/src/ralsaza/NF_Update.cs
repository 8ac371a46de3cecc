/*
 * Shows a dialog with the installed and latest service and driver versions, and can download and
 * run an update installer. On load it fills the version labels and places itself in the
 * bottom-right corner of the primary screen. The download button starts backgroundWorker1. DoWork
 * picks one URL, preferring the driver over the service, then copies the file in blocks to a
 * temporary ".exe" path and reports progress. RunWorkerCompleted resets the buttons and starts
 * that file if it exists. m_sFilePathToWriteFileTo is the only state the worker thread and the UI
 * thread share.
 */
using ralsaza;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Net;
using System.Windows.Forms;

namespace ralsaza
{
    public partial class NF_Update : Form
    {
        /// <summary>
        /// Path of the downloaded installer: set by DoWork, read by RunWorkerCompleted, and set to
        /// empty on a download error so File.Exists is false and nothing is started.
        /// </summary>
        string m_sFilePathToWriteFileTo = "";

        public NF_Update()
        {
            InitializeComponent();
        }

        private void NF_Update_Load(object sender, EventArgs e)
        {
            try
            {
                // The flag chooses between two header images and two window icons; DoWork uses the
                // same flag to choose the download URLs.
                if (MiredexDEF.MIREDEX_REG_SETTINGS_Migdar_SELMEVEL_BOOL == true)
                {
                    pictureBox1.BackgroundImage = global::ralsaza.Properties.Resources.MiredexTOP_Install2_Selmevel;
                    this.Icon = global::ralsaza.Properties.Resources.nf_icon_green_Selmevel;
                }
                else
                {
                    pictureBox1.BackgroundImage = global::ralsaza.Properties.Resources.MiredexTOP_Install2;
                    this.Icon = global::ralsaza.Properties.Resources.nf_icon_green;
                }
                this.btnClose.Visible = true;
                // Cancel stays disabled until a download starts, so CancelAsync can only be
                // requested while the worker is running.
                this.btnNF_Update_cancel.Enabled = false;
                SetLanguageLabels();
                // Clears the "100 %" text set in the designer; the percentage only shows during a
                // download.
                labelPercentage.Text = "";
                progressBar1.Visible = false;
                labelCurrentVersionSVCNum.Text = MiredexDEF.MIREDEX_VERSION_SVC_LOCAL;
                labelLatestVersionSVCNum.Text = MiredexDEF.MIREDEX_VERSION_SVC;
                labelCurrentVersionDRVNum.Text = MiredexDEF.MIREDEX_VERSION_DRV_LOCAL;
                labelLatestVersionDRVNum.Text = MiredexDEF.MIREDEX_VERSION_DRV;
                // In dialer-only mode the service versions get an "L" suffix ("1.0" becomes
                // "1.0L") and all four driver rows are hidden; DoWork compares the unsuffixed
                // values.
                if (MiredexDEF.MIREDEX_DIALER_ONLY == true) 
                { 
                    labelCurrentVersionSVCNum.Text += "L";
                    labelLatestVersionSVCNum.Text += "L";
                    labelCurrentVersionDRV.Visible = false;
                    labelLatestVersionDRV.Visible = false;
                    labelCurrentVersionDRVNum.Visible = false;
                    labelLatestVersionDRVNum.Visible = false;
                }
                
                MoveToCorner();
            }
            catch (Exception ex)
            {
                // On an exception the form still opens, keeping whatever was set before the
                // failing step.
                LOG.SendLog(MiredexDEF.MIREDEX_LOG_RALSAZA, true, ex.ToString(), EventLogEntryType.Error);
            }
        }

        /// <summary>
        /// Reads each caption by key from XmlApi; right-to-left is applied to the text labels and
        /// the group box but not to the buttons. An exception stops the remaining lookups, so later
        /// controls keep their designer text.
        /// </summary>
        private void SetLanguageLabels()
        {
            try
            {
                this.Text = XmlApi.GetLangLabel("UpdateFormTitle");
                btnNF_Update_download.Text = XmlApi.GetLangLabel("btnNF_Update_download");
                btnNF_Update_cancel.Text = XmlApi.GetLangLabel("btnNF_Update_cancel");
                labelCurrentVersionSVC.RightToLeft = XmlApi.GetRightToLeft();
                labelCurrentVersionSVC.Text = XmlApi.GetLangLabel("labelCurrentVersionSVC");
                labelLatestVersionSVC.RightToLeft = XmlApi.GetRightToLeft();
                labelLatestVersionSVC.Text = XmlApi.GetLangLabel("labelLatestVersionSVC");
                labelCurrentVersionDRV.RightToLeft = XmlApi.GetRightToLeft();
                labelCurrentVersionDRV.Text = XmlApi.GetLangLabel("labelCurrentVersionDRV");
                labelLatestVersionDRV.RightToLeft = XmlApi.GetRightToLeft();
                labelLatestVersionDRV.Text = XmlApi.GetLangLabel("labelLatestVersionDRV");
                gbVersion.RightToLeft = XmlApi.GetRightToLeft();
                gbVersion.Text = XmlApi.GetLangLabel("gbVersion");
                btnClose.Text = XmlApi.GetLangLabel("btnClose");
            }
            catch (Exception ex)
            {
                LOG.SendLog(MiredexDEF.MIREDEX_LOG_RALSAZA, true, ex.ToString(), EventLogEntryType.Error);
            }
        }

        /// <summary>
        /// Aligns the form's right and bottom edges with the working area of the primary screen,
        /// which excludes the taskbar. Example: a working area with Left 0 and Width 1920, and a
        /// form Width of 323, gives Left = 1597. The form is hidden while it moves.
        /// </summary>
        private void MoveToCorner()
        {
            this.Visible = false;
            this.Left = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Left + System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Width - this.Width;
            this.Top = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Top + System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Height - this.Height;
            this.Visible = true;
        }

        /// <summary>
        /// Close and Download are disabled until RunWorkerCompleted enables them again;
        /// RunWorkerAsync throws if the worker is still busy, and that exception is logged here.
        /// </summary>
        private void btnNF_Update_download_Click(object sender, EventArgs e)
        {
            try
            {
                btnNF_Update_cancel.Enabled = true;
                btnClose.Enabled = false;
                btnNF_Update_download.Enabled = false;
                backgroundWorker1.RunWorkerAsync();
                btnNF_Update_download.Enabled = false;
                labelPercentage.Text = "0 %";
                progressBar1.Visible = true;
            }
            catch (Exception ex)
            {
                LOG.SendLog(MiredexDEF.MIREDEX_LOG_RALSAZA, true, ex.ToString(), EventLogEntryType.Error);
            }
            
        }

        /// <summary>
        /// Runs on the UI thread with the value passed to ReportProgress in DoWork.
        /// </summary>
        private void backgroundWorker1_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            progressBar1.Value = e.ProgressPercentage;
            labelPercentage.Text = progressBar1.Value.ToString() + " %";
        }

        /// <summary>
        /// Runs on the worker thread. Versions are compared as strings for inequality, so any
        /// difference starts a download. A driver mismatch wins, and the service is checked only
        /// when the driver versions match.
        /// </summary>
        private void backgroundWorker1_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                string sUrlToReadFileFrom = "";

                if (MiredexDEF.MIREDEX_VERSION_DRV_LOCAL != MiredexDEF.MIREDEX_VERSION_DRV)
                {
                    if (true == MiredexDEF.MIREDEX_REG_SETTINGS_Migdar_SELMEVEL_BOOL)
                    {
                        sUrlToReadFileFrom = MiredexDEF.MIREDEX_UPDATE_URL_DRV_SELMEVEL;
                    }
                    else
                    {
                        sUrlToReadFileFrom = MiredexDEF.MIREDEX_UPDATE_URL_DRV_MIREDEX;
                    }
                }
                else if (MiredexDEF.MIREDEX_VERSION_SVC_LOCAL != MiredexDEF.MIREDEX_VERSION_SVC)
                {
                    if (true == MiredexDEF.MIREDEX_REG_SETTINGS_Migdar_SELMEVEL_BOOL)
                    {
                        sUrlToReadFileFrom = MiredexDEF.MIREDEX_UPDATE_URL_SVC_SELMEVEL;
                    }
                    else
                    {
                        sUrlToReadFileFrom = MiredexDEF.MIREDEX_UPDATE_URL_SVC_MIREDEX;
                    }
                }
                else
                {
                    // Creates and shows the message through Invoke on the UI thread; the worker
                    // waits until the dialog is closed. The return leaves e.Cancel false, so
                    // RunWorkerCompleted takes its normal path.
                    this.Invoke(new MethodInvoker(delegate
                    {
                        NF_Msg nf_msg = new NF_Msg();
                        nf_msg.Text = "";
                        nf_msg.tbNF_Msg.Text = XmlApi.GetLangLabel("MsgNothingToUpdate");
                        nf_msg.btnNF_Msg_yes.Text = XmlApi.GetLangLabel("btnCONFIRM");
                        nf_msg.btnNF_Msg_no.Visible = false;
                        nf_msg.ShowDialog();
                    }));
                    return;
                }



                // GetTempFileName creates a new temporary file; the download goes to that name
                // plus ".exe" so the shell will start it as a program.
                m_sFilePathToWriteFileTo = System.IO.Path.GetTempFileName() + ".exe";

                /* Check if update is available */
                HttpWebRequest req = (HttpWebRequest)WebRequest.Create(new Uri(sUrlToReadFileFrom));
                // This timeout applies only to the first request, which is used to read the
                // content length; WebClient opens a second connection for the data.
                req.Timeout = MiredexDEF.MIREDEX_WAIT_WEBREQUEST_TIMEOUT;
                HttpWebResponse response = (HttpWebResponse)req.GetResponse();
                response.Close();

                // ContentLength is -1 when the server sends no length; the guard below then skips
                // progress reports.
                long reportedSize = response.ContentLength;
                long totalBytesRead = 0;

                using (WebClient webClient = new WebClient())
                using (Stream sr = webClient.OpenRead(new Uri(sUrlToReadFileFrom)))
                
                using ( Stream sw = new FileStream(m_sFilePathToWriteFileTo, FileMode.Create,
                 FileAccess.Write, FileShare.None))
                {
                    int currentBlockSize = 0;

                    byte[] data = new byte[4096];

                    while ((currentBlockSize = sr.Read(data, 0, data.Length)) > 0)
                    {
                        // Cancellation is checked after each read, so at most one block is read
                        // and not written. The partial file stays on disk, but RunWorkerCompleted
                        // does not start it when Cancelled is set.
                        if (backgroundWorker1.CancellationPending)
                        {
                            e.Cancel = true;
                            break;
                        }

                        sw.Write(data, 0, currentBlockSize);

                        totalBytesRead += currentBlockSize;
                        double percentage = totalBytesRead;
                        // Example: 2048 of 8192 bytes gives 2048 / 8192 * 100 = 25.
                        int percentComplete = (int)(percentage / reportedSize * 100);

                        if (reportedSize > 0) backgroundWorker1.ReportProgress(percentComplete);
                    }
                    sw.Close();
                    sr.Close();
                }
            }
            catch (Exception ex)
            {
                // Clearing the path keeps RunWorkerCompleted from starting a partly written file.
                m_sFilePathToWriteFileTo = "";
                LOG.SendLog(MiredexDEF.MIREDEX_LOG_RALSAZA, true, "NF_Update::backgroundWorker1_DoWork() " + ex.Message, EventLogEntryType.Error);
                // The exception is handled here, so RunWorkerCompleted sees no Error. It takes the
                // success branch, finds no file at the empty path and starts nothing.
                this.Invoke(new MethodInvoker(delegate
                {
                    NF_Msg nf_msg = new NF_Msg();
                    nf_msg.Text = "";
                    nf_msg.tbNF_Msg.Text = XmlApi.GetLangLabel("MsgUpdateError");
                    nf_msg.btnNF_Msg_yes.Text = XmlApi.GetLangLabel("btnCONFIRM");
                    nf_msg.btnNF_Msg_no.Visible = false;
                    nf_msg.ShowDialog();
                }));
            }
        }

        /// <summary>
        /// Runs on the UI thread once DoWork returns, whether it finished, was cancelled or was
        /// ended by an error.
        /// </summary>
        private void backgroundWorker1_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Cancel remains enabled in this branch; pressing it again does nothing because IsBusy
            // is false.
            if (e.Cancelled)
            {
                btnNF_Update_download.Enabled = true;
                labelPercentage.Text = "";
                progressBar1.Visible = false;
                btnClose.Enabled = true;
                return;
            }
            else if (e.Error != null)
            {
                // Reached only when an exception escapes DoWork, for example one thrown by the
                // Invoke inside its catch block.
                MessageBox.Show("Failed to download file", "Download failed: " + e.Error.Message, MessageBoxButtons.OK, MessageBoxIcon.Error);
                btnNF_Update_download.Enabled = true;
                labelPercentage.Text = "";
                progressBar1.Visible = false;
                return;
            }

            // Brings the buttons back to their state after loading.
            btnNF_Update_download.Enabled = true;
            btnClose.Enabled = true;
            btnNF_Update_cancel.Enabled = false;
            labelPercentage.Text = "";
            progressBar1.Visible = false;


            // UseShellExecute lets Windows start the ".exe" as a program; the dialog stays open
            // while the installer runs.
            if (System.IO.File.Exists(m_sFilePathToWriteFileTo))
            {
                System.Diagnostics.Process myProcess = new System.Diagnostics.Process();
                myProcess.StartInfo.UseShellExecute = true;
                myProcess.StartInfo.FileName = m_sFilePathToWriteFileTo;
                myProcess.Start();
            }
        }

        private void btnNF_Update_cancel_Click(object sender, EventArgs e)
        {
            // CancelAsync only sets CancellationPending; DoWork sees it after its next read.
            if (backgroundWorker1.IsBusy)
            {
                backgroundWorker1.CancelAsync();
            }
        }

        private void labelCurrentVersion_Click(object sender, EventArgs e)
        {

        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void gbVersion_Enter(object sender, EventArgs e)
        {

        }
    }
}
