/*
 * Connects the current Outlook selection to a communicator API object (oMELMEFENApi) that offers
 * chat, computer calls, phone calls and video calls. Startup runs in order: the generated
 * Initialize stores Application and Globals.ThisAddIn, then FinishInitialization calls
 * InternalStartup and after it OnStartup. InternalStartup opens the log, preloads native DLLs and
 * registers ThisAddIn_Startup, which detects the Outlook version and calls initAddIn. On each
 * selection change, CollectSelection rebuilds two DataTables, the phone number list and six
 * capability flags that the menu handlers read through getSelectedItems before calling the API. A
 * NativeWindow hooked onto Outlook's main window turns WM_COPYDATA strings containing '@' into a
 * call to the matching contact's first phone number.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.IO;
using System.Diagnostics;
using System.Runtime.InteropServices;
using stdole;

using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.Data;

using Office = Microsoft.Office.Core;
using Outlook = Microsoft.Office.Interop.Outlook;

using Microsoft.Win32;


namespace AlriLin
{
    public partial class ThisAddIn
    {

        // Outlook main window handle
        private static IntPtr m_OutlookMainHwnd = System.IntPtr.Zero;
        // Debugging variables 
        private static BTBCOLLogLevel gCurrentDebugLevel = BTBCOLLogLevel.BTBCOL_DEBUG_MORE;
        /// <summary>
        /// Prefix table indexed by the numeric log level. logMsg rejects levels above 4, so these
        /// five entries cover every level it writes. For example, a level with value 1 writes
        /// "ERROR: " before the text.
        /// </summary>
        private static string[] gdebugInfo = new string[] { "", "ERROR: ", "INFO: ", "DEBUG: ", "MORE: " };

        //variables for current selected objects
        private List<string> m_curretnSelectedPhoneNumberList = new List<string>();

        private static MenuButton gcbCallFromComputer = null;
        private static MenuButton gcbCallFromPhone = null;
        private static MenuButton gcbVideoCall = null;


        // write a message to the log file when its level is enabled
        public static void logMsg(BTBCOLLogLevel level, string msg)
        {
            // A null writer means InitLogFile has not run yet or could not open a file, and every
            // message is then dropped without notice.
            if (m_logFile == null)
                return;

            // A message passes only when its level is at or below the current threshold and no
            // higher than 4. For example, with the threshold read as 2 from the registry, levels 3
            // and 4 are discarded.
            if ((int)level > (int)gCurrentDebugLevel || (int)level > 4)
                return;

            msg = System.DateTime.Now.ToString("hh.mm.ss.fff: ") + gdebugInfo[(int)level] + msg;
            // AutoFlush is turned on only after the dated log file is opened, so lines written to
            // the temporary file before that may stay buffered until it is closed.
            m_logFile.WriteLine(msg);
        }


        //store comunicator 

        private static CommunicatorApi.BTBCAPI oMELMEFENApi = null;
        /// <summary>
        /// The backing field is static, so every ThisAddIn instance shares one API object. While it
        /// is null, refreshSessionCapablities does nothing and CollectSelection treats the
        /// communicator as not running.
        /// </summary>
        public CommunicatorApi.BTBCAPI melmefenApi
        {
            get { return oMELMEFENApi; }
            set { oMELMEFENApi = value; }
        }


        //store all selected user address data
        private System.Data.DataTable dtCurrentSelectedObjects;
        /// <summary>
        /// One row per selected Outlook item. CollectSelection adds the rows, and clearSelection or
        /// the exception path empties the table.
        /// </summary>
        public System.Data.DataTable dtCur
        {
            get { return dtCurrentSelectedObjects; }
            set { dtCurrentSelectedObjects = value; }
        }

        //store all selected user communicator addresses , may be contact or BC Address
        private System.Data.DataTable dtCurrentSelectedMELMEFENContacts;
        /// <summary>
        /// Holds the distinct addresses, either email or phone text, gathered from the selection.
        /// getSelectedItems reads its "email" column. CollectSelection calls Rows.Find on it, and
        /// that call requires a primary key on the table.
        /// </summary>
        public System.Data.DataTable dtCurMelmefen
        {
            get { return dtCurrentSelectedMELMEFENContacts; }
            set { dtCurrentSelectedMELMEFENContacts = value; }
        }

        /// <summary>
        /// The capability flags share one rule. CollectSelection sets all of them to "communicator
        /// running and connected", and then session and per-contact checks can only clear them. A
        /// flag therefore ends true only if no checked source lacks that capability.
        /// </summary>
        private Boolean bChatEnabled;
        public Boolean bChat
        {
            get { return bChatEnabled; }
            set { bChatEnabled = value; }
        }

        /// <summary>
        /// Cleared when "[voice_call]" is missing from the session or from any contact's decoded
        /// capabilities.
        /// </summary>
        private Boolean bCallFromComputerEnabled;
        public Boolean bCallComp
        {
            get { return bCallFromComputerEnabled; }
            set { bCallFromComputerEnabled = value; }
        }

        /// <summary>
        /// Cleared by a missing "[voice_call]" token, and also when an unreachable contact has no
        /// phone number.
        /// </summary>
        private Boolean bCallFromPhoneEnabled;
        public Boolean bCall
        {
            get { return bCallFromPhoneEnabled; }
            set { bCallFromPhoneEnabled = value; }
        }

        /// <summary>
        /// Cleared by a missing "[video_call]" token, or when an unreachable contact has no phone
        /// number.
        /// </summary>
        private Boolean bVideoCallEnabled;
        public Boolean bVideo
        {
            get { return bVideoCallEnabled; }
            set { bVideoCallEnabled = value; }
        }

        /// <summary>
        /// Also cleared when an address has no '@' or the API reports a contact as unreachable,
        /// besides a missing "[voice_call]" token.
        /// </summary>
        private Boolean bcanContactTOIM = false;
        public Boolean canContactTOIM
        {
            get { return bcanContactTOIM; }
            set { bcanContactTOIM = value; }
        }

        /// <summary>
        /// Cleared by a missing "[share]" token, an address without '@', or an unreachable contact
        /// that was found among the contacts.
        /// </summary>
        private Boolean bShareEnabled;
        public Boolean bShare
        {
            get { return bShareEnabled; }
            set { bShareEnabled = value; }
        }

        // indicate if atleast one user selected in out look 
        private Boolean bVisible;
        /// <summary>
        /// Starts true in ThisAddIn_Startup. CollectSelection then recomputes it from the first
        /// selected item and from the current folder.
        /// </summary>
        public Boolean bVis
        {
            get { return bVisible; }
            set { bVisible = value; }
        }



        /// <summary>
        /// Returns the handle cached by searchMainWindowAndHook. It stays IntPtr.Zero until a main
        /// window has been found.
        /// </summary>
        public static IntPtr getOutlookWindowHandle()
        {
            return m_OutlookMainHwnd;
        }
        /// <summary>
        /// Outlook asks the add-in for its ribbon object here, and this override keeps the same
        /// instance in m_itemCtxMenu. For versions 12 and 14, ThisAddIn_Startup later sets that
        /// field to null, and oCurrentExplorer_SelectionChange then skips its work.
        /// </summary>
        protected override Microsoft.Office.Core.IRibbonExtensibility CreateRibbonExtensibilityObject()
        {
            m_itemCtxMenu = new BTBCOLItemCtxMenu(this);
            return m_itemCtxMenu;
        }

        //Init logfile that need to be used for logging 
        private void InitLogFile()
        {
            // Works in two phases. A fixed temporary file in AppData\Local receives the earliest
            // messages. The registry names are then read, and that file is moved to a dated file
            // in a product folder, which is reopened for appending.
            String strRoot = "";
            string strLogFile = "";
            String strPath = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile) + "\\AppData\\Local\\temp-outlook-addin.log";
            // Path.Combine with a single element returns that element unchanged.
            strPath = Path.Combine(new String[] { strPath });
            try
            {
                // Opens in append mode. If opening fails, logging stays off until the dated file
                // opens below.
                m_logFile = new StreamWriter(strPath, true);
            }
            catch (Exception Ex)
            {
                m_logFile = null;
            }

            // reading registry to get log details
            BTBCOLTools.getUCOneRegDetails(out strRoot, out m_CommuniatorProductName);
            // Registry.GetValue expects a full key name that begins with the hive name, so
            // "HKEY_CURRENT_USER" is put in front of the root.
            m_addinRegRoot = "HKEY_CURRENT_USER" + @"\Software\" + strRoot;
            try
            {
                String strRegPath = m_addinRegRoot + "\\Outlook Add-in for "+m_CommuniatorProductName+ "\\OutlookAddin";
                // Registry.GetValue returns the default -1 when the value is missing and null when
                // the key is missing, and the ?? covers the null case. A value that is not an
                // integer makes the cast throw, and the catch then turns logging off. Example:
                // trace = 3 sets the threshold to 3.
                int currentDebuglevel = (Int32)(Registry.GetValue(strRegPath, "trace", (Int32)(-1)) ?? (Int32)(-1));
                // -1 means "not configured", so the compiled default of BTBCOL_DEBUG_MORE stays in
                // force.
                if (currentDebuglevel != (Int32)(-1))
                    gCurrentDebugLevel = (BTBCOLLogLevel)currentDebuglevel;

                // Gives, for example, <profile>\AppData\Local\<root>\Outlook Add-in for
                // <product>\OutlookAddin.
                strLogFile = Path.Combine(new String[] {
                    Environment.GetFolderPath(Environment.SpecialFolder.UserProfile)
                    + "\\AppData\\Local\\"
                    + strRoot
                    +"\\Outlook Add-in for " + m_CommuniatorProductName
                    + "\\OutlookAddin"});
                // create directory 
                if (!System.IO.Directory.Exists(strLogFile))
                    System.IO.Directory.CreateDirectory(strLogFile);

                // delete old log file and create new one 
                String strNewPath = strLogFile + "\\btbcol-dll-log-" + System.DateTime.UtcNow.ToString("yyyy-MM-dd") + ".txt";

                // This line still goes into the temporary file, which is open at this point.
                ThisAddIn.logMsg(BTBCOLLogLevel.BTBCOL_DEBUG_MORE, " File path :" + strNewPath);
                // The temporary stream must be closed before File.Move, because the open writer
                // holds the file.
                if (m_logFile != null)
                    m_logFile.Close();
                // File.Move throws when the target exists. Deleting an earlier same-day log first
                // means only the latest session of each UTC day is kept.
                if ( File.Exists(strNewPath))
                    File.Delete(strNewPath);
                // If the temporary file could not be created earlier, this move throws and the
                // catch leaves logging disabled.
                File.Move(strPath, strNewPath);

                // Reopened in append mode with AutoFlush on, so each logMsg line reaches disk
                // immediately.
                m_logFile = new StreamWriter(strNewPath, true);
                m_logFile.AutoFlush = true;
                ThisAddIn.logMsg(BTBCOLLogLevel.BTBCOL_INFO, "InitLogFile Init Logfile starting ");
            }
            catch (Exception Ex)
            {
                // Any failure after the temporary writer was closed leaves m_logFile null, and
                // logMsg then drops all output for the session.
                m_logFile = null;
            }

        }


        /// <summary>
        /// Runs when the Startup event fires, after InternalStartup has registered it. initAddIn is
        /// called only after the version flags and m_itemCtxMenu have been settled.
        /// </summary>
        private void ThisAddIn_Startup(object sender, EventArgs e)
        {
            // Menus start out visible until the first CollectSelection decides otherwise.
            bVisible = true;

            logMsg(BTBCOLLogLevel.BTBCOL_DEBUG_MORE, " ThisAddIn_Startup  starting ");

            // check outlook version is 2013/2010  or 2007
            try
            {
                // Get the version of the Outlook application
                String outlookVersion = (String)Registry.GetValue(@"HKEY_CLASSES_ROOT\Outlook.Application\CurVer", "", "");

                // The default value of the CurVer key names the installed Outlook version. For
                // example, "Outlook.Application.15" sets bOutlook2013. Versions 12 and 14 also
                // drop m_itemCtxMenu, and any unlisted value sets no flag and is only logged.
                if (outlookVersion == "Outlook.Application.12")
                {
                    logMsg(BTBCOLLogLevel.BTBCOL_DEBUG, " Outlook Version 2007");
                    bOutlook2007 = true;
                    m_itemCtxMenu = null;
                }
                else if (outlookVersion == "Outlook.Application.14")
                {
                    bOutlook2010 = true;
                    logMsg(BTBCOLLogLevel.BTBCOL_DEBUG, " Outlook Version 2010");
                    m_itemCtxMenu = null;
                }
                else if (outlookVersion == "Outlook.Application.15")
                {
                    logMsg(BTBCOLLogLevel.BTBCOL_DEBUG, " Outlook Version 2013");
                    bOutlook2013 = true;

                }
                else if (outlookVersion == "Outlook.Application.16")
                {
                    logMsg(BTBCOLLogLevel.BTBCOL_DEBUG, " Outlook Version 2016");
                    // Version 16 is handled like 15 and sets the same bOutlook2013 flag.
                    bOutlook2013 = true;
                }

                logMsg(BTBCOLLogLevel.BTBCOL_INFO, " Outlook.Application version " + outlookVersion);
            }
            catch (System.Exception es)
            {
                // On failure only bOutlook2007 is reset. The other version flags and m_itemCtxMenu
                // keep their values, and initAddIn still runs.
                bOutlook2007 = false;
                logMsg(BTBCOLLogLevel.BTBCOL_ERROR, "Exception while tring to get outlook version " + es.ToString());
            }
            //InitAddIn after detecting Outlook version , this will ceate approriate COntext menu 
            initAddIn();
        }

        /// <summary>
        /// Narrows the capability flags using what the whole session supports. It can only clear
        /// flags and never sets one, so callers must first set the flags to their starting value,
        /// as CollectSelection does. Example: a decoded string of "[chat][voice_call]" clears video
        /// and share but keeps chat and both call flags.
        /// </summary>
        private void refreshSessionCapablities()
        {
            if (oMELMEFENApi == null)
                return;
            // The decoded text is a set of bracketed tokens, checked below by substring search. A
            // missing token clears the matching flags.
            String strSessionCapabilties = oMELMEFENApi.DecodeCommunicationCapabilitiesCode(oMELMEFENApi.getSessionCapabilities());
            logMsg(BTBCOLLogLevel.BTBCOL_DEBUG_MORE, "refreshSessionCapablities DecodeCommunicationCapabilitiesCode " + strSessionCapabilties);

            if (strSessionCapabilties.IndexOf("[chat]") == -1)
                bChatEnabled = false;

            // A missing voice token also clears canContactTOIM together with the computer-call
            // flag.
            if (strSessionCapabilties.IndexOf("[voice_call]") == -1)
            {
                bCallFromComputerEnabled = false;
                bcanContactTOIM = false;
            }

            if (strSessionCapabilties.IndexOf("[voice_call]") == -1)
                bCallFromPhoneEnabled = false;

            if (strSessionCapabilties.IndexOf("[video_call]") == -1)
                bVideoCallEnabled = false;

            if (strSessionCapabilties.IndexOf("[share]") == -1)
                bShareEnabled = false;
        }
        /// <summary>
        /// Makes sure a process named presencegw is running. If none is running, it starts the
        /// executable from a "Presence" subfolder of strDllDir, and if that file is absent, from
        /// strDllDir itself. strDllDir is joined without a separator, so it must end with a
        /// backslash.
        /// </summary>
        private void checkForDependencyProcess(String strDllDir)
        {
            Process[] processlist = Process.GetProcessesByName("presencegw");
            logMsg(BTBCOLLogLevel.BTBCOL_DEBUG_MORE, "Looking for the process presencegw.exe ");
            // Nothing is started when at least one presencegw process already exists.
            if (processlist.Length == 0)
            {
                // start process from dllpath/Presence/presencegw.exe
               String strPresenceGw = strDllDir + @"Presence\presencegw.exe" ;
                try
                {
                    if (File.Exists(strPresenceGw))
                    {
                        // Process.Start errors, such as access denied or a bad image, land in the
                        // catch below and are only logged.
                        Process.Start(strPresenceGw);
                        logMsg(BTBCOLLogLevel.BTBCOL_DEBUG_MORE, "Process found running presencegw.exe ");

                    }
                    else
                    {
                        // start process from dllpath/presencegw.exe
                        strPresenceGw = strDllDir + @"presencegw.exe";
                        // If neither path exists, nothing is started and nothing is logged at
                        // error level.
                        if (File.Exists(strPresenceGw))
                        {
                            logMsg(BTBCOLLogLevel.BTBCOL_DEBUG_MORE, "Process found not running and starting presencegw.exe ");
                            Process.Start(strPresenceGw);
                        }
                    }
                }
                catch (System.Exception ex)
                {
                    logMsg(BTBCOLLogLevel.BTBCOL_ERROR, "Exception while starting the process '" + strPresenceGw + " '" +  ex.ToString());
                }
            }
            logMsg(BTBCOLLogLevel.BTBCOL_DEBUG_MORE, " Done with starting presencegw.exe and presencegwmon.exe");
        }
        /// <summary>
        /// Elapsed of System.Timers.Timer runs on a thread-pool thread, so ticks can overlap.
        /// searchMainWindowAndHook therefore serializes them with a lock.
        /// </summary>
        private void m_startupTimer_Elapsed(object source, System.Timers.ElapsedEventArgs e)
        {
            searchMainWindowAndHook();
        }


        /// <summary>
        /// Search OUTLOOK Main window , to set up the window message handler
        /// </summary>
        private void searchMainWindowAndHook()
        {
            // Locking on the add-in instance keeps two overlapping ticks from assigning the handle
            // twice.
            lock (this)
            {
                Process currentProcess = System.Diagnostics.Process.GetCurrentProcess();
                // The window is already hooked and still exists, so there is nothing to do. Once
                // the window is destroyed, IsWindow turns false and the next tick hooks the new
                // main window.
                if (IsWindow(m_OutlookMainHwnd) && IntPtr.Zero != m_OutlookMainHwnd)
                    return;
                logMsg(BTBCOLLogLevel.BTBCOL_DEBUG, " Window Not found " + m_OutlookMainHwnd + " Trying new window ");
                String typeWindow = currentProcess.MainWindowTitle;
                // MainWindowHandle is Zero while Outlook has no main window yet, and the early
                // return leaves the retry to the next timer tick.
                m_OutlookMainHwnd = currentProcess.MainWindowHandle;
                if (m_OutlookMainHwnd == IntPtr.Zero)
                    return;
                // AssignHandle subclasses Outlook's window, so MessageHandler.WndProc sees its
                // messages, including WM_COPYDATA.
                messageHandler.AssignHandle(m_OutlookMainHwnd);
                logMsg(BTBCOLLogLevel.BTBCOL_DEBUG, "searchMainWindowAndHook Found " + typeWindow + "  | Handle " + m_OutlookMainHwnd);
                //set outlook main window handle  in registry
                String strOlWndRegPath = m_addinRegRoot + "\\Outlook Add-in for " + m_CommuniatorProductName + "\\OutlookAddin\\olwnd";
                // Publishes the handle as a DWORD under the olwnd subkey, where it can be read by
                // whoever sends WM_COPYDATA to this window.
                Registry.SetValue(strOlWndRegPath, "wnd", (Int32)m_OutlookMainHwnd);

                // After a successful hook the timer slows to 10 seconds, so later ticks only
                // recheck that the window is still valid.
                m_startupTimer.Interval = 10000;
            }
        }


        //Log user selection events in Outlook
        private void CurrentExplorer_SelectionEvent()
        {
            // Only traces the event and changes no state.
            logMsg(BTBCOLLogLevel.BTBCOL_DEBUG_MORE, "CurrentExplorer_SelectionEvent");
        }


        /// <summary>
        /// Builds a text from the current folder name and two resource strings and only writes it
        /// to the log. An exception replaces the whole text with the exception message.
        /// </summary>
        private void CurrentExplorer_Event()
        {
            Outlook.MAPIFolder CurrentFolder = Application.ActiveExplorer().CurrentFolder;

            string messageBoxText = AlriLin.Properties.Resources.expMsgCurrentExpEvent + " " + CurrentFolder.Name + ".\n";

            string messageBoxText1 = AlriLin.Properties.Resources.itemMsgCurrentExpEvent;

            try
            {
                if (Application.ActiveExplorer().Selection.Count > 0)
                {
                    Object selObject = Application.ActiveExplorer().Panes;
                }
                messageBoxText += messageBoxText1;
            }
            catch (System.Exception eException)
            {
                messageBoxText = eException.Message;
            }

            logMsg(BTBCOLLogLevel.BTBCOL_DEBUG_MORE, "CurrentExplorer_Event " + messageBoxText);

        }



        /// <summary>
        /// Condition to decide if menu should appear 
        /// </summary>
        private Boolean canDisplayContextMenu(Outlook.MAPIFolder CurrentFolder)
        {
            // Returns false when the current folder is one of six default folders: Deleted Items,
            // Drafts, Journal, Outbox, Sent Items or Junk. Comparison is by EntryID, so renamed
            // folders still match. Any exception, for example from GetDefaultFolder, also returns
            // false and so hides the menu.
            try
            {
                if (CurrentFolder.EntryID == Globals.ThisAddIn.Application.ActiveExplorer().Session.GetDefaultFolder(Outlook.OlDefaultFolders.olFolderDeletedItems).EntryID ||
                CurrentFolder.EntryID == Globals.ThisAddIn.Application.ActiveExplorer().Session.GetDefaultFolder(Outlook.OlDefaultFolders.olFolderDrafts).EntryID ||
                CurrentFolder.EntryID == Globals.ThisAddIn.Application.ActiveExplorer().Session.GetDefaultFolder(Outlook.OlDefaultFolders.olFolderJournal).EntryID ||
                CurrentFolder.EntryID == Globals.ThisAddIn.Application.ActiveExplorer().Session.GetDefaultFolder(Outlook.OlDefaultFolders.olFolderOutbox).EntryID ||
                CurrentFolder.EntryID == Globals.ThisAddIn.Application.ActiveExplorer().Session.GetDefaultFolder(Outlook.OlDefaultFolders.olFolderSentMail).EntryID ||
                CurrentFolder.EntryID == Globals.ThisAddIn.Application.ActiveExplorer().Session.GetDefaultFolder(Outlook.OlDefaultFolders.olFolderJunk).EntryID)
                    return false;
                else
                    return true;
            }
            catch (System.Exception es)
            {
                logMsg(BTBCOLLogLevel.BTBCOL_ERROR, "in canDisplayContextMenu " + es.ToString());
                return false;
            }

        }


        /// <summary>
        /// Returns the live list, not a copy. CollectSelection sometimes replaces the field with a
        /// new list, so a reference kept from an earlier call may stop reflecting the selection.
        /// </summary>
        public List<String> GetCurretnSelectedPhoneNumberList()
        {
            return m_curretnSelectedPhoneNumberList;
        }

        private void InternalStartup()
        {

            // The log file is opened first so that every later startup step can log.
            InitLogFile();

            // BaseDirectory ends with a separator, which is why the DLL names below are appended
            // directly.
            string strDllDir = AppDomain.CurrentDomain.BaseDirectory;

            //
            // To make sure that all native dlls are loaded first, to make sure communicator api not lood uc_wrapper.dll
            //call LoadLibraryEx with DLL full path
            logMsg(BTBCOLLogLevel.BTBCOL_DEBUG_MORE, " Load unmanaged dlls in order  starting ");
            // Each library is loaded by full path from the add-in folder, in this fixed order.
            // Libraries listed earlier are therefore already in the process when later ones need
            // them.
            String[] astrUnmanagedDlls = new String[] { "msvcp100.dll", "msvcr100.dll", "ssleay32.dll", "libeay32.dll", "QtCore4.dll", "QtGui4.dll", "QtNetwork4.dll", "CommunicatorApi.dll", "uc_wrapper.dll" };

            List<IntPtr> aloadedObject = new List<System.IntPtr>();
            for (int i = 0; i < astrUnmanagedDlls.Length; i++)
            {
                // Each handle is kept so it can be released below.
                aloadedObject.Add(LoadLibrary(strDllDir + astrUnmanagedDlls[i]));
            }
            logMsg(BTBCOLLogLevel.BTBCOL_DEBUG_MORE, " Loading unmanaged dlls Done ");

            //Free all loaded libraries
            while (aloadedObject.Count > 0)
            {
                FreeLibrary(aloadedObject[aloadedObject.Count - 1]);
                aloadedObject.RemoveAt(aloadedObject.Count - 1);
            }
            logMsg(BTBCOLLogLevel.BTBCOL_DEBUG_MORE, " Freeing loaded dlls");


            // Registered here because FinishInitialization calls InternalStartup before OnStartup,
            // and the handler must exist before Startup is raised.
            this.Startup += new System.EventHandler(ThisAddIn_Startup);

            this.Shutdown += new System.EventHandler(ThisAddIn_Shutdown);

            logMsg(BTBCOLLogLevel.BTBCOL_DEBUG_MORE, " Done with all intialization ");

        }




        private string GetEmailAddressFromMailItem(Outlook.MailItem mi)
        {
            ThisAddIn.logMsg(BTBCOLLogLevel.BTBCOL_DEBUG_MORE, "FN GetEmailAddressFromMailItem :" + mi.SenderName);
            string senderEmail = "";

            try
            {
                // ToLower lets both "EX" and "ex" take the Exchange path.
                if (mi.SenderEmailType.ToLower() == "ex")
                {
                    ThisAddIn.logMsg(BTBCOLLogLevel.BTBCOL_DEBUG_MORE, "FN GetEmailAddressFromMailItem  trying to get email address from exchange server for : " + mi.SenderEmailAddress);
                    Outlook.Recipient recipient = Globals.ThisAddIn.Application.GetNamespace("MAPI").CreateRecipient(mi.SenderEmailAddress);

                    Outlook.ExchangeUser exchUser = recipient.AddressEntry.GetExchangeUser();
                    senderEmail = exchUser.PrimarySmtpAddress;
                }
                else
                {
                    ThisAddIn.logMsg(BTBCOLLogLevel.BTBCOL_DEBUG_MORE, "FN GetEmailAddressFromMailItem smtp address : " + mi.SenderEmailAddress);
                    senderEmail = mi.SenderEmailAddress.Replace("'", "");
                }
                ThisAddIn.logMsg(BTBCOLLogLevel.BTBCOL_DEBUG_MORE, "FN GetEmailAddressFromMailItem  returning:" + senderEmail);
            }
            catch (System.Exception esp)
            {
                ThisAddIn.logMsg(BTBCOLLogLevel.BTBCOL_ERROR, "Exception GetEmailAddressFromMailItem  returning: " + esp.ToString());
            }
            return senderEmail;
        }

        /// <summary>
        /// Get list of telephone numbers of a contact 
        /// </summary>
        private List<string> getTelephoneNumbersFromContact(Outlook.ContactItem contactItem)
        {
            // Collects up to ten numbers in a fixed order, each as "<label>: <number>". Callers
            // take the first entry and cut it after the first ':', so this order decides which
            // number gets dialed. Example: "Business: 0123456789" gives " 0123456789", with the
            // leading space kept. A null contact throws inside the try and yields an empty list.
            List<string> phoneNumList = new List<string>();
            try
            {

                if (contactItem.PrimaryTelephoneNumber != null)
                {

                    ThisAddIn.logMsg(BTBCOLLogLevel.BTBCOL_DEBUG_MORE, "Adding PrimaryTelephoneNumber : " + contactItem.PrimaryTelephoneNumber);
                    // Numbers of five characters or fewer are skipped. The same length rule
                    // applies to every field below.
                    if (contactItem.PrimaryTelephoneNumber.Length > 5)
                        phoneNumList.Add(AlriLin.Properties.Resources.menuPrimary + ": " + contactItem.PrimaryTelephoneNumber);
                }
                if (contactItem.BusinessTelephoneNumber != null)
                {
                    ThisAddIn.logMsg(BTBCOLLogLevel.BTBCOL_DEBUG_MORE, "Adding BusinessTelephoneNumber : " + contactItem.BusinessTelephoneNumber);
                    if (contactItem.BusinessTelephoneNumber.Length > 5)
                        phoneNumList.Add(AlriLin.Properties.Resources.menuBuiness + ": " + contactItem.BusinessTelephoneNumber);
                }
                // contact has second bussiness phone number 
                if (contactItem.Business2TelephoneNumber != null)
                {
                    ThisAddIn.logMsg(BTBCOLLogLevel.BTBCOL_DEBUG_MORE, "Adding Business2TelephoneNumber : " + contactItem.Business2TelephoneNumber);
                    if (contactItem.Business2TelephoneNumber.Length > 5)
                        phoneNumList.Add(AlriLin.Properties.Resources.menuBusiness2 + ": " + contactItem.Business2TelephoneNumber);
                }
                if (contactItem.CompanyMainTelephoneNumber != null)
                {

                    ThisAddIn.logMsg(BTBCOLLogLevel.BTBCOL_DEBUG_MORE, "Adding CompanyMainTelephoneNumber: " + contactItem.CompanyMainTelephoneNumber);
                    if (contactItem.CompanyMainTelephoneNumber.Length > 5)
                        phoneNumList.Add(AlriLin.Properties.Resources.menuCompany + ": " + contactItem.CompanyMainTelephoneNumber);
                }
                if (contactItem.OtherTelephoneNumber != null)
                {
                    ThisAddIn.logMsg(BTBCOLLogLevel.BTBCOL_DEBUG_MORE, "Adding  OtherTelephoneNumber: " + contactItem.OtherTelephoneNumber);
                    if (contactItem.OtherTelephoneNumber.Length > 5)
                        phoneNumList.Add(AlriLin.Properties.Resources.menuOther + ": " + contactItem.OtherTelephoneNumber);
                }
                if (contactItem.MobileTelephoneNumber != null)
                {
                    ThisAddIn.logMsg(BTBCOLLogLevel.BTBCOL_DEBUG_MORE, "Adding MobileTelephoneNumber : " + contactItem.MobileTelephoneNumber);
                    if (contactItem.MobileTelephoneNumber.Length > 5)
                        phoneNumList.Add(AlriLin.Properties.Resources.menuMobile + ": " + contactItem.MobileTelephoneNumber);
                }

                if (contactItem.HomeTelephoneNumber != null)
                {
                    ThisAddIn.logMsg(BTBCOLLogLevel.BTBCOL_DEBUG_MORE, "Adding HomeTelephoneNumber: " + contactItem.HomeTelephoneNumber);
                    if (contactItem.HomeTelephoneNumber.Length > 5)
                        phoneNumList.Add(AlriLin.Properties.Resources.menuHome + ": " + contactItem.HomeTelephoneNumber);
                }
                // contact has second home phone number 
                if (contactItem.Home2TelephoneNumber != null)
                {
                    ThisAddIn.logMsg(BTBCOLLogLevel.BTBCOL_DEBUG_MORE, "Adding Home2TelephoneNumber : " + contactItem.Home2TelephoneNumber);
                    if (contactItem.Home2TelephoneNumber.Length > 5)
                        phoneNumList.Add(AlriLin.Properties.Resources.menuHome2 + ": " + contactItem.Home2TelephoneNumber);
                }

                if (contactItem.AssistantTelephoneNumber != null)
                {
                    ThisAddIn.logMsg(BTBCOLLogLevel.BTBCOL_DEBUG_MORE, "Adding AssistantTelephoneNumber : " + contactItem.AssistantTelephoneNumber);

                    if (contactItem.AssistantTelephoneNumber.Length > 5)
                        phoneNumList.Add(AlriLin.Properties.Resources.menuAssistant + ": " + contactItem.AssistantTelephoneNumber);
                }

                if (contactItem.CallbackTelephoneNumber != null)
                {
                    ThisAddIn.logMsg(BTBCOLLogLevel.BTBCOL_DEBUG_MORE, "Adding CallbackTelephoneNumber: " + contactItem.CallbackTelephoneNumber);
                    if (contactItem.CallbackTelephoneNumber.Length > 5)
                        phoneNumList.Add(AlriLin.Properties.Resources.menuCallback + ": " + contactItem.CallbackTelephoneNumber);
                }
                if (contactItem.CarTelephoneNumber != null)
                {
                    ThisAddIn.logMsg(BTBCOLLogLevel.BTBCOL_DEBUG_MORE, "Adding CarTelephoneNumber : " + contactItem.CarTelephoneNumber);
                    if (contactItem.CarTelephoneNumber.Length > 5)
                        phoneNumList.Add(AlriLin.Properties.Resources.menuCar + ": " + contactItem.CarTelephoneNumber);
                }

                ThisAddIn.logMsg(BTBCOLLogLevel.BTBCOL_DEBUG_MORE, "getTelephoneNumbersFromContact Phone number list count:  " + phoneNumList.Count);
            }
            catch (System.Exception esp)
            {
                // The list keeps the entries added before the exception, so a partial list can be
                // returned.
                ThisAddIn.logMsg(BTBCOLLogLevel.BTBCOL_ERROR, "Exception in getTelephoneNumbersFromContact " + esp.ToString());
            }
            return phoneNumList;
        }


        //Get email address of a contact item
        private string GetEmailFromContactItem(Outlook.ContactItem contactItem)
        {
            // A non-empty IM address wins over any email and is returned as it stands, even when
            // it contains no '@'.
            if (!String.IsNullOrEmpty(contactItem.IMAddress))
                return contactItem.IMAddress;

            // With no address type set, "" is returned even if Email1Address holds text.
            if (contactItem.Email1AddressType == null)
                return "";

            // For an Exchange entry, the binary entry ID is read through the named MAPI property,
            // turned into a string and resolved to the user's primary SMTP address. If the
            // recipient is null or does not resolve, the code falls through to Email1Address.
            // Exceptions here are not caught and reach CollectSelection's catch, which returns -1.
            if (contactItem.Email1AddressType.ToUpper() == "EX")
            {
                // Exchange - active directory user.
                // Set to exchange access pattern 
                string tagSchemaName = "http://schemas.microsoft.com/mapi/id/{00062004-0000-0000-C000-000000000046}/80850102";

                Outlook.PropertyAccessor oPropertyAccessor = contactItem.PropertyAccessor;

                object resultVal = oPropertyAccessor.GetProperty(tagSchemaName);

                // BinaryToString converts the byte array into the string form that
                // GetRecipientFromID accepts.
                string strEntryID = oPropertyAccessor.BinaryToString(resultVal);

                Outlook.Recipient oRecipient = contactItem.Application.Session.GetRecipientFromID(strEntryID);

                if (oRecipient != null)
                {
                    if (oRecipient.Resolve())
                    {
                        Outlook.ExchangeUser oExchangeUser = oRecipient.AddressEntry.GetExchangeUser();

                        return oExchangeUser.PrimarySmtpAddress;
                    }
                }
            }


            if (contactItem.Email1Address == null)
                return "";

            return contactItem.Email1Address;
        }


        /// <summary>
        /// Runs only while m_itemCtxMenu exists, so no selection is tracked for versions 12 and 14.
        /// The ribbon is invalidated before CollectSelection recomputes the flags it displays, and
        /// errors from the explorer calls are logged instead of reaching Outlook.
        /// </summary>
        private void oCurrentExplorer_SelectionChange()
        {

            if (m_itemCtxMenu != null)
            {
                m_itemCtxMenu.invalidateThisRibbon();

                try
                {
                    CollectSelection(Application.ActiveExplorer().Selection);
                }
                catch (System.Exception esp)
                {
                    ThisAddIn.logMsg(BTBCOLLogLevel.BTBCOL_ERROR, "Error:oCurrentExplorer_SelectionChange at: " + esp.Message);
                }
            }
        }


        // reset selected objects and all communication capabilities
        private void clearSelection()
        {
            // Both tables must already exist, because Rows.Clear is called on them without a null
            // check.
            dtCurrentSelectedObjects.Rows.Clear();
            dtCurrentSelectedMELMEFENContacts.Rows.Clear();

            m_curretnSelectedPhoneNumberList.Clear();

            // All six flags go to false, so no communication action is offered. bVisible is left
            // as it is.
            bChatEnabled = false;
            bCallFromComputerEnabled = false;
            bCallFromPhoneEnabled = false;
            bVideoCallEnabled = false;
            bShareEnabled = false;
            bcanContactTOIM = false;
        }


        // updatin geach time selection changes. to get available comunication capbailities.
        /// <summary>
        /// Collect details of selected objects, used to get phone number list ,  to access communicator sdk/api
        /// returns number of selected communicator contacts, 0 when there is nothing to act on, -1 on error
        /// </summary>
        public int CollectSelection(Outlook.Selection oSelection)
        {
            // These explorer and folder lookups run before the try, so their exceptions propagate
            // to the caller, which in oCurrentExplorer_SelectionChange logs them.
            Outlook.MAPIFolder CurrentFolder = Application.ActiveExplorer().CurrentFolder;
            Outlook.MAPIFolder ContactsFolder = Application.ActiveExplorer().Session.GetDefaultFolder(Outlook.OlDefaultFolders.olFolderContacts);
            Outlook.MAPIFolder InboxFolder = Application.ActiveExplorer().Session.GetDefaultFolder(Outlook.OlDefaultFolders.olFolderInbox);
            //Deciding to show contextmenu or not 
            if (oSelection.Count < 1)
            {
                // An empty selection resets all collected state and returns 0.
                clearSelection();
                return 0;
            }
            else
            {
                // Only the first selected item decides visibility, because the loop breaks in both
                // branches. For example, [Mail, Appointment] gives visible, and [Appointment,
                // Mail] gives hidden.
                foreach (var selObject in oSelection)
                {
                    if (selObject is Outlook.MailItem || selObject is Outlook.ContactItem)
                    {
                        bVisible = true;
                        break;
                    }
                    else
                    {
                        bVisible = false;
                        break;
                    }
                }
            }

            ThisAddIn.logMsg(BTBCOLLogLevel.BTBCOL_DEBUG_MORE, "FN:  CollectSelection bVisible menu visible " + bVisible);

            // Visible items in an excluded folder such as Sent Items or Drafts still hide the
            // menu.
            if (bVisible)
                bVisible = canDisplayContextMenu(CurrentFolder);

            ThisAddIn.logMsg(BTBCOLLogLevel.BTBCOL_DEBUG_MORE, "FN:  CollectSelection canDisplayContextMenu after bVisible menu visible " + bVisible);

            if (bVisible)
            {
                if (CurrentFolder.DefaultMessageClass.ToString() == ContactsFolder.DefaultMessageClass.ToString() ||
                    CurrentFolder.DefaultMessageClass.ToString() == InboxFolder.DefaultMessageClass.ToString())
                {
                    bVisible = true;
                }
            }
            // A hidden menu has nothing to act on, so state is cleared and 0 is returned rather
            // than -1.
            if (!bVisible)
            {
                ThisAddIn.logMsg(BTBCOLLogLevel.BTBCOL_DEBUG_MORE, "FN:  CollectSelection canDisplayContextMenu after bVisible menu visible returning -1 from this function " + bVisible);
                clearSelection();
                return 0;
            }

            Boolean bCommRunning = false;

            try
            {
                // Count was already checked as at least 1 above, so this branch is only reached if
                // the selection changes in between.
                if (oSelection.Count == 0)
                {
                    //Clean-up when no seleciton
                    ThisAddIn.logMsg(BTBCOLLogLevel.BTBCOL_DEBUG_MORE, "FN:  CollectSelection (oSelection.Count == 0) returning ");
                    clearSelection();

                    return 0;
                }


                bCommRunning = false;
                // The communicator counts as usable only if the API object exists, reports that it
                // is running and is connected.
                if (oMELMEFENApi != null)
                    bCommRunning = oMELMEFENApi.communicatorRunningStatus() && oMELMEFENApi.isConnectedWithMessenger();

                // Every flag starts from the running state, and refreshSessionCapablities then
                // removes what the session lacks. When not running, all flags start false and the
                // early return below clears everything.
                bShareEnabled = bVideoCallEnabled = bCallFromPhoneEnabled = bCallFromComputerEnabled = bChatEnabled = bcanContactTOIM = bCommRunning;
                refreshSessionCapablities();

                if (!bCommRunning)
                {
                    ThisAddIn.logMsg(BTBCOLLogLevel.BTBCOL_DEBUG_MORE, " Communicator not running ");
                    clearSelection();
                    return 0;
                }


                String strEmailID = "";
                // Rebuilt from scratch on each call, so the tables reflect only the current
                // selection.
                dtCurrentSelectedObjects.Rows.Clear();
                dtCurrentSelectedMELMEFENContacts.Rows.Clear();

                m_curretnSelectedPhoneNumberList.Clear();
                // Only the first mail or contact item fills the phone number list. Later items do
                // not change it.
                Boolean bFirstObject = true;

                foreach (var selObject in oSelection)
                {
                    // DataRowCollection.Add takes params object[], so the item lands in the first
                    // column. Every selected item gets a row, whatever its type.
                    dtCurrentSelectedObjects.Rows.Add(selObject);

                    //if item is mail 
                    if (selObject is Outlook.MailItem)
                    {
                        Outlook.MailItem currMsg = selObject as Outlook.MailItem;

                        // For mail, the sender's SMTP address is the key used to query
                        // capabilities.
                        strEmailID = GetEmailAddressFromMailItem(currMsg);
                        ThisAddIn.logMsg(BTBCOLLogLevel.BTBCOL_DEBUG_MORE, "  Email ID returned :" + strEmailID);
                        if (bFirstObject)
                        {
                            bFirstObject = false;
                            //To find contact name 
                            Outlook.ContactItem tmpContact = searchContactFromEmailID(strEmailID);

                            if (tmpContact != null)
                            {
                                m_curretnSelectedPhoneNumberList = getTelephoneNumbersFromContact(tmpContact);
                                ThisAddIn.logMsg(BTBCOLLogLevel.BTBCOL_DEBUG_MORE, " m_curretnSelectedPhoneNumberList Count " + m_curretnSelectedPhoneNumberList.Count);
                            }
                            else
                                ThisAddIn.logMsg(BTBCOLLogLevel.BTBCOL_DEBUG_MORE, " contact NOT FOUND  tmpContact != null " + strEmailID);

                        }

                    }
                    // if item is not mail then it should be Contact , put only phen numbers
                    else if (selObject is Outlook.ContactItem)
                    {
                        // For contacts, the address comes from the IM address or Email1, as
                        // GetEmailFromContactItem chooses.
                        Outlook.ContactItem currCitem = selObject as Outlook.ContactItem;
                        // get email ID of the selected contact 
                        strEmailID = GetEmailFromContactItem(currCitem);

                        if (bFirstObject)
                        {
                            bFirstObject = false;

                            m_curretnSelectedPhoneNumberList = getTelephoneNumbersFromContact(currCitem);
                        }


                        // A contact without any address falls back to its first phone number. For
                        // example, "Mobile: 0123456789" becomes " 0123456789". The Trim check
                        // below still accepts it, and the '@' test then sends it down the phone
                        // path.
                        if (strEmailID.Trim().Length == 0)
                        {
                            List<String> phNumberList = getTelephoneNumbersFromContact(currCitem);
                            if (phNumberList.Count > 0)
                                strEmailID = phNumberList[0].Substring(phNumberList[0].IndexOf(':') + 1);
                        }

                    }




                    //store recpipient 
                    if (strEmailID.Trim().Length > 0)
                    {



                        //decide that email filled for this recipient 
                        if (strEmailID.IndexOf('@') < 0)// not a valid mail address 
                        {
                            // An address without '@' is stored once as a phone number or IM
                            // identifier. Chat, share and contact-to-IM are turned off for the
                            // whole selection, and continue skips the capability query.
                            if (dtCurrentSelectedMELMEFENContacts.Rows.Find(strEmailID) == null)
                                dtCurrentSelectedMELMEFENContacts.Rows.Add(strEmailID);

                            bChatEnabled = bShareEnabled = bcanContactTOIM = false;

                            continue;
                        }

                        // A positive code means the communicator can reach this address. Zero or
                        // below sends the item to the phone number fallback.
                        int iCode = oMELMEFENApi.GetCommunicationCapabilities(strEmailID);
                        ThisAddIn.logMsg(BTBCOLLogLevel.BTBCOL_DEBUG_MORE, " GetCommunicationCapabilities  email " + strEmailID + "  iCode " + iCode);
                        if (iCode > 0)
                        {
                            String strCaps;

                            // Capabilities are applied only the first time an address is added, so
                            // a duplicate selection does not evaluate it twice.
                            if (dtCurrentSelectedMELMEFENContacts.Rows.Find(strEmailID) == null)
                            {
                                dtCurrentSelectedMELMEFENContacts.Rows.Add(strEmailID);

                                strCaps = oMELMEFENApi.DecodeCommunicationCapabilitiesCode(iCode);

                                ThisAddIn.logMsg(BTBCOLLogLevel.BTBCOL_DEBUG_MORE, " DecodeCommunicationCapabilitiesCode " + strCaps);

                                // Same token checks as refreshSessionCapablities, so each contact
                                // can only narrow the flags left by the session and by earlier
                                // contacts.
                                if (strCaps.IndexOf("[chat]") == -1)
                                    bChatEnabled = false;

                                if (strCaps.IndexOf("[voice_call]") == -1)
                                {
                                    bCallFromComputerEnabled = false;
                                    bcanContactTOIM = false;
                                }

                                if (strCaps.IndexOf("[voice_call]") == -1)
                                {
                                    bCallFromPhoneEnabled = false;
                                }

                                if (strCaps.IndexOf("[video_call]") == -1)
                                {
                                    bVideoCallEnabled = false;
                                }

                                if (strCaps.IndexOf("[share]") == -1)
                                    bShareEnabled = false;
                            }

                        }
                        else // not reachable by communicator
                        {
                            // An unreachable address falls back to a phone number, taken from the
                            // selected contact itself or from the contact found by email. If no
                            // contact is found, nothing is stored for this item and only
                            // canContactTOIM is cleared.
                            Outlook.ContactItem tmpContact = null;

                            if (selObject is Outlook.ContactItem)
                                tmpContact = selObject as Outlook.ContactItem;
                            else
                                tmpContact = searchContactFromEmailID(strEmailID);
                            bcanContactTOIM = false;

                            if (tmpContact != null)
                            {
                                strEmailID = "";
                                List<String> phNumberList = getTelephoneNumbersFromContact(tmpContact);
                                // The first phone number replaces the email as the stored address.
                                // With no numbers, all three call flags are cleared as well.
                                if (phNumberList.Count > 0)
                                    strEmailID = phNumberList[0].Substring(phNumberList[0].IndexOf(':') + 1);
                                else
                                {
                                    bVideoCallEnabled = bCallFromPhoneEnabled = bCallFromComputerEnabled = false;
                                }

                                if (dtCurrentSelectedMELMEFENContacts.Rows.Find(strEmailID) == null)
                                    dtCurrentSelectedMELMEFENContacts.Rows.Add(strEmailID);

                                // A phone number supports neither chat nor share, so both are
                                // turned off.
                                bChatEnabled = bShareEnabled = false;

                            }
                        }


                    }

                }

                // Nothing actionable was collected, so every flag is cleared and the phone list
                // emptied, and the count of 0 is returned below.
                if (dtCurrentSelectedMELMEFENContacts.Rows.Count == 0)
                {
                    bChatEnabled = bCallFromComputerEnabled = bCallFromPhoneEnabled = bVideoCallEnabled = bShareEnabled = bcanContactTOIM = false;
                    m_curretnSelectedPhoneNumberList.Clear();
                }

                ThisAddIn.logMsg(BTBCOLLogLevel.BTBCOL_DEBUG_MORE, "FN:  CollectSelection  (dtCurrentSelectedMELMEFENContacts.Rows.Count != 0)  returning " + dtCurrentSelectedMELMEFENContacts.Rows.Count);


                // Returns how many distinct addresses were stored. The caller in
                // oCurrentExplorer_SelectionChange ignores this value.
                return dtCurrentSelectedMELMEFENContacts.Rows.Count;

            }
            catch (System.Exception es)
            {
                // On error, the tables and the phone list are emptied and -1 is returned. The
                // flags keep whatever values they had reached.
                dtCurrentSelectedMELMEFENContacts.Rows.Clear();
                dtCurrentSelectedObjects.Rows.Clear();
                m_curretnSelectedPhoneNumberList.Clear();
                ThisAddIn.logMsg(BTBCOLLogLevel.BTBCOL_ERROR, "Error:CollectSelection exception returning. " + es.Message);
                return -1;
            }

        }



        /// <summary>
        /// Used by MessageHandler for WM_COPYDATA requests. It finds the contact by email and
        /// places a VoIP call to its first number. If no contact is found, the null contact gives
        /// an empty number list, and no call is made.
        /// </summary>
        private void callContactNumberFromMailId(string emailId)
        {
            // to find out the contact 
            Outlook.ContactItem tmpContact = searchContactFromEmailID(emailId);
            List<String> phNumberList = getTelephoneNumbersFromContact(tmpContact);

            if (phNumberList.Count > 0)
            {
                // Cuts after the first ':' of "<label>: <number>", so the number keeps its leading
                // space.
                String phoneNumber = phNumberList[0].Substring(phNumberList[0].IndexOf(':') + 1);
                oMELMEFENApi.CommVoIPCall(phoneNumber);
            }
        }



        /// <summary>
        /// Scans the default Contacts folder item by item and returns the first contact whose
        /// Email1Address matches, ignoring case. Email2, Email3 and IM addresses are not compared.
        /// Items that are not ContactItem, such as distribution lists, are skipped by the as cast.
        /// Errors are logged and give null, the same as no match.
        /// </summary>
        private Outlook.ContactItem searchContactFromEmailID(string emailId)
        {
            ThisAddIn.logMsg(BTBCOLLogLevel.BTBCOL_DEBUG_MORE, "FN searchContactFromEmailID " + emailId);
            try
            {
                Outlook.MAPIFolder oContactsFolder = Globals.ThisAddIn.Application.ActiveExplorer().Session.GetDefaultFolder(Outlook.OlDefaultFolders.olFolderContacts);

                foreach (Object oFolderItem in oContactsFolder.Items)
                {
                    Outlook.ContactItem oContactItem = oFolderItem as Outlook.ContactItem;
                    if (oContactItem != null && !String.IsNullOrEmpty(oContactItem.Email1Address))
                    {
                        if (oContactItem.Email1Address.Equals(emailId, StringComparison.OrdinalIgnoreCase))
                        {
                            ThisAddIn.logMsg(BTBCOLLogLevel.BTBCOL_DEBUG_MORE, "FN searchContactFromEmailID : Found Contact with email id " + emailId);

                            return oContactItem;
                        }
                    }
                }
            }
            catch (System.Exception esp)
            {
                ThisAddIn.logMsg(BTBCOLLogLevel.BTBCOL_ERROR, "Exception in searchContactFromEmailID :" + esp.ToString());
            }
            ThisAddIn.logMsg(BTBCOLLogLevel.BTBCOL_DEBUG_MORE, "FN searchContactFromEmailID Not found with email id " + emailId);
            return null;
        }


        public string getSelectedItems(System.Data.DataTable dtTmp, out bool isPhone)
        {
            string strAddres = "";
            isPhone = true;

            if (dtTmp.Rows.Count == 1)
            {
                strAddres = (string)dtTmp.Rows[0]["email"];
                if (strAddres.IndexOf('@') > 0)
                {
                    strAddres = melmefenApi.GetID(strAddres).ToString();
                    isPhone = false;

                }
            }
            else
            {

                foreach (System.Data.DataRow dr in dtTmp.Rows)
                {
                    string strTmp = (string)dr["email"];

                    if (strTmp.IndexOf('@') > 0)
                    {
                        isPhone = false;

                        if (strAddres.Length > 0)
                            strAddres = strAddres + "," + melmefenApi.GetID(strTmp).ToString();
                        else
                            strAddres = melmefenApi.GetID(strTmp).ToString();
                    }
                    else
                    {
                        strAddres = strAddres + (strAddres.Length > 0 ? "," : "") + strTmp;
                    }

                }
            }

            return strAddres;
        }



        /// <summary>
        /// Reads the call type from the text before the first '#' of the button tag: CALL,
        /// CALLFROMPHONE or VIDEOCALL. A tag containing "#IM" acts on the collected selection.
        /// Otherwise the number after the first ':' is dialed. Example: "CALL#Mobile: 0123456789"
        /// makes a VoIP call to " 0123456789". Any other type calls nothing.
        /// </summary>
        private void CallMenuClickHandler(Microsoft.Office.Core.CommandBarButton Ctrl, ref Boolean CancelDefault)
        {

            logMsg(BTBCOLLogLevel.BTBCOL_DEBUG_MORE, "Call menu Click hander:");
            string strTagContent = Ctrl.Tag;
            string typeOfCall = strTagContent.Substring(0, strTagContent.IndexOf('#'));
            logMsg(BTBCOLLogLevel.BTBCOL_DEBUG_MORE, "CallMenuClickHandler typeOfCall" + typeOfCall + "  tagText " + strTagContent);

            if (strTagContent != String.Empty)
            {
                if (strTagContent.Contains("#IM"))
                {
                    Boolean isPhone = false;
                    String strAddres = getSelectedItems(dtCurrentSelectedMELMEFENContacts, out isPhone);
                    logMsg(BTBCOLLogLevel.BTBCOL_DEBUG_MORE, "CallMenuClickHandler address " + strAddres);

                    // isPhone picks the number-based API methods. Otherwise the _ID variants
                    // receive the comma-joined GetID results.
                    if (isPhone)
                    {
                        if (typeOfCall == "CALL")
                            oMELMEFENApi.CommVoIPCall(strAddres);
                        else if (typeOfCall == "CALLFROMPHONE")
                            oMELMEFENApi.CommXsiCall(strAddres);
                        else if (typeOfCall == "VIDEOCALL")
                            oMELMEFENApi.CommVideoCall(strAddres);
                    }
                    else
                    {
                        if (typeOfCall == "CALL")
                            oMELMEFENApi.CommVoIPCall_ID(strAddres);
                        else if (typeOfCall == "CALLFROMPHONE")
                            oMELMEFENApi.CommXsiCall_ID(strAddres);
                        else if (typeOfCall == "VIDEOCALL")
                            oMELMEFENApi.CommVideoCall_ID(strAddres);
                    }

                }
                else
                {
                    // Text after the first ':' is used as the number. With no ':', IndexOf returns
                    // -1 and the whole tag is used.
                    string strPhoneNumber = strTagContent.Substring(strTagContent.IndexOf(':') + 1);

                    ThisAddIn.logMsg(BTBCOLLogLevel.BTBCOL_DEBUG_MORE, "Phone num  = " + strPhoneNumber + " Type : " + typeOfCall + "   TAG TEXT   " + strTagContent);

                    if (typeOfCall == "CALL")
                        oMELMEFENApi.CommVoIPCall(strPhoneNumber);
                    else if (typeOfCall == "CALLFROMPHONE")
                        oMELMEFENApi.CommXsiCall(strPhoneNumber);
                    else if (typeOfCall == "VIDEOCALL")
                        oMELMEFENApi.CommVideoCall(strPhoneNumber);
                }
            }
        }

        /// <summary>
        /// A tag of exactly "IM" calls the selection's addresses from the phone. Any other
        /// non-empty tag is cut after its first ':' and that text is called as a number.
        /// </summary>
        private void cbCallFromPhone_Click(Microsoft.Office.Core.CommandBarButton Ctrl, ref Boolean CancelDefault)
        {
            logMsg(BTBCOLLogLevel.BTBCOL_DEBUG_MORE, "cbCallFromPhone_Click:");

            String strTagContent = Ctrl.Tag;

            if (strTagContent != String.Empty)
            {
                if (strTagContent == "IM")
                {
                    Boolean isPhone = false;
                    String strAddres = getSelectedItems(dtCurrentSelectedMELMEFENContacts, out isPhone);

                    if (isPhone)
                        oMELMEFENApi.CommXsiCall(strAddres);
                    else
                        oMELMEFENApi.CommXsiCall_ID(strAddres);

                }
                else
                {
                    strTagContent = strTagContent.Substring(strTagContent.IndexOf(':') + 1);
                    oMELMEFENApi.CommXsiCall(strTagContent);
                }
            }
        }


        /// <summary>
        /// Same tag rules as cbCallFromPhone_Click, but places a video call instead.
        /// </summary>
        private void cbVideoCall_Click(Microsoft.Office.Core.CommandBarButton Ctrl, ref Boolean CancelDefault)
        {
            logMsg(BTBCOLLogLevel.BTBCOL_DEBUG_MORE, "cbVideoCall_Click:");

            String strTagContent = Ctrl.Tag;

            if (strTagContent != String.Empty)
            {
                if (strTagContent == "IM")
                {
                    Boolean isPhone = false;
                    String strAddres = getSelectedItems(dtCurrentSelectedMELMEFENContacts, out isPhone);

                    if (isPhone)
                        oMELMEFENApi.CommVideoCall(strAddres);
                    else
                        oMELMEFENApi.CommVideoCall_ID(strAddres);
                }
                else
                {
                    strTagContent = strTagContent.Substring(strTagContent.IndexOf(':') + 1);
                    oMELMEFENApi.CommVideoCall(strTagContent);
                }
            }
        }


        /// <summary>
        /// Chat always uses the collected selection. isPhone is ignored, so the comma list is
        /// passed to CommIM as it stands.
        /// </summary>
        private void cbChat_Click(Microsoft.Office.Core.CommandBarButton Ctrl, ref Boolean CancelDefault)
        {
            Boolean isPhone = false;
            logMsg(BTBCOLLogLevel.BTBCOL_DEBUG_MORE, "cbChat_Click:");
            String strAddres = getSelectedItems(dtCurrentSelectedMELMEFENContacts, out isPhone);
            oMELMEFENApi.CommIM(strAddres);
        }


        /// <summary>
        /// Same tag rules as cbCallFromPhone_Click, but places a VoIP call from the computer.
        /// </summary>
        private void cbCallFromComputer_Click(Microsoft.Office.Core.CommandBarButton Ctrl, ref Boolean CancelDefault)
        {
            logMsg(BTBCOLLogLevel.BTBCOL_DEBUG_MORE, "cbCallFromComputer_Click:");

            String strTagContent = Ctrl.Tag;

            if (strTagContent != String.Empty)
            {
                if (strTagContent == "IM")
                {
                    //decide try call number 
                    Boolean isPhone = false;
                    String strAddres = getSelectedItems(dtCurrentSelectedMELMEFENContacts, out isPhone);

                    if (isPhone)
                        oMELMEFENApi.CommVoIPCall(strAddres);
                    else
                        oMELMEFENApi.CommVoIPCall_ID(strAddres);

                }
                else
                {
                    strTagContent = strTagContent.Substring(strTagContent.IndexOf(':') + 1);
                    oMELMEFENApi.CommVoIPCall(strTagContent);
                }
            }
        }


        internal partial class MessageHandler : NativeWindow
        {
            /// <summary>
            /// Until the add-in is set here, WM_COPYDATA messages pass through without action.
            /// </summary>
            public void setHandler(ThisAddIn tmpObj)
            {
                m_handerClass = tmpObj;
            }
            /// <summary>
            /// Reacts only to WM_COPYDATA. A string containing '@' is treated as an email address
            /// and called. Every message, this one included, then goes on to Outlook's own
            /// handling.
            /// </summary>
            protected override void WndProc(ref System.Windows.Forms.Message m)
            {
                if (m.Msg == WM_COPYDATA)
                {
                    if (m_handerClass != null)
                    {
                        // The struct and its pointer belong to the sender and are valid only
                        // during this message, so the string is copied out here. Its layout
                        // follows the COPYDATASTRUCT declaration.
                        COPYDATASTRUCT DataStruct = (COPYDATASTRUCT)Marshal.PtrToStructure(m.LParam, typeof(COPYDATASTRUCT));
                        string strData = DataStruct.lpData;
                        ThisAddIn.logMsg(BTBCOLLogLevel.BTBCOL_DEBUG_MORE, " WndProc received : " + strData);

                        //read email ID - and call 
                        if (strData.Contains("@"))
                        {
                            m_handerClass.callContactNumberFromMailId(strData);
                        }
                    }
                }
                // base.WndProc must run for every message so Outlook keeps working normally.
                base.WndProc(ref m);
                // On WM_NCDESTROY the window is going away, so the handle is released. IsWindow
                // then fails in searchMainWindowAndHook, and a later timer tick can hook the new
                // main window.
                if (m.Msg == WM_NCDESTROY)
                    ReleaseHandle();
            }

            public MessageHandler()
            {
                m_handerClass = null;
            }
        }


        /// <summary>
        /// Sets Application and Globals.ThisAddIn before any other step. Later code, such as
        /// canDisplayContextMenu and searchContactFromEmailID, reaches the add-in through
        /// Globals.ThisAddIn.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "12.0.0.0")]
        protected override void Initialize()
        {
            base.Initialize();
            this.Application = this.GetHostItem<Outlook.Application>(typeof(Outlook.Application), "Application");

            Globals.ThisAddIn = this;


            // Enables visual styles for Windows Forms UI shown by the add-in.
            System.Windows.Forms.Application.EnableVisualStyles();
            this.InitializeCachedData();
            this.InitializeControls();
            this.InitializeComponents();
            this.InitializeData();
        }


        /// <summary>
        /// InternalStartup must run before OnStartup so that the Startup handler is registered
        /// before the event is raised.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "12.0.0.0")]
        protected override void FinishInitialization()
        {
            this.InternalStartup();
            this.OnStartup();
        }

        /// <summary>
        /// The begin and end calls bracket BindToData. BindToData is empty here.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "12.0.0.0")]
        protected override void InitializeDataBindings()
        {
            this.BeginInitialization();
            this.BindToData();
            this.EndInitialization();
        }

        /// <summary>
        /// Fills cached data only when a data host exists and its cache is already initialized.
        /// Otherwise nothing happens.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "12.0.0.0")]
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

        /// <summary>
        /// Begins the initialization of data on the customizations of this document or template.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "12.0.0.0")]
        private void InitializeData()
        {
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "12.0.0.0")]
        private void BindToData()
        {
        }

        /// <summary>
        /// StartCaching, StopCaching, IsCached and NeedsFill pass straight to DataHost with this
        /// instance as the owner.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private void StartCaching(string MemberName)
        {
            this.DataHost.StartCaching(this, MemberName);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private void StopCaching(string MemberName)
        {
            this.DataHost.StopCaching(this, MemberName);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private bool IsCached(string MemberName)
        {
            return this.DataHost.IsCached(this, MemberName);
        }

        /// <summary>
        /// BeginInit runs on the add-in first and then on the task pane collection.
        /// EndInitialization ends them in reverse order.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "12.0.0.0")]
        private void BeginInitialization()
        {
            this.BeginInit();
            this.CustomTaskPanes.BeginInit();
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "12.0.0.0")]
        private void EndInitialization()
        {
            this.CustomTaskPanes.EndInit();
            this.EndInit();
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "12.0.0.0")]
        private void InitializeControls()
        {
            // Creates the task pane collection that OnShutdown disposes. It must exist before
            // BeginInitialization calls BeginInit on it.
            this.CustomTaskPanes = Globals.Factory.CreateCustomTaskPaneCollection(null, null, "CustomTaskPanes", "CustomTaskPanes", this);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "12.0.0.0")]
        private void InitializeComponents()
        {
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private bool NeedsFill(string MemberName)
        {
            return this.DataHost.NeedsFill(this, MemberName);
        }

        /// <summary>
        /// Task panes are disposed before the base shutdown runs.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "12.0.0.0")]
        protected override void OnShutdown()
        {
            this.CustomTaskPanes.Dispose();
            base.OnShutdown();
        }

        /// <summary>
        /// Derives from AxHost only to reach its protected static helpers that convert between
        /// System.Drawing images and OLE IPictureDisp. The private constructor keeps the class from
        /// being instantiated.
        /// </summary>
        internal class AxHostConverter : System.Windows.Forms.AxHost
        {
            private AxHostConverter() :
                base("")
            {
            }

            public static stdole.IPictureDisp ImageToPictureDisp(System.Drawing.Image image)
            {
                return ((stdole.IPictureDisp)(GetIPictureDispFromPicture(image)));
            }

            public static System.Drawing.Image PictureDispToImage(stdole.IPictureDisp pictureDisp)
            {
                return GetPictureFromIPicture(pictureDisp);
            }
        }

        private global::System.Collections.Generic.Dictionary<string, bool> _fillState = new global::System.Collections.Generic.Dictionary<string, bool>();
        private  Microsoft.Office.Tools.CustomTaskPaneCollection CustomTaskPanes;
    }
}
