using DotRas;
using System;
using System.Security.Principal;
using System.Runtime.ConstrainedExecution;
using System.Diagnostics;
using System.Net.NetworkInformation;
using System.Windows.Forms;
using System.Runtime.Remoting;

namespace ralsaza
{
    /// <summary>
    /// CONTROL - contains methods for the communication with the NF_Main form
    /// </summary>
    internal class CONTROL
    {
        /// <summary>
        /// FormMain
        /// </summary>
        private static NF_Main m_FormMain;
        /// <summary>
        /// InitCONTROL
        /// </summary>
        public static void InitCONTROL(NF_Main frm)
        {
            try
            {
                m_FormMain = frm;

            }
            catch (Exception e)
            {
                LOG.SendLog(e.ToString(), MiredexDEF.MIREDEX_LOG_CONTROL, EventLogEntryType.Error);
            }
        }

        /// <summary>
        /// ShowIconBlocked
        /// </summary>
        public static void ShowIconBlocked(ENUM_ICON_TYPE enumIcon, string msg)
        {
            try
            {
                m_FormMain.ShowIconBlockedInit(enumIcon, msg);
            }
            catch (Exception e)
            {
                LOG.SendLog("ShowIconBlocked: " + e.ToString(), MiredexDEF.MIREDEX_LOG_CONTROL, EventLogEntryType.Error);
            }
        }

        /// <summary>
        /// BlockNOW
        /// </summary>
        public static void BlockNOW(string msg)
        {
            try
            {
                m_FormMain.BlockNOW(msg);
            }
            catch (Exception e)
            {
                LOG.SendLog("BlockNOW: " + e.ToString(), MiredexDEF.MIREDEX_LOG_CONTROL, EventLogEntryType.Error);
            }
        }

        /// <summary>
        /// UninstallSWID
        /// </summary>
        public static void UninstallSWID()
        {
            try
            {
                m_FormMain.UninstallSWID();
            }
            catch (Exception e)
            {
                LOG.SendLog(e.ToString(), MiredexDEF.MIREDEX_LOG_CONTROL, EventLogEntryType.Error);
            }
        }

        /// <summary>
        /// SetLanguageLabels
        /// </summary>
        public static void SetLanguageLabels()
        {
            try
            {
                m_FormMain.SetLanguageLabels();
            }
            catch (Exception e)
            {
                LOG.SendLog("SetLanguageLabels: " + e.ToString(), MiredexDEF.MIREDEX_LOG_CONTROL, EventLogEntryType.Error);
            }
        }

        /// <summary>
        /// SetContextMenuStripRightToLeft
        /// </summary>
        public static void SetContextRTL(bool blRightToLeft)
        {
            try
            {
                m_FormMain.SetContextRTL(blRightToLeft);
            }
            catch (Exception e)
            {
                LOG.SendLog("SetContextRTL: " + e.ToString(), MiredexDEF.MIREDEX_LOG_CONTROL, EventLogEntryType.Error);
            }
        }

        /// <summary>
        /// Passes strIP to the form unchanged. Like the wrappers above, it does nothing but log
        /// until InitCONTROL has run.
        /// </summary>
        public static void SetContextIP(string strIP)
        {
            try
            {
                m_FormMain.SetContextIP(strIP);
            }
            catch (Exception e)
            {
                LOG.SendLog("SetContextIP: " + e.ToString(), MiredexDEF.MIREDEX_LOG_CONTROL, EventLogEntryType.Error);
            }
        }
    }
}
