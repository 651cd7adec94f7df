using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Timers;
using System.Windows.Forms;
using Microsoft.Office.Interop.Outlook;
using Microsoft.Office.Core;
using CommunicatorApi;
using Outlook = Microsoft.Office.Interop.Outlook;
using System.Runtime.InteropServices;
using MSOutlook = Microsoft.Office.Interop.Outlook;
using System.Diagnostics;
using System.Reflection;
using Microsoft.Office.Tools.Outlook;
using Microsoft.Win32;
using System.Net.NetworkInformation;
using System.Linq;
using Exception = System.Exception;
namespace AlriLin
{
    public partial class ThisAddIn
    {

        static public IntPtr m_OutlookMainHwnd = IntPtr.Zero;

        static public bool bOutlook2007 = false;
        static public bool bOutlook2010 = false;
        static public bool bOutlook2013 = false;
        static public bool bOutlook2016 = false;

        private static CommunicatorApi.BTBCAPI oMELMEFENApi = null;
        private System.Data.DataTable dtCurrentSelectedObjects;
        private System.Data.DataTable dtCurrentSelectedMELMEFENContacts;
        private List<string> m_curretnSelectedPhoneNumberList;
        private Dictionary<string, ContactItem> m_OutlookContactsCache;
        private string strDeletedContactEmail = "";

        private bool bChatEnabled;
        private bool bCallFromComputerEnabled;
        private bool bCallFromPhoneEnabled;
        private bool bVideoCallEnabled;
        private bool bcanContactTOIM = false;
        private bool bShareEnabled;
        private bool bVisible;

        private Outlook.Explorer oCurrentExplorer;
        private Outlook.Items oContactItems;
        private Outlook.MAPIFolder oContactsFolder;
        private Outlook.Inspectors oInspectors;
        private BTBCOLItemCtxMenu m_itemCtxMenu;
        private bool bStartUpCompleted = false;
        private System.Timers.Timer m_startupTimer;
        private MessageHandler messageHandler;
        private string m_addinRegRoot = string.Empty;

        private const int WM_COPYDATA = 0x004A;
        private const int WM_NCDESTROY = 0x0082;

        [StructLayout(LayoutKind.Sequential)]
        private struct COPYDATASTRUCT
        {
            public IntPtr dwData;
            public int cbData;
            [MarshalAs(UnmanagedType.LPStr)]
            public string lpData;
        }

        [DllImport("user32.dll")]
        private static extern bool IsWindow(IntPtr hWnd);

        public CommunicatorApi.BTBCAPI  melmefenApi
        {
            get { return oMELMEFENApi; }
            set { oMELMEFENApi = value; }
        }

        public System.Data.DataTable dtCur
        {
            get { return dtCurrentSelectedObjects; }
            set { dtCurrentSelectedObjects = value; }
        }

        public System.Data.DataTable dtCurMelmefen
        {
            get { return dtCurrentSelectedMELMEFENContacts; }
            set { dtCurrentSelectedMELMEFENContacts = value; }
        }

        public bool bChat
        {

            get { return bChatEnabled; }
            set { bChatEnabled = value; }
        }

        public bool bCallComp
        {

            get { return bCallFromComputerEnabled; }
            set { bCallFromComputerEnabled = value; }
        }

        public bool bCall
        {

            get { return bCallFromPhoneEnabled; }
            set {  bCallFromPhoneEnabled = value; }
        }
        public bool bVideo
        {

            get { return bVideoCallEnabled; }
            set { bVideoCallEnabled = value; }
        }


        public bool canContactTOIM
        {

            get { return bcanContactTOIM; }
            set { bcanContactTOIM = value; }
        }

        public bool bShare
        {

            get { return bShareEnabled; }
            set { bShareEnabled = value; }
        }




        public bool bVis
        {
            get { return bVisible; }
            set { bVisible = value; }
        }

        static public IntPtr getOutlookWindowHandle()
        {
            return m_OutlookMainHwnd;
        }
        protected override Microsoft.Office.Core.IRibbonExtensibility CreateRibbonExtensibilityObject()
        {
            m_itemCtxMenu = new BTBCOLItemCtxMenu(this);

            return m_itemCtxMenu; 
        }

        private void ThisAddIn_Startup(object sender, System.EventArgs e)
        {
            
            bVisible = true;
            Log.logMsg(BTBCOLLogLevel.BTBCOL_TRACE, " ThisAddIn_Startup  starting ");
            try
            {
                String strOutlookVer = (string)Registry.GetValue("HKEY_CLASSES_ROOT\\Outlook.Application\\CurVer", "", "");
                if (strOutlookVer == "Outlook.Application.12")
                {
                    Log.logMsg(BTBCOLLogLevel.BTBCOL_DEBUG, " Outlook Version 2007");
                        bOutlook2007 = true;
                     m_itemCtxMenu = null;
                }else if (strOutlookVer == "Outlook.Application.14"){
                    bOutlook2010 = true;
                    Log.logMsg(BTBCOLLogLevel.BTBCOL_DEBUG, " Outlook Version 2010");
                    m_itemCtxMenu = null;
                }else if (strOutlookVer == "Outlook.Application.15"){
                    Log.logMsg(BTBCOLLogLevel.BTBCOL_DEBUG, " Outlook Version 2013");
                    bOutlook2013 = true;
                }else if (strOutlookVer == "Outlook.Application.16"){
                    Log.logMsg(BTBCOLLogLevel.BTBCOL_DEBUG, " Outlook Version 2016");
                    bOutlook2016 = true;
                }
                Log.logMsg(BTBCOLLogLevel.BTBCOL_INFO, " Outlook.Application version " + strOutlookVer );
            }
            catch (Exception ee)
            {
                bOutlook2007 = false;
                Log.logMsg(BTBCOLLogLevel.BTBCOL_ERROR, "Exception while tring to get outlook version "  + ee.ToString() );
            }

            initAddIn();

            
        }

        private void initAddIn()
        {
            Log.logMsg(BTBCOLLogLevel.BTBCOL_TRACE, " initAddIn starting ");
            dtCurrentSelectedObjects = new System.Data.DataTable();
            dtCurrentSelectedObjects.Columns.Add("object", typeof(Object));
            dtCurrentSelectedMELMEFENContacts = new System.Data.DataTable();
            DataColumn emailColumn = dtCurrentSelectedMELMEFENContacts.Columns.Add("email", typeof(String));
            dtCurrentSelectedMELMEFENContacts.PrimaryKey = new DataColumn[] { emailColumn };
            m_curretnSelectedPhoneNumberList = new List<string>();
            m_OutlookContactsCache = new Dictionary<string, ContactItem>(StringComparer.OrdinalIgnoreCase);

            oCurrentExplorer = Application.ActiveExplorer();
            oCurrentExplorer.SelectionChange += new ExplorerEvents_10_SelectionChangeEventHandler(oCurrentExplorer_SelectionChange);
            oCurrentExplorer.SelectionChange += new ExplorerEvents_10_SelectionChangeEventHandler(CurrentExplorer_SelectionEvent);
            oCurrentExplorer.FolderSwitch += new ExplorerEvents_10_FolderSwitchEventHandler(CurrentExplorer_Event);

            oContactsFolder = oCurrentExplorer.Session.GetDefaultFolder(OlDefaultFolders.olFolderContacts);
            oContactItems = oContactsFolder.Items;
            oContactItems.ItemAdd += new ItemsEvents_ItemAddEventHandler(oContactItems_ItemAdd);
            oContactItems.ItemChange += new ItemsEvents_ItemChangeEventHandler(oContactItems_ItemChange);
            oContactItems.ItemRemove += new ItemsEvents_ItemRemoveEventHandler(oContactItems_ItemRemove);
            oContactsFolder.BeforeItemMove += new MAPIFolderEvents_12_BeforeItemMoveEventHandler(oContactsFolder_BeforeItemMove);

            oInspectors = Application.Inspectors;
            oInspectors.NewInspector += new InspectorsEvents_NewInspectorEventHandler(oInspectors_NewInspector);

            if (bOutlook2007)
                Application.ItemContextMenuDisplay += new ApplicationEvents_11_ItemContextMenuDisplayEventHandler(Application_ItemContextMenuDisplay);

            messageHandler = new MessageHandler();
            messageHandler.setHandler(this);

            m_startupTimer = new System.Timers.Timer(1000);
            m_startupTimer.Elapsed += new ElapsedEventHandler(m_startupTimer_Elapsed);
            m_startupTimer.Start();
            Log.logMsg(BTBCOLLogLevel.BTBCOL_TRACE, " initAddIn done ");
        }

        private void ThisAddIn_Shutdown(object sender, System.EventArgs e)
        {
            Log.logMsg(BTBCOLLogLevel.BTBCOL_TRACE, " ThisAddIn_Shutdown ");
            m_startupTimer.Stop();
            if (oMELMEFENApi != null)
            {
                oMELMEFENApi.Release();
                oMELMEFENApi = null;
            }
        }
        
        private void refreshSessionCapabilities()
        {
            if (oMELMEFENApi != null)
            {

                Log.logMsg(BTBCOLLogLevel.BTBCOL_DEBUG, " refreshSessionCapabilities ");

                String strCaps = oMELMEFENApi.DecodeCommunicationCapabilitiesCode(oMELMEFENApi.getSessionCapabilities());
                Log.logMsg(BTBCOLLogLevel.BTBCOL_TRACE, "refreshSessionCapabilities DecodeCommunicationCapabilitiesCode " + strCaps);
                if (strCaps.IndexOf("[chat]") == -1)
                    bChatEnabled = false;

                if (strCaps.IndexOf("[voice_call]") == -1)
                {
                    bCallFromComputerEnabled = false;
                    bcanContactTOIM = false;
                }

                if (strCaps.IndexOf("[voice_call]") == -1)
                    bCallFromPhoneEnabled = false;

                if (strCaps.IndexOf("[video_call]") == -1)
                    bVideoCallEnabled = false;

                if (strCaps.IndexOf("[share]") == -1)
                    bShareEnabled = false;

            }
        }
        #region ItemHandlers
        void oContactItems_ItemRemove()
        {
            if (!bStartUpCompleted)
                return;
            try
            {
                Log.logMsg(BTBCOLLogLevel.BTBCOL_DEBUG, "FN oContactItems_ItemRemove called");
                if( m_OutlookContactsCache.ContainsKey(strDeletedContactEmail))
                {
                    Log.logMsg(BTBCOLLogLevel.BTBCOL_DEBUG, "FN oContactItems_ItemRemove :" + strDeletedContactEmail);
                    m_OutlookContactsCache.Remove(strDeletedContactEmail);
                    strDeletedContactEmail = "";
                }

            }
            catch (Exception ee)
            {
                Log.logMsg(BTBCOLLogLevel.BTBCOL_ERROR, "Exception in oContactItems_ItemRemove :" + ee.ToString());
            }
          

        }

        void oContactItems_ItemChange(object Item)
        {
            if (!bStartUpCompleted)
                return;
            try {

                Log.logMsg(BTBCOLLogLevel.BTBCOL_DEBUG, "FN oContactItems_ItemChange called");
                if (m_OutlookContactsCache.Count > 0 && Item is ContactItem ) 
                {
                    ContactItem tmpCItem = Item as ContactItem;
                    if (m_OutlookContactsCache.ContainsKey(tmpCItem.Email1Address))
                    {
                        Log.logMsg(BTBCOLLogLevel.BTBCOL_DEBUG, "FN oContactItems_ItemChange :" + tmpCItem.Email1Address);
                        m_OutlookContactsCache[tmpCItem.Email1Address] = tmpCItem;
                    } 
                    else    // e-mail address changed: the cache is built again from the folder when next needed
                        m_OutlookContactsCache.Clear();
                }
            }
            catch (Exception ee)
            {
                Log.logMsg(BTBCOLLogLevel.BTBCOL_ERROR, "Exception in oContactItems_ItemChange :" + ee.ToString());
            }


        }

        void oContactItems_ItemAdd(object Item)
        {
            if (!bStartUpCompleted)
                return;
            try
            {
                Log.logMsg(BTBCOLLogLevel.BTBCOL_DEBUG, "FN oContactItems_ItemAdd called");
                if (m_OutlookContactsCache.Count > 0 && Item is ContactItem)
                {
                    ContactItem tmpCItem = Item as ContactItem;
                    if (m_OutlookContactsCache.ContainsKey(tmpCItem.Email1Address)) {
                        Log.logMsg(BTBCOLLogLevel.BTBCOL_DEBUG, "FN oContactItems_ItemAdd existing:" + tmpCItem.Email1Address);
                        m_OutlookContactsCache[tmpCItem.Email1Address] = tmpCItem;        
                    }else {
                        Log.logMsg(BTBCOLLogLevel.BTBCOL_DEBUG, "FN oContactItems_ItemAdd :" + tmpCItem.Email1Address);
                        m_OutlookContactsCache.Add(tmpCItem.Email1Address, tmpCItem);
                    }
                }
            }
            catch (Exception ee)
            {
                Log.logMsg(BTBCOLLogLevel.BTBCOL_ERROR, "Exception in oContactItems_ItemAdd :" + ee.ToString());
            }

        }

        void oContactsFolder_BeforeItemMove(object Item, MAPIFolder MoveTo, ref bool Cancel)
        {
            if (!bStartUpCompleted)
                return;
            try
            {
                if (Item is ContactItem)
                {
                    ContactItem tmpContact = Item as ContactItem;
                    strDeletedContactEmail = tmpContact.Email1Address;
                }
            }
            catch (Exception ee)
            {
                Log.logMsg(BTBCOLLogLevel.BTBCOL_ERROR, "Exception in oContactsFolder_BeforeItemMove :" + ee.ToString());
            }
        }
        #endregion
        #region Timers
        private void m_startupTimer_Elapsed(object source, ElapsedEventArgs e)
        {
            if (!bStartUpCompleted)
            {
                bStartUpCompleted = true;
                Log.logMsg(BTBCOLLogLevel.BTBCOL_DEBUG, "StartUp Completed :" + bStartUpCompleted);
                try {
                    oMELMEFENApi = new CommunicatorApi.BTBCAPI();
                    Log.logMsg(BTBCOLLogLevel.BTBCOL_DEBUG, " oMELMEFENApi created ");

                    if (null != oMELMEFENApi)
                    {
                        Log.logMsg(BTBCOLLogLevel.BTBCOL_DEBUG, " oMELMEFENApi.Init()");
                        oMELMEFENApi.Init();
                    }
                }
                catch (Exception ee)
                {
                    Log.logMsg(BTBCOLLogLevel.BTBCOL_ERROR, " Exception during MELMEFENApi Creation "+ ee.Message);
                    return;
                }


            }
            searchMainWindowAndHook();
        }

        private void searchMainWindowAndHook()
        {
            lock (this) { 
            Process currentProcess = System.Diagnostics.Process.GetCurrentProcess();

            if (IsWindow(m_OutlookMainHwnd) && (IntPtr.Zero != m_OutlookMainHwnd))
                return;
            else
                Log.logMsg(BTBCOLLogLevel.BTBCOL_DEBUG, " Window Not found " + m_OutlookMainHwnd + " Trying new window ");

            String  strOutLookWindowName = currentProcess.MainWindowTitle;
            m_OutlookMainHwnd = currentProcess.MainWindowHandle;

            if (m_OutlookMainHwnd == IntPtr.Zero) 
                 return;
                 
            messageHandler.AssignHandle(m_OutlookMainHwnd);
            Log.logMsg(BTBCOLLogLevel.BTBCOL_INFO, "searchMainWindowAndHook Found " + strOutLookWindowName + "  | Handle " + m_OutlookMainHwnd);

            string strRegRoot;
            strRegRoot = m_addinRegRoot + "\\olwnd";
            Microsoft.Win32.Registry.SetValue(strRegRoot, "wnd", (int)m_OutlookMainHwnd);
            m_startupTimer.Interval = 10000;
            
                }

            return;
        }

        #endregion
        #region  Outlook event handlers

        void oInspectors_NewInspector(Outlook.Inspector Inspector)
        {
            Log.logMsg(BTBCOLLogLevel.BTBCOL_TRACE, "oInspectors_NewInspector " + Inspector.Caption);
            Microsoft.Office.Tools.CustomTaskPane oContactListPane = CustomTaskPanes.Add(new ctrlMELMEFENContactList(Inspector), global::Globals.ApplicationGlobals.getProductName(), Inspector);
            oContactListPane.Visible = true;
        }

        void CurrentExplorer_SelectionEvent()
        {
            Log.logMsg(BTBCOLLogLevel.BTBCOL_TRACE, "CurrentExplorer_SelectionEvent");
        }

        void CurrentExplorer_Event()
        {
            Outlook.MAPIFolder oCurrentFolder = Application.ActiveExplorer().CurrentFolder;
            String cMessage = AlriLin.Properties.Resources.expMsgCurrentExpEvent + " " + oCurrentFolder.Name + ".\n";
            String iMessage = AlriLin.Properties.Resources.itemMsgCurrentExpEvent;
           
            try
            {
                if (Application.ActiveExplorer().Selection.Count > 0)
                {
                    Object oSelObject = Application.ActiveExplorer().Panes;
                }

                cMessage +=  iMessage;
            }
            catch (System.Exception e)
            {
                cMessage=e.Message;
            }
            Log.logMsg(BTBCOLLogLevel.BTBCOL_TRACE, "CurrentExplorer_Event " + cMessage);
        }

        #endregion // Outlook event handlers

        private bool canDisplayContextMenu(Outlook.MAPIFolder CurrentFolder)
        {
            try
            {
                if (CurrentFolder.EntryID == Globals.ThisAddIn.Application.ActiveExplorer().Session.GetDefaultFolder(Microsoft.Office.Interop.Outlook.OlDefaultFolders.olFolderDeletedItems).EntryID
                    || CurrentFolder.EntryID == Globals.ThisAddIn.Application.ActiveExplorer().Session.GetDefaultFolder(Microsoft.Office.Interop.Outlook.OlDefaultFolders.olFolderDrafts).EntryID
                    || CurrentFolder.EntryID == Globals.ThisAddIn.Application.ActiveExplorer().Session.GetDefaultFolder(Microsoft.Office.Interop.Outlook.OlDefaultFolders.olFolderJournal).EntryID
                    || CurrentFolder.EntryID == Globals.ThisAddIn.Application.ActiveExplorer().Session.GetDefaultFolder(Microsoft.Office.Interop.Outlook.OlDefaultFolders.olFolderOutbox).EntryID
                    || CurrentFolder.EntryID == Globals.ThisAddIn.Application.ActiveExplorer().Session.GetDefaultFolder(Microsoft.Office.Interop.Outlook.OlDefaultFolders.olFolderSentMail).EntryID
                    || CurrentFolder.EntryID == Globals.ThisAddIn.Application.ActiveExplorer().Session.GetDefaultFolder(Microsoft.Office.Interop.Outlook.OlDefaultFolders.olFolderJunk).EntryID){
                    
                    return false;
                }
                
                return true;
            }
            catch (Exception ee)
            {
                Log.logMsg(BTBCOLLogLevel.BTBCOL_ERROR, "in canDisplayContextMenu "+ee.ToString());
                return false;
            }


        }
        public System.Collections.Generic.List<string> GetCurretnSelectedPhoneNumberList()
        {
            return m_curretnSelectedPhoneNumberList;
        }

        private void InternalStartup()
        {
            Log.InitLogFile();
            m_addinRegRoot = Log.m_addinRegRoot;
            Log.logMsg(BTBCOLLogLevel.BTBCOL_INFO, "Internal startup.");
            String strPluginPath;
            strPluginPath = AppDomain.CurrentDomain.BaseDirectory;
            Log.logMsg(BTBCOLLogLevel.BTBCOL_INFO, "Found plugin path " + strPluginPath);

            string oldPath = System.Environment.GetEnvironmentVariable("PATH", EnvironmentVariableTarget.Process);
            Log.logMsg(BTBCOLLogLevel.BTBCOL_TRACE, "Add in using path proc: " + oldPath);

            if (strPluginPath!= null && strPluginPath.Length > 0  && oldPath.Contains(strPluginPath) == false)
            {
                 string newPath = oldPath;
                 newPath += ";";
                 newPath += strPluginPath;
                 System.Environment.SetEnvironmentVariable("PATH", newPath, EnvironmentVariableTarget.Process);
                oldPath = System.Environment.GetEnvironmentVariable("PATH", EnvironmentVariableTarget.Process);
                Log.logMsg(BTBCOLLogLevel.BTBCOL_DEBUG, "Add in using path proc: " + oldPath);
            }

            this.Startup += new System.EventHandler(ThisAddIn_Startup);
            this.Shutdown += new System.EventHandler(ThisAddIn_Shutdown);
            Log.logMsg(BTBCOLLogLevel.BTBCOL_TRACE, " Done with all initialization ");
        }

       private string GetEmailAddressFromMailItem(Outlook.MailItem mi)
        {
            Log.logMsg(BTBCOLLogLevel.BTBCOL_TRACE, "FN GetEmailAddressFromMailItem :" + mi.SenderName);
            string Address = "";
            try
            {
                if (mi.SenderEmailType.ToLower() == "ex")
                {
                    Log.logMsg(BTBCOLLogLevel.BTBCOL_TRACE, "FN GetEmailAddressFromMailItem  trying to get email address from exchange server for : " + mi.SenderEmailAddress);
                    Outlook.Recipient recip = Globals.ThisAddIn.Application.GetNamespace("MAPI").CreateRecipient(mi.SenderEmailAddress);
                    Outlook.ExchangeUser user = recip.AddressEntry.GetExchangeUser();
                    Address = user.PrimarySmtpAddress;
                }
                else
                {
                    Log.logMsg(BTBCOLLogLevel.BTBCOL_TRACE, "FN GetEmailAddressFromMailItem smtp address : " + mi.SenderEmailAddress);
                    Address = mi.SenderEmailAddress.Replace("'",""); //to fix WebIIM bug of unable to login for the user with quote in its email address.
                }
                Log.logMsg(BTBCOLLogLevel.BTBCOL_TRACE, "FN GetEmailAddressFromMailItem  returning:" + Address);
            }
            catch ( Exception ee)
            {
                Log.logMsg(BTBCOLLogLevel.BTBCOL_ERROR, "Exception GetEmailAddressFromMailItem  returning: " + ee.ToString());
            }
            return Address;
        }

       private List<String> getTelephoneNumbersFromContact(Outlook.ContactItem contactItem)
        {
            List<String> phoneNumbers = new List<string>();

            try
            {

                if (contactItem.PrimaryTelephoneNumber != null)
                {
                    Log.logMsg(BTBCOLLogLevel.BTBCOL_TRACE, "Adding PrimaryTelephoneNumber : " + contactItem.PrimaryTelephoneNumber);
                    if (contactItem.PrimaryTelephoneNumber.Length > 5)
                        phoneNumbers.Add( AlriLin.Properties.Resources.menuPrimary + ": " + contactItem.PrimaryTelephoneNumber);
                }
                if (contactItem.BusinessTelephoneNumber != null)
                {
                    Log.logMsg(BTBCOLLogLevel.BTBCOL_TRACE, "Adding BusinessTelephoneNumber : " + contactItem.BusinessTelephoneNumber);
                    if (contactItem.BusinessTelephoneNumber.Length > 5)
                        phoneNumbers.Add( AlriLin.Properties.Resources.menuBuiness+ ": " + contactItem.BusinessTelephoneNumber);
                }
                if (contactItem.Business2TelephoneNumber != null)
                {
                    Log.logMsg(BTBCOLLogLevel.BTBCOL_TRACE, "Adding Business2TelephoneNumber : " + contactItem.Business2TelephoneNumber);
                    if (contactItem.Business2TelephoneNumber.Length > 5)
                        phoneNumbers.Add( AlriLin.Properties.Resources.menuBusiness2 + ": " + contactItem.Business2TelephoneNumber);
                }
                if (contactItem.CompanyMainTelephoneNumber != null)
                {
                    Log.logMsg(BTBCOLLogLevel.BTBCOL_TRACE, "Adding CompanyMainTelephoneNumber: " + contactItem.CompanyMainTelephoneNumber);
                    if (contactItem.CompanyMainTelephoneNumber.Length > 5)
                        phoneNumbers.Add( AlriLin.Properties.Resources.menuCompany + ": " + contactItem.CompanyMainTelephoneNumber);
                }
                if (contactItem.OtherTelephoneNumber != null)
                {
                    Log.logMsg(BTBCOLLogLevel.BTBCOL_TRACE, "Adding  OtherTelephoneNumber: " + contactItem.OtherTelephoneNumber);
                    if (contactItem.OtherTelephoneNumber.Length > 5)
                        phoneNumbers.Add( AlriLin.Properties.Resources.menuOther + ": " + contactItem.OtherTelephoneNumber);
                }
                if (contactItem.MobileTelephoneNumber != null)
                {
                    Log.logMsg(BTBCOLLogLevel.BTBCOL_TRACE, "Adding MobileTelephoneNumber : " + contactItem.MobileTelephoneNumber);
                    if (contactItem.MobileTelephoneNumber.Length > 5)
                        phoneNumbers.Add( AlriLin.Properties.Resources.menuMobile + ": " + contactItem.MobileTelephoneNumber);
                }
                if (contactItem.HomeTelephoneNumber != null)
                {
                    Log.logMsg(BTBCOLLogLevel.BTBCOL_TRACE, "Adding HomeTelephoneNumber: " + contactItem.HomeTelephoneNumber);
                    if (contactItem.HomeTelephoneNumber.Length > 5)
                        phoneNumbers.Add( AlriLin.Properties.Resources.menuHome + ": " + contactItem.HomeTelephoneNumber);
                }
                if (contactItem.Home2TelephoneNumber != null)
                {
                    Log.logMsg(BTBCOLLogLevel.BTBCOL_TRACE, "Adding Home2TelephoneNumber : " + contactItem.Home2TelephoneNumber);
                    if (contactItem.Home2TelephoneNumber.Length > 5)
                        phoneNumbers.Add( AlriLin.Properties.Resources.menuHome2 + ": " + contactItem.Home2TelephoneNumber);
                }
                if (contactItem.AssistantTelephoneNumber != null)
                {
                    Log.logMsg(BTBCOLLogLevel.BTBCOL_TRACE, "Adding AssistantTelephoneNumber : " + contactItem.AssistantTelephoneNumber);
                    if (contactItem.AssistantTelephoneNumber.Length > 5)
                        phoneNumbers.Add(AlriLin.Properties.Resources.menuAssistant + ": " + contactItem.AssistantTelephoneNumber);
                }
                if (contactItem.CallbackTelephoneNumber != null)
                {
                    Log.logMsg(BTBCOLLogLevel.BTBCOL_TRACE, "Adding CallbackTelephoneNumber: " + contactItem.CallbackTelephoneNumber);
                    if (contactItem.CallbackTelephoneNumber.Length > 5)
                        phoneNumbers.Add( AlriLin.Properties.Resources.menuCallback + ": " + contactItem.CallbackTelephoneNumber);
                }
                if (contactItem.CarTelephoneNumber != null)
                {
                    Log.logMsg(BTBCOLLogLevel.BTBCOL_TRACE, "Adding CarTelephoneNumber : " + contactItem.CarTelephoneNumber);
                    if (contactItem.CarTelephoneNumber.Length > 5)
                        phoneNumbers.Add( AlriLin.Properties.Resources.menuCar + ": " + contactItem.CarTelephoneNumber);
                }
                Log.logMsg(BTBCOLLogLevel.BTBCOL_TRACE, "getTelephoneNumbersFromContact Phone number list count:  " +phoneNumbers.Count);
            }
            catch (Exception ee)
            {
                Log.logMsg(BTBCOLLogLevel.BTBCOL_ERROR, "Exception in getTelephoneNumbersFromContact " + ee.ToString() );
            }

            return phoneNumbers;

        }
        
       private string GetEmailFromContactItem(Outlook.ContactItem contactItem)
            {
                // The Contact item may require some custom code depending on version of Outlook and MAPI.
                if (!String.IsNullOrEmpty(contactItem.IMAddress))
                    return contactItem.IMAddress;

                if (contactItem.Email1AddressType == null)
                    return "";

                if (contactItem.Email1AddressType.ToUpper() == "EX")
                {
                    String tagSchemaName = "http://schemas.microsoft.com/mapi/id/{00062004-0000-0000-C000-000000000046}/80850102";
                    Outlook.PropertyAccessor pa = contactItem.PropertyAccessor;
                    Object resultVal = pa.GetProperty(tagSchemaName);
                    // Convert the 'wrapped' binary value to a string
                    String strEntryID = pa.BinaryToString(resultVal);
                    // Resolve the recipient in the current session
                    Outlook.Recipient oRecip = contactItem.Application.Session.GetRecipientFromID(strEntryID);
                    if ((oRecip != null) && (oRecip.Resolve()))
                    {
                        Outlook.ExchangeUser exUser = oRecip.AddressEntry.GetExchangeUser();
                        // Return the resolved email address
                        return exUser.PrimarySmtpAddress;
                    }
                }

                if (contactItem.Email1Address == null)
                    return "";

                return contactItem.Email1Address;
            }

        #region Email extraction

        private void oCurrentExplorer_SelectionChange()
        {
            if (m_itemCtxMenu != null && bStartUpCompleted)
            {
                m_itemCtxMenu.invalidateThisRibbon();
                try
                {
                    CollectSelection(Application.ActiveExplorer().Selection );
                }
                catch (System.Exception e)
                {
                    Log.logMsg(BTBCOLLogLevel.BTBCOL_ERROR, "Error:oCurrentExplorer_SelectionChange at: " + e.Message);
                }
            }
            return;
        }

        // below is the function which gets called on oCurrrentExplorer_SelectionChanged
        // Task of this function is get the ugly EmailIDs of Selected Outlook objects on the current explorer.

    
        public int CollectSelection(Selection oSelection)
        {
            Outlook.MAPIFolder CurrentFolder = Application.ActiveExplorer().CurrentFolder;
            Outlook.MAPIFolder contactsFolder = Application.ActiveExplorer().Session.GetDefaultFolder(Outlook.OlDefaultFolders.olFolderContacts);
            Outlook.MAPIFolder inboxFolder = Application.ActiveExplorer().Session.GetDefaultFolder(Outlook.OlDefaultFolders.olFolderInbox);

            if (oSelection.Count < 1)
            {
                dtCurrentSelectedObjects.Rows.Clear();
                dtCurrentSelectedMELMEFENContacts.Rows.Clear();
                m_curretnSelectedPhoneNumberList.Clear();
                bChatEnabled = false;
                bCallFromComputerEnabled = false;
                bCallFromPhoneEnabled = false;
                bVideoCallEnabled = false;
                bShareEnabled = false;
                bcanContactTOIM = false;
                return 0;
            }
            foreach (Object selObj in oSelection)
            {
                if (!(selObj is Outlook.MailItem || selObj is Outlook.ContactItem))
                {
                    bVisible = false;
                    break;
                }
                else
                {
                    bVisible = true;
                    break;
                }

            }

            Log.logMsg(BTBCOLLogLevel.BTBCOL_TRACE, "FN:  CollectSelection bVisible menu visible " + bVisible);
            if (bVisible)
                bVisible = canDisplayContextMenu(CurrentFolder);
            Log.logMsg(BTBCOLLogLevel.BTBCOL_TRACE, "FN:  CollectSelection canDisplayContextMenu after bVisible menu visible " + bVisible);
            if (bVisible)
            {
                if (CurrentFolder.DefaultMessageClass.ToString() == contactsFolder.DefaultMessageClass.ToString() || CurrentFolder.DefaultMessageClass.ToString() == inboxFolder.DefaultMessageClass.ToString())
                {
                    // if contact operations contact menus should be diplayed 
                    bVisible = true;
                }
            }
            if (!bVisible)
            {Log.logMsg(BTBCOLLogLevel.BTBCOL_TRACE, "FN:  CollectSelection canDisplayContextMenu after bVisible menu visible returning -1 from this function " + bVisible);
                dtCurrentSelectedObjects.Rows.Clear();
                dtCurrentSelectedMELMEFENContacts.Rows.Clear();
                m_curretnSelectedPhoneNumberList.Clear();
                bChatEnabled = false;
                bCallFromComputerEnabled = false;
                bCallFromPhoneEnabled = false;
                bVideoCallEnabled = false;
                bShareEnabled = false;
                bcanContactTOIM = false;
                return 0;
            }
            try
            {

                if (oMELMEFENApi == null)
                {
                    Log.logMsg(BTBCOLLogLevel.BTBCOL_TRACE, "CollectSelection MELMEFENApi object is NULL");
                    dtCurrentSelectedObjects.Rows.Clear();
                    dtCurrentSelectedMELMEFENContacts.Rows.Clear();
                    m_curretnSelectedPhoneNumberList.Clear();
                    bChatEnabled = false;
                    bCallFromComputerEnabled = false;
                    bCallFromPhoneEnabled = false;
                    bVideoCallEnabled = false;
                    bShareEnabled = false;
                    bcanContactTOIM = false;	
                    return 0;
                }

                if (oSelection.Count == 0)
                {
                    Log.logMsg(BTBCOLLogLevel.BTBCOL_TRACE, "FN:  CollectSelection (oSelection.Count == 0) returning ");
                    dtCurrentSelectedObjects.Rows.Clear();
                    dtCurrentSelectedMELMEFENContacts.Rows.Clear();
                    m_curretnSelectedPhoneNumberList.Clear();	
                    bChatEnabled = false;
                    bCallFromComputerEnabled = false;
                    bCallFromPhoneEnabled = false;
                    bVideoCallEnabled = false;
                    bShareEnabled = false;
                    bcanContactTOIM = false;	
                    return 0;
                }
                bool bCommRunning = false;
                if (oMELMEFENApi != null)
                    bCommRunning = oMELMEFENApi.communicatorRunningStatus() && oMELMEFENApi.isConnectedWithMessenger();
                bShareEnabled = bVideoCallEnabled = bCallFromPhoneEnabled = bCallFromComputerEnabled = bChatEnabled = bcanContactTOIM = bCommRunning;

                refreshSessionCapabilities();

                if (!bCommRunning)
                {
                    Log.logMsg(BTBCOLLogLevel.BTBCOL_TRACE, " Communicator not running ");
                    dtCurrentSelectedObjects.Rows.Clear();
                    dtCurrentSelectedMELMEFENContacts.Rows.Clear();
                    m_curretnSelectedPhoneNumberList.Clear();
                    bChatEnabled = false;
                    bCallFromComputerEnabled = false;
                    bCallFromPhoneEnabled = false;
                    bVideoCallEnabled = false;
                    bShareEnabled = false;
                    bcanContactTOIM = false;
                    return 0;
                }

                dtCurrentSelectedObjects.Rows.Clear();
                dtCurrentSelectedMELMEFENContacts.Rows.Clear();
                m_curretnSelectedPhoneNumberList.Clear();
                bool isFirst = true;
                foreach (Object selObj in oSelection)
                {
                    String strEmailID = "";
                    //fill the table dtCurrentSelectedObjects to store the objects selected ... Add to datatable later
                    dtCurrentSelectedObjects.Rows.Add(selObj);
                    //if MailItem get the sndr email ID
                    Outlook.ContactItem currCitem = null;
                    if (selObj is Outlook.MailItem)
                    {
                        Outlook.MailItem currMsg = selObj as Outlook.MailItem;
                        strEmailID = GetEmailAddressFromMailItem(currMsg);
                        Log.logMsg(BTBCOLLogLevel.BTBCOL_TRACE, "  Email ID returned :" + strEmailID);
                        if (isFirst)
                        {
                            isFirst = false;
                            currCitem = searchContactFromEmailID(strEmailID);
                            if (currCitem != null)
                            {
                                m_curretnSelectedPhoneNumberList = getTelephoneNumbersFromContact(currCitem);
                                Log.logMsg(BTBCOLLogLevel.BTBCOL_TRACE, " m_curretnSelectedPhoneNumberList Count " + m_curretnSelectedPhoneNumberList.Count);
                            }
                            else
                                Log.logMsg(BTBCOLLogLevel.BTBCOL_TRACE, " contact NOT FOUND  tmpContact != null " + strEmailID);
                        }
                    }//end if (curSelObj is Outlook.MailItem)
                    else if (selObj is Outlook.ContactItem)
                    {
                        currCitem = selObj as Outlook.ContactItem;
                        strEmailID = GetEmailFromContactItem(currCitem);
                        if (isFirst)
                        {
                            isFirst = false;
                            m_curretnSelectedPhoneNumberList = getTelephoneNumbersFromContact(currCitem);
                        }

                        if (strEmailID.Trim().Length == 0)
                        {
                            List<String> phNum = getTelephoneNumbersFromContact(currCitem);
                            if (phNum.Count > 0)
                                strEmailID = phNum[0].Substring(phNum[0].IndexOf(':') + 1);
                        }

                    }
                    if (strEmailID.Trim().Length > 0)
                    {
                        if (strEmailID.IndexOf('@') < 0)
                        {
                            if (dtCurrentSelectedMELMEFENContacts.Rows.Find(strEmailID) == null)
                                dtCurrentSelectedMELMEFENContacts.Rows.Add(strEmailID);
                            bChatEnabled = false;
                            bShareEnabled = bcanContactTOIM = false;
                        }
                        else
                        {
                            int iCode = oMELMEFENApi.GetCommunicationCapabilities(strEmailID);

                            Log.logMsg(BTBCOLLogLevel.BTBCOL_DEBUG, " GetCommunicationCapabilities  email " + strEmailID + "  iCode " + iCode);

                            if (iCode > 0)
                            {
                                if (dtCurrentSelectedMELMEFENContacts.Rows.Find(strEmailID) == null)
                                {
                                    dtCurrentSelectedMELMEFENContacts.Rows.Add(strEmailID);
                                    String strCaps = oMELMEFENApi.DecodeCommunicationCapabilitiesCode(iCode);
                                    Log.logMsg(BTBCOLLogLevel.BTBCOL_TRACE, " DecodeCommunicationCapabilitiesCode " + strCaps);
                                    if (strCaps.IndexOf("[chat]") == -1)
                                        bChatEnabled = false;

                                    if (strCaps.IndexOf("[voice_call]") == -1){
                                        bCallFromComputerEnabled = false;
                                        bcanContactTOIM = false;
                                    }

                                    if (strCaps.IndexOf("[voice_call]") == -1)
                                        bCallFromPhoneEnabled = false;

                                    if (strCaps.IndexOf("[video_call]") == -1)
                                        bVideoCallEnabled = false;

                                    if (strCaps.IndexOf("[share]") == -1)
                                        bShareEnabled = false;

                                }
                            }
                            else {  //contact with ugly email address
                                bcanContactTOIM = false;
                                if (currCitem != null)
                                {
                                    strEmailID = "";
                                    List<String> phoneNumbers = getTelephoneNumbersFromContact(currCitem);
                                    if (phoneNumbers.Count > 0)
                                        strEmailID = phoneNumbers[0].Substring(phoneNumbers[0].IndexOf(':') + 1);
                                    else
                                    {
                                        bVideoCallEnabled = bCallFromPhoneEnabled = bCallFromComputerEnabled = false;
                                    }
                                    if (dtCurrentSelectedMELMEFENContacts.Rows.Find(strEmailID) == null)
                                        dtCurrentSelectedMELMEFENContacts.Rows.Add(strEmailID);
                                    bChatEnabled = bShareEnabled = false;
                                }
                            }
                        }
                    }
                } // end of  foreach (Object curSelObj in oSelection)   //searching for email addessess

                if (dtCurrentSelectedMELMEFENContacts.Rows.Count == 0)
                {
                	
                	bChatEnabled = false;
                    bCallFromComputerEnabled = false;
                    bCallFromPhoneEnabled = false;
                    bVideoCallEnabled = false;
                    bShareEnabled = false;
                    bcanContactTOIM = false;	
                    m_curretnSelectedPhoneNumberList.Clear();
                }
                Log.logMsg(BTBCOLLogLevel.BTBCOL_TRACE, "FN:  CollectSelection  (dtCurrentSelectedMELMEFENContacts.Rows.Count != 0)  returning " + dtCurrentSelectedMELMEFENContacts.Rows.Count);
                return dtCurrentSelectedMELMEFENContacts.Rows.Count;
            }
            catch (Exception ee)
            {
                dtCurrentSelectedMELMEFENContacts.Rows.Clear();
                dtCurrentSelectedObjects.Rows.Clear();
                m_curretnSelectedPhoneNumberList.Clear();

                Log.logMsg(BTBCOLLogLevel.BTBCOL_ERROR, "Error:CollectSelection exception returning. " + ee.Message);
                return -1;
            }
        }


        void callContactNumberFromMailId(String emailId)
        {


            if (oMELMEFENApi != null )
            {
                ContactItem contact = searchContactFromEmailID(emailId);
                List<String> phNum = getTelephoneNumbersFromContact(contact);
                if (phNum.Count > 0)
                {
                    String strPhone = phNum[0].Substring(phNum[0].IndexOf(':') + 1);
                    oMELMEFENApi.CommVoIPCall(strPhone);
                }
            }
        }
        private Outlook.ContactItem searchContactFromEmailID(string emailId)
        {

            Log.logMsg(BTBCOLLogLevel.BTBCOL_TRACE, "FN searchContactFromEmailID " + emailId);
            try
            {
                Outlook.MAPIFolder oContactFolder = Globals.ThisAddIn.Application.ActiveExplorer().Session.GetDefaultFolder(Microsoft.Office.Interop.Outlook.OlDefaultFolders.olFolderContacts);
                if (m_OutlookContactsCache.Count == 0)
                {
                    Log.logMsg(BTBCOLLogLevel.BTBCOL_TRACE, "FN searchContactFromEmailID preparing contact cache - start");
                    foreach (Object folderItem in oContactFolder.Items)
                    {
                        ContactItem contactItem = folderItem as ContactItem;
                        if (contactItem != null && contactItem.Email1Address != null)
                        {
                            if (m_OutlookContactsCache.ContainsKey(contactItem.Email1Address))
                            {
                                m_OutlookContactsCache[contactItem.Email1Address] = contactItem;
                            }else
                                m_OutlookContactsCache.Add(contactItem.Email1Address, contactItem);  
                        }
                    }
                    Log.logMsg(BTBCOLLogLevel.BTBCOL_TRACE, "FN searchContactFromEmailID preparing contact cache - end");
                }
                
                if (m_OutlookContactsCache.ContainsKey(emailId))
                    {
                        Log.logMsg(BTBCOLLogLevel.BTBCOL_TRACE, "FN searchContactFromEmailID contact found");
                        return m_OutlookContactsCache[emailId];
                    }
                
            }            
            catch (Exception ee)
            {
                m_OutlookContactsCache.Clear();
                Log.logMsg(BTBCOLLogLevel.BTBCOL_ERROR, "Exception in searchContactFromEmailID :" + ee.ToString());
            }
            Log.logMsg(BTBCOLLogLevel.BTBCOL_TRACE, "FN searchContactFromEmailID Not found with email id " + emailId);
            return null;
        }

        // returns a string with EmailID separated by "," to input Sy or chat window.
        // if a phone number is input the function iterates through the table as it looks for "@" in the email ID
        public String getSelectedItems(DataTable dtTmp, out Boolean isPhone)
        {
            String strRetEmailAddr = "";
            isPhone = true;
            if (dtTmp.Rows.Count == 1)
            {
                strRetEmailAddr = (String)(dtTmp.Rows[0]["email"]);
                if (strRetEmailAddr.IndexOf('@') > 0)
                {
                    strRetEmailAddr = melmefenApi.GetID(strRetEmailAddr).ToString();
                    isPhone = false;
                }
            }
            else
            {    // multi selected even.. only IM can be invded with multi selected event
                foreach (System.Data.DataRow curRow in dtTmp.Rows)
                {
                    String strCurRow = (String)(curRow["email"]);
                    if (strCurRow.IndexOf('@') > 0)
                    {
                        isPhone = false;
                        if (strRetEmailAddr.Length > 0)
                            strRetEmailAddr += "," + melmefenApi.GetID(strCurRow).ToString();
                        else
                            strRetEmailAddr = melmefenApi.GetID(strCurRow).ToString();
                    }
                    else
                    {
                        strRetEmailAddr += (strRetEmailAddr.Length > 0 ? "," : "") + strCurRow;    // phone call can be invoked for all.. 
                    }
                }
            }
            return strRetEmailAddr;
        }

        #endregion // E-Mail extraction
        #region ItemMenuEventHandlers
        private void Application_ItemContextMenuDisplay(CommandBar CommandBar, Selection Selection)
        {
            Log.logMsg(BTBCOLLogLevel.BTBCOL_TRACE, "Application_ItemContextMenuDisplay");
            CollectSelection(Selection);
            if (!bVis)
                return;

            CommandBarButton cbChat = (CommandBarButton)CommandBar.Controls.Add(MsoControlType.msoControlButton, Temporary: true);
            cbChat.Caption = AlriLin.Properties.Resources.chatCMItem;
            cbChat.Enabled = bChat;
            cbChat.Click += new _CommandBarButtonEvents_ClickEventHandler(cbChat_Click);

            addCallMenu(CommandBar, AlriLin.Properties.Resources.callCMItem, "CALL", bCallComp, cbCallFromComputer_Click);
            addCallMenu(CommandBar, AlriLin.Properties.Resources.callPhoneCMItem, "CALLFROMPHONE", bCall, cbCallFromPhone_Click);
            addCallMenu(CommandBar, AlriLin.Properties.Resources.videoCallCMItem, "VIDEOCALL", bVideo, cbVideoCall_Click);
        }

        private void addCallMenu(CommandBar CommandBar, String strCaption, String strTypeOfCall, bool bEnabled, _CommandBarButtonEvents_ClickEventHandler clickHandler)
        {
            if (GetCurretnSelectedPhoneNumberList().Count == 0)
            {
                CommandBarButton cbCall = (CommandBarButton)CommandBar.Controls.Add(MsoControlType.msoControlButton, Temporary: true);
                cbCall.Caption = strCaption;
                cbCall.Tag = "IM";
                cbCall.Enabled = bEnabled;
                cbCall.Click += clickHandler;
                return;
            }

            CommandBarPopup cbCallMenu = (CommandBarPopup)CommandBar.Controls.Add(MsoControlType.msoControlPopup, Temporary: true);
            cbCallMenu.Caption = strCaption;
            cbCallMenu.Enabled = bEnabled;
            if (canContactTOIM)
                addCallMenuEntry(cbCallMenu, AlriLin.Properties.Resources.toContact, strTypeOfCall + "#IM");
            foreach (String strPhoneNumber in GetCurretnSelectedPhoneNumberList())
                addCallMenuEntry(cbCallMenu, strPhoneNumber, strTypeOfCall + "#" + strPhoneNumber);
        }

        private void addCallMenuEntry(CommandBarPopup cbCallMenu, String strCaption, String strTag)
        {
            CommandBarButton cbEntry = (CommandBarButton)cbCallMenu.Controls.Add(MsoControlType.msoControlButton, Temporary: true);
            cbEntry.Caption = strCaption;
            cbEntry.Tag = strTag;
            cbEntry.Click += new _CommandBarButtonEvents_ClickEventHandler(CallMenuClickHandler);
        }

        private void CallMenuClickHandler(CommandBarButton Ctrl, ref bool CancelDefault)
        {


            if (oMELMEFENApi == null)
            {
                Log.logMsg(BTBCOLLogLevel.BTBCOL_TRACE, "CallMenuClickHandler MELMEFENApi object is NULL ");
                return;
            }

            Log.logMsg(BTBCOLLogLevel.BTBCOL_TRACE, "Call menu Click hander:");
            String strTagText = Ctrl.Tag;
            String typeOfCall = strTagText.Substring(0, strTagText.IndexOf('#'));
            Log.logMsg(BTBCOLLogLevel.BTBCOL_TRACE, "CallMenuClickHandler typeOfCall" + typeOfCall + "  tagText " + strTagText);
            if (strTagText != String.Empty)
            {
                if (strTagText.Contains("#IM"))
                {
                    Boolean bIsPhoneNumber = false;
                    String strAddress = getSelectedItems(dtCurrentSelectedMELMEFENContacts, out bIsPhoneNumber);
                    Log.logMsg(BTBCOLLogLevel.BTBCOL_TRACE, "CallMenuClickHandler address " + strAddress);

                    if (bIsPhoneNumber)
                    {
                        if (typeOfCall == "CALL")
                            oMELMEFENApi.CommVoIPCall(strAddress);
                        else if (typeOfCall == "CALLFROMPHONE")
                            oMELMEFENApi.CommXsiCall(strAddress);
                        else if (typeOfCall == "VIDEOCALL")
                            oMELMEFENApi.CommVideoCall(strAddress);

                    }
                    else
                    {
                        if (typeOfCall == "CALL")
                            oMELMEFENApi.CommVoIPCall_ID(strAddress);
                        else if (typeOfCall == "CALLFROMPHONE")
                            oMELMEFENApi.CommXsiCall_ID(strAddress);
                        else if (typeOfCall == "VIDEOCALL")
                            oMELMEFENApi.CommVideoCall_ID(strAddress);
                    }
                }
                else
                {
                    String strPhoneNo = strTagText.Substring(strTagText.IndexOf(':') + 1);
                    Log.logMsg(BTBCOLLogLevel.BTBCOL_DEBUG, "Phone num  = " + strPhoneNo + " Type : " + typeOfCall + "   TAG TEXT   " + strTagText);
                    if (typeOfCall == "CALL")
                        oMELMEFENApi.CommVoIPCall(strPhoneNo);
                    else if (typeOfCall == "CALLFROMPHONE")
                        oMELMEFENApi.CommXsiCall(strPhoneNo);
                    else if (typeOfCall == "VIDEOCALL")
                        oMELMEFENApi.CommVideoCall(strPhoneNo);
                }
            }
        }

        private void cbCallFromPhone_Click(CommandBarButton Ctrl, ref bool CancelDefault)
        {
            if (oMELMEFENApi == null)
            {
                Log.logMsg(BTBCOLLogLevel.BTBCOL_TRACE, "cbCallFromPhone_Click MELMEFENApi object is NULL ");
                return;
            }
            Log.logMsg(BTBCOLLogLevel.BTBCOL_TRACE, "cbCallFromPhone_Click:");
            String strTagText = Ctrl.Tag;
            if (strTagText != String.Empty)
            {
                if (strTagText == "IM")
                {
                    Boolean bIsPhoneNumber = false;
                    String strAddress = getSelectedItems(dtCurrentSelectedMELMEFENContacts, out bIsPhoneNumber);
                    if (bIsPhoneNumber)
                        oMELMEFENApi.CommXsiCall(strAddress);
                    else
                        oMELMEFENApi.CommXsiCall_ID(strAddress);
                }
                else
                {
                    strTagText = strTagText.Substring(strTagText.IndexOf(':') + 1);
                    oMELMEFENApi.CommXsiCall(strTagText);
                }
            }
        }

        private void cbVideoCall_Click(CommandBarButton Ctrl, ref bool CancelDefault)
        {
            if (oMELMEFENApi == null)
            {
                Log.logMsg(BTBCOLLogLevel.BTBCOL_TRACE, "cbVideoCall_Click MELMEFENApi object is NULL ");
                return;
            }
            Log.logMsg(BTBCOLLogLevel.BTBCOL_TRACE, "cbVideoCall_Click:");
            String strTagText = Ctrl.Tag;
            if (strTagText != String.Empty)
            {
                if (strTagText == "IM")
                {
                    Boolean bIsPhoneNumber = false;
                    String strAddress = getSelectedItems(dtCurrentSelectedMELMEFENContacts, out bIsPhoneNumber);
                    if (bIsPhoneNumber)
                        oMELMEFENApi.CommVideoCall(strAddress);
                    else
                        oMELMEFENApi.CommVideoCall_ID(strAddress);
                }
                else //from contact number
                {
                    strTagText = strTagText.Substring(strTagText.IndexOf(':') + 1);
                    oMELMEFENApi.CommVideoCall(strTagText);
                }
            }
        }

        private void cbChat_Click(CommandBarButton Ctrl, ref bool CancelDefault)
        {
            if (oMELMEFENApi == null)
            {
                Log.logMsg(BTBCOLLogLevel.BTBCOL_TRACE, "cbChat_Click MELMEFENApi object is NULL ");
                return;
            }
            Boolean probablyphone = false;
            Log.logMsg(BTBCOLLogLevel.BTBCOL_TRACE, "cbChat_Click:");
            String strAddress = getSelectedItems(dtCurrentSelectedMELMEFENContacts,out probablyphone);
            oMELMEFENApi.CommIM(strAddress);
        }
        private void cbCallFromComputer_Click(CommandBarButton Ctrl, ref bool CancelDefault)
        {
            if (oMELMEFENApi == null)
            {
                Log.logMsg(BTBCOLLogLevel.BTBCOL_TRACE, "cbCallFromComputer_Click MELMEFENApi object is NULL ");
                return;
            }
            Log.logMsg(BTBCOLLogLevel.BTBCOL_TRACE, "cbCallFromComputer_Click:");
            String strTagText = Ctrl.Tag;
            if (strTagText != String.Empty)
            {
                if (strTagText == "IM")
                {
                    Boolean bIsPhoneNumber = false;
                    String strAddress = getSelectedItems(dtCurrentSelectedMELMEFENContacts, out bIsPhoneNumber);
                    if (bIsPhoneNumber)
                        oMELMEFENApi.CommVoIPCall(strAddress);
                    else
                        oMELMEFENApi.CommVoIPCall_ID(strAddress);

                }
                else //from contact number
                {
                    strTagText = strTagText.Substring(strTagText.IndexOf(':') + 1);
                    oMELMEFENApi.CommVoIPCall(strTagText);
                }
            }
        }
        #endregion
        #region VSTO generated code

        
        
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>

        [System.Diagnostics.DebuggerNonUserCode()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "12.0.0.0")]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        protected override void Initialize()
        {
            base.Initialize();
            this.Application = this.GetHostItem<Microsoft.Office.Interop.Outlook.Application>(typeof(Microsoft.Office.Interop.Outlook.Application), "Application");
            Globals.ThisAddIn = this;
            global::System.Windows.Forms.Application.EnableVisualStyles();
            this.InitializeCachedData();
            this.InitializeControls();
            this.InitializeComponents();
            this.InitializeData();
        }
        
        [System.Diagnostics.DebuggerNonUserCode()]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "12.0.0.0")]
        protected override void FinishInitialization()
        {
            this.InternalStartup();
            this.OnStartup();
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "12.0.0.0")]
        [System.Diagnostics.DebuggerNonUserCode()]
        protected override void InitializeDataBindings()
        {
            this.BeginInitialization();
            this.BindToData();
            this.EndInitialization();
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "12.0.0.0")]
        [System.Diagnostics.DebuggerNonUserCode()]
        private void InitializeCachedData()
        {
            if ((this.DataHost == null))
            {
                return;
            }
            if (this.DataHost.IsCacheInitialized)
            {
                this.DataHost.FillCachedData(this);
            }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "12.0.0.0")]
        [System.Diagnostics.DebuggerNonUserCode()]
        private void InitializeData()
        {
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "12.0.0.0")]
        [System.Diagnostics.DebuggerNonUserCode()]
        private void BindToData()
        {
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
        [System.Diagnostics.DebuggerNonUserCode()]
        private void StartCaching(string MemberName)
        {
            this.DataHost.StartCaching(this, MemberName);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
        [System.Diagnostics.DebuggerNonUserCode()]
        private void StopCaching(string MemberName)
        {
            this.DataHost.StopCaching(this, MemberName);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
        [System.Diagnostics.DebuggerNonUserCode()]
        private bool IsCached(string MemberName)
        {
            return this.DataHost.IsCached(this, MemberName);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "12.0.0.0")]
        [System.Diagnostics.DebuggerNonUserCode()]
        private void BeginInitialization()
        {
            this.BeginInit();
            this.CustomTaskPanes.BeginInit();
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "12.0.0.0")]
        [System.Diagnostics.DebuggerNonUserCode()]
        private void EndInitialization()
        {
            this.CustomTaskPanes.EndInit();
            this.EndInit();
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "12.0.0.0")]
        [System.Diagnostics.DebuggerNonUserCode()]
        private void InitializeControls()
        {
            this.CustomTaskPanes = Globals.Factory.CreateCustomTaskPaneCollection(null, null, "CustomTaskPanes", "CustomTaskPanes", this);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "12.0.0.0")]
        [System.Diagnostics.DebuggerNonUserCode()]
        private void InitializeComponents()
        {
        }

        [System.Diagnostics.DebuggerNonUserCode()]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
        private bool NeedsFill(string MemberName)
        {
            return this.DataHost.NeedsFill(this, MemberName);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "12.0.0.0")]
        [System.Diagnostics.DebuggerNonUserCode()]
        protected override void OnShutdown()
        {
            this.CustomTaskPanes.Dispose();
            base.OnShutdown();
        }

        #region Nested Classes
        internal class AxHostConverter : System.Windows.Forms.AxHost
        {
            private AxHostConverter() : base("")
            {
            }

            public static stdole.IPictureDisp ImageToPictureDisp(System.Drawing.Image image)
            {
                return (stdole.IPictureDisp)GetIPictureDispFromPicture(image);
            }

            public static System.Drawing.Image PictureDispToImage(stdole.IPictureDisp pictureDisp)
            {
                return GetPictureFromIPicture(pictureDisp);
            }
        }


        internal partial class MessageHandler : NativeWindow
        {
            private ThisAddIn m_handerClass;

            public void setHandler(ThisAddIn tmpObj)
            {
                m_handerClass = tmpObj;
            }
            protected override void WndProc(ref Message m)
            {
                if (m.Msg == WM_COPYDATA)
                {

                    if (null != m_handerClass)
                    {
                        COPYDATASTRUCT cds = (COPYDATASTRUCT)Marshal.PtrToStructure(m.LParam, typeof(COPYDATASTRUCT));

                        String emailId = cds.lpData;
                        Log.logMsg(BTBCOLLogLevel.BTBCOL_TRACE, " WndProc received : " + emailId);
                        if (emailId.Contains("@"))
                        {
                            m_handerClass.callContactNumberFromMailId(emailId);
                        }
                    }
                }
                base.WndProc(ref m);

                if (m.Msg == WM_NCDESTROY)
                    ReleaseHandle();

            }
            public MessageHandler()
            {
                m_handerClass = null;
            }
        }  
		#endregion
        #endregion
    }
}
