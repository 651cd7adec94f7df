// Stand-in for Outlook's object model (Microsoft.Office.Interop.Outlook), which Outlook hands to an add-in.
// Plain classes with the members that the add-in calls: they hold what the host puts in them and raise the
// events that the host fires. No UI of Outlook's is rebuilt here.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Microsoft.Office.Interop.Outlook
{
    /// <summary>
    /// Members here are numbered 0 to 7 in order, while in Outlook each has its own fixed value
    /// (olFolderInbox is 6, olFolderContacts 10). A cast from a number names different folders in
    /// this stub; parsing by name gives the same member in both.
    /// </summary>
    public enum OlDefaultFolders
    {
        olFolderDeletedItems,
        olFolderOutbox,
        olFolderSentMail,
        olFolderInbox,
        olFolderContacts,
        olFolderJournal,
        olFolderDrafts,
        olFolderJunk
    }

    public delegate void ExplorerEvents_10_SelectionChangeEventHandler();
    public delegate void ExplorerEvents_10_FolderSwitchEventHandler();
    public delegate void ItemsEvents_ItemAddEventHandler(object Item);
    public delegate void ItemsEvents_ItemChangeEventHandler(object Item);
    public delegate void ItemsEvents_ItemRemoveEventHandler();
    public delegate void MAPIFolderEvents_12_BeforeItemMoveEventHandler(object Item, MAPIFolder MoveTo, ref bool Cancel);
    public delegate void InspectorsEvents_NewInspectorEventHandler(Inspector Inspector);
    public delegate void ApplicationEvents_11_ItemContextMenuDisplayEventHandler(Microsoft.Office.Core.CommandBar CommandBar, Selection Selection);

    public class Application
    {
        private Explorer m_explorer;

        public Application()
        {
            Session = new NameSpace();
            m_explorer = new Explorer(Session);
            Inspectors = new Inspectors();
        }

        public event ApplicationEvents_11_ItemContextMenuDisplayEventHandler ItemContextMenuDisplay;

        public NameSpace Session { get; private set; }
        public Inspectors Inspectors { get; private set; }

        // the user right-clicks the selected items: Outlook hands the add-ins the menu it is about to show
        public void DisplayItemContextMenu(Microsoft.Office.Core.CommandBar CommandBar)
        {
            if (ItemContextMenuDisplay != null)
                ItemContextMenuDisplay(CommandBar, m_explorer.Selection);
        }

        public Explorer ActiveExplorer()
        {
            return m_explorer;
        }

        public NameSpace GetNamespace(string Type)
        {
            // Type is ignored and the session always comes back, while Outlook supports only
            // "MAPI" here.
            return Session;
        }
    }

    public class NameSpace
    {
        private Dictionary<OlDefaultFolders, MAPIFolder> m_defaultFolders = new Dictionary<OlDefaultFolders, MAPIFolder>();

        // the Exchange address book
        public List<ExchangeUser> ExchangeUsers = new List<ExchangeUser>();

        public MAPIFolder GetDefaultFolder(OlDefaultFolders FolderType)
        {
            MAPIFolder folder;
            if (!m_defaultFolders.TryGetValue(FolderType, out folder))
            {
                folder = new MAPIFolder(FolderType.ToString().Substring("olFolder".Length),
                                        FolderType == OlDefaultFolders.olFolderContacts ? "IPM.Contact" : "IPM.Note");
                m_defaultFolders.Add(FolderType, folder);
            }
            return folder;
        }

        public Recipient CreateRecipient(string RecipientName)
        {
            return new Recipient(ExchangeUsers.Find(user => user.Address == RecipientName || user.Name == RecipientName));
        }

        public Recipient GetRecipientFromID(string EntryID)
        {
            return new Recipient(ExchangeUsers.Find(user => user.ID == EntryID));
        }
    }

    public class Explorer
    {
        private MAPIFolder m_currentFolder;

        public Explorer(NameSpace session)
        {
            Session = session;
            Selection = new Selection();
            m_currentFolder = session.GetDefaultFolder(OlDefaultFolders.olFolderInbox);
        }

        public event ExplorerEvents_10_SelectionChangeEventHandler SelectionChange;
        public event ExplorerEvents_10_FolderSwitchEventHandler FolderSwitch;

        public NameSpace Session { get; private set; }
        public Selection Selection { get; private set; }
        public object Panes { get; set; }

        public MAPIFolder CurrentFolder
        {
            get { return m_currentFolder; }
            set
            {
                m_currentFolder = value;
                Selection.Clear();
                if (FolderSwitch != null)
                    FolderSwitch();
            }
        }

        public void ClearSelection()
        {
            Selection.Clear();
            if (SelectionChange != null)
                SelectionChange();
        }

        public void AddToSelection(object Item)
        {
            Selection.Add(Item);
            if (SelectionChange != null)
                SelectionChange();
        }
    }

    /// <summary>
    /// Indexed from 0, as List&lt;T&gt; is, while Outlook's Selection counts from 1, with
    /// Selection[1] as the first item.
    /// </summary>
    public class Selection : List<object>
    {
    }

    public class MAPIFolder
    {
        private static int s_lastEntryID;

        public MAPIFolder(string name, string defaultMessageClass)
        {
            Name = name;
            DefaultMessageClass = defaultMessageClass;
            EntryID = (++s_lastEntryID).ToString("X16");
            Items = new Items();
        }

        public event MAPIFolderEvents_12_BeforeItemMoveEventHandler BeforeItemMove;

        public string Name { get; private set; }
        public string EntryID { get; private set; }
        public string DefaultMessageClass { get; private set; }
        public Items Items { get; private set; }

        // the host moves an item, as Outlook moves a deleted one to Deleted Items
        public void MoveItem(object Item, MAPIFolder MoveTo)
        {
            bool cancel = false;
            if (BeforeItemMove != null)
                BeforeItemMove(Item, MoveTo, ref cancel);
            if (cancel)
                return;
            Items.Remove(Items.IndexOf(Item));
            MoveTo.Items.Add(Item);
        }
    }

    public class Items : IEnumerable
    {
        private List<object> m_items = new List<object>();

        public event ItemsEvents_ItemAddEventHandler ItemAdd;
        public event ItemsEvents_ItemChangeEventHandler ItemChange;
        public event ItemsEvents_ItemRemoveEventHandler ItemRemove;

        public int Count
        {
            get { return m_items.Count; }
        }

        // Outlook counts items from 1
        public object this[int Index]
        {
            get { return m_items[Index - 1]; }
        }

        public int IndexOf(object Item)
        {
            return m_items.IndexOf(Item) + 1;
        }

        // the host saves a new item into the folder
        public void Add(object Item)
        {
            // Stores the object it is given. Outlook's Items.Add instead creates and returns a new
            // item of the type asked, which joins the folder only once saved.
            m_items.Add(Item);
            if (ItemAdd != null)
                ItemAdd(Item);
        }

        // the host saves a changed item
        public void Change(object Item)
        {
            if (ItemChange != null)
                ItemChange(Item);
        }

        public void Remove(int Index)
        {
            m_items.RemoveAt(Index - 1);
            if (ItemRemove != null)
                ItemRemove();
        }

        public IEnumerator GetEnumerator()
        {
            return m_items.GetEnumerator();
        }
    }

    public class MailItem
    {
        public string SenderName { get; set; } = "";
        public string SenderEmailType { get; set; } = "SMTP";
        public string SenderEmailAddress { get; set; } = "";
        public string To { get; set; } = "";
        public bool Sent { get; set; }
    }

    // Outlook gives an empty text, not null, for a field that holds nothing
    public class ContactItem
    {
        public ContactItem(Application application)
        {
            Application = application;
            PropertyAccessor = new PropertyAccessor();
        }

        public Application Application { get; private set; }
        public PropertyAccessor PropertyAccessor { get; private set; }
        public string FullName { get; set; } = "";
        public string Email1Address { get; set; } = "";
        public string Email1AddressType { get; set; } = "";
        public string IMAddress { get; set; } = "";
        public string PrimaryTelephoneNumber { get; set; } = "";
        public string BusinessTelephoneNumber { get; set; } = "";
        public string Business2TelephoneNumber { get; set; } = "";
        public string CompanyMainTelephoneNumber { get; set; } = "";
        public string OtherTelephoneNumber { get; set; } = "";
        public string MobileTelephoneNumber { get; set; } = "";
        public string HomeTelephoneNumber { get; set; } = "";
        public string Home2TelephoneNumber { get; set; } = "";
        public string AssistantTelephoneNumber { get; set; } = "";
        public string CallbackTelephoneNumber { get; set; } = "";
        public string CarTelephoneNumber { get; set; } = "";
    }

    public class PropertyAccessor
    {
        // the MAPI properties that the host stored on the item, by schema name
        public Dictionary<string, object> Properties = new Dictionary<string, object>();

        public object GetProperty(string SchemaName)
        {
            // A name that was never stored throws KeyNotFoundException here, where Outlook raises
            // a COM error.
            return Properties[SchemaName];
        }

        public string BinaryToString(object Value)
        {
            return BitConverter.ToString((byte[])Value).Replace("-", "");
        }
    }

    public class ExchangeUser
    {
        public string ID { get; set; }
        public string Name { get; set; }
        public string Address { get; set; }
        public string PrimarySmtpAddress { get; set; }
    }

    public class AddressEntry
    {
        private ExchangeUser m_user;

        public AddressEntry(ExchangeUser user)
        {
            m_user = user;
        }

        public ExchangeUser GetExchangeUser()
        {
            return m_user;
        }
    }

    public class Recipient
    {
        public Recipient(ExchangeUser user)
        {
            AddressEntry = new AddressEntry(user);
        }

        public AddressEntry AddressEntry { get; private set; }

        public bool Resolve()
        {
            return AddressEntry.GetExchangeUser() != null;
        }
    }

    public class Inspectors
    {
        public event InspectorsEvents_NewInspectorEventHandler NewInspector;

        // the host opens a window on an item
        public void Open(Inspector Inspector)
        {
            if (NewInspector != null)
                NewInspector(Inspector);
        }
    }

    public class Inspector
    {
        public Inspector(object currentItem, string caption)
        {
            CurrentItem = currentItem;
            Caption = caption;
        }

        public object CurrentItem { get; private set; }
        public string Caption { get; private set; }
        public object WordEditor { get; } = new Microsoft.Office.Interop.Word.Document();
    }
}
