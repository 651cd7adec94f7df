// The host example: Outlook's part and no more. It holds a mailbox made from the user's input lines, starts the
// add-in as Office does, and turns each line into what Outlook would do (see the README for the lines).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using AlriLin;
using Microsoft.Office.Core;
using Microsoft.Win32;
using Outlook = Microsoft.Office.Interop.Outlook;

/// <summary>
/// Implements the Office side of the add-in's world. It is handed to the add-in at Start and passed
/// to the ribbon's onLoad callback as its IRibbonUI. GetService is how a holder of it reaches the
/// one shared Outlook.Application.
/// </summary>
public class OutlookHost : MarshalByRefObject, IServiceProvider, IRibbonUI
{
    /// <summary>
    /// Only elements in this namespace are found by the contextMenu searches in Start and ShowMenu,
    /// so ribbon XML under another customUI namespace would show no menus.
    /// </summary>
    private static readonly XNamespace CustomUI = "http://schemas.microsoft.com/office/2009/07/customui";
    /// <summary>
    /// Maps the short field names used on input lines to ContactItem property names, which
    /// SetContactFields sets by reflection. A name missing here throws KeyNotFoundException, which
    /// Run prints as an error line.
    /// </summary>
    private static readonly Dictionary<string, string> ContactFields = new Dictionary<string, string>
    {
        { "email", "Email1Address" }, { "im", "IMAddress" }, { "primary", "PrimaryTelephoneNumber" },
        { "business", "BusinessTelephoneNumber" }, { "business2", "Business2TelephoneNumber" },
        { "company", "CompanyMainTelephoneNumber" }, { "other", "OtherTelephoneNumber" },
        { "mobile", "MobileTelephoneNumber" }, { "home", "HomeTelephoneNumber" }, { "home2", "Home2TelephoneNumber" },
        { "assistant", "AssistantTelephoneNumber" }, { "callback", "CallbackTelephoneNumber" }, { "car", "CarTelephoneNumber" }
    };

    /// <summary>
    /// The one Application shared by host and add-in. Its session keeps the folders, so contacts
    /// and mail added before "start" are already there when the add-in loads.
    /// </summary>
    private Outlook.Application m_application = new Outlook.Application();
    /// <summary>
    /// An "outlook" line changes it. The new value takes effect only when written to the registry
    /// at Start, so it must come before "start".
    /// </summary>
    private string m_version = "16";
    /// <summary>
    /// Stays null until a "start" line, so a "quit" before it ends in Run's error line.
    /// </summary>
    private ThisAddIn m_addIn;
    private IRibbonExtensibility m_ribbon;
    /// <summary>
    /// Stays null when the add-in gives no ribbon XML; ShowMenu then shows only command bar
    /// entries.
    /// </summary>
    private XDocument m_customUI;
    /// <summary>
    /// The window opened by the last "read" line; "selecttext" writes into its editor and "menu
    /// text" passes it as the controls' context.
    /// </summary>
    private Outlook.Inspector m_inspector;
    // what the last menu showed: its entries by the path a user clicks, each with what its click runs
    private Dictionary<string, Action> m_entries = new Dictionary<string, Action>();

    public static void Main(string[] args)
    {
        OutlookHost host = new OutlookHost();
        TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
        string strLine;
        while ((strLine = input.ReadLine()) != null)
        {
            // The "#" test runs on the untrimmed line. An indented "#" line is therefore not
            // skipped and reaches Run as an unknown line.
            if (strLine.Trim().Length == 0 || strLine.StartsWith("#"))
                continue;
            Console.WriteLine("> " + strLine);
            // Write, not WriteLine, because every captured line already ends in a newline.
            Console.Write(host.Run(strLine));
        }
    }

    // Does what the line asks and gives back what it printed, the communicator's lines among them.
    public string Run(string strLine)
    {
        // Console.Out is swapped so that everything printed during the line, by the add-in and the
        // communicator too, is collected. The finally restores it even when the line throws.
        TextWriter oldOut = Console.Out;
        StringWriter printed = new StringWriter();
        Console.SetOut(printed);
        try
        {
            // Splits at the first space only. "  select Contacts Ann Lee, Bob" gives "select" and
            // "Contacts Ann Lee, Bob".
            string[] words = strLine.Trim().Split(new char[] { ' ' }, 2);
            string strRest = words.Length > 1 ? words[1].Trim() : "";
            switch (words[0])
            {
                case "outlook": m_version = strRest; break;
                case "contact": AddContact(strRest); break;
                case "change": ChangeContact(strRest); break;
                case "delete": DeleteContact(strRest); break;
                case "mail": AddMail(strRest); break;
                case "exchangeuser": AddExchangeUser(strRest); break;
                case "start": Start(); break;
                // Seconds as a fraction: "wait 0.5" sleeps 500 ms.
                case "wait": Thread.Sleep((int)(double.Parse(strRest) * 1000)); break;
                case "select": Select(strRest); break;
                case "menu": ShowMenu(strRest); break;
                case "read": Read(strRest); break;
                // Literal \r and \n pairs in the input become real CR and LF before the text is
                // set on the Word selection of m_inspector's editor. This needs an earlier "read".
                case "selecttext": ((Microsoft.Office.Interop.Word.Document)m_inspector.WordEditor).Application.Selection.Text = strRest.Replace("\\r", "\r").Replace("\\n", "\n"); break;
                case "click": Click(strRest); break;
                case "open": Open(strRest); break;
                case "quit": m_addIn.Unload(); Console.WriteLine("Outlook quit"); break;
                default: Console.WriteLine("unknown line: " + strLine); break;
            }
        }
        catch (Exception e)
        {
            // Callback's reflection Invoke wraps what the add-in throws in an outer exception.
            // Printing the inner one shows the add-in's own message.
            Console.WriteLine("error: " + (e.InnerException ?? e).Message);
        }
        finally
        {
            Console.SetOut(oldOut);
        }
        return printed.ToString();
    }

    /// <summary>
    /// Only a request for Outlook.Application gets an answer; every other type gets null.
    /// </summary>
    public object GetService(Type serviceType)
    {
        return serviceType == typeof(Outlook.Application) ? m_application : null;
    }

    // Office asks the callbacks again each time it shows a menu, so there is nothing to drop here.
    public void Invalidate()
    {
    }

    /// <summary>
    /// Nothing to drop here either: ShowMenu asks every control's callbacks afresh each time.
    /// </summary>
    public void InvalidateControl(string ControlID)
    {
    }

    /// <summary>
    /// Builds the enum member name: "Inbox" gives olFolderInbox. Enum.Parse is case-sensitive, so
    /// "inbox" or an unknown name throws ArgumentException. The session keeps one folder per kind,
    /// so repeated calls give the same object.
    /// </summary>
    private Outlook.MAPIFolder Folder(string strName)
    {
        return m_application.Session.GetDefaultFolder((Outlook.OlDefaultFolders)Enum.Parse(typeof(Outlook.OlDefaultFolders), "olFolder" + strName));
    }

    private Outlook.MAPIFolder Contacts
    {
        get { return Folder("Contacts"); }
    }

    // "name | field=value | ...": the name, then the fields by name
    private static Dictionary<string, string> Fields(string strText, out string strName)
    {
        string[] parts = strText.Split('|');
        strName = parts[0].Trim();
        return parts.Skip(1).Select(part => part.Split(new char[] { '=' }, 2))
                    .ToDictionary(pair => pair[0].Trim(), pair => pair[1].Trim());
    }

    private void SetContactFields(Outlook.ContactItem contact, Dictionary<string, string> fields)
    {
        // Fields are set one at a time, so a bad name leaves the fields before it already set.
        foreach (KeyValuePair<string, string> field in fields)
            typeof(Outlook.ContactItem).GetProperty(ContactFields[field.Key]).SetValue(contact, field.Value, null);
    }

    private void AddContact(string strText)
    {
        string strName;
        Dictionary<string, string> fields = Fields(strText, out strName);
        // The item is filled before Items.Add, because Add raises ItemAdd and the add-in's handler
        // must see the finished contact. That handler's output prints before "contact saved".
        Outlook.ContactItem contact = new Outlook.ContactItem(m_application) { FullName = strName };
        SetContactFields(contact, fields);
        Contacts.Items.Add(contact);
        Console.WriteLine("contact saved: " + strName);
    }

    private void ChangeContact(string strText)
    {
        string strName;
        // Removes every "contact " so the line can read "change contact Ann Lee | mobile=+1 555
        // 0100". The text is also removed where it appears inside a value.
        Dictionary<string, string> fields = Fields(strText.Replace("contact ", ""), out strName);
        Outlook.ContactItem contact = (Outlook.ContactItem)Find(Contacts, strName);
        SetContactFields(contact, fields);
        // Called after the fields are set, so ItemChange handlers see the new values.
        Contacts.Items.Change(contact);
        Console.WriteLine("contact saved: " + contact.FullName);
    }

    private void DeleteContact(string strText)
    {
        Outlook.ContactItem contact = (Outlook.ContactItem)Find(Contacts, strText.Replace("contact ", ""));
        // Going through MoveItem raises BeforeItemMove with Deleted Items as the target, as a
        // deletion in Outlook would.
        Contacts.MoveItem(contact, Folder("DeletedItems"));
        Console.WriteLine("contact moved to Deleted Items: " + contact.FullName);
    }

    private void AddMail(string strText)
    {
        string strName;
        Dictionary<string, string> fields = Fields(strText, out strName);
        Outlook.MailItem mail = new Outlook.MailItem { SenderName = strName, Sent = true };
        // With "ex" the sender is an Exchange one (type "EX"); otherwise "from" is required, and a
        // line with neither throws KeyNotFoundException.
        if (fields.ContainsKey("ex"))
        {
            mail.SenderEmailType = "EX";
            mail.SenderEmailAddress = fields["ex"];
        }
        else
            mail.SenderEmailAddress = fields["from"];
        Folder("Inbox").Items.Add(mail);
        Console.WriteLine("mail received from " + strName);
    }

    private void AddExchangeUser(string strText)
    {
        string strName;
        Dictionary<string, string> fields = Fields(strText, out strName);
        // Both "ex" and "smtp" are required. The user joins the session's address book, which
        // CreateRecipient searches by Address or Name.
        m_application.Session.ExchangeUsers.Add(new Outlook.ExchangeUser { Name = strName, Address = fields["ex"], PrimarySmtpAddress = fields["smtp"] });
    }

    // Outlook starts: its version as its setup declares it, then the add-in, loaded as Office loads one
    private void Start()
    {
        // Writes to HKEY_CLASSES_ROOT, which needs the right to write there. If that fails, Start
        // stops before the add-in is built.
        Registry.SetValue(@"HKEY_CLASSES_ROOT\Outlook.Application\CurVer", "", "Outlook.Application." + m_version);
        m_addIn = new ThisAddIn(new Microsoft.Office.Tools.Outlook.Factory(), this);
        m_ribbon = m_addIn.Load();
        // Only the Explorer ribbon ID is asked. Every context menu, including the mail text menu
        // used after "read", comes from this one XML.
        string strXml = m_ribbon.GetCustomUI("Microsoft.Outlook.Explorer");
        if (string.IsNullOrEmpty(strXml))
        {
            Console.WriteLine("Outlook " + m_version + " started; the add-in gives no ribbon XML");
            return;
        }
        m_customUI = XDocument.Parse(strXml);
        // The root must name an onLoad method; the host goes in as its IRibbonUI.
        Callback((string)m_customUI.Root.Attribute("onLoad"), this);
        // Prints the idMso of each contextMenu, for example "ContextMenuContactItem,
        // ContextMenuMailItem".
        Console.WriteLine("Outlook " + m_version + " started; the add-in adds to " +
                          string.Join(", ", m_customUI.Descendants(CustomUI + "contextMenu").Select(menu => (string)menu.Attribute("idMso"))));
    }

    // "Folder name, name": switches to the folder and selects its items by the name shown for them
    private void Select(string strText)
    {
        // "Contacts Ann Lee, Bob" gives the folder Contacts and the names "Ann Lee" and "Bob". A
        // line with a folder but no names throws IndexOutOfRangeException.
        string[] words = strText.Split(new char[] { ' ' }, 2);
        Outlook.Explorer explorer = m_application.ActiveExplorer();
        Outlook.MAPIFolder folder = Folder(words[0]);
        // The switch happens only on a real change because setting CurrentFolder clears the
        // selection and raises FolderSwitch. ClearSelection and each AddToSelection then raise
        // SelectionChange, once per call.
        if (explorer.CurrentFolder != folder)
            explorer.CurrentFolder = folder;
        explorer.ClearSelection();
        foreach (string strName in words[1].Split(','))
            explorer.AddToSelection(Find(folder, strName.Trim()));
        Console.WriteLine(words[0] + ": " + explorer.Selection.Count + " selected");
    }

    // a contact by its full name, a mail by its sender's name
    private static object Find(Outlook.MAPIFolder folder, string strName)
    {
        // Any item that is not a ContactItem is cast to MailItem. The first match wins, so with
        // duplicate names the earliest added item is found.
        foreach (object item in folder.Items)
        {
            Outlook.ContactItem contact = item as Outlook.ContactItem;
            if ((contact != null ? contact.FullName : ((Outlook.MailItem)item).SenderName) == strName)
                return item;
        }
        throw new ArgumentException("no '" + strName + "' in " + folder.Name);
    }

    private object Callback(string strName, params object[] args)
    {
        // Finds a public method with that name on the runtime type of the add-in's ribbon object.
        // A name with overloads throws AmbiguousMatchException, and the argument count must match
        // the method.
        return m_ribbon.GetType().GetMethod(strName).Invoke(m_ribbon, args);
    }

    // opens the Inbox mail from that sender in a window of its own
    private void Read(string strSender)
    {
        // Inspectors.Open raises NewInspector, so the add-in can attach to the window before "mail
        // ... open" prints.
        m_inspector = new Outlook.Inspector(Find(Folder("Inbox"), strSender), strSender + " - Message (HTML) ");
        m_application.Inspectors.Open(m_inspector);
        Console.WriteLine("mail from " + strSender + " open");
    }

    // The context menu of the selected items, or with "text" of the text selected in the open mail: the add-in's
    // command bar entries (Outlook 2007), then each of its ribbon controls in the XML's order, asked as Office asks
    private void ShowMenu(string strOf)
    {
        // Cleared first so that only entries of this menu can be clicked.
        m_entries.Clear();
        Console.WriteLine("context menu:");
        // The defaults serve "menu text": the open mail window as context, and no command bar
        // step.
        object context = m_inspector;
        string strMenu = "ContextMenuReadOnlyMailText";
        if (strOf != "text")
        {
            CommandBar commandBar = new CommandBar();
            // Raises ItemContextMenuDisplay so Outlook 2007 style add-ins can fill the command
            // bar; their entries print before the ribbon ones.
            m_application.DisplayItemContextMenu(commandBar);
            ShowCommandBarControls(commandBar.Controls, "");
            Outlook.Selection selection = m_application.ActiveExplorer().Selection;
            context = selection;
            // Only the first selected item decides. An empty selection gives "", which matches no
            // contextMenu; a contact gives the contact menu; anything else gives the mail menu.
            strMenu = selection.Count == 0 ? "" : selection[0] is Outlook.ContactItem ? "ContextMenuContactItem" : "ContextMenuMailItem";
        }
        XElement menu = m_customUI == null ? null :
            m_customUI.Descendants(CustomUI + "contextMenu").FirstOrDefault(element => (string)element.Attribute("idMso") == strMenu);
        if (menu != null)
            ShowControls(menu.Elements(), "", context);
    }

    // prints an entry; an enabled one can then be clicked by its path, which it gives back
    private string ShowEntry(string strParent, string strLabel, bool bSubmenu, bool bEnabled, Action click)
    {
        // Indents two spaces per level of the parent path: parent "" gives 2 spaces, "Call > "
        // gives 4. The trim means a click path holds the label without its outer spaces.
        strLabel = strLabel.Trim();
        Console.WriteLine(new string(' ', 2 * strParent.Split('>').Length) + strLabel + (bSubmenu ? " >" : "") + (bEnabled ? "" : "  (disabled)"));
        // A disabled entry returns null, so it cannot be clicked and its children are not walked.
        if (!bEnabled)
            return null;
        // A submenu has no action and is not stored, but its path is still returned as its
        // children's prefix. A repeated label under one parent replaces the earlier entry.
        if (click != null)
            m_entries[strParent + strLabel] = click;
        return strParent + strLabel;
    }

    private void ShowCommandBarControls(CommandBarControls controls, string strParent)
    {
        foreach (CommandBarControl control in controls)
        {
            CommandBarPopup popup = control as CommandBarPopup;
            // A popup gets no action; a button's Execute raises its Click event.
            string strPath = ShowEntry(strParent, control.Caption, popup != null, control.Enabled, popup != null ? null : (Action)control.Execute);
            if (strPath != null && popup != null)
                ShowCommandBarControls(popup.Controls, strPath + " > ");
        }
    }

    private void ShowControls(IEnumerable<XElement> controls, string strParent, object context)
    {
        foreach (XElement element in controls)
        {
            // Each element gets its own control, carrying its id, tag and the selection or
            // inspector. Every callback of that element receives this control.
            RibbonControl control = new RibbonControl((string)element.Attribute("id"), context, (string)element.Attribute("tag"));
            // An invisible control is skipped whole, its children included.
            if (element.Attribute("getVisible") != null && !(bool)Callback((string)element.Attribute("getVisible"), control))
                continue;
            bool bEnabled = element.Attribute("getEnabled") == null || (bool)Callback((string)element.Attribute("getEnabled"), control);
            // getLabel wins over a fixed label. A control with neither gives a null label, which
            // ShowEntry's Trim cannot take.
            string strLabel = element.Attribute("getLabel") != null ? (string)Callback((string)element.Attribute("getLabel"), control) : (string)element.Attribute("label");
            // The image is asked only so the add-in's callback runs as it would under Office; the
            // result is dropped.
            if (element.Attribute("getImage") != null)
                Callback((string)element.Attribute("getImage"), control);
            // EndsWith("enu") marks both menu and dynamicMenu as submenus.
            string strPath = ShowEntry(strParent, strLabel, element.Name.LocalName.EndsWith("enu"), bEnabled,
                element.Attribute("onAction") == null ? null : (Action)(() => Callback((string)element.Attribute("onAction"), control)));
            if (strPath != null)
                ShowControls(element.Attribute("getContent") == null ? element.Elements() :
                             XElement.Parse((string)Callback((string)element.Attribute("getContent"), control)).Elements(), strPath + " > ", context);
        }
    }

    // "Call > Business: +1 555 0100": runs what the entry of the last menu runs
    private void Click(string strPath)
    {
        Action action;
        // The path must match exactly, " > " separators included, for example "Call > Business: +1
        // 555 0100".
        if (m_entries.TryGetValue(strPath, out action))
            action();
        else
            Console.WriteLine("no enabled entry '" + strPath + "' in the last menu");
    }

    // "mail" or "contact", maybe with the subject or name typed so far: a new item's window opens, with the add-in's
    // pane beside it. The person picks people in the pane and presses Add (each "| name, name" does that), then
    // closes it; the item shows what Add put in it.
    private void Open(string strText)
    {
        // "mail Meeting | Ann, Bob | Carl" opens a mail titled "Meeting" and presses Add twice.
        // Any first word other than "mail" opens a contact.
        string[] parts = strText.Split('|');
        string[] words = parts[0].Trim().Split(new char[] { ' ' }, 2);
        bool bMail = words[0] == "mail";
        object item = bMail ? (object)new Outlook.MailItem() : new Outlook.ContactItem(m_application);
        string strTitle = words.Length > 1 ? words[1] : "Untitled";
        m_application.Inspectors.Open(new Outlook.Inspector(item, strTitle + (bMail ? " - Message (HTML) " : " - Contact  ")));
        // The pane is taken to be the form opened last, so the add-in's NewInspector handling must
        // have opened one. With no open form the index is -1 and this throws.
        Form pane = Application.OpenForms[Application.OpenForms.Count - 1];
        Control contactList = pane.Controls[0];
        foreach (string strNames in parts.Skip(1))
        {
            foreach (ListViewItem person in contactList.Controls.OfType<ListView>().First().Items)
                person.Selected = strNames.Split(',').Any(strName => strName.Trim() == person.SubItems[1].Text);
            contactList.Controls.OfType<ToolStrip>().First().Items[0].PerformClick();
        }
        // With no "|" parts the pane runs modally until the user closes it; otherwise it closes
        // without being shown.
        if (parts.Length == 1)
            Application.Run(pane);
        else
            pane.Close();
        Outlook.ContactItem contact = item as Outlook.ContactItem;
        Console.WriteLine(bMail ? "To: " + ((Outlook.MailItem)item).To
                                : "e-mail: " + contact.Email1Address + ", IM address: " + contact.IMAddress + ", full name: " + contact.FullName);
    }

    /// <summary>
    /// A plain holder whose values are fixed when it is built, standing in for the IRibbonControl
    /// Office passes to each callback.
    /// </summary>
    private class RibbonControl : IRibbonControl
    {
        public RibbonControl(string id, object context, string tag)
        {
            Id = id;
            Context = context;
            Tag = tag;
        }

        public string Id { get; private set; }
        public object Context { get; private set; }
        public string Tag { get; private set; }
    }
}
