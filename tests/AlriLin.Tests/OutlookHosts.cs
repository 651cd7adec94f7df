using System;

// Starts the host example, and with it the add-in, in an AppDomain of its own: the add-in's Globals and its
// Outlook version flags are set once per AppDomain.
public static class OutlookHosts
{
    public static OutlookHost Start(string strVersion, params string[] roster)
    {
        BTBCAPITests.StartCommunicator(roster);
        AppDomain domain = AppDomain.CreateDomain("Outlook " + strVersion + " " + Guid.NewGuid(), null, AppDomain.CurrentDomain.SetupInformation);
        OutlookHost host = (OutlookHost)domain.CreateInstanceAndUnwrap(typeof(OutlookHost).Assembly.FullName, typeof(OutlookHost).FullName);
        host.Run("outlook " + strVersion);
        return host;
    }

    public static string Run(this OutlookHost host, params string[] lines)
    {
        string strPrinted = "";
        foreach (string strLine in lines)
            strPrinted += host.Run(strLine);
        return strPrinted.Replace("\r", "");
    }
}
