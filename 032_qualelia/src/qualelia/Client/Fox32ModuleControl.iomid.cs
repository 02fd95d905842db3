namespace qualelia.Client
{
    // The fibre-optic module page as a page of the main window: loaded with the module of its tree node,
    // applied (OnApply), asking for and taking its diagnose answers.
    partial class Fox32ModuleControl
    {
        void iomid.iomax(object data, object context) => OnInit(new CEthercatModuleTreeNode(context as iocalv ?? (data as iocals)?.ioca), context);

        void iomid.iomay() => OnApply();

        void iomih.ionl(IDiagnoseProvider provider) => RequestDiagnostics(provider);

        void iomih.iomac(string name, int id, object[] results) => OnAnswerDiagnostics(name, id, results);
    }
}
