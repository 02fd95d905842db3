// The virtual interface page (qualelia/Client/iomfl.cs, VirtualInterfaceControl): the load of the modules of a
// virtual interface, as the server computes them (DiagnoseRequestType.VirtualItfLoad).
// The interface it shows is the configuration's interface (iocarg) of type Virtual.
global using CVirtualItf = iocarg;
// It draws a module type's signal tree image as ModuleTypeImageIndex: the image lookup ImageProvider.
global using ModuleTypeImageIndex = qualelia.Utility.ImageProvider;

using System;
using qualelia;
using qualelia.IoConfiguration;

namespace qualelia.Data
{
    /// <summary>The computation load of a virtual interface: its modules' and the total one (a fraction: 0.25 is 25 %).</summary>
    [Serializable]
    public class CVirtualItfLoad
    {
        public CVirtualModLoad[] Modules = new CVirtualModLoad[0];
        public float TotalLoad;
    }

    /// <summary>The computation load of one module of a virtual interface: its name, type, signal count and load (a fraction).</summary>
    [Serializable]
    public class CVirtualModLoad
    {
        public string Name;
        public ModuleType ModType;
        public int NrSignals;
        public float Load;
    }
}

namespace qualelia.Client
{
    // The main window's panel shows the page (iomid) and hands it the diagnose provider and the answers (iomih);
    // the page's own names are those of IIoInterfaceControl and of an older form of IDiagnoseClient.
    internal partial class VirtualInterfaceControl : iomid, iomih
    {
        void iomid.iomax(object data, object context) => UpdateObject(data, context);
        void iomid.iomay() => StopUpdate();
        void iomih.ionl(IDiagnoseProvider provider) => SetDiagnoserLoad(provider);
        void iomih.iomac(string name, int id, object[] results) => UpdateObject(name, id, results);
        void IDiagnoseClient.SetDiagnoseProvider(IDiagnoseProvider provider) => SetDiagnoserLoad(provider);
        void IDiagnoseClient.OnDiagnoseResult(string key, int index, object[] values) => UpdateObject(key, index, values);
    }
}
