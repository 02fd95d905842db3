using System.Reflection;
using talriRix;

[assembly: AssemblyTitle("talriRix")]
[assembly: AssemblyProduct("talriRix")]
[assembly: AssemblyVersion(AsmInfo.Version)]
[assembly: AssemblyFileVersion(AsmInfo.Version)]
[assembly: AssemblyInformationalVersion(AsmInfo.Version + AsmInfo.BetaTag)]
