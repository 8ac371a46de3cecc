/*
 * Processes the reply to looking up a customer user ID from a profile user name. On success it
 * stores the first row's USER value in m_CustomerUserID. The fail, not-exists, no-rows and
 * exception branches each store "-99" there and clear m_CRM_CB_OK, which overwrites any earlier
 * ID. Afterwards it signals m_EventWaitForComplete and clears m_CRM_API_IN_USE, releasing whoever
 * waits for this CRM call.
 */
using System;
using System.Data;
using System.ComponentModel;

namespace ralsaza
{
    partial class NF_Validate
    {
        private void bgGetCustomerUserIDByProfileUserName_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                DataSet UserCustomerUserID_DS = (DataSet)e.Result;
                DataView GetCustomerUserIDByProfileUserNameDV = UserCustomerUserID_DS.Tables[0].DefaultView;
                if (GetCustomerUserIDByProfileUserNameDV.Count > 0)
                {
                    string strIR_RET = GetCustomerUserIDByProfileUserNameDV[0]["IR_RET"].ToString();
                    // An IR_RET outside the three cases changes neither m_CustomerUserID nor
                    // m_CRM_CB_OK, so both keep their previous values.
                    switch (strIR_RET)
                    {
                        case NF_DEF.CRM_IR_OK: m_CRM_Api.m_CRM_CB_OK = true;
                                               // The USER column is read only on success. If it is
                                               // missing, the indexer throws, and the catch stores
                                               // "-99" even though m_CRM_CB_OK was just set true
                                               // and is then cleared again.
                                               m_CustomerUserID = GetCustomerUserIDByProfileUserNameDV[0]["USER"].ToString();
                                               LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFVALIDATE, true, "GetCustomerUserIDByProfileUserName = " + m_CustomerUserID, System.Diagnostics.EventLogEntryType.Information);
                                               break;
                        case NF_DEF.CRM_IR_FAIL: m_CustomerUserID = "-99";
                                                 m_CRM_Api.m_CRM_CB_OK = false;
                                                 LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFVALIDATE, true, "GetCustomerUserIDByProfileUserName IR_FAIL", System.Diagnostics.EventLogEntryType.Error);
                                                 break;
                        case NF_DEF.CRM_IR_NOT_EXISTS: m_CustomerUserID = "-99";
                                                       m_CRM_Api.m_CRM_CB_OK = false;
                                                       LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFVALIDATE, true, "GetCustomerUserIDByProfileUserName IR_NOT_EXISTS", System.Diagnostics.EventLogEntryType.Error);
                                                       break;
                    }
                }
                else
                {
                    m_CustomerUserID = "-99";
                    m_CRM_Api.m_CRM_CB_OK = false;
                    LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFVALIDATE, true, "CB_GetCustomerUserIDByProfileUserName ERROR", System.Diagnostics.EventLogEntryType.FailureAudit);
                }
            }
            catch (Exception exc)
            {
                m_CustomerUserID = "-99";
                m_CRM_Api.m_CRM_CB_OK = false;
                LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFVALIDATE, true, "CB_GetCustomerUserIDByProfileUserName() " + exc.Message, System.Diagnostics.EventLogEntryType.Error);
            }
            // Released after the try/catch so every outcome, including an exception, unblocks the
            // waiting side.
            m_CRM_Api.m_EventWaitForComplete.Set();
            m_CRM_Api.m_CRM_API_IN_USE = false;
        }
    }
}
