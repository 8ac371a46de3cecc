/*
 * Handles the reply to removing a SWID from a customer user ID. The first row's IR_RET sets
 * m_CRM_CB_OK, and an empty table or exception counts as failure. Each logged outcome includes the
 * m_CustomerUserID and m_SWID values the request was made for. After every outcome it signals
 * m_EventWaitForComplete and clears m_CRM_API_IN_USE.
 */
using System;
using System.Data;
using System.ComponentModel;

namespace ralsaza
{
    partial class NF_Validate
    {
        private void bgRemoveSWIDFromCustomerUserID_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                DataSet RemoveSWIDFromCustomerUserID_DS = (DataSet)e.Result;
                DataView RemoveSWIDFromCustomerUserIDDV = RemoveSWIDFromCustomerUserID_DS.Tables[0].DefaultView;
                if (RemoveSWIDFromCustomerUserIDDV.Count > 0)
                {
                    string strIR_RET = RemoveSWIDFromCustomerUserIDDV[0]["IR_RET"].ToString();
                    // An IR_RET outside the three cases leaves m_CRM_CB_OK unchanged and logs
                    // nothing.
                    switch (strIR_RET)
                    {
                        case NF_DEF.CRM_IR_OK: m_CRM_Api.m_CRM_CB_OK = true;
                                               // m_CustomerUserID and m_SWID are only read here.
                                               // They show whatever the fields held when the reply
                                               // arrived, so they must not be changed while the
                                               // request is outstanding if the log is to match it.
                                               LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFVALIDATE, true, "RemoveSWID: CustomerUserID = " + m_CustomerUserID +
                                                         " SWID = " + m_SWID, System.Diagnostics.EventLogEntryType.SuccessAudit);
                                               break;
                        case NF_DEF.CRM_IR_FAIL: m_CRM_Api.m_CRM_CB_OK = false;
                                                 LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFVALIDATE, true, "RemoveSWID IR_FAIL: CustomerUserID = " + m_CustomerUserID +
                                                         " SWID = " + m_SWID, System.Diagnostics.EventLogEntryType.Error);
                                                 break;
                        case NF_DEF.CRM_IR_NOT_EXISTS: m_CRM_Api.m_CRM_CB_OK = false;
                                                       LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFVALIDATE, true, "RemoveSWID IR_NOT_EXISTS: CustomerUserID = " + m_CustomerUserID +
                                                         " SWID = " + m_SWID, System.Diagnostics.EventLogEntryType.Error);
                                                       break;
                    }
                }
                else
                {
                    m_CRM_Api.m_CRM_CB_OK = false;
                    LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFVALIDATE, true, "CB_RemoveSWIDFromCustomerUserID ERROR", System.Diagnostics.EventLogEntryType.FailureAudit);
                }
            }
            catch (Exception exc)
            {
                m_CRM_Api.m_CRM_CB_OK = false;
                LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFVALIDATE, true, "CB_RemoveSWIDFromCustomerUserID() " + exc.Message, System.Diagnostics.EventLogEntryType.Error);
            }
            // This runs after the try/catch, so success, failure and exceptions all release the
            // waiting caller.
            m_CRM_Api.m_EventWaitForComplete.Set();
            m_CRM_Api.m_CRM_API_IN_USE = false;
        }
    }
}
