/*
 * Handles the reply to a keep-alive request, mapping the first row's status to m_CRM_CB_OK and
 * logging the outcome. An empty table or an exception counts as failure. After every outcome it
 * signals m_EventWaitForComplete and clears m_CRM_API_IN_USE for the waiting caller.
 */
using System;
using System.Data;
using System.ComponentModel;

namespace ralsaza
{
    partial class NF_Validate
    {
        private void bgKeepAlive_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                DataSet UserProfileIDByIP_DS = (DataSet)e.Result;
                DataView GetProfileUserAndPasswordDV = UserProfileIDByIP_DS.Tables[0].DefaultView;
                if (GetProfileUserAndPasswordDV.Count > 0)
                {
                    // The status is read from a column named RETVAL, whereas the other handlers
                    // read IR_RET. The value is still matched against the same CRM_IR constants.
                    string strIR_RET = GetProfileUserAndPasswordDV[0]["RETVAL"].ToString();

                    // Any status outside these three cases leaves m_CRM_CB_OK unchanged and writes
                    // no log entry.
                    switch (strIR_RET)
                    {
                        case NF_DEF.CRM_IR_OK: m_CRM_Api.m_CRM_CB_OK = true;
                                               LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFVALIDATE, true, "KeepAlive OK", System.Diagnostics.EventLogEntryType.SuccessAudit);
                                               break;
                        case NF_DEF.CRM_IR_FAIL: m_CRM_Api.m_CRM_CB_OK = false;
                                                 LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFVALIDATE, true, "KeepAlive IR_RET 2", System.Diagnostics.EventLogEntryType.FailureAudit);
                                                 break;
                        case NF_DEF.CRM_IR_NOT_EXISTS: m_CRM_Api.m_CRM_CB_OK = false;
                                                       LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFVALIDATE, true, "KeepAlive IR_RET 3", System.Diagnostics.EventLogEntryType.FailureAudit);
                                                       break;
                    }
                }
                else
                {
                    m_CRM_Api.m_CRM_CB_OK = false;
                    LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFVALIDATE, true, "CB_KeepAlive ERROR", System.Diagnostics.EventLogEntryType.FailureAudit);
                }
            }
            catch (Exception exc)
            {
                m_CRM_Api.m_CRM_CB_OK = false;
                LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFVALIDATE, true, "bgKeepAlive_RunWorkerCompleted() " + exc.Message, System.Diagnostics.EventLogEntryType.Error);
            }
            // This sits outside the try/catch so the waiting caller is always released, even when
            // the reply could not be read.
            m_CRM_Api.m_EventWaitForComplete.Set();
            m_CRM_Api.m_CRM_API_IN_USE = false;
        }
    }
}
