/*
 * Handles the reply to looking up a profile user name from a profile user ID. On success it stores
 * the first row's USERNAME value in m_ProfileUserName. The fail, not-exists, no-rows and exception
 * branches each set it to "-99" and clear m_CRM_CB_OK. After every outcome it signals
 * m_EventWaitForComplete and clears m_CRM_API_IN_USE so the waiting caller continues.
 */
using System;
using System.Data;
using System.ComponentModel;

namespace ralsaza
{
    partial class NF_Validate
    {
        private void bgGetProfileUserNameByProfileUserID_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                DataSet UserProfileIDByIP_DS = (DataSet)e.Result;
                DataView GetProfileUserNameByProfileUserIDDV = UserProfileIDByIP_DS.Tables[0].DefaultView;
                if (GetProfileUserNameByProfileUserIDDV.Count > 0)
                {
                    string strIR_RET = GetProfileUserNameByProfileUserIDDV[0]["IR_RET"].ToString();
                    // Only the first row matters. An IR_RET outside the three cases leaves both
                    // m_ProfileUserName and m_CRM_CB_OK unchanged.
                    switch (strIR_RET)
                    {
                        // The name is taken from the USERNAME column. A missing column throws
                        // here, and the catch then sets "-99" and clears the flag.
                        case NF_DEF.CRM_IR_OK: m_ProfileUserName = GetProfileUserNameByProfileUserIDDV[0]["USERNAME"].ToString();
                                               m_CRM_Api.m_CRM_CB_OK = true;
                                               LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFVALIDATE, true, "CB_GetProfileUserNameByProfileUserID = " + m_ProfileUserName, System.Diagnostics.EventLogEntryType.Information);
                                               break;
                        case NF_DEF.CRM_IR_FAIL: m_ProfileUserName = "-99";
                                                 m_CRM_Api.m_CRM_CB_OK = false;
                                                 LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFVALIDATE, true, "CB_GetProfileUserNameByProfileUserID IR_FAIL", System.Diagnostics.EventLogEntryType.Error);
                                                 break;
                        case NF_DEF.CRM_IR_NOT_EXISTS: m_ProfileUserName = "-99";
                                                       m_CRM_Api.m_CRM_CB_OK = false;
                                                       LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFVALIDATE, true, "CB_GetProfileUserNameByProfileUserID IR_NOT_EXISTS", System.Diagnostics.EventLogEntryType.Error);
                                                       break;
                    }
                }
                else
                {
                    m_ProfileUserName = "-99";
                    m_CRM_Api.m_CRM_CB_OK = false;
                    LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFVALIDATE, true, "CB_CB_GetProfileUserNameByProfileUserID ERROR", System.Diagnostics.EventLogEntryType.FailureAudit);
                }
            }
            catch (Exception exc)
            {
                m_ProfileUserName = "-99";
                m_CRM_Api.m_CRM_CB_OK = false;
                LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFVALIDATE, true, "CB_CB_GetProfileUserNameByProfileUserID() " + exc.Message, System.Diagnostics.EventLogEntryType.Error);
            }
            // This runs after the try/catch, so the event is set on success, on failure and after
            // an exception.
            m_CRM_Api.m_EventWaitForComplete.Set();
            m_CRM_Api.m_CRM_API_IN_USE = false;
        }
    }
}
