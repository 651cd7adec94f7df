using System;

// Outlook of a version, started by the host example with the add-in in an AppDomain of its own (the add-in's
// Globals and its version flags are set once per AppDomain). The communicator knows Alex (no SMS), Sam and Kim (no video).
public abstract class StartedOutlook : IDisposable
{
    public OutlookHost Host;
    public string Started;

    protected StartedOutlook(string strVersion, params string[] mailbox)
    {
        // Called only to set MELMEFEN_ROSTER, which the new AppDomain sees since it shares the
        // process; this has to happen before start.
        BTBCAPITests.StartCommunicator("session 255", "amorgan@mail.example 1001 45", "staylor@mail.example 1002 39", "klane@mail.example 1003 39");
        AppDomain domain = AppDomain.CreateDomain("Outlook " + strVersion, null, AppDomain.CurrentDomain.SetupInformation);
        Host = (OutlookHost)domain.CreateInstanceAndUnwrap(typeof(OutlookHost).Assembly.FullName, typeof(OutlookHost).FullName);
        Host.Run("outlook " + strVersion);
        Host.Run(mailbox);
        Started = Host.Run("start", "wait 1.5");
    }

    public void Dispose()
    {
        Host.Run("quit");
    }
}

/// <summary>
/// One StartedOutlook per test class, so its tests share the mailbox and the communicator.
/// </summary>
public abstract class OutlookTests<TOutlook> : Xunit.IClassFixture<TOutlook> where TOutlook : StartedOutlook
{
    protected OutlookHost m_host;
    protected string m_started;

    protected OutlookTests(TOutlook outlook)
    {
        m_host = outlook.Host;
        m_started = outlook.Started;
    }
}

public static class OutlookHosts
{
    /// <summary>
    /// A call with one line goes to OutlookHost's own Run, since instance methods come before
    /// extensions; only calls with two or more lines lose their \r here.
    /// </summary>
    public static string Run(this OutlookHost host, params string[] lines)
    {
        string strPrinted = "";
        foreach (string strLine in lines)
            strPrinted += host.Run(strLine);
        return strPrinted.Replace("\r", "");
    }
}
