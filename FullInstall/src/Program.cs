/*
 * Main runs in three steps: it records the Windows version and bitness as MiredexDEF flags, scans
 * the command-line switches for more flags, and then starts the Windows Forms message loop with
 * MainForm. All flag writes finish before the form is constructed. The flags are never reset
 * afterward.
 */
using System;
using System.Windows.Forms;

namespace FullInstall {
    /// <summary>
    /// Reads the OS and command-line options into MiredexDEF statics before MainForm is built, so
    /// the form sees the final settings.
    /// </summary>
    static class Program {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main() {
            //-----------------------------------------------------------
            string windows_version = OS.getOS();
            // Only the exact strings "Vista" and "7" from OS.getOS set the flag; any other result,
            // including null, takes the else branch and sets it to false.
            if ( "Vista" == windows_version || "7" == windows_version )
            {
                MiredexDEF.MIREDEX_IS_VISTA_WIN7 = true;
            }
            else
            {
                MiredexDEF.MIREDEX_IS_VISTA_WIN7 = false;
            }
            MiredexDEF.MIREDEX_IS_OS_64_BIT = OS.Is64BitOperatingSystem();
            //-----------------------------------------------------------
            string[] args = Environment.GetCommandLineArgs();
            // The loop starts at 1 because element 0 of GetCommandLineArgs is the program's own
            // path, not a switch.
            for ( int i = 1; i < args.Length; i++ )
            {
                // The true argument makes the match case-insensitive, so "-English" also matches;
                // arguments that match no switch are silently ignored.
                if ( string.Compare( args[i], "-english", true ) == 0 )
                {
                    // Given "-english -hebrew", the language ends as 1 because the later switch
                    // overwrites it; with neither switch, the value stays as MiredexDEF already
                    // holds it.
                    MiredexDEF.MIREDEX_FULL_INSTALL_DEFAULT_LANGUAGE = 0;
                }
                if ( string.Compare( args[i], "-hebrew", true ) == 0 )
                {
                    MiredexDEF.MIREDEX_FULL_INSTALL_DEFAULT_LANGUAGE = 1;
                }
                if ( string.Compare( args[i], "-update", true ) == 0 )
                {
                    MiredexDEF.MIREDEX_FULL_INSTALL_UPDATE = true;
                }
                if ( string.Compare( args[i], "-nodriver", true ) == 0 )
                {
                    MiredexDEF.MIREDEX_FULL_INSTALL_NODRIVER = true;
                }
                if ( string.Compare( args[i], "-dialeronly", true ) == 0 )
                {
                    MiredexDEF.MIREDEX_DIALER_ONLY = true;
                }
                if ( string.Compare( args[i], "-selmevel", true ) == 0 )
                {
                    // The two brand flags are always set as a pair, so the last of -selmevel or
                    // -miredex on the command line wins.
                    MiredexDEF.MIREDEX_REG_SETTINGS_Migdar_SELMEVEL_BOOL = true;
                    MiredexDEF.MIREDEX_REG_SETTINGS_Migdar_MIREDEX_BOOL = false;
                }
                if ( string.Compare( args[i], "-miredex", true ) == 0 )
                {
                    MiredexDEF.MIREDEX_REG_SETTINGS_Migdar_MIREDEX_BOOL = true;
                    MiredexDEF.MIREDEX_REG_SETTINGS_Migdar_SELMEVEL_BOOL = false;
                }
                if ( string.Compare( args[i], "-skiprunnfserv", true ) == 0 )
                {
                    MiredexDEF.SKIP_RUNNFSERV_EXE = true;
                }
                if ( string.Compare( args[i], "-driver", true ) == 0 )
                {
                    MiredexDEF.MIREDEX_DRIVERONLY = true;
                }
            }


            // These two calls must come before any control is created, so they precede new
            // MainForm().
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault( false );
            // Run blocks until MainForm closes, and Main returns only after that.
            Application.Run( new MainForm() );
        }
    }
}
