// The Dig512 connector grid (qualelia/Utility/Controls/Grid/Dig512SignalGrid.cs) and its older
// subclasses name the signal grid's parts with readable names that the tree holds under obfuscated
// ones: the column layout (iomcm) with its columns (iocbbi), the change of a cell (iomcd) and the
// signal of a row (iocbao). The aliases point those callers at them; no class is written twice.
global using GridDrawParams = iomcm;
global using GridColumnParam = iocbbi;
global using GridInvalidateArgs = iomcd;
global using ioGridCellChange = iomcd;
global using ioGridBandCollection = iomcm;
global using SignalBase = iocbao;

using System.Collections.Generic;
using DevExpress.XtraGrid.Views.Grid;

namespace qualelia.Utility.Controls.Grid
{
    /// <summary>View of the Dig512 grid: the connector rows and, as detail views, the signals of a connector.</summary>
    public class Dig512SignalDetailView : GridView
    {
    }

    /// <summary>Which strips of signals a signal grid shows.</summary>
    public enum GridStripType
    {
        None = 0,
    }

    /// <summary>
    /// Hands a signal grid the signals it shows (SetAdapter): the signals of the active strip, and
    /// whether they may be edited.
    /// </summary>
    public abstract class GridSignalAdapter
    {
        public abstract bool IsReadOnly { get; }

        public abstract SignalBase[] GetSignalsFromAdapter(GridStripType stripType, bool evenlyStrips);
    }

    /// <summary>
    /// An adapter whose rows are connectors: some columns of a connector row stand for its first
    /// signal (IsColumnConnectorEditable) and are set on it directly (SetColumnConnectorCell).
    /// </summary>
    public abstract class ConnectorSignalAdapter : GridSignalAdapter
    {
        public abstract bool IsColumnConnectorEditable(string fieldName);

        public abstract void SetColumnConnectorCell(string fieldName, SignalBase signal);
    }

    /// <summary>The adapter of the Dig512 grid: its connectors, each with its signals.</summary>
    public abstract class Dig512SignalAdapter : ConnectorSignalAdapter
    {
        public abstract qualelia.IoConfiguration.CDig512Connector[] GetDig512Connectors();
    }
}
