using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;
using qualelia;
using qualelia.Client.IoManager;

/// <summary>
/// Preprocessor manager of a device position: edits the preprocessor settings of the device (shown in a
/// property grid) that the configuration's preprocessor list holds; read only when asked.
/// </summary>
public class iomapc : PropertyGridForm
{
    public iomapc(object preprocessors, bool readOnly, object deviceSettings)
        : base(iomf.ioma("Preprocessors"), new Size(480, 520), deviceSettings ?? preprocessors, readOnly)
    {
    }
}
