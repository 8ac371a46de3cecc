using System;
using System.IO;
using System.Diagnostics;

public static class Test_Ini
{
    #region MEMBERS
    public static string[] m_TestName;
    public static string[] m_TestCmd;
    public static bool[] m_TestConsole;    
    private static FileInfo m_config_file;
    public static int m_NumOfTests;

    #endregion MEMBERS

    #region INIT

    /// <summary>
    /// InitVariables
    /// </summary>
    private static void InitVariables()
    {
        try
        {
	        m_NumOfTests = 0;
            m_config_file = new FileInfo(string.Format("{0}\\{1}", MiredexDEF.MIREDEX_MAIN_PATH, MiredexDEF.MIREDEX_NAME_RALSAZA_TST));
			if (m_config_file.Exists)
			using (StreamReader sr = new StreamReader(m_config_file.FullName))
			{
				string strCurSec = "[]";
				string strLine;
				while ((strLine = sr.ReadLine()) != null)
				{
					if (strLine.StartsWith("[") && strLine.EndsWith("]"))
					{
						if (strLine != strCurSec)
						{
							strCurSec = strLine.ToUpper();
						}
					}
					// test_n parameters
					if (-1 != strCurSec.IndexOf("TEST_"))
					{
						m_NumOfTests++;
						// Reset so a section is counted once, on its header line, not on every
						// line inside it.
						strCurSec = "[]";
					}
				}
			}

			m_TestName = new string[m_NumOfTests];
			m_TestCmd = new string[m_NumOfTests];
			m_TestConsole = new bool[m_NumOfTests];
        }
        catch (Exception e)
        {
            LOG.SendLog(MiredexDEF.MIREDEX_LOG_INI, true, e.ToString(), EventLogEntryType.Error);
        }
    }

    
    /// <summary>
    /// read_test_file
    /// </summary>
    public static void read_test_file()
    {

        try
        {
            InitVariables();

			if (m_config_file.Exists)
			{
				using (StreamReader sr = new StreamReader(m_config_file.FullName))
				{
					string strCurSec = "[]";
					string strLine;
					while ((strLine = sr.ReadLine()) != null)
					{
						if (strLine.StartsWith("[") && strLine.EndsWith("]"))
						{
							if (strLine != strCurSec)
							{
								strCurSec = strLine.ToUpper();
							}
						}

						// test_n parameters
						if (-1 != strCurSec.IndexOf("[TEST_"))
						{
							// "[TEST_3]" has length 8, so Substring(6, 1) gives "3". Numbers must
							// run from 0 to count-1. An index out of range or a non-number throws,
							// and the remaining lines are not read.
							int idxTest = int.Parse(strCurSec.Substring(6, strCurSec.Length - 7));
							// A key with an empty value is ignored, so the entry stays null or
							// false.
							if (strLine.ToUpper().StartsWith("NAME=") && (strLine.Length > 5))
							{
								m_TestName[idxTest] = strLine.Substring(5);
							}
							if (strLine.ToUpper().StartsWith("CMD=") && (strLine.Length > 4))
							{
								m_TestCmd[idxTest] = strLine.Substring(4);
							}
							if (strLine.ToUpper().StartsWith("CONSOLE=") && (strLine.Length > 8))
							{
								// The key is matched in any case, but the value must be exactly
								// "ON".
								if ("ON" == strLine.Substring(8))
								{
									m_TestConsole[idxTest] = true;
								}
								else
								{
									m_TestConsole[idxTest] = false;
								}
							}
						}						
					}
				}
			}
        }
        catch (Exception e)
        {
            LOG.SendLog(MiredexDEF.MIREDEX_LOG_INI, true, e.ToString(), EventLogEntryType.Error);
        }
    }

    #endregion INIT
}
