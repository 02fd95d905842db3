namespace qualelia.Client
{
    // The fibre-optic link page as a page of the main window: loaded with the link of its tree node,
    // asking for and taking the link's diagnose answers.
    partial class Fox32LinkControl
    {
        void iomid.iomax(object data, object context) => OnInit(new Fox32LinkTreeNode(data as iocals ?? (context as iocalv)?.Links[0]), context);

        void iomid.iomay() => OnApply();

        void iomih.ionl(IDiagnoseProvider provider) => RequestDiagnostics(provider);

        void iomih.iomac(string name, int id, object[] results) => OnAnswerDiagnostics(name, id, results);
    }
}
