/*
 * Lists status codes for the driver's service: values 1 through 7 match the Windows service states
 * from stopped to paused, and the negative values report that the service manager failed, the
 * query failed, or the driver is not installed.
 */
using System.Windows.Forms;
using Microsoft.Win32;
using System.Security.Principal;
using DotRas;
using nfapinet;
using System.Net.NetworkInformation;

using System.Net.Security;
using System.Net.Sockets;

using System.Security.Cryptography.X509Certificates;

namespace ralsaza
{
    public enum DRIVER_STATUS : int
    {
        SERVICE_STOPPED = 0x00000001,
        SERVICE_START_PENDING = 0x00000002,
        SERVICE_STOP_PENDING = 0x00000003,
        SERVICE_RUNNING = 0x00000004,
        SERVICE_CONTINUE_PENDING = 0x00000005,
        SERVICE_PAUSE_PENDING = 0x00000006,
        SERVICE_PAUSED = 0x00000007,
        RUNNING = SERVICE_RUNNING,
        SERVICE_MANAGER_NOT_WORKING = -1,
        UNABLE_QUERY_SERVICE = -2,
        DRIVER_NOT_INSTALLED = -3,
    }
}
