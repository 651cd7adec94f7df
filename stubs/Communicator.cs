// Stand-in for the communicator client's API (CommunicatorApi.MELMEFENApi of DorlaVex's Unified Communicator).
// The communicator's roster is a text file named by the environment variable MELMEFEN_ROSTER, read at Init:
//   session <capability bits>
//   <e-mail address> <communicator ID> <capability bits>
// No file: the communicator is not running. Each Comm* call prints what the communicator was asked to do.
using System;
using System.Collections.Generic;
using System.IO;

namespace CommunicatorApi
{
    public class MELMEFENApi
    {
        private bool m_running;
        private int m_sessionCapabilities;
        private Dictionary<string, int[]> m_roster = new Dictionary<string, int[]>(StringComparer.OrdinalIgnoreCase);

        public void Init()
        {
            string strRosterFile = Environment.GetEnvironmentVariable("MELMEFEN_ROSTER");
            m_running = !string.IsNullOrEmpty(strRosterFile) && File.Exists(strRosterFile);
            if (!m_running)
                return;
            foreach (string strLine in File.ReadAllLines(strRosterFile))
            {
                string[] fields = strLine.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                if (fields.Length == 2 && fields[0] == "session")
                    m_sessionCapabilities = int.Parse(fields[1]);
                else if (fields.Length == 3)
                    m_roster[fields[0]] = new int[] { int.Parse(fields[1]), int.Parse(fields[2]) };
            }
        }

        public void Release()
        {
            m_running = false;
            m_roster.Clear();
        }

        public void LogMsg(string logmsg)
        {
            Console.WriteLine("communicator log: " + logmsg);
        }

        public void ShowClientWindow()
        {
            Print("show its window", "");
        }

        public bool communicatorRunningStatus()
        {
            return m_running;
        }

        public bool isConnectedWithMessenger()
        {
            return m_running;
        }

        public int getSessionCapabilities()
        {
            return m_running ? m_sessionCapabilities : 0;
        }

        public int GetCommunicationCapabilities(string strContact)
        {
            int[] entry;
            return m_running && m_roster.TryGetValue(strContact, out entry) ? entry[1] : 0;
        }

        public int GetID(string strContact)
        {
            int[] entry;
            return m_running && m_roster.TryGetValue(strContact, out entry) ? entry[0] : 0;
        }

        public void CommIM_ID(string strContacts) { Print("chat with IDs", strContacts); }
        public void CommVoIPCall_ID(string strContacts) { Print("call from the computer to IDs", strContacts); }
        public void CommXsiCall_ID(string strContacts) { Print("call from the phone to IDs", strContacts); }
        public void CommVideoCall_ID(string strContacts) { Print("video call to IDs", strContacts); }
        public void CommWebCollab_ID(string strContacts) { Print("share with IDs", strContacts); }
        public void CommVoIPCall(string strContacts) { Print("call from the computer to", strContacts); }
        public void CommXsiCall(string strContacts) { Print("call from the phone to", strContacts); }
        public void CommVideoCall(string strContacts) { Print("video call to", strContacts); }
        public void CommWebCollab(string strContacts) { Print("share with", strContacts); }

        private void Print(string strRequest, string strContacts)
        {
            Console.WriteLine((m_running ? "communicator: " : "communicator not running, not done: ") + strRequest + " " + strContacts.Trim());
        }
    }
}
