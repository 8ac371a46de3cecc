/*
 * Startup code sets global flags in MiredexDEF from the operating system and a registry setting,
 * then shows the NF_Uninstall form, unless another ObvaZo process is already running.
 */
using System;
using System.Windows.Forms;

namespace ObvaZo
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            // Paths are set up first, ahead of every other MiredexDEF use below.
            MiredexDEF.InitPaths();
            // Only the strings "Vista" and "7" set the Vista/Win7 flag; any other result clears
            // it.
            string osName = OS.getOS();
            //https://msdn.microsoft.com/en-us/library/windows/desktop/ms724832(v=vs.85).aspx
            // \/ Vista/7
            if ("Vista" == osName || "7" == osName)
            {
                MiredexDEF.MIREDEX_IS_VISTA_WIN7 = true;
            }
            else
            {
                MiredexDEF.MIREDEX_IS_VISTA_WIN7 = false;
            }
            MiredexDEF.MIREDEX_IS_OS_64_BIT = OS.Is64BitOperatingSystem();
            // When another instance is found, no form is started and Main simply returns.
            if (MiredexWD.IsObvaZoRunningAndNotMyself()) 
            {
                Application.Exit();
            }
            else
            {
                string migdarStr = MiredexReg.Read(MiredexDEF.MIREDEX_REG_SETTINGS_Migdar, false);
                // Anything but the SELMEVEL value selects MIREDEX, so the two flags always end up
                // opposite.
                if (MiredexDEF.MIREDEX_REG_SETTINGS_Migdar_SELMEVEL == migdarStr)
                {
                    MiredexDEF.MIREDEX_REG_SETTINGS_Migdar_SELMEVEL_BOOL = true;
                    MiredexDEF.MIREDEX_REG_SETTINGS_Migdar_MIREDEX_BOOL = false;
                }
                else
                {
                    MiredexDEF.MIREDEX_REG_SETTINGS_Migdar_MIREDEX_BOOL = true;
                    MiredexDEF.MIREDEX_REG_SETTINGS_Migdar_SELMEVEL_BOOL = false;
                }


                // Both settings must be applied before Application.Run creates the first window.
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                // Blocks until the uninstall form closes.
                Application.Run(new NF_Uninstall());
            }
        }
    }
}
