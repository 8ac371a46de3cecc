/*
 * Handles a reply listing the SWIDs tied to a profile user name. It reads the status and count
 * from a table named RETVAL and the SWIDs from a table named SW_ID. On success it builds a summary
 * text of all listed SWIDs and logs it. After the try/catch it writes the current m_ProfileUserID
 * to the INI file or registry, then signals m_EventWaitForComplete and clears m_CRM_API_IN_USE.
 */
using System;
using System.Data;
using System.ComponentModel;

namespace ralsaza
{
    partial class NF_Validate
    {
        private void bgGetProfileUserNamesBySWID_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                string strResults = "";
                DataSet UserCustomerUserID_DS = (DataSet)e.Result;
                // The row count is checked on Tables[0], while IR_RET is read from the table named
                // RETVAL. If no RETVAL table exists, the name lookup returns null and the access
                // throws into the catch.
                if (UserCustomerUserID_DS.Tables[0].DefaultView.Count > 0)
                {
                    string strIR_RET = UserCustomerUserID_DS.Tables["RETVAL"].Rows[0]["IR_RET"].ToString();
                    switch (strIR_RET)
                    {
                        case NF_DEF.CRM_IR_OK: m_CRM_Api.m_CRM_CB_OK = true;
                                               // NUM_OF_VALUES must parse as an int, and a
                                               // non-numeric value throws into the catch. For
                                               // example, "2" gives m_NumOfLicenses = 2 and the
                                               // header "You currently have a total of 2 licenses."
                                               // followed by a newline.
                                               m_NumOfLicenses = int.Parse(UserCustomerUserID_DS.Tables["RETVAL"].Rows[0]["NUM_OF_VALUES"].ToString());
                                               strResults = "You currently have a total of " + m_NumOfLicenses + " licenses." + Environment.NewLine;
                                               // One "SWID <value>" line is added per count. If
                                               // SW_ID has fewer rows than NUM_OF_VALUES, Rows[i]
                                               // throws, and the catch clears m_CRM_CB_OK that was
                                               // just set true, so nothing is logged.
                                               for (int i = 0; i < m_NumOfLicenses; i++)
                                               {
                                                   strResults = strResults + "SWID " + UserCustomerUserID_DS.Tables["SW_ID"].Rows[i][0].ToString();
                                                   strResults += Environment.NewLine;
                                               }
                                               LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFVALIDATE, true, strResults, System.Diagnostics.EventLogEntryType.Information);
                                               break;
                        case NF_DEF.CRM_IR_FAIL: m_CRM_Api.m_CRM_CB_OK = false;
                                                 LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFVALIDATE, true, "GetSWIDByCustomerUserID IR_FAIL", System.Diagnostics.EventLogEntryType.Error);
                                                 break;
                        case NF_DEF.CRM_IR_NOT_EXISTS: m_CRM_Api.m_CRM_CB_OK = false;
                                                       LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFVALIDATE, true, "GetSWIDByCustomerUserID IR_NOT_EXISTS", System.Diagnostics.EventLogEntryType.Error);
                                                       break;
                    }                    
                }
                else
                {
                    m_CRM_Api.m_CRM_CB_OK = false;
                    LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFVALIDATE, true, "CB_GetSWIDByCustomerUserID ERROR", System.Diagnostics.EventLogEntryType.FailureAudit);
                }
            }
            catch (Exception exc)
            {
                m_CRM_Api.m_CRM_CB_OK = false;
                LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFVALIDATE, true, "CB_GetSWIDByCustomerUserID() " + exc.Message, System.Diagnostics.EventLogEntryType.Error);
            }
            // This handler never changes m_ProfileUserID, so the value written is whatever an
            // earlier step left in it.
            if (MiredexDEF.MIREDEX_USE_INI_FILE)
            {
                MiredexINI.Write(MiredexDEF.MIREDEX_REG_PROFILE_ID, m_ProfileUserID);
            }
            else
            {
                MiredexReg.Write(MiredexDEF.MIREDEX_REG_PROFILE_ID, m_ProfileUserID, false);
            }
            m_CRM_Api.m_EventWaitForComplete.Set();
            m_CRM_Api.m_CRM_API_IN_USE = false;
        }
    }
}
