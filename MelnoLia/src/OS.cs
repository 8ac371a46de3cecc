using System;

/// <summary>
/// The Windows version as the programs compare it: "XP", "Vista", "7", "8", "8.1", "10"; any
/// other system gives its platform name.
/// </summary>
public static class OS
{
    public static string getOS()
    {
        OperatingSystem os = Environment.OSVersion;
        if (PlatformID.Win32NT != os.Platform)
            return os.Platform.ToString();
        Version v = os.Version;
        if (5 == v.Major)
            return "XP";
        if (6 == v.Major)
        {
            switch (v.Minor)
            {
                case 0: return "Vista";
                case 1: return "7";
                case 2: return "8";
                default: return "8.1";
            }
        }
        return v.Major.ToString();
    }

    public static bool Is64BitOperatingSystem()
    {
        return Environment.Is64BitOperatingSystem;
    }
}
