/*
 * Declares the delegate types used to drive a Windows Forms user interface, along with the
 * icon-state enum that one of them takes. They cover showing or hiding the dialog and its buttons,
 * setting labels, status text and stage values, the IP and right-to-left context, the language
 * labels, and the blocked icon.
 */
using System.Windows.Forms;

using Microsoft.Win32;

using DotRas;

using System.Net.NetworkInformation;


namespace ralsaza
{
    public delegate void DelegateDialogVisible(bool blVisible) ;

    public delegate void DelegateBlockNOW(string msg) ;

    public delegate void DelegateSetRunning(bool blVal) ;
    
    public delegate void DelegateSetDialerStatus(string strVal);

    public delegate void DelegateSetStage(int iStage, int iVal) ;

    public delegate void DelegatePictureBoxImage(bool blConnected);

    public delegate void DelegateProgressBarVisible(bool blVisible);

    public delegate void DelegateButtonCancelVisible(bool blVisible);

    public delegate void DelegateButtonCloseVisible(bool blVisible);

    public delegate void DelegateButtonConnectVisible(bool blVisible) ;

    public delegate void DelegateButtonDisconnectVisible(bool blVisible) ;

    /// <summary>
    /// The label is chosen by a name passed as a string, so a mistyped name is not caught at
    /// compile time.
    /// </summary>
    public delegate void DelegateSetLabel(string lblName, string lblText);

    public delegate void DelegateSetContextIP(string strIP);

    public delegate void DelegateSetContextRTL(bool blRTL);

    public delegate void DelegateCheckCRM(bool blForceOK);

    public delegate void DelegateSetLanguageLabels();

    public delegate void DelegateShowIconBlocked(int iState, string msg, bool blIconOnly);

    public delegate void DelegateShowIconBlockedInit(ENUM_ICON_TYPE enumIcon, string msg);

    public delegate void DelegateSetDialerLanguageLabels();

    public delegate void DelegateUninstallSWID();

    public delegate void DelegateDialerHide();

    public delegate void DelegateKeepAliveOnce();


    /// <summary>
    /// Each member has an explicit value from 0 to 6, so casting an integer such as 3 gives
    /// DOWN_FORCE.
    /// </summary>
    public enum ENUM_ICON_TYPE
    {
        SHOW = 0 ,
        SHOW_FORCE = 1 ,
        HIDE = 2 ,
        DOWN_FORCE = 3 ,
        DOWN = 4 ,
        PASS_OVERRIDE = 5,
        SW_UPDATE = 6 
    }
}
