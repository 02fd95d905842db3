using System;
using System.Reflection;
using System.Runtime.InteropServices;

[assembly: AssemblyProduct("qualelia CaptureCAM Software Suite")]
[assembly: AssemblyCompany("qualelia AG")]
[assembly: AssemblyCopyright("Copyright Â© 2005-2019 qualelia AG")]
[assembly: ComVisible(false)]
[assembly: CLSCompliant(true)]
