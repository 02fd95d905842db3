using System;

namespace cytaRio.Shared.PQU
{
    /// <summary>
    /// Grid Metadata
    /// </summary>
    [Serializable]
    public abstract class GridMetadata
    {
        #region ids

        /// <summary>
        /// GridMetadata _moduleNr
        /// </summary>
        public int ModuleNr;

        /// <summary>
        /// Name pairs with ModuleNr to identify the grid module; both are set only through the
        /// constructor.
        /// </summary>
        public string Name;

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="GridMetadata"/> class.
        /// </summary>
        public GridMetadata(int moduleNr, string name)
        {
            this.ModuleNr = moduleNr;
            this.Name = name;
        }

    }

    /// <summary>
    /// Represents grid meta data.
    /// </summary>
    [Serializable]
    public class PQUGridMetadata : GridMetadata
    {
        /// <summary>
        /// PQUGridMetadata _deviceModuleNr
        /// </summary>
        public int DeviceModuleNr;

        /// <summary>
        /// PQUGridType _type
        /// </summary>
        public PQUGridType GridType;

        /// <summary>
        /// Initializes a new instance of the <see cref="PQUGridMetadata"/> class.
        /// </summary>
        public PQUGridMetadata(int modNr, string name, int deviceModNr, PQUGridType gridType) : base(modNr, name)
        {
            // DeviceModuleNr links this grid to its owning device by number, not by reference, so
            // it stays serializable on its own.
            this.DeviceModuleNr = deviceModNr;
            this.GridType = gridType;
        }
    }
}
