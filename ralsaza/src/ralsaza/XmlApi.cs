/*
 * Holds the application's localization state in static fields: a DataSet read from XML, views over
 * its LANGUAGES table, a version table, and the label table for the chosen language. A Load method
 * must run first and replaces the DataSet and all its views. SetLangID then picks a LANGUAGES row,
 * points the label view at the table that row names and records the text direction. GetLangLabel
 * looks up text by name in that table and falls back to a built-in message. The version getters
 * read the first row of the version table and cache each value in a public field.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Diagnostics;

namespace ralsaza
{
    public static class XmlApi
    {


        static DataView dvVERSION = new DataView();
        static DataView dvLANGUAGE = new DataView();
        static DataView dvLABELS = new DataView();
        /// <summary>
        /// -99 marks a version not yet read, and the getters return the same value on failure.
        /// </summary>
        public static string m_VERSION_XML = "-99";
        public static string m_VERSION_DRV = "-99";
        public static string m_VERSION_SVC = "-99";

        static DataSet ds = new DataSet();
        /// <summary>
        /// Row position in the LANGUAGES view, not a key; the starting value 1 also selects the
        /// first fallback message in GetLangLabel.
        /// </summary>
        static int m_LanguageID = 1;

        public static string m_LABEL = "EN-US"; // English is the default

        static RightToLeft m_RightToLeft = RightToLeft.No;

        //
        // reads xml resource from stream class
        //
        public static bool LoadXmlFileResource(StreamReader lang_streamreader)
        {
            try
            {
                ds = new DataSet();
                dvLABELS = new DataView();
                dvLANGUAGE = new DataView();
                // This load reads from the stream's BaseStream and leaves dvVERSION as it was.
                ds.ReadXml(lang_streamreader.BaseStream);

                dvLANGUAGE.Table = ds.Tables["LANGUAGES"];
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error: XmlApi - LoadXmlFileResource: " + ex.ToString());
                return false;
            }
            return true;
        }

        //
        // reads xml file indicated in path
        //
        public static bool LoadXmlFile(string path)
        {
            try
            {
                ds = new DataSet();
                dvLABELS = new DataView();
                dvLANGUAGE = new DataView();
                dvVERSION = new DataView();
                ds.ReadXml(path);

                dvLANGUAGE.Table = ds.Tables["LANGUAGES"];
                dvVERSION.Table = ds.Tables["MIREDEX_VERSION_XML_LOCAL"];
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error: XmlApi - LoadXmlFile: " + ex.ToString());
                return false;
            }
            return true;
        }


        //
        // Set language ID
        //
        public static void SetLangID(int id)
        {
            m_LanguageID = id;
            // Positions count from zero, so id 2 reads the third LANGUAGES row; an id outside the
            // rows throws here, since this method has no try block.
            m_LABEL = dvLANGUAGE[m_LanguageID]["lang_table"].ToString();

            string l_dir = dvLANGUAGE[m_LanguageID]["lang_dir"].ToString();
            // Only the exact lowercase value rtl switches direction; anything else, including RTL,
            // gives left-to-right.
            if (("rtl" == l_dir))
            {
                m_RightToLeft = RightToLeft.Yes;
            }
            else
            {
                m_RightToLeft = RightToLeft.No;
            }

            // Until this runs after a load, the new label view has no table behind it.
            dvLABELS.Table = ds.Tables[m_LABEL];
        }

        //
        // Get language ID
        //
        public static int GetLangID()
        {
            return m_LanguageID;
        }

        public static string GetMiredexVersionXML()
        {
            try
            {
                // A failure such as an empty version table or a missing column is logged and
                // yields -99, while m_VERSION_XML keeps its previous value.
                m_VERSION_XML = dvVERSION[0]["versionxml"].ToString();
                return m_VERSION_XML;                
            }
            catch (Exception ex)
            {
                LOG.SendLog(MiredexDEF.MIREDEX_LOG_XMLAPI, true, "XmlApi::GetMiredexVersionXML() " + ex.Message, EventLogEntryType.Error);
                return "-99";
            }            
        }

        public static string GetMiredexVersionDRV()
        {
            try
            {
                m_VERSION_DRV = dvVERSION[0]["versiondrv"].ToString();
                return m_VERSION_DRV;
            }
            catch (Exception ex)
            {
                LOG.SendLog(MiredexDEF.MIREDEX_LOG_XMLAPI, true, "XmlApi::GetMiredexVersionDRV() " + ex.Message, EventLogEntryType.Error);
                return "-99";
            }
        }

        public static string GetMiredexVersionSVC()
        {
            try
            {
                m_VERSION_SVC = dvVERSION[0]["versionsvc"].ToString();
                return m_VERSION_SVC;
            }
            catch (Exception ex)
            {
                LOG.SendLog(MiredexDEF.MIREDEX_LOG_XMLAPI, true, "XmlApi::GetMiredexVersionSVC() " + ex.Message, EventLogEntryType.Error);
                return "-99";
            }
        }

        /// <summary>
        /// Fill the given combo box with language lables
        /// </summary>
        public static bool FillLangComboBox(ref ComboBox cb)
        {
            try
            {
                for (int i = 0; i < dvLANGUAGE.Count; i++)
                {
                    cb.Items.Add(dvLANGUAGE[i]["lang_name"]);
                }
                // Resets the index to the first row without calling SetLangID, so the label table
                // and the direction stay as they were.
                m_LanguageID = 0;
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error: XmlApi - ReadLangVal: " + ex.ToString());
                return false;
            }
            return true;
        }

        public static string GetLangLabel(string valName)
        {
            string retVal;
            // The fallback message follows the row position, not the loaded label table.
            if (m_LanguageID == 1)
            {
                retVal = "משהו הלך לא נכון. נא לנסות שוב";
            }
            else
            {
                retVal = "Something went wrong. Please try again!";
            }
            try
            {
                // Doubling single quotes keeps the name a literal inside the filter, so it's
                // becomes name = 'it''s'.
                dvLABELS.RowFilter = "name = '" + (valName ?? string.Empty).Replace("'", "''") + "'";
                if (dvLABELS.Count > 0)
                {
                    retVal = dvLABELS[0]["text"].ToString();
                }
                else
                {
                    // A name with no matching row returns the fallback at once and skips the
                    // newline conversion below.
                    return retVal;
                }
            }
            catch (Exception ex)
            {
                LOG.SendLog(MiredexDEF.MIREDEX_LOG_XMLAPI, true, "XmlApi::GetLangLabel() " + ex.Message, EventLogEntryType.Error);
            }

            // Labels store line breaks as a backslash followed by n, and they become real newlines
            // here; after an error above, the fallback also passes through this step.
            retVal = retVal.Replace(@"\n", Environment.NewLine);
            return retVal;
        }
        public static RightToLeft GetRightToLeft()
        {
            return m_RightToLeft;
        }
    }
}
