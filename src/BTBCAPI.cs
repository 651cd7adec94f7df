/*
 * Forwards presence, call, chat and sharing requests to one MELMEFENApi object that exists only
 * between Init and Release. Each forwarding method checks that object first, so before Init or
 * after Release calls do nothing and queries return false or 0.
 * DecodeCommunicationCapabilitiesCode turns capability codes from GetCommunicationCapabilities
 * into readable tags.
 */
namespace CommunicatorApi
{
    public class BTBCAPI
    {
        
        private MELMEFENApi oApi = null;

        public BTBCAPI()
        {
            this.oApi = null;
        }

        /// <summary>
        /// Creates the API object only once; a repeated Init while it exists does nothing, and
        /// after Release a later Init creates a new one.
        /// </summary>
        public void Init()
        {
            if (this.oApi == null)
            {
                this.oApi = new MELMEFENApi();

                if (this.oApi != null)
                    this.oApi.Init();
            }
        }

        /// <summary>
        /// Clears the reference after releasing, which turns every other method into a no-op until
        /// the next Init.
        /// </summary>
        public void Release()
        {
            if (this.oApi != null)
                this.oApi.Release();

            this.oApi = null;
        }

        public void LogMsg(string logmsg)
        {
            if (this.oApi != null)
            {
                this.oApi.LogMsg(logmsg);
            }
        }

        public void showClientWindow()
        {
            if (this.oApi != null)
            {
                this.oApi.ShowClientWindow();
            }
        }

        public int showClientWindow(int iCommandChannel)
        {

            return 0;
        }

        public bool communicatorRunningStatus()
        {
            if (this.oApi != null)
                return (this.oApi.communicatorRunningStatus());

            return (false);
        }

        public bool isConnectedWithMessenger()
        {
            if (this.oApi != null)
                return (this.oApi.isConnectedWithMessenger());

            return (false);
        }

        /// <summary>
        /// Chat always goes to the ID-based IM call; this class offers no number variant for it.
        /// </summary>
        public void CommIM(string strContacts)
        {
            if (this.oApi != null)
            {
                this.oApi.CommIM_ID(strContacts);
            }
        }

        public void CommVideoCall_ID(string strContacts)
        {
            if (this.oApi != null)
            {
                this.oApi.CommVideoCall_ID(strContacts);
            }
        }

        public void CommVoIPCall_ID(string strContacts)
        {
            if (this.oApi != null)
            {
                this.oApi.CommVoIPCall_ID(strContacts);
            }
        }

        public void CommXsiCall_ID(string strContacts)
        {
            if (this.oApi != null)
            {
                this.oApi.CommXsiCall_ID(strContacts);
            }
        }

        /// <summary>
        /// Sharing maps to the API's web collaboration calls, in both the ID and the plain form.
        /// </summary>
        public void CommShare_ID(string strContacts)
        {
            if (this.oApi != null)
            {
                this.oApi.CommWebCollab_ID(strContacts);
            }
        }



        public void CommVideoCall(string strContacts)
        {
            if (this.oApi != null)
            {
                this.oApi.CommVideoCall(strContacts);
            }
        }

        public void CommVoIPCall(string strContacts)
        {
            if (this.oApi != null)
            {
                this.oApi.CommVoIPCall(strContacts);
            }
        }

        public void CommXsiCall(string strContacts)
        {
            if (this.oApi != null)
            {
                this.oApi.CommXsiCall(strContacts);
            }
        }


        public void CommShare(string strContacts)
        {
            if (this.oApi != null)
            {
                this.oApi.CommWebCollab(strContacts);
            }
        }

       




        /// Communicaiton Capablilites

        public int getSessionCapabilities()
        {
            if (this.oApi != null)
            {
                return this.oApi.getSessionCapabilities();
            }

            return 0;
        }

        /// <summary>
        /// Returns 0 when no API object exists, which DecodeCommunicationCapabilitiesCode turns
        /// into an empty string.
        /// </summary>
        public int GetCommunicationCapabilities(string strContact)
        {
            if (this.oApi != null)
            {
                return this.oApi.GetCommunicationCapabilities(strContact);
            }

            return 0;
        }


        /// <summary>
        /// True when any bit of mask v is set in b.
        /// </summary>
        private bool IsBitSet(int b, int v)
        {
            return (b & v) != 0;
        }
        

        /// <summary>
        /// Maps bits 0 to 7 to tags in bit order and ignores higher bits. Example: 0x0D (bits 0, 2
        /// and 3) gives '[chat][voice_call][video_call]'.
        /// </summary>
        public string DecodeCommunicationCapabilitiesCode(int iCode)
        { 
            // To retrieve only the communication capabilities:
            string strCapabitilities = "";
            if (IsBitSet(iCode, (0x00000001 << 0)) == true)
                strCapabitilities += "[chat]";
            if (IsBitSet(iCode, (0x00000001 << 1)) == true)
                strCapabitilities += "[file_transfer]";
            if (IsBitSet(iCode, (0x00000001 << 2)) == true)
                strCapabitilities += "[voice_call]";
            if (IsBitSet(iCode, (0x00000001 << 3)) == true)
                strCapabitilities += "[video_call]";
            if (IsBitSet(iCode, (0x00000001 << 4)) == true)
                strCapabitilities += "[sms]";
            if (IsBitSet(iCode, (0x00000001 << 5)) == true)
                strCapabitilities += "[share]";
            if (IsBitSet(iCode, (0x00000001 << 6)) == true)
                strCapabitilities += "[group_chat]";
            if (IsBitSet(iCode, (0x00000001 << 7)) == true)
                strCapabitilities += "[cap_contacts]";
            return strCapabitilities;
        }
        /// <summary>
        /// Also 0 when no API object exists.
        /// </summary>
        public int GetID(string strContact)
        {
            if (this.oApi != null)
            {
                return this.oApi.GetID(strContact);
            }

            return 0;
        }

    }
}
