/*
 * Manages the stacked sub-displays ("slaves") of an FFT view: the fixed spectrum and time
 * managers, an optional config display, and any number of slice and scatter managers. It keeps
 * three collections in step. allSlaves holds every manager, activeSlaves holds the shown ones in
 * top-to-bottom order, and inActiveSlaves holds the hidden ones. Show, hide, close, add and remove
 * calls move managers between these collections and then ask the view to lay out and repaint.
 * Layout works through the Bounds setter, which hands a vertical band to each active slave from
 * forced or equally shared heights. The same class also serialises the arrangement to XML and
 * handles divider dragging, collapsing, drag-and-drop reordering, selection and printing.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Collections;
using System.Xml;
using qualelia.View.Data;
using qualelia.View.Utility;
using qualelia.Client.View;
using qualelia.Utility;
using qualelia.Logging;
using System.Drawing.Printing;
using DevExpress.XtraEditors;
using System.Linq;
using System.Drawing.Drawing2D;
using qualelia.View.FFT.LayoutControls;

namespace qualelia.View.FFT
{
    /// <summary>
    /// Owns every slave manager it creates and disposes them in Dispose; the view calls into it for
    /// layout, painting, mouse input, persistence and printing.
    /// </summary>
    public class AllSlavesManager : IDisposable
    {
        #region Private members
        /// <summary>
        /// The hosting view, used for layout requests, invalidation, curve ids, resource settings
        /// and lock state.
        /// </summary>
        private FFTView view;

        /// <summary>
        /// Always present and always part of allSlaves after construction; its fontAxis setting
        /// also drives the minimum slave heights.
        /// </summary>
        private SpectrumManager spectrumManager;
        private TimeManager timeManager;
        /// <summary>
        /// Null until InitConfigDisplayManager runs, so every use elsewhere checks for null first.
        /// </summary>
        private ConfigDisplayManager configDisplayManager;

        /// <summary>
        /// Extra slices and scatters also live in allSlaves; these typed lists exist so broadcasts
        /// and marker queries can reach them without casting.
        /// </summary>
        private List<SliceManager> sliceManagers;
        private List<ScatterManager> scatterManagers;

        /// <summary>
        /// Display order of the shown slaves: the Bounds setter stacks them from top to bottom in
        /// this list's order, and positions used by drag-and-drop are indices into it.
        /// </summary>
        private List<SlaveManagerBase> activeSlaves;
        /// <summary>
        /// Reference order for all managers; InsertInListBasedOnOrderingInOtherList uses it to put
        /// a re-shown slave back where it belongs among the active ones.
        /// </summary>
        private List<SlaveManagerBase> allSlaves;
        /// <summary>
        /// Hidden managers; the Active setter forces each of them to inactive whenever the whole
        /// manager is (de)activated.
        /// </summary>
        private HashSet<SlaveManagerBase> inActiveSlaves;

        /// <summary>
        /// True only between Print and PostPrint; switches Bounds to printBounds, sets HeaderSize
        /// to 0 and drops the collapse-icon column from slave widths.
        /// </summary>
        private bool printing;
        private bool active;

        /// <summary>
        /// Only stored and exposed through UsedWithoutMainWindow; nothing in this class branches on
        /// it.
        /// </summary>
        protected bool usedWithoutMainWindow = false;
        protected bool hidden = false;

        /// <summary>
        /// Created over AllSlavesControl in the constructor; it paints slave frames through
        /// PaintAllNecessaryFrames and is re-sized whenever the non-print bounds change or the
        /// panel scrolls.
        /// </summary>
        private qualelia.Utility.OverlayWindow overlayWindow;
        private OverlayWindowManager allSlavesOverlayWindowManager;

        private AllSlavesControl allSlavesControl;
        /// <summary>
        /// Captured only through the ParentChanged handler, so it stays null until AllSlavesControl
        /// is placed inside a ManualScrollPanel; many methods return early while it is null.
        /// </summary>
        private qualelia.View.FFT.LayoutControls.ManualScrollPanel scrollPanel;

        /// <summary>
        /// Static, so every new instance overwrites these shared icons and their size in its
        /// constructor.
        /// </summary>
        public static Bitmap CollapsIconDown;
        public static Bitmap CollapsIconLeft;
        /// <summary>
        /// A square whose side is the larger icon dimension; its height is the vertical space a
        /// collapsed slave takes and its width is taken off each slave's width when not printing.
        /// </summary>
        public static Size CollapsIconSize;

        /// <summary>
        /// Split evenly: the Bounds setter puts half above and half below each expanded slave, and
        /// CalculateRequiredHeight counts it once per expanded slave.
        /// </summary>
        public const int SpaceBetweenSlavesPx = 4;
        #endregion

        #region Public properties

        /// <summary>
        /// Passed on to each slice and scatter manager created by AddSliceSlave and
        /// AddScatterSlave.
        /// </summary>
        public bool PlrHost;  //put on public for unit test
        #endregion

        #region Public Ctor/Fields
        /// <summary>
        /// The scrollPanel argument is only given to the new AllSlavesControl; the scrollPanel
        /// field is filled later by allSlavesControl_ParentChanged. Any exception is logged and
        /// rethrown, so a partly built instance is never returned.
        /// </summary>
        public AllSlavesManager(FFTView view, qualelia.View.Utility.CustomPrintControlBase scrollPanel, bool plrHost, bool usedWithoutMainWindow = false)
        {

            try
            {
                PlrHost = plrHost;

                CollapsIconLeft = Properties.Resources.arrowLeft;
                CollapsIconDown = Properties.Resources.arrowDown;
                // Taking the maximum of both sides keeps the collapse icon square even if the
                // arrow bitmap is not.
                int size = System.Math.Max(CollapsIconDown.Height, CollapsIconDown.Width);
                CollapsIconSize = new Size(size, size);

                allSlavesControl = new AllSlavesControl(this, scrollPanel);
                // Subscribed before anything else so the scroll panel reference is captured as
                // soon as the control is parented.
                allSlavesControl.ParentChanged += allSlavesControl_ParentChanged;

                this.usedWithoutMainWindow = usedWithoutMainWindow;

                this.view = view;
                spectrumManager = new SpectrumManager(view, this, plrHost);
                timeManager = new TimeManager(view, this, plrHost);

                sliceManagers = new List<SliceManager>();
                scatterManagers = new List<ScatterManager>();

                // Spectrum and time always start in allSlaves in this order; each is then sorted
                // into the active or inactive set by its own visibility flags.
                allSlaves = new List<SlaveManagerBase>() { spectrumManager, timeManager };
                activeSlaves = new List<SlaveManagerBase>();
                inActiveSlaves = new HashSet<SlaveManagerBase>();

                // A graph slave counts as shown when either its graph or its table is visible;
                // with both off it starts hidden.
                if (spectrumManager.GraphVisible || spectrumManager.TableVisible)
                {
                    activeSlaves.Add(spectrumManager);
                }
                else
                {
                    inActiveSlaves.Add(spectrumManager);
                }
                // Active mirrors the list membership decided just above, so flag and list agree
                // from the start.
                spectrumManager.Active = activeSlaves.Contains(spectrumManager);

                if (timeManager.GraphVisible || timeManager.TableVisible)
                {
                    activeSlaves.Add(timeManager);
                }
                else
                {
                    inActiveSlaves.Add(timeManager);
                }
                timeManager.Active = activeSlaves.Contains(timeManager);

                // The config display is created only when its general settings for this view mode
                // say it is visible.
                if (new ConfigDisplayGeneralSettings(view.Mode).Visible)
                {
                    InitConfigDisplayManager();
                    configDisplayManager.Active = true;
                }

                printing = false;
                active = false;

                // The 230 ms Windows Forms timer re-applies the dragged divider height while the
                // left button is held; see OnMouseDownForDragging and dragLineTimer_Tick.
                dragLineTimer.Interval = 230;
                dragLineTimer.Tick += new EventHandler(dragLineTimer_Tick);

                allSlavesOverlayWindowManager = new OverlayWindowManager(AllSlavesControl);
                if (allSlavesOverlayWindowManager != null)
                {
                    // The overlay covers the whole client area of AllSlavesControl and calls
                    // PaintAllNecessaryFrames to draw the slave frames.
                    overlayWindow = allSlavesOverlayWindowManager.CreateOverlayWindow(AllSlavesControl.ClientRectangle, PaintAllNecessaryFrames, 100);
                }
            }
            catch (Exception ex)
            {
                qualeliaLogger.DebugFormat("AllSlavesManager constructor exception " + ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Keeps the last ManualScrollPanel parent; if the new parent is of another type, the
        /// previous reference is kept rather than cleared.
        /// </summary>
        private void allSlavesControl_ParentChanged(object sender, EventArgs e)
        {
            AllSlavesControl allSlavesControl = sender as AllSlavesControl;
            if (allSlavesControl == null) return;

            ManualScrollPanel scrollPanel = allSlavesControl.Parent as ManualScrollPanel;
            if (scrollPanel == null) return;

            this.scrollPanel = scrollPanel;
        }
        #endregion

        #region Public Dispose
        /// <summary>
        /// Disposes every manager it holds, unhooks and disposes the divider timer, the overlay
        /// manager and, if captured, the scroll panel.
        /// </summary>
        public void Dispose()
        {
            spectrumManager.Dispose();
            timeManager.Dispose();
            foreach (var sliceManager in sliceManagers)
            {
                sliceManager.Dispose();
            }
            foreach (var scatterManager in scatterManagers)
            {
                scatterManager.Dispose();
            }
            if (configDisplayManager != null)
            {
                configDisplayManager.Dispose();
            }
            dragLineTimer.Tick -= dragLineTimer_Tick;
            dragLineTimer.Dispose();

            allSlavesOverlayWindowManager.Dispose();

            if (this.scrollPanel != null)
                this.scrollPanel.CustomDispose();
        }
        #endregion

        #region Locked
        public bool IsLocked
        {
            get
            {
                // Delegates to the view; this class keeps no lock state of its own.
                return view.IsLocked();
            }
        }
        #endregion

        #region In/Out xml
        /// <summary>
        /// Writes a "Slave" element holding each manager's own XML and then a "SlavesInformation"
        /// index. Active slaves are written first in display order and the hidden ones follow, so
        /// the saved AllSlavesIndex is a position in that combined order, not in allSlaves.
        /// Example: allSlaves [Spectrum, Time, Slice] with active [Time, Slice] gives the order
        /// [Time, Slice, Spectrum]. Time gets ActiveSlaveIndex 0 and AllSlavesIndex 0, Slice gets 1
        /// and 1, and Spectrum gets only AllSlavesIndex 2.
        /// </summary>
        public void SaveToXml(XmlTextWriter xmlOut)
        {
            xmlOut.WriteStartElement("Slave");

            List<SlaveManagerBase> allSlavesOrdered = new List<SlaveManagerBase>(activeSlaves);
            // FindAll keeps allSlaves order for the hidden remainder, and the Contains test stops
            // an active slave from being written twice.
            allSlavesOrdered.AddRange(allSlaves.FindAll((x) => !allSlavesOrdered.Contains(x)));

            foreach (var slaveMnger in allSlavesOrdered)
            {
                slaveMnger.SaveToXml(xmlOut);
            }

            xmlOut.WriteStartElement("SlavesInformation");
            XmlHelper.AddElement(xmlOut, "numberOfActiveSlaves", activeSlaves.Count);
            XmlHelper.AddElement(xmlOut, "numberOfSlaves", allSlaves.Count);

            for (int i = 0; i < allSlavesOrdered.Count; i++)
            {
                xmlOut.WriteStartElement("SomeSlave");

                XmlHelper.AddElement(xmlOut, "Type", allSlavesOrdered[i].GetType().ToString());

                // ActiveSlaveIndex is written only for shown slaves; LoadFromXml treats its
                // absence as "hidden".
                if (activeSlaves.Contains(allSlavesOrdered[i]))
                {
                    //this is the index in the activeSlaveslaveslist
                    XmlHelper.AddElement(xmlOut, "ActiveSlaveIndex", activeSlaves.IndexOf(allSlavesOrdered[i]));
                }

                XmlHelper.AddElement(xmlOut, "AllSlavesIndex", i);

                xmlOut.WriteEndElement();
            }
            xmlOut.WriteEndElement();

            xmlOut.WriteEndElement();
        }

        /// <summary>
        /// Restores what SaveToXml wrote. Spectrum and time read their own state in place, the
        /// config display is created if it is in the XML, and new slice and scatter managers are
        /// built from the XML. All five collections are then rebuilt from the SlavesInformation
        /// index. The outer catch only logs, so this method never passes an exception to its
        /// caller.
        /// </summary>
        public void LoadFromXml(XmlNode node)
        {
            try
            {
                if (node.SelectNodes("child::Slave").Count > 0)
                {
                    XmlNode slaveNode = node["Slave"];

                    // Spectrum and time are not recreated; they read their settings from the same
                    // node before the lists are rebuilt.
                    spectrumManager.LoadFromXml(slaveNode);
                    timeManager.LoadFromXml(slaveNode);

                    if (ConfigDisplayManager.HasLoadConfigDisplayManagers(slaveNode))
                    {
                        InitConfigDisplayManager();
                        configDisplayManager.LoadConfigDisplayManagersFromXml(slaveNode);
                    }

                    List<SliceManager> loadedSliceManagers = SliceManager.LoadAllSliceManagersFromXml(slaveNode, this);
                    List<ScatterManager> loadedScatterManagers = ScatterManager.LoadAllScatterManagersFromXml(slaveNode, this);

                    // Cleared only after the new slice and scatter managers were built, so the
                    // rebuild below starts from empty collections.
                    sliceManagers.Clear();
                    scatterManagers.Clear();
                    activeSlaves.Clear();
                    inActiveSlaves.Clear();
                    allSlaves.Clear();

                    try
                    {
                        XmlNodeList slaveInfoNodeList = slaveNode.SelectNodes("child::SlavesInformation");
                        if (slaveInfoNodeList.Count > 0)
                        {
                            XmlNode infoNode = slaveInfoNodeList[0];

                            int numberOfActiveSlaves = XmlHelper.LoadElementInt(infoNode, "numberOfActiveSlaves", -1);
                            int numberOfSlaves = XmlHelper.LoadElementInt(infoNode, "numberOfSlaves", -1);

                            // Missing counts load as -1 and skip the whole rebuild, as does an
                            // active count larger than the total.
                            if (numberOfActiveSlaves >= 0 && numberOfSlaves >= 0 && numberOfActiveSlaves <= numberOfSlaves)
                            {
                                // Fixed-size arrays let entries arrive in any order and be placed
                                // by their saved indices; empty slots are dropped when the lists
                                // are compacted below.
                                SlaveManagerBase[] activeSlaveManagers = new SlaveManagerBase[numberOfActiveSlaves];
                                SlaveManagerBase[] allSlaveManagers = new SlaveManagerBase[numberOfSlaves];

                                XmlNodeList someSlaveInfoNodeList = infoNode.SelectNodes("child::SomeSlave");

                                // The counters pair the n-th Slice or Scatter entry in the index
                                // with the n-th manager in the loaded list; -1 marks an empty
                                // loaded list, so such entries match no branch.
                                int sliceCounter = loadedSliceManagers.Count > 0 ? 0 : -1;
                                int scatterCounter = loadedScatterManagers.Count > 0 ? 0 : -1;

                                foreach (XmlNode someSlaveNode in someSlaveInfoNodeList)
                                {
                                    string type = XmlHelper.LoadElementString(someSlaveNode, "Type", "");
                                    int allSlavesIndex = XmlHelper.LoadElementInt(someSlaveNode, "AllSlavesIndex", -1);
                                    XmlNodeList activeIndexNodeList = someSlaveNode.SelectNodes("child::ActiveSlaveIndex");
                                    int activeIndex = -1;
                                    if (activeIndexNodeList.Count > 0)
                                    {
                                        activeIndex = XmlHelper.LoadElementInt(someSlaveNode, "ActiveSlaveIndex", -1);
                                    }

                                    // The type string came from GetType().ToString(); if
                                    // Type.GetType cannot resolve it, the result is null and the
                                    // entry is skipped.
                                    Type slaveType = Type.GetType(type);
                                    if (slaveType != null && allSlavesIndex >= 0)
                                    {
                                        SlaveManagerBase slaveManager = null;

                                        if (slaveType.Equals(typeof(SpectrumManager)))
                                        {
                                            slaveManager = spectrumManager;
                                        }
                                        else if (slaveType.Equals(typeof(TimeManager)))
                                        {
                                            slaveManager = timeManager;
                                        }
                                        else if (slaveType.Equals(typeof(SliceManager)) && sliceCounter >= 0 && sliceCounter < loadedSliceManagers.Count)
                                        {
                                            slaveManager = loadedSliceManagers[sliceCounter];
                                            sliceCounter++;
                                        }
                                        else if (slaveType.Equals(typeof(ScatterManager)) && scatterCounter >= 0 && scatterCounter < loadedScatterManagers.Count)
                                        {
                                            slaveManager = loadedScatterManagers[scatterCounter];
                                            scatterCounter++;
                                        }
                                        else if (slaveType.Equals(typeof(ConfigDisplayManager)))
                                        {
                                            // If no config display was created from the XML this
                                            // is null, and the entry is skipped by the null check
                                            // below.
                                            slaveManager = configDisplayManager;
                                        }

                                        // Entries whose AllSlavesIndex is not below the saved
                                        // total are dropped.
                                        if (slaveManager != null && allSlavesIndex < allSlaveManagers.Length)
                                        {
                                            allSlaveManagers[allSlavesIndex] = slaveManager;

                                            if (activeIndex >= 0)
                                            {
                                                activeSlaveManagers[activeIndex] = slaveManager;
                                                slaveManager.Active = true;
                                            }
                                            else
                                            {
                                                // Hidden entries get both visibility flags cleared
                                                // so a restored hidden graph slave does not count as
                                                // shown by its graph or table flags.
                                                inActiveSlaves.Add(slaveManager);
                                                slaveManager.Active = false;

                                                var slvm = slaveManager as SlaveGraphManager;
                                                if (slvm != null)
                                                {
                                                    slvm.TableVisible = false;
                                                    slvm.GraphVisible = false;
                                                }
                                            }
                                        }
                                    }
                                }

                                // Compacts the array into allSlaves in saved index order, skipping
                                // unfilled slots.
                                for (int i = 0; i < allSlaveManagers.Length; i++)
                                {
                                    if (allSlaveManagers[i] != null)
                                    {
                                        allSlaves.Add(allSlaveManagers[i]);
                                    }
                                }

                                for (int i = 0; i < activeSlaveManagers.Length; i++)
                                {
                                    if (activeSlaveManagers[i] != null)
                                    {
                                        activeSlaves.Add(activeSlaveManagers[i]);
                                    }
                                }

                                sliceManagers.AddRange(loadedSliceManagers);
                                scatterManagers.AddRange(loadedScatterManagers);
                            }
                        }

                        // Spectrum and time must both come back. A missing SlavesInformation
                        // leaves allSlaves empty, so this throws, the inner catch logs and
                        // rethrows, and the outer catch logs again.
                        if (allSlaves.Count < 2)
                        {
                            throw new Exception("Something went wrong when loading the all slaves manager from xml in the fft view: allSlaves.Count = " + allSlaves.Count);
                        }
                    }
                    catch (Exception exc)
                    {
                        qualeliaLogger.DebugFormat("Exception message while loading xml " + exc.Message + " Stack trace = " + exc.StackTrace);
                        throw;
                    }

                    // Re-pushes activity only when the view is active; the Active setter then sets
                    // each slave's flag and lays out if this manager was inactive.
                    bool setActive = View.IsActive();
                    if (setActive)
                    {
                        Active = setActive;
                    }
                }
            }
            catch (Exception ex)
            {
                qualeliaLogger.DebugFormat(ex.StackTrace);
            }
        }
        #endregion

        #region AddHideActiveSlaves/ Manipulate active slaves

        #region SlaveStates
        /// <summary>
        /// A fresh snapshot of every manager's State in allSlaves order, which
        /// RecoverStatesAfterPrinting can later restore.
        /// </summary>
        public List<SlaveStateBase> SlaveStates
        {
            get
            {
                List<SlaveStateBase> slaveStates = new List<SlaveStateBase>();

                foreach (SlaveManagerBase slvmgr in allSlaves)
                {
                    slaveStates.Add(slvmgr.State);
                }
                return slaveStates;
            }
        }

        /// <summary>
        /// Returns the live list, not a copy, so callers see and can change the display order.
        /// </summary>
        public List<SlaveManagerBase> ActiveSlaves
        {
            get
            {
                return activeSlaves;
            }
        }
        #endregion

        #region Public AllslavesControl and scrollpanel and view
        public qualelia.View.FFT.LayoutControls.ManualScrollPanel ScrollPanel
        {
            get
            {
                return scrollPanel;
            }
        }
        public AllSlavesControl AllSlavesControl
        {
            get
            {
                return allSlavesControl;
            }
        }
        public FFTView View
        {
            get
            {
                return view;
            }
        }
        #endregion

        #region Printing
        public bool Printing
        {
            get
            {
                return printing;
            }
        }
        #endregion

        #region OverlayWindow
        public qualelia.Utility.OverlayWindow OverlayWindow
        {
            get
            {
                return overlayWindow;
            }
        }
        #endregion

        #region Number of active slaves
        public int GetNumberOfActiveSlaves()
        {
            return activeSlaves.Count;
        }

        /// <summary>
        /// With false, collapsed slaves are left out of the count; with true it equals
        /// activeSlaves.Count.
        /// </summary>
        public int GetNumberOfActiveSlaves(bool includeCollapsedSlaves)
        {
            if (includeCollapsedSlaves)
            {
                return GetNumberOfActiveSlaves();
            }
            else
            {
                int count = 0;
                foreach (var slvmg in activeSlaves)
                {
                    if (!slvmg.IsCollapsed())
                    {
                        count++;
                    }
                }
                return count;
            }
        }
        #endregion

        #region Used without main window
        public bool UsedWithoutMainWindow
        {
            get
            {
                return usedWithoutMainWindow;
            }
        }
        #endregion

        #region Specific slave and All/ActiveSliceSlave
        public SpectrumManager SpectrumManager
        {
            get
            {
                return spectrumManager;
            }
        }

        public TimeManager TimeManager
        {
            get
            {
                return timeManager;
            }
        }

        public ConfigDisplayManager ConfigDisplayManager
        {
            get
            {
                return configDisplayManager;
            }
        }

        public List<SliceManager> SliceManagers
        {
            get
            {
                return sliceManagers;
            }
        }

        public List<ScatterManager> ScatterManagers
        {
            get
            {
                return scatterManagers;
            }
        }

        /// <summary>
        /// Linear search over allSlaves, hidden managers included; returns null for an unknown id.
        /// </summary>
        public SlaveManagerBase GetSlave(Guid id)
        {
            foreach (var slvmgr in allSlaves)
            {
                if (slvmgr.Id == id)
                {
                    return slvmgr;
                }
            }
            return null;
        }

        /// <summary>
        /// The setter passes the flag on to every manager, hidden ones included.
        /// </summary>
        public bool Hidden
        {
            get
            {
                return hidden;
            }
            set
            {
                hidden = value;
                foreach (var allslvm in allSlaves)
                {
                    allslvm.Hidden = value;
                }
            }
        }
        #endregion

        #region Spectrum
        /// <summary>
        /// Tests list membership, not the Active flag of the manager.
        /// </summary>
        public bool SpectrumSlaveIsActive()
        {
            foreach (var slaveMnger in activeSlaves)
            {
                if (slaveMnger is SpectrumManager)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Reports the graph flag only while spectrum is in the active list; a hidden spectrum
        /// gives false whatever its flag says.
        /// </summary>
        public bool SpectrumSlaveGraphIsActive()
        {
            foreach (var slaveMnger in activeSlaves)
            {
                if (slaveMnger is SpectrumManager)
                {
                    return ((SpectrumManager)slaveMnger).GraphVisible;
                }
            }
            return false;
        }

        public bool SpectrumSlaveTableIsActive()
        {
            foreach (var slaveMnger in activeSlaves)
            {
                if (slaveMnger is SpectrumManager)
                {
                    return ((SpectrumManager)slaveMnger).TableVisible;
                }
            }
            return false;
        }
        #endregion

        #region Time
        public bool TimeSlaveIsActive()
        {
            foreach (var slaveMnger in activeSlaves)
            {
                if (slaveMnger is TimeManager)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Casts through SlaveGraphManager, so the flag read is the same one the show and hide
        /// methods write on timeManager.
        /// </summary>
        public bool TimeSlaveGraphIsActive()
        {
            foreach (var slaveMnger in activeSlaves)
            {
                if (slaveMnger is TimeManager)
                {
                    return ((SlaveGraphManager)slaveMnger).GraphVisible;
                }
            }
            return false;
        }

        public bool TimeSlaveTableIsActive()
        {
            foreach (var slaveMnger in activeSlaves)
            {
                if (slaveMnger is TimeManager)
                {
                    return ((SlaveGraphManager)slaveMnger).TableVisible;
                }
            }
            return false;
        }
        #endregion

        #region Config display
        /// <summary>
        /// False while the config display was never created; otherwise its own Active flag is used,
        /// not list membership.
        /// </summary>
        public bool ConfigDisplaySlaveIsActive()
        {
            if (configDisplayManager == null)
            {
                return false;
            }
            return configDisplayManager.Active;
        }
        #endregion

        #region Add and hide in general
        /// <summary>
        /// Inserts element into list directly after the nearest earlier neighbour it has in
        /// otherList that is already in list, or at the front if none is. Example: otherList [A, B,
        /// C, D] and list [A, D]; inserting C checks B, which is absent, then A at index 0, so list
        /// becomes [A, C, D]. An element that is not in otherList starts the search at -2 and goes
        /// to the front.
        /// </summary>
        private void InsertInListBasedOnOrderingInOtherList(List<SlaveManagerBase> list, List<SlaveManagerBase> otherList, SlaveManagerBase element)
        {
            int positionOfPreviousVisibleSlaveMngr = otherList.IndexOf(element) - 1;
            while (positionOfPreviousVisibleSlaveMngr >= 0)
            {
                if (list.Contains(otherList[positionOfPreviousVisibleSlaveMngr]))
                {
                    //insert after this element
                    int positionInList = list.IndexOf(otherList[positionOfPreviousVisibleSlaveMngr]);
                    list.Insert(positionInList + 1, element);
                    return;
                }
                else
                {
                    positionOfPreviousVisibleSlaveMngr--;
                }
            }
            list.Insert(0, element);
        }

        /// <summary>
        /// Hides one slave for printing by clearing its graph and table flags and moving it from
        /// the active list to the inactive set; no layout or repaint is requested here.
        /// </summary>
        public void HideSlaveBeforPrinting(SlaveManagerBase slvm)
        {
            SlaveGraphManager m = slvm as SlaveGraphManager;
            if (m != null)
            {
                m.GraphVisible = false;
                m.TableVisible = false;
            }

            if (activeSlaves.Contains(slvm))
            {
                activeSlaves.Remove(slvm);
            }

            if (!inActiveSlaves.Contains(slvm))
            {
                inActiveSlaves.Add(slvm);
            }

            slvm.Active = false;
        }

        /// <summary>
        /// Meant to be paired with a SlaveStates snapshot taken beforehand, which
        /// RecoverStatesAfterPrinting uses to undo these changes.
        /// </summary>
        public void HideSlavesBeforPrinting(List<SlaveManagerBase> slaveManagers)
        {
            //reset left width, the FFT view can be larger when printing, so we need to calculate the left space again
            view.ResetLeftWidth();

            foreach (var slvm in slaveManagers)
            {
                HideSlaveBeforPrinting(slvm);
            }
        }

        /// <summary>
        /// Restores Active, collapse and, for graph slaves, the table and graph flags from each
        /// state. Then the slave's list membership is set to match: re-shown slaves are put back in
        /// allSlaves order, hidden ones are moved to the inactive set. No layout is requested here.
        /// </summary>
        public void RecoverStatesAfterPrinting(List<SlaveStateBase> slaveStates)
        {
            foreach (var someSlaveState in slaveStates)
            {
                SlaveManagerBase slvm = someSlaveState.SlaveManager;

                slvm.Active = someSlaveState.Active;
                slvm.SetCollapsed(someSlaveState.Collapsed);

                SlaveState specificState = someSlaveState as SlaveState;
                SlaveGraphManager slgm = slvm as SlaveGraphManager;
                if (specificState != null && slgm != null)
                {
                    slgm.TableVisible = specificState.TableVisible;
                    slgm.GraphVisible = specificState.GraphVisible;
                }
                if (slvm.Active)
                {
                    if (!activeSlaves.Contains(slvm))
                    {
                        InsertInListBasedOnOrderingInOtherList(activeSlaves, allSlaves, slvm);
                    }
                    if (inActiveSlaves.Contains(slvm))
                    {
                        inActiveSlaves.Remove(slvm);
                    }
                }
                else
                {
                    if (activeSlaves.Contains(slvm))
                    {
                        activeSlaves.Remove(slvm);
                    }
                    if (!inActiveSlaves.Contains(slvm))
                    {
                        inActiveSlaves.Add(slvm);
                    }
                }
            }
        }

        /// <summary>
        /// Only changes collapse state; the caller is expected to restore it, for example through
        /// RecoverStatesAfterPrinting.
        /// </summary>
        public void UncollapseSlavesBeforePrinting(List<SlaveManagerBase> slaveManagers)
        {
            //some of these slaves can be collapsed, this needs to be changed for printing
            foreach (var someSlaveManager in slaveManagers)
            {
                if (someSlaveManager.IsCollapsed())
                {
                    someSlaveManager.SetCollapsed(false);
                }
            }
        }

        /// <summary>
        /// The common show path. It prepares a graph slave, puts it back into the active list in
        /// allSlaves order, marks it active and removes it from the inactive set. It may add a
        /// first curve, pushes a full update, lays out the slave, and then unless suppressed lays
        /// out and fully invalidates the view. The doNot flags let callers batch several changes
        /// into one layout or repaint.
        /// </summary>
        public void ShowSlave(SlaveManagerBase slaveManager, bool doNotInvalidate, bool doNotLayout, bool loadMinimumOneSignal)
        {
            (slaveManager as SlaveGraphManager)?.PrepareBeforeShowing();

            //adding it if not already in there
            if (!activeSlaves.Contains(slaveManager))
            {
                // Skipped when the slave is already shown, so repeated calls never add duplicates
                // to activeSlaves.
                InsertInListBasedOnOrderingInOtherList(activeSlaves, allSlaves, slaveManager);
            }

            slaveManager.Active = true;

            if (inActiveSlaves.Contains(slaveManager))
            {
                inActiveSlaves.Remove(slaveManager);
            }

            // Only graph slaves have curves, so the config display never gets a curve added here.
            if (loadMinimumOneSignal && slaveManager is SlaveGraphManager )
            {
                LoadOneSignalAtMinimumInSlave(slaveManager as SlaveGraphManager);
            }

            // Runs after the list and flag changes so the slave updates and lays itself out in its
            // shown state.
            slaveManager.ManagerUpdated(new ManagerUpdatedObject(true), true);
            slaveManager.DoLayout(null);

            if (!doNotLayout)
            {
                view.DoLayout();
            }

            if (!doNotInvalidate)
            {
                view.FullInvalidate();
            }
        }
        #endregion

        #region Show/Hide spectrum
        /// <summary>
        /// Does nothing when the graph is already shown. When spectrum was hidden, the table flag
        /// is cleared so only the graph appears. When it was already active showing its table, the
        /// graph is added alongside.
        /// </summary>
        public void ShowSpectrumSlaveGraph(bool doNotInvalidate = false, bool doNotLayout = false, bool loadMinimumOneSignal = true)
        {
            if (!SpectrumSlaveGraphIsActive())
            {
                //first set the spectrum slave to graph because maybe it was set to table
                spectrumManager.GraphVisible = true;

                //also the table must be made invisible
                if (!spectrumManager.Active)
                {
                    spectrumManager.TableVisible = false;
                }

                ShowSlave(spectrumManager, doNotInvalidate, doNotLayout, loadMinimumOneSignal);
            }
        }

        /// <summary>
        /// The table counterpart of ShowSpectrumSlaveGraph: it shows the table alone if spectrum
        /// was hidden, or next to the graph if it was already active.
        /// </summary>
        public void ShowSpectrumSlaveTable(bool doNotInvalidate = false, bool doNotLayout = false, bool loadMinimumOneSignal = true)
        {
            if (!SpectrumSlaveTableIsActive())
            {
                //first set the spectrum slave to table because maybe it was set to graph
                spectrumManager.TableVisible = true;

                //also the graph must be made invisible
                if (!spectrumManager.Active)
                {
                    spectrumManager.GraphVisible = false;
                }

                ShowSlave(spectrumManager, doNotInvalidate, doNotLayout, loadMinimumOneSignal);
            }
        }

        /// <summary>
        /// Clears both flags, moves spectrum to the inactive set and deactivates it; left widths
        /// are reset first so the remaining slaves' left margins are worked out again at the next
        /// layout.
        /// </summary>
        public void HideSpectrumSlave(bool doNotInvalidate = false, bool doNotLayout = false)
        {
            view.ResetLeftWidth();
            spectrumManager.GraphVisible = false;
            spectrumManager.TableVisible = false;

            //removing it from the list
            if (activeSlaves.Contains(spectrumManager))
            {
                activeSlaves.Remove(spectrumManager);
            }

            //putting it in the list
            if (!inActiveSlaves.Contains(spectrumManager))
            {
                inActiveSlaves.Add(spectrumManager);
            }

            spectrumManager.Active = false;

            if (!doNotLayout)
            {
                view.DoLayout();
            }

            if (!doNotInvalidate)
            {
                view.Invalidate(true);
            }
        }

        /// <summary>
        /// If the table stays visible only the graph flag goes off and spectrum stays in the active
        /// list; otherwise the whole slave is hidden.
        /// </summary>
        public void HideSpectrumSlaveGraph()
        {
            view.ResetLeftWidth();
            if (SpectrumSlaveTableIsActive())
            {
                spectrumManager.GraphVisible = false;
                view.DoLayout();
                view.Invalidate(true);
            }
            else
            {
                HideSpectrumSlave(false, false);
            }
        }

        /// <summary>
        /// Mirrors HideSpectrumSlaveGraph: turns off the table alone while the graph is shown,
        /// otherwise hides the whole slave.
        /// </summary>
        public void HideSpectrumSlaveTable()
        {
            view.ResetLeftWidth();
            if (SpectrumSlaveGraphIsActive())
            {
                spectrumManager.TableVisible = false;
                view.DoLayout();
                view.Invalidate(true);
            }
            else
            {
                HideSpectrumSlave(false, false);
            }
        }
        #endregion

        #region Show/Hide time
        /// <summary>
        /// Shows the time slave with whatever graph and table flags it already has; it does nothing
        /// if it is already active.
        /// </summary>
        public void ShowTimeSlave(bool doNotInvalidate = false, bool doNotLayout = false, bool loadMinimumOneSignal = true)
        {
            if (!TimeSlaveIsActive())
            {
                ShowSlave(timeManager, doNotInvalidate, doNotLayout, loadMinimumOneSignal);
            }
        }

        /// <summary>
        /// Same pattern as ShowSpectrumSlaveGraph, applied to the time slave.
        /// </summary>
        public void ShowTimeSlaveGraph(bool doNotInvalidate = false, bool doNotLayout = false, bool loadMinimumOneSignal = true)
        {
            if (!TimeSlaveGraphIsActive())
            {
                timeManager.GraphVisible = true;

                //also the table must be made invisible
                if (!timeManager.Active)
                {
                    timeManager.TableVisible = false;
                }

                ShowSlave(timeManager, doNotInvalidate, doNotLayout, loadMinimumOneSignal);
            }
        }

        /// <summary>
        /// Same pattern as ShowSpectrumSlaveTable, applied to the time slave.
        /// </summary>
        public void ShowTimeSlaveTable(bool doNotInvalidate = false, bool doNotLayout = false, bool loadMinimumOneSignal = true)
        {
            if (!TimeSlaveTableIsActive())
            {
                timeManager.TableVisible = true;
                //also the graph must be made invisible
                if (!timeManager.Active)
                {
                    timeManager.GraphVisible = false;
                }

                ShowSlave(timeManager, doNotInvalidate, doNotLayout, loadMinimumOneSignal);
            }
        }

        /// <summary>
        /// Same steps as HideSpectrumSlave, applied to the time slave.
        /// </summary>
        public void HideTimeSlave(bool doNotInvalidate = false, bool doNotLayout = false)
        {
            view.ResetLeftWidth();
            timeManager.GraphVisible = false;
            timeManager.TableVisible = false;

            //removing it from the list
            if (activeSlaves.Contains(timeManager))
            {
                activeSlaves.Remove(timeManager);
            }

            //putting it in the list
            if (!inActiveSlaves.Contains(timeManager))
            {
                inActiveSlaves.Add(timeManager);
            }

            timeManager.Active = false;

            if (!doNotLayout)
            {
                view.DoLayout();
            }

            if (!doNotInvalidate)
            {
                view.Invalidate(true);
            }
        }

        /// <summary>
        /// Keeps the time slave active while its table is still shown; otherwise hides it fully.
        /// </summary>
        public void HideTimeSlaveGraph()
        {
            view.ResetLeftWidth();
            if (TimeSlaveTableIsActive())
            {
                timeManager.GraphVisible = false;
                view.DoLayout();
                view.Invalidate(true);
            }
            else
            {
                HideTimeSlave(false, false);
            }
        }

        /// <summary>
        /// Keeps the time slave active while its graph is still shown; otherwise hides it fully.
        /// </summary>
        public void HideTimeSlaveTable()
        {
            view.ResetLeftWidth();
            if (TimeSlaveGraphIsActive())
            {
                timeManager.TableVisible = false;
                view.DoLayout();
                view.Invalidate(true);
            }
            else
            {
                HideTimeSlave(false, false);
            }
        }
        #endregion

        #region Show/Hide slice
        /// <summary>
        /// Resolves the id among all managers and ignores anything that is not a slice manager.
        /// </summary>
        public void ShowSliceSlave(Guid guid, bool doNotInvalidate = false, bool doNotLayout = false, bool loadMinimumOneSignal = true)
        {
            var slave = GetSlave(guid) as SlaveGraphManager;
            if (slave == null || !(slave is SliceManager))
            {
                return;
            }

            ShowSliceSlave(slave, doNotInvalidate, doNotLayout, loadMinimumOneSignal);
        }

        /// <summary>
        /// Showing a slice always turns its graph on and passes it the view's current curve ids
        /// before the shared show path runs; an already active slice is left as it is.
        /// </summary>
        public void ShowSliceSlave(SlaveGraphManager slvm, bool doNotInvalidate = false, bool doNotLayout = false, bool loadMinimumOneSignal = true)
        {
            if (slvm == null || !(slvm is SliceManager))
            {
                return;
            }

            if (!activeSlaves.Contains(slvm))
            {
                slvm.GraphVisible = true;
                slvm.SourcePaintDataUpdated(view.GetCurveIds());
                ShowSlave(slvm, doNotInvalidate, doNotLayout, loadMinimumOneSignal);
            }
        }

        public void HideSliceSlave(Guid guid, bool doNotInvalidate = false, bool doNotLayout = false)
        {
            var slave = GetSlave(guid) as SlaveGraphManager;
            if (slave == null || !(slave is SliceManager))
            {
                return;
            }

            HideSliceSlave(slave, doNotInvalidate, doNotLayout);
        }
        /// <summary>
        /// Unlike the id overload, this one checks neither for null nor for the type, and it hides
        /// whatever graph slave it is given.
        /// </summary>
        public void HideSliceSlave(SlaveGraphManager slvm, bool doNotInvalidate = false, bool doNotLayout = false)
        {
            view.ResetLeftWidth();
            slvm.GraphVisible = false;
            slvm.TableVisible = false;

            //removing it from the list
            if (activeSlaves.Contains(slvm))
            {
                activeSlaves.Remove(slvm);
            }

            //putting it in the list
            if (!inActiveSlaves.Contains(slvm))
            {
                inActiveSlaves.Add(slvm);
            }

            slvm.Active = false;

            if (!doNotLayout)
            {
                view.DoLayout();
            }

            if (!doNotInvalidate)
            {
                view.Invalidate(true);
            }
        }
        #endregion

        #region Show/Hide scatter
        /// <summary>
        /// Resolves the id among all managers and ignores anything that is not a scatter manager.
        /// </summary>
        public void ShowScatterSlave(Guid guid, bool doNotInvalidate = false, bool doNotLayout = false, bool loadMinimumOneSignal = true)
        {
            var slave = GetSlave(guid) as SlaveGraphManager;
            if (slave == null || !(slave is ScatterManager))
            {
                return;
            }

            ShowScatterSlave(slave, doNotInvalidate, doNotLayout, loadMinimumOneSignal);
        }


        /// <summary>
        /// Same steps as the slice overload: graph on, current curve ids passed in, then the shared
        /// show path.
        /// </summary>
        public void ShowScatterSlave(SlaveGraphManager slvm, bool doNotInvalidate = false, bool doNotLayout = false, bool loadMinimumOneSignal = true)
        {
            if (slvm == null || !(slvm is ScatterManager))
            {
                return;
            }

            if (!activeSlaves.Contains(slvm))
            {
                slvm.GraphVisible = true;
                slvm.SourcePaintDataUpdated(view.GetCurveIds());
                ShowSlave(slvm, doNotInvalidate, doNotLayout, loadMinimumOneSignal);
            }
        }

        public void HideScatterSlave(Guid guid, bool doNotInvalidate = false, bool doNotLayout = false)
        {
            var slave = GetSlave(guid) as SlaveGraphManager;
            if (slave == null || !(slave is ScatterManager))
            {
                return;
            }

            HideScatterSlave(slave, doNotInvalidate, doNotLayout);
        }
        /// <summary>
        /// Same steps as HideSliceSlave.
        /// </summary>
        public void HideScatterSlave(SlaveGraphManager slvm, bool doNotInvalidate = false, bool doNotLayout = false)
        {
            view.ResetLeftWidth();
            slvm.GraphVisible = false;
            slvm.TableVisible = false;

            //removing it from the list
            if (activeSlaves.Contains(slvm))
            {
                activeSlaves.Remove(slvm);
            }

            //putting it in the list
            if (!inActiveSlaves.Contains(slvm))
            {
                inActiveSlaves.Add(slvm);
            }

            slvm.Active = false;

            if (!doNotLayout)
            {
                view.DoLayout();
            }

            if (!doNotInvalidate)
            {
                view.Invalidate(true);
            }
        }
        #endregion

        #region Show/Hide config display slave
        /// <summary>
        /// Creates the config display at most once; a new one joins allSlaves at the end and starts
        /// in the inactive set until ShowSlave moves it.
        /// </summary>
        void InitConfigDisplayManager()
        {
            if (configDisplayManager == null)
            {
                configDisplayManager = new ConfigDisplayManager(this.View, this, this.View.Plr);
                allSlaves.Add(configDisplayManager);
                inActiveSlaves.Add(configDisplayManager);
            }
        }
        /// <summary>
        /// Creates the config display on first use and returns it whether or not it had to be
        /// shown.
        /// </summary>
        public ConfigDisplayManager ShowConfigDisplaySlave(bool doNotInvalidate = false, bool doNotLayout = false, bool loadMinimumOneSignal = true)
        {
            if (!ConfigDisplaySlaveIsActive())
            {
                InitConfigDisplayManager();

                configDisplayManager.SetVisible(true);
                ShowSlave(configDisplayManager, doNotInvalidate, doNotLayout, loadMinimumOneSignal);
            }
            return configDisplayManager;
        }

        /// <summary>
        /// Does nothing when no config display exists; unlike the graph slave hides, it does not
        /// reset left widths.
        /// </summary>
        public void HideConfigDisplaySlave(bool doNotInvalidate = false, bool doNotLayout = false)
        {
            if (configDisplayManager == null) return;

            //removing it from the list
            if (activeSlaves.Contains(configDisplayManager))
            {
                activeSlaves.Remove(configDisplayManager);
            }

            //putting it in the list
            if (!inActiveSlaves.Contains(configDisplayManager))
            {
                inActiveSlaves.Add(configDisplayManager);
            }
            configDisplayManager.SetVisible(false);
            configDisplayManager.Active = false;

            if (!doNotLayout)
            {
                view.DoLayout();
            }

            if (!doNotInvalidate)
            {
                view.Invalidate(true);
            }
        }
        #endregion

        #region Hide slave in general
        /// <summary>
        /// Dispatches on the exact runtime type, while CloseSlave compares references and uses
        /// "is"; a type matching no branch is left untouched.
        /// </summary>
        public void HideSlave(SlaveManagerBase slaveManager, bool doNotInvalidate = false, bool doNotLayout = false)
        {
            if (slaveManager.GetType() == typeof(SpectrumManager))
            {
                HideSpectrumSlave(doNotInvalidate, doNotLayout);
            }
            else if (slaveManager.GetType() == typeof(TimeManager))
            {
                HideTimeSlave(doNotInvalidate, doNotLayout);
            }
            else if (slaveManager.GetType() == typeof(ConfigDisplayManager))
            {
                HideConfigDisplaySlave(doNotInvalidate, doNotLayout);
            }
            else if (slaveManager.GetType() == typeof(SliceManager))
            {
                HideSliceSlave(slaveManager as SlaveGraphManager, doNotInvalidate, doNotLayout);
            }
            else if (slaveManager.GetType() == typeof(ScatterManager))
            {
                HideScatterSlave(slaveManager as SlaveGraphManager, doNotInvalidate, doNotLayout);
            }
        }
        #endregion

        #region Remove one signal at minimum when displaying a slave

        /// <summary>
        /// Gives a graph slave with no curves the first curve id the view reports, so a newly shown
        /// slave is not empty; nothing is added if the view has no curves.
        /// </summary>
        protected void LoadOneSignalAtMinimumInSlave(SlaveGraphManager slaveManager)
        {
            //we need to load one signal at minimum
            if (slaveManager.AcManager.Curves.Count == 0)
            {
                Guid idToLoad = Guid.Empty;

                if (slaveManager.AcManager.Curves.Count > 0)
                {
                    idToLoad = slaveManager.AcManager.Curves[0].GetCurveId();
                }
                else
                {
                    List<Guid> allCurves = view.GetCurveIds();
                    if (allCurves.Count > 0)
                    {
                        idToLoad = allCurves[0];
                    }
                }

                if (Guid.Empty != idToLoad)
                {
                    slaveManager.AddCurve(idToLoad);
                }
            }
        }

        #endregion

        #region General Hide Show and close

        /// <summary>
        /// Index in display order, or -1 when the slave is not shown.
        /// </summary>
        public int GetSlavePosition(SlaveManagerBase slvm)
        {
            if (!activeSlaves.Contains(slvm))
            {
                return -1;
            }
            return activeSlaves.IndexOf(slvm);
        }

        //this function is used when the close button of the slave is clicked (will reset everything)
        public void CloseSlave(SlaveManagerBase slaveManagerBase)
        {
            // The fixed managers are matched by reference; slices and scatters are matched by
            // type.
            if (slaveManagerBase == timeManager)
            {
                HideTimeSlave();
            }
            else if (slaveManagerBase == spectrumManager)
            {
                HideSpectrumSlave();
            }
            else if (slaveManagerBase == configDisplayManager)
            {
                HideConfigDisplaySlave();
            }
            else if (slaveManagerBase is SliceManager)
            {
                HideSliceSlave(slaveManagerBase as SliceManager);
            }
            else if (slaveManagerBase is ScatterManager)
            {
                HideScatterSlave(slaveManagerBase as ScatterManager);
            }

            // Clears the graph slave's flags after hiding, so reopening it later starts from a
            // cleared state rather than from its last visibility.
            SlaveGraphManager slaveGraphManager = slaveManagerBase as SlaveGraphManager;
            if (slaveGraphManager != null)
            {
                slaveGraphManager.TableVisible = false;
                slaveGraphManager.GraphVisible = false;
            }

            //corresponding checkboxes in menu etc must be unchecked
            View.BeSureAtLeastSomethingIsVisualized();

            // Asks the view to pick a selection, since the closed slave may have been the selected
            // one.
            View.TryToSelectOneGraph();
        }

        /// <summary>
        /// A new slice is appended to the end of allSlaves and activeSlaves, so it is shown at the
        /// bottom. It is configured for the given marker and harmonic, with Guid.Empty when no
        /// marker is given, gets a curve if it has none, and the view is laid out and repainted.
        /// </summary>
        public SliceManager AddSliceSlave(MarkerDefinition md, int harmonic)
        {
            SliceManager slvm = new SliceManager(View, this, PlrHost);
            sliceManagers.Add(slvm);
            allSlaves.Add(slvm);
            activeSlaves.Add(slvm);
            slvm.Active = true;

            var gs = slvm.GeneralSettings as SliceSlaveGeneralSettings;
            gs.MarkerId = (md == null) ? Guid.Empty : md.Id;
            gs.MarkerHarmonic = harmonic;
            // The marker settings are written into the slave's general settings object and then
            // applied through a complete settings object, so the slave takes them in through its
            // normal ApplySettings path.
            var slaveProps = slvm.CreateSettings() as SlaveGraphManagerSettings;
            slaveProps.generalSettings = gs;
            slvm.ApplySettings(slaveProps);
            LoadOneSignalAtMinimumInSlave(slvm);
            slvm.ManagerUpdated(new ManagerUpdatedObject(true), true);
            // Passes the ids of the curves the slave now holds, including one just added by
            // LoadOneSignalAtMinimumInSlave.
            slvm.SourcePaintDataUpdated(slvm.AcManager.GetAllCurveIds(), true, false);
            view.DoLayout();
            view.FullInvalidate();
            return slvm;
        }

        /// <summary>
        /// Same sequence as AddSliceSlave, producing a scatter slave.
        /// </summary>
        public ScatterManager AddScatterSlave(MarkerDefinition md, int harmonic)
        {
            ScatterManager slvm = new ScatterManager(View, this, PlrHost);
            scatterManagers.Add(slvm);
            allSlaves.Add(slvm);
            activeSlaves.Add(slvm);
            slvm.Active = true;

            var gs = slvm.GeneralSettings as ScatterSlaveGeneralSettings;
            gs.MarkerId = (md == null) ? Guid.Empty : md.Id;
            gs.MarkerHarmonic = harmonic;
            var slaveProps = slvm.CreateSettings() as SlaveGraphManagerSettings;
            slaveProps.generalSettings = gs;
            slvm.ApplySettings(slaveProps);
            LoadOneSignalAtMinimumInSlave(slvm);
            slvm.ManagerUpdated(new ManagerUpdatedObject(true), true);
            slvm.SourcePaintDataUpdated(slvm.AcManager.GetAllCurveIds(), true, false);
            view.DoLayout();
            view.FullInvalidate();
            return slvm;
        }

        /// <summary>
        /// Removes a slice or scatter from every collection and disposes it; a null argument is
        /// ignored.
        /// </summary>
        public void RemoveSlave(SlaveGraphManager slaveManager)
        {
            if (slaveManager == null)
            {
                return;
            }

            if (sliceManagers.Contains(slaveManager))
            {
                sliceManagers.Remove(slaveManager as SliceManager);
            }

            if (scatterManagers.Contains(slaveManager))
            {
                scatterManagers.Remove(slaveManager as ScatterManager);
            }

            allSlaves.Remove(slaveManager);

            // A slave is in only one of the two collections, so at most one removal happens.
            if (activeSlaves.Contains(slaveManager))
            {
                activeSlaves.Remove(slaveManager);
            }
            else if (inActiveSlaves.Contains(slaveManager))
            {
                inActiveSlaves.Remove(slaveManager);
            }

            // The slave's controls are put on AllSlavesControl, the slave is disposed, and then
            // those controls are taken off again before the view is laid out.
            slaveManager.AddAllControlsToAllSlavesControl();
            slaveManager.Dispose();
            slaveManager.RemoveAllControlsFromAllSlavesControl(); //otherwise they are still visible
            view.DoLayout();
            view.FullInvalidate();
        }
        #endregion

        #endregion

        #region Pure layout ******************************************************************************************************************

        #region Margins
        /// <summary>
        /// Header height is 15 pixels on screen and 0 while printing.
        /// </summary>
        public int HeaderSize
        {
            get
            {
                if (!Printing)
                {
                    return 15;
                }
                else
                {
                    return 0;
                }
            }
        }
        /// <summary>
        /// True as soon as any shown slave reports the point inside its gripper;
        /// SetCursorWhileDragging uses this to keep the resize cursor off grippers.
        /// </summary>
        public bool MouseIsInGripperRegion(Point mousePoint)
        {
            foreach (var slaveMngr in activeSlaves)
            {
                if (slaveMngr.MouseIsInGripperRegion(mousePoint))
                {
                    return true;
                }
            }
            return false;
        }
        #endregion
        #region Bounds calculation
        /// <summary>
        /// Screen-time area for all slaves; kept apart from printBounds so that printing does not
        /// overwrite the on-screen layout.
        /// </summary>
        private Rectangle bounds; //full part of the view that is free for all slave managers
        private Rectangle printBounds;//bounds during printing //needed to calculate bounds when printing correctly
        /// <summary>
        /// The getter and setter pick printBounds while printing. The setter then stacks the active
        /// slaves from value.Y downward, with the width reduced by a visible vertical scrollbar
        /// and, on screen, by the collapse-icon column. A collapsed slave gets zero height but
        /// moves the offset by the icon height. An expanded one gets its forced height, or the
        /// shared height from GetRequiredSize, less the inter-slave gap.
        /// </summary>
        public Rectangle Bounds
        {
            get
            {
                if (!printing)
                {
                    return bounds;
                }
                else
                {
                    return printBounds;
                }
            }
            set
            {
                if (printing)
                {
                    printBounds = value;
                }
                else
                {
                    bounds = value;
                    // Only screen bounds move the overlay; print bounds do not belong to the
                    // on-screen control.
                    if (overlayWindow != null)
                    {
                        overlayWindow.Bounds = AllSlavesControl.ClientRectangle;
                    }
                }

                // A zero-size area stores the bounds but skips the layout of the slaves.
                if (value.Width == 0 || value.Height == 0)
                {
                    return;
                }

                if (scrollPanel == null) return;

                // The panel is laid out first so that VerticalScrollBarVisble, read below, matches
                // the current content.
                scrollPanel.DoLayout(); //so that the correct vertical scrollbar visibility state can be determined

                int numberOfActiveSlaves = GetNumberOfActiveSlaves();

                int yOffset = value.Y;
                int width = value.Width;
                if (scrollPanel.VerticalScrollBarVisble)
                {
                    width = System.Math.Max(0, width - scrollPanel.VerticalScrollBarWidth);
                }
                if (!Printing)
                {
                    width = width - AllSlavesManager.CollapsIconSize.Width;
                }
                for (int i = 0; i < numberOfActiveSlaves; i++)
                {
                    SlaveManagerBase slvmgr = activeSlaves[i];
                    if (slvmgr.IsCollapsed())
                    {
                        activeSlaves[i].Bounds = new Rectangle(value.X, yOffset, width, 0);
                        yOffset += CollapsIconSize.Height;
                    }
                    else
                    {
                        int heightOfThisGraph;
                        if (slvmgr.ForcedHeight > 0)
                        {
                            heightOfThisGraph = slvmgr.ForcedHeight;
                            // Forced heights are screen pixels, so while printing they are scaled
                            // by the ratio of print to screen height. Example: forced 200,
                            // printBounds height 1000 and bounds height 500 give 200 × 1000 / 500
                            // = 400.
                            if (Printing && bounds.Height > 0)
                            {
                                //normally we print another size, so we need to adapt this 
                                heightOfThisGraph = (heightOfThisGraph * printBounds.Height) / bounds.Height;
                            }
                        }
                        else
                        {
                            int heightNonForcedGraph;
                            // The full available size is passed, so every non-forced slave gets
                            // the same share; this call is repeated for each such slave.
                            GetRequiredSize(new Size(value.Width, value.Height), out heightNonForcedGraph);
                            heightOfThisGraph = heightNonForcedGraph;
                        }

                        // Example: a height of 100 starting at yOffset 0 gives a gap of 2, a
                        // rectangle at y 2 with height 96, and a next yOffset of 100, so each
                        // slave's full height includes its half-gaps.
                        int graphContHeight = heightOfThisGraph - SpaceBetweenSlavesPx;
                        //SPACE between this slave and the above slave 
                        yOffset += SpaceBetweenSlavesPx / 2;

                        //rectangle of the graph
                        Rectangle slaveManagerBounds = new Rectangle(new Point(value.X, yOffset), new Size(width, graphContHeight));

                        //SPACE between slaves
                        yOffset += graphContHeight + SpaceBetweenSlavesPx / 2;

                        activeSlaves[i].Bounds = slaveManagerBounds;
                    }
                }
            }
        }
        #endregion

        #region Forced sized per slave/Space slaves equally
        /// <summary>
        /// Clears every forced height, hidden slaves included, and runs a full layout only if at
        /// least one was set.
        /// </summary>
        public void SpaceSlavesEqually()
        {
            bool requiresReset = false;

            foreach (var slvm in allSlaves)
            {
                if (slvm.ForcedHeight > 0)
                {
                    slvm.ForcedHeight = 0;
                    requiresReset = true;
                }
            }

            if (requiresReset)
            {
                DoLayoutAllLayoutManagers();
            }
        }

        /// <summary>
        /// Clears one slave's forced height and runs a full layout; a slave already at 0 causes no
        /// layout.
        /// </summary>
        public void SpaceOneSlaveEqually(SlaveManagerBase slaveManager)
        {
            if (slaveManager.ForcedHeight == 0)
            {
                return;
            }
            else
            {
                slaveManager.ForcedHeight = 0;
                DoLayoutAllLayoutManagers();
            }
        }
        #endregion
        #region On scroll event
        /// <summary>
        /// Scrolling moves the control under the overlay, so the overlay bounds and each graph
        /// slave's own overlay position are refreshed.
        /// </summary>
        public void OnScroll()
        {
            if (overlayWindow != null)
            {
                overlayWindow.Bounds = AllSlavesControl.ClientRectangle;
            }
            foreach (var slvm in activeSlaves)
            {
                (slvm as SlaveGraphManager)?.OlwManager?.UpdatePosition();
            }
        }
        #endregion

        #region Required size
        /// <summary>
        /// Width passes through unchanged; only the height is calculated.
        /// </summary>
        public virtual Size GetRequiredSize(Size availableSize, out int heightNonForcedGraph)
        {
            int heightRequired = CalculateRequiredHeight(availableSize, out heightNonForcedGraph);

            return new Size(availableSize.Width, heightRequired);
        }

        #region minima
        /// <summary>
        /// Converts the spectrum axis font size from points to whole pixels at the control's
        /// vertical DPI. Example: 8 pt at 96 DPI is 8 × 96 / 72 = 10.67, rounded up to 11.
        /// </summary>
        private int GetFontHeightInPixels()
        {
            float minimumFontSizeAssumed = spectrumManager.ResourceSettings.fontAxis.SizeInPoints;
            int minimumFontHeightInPixelsAssumed;
            using (Graphics g = AllSlavesControl.CreateGraphics())
            {
                minimumFontHeightInPixelsAssumed = (int)System.Math.Ceiling(minimumFontSizeAssumed * g.DpiY / 72.0f);
            }
            return minimumFontHeightInPixelsAssumed;
        }

        public int GetMinimumSlaveHeight()
        {
            // Eight font heights; with 11 px per font height this gives 88 px, the floor used for
            // shared heights and for divider dragging.
            int graphMinimumSize = GetFontHeightInPixels() * 8; //using the font we can calculate the minimum height
            return graphMinimumSize;
        }

        public int GetMinimumSlaveGraphHeight()
        {
            // Three font heights; with 11 px per font height this gives 33 px.
            int graphMinimumSize = GetFontHeightInPixels() * 3; //using the font we can calculate the minimum height

            return graphMinimumSize;
        }

        public int GetMinimumSlaveTableHeight()
        {
            int tableMinimumSize = GetFontHeightInPixels() * 3; //using the font we can calculate the minimum heigh

            return tableMinimumSize;
        }

        /// <summary>
        /// Adds up forced heights, collapsed-icon heights and one gap per expanded slave. The
        /// height left from availableSize is then split evenly among the slaves without a forced
        /// height, never below GetMinimumSlaveHeight. Example, with an icon height of 16 and 600 px
        /// available: a forced 200 slave adds 204, a collapsed slave adds 16, and a free slave adds
        /// its gap of 4, giving 224. The free slave gets (600 - 224) / 1 = 376 and the total is
        /// 600. When the minimum wins instead, the total exceeds the available height.
        /// </summary>
        protected virtual int CalculateRequiredHeight(Size availableSize, out int heightNonForcedGraph)
        {
            int lastMargin = SpaceBetweenSlavesPx;
            int heightRequired = 0;
            int nrOfNonForcedSlaves = 0;
            for (int i = 0; i < activeSlaves.Count; i++)
            {
                SlaveManagerBase slvmgr = activeSlaves[i];
                // A collapsed slave with a forced height counts as collapsed, so its forced height
                // is ignored here.
                if (slvmgr.ForcedHeight > 0 && !slvmgr.IsCollapsed())
                {
                    heightRequired += slvmgr.ForcedHeight;
                }
                else if (slvmgr.IsCollapsed())
                {
                    heightRequired += CollapsIconSize.Height;
                }
                else
                {
                    nrOfNonForcedSlaves++;
                }
                if (!slvmgr.IsCollapsed())
                {
                    heightRequired += lastMargin;
                }
            }

            //heights of the graphs that don't have a forced size
            heightNonForcedGraph = 0;
            if (nrOfNonForcedSlaves > 0)
            {
                // Integer division may leave up to nrOfNonForcedSlaves - 1 pixels unused at the
                // bottom.
                heightNonForcedGraph = (availableSize.Height - heightRequired) / nrOfNonForcedSlaves;
                heightNonForcedGraph = System.Math.Max(heightNonForcedGraph, GetMinimumSlaveHeight());
            }

            heightRequired += nrOfNonForcedSlaves * heightNonForcedGraph;

            return heightRequired;
        }
        #endregion
        #endregion

        #endregion

        #region Print and invalidate ******************************************************************************************************************
        #region Invalidate
        /// <summary>
        /// Repaints only shown slaves whose Active flag is set, and then the container control and
        /// scroll panel if they exist.
        /// </summary>
        public void Invalidate()
        {
            foreach (var slvmgr in activeSlaves)
            {
                if (slvmgr.Active)
                {
                    slvmgr.Invalidate();
                }
            }

            if (allSlavesControl != null)
            {
                allSlavesControl.Invalidate();
            }

            if (scrollPanel != null)
            {
                scrollPanel.Invalidate();
            }
        }

        public void VisualizeSubControls()
        {
            foreach (var slvmgr in activeSlaves)
            {
                slvmgr.VisualizeSubControls();
            }
        }
        #endregion
        #region Reset
        /// <summary>
        /// Resets every manager, hidden ones included, and then repaints.
        /// </summary>
        public void Reset()
        {
            foreach (var slvmgr in allSlaves)
            {
                slvmgr.Reset();
            }
            Invalidate();
        }
        #endregion

        #region Calculate stuff and general updates
        /// <summary>
        /// Stops key-step timers on every shown graph slave except the one given; null stops them
        /// all.
        /// </summary>
        public void StopKeyStepTimers(IManager doNotStopThisManager)
        {
            foreach (var slaveMngr in activeSlaves)
            {
                if (slaveMngr != doNotStopThisManager)
                {
                    (slaveMngr as SlaveGraphManager)?.StopKeyStepTimers();
                }
            }
        }
        /// <summary>
        /// Broadcasts to every manager whether shown or not, so hidden slaves already hold current
        /// data when they are shown again.
        /// </summary>
        public virtual void SourcePaintDataUpdated(List<Guid> ids, bool doNotInvalidate = false, bool calcPaintData = true, bool resetDynamicScaleSliders = true)
        {
            spectrumManager.SourcePaintDataUpdated(ids, doNotInvalidate, calcPaintData, resetDynamicScaleSliders);
            timeManager.SourcePaintDataUpdated(ids, doNotInvalidate, calcPaintData, resetDynamicScaleSliders);

            if (configDisplayManager != null)
            {
                configDisplayManager.SourcePaintDataUpdated(ids, doNotInvalidate, calcPaintData, resetDynamicScaleSliders);
            }

            foreach (SliceManager sliceManager in sliceManagers)
            {
                sliceManager.SourcePaintDataUpdated(ids, doNotInvalidate, calcPaintData, resetDynamicScaleSliders);
            }
            foreach (ScatterManager scatterManager in scatterManagers)
            {
                scatterManager.SourcePaintDataUpdated(ids, doNotInvalidate, calcPaintData, resetDynamicScaleSliders);
            }
        }
        /// <summary>
        /// Spectrum and time always recalculate; slices and scatters only when active. The config
        /// display is not part of this.
        /// </summary>
        public void CalcPaintDataInSlaves()
        {
            spectrumManager.CalcPaintData(null, false);
            timeManager.CalcPaintData(null, false);
            foreach (var slm in sliceManagers)
            {
                if (slm.Active)
                {
                    slm.CalcPaintData(null, false);
                }
            }
            foreach (var scm in scatterManagers)
            {
                if (scm.Active)
                {
                    scm.CalcPaintData(null, false);
                }
            }
        }

        /// <summary>
        /// Broadcasts to every manager; when resource settings changed, the container also takes
        /// the view's background colour.
        /// </summary>
        public void ManagerUpdated(ManagerUpdatedObject updatedObject, bool doNotInvalidate = false)
        {
            spectrumManager.ManagerUpdated(updatedObject, doNotInvalidate);
            timeManager.ManagerUpdated(updatedObject, doNotInvalidate);

            if (configDisplayManager != null)
            {
                configDisplayManager.ManagerUpdated(updatedObject, doNotInvalidate);
            }

            foreach (SliceManager sliceManager in sliceManagers)
            {
                sliceManager.ManagerUpdated(updatedObject, doNotInvalidate);
            }

            foreach (ScatterManager scatterManager in scatterManagers)
            {
                scatterManager.ManagerUpdated(updatedObject, doNotInvalidate);
            }

            if (updatedObject.ResourceSettings)
            {
                AllSlavesControl.BackColor = view.GetResourceSettings().backColor;
            }
        }
        #endregion
        #region active
        /// <summary>
        /// The setter pushes the value to every shown slave and forces every hidden one to
        /// inactive. It lays out the view only on a change from inactive to active, and repaints
        /// the container on any change while it is visible.
        /// </summary>
        public bool Active
        {
            get
            {
                return active;
            }
            set
            {
                bool wasActive = active;

                active = value;

                foreach (var slvm in activeSlaves)
                {
                    slvm.Active = value;
                }

                foreach (var slvm in inActiveSlaves)
                {
                    slvm.Active = false;
                }

                if (!wasActive && value)
                {
                    view.DoLayout();
                }

                if (wasActive != value && allSlavesControl.Visible)
                {
                    allSlavesControl.Invalidate();
                }
            }
        }
        /// <summary>
        /// Looks at each manager's own Active flag over allSlaves, not at list membership.
        /// </summary>
        public bool SomeSlaveIsActive()
        {
            foreach (var slvm in allSlaves)
            {
                if (slvm.Active)
                {
                    return true;
                }
            }
            return false;
        }
        #endregion
        #region Drag-drop between slaves
        public void OnDragDropFromLegend(DragEventArgs drgevent)
        {
        }

        /// <summary>
        /// Acts only on drag objects from this same view. It swaps the slave under the drop point
        /// with the source, unless either one is collapsed or there is no slave at that position.
        /// </summary>
        public void OnDragDrop(DragEventArgs drgevent)
        {
            if (drgevent.Data.GetDataPresent(typeof(ChangeSlavePositionDragObject)))
            {
                var dobj = drgevent.Data.GetData(typeof(ChangeSlavePositionDragObject)) as ChangeSlavePositionDragObject;

                if (dobj != null && dobj.FFTView == View)
                {
                    int positionHere = dobj.CurrentPostion;
                    var slvmHere = GetSlaveBasedOnPosition(positionHere);
                    int positionSource = dobj.OldPostion;
                    var slvmSource = dobj.SourceSlave;

                    if (slvmHere == null || slvmHere.IsCollapsed() || slvmSource.IsCollapsed())
                    {
                        return;
                    }
                    SwitchSlaves(positionHere, positionSource);
                }
            }
        }

        /// <summary>
        /// Swaps the two slaves in display order and also swaps their places in allSlaves, so later
        /// re-insertion by InsertInListBasedOnOrderingInOtherList keeps the new order. Example:
        /// active [A, B, C] and all [A, X, B, C]; switching 0 and 2 gives [C, B, A] and [C, X, B,
        /// A]. Out-of-range positions are ignored.
        /// </summary>
        public void SwitchSlaves(int pos1, int pos2)
        {
            if (pos1 == pos2)
            {
                return;
            }

            //reordering in the system
            if (pos1 >= 0 && pos2 >= 0 && pos1 < activeSlaves.Count && pos2 < activeSlaves.Count)
            {
                //switching active slaves
                var slvm1 = activeSlaves[pos1];
                var slvm2 = activeSlaves[pos2];
                activeSlaves[pos1] = slvm2;
                activeSlaves[pos2] = slvm1;

                int pos1InAll = allSlaves.IndexOf(slvm1);
                int pos2InAll = allSlaves.IndexOf(slvm2);
                allSlaves[pos1InAll] = slvm2;
                allSlaves[pos2InAll] = slvm1;

                view.DoLayout(); //reset the dynamic axes bug (for spectrum view)

                foreach (var slaveManager in activeSlaves)
                {
                    slaveManager.DoLayout(new HashSet<IGraphManager>());
                }

                view.Invalidate(true);
            }
        }
        /// <summary>
        /// Highlights the frame of the slave under the cursor and stores its position in the drag
        /// object, so the next call knows which frame to turn off. The Move effect is offered only
        /// over a slave.
        /// </summary>
        public void OnDragOver(DragEventArgs drgevent)
        {
            if (drgevent.Data.GetDataPresent(typeof(ChangeSlavePositionDragObject)))
            {
                var dobj = drgevent.Data.GetData(typeof(ChangeSlavePositionDragObject)) as ChangeSlavePositionDragObject;
                if (dobj != null && dobj.FFTView == View)
                {
                    int positionHere = GetSlavePosition(drgevent.X, drgevent.Y);
                    var slvmgrOld = dobj.CurrentPostion >= 0 ? GetSlaveBasedOnPosition(dobj.CurrentPostion) : null;
                    var slvmgrHere = GetSlaveBasedOnPosition(positionHere);

                    if (slvmgrHere != null && slvmgrOld != null)
                    {
                        if (slvmgrOld != slvmgrHere)
                        {
                            slvmgrOld.SetShowFrame(false);
                            slvmgrHere.SetShowFrame(true);
                        }
                        else
                        {
                            slvmgrHere.SetShowFrame(true);
                        }
                    }
                    else if (slvmgrHere != null && slvmgrOld == null)
                    {
                        foreach (var slvm in activeSlaves)
                        {
                            if (slvm != slvmgrHere)
                            {
                                slvm.SetShowFrame(false);
                            }
                        }
                        slvmgrHere.SetShowFrame(true);
                    }

                    dobj.CurrentPostion = positionHere;

                    if (slvmgrHere != null)
                    {
                        drgevent.Effect = DragDropEffects.Move;
                    }
                }
            }
        }
        /// <summary>
        /// The arguments are screen coordinates, converted to AllSlavesControl client coordinates
        /// before testing each active slave's bounds; the result is the slave's own position, or -1
        /// over no slave.
        /// </summary>
        public int GetSlavePosition(int xScreenCoord, int yScreenCoord)
        {
            View.PointToClient(new Point(xScreenCoord, yScreenCoord));
            foreach (var slvmgr in activeSlaves)
            {
                Point p = AllSlavesControl.PointToClient(new Point(xScreenCoord, yScreenCoord));
                if (slvmgr.Active)
                {
                    if (slvmgr.Bounds.Contains(p))
                    {
                        return slvmgr.GetSlavePosition();
                    }
                }
            }
            return -1;
        }
        /// <summary>
        /// Null for any position outside the active list, including -1.
        /// </summary>
        public SlaveManagerBase GetSlaveBasedOnPosition(int position)
        {
            if (activeSlaves.Count > position && position >= 0)
            {
                return activeSlaves[position];
            }
            return null;
        }

        public void BeginDrag()
        {
            view.RaiseBeginDrag();
        }
        public void EndDrag()
        {
            foreach (var slvmgr in activeSlaves)
            {
                slvmgr.SetShowFrame(false);
            }
            view.RaiseEndDrag();
        }
        #endregion

        #region Layoutmanager additional functions
        /// <summary>
        /// Collects the last-layout left widths of the other shown graph slaves whose graph is
        /// visible, keyed by manager, so the caller can line up its own left margin with them.
        /// </summary>
        public Dictionary<IGraphManager, int> GetLeftWidthOfOtherManagers(IGraphManager iManager)
        {
            Dictionary<IGraphManager, int> dictionaryOtherLeftWidths = new Dictionary<IGraphManager, int>();
            foreach (var slvmgr in activeSlaves)
            {
                var slvmgrBase = slvmgr as SlaveGraphManager;
                if (slvmgrBase != null && slvmgrBase.Active && slvmgrBase != iManager && slvmgrBase.GraphVisible)
                {
                    int widthInLastLayout = slvmgrBase.LayoutManager.GetTotalLeftWidthInLastLayout();
                    dictionaryOtherLeftWidths.Add(slvmgrBase, widthInLastLayout);
                }
            }
            return dictionaryOtherLeftWidths;
        }

        /// <summary>
        /// Sizes all slaves to the parent scroll panel and lays each shown slave out. The panel is
        /// made visible for the duration, since its size is used, and its earlier visibility is
        /// restored afterwards; without a ManualScrollPanel parent nothing happens.
        /// </summary>
        public void DoLayoutAllLayoutManagers()
        {
            ManualScrollPanel scrollPanel = AllSlavesControl.Parent as ManualScrollPanel;

            if (scrollPanel == null)
                return;

            bool scrollPanelVisible = scrollPanel.Visible;
            scrollPanel.Visible = true; //otherwise wrong size used for layout

            var mybounds = new Rectangle(new Point(0, 0), scrollPanel.Size);

            // Assigning Bounds runs the stacking layout in the setter before the individual
            // DoLayout calls.
            Bounds = mybounds;

            HashSet<IGraphManager> dependencies = new HashSet<IGraphManager>();
            // One dependency set is shared by all slaves in this pass.
            foreach (var slvmgr in activeSlaves)
            {
                slvmgr.DoLayout(dependencies);
            }

            scrollPanel.Visible = scrollPanelVisible;
        }

        /// <summary>
        /// The largest required left width among shown graph slaves; with none, the starting value
        /// of -2147483647 is returned.
        /// </summary>
        public int GetMaxTotalRequiredLeftWidth()
        {
            int maxRequiredLeftWidth = -2147483647;
            foreach (var slvmgr in activeSlaves)
            {
                var slvmgrBase = slvmgr as SlaveGraphManager;
                if (slvmgrBase != null)
                {
                    maxRequiredLeftWidth = System.Math.Max(slvmgrBase.LayoutManager.GetTotalRequiredLeftWidth(), maxRequiredLeftWidth);
                }
            }

            return maxRequiredLeftWidth;
        }
        #endregion
        #region Printingy
        public void Print(Graphics printGfx, Rectangle boundsAllSlaves)
        {
            Print(printGfx, boundsAllSlaves, default(PrintCommand), null);
        }

        /// <summary>
        /// Sets printing so Bounds, HeaderSize and widths use print values, lets the scroll panel
        /// print, then clears the flag.
        /// </summary>
        public void Print(Graphics printGfx, Rectangle boundsAllSlaves, PrintCommand printCommand, object[] printCommandInfo)
        {
            printing = true;
            PrintTo(printGfx, boundsAllSlaves, printCommand, printCommandInfo);
            PostPrint();
        }

        /// <summary>
        /// Without a captured scroll panel nothing is printed.
        /// </summary>
        private void PrintTo(Graphics printGfx, Rectangle boundsAllSlaves, PrintCommand printCommand, object[] printCommandInfo)
        {
            if (scrollPanel != null)
            {
                scrollPanel.Print(printGfx, boundsAllSlaves, printCommand, printCommandInfo);
            }
        }

        public void PostPrint()
        {
            printing = false;
        }
        #endregion

        #region markers
        /// <summary>
        /// One marker id per shown, expanded slice or scatter; ids are not de-duplicated when two
        /// slaves share a marker.
        /// </summary>
        public List<Guid> GetMarkersRequiringMarkerValues()
        {
            List<Guid> requiredMarkers = new List<Guid>();
            foreach (var slm in sliceManagers)
            {
                if (slm.Active && !slm.IsCollapsed())
                {
                    requiredMarkers.Add(slm.SliceMarkerId);
                }
            }
            foreach (var scm in scatterManagers)
            {
                if (scm.Active && !scm.IsCollapsed())
                {
                    requiredMarkers.Add(scm.ScatterMarkerId);
                }
            }
            return requiredMarkers;
        }

        /// <summary>
        /// Spectrum is always told with true, and each slice and scatter is notified whether shown
        /// or not.
        /// </summary>
        public void FrequencyMarkerMoved(bool dynamicConfiguredMarkersOnly = false)
        {
            spectrumManager.FrequencyMarkersMoved(true);
            foreach (var sliceSlvm in sliceManagers)
            {
                sliceSlvm.FrequencyMarkerMoved();
            }
            foreach (var scatterSlvm in scatterManagers)
            {
                scatterSlvm.FrequencyMarkerMoved();
            }
        }
        #endregion

        #region Server connections
        /// <summary>
        /// Only the spectrum manager takes part in server connection events.
        /// </summary>
        public void OnServerConnectedEvent(object sender, EventArgs e)
        {
            spectrumManager.OnServerConnectedEvent(sender, e);
        }

        public void OnServerDisconnectedEvent(object sender, EventArgs e)
        {
            spectrumManager.OnServerDisconnectedEvent(sender, e);
        }
        #endregion

        #region Adding signals
        /// <summary>
        /// If a shown spectrum or time slave has no curves yet, the dropped curve is added to it. A
        /// curve whose settings carry an InspectraId also brings up the spectrum graph, and in FFT
        /// mode the time graph as well.
        /// </summary>
        public void CurveDropped(Guid curveId)
        {
            if (activeSlaves.Contains(spectrumManager) && spectrumManager.AcManager.Curves.Count == 0)
            {//if no curves in spectrum yet add this one (so the user won't have to click the checkbutton)
             //(presumed what the user wants: show signal in this droped graph)
                spectrumManager.AddCurve(curveId);
            }
            if (activeSlaves.Contains(timeManager) && timeManager.AcManager.Curves.Count == 0)
            {//if no curves in time yet add this one (so the user won't have to click the checkbutton)
             //(presumed what the user wants: show signal in this droped graph)
                timeManager.AddCurve(curveId);
            }
            CurveSettings curveSettings = view.GetCurveSettings(curveId);

            //some signals are also coupled to another curve, so when such a curve is added to the view we can automatically add the correct
            //settings and display required ones
            if (curveSettings != null && !String.IsNullOrEmpty(curveSettings.InspectraId))
            {
                ShowSpectrumSlaveGraph();
                //The inspectras and the orders also have a timeslave graph display
                if (view.Mode == FFTView.ViewMode.FFT)
                {
                    ShowTimeSlaveGraph();
                }
            }
        }
        #endregion

        #region Pause
        // Provide a Pause method that pauses all Slaves at once.
        public void Pause(int reasonForPause)
        {
            // Passes the reason to every manager, hidden ones included, so a later unpause with
            // the same reason reaches them all.
            foreach (var slvmgr in allSlaves)
            {
                slvmgr.Pause(reasonForPause);
            }
        }
        // Provide a Unpause method that unpauses all Slaves at once.
        public void UnPause(int reasonForPause, bool reqLayout)
        {
            // Passes the reason and layout request on to every manager, hidden ones included.
            foreach (var slvmgr in allSlaves)
            {
                slvmgr.UnPause(reasonForPause, reqLayout);
            }
        }
        #endregion

        #region Mouse wheel handling
        /// <summary>
        /// The point arrives in scroll panel coordinates and is converted through screen space into
        /// AllSlavesControl coordinates, the space in which slave bounds are kept.
        /// </summary>
        public void ProcessMouseWheel(int delta, Point scrollPanelMouseLocation)
        {
            if (scrollPanel == null) return;

            var allSlavesControlLocation = allSlavesControl.PointToClient(scrollPanel.PointToScreen(scrollPanelMouseLocation));

            // The first active slave whose bounds contain the point gets the wheel. Inactive
            // slaves are not included, since their bounds may be stale.
            foreach (var allslvm in activeSlaves)
            {
                if (allslvm.Bounds.Contains(allSlavesControlLocation))
                {
                    allslvm.HandleMouseWheel(delta);
                    return;
                }
            }
        }
        #endregion
        #endregion

        #region Dragging/Collapsing/ID override
        #region dragging
        #region Spectrum table functions
        /// <summary>
        /// Only sets the table flag and optionally lays out spectrum; list membership and Active
        /// are not changed.
        /// </summary>
        public void ShowSpectrumTable(bool doLayout)
        {
            spectrumManager.TableVisible = true;
            HashSet<IGraphManager> dependencies = new HashSet<IGraphManager>();
            if (doLayout)
            {
                spectrumManager.DoLayout(dependencies);
            }
        }
        #endregion
        #region Time table functions
        /// <summary>
        /// Only clears the table flag and optionally lays out time; list membership and Active are
        /// not changed.
        /// </summary>
        public void HideTimeTable(bool doLayout)
        {
            timeManager.TableVisible = false;
            HashSet<IGraphManager> dependencies = new HashSet<IGraphManager>();
            if (doLayout)
            {
                timeManager.DoLayout(dependencies);
            }
        }
        #endregion
        #region dragging
        //This code could also be placed in AllSlavesControl 
        #region Painting
        public void PaintInternalDraggingLines(Graphics g)
        {
            // Rebuilds the divider positions on every paint at two pixels below each shown slave's
            // bottom edge; MouseOverDragLine reads these points, so no divider can be grabbed
            // before the first paint.
            dragLinePointsLeft.Clear();
            //for the lines on the bottom
            for (int i = 0; i < activeSlaves.Count; i++)
            {
                SlaveManagerBase slvm = activeSlaves[i];

                int yBottom = slvm.Bounds.Bottom + 2;
                dragLinePointsLeft.Add(slvm, new Point(0, yBottom));
            }

            //first draw all drag lines so that no other slave manager (just for the line painting) is going to overdraw on another
            spectrumManager.PaintInternalDraggingLine(g);
            // Spectrum and time paint their line whether shown or not, slices and scatters only
            // when active.
            timeManager.PaintInternalDraggingLine(g);

            foreach (var sliceManager in sliceManagers)
            {
                if (sliceManager.Active)
                {
                    sliceManager.PaintInternalDraggingLine(g);
                }
            }

            foreach (var scatterManager in scatterManagers)
            {
                if (scatterManager.Active)
                {
                    scatterManager.PaintInternalDraggingLine(g);
                }
            }
        }
        #endregion
        #region MouseReactions
        public bool IsDragging()
        {
            return draggingDragLine;
        }

        /// <summary>
        /// Runs while a divider is held; OnMouseDownForDragging starts it and OnMouseUpForDragging
        /// stops it.
        /// </summary>
        private Timer dragLineTimer = new Timer();
        /// <summary>
        /// Ignores the press while the timer runs or any drag is going on. A left press on an
        /// expanded slave's divider starts divider dragging; any other press is passed to the
        /// slaves so they can start their own drags.
        /// </summary>
        public void OnMouseDownForDragging(MouseEventArgs e)
        {
            if (dragLineTimer.Enabled)
            {
                return;
            }

            if (draggingDragLine || SomeSlaveIsDragging())
            {
                return;
            }

            SlaveManagerBase slvmg = MouseOverDragLine(e.Location);

            if (slvmg != null && slvmg.IsCollapsed())
            {
                return;
            }

            if (e.Button == MouseButtons.Left && (slvmg != null))
            {
                draggingDragLine = true;
                slaveManagerOfLineThatIsDragged = slvmg;

                dragLineTimer.Start();
            }
            else
            {
                timeManager.OnMouseDownForDragging(e);
                spectrumManager.OnMouseDownForDragging(e);
                foreach (var sliceManager in sliceManagers)
                {
                    if (sliceManager.Active)
                    {
                        sliceManager.OnMouseDownForDragging(e);
                    }
                }
                foreach (var scatterManager in scatterManagers)
                {
                    if (scatterManager.Active)
                    {
                        scatterManager.OnMouseDownForDragging(e);
                    }
                }
            }
        }

        public bool SomeSlaveIsDragging()
        {
            foreach (var slvmg in activeSlaves)
            {
                if (slvmg.IsDragging())
                {
                    return true;
                }
            }
            return false;
        }

        //variables for dragging lines
        public bool draggingDragLine = false;
        /// <summary>
        /// The slave whose bottom divider is being dragged; its ForcedHeight is rewritten on each
        /// timer tick and on release.
        /// </summary>
        private SlaveManagerBase slaveManagerOfLineThatIsDragged = null;
        private Point lastDragLocation;
        private Dictionary<SlaveManagerBase, Point> dragLinePointsLeft = new Dictionary<SlaveManagerBase, Point>();

        /// <summary>
        /// Returns the first expanded shown slave whose divider lies within 3 pixels vertically of
        /// the point. When collapsing is supported, the 60 pixels at the right edge are excluded.
        /// Null means no divider is under the point.
        /// </summary>
        protected SlaveManagerBase MouseOverDragLine(Point location)
        {
            SlaveManagerBase currentSlave = null;
            foreach (var slvm in activeSlaves)
            {
                if (slvm.IsCollapsed())
                {
                    continue;
                }

                if (currentSlave != null && currentSlave.IsCollapsed())
                {
                    continue;
                }

                if (dragLinePointsLeft.ContainsKey(slvm))
                {
                    Point p = dragLinePointsLeft[slvm];
                    if (!p.Equals(Point.Empty))
                    {
                        int SpaceFromRightForCollapsButton = 60;
                        if (this.View.GetSlaveCollapsingSupported())
                        {
                            if ((Bounds.Right - SpaceFromRightForCollapsButton) < location.X)
                            {
                                return null;
                            }
                        }
                        if (System.Math.Abs(location.Y - dragLinePointsLeft[slvm].Y) < 4) //1 pixel is normal, we need more here
                        {
                            return slvm;
                        }
                    }
                }

                currentSlave = slvm;
            }
            return null;
        }

        /// <summary>
        /// Applies the height once more at release so the final mouse position takes effect even
        /// between ticks, and then passes the release on to the slaves.
        /// </summary>
        public void OnMouseUpForDragging(MouseEventArgs e)
        {
            if (draggingDragLine)
            {
                dragLineTimer.Stop();
                ChangeSlaveBoundsWhileDragging();
                draggingDragLine = false;
                allSlavesControl.Cursor = Cursors.Default;
            }

            spectrumManager.OnMouseUpForDragging(e);
            timeManager.OnMouseUpForDragging(e);

            foreach (var sliceManager in sliceManagers)
            {
                if (sliceManager.Active)
                {
                    sliceManager.OnMouseUpForDragging(e);
                }
            }
            foreach (var scatterManager in scatterManagers)
            {
                if (scatterManager.Active)
                {
                    scatterManager.OnMouseUpForDragging(e);
                }
            }
        }

        /// <summary>
        /// Sets the dragged slave's forced height from the mouse position, at least the minimum
        /// slave height, and lays out all managers with the scroll panel hidden, restoring it
        /// afterwards. Example: a slave top of 50 and mouse Y 300 give 300 - 50 - 2 = 248; mouse Y
        /// 100 gives 48, which is raised to the minimum, for instance 88.
        /// </summary>
        protected void ChangeSlaveBoundsWhileDragging()
        {
            bool scrollPanelVisible = scrollPanel != null && scrollPanel.Visible;
            if (scrollPanelVisible)
            {
                scrollPanel.Visible = false;
            }
            var MouseLocation = allSlavesControl.PointToClient(Control.MousePosition);
            int minSlaveHeight = GetMinimumSlaveHeight();
            int newslaveheight = System.Math.Max(MouseLocation.Y - slaveManagerOfLineThatIsDragged.Bounds.Y - 2, minSlaveHeight);

            slaveManagerOfLineThatIsDragged.ForcedHeight = newslaveheight;
            lastDragLocation = MouseLocation;
            view.DoLayoutAllManagers();

            if (ScrollPanel != null)
            {
                ScrollPanel.Invalidate(true);
            }
            if (scrollPanelVisible)
            {
                scrollPanel.Visible = true;
            }
        }

        private void dragLineTimer_Tick(object sender, EventArgs e)
        {
            ChangeSlaveBoundsWhileDragging();
        }

        /// <summary>
        /// Sets the resize cursor first; each slave is then asked in turn only while the cursor is
        /// not the resize cursor, so the first slave to set it stops the chain and later ones
        /// cannot undo it.
        /// </summary>
        public void OnMouseMoveForDragging(MouseEventArgs e)
        {
            SetCursorWhileDragging(e.Button == MouseButtons.Left, e.Location);

            //the ordering of the slavemngrs is such that later slaves can overwrite cursors of the previous slaves
            if (Cursors.SizeNS != allSlavesControl.Cursor)
            {
                spectrumManager.OnMouseMoveForDragging(e);
            }
            if (Cursors.SizeNS != allSlavesControl.Cursor)
            {
                timeManager.OnMouseMoveForDragging(e);
            }
            if (Cursors.SizeNS != allSlavesControl.Cursor && sliceManagers.Count > 0)
            {
                int indexSliceMngr = 0;
                while (Cursors.SizeNS != allSlavesControl.Cursor && indexSliceMngr < sliceManagers.Count)
                {
                    if (!sliceManagers[indexSliceMngr].Active)
                    {
                        indexSliceMngr++;
                    }
                    else
                    {
                        sliceManagers[indexSliceMngr].OnMouseMoveForDragging(e);
                        indexSliceMngr++;
                    }
                }
            }
            if (Cursors.SizeNS != allSlavesControl.Cursor && scatterManagers.Count > 0)
            {
                int indexScatterMngr = 0;
                while (Cursors.SizeNS != allSlavesControl.Cursor && indexScatterMngr < scatterManagers.Count)
                {
                    if (!scatterManagers[indexScatterMngr].Active)
                    {
                        indexScatterMngr++;
                    }
                    else
                    {
                        scatterManagers[indexScatterMngr].OnMouseMoveForDragging(e);
                        indexScatterMngr++;
                    }
                }
            }
        }

        /// <summary>
        /// Shows the resize cursor over a divider that is not in a gripper, and puts back the
        /// default cursor only when no divider drag with the left button and no slave drag is going
        /// on.
        /// </summary>
        private void SetCursorWhileDragging(bool buttonLeft, Point allSlavesControlLocation)
        {
            if (MouseOverDragLine(allSlavesControlLocation) != null && !draggingDragLine)
            {
                if (!MouseIsInGripperRegion(allSlavesControlLocation))
                {
                    allSlavesControl.Cursor = Cursors.SizeNS; //same as Cursors.HSplit
                    return;
                }
            }
            if ((!(draggingDragLine && buttonLeft)) && allSlavesControl.Cursor == Cursors.SizeNS && !SomeSlaveIsDragging())
            {
                allSlavesControl.Cursor = Cursors.Default;
            }
        }
        #endregion
        #endregion

        #region Ctrl selection
        /// <summary>
        /// The first selected shown slave, or null.
        /// </summary>
        public IManager GetSelectedIManager()
        {
            foreach (var slvmgr in activeSlaves)
            {
                if (slvmgr.IsSelected())
                {
                    return slvmgr;
                }
            }
            return null;
        }

        public void DeselectInvisibleIGraphs()
        {
            foreach (var slvmgr in activeSlaves)
            {
                if (slvmgr.IsSelected())
                {
                    if (!slvmgr.IsVisible() || slvmgr.IsCollapsed())
                    {
                        slvmgr.SetSelected(false);
                    }
                }
            }
        }

        /// <summary>
        /// Selects the first shown slave that is visible and expanded and deselects all others
        /// through SetSelectedGraph.
        /// </summary>
        public bool SetSelectedFirstVisibleIGraphOnly()
        {
            foreach (var slvmgr in activeSlaves)
            {
                if (slvmgr.IsVisible() && !slvmgr.IsCollapsed())
                {
                    SetSelectedGraph(slvmgr);
                    return true;
                }
            }
            return false;
        }

        public int GetNumberOfVisibleIGraphsSelected()
        {
            int nbr = 0;
            foreach (var slvmgr in activeSlaves)
            {
                if (slvmgr.IsVisible() && slvmgr.IsSelected())
                {
                    nbr++;
                }
            }
            return nbr;
        }

        /// <summary>
        /// True once any shown slave is visible and reports visible content.
        /// </summary>
        public bool SomethingIsVisualized()
        {
            foreach (var slvmgr in activeSlaves)
            {
                if (slvmgr.IsVisible() && slvmgr.HasVisibleContent())
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Selects at most the given manager and deselects every other one in allSlaves; grippers
        /// are repainted only if some selection state actually changed.
        /// </summary>
        public void SetSelectedGraph(IManager graph)
        {
            bool someGripperMustBeReDrawn = false;

            foreach (var slvmgr in allSlaves)
            {
                if ((slvmgr == graph) != slvmgr.IsSelected())
                {
                    someGripperMustBeReDrawn = true;
                }
                slvmgr.SetSelected(slvmgr == graph);
            }

            if (someGripperMustBeReDrawn)
            {
                foreach (var slvmgr in allSlaves)
                {
                    slvmgr.SlaveGripper.Invalidate();
                }
            }
        }

        /// <summary>
        /// Matches on Y only, with both edges inclusive, so on a shared edge the earlier slave in
        /// display order wins.
        /// </summary>
        public SlaveManagerBase GetGraphAtMousePosition(Point mousePosScrollPanel)
        {
            if (scrollPanel == null) return null;

            var mousePos = AllSlavesControl.PointToClient(scrollPanel.PointToScreen(mousePosScrollPanel));

            foreach (var slaveManager in activeSlaves)
            {
                var bounds = slaveManager.Bounds; //graphmngr rectangle
                if (bounds.Y <= mousePos.Y && bounds.Bottom >= mousePos.Y)
                {
                    return slaveManager;
                }
            }
            return null;
        }

        /// <summary>
        /// For a graph slave whose first value axis is on the left, a point within the axis
        /// control's vertical span and at or left of its left edge returns the axis; otherwise the
        /// slave itself is returned.
        /// </summary>
        public object GetItemToSelectInPreferences(Point mousePosition)
        {
            IManager iGraph = GetGraphAtMousePosition(mousePosition);
            if (iGraph is SlaveGraphManager)
            {
                //special case for the value axis
                var graph1 = iGraph as SlaveGraphManager;

                qualelia.View.FFT.AxisValue firstValueAxis = graph1.AcManager.GetFirstValueAxis();
                if (firstValueAxis != null)
                {
                    if (firstValueAxis.Layout.Position == Position.Left)
                    {
                        if (mousePosition.Y >= firstValueAxis.Control.Top && mousePosition.Y <= firstValueAxis.Control.Bottom && mousePosition.X <= firstValueAxis.Control.Left)
                        {//we are in the valueaxis
                            return firstValueAxis;
                        }
                    }
                }
                return iGraph as IManager;
            }
            else if (iGraph is SlaveManagerBase)
            {
                return iGraph;
            }

            return null;
        }
        #endregion

        #region Overlaywindow eventhandlers
        /// <summary>
        /// Called by the overlay window to paint every shown slave's frame.
        /// </summary>
        public void PaintAllNecessaryFrames(object sender, PaintEventArgs e)
        {
            foreach (var slvmgr in activeSlaves)
            {
                slvmgr.PaintFrame(e.Graphics);
            }
        }
        #endregion

        #region Additional layoutmanager public functions
        /// <summary>
        /// Resets the left widths of every graph slave, hidden ones included.
        /// </summary>
        public void ResetLeftWidth(bool setToRequiredLeftWidth)
        {
            foreach (var slvm in allSlaves)
            {
                (slvm as SlaveGraphManager)?.LayoutManager.ResetLeftWidth(setToRequiredLeftWidth);
            }
        }
        #endregion

        #region Property Getters
        /// <summary>
        /// Gathers the non-null settings of each manager; nodeToSelect is passed by reference to
        /// each in turn, so a later manager can replace the node an earlier one chose.
        /// </summary>
        public List<SlaveManagerSettingsBase> GetProperties(GenericViewProperties prop, IViewPreferencesNode parent, object propertyCaller, ManagerSettings managerSettings, ref IViewPreferencesNode nodeToSelect)
        {
            List<SlaveManagerSettingsBase> returnList = new List<SlaveManagerSettingsBase>();
            foreach (var slvmg in allSlaves)
            {
                SlaveManagerSettingsBase slvProperty = slvmg.GetProperties(prop, parent, propertyCaller, managerSettings, ref nodeToSelect);
                if (slvProperty != null)
                {
                    returnList.Add(slvProperty);
                }
            }
            return returnList;
        }

        public void StopGettingProperties(GenericViewProperties prop)
        {
            foreach (var slvmgr in allSlaves)
            {
                slvmgr.StopGettingProperties(prop);
            }
        }
        #endregion

        #region Onmouseleftview
        /// <summary>
        /// Stops all key-step timers, since null excludes no manager, and tells each shown slave
        /// that the mouse left.
        /// </summary>
        public void OnMouseReallyLeftView()
        {
            StopKeyStepTimers(null);

            foreach (SlaveManagerBase slvmgr in activeSlaves)
            {
                slvmgr.OnMouseLeftView();
            }
        }
        #endregion

        #region Collapsing
        /// <summary>
        /// Draws the down arrow for collapsed slaves and the left arrow for expanded ones at each
        /// slave's icon bounds.
        /// </summary>
        public void PaintCollapsedIcon(PaintEventArgs e)
        {
            foreach (var slvmgr in activeSlaves)
            {
                if (slvmgr.IsCollapsed())
                {
                    e.Graphics.DrawImage(CollapsIconDown, slvmgr.CollapsIconBounds);
                }
                else
                {
                    e.Graphics.DrawImage(CollapsIconLeft, slvmgr.CollapsIconBounds);
                }
            }
        }
        private ToolTip collapsIconTooltip = new ToolTip();
        private SlaveManagerBase collapsIconTooltipSlvm = null;
        /// <summary>
        /// Hides the tooltip during any drag. Otherwise it sets the tooltip text only when the
        /// hovered slave changes, so a tooltip already shown is not reset on each move. Returns
        /// whether the point is over an icon.
        /// </summary>
        public bool OnMouseMoveForCollapsIcon(MouseEventArgs e)
        {
            if (IsDragging() || SomeSlaveIsDragging())
            {
                collapsIconTooltip.Hide(allSlavesControl);
                return false;
            }

            bool isOverCollapsIcon = false;
            foreach (var slvmgr in activeSlaves)
            {
                if (slvmgr.CollapsIconBounds.Contains(e.Location))
                {
                    isOverCollapsIcon = true;
                    if (collapsIconTooltipSlvm != slvmgr)
                    {
                        collapsIconTooltipSlvm = slvmgr;
                        collapsIconTooltip.SetToolTip(allSlavesControl, slvmgr.GetSlaveDescription());
                    }
                    break;
                }
            }

            if (!isOverCollapsIcon)
            {
                collapsIconTooltip.Hide(allSlavesControl);
                collapsIconTooltipSlvm = null;
            }

            return isOverCollapsIcon;
        }

        public void OnMouseLeaveForCollapsIcon(EventArgs e)
        {
            collapsIconTooltip.Hide(allSlavesControl);
            collapsIconTooltipSlvm = null;
        }

        /// <summary>
        /// The hit area is the icon grown by 3 pixels on each side; a hit toggles that slave's
        /// collapse state.
        /// </summary>
        public bool OnMouseUpForCollapsIcon(MouseEventArgs e)
        {
            if (IsDragging() || SomeSlaveIsDragging())
            {
                return false;
            }

            foreach (var slvmgr in activeSlaves)
            {
                var bounds = slvmgr.CollapsIconBounds;
                bounds.Inflate(3, 3);
                if (bounds.Contains(e.Location))
                {
                    CollapseSlave(slvmgr);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Toggles collapse and assigns Bounds to itself to run the stacking layout again. A slave
        /// that becomes collapsed while selected loses the selection to another graph, and one that
        /// becomes expanded while active gets its paint data refreshed.
        /// </summary>
        public void CollapseSlave(SlaveManagerBase slaveManager)
        {
            slaveManager.SetCollapsed(!slaveManager.IsCollapsed());
            var bnds = Bounds;
            Bounds = bnds;
            if (scrollPanel != null)
            {
                scrollPanel.Invalidate(true);
            }
            if (slaveManager != null && slaveManager.IsCollapsed() && slaveManager.IsSelected())
            {
                view.SetSelectedGraph(null);
                view.TryToSelectOneGraph();
            }
            if (!slaveManager.IsCollapsed() && slaveManager.Active)
            {
                //this is needed so that the unprint times are calculated correctly
                slaveManager.SourcePaintDataUpdated();
            }
        }
        #endregion

        #region Check slice and scatter markers
        /// <summary>
        /// Asks every slice and scatter, shown or not, to check its markers.
        /// </summary>
        public void CheckSliceAndScatterMarkers()
        {
            foreach (var slvm in sliceManagers)
            {
                slvm.CheckSliceMarkers();
            }
            foreach (var slvm in scatterManagers)
            {
                slvm.CheckScatterMarkers();
            }
        }
        #endregion

        #region Selected record changed
        /// <summary>
        /// Refreshes the paint data of all managers without invalidating. It also moves frequency
        /// markers when they depend on speed or sideband offset, and then notifies each shown,
        /// expanded slice or scatter with an active interactive marker, except the source.
        /// </summary>
        public void SelectedRecordChanged(bool someMarkerDependsOnSpeedOrDynamicSidebandOffset, SlaveGraphManager sourceSlaveManager)
        {
            //SOURCE MANAGER ALREADY HANDLES SELECTED RECORD CHANGED
            SourcePaintDataUpdated(view.GetCurveIds(), true, true, true);

            if (someMarkerDependsOnSpeedOrDynamicSidebandOffset)
            {
                FrequencyMarkerMoved();
            }
            foreach (var sliceMngr in sliceManagers)
            {
                if (sliceMngr.Active && !sliceMngr.IsCollapsed() && sliceMngr.MarkerManager.InteractiveMarkerEnabledAndActive
                    && sliceMngr != sourceSlaveManager) //source already has selectedRecordChanged called
                {
                    sliceMngr.SelectedRecordChanged();
                }
            }
            foreach (var scatterMngr in scatterManagers)
            {
                if (scatterMngr.Active && !scatterMngr.IsCollapsed() && scatterMngr.MarkerManager.InteractiveMarkerEnabledAndActive
                    && scatterMngr != sourceSlaveManager) //source already has selectedRecordChanged called
                {
                    scatterMngr.SelectedRecordChanged();
                }
            }
        }
        #endregion
        #endregion
        #endregion
    }
}
