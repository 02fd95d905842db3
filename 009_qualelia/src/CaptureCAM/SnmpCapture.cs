using qualelia.CaptureCAM.Utility;

using QualeliaSnmpLib;

namespace qualelia.CaptureCAM
{
    /// <summary>
    /// Class that contains the Oid's for SNMP access.
    /// </summary>
    public static class SnmpCapture
    {

        /// <summary>
        /// Status, license, cameras table and connections hold only one arc each, so they are
        /// relative OIDs to be combined with a base such as CaptureSpecificOid.
        /// </summary>
        static SnmpCapture()
        {
            BaseOid = new QualeliaSnmpOid("1.3.6.1.4.1.45120"); // 45120 is the qualelia IANA nr.
            // CaptureOid extends BaseOid by the arc 6, and CaptureSpecificOid extends that by 1;
            // the ".6.1" suffix is part of the agent's published tree.
            CaptureOid = new QualeliaSnmpOid(BaseOid, 6);
            CaptureSpecificOid = new QualeliaSnmpOid(CaptureOid, 1);
            StatusOid = new QualeliaSnmpOid(1);
            LicenseOid = new QualeliaSnmpOid(2);
            CamerasTableOid = new QualeliaSnmpOid(3);
            ConnectionsOid = new QualeliaSnmpOid(4);
        }

        //All the branches of the oid root, and first few leaves.
        public static QualeliaSnmpOid BaseOid; //access to the root of the qualelia OID tree...

        public static QualeliaSnmpOid CaptureOid; //access to the capture module
        public static QualeliaSnmpOid CaptureSpecificOid;
        public static QualeliaSnmpOid StatusOid;
        public static QualeliaSnmpOid LicenseOid;
        public static QualeliaSnmpOid CamerasTableOid;
        public static QualeliaSnmpOid ConnectionsOid;

    }
}
