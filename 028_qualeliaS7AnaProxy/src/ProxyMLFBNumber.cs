/*
 * Holds the result of ProxyGetMLFB: a connected flag plus the strings mlfb and status.
 */
using System.Runtime.Serialization;

namespace qualelia.S7AnaProxy
{
    [DataContract]
    public class ProxyMLFBNumber
    {
        [DataMember]
        bool bConnected;
        [DataMember]
        string mlfb;
        [DataMember]
        string status;

        /// <summary>
        /// Any value may be null or empty. All three can be changed later through the setters,
        /// unlike the readonly members of AGLinkData.
        /// </summary>
        public ProxyMLFBNumber(bool bConnected,
                               string mlfb,
                               string status)
        {
            this.bConnected = bConnected;
            this.mlfb = mlfb;
            this.status = status;
        }

        public bool Connected
        {
            get { return bConnected; }
            set { bConnected = value; }
        }

        public string MLFB
        {
            get { return mlfb; }
            set { mlfb = value; }
        }

        public string Status
        {
            get { return status; }
            set { status = value; }
        }
    }
}
