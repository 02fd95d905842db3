using System;
using System.Collections.Generic;
using System.Xml;
using cytaRio.Shared.PQU;
using qualelia.Client.Data;

namespace PhasorDiagram
{
    /// <summary>
    /// This class provides acces to the internal grid class with the specified functionality required to
    /// control a grid for the components that have a reference to a grid.
    /// Access to internal classes is needed because of GridManager methodes which haven't been implemented public
    /// </summary>
    public abstract class Grid
    {
        /// <summary>
        /// The GridManager is set at construction and used to reach the view host for module
        /// lookups.
        /// </summary>
        internal GridManager gridManager;

        internal Grid(GridManager gridManager)
        {
            this.gridManager = gridManager;
        }

        /// <summary>
        /// Disposes the grid
        /// </summary>
        internal abstract void Dispose();

        /// <summary>
        ///  If grid is configured the diagram can be plotted
        /// </summary>
        internal abstract bool HasConfiguredGrid();

        /// <summary>
        /// Retrieves the die actual prozess data
        /// </summary>
        internal abstract void RefreshClientInfo();

        /// <summary>
        /// Gets the title which shell appear as a caption for the graph type
        /// </summary>
        internal virtual string Title { get; }

        /// <summary>
        /// Fetches a list of all available configured graph types for a grid component
        /// </summary>
        internal abstract List<GraphType> GetConfiguredGraphTypes();

        /// <summary>
        /// Fetches a list of all available supported graph types for a grid component
        /// </summary>
        internal abstract List<GraphType> GetSupportedGraphTypes();

        /// <summary>
        /// Updates the phasors of a phasor diagram
        /// </summary>
        internal abstract void UpdatePhasors(List<Phasor> phasors);

        /// <summary>
        /// Updates the value vectors of a power diagram
        /// </summary>
        internal abstract void UpdatePowerVectors(List<PowerVector> powerVectors);

        /// <summary>
        /// Updates the symmetric component vectors of a symmetric diagram
        /// </summary>
        internal abstract void UpdateSymmetryVectors(List<SymmetryVector> symmetryVectors);

        /// <summary>
        /// Stores the values associated with PQU basic inputs
        /// </summary>
        internal abstract void UpdateSingleValues(Dictionary<PQUInput, List<SingleValue>> singleValues);

        // settings handling

        /// <summary>
        /// serializes the settings for a certain grid component that shall be used in the diagram with
        /// a specified graph type
        /// </summary>
        internal abstract void SaveToXml(XmlTextWriter xmlOut);

        /// <summary>
        /// deserializes the settings for a certain grid
        /// </summary>
        internal abstract void LoadFromXml(XmlNode xmlIn);

        /// <summary>
        /// Gets whether the grid ID is empty
        /// </summary>
        internal virtual bool EmptyGridId { get; }

        /// <summary>
        /// Gets or sets the grid ID
        /// </summary>
        internal virtual String Id { get; set; }

        /// <summary>
        /// Gets the (specific) module number of a grid
        /// </summary>
        internal int GridModuleNr
        {
            // Resolves the module number through the view host's IModuleNumberProvider service;
            // the result is -1 when the host or the service is not available.
            get { return GetModuleNrOfId(this.Id, gridManager.Manager.View.Host3); }
        }

        /// <summary>
        /// returns the module number of grid with the specified id or -1 if module could not be found
        /// </summary>
        internal static int GetModuleNrOfId(String id, qualelia.Client.View.IViewHost3 viewHost3)
        {
            // Either a missing host or a missing provider returns -1 instead of throwing, so
            // callers must handle -1.
            if (viewHost3 == null)
                return -1;

            IModuleNumberProvider prov = viewHost3.GetService(typeof(IModuleNumberProvider)) as IModuleNumberProvider;
            if (prov == null)
                return -1;
            return prov.GetModuleNumber(id);
        }

        internal abstract string GetTabControlTitle(GraphType graphType);

        internal virtual SpecificSettings SpecificSettings { get; }

        /// <summary>
        /// Returns an empty string for any graph type that has no localized title.
        /// </summary>
        internal static string GetDefaultTabControlTitle(GraphType graphType)
        {
            if (graphType == GraphType.Phasors)
            {
                return PhasorDiagram.Properties.Resources.Phasor;
            }
            else if (graphType == GraphType.PowerAll)
            {
                return PhasorDiagram.Properties.Resources.Power;
            }
            else if (graphType == GraphType.PowerP1)
            {
                return PhasorDiagram.Properties.Resources.PowerP1;
            }
            else if (graphType == GraphType.PowerP2)
            {
                return PhasorDiagram.Properties.Resources.PowerP2;
            }
            else if (graphType == GraphType.PowerP3)
            {
                return PhasorDiagram.Properties.Resources.PowerP3;
            }
            else if (graphType == GraphType.Symmetry)
            {
                return PhasorDiagram.Properties.Resources.Symmetry;
            }
            return string.Empty;
        }
    }
}
