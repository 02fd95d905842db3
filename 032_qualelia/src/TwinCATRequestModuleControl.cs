/*
 * Editor for request-type TwinCAT modules. It swaps in a request connection control and no
 * diagnostics panel, and writes diagnostic values straight into the request table instead. A data
 * request from the connection control triggers a module update, and a reply is used only when its
 * id matches the current diagnostic request.
 */
using System;
using System.Windows.Forms;

class TwinCATRequestModuleControl : TwinCATXplorerModuleControl
{
    public TwinCATRequestModuleControl()
    {
        this.InitializeComponent();

        this.symbolTable.TableUpdated += InitializeComponent;
        this.iec61131Table.TableUpdated += InitializeComponent;
    }

    private void InitializeComponent()
    {
        this.Name = "TwinCATRequestModuleControl";
    }

    /// <summary>
    /// Runs from the base constructor as a virtual call, before this class's constructor body.
    /// Leaving diagPanel null keeps the base from creating a diagnostics tab and from handing a
    /// module to a panel on activation.
    /// </summary>
    protected override void addDiagnosticTab()
    {
        var control = new TwinCATRequestConnectionControl();
        control.RequestData += this.diagnostics_RequestData;
        this.connControl = control;
        this.diagPanel = null;
    }

    void diagnostics_RequestData(Object sender, EventArgs e)   
    {
        this.updateModule(this.currentModule);
    }

    protected override void onGetDiagnosisValues(qualelia.IDiagnoseProvider prov, System.Collections.Generic.List<qualelia.DiagnoseRequest> makeRequest, ref int nr)
    {
        if (this.currentModule != null && this.currentModule.Type == qualelia.IoConfiguration.ModuleType.TwincatRequest)
        {
            this.requestTable.AddDiagnosticRequests(this.currentModule, this.signalDirection, makeRequest, s =>
            {
                // Inactive signals get NaN as their current value and make the callback return
                // false; active signals return true.
                if (!s.Active)
                    s.CurrentValue = double.NaN;
                return s.Active;
            });
        }
    }

    public override void onDiagnosticValues(string IP, int id, object[] values)
    {
        if (id != this.diagnosticRequestId)
            return;
        if (this.currentModule != null && this.currentModule.Type == qualelia.IoConfiguration.ModuleType.TwincatRequest)
        {
            this.requestTable.SetDiagnosticValues(values);
            if (!this.Disposing)
                this.onEditDataChanged();
        }
    }

    /// <summary>
    /// Refills the edit control only when the Active property of a request-type current module
    /// changes; other property changes are ignored.
    /// </summary>
    void currentModule_PropertyChanged(object sender, ModulePropertyChangedEventArgs e)
    {
        if (e.PropertyName == "Active" && this.currentModule != null && this.currentModule.Type == qualelia.IoConfiguration.ModuleType.TwincatRequest)
        {
            this.fillEditControl(false);
        }
    }
}
