/*
 * Runs the add-in inside an Outlook 16 host that takes ribbon XML for the contact and mail context
 * menus. The tests check menus, clicks and a contacts cache that must follow contacts added or
 * deleted after it was built. They also check the contact-list pane's add action and the call menu
 * for text selected in an open mail. A second fixture, used only within one test, starts its own
 * Outlook with a smaller mailbox.
 */
using Xunit;

public class Outlook2016 : StartedOutlook
{
    /// <summary>
    /// The mail sender's ex address resolves to an SMTP address only through the exchangeuser line.
    /// Three contacts share one company number.
    /// </summary>
    public Outlook2016() : base("16",
        "contact Alex Morgan | email=amorgan@mail.example | im=amorgan@mail.example | business=+1 555 0100",
        "contact Sam Taylor | email=staylor@mail.example | im=staylor@mail.example | home=+1 555 0200",
        "contact Robin Park | email=rpark@mail.example | car=+1 555 0400",
        "contact Kim Lane | email=klane@mail.example | business=+1 555 0500",
        "contact Front Desk | company=+1 555 0900",
        "contact Night Desk | company=+1 555 0900",
        "contact Reception | email=reception@corp.example | company=+1 555 0900",
        "mail Chris Lee | ex=/o=DorlaVex/cn=clee",
        "exchangeuser Chris Lee | ex=/o=DorlaVex/cn=clee | smtp=clee@mail.example")
    {
    }
}

/// <summary>
/// A separate fixture with its own AppDomain, created inside a using block so it quits once the
/// test ends.
/// </summary>
public class Outlook2016BeforeTheCache : StartedOutlook
{
    public Outlook2016BeforeTheCache() : base("16",
        "contact Robin Park | email=rpark@corp.example | car=+44 20 7946 0040",
        "mail Robin Park | from=rpark@corp.example")
    {
    }
}

public class Outlook2016Tests : OutlookTests<Outlook2016>
{
    public Outlook2016Tests(Outlook2016 outlook) : base(outlook)
    {
    }

    [Fact]
    public void TheVersionReadAtStartupGivesTheRibbonXml()
    {
        // Version 16 makes the add-in supply ribbon XML for both contact and mail context menus.
        Assert.Contains("Outlook 16 started; the add-in adds to ContextMenuContactItem, ContextMenuMailItem", m_started);
    }

    [Fact]
    public void AContactWithoutVideoGetsEveryEntryButVideoWithItsNumbers()
    {
        // Video Call stays as a submenu but is disabled, because this contact's roster entry lacks
        // video. Unlike version 12, the menu ends with Share.
        Assert.Equal("Contacts: 1 selected\ncontext menu:\n" +
                     "  Chat\n" +
                     "  Call >\n    to contact\n    Home: +1 555 0200\n" +
                     "  Call from Phone >\n    to contact\n    Home: +1 555 0200\n" +
                     "  Video Call >  (disabled)\n" +
                     "  Share\n",
                     m_host.Run("select Contacts Sam Taylor", "menu"));
    }

    [Fact]
    public void AContactWithoutAnIMAddressIsReachedByItsEMailOrElseOnItsNumbersOnly()
    {
        // A contact with no IM address but an e-mail in the roster still gets "to contact".
        Assert.Contains("  Call >\n    to contact\n    Business: +1 555 0500\n", m_host.Run("select Contacts Kim Lane", "menu"));
        // The shared company number appears once. No "to contact" entry is shown, because not
        // every selected contact has a roster address.
        Assert.Contains("  Call >\n    Company: +1 555 0900\n", m_host.Run("select Contacts Front Desk, Night Desk, Reception", "menu"));
        // A contact unknown to the communicator has Chat and Share disabled. Its call menus list
        // only its numbers, and Video Call stays enabled because there is a number to call.
        Assert.Equal("Contacts: 1 selected\ncontext menu:\n" +
                     "  Chat  (disabled)\n" +
                     "  Call >\n    Car: +1 555 0400\n" +
                     "  Call from Phone >\n    Car: +1 555 0400\n" +
                     "  Video Call >\n    Car: +1 555 0400\n" +
                     "  Share  (disabled)\n",
                     m_host.Run("select Contacts Robin Park", "menu"));
    }

    [Fact]
    public void ClicksReachTheCommunicatorWithTheNumberOrTheContactsID()
    {
        m_host.Run("select Contacts Alex Morgan", "menu");
        Assert.Equal("communicator: call from the computer to +1 555 0100\n", m_host.Run("click Call > Business: +1 555 0100"));
        Assert.Equal("communicator: call from the phone to IDs 1001\n", m_host.Run("click Call from Phone > to contact"));
        // Share with a single contact prints the bare ID, without "IDs".
        Assert.Equal("communicator: share with 1001\n", m_host.Run("click Share"));
        m_host.Run("select Contacts Alex Morgan, Sam Taylor", "menu");
        // Chat joins several IDs with a comma and no space.
        Assert.Equal("communicator: chat with IDs 1001,1002\n", m_host.Run("click Chat"));
    }

    [Fact]
    public void TheContactsCacheFollowsContactsAddedAndDeletedAfterItWasBuilt()
    {
        // Before a matching contact exists, the Exchange sender's menu shows no number.
        Assert.DoesNotContain("+1 555 0300", m_host.Run("select Inbox Chris Lee", "menu"));
        // The contact is added after the cache was built and matches the sender through its SMTP
        // address.
        m_host.Run("contact Chris Lee | email=clee@mail.example | mobile=+1 555 0300");
        string strMenu = m_host.Run("select Inbox Chris Lee", "menu");
        Assert.Contains("  Call from Phone >\n    Mobile: +1 555 0300\n", strMenu);
        Assert.Equal("communicator: call from the phone to +1 555 0300\n", m_host.Run("click Call from Phone > Mobile: +1 555 0300"));

        // After deletion the number disappears again, and in DeletedItems only a disabled Share
        // remains.
        m_host.Run("delete contact Chris Lee");
        Assert.DoesNotContain("+1 555 0300", m_host.Run("select Inbox Chris Lee", "menu"));
        Assert.Equal("DeletedItems: 1 selected\ncontext menu:\n  Share  (disabled)\n", m_host.Run("select DeletedItems Chris Lee", "menu"));
    }

    [Fact]
    public void AContactSavedBeforeTheCacheIsBuiltHidesNoOtherContact()
    {
        using (Outlook2016BeforeTheCache outlook = new Outlook2016BeforeTheCache())
        {
            // Adding an unrelated contact after startup must not keep the mail sender from
            // matching its own contact's car number.
            outlook.Host.Run("contact Pat Lo | email=plo@corp.example | company=+44 20 7946 0030");
            Assert.Contains("  Call >\n    Car: +44 20 7946 0040\n", outlook.Host.Run("select Inbox Robin Park", "menu"));
        }
    }

    [Fact]
    public void AddInTheContactListPaneFillsANewMailOrANewContact()
    {
        // The text after "open mail" is the subject, empty here, and each later part is one add
        // from the pane. The first contact is added twice but appears once in To.
        Assert.Equal("To: amorgan@mail.example ; staylor@mail.example \n", m_host.Run("open mail | Alex Morgan | Alex Morgan, Sam Taylor"));
        Assert.Equal("e-mail: staylor@mail.example, IM address: staylor@mail.example, full name: Sam Taylor\n", m_host.Run("open contact | Sam Taylor"));
        Assert.Equal("To: amorgan@mail.example \n", m_host.Run("open mail Lunch | Alex Morgan"));
        // The full name comes from the added contact, not from the name given to the new contact.
        Assert.Equal("e-mail: amorgan@mail.example, IM address: amorgan@mail.example, full name: Alex Morgan\n", m_host.Run("open contact Jo Doe | Alex Morgan"));
    }

    [Fact]
    public void ANumberSelectedInAnOpenMailIsCalledFromTheTextMenu()
    {
        // The trailing \r of the selected text does not appear in the menu label or in the number.
        Assert.Equal("mail from Chris Lee open\ncontext menu:\n  Call : +1 555 0100 >\n    Call\n    Call from Phone\n    Video Call\n",
                     m_host.Run("read Chris Lee", "selecttext +1 555 0100\\r", "menu text"));
        // Each of the three entries calls the selected number in its own way: from the computer,
        // from the phone and by video.
        Assert.Equal("communicator: call from the computer to +1 555 0100\n" +
                     "communicator: call from the phone to +1 555 0100\n" +
                     "communicator: video call to +1 555 0100\n",
                     m_host.Run("click Call : +1 555 0100 > Call", "click Call : +1 555 0100 > Call from Phone", "click Call : +1 555 0100 > Video Call"));
    }
}
