/*
 * Writes the add-in's timestamped, level-filtered log to a per-user file and answers Outlook's
 * ribbon callbacks for the contact context menu. The logger relies on Log.InitLogFile having run
 * first: it reads the logging level and cache switch from the registry, builds the log paths and
 * writes a date banner. After that, logMsg buffers lines and flushes them through createtracefile,
 * which rotates the file at 10 MB. BTBCOLItemCtxMenu is given the ThisAddIn instance and reads its
 * selection flags, phone number list and communication API to decide visibility, enablement and
 * menu content. Its click handlers pass the chosen contact or number to a voice, phone, video,
 * chat or share request.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Collections.Generic;
using Office = Microsoft.Office.Core;
using Outlook = Microsoft.Office.Interop.Outlook;
using System.Text;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
namespace AlriLin
{
    /// <summary>
    /// Ordered from silent to most verbose; logMsg compares levels numerically and uses the value
    /// as an index into gdebugInfo, so any new level must keep this order and get a matching
    /// prefix.
    /// </summary>
    public enum BTBCOLLogLevel
    {
        BTBCOL_NOLOG = 0,
        BTBCOL_ERROR = 1,
        BTBCOL_WARNING = 2,
        BTBCOL_INFO = 3,
        BTBCOL_DEBUG = 4,
        BTBCOL_TRACE = 5
    }

    public class Log
    {
        /// <summary>
        /// Flush threshold for glogCacheString, counted in characters, not bytes.
        /// </summary>
        public const long LOGCACHE_SIZE = 51200;

        public static string oldLogFilePath = "";
        public static string logFilePath = "";
        public static string debugInfoPath = "";

        public static string m_addinRegRoot = string.Empty;

        /// <summary>
        /// Starts true, so every message is written at once; InitLogFile may turn buffering on from
        /// the DisableCache registry value.
        /// </summary>
        public static bool bDisableLogCache = true;
        public static long maxFileSize = 10485760; // 10MB

        /// <summary>
        /// Messages not yet written, joined by newlines; logMsg appends to it under logFileLock.
        /// </summary>
        public static string glogCacheString = "";
        /// <summary>
        /// Messages above this level are dropped; at NOLOG, createtracefile also refuses to open
        /// the file.
        /// </summary>
        public static BTBCOLLogLevel gCurrentDebugLevel = BTBCOLLogLevel.BTBCOL_INFO;
        /// <summary>
        /// Prefixes indexed by BTBCOLLogLevel; index 0 is empty, so NOLOG has no tag.
        /// </summary>
        public static string[] gdebugInfo = new string[] { "",
                                                           "ERROR: ",
                                                           "WARNING: ",
                                                           "INFO: ",
                                                           "DEBUG: ",
                                                           "TRACE: "};
        /// <summary>
        /// Serializes logMsg callers so that buffer appends and file writes from different threads
        /// do not interleave.
        /// </summary>
        private static object logFileLock = new object();

        public static void logMsg(BTBCOLLogLevel level, string msg)
        {

            // Example: with the level at INFO (3), DEBUG (4) and TRACE (5) return here while ERROR
            // (1) passes; the second test keeps the gdebugInfo index in range for cast values
            // above 5.
            if (level > gCurrentDebugLevel || level > BTBCOLLogLevel.BTBCOL_TRACE)
            {
                return;
            }

            lock (logFileLock)
            {
                try
                {
                    msg = System.DateTime.Now.ToString("HH.mm.ss.fff: ") + gdebugInfo[(int)level] + msg;

                    glogCacheString += (glogCacheString.Length > 0 ? Environment.NewLine : "") + msg;
                    // With caching on, lines are written only once the buffer passes
                    // LOGCACHE_SIZE, so lines from a short session can stay in memory.
                    if (glogCacheString.Length > LOGCACHE_SIZE || bDisableLogCache)
                    {
                        WriteAllCacheToFile();
                    }

                }
                catch (IOException)
                {
                    // the log file can't be written now: the cache keeps the messages for the next try
                }
            }

        }

        /// <summary>
        /// Appends the whole buffer in one write and empties it only afterwards; when
        /// createtracefile returns null because logging is off, the buffer is left untouched.
        /// </summary>
        public static void WriteAllCacheToFile()
        {
            StreamWriter fs = createtracefile(false);
            if (fs != null)
            {
                fs.WriteLine(glogCacheString);
                glogCacheString = "";
                fs.Close();
            }
        }

        /// <summary>
        /// Opens the log for appending, rotating it first if it has reached maxFileSize, and
        /// returns a writer the caller must close; addDate forces a date banner.
        /// </summary>
        public static StreamWriter createtracefile(bool addDate)
        {
            if (gCurrentDebugLevel == BTBCOLLogLevel.BTBCOL_NOLOG)
                return null;

            FileStream fs = new FileStream(logFilePath, FileMode.Append);
            if (fs == null)
                return null;
            bool renamed = false;

            fs.Seek(0, SeekOrigin.End);
            long sizeInBytes = fs.Length; //archive the log file if to big
            // Rotation keeps a single archive: the old .1 file is deleted, the current log becomes
            // .1 and a fresh file is opened. Example: a 10,485,760-byte log triggers this, and the
            // new file starts at length 0.
            if (sizeInBytes >= maxFileSize)
            {
                fs.Close();

                // File.Delete ignores a missing archive, so the first rotation works too; the
                // delete must come before File.Move, which fails if the target already exists.
                File.Delete(oldLogFilePath);
                File.Move(logFilePath, oldLogFilePath);
                fs = new FileStream(logFilePath, FileMode.Append);
                if (fs == null)
                    return null;
                fs.Seek(0, SeekOrigin.End);
                sizeInBytes = fs.Length;
                renamed = true;
            }

            StreamWriter tracefile = new StreamWriter(fs);
            // A banner follows every rotation and every call that asks for one, as InitLogFile
            // does at startup.
            if (renamed || addDate)
            {
                // Separates the banner from earlier content; an empty file gets no leading
                // newline.
                if (sizeInBytes > 0)
                {
                    tracefile.Write("\n");
                }

                String strDate = "************* Logging date:" + System.DateTime.Now.ToString("MM:dd:yyyy") + " *************\n\n";
                tracefile.Write(strDate);
            }

            return tracefile;
        }

        /// <summary>
        /// Clears the buffer, reads the level and cache switch from
        /// HKCU\Software\&lt;company&gt;\&lt;product&gt;\OutlookPlugin, creates the per-user logs
        /// folder, writes the startup banner and logs what it found.
        /// </summary>
        public static void InitLogFile()
        {
            glogCacheString = "";

            String strCompanyName = global::Globals.ApplicationGlobals.getCompanyName();
            String strProductName = global::Globals.ApplicationGlobals.getProductName();

            String logResult  = System.String.Empty;
            try
            {
                //get logging settings from registry
                m_addinRegRoot = "HKEY_CURRENT_USER\\Software\\" + strCompanyName + "\\" + strProductName + "\\OutlookPlugin";

                String keyname = m_addinRegRoot;
                // Registry.GetValue returns null when the key is missing and the -1 default when
                // only the value is missing, so this branch means the key exists.
                if (Microsoft.Win32.Registry.GetValue(keyname, "LoggingLevel", -1) != null)
                {
                    // The casts expect DWORD values; any other type throws and ends in the
                    // event-log catch below. A missing LoggingLevel (-1) turns logging off.
                    int level = (int)Microsoft.Win32.Registry.GetValue(keyname, "LoggingLevel", -1);

                    if(level != -1)
                        gCurrentDebugLevel = (BTBCOLLogLevel)level;
                    else
                        gCurrentDebugLevel = BTBCOLLogLevel.BTBCOL_NOLOG;

                    // DisableCache 1 writes every message immediately, any other stored number
                    // enables buffering, and a missing value keeps the current setting.
                    int cacheEnabled = (int)Microsoft.Win32.Registry.GetValue(keyname, "DisableCache", -1);
                    if (cacheEnabled != -1)
                    {
                        if (cacheEnabled == 1)
                            bDisableLogCache = true;
                        else
                            bDisableLogCache = false;
                    }

                    logResult = "Found logging values: \"" + gCurrentDebugLevel + "\" and \"" + bDisableLogCache + "\"";
                }
                else
                {
                    logResult = "Could not read \"" + m_addinRegRoot + "\"";
                    gCurrentDebugLevel = BTBCOLLogLevel.BTBCOL_NOLOG;
                }

                // Builds the log folder as <user profile>\AppData\Local\<company>\<product>\logs
                // and creates it on demand.
                var logPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.UserProfile) + @"\AppData\Local\"
                                                         + strCompanyName + @"\" + strProductName + @"\logs";

                if (!Directory.Exists(logPath))
                    Directory.CreateDirectory(logPath);
                // Path.Combine receives a single, already joined string, so both paths are plain
                // concatenations; the archive name adds .1 to the log name.
                logFilePath = Path.Combine(logPath + "\\OutlookPluginDLL.log");
                oldLogFilePath = Path.Combine(logPath + "\\OutlookPluginDLL.log.1");

                // Opening with addDate writes the dated startup banner and performs any due
                // rotation; the writer is closed straight away.
                StreamWriter tracefile = createtracefile(true);
                if (tracefile != null)
                    tracefile.Close();

                // Caching is forced off for this one message so the registry result reaches the
                // file now; the configured setting is then restored.
                bool tmpCache = bDisableLogCache;
                bDisableLogCache = true;
                logMsg(BTBCOLLogLevel.BTBCOL_INFO, logResult);
                bDisableLogCache = tmpCache;
                    
            }
            catch (Exception ex)
            {
                // Failures go to the Windows Application event log, since the file log may be what
                // failed; logFilePath may still be empty in the message.
                using (EventLog eventLog = new EventLog("Application"))
                {
                eventLog.Source = "Application";
                  eventLog.WriteEntry("Outlook add-in debug log file '" + logFilePath + "' create failed: " + ex.ToString(), EventLogEntryType.Error, 100, 1);
                }
            }
        }

    }

    /// <summary>
    /// Helper class that supports functionality to be called from the Ribbon file.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(true)]
    public partial class BTBCOLItemCtxMenu : Office.IRibbonExtensibility
    {
        /// <summary>
        /// Number of IsVisible calls in one cycle; the selection is collected only on the first
        /// call of each cycle.
        /// </summary>
        private const Int32 m_MaxIsVisbleCanCall = 4;
        private Office.IRibbonUI ribbon;
        private int m_currIsVisibleCalledNum;
        /// <summary>
        /// Text selected in the mail body; IDmailCtxCallMenu_GetCallLabel captures it and the IDctx
        /// click handlers dial it, so the label callback must run before those clicks.
        /// </summary>
        private string m_SelectedPhoneNumberFromEmail;
        private ThisAddIn m_thisAddinRef;

        public BTBCOLItemCtxMenu(ThisAddIn thisAddinRef)
        {
            m_currIsVisibleCalledNum = 0;
            m_SelectedPhoneNumberFromEmail = "";
            m_thisAddinRef = thisAddinRef;
        }

        /// <summary>
        /// Visibility callback for the context-menu controls: it refreshes the add-in's selection
        /// periodically and returns the add-in's bVis flag.
        /// </summary>
        public bool IsVisible(Office.IRibbonControl control)
        {


            try
            {
                // Invalidating the control makes Office query its visibility again the next time,
                // instead of keeping the first answer; this needs the ribbon stored by
                // Ribbon_Load.
                ribbon.InvalidateControl(control.Id);
                // Trace: calls 1 to 4 see counts 0, 1, 2 and 3, so only call 1 reaches
                // CollectSelection; call 4 resets the count and call 5 collects again.
                if ((m_currIsVisibleCalledNum++) == 0)
                {
                    Outlook.Selection selection = control.Context as Outlook.Selection;
                    m_thisAddinRef.CollectSelection(selection);

                }

                if (m_currIsVisibleCalledNum >= m_MaxIsVisbleCanCall)
                    m_currIsVisibleCalledNum = 0;

            }
            catch (Exception e)
            {
                Log.logMsg(BTBCOLLogLevel.BTBCOL_ERROR, "Exception in IsVisible : " + e.ToString());
            }
            // Returned even when the try block threw, so the add-in's last visibility value stays
            // in effect.
            return m_thisAddinRef.bVis;
        }

        public Image GetCallIcon(Office.IRibbonControl control)
        {
            return (AlriLin.Properties.Resources.Call);
        }

        public string GetCallLabel(Office.IRibbonControl control)
        {
            return AlriLin.Properties.Resources.callCMItem;
        }
       

        public string GetCallIMLabel(Office.IRibbonControl control)
        {
            return AlriLin.Properties.Resources.callCMItem +" IM ";
        }
        /// <summary>
        /// Chat layout and label
        /// </summary>
        public Image GetChatIcon(Office.IRibbonControl control)
        {
            return (AlriLin.Properties.Resources.chat);

        }

        public string GetChatLabel(Office.IRibbonControl control)
        {
            return AlriLin.Properties.Resources.chatCMItem;
        }

        public Image GetCallPhoneIcon(Office.IRibbonControl control)
        {
            return (AlriLin.Properties.Resources.CallfromPhone);
        }

        public string GetCallPhoneLabel(Office.IRibbonControl control)
        {
            return AlriLin.Properties.Resources.callPhoneCMItem;
        }

        public Image GetVideoCallIcon(Office.IRibbonControl control)
        {
            return (AlriLin.Properties.Resources.VideoCall);
        }

        public string GetVideoCallLabel(Office.IRibbonControl control)
        {
            return AlriLin.Properties.Resources.videoCallCMItem;
        }
        
        public Image GetShareIcon(Office.IRibbonControl control)
        {
            return (AlriLin.Properties.Resources.Share);
        }
        
        /// <summary>
        /// Label callback for the mail-body call item: it takes the text selected in the
        /// inspector's Word editor, strips line breaks and stores it. Example: the selection
        /// '12345\r' gives '&lt;callCMItem&gt; : 12345'.
        /// </summary>
        public string IDmailCtxCallMenu_GetCallLabel(Office.IRibbonControl control)
        {
            m_SelectedPhoneNumberFromEmail = ((Microsoft.Office.Interop.Word.Document)((Outlook.Inspector)control.Context).WordEditor).Application.Selection.Text;
            m_SelectedPhoneNumberFromEmail = m_SelectedPhoneNumberFromEmail.Replace("\r", "").Replace("\n", "");
            string CallLabel = GetCallLabel(control) + " : " + m_SelectedPhoneNumberFromEmail;
            return CallLabel;
        }

        /// <summary>
        /// Enabled only when the API object exists, the communicator is running and it is
        /// connected.
        /// </summary>
        public bool IDmailCtxCallMenu_CanEnable(Office.IRibbonControl control)
        {
            if (m_thisAddinRef.melmefenApi != null)
            {
                return m_thisAddinRef.melmefenApi.communicatorRunningStatus() && m_thisAddinRef.melmefenApi.isConnectedWithMessenger();
            }
            return false;
        }

        /// <summary>
        /// Builds the dynamic submenu XML: an optional IM button for the selected contact, then one
        /// button for each phone number in the selection.
        /// </summary>
        public string getXmlContent(Office.IRibbonControl control)
        {
            
            string imageCallback = "";
            string eventCallback = "";
            
           
            // The control id selects the click and image callbacks; an id matching none of the
            // three leaves both empty.
            if (control.Id.Contains ("IDDynamicCallMenu"))
            {
                eventCallback="OnCallMenuClick";
                imageCallback = "GetCallIcon";
            }
            else if (control.Id.Contains ("IDDynamicPhoneCallMenu"))
            {
                eventCallback = "OnCallFromPhoneMenuClick";
                imageCallback = "GetCallPhoneIcon";
            }
            else if (control.Id.Contains ("IDDynamicVideoMenu"))
            {
                eventCallback = "OnVideoCallMenuClick";
                imageCallback = "GetVideoCallIcon";
            } 


            string xmlCode = "<menu xmlns=\"http://schemas.microsoft.com/office/2009/07/customui\">";
            List<string> curretnSelectedPhoneNumber = m_thisAddinRef.GetCurretnSelectedPhoneNumberList();
                        
            // One counter numbers the IM button and the phone buttons, so ids are unique within
            // the menu. Example: id X with IM allowed and two numbers gives XSubMenu-0, XSubMenu-1
            // and XSubMenu-2.
            int i = 0;
            // The IM button has no tag; its handler is the chosen callback name prefixed with IM_,
            // and that handler reads the selection through getSelectedItems.
            if( m_thisAddinRef.canContactTOIM)
	        {            
                xmlCode += "<button id=\""+control.Id+"SubMenu-"+i++ +
                "\" label=\" " + AlriLin.Properties.Resources.toContact +
                "\" getImage=\"" + imageCallback +"\"" + "   onAction=\"IM_" + eventCallback + "\" />";
            }
            
            foreach (string phoneNum in curretnSelectedPhoneNumber)
            {
                // Numbers are XML-escaped for both label and tag because they sit inside attribute
                // values; Office hands the unescaped tag to the click handler.
                xmlCode += "<button id=\"" + control.Id+ "SubMenu-" + i++ +
                "\" label=\" " +  System.Security.SecurityElement.Escape(phoneNum)+
                "\"  tag=\"" +  System.Security.SecurityElement.Escape(phoneNum) +
                "\"  getImage=\"" + imageCallback + "\""+ "  onAction=\"" + eventCallback + "\" />";
            }
            
            xmlCode = xmlCode + "</menu>";

            return xmlCode;
        }
        public string GetShareLabel(Office.IRibbonControl control)
        {
            return AlriLin.Properties.Resources.shareCMItem;
       
        }
        public bool Chat_Enable(Office.IRibbonControl control)
        {
            return m_thisAddinRef.bChat;
        }
        public bool Call_Enable(Office.IRibbonControl control)
        {

            return m_thisAddinRef.bCallComp;
        }
        

        public bool CallPhone_Enable(Office.IRibbonControl control)
        {

            return m_thisAddinRef.bCall;
        }
        public bool Video_Enable(Office.IRibbonControl control)
        {

            return m_thisAddinRef.bVideo;
        }

        public bool Share_Enable(Office.IRibbonControl control)
        {

            return m_thisAddinRef.bShare;
        }
        /// <summary>
        /// Return the correct XML for the current Outlook version
        /// </summary>
        public string GetCustomUI(string ribbonID)
        {
            // Any other Outlook version gets an empty string, so no custom UI is loaded.
            if (ThisAddIn.bOutlook2013 || ThisAddIn.bOutlook2010 || ThisAddIn.bOutlook2016)
            {
                return GetResourceText("AlriLin.BTBCOLItemCtxMenu.xml");
            } 
            else
            {
                return "";
            }
        }

        public void Ribbon_Load(Office.IRibbonUI ribbonUI)
        {
            this.ribbon = ribbonUI;
         }
        internal void invalidateThisRibbon()
        {
        }

        /// <summary>
        /// Dials the number captured by the most recent label callback; the next two handlers do
        /// the same for phone and video calls.
        /// </summary>
        public void IDctxCall_Click(Office.IRibbonControl control)
        {
            Log.logMsg(BTBCOLLogLevel.BTBCOL_TRACE, " Call " + m_SelectedPhoneNumberFromEmail);
            m_thisAddinRef.melmefenApi.CommVoIPCall(m_SelectedPhoneNumberFromEmail);
        }

        public void IDctxCallPhone_Click(Office.IRibbonControl control)
        {
            Log.logMsg(BTBCOLLogLevel.BTBCOL_TRACE, " Call from Phone " + m_SelectedPhoneNumberFromEmail);
            m_thisAddinRef.melmefenApi.CommXsiCall(m_SelectedPhoneNumberFromEmail);
        }

        public void IDctxVideCall_Click(Office.IRibbonControl control)
        {
            Log.logMsg(BTBCOLLogLevel.BTBCOL_TRACE, " Video Call " + m_SelectedPhoneNumberFromEmail);
            m_thisAddinRef.melmefenApi.CommVideoCall(m_SelectedPhoneNumberFromEmail);
        }

        /// <summary>
        /// getSelectedItems reports whether the selection is a phone number, which picks the number
        /// variant or the ID variant of the call.
        /// </summary>
        public void IM_OnCallMenuClick(Office.IRibbonControl control)
        {
            bool isPhoneNumber = false;
            string contacts = m_thisAddinRef.getSelectedItems(m_thisAddinRef.dtCurMelmefen, out isPhoneNumber);
            Log.logMsg(BTBCOLLogLevel.BTBCOL_TRACE, " IM_OnCallMenuClick Call " + contacts);
            if (isPhoneNumber)
                m_thisAddinRef.melmefenApi.CommVoIPCall(contacts);
            else
                m_thisAddinRef.melmefenApi.CommVoIPCall_ID(contacts);
        }

        /// <summary>
        /// Chat always uses the IM call, whatever isPhoneNumber says; shareBtn_Click treats sharing
        /// the same way.
        /// </summary>
        public void chatBtn_Click(Office.IRibbonControl control)
        {
            bool isPhoneNumber = false;
            string contacts = m_thisAddinRef.getSelectedItems(m_thisAddinRef.dtCurMelmefen, out isPhoneNumber);
            Log.logMsg(BTBCOLLogLevel.BTBCOL_TRACE, " chatBtn_Click chat" + contacts);
            m_thisAddinRef.melmefenApi.CommIM(contacts);
        }
        public void IM_OnCallFromPhoneMenuClick(Office.IRibbonControl control)
        {
            bool isPhoneNumber = false;
            string contacts = m_thisAddinRef.getSelectedItems(m_thisAddinRef.dtCurMelmefen, out isPhoneNumber);
            Log.logMsg(BTBCOLLogLevel.BTBCOL_TRACE, " IM_OnCallFromPhoneMenuClick Call from phone " + contacts);
            if (isPhoneNumber)
                m_thisAddinRef.melmefenApi.CommXsiCall(contacts);
            else
                m_thisAddinRef.melmefenApi.CommXsiCall_ID(contacts);

        }

        public void IM_OnVideoCallMenuClick(Office.IRibbonControl control)
        {
            bool isPhoneNumber = false;
            string contacts = m_thisAddinRef.getSelectedItems(m_thisAddinRef.dtCurMelmefen,out isPhoneNumber);
            Log.logMsg(BTBCOLLogLevel.BTBCOL_TRACE, " IM_OnVideoCallMenuClick Video Call " + contacts);
            if (isPhoneNumber)
                m_thisAddinRef.melmefenApi.CommVideoCall(contacts);
            else
                m_thisAddinRef.melmefenApi.CommVideoCall_ID(contacts);

        }

        /// <summary>
        /// Handles a phone-number button; the number comes from the tag set in getXmlContent.
        /// </summary>
        public void OnCallMenuClick(Office.IRibbonControl control)
        {
            string contacts = control.Tag;
            if (contacts != string.Empty)
            {
                // Drops everything up to the first ':'; without a colon, IndexOf returns -1 and
                // the whole tag is kept. Example: 'Mobile:12345' becomes '12345'.
                contacts = contacts.Substring(contacts.IndexOf(':') + 1);
                Log.logMsg(BTBCOLLogLevel.BTBCOL_TRACE, " OnCallMenuClick Call " + contacts);
                m_thisAddinRef.melmefenApi.CommVoIPCall(contacts);
            }

        }

        public void OnCallFromPhoneMenuClick(Office.IRibbonControl control)
        {

            string contacts = control.Tag;
            if (contacts != string.Empty)
            {
                contacts = contacts.Substring(contacts.IndexOf(':') + 1);
                Log.logMsg(BTBCOLLogLevel.BTBCOL_TRACE, " OnCallFromPhoneMenuClick Call from phone" + contacts);
                m_thisAddinRef.melmefenApi.CommXsiCall(contacts);
            }
        }

        public void OnVideoCallMenuClick(Office.IRibbonControl control)
        {

            string contacts = control.Tag;
            if (contacts != string.Empty)
            {
                contacts = contacts.Substring(contacts.IndexOf(':') + 1);
                Log.logMsg(BTBCOLLogLevel.BTBCOL_TRACE, " OnVideoCallMenuClick Video call " + contacts);
                m_thisAddinRef.melmefenApi.CommVideoCall(contacts);
            }

        }
        public void shareBtn_Click(Office.IRibbonControl control)
        {
            bool isPhoneNumber = false;
            string contacts = m_thisAddinRef.getSelectedItems(m_thisAddinRef.dtCurMelmefen, out isPhoneNumber);
            m_thisAddinRef.melmefenApi.CommShare(contacts);
        }



     
       
        /// <summary>
        /// Loads an embedded text resource by case-insensitive name and returns null when no name
        /// matches.
        /// </summary>
        private static string GetResourceText(string resourceName)
        {
            Assembly asm = Assembly.GetExecutingAssembly();
            string[] resourceNames = asm.GetManifestResourceNames();
            for (int i = 0; i < resourceNames.Length; ++i)
            {
                if (string.Compare(resourceName, resourceNames[i], StringComparison.OrdinalIgnoreCase) == 0)
                {
                    using (StreamReader resourceReader = new StreamReader(asm.GetManifestResourceStream(resourceNames[i])))
                    {
                        if (resourceReader != null)
                        {
                            return resourceReader.ReadToEnd();
                        }
                    }
                }
            }
            return null;
        }
    }
}
