/*
 * Runs the add-in inside an Outlook 12 host, where it builds command-bar context menus instead of
 * ribbon XML. The tests check the menu shape and the communicator call that each click makes. The
 * mailbox holds a contact with an IM address and a business number, one with an IM address only,
 * and one with only a car number.
 */
using Xunit;

public class Outlook2007 : StartedOutlook
{
    /// <summary>
    /// The first argument is the version. Each mailbox line has a kind and a name, then
    /// "field=value" parts separated by "|".
    /// </summary>
    public Outlook2007() : base("12",
        "contact Alex Morgan | email=amorgan@mail.example | im=amorgan@mail.example | business=+1 555 0100",
        "contact Sam Taylor | email=staylor@mail.example | im=staylor@mail.example",
        "contact Robin Park | car=+1 555 0400")
    {
    }
}

public class Outlook2007Tests : OutlookTests<Outlook2007>
{
    public Outlook2007Tests(Outlook2007 outlook) : base(outlook)
    {
    }

    [Fact]
    public void CommandBarsGiveSubmenusForAContactWithNumbersAndButtonsForOneWithout()
    {
        Assert.Contains("Outlook 12 started; the add-in gives no ribbon XML", m_started);
        // A contact with a number gets submenus of "to contact" plus each number. A contact with
        // no number gets plain buttons, and its Video Call is disabled by its roster capabilities.
        Assert.Equal("Contacts: 1 selected\ncontext menu:\n" +
                     "  Chat\n" +
                     "  Call >\n    to contact\n    Business: +1 555 0100\n" +
                     "  Call from Phone >\n    to contact\n    Business: +1 555 0100\n" +
                     "  Video Call >\n    to contact\n    Business: +1 555 0100\n",
                     m_host.Run("select Contacts Alex Morgan", "menu"));
        Assert.Equal("Contacts: 1 selected\ncontext menu:\n  Chat\n  Call\n  Call from Phone\n  Video Call  (disabled)\n",
                     m_host.Run("select Contacts Sam Taylor", "menu"));
    }

    [Fact]
    public void ClicksReachTheCommunicatorWithTheRightKindOfCall()
    {
        m_host.Run("select Contacts Alex Morgan", "menu");
        // A number entry calls that number from the computer, while "to contact" uses the
        // contact's roster ID.
        Assert.Equal("communicator: call from the computer to +1 555 0100\n", m_host.Run("click Call > Business: +1 555 0100"));
        Assert.Equal("communicator: video call to IDs 1001\n", m_host.Run("click Video Call > to contact"));
        m_host.Run("select Contacts Sam Taylor", "menu");
        Assert.Equal("communicator: call from the phone to IDs 1002\n", m_host.Run("click Call from Phone"));
        m_host.Run("select Contacts Sam Taylor, Robin Park", "menu");
        // For a mixed selection, the roster ID of a known contact and the number of one without a
        // roster entry are joined with ", ".
        Assert.Equal("communicator: call from the phone to IDs 1002, +1 555 0400\n", m_host.Run("click Call from Phone"));
    }
}
