/*
 * Holds serializable types for HMI camera sources. MonitorInfo records one monitor's index and
 * bounds, and HMICamValidationReply carries a validity flag with an optional id. HMICamDiscovery
 * only exposes fixed static GUID, multicast address and port values.
 */
using System;
using System.Drawing;
using System.Net;
using System.Runtime.Serialization;

namespace qualelia.CaptureCAM.HMI
{
    [DataContract]
    public class MonitorInfo
    {
        [DataMember]
        private Rectangle dimensions;
        [DataMember]
        private int index;

        public MonitorInfo()
        {

        }

        public MonitorInfo(int index, int x, int y, int width, int height)
        {
            this.index = index;
            this.dimensions = new Rectangle(x, y, width, height);
        }

        public Rectangle Dimensions
        {
            get { return dimensions; }
            set { dimensions = value; }
        }

        public int Index
        {
            get { return index; }
            set { index = value; }
        }

    }    

    [DataContract]
    public class HMICamValidationReply
    {
        /// <summary>
        /// Valid stays false until it is set explicitly, and also when a deserialized reply omits
        /// it.
        /// </summary>
        [DataMember]
        private bool bValid = false;
        [DataMember]
        public bool WithId { get; set; }
        [DataMember]
        public int Id { get; set; }

        public HMICamValidationReply()
        { 
        }   

        public bool Valid
        {
            get {return bValid;}
            set {bValid = value;}
        }

    }

    public sealed class HMICamDiscovery
    {
        /// <summary>
        /// These values are read-only statics; the class has no instance state, so its constructor
        /// creates an empty object.
        /// </summary>
        public static readonly Guid HMICamGuid = new Guid("4678D8B3-8D63-4427-A0CC-8E9F80001FCD");
        public static readonly IPAddress HMICamMCastAddress = IPAddress.Parse("226.254.92.221");
        public static readonly int HMICamMCastPort = 7072;

        public HMICamDiscovery()
        {

        }

        
    }
}
