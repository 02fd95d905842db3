/*
 * Shows per-module diagnostics for the inspectra threads in a grid grouped by thread, plus a
 * distinct-module count and two load textboxes. AddDiagnoseRequests must run before
 * HandleDiagnoseObjects, because it records where its two requests land in the request list and
 * the handler reads the answer array at those same positions. The grid is bound to a BindingList
 * of view models that is reconciled in place on each update rather than rebuilt. Custom-draw
 * handlers supply the cell text, the group row text and the colors from the thread status. The
 * reset button sends the reset command to the provider.
 */
using System;

namespace qualelia
{
    /// <summary>
    /// Usercontrol for showing diagnose data related to the inspectra threads
    /// </summary>
    public class InspectraThreadDiagnoseControl : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// One view model per module row, kept across updates; entry i always mirrors element i of
        /// the sorted module list from the latest answer.
        /// </summary>
        System.ComponentModel.BindingList<InspectraThreadDiagnoseControl.InspectraThreadDiagnoseOneModuleViewModel> viewModels;
        /// <summary>
        /// Position of the thread request in the request list, and so of its answer in the
        /// diagnoseObjects array; stays 0 until AddDiagnoseRequests runs.
        /// </summary>
        int threadsRequestIndex;
        /// <summary>
        /// Position of the FFT load request and of its answer, set the same way as
        /// threadsRequestIndex.
        /// </summary>
        int fftLoadRequestIndex;

        /// <summary>
        /// ctor
        /// </summary>
        public InspectraThreadDiagnoseControl()
        {
            // Creates grid, gridView and the textboxes, so it must come before the lines below
            // that use them.
            InitializeComponent ();

            // global dataset shouldn't be exposed to view directly
            this.viewModels = new System.ComponentModel.BindingList<InspectraThreadDiagnoseControl.InspectraThreadDiagnoseOneModuleViewModel> ();
            // The grid binds to this list only, so later updates only need to change the list and
            // tell the grid to refresh.
            this.grid.DataSource = this.viewModels;
            // Stays empty until the first valid answer is handled.
            this.labelNumberOfModules.Text = "";

            // Both load boxes only display values written by HandleDiagnoseObjects.
            this.tbProfileLoad.ReadOnly = true;
            this.tbVirtualLoad.ReadOnly = true;
        }
        /// <summary>
        /// Add the requested diagnose commands to the diagnoserequestlist
        /// </summary>
        /// <param name="diagnoseProvider">DiagnoseProvider (DiagnoseThread) that return this object</param>
        /// <param name="diagnoseRequests">Add our requested diagnose commands to this list</param>
        public void AddDiagnoseRequests(qualelia.IDiagnoseProvider diagnoseProvider, System.Collections.Generic.List<qualelia.DiagnoseRequest> diagnoseRequests)
        {
            (diagnoseProvider as qualelia.IDiagnoseProvider3)?.DoCommandEx (qualelia.DiagCommandType.InspectraThreadDiagnosticsReset, null);

            // The reset command above is only sent when the provider also implements
            // IDiagnoseProvider3; otherwise the null-conditional call does nothing and the
            // requests are still added.
            qualelia.DiagnoseRequest requestInspectraThreads = new qualelia.DiagnoseRequest ();
            requestInspectraThreads.RequestType = qualelia.DiagnoseRequestType.InspectraThreadDiagnostics;

            // The index is taken as Count before Add, so it is the new request's position; with 3
            // requests already in the list, the thread request lands at 3 and the FFT load request
            // at 4.
            this.threadsRequestIndex = diagnoseRequests.Count;
            diagnoseRequests.Add (requestInspectraThreads);

            qualelia.DiagnoseRequest requestDiagnoseFastFFTLoad = new qualelia.DiagnoseRequest ();
            requestDiagnoseFastFFTLoad.RequestType = qualelia.DiagnoseRequestType.InspectraProfileLoadDiag;

            this.fftLoadRequestIndex = diagnoseRequests.Count;
            diagnoseRequests.Add (requestDiagnoseFastFFTLoad);
        }

        /// <summary>
        /// Handle the DiagnoseObjects of this usercontrol
        /// </summary>
        public void HandleDiagnoseObjects(string viewName, int userDataType, object[] diagnoseObjects)
        {
            // The answer array must reach both stored indices; with indices 3 and 4 it needs
            // Length of at least 5, otherwise nothing on the control changes.
            if (diagnoseObjects == null ||
                diagnoseObjects.Length <= this.threadsRequestIndex ||
                diagnoseObjects.Length <= this.fftLoadRequestIndex)
            {
                return;
            }

            // The 'as' cast yields null when the slot holds another type, which ends handling
            // below.
            qualelia.InspectraThreadsDiagnoseObject threadsDiagnoseObject = diagnoseObjects[this.threadsRequestIndex] as qualelia.InspectraThreadsDiagnoseObject;

            if (threadsDiagnoseObject == null)
            {
                return;
            }

            // Without a module list the grid, label and load textboxes all keep their previous
            // contents.
            if (threadsDiagnoseObject.ModuleDiagnoseObjects == null)
                return;

            // update the datagrid
            this.UpdateGrid (threadsDiagnoseObject);

            // update the label with the total number of modules
            this.UpdateNumberOfModules (threadsDiagnoseObject);

            // update textboxes with last measured fft load
            double [] loadOfLastFFT = diagnoseObjects[this.fftLoadRequestIndex] as double [];
            // Index 0 holds the profile load and index 1 the virtual load, both as fractions;
            // 0.4567 is shown as "45.67 %". A missing or shorter array clears both boxes.
            if (loadOfLastFFT != null && loadOfLastFFT.Length >= 2)
            {
                qualelia.Utility.TBHelper.Update (this.tbProfileLoad, Math.Round (loadOfLastFFT [0] * 100d, 2).ToString () + " %");
                qualelia.Utility.TBHelper.Update (this.tbVirtualLoad, Math.Round (loadOfLastFFT [1] * 100d, 2).ToString () + " %");
            }
            else
            {
                // Clears the boxes so a stale load is not left on screen.
                qualelia.Utility.TBHelper.Update (this.tbProfileLoad, "");
                qualelia.Utility.TBHelper.Update (this.tbVirtualLoad, "");
            }
        }

        /// <summary>
        /// Count and show the total number of modules
        /// </summary>
        /// <param name="threadsDiagnoseObject"></param>
        private void UpdateNumberOfModules (InspectraThreadsDiagnoseObject threadsDiagnoseObject)
        {
            // The HashSet counts each module number once; modules numbered 1, 1 and 2 give a count
            // of 2, which is formatted into the iomaks resource text.
            ModuleCounter counter = new ModuleCounter ();
            counter.ModuleNumbers = new System.Collections.Generic.HashSet<int> ();
            threadsDiagnoseObject.ModuleDiagnoseObjects.ForEach (counter.AddModule);
            this.labelNumberOfModules.Text = string.Format (qualelia.Client.IOManagerResources.iomaks, counter.ModuleNumbers.Count);
        }

        /// <summary>
        /// Orders by thread number, then by module number. This fixed order lets UpdateGrid pair
        /// rows with view models by index, so the same module keeps the same row while the set of
        /// modules stays the same. Both arguments need a non-null ThreadDiagnoseObject.
        /// </summary>
        private int CompareModules(qualelia.OneInspectraModuleDiagnoseObject a, qualelia.OneInspectraModuleDiagnoseObject b)
        {
            int result = a.ThreadDiagnoseObject.ThreadNumber.CompareTo (b.ThreadDiagnoseObject.ThreadNumber);
            if (result != 0)
                return result;

            return a.ModuleNumber.CompareTo (b.ModuleNumber);
        }

        /// <summary>
        /// update the data grid.
        /// </summary>
        /// <param name="threadsDiagnoseObject"></param>
        public void UpdateGrid(qualelia.InspectraThreadsDiagnoseObject threadsDiagnoseObject)
        {
            // Exceptions thrown anywhere in the update are caught and discarded here, so the
            // caller never sees them.
            try
            {
                System.Collections.Generic.List<qualelia.OneInspectraModuleDiagnoseObject> list = 
                    threadsDiagnoseObject.ModuleDiagnoseObjects;
                // List.Sort reorders the provider's own list in place; UpdateNumberOfModules later
                // reads the same list, where order does not matter.
                list.Sort (this.CompareModules);
                
                //update caption with the diagnose interval in seconds
                if (list.Count > 0)
                {
                    // Ticks are divided by 1e7 to get seconds; 15,000,000 ticks gives "1.5". The
                    // jobs-done caption uses the iomaen format with this interval, and an empty
                    // list uses the iomaem text instead.
                    string interval = Math.Round (threadsDiagnoseObject.DiagnoseIntervalTicks / 1e7, 2).ToString ();
                    ((DevExpress.XtraGrid.Columns.GridColumn)this.colJobsDone).Caption =
                        string.Format (qualelia.Client.IOManagerResources.iomaen, interval);
                } else
                {
                    ((DevExpress.XtraGrid.Columns.GridColumn)this.colJobsDone).Caption = qualelia.Client.IOManagerResources.iomaem;
                }


                // These flags choose between a full data refresh and a plain repaint after the
                // loop.
                bool rowValuesChanged = false;
                bool rowCountChanged = false;
                for (int i = 0; i < list.Count; i++)
                {
                    qualelia.OneInspectraModuleDiagnoseObject threadDiagnoseObject = list[i];

                    // Existing view models are reused by position. Update always returns true, so
                    // any reused row marks the values as changed.
                    if (i < this.viewModels.Count)
                    {
                        if (this.viewModels[i].Update (threadDiagnoseObject, threadsDiagnoseObject.DiagnoseIntervalTicks))
                            rowValuesChanged = true;
                    }
                    else
                    {
                        // The list grew, so a new view model is appended for each extra module.
                        this.viewModels.Add (new InspectraThreadDiagnoseControl.InspectraThreadDiagnoseOneModuleViewModel (threadDiagnoseObject, threadsDiagnoseObject.DiagnoseIntervalTicks));
                        rowCountChanged = true;
                    }
                }

                // Surplus view models are removed from the end; 5 rows with 3 modules removes
                // indices 4 and 3.
                while (this.viewModels.Count > list.Count)
                {
                    this.viewModels.RemoveAt (this.viewModels.Count - 1);
                    rowCountChanged = true;
                }

                // we didn't use a datatable, as databinding in that situation didn't work
                // this is recognized by devexpress, so we can show our datagrid from a simple list
                if (rowCountChanged)
                {
                    // A changed row count needs a full data refresh. Groups are expanded again
                    // afterwards so the module rows of every thread stay visible.
                    this.grid.RefreshDataSource ();
                    this.gridView.ExpandAllGroups ();
                }
                else if (rowValuesChanged)
                {
                    // With the same row count only a repaint is needed, and the custom-draw
                    // handlers read the updated view models.
                    this.gridView.InvalidateRows ();
                }

                // refresh the columnheader (needed because it is based on the background of the rows
                this.gridView.InvalidateColumnHeader (this.colJobsDone);

            }
            catch (System.Exception) { }
        }

        /// <summary>
        /// Save parameters
        /// </summary>
        /// <param name="param"></param>
        public void SaveParameters(qualelia.iocafu param)
        {
            // Stores the checkbox state in param.ioci; LoadParameters reads it back from the same
            // field.
            param.ioci = this.cbSynchrFFTCalculation.Checked;
        }
        /// <summary>
        /// Load parameters
        /// </summary>
        /// <param name="param"></param>
        public void LoadParameters(qualelia.iocafu param)
        {
            this.cbSynchrFFTCalculation.Checked = param.ioci;
        }
        /// <summary>
        /// Replaces the text and fore color of a thread group row. The color starts as the
        /// painter's default, and GetGroupRowText changes it only for overloaded or crashed
        /// threads.
        /// </summary>
        private void gridView_CustomDrawGroupRow(object sender, DevExpress.XtraGrid.Views.Base.RowObjectCustomDrawEventArgs e)
        {
            DevExpress.XtraGrid.Views.Grid.ViewInfo.GridGroupRowInfo groupInfo=
                (e.Info as DevExpress.XtraGrid.Views.Grid.ViewInfo.GridGroupRowInfo);
            if (groupInfo != null)
            {
                InspectraThreadDiagnoseControl.InspectraThreadDiagnoseOneModuleViewModel threadDiagnose =
                   gridView.GetRow(e.RowHandle) as InspectraThreadDiagnoseControl.InspectraThreadDiagnoseOneModuleViewModel;
                if (threadDiagnose != null)
                {
                    System.Drawing.Color state = e.Painter.DefaultAppearance.ForeColor;
                    groupInfo.GroupText = this.GetGroupRowText(threadDiagnose, ref state);
                    groupInfo.Appearance.ForeColor = state;
                }
            }
        }
        /// <summary>
        /// Builds the group row text from thread-level values. A negative bins-per-second value
        /// puts the iomayc text in front. The thread number is padded to four digits (7 becomes
        /// "0007"), and the loads and queue counts come from the view model's formatted strings.
        /// </summary>
        private string GetGroupRowText(qualelia.InspectraThreadDiagnoseControl.InspectraThreadDiagnoseOneModuleViewModel threadDiagnose, ref System.Drawing.Color color)
        {
            string state = "";
            if (threadDiagnose.ThreadDiagnoseObject.Status == qualelia.InspectraThreadStatus.Overloaded)
            {
                state = qualelia.Client.IOManagerResources.iomang;
                color = System.Drawing.Color.OrangeRed;
            }
            else if (threadDiagnose.ThreadDiagnoseObject.Status == qualelia.InspectraThreadStatus.Crashed)
            {
                state = qualelia.Client.IOManagerResources.iomqy;
                color = System.Drawing.Color.Red;
            }
            // The status text appears in parentheses only for overloaded or crashed threads, and
            // is empty otherwise.
            string writeState = string.IsNullOrEmpty(state) ? "" : " (" + state + ") ";
            string label = (threadDiagnose.NbBinsPerSecond < 0) ? qualelia.Client.IOManagerResources.iomayc + " " : string.Empty;
            label += (qualelia.Client.IOManagerResources.iombdq + " " + string.Format("{0:0000}",
                threadDiagnose.ThreadDiagnoseObject.ThreadNumber) + writeState + " : " +
                qualelia.Client.IOManagerResources.iomafk + " = " + threadDiagnose.PercentualLoadSpentOfThreadString);
            label += (" (" + qualelia.Client.IOManagerResources.iomagm + " " +
                threadDiagnose.PercentualLoadSpentMaxOfThreadString + ") " +
                qualelia.Client.IOManagerResources.iomasm + " = " +
                threadDiagnose.NbJobsQueuedOfThreadString);
            label += (" (" + qualelia.Client.IOManagerResources.iomagm + " " +
                threadDiagnose.NbJobsQueuedMaxOfThreadString + ")");
            label += (" " + qualelia.Client.IOManagerResources.iomaeo + " = " +
                threadDiagnose.ThreadDiagnoseObject.NbJobsSkipped.ToString());
            return label;
        }
        /// <summary>
        /// Overrides each cell's display text with values from the row's view model. A negative
        /// bins-per-second value is shown as an empty cell.
        /// </summary>
        private void gridView_CustomDrawCell(object sender, DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventArgs e)
        {
            InspectraThreadDiagnoseControl.InspectraThreadDiagnoseOneModuleViewModel threadDiagnose =
                    gridView.GetRow(e.RowHandle) as InspectraThreadDiagnoseControl.InspectraThreadDiagnoseOneModuleViewModel;
            if (threadDiagnose != null)
            {
                if (e.Column == this.colJobsDone)
                    e.DisplayText = threadDiagnose.NbJobsDone.ToString();
                else if (e.Column == this.colJobsQueued)
                    e.DisplayText = threadDiagnose.NbJobsQueued.ToString();
                else if (e.Column == this.colMaxJobsQueued)
                    e.DisplayText = threadDiagnose.NbJobsQueuedMax.ToString();
                else if (e.Column == this.colMaxPercentualLoad)
                    e.DisplayText = threadDiagnose.PercentualLoadSpentMaxString;
                else if (e.Column == this.colPercentualLoad)
                    e.DisplayText = threadDiagnose.PercentualLoadSpentString;
                else if (e.Column == this.colModuleNumber)
                    e.DisplayText = threadDiagnose.ModuleNumber.ToString();
                else if (e.Column == this.colJobsSkipped)
                    e.DisplayText = threadDiagnose.NumberOfJobsSkipped.ToString();
                else if (e.Column == this.colBinsPerSecond)
                    e.DisplayText = (threadDiagnose.NbBinsPerSecond < 0) ? string.Empty : threadDiagnose.NbBinsPerSecond.ToString();

                // The back color follows the thread's status, so every module row on one thread
                // gets the same color: OrangeRed when overloaded, Red when crashed, and Gainsboro
                // otherwise.
                if (threadDiagnose.ThreadDiagnoseObject.Status == InspectraThreadStatus.Overloaded)
                {
                    e.Appearance.BackColor = System.Drawing.Color.OrangeRed;
                }
                else if (threadDiagnose.ThreadDiagnoseObject.Status == InspectraThreadStatus.Crashed)
                {
                    e.Appearance.BackColor = System.Drawing.Color.Red;
                }
                else
                {
                    e.Appearance.BackColor = System.Drawing.Color.Gainsboro;
                }
            }
        }

        /// <summary>
        /// Fetches the provider through iomjp.ape.iomhb(false), and sends the reset command only if
        /// that provider implements IDiagnoseProvider3.
        /// </summary>
        private void btReset_Click(object sender, System.EventArgs e)
        {
            IDiagnoseProvider3 diagnoseProvider = iomjp.ape.iomhb(false) as qualelia.IDiagnoseProvider3;
            if (diagnoseProvider != null)
            {
                diagnoseProvider.DoCommandEx (qualelia.DiagCommandType.InspectraThreadDiagnosticsReset, null);
            }
        }

        /// <summary>
        /// simple class for databinding
        /// </summary>
        class InspectraThreadDiagnoseOneModuleViewModel
        {
            /// <summary>
            /// Holds a reference to the module object; every property reads through it on each get,
            /// so a row shows whatever object was last passed in.
            /// </summary>
            private qualelia.OneInspectraModuleDiagnoseObject moduleDiagnoseObject;
            private long diagnoseIntervalTicks;

            /// <summary>
            /// "{0:00.00}" gives at least two integer digits and two decimals, so 5.5 becomes
            /// "05.50". IntFormatString pads to four digits, so 12 becomes "0012".
            /// </summary>
            private static string PercentFormatString = "{0:00.00}";
            private static string IntFormatString = "{0:0000}";

            public InspectraThreadDiagnoseOneModuleViewModel(
                qualelia.OneInspectraModuleDiagnoseObject moduleDiagnoseObject,
                long diagnoseIntervalTicks)
            {
                this.moduleDiagnoseObject = moduleDiagnoseObject;
                this.diagnoseIntervalTicks = diagnoseIntervalTicks;
            }

            /// <summary>
            /// Replaces the wrapped object and interval and returns true without comparing old and
            /// new values.
            /// </summary>
            public bool Update(
                qualelia.OneInspectraModuleDiagnoseObject newModuleDiagnoseObject,
                long diagnoseIntervalTicks)
            {
                this.moduleDiagnoseObject = newModuleDiagnoseObject;
                this.diagnoseIntervalTicks = diagnoseIntervalTicks;
                return true;
            }

            public int ModuleNumber
            {
                get
                {
                    return moduleDiagnoseObject.ModuleNumber;
                }
            }

            public double NbBinsPerSecond
            {
                get
                {
                    // Rounded to a whole number. A negative result makes the cell blank and adds
                    // the iomayc prefix to the group text.
                    return Math.Round (this.moduleDiagnoseObject.NbBinsPerSecond, 0);
                }
            }

            public int NbJobsDone
            {
                get
                {
                    return this.moduleDiagnoseObject.NbJobsDone;
                }
            }

            public int NbJobsQueued
            {
                get
                {
                    return this.moduleDiagnoseObject.NbJobsQueued;
                }
            }

            public int NbJobsQueuedMax
            {
                get
                {
                    return this.moduleDiagnoseObject.NbJobsQueuedMax;
                }
            }
            /// <summary>
            /// The "OfThread" properties read the thread object shared by all modules on that
            /// thread, and they feed the group row text.
            /// </summary>
            public int NbJobsQueuedOfThread
            {
                get
                {
                    return this.moduleDiagnoseObject.ThreadDiagnoseObject.NbJobsQueued;
                }
            }
            public int NbJobsQueuedMaxOfThread
            {
                get
                {
                    return this.moduleDiagnoseObject.ThreadDiagnoseObject.NbJobsQueuedMax;
                }
            }
            public string NbJobsQueuedOfThreadString
            {
                get
                {
                    return string.Format (IntFormatString, this.moduleDiagnoseObject.ThreadDiagnoseObject.NbJobsQueued);
                }
            }
            public string NbJobsQueuedMaxOfThreadString
            {
                get
                {
                    return string.Format (IntFormatString, this.moduleDiagnoseObject.ThreadDiagnoseObject.NbJobsQueuedMax);
                }
            }
            /// <summary>
            /// PercentSpent is a fraction; 0.123456 becomes 12.3456, then rounds to 12.35, which
            /// PercentualLoadSpentString shows as "12.35 %".
            /// </summary>
            public double PercentualLoadSpent
            {
                get
                {
                    return this.RoundPercentage (100d * this.moduleDiagnoseObject.PercentSpent);
                }
            }
            /// <summary>
            /// Same computation as PercentualLoadSpent, applied to the thread's PercentSpent
            /// instead of the module's.
            /// </summary>
            public double PercentualLoadSpentOfThread
            {
                get
                {
                    return this.RoundPercentage (100d * this.ThreadDiagnoseObject.PercentSpent);
                }
            }

            public double PercentualLoadSpentMaxOfThread
            {
                get
                {
                    return this.RoundPercentage (100d * this.ThreadDiagnoseObject.PercentSpentMax);
                }
            }
            public string PercentualLoadSpentMaxOfThreadString
            {
                get
                {
                    return string.Format (PercentFormatString, this.PercentualLoadSpentMaxOfThread) + " %";
                }
            }
            /// <summary>
            /// Bound as the FieldName of colPercentualLoad and also set as the cell text by
            /// gridView_CustomDrawCell.
            /// </summary>
            public string PercentualLoadSpentString
            {
                get
                {
                    return string.Format (PercentFormatString, this.PercentualLoadSpent) + " %";
                }
            }
            public string PercentualLoadSpentOfThreadString
            {
                get
                {
                    return string.Format (PercentFormatString, this.PercentualLoadSpentOfThread) + " %";
                }
            }

            public double PercentualLoadSpentMax
            {
                get
                {
                    return this.RoundPercentage (100d * this.moduleDiagnoseObject.PercentSpentMax);
                }
            }

            public string PercentualLoadSpentMaxString
            {
                get
                {
                    return string.Format (PercentFormatString, this.PercentualLoadSpentMax) + " %";
                }
            }

            public int NumberOfJobsSkipped
            {
                get
                {
                    return this.moduleDiagnoseObject.NbJobsSkipped;
                }
            }

            /// <summary>
            /// Rounds the percentage to two decimals
            /// </summary>
            /// <param name="percentage"></param>
            /// <returns></returns>
            private double RoundPercentage(double percentage)
            {
                // Math.Round without a MidpointRounding argument rounds midpoints to even.
                return Math.Round (percentage, 2);
            }

            /// <summary>
            /// The hidden groupRow column binds to this property, so the grid builds one group per
            /// thread object.
            /// </summary>
            public qualelia.OneInspectraThreadDiagnoseObject ThreadDiagnoseObject
            {
                get
                {
                    return this.moduleDiagnoseObject.ThreadDiagnoseObject;
                }
            }
        }

        /// <summary>
        /// collects the distinct module numbers
        /// </summary>
        private sealed class ModuleCounter
        {
            /// <summary>
            /// Must be assigned before AddModule is called; UpdateNumberOfModules creates it right
            /// after constructing the counter.
            /// </summary>
            public System.Collections.Generic.HashSet<int> ModuleNumbers;

            internal void AddModule(qualelia.OneInspectraModuleDiagnoseObject moduleDiagnoseObject)
            {
                // Adding a number that is already present leaves the set unchanged, which is what
                // makes the count distinct.
                ModuleNumbers.Add (moduleDiagnoseObject.ModuleNumber);
            }
        }

        /// <summary>
        /// Clean-up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise,
        /// false.</param>
        protected override void Dispose(bool disposing)
        {
            // The container is disposed only on explicit disposal and only when it exists.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources =
                new System.ComponentModel.ComponentResourceManager(typeof(InspectraThreadDiagnoseControl));
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.cbSynchrFFTCalculation = new System.Windows.Forms.CheckBox();
            this.tbVirtualLoad = new System.Windows.Forms.TextBox();
            this.tbProfileLoad = new System.Windows.Forms.TextBox();
            this.btReset = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.labelNumberOfModules = new System.Windows.Forms.Label();
            this.grid = new DevExpress.XtraGrid.GridControl();
            this.gridView = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridView();
            this.gridBand1 = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
            this.colModuleNumber = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            this.gridBand2 = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
            this.gridBand11 = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
            this.colPercentualLoad = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            this.gridBand6 = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
            this.colMaxPercentualLoad = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            this.gridBand3 = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
            this.gridBand12 = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
            this.colJobsQueued = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            this.gridBand8 = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
            this.colMaxJobsQueued = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            this.gridBand4 = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
            this.colJobsDone = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            this.gridBand9 = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
            this.colJobsSkipped = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            this.gridBand10 = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
            this.colBinsPerSecond = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            this.groupRow = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            this.gridBand5 = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
            this.gridBand7 = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView)).BeginInit();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            resources.ApplyResources(this.splitContainer1, "splitContainer1");
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.cbSynchrFFTCalculation);
            this.splitContainer1.Panel1.Controls.Add(this.tbVirtualLoad);
            this.splitContainer1.Panel1.Controls.Add(this.tbProfileLoad);
            this.splitContainer1.Panel1.Controls.Add(this.btReset);
            this.splitContainer1.Panel1.Controls.Add(this.label2);
            this.splitContainer1.Panel1.Controls.Add(this.label1);
            this.splitContainer1.Panel1.Controls.Add(this.labelNumberOfModules);
            resources.ApplyResources(this.splitContainer1.Panel1, "splitContainer1.Panel1");
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.grid);
            resources.ApplyResources(this.splitContainer1.Panel2, "splitContainer1.Panel2");
            // 
            // cbSynchrFFTCalculation
            // 
            resources.ApplyResources(this.cbSynchrFFTCalculation, "cbSynchrFFTCalculation");
            this.cbSynchrFFTCalculation.Name = "cbSynchrFFTCalculation";
            this.cbSynchrFFTCalculation.UseVisualStyleBackColor = true;
            // 
            // tbVirtualLoad
            // 
            resources.ApplyResources(this.tbVirtualLoad, "tbVirtualLoad");
            this.tbVirtualLoad.Name = "tbVirtualLoad";
            // 
            // tbProfileLoad
            // 
            resources.ApplyResources(this.tbProfileLoad, "tbProfileLoad");
            this.tbProfileLoad.Name = "tbProfileLoad";
            // 
            // btReset
            // 
            resources.ApplyResources(this.btReset, "btReset");
            this.btReset.Name = "btReset";
            this.btReset.UseVisualStyleBackColor = true;
            this.btReset.Click += new System.EventHandler(this.btReset_Click);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // labelNumberOfModules
            // 
            resources.ApplyResources(this.labelNumberOfModules, "labelNumberOfModules");
            this.labelNumberOfModules.Name = "labelNumberOfModules";
            // 
            // grid
            // 
            resources.ApplyResources(this.grid, "grid");
            this.grid.MainView = this.gridView;
            this.grid.Name = "grid";
            this.grid.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView});

            // 
            // gridView
            // 
            this.gridView.Appearance.Row.BackColor = ((System.Drawing.Color)(resources.GetObject("gridView.Appearance.Row.BackColor")));
            this.gridView.Appearance.Row.Options.UseBackColor = true;
            this.gridView.Appearance.Row.Options.UseTextOptions = true;
            this.gridView.Appearance.Row.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.gridView.Bands.AddRange(new DevExpress.XtraGrid.Views.BandedGrid.GridBand[] {
            this.gridBand1,
            this.gridBand2,
            this.gridBand3,
            this.gridBand4,
            this.gridBand9,
            this.gridBand10});
            this.gridView.Columns.AddRange(new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn[] {
            this.colModuleNumber,
            this.colJobsDone,
            this.colBinsPerSecond,
            this.groupRow,
            this.colJobsSkipped,
            this.colPercentualLoad,
            this.colMaxPercentualLoad,
            this.colJobsQueued,
            this.colMaxJobsQueued});
            this.gridView.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.None;
            this.gridView.GridControl = this.grid;
            this.gridView.GroupCount = 1;
            this.gridView.HorzScrollVisibility = DevExpress.XtraGrid.Views.Base.ScrollVisibility.Never;
            this.gridView.IndicatorWidth = 24;
            this.gridView.Name = "gridView";
            this.gridView.OptionsBehavior.AutoPopulateColumns = false;
            this.gridView.OptionsBehavior.AutoSelectAllInEditor = false;
            this.gridView.OptionsBehavior.AutoUpdateTotalSummary = false;
            this.gridView.OptionsBehavior.Editable = false;
            this.gridView.OptionsBehavior.KeepGroupExpandedOnSorting = false;
            this.gridView.OptionsCustomization.AllowColumnMoving = false;
            this.gridView.OptionsCustomization.AllowFilter = false;
            this.gridView.OptionsCustomization.AllowGroup = false;
            this.gridView.OptionsCustomization.AllowSort = false;
            this.gridView.OptionsDetail.AllowZoomDetail = false;
            this.gridView.OptionsDetail.EnableMasterViewMode = false;
            this.gridView.OptionsMenu.EnableColumnMenu = false;
            this.gridView.OptionsMenu.EnableFooterMenu = false;
            this.gridView.OptionsMenu.EnableGroupPanelMenu = false;
            this.gridView.OptionsNavigation.AutoMoveRowFocus = false;
            this.gridView.OptionsNavigation.UseTabKey = false;
            this.gridView.OptionsPrint.AutoWidth = false;
            this.gridView.OptionsPrint.ExpandAllGroups = false;
            this.gridView.OptionsPrint.PrintFooter = false;
            this.gridView.OptionsPrint.PrintGroupFooter = false;
            this.gridView.OptionsPrint.PrintHeader = false;
            this.gridView.OptionsPrint.PrintHorzLines = false;
            this.gridView.OptionsPrint.PrintVertLines = false;
            this.gridView.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.gridView.OptionsSelection.EnableAppearanceFocusedRow = false;
            this.gridView.OptionsSelection.EnableAppearanceHideSelection = false;
            this.gridView.OptionsView.ShowColumnHeaders = false;
            this.gridView.OptionsView.ShowDetailButtons = false;
            this.gridView.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
            this.gridView.OptionsView.ShowGroupPanel = false;
            this.gridView.ScrollStyle = DevExpress.XtraGrid.Views.Grid.ScrollStyleFlags.LiveVertScroll;
            this.gridView.SortInfo.AddRange(new DevExpress.XtraGrid.Columns.GridColumnSortInfo[] {
            new DevExpress.XtraGrid.Columns.GridColumnSortInfo(this.groupRow, DevExpress.Data.ColumnSortOrder.Ascending)});
            this.gridView.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(this.gridView_CustomDrawCell);
            this.gridView.CustomDrawGroupRow += new DevExpress.XtraGrid.Views.Base.RowObjectCustomDrawEventHandler(this.gridView_CustomDrawGroupRow);
            // 
            // gridBand1
            // 
            resources.ApplyResources(this.gridBand1, "gridBand1");
            this.gridBand1.Columns.Add(this.colModuleNumber);
            this.gridBand1.OptionsBand.AllowMove = false;
            this.gridBand1.VisibleIndex = 0;
            // 
            // colModuleNumber
            // 
            this.colModuleNumber.AppearanceCell.Options.UseTextOptions = true;
            this.colModuleNumber.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            resources.ApplyResources(this.colModuleNumber, "colModuleNumber");
            this.colModuleNumber.FieldName = "ModuleNumber";
            this.colModuleNumber.Name = "colModuleNumber";
            // 
            // gridBand2
            // 
            resources.ApplyResources(this.gridBand2, "gridBand2");
            this.gridBand2.Children.AddRange(new DevExpress.XtraGrid.Views.BandedGrid.GridBand[] {
            this.gridBand11,
            this.gridBand6});
            this.gridBand2.OptionsBand.AllowMove = false;
            this.gridBand2.VisibleIndex = 1;
            // 
            // gridBand11
            // 
            resources.ApplyResources(this.gridBand11, "gridBand11");
            this.gridBand11.Columns.Add(this.colPercentualLoad);
            this.gridBand11.OptionsBand.AllowMove = false;
            this.gridBand11.VisibleIndex = 0;
            // 
            // colPercentualLoad
            // 
            resources.ApplyResources(this.colPercentualLoad, "colPercentualLoad");
            this.colPercentualLoad.FieldName = "PercentualLoadSpentString";
            this.colPercentualLoad.Name = "colPercentualLoad";
            // 
            // gridBand6
            // 
            resources.ApplyResources(this.gridBand6, "gridBand6");
            this.gridBand6.Columns.Add(this.colMaxPercentualLoad);
            this.gridBand6.OptionsBand.AllowMove = false;
            this.gridBand6.VisibleIndex = 1;
            // 
            // colMaxPercentualLoad
            // 
            resources.ApplyResources(this.colMaxPercentualLoad, "colMaxPercentualLoad");
            this.colMaxPercentualLoad.FieldName = "PercentualLoadSpentMaxString";
            this.colMaxPercentualLoad.Name = "colMaxPercentualLoad";
            // 
            // gridBand3
            // 
            resources.ApplyResources(this.gridBand3, "gridBand3");
            this.gridBand3.Children.AddRange(new DevExpress.XtraGrid.Views.BandedGrid.GridBand[] {
            this.gridBand12,
            this.gridBand8});
            this.gridBand3.OptionsBand.AllowMove = false;
            this.gridBand3.VisibleIndex = 2;
            // 
            // gridBand12
            // 
            resources.ApplyResources(this.gridBand12, "gridBand12");
            this.gridBand12.Columns.Add(this.colJobsQueued);
            this.gridBand12.OptionsBand.AllowMove = false;
            this.gridBand12.VisibleIndex = 0;
            // 
            // colJobsQueued
            // 
            resources.ApplyResources(this.colJobsQueued, "colJobsQueued");
            this.colJobsQueued.FieldName = "NbJobsQueued";
            this.colJobsQueued.Name = "colJobsQueued";
            // 
            // gridBand8
            // 
            resources.ApplyResources(this.gridBand8, "gridBand8");
            this.gridBand8.Columns.Add(this.colMaxJobsQueued);
            this.gridBand8.OptionsBand.AllowMove = false;
            this.gridBand8.VisibleIndex = 1;
            // 
            // colMaxJobsQueued
            // 
            resources.ApplyResources(this.colMaxJobsQueued, "colMaxJobsQueued");
            this.colMaxJobsQueued.FieldName = "NbJobsQueuedMax";
            this.colMaxJobsQueued.Name = "colMaxJobsQueued";
            // 
            // gridBand4
            // 
            resources.ApplyResources(this.gridBand4, "gridBand4");
            this.gridBand4.Columns.Add(this.colJobsDone);
            this.gridBand4.OptionsBand.AllowMove = false;
            this.gridBand4.VisibleIndex = 3;
            // 
            // colJobsDone
            // 
            resources.ApplyResources(this.colJobsDone, "colJobsDone");
            this.colJobsDone.FieldName = "NbJobsDone";
            this.colJobsDone.Name = "colJobsDone";
            // 
            // gridBand9
            // 
            resources.ApplyResources(this.gridBand9, "gridBand9");
            this.gridBand9.Columns.Add(this.colJobsSkipped);
            this.gridBand9.OptionsBand.AllowMove = false;
            this.gridBand9.VisibleIndex = 4;
            // 
            // colJobsSkipped
            // 
            resources.ApplyResources(this.colJobsSkipped, "colJobsSkipped");
            this.colJobsSkipped.FieldName = "NumberOfJobsSkipped";
            this.colJobsSkipped.Name = "colJobsSkipped";
            // 
            // gridBand10
            // 
            resources.ApplyResources(this.gridBand10, "gridBand10");
            this.gridBand10.Columns.Add(this.colBinsPerSecond);
            this.gridBand10.OptionsBand.AllowMove = false;
            this.gridBand10.VisibleIndex = 5;
            // 
            // colBinsPerSecond
            // 
            resources.ApplyResources(this.colBinsPerSecond, "colBinsPerSecond");
            this.colBinsPerSecond.FieldName = "NbBinsPerSecond";
            this.colBinsPerSecond.Name = "colBinsPerSecond";
            // 
            // groupRow
            // 
            resources.ApplyResources(this.groupRow, "groupRow");
            this.groupRow.FieldName = "ThreadDiagnoseObject";
            this.groupRow.Name = "groupRow";
            // 
            // gridBand5
            // 
            resources.ApplyResources(this.gridBand5, "gridBand5");
            this.gridBand5.VisibleIndex = -1;
            // 
            // gridBand7
            // 
            resources.ApplyResources(this.gridBand7, "gridBand7");
            this.gridBand7.VisibleIndex = -1;
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer1);
            this.Name = "InspectraThreadDiagnoseControl";
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel1.PerformLayout();
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.grid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView)).EndInit();
            this.ResumeLayout(false);
        }
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Bound to viewModels in the constructor and refreshed by UpdateGrid.
        /// </summary>
        protected DevExpress.XtraGrid.GridControl grid;
        private DevExpress.XtraGrid.Views.BandedGrid.BandedGridView gridView;
        private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colModuleNumber;
        /// <summary>
        /// Its caption is rewritten on every grid update with the diagnose interval, and its header
        /// is invalidated afterwards.
        /// </summary>
        private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colJobsDone;
        private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colBinsPerSecond;
        private System.Windows.Forms.Button btReset;
        private DevExpress.XtraGrid.Views.BandedGrid.GridBand gridBand2;
        private DevExpress.XtraGrid.Views.BandedGrid.GridBand gridBand3;
        /// <summary>
        /// Bound to ThreadDiagnoseObject; gridView's GroupCount of 1 and its ascending sort on this
        /// column make it the grouping column.
        /// </summary>
        private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn groupRow;
        private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colJobsSkipped;
        private System.Windows.Forms.Label labelNumberOfModules;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.TextBox tbProfileLoad;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox tbVirtualLoad;
        private System.Windows.Forms.Label label2;
        private DevExpress.XtraGrid.Views.BandedGrid.GridBand gridBand1;
        private DevExpress.XtraGrid.Views.BandedGrid.GridBand gridBand11;
        private DevExpress.XtraGrid.Views.BandedGrid.GridBand gridBand6;
        private DevExpress.XtraGrid.Views.BandedGrid.GridBand gridBand12;
        private DevExpress.XtraGrid.Views.BandedGrid.GridBand gridBand8;
        private DevExpress.XtraGrid.Views.BandedGrid.GridBand gridBand4;
        private DevExpress.XtraGrid.Views.BandedGrid.GridBand gridBand9;
        private DevExpress.XtraGrid.Views.BandedGrid.GridBand gridBand10;
        private DevExpress.XtraGrid.Views.BandedGrid.GridBand gridBand5;
        private DevExpress.XtraGrid.Views.BandedGrid.GridBand gridBand7;
        private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colPercentualLoad;
        private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colMaxPercentualLoad;
        private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colJobsQueued;
        private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colMaxJobsQueued;
        private System.Windows.Forms.CheckBox cbSynchrFFTCalculation;

        #endregion
    }
}
