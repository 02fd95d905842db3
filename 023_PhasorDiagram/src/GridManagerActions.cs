namespace PhasorDiagram
{
    /// <summary>
    /// This class describes a set of actions that can be applied on a GridManager.
    /// </summary>
    public class GridManagerActions
    {
        /// <summary>
        /// Each flag asks the grid manager for one separate kind of update; the constructor sets
        /// them all to the same value.
        /// </summary>
        public bool invalidatePhasorGraphs;
        public bool invalidatePhasorTable;
        public bool refreshPhasorTable;
        public bool layoutGridManager;

        /// <summary>
        /// Constructs the set of actions with an initial value for all actions.
        /// </summary>
        public GridManagerActions(bool initialValue)
        {
            this.invalidatePhasorGraphs = initialValue;
            this.invalidatePhasorTable = initialValue;
            this.refreshPhasorTable = initialValue;
            this.layoutGridManager = initialValue;
        }

        /// <summary>
        /// Use this setter if all invalidate actions has the same value.
        /// </summary>
        public bool InvalidateAll
        {
            // Sets both invalidate flags but leaves the refresh and layout flags as they are.
            set
            {
                this.invalidatePhasorGraphs = value;
                this.invalidatePhasorTable = value;
            }
        }

        /// <summary>
        /// Use this setter if all layout actions has the same value.
        /// </summary>
        public bool LayoutAll
        {
            set
            {
                this.layoutGridManager = value;
            }
        }
        /// <summary>
        /// Use this setter if all refresh actions has the same value.
        /// </summary>
        public bool RefreshAllTables
        {
            set
            {
                this.refreshPhasorTable = value;
            }
        }

    }
}
