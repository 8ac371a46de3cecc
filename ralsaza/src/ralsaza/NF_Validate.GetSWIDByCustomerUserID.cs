/*
 * Handles the reply listing the SWIDs registered to a customer user ID and checks whether this
 * machine's stored SWID is among them. The status and count come from the RETVAL table. The SWIDs
 * come from SW_ID_LIST when there is exactly one license and from SW_ID otherwise. A match sets
 * m_blSWIDexists and returns at once. Without a match it logs the full list. Every path sets
 * m_EventWaitForComplete and clears m_CRM_API_IN_USE.
 */
using System;
using System.Data;
using System.ComponentModel;

namespace ralsaza
{
    partial class NF_Validate
    {

        private void bgGetSWIDByCustomerUserID_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                DataSet UserSWID_DS = (DataSet)e.Result;
                DataView GetSWIDByCustomerUserIDDV = UserSWID_DS.Tables[0].DefaultView;
                if (UserSWID_DS.Tables[0].Rows.Count > 0)
                {
                    string strResults = "";
                    string strIR_RET = UserSWID_DS.Tables["RETVAL"].Rows[0]["IR_RET"].ToString();
                    // OK is handled after the switch. FAIL leaves m_NumOfLicenses unchanged, while
                    // NOT_EXISTS resets it to 0.
                    switch (strIR_RET)
                    {
                        case NF_DEF.CRM_IR_OK: break;
                        case NF_DEF.CRM_IR_FAIL: m_CRM_Api.m_CRM_CB_OK = false; LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFVALIDATE, true, "GetSWIDByCustomerUserID IR_FAIL", System.Diagnostics.EventLogEntryType.Error); break;
                        case NF_DEF.CRM_IR_NOT_EXISTS: m_NumOfLicenses = 0; m_CRM_Api.m_CRM_CB_OK = false; LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFVALIDATE, true, "GetSWIDByCustomerUserID IR_NOT_EXISTS", System.Diagnostics.EventLogEntryType.Error); break;
                    }
                    if (NF_DEF.CRM_IR_OK == strIR_RET)
                    {
                        m_NumOfLicenses = int.Parse(UserSWID_DS.Tables["RETVAL"].Rows[0]["NUM_OF_VALUES"].ToString());
                        strResults = "You currently have a total of " + m_NumOfLicenses + " licenses." + Environment.NewLine;
                        string mySWID = "";
                        // The stored SWID is read from the registry here even when
                        // MIREDEX_USE_INI_FILE is set. It is decoded only when non-null and
                        // non-empty. A null value never equals a ToString result, so no row can
                        // match it.
                        mySWID = MiredexReg.Read(MiredexDEF.MIREDEX_REG_SWID, true);
                        if ((mySWID != null) && ("" != mySWID))
                        {
                            mySWID = XOR.Decode(mySWID, MiredexDEF.MIREDEX_ENCRYPTION_KEY);
                        }
                        string strCompare = "";
                        string strValueTable = "SW_ID";
                        // For a count of 1, row 0 of SW_ID_LIST is compared. For a count of 3,
                        // rows 0 to 2 of SW_ID are compared. A table with fewer rows than the
                        // count throws into the catch.
                        if (1 == m_NumOfLicenses)
                        {
                            strValueTable = "SW_ID_LIST";
                        }
                        for (int i = 0; i < m_NumOfLicenses; i++)
                        {
                            strCompare = UserSWID_DS.Tables[strValueTable].Rows[i][0].ToString();
                            strResults = strResults + "SWID " + strCompare;
                            strResults += Environment.NewLine;
                            // On a match, the shared flags and event are handled here because the
                            // return skips the tail. The partly built strResults is not logged on
                            // this path.
                            if (mySWID == strCompare)
                            {
                                m_blSWIDexists = true;
                                m_CRM_Api.m_CRM_CB_OK = true;
                                m_CRM_Api.m_EventWaitForComplete.Set();
                                m_CRM_Api.m_CRM_API_IN_USE = false;
                                return;
                            }
                        }
                        // No SWID matched, yet the call still counts as successful. m_blSWIDexists
                        // keeps whatever value it had, since this handler only ever sets it true.
                        m_CRM_Api.m_CRM_CB_OK = true;
                        LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFVALIDATE, true, strResults, System.Diagnostics.EventLogEntryType.Information);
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
            m_CRM_Api.m_EventWaitForComplete.Set();
            m_CRM_Api.m_CRM_API_IN_USE = false;
        }
    }
}
