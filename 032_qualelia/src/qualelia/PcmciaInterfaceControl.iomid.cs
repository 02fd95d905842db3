namespace qualelia
{
    // The PCMCIA card's page (qualelia/iomkn.cs) as a page of the main window's panel: it is handed the card's
    // interface, whose id is the document id the page reads the card with (iomid.iomax: SetDescriptionParameters;
    // the page edits nothing, so iomay stores nothing), asks for its diagnose data (iomih.ionl: UpdateDiagnose) and
    // shows the answers (iomac: UpdateControl).
    public partial class PcmciaInterfaceControl : iomid, iomih
    {
        /// <summary>The card as the page's document: its id is the interface's address.</summary>
        private sealed class CardDocument : IDoc
        {
            public CardDocument(iocarg card)
            {
                Id = (int)card.iocb;
            }

            public int Id { get; }
        }

        void iomid.iomax(object data, object context) => SetDescriptionParameters(data is iocarg card ? new CardDocument(card) : data, null);

        void iomid.iomay() { }

        void iomih.ionl(IDiagnoseProvider provider) => UpdateDiagnose(provider);

        void iomih.iomac(string name, int id, object[] results) => UpdateControl(name, id, results);
    }
}
