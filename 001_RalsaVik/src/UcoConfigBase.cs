/*
 * Declares two enumerations, one for the encoder kind and one for the SSI role, each with zero as
 * Unknown.
 */
using System.Xml.Serialization;
using RalsaVik.Configuration.Valueitems;
using RalsaVik.Properties;

namespace RalsaVik
{
    public enum QualeliaUcoEncoderType
    {
        Unknown = 0,
        Incremental = 1,
        Absolute = 2,
    }
    public enum QualeliaUcoSsiMode
    {
        Unknown = 0,
        Master = 1,
        Slave = 2,
    }
}
