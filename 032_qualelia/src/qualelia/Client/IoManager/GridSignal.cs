using System;
using qualelia.IoConfiguration;

namespace qualelia.Client.IoManager
{
    /// <summary>
    /// The signal grid of the FLEX module pages (the module page's signal grid z): a signal cell the user changed
    /// is reported as CellValueChanged (the signal, the changed property, its new value), and each cell text the
    /// grid asks for as CellValueNeeded, so the page can bring the shown values up to date first.
    /// </summary>
    public class GridSignal : z
    {
        /// <summary>A signal cell was changed: the signal of the row, the property (column) and the value entered.</summary>
        public class CellValueChangedEventArgs : EventArgs
        {
            public CellValueChangedEventArgs(iocbao signal, string name, object value)
            {
                Signal = signal;
                Name = name;
                Value = value;
            }

            public iocbao Signal { get; private set; }
            public string Name { get; private set; }
            public object Value { get; private set; }
        }

        public GridSignal()
        {
            iomh += (sender, e) => CellValueChanged?.Invoke(this, new CellValueChangedEventArgs(e.ioma, e.iomb, e.iomc));
            iomk += (sender, e) => CellValueNeeded?.Invoke(this, e);
        }

        public event EventHandler<CellValueChangedEventArgs> CellValueChanged;

        /// <summary>The grid asks for the text of a cell (an iomck: its column, row and text).</summary>
        public event EventHandler<iomck> CellValueNeeded;
    }
}
