/*
 * Keeps a phasor view's measured-value objects: phasors, power vectors, symmetry vectors and
 * single values grouped per input. It also keeps the current grid, which this code creates only as
 * a WagoGrid or a PQUGrid, either from a dropped id or from saved XML. Pause, resume, time
 * advance, dispose, channel collection and XML save/load are passed on to every value object.
 * Refresh methods let the grid rewrite the object lists and then rebuild the matching table
 * datasource inside a BeginRemoveReferences/EndRemoveReferences pair on the view's provider. Graph
 * managers are built once in the constructor with the phasor manager first, and Init must run
 * before the active graph manager is used.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using System.Xml;

using DevExpress.XtraGrid;

using qualelia;
using qualelia.Client.Data;
using qualelia.Client.View;
using qualelia.Controls;
using qualelia.Data;
using qualelia.Data.Exceptions;
using qualelia.Logging;
using qualelia.Plugins;
using qualelia.Utility;
using qualelia.View.Utility;
using cytaRio.Shared;
using cytaRio.Shared.PQU;


namespace PhasorDiagram
{
    /// <summary>
    /// Central coordinator that the graph managers, tables and grid layout receive as their owner,
    /// so they can reach the value lists, grid and settings through it.
    /// </summary>
    class GridManager
    {
        #region Members ready for dispose
        /// <summary>
        /// Host manager giving access to the view, its provider and services, the tab layout and
        /// the resource objects.
        /// </summary>
        private Manager manager;
        #endregion

        #region Members
        
        private List<Phasor> phasors;
        private List<PowerVector> powerVectors;
        private List<SymmetryVector> symmetryVectors;
        /// <summary>
        /// Single values grouped by input; each list is searched by function in GetSingleValue and
        /// filled per input by LoadFromXml.
        /// </summary>
        private Dictionary<PQUInput, List<SingleValue>> singleValues;

        private TableManager tableManager;
        private GridLayoutManager gridLayoutManager;
        /// <summary>
        /// Stays null until Init, which sets it to the first graph manager; ActiveGraphType's
        /// getter and AdvanceTime dereference it.
        /// </summary>
        private GraphManager activeGraphManager;
        private List<GraphManager> graphManagers;
        
        /// <summary>
        /// Stays null until an id is dropped or a saved grid is loaded; the grid-dependent members
        /// check for null and fall back to defaults.
        /// </summary>
        private Grid grid;

        private GridDisplaySettings displaySettings;

        #endregion

        #region Constructor
        public GridManager(Manager manager)
        {
            this.manager = manager;
            graphManagers = new List<GraphManager>();

            // needs to know the manager above
            gridLayoutManager = new GridLayoutManager(this);
            tableManager = new TableManager(this);
            phasors = new List<Phasor>();
            powerVectors = new List<PowerVector>();
            symmetryVectors = new List<SymmetryVector>();
            singleValues = new Dictionary<PQUInput, List<SingleValue>>();

            grid = null;

            // Display settings start from defaults for the host and are later replaced by clones
            // in ApplyDisplaySettings or read from XML.
            displaySettings = new GridDisplaySettings(manager.View.PLRHost);
            
            this.CreateGraphManagers();
        }

        /// <summary>
        /// Creates one graph manager for each type in GetAllGraphTypes, in that list's order, so
        /// index 0 holds the GraphPhasorManager that Init and the GraphPhasorManager property
        /// expect there.
        /// </summary>
        private void CreateGraphManagers()
        {
            List<GraphType> supportedGraphTypes = GetAllGraphTypes();
            for (int i = 0; i < supportedGraphTypes.Count; i++)
            {
                GraphType graphType = supportedGraphTypes[i];
                GraphManager createdGraphManager = null;
                if (graphType == GraphType.Phasors)
                {
                    createdGraphManager = new GraphPhasorManager(this);
                }
                else if (graphType == GraphType.Symmetry)
                {
                    createdGraphManager = new GraphSymmetryManager(this);
                }
                else
                {
                    // The remaining types, PowerAll and PowerP1 to PowerP3, each get a
                    // GraphPowerManager that is told which of them it shows.
                    createdGraphManager = new GraphPowerManager(this, graphType);
                }
                if (createdGraphManager != null)
                {
                    graphManagers.Add(createdGraphManager);
                }
            }
        }

        #endregion

        #region Dispose
        /// <summary>
        /// Disposes every value object and then empties the lists, so later loops such as Pause or
        /// AdvanceTime find nothing to act on.
        /// </summary>
        public void Dispose()
        {
            foreach (Phasor phasor in phasors)
            {
                phasor.Dispose();  // Notify references that we are cleaning up.
            }
            foreach (PowerVector powerVector in powerVectors)
            {
                powerVector.Dispose();  // Notify references that we are cleaning up.
            }
            foreach (SymmetryVector symmetryVector in symmetryVectors)
            {
                symmetryVector.Dispose();
            }
            foreach (KeyValuePair<PQUInput, List<SingleValue>> input in singleValues)
            {
                foreach (SingleValue singleValue in input.Value)
                {
                    singleValue.Dispose();
                }
            }
            phasors.Clear();
            powerVectors.Clear();
            symmetryVectors.Clear();
            singleValues.Clear();
        }
        #endregion
        #region Init

        /// <summary>
        /// The grid control is set up first, then each graph's controls, then the tables. The
        /// phasor manager becomes active last, which makes ActiveGraphType usable.
        /// </summary>
        public void Init()
        {
            gridLayoutManager.InitGridControl();
            foreach (GraphManager graphManager in graphManagers)
            {
                graphManager.InitControls();
            }

            tableManager.InitializeGrids();

            activeGraphManager = graphManagers[0];
        }
        
        /// <summary>
        /// Returns -1 when no grid exists.
        /// </summary>
        public int GridModuleNr
        {
            get
            {
                if (grid != null)
                {
                    return grid.GridModuleNr;
                }
                else
                {
                    return -1;
                }
            }
        }

        public bool GridIsWago
        {
            get
            {
                return (grid as WagoGrid) != null;
            }
        }

        public bool GridIsPQU
        {
            get
            {
                return (grid as PQUGrid) != null;
            }
        }

        /// <summary>
        /// With no grid, the static default title for the graph type is used.
        /// </summary>
        public string GetTabControlTitle(GraphType graphType)
        {
            if (grid == null)
            {
                return Grid.GetDefaultTabControlTitle(graphType);
            }
            else
            {
                return grid.GetTabControlTitle(graphType);
            }
        }

        #endregion

        #region DisplaySettings

        public GridDisplaySettings GridDisplaySettings
        {
            get
            {
                return displaySettings;
            }
        }

        #endregion

        #region unpauze

        /// <summary>
        /// Decides which tabs LayoutManager.UpdateTabPages builds; without a grid only the Phasors
        /// tab is offered.
        /// </summary>
        public List<GraphType> GetConfiguredGraphTypes()
        {
            if (grid != null)
            {
                return grid.GetConfiguredGraphTypes();
            }
            else
            {
                return new List<GraphType> { GraphType.Phasors };
            }
        }

        /// <summary>
        /// Builds a new list on each call. Its order fixes the order of graphManagers and therefore
        /// which manager sits at index 0.
        /// </summary>
        public List<GraphType> GetAllGraphTypes()
        {
            List<GraphType> allGraphTypes = new List<GraphType>() { GraphType.Phasors, GraphType.PowerAll, GraphType.PowerP1, GraphType.PowerP2,
                                GraphType.PowerP3, GraphType.Symmetry };
            return allGraphTypes;
        }

        public List<GraphType> GetSupportedGraphTypes()
        {
            if (grid != null)
            {
                return grid.GetSupportedGraphTypes();                
            }
            else
            {
                return new List<GraphType> { GraphType.Phasors };
            }
        }

        public CustomPrintControl GridControl
        {
            get
            {
                return gridLayoutManager.GridControl;
            }
        }
        public Manager Manager
        {
            get { return manager; }
        }

        public TableManager TableManager
        {
            get { return tableManager; }
        }

        /// <summary>
        /// Relies on CreateGraphManagers placing the phasor manager first; the as-cast gives null
        /// if that order changes.
        /// </summary>
        public GraphPhasorManager GraphPhasorManager
        {
            get { return graphManagers[0] as GraphPhasorManager; }
        }

        public GridLayoutManager GridLayoutManager
        {
            get { return gridLayoutManager; }
        }

        /// <summary>
        /// The getter needs Init to have run, because activeGraphManager is null before it.
        /// </summary>
        public GraphType ActiveGraphType
        {
            get
            {
                return activeGraphManager.GraphType;
            }
            set
            {
                // Selecting the already active type returns early, so table and layout are not
                // redone on repeated tab events.
                if (activeGraphManager != null && activeGraphManager.GraphType == value)
                {
                    return;
                }

                // The first manager with the requested type becomes active. If none matches, the
                // previous manager stays active, but the table and layout steps below still run.
                foreach (GraphManager graphManager in graphManagers)
                {
                    if (graphManager.GraphType == value)
                    {
                        activeGraphManager = graphManager;
                        break;
                    }
                }
                // The active table is switched first, then a full layout is done, and only then is
                // table visibility updated, so visibility is applied to the new layout.
                tableManager.UpdateActiveTable();
                gridLayoutManager.DoLayout(true);
                tableManager.UpdateTableVisibility();
            }
        }

        public List<GraphManager> GraphManagers
        {
            // Returns a copy, so callers can iterate or change it without touching the internal
            // list.
            get { return new List<GraphManager>(graphManagers); }
        }

        public string Title
        {
            get
            {
                if (grid != null)
                {
                    return grid.Title;
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        public GraphManager ActiveGraphManager
        {
            get
            {
                return activeGraphManager;
            }
        }

        /// <summary>
        /// Gets whether the id can be dragged to this view.
        /// If the id contains a wago block number and the module is found, you can add the id.
        /// If the id contains another type of area number and the module is found, and it isn't a PQU enabled module, you can add the id
        /// </summary>
        /// <returns></returns>
        public bool CanDragId(string id, ChannelType channelType)
        {
            // Service lookups go through the view's Host3 interface, which also resolves the
            // module number of the id.
            IViewHost3 viewHost = this.Manager.View.Host3;

            int gridModuleNr = Grid.GetModuleNrOfId(id, viewHost);
            // A negative module number means the id could not be resolved to a module, so the drop
            // is refused.
            if (gridModuleNr < 0)
            {
                return false;
            }

            // A process-module id is accepted only when the PQU info service is available and the
            // module is not a PQU CPU module. If the service is missing, control falls through to
            // false.
            if (channelType == ChannelType.ProcessModule)
            {
                IPQUInfoProvider pquInfoProvider = viewHost.GetService(typeof(IPQUInfoProvider)) as IPQUInfoProvider;
                if (pquInfoProvider != null)
                {
                    if (pquInfoProvider.IsPQUCPUModule(gridModuleNr))
                    {
                        return false;
                    }
                    return true;
                }
            }
            else if (channelType == ChannelType.Wago)
            {
                return true;
            }

            return false;
        }

        #endregion

        #region Pause/Resume

        /// <summary>
        /// Repaints the shared grid control so it shows the latest values.
        /// </summary>
        public void PaintNewValues()
        {
            this.GridControl.Invalidate();
        }

        /// <summary>
        /// True only while RefreshClientInfo runs; public so other code can tell that a refresh is
        /// in progress.
        /// </summary>
        public bool Refreshing;

        public void Pause()
        {
            foreach (Phasor phasor in phasors)
            {
                phasor.Pause();
            }
            foreach (PowerVector powerVector in powerVectors)
            {
                powerVector.Pause();
            }
            foreach (SymmetryVector symmetryVector in symmetryVectors)
            {
                symmetryVector.Pause();
            }
            foreach (KeyValuePair<PQUInput, List<SingleValue>> inputPair in singleValues)
            {
                foreach (SingleValue singleValue in inputPair.Value)
                {
                    singleValue.Pause();
                }
            }
        }

        /// <summary>
        /// After resuming every value object, the view is repainted at once instead of waiting for
        /// the next time advance.
        /// </summary>
        public void UnPause()
        {
            foreach (Phasor phasor in phasors)
            {
                phasor.UnPause();
            }
            foreach (PowerVector powerVector in powerVectors)
            {
                powerVector.UnPause();
            }
            foreach (SymmetryVector symmetryVector in symmetryVectors)
            {
                symmetryVector.UnPause();
            }
            foreach (KeyValuePair<PQUInput, List<SingleValue>> inputPair in singleValues)
            {
                foreach (SingleValue singleValue in inputPair.Value)
                {
                    singleValue.UnPause();
                }
            }
            PaintNewValues();
        }
        #endregion

        #region Refresh

        /// <summary>
        /// Refreshes the Client info of each ClientInfoObject, and the properties depending on this
        /// (like ChannelNrs which may change when a plugin is compiled, Production Link Name may have changed...
        /// </summary>
        public void RefreshClientInfo()
        {
            // Refreshing is set before any update so code reached during the refresh can see it.
            Refreshing = true;
            if (grid != null)
            {
                grid.RefreshClientInfo();
            }
            // Tab pages are rebuilt after the grid refresh, because the configured graph types
            // come from the grid.
            manager.LayoutManager.UpdateTabPages();

            manager.View.Provider.BeginRemoveReferences();  // use in between to put off the remove of the channels, so refresh of the data grid will prevent invalidate
            // Single values, phasors and vectors are updated in this order. Each update method
            // brackets itself too, and this outer pair spans all three.
            UpdateSingleValues();
            UpdatePhasors();
            UpdateVectors();

            manager.View.Provider.EndRemoveReferences();

            Refreshing = false;
        }

        /// <summary>
        /// Lets the grid rewrite the phasor list for its current modules and then rebuilds the
        /// phasor table from it. With no grid, only the table is rebuilt.
        /// </summary>
        private void UpdatePhasors()
        {
            manager.View.Provider.BeginRemoveReferences();  // use in between to put off the remove of the channels, so refresh of the data grid will prevent invalidate

            if (grid != null)
            {
                // call update phasors for each to know the new module nrs
                grid.UpdatePhasors(phasors);

            }
            // This will call GetVector -> thus fetch data
            tableManager.PhasorTable.UpdateDatasource();
            manager.View.Provider.EndRemoveReferences();
        }

        /// <summary>
        /// Single values feed the symmetry table, so this rebuilds the same datasource as
        /// UpdateSymmetryVectors.
        /// </summary>
        public void UpdateSingleValues()
        {
            manager.View.Provider.BeginRemoveReferences();
            if (grid != null)
            {
                grid.UpdateSingleValues(singleValues);
                
            }
            // This will call GetVector -> thus fetch data
            tableManager.SymmetryTable.UpdateDatasource();
            manager.View.Provider.EndRemoveReferences();
        }

        /// <summary>
        /// Power vectors are updated before symmetry vectors, inside one outer reference-removal
        /// bracket.
        /// </summary>
        public void UpdateVectors()
        {
            manager.View.Provider.BeginRemoveReferences();
            // With no grid, only the power table is rebuilt from the unchanged list.
            UpdatePowerVectors();
            UpdateSymmetryVectors();
            manager.View.Provider.EndRemoveReferences();
        }

        public void UpdatePowerVectors()
        {
            manager.View.Provider.BeginRemoveReferences();  // use in between to put off the remove of the channels, so refresh of the data grid will prevent invalidate
            if (grid != null)
            {
                // call update for each to know the new module nrs
                grid.UpdatePowerVectors(powerVectors);

            }

            tableManager.PowerTable.UpdateDatasource();
            manager.View.Provider.EndRemoveReferences();
        }

        public void UpdateSymmetryVectors()
        {
            manager.View.Provider.BeginRemoveReferences();  // use in between to put off the remove of the channels, so refresh of the data grid will prevent invalidate
            if (grid != null)
            {
                // call update phasors for each to know the new module nrs
                grid.UpdateSymmetryVectors(symmetryVectors);
            }
            // This will call GetVector -> thus fetch data
            tableManager.SymmetryTable.UpdateDatasource();
            manager.View.Provider.EndRemoveReferences();
        }
        #endregion

        #region AdvanceTime
        /// <summary>
        /// Advance the time referenece for the new channel values
        /// </summary>
        /// <param name="timeRef"></param>
        public void AdvanceTime(long timeRef)
        {
            // The first time advance after LoadFromXml reports the loaded channels to the manager
            // once. The flag is cleared before the call so it fires only one time.
            if (bLoadedFromXml)
            {
                bLoadedFromXml = false;  // no proper json response possible, so do it now 
                manager.OnChannelsUpdated();
            }

            // On a PQU grid, each group advances only when its display setting shows it. Single
            // values follow the symmetry setting, because they feed the symmetry table.
            if (grid is PQUGrid)
            {
                if (displaySettings.ShowPQUPhasor)
                {
                    foreach (Phasor phasor in phasors)
                    {
                        phasor.AdvanceTime(timeRef);
                    }
                }
                if (displaySettings.ShowPQUPower)
                {
                    foreach (PowerVector powerVector in powerVectors)
                    {
                        powerVector.AdvanceTime(timeRef);
                    }
                }
                if (displaySettings.ShowPQUSymmetry)
                {
                    foreach (SymmetryVector symmetryVector in symmetryVectors)
                    {
                        symmetryVector.AdvanceTime(timeRef);
                    }
                    foreach (KeyValuePair<PQUInput, List<SingleValue>> inputPair in singleValues)
                    {
                        foreach (SingleValue singleValue in inputPair.Value)
                        {
                            singleValue.AdvanceTime(timeRef);
                        }
                    }
                }
            }
            else if (grid is WagoGrid)
            {
                // On a Wago grid only power vectors advance. With no grid nothing advances, but
                // the active graph is still repainted.
                foreach (PowerVector powerVector in powerVectors)
                {
                    powerVector.AdvanceTime(timeRef);
                }
            }

            // Needs Init to have run, since ActiveGraphManager is null before it.
            this.ActiveGraphManager.Graph.Invalidate();
        }
        #endregion

        #region GetVectors

        /// <summary>
        /// Get the phasors which are enabled and have a current or current and voltage value
        /// </summary>
        /// <returns></returns>
        private List<Phasor> GetPhasors(bool bEnableReq, bool bAvailableReq)
        {
            // A false flag switches that filter off. For example, (true, false) returns the
            // enabled phasors whether or not they are available, and (false, false) returns every
            // phasor. The list order is kept.
            List<Phasor> visiblePhasors = new List<Phasor>();

            foreach (Phasor phasor in phasors)
            {
                if (!bEnableReq || phasor.Enabled)
                {
                    if (!bAvailableReq || phasor.Available)
                    {
                        visiblePhasors.Add(phasor);
                    }
                }
            }
            return visiblePhasors;
        }

        public List<Phasor> GetAvailablePhasors()
        {
            return GetPhasors(true, true);
        }

        public List<Phasor> GetEnabledPhasors()
        {
            return GetPhasors(true, false);
        }


        /// <summary>
        /// Get the power vectors which are enabled and have a value
        /// </summary>
        /// <returns></returns>
        private List<PowerVector> GetPowerVectors(bool bEnableReq, bool bAvailableReq)
        {
            // Same filter rules as GetPhasors, applied to the power vectors.
            List<PowerVector> visiblePowerVectors = new List<PowerVector>();

            foreach (PowerVector powerVector in powerVectors)
            {
                if (!bEnableReq || powerVector.Enabled)
                {
                    if (!bAvailableReq || powerVector.Available)
                    {
                        visiblePowerVectors.Add(powerVector);
                    }
                }
            }
            return visiblePowerVectors;
        }


        public List<PowerVector> GetAvailablePowerVectors()
        {
            return this.GetPowerVectors(true,true);
        }

        /// <summary>
        /// Works on the new filtered list, so removals do not touch powerVectors. It walks
        /// backwards so RemoveAt never skips the element that follows a removed one.
        /// </summary>
        public List<PowerVector> GetAvailablePowerVectors(PQUInput input)
        {
            List<PowerVector> vectors = GetPowerVectors(true, true);
            for (int i = vectors.Count - 1; i >= 0; i--)
            {
                if (vectors[i].Input != input) vectors.RemoveAt(i);
            }
            return vectors;
        }

        /// <summary>
        /// Returns the internal list itself, not a copy, so changes made by the caller affect this
        /// manager.
        /// </summary>
        public List<SymmetryVector> GetSymmetryVectors()
        {
            return symmetryVectors;
        }

        /// <summary>
        /// Returns the first vector that matches both the input and the function, or null when none
        /// does.
        /// </summary>
        public SymmetryVector GetSymmetryVector(PQUInput input, PQUAnalogSignalFunction function)
        {
            foreach (SymmetryVector symmetryVector in symmetryVectors)
            {
                if (symmetryVector.Input == input && symmetryVector.Function == function)
                {
                    return symmetryVector;
                }
            }
            return null;
        }

        /// <summary>
        /// Two-step lookup: first the list for the input, then the first entry with the function.
        /// Null if either step finds nothing.
        /// </summary>
        internal SingleValue GetSingleValue(PQUInput input, PQUAnalogSignalFunction function)
        {
            List<SingleValue> computedChannels;
            if (singleValues.TryGetValue(input, out computedChannels))
            {
                SingleValue singleValue = computedChannels.Find(x => x.Function == function);
                if (singleValue != null)
                {
                    return singleValue;
                }

            }
            return null;
        }
        #endregion

        #region Drag Drop

        /// <summary>
        /// Builds a bracketed id from the area letter and module number and drops it as if dragged
        /// in, then redoes the grid layout. For example, Wago module 5 gives "{w:5}", and any other
        /// channel type with module 5 gives "{p:5}". The doubled braces in the interpolated string
        /// produce literal braces.
        /// </summary>
        public void ReplaceGrid(int gridModuleNr, ChannelType channelType)
        {
            string areaLetter = channelType == ChannelType.Wago ? "w" : "p";
            string id = $"{{{areaLetter}:{gridModuleNr}}}";
            DropId(id);
            gridLayoutManager.DoLayout();
        }

        /// <summary>
        /// Initializes dragging a new id to the Phasor view.
        /// Returns true if another grid is created.
        /// Returns false if the new id is empty or refers to a grid that has already been initialized
        /// 
        /// if a string (no brackets) is given, it is interpreted as a plugin name. {p:<module nr>} or {w:<module nr} for PQU resp WAGO
        /// </summary>
        /// <param name="id"></param>
        private bool OnNewId(string id)
        {
            // A new grid counts as created when there is no grid yet or when the id differs from
            // the current one.
            bool createGrid = grid == null || id != grid.Id;
            
            IChannelIdParser idParser = manager.View.Host3.GetService(typeof(IChannelIdParser)) as IChannelIdParser;

            // Only ids that the parser reports as Wago get a WagoGrid. Everything else, including
            // the case where the parser service is missing, gets a PQUGrid. Changing the grid type
            // disposes the old grid and forces createGrid to true even for the same id.
            if (idParser != null && idParser.GetChannelType(id) == ChannelType.Wago)
            {
                if ((grid as WagoGrid) == null)
                {
                    if (grid != null)
                    {
                        grid.Dispose();
                    }
                    grid = new WagoGrid(this);
                    createGrid = true;
                }
            }
            else if ((grid as PQUGrid) == null)
            {
                if (grid != null)
                {
                    grid.Dispose();
                }
                grid = new PQUGrid(this);
                createGrid = true;
            }

            // Returns false only when a grid of the right type already has this id. For example, a
            // PQUGrid with id "{p:3}" ignores a second "{p:3}" drop, while dropping "{w:3}"
            // replaces it with a WagoGrid and returns true.
            if (createGrid)
            {
                if (grid != null)
                {
                    grid.Id = id;
                }
            }
            return createGrid;
        }
        /// <summary>
        /// Does nothing unless OnNewId reports a new grid. Otherwise the client info refresh lets
        /// the grid rebuild the value lists, old phasor values are reset, and the manager is told
        /// that the grids changed.
        /// </summary>
        public void DropId(string id)
        {
            if (!OnNewId(id))
            {
                return;
            }
            this.RefreshClientInfo();

            foreach (Phasor phasor in phasors)
            {
                phasor.ResetValues();
            }

            manager.OnGridsChanged();
        }

        public bool HasConfiguredGrid()
        {
            // False when there is no grid; otherwise the grid decides.
            return (grid != null && grid.HasConfiguredGrid());
        }
        #endregion



        #region Misc
        /// <summary>
        /// Appends the channels of every value object to the caller's list without clearing it
        /// first. Groups are added in the same order used by SaveToXml.
        /// </summary>
        public void GetChannels(List<string> channels)
        {
            foreach (Phasor phasor in phasors)
            {
                phasor.GetChannels(channels);
            }
            foreach (PowerVector powerVector in powerVectors)
            {
                powerVector.GetChannels(channels);
            }
            foreach (SymmetryVector symmetryVector in symmetryVectors)
            {
                symmetryVector.GetChannels(channels);
            }
            foreach (KeyValuePair<PQUInput, List<SingleValue>> inputPair in singleValues)
            {
                foreach (SingleValue singleValue in inputPair.Value)
                {
                    singleValue.GetChannels(channels);
                }

            }
        }

        /// <summary>
        /// Each flag is checked on its own. The phasor graph is invalidated first, then the phasor
        /// table, then its datasource is rebuilt, and the layout is redone last.
        /// </summary>
        public void PerformActions(GridManagerActions actions)
        {
            if (actions.invalidatePhasorGraphs)
            {
                this.GraphPhasorManager.Graph.Invalidate();
            }
            if (actions.invalidatePhasorTable)
            {
                this.TableManager.PhasorTable.Invalidate();
            }
            if (actions.refreshPhasorTable)
            {
                this.TableManager.PhasorTable.UpdateDatasource();
            }
            if (actions.layoutGridManager)
            {
                gridLayoutManager.DoLayout();
            }
        }

        public ResourceManager GetResourceManager()
        {
            return manager.ResourceManager;
        }

        public ResourceSettings GetResourceSettings()
        {
            return manager.ResourceSettings;
        }

        public void OnDragEnter(DragEventArgs drgevent)
        {
            manager.OnDragEnter(drgevent);
        }

        public void OnDragDrop(DragEventArgs drgevent)
        {
            manager.OnDragDrop(drgevent);
        }

        public void OnShowProperties(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Returns the largest amplitude of the enabled phasors
        /// </summary>
        /// <returns></returns>
        public double GetMaxVisibleAmplitude(bool bIncludeCurrents, bool bIncludeVoltages)
        {
            // -1 is returned when no phasor qualifies. NaN amplitudes are skipped, because
            // Math.Max would return NaN and hide the real maximum. For example, enabled amplitudes
            // 2.0, NaN and 5.0 give 5.0. Disabled phasors are always left out, and currents or
            // voltages are left out when their flag is false.
            double maxAmplitude = -1;
            foreach (Phasor phasor in phasors)
            {
                if (!phasor.Enabled) continue;
                if (!bIncludeCurrents && phasor.IsCurrent) continue;
                if (!bIncludeVoltages && phasor.IsVoltage) continue;
                if (double.IsNaN(phasor.CurrentValue.Amplitude)) continue;
                maxAmplitude = Math.Max(maxAmplitude, phasor.CurrentValue.Amplitude);
            }
            return maxAmplitude;
        }

        public double GetMaxVisibleAmplitude()
        {
            return GetMaxVisibleAmplitude(true, true);
        }

        #endregion

        #region PQU

        /// <summary>
        /// Counts as empty when there is no grid at all.
        /// </summary>
        public bool EmptyGridId
        {
            get
            {
                if( grid == null)
                { 
                    return true;
                }
                return grid.EmptyGridId;
            }
        }

        public double GetActivePowerValueAbs(PQUAnalogSignalFunction powerFunction)
        {
            return GetActivePowerValue(powerVectors, powerFunction).Amplitude;
        }
        public double GetActivePowerValuePhase(PQUAnalogSignalFunction powerFunction)
        {
            return GetActivePowerValue(powerVectors, powerFunction).Phase;
        }

        /// <summary>
        /// The input comes from the active power tab. The sum input is looked up as InputMaxAbs
        /// instead. When no power vector matches, a NaN/NaN complex number is returned, so the two
        /// wrappers above yield NaN.
        /// </summary>
        public ComplexNumber GetActivePowerValue( List<PowerVector> powerVectors, PQUAnalogSignalFunction powerFunction)
        {
            PQUInput input = GraphPowerManager.GetInput(ActiveGraphType);
            if( input == PQUInput.InputSum) input = PQUInput.InputMaxAbs;
            Vector currentVector = GetPowerVector(input, powerFunction);
            if (currentVector == null) return new ComplexNumber(double.NaN, double.NaN);
            return currentVector.CurrentValue;
        }

        /// <summary>
        /// Returns the first power vector with the given input and function, or null.
        /// </summary>
        public PowerVector GetPowerVector(PQUInput input, PQUAnalogSignalFunction function)
        {
            foreach (PowerVector powerVector in powerVectors)
            {
                if (powerVector.Input == input && powerVector.Function == function)
                {
                    return powerVector;
                }
            }
            return null;
        }

        #endregion

        #region XML
        /// <summary>
        /// Each of the four wrapper elements is written even when empty, with the same names
        /// LoadFromXml reads back. The grid (when present), the tables and the display settings are
        /// written after them into the same parent element.
        /// </summary>
        public void SaveToXml(XmlTextWriter xmlOut)
        {
            xmlOut.WriteStartElement("Phasors");
            foreach (Phasor phasor in phasors)
            {
                phasor.SaveToXml(xmlOut);
            }
            xmlOut.WriteEndElement();
            xmlOut.WriteStartElement("Powers");
            foreach (PowerVector powerVector in powerVectors)
            {
                powerVector.SaveToXml(xmlOut);
            }
            xmlOut.WriteEndElement();
            xmlOut.WriteStartElement("Symmetry");
            foreach (SymmetryVector symmetryVector in symmetryVectors)
            {
                symmetryVector.SaveToXml(xmlOut);
            }
            xmlOut.WriteEndElement();
            xmlOut.WriteStartElement("SingleValues");
            foreach (KeyValuePair<PQUInput, List<SingleValue>> inputPair in singleValues)
            {
                foreach (SingleValue singleValue in inputPair.Value)
                {
                    singleValue.SaveToXml(xmlOut);
                }
            }
            xmlOut.WriteEndElement();

            if (grid != null)
            {
                grid.SaveToXml(xmlOut);
            }
            tableManager.SaveToXml(xmlOut);
            displaySettings.SaveToXml(xmlOut);
        }



        /// <summary>
        /// Load from Xml and update Datasource
        /// </summary>
        /// <param name="xmlIn"></param>
        public void LoadFromXml(XmlNode xmlIn)
        {
            // Loaded items are appended to the current lists; nothing is cleared first. A missing
            // section element is skipped.
            XmlNode xmlItems = xmlIn["Phasors"];
            if (xmlItems != null)
            {
                foreach (XmlNode phasorItem in xmlItems)
                {
                    phasors.Add(Phasor.LoadFromXml(phasorItem, this));
                }
            }
            xmlItems = xmlIn["Powers"];
            if (xmlItems != null)
            {
                foreach (XmlNode powerItem in xmlItems)
                {
                    powerVectors.Add(PowerVector.LoadFromXml(powerItem, this));
                }
            }
            xmlItems = xmlIn["Symmetry"];
            if (xmlItems != null)
            {
                foreach (XmlNode symmetryItem in xmlItems)
                {
                    symmetryVectors.Add(SymmetryVector.LoadFromXml(symmetryItem, this));
                }
            }
            xmlItems = xmlIn["SingleValues"];
            if (xmlItems != null)
            {
                foreach (XmlNode singleItem in xmlItems)
                {
                    // Single values are regrouped by their own input as they load, appending to
                    // that input's list or starting a new one.
                    SingleValue singleValue = SingleValue.LoadFromXml(singleItem, this);
                    List<SingleValue> computedChannels;
                    if (singleValues.TryGetValue(singleValue.Input, out computedChannels))
                    {
                        computedChannels.Add(singleValue);
                    }
                    else
                    {
                        singleValues[singleValue.Input] = new List<SingleValue>() { singleValue };
                    }
                }
            }

            // The grid is loaded before the display and table settings. Afterwards, only the
            // active table's datasource is rebuilt.
            LoadGridFromXml(xmlIn);
            displaySettings.LoadFromXml(xmlIn);
            tableManager.LoadFromXml(xmlIn);

            if (tableManager.ActiveTable is ITable iTable)
            {
                iTable.UpdateDatasource();
            }

            // Lets the next AdvanceTime report the loaded channels to the manager.
            bLoadedFromXml = true;
        }

        /// <summary>
        /// Any existing grid is disposed first. A saved PQU id takes precedence over a Wago id.
        /// When both ids are empty, no grid is created and the grid stays null.
        /// </summary>
        private void LoadGridFromXml(XmlNode xmlIn)
        {
            if (grid != null)
            {
                grid.Dispose();
                grid = null;
            }

            PQUSettings pquSettings = PQUSettings.LoadFromXml(xmlIn);
            WagoSettings wagoSettings = WagoSettings.LoadFromXml(xmlIn);

            if (!string.IsNullOrEmpty(pquSettings.Id))
            {
                if ((grid as PQUGrid) == null)
                {
                    grid = new PQUGrid(this);
                    grid.LoadFromXml(xmlIn);
                    
                }
            }
            else if (!string.IsNullOrEmpty(wagoSettings.Id))
            {
                if ((grid as WagoGrid) == null)
                {
                    grid = new WagoGrid(this);
                    grid.LoadFromXml(xmlIn);
                }
            }
        }

        
        /// <summary>
        /// Set by LoadFromXml and cleared by the first AdvanceTime after it.
        /// </summary>
        private bool bLoadedFromXml = false;
        #endregion

        #region Display Settings

        public GridDisplaySettings DisplaySettings
        {
            get
            {
                return displaySettings;
            }
        }

        /// <summary>
        /// Gives callers a copy to edit, so changes take effect only through ApplyDisplaySettings.
        /// </summary>
        public GridDisplaySettings CreateDisplaySettings()
        {
            return displaySettings.Clone();
        }

        /// <summary>
        /// A clone is stored, so later edits to the argument do not leak in. Tab pages are rebuilt
        /// only when the new settings differ from the old ones.
        /// </summary>
        public void ApplyDisplaySettings(GridDisplaySettings displaySettings)
        {
            GridDisplaySettings oldDisplaySettings = this.displaySettings;
            this.displaySettings = displaySettings.Clone();
            if (!oldDisplaySettings.EqualsNotOverride(displaySettings))
            {
                manager.LayoutManager.UpdateTabPages();
            }
        }


        public Color GetColor(PQUInput input)
        {
            // Input numbers 0, 1 and 2 map to the three phase colors; any other number uses the
            // neutral color.
            int inputNr = PQUFunctionPhasorInfo.GetInputNr(input);
            if (inputNr == 0) return displaySettings.Phase1Color;
            else if (inputNr == 1) return displaySettings.Phase2Color;
            else if (inputNr == 2) return displaySettings.Phase3Color;
            else return displaySettings.PhaseNColor;
        }

        /// <summary>
        /// Power functions are colored by power type and symmetry functions by their input; every
        /// other function is drawn in black.
        /// </summary>
        public Color GetColor(PQUAnalogSignalFunction function, PQUInput input)
        {
            if (PowerVector.IsPowerValueFunction(function))
            {
                PowerValue powerType = PowerVector.ConvertFunctionToPowerValue(function);
                return GetColor(powerType);
            }
            else if (SymmetryVector.IsSymmetryValueFunction(function))
            {
                return GetColor(input);
            }
            else
            {
                return Color.Black;
            }
        }

        /// <summary>
        /// P uses the P color, both reactive kinds use the Q color, and every other power value
        /// uses the S color.
        /// </summary>
        public Color GetColor(PowerValue powerValue)
        {
            if (powerValue == PowerValue.P)
            {
                return displaySettings.PColor;
            }
            else if (powerValue == PowerValue.Q_Cap || powerValue == PowerValue.Q_Induc)
            {
                return displaySettings.QColor;
            }
            else
            {
                return displaySettings.SColor;
            }
        }

        #endregion

        #region Settings
        /// <summary>
        /// Display settings are applied before table settings, and the layout is redone once both
        /// are in place.
        /// </summary>
        public void ApplySettings(GridSettings gridSettings)
        {
            this.ApplyDisplaySettings(gridSettings.DisplaySettings);
            this.tableManager.ApplySettings(gridSettings.TableSettings);

            gridLayoutManager.DoLayout();
        }

        /// <summary>
        /// Display and table settings are copied so the returned settings are independent of this
        /// manager.
        /// </summary>
        public GridSettings CreateSettings()
        {
            // Without a grid there are no specific settings to copy, so they stay null.
            return new GridSettings(manager.View.PLRHost)
            {
                DisplaySettings = displaySettings.Clone(),
                SpecificSettings = grid?.SpecificSettings.Clone(),
                TableSettings = tableManager.CreateSettings()
            };
        }
        #endregion
    }


}
