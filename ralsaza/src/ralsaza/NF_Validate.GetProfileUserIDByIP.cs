/*
 * Handles the reply to looking up the profile user ID for this machine's IP. It sets
 * m_ProfileUserID from the first row's USER column on success and to "-99" on each failure branch.
 * It is the only handler here that checks the DataSet has any table before indexing Tables[0].
 * After the try/catch it persists m_ProfileUserID on every path, to the INI file or the registry
 * depending on MIREDEX_USE_INI_FILE, then signals m_EventWaitForComplete and clears
 * m_CRM_API_IN_USE.
 */
using System;
using System.Data;
using System.ComponentModel;

namespace ralsaza
{
    partial class NF_Validate
    {
        private void bgGetProfileUserIDByIP_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                DataSet UserProfileIDByIP_DS = (DataSet)e.Result;
                // An empty Tables collection would make Tables[0] throw. This check sends that
                // case to the same "-99" result as an empty row set, but without going through the
                // catch.
                if (UserProfileIDByIP_DS.Tables.Count > 0)
                {
                    DataView GetProfileUserIDByIPDV = UserProfileIDByIP_DS.Tables[0].DefaultView;
                    if (GetProfileUserIDByIPDV.Count > 0)
                    {
                        string strIR_RET = GetProfileUserIDByIPDV[0]["IR_RET"].ToString();
                        // An IR_RET outside the three cases leaves m_ProfileUserID untouched, so
                        // the write below stores whatever value it already held.
                        switch (strIR_RET)
                        {
                            case NF_DEF.CRM_IR_OK: m_ProfileUserID = GetProfileUserIDByIPDV[0]["USER"].ToString();
                                                   m_CRM_Api.m_CRM_CB_OK = true;
                                                   LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFVALIDATE, true, "GetProfileUserIDByIP = " + m_ProfileUserID, System.Diagnostics.EventLogEntryType.Information);
                                                   break;
                            case NF_DEF.CRM_IR_FAIL: m_ProfileUserID = "-99";
                                                     m_CRM_Api.m_CRM_CB_OK = false;
                                                     LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFVALIDATE, true, "GetProfileUserIDByIP IR_FAIL", System.Diagnostics.EventLogEntryType.Error);
                                                     break;
                            case NF_DEF.CRM_IR_NOT_EXISTS: m_ProfileUserID = "-99";
                                                           m_CRM_Api.m_CRM_CB_OK = false;
                                                           LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFVALIDATE, true, "GetProfileUserIDByIP IR_NOT_EXISTS", System.Diagnostics.EventLogEntryType.Error);
                                                           break;
                        }
                    }
                    else
                    {
                        m_ProfileUserID = "-99";
                        m_CRM_Api.m_CRM_CB_OK = false;
                        LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFVALIDATE, true, "CB_GetProfileUserIDByIP ERROR", System.Diagnostics.EventLogEntryType.FailureAudit);
                    }
                }
                else
                {
                    m_ProfileUserID = "-99";
                    m_CRM_Api.m_CRM_CB_OK = false;
                    LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFVALIDATE, true, "CB_GetProfileUserIDByIP ERROR", System.Diagnostics.EventLogEntryType.FailureAudit);
                }
            }
            catch (Exception exc)
            {
                m_ProfileUserID = "-99";
                m_CRM_Api.m_CRM_CB_OK = false;
                LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFVALIDATE, true, "CB_GetProfileUserIDByIP() " + exc.Message, System.Diagnostics.EventLogEntryType.Error);
            }
            // The store is updated even after a failure, so "-99" is saved whenever a failure
            // branch ran.
            if (MiredexDEF.MIREDEX_USE_INI_FILE)
            {
                MiredexINI.Write(MiredexDEF.MIREDEX_REG_PROFILE_ID, m_ProfileUserID);
            }
            else
            {
                MiredexReg.Write(MiredexDEF.MIREDEX_REG_PROFILE_ID, m_ProfileUserID, false);
            }
            // Signalled only after the write, so a thread released by this event sees the profile
            // ID already persisted.
            m_CRM_Api.m_EventWaitForComplete.Set();
            m_CRM_Api.m_CRM_API_IN_USE = false;
        }
    }
}
