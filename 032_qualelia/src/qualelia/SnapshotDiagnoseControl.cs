/*
 * Shows snapshot-writing diagnostics per sub-module in a banded DevExpress grid and animates the
 * buffers that are still being written. Each poll passed to UpdateSnapshotDiagnoseValues becomes
 * one SnapshotSubModuleViewModel row per sub-module, in module and then sub-module order. Each row
 * compares the job numbers of its previous and current buffers and splits the buffers into new,
 * still-running and finished groups. Custom cell drawing turns those groups into progress bars:
 * CalcSubRects gives each bar a start and an end rectangle, and a 50 ms timer slides the bars
 * between the two. A 250 ms timer cycles a placeholder bar in cells too narrow for every buffer,
 * and a stopped-writing flag from the last processed poll paints every cell red.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.ViewInfo;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.BandedGrid;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using qualelia.Client;
using qualelia.Logging;

namespace qualelia
{
    public partial class SnapshotDiagnoseControl : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// One grid row. It holds a sub-module's latest diagnostics, its module's diagnostics and
        /// the sub-module's position within the module. Besides exposing the counters as bindable
        /// properties, it keeps the buffers from the last Update split into three groups by job
        /// number, and these groups drive the sliding progress-bar animation.
        /// </summary>
        public class SnapshotSubModuleViewModel
        {
            /// <summary>
            /// Latest sub-module snapshot; Update replaces it and uses the previous value as the
            /// baseline for the job-number comparison.
            /// </summary>
            private InspectraSubModuleSnapshotDiagnose subModuleDiagnoseObject;
            /// <summary>
            /// Module-level data for all sub-modules of that module; supplies the
            /// interrupted-snapshot count.
            /// </summary>
            private InspectraModuleSnapshotDiagnose moduleDiagnoseObject;
            /// <summary>
            /// Position of the sub-module in its module's list, shown in the sub-module index
            /// column.
            /// </summary>
            private int subIndex;

            /// <summary>
            /// Buffers of the current snapshot whose job number was absent from the previous
            /// snapshot.
            /// </summary>
            private List<SnapshotBufferProgress> newBufferProgressObjects;
            /// <summary>
            /// Buffers whose job number is in both snapshots; the instances come from the current
            /// snapshot, so their progress is up to date.
            /// </summary>
            private List<SnapshotBufferProgress> existingBufferProgressObjects;
            /// <summary>
            /// Buffers of the previous snapshot whose job number is gone from the current one; they
            /// keep their last known progress.
            /// </summary>
            private List<SnapshotBufferProgress> oldSnapshotBufferProgressObjects;

            public SnapshotSubModuleViewModel(InspectraSubModuleSnapshotDiagnose subModuleDiagnoseObject,
                                              InspectraModuleSnapshotDiagnose moduleDiagnoseObject,
                                              int subIndex)
            {
                this.subModuleDiagnoseObject = subModuleDiagnoseObject;
                this.moduleDiagnoseObject = moduleDiagnoseObject;
                this.subIndex = subIndex;
                this.newBufferProgressObjects = new List<SnapshotBufferProgress>();
                this.existingBufferProgressObjects = new List<SnapshotBufferProgress>();
                this.oldSnapshotBufferProgressObjects = new List<SnapshotBufferProgress>();
                // Update runs against the object that was just stored, so on construction every
                // buffer lands in the existing group and the new and finished groups stay empty.
                // UpdateSnapshotDiagnoseValues depends on this: it builds the row from the
                // previous snapshot and then calls Update with the new one.
                Update(subModuleDiagnoseObject);
            }

            /// <summary>
            /// Replaces the snapshot and regroups the buffers by comparing the job numbers of the
            /// previous and the given snapshot. Example: previous jobs 1, 2, 3 and current jobs 2,
            /// 3, 4 give new = {4}, existing = {2, 3} (current instances) and finished = {1}.
            /// Buffers with duplicate job numbers are each classified separately. The result is
            /// always true, so callers treat every call as a data change.
            /// </summary>
            public bool Update(InspectraSubModuleSnapshotDiagnose subModuleDiagnoseObject)
            {
                InspectraSubModuleSnapshotDiagnose old = this.subModuleDiagnoseObject;
                this.subModuleDiagnoseObject = subModuleDiagnoseObject;

                // The three lists are cleared rather than reallocated, so only the grouping from
                // this call remains.
                newBufferProgressObjects.Clear();
                existingBufferProgressObjects.Clear();
                oldSnapshotBufferProgressObjects.Clear();

                List<int> jobNumbersInOld = new List<int>();

                foreach (SnapshotBufferProgress buffProg in old.BufferProcesses)
                {
                    jobNumbersInOld.Add(buffProg.JobNumber);
                }

                List<int> jobNumbersInNew = new List<int>();

                foreach (SnapshotBufferProgress buffProg in subModuleDiagnoseObject.BufferProcesses)
                {
                    int jobNb = buffProg.JobNumber;
                    jobNumbersInNew.Add(jobNb);

                    if (jobNumbersInOld.Contains(jobNb))
                    {
                        existingBufferProgressObjects.Add(buffProg);
                    }
                    else
                    {
                        newBufferProgressObjects.Add(buffProg);
                    }
                }

                // This second pass over the old snapshot runs only after the full set of current
                // job numbers is known, because that set is needed to find finished jobs.
                foreach (SnapshotBufferProgress buffProg in old.BufferProcesses)
                {
                    int jobNb = buffProg.JobNumber;
                    if (!jobNumbersInNew.Contains(jobNb))
                    {
                        oldSnapshotBufferProgressObjects.Add(buffProg);
                    }
                }

                return true;
            }

            public InspectraSubModuleSnapshotDiagnose SubModuleDiagnoseObject
            {
                get { return subModuleDiagnoseObject; }
            }

            public InspectraModuleSnapshotDiagnose ModuleDiagnoseObject
            {
                get { return moduleDiagnoseObject; }
            }

            public int ModuleNumber
            {
                get { return subModuleDiagnoseObject.ModuleNumber; }
            }

            public int SubModuleIndex
            {
                get { return subIndex; }
            }

            public int NbFilesWrittenBackupDir
            {
                get { return subModuleDiagnoseObject.NbFilesWrittenBackupDir; }
            }

            public int NbFilesWritenBaseDir
            {
                get { return subModuleDiagnoseObject.NbFilesWritenBaseDir; }
            }

            public int NbFilesWrittenFailed
            {
                get { return subModuleDiagnoseObject.NbFilesWrittenFailed; }
            }

            public int NbFilesWrittenPeriodic
            {
                get { return subModuleDiagnoseObject.NbFilesWrittenPeriodic; }
            }

            public int NbFilesWrittenExternalTrigger
            {
                get { return subModuleDiagnoseObject.NbFilesWrittenExternalTrigger; }
            }

            public int NbSnapshotsInterrupted
            {
                get { return moduleDiagnoseObject.SnapshotsInterrupted; }
            }

            /// <summary>
            /// Percentage of the interrupted count within a total, as text. The interrupted count
            /// is interrupted snapshots × NbFiles, and the total is that count plus the periodic
            /// and trigger write counts. Example: 2 × 3 = 6 and 10 + 4 = 14 give 100 × 6 / 20 = 30
            /// %. The result is rounded to two decimals and formatted with the current culture; "-"
            /// is returned when both parts are zero.
            /// </summary>
            public string PercentualSnapshotsInterrupted
            {
                get
                {
                    int nbFilesPerModule = subModuleDiagnoseObject.NbFiles;

                    int nbSubmodulesstarted = NbFilesWrittenPeriodic + NbFilesWrittenExternalTrigger;
                    int nbSubmodulesExpected = (moduleDiagnoseObject.SnapshotsInterrupted * nbFilesPerModule);

                    int total = nbSubmodulesstarted + nbSubmodulesExpected;
                    if (total != 0)
                    {
                        return Math.Round((100.0 * nbSubmodulesExpected) / total, 2).ToString() + " %";
                    }
                    else
                    {
                        return "-";
                    }
                }
            }

            /// <summary>
            /// A positive tick count is the only sign that the sub-module has written a file;
            /// otherwise the time, location and type properties all return "-".
            /// </summary>
            public bool ValidLastFileTime
            {
                get { return subModuleDiagnoseObject.LastFileTime > 0; }
            }

            public string LastFileTime
            {
                get
                {
                    if (ValidLastFileTime)
                    {
                        // LastFileTime is read as DateTime ticks; "t" formats it with the current
                        // culture's short time pattern and drops the date, while the tooltip shows
                        // the full value.
                        DateTime dt = new DateTime(subModuleDiagnoseObject.LastFileTime);
                        return dt.ToString("t");
                    }
                    return "-";
                }
            }

            public string LastFileLocationSpectrum
            {
                get
                {
                    if (ValidLastFileTime)
                    {
                        return SnapshotFileLocationToString(subModuleDiagnoseObject.LastFileLocationSpectrum);
                    }
                    return "-";
                }
            }

            public string LastFileLocationTime
            {
                get
                {
                    if (ValidLastFileTime)
                    {
                        return SnapshotFileLocationToString(subModuleDiagnoseObject.LastFileLocationTime);
                    }
                    return "-";
                }
            }

            /// <summary>
            /// The grid paints the type icon instead whenever a file exists, so this text only ever
            /// appears there as "-".
            /// </summary>
            public string LastType
            {
                get
                {
                    if (ValidLastFileTime)
                    {
                        if (subModuleDiagnoseObject.LastPeriodic)
                        {
                            return IOManagerResources.PeriodicLastFileType;
                        }
                        return IOManagerResources.ExternalTriggerLastFileType;
                    }
                    return "-";
                }
            }

            /// <summary>
            /// Every current buffer in snapshot order, regardless of group; the count equals new
            /// plus existing. Each call builds new ProgressBarValue objects.
            /// </summary>
            public List<ProgressBarValue> ProgressValues
            {
                get
                {
                    return
                        GenerateProgressBarValueList(subModuleDiagnoseObject.BufferProcesses);
                }
            }
            /// <summary>
            /// The group properties also build new lists on every call, so values from two calls
            /// are never the same instances.
            /// </summary>
            public List<ProgressBarValue> NewBufferProgressObjects
            {
                get
                {
                    return GenerateProgressBarValueList(this.newBufferProgressObjects.ToArray());
                }
            }
            public List<ProgressBarValue> ExistingBufferProgressObjects
            {
                get
                {
                    return GenerateProgressBarValueList(this.existingBufferProgressObjects.ToArray());
                }
            }
            public List<ProgressBarValue> OldSnapshotBufferProgressObjects
            {
                get
                {
                    return GenerateProgressBarValueList(this.oldSnapshotBufferProgressObjects.ToArray());
                }
            }
            /// <summary>
            /// True when at least two of the three buffer groups are non-empty, which asks for the
            /// sliding animation. Here oldSnapshotBuffers tests the existing group, and
            /// existingBuffers means new or existing. Cases: only new, only existing or only
            /// finished give false; new with existing, new with finished, or existing with finished
            /// give true.
            /// </summary>
            public bool SpecialProgressRequired
            {
                get
                {
                    bool oldBuffers = (oldSnapshotBufferProgressObjects.Count > 0);
                    bool newBuffers = (newBufferProgressObjects.Count > 0);
                    bool oldSnapshotBuffers = (existingBufferProgressObjects.Count > 0);

                    bool existingBuffers = newBuffers || oldSnapshotBuffers;
                    bool all = oldBuffers || oldSnapshotBuffers;
                    return (oldBuffers && existingBuffers) || (newBuffers && all);
                }
            }

            public int QueuedSnapshots
            {
                get
                {
                    return subModuleDiagnoseObject.QueuedBufferProcesses;
                }
            }

            /// <summary>
            /// Maps a location to display text: Failed and Local have their own resources, None
            /// gives an empty string, and every other value falls through to the
            /// accessible-location text.
            /// </summary>
            public static string SnapshotFileLocationToString(SnapshotFileLocation loc)
            {
                if (loc == SnapshotFileLocation.Failed)
                {
                    return IOManagerResources.BufferingLastFailedLocation;
                }
                else if (loc == SnapshotFileLocation.Local)
                {
                    return IOManagerResources.BufferingLastLocalLocation;
                }
                else if (loc == SnapshotFileLocation.None)
                {
                    return string.Empty;
                }

                return IOManagerResources.BufferingLastAccessableLocation;
            }
            /// <summary>
            /// Turns buffers into bar values. Percentage is multiplied by 100 (0.42 becomes 42),
            /// and the Periodic flag picks the periodic or the trigger icon.
            /// DrawBufferingSnapshotProgress divides by 100 again for the bar and rounds the value
            /// for the label.
            /// </summary>
            private List<ProgressBarValue> GenerateProgressBarValueList(SnapshotBufferProgress[] sourceList)
            {
                List<ProgressBarValue> valueList = new List<ProgressBarValue>();
                for (int i = 0; i < sourceList.Length; i++)
                {
                    SnapshotBufferProgress progObj = sourceList[i];

                    ProgressBarValue val =
                        new ProgressBarValue(progObj.Percentage * 100,
                        (progObj.Periodic ? SnapshotDiagnoseControl.lastSnapshotTypePeriodcIcon : SnapshotDiagnoseControl.lastSnapshotTypeTriggerIcon));
                    valueList.Add(val);
                }

                return valueList;
            }

        }

        /// <summary>
        /// Geometry of one bar over an animation: x1 and x3 are its left and right edges at the
        /// start, x2 and x4 at the end, and y and height stay fixed. In the non-animated layout the
        /// start and end are equal.
        /// </summary>
        private class CoordRect
        {
            public int x1;
            public int x2;

            public int x3;
            public int x4;
            public int y;
            public int height;

            /// <summary>
            /// Linear blend between the start and end edges. Example: x1 = 0, x2 = 100, x3 = 50, x4
            /// = 150 at progress 0.25 gives left 25 and right 75, a rectangle 50 wide. Progress
            /// outside 0..1 extrapolates beyond both positions.
            /// </summary>
            public Rectangle InterPolateBounds(double progress)
            {
                int x1, x2;
                this.InterPolateValues(progress, out x1, out x2);
                return new Rectangle(new Point(x1, this.y), new Size(x2 - x1, this.height));
            }

            private void InterPolateValues(double progress, out int x1, out int x2)
            {
                x1 = (int)Math.Round(this.x2 * progress + (this.x1 * (1 - progress)));
                x2 = (int)Math.Round(this.x4 * progress + (this.x3 * (1 - progress)));
            }
        }


        /// <summary>
        /// Grid data source; a row's position equals its place in the flattened module and
        /// sub-module order of the last processed poll.
        /// </summary>
        private BindingList<SnapshotSubModuleViewModel> bindingList;
        /// <summary>
        /// Icons set once in the static constructor; the tooltip compares ProgressBarValue images
        /// against them by reference.
        /// </summary>
        public static Image lastSnapshotTypePeriodcIcon;
        public static Image lastSnapshotTypeTriggerIcon;
        /// <summary>
        /// Counts every update call so that only every FastestUpdatePeriod-th call is processed.
        /// </summary>
        private int updateCounter;
        /// <summary>
        /// Public and mutable. With 3, calls numbered 1, 4, 7 … are processed. With 1, the
        /// remainder is always 0, so no call gets through.
        /// </summary>
        public static int FastestUpdatePeriod = 3;

        /// <summary>
        /// One shared repository item, used only to create view info for the custom-drawn bars;
        /// disposed in CleanupOnDispose.
        /// </summary>
        private DevExpress.XtraEditors.Repository.RepositoryItemProgressBar bufferingSnapshotsProgressBar =
            new DevExpress.XtraEditors.Repository.RepositoryItemProgressBar();
        /// <summary>
        /// 250 ms timer that cycles the placeholder bar in cells too narrow to show each buffer.
        /// </summary>
        private Timer bufferTimer;
        /// <summary>
        /// 50 ms timer for the slide animation; started by each update that needs it and stopped
        /// once animationValue passes animationSteps.
        /// </summary>
        private Timer bufferingSnapshotsAnimationTimer;
        /// <summary>
        /// Current animation frame, 0..animationSteps; GetAnimationProgress turns it into 0..1. A
        /// negative value suspends the tick handler and makes the progress 0.
        /// </summary>
        private int animationValue;
        private int animationSteps;
        /// <summary>
        /// SnapshotWritingStopped from the last processed poll; while it is set, row styling and
        /// custom drawing paint every cell red.
        /// </summary>
        private bool failedflag;
        /// <summary>
        /// Sub-module read by the context-menu handlers; they do nothing while it is null.
        /// </summary>
        private InspectraSubModuleSnapshotDiagnose persobj;

        private System.ComponentModel.IContainer components;
        private DevExpress.XtraGrid.GridControl snapshotDiagnoseGridControl;
        private DevExpress.XtraGrid.Views.BandedGrid.AdvBandedGridView snapshotDiagnoseGridView;
        private DevExpress.XtraGrid.Views.BandedGrid.GridBand gridBand1;
        private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn moduleNumberCol;
        private DevExpress.XtraGrid.Views.BandedGrid.GridBand gridBand2;
        private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn baseDirectoryWrittenCol;
        private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn backupDirectoryWrittenCol;
        private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn failedWritenCol;
        private DevExpress.XtraGrid.Views.BandedGrid.GridBand gridBand3;
        private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn bufferingSnapshotsCol;
        private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn queuedSnapshotsCol;
        private DevExpress.XtraGrid.Views.BandedGrid.GridBand gridBand4;
        private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn periodicTypeWrittenCol;
        private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn triggerTypeWrittenCol;
        private DevExpress.XtraGrid.Views.BandedGrid.GridBand gridBand5;
        private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn spectrumFileLocationCol;
        private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn timeFileLocationCol;
        private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn lastSnapshotTypeCol;
        private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn lastSnapshotFileTimeCol;
        private DevExpress.XtraGrid.Views.BandedGrid.GridBand gridBand6;
        private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn interruptedSnapshotsNbCol;
        private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn interruptedSnapshotsPercCol;
        private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn subModuleIndexCol;
        private DevExpress.XtraGrid.Views.BandedGrid.GridBand gridBand7;

        /// <summary>
        /// Loads the two type icons once for all instances, before any row builds a
        /// ProgressBarValue.
        /// </summary>
        static SnapshotDiagnoseControl()
        {
            lastSnapshotTypePeriodcIcon = global::qualelia.Client.IOManagerResources.create_clock;
            lastSnapshotTypeTriggerIcon = qualelia.IoConfiguration.SignalTreeImageList.List.Images[135];
        }
        /// <summary>
        /// Constructor
        /// </summary>
        public SnapshotDiagnoseControl()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();

            // Binding straight to the BindingList lets the Add, RemoveAt and item replacement
            // calls in UpdateSnapshotDiagnoseValues reach the grid.
            bindingList = new BindingList<SnapshotSubModuleViewModel>();
            this.snapshotDiagnoseGridControl.DataSource = bindingList;

            // Custom drawing supplies the display texts and the bars; row styling supplies the
            // location colours and the failure colour.
            snapshotDiagnoseGridView.CustomDrawCell += new RowCellCustomDrawEventHandler(snapshotDiagnoseGridView_CustomDrawCell);
            this.snapshotDiagnoseGridView.RowCellStyle += new DevExpress.XtraGrid.Views.Grid.RowCellStyleEventHandler(snapshotDiagnoseGridView_RowCellStyle);
            this.snapshotDiagnoseGridView.PopupMenuShowing +=new DevExpress.XtraGrid.Views.Grid.PopupMenuShowingEventHandler(snapshotDiagnoseGridView_PopupMenuShowing);

            // A separate tooltip controller; its GetActiveObjectInfo handler supplies tooltips
            // only for the time and buffering columns.
            this.snapshotDiagnoseGridControl.ToolTipController = new DevExpress.Utils.ToolTipController();
            this.snapshotDiagnoseGridControl.ToolTipController.GetActiveObjectInfo += new DevExpress.Utils.ToolTipControllerGetActiveObjectInfoEventHandler(ToolTipController_GetActiveObjectInfo);

            // This timer starts at once and runs for the control's lifetime; the animation timer
            // below starts only when an update needs it.
            this.bufferTimer = new Timer();
            this.bufferTimer.Interval = 250;
            this.bufferTimer.Tick += new System.EventHandler(this.OnBufferTimerTick);
            this.bufferTimer.Start();

            this.bufferingSnapshotsAnimationTimer = new Timer();
            this.bufferingSnapshotsAnimationTimer.Interval = 50;
            this.bufferingSnapshotsAnimationTimer.Tick += new EventHandler(bufferingSnapshotsAnimationTimer_Tick);

            // Frames per slide: the BufferProgress animation length divided by this timer's 50 ms
            // interval, rounded. An interval of 1000 ms, for example, would give 20 frames.
            this.animationSteps = (int)Math.Round((double)BufferProgress.animationTimerInterval / this.bufferingSnapshotsAnimationTimer.Interval);

            this.animationValue = 0;
        }

        /// <summary>
        /// Cleanup on disposal of control
        /// </summary>
        protected void CleanupOnDispose()
        {
            // Each timer is unhooked, stopped and disposed in turn; the shared progress-bar
            // repository item is disposed last.
            bufferTimer.Tick -= new System.EventHandler(this.OnBufferTimerTick);
            bufferTimer.Stop();
            bufferTimer.Dispose();

            bufferingSnapshotsAnimationTimer.Tick -= new EventHandler(bufferingSnapshotsAnimationTimer_Tick);
            bufferingSnapshotsAnimationTimer.Stop();
            bufferingSnapshotsAnimationTimer.Dispose();
            this.bufferingSnapshotsProgressBar.Dispose();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
                // Runs only for explicit disposal: the designer components are released first,
                // then the timers and the repository item.
                CleanupOnDispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Takes one diagnostics poll and brings the grid rows into line with it. Rows are matched
        /// by position in the flattened module and sub-module order, and surplus rows are removed
        /// from the end. Each reused row is rebuilt with the previous snapshot as its baseline, so
        /// Update can group the buffers for the slide animation. Any exception is logged at debug
        /// level and the rest of the update is dropped.
        /// </summary>
        public void UpdateSnapshotDiagnoseValues(InspectraSnapshotDiagnose diag)
        {
            try
            {
                this.updateCounter++;
                // Throttle: with FastestUpdatePeriod 3, counter values 1, 4, 7 … pass. Every other
                // call returns before touching anything, so failedflag and the rows keep their
                // previous state.
                if (this.updateCounter % SnapshotDiagnoseControl.FastestUpdatePeriod != 1)
                {
                    return;
                }

                // Set before the rows are processed, so the next paint uses this poll's failure
                // state.
                this.failedflag = diag.SnapshotWritingStopped;
                // After this stop, an animation runs only if this poll again finds a row with at
                // least two buffer groups; StartBufferingSnapshotsProgressAnimation then restarts
                // it from frame 0.
                this.bufferingSnapshotsAnimationTimer.Stop();
                bool needsSpecialProgress = false;
                List<InspectraModuleSnapshotDiagnose> moduleDiagnoseObjects = diag.ModuleDiagnoseObjects;
                List<InspectraSubModuleSnapshotDiagnose> subModuleDiagnoseObjects = new List<InspectraSubModuleSnapshotDiagnose>();

                bool dataChanged = false;
                bool layoutChanged = false;
                int dataSourceIndex = 0;

                for (int moduleIndex = 0; moduleIndex < moduleDiagnoseObjects.Count; moduleIndex++)
                {
                    InspectraModuleSnapshotDiagnose moduleDiag = moduleDiagnoseObjects[moduleIndex];
                    for (int subModuleIndex = 0; subModuleIndex < moduleDiag.SubModuleDiagnoseObjects.Count; subModuleIndex++)
                    {
                        InspectraSubModuleSnapshotDiagnose subModuleDiag = moduleDiag.SubModuleDiagnoseObjects[subModuleIndex];
                        subModuleDiagnoseObjects.Add(subModuleDiag);

                        // A row at the same position is reused even if it belonged to another
                        // sub-module on the last poll. Its module object and index are taken
                        // from this poll.
                        if (dataSourceIndex < bindingList.Count)
                        {
                            // module already exists, update
                            SnapshotSubModuleViewModel existingModule =
                                new SnapshotSubModuleViewModel(bindingList[dataSourceIndex].SubModuleDiagnoseObject, moduleDiag, subModuleIndex);
                            // Update treats the stored snapshot as the old one and subModuleDiag
                            // as the new one; because it always returns true, every reused row
                            // marks the data as changed.
                            if (existingModule.Update(subModuleDiag))
                            {
                                dataChanged = true;
                            }
                            // The item is replaced rather than changed in place, so the
                            // BindingList raises an item-changed notification for this position.
                            bindingList[dataSourceIndex] = existingModule;
                        }
                        else
                        {
                            // new module, add binding
                            SnapshotSubModuleViewModel newModule =
                                new SnapshotSubModuleViewModel(subModuleDiag, moduleDiag, subModuleIndex);

                            // A row built straight from the new snapshot has every buffer in the
                            // existing group, so it never animates on its first poll.
                            bindingList.Add(newModule);
                            layoutChanged = true;
                        }
                        // Checked through the binding list, so reused and newly added rows are
                        // both covered.
                        if (bindingList[dataSourceIndex].SpecialProgressRequired)
                        {
                            needsSpecialProgress = true;
                        }
                        dataSourceIndex++;
                    }
                }
                // Trims rows left over from a poll with more sub-modules; removing from the end
                // keeps the earlier positions aligned with the loop above.
                while (bindingList.Count > subModuleDiagnoseObjects.Count)
                {
                    bindingList.RemoveAt(bindingList.Count - 1);
                    layoutChanged = true;
                }
                // A change in row count needs a full data-source refresh; otherwise a layout pass
                // and a row repaint are enough. Both are skipped when nothing changed, for example
                // an empty poll against an empty list.
                if (layoutChanged)
                {
                    this.snapshotDiagnoseGridControl.RefreshDataSource();
                    this.snapshotDiagnoseGridView.ExpandAllGroups();
                }
                else if (dataChanged)
                {
                    this.snapshotDiagnoseGridView.LayoutChanged();
                    this.snapshotDiagnoseGridView.InvalidateRows();
                }

                if (needsSpecialProgress)
                {
                    this.StartBufferingSnapshotsProgressAnimation();
                }

            }
            catch (System.Exception ex)
            {
                qualeliaLogger.DebugFormat("SnapshotDiagnoseControl update table:" + ex.ToString());
            }
        }
        /// <summary>
        /// Resets to frame 0 so that each qualifying poll replays the slide from the start
        /// positions.
        /// </summary>
        private void StartBufferingSnapshotsProgressAnimation()
        {
            this.animationValue = 0;
            this.bufferingSnapshotsAnimationTimer.Start();
        }

        /// <summary>
        /// Opens the last spectrum file of persobj in the analyzer; the time-file and directory
        /// handlers below make the same null check.
        /// </summary>
        private void saveSpectrumFileToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (this.persobj == null)
            {
                return;
            }
            OpenAnalyzerFile(this.persobj.LastFileUncSpectrum);
        }

        private void saveTimeFileToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (this.persobj == null)
            {
                return;
            }
            OpenAnalyzerFile(this.persobj.LastFileUncTime);
        }

        void openTimeFileDirContextItem_Click(object sender, EventArgs e)
        {
            if (this.persobj == null)
            {
                return;
            }
            // FileInfo only parses the path here; whether the directory exists is checked in
            // OpenDirectory.
            FileInfo fi = new FileInfo(this.persobj.LastFileUncTime);
            this.OpenDirectory(fi.Directory.FullName);
        }

        void openSpectrumFileDirContextItem_Click(object sender, EventArgs e)
        {
            if (this.persobj == null)
            {
                return;
            }
            FileInfo fi = new FileInfo(this.persobj.LastFileUncSpectrum);
            this.OpenDirectory(fi.Directory.FullName);
        }

        /// <summary>
        /// Starts the analyzer executable with the quoted path and the /reuse switch, then closes
        /// only the Process handle without waiting for the process. A missing file shows an error
        /// box owned by the application's parent window. Any exception, including a failed launch,
        /// is swallowed.
        /// </summary>
        private void OpenAnalyzerFile(string fileName)
        {
            try
            {
                if (System.IO.File.Exists(fileName))
                {
                    Process.Start("qualeliaAnalyzer", string.Format("\"{0}\" /reuse", fileName)).Close();
                }
                else
                {
                    MessageBox.Show(qualelia.Utility.ServerAccess.Parent, IOManagerResources.CannotOpenDatFile(fileName),
                                    IOManagerResources.OpenAnalyzer, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            catch (Exception)
            {
                // result ignored
            }
        }

        /// <summary>
        /// Passes the directory path to Process.Start, which relies on shell execution to open it.
        /// A missing directory shows an error box, and any exception is swallowed.
        /// </summary>
        private void OpenDirectory(string direcory)
        {
            try
            {
                if (System.IO.Directory.Exists(direcory))
                {
                    Process.Start(direcory);
                }
                else
                {
                    MessageBox.Show(qualelia.Utility.ServerAccess.Parent, IOManagerResources.CannotOpenDirectory(direcory),
                                    "Open directory", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            catch (Exception)
            {
                // result ignored
            }
        }

        /// <summary>
        /// Colours the two file-location cells of rows that have written a file: Local gets lime,
        /// Failed yellow and Accesable red, while None keeps the default. The failure flag is
        /// applied afterwards, so while it is set it overrides these colours in every column.
        /// </summary>
        void snapshotDiagnoseGridView_RowCellStyle(object sender, DevExpress.XtraGrid.Views.Grid.RowCellStyleEventArgs e)
        {
            if (e.Column == this.timeFileLocationCol || e.Column == this.spectrumFileLocationCol)
            {
                // Converts the grid's row handle to a binding-list position; the range check
                // covers handles that do not map to a row in the list.
                int index = this.snapshotDiagnoseGridView.GetDataSourceRowIndex(e.RowHandle);

                if (index >= 0 && index < bindingList.Count)
                {
                    SnapshotSubModuleViewModel mod = this.bindingList[index];
                    if (mod.ValidLastFileTime)
                    {
                        SnapshotFileLocation snap;
                        if (e.Column == this.spectrumFileLocationCol)
                        {
                            snap = mod.SubModuleDiagnoseObject.LastFileLocationSpectrum;
                        }
                        else
                        {
                            snap = mod.SubModuleDiagnoseObject.LastFileLocationTime;
                        }
                        if (snap == SnapshotFileLocation.Local)
                        {
                            e.Appearance.BackColor = Color.Lime;
                        }
                        else if (snap == SnapshotFileLocation.Failed)
                        {
                            e.Appearance.BackColor = Color.Yellow;
                        }
                        else if (snap == SnapshotFileLocation.Accesable)
                        {
                            e.Appearance.BackColor = Color.Red;
                        }
                    }
                }
            }

            if (this.failedflag)
            {
                e.Appearance.BackColor = Color.Red;
            }
        }

        /// <summary>
        /// Number of bars that fit at 60 pixels each, truncated: a 250 px cell gives 4, and
        /// anything under 60 px gives 0.
        /// </summary>
        public static int ConvertToProgrSize(int width)
        {
            return width / 60;
        }

        /// <summary>
        /// One animation frame. It advances animationValue and repaints only the cells whose row
        /// needs the slide and whose bars all fit, because narrower cells show the placeholder bar
        /// instead. After the last frame the timer stops and the value is clamped to
        /// animationSteps, so the bars rest at their end positions.
        /// </summary>
        private void bufferingSnapshotsAnimationTimer_Tick(object sender, EventArgs e)
        {
            // Frames are skipped while the grid has no data source or is being disposed.
            if ((this.snapshotDiagnoseGridControl.DataSource == null) || (this.snapshotDiagnoseGridControl.GridDisposing) || (this.animationValue < 0))
            {
                return;
            }
            this.animationValue++;
            if (this.animationValue > this.animationSteps)
            {
                this.bufferingSnapshotsAnimationTimer.Stop();
                this.animationValue = this.animationSteps;
            }
            int progressBarSize = ConvertToProgrSize(this.bufferingSnapshotsCol.VisibleWidth);
            for (int rowHandle = 0; rowHandle < bindingList.Count; rowHandle++)
            {
                SnapshotSubModuleViewModel subModuleInfo = this.bindingList[rowHandle];
                List<ProgressBarValue> progressValues = subModuleInfo.ProgressValues;
                if ((progressBarSize >= progressValues.Count) && subModuleInfo.SpecialProgressRequired)
                {
                    int handle = this.snapshotDiagnoseGridView.GetRowHandle(rowHandle);

                    this.snapshotDiagnoseGridView.InvalidateRowCell(handle, this.bufferingSnapshotsCol);
                }
            }
        }

        /// <summary>
        /// Placeholder bar percentage. It starts at -10, so nothing is drawn before the first tick,
        /// then steps 0, 10, … 100, and 110 resets to 0. The value cycles through 0..100 every 11
        /// ticks, about 2.75 s at 250 ms.
        /// </summary>
        private int bufferTimerTicks = -10;
        /// <summary>
        /// Amount added to bufferTimerTicks on each tick.
        /// </summary>
        private int bufferTimerTickScaling = 10;

        /// <summary>
        /// Repaints the buffering cell only for rows with more buffers than fit, where the
        /// placeholder bar shows bufferTimerTicks; other rows are repainted by the animation timer
        /// and normal updates.
        /// </summary>
        private void OnBufferTimerTick(object sender, EventArgs e)
        {
            if (this.snapshotDiagnoseGridControl.DataSource == null || this.snapshotDiagnoseGridControl.GridDisposing) return;

            this.bufferTimerTicks += this.bufferTimerTickScaling;
            if (bufferTimerTicks > 100) this.bufferTimerTicks = 0;

            // just update 1 column of the grid, will trigger paint of complete column
            int progressBarSize = ConvertToProgrSize(this.bufferingSnapshotsCol.VisibleWidth);
            for (int rowHandle = 0; rowHandle < bindingList.Count; rowHandle++)
            {
                List<ProgressBarValue> progressValues = this.bindingList[rowHandle].ProgressValues;
                if (progressBarSize < progressValues.Count)
                {
                    int dataSourceHandle = this.snapshotDiagnoseGridView.GetRowHandle(rowHandle);

                    this.snapshotDiagnoseGridView.InvalidateRowCell(dataSourceHandle, this.bufferingSnapshotsCol);
                }
            }
        }

        /// <summary>
        /// Sets the text of the data columns from the view model and paints the type icon and the
        /// buffering bars by hand. The buffering cell shows one bar per buffer when all current
        /// buffers fit at 60 px each; CalcSubRects lays these out and GetAnimationProgress animates
        /// them. Otherwise the cell shows one bar with the cycling bufferTimerTicks value and the
        /// buffer count.
        /// </summary>
        private void snapshotDiagnoseGridView_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
        {
            SnapshotSubModuleViewModel subModuleInfo = this.snapshotDiagnoseGridView.GetRow(e.RowHandle) as SnapshotSubModuleViewModel;
            if (subModuleInfo == null)
            {
                return;
            }
            if (e.Column == this.lastSnapshotFileTimeCol)
            {
                e.DisplayText = subModuleInfo.LastFileTime;
            }
            else if (e.Column == this.spectrumFileLocationCol)
            {
                e.DisplayText = subModuleInfo.LastFileLocationSpectrum;
            }
            else if (e.Column == this.timeFileLocationCol)
            {
                e.DisplayText = subModuleInfo.LastFileLocationTime;
            }
            else if (e.Column == this.lastSnapshotTypeCol)
            {
                if (subModuleInfo.ValidLastFileTime)
                {
                    // Centres the icon unscaled in the cell; Handled stops the grid from painting
                    // the LastType text over it.
                    Image img = (subModuleInfo.SubModuleDiagnoseObject.LastPeriodic ? lastSnapshotTypePeriodcIcon : lastSnapshotTypeTriggerIcon);
                    Rectangle rect = e.Bounds;
                    int x = rect.X + (rect.Width - img.Width) / 2;
                    int y = rect.Y + (rect.Height - img.Height) / 2;
                    e.Graphics.DrawImageUnscaled(img, x, y);
                    e.Handled = true;
                }
                else
                {
                    e.DisplayText = subModuleInfo.LastType;
                }
            }
            else if (e.Column == this.failedWritenCol)
            {
                e.DisplayText = subModuleInfo.NbFilesWrittenFailed.ToString();
            }
            else if (e.Column == this.baseDirectoryWrittenCol)
            {
                e.DisplayText = subModuleInfo.NbFilesWritenBaseDir.ToString();
            }
            else if (e.Column == this.backupDirectoryWrittenCol)
            {
                e.DisplayText = subModuleInfo.NbFilesWrittenBackupDir.ToString();
            }
            else if (e.Column == this.moduleNumberCol)
            {
                e.DisplayText = subModuleInfo.ModuleNumber.ToString();
            }
            else if (e.Column == this.triggerTypeWrittenCol)
            {
                e.DisplayText = subModuleInfo.NbFilesWrittenExternalTrigger.ToString();
            }
            else if (e.Column == this.periodicTypeWrittenCol)
            {
                e.DisplayText = subModuleInfo.NbFilesWrittenPeriodic.ToString();
            }
            else if (e.Column == this.bufferingSnapshotsCol)
            {
                bool specialProgress = subModuleInfo.SpecialProgressRequired;
                List<ProgressBarValue> orderedValues;
                // The ordered values and the group lists passed to CalcSubRects come from separate
                // property calls, so they pair up by position rather than by instance: value i is
                // drawn in subRects[i].
                this.GetOrderedValues(specialProgress, out orderedValues, subModuleInfo);

                ProgressBarObjectPainter painter = DevExpress.LookAndFeel.UserLookAndFeel.Default.Painter.ProgressBar;

                // Only the view info is taken from the repository item; the 0..100 range matches
                // the percentages scaled in GenerateProgressBarValueList.
                bufferingSnapshotsProgressBar.Minimum = 0;
                bufferingSnapshotsProgressBar.Maximum = 100;
                bufferingSnapshotsProgressBar.Step = 5;
                bufferingSnapshotsProgressBar.PercentView = true;

                BaseEditViewInfo vi = bufferingSnapshotsProgressBar.CreateViewInfo();
                int availableProgrBarSize = ConvertToProgrSize(e.Bounds.Width);
                // Finished buffers are not counted, because they slide out past the right edge and
                // need no room of their own.
                int totalProgrBarObjs = subModuleInfo.ExistingBufferProgressObjects.Count + subModuleInfo.NewBufferProgressObjects.Count;

                // A row with no current buffers fails the Count check and takes the placeholder
                // branch, which skips the bar and writes only "#0".
                if (availableProgrBarSize >= totalProgrBarObjs && orderedValues.Count > 0)
                {
                    List<CoordRect> subRects = this.CalcSubRects(specialProgress, subModuleInfo.NewBufferProgressObjects,
                                                                 subModuleInfo.ExistingBufferProgressObjects,
                                                                 subModuleInfo.OldSnapshotBufferProgressObjects,
                                                                 e.Bounds);
                    for (int i = 0; i < orderedValues.Count; i++)
                    {
                        ProgressBarValue value = orderedValues[i];
                        this.DrawBufferingSnapshotProgress(e, vi, subRects[i], value, subModuleInfo, 0, painter, false, true);
                    }
                }
                else
                {
                    // Full-width rectangle whose start equals its end, so it never moves; its
                    // value is the cycling tick percentage and it has no icon. The bar is painted
                    // only when the row has buffers, but the "#" count text is written either way.
                    if (this.bufferTimerTicks >= 0)
                    {
                        CoordRect desired = new CoordRect();
                        desired.x1 = e.Bounds.X;
                        desired.x2 = e.Bounds.X;
                        desired.x3 = e.Bounds.Right;
                        desired.x4 = e.Bounds.Right;
                        desired.y = e.Bounds.Y;
                        desired.height = e.Bounds.Height;
                        ProgressBarValue value = new ProgressBarValue(this.bufferTimerTicks,null);

                        this.DrawBufferingSnapshotProgress(
                            e, vi, desired, value, subModuleInfo, 0, painter, true, (subModuleInfo.ProgressValues.Count > 0));
                    }
                }
            }
            // Repeats the failure colour for the custom-drawn cells.
            if (this.failedflag)
            {
                e.Appearance.BackColor = Color.Red;
            }
        }

        /// <summary>
        /// When animating, the order is new, existing, finished, exactly the order in which
        /// CalcSubRects emits rectangles. Otherwise it is the snapshot's buffer order, paired with
        /// equal slots.
        /// </summary>
        private void GetOrderedValues(bool specialProgress, out List<ProgressBarValue> orderedValues, SnapshotSubModuleViewModel subModuleInfo)
        {
            if (specialProgress)
            {
                orderedValues = new List<ProgressBarValue>();
                orderedValues.AddRange(subModuleInfo.NewBufferProgressObjects);
                orderedValues.AddRange(subModuleInfo.ExistingBufferProgressObjects);
                orderedValues.AddRange(subModuleInfo.OldSnapshotBufferProgressObjects);
            }
            else
            {
                orderedValues = subModuleInfo.ProgressValues;
            }
        }

        /// <summary>
        /// Computes one CoordRect per bar. Without animation, new and existing buffers share the
        /// width in equal slots, and each slot's start equals its end. With animation, the start
        /// positions split the width among existing and finished buffers, with new ones stacked
        /// left of the cell. The end positions split it among new and existing buffers, with
        /// finished ones pushed right of the cell. Rectangles come out new first, then existing,
        /// then finished.
        /// </summary>
        private List<CoordRect> CalcSubRects(bool specialProgress, List<ProgressBarValue> newBufferProgressObjects,
            List<ProgressBarValue> existingBufferProgressObjects,
            List<ProgressBarValue> oldSnapshotBufferProgressObjects,
            Rectangle overallRect)
        {
            List<CoordRect> subRects = new List<CoordRect>();

            List<ProgressBarValue> allValues = new List<ProgressBarValue>();
            allValues.AddRange(newBufferProgressObjects);
            allValues.AddRange(existingBufferProgressObjects);

            // Slot edges are rounded from the cumulative width, so rounding errors do not add up:
            // 200 px for 3 bars gives edges at 0, 67, 133 and 200 from the left.
            double nextWidth = (double)overallRect.Width / allValues.Count;

            int x = overallRect.Left;
            int prevX = overallRect.Left;
            int dbgindex = 0;
            if (!specialProgress)
            {
                foreach (ProgressBarValue val in allValues)
                {
                    int newx = prevX;
                    prevX = x + (int)Math.Round((dbgindex + 1) * nextWidth);

                    CoordRect sr = new CoordRect();
                    sr.height = overallRect.Height;
                    sr.y = overallRect.Y;
                    sr.x1 = newx;
                    sr.x2 = newx;
                    sr.x3 = prevX;
                    sr.x4 = prevX;

                    subRects.Add(sr);
                    dbgindex++;
                }
            }
            else
            {
                // Maps each value instance to its rectangle, so the end-position passes can fill
                // in x2 and x4 of rectangles created in the start passes. Each value is added
                // once, in either the new loop or the existing-and-finished loop.
                Dictionary<ProgressBarValue, CoordRect> otherSubRects = new Dictionary<ProgressBarValue, CoordRect>();
                List<ProgressBarValue> existingAndOldBufferProgressObjects = new List<ProgressBarValue>();
                existingAndOldBufferProgressObjects.AddRange(existingBufferProgressObjects);
                existingAndOldBufferProgressObjects.AddRange(oldSnapshotBufferProgressObjects);
                // Example with a 300 px cell and one buffer in each group: wideWidth and nextWidth
                // are both 150. Measured from the left edge, the new bar moves from -150..0 to
                // 0..150, the existing one from 0..150 to 150..300, and the finished one from
                // 150..300 to 300..450, so the whole row slides right by one slot. Animation needs
                // two non-empty groups, so existing plus finished is never empty here.
                double wideWidth = (double)overallRect.Width / existingAndOldBufferProgressObjects.Count;

                // new buffers start left of the visible area
                dbgindex = newBufferProgressObjects.Count;
                foreach (ProgressBarValue val in newBufferProgressObjects)
                {
                    CoordRect sr = new CoordRect();
                    sr.height = overallRect.Height;
                    sr.y = overallRect.Y;
                    // dbgindex counts down from the number of new buffers, so the first new buffer
                    // starts farthest left and the last one ends exactly at the left edge.
                    sr.x1 = overallRect.Left - (int)Math.Round((dbgindex) * wideWidth);
                    sr.x3 = overallRect.Left - (int)Math.Round((dbgindex - 1) * wideWidth);
                    subRects.Add(sr);
                    otherSubRects.Add(val, sr);
                    dbgindex--;
                }

                // existing and finished buffers start at their previous positions
                dbgindex = 0;
                foreach (ProgressBarValue val in existingAndOldBufferProgressObjects)
                {
                    int newx = prevX;
                    prevX = x + (int)Math.Round((dbgindex + 1) * wideWidth);

                    CoordRect sr = new CoordRect();
                    sr.height = overallRect.Height;
                    sr.y = overallRect.Y;
                    sr.x1 = newx;
                    sr.x3 = prevX;
                    subRects.Add(sr);
                    otherSubRects.Add(val, sr);
                    dbgindex++;
                }

                // new and existing buffers end at their current positions
                dbgindex = 0;
                // prevX is reset because the start pass left it at the right edge.
                prevX = overallRect.Left;
                foreach (ProgressBarValue val in allValues)
                {
                    int newx = prevX;
                    prevX = x + (int)Math.Round((dbgindex + 1) * nextWidth);
                    // allValues holds the same instances used as keys above, so this lookup finds
                    // every new and existing buffer.
                    CoordRect sr = otherSubRects[val];
                    sr.x2 = newx;
                    sr.x4 = prevX;
                    dbgindex++;
                }

                // finished buffers end right of the visible area
                dbgindex = 0;
                foreach (ProgressBarValue val in oldSnapshotBufferProgressObjects)
                {
                    CoordRect sr = otherSubRects[val];
                    // Finished buffers are placed end to end beyond the right edge using the end
                    // slot width, so they slide out of view; the clipping in
                    // DrawBufferingSnapshotProgress hides the part outside the cell.
                    sr.x2 = overallRect.Right + (int)Math.Round(dbgindex * nextWidth);
                    sr.x4 = overallRect.Right + (int)Math.Round((dbgindex + 1) * nextWidth);
                    dbgindex++;
                }
            }
            return subRects;
        }

        /// <summary>
        /// Draws one bar at its position for the current animation frame, or at its start when
        /// noProgress is set. The bar is clipped to the cell and skipped when it lies wholly
        /// outside it. In progress mode it also draws the type icon in the bar's leftmost 16 px and
        /// the rounded percentage; in placeholder mode it writes "#" and the row's buffer count.
        /// drawNumber controls only the bar painting, not the text.
        /// </summary>
        private void DrawBufferingSnapshotProgress(RowCellCustomDrawEventArgs e, BaseEditViewInfo vi, CoordRect myCoordRect, ProgressBarValue value,
            SnapshotSubModuleViewModel subModuleInfo, int hdr,
            ProgressBarObjectPainter painter, bool noProgress, bool drawNumber)
        {
            double progress;
            if (!noProgress)
            {
                progress = GetAnimationProgress();
            }
            else
            {
                progress = 0;
            }

            ProgressBarObjectInfoArgs args = new ProgressBarObjectInfoArgs(vi.Appearance);
            args.StartColor = Color.Lime;
            args.EndColor = Color.Lime;
            // The 0..100 value is scaled back to a fraction here: 42 gives 0.42.
            args.Percent = (float)value.Percentage / 100;
            Rectangle r = myCoordRect.InterPolateBounds(progress);

            if (r.Left >= e.Bounds.Right)
            {
                return;
            }
            if (r.Right <= e.Bounds.Left)
            {
                return;
            }
            // The cell clip is saved and restored so that bars sliding past the edges do not paint
            // into neighbouring cells, and later painting sees the original clip.
            Region clip = e.Graphics.Clip;
            
            
            e.Graphics.SetClip(e.Bounds);
            Rectangle progRect = args.Bounds = r;
            args.Cache = e.Cache;

            // draw the progressbar
            if (drawNumber)
            {
                painter.DrawObject(args);
            }

            // draw the percentage
            Brush foreBrush = e.Appearance.GetForeBrush(e.Cache);
            Font font = e.Appearance.Font;
            StringFormat format = new StringFormat();
            format.Alignment = StringAlignment.Center;
            if (!noProgress)
            {
                Image img = value.Image;
                if (img != null)
                {
                    Rectangle rect = r;
                    rect.Width = 16;
                    int x = rect.X + (rect.Width - img.Width) / 2;
                    int y = rect.Y + (rect.Height - img.Height) / 2;
                    e.Graphics.DrawImageUnscaled(img, x, y);
                }
                // Math.Round uses banker's rounding by default, so 42.5 is shown as 42%.
                string text = Math.Round(value.Percentage).ToString() + "%";
                e.Graphics.DrawString(text, font, foreBrush, progRect, format);
            }
            else
            {
                string text = "#" + subModuleInfo.ProgressValues.Count.ToString();
                e.Graphics.DrawString(text, font, foreBrush, progRect, format);
            }
            // restore the clip
            e.Graphics.Clip = clip;

        }

        /// <summary>
        /// Supplies grid tooltips: the full date and time of the last file, or one line per buffer
        /// with its type and percentage. The id is built only from the hit-test kind and the row
        /// handle, so it is the same for both columns of a row.
        /// </summary>
        void ToolTipController_GetActiveObjectInfo(object sender, DevExpress.Utils.ToolTipControllerGetActiveObjectInfoEventArgs e)
        {
            if (e.SelectedControl != this.snapshotDiagnoseGridControl) return;

            // get the info about the control we are about to display a tool tip for
            ToolTipControlInfo info = null;
            GridView view = this.snapshotDiagnoseGridControl.GetViewAt(e.ControlMousePosition) as GridView;

            if (view == null) return;
            var hitinfo = view.CalcHitInfo(e.ControlMousePosition);

            if (hitinfo.InRowCell)
            {
                if (hitinfo.Column == this.lastSnapshotFileTimeCol || hitinfo.Column == this.bufferingSnapshotsCol)
                {
                    var index = this.snapshotDiagnoseGridView.GetDataSourceRowIndex(hitinfo.RowHandle);
                    if (index < 0 || index >= bindingList.Count)
                        return;

                    SnapshotSubModuleViewModel mod = this.bindingList[index];
                    // tooltip shows and hides on mouse move, so id should be object that stays the same for stable content
                    object id = null;
                    string tiptext = "";
                    
                    // The time column falls through with no id when no file has been written, so
                    // no tooltip appears.
                    if (hitinfo.Column == this.lastSnapshotFileTimeCol && mod.SubModuleDiagnoseObject.LastFileTime > 0)
                    {
                        DateTime dt = new DateTime(mod.SubModuleDiagnoseObject.LastFileTime);
                        tiptext = dt.ToString();
                        id = hitinfo.HitTest.ToString() + hitinfo.RowHandle.ToString();
                    }
                    else if (hitinfo.Column == this.bufferingSnapshotsCol)
                    {
                        tiptext = this.BufferingOfSnapshotsTooltip(mod.ProgressValues);
                        id = hitinfo.HitTest.ToString() + hitinfo.RowHandle.ToString();
                    }
                    if (id != null && !string.IsNullOrEmpty(tiptext))
                    {
                        // create tooltip info - provide object and text
                        info = new DevExpress.Utils.ToolTipControlInfo(id, tiptext);
                    }
                }
            }

            // if tooltip info successfully constructed, pass it through e.Info property to activate the tooltip
            if (info != null) e.Info = info;
        }

        /// <summary>
        /// Builds the tooltip text: a header with the buffer count, then "  - type: n %" for each
        /// buffer. The type comes from comparing the value's icon by reference with the two static
        /// icons, so a value with any other image gets no type text. The final newline is removed,
        /// and an empty list yields only the header.
        /// </summary>
        private string BufferingOfSnapshotsTooltip(List<ProgressBarValue> values)
        {
            string text = String.Format(global::qualelia.Client.IOManagerResources.BufferingSnapShotTooltipWithCount, values.Count) + "\n";

            List<ProgressBarValue> list = values;

            String periodicText = IOManagerResources.PeriodicLastFileType + " " + IOManagerResources.BufferingSnapShotTooltipImage;
            String triggeringText = IOManagerResources.ExternalTriggerLastFileType + " " + IOManagerResources.BufferingSnapShotTooltipImage;
            string format = ": {0} %";

            for (int i = 0; i < list.Count; ++i)
            {
                ProgressBarValue item = list[i];
                string type = "";
                if (item.Image == lastSnapshotTypePeriodcIcon)
                    type = periodicText;
                else if (item.Image == lastSnapshotTypeTriggerIcon)
                    type = triggeringText;

                text = text + "  - " + type + string.Format(format, Math.Round(item.Percentage)) + "\n";
            }
            if (text.EndsWith("\n"))
                text = text.Remove(text.Length - 1);

            return text;
        }
        /// <summary>
        /// Fraction of the slide completed, animationValue over animationSteps; frame 5 of 20 gives
        /// 0.25, and the tick's clamp makes it end at 1.
        /// </summary>
        public double GetAnimationProgress()
        {
            if (this.animationValue < 0)
            {
                return 0;
            }
            return (double)this.animationValue / this.animationSteps;
        }

        /// <summary>
        /// Designer-generated layout: a banded view with seven bands whose columns bind to
        /// view-model properties by FieldName. RowIndex = 1 puts a column on its band's second row,
        /// and RowCount = 2 makes a column span both rows. Editing, filtering, grouping and column
        /// moving are turned off, and captions and sizes come from the resource file.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SnapshotDiagnoseControl));
            this.snapshotDiagnoseGridControl = new DevExpress.XtraGrid.GridControl();
            this.snapshotDiagnoseGridView = new DevExpress.XtraGrid.Views.BandedGrid.AdvBandedGridView();
            this.gridBand1 = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
            this.moduleNumberCol = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            this.gridBand7 = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
            this.subModuleIndexCol = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            this.gridBand2 = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
            this.baseDirectoryWrittenCol = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            this.backupDirectoryWrittenCol = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            this.failedWritenCol = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            this.gridBand3 = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
            this.bufferingSnapshotsCol = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            this.queuedSnapshotsCol = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            this.gridBand6 = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
            this.interruptedSnapshotsNbCol = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            this.interruptedSnapshotsPercCol = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            this.gridBand4 = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
            this.periodicTypeWrittenCol = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            this.triggerTypeWrittenCol = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            this.gridBand5 = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
            this.lastSnapshotTypeCol = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            this.lastSnapshotFileTimeCol = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            this.spectrumFileLocationCol = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            this.timeFileLocationCol = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            ((System.ComponentModel.ISupportInitialize)(this.snapshotDiagnoseGridControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.snapshotDiagnoseGridView)).BeginInit();
            this.SuspendLayout();
            // 
            // snapshotDiagnoseGridControl
            // 
            resources.ApplyResources(this.snapshotDiagnoseGridControl, "snapshotDiagnoseGridControl");
            this.snapshotDiagnoseGridControl.EmbeddedNavigator.Name = IOManagerResources.EmbeddedNavigatorName;
            this.snapshotDiagnoseGridControl.MainView = this.snapshotDiagnoseGridView;
            this.snapshotDiagnoseGridControl.Name = "snapshotDiagnoseGridControl";
            this.snapshotDiagnoseGridControl.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.snapshotDiagnoseGridView});
            // 
            // snapshotDiagnoseGridView
            // 
            this.snapshotDiagnoseGridView.Appearance.OddRow.BackColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.snapshotDiagnoseGridView.Appearance.OddRow.Options.UseBackColor = true;
            this.snapshotDiagnoseGridView.Bands.AddRange(new DevExpress.XtraGrid.Views.BandedGrid.GridBand[] {
            this.gridBand1,
            this.gridBand7,
            this.gridBand2,
            this.gridBand3,
            this.gridBand6,
            this.gridBand4,
            this.gridBand5});
            this.snapshotDiagnoseGridView.Columns.AddRange(new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn[] {
            this.moduleNumberCol,
            this.triggerTypeWrittenCol,
            this.periodicTypeWrittenCol,
            this.failedWritenCol,
            this.baseDirectoryWrittenCol,
            this.backupDirectoryWrittenCol,
            this.lastSnapshotFileTimeCol,
            this.timeFileLocationCol,
            this.spectrumFileLocationCol,
            this.lastSnapshotTypeCol,
            this.queuedSnapshotsCol,
            this.bufferingSnapshotsCol,
            this.interruptedSnapshotsNbCol,
            this.interruptedSnapshotsPercCol,
            this.subModuleIndexCol});
            this.snapshotDiagnoseGridView.GridControl = this.snapshotDiagnoseGridControl;
            this.snapshotDiagnoseGridView.IndicatorWidth = 24;
            this.snapshotDiagnoseGridView.Name = "snapshotDiagnoseGridView";
            this.snapshotDiagnoseGridView.OptionsBehavior.AutoSelectAllInEditor = false;
            this.snapshotDiagnoseGridView.OptionsBehavior.AutoUpdateTotalSummary = false;
            this.snapshotDiagnoseGridView.OptionsBehavior.Editable = false;
            this.snapshotDiagnoseGridView.OptionsBehavior.KeepGroupExpandedOnSorting = false;
            this.snapshotDiagnoseGridView.OptionsCustomization.AllowColumnMoving = false;
            this.snapshotDiagnoseGridView.OptionsCustomization.AllowFilter = false;
            this.snapshotDiagnoseGridView.OptionsCustomization.AllowGroup = false;
            this.snapshotDiagnoseGridView.OptionsCustomization.ShowBandsInCustomizationForm = false;
            this.snapshotDiagnoseGridView.OptionsDetail.AllowZoomDetail = false;
            this.snapshotDiagnoseGridView.OptionsDetail.EnableMasterViewMode = false;
            this.snapshotDiagnoseGridView.OptionsFilter.AllowFilterEditor = false;
            this.snapshotDiagnoseGridView.OptionsMenu.EnableGroupPanelMenu = false;
            this.snapshotDiagnoseGridView.OptionsNavigation.AutoMoveRowFocus = false;
            this.snapshotDiagnoseGridView.OptionsPrint.EnableAppearanceOddRow = true;
            this.snapshotDiagnoseGridView.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.snapshotDiagnoseGridView.OptionsSelection.EnableAppearanceFocusedRow = false;
            this.snapshotDiagnoseGridView.OptionsSelection.EnableAppearanceHideSelection = false;
            this.snapshotDiagnoseGridView.OptionsView.ColumnAutoWidth = true;
            this.snapshotDiagnoseGridView.OptionsView.EnableAppearanceOddRow = true;
            this.snapshotDiagnoseGridView.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
            this.snapshotDiagnoseGridView.OptionsView.ShowGroupPanel = false;
            // 
            // gridBand1
            // 
            this.gridBand1.AppearanceHeader.Options.UseTextOptions = true;
            this.gridBand1.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            resources.ApplyResources(this.gridBand1, "gridBand1");
            this.gridBand1.Columns.Add(this.moduleNumberCol);
            this.gridBand1.OptionsBand.AllowMove = false;
            // 
            // moduleNumberCol
            // 
            this.moduleNumberCol.AppearanceCell.Options.UseTextOptions = true;
            this.moduleNumberCol.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.moduleNumberCol.AppearanceHeader.Options.UseTextOptions = true;
            this.moduleNumberCol.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            resources.ApplyResources(this.moduleNumberCol, "moduleNumberCol");
            this.moduleNumberCol.FieldName = "ModuleNumber";
            this.moduleNumberCol.Name = "moduleNumberCol";
            this.moduleNumberCol.RowCount = 2;
            // 
            // gridBand7
            // 
            resources.ApplyResources(this.gridBand7, "gridBand7");
            this.gridBand7.Columns.Add(this.subModuleIndexCol);
            // 
            // subModuleIndexCol
            // 
            this.subModuleIndexCol.AppearanceCell.Options.UseTextOptions = true;
            this.subModuleIndexCol.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            resources.ApplyResources(this.subModuleIndexCol, "subModuleIndexCol");
            this.subModuleIndexCol.FieldName = "SubModuleIndex";
            this.subModuleIndexCol.Name = "subModuleIndexCol";
            this.subModuleIndexCol.RowCount = 2;
            // 
            // gridBand2
            // 
            this.gridBand2.AppearanceHeader.Options.UseTextOptions = true;
            this.gridBand2.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            resources.ApplyResources(this.gridBand2, "gridBand2");
            this.gridBand2.Columns.Add(this.baseDirectoryWrittenCol);
            this.gridBand2.Columns.Add(this.backupDirectoryWrittenCol);
            this.gridBand2.Columns.Add(this.failedWritenCol);
            this.gridBand2.OptionsBand.AllowMove = false;
            // 
            // baseDirectoryWrittenCol
            // 
            this.baseDirectoryWrittenCol.AppearanceCell.Options.UseTextOptions = true;
            this.baseDirectoryWrittenCol.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.baseDirectoryWrittenCol.AppearanceHeader.Options.UseTextOptions = true;
            this.baseDirectoryWrittenCol.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            resources.ApplyResources(this.baseDirectoryWrittenCol, "baseDirectoryWrittenCol");
            this.baseDirectoryWrittenCol.FieldName = "NbFilesWrittenBaseDir";
            this.baseDirectoryWrittenCol.Name = "baseDirectoryWrittenCol";
            // 
            // backupDirectoryWrittenCol
            // 
            this.backupDirectoryWrittenCol.AppearanceCell.Options.UseTextOptions = true;
            this.backupDirectoryWrittenCol.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.backupDirectoryWrittenCol.AppearanceHeader.Options.UseTextOptions = true;
            this.backupDirectoryWrittenCol.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            resources.ApplyResources(this.backupDirectoryWrittenCol, "backupDirectoryWrittenCol");
            this.backupDirectoryWrittenCol.FieldName = "NbFilesWrittenBackupDir";
            this.backupDirectoryWrittenCol.Name = "backupDirectoryWrittenCol";
            // 
            // failedWritenCol
            // 
            this.failedWritenCol.AppearanceCell.Options.UseTextOptions = true;
            this.failedWritenCol.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.failedWritenCol.AppearanceHeader.Options.UseTextOptions = true;
            this.failedWritenCol.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            resources.ApplyResources(this.failedWritenCol, "failedWritenCol");
            this.failedWritenCol.FieldName = "NbFilesWrittenFailed";
            this.failedWritenCol.Name = "failedWritenCol";
            this.failedWritenCol.RowIndex = 1;
            // 
            // gridBand3
            // 
            this.gridBand3.AppearanceHeader.Options.UseTextOptions = true;
            this.gridBand3.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            resources.ApplyResources(this.gridBand3, "gridBand3");
            this.gridBand3.Columns.Add(this.bufferingSnapshotsCol);
            this.gridBand3.Columns.Add(this.queuedSnapshotsCol);
            this.gridBand3.OptionsBand.AllowMove = false;
            // 
            // bufferingSnapshotsCol
            // 
            this.bufferingSnapshotsCol.AppearanceCell.Options.UseTextOptions = true;
            this.bufferingSnapshotsCol.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.bufferingSnapshotsCol.AppearanceHeader.Options.UseTextOptions = true;
            this.bufferingSnapshotsCol.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            resources.ApplyResources(this.bufferingSnapshotsCol, "bufferingSnapshotsCol");
            this.bufferingSnapshotsCol.FieldName = "ProgressValues";
            this.bufferingSnapshotsCol.Name = "bufferingSnapshotsCol";
            // 
            // queuedSnapshotsCol
            // 
            this.queuedSnapshotsCol.AppearanceCell.Options.UseTextOptions = true;
            this.queuedSnapshotsCol.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.queuedSnapshotsCol.AppearanceHeader.Options.UseTextOptions = true;
            this.queuedSnapshotsCol.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            resources.ApplyResources(this.queuedSnapshotsCol, "queuedSnapshotsCol");
            this.queuedSnapshotsCol.FieldName = "QueuedSnapshots";
            this.queuedSnapshotsCol.Name = "queuedSnapshotsCol";
            this.queuedSnapshotsCol.RowIndex = 1;
            // 
            // gridBand6
            // 
            this.gridBand6.AppearanceHeader.Options.UseTextOptions = true;
            this.gridBand6.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            resources.ApplyResources(this.gridBand6, "gridBand6");
            this.gridBand6.Columns.Add(this.interruptedSnapshotsNbCol);
            this.gridBand6.Columns.Add(this.interruptedSnapshotsPercCol);
            this.gridBand6.OptionsBand.AllowMove = false;
            // 
            // interruptedSnapshotsNbCol
            // 
            this.interruptedSnapshotsNbCol.AppearanceCell.Options.UseTextOptions = true;
            this.interruptedSnapshotsNbCol.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.interruptedSnapshotsNbCol.AppearanceHeader.Options.UseTextOptions = true;
            this.interruptedSnapshotsNbCol.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            resources.ApplyResources(this.interruptedSnapshotsNbCol, "interruptedSnapshotsNbCol");
            this.interruptedSnapshotsNbCol.FieldName = "NbSnapshotsInterrupted";
            this.interruptedSnapshotsNbCol.Name = "interruptedSnapshotsNbCol";
            // 
            // interruptedSnapshotsPercCol
            // 
            this.interruptedSnapshotsPercCol.AppearanceCell.Options.UseTextOptions = true;
            this.interruptedSnapshotsPercCol.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.interruptedSnapshotsPercCol.AppearanceHeader.Options.UseTextOptions = true;
            this.interruptedSnapshotsPercCol.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            resources.ApplyResources(this.interruptedSnapshotsPercCol, "interruptedSnapshotsPercCol");
            this.interruptedSnapshotsPercCol.FieldName = "PercentualSnapshotsInterrupted";
            this.interruptedSnapshotsPercCol.Name = "interruptedSnapshotsPercCol";
            this.interruptedSnapshotsPercCol.RowIndex = 1;
            // 
            // gridBand4
            // 
            this.gridBand4.AppearanceHeader.Options.UseTextOptions = true;
            this.gridBand4.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            resources.ApplyResources(this.gridBand4, "gridBand4");
            this.gridBand4.Columns.Add(this.periodicTypeWrittenCol);
            this.gridBand4.Columns.Add(this.triggerTypeWrittenCol);
            this.gridBand4.OptionsBand.AllowMove = false;
            // 
            // periodicTypeWrittenCol
            // 
            this.periodicTypeWrittenCol.AppearanceCell.Options.UseTextOptions = true;
            this.periodicTypeWrittenCol.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.periodicTypeWrittenCol.AppearanceHeader.Options.UseTextOptions = true;
            this.periodicTypeWrittenCol.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            resources.ApplyResources(this.periodicTypeWrittenCol, "periodicTypeWrittenCol");
            this.periodicTypeWrittenCol.FieldName = "NbFilesWrittenPeriodic";
            this.periodicTypeWrittenCol.Name = "periodicTypeWrittenCol";
            // 
            // triggerTypeWrittenCol
            // 
            this.triggerTypeWrittenCol.AppearanceCell.Options.UseTextOptions = true;
            this.triggerTypeWrittenCol.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.triggerTypeWrittenCol.AppearanceHeader.Options.UseTextOptions = true;
            this.triggerTypeWrittenCol.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            resources.ApplyResources(this.triggerTypeWrittenCol, "triggerTypeWrittenCol");
            this.triggerTypeWrittenCol.FieldName = "NbFilesWrittenExternalTrigger";
            this.triggerTypeWrittenCol.Name = "triggerTypeWrittenCol";
            this.triggerTypeWrittenCol.RowIndex = 1;
            // 
            // gridBand5
            // 
            this.gridBand5.AppearanceHeader.Options.UseTextOptions = true;
            this.gridBand5.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            resources.ApplyResources(this.gridBand5, "gridBand5");
            this.gridBand5.Columns.Add(this.lastSnapshotTypeCol);
            this.gridBand5.Columns.Add(this.lastSnapshotFileTimeCol);
            this.gridBand5.Columns.Add(this.spectrumFileLocationCol);
            this.gridBand5.Columns.Add(this.timeFileLocationCol);
            this.gridBand5.OptionsBand.AllowMove = false;
            // 
            // lastSnapshotTypeCol
            // 
            this.lastSnapshotTypeCol.AppearanceCell.Options.UseTextOptions = true;
            this.lastSnapshotTypeCol.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.lastSnapshotTypeCol.AppearanceHeader.Options.UseTextOptions = true;
            this.lastSnapshotTypeCol.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            resources.ApplyResources(this.lastSnapshotTypeCol, "lastSnapshotTypeCol");
            this.lastSnapshotTypeCol.FieldName = "LastType";
            this.lastSnapshotTypeCol.Name = "lastSnapshotTypeCol";
            // 
            // lastSnapshotFileTimeCol
            // 
            this.lastSnapshotFileTimeCol.AppearanceCell.Options.UseTextOptions = true;
            this.lastSnapshotFileTimeCol.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.lastSnapshotFileTimeCol.AppearanceHeader.Options.UseTextOptions = true;
            this.lastSnapshotFileTimeCol.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            resources.ApplyResources(this.lastSnapshotFileTimeCol, "lastSnapshotFileTimeCol");
            this.lastSnapshotFileTimeCol.FieldName = "LastFileTime";
            this.lastSnapshotFileTimeCol.Name = "lastSnapshotFileTimeCol";
            // 
            // spectrumFileLocationCol
            // 
            this.spectrumFileLocationCol.AppearanceCell.Options.UseTextOptions = true;
            this.spectrumFileLocationCol.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.spectrumFileLocationCol.AppearanceHeader.Options.UseTextOptions = true;
            this.spectrumFileLocationCol.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            resources.ApplyResources(this.spectrumFileLocationCol, "lastSnapshotSpectrumFileLocationCol");
            this.spectrumFileLocationCol.FieldName = "LastFileLocationSpectrum";
            this.spectrumFileLocationCol.Name = "lastSnapshotSpectrumFileLocationCol";
            this.spectrumFileLocationCol.RowIndex = 1;
            // 
            // timeFileLocationCol
            // 
            this.timeFileLocationCol.AppearanceCell.Options.UseTextOptions = true;
            this.timeFileLocationCol.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.timeFileLocationCol.AppearanceHeader.Options.UseTextOptions = true;
            this.timeFileLocationCol.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            resources.ApplyResources(this.timeFileLocationCol, "lastSnapshotTimeFileLocationCol");
            this.timeFileLocationCol.FieldName = "LastFileLocationTime";
            this.timeFileLocationCol.Name = "lastSnapshotTimeFileLocationCol";
            this.timeFileLocationCol.RowIndex = 1;
            // 
            // SnapshotDiagnoseControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.snapshotDiagnoseGridControl);
            this.Name = "SnapshotDiagnoseControl";
            ((System.ComponentModel.ISupportInitialize)(this.snapshotDiagnoseGridControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.snapshotDiagnoseGridView)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
