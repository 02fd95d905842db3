using System.Collections.Generic;
using System.Linq;
using qualelia;
using qualelia.Capture.MachineVision;
using qualelia.IoConfiguration;

/// <summary>
/// What a machine vision module takes from the program information of its server (MVGetProgramInfo): the exchange
/// module it is set to (GetMVConfigurations) and, from it, its program, module and signals (SetMVConfigurations).
/// The program information is the capture library's, the module the configuration's, so these live beside the pages.
/// </summary>
internal static class MVModuleConfigurations
{
    /// <summary>The program's exchange module the module takes its data from (by id, else by name); null when the program has none such.</summary>
    public static CMVModuleInfo GetMVConfigurations(this qualeliaMachineVisionModuleConfig module, MVProgramInfo info)
    {
        CMVModuleInfo[] modules = info.InputModules ?? new CMVModuleInfo[0];
        return modules.FirstOrDefault(m => m.Id == module.ModuleId) ?? modules.FirstOrDefault(m => m.Name == module.ModuleName);
    }

    /// <summary>Sets the module to the program and its exchange module; with makeSignals also its signals, one per value.</summary>
    public static void SetMVConfigurations(this qualeliaMachineVisionModuleConfig module, MVProgramInfo info, bool makeSignals, IList<string> signalNames)
    {
        CMVModuleInfo exchange = module.GetMVConfigurations(info);
        if (exchange == null)
            return;
        module.ProgramId = info.Id;
        module.ProgramName = info.Name ?? "";
        module.ModuleId = exchange.Id;
        module.ModuleName = exchange.Name ?? "";
        if (makeSignals)
            module.SetValueSignals(exchange.ValueCount, exchange.Text, signalNames);
    }
}
