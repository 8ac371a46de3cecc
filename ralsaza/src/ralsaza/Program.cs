using System;
using System.Windows.Forms;


using Microsoft.Win32;


namespace ralsaza
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {

            string os = OS.getOS();

            // Only the strings "Vista" and "7" set the flag; any other OS string clears it.
            if (os == "Vista" || os == "7")
            {
                MiredexDEF.MIREDEX_IS_VISTA_WIN7 = true;
            }
            else
            {
                MiredexDEF.MIREDEX_IS_VISTA_WIN7 = false;
            }

            // Set before anything else runs, so later code can read the bitness flag.
            MiredexDEF.MIREDEX_IS_OS_64_BIT = OS.Is64BitOperatingSystem();

            // init some values

            if (MiredexWD.IsRalsaZaRunningAndNotMyself())
            {
                // Exit before the registry is read or the service is started, so a second copy
                // changes nothing.
                Application.Exit();
                return;
            }

            string strMigdar = MiredexReg.Read(MiredexDEF.MIREDEX_REG_SETTINGS_Migdar, false);
            // Any value other than the Selmevel one, including a missing setting, selects the
            // Miredex brand; the two flags are always set as opposites.
            if (MiredexDEF.MIREDEX_REG_SETTINGS_Migdar_SELMEVEL == strMigdar)
            {
                MiredexDEF.MIREDEX_REG_SETTINGS_Migdar_SELMEVEL_BOOL = true;
                MiredexDEF.MIREDEX_REG_SETTINGS_Migdar_MIREDEX_BOOL = false;
            }
            else
            {
                MiredexDEF.MIREDEX_REG_SETTINGS_Migdar_MIREDEX_BOOL = true;
                MiredexDEF.MIREDEX_REG_SETTINGS_Migdar_SELMEVEL_BOOL = false;
            }
            // the installer's -dialeronly: no blocker, no watchdog, the lite verification
            MiredexDEF.MIREDEX_DIALER_ONLY = (Boolean.TrueString == MiredexReg.Read(MiredexDEF.MIREDEX_REG_SETTINGS_DialerOnly, false));


            // Runs after the duplicate check, so only the surviving instance starts the watchdog
            // service.
            MiredexWD.SetServiceInit(true);

            // Final init

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            // Blocks until the main form closes.
            Application.Run(new NF_Main());
        }        
    }
} 
