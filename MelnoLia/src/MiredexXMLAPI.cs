/*
 * Loads an XML document into a shared DataSet and serves UI label text, text direction and version
 * strings from it. Either loader replaces the DataSet and the language and label views. SetLangID
 * must run after a load and before GetLangLabel, because it picks a LANGUAGES row whose lang_table
 * names the table the label view reads. GetLangLabel filters that table by name.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Data;

public static class XmlApi
{
    /// <summary>
    /// Each version getter reads row 0 of this view and stores the column in the matching public
    /// field.
    /// </summary>
    private static DataView dvVERSION = new DataView();
    private static DataView dvLANGUAGE = new DataView();
    private static DataView dvLABELS = new DataView();
    public static String m_VERSION_XML = "-99";
    public static String m_VERSION_DRV = "-99";
    public static String m_VERSION_SVC = "-99";
    private static DataSet ds = new DataSet();
    /// <summary>
    /// A row position in dvLANGUAGE, not a key column value.
    /// </summary>
    private static int m_LanguageID = 0;
    public static string m_LABEL = "EN-US"; 
    private static RightToLeft m_RightToLeft = RightToLeft.No;

    public static bool LoadXmlFileResource(StreamReader lang_streamreader)
    {
        try
        {
            ds = new DataSet();
            dvLABELS = new DataView();
            dvLANGUAGE = new DataView();
            ds.ReadXml(lang_streamreader.BaseStream);
            // Only the language view is bound here, so dvVERSION keeps whatever table it had
            // before.
            dvLANGUAGE.Table = ds.Tables["LANGUAGES"];
        }

        catch (Exception ex)
        {
            MessageBox.Show("Error: XmlApi - LoadXmlFileResource: " + ex.ToString());
            return false;
        }
        return true;
    }

    public static bool LoadXmlFile(String path)
    {
        try
        {
            ds = new DataSet();
            dvLABELS = new DataView();
            dvLANGUAGE = new DataView();
			dvVERSION = new DataView();
            
			ds.ReadXml(path);
			dvLANGUAGE.Table = ds.Tables["LANGUAGES"];
			// A missing table name leaves the view unbound, so the version getters throw
			// internally and return "-99".
			dvVERSION.Table = ds.Tables["MIREDEX_VERSION_XML_LOCAL"];
        }

        catch (Exception ex)
        {
            MessageBox.Show("Error: XmlApi - LoadXmlFile: " + ex.ToString());
            return false;
        }
        return true;
    }

    public static void SetLangID(int id)
    {
        m_LanguageID = id;
        
        // An id outside the view's row range throws here and is not caught in this method.
        m_LABEL = dvLANGUAGE[m_LanguageID]["lang_table"].ToString();
        string lang_dir = dvLANGUAGE[m_LanguageID]["lang_dir"].ToString();
        // The match is exact and case-sensitive, so any other lang_dir value, including "RTL",
        // gives left-to-right.
        if ("rtl" == lang_dir)
        {
            m_RightToLeft = RightToLeft.Yes;
        }
        else
        {
            m_RightToLeft = RightToLeft.No;
        }
        dvLABELS.Table = ds.Tables[m_LABEL];
    }

    public static int GetLangID()
    {
        return m_LanguageID;
    }

	public static String GetMiredexVersionXML()
	{
		try
		{
			// On failure the field keeps its earlier value, because the exception comes before the
			// assignment.
			m_VERSION_XML = dvVERSION[0]["versionxml"].ToString();

			return m_VERSION_XML;
		}
		catch (Exception e)
		{
            LOG.SendLog(MiredexDEF.MIREDEX_LOG_XMLAPI, true, "XmlApi::GetMiredexVersionXML() " + e.Message, System.Diagnostics.EventLogEntryType.Error);

			return "-99";
		}

	}

	public static String GetMiredexVersionDRV()
	{
		try
		{
			m_VERSION_DRV = dvVERSION[0]["versiondrv"].ToString();

			return m_VERSION_DRV;
		}
		catch (Exception e)
		{
            LOG.SendLog(MiredexDEF.MIREDEX_LOG_XMLAPI, true, "XmlApi::GetMiredexVersionDRV() " + e.Message, System.Diagnostics.EventLogEntryType.Error);

			return "-99";
		}

	}

	public static String GetMiredexVersionSVC()
	{
		try
		{
			m_VERSION_SVC = dvVERSION[0]["versionsvc"].ToString();

			return m_VERSION_SVC;
		}
		catch (Exception e)
		{
            LOG.SendLog(MiredexDEF.MIREDEX_LOG_XMLAPI, true, "XmlApi::GetMiredexVersionSVC() " + e.Message, System.Diagnostics.EventLogEntryType.Error);

			return "-99";
		}

	}

    public static bool FillLangComboBox(ref System.Windows.Forms.ComboBox cb)
    {
        try
        {
            int count = dvLANGUAGE.Count;
            for (int i = 0; i < count; i++)
            {
                cb.Items.Add(dvLANGUAGE[i]["lang_name"]);
            }
            // Only the index is reset; m_LABEL, the direction and the label table stay as they
            // were until SetLangID runs.
            m_LanguageID = 0;
        }
        catch (Exception ex)
        {
            MessageBox.Show("Error: XmlApi - ReadLangVal: " + ex.ToString());                   
                        
            return false;
        }
        return true ;
    }

    public static string GetLangLabel(string valName)
    {
        string textVal = "-99";
        try
        {
            // Single quotes are doubled to fit the quoted filter literal, so "it's" becomes name =
            // 'it''s'. A null name filters on an empty string. The filter stays on dvLABELS until
            // the next call.
            dvLABELS.RowFilter = "name = '" + (valName ?? "").Replace("'", "''") + "'"; 
           if (dvLABELS.Count > 0)
            {
                textVal = dvLABELS[0]["text"].ToString();
            }
            else
            {
                // An unknown name returns early, so no newline conversion takes place.
                return "-99";
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show("Error: XmlApi - GetLangLabel: " + ex.ToString());

            LOG.SendLog(MiredexDEF.MIREDEX_LOG_XMLAPI, true, "XmlApi::GetLangLabel() " + ex.Message, System.Diagnostics.EventLogEntryType.Error);
        }

        // Replaces each literal backslash-n pair with a real line break. After an exception,
        // textVal is still "-99".
        textVal = textVal.Replace("\\n", System.Environment.NewLine);

        return textVal;
    }

    public static RightToLeft GetRightToLeft()
    {
        return m_RightToLeft;
    }
}
