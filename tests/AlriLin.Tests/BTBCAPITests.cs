/*
 * Checks the communicator wrapper BTBCAPI. Each test first writes a roster file, points the
 * MELMEFEN_ROSTER environment variable at it and calls Init. It then reads back IDs, capability
 * codes and running status, and compares what the calls print to the console. StartCommunicator is
 * also used by the Outlook fixtures, and Printed captures console output so an assertion can match
 * a call's printed line.
 */
using System;
using System.IO;
using CommunicatorApi;
using Xunit;

public class BTBCAPITests
{
    // Starts a BTBCAPI over a communicator whose roster holds these lines (null: no roster, not running).
    public static BTBCAPI StartCommunicator(params string[] rosterLines)
    {
        // With rosterLines null, strRoster stays null, and setting the variable to null removes
        // it. The instance started afterwards then has no roster to read.
        string strRoster = null;
        if (rosterLines != null)
        {
            // GetTempFileName creates a new empty file with a unique name on each call, so rosters
            // from different calls never share a file.
            strRoster = Path.GetTempFileName();
            File.WriteAllLines(strRoster, rosterLines);
        }
        // The variable is process-wide, and it is set here before the new instance is created and
        // initialised.
        Environment.SetEnvironmentVariable("MELMEFEN_ROSTER", strRoster);
        BTBCAPI api = new BTBCAPI();
        api.Init();
        return api;
    }

    public static string Printed(Action action)
    {
        // Console.Out is put back in the finally block, so an action that throws does not leave
        // later output redirected into this writer.
        TextWriter oldOut = Console.Out;
        StringWriter printed = new StringWriter();
        Console.SetOut(printed);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(oldOut);
        }
        return printed.ToString();
    }

    [Fact]
    public void TheRosterGivesIDsAndCapabilitiesAndCallsReachTheCommunicator()
    {
        // After the session line, each roster line holds an address, its ID and a capability code:
        // the second address gets ID 1002.
        BTBCAPI api = StartCommunicator("session 255", "amorgan@mail.example 1001 45", "staylor@mail.example 1002 1");
        Assert.True(api.communicatorRunningStatus() && api.isConnectedWithMessenger());
        Assert.Equal(1002, api.GetID("staylor@mail.example"));
        // An address missing from the roster gives ID 0 rather than an exception.
        Assert.Equal(0, api.GetID("nobody@mail.example"));
        Assert.Equal("[chat][voice_call][video_call][share]", api.DecodeCommunicationCapabilitiesCode(api.GetCommunicationCapabilities("amorgan@mail.example")));
        Assert.Equal("[chat][file_transfer][voice_call][video_call][sms][share][group_chat][cap_contacts]", api.DecodeCommunicationCapabilitiesCode(api.getSessionCapabilities()));
        // Removing "\r" makes the comparison hold whether WriteLine ends lines with "\r\n" or
        // "\n".
        Assert.Equal("communicator: call from the phone to IDs 1001\n", Printed(() => api.CommXsiCall_ID("1001")).Replace("\r", ""));
        Assert.Contains("share with IDs 1001,1002", Printed(() => api.CommShare_ID("1001,1002")));
    }

    [Fact]
    public void WithoutARosterTheCommunicatorIsNotRunningAndCallsAreHarmless()
    {
        // Covers both an instance initialised with no roster and one whose Init was never called.
        foreach (BTBCAPI api in new BTBCAPI[] { StartCommunicator(null), new BTBCAPI() })
        {
            Assert.False(api.communicatorRunningStatus() || api.isConnectedWithMessenger());
            Assert.Equal(0, api.getSessionCapabilities());
            Assert.Equal(0, api.GetID("amorgan@mail.example"));
            // The calls must neither throw nor print any communicator line when it is not running.
            Assert.DoesNotContain("communicator: ", Printed(() => { api.CommIM("1001"); api.CommVoIPCall("+1 555 0100"); api.Release(); }));
        }
    }
}
