using System;
using System.Data;

namespace DotRas.MelnoLia
{
    //---------------------------------
    //=================================
    //---------------------------------
    public delegate void DelegateSetDialerStatus(String[] strRet);
    
    //---------------------------------
    //=================================
    //---------------------------------
    public delegate void DelegateGetIPAddressByProfileUserID(DataSet dsRet);

    //---------------------------------
    //=================================
    //---------------------------------
    public delegate void DelegateGetProfileUserNameByProfileUserID(DataSet dsRet);

    //---------------------------------
    //=================================
    //---------------------------------
    public delegate void DelegateGetProfileUserIDByProfileUserName(DataSet dsRet);
    
    //---------------------------------
    //=================================
    //---------------------------------
    public delegate void DelegateGetIPAddressesByCustomerUserID(DataSet dsRet);

    //---------------------------------
    //=================================
    //---------------------------------
    public delegate void DelegateCheckProfileUserAndPassword(DataSet dsRet);

    //---------------------------------
    //=================================
    //---------------------------------
    public delegate void DelegateGetProfileUserIDByIP(DataSet dsRet);

    //---------------------------------
    //=================================
    //---------------------------------
    public delegate void DelegateGetCustomerUserIDByProfileUserName(DataSet dsRet);

    //---------------------------------
    //=================================
    //---------------------------------
    public delegate void DelegateGetProfileUserNamesBySWID(DataSet dsRet);

    //---------------------------------
    //=================================
    //---------------------------------
    public delegate void DelegateGetSWIDByCustomerUserID(DataSet dsRet);

    //---------------------------------
    //=================================
    //---------------------------------
    public delegate void DelegateSetSWIDToCustomerUserID(DataSet dsRet);   

    //---------------------------------
    //=================================
    //---------------------------------
    public delegate void DelegateRemoveSWIDFromCustomerUserID(DataSet dsRet);
}
