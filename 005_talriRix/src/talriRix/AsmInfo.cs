// -----------------
// AsmInfo
// -----------------

using System;

namespace talriRix
{
    static class AsmInfo
    {
        internal const string Version = "1.0.0";
        internal const string BetaTag = ""; //-alpha, -beta, etc or empty
    }
}
