/*
 * Loads error texts from an INI-style .ERR file into two parallel static arrays, indexed by the
 * number n in each [DIALER_ERROR_n] section name. read_error_file first calls InitVariables, which
 * picks the file path and counts sections to size the arrays. It then rereads the file, storing
 * FINDTEXT= and MSG= values at index n. A loading exception is shown in a message box, not thrown.
 */
using System;
using System.IO;
using System.Windows.Forms;

public static class Err_Ini
{
    public static string[] m_FindText;       // FINDTEXT= value per error section
    public static string[] m_ErrorMsg;       // MSG= value per error section

    static FileInfo m_config_file;
    public static int m_NumOfErrors;

    /// <summary>
    /// The install stage reads the file from the current directory; otherwise it reads from the
    /// main path. Each header containing DIALER_ERROR_ adds one to the count, and the reset skips
    /// that section's body lines, so [DIALER_ERROR_0] and [DIALER_ERROR_1] give 2. A missing file
    /// gives zero-length arrays.
    /// </summary>
    private static void InitVariables(bool blInstallStage)
    {
        // Number of errors
        m_NumOfErrors = 0;

        // .ERR file
        if (blInstallStage)
        {
            m_config_file = new FileInfo(String.Format("./{0}", MiredexDEF.MIREDEX_NAME_RALSAZA_ERR));
        }
        else
        {
            m_config_file = new FileInfo(String.Format("{0}\\{1}", MiredexDEF.MIREDEX_MAIN_PATH, MiredexDEF.MIREDEX_NAME_RALSAZA_ERR));
        }

        // Get the number of errors
        if (m_config_file.Exists)
        using (StreamReader reader = new StreamReader(m_config_file.FullName))
        {
            string currentSection = "[]";
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    if (line != currentSection)
                    {
                        currentSection = line.ToUpper();
                    }
                }
                if (currentSection.IndexOf("DIALER_ERROR_") != (-1))
                {
                    m_NumOfErrors++;
                    // Once look for numoferors reset
                    currentSection = "[]";
                }
            }
        }

        m_FindText = new string[m_NumOfErrors];
        m_ErrorMsg = new string[m_NumOfErrors];
    }

    public static void read_error_file()
    {
        try
        {
            InitVariables(false);
            if (m_config_file.Exists)
            {
                // .Err file exists!!
                // Read Config File 
                using (StreamReader reader = new StreamReader(m_config_file.FullName))
                {
                    string currentSection = "[]";
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        if (line.StartsWith("[") && line.EndsWith("]"))
                        {
                            if (line != currentSection)
                            {
                                currentSection = line.ToUpper();
                            }
                        }
                        if (currentSection.IndexOf("[DIALER_ERROR_") != (-1))
                        {
                            // Strips the 14-character prefix [DIALER_ERROR_ and the closing
                            // bracket, so [DIALER_ERROR_3] gives 3. Indices must run from 0 to
                            // count-1; a larger or non-numeric index throws and ends loading.
                            Int32 idxerror = Int32.Parse(currentSection.Substring(14, currentSection.Length - 15));
                            if (line.ToUpper().StartsWith("FINDTEXT=") && line.Length > 9)
                            {
                                m_FindText[idxerror] = line.Substring(9);
                            }
                            if (line.ToUpper().StartsWith("MSG=") && line.Length > 4)
                            {
                                m_ErrorMsg[idxerror] = line.Substring(4);
                            }
                        }
                    }
                }
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show("Err_Ini Error: " + ex.Message);
        }
    }
}
