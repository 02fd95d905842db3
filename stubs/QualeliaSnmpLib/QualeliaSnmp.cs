// Stand-in for the OID tree and the agent diagnostics of the maker's SNMP library QualeliaSnmpLib.
using System;

namespace QualeliaSnmpLib
{
    /// <summary>Products that publish an SNMP tree; the value is the product's arc below the maker's enterprise OID.</summary>
    public enum QualeliaSnmpProductId : uint
    {
        cytaRio = 1,
        Capture = 6
    }

    [Flags]
    public enum QualeliaSnmpProtocolVersions
    {
        None = 0,
        V1 = 1,
        V2c = 2,
        V3 = 4
    }

    /// <summary>
    /// The OIDs of a product's tree below 1.3.6.1.4.1.45120.&lt;product&gt;: .1 product specific
    /// objects, .2 general product information (title, version, licensing), .3 the SNMP library itself.
    /// </summary>
    public class QualeliaSnmp : IDisposable
    {
        public static readonly QualeliaSnmpOid EnterpriseOid = new QualeliaSnmpOid("1.3.6.1.4.1.45120");

        public QualeliaSnmp(QualeliaSnmpProductId product)
        {
            OidQualeliaProduct = new QualeliaSnmpOid(EnterpriseOid, (uint)product);
            OidQualeliaProductSpecific = Sub(OidQualeliaProduct, 1);
            OidQualeliaProductGeneral = Sub(OidQualeliaProduct, 2);
            OidQualeliaProductGeneralTitle = Sub(OidQualeliaProductGeneral, 1);
            OidQualeliaProductGeneralVersion = Sub(OidQualeliaProductGeneral, 2);
            OidQualeliaProductGeneralLicensing = Sub(OidQualeliaProductGeneral, 3);
            OidQualeliaProductGeneralLicensingIsValid = Sub(OidQualeliaProductGeneralLicensing, 1);
            OidQualeliaProductGeneralLicensingSn = Sub(OidQualeliaProductGeneralLicensing, 2);
            OidQualeliaProductGeneralLicensingHwId = Sub(OidQualeliaProductGeneralLicensing, 3);
            OidQualeliaProductGeneralLicensingType = Sub(OidQualeliaProductGeneralLicensing, 4);
            OidQualeliaProductGeneralLicensingCustomer = Sub(OidQualeliaProductGeneralLicensing, 5);
            OidQualeliaProductGeneralLicensingTimeLimit = Sub(OidQualeliaProductGeneralLicensing, 6);
            OidQualeliaProductGeneralLicensingDemoTimeLimit = Sub(OidQualeliaProductGeneralLicensing, 7);
            OidQualeliaProductGeneralLicensingSoftwareBuildDate = Sub(OidQualeliaProductGeneralLicensing, 8);
            OidQualeliaProductGeneralLicensingEupDate = Sub(OidQualeliaProductGeneralLicensing, 9);
            OidQualeliaProductGeneralLicensingEupGracePeriod = Sub(OidQualeliaProductGeneralLicensing, 10);
            OidQualeliaProductGeneralLicensingEupGracePeriodActive = Sub(OidQualeliaProductGeneralLicensing, 11);
            OidQualeliaSnmpLib = Sub(OidQualeliaProduct, 3);
            OidQualeliaSnmpLibName = Sub(OidQualeliaSnmpLib, 1);
            OidQualeliaSnmpLibVersion = Sub(OidQualeliaSnmpLib, 2);
            OidQualeliaSnmpHostname = Sub(OidQualeliaSnmpLib, 3);
            OidQualeliaSnmpSystemTime = Sub(OidQualeliaSnmpLib, 4);
        }

        static QualeliaSnmpOid Sub(QualeliaSnmpOid parent, uint subId)
        {
            return new QualeliaSnmpOid(parent, subId);
        }

        public QualeliaSnmpOid OidQualeliaProduct { get; private set; }
        public QualeliaSnmpOid OidQualeliaProductSpecific { get; private set; }
        public QualeliaSnmpOid OidQualeliaProductGeneral { get; private set; }
        public QualeliaSnmpOid OidQualeliaProductGeneralTitle { get; private set; }
        public QualeliaSnmpOid OidQualeliaProductGeneralVersion { get; private set; }
        public QualeliaSnmpOid OidQualeliaProductGeneralLicensing { get; private set; }
        public QualeliaSnmpOid OidQualeliaProductGeneralLicensingIsValid { get; private set; }
        public QualeliaSnmpOid OidQualeliaProductGeneralLicensingSn { get; private set; }
        public QualeliaSnmpOid OidQualeliaProductGeneralLicensingHwId { get; private set; }
        public QualeliaSnmpOid OidQualeliaProductGeneralLicensingType { get; private set; }
        public QualeliaSnmpOid OidQualeliaProductGeneralLicensingCustomer { get; private set; }
        public QualeliaSnmpOid OidQualeliaProductGeneralLicensingTimeLimit { get; private set; }
        public QualeliaSnmpOid OidQualeliaProductGeneralLicensingDemoTimeLimit { get; private set; }
        public QualeliaSnmpOid OidQualeliaProductGeneralLicensingSoftwareBuildDate { get; private set; }
        public QualeliaSnmpOid OidQualeliaProductGeneralLicensingEupDate { get; private set; }
        public QualeliaSnmpOid OidQualeliaProductGeneralLicensingEupGracePeriod { get; private set; }
        public QualeliaSnmpOid OidQualeliaProductGeneralLicensingEupGracePeriodActive { get; private set; }
        public QualeliaSnmpOid OidQualeliaSnmpLib { get; private set; }
        public QualeliaSnmpOid OidQualeliaSnmpLibName { get; private set; }
        public QualeliaSnmpOid OidQualeliaSnmpLibVersion { get; private set; }
        public QualeliaSnmpOid OidQualeliaSnmpHostname { get; private set; }
        public QualeliaSnmpOid OidQualeliaSnmpSystemTime { get; private set; }

        public void Dispose()
        {
        }
    }

    /// <summary>An SNMP manager that sent requests to the agent.</summary>
    [Serializable]
    public class QualeliaSnmpDiagClient
    {
        public string Address { get; set; }
        public QualeliaSnmpProtocolVersions Version { get; set; }
        public uint MessageCount { get; set; }
        public DateTime LastMessageReceived { get; set; }
    }

    /// <summary>One object of the tree as the agent reports it.</summary>
    [Serializable]
    public class QualeliaSnmpObjectInfo
    {
        public string MibName { get; set; }
        public object Value { get; set; }
        public string MibDataType { get; set; }
    }
}
