using System;

namespace qualelia.Plugins
{
    /// <summary>The capture server search button: its click is SearchFinished; ExtendedSearch also searches outside the local subnet.</summary>
    internal class qualeliaCaptureServerSearchButton : NetworkSearchButton
    {
        public event EventHandler SearchFinished
        {
            add { SearchClick += value; }
            remove { SearchClick -= value; }
        }

        public bool ExtendedSearch => SearchOutside;
    }
}
