// The text of a FOB-SD configuration error code (SDConfigDiag.ConfigError, a channel's ErrorCode) as the link
// pages show it: ioczp.ioca(code). ioczp's instance property ioca (the BGT name) has the same name, so the
// static is an extension of the type.
internal static class ioczpErrorText
{
    extension(ioczp)
    {
        public static string ioca(int errorCode)
        {
            return string.Format("{0} : 0x{1}", iomf.ioma("error"), errorCode.ToString("X4"));
        }
    }
}
