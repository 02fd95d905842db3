/*
 * Diagnostic view for an S7 analyzer module. iomar adds one diagnostic request for the module's
 * analyzer signal. iomac receives the answer in args[0], copies its counters into the signals and
 * states of the module's first link, and redraws through iomaj. iomae reloads the module when its
 * Connection property changes.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using qualelia.Plugins;
using qualelia;
using qualelia.Data;
using qualelia.IoConfiguration;
using qualelia.Utility;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraGrid.Columns;
using qualelia.DeviceControls;

internal class iomadx : iomjl
{
  private object _cyclicLock = new object();

  public iomadx()
  {
  }

  protected override void iomae(object sender, PropertyValueChangedEventArgs e)
  {
    if (e.ChangedItem.PropertyDescriptor.Name == "Connection")
    {
      iomh(iomcz);
      ioml();
    }
    base.iomae(sender, e);
  }

  protected override void iomar(IDiagnoseProvider provider,
    List<DiagnoseRequest> requests, ref int count)
  {

    var analyzer = iomcz as iocayp;
    // Nothing is requested when the module is not an iocayp or its signal id is unassigned.
    if (analyzer == null || analyzer.ioca == SignalId.Unassigned)
      return;

    DiagnoseRequest rq = new DiagnoseRequest();
    rq.RequestType = DiagnoseRequestType.S7Analyzer;
    rq.Size = 1;
    // The analyzer is addressed by the signal id's module number in Id and its signal number in
    // Offset.
    rq.Id = (int)analyzer.ioca.ModuleNr;
    rq.Offset = (int)analyzer.ioca.SignalNr;
    requests.Add(rq);
  }

  public override void iomac(
    string name, int index, object[] args)
  {
    if(args == null || args.Length == 0)
      return;
    var analyzers = args[0] as List<CS7AnalyzerDiag>;
    // The indices are fixed: the first link needs at least 12 signals, each an iocbao, in the
    // order written below, plus at least 2 states (connected, active).
    iocbap[] sigs = iomcz.Links[0].iocag;
    iocbao[] states = iomcz.Links[0].iocah;
    if(analyzers != null && analyzers.Count > 0 && analyzers[0] != null)
    {
      CS7AnalyzerDiag analyzer = analyzers[0];
      ((iocbao)sigs[0]).CurrentValue = analyzer.Errors;
      ((iocbao)sigs[1]).CurrentValue = analyzer.Reads;
      ((iocbao)sigs[2]).CurrentValue = analyzer.Writes;
      ((iocbao)sigs[3]).CurrentValue = analyzer.WriteLost;
      ((iocbao)sigs[4]).CurrentValue = analyzer.UpdateTime;
      ((iocbao)sigs[5]).CurrentValue = analyzer.ActUpdateTime;
      ((iocbao)sigs[6]).CurrentValue = analyzer.ActCycle;
      ((iocbao)sigs[7]).CurrentValue = analyzer.AvgCycle;
      ((iocbao)sigs[8]).CurrentValue = analyzer.MinCycle;
      ((iocbao)sigs[9]).CurrentValue = analyzer.MaxCycle;
      ((iocbao)sigs[10]).CurrentValue = analyzer.InputDataLength;
      ((iocbao)sigs[11]).CurrentValue = analyzer.OutputDataLength;

      states[0].CurrentValue = analyzer.Connected ? 1 : 0;
      states[1].CurrentValue = analyzer.Active ? 1 : 0;
    }
    else
    {
      // Without a usable result every signal and state becomes NaN instead of keeping stale
      // values.
      foreach(iocbap sig in sigs)
        ((iocbao)sig).CurrentValue = double.NaN;
      foreach(iocbao diagState in states)
        diagState.CurrentValue = double.NaN;
    }
    if(!Disposing)
      iomaj();
  }
}
