using System;

namespace qualelia.Client.IoManager
{
    /// <summary>Asks a page for the columns of its reset grid: the page fills gridParams.</summary>
    public class GenericGridControlParameters : EventArgs
    {
        public GenericGridControlParameters(GridParams gridParams)
        {
            this.gridParams = gridParams;
        }

        public readonly GridParams gridParams;
    }
}
