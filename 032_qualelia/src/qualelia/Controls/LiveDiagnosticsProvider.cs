using System.Windows.Forms;
using qualelia.IoConfiguration;

namespace qualelia.Controls
{
    /// <summary>
    /// Live diagnostics of a FLEX unit link on a page of its own: TabContents is what the page's
    /// diagnostics tab shows; StartLiveDiag begins showing the link's live values, StopLiveDiag ends it.
    /// </summary>
    public abstract class LiveDiagnosticsProvider
    {
        public abstract Control TabContents { get; }

        public abstract void StartLiveDiag(FlexUnitLink link);

        public abstract void StopLiveDiag();
    }
}
