/*
 * Lists three pause outcomes; Unknown is first, so it is the default value of the enum.
 */
using System.Windows.Forms;
using Microsoft.Win32;

using qualelia.Utility;
using qualelia.Client.Data;
using qualelia.View.Utility;
using qualelia.Client.View;
using qualelia.Logging;

using cytaRio.Shared.Inspectra;
using cytaRio.Shared.Output;

using belneRa;
using DevExpress.XtraEditors;
using qualelia.View.FFT.Dialogs;

namespace qualelia.View.FFT
{
    public enum PauseResult
    {
        Unknown,
        Resume,
        Pause
    }
}
