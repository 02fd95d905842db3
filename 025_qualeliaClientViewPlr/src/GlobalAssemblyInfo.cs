extern alias qualeliaLoggerAlias;

using System;
using System.Reflection;
using System.Runtime.CompilerServices;

[assembly:
                System.Reflection.AssemblyCompanyAttribute("qualelia AG"),
                System.Reflection.AssemblyTrademarkAttribute(""),
                System.Reflection.AssemblyVersionAttribute("7.3.16.0"),
                System.Reflection.AssemblyFileVersionAttribute("24222.517.347.1407"),
                System.Reflection.AssemblyInformationalVersionAttribute("Version 7.3.16 (24222.517.347.1407)")
]

[assembly: qualeliaLoggerAlias::log4net.Config.Repository("All")]

[assembly: System.Reflection.AssemblyTitleAttribute("draleTor")]
[assembly: System.Reflection.AssemblyProductAttribute("qualelia Viewer Component Libraries")]
[assembly: System.Reflection.AssemblyConfigurationAttribute("Pristine Release@24222.517.347.1407")]
[assembly: System.Reflection.AssemblyDescriptionAttribute("qualelia Viewer Component Libraries")]

[assembly: System.CLSCompliant(false)]
[assembly:
    System.Resources.NeutralResourcesLanguageAttribute(
        "en-US")]
