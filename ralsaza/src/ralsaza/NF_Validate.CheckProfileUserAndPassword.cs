/*
 * Handles the reply to the profile user-and-password check once its background worker finishes,
 * turning the returned DataSet into the shared m_CRM_CB_OK flag and a log entry. The first row's
 * IR_RET value picks the outcome, while an empty table or any exception counts as failure. On
 * every path it then signals m_EventWaitForComplete and clears m_CRM_API_IN_USE, so the caller
 * waiting on this CRM call can go on.
 */
using System;
using System.Data;
using System.ComponentModel;

namespace ralsaza
{
    partial class NF_Validate
    {
        private void bgCheckProfileUserAndPassword_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                // A missing DataSet or missing table throws here and is handled by the catch as a
                // failure.
                DataSet UserProfileIDByIP_DS = (DataSet)e.Result;
                DataView GetProfileUserAndPasswordDV = UserProfileIDByIP_DS.Tables[0].DefaultView;
                if (GetProfileUserAndPasswordDV.Count > 0)
                {
                    string strIR_RET = GetProfileUserAndPasswordDV[0]["IR_RET"].ToString();

                    // Only the first row is read. An IR_RET value that matches none of the three
                    // cases leaves m_CRM_CB_OK as it was and logs nothing.
                    switch (strIR_RET)
                    {
                        case NF_DEF.CRM_IR_OK: m_CRM_Api.m_CRM_CB_OK = true;
                                               LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFVALIDATE, true, "Profile Username and Password OK", System.Diagnostics.EventLogEntryType.SuccessAudit);
                                               break;
                        case NF_DEF.CRM_IR_FAIL: m_CRM_Api.m_CRM_CB_OK = false;
                                                 LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFVALIDATE, true, "Wrong Profile Password", System.Diagnostics.EventLogEntryType.FailureAudit);
                                                 break;
                        case NF_DEF.CRM_IR_NOT_EXISTS: m_CRM_Api.m_CRM_CB_OK = false;
                                                       LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFVALIDATE, true, "Profile Username does not exist", System.Diagnostics.EventLogEntryType.FailureAudit);
                                                       break;
                    }
                }
                else
                {
                    m_CRM_Api.m_CRM_CB_OK = false;
                    LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFVALIDATE, true, "CB_CheckProfileUserAndPassword ERROR", System.Diagnostics.EventLogEntryType.FailureAudit);
                }
            }
            catch (Exception exc)
            {
                m_CRM_Api.m_CRM_CB_OK = false;
                LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFVALIDATE, true, "CB_CheckProfileUserAndPassword() " + exc.Message, System.Diagnostics.EventLogEntryType.Error);
            }
            // This sits after the try/catch, so the waiter is released whether the check passed,
            // failed or threw.
            m_CRM_Api.m_EventWaitForComplete.Set();
            m_CRM_Api.m_CRM_API_IN_USE = false;
        }
    }
}
