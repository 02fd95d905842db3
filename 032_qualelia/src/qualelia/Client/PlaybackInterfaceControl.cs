/*
 * A WinForms panel that edits one playback configuration item: the data file path, the login and
 * the two passwords, the playback speed, and the begin and end points. Reading a file runs
 * OnDoWork on a BackgroundWorker. OnWorkerCompleted then takes the header config and time range,
 * may rebuild the I/O configuration with one playback channel per file module in ProcessConfigs,
 * and fills the signal tree and graph. The graph's start and stop markers are kept in step with
 * the begin/end radio buttons and spinners through UpdateMarkers and OnMarkerMoved; the _changing
 * flag stops these from re-triggering each other. Diagnostics callbacks move a red
 * current-position marker while the loaded file is the one being played. ConfigChanged must have
 * set _config before any saving, reading or active toggling, since all of these use it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using System.Text;
using System.ComponentModel;
using Crownwood.DotNetMagic.Controls;
using qualelia.Client;
using qualelia.Client.Data;
using qualelia.IoConfiguration;
using qualelia.Data;
using qualelia.Data.ValueBuffers;
using qualelia.DatFile;
using qualelia.Logging;
using qualelia.UI;
using qualelia.UI.ExportTask;
using qualelia.Utility;
using qualelia.Utility.Win32;
using qualelia.ViewCom;
using qualelia.View.GraphMan;
using qualelia.View.Utility;
using qualelia.View.Utility.TaskDialog;
using DevExpress.XtraPrinting;

namespace qualelia.Client
{
	public partial class PlaybackInterfaceControl : System.Windows.Forms.UserControl, iLORDERELConfigControl, IViewInterface, IIOManagerDiagnoseSink
	{
        /// <summary>
        /// Provider id shared by the GraphManager and every StaticSignal, so the graph treats the
        /// in-memory signals as belonging to this view.
        /// </summary>
        private const int PlaybackProviderId = -3;

        /// <summary>
        /// Wrapper created in the constructor in place of the data-file password box; its Password
        /// property is read and written instead of the text box.
        /// </summary>
        private PasswordEdit _passwordWatcherDat;
        /// <summary>
        /// Same kind of wrapper for the file-server password box.
        /// </summary>
        private PasswordEdit _passwordWatcherSrv;
		private System.Windows.Forms.GroupBox groupProp;
		private System.Windows.Forms.TextBox tbPassDummy;
		private System.Windows.Forms.TextBox tbUserName;
		private System.Windows.Forms.TextBox tbDatFile;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Button btRead;
		private System.Windows.Forms.Button btBrowse;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.RadioButton rbEndFile;
		private System.Windows.Forms.RadioButton rbEndAt;
		/// <summary>
		/// The configuration item being edited; replaced only by ConfigChanged when a different
		/// item arrives.
		/// </summary>
		private csLORDERELDiagConfigItem _config;
        /// <summary>
        /// Non-null only while a file read is running; ReadTtdFile refuses to start a second read
        /// until OnWorkerCompleted clears it.
        /// </summary>
        private BackgroundWorker _worker;
        /// <summary>
        /// Set by Dispose so a worker that finishes after the control is gone does not touch its
        /// controls.
        /// </summary>
        private bool _disposed = false;
        /// <summary>
        /// Reader provider created on the first read and reused for later reads and for loading
        /// signal values in ShowSelectedSignal.
        /// </summary>
        private IPdaDatFileReader _file;
        /// <summary>
        /// Header configuration returned by the last successful read; null before any read, during
        /// a read and after a failed one.
        /// </summary>
        private CIoConfig _finalConfig;
        /// <summary>
        /// Path of the file whose header is loaded; empty unless the last read succeeded, and
        /// compared with the diagnostics filename to show the current marker.
        /// </summary>
        private string _filename;
		private System.Windows.Forms.CheckBox ckActive;
		private System.Windows.Forms.NumericUpDown spSpeed;
		private System.Windows.Forms.Label label12;
		private cytaRio.Shared.Gui.Controls.Tree.CSignalTreeEx _treeControl;
		private qualelia.View.GraphMan.GraphManager _graphMan;
		private qualelia.View.GraphMan.StaticChannelRef _graphChannel;
		/// <summary>
		/// Signal shown in the graph when no file or no signal is selected.
		/// </summary>
		private StaticSignal _noFileSignal;
		/// <summary>
		/// Cache of loaded signals keyed by tree node key, so selecting a node again does not
		/// re-read the file; cleared on every reload.
		/// </summary>
		private System.Collections.Generic.Dictionary<string, StaticSignal> _buttonSignals;
		/// <summary>
		/// Begin, end and length of the loaded file, in ticks; marker positions and spinner seconds
		/// are offsets from its Begin.
		/// </summary>
		private TimeRange _timeRange;
		private qualelia.View.GraphMan.Marker _startMarker;
		private qualelia.View.GraphMan.Marker _stopMarker;
		private qualelia.View.GraphMan.Marker _currentMarker;
		/// <summary>
		/// Re-entrancy guard: while true, the spinner, radio button and marker handlers return at
		/// once, so changes made by code do not echo back as user edits.
		/// </summary>
		private bool _changing;
		/// <summary>
		/// Id returned by SetRequests; HandleDiagnostics ignores replies carrying any other id.
		/// </summary>
		protected int _requestId = -1;
		/// <summary>
		/// Form accept button saved when the path box gains focus and restored when it loses it.
		/// </summary>
		private IButtonControl _dialogAcceptButton;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox tbFilePassDummy;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.Panel panel2;
		private qualelia.View.Utility.ImmediateNumericUpDown spEnd;
		private System.Windows.Forms.Panel panel1;
		private qualelia.View.Utility.ImmediateNumericUpDown spBegin;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.RadioButton rbBeginFile;
		private System.Windows.Forms.RadioButton rbBeginAt;
		private System.Windows.Forms.SplitContainer splitContainer;
		private System.Windows.Forms.Panel pnlBottom;
        private IContainer components;

		/// <summary>
		/// What ProcessConfigs does with a freshly read header: UseConfigFile leaves the job
		/// configuration as it is, ReplacePlayback swaps only playback channels, and CreatePlayback
		/// removes every eligible non-input channel before adding new ones.
		/// </summary>
		private enum TaskDialogResult
		{
			UseConfigFile,
			ReplacePlayback,
			CreatePlayback
		}

		/// <summary>
		/// Builds the designer controls first, because the password wrappers replace designer text
		/// boxes and the tree and graph are placed into the split container's panels.
		/// </summary>
		public PlaybackInterfaceControl()
		{
			this.InitializeComponent();

            _passwordWatcherDat = PasswordEdit.ReplaceControl(tbPassDummy);
            _passwordWatcherSrv = PasswordEdit.ReplaceControl(tbFilePassDummy);

            // Tree goes into the left split panel and the graph into the right one.
            CreateTree();

			CreateGraph();
		}
        
        /// <summary>
        /// Marks the control disposed before anything else so a pending OnWorkerCompleted returns
        /// early; the reader reference is dropped as well.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            _disposed = true;
            _file = null;
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

		/// <summary>
		/// In client-server mode the path box gets shell file-system autocompletion, matching the
		/// local file dialog used by OnBrowseClick in that mode.
		/// </summary>
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad (e);
			if( LorderelJobProcessingUi.Instance.IsClientServer() )
				WindowsAPI.SHAutoComplete( tbDatFile.Handle, SHAutoCompleteFlags.SHACF_FILESYSTEM );
		}

		/// <summary>
		/// Writes the controls back into _config. Times are stored as ticks (seconds × 10^7). An
		/// "at" choice is stored as a positive value, a "from file" choice as the negated spinner
		/// value, so the spinner is kept while the sign gives the mode. Example: spinner 2.5 s with
		/// "from file" gives -25,000,000.
		/// </summary>
		public void SaveGUIConfig()
		{
            _config.Active = ckActive.Checked;
            _config.FileName = tbDatFile.Text;
            _config.UserName = tbUserName.Text;
            _config.Password = _passwordWatcherDat.Password;
            _config.FileServerPassword = _passwordWatcherSrv.Password;
            _config.Speed = Convert.ToDouble(spSpeed.Value);
            long timeBegin = (long)(Convert.ToDouble(spBegin.Value) * 1e7);
            _config.BeginTime = rbBeginAt.Checked ? timeBegin : -timeBegin;
            long timeEnd = (long)(Convert.ToDouble(spEnd.Value) * 1e7);
            _config.EndTime = rbEndAt.Checked ? timeEnd : -timeEnd;
            // When both points are set explicitly but begin lies after end, the two are swapped.
            // Example: begin 30 s, end 10 s gives BeginTime 300,000,000 and EndTime 100,000,000,
            // which are swapped; the spinners then show 10 and 30 and the markers are moved.
            if( _config.BeginTime > _config.EndTime && _config.BeginTime >= 0 && _config.EndTime > 0 )
            {
                long temp = _config.BeginTime;
                _config.BeginTime = _config.EndTime;
                _config.EndTime = temp;
                _changing = true;
                // _changing is held so that setting the spinners does not fire OnBeginValueChanged
                // or OnEndValueChanged; 10.0E6 equals the 1e7 used above.
                spBegin.Value = Convert.ToDecimal(Math.Abs((double)(_config.BeginTime/(10.0E6))));
                spEnd.Value = Convert.ToDecimal(Math.Abs((double)(_config.EndTime/(10.0E6))));
                _changing = false;
                UpdateMarkers();
            }
		}

		/// <summary>
		/// Loads a configuration item into the controls. Passing the item already shown does
		/// nothing, so repeated notifications do not reset edits made in the controls.
		/// </summary>
		public void ConfigChanged(object sender, object e)
		{
			
			csLORDERELDiagConfigItem config = sender as csLORDERELDiagConfigItem;
            if (config == _config)
                return;

			_config = config;
            // Handlers are detached while the values are set: OnActiveChanged would push the
            // config into the job, and OnFilenameChanged would force Active on whenever the path
            // is not empty.
            ckActive.CheckedChanged -= new EventHandler(OnActiveChanged); 
            ckActive.Checked = _config.Active;
            ckActive.CheckedChanged += new EventHandler(OnActiveChanged);
            tbDatFile.TextChanged -= new EventHandler(OnFilenameChanged);
            tbDatFile.Text = _config.FileName;
            tbDatFile.TextChanged += new EventHandler(OnFilenameChanged);
            btRead.Enabled = _config.FileName.Length > 0;
            tbUserName.Text = _config.UserName;
            _passwordWatcherDat.Password = _config.Password;
            _passwordWatcherSrv.Password = _config.FileServerPassword;
            spSpeed.Value = Convert.ToDecimal(_config.Speed);
            _changing = true;
            // A zero or negative stored time selects "from file"; the spinner shows its magnitude
            // in seconds, clamped into the spinner range. Example: BeginTime -25,000,000 selects
            // "from file" with 2.5 s.
            rbBeginFile.Checked = _config.BeginTime <= 0;
            rbBeginAt.Checked = _config.BeginTime > 0;
            spBegin.Value =
                Math.Max(spBegin.Minimum,
                         Math.Min(spBegin.Maximum, Convert.ToDecimal(Math.Abs((double) (_config.BeginTime/(10.0E6))))));
            rbEndFile.Checked = _config.EndTime <= 0;
            rbEndAt.Checked = _config.EndTime > 0;
            spEnd.Value =
                Math.Max(spEnd.Minimum,
                         Math.Min(spEnd.Maximum, Convert.ToDecimal(Math.Abs((double) (_config.EndTime/(10.0E6))))));
            _changing = false;
            UpdateMarkers();
			
		}

        /// <summary>
        /// Called with a diagnostics provider. If no file is loaded yet and the provider reports
        /// that it plays the same file as the path box (case-insensitive), the header is read with
        /// UseConfigFile, so the job configuration stays as it is. It then registers a single
        /// dat-file request, passing 250, and keeps the id for HandleDiagnostics. Any exception
        /// ends the call and leaves _requestId unchanged.
        /// </summary>
        public void DiagnoseCallback(IDiagnoseProvider diagnoseProvider)
        {
            if (_config == null || diagnoseProvider == null)
                return;

            try
            {
                DiagnoseRequest[] requests = new DiagnoseRequest[1];
                requests[0] = new DiagnoseRequest();
                requests[0].RequestType = DiagnoseRequestType.DIAG_REQUEST_DATFILE;
                if( String.IsNullOrEmpty( _filename ) )
                {
                    IDiagnoseProvider3 provider3 = diagnoseProvider as IDiagnoseProvider3;
                    if( provider3 != null )
                    {
                        PlaybackDiag playbackDiag = provider3.DoCommandEx( DiagCommandType.DIAG_CMD_DATFILE_INFO, requests[0] ) as PlaybackDiag;
                        if( playbackDiag != null && !String.IsNullOrEmpty( playbackDiag.Filename ) )
                        {
                            if( String.Compare( playbackDiag.Filename, tbDatFile.Text, true ) == 0 )
                                ReadTtdFile( TaskDialogResult.UseConfigFile );
                        }
                    }
                }
                _requestId = diagnoseProvider.SetRequests(requests, 250);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Handles replies to the request registered in DiagnoseCallback. When the reported file
        /// matches the loaded one, the current marker is placed at file begin plus the reported
        /// relative position; otherwise it is hidden. Example: Begin B and RelativePos 30,000,000
        /// place it 3 s into the file.
        /// </summary>
        public void HandleDiagnostics(string source, int requestId, object[] objects)
        {
            if (requestId != _requestId)
                return;

            if (objects == null || objects.Length < 1)
                return;

            PlaybackDiag playbackDiag = objects[0] as PlaybackDiag;
            if (playbackDiag == null)
                return;

            if (_currentMarker == null)
                return;

            if (!String.IsNullOrEmpty(_filename) && String.Compare(playbackDiag.Filename, _filename, true) == 0)
            {
                _currentMarker.SetPosition(_timeRange.Begin + playbackDiag.RelativePos, 0);
                _currentMarker.Visible = true;
            }
            else
            {
                _currentMarker.Visible = false;
            }
        }

        /// <summary>
        /// Lets the user pick a .dat file. In client-server mode a local open dialog is used and
        /// the result is converted to a UNC path; otherwise the server's browse dialog is used. On
        /// cancel or exception the previous text stays. Writing the text at the end fires
        /// OnFilenameChanged.
        /// </summary>
        private void OnBrowseClick(object sender, System.EventArgs e)
		{
			string filename = tbDatFile.Text;
			try
			{
				LorderelJobProcessingUi ui = LorderelJobProcessingUi.Instance;
				if( ui.IsClientServer() )
				{
					OpenFileDialog openDlg = new OpenFileDialog();
					openDlg.CheckFileExists = true;
					openDlg.AddExtension = true;
					if( File.Exists( filename ) )
						openDlg.FileName = filename;
					else if( Directory.Exists( filename ) )
						openDlg.InitialDirectory = filename;
					openDlg.Filter = "*.dat|*.dat";
					openDlg.DefaultExt = "dat";
					if( openDlg.ShowDialog( ui ) == DialogResult.OK )
					{
						filename = Shares.PathToUnc( openDlg.FileName, false );
					}
					openDlg.Dispose();
				}
				else
				{
					// Without a manager that supports server browsing, the method returns before
					// the text box is written.
					IPdaServerManager2 manager = ui.Manager as IPdaServerManager2;
					if( manager == null )
						return;
					FileServerBrowseDlg frm = new FileServerBrowseDlg( manager );
					frm.FileFilter = false;
					frm.FileDlg = true;
					frm.Filename = filename;
					if( frm.ShowDialog( ui ) == DialogResult.OK )
					{
						filename = frm.Filename;
					}
					frm.Dispose();
				}
			}
			catch (System.Exception)
			{}
			tbDatFile.Text = filename;
		}

		/// <summary>
		/// Any non-empty path enables Read and turns the item active; an empty path disables Read
		/// and turns it inactive. Either change to the checkbox runs OnActiveChanged.
		/// </summary>
		private void OnFilenameChanged(object sender, System.EventArgs e)
		{
            btRead.Enabled = tbDatFile.Text.Length > 0;
            ckActive.Checked = tbDatFile.Text.Length > 0;
		}

        /// <summary>
        /// Chooses what to do with the job configuration, saves the controls into _config, and then
        /// starts the background read.
        /// </summary>
        private void OnReadClick(object sender, System.EventArgs e)
		{
			if( tbDatFile.Text.Length == 0 )
				return;
			bool itemsExist = _config.HasPlaybackChannels(true);
			// Default when no question is asked: with no playback channels and no other channels
			// in the manager, the playback channels are added without a dialog.
			TaskDialogResult todo = itemsExist ? TaskDialogResult.UseConfigFile : TaskDialogResult.ReplacePlayback;
			if( itemsExist || LorderelJobProcessingUi.Instance.Manager.Channels.Count > 0 )
			{
				// show dialog
				string text;
				// The options are joined by "|" for the command box. With existing playback
				// channels the choices are keep / replace playback / remove all; without them they
				// are create playback / remove all.
				if( itemsExist )
				{
					text = LorderelResources.GetString("PlaybackTaskDoNotChange") +
						"|" +
						LorderelResources.GetString("PlaybackTaskReplacePlayback") +
						"|" +
						LorderelResources.GetString("PlaybackTaskRemoveAll");					
				}
				else
				{
					text = LorderelResources.GetString("PlaybackTaskCreatePlayback") + 
						"|" +
						LorderelResources.GetString("PlaybackTaskRemoveAll");
				}
				// Resource strings hold literal backslash-n sequences, which are turned into real
				// line breaks here.
				text = text.Replace( "\\n", "\n" );
				int result = cTaskDialog.ShowCommandBox( 
					LorderelJobProcessingUi.Instance, 
					LorderelResources.GetString("PlaybackTaskTitle"),
					LorderelResources.GetString("PlaybackTaskMain"), 
					"", "", "", "", text, 
					true, 
					eSysIcons.Question,
					eSysIcons.Question
					);                   
				// A negative result means the dialog was cancelled, so nothing is saved or read.
				if( result < 0 )
					return;
				// Example mapping: with playback channels, choice 1 gives ReplacePlayback and
				// choice 2 gives CreatePlayback; without them, choice 0 gives ReplacePlayback and
				// choice 1 gives CreatePlayback.
				switch( result )
				{
					default:
					case 0: // Use config file or replace playback
						todo = itemsExist ? TaskDialogResult.UseConfigFile : TaskDialogResult.ReplacePlayback;
						break;
					case 1: // Replace playback or remove all
						todo = itemsExist ? TaskDialogResult.ReplacePlayback : TaskDialogResult.CreatePlayback;
						break;
					case 2: // Remove all
						todo = TaskDialogResult.CreatePlayback;
						break;
				}
			}
			SaveGUIConfig();
			ReadTtdFile(todo);
            // The wait cursor is reset to the default in OnWorkerCompleted.
            Cursor = Cursors.WaitCursor;
		}

        /// <summary>
        /// Starts the header read on a BackgroundWorker and returns at once if one is already
        /// running. Read and the path box stay disabled until completion. The control values are
        /// copied into DoworkArgs here on the UI thread, because the worker runs on another thread.
        /// </summary>
        private void ReadTtdFile(TaskDialogResult actionToDo)
        {
            if (_worker != null)
                return;
            btRead.Enabled = false;
            tbDatFile.Enabled = false;
            // Cleared at the start so HandleDiagnostics hides the current marker and UpdateGraph
            // treats the file as unloaded until the read succeeds.
            _finalConfig = null;
            _filename = "";
		    
            _worker = new BackgroundWorker();
            _worker.DoWork += OnDoWork;
            _worker.RunWorkerCompleted += OnWorkerCompleted; 
            _worker.RunWorkerAsync(new DoworkArgs(tbDatFile.Text, tbUserName.Text, _passwordWatcherDat.Password, _passwordWatcherSrv.Password, actionToDo));
        }

        /// <summary>
        /// Runs on the worker thread. It creates the reader through the manager on first use, opens
        /// the file, and reads its header configuration and time range. An exception thrown here
        /// reaches OnWorkerCompleted as e.Error.
        /// </summary>
        private void OnDoWork(Object sender, DoWorkEventArgs e)
        {
            DoworkArgs args = (DoworkArgs)e.Argument;
            // The arguments are set as the result first, so the completion handler gets the chosen
            // action even when the method returns early for lack of a manager or reader.
            e.Result = args;

            if (_file == null)
            {
                IIoManager2 manager = LorderelJobProcessingUi.Instance.Manager as IIoManager2;
                if( manager == null )
                    return;
                _file = manager.CreateProvider(typeof(IPdaDatFileReader)) as IPdaDatFileReader;
                if( _file == null )
                    return;
            }
		    
		    
            _finalConfig = _file.OpenAndReadHeader(args.Filename, args.Login, args.PasswordDat, args.PasswordSrv);
            _timeRange = _file.GetTimeRange();
		    
            // _filename is set only after both reads succeeded, so a failed open leaves it empty.
            _filename = args.Filename;
        }

		/// <summary>
		/// Runs back on the UI thread after OnDoWork. It clears _worker so another read can start,
		/// re-enables the controls and reports any error. It applies the header to the job
		/// configuration only when one was read, then refreshes the tree and graph; a null config
		/// reaches them too.
		/// </summary>
		private void OnWorkerCompleted(Object sender, RunWorkerCompletedEventArgs e)
		{
            _worker.DoWork -= OnDoWork;
            _worker.RunWorkerCompleted -= OnWorkerCompleted;
            _worker = null;
            // After Dispose the controls must not be touched, so everything after this point is
            // skipped.
            if (_disposed)
                return;
            btRead.Enabled = true;
            tbDatFile.Enabled = true;
            Cursor = Cursors.Default;
		    
            // On a failed read the header and filename are reset, so the tree and graph show no
            // file.
            if (e.Error != null)
            {
                MessageBox.Show(LorderelJobProcessingUi.Instance, e.Error.Message, _config.Name, MessageBoxButtons.OK, MessageBoxIcon.Error);
                _finalConfig = null;
                _filename = "";
            }
		    
            if( _finalConfig != null )
            {
                DoworkArgs args = e.Result as DoworkArgs;
                ProcessConfigs( _finalConfig, args.TaskDialogResult );
			}
            _treeControl.Config = _finalConfig;
            UpdateGraph();
		}

        /// <summary>
        /// Rewrites the job's full I/O configuration from a header. It first snapshots the current
        /// config as XML and removes old channels. For each file module it then adds a playback
        /// channel with signal counts, timebase and descriptors copied from the file. Finally it
        /// saves with the snapshot and pushes the result into the job. UseConfigFile leaves
        /// everything as it is.
        /// </summary>
        private void ProcessConfigs( CIoConfig newConfig, TaskDialogResult actionToDo )
        {
            if( actionToDo == TaskDialogResult.UseConfigFile )
                return;
            // The XML snapshot is taken before any channel is removed or added and is passed to
            // SaveCurrentConfiguration at the end.
            LorderelConfig saveIoc = _config.FullConfig;
            System.Xml.XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.AppendChild(saveIoc.WriteTo(xmlDoc));
			// remove playback modules...
			for (int i=saveIoc.Channels.Count-1; i>=0; i--)
			{
				// The loop walks backwards so a removal does not shift channels not yet visited;
				// this guard skips indices left past the end when one removal takes out more than
				// one channel.
				if (i>=saveIoc.Channels.Count)
					continue;
				CChannel ch = saveIoc.Channels[i];
                // ReplacePlayback considers only playback channels, while CreatePlayback considers
                // all of them. Inputs are always kept, and a channel is removed when it has no
                // module link or has any signal link.
                if (actionToDo == TaskDialogResult.ReplacePlayback && !(ch is CPlaybackChannel))
                    continue;
                if (ch.IsInput)
                    continue;
                if (ch.GetLinkCount(LinkType.LinkModLink) <= 0 || ch.GetLinkCount(LinkType.LinkSignal) != 0)
                    saveIoc.RemoveChannel(ch);
			}

            // modules
            foreach (CModule module in newConfig.Modules)
            {
                // Channel type: structured modules get the structured type, and any camera analog
                // signal overrides that with the camera type.
                ModuleType type = ModuleType.ModuleTypePlayback;
                bool camMod = module is CStructuredModule;
                if (camMod)
                    type = ModuleType.ModuleTypePlaybackStructured;
                if (module.Analog.Any(s => s.IsCamera))
                    type = ModuleType.ModuleTypePlaybackCamera;

                CPlaybackChannel playbackCh = saveIoc.CreateChannel(type) as CPlaybackChannel;
                playbackCh.FileModuleNr = module.ModuleNr;
                // The file's module number is reused only if no module in the config has it
                // already; FileModuleNr always keeps the number used in the file.
                if (saveIoc.GetModule(module.ModuleNr) == null)
                    playbackCh.ModuleNr = module.ModuleNr;
                saveIoc.AddChannel(playbackCh);

				// adjust channel numbering
				CLink c = playbackCh.Links[0];
				_config.ResetFromFileName(c);
				playbackCh.Name = module.Name;
				playbackCh.Enabled = true;

				// adjust for starting at nonzero signal nrs
				uint minAi = 0;
				// minAi is the last analog signal, in array order, whose number is below
				// PlaybackSignalNrMask; AdjustSignalNr uses it to fold higher numbers back down.
				for (int i=module.Analog.Length-1; i>=0; i--)
					if (module.Analog[i].Id.SignalNr < CPlaybackChannel.PlaybackSignalNrMask)
					{
						minAi = module.Analog[i].Id.SignalNr;
                        break;
                    }
                // The analog slot count is the largest adjusted signal number plus one. Example:
                // adjusted numbers 0, 1 and 4 give five slots.
                uint maxAi = 0;
				for (int i=module.Analog.Length-1; i>=0; i--)
                    maxAi = Math.Max(AdjustSignalNr(module.Analog[i].Id.SignalNr, minAi), maxAi);

            	if (module.Analog.Length > 0)
                    playbackCh.NrAnalogSignals = (int)maxAi + 1;
                else playbackCh.NrAnalogSignals = 0;
             	
                // The digital count comes from the last digital signal's number plus one. For
                // structured modules it sets the connector count instead of the digital signal
                // count.
                if (module.Digital.Length > 0)
                {
                    if (camMod)
                        (playbackCh as CPlaybackCameraChannel).NrConnectors = (int)module.Digital[module.Digital.Length - 1].Id.SignalNr + 1;
                    else
                        playbackCh.NrDigitalSignals = (int)module.Digital[module.Digital.Length - 1].Id.SignalNr + 1;
                }
                else playbackCh.NrDigitalSignals = 0;
				
				// The channel timebase is the smallest timebase of any analog or digital signal,
				// falling back to the config's minimum timebase when the module has no signals.
				int minTimebase = Int32.MaxValue;
                for( int i = 0; i < module.Analog.Length; ++i )
				    minTimebase = Math.Min( minTimebase, module.Analog[i].Timebase );
                for( int i = 0; i < module.Digital.Length; ++i )
				    minTimebase = Math.Min( minTimebase, module.Digital[i].Timebase );
				if( minTimebase == Int32.MaxValue )
					minTimebase = saveIoc.MinTimebase;
				playbackCh.FileMinTimebase = minTimebase;
				playbackCh.Timebase = minTimebase;

                uint analInd = 0;
                // Each file signal is copied into the slot given by its adjusted number, and the
                // slots between signals are blanked with the "dummy" control key. Example: signals
                // 0 and 3 in a five-slot array fill 0 and 3 and blank 1, 2 and 4. Copying stops
                // once a number reaches past the descriptor array.
                CSignalDescr[] analog = playbackCh.Links[0].Data as CSignalDescr[];
                for (int i = 0; i < module.Analog.Length; ++i)
                {
                    CFileSignal currSig = module.Analog[i] as CFileSignal;
                    // A renumbered signal's id is changed in the file module too, so it matches
                    // the slot it is copied into.
                    uint sigNr = AdjustSignalNr(currSig.Id.SignalNr, minAi);
                    if (sigNr != currSig.Id.SignalNr)
                        currSig.ChangeSignalId(new SignalId(module.ModuleNr, (int)sigNr, false));
                    for (; analInd < sigNr; ++analInd)
                    {
                        if (analInd >= analog.Length)
                            break;
                        CSignalDescr sig = analog[analInd];
                        sig.Name = "";
                        sig.Unit = "";
                        sig.Comment1 = "";
                        sig.Comment2 = "";
                        sig.ctrlKey = "dummy";
                    }
                    if (analInd >= analog.Length)
                        break;
                    CSignalDescr sig2 = analog[analInd++];
                    sig2.Name = currSig.Name;
                    sig2.Unit = currSig.Unit;
                    sig2.Comment1 = currSig.Comment1;
                    sig2.Comment2 = currSig.Comment2;
                    sig2.ctrlKey = currSig.FileSignalId;
                    sig2.DataType = currSig.DataType;
                    sig2.Active = true;
                    CCameraFileSignal camFileSig = currSig as CCameraFileSignal;
                    if (camFileSig != null)
                    {
                        (sig2 as CPlaybackCameraAnalogSignalDescr).VideoServer = camFileSig.VideoServer;
                        (sig2 as CPlaybackCameraAnalogSignalDescr).CameraNumber = camFileSig.Camera;
                    }
                }
                // Slots after the last file signal are blanked as well, so descriptors from an
                // earlier configuration do not stay in the channel.
                for (; analInd < analog.Length; ++analInd)
				{
					CSignalDescr sig = analog[analInd];
                    sig.Name = "";
					sig.Unit = "";
                    sig.Comment1 = "";
                    sig.Comment2 = "";
                    sig.ctrlKey = "dummy";
				}

                analInd = 0;
                // Digital descriptors are filled the same way, reusing analInd as the slot index.
                CDigSignalDescr[] digital = playbackCh.Links[0].Data2 as CDigSignalDescr[];
                for( int i = 0; i < module.Digital.Length; ++i )
				{
                    CFileSignal currSig = module.Digital[i] as CFileSignal;
                    // For structured modules a digital slot is SignalNr × 16 + SubSignalNr.
                    // Example: signal 2, sub-signal 5 lands in slot 37.
                    int sigNr = (int)( camMod ? currSig.Id.SignalNr * 16 + currSig.Id.SubSignalNr : currSig.Id.SignalNr);
                    for (; analInd < sigNr; ++analInd)
                    {
                        if (analInd >= digital.Length)
                            break;
                        CDigSignalDescr sig = digital[analInd];
                        sig.Name = "";
                        sig.Comment1 = "";
                        sig.Comment2 = "";
                        sig.ctrlKey = "dummy";
                    }
                    if (analInd >= digital.Length)
                        break;
                    CDigSignalDescr sig2 = digital[analInd++];
                    sig2.Name = currSig.Name;
                    sig2.Comment1 = currSig.Comment1;
                    sig2.Comment2 = currSig.Comment2;
                    sig2.ctrlKey = currSig.FileSignalId;
                    sig2.Active = true;
                }
                for (; analInd < digital.Length; ++analInd)
                {
                    CDigSignalDescr sig = digital[analInd];
                    sig.Name = "";
                    sig.Comment1 = "";
                    sig.Comment2 = "";
                    sig.ctrlKey = "dummy";
                }
				
				// Each connector name is copied onto the connector with the same base signal
				// number, skipping numbers outside the channel's connector array.
				if( camMod )
				{
					// names for digital connectors
					CDig512Connector[] digs = (playbackCh as CPlaybackCameraChannel).GetConnectors();
					foreach( CConnector conn in (module as CStructuredModule).Connectors )
					{
						if ( conn.BaseId.SignalNr < digs.Length)
							digs[conn.BaseId.SignalNr].Name = conn.Name;
					}
				}
            }
            saveIoc.SaveCurrentConfiguration(xmlDoc);
            // ReplacePlayback sets the config into the current job directly; the other actions add
            // it as an undoable change. The playback module view, if present, is then refreshed.
            if( actionToDo == TaskDialogResult.ReplacePlayback )
                LorderelJobProcessingUi.Instance.SetNewConfigInCurrentJob( _config, false );
            else
                LorderelJobProcessingUi.Instance.AddNewConfigUndoable();
            PlaybackModuleControl moduleControl = LorderelJobProcessingUi.Instance.ManagerUi["PlaybackModuleControl"] as PlaybackModuleControl;
            if( moduleControl != null )
                moduleControl.RefreshConfig();
        }
        
        /// <summary>
        /// Folds a signal number down by PlaybackSignalNrMask when it lies more than one mask width
        /// above minInputSigNr. Example with mask M and minimum 3: M + 5 is greater than 3 + M, so
        /// it becomes 5, while M + 2 stays unchanged.
        /// </summary>
        private uint AdjustSignalNr(uint nr, uint minInputSigNr)
        {
            if ((nr) > (minInputSigNr + CPlaybackChannel.PlaybackSignalNrMask))
                nr -= (uint)CPlaybackChannel.PlaybackSignalNrMask;
            return nr;
        }

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PlaybackInterfaceControl));
            this.groupProp = new System.Windows.Forms.GroupBox();
            this.tbFilePassDummy = new System.Windows.Forms.TextBox();
            this.label12 = new System.Windows.Forms.Label();
            this.spSpeed = new System.Windows.Forms.NumericUpDown();
            this.label9 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.btRead = new System.Windows.Forms.Button();
            this.btBrowse = new System.Windows.Forms.Button();
            this.ckActive = new System.Windows.Forms.CheckBox();
            this.tbPassDummy = new System.Windows.Forms.TextBox();
            this.tbUserName = new System.Windows.Forms.TextBox();
            this.tbDatFile = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this.spEnd = new qualelia.View.Utility.ImmediateNumericUpDown();
            this.label6 = new System.Windows.Forms.Label();
            this.rbEndFile = new System.Windows.Forms.RadioButton();
            this.rbEndAt = new System.Windows.Forms.RadioButton();
            this.panel1 = new System.Windows.Forms.Panel();
            this.spBegin = new qualelia.View.Utility.ImmediateNumericUpDown();
            this.label5 = new System.Windows.Forms.Label();
            this.rbBeginFile = new System.Windows.Forms.RadioButton();
            this.rbBeginAt = new System.Windows.Forms.RadioButton();
            this.splitContainer = new System.Windows.Forms.SplitContainer();
            this.pnlBottom = new System.Windows.Forms.Panel();
            this.groupProp.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spSpeed)).BeginInit();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spEnd)).BeginInit();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spBegin)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).BeginInit();
            this.splitContainer.SuspendLayout();
            this.pnlBottom.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupProp
            // 
            resources.ApplyResources(this.groupProp, "groupProp");
            this.groupProp.Controls.Add(this.tbFilePassDummy);
            this.groupProp.Controls.Add(this.label12);
            this.groupProp.Controls.Add(this.spSpeed);
            this.groupProp.Controls.Add(this.label9);
            this.groupProp.Controls.Add(this.label8);
            this.groupProp.Controls.Add(this.label7);
            this.groupProp.Controls.Add(this.label1);
            this.groupProp.Controls.Add(this.btRead);
            this.groupProp.Controls.Add(this.btBrowse);
            this.groupProp.Controls.Add(this.ckActive);
            this.groupProp.Controls.Add(this.tbPassDummy);
            this.groupProp.Controls.Add(this.tbUserName);
            this.groupProp.Controls.Add(this.tbDatFile);
            this.groupProp.Controls.Add(this.label4);
            this.groupProp.Controls.Add(this.label3);
            this.groupProp.Controls.Add(this.label2);
            this.groupProp.Controls.Add(this.panel2);
            this.groupProp.Controls.Add(this.panel1);
            this.groupProp.Name = "groupProp";
            this.groupProp.TabStop = false;
            // 
            // tbFilePassDummy
            // 
            resources.ApplyResources(this.tbFilePassDummy, "tbFilePassDummy");
            this.tbFilePassDummy.Name = "tbFilePassDummy";
            this.tbFilePassDummy.UseSystemPasswordChar = true;
            // 
            // label12
            // 
            resources.ApplyResources(this.label12, "label12");
            this.label12.Name = "label12";
            // 
            // spSpeed
            // 
            resources.ApplyResources(this.spSpeed, "spSpeed");
            this.spSpeed.DecimalPlaces = 2;
            this.spSpeed.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            131072});
            this.spSpeed.Name = "spSpeed";
            this.spSpeed.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // btRead
            // 
            resources.ApplyResources(this.btRead, "btRead");
            this.btRead.Name = "btRead";
            this.btRead.Click += new System.EventHandler(this.OnReadClick);
            // 
            // btBrowse
            // 
            resources.ApplyResources(this.btBrowse, "btBrowse");
            this.btBrowse.Name = "btBrowse";
            this.btBrowse.Click += new System.EventHandler(this.OnBrowseClick);
            // 
            // ckActive
            // 
            resources.ApplyResources(this.ckActive, "ckActive");
            this.ckActive.Name = "ckActive";
            this.ckActive.CheckedChanged += new System.EventHandler(this.OnActiveChanged);
            // 
            // tbPassDummy
            // 
            resources.ApplyResources(this.tbPassDummy, "tbPassDummy");
            this.tbPassDummy.Name = "tbPassDummy";
            this.tbPassDummy.UseSystemPasswordChar = true;
            // 
            // tbUserName
            // 
            resources.ApplyResources(this.tbUserName, "tbUserName");
            this.tbUserName.Name = "tbUserName";
            // 
            // tbDatFile
            // 
            resources.ApplyResources(this.tbDatFile, "tbDatFile");
            this.tbDatFile.Name = "tbDatFile";
            this.tbDatFile.TextChanged += new System.EventHandler(this.OnFilenameChanged);
            this.tbDatFile.Enter += new System.EventHandler(this.OnFilenameEnter);
            this.tbDatFile.Leave += new System.EventHandler(this.OnFilenameLeave);
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // panel2
            // 
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Controls.Add(this.spEnd);
            this.panel2.Controls.Add(this.label6);
            this.panel2.Controls.Add(this.rbEndFile);
            this.panel2.Controls.Add(this.rbEndAt);
            this.panel2.Name = "panel2";
            // 
            // spEnd
            // 
            this.spEnd.DecimalPlaces = 3;
            resources.ApplyResources(this.spEnd, "spEnd");
            this.spEnd.Maximum = new decimal(new int[] {
            1000000,
            0,
            0,
            0});
            this.spEnd.Name = "spEnd";
            this.spEnd.ValueChanged += new System.EventHandler(this.OnEndValueChanged);
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // rbEndFile
            // 
            resources.ApplyResources(this.rbEndFile, "rbEndFile");
            this.rbEndFile.Name = "rbEndFile";
            this.rbEndFile.TabStop = true;
            this.rbEndFile.UseVisualStyleBackColor = true;
            this.rbEndFile.CheckedChanged += new System.EventHandler(this.OnEndAtChecked);
            // 
            // rbEndAt
            // 
            resources.ApplyResources(this.rbEndAt, "rbEndAt");
            this.rbEndAt.Name = "rbEndAt";
            this.rbEndAt.TabStop = true;
            this.rbEndAt.UseVisualStyleBackColor = true;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.spBegin);
            this.panel1.Controls.Add(this.label5);
            this.panel1.Controls.Add(this.rbBeginFile);
            this.panel1.Controls.Add(this.rbBeginAt);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // spBegin
            // 
            this.spBegin.DecimalPlaces = 3;
            resources.ApplyResources(this.spBegin, "spBegin");
            this.spBegin.Maximum = new decimal(new int[] {
            1000000,
            0,
            0,
            0});
            this.spBegin.Name = "spBegin";
            this.spBegin.ValueChanged += new System.EventHandler(this.OnBeginValueChanged);
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // rbBeginFile
            // 
            resources.ApplyResources(this.rbBeginFile, "rbBeginFile");
            this.rbBeginFile.Name = "rbBeginFile";
            this.rbBeginFile.TabStop = true;
            this.rbBeginFile.UseVisualStyleBackColor = true;
            this.rbBeginFile.CheckedChanged += new System.EventHandler(this.OnBeginAtChecked);
            // 
            // rbBeginAt
            // 
            resources.ApplyResources(this.rbBeginAt, "rbBeginAt");
            this.rbBeginAt.Name = "rbBeginAt";
            this.rbBeginAt.TabStop = true;
            this.rbBeginAt.UseVisualStyleBackColor = true;
            // 
            // splitContainer
            // 
            resources.ApplyResources(this.splitContainer, "splitContainer");
            this.splitContainer.Name = "splitContainer";
            // 
            // pnlBottom
            // 
            resources.ApplyResources(this.pnlBottom, "pnlBottom");
            this.pnlBottom.Controls.Add(this.splitContainer);
            this.pnlBottom.Name = "pnlBottom";
            // 
            // PlaybackInterfaceControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pnlBottom);
            this.Controls.Add(this.groupProp);
            this.Name = "PlaybackInterfaceControl";
            this.groupProp.ResumeLayout(false);
            this.groupProp.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spSpeed)).EndInit();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spEnd)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spBegin)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).EndInit();
            this.splitContainer.ResumeLayout(false);
            this.pnlBottom.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion

		/// <summary>
		/// Builds the signal tree in dat-file mode, showing analog, digital and text signals and
		/// without dragging. Each selection change goes through OnTreeClick to ShowSelectedSignal.
		/// </summary>
		private void CreateTree()
		{
			_treeControl = new cytaRio.Shared.Gui.Controls.Tree.CSignalTreeEx();
			_treeControl.Dock = DockStyle.Fill;
			_treeControl.AllowedMode = cytaRio.Shared.Gui.Controls.Tree.SignalTreeMode.DatFile;
			_treeControl.AllowDrag = false;
			_treeControl.ShowComment2 = false;
			_treeControl.EmptyNodeText = LorderelResources.GetString("NoFileLoaded");
			_treeControl.Filter = cytaRio.Shared.Gui.Controls.Tree.SignalTreeFilter.Analog
				| cytaRio.Shared.Gui.Controls.Tree.SignalTreeFilter.Digital
				| cytaRio.Shared.Gui.Controls.Tree.SignalTreeFilter.Text;
			_treeControl.Tree.AfterSelect += new NodeEventHandler(OnTreeClick);
			splitContainer.Panel1.Controls.Add(_treeControl);
			_treeControl.Fill(cytaRio.Shared.Gui.Controls.Tree.SignalTreeMode.DatFile);
		}

		private void OnTreeClick( TreeControl treeControl, NodeEventArgs ne )
		{
			 ShowSelectedSignal();
		}

		/// <summary>
		/// Builds the graph: a time axis, one primary graph with a single channel reference that
		/// always shows whichever signal is selected, and three custom markers (start, stop and a
		/// non-interactive current marker). All markers stay hidden until a file is loaded or
		/// diagnostics report a position.
		/// </summary>
		private void CreateGraph()
		{
			 // create the graph
			 _graphMan = new GraphManager( false, PlaybackProviderId, qualelia.View.GraphManViewPlugin.DefaultHost );
			 _graphMan.Config.CustomLegendString = "";
			 _graphMan.Config.CustomTooltipString = "";
			 _graphMan.Config.ShowToolbar = false;
			 _graphMan.Config.ShowSignalBars = false;
			 _graphMan.Config.ShowGripper = false;
			 _graphMan.Config.LegendFormat = LegendFormat.LegendSignalAll;
			 _graphMan.Config.LayoutType = LayoutType.LayoutVertical;
			 _graphMan.Config.MarkerGridVisibility = MarkerGridVisibility.GridVisNone;
			 _graphMan.AllowGridMarkers = false;
			 _graphMan.LayoutTypeChanged += UpdateOrientation;
			 
			 // The TimeAxis and YAxis attach themselves to the graph manager, so they need not be
			 // stored; the first unzoomed time range is ten minutes until UpdateGraph sets the
			 // file's range.
			 new TimeAxis(_graphMan, new LimitedScaleTime(TimeSpan.FromMinutes(10)));
			 YAxis graph = new YAxis( _graphMan.CreateGraph( GraphType.Primary, 0 ), new ScaleDouble(0, 100));

			 // The channel reference is created once; later signal changes only call SetData on
			 // it.
			 _graphChannel = ChannelRef.CreateChannelRef(StaticChannelRef.CreateCompatibleId("[0:0]"), qualelia.View.GraphManViewPlugin.DefaultHost, _graphMan.ProviderId) as StaticChannelRef;
			 graph.AddChannel(_graphChannel, -1);
			 _graphMan.MainControl.Dock = DockStyle.Fill;
			 splitContainer.Panel2.Controls.Add(_graphMan.MainControl);

             _startMarker = _graphMan.AddCustomMarker("Start");
             _startMarker.PixelBound = false;
			 _startMarker.Visible = false;
             _startMarker.CustomCursor = new Cursor(new MemoryStream(qualelia.Client.IOManagerResources.StartMarkerCursor));
		     _startMarker.PositionChanged += OnMarkerMoved;

             _stopMarker = _graphMan.AddCustomMarker("Stop");
             _stopMarker.PixelBound = false;
			 // These start positions last only until UpdateMarkers or HandleDiagnostics set real
			 // ones.
			 _stopMarker.SetPosition(100000000, 0);
			 _stopMarker.Visible = false;
             _stopMarker.CustomCursor = new Cursor(new MemoryStream(qualelia.Client.IOManagerResources.StopMarkerCursor));
			 _stopMarker.PositionChanged += OnMarkerMoved;

             _currentMarker = _graphMan.AddCustomMarker("Current");
             _currentMarker.PixelBound = false;
             _currentMarker.SetPosition(500000000, 0);
			 _currentMarker.Visible = false;
			 _currentMarker.Interactive = false;

			 // The "no file loaded" signal is a digital CSignal with no values, shown until a
			 // signal is read.
			 _buttonSignals = new Dictionary<string,StaticSignal>();
             CSignal noFile = new CSignal(new SignalId(0,0,false), LorderelResources.GetString("NoFileLoaded"), "", DataType.Digital, 100000, false, false, "", "");
             _noFileSignal = new StaticSignal(noFile);

             _graphChannel.SetData(_noFileSignal);
			 // Called once here so the marker images match the first layout; later layout changes
			 // call it through LayoutTypeChanged.
			 UpdateOrientation(_graphMan, EventArgs.Empty);
        }

        //--------------------------------------------------------------------------------
        private void UpdateOrientation(object sender, EventArgs e)
        {
            // Picks rotated or mirrored copies of the two marker images, and an offset, for each
            // marker to suit the graph layout. The start and stop markers are drawn black and the
            // current marker red.
            Image dragMarkImage = LorderelResources.GetImage("TriggerMarkers.png");
            Image selMarkImage = LorderelResources.GetImage("CurrentMarker.png");

            if( _graphMan.IsLayoutHorizontal )
            {
                if ( _graphMan.LayoutType == LayoutType.LayoutVertical)
                {
                    _startMarker.SetImages(0, GetTurnedImage(dragMarkImage, RotateFlipType.Rotate180FlipX),
                                           dragMarkImage, Color.Black);
                    _stopMarker.SetImages(8, GetTurnedImage(dragMarkImage, RotateFlipType.Rotate180FlipNone),
                                          GetTurnedImage(dragMarkImage, RotateFlipType.RotateNoneFlipX), Color.Black);
                    _currentMarker.SetImages(0, GetTurnedImage(selMarkImage, RotateFlipType.Rotate180FlipX),
                                      selMarkImage, Color.Red);
                }
                else
                {
                    _startMarker.SetImages(8, GetTurnedImage(dragMarkImage, RotateFlipType.Rotate180FlipNone),
                                     GetTurnedImage(dragMarkImage, RotateFlipType.RotateNoneFlipX), Color.Black);
                    _stopMarker.SetImages(0, GetTurnedImage(dragMarkImage, RotateFlipType.Rotate180FlipX),
                                    dragMarkImage, Color.Black);
                    _currentMarker.SetImages(4, GetTurnedImage(selMarkImage, RotateFlipType.Rotate180FlipNone),
                                      GetTurnedImage(selMarkImage, RotateFlipType.RotateNoneFlipX), Color.Red);
                }
            }
            else
            {
                if ( _graphMan.LayoutType == LayoutType.LayoutHorizontalUp)
                {
                    _startMarker.SetImages(8, GetTurnedImage(dragMarkImage, RotateFlipType.Rotate270FlipX),
                                           GetTurnedImage(dragMarkImage, RotateFlipType.Rotate270FlipNone), Color.Black);
                    _stopMarker.SetImages(0, GetTurnedImage(dragMarkImage, RotateFlipType.Rotate90FlipNone),
                                          GetTurnedImage(dragMarkImage, RotateFlipType.Rotate90FlipX), Color.Black);
                    _currentMarker.SetImages(4, GetTurnedImage(selMarkImage, RotateFlipType.Rotate270FlipX),
                                      GetTurnedImage(selMarkImage, RotateFlipType.Rotate270FlipNone), Color.Red);
                }
                else  // horizontal down
                {
                    _startMarker.SetImages(0, GetTurnedImage(dragMarkImage, RotateFlipType.Rotate90FlipNone),
                                           GetTurnedImage(dragMarkImage, RotateFlipType.Rotate90FlipX), Color.Black);
                    _stopMarker.SetImages(8, GetTurnedImage(dragMarkImage, RotateFlipType.Rotate270FlipX),
                                          GetTurnedImage(dragMarkImage, RotateFlipType.Rotate270FlipNone), Color.Black);
                    _currentMarker.SetImages(0, GetTurnedImage(selMarkImage, RotateFlipType.Rotate90FlipNone),
                                      GetTurnedImage(selMarkImage, RotateFlipType.Rotate90FlipX), Color.Red);
                }
            }
        } 
		//--------------------------------------------------------------------------------
		private Image GetTurnedImage(Image image, RotateFlipType mode)
		{
		    // The source image is cloned before RotateFlip, because RotateFlip changes the image
		    // in place and the same source is turned differently for each marker.
		    Image image2 = (Image)image.Clone();
		    image2.RotateFlip(mode);
		    return image2;
		}

        /// <summary>
        /// Refreshes the graph after a read. With a loaded file it sets the unzoomed axis to the
        /// file's range, re-selects a signal, limits the spinners to the file length and moves the
        /// markers. Without one it shows the "no file loaded" signal.
        /// </summary>
        private void UpdateGraph()
        {
            // Cached signals belong to the previous file, so they are dropped before anything is
            // shown again.
            _buttonSignals.Clear();
			if (_finalConfig != null && !_timeRange.IsEmpty)
			{
                // The spinner values are saved before the maxima change, because lowering a
                // NumericUpDown's Maximum clamps its Value; they are then restored, clamped to the
                // new length. Example: a 30 s begin on a 20 s file becomes 20 s.
                decimal tempBeginTime = spBegin.Value;
                decimal tempEndTime = spEnd.Value;
                _changing = true;
                qualelia.View.GraphMan.LimitedScaleTime unz = new qualelia.View.GraphMan.LimitedScaleTime(_timeRange.Range, _timeRange.Begin, _timeRange.End);
                _graphMan.XAxis.Unzoomed = unz;
                _graphMan.Realtime = false;
				// The node of the signal already shown is selected again by key if the new file
				// has it; otherwise the first signal node is used. Selecting a node fires
				// ShowSelectedSignal.
				string currSelectedKey = StaticChannelRef.NormalizeId(_graphChannel.Id);
                _treeControl.Tree.SelectedNode = _treeControl.Tree.GetNodeFromKey(currSelectedKey);
                if (_treeControl.Tree.SelectedNode == null)
                    FindFirstSelectableChannel(_treeControl.Tree.Nodes);

                spBegin.Maximum = Convert.ToDecimal(_timeRange.Range.TotalSeconds);
                spEnd.Maximum = Convert.ToDecimal(_timeRange.Range.TotalSeconds);
                spBegin.Value = Math.Min(tempBeginTime, spBegin.Maximum);
                spEnd.Value = Math.Min(tempEndTime, spEnd.Maximum);
                _changing = false;
                UpdateMarkers();
            }
            else
            {
                _graphChannel.SetData(_noFileSignal);
                _graphMan.Invalidate(true);
            }
        }

		/// <summary>
		/// Depth-first search for the first node whose tag is a CSignal; selects it and returns
		/// true, or returns false when no node in the subtree has one.
		/// </summary>
		private bool FindFirstSelectableChannel( NodeCollection nc )
		{
			foreach( Node n in nc )
			{
				if( n.Tag is CSignal )
				{
					_treeControl.Tree.SelectedNode = n;
					return true;
				}
				else if( n.Nodes.Count > 0 )
				{
					if( FindFirstSelectableChannel( n.Nodes ) )
						return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Places the start marker at the file begin or at begin plus the begin spinner, and the
		/// stop marker at the file end or at begin plus the end spinner, then shows both. Example:
		/// file begin B and end spinner 12.5 put the stop marker at B + 125,000,000. Without a
		/// loaded file all three markers are hidden.
		/// </summary>
		private void UpdateMarkers()
		{
            if (_finalConfig != null && !_timeRange.IsEmpty)
            { 
			  // _changing is held so that moving the markers does not run OnMarkerMoved and
			  // rewrite the spinners.
			  _changing = true;
              // move markers to begin and end
              if (rbBeginFile.Checked)
                  _startMarker.SetPosition(_timeRange.Begin, 0);
              else
                  try
                  {
                      long pos = (long)(Convert.ToDouble(spBegin.Value) * 1e7);
                      _startMarker.SetPosition(_timeRange.Begin + pos, 0);
                  }
                  catch (Exception)
                  {}
              _startMarker.Visible = true;

              if (rbEndFile.Checked)
                  _stopMarker.SetPosition(_timeRange.End, 0);
              else
                  try
                  {
                      long pos = (long)(Convert.ToDouble(spEnd.Value) * 1e7);
                      _stopMarker.SetPosition(_timeRange.Begin + pos, 0);
                  }
                  catch (Exception)
                  {}
              _stopMarker.Visible = true;
              _changing = false;
            }
            else
            {
                _startMarker.Visible = false;
                _stopMarker.Visible = false;
                _currentMarker.Visible = false;
            }
		}
		
		/// <summary>
		/// Handles a marker drag only when it ends. The drop position is turned into seconds from
		/// file begin, written into the matching spinner, and that spinner's radio button is
		/// switched to "at". Example: a drop 50,000,000 ticks after begin sets 5 s. The marker is
		/// already in place, so UpdateMarkers is not called.
		/// </summary>
		private void OnMarkerMoved(Marker sender, 
			int instanceId, long newpos, double newval, bool end)
		{
			if (_changing || !end)
				return;
			_changing = true;
            // The absolute value keeps a marker dragged before the file begin at a positive
            // spinner value. A position past the current maximum raises the maximum so the value
            // can be set.
            decimal timeSpan = Convert.ToDecimal(Math.Abs((double) ((newpos - _timeRange.Begin)/1e7)));
            if (sender == _startMarker)
			{
 				if (timeSpan > spBegin.Maximum)
					spBegin.Maximum = timeSpan;
				spBegin.Value = timeSpan;
				rbBeginAt.Checked = true;
			}
			else // _stopMarker
			{
                if (timeSpan > spEnd.Maximum)
                    spEnd.Maximum = timeSpan;
                spEnd.Value = timeSpan;
                rbEndAt.Checked = true;
			}
			_changing = false;
		}

		/// <summary>
		/// Shows the selected tree node's signal in the graph. Values are read from the file on
		/// first selection and cached by node key, then the graph is redrawn and auto-scaled.
		/// </summary>
		private void ShowSelectedSignal()
		{
			// update graph
            string selectedKey = _treeControl.Tree.SelectedNode != null ? _treeControl.Tree.SelectedNode.Key as string : null;
            // Nodes without a string key are not signals. The graph falls back to "no file loaded"
            // only when no node is selected or the node has no tag; any other such node leaves the
            // graph as it is.
            if (selectedKey == null)
            {
                if (_treeControl.Tree.SelectedNode == null || _treeControl.Tree.SelectedNode.Tag == null)
                {
                    _graphChannel.SetData(_noFileSignal);
                    _graphMan.Invalidate(true);
                }
                return;
            }
			StaticSignal ip;
		    if (!_buttonSignals.TryGetValue(selectedKey, out ip))
			{
				// load signal
                var signal = _treeControl.Tree.SelectedNode.Tag as CFileSignal;
                // read signal
			    ip = signal.IsText ? new StaticTextSignal(signal) : new StaticSignal(signal);
			    // Text signals are read as strings with per-entry offsets; other signals are read
			    // as doubles and spread over timebase × count ticks starting at file begin plus
			    // the signal's offset. Example: timebase 10,000, 5,000 values and offset 0 cover
			    // 50,000,000 ticks from begin.
			    using (new WaitCursor())
			    {
			        try
			        {
			            if (ip.IsText)
			            {
			                long timebase;
			                long[] offsets;
			                var vals = _file.ReadTextSignal(signal.FileSignalId, false, out timebase, out offsets);
			                (ip as StaticTextSignal).SetValues(vals, offsets, _timeRange.Begin);
			            }
			            else
			            {
			                long timebase;
			                long offsetTicks;
			                double[] dvals = _file.ReadDoubleSignal(signal.FileSignalId, false, out timebase, out offsetTicks);
			                if (dvals != null)
			                {
			                    var freq = TimeSpan.FromTicks(timebase*dvals.Length);
			                    var timeRange = new TimeRange(this._timeRange.Begin + offsetTicks, freq);
			                    ip.SetValues(dvals, timeRange);
			                }
			                else
			                    ip.SetValues(dvals, new TimeRange(this._timeRange.Begin, TimeSpan.Zero));
			            }
			        }
			        catch (Exception)
			        {
			            // A failed read still caches the signal with null values. Valid is then
			            // false, and the file is not read again for that key until the next
			            // reload.
			            ip.SetValues(null, new TimeRange(this._timeRange.Begin, TimeSpan.Zero));
			        }
			    }
			    _buttonSignals.Add(selectedKey, ip);
			}
			_graphChannel.SetData(ip);
			_graphMan.Invalidate(true);
			_graphMan.AutoScaleAll();
		}

		/// <summary>
		/// Fires for rbBeginFile changes in both directions, so choosing either begin radio button
		/// moves the start marker.
		/// </summary>
		private void OnBeginAtChecked(object sender, System.EventArgs e)
		{
            if (_changing)
                return;
            // update markers
            UpdateMarkers();
		}

		/// <summary>
		/// Same as above for the end radio buttons and the stop marker.
		/// </summary>
		private void OnEndAtChecked(object sender, System.EventArgs e)
		{
            if (_changing)
                return;
            // update markers
            UpdateMarkers();
		}

        /// <summary>
        /// A user edit of the begin spinner switches to "at" mode; _changing keeps the radio change
        /// from running OnBeginAtChecked a second time.
        /// </summary>
        private void OnBeginValueChanged(object sender, EventArgs e)
        {
            if (_changing)
                return;
            _changing = true;
            rbBeginAt.Checked = true;
            // update markers
            UpdateMarkers();
            _changing = false;
        }
        
        /// <summary>
        /// Same as above for the end spinner and the stop marker.
        /// </summary>
        private void OnEndValueChanged(object sender, EventArgs e)
        {
            if (_changing)
                return;
            _changing = true;
            rbEndAt.Checked = true;
            // update markers
            UpdateMarkers();
            _changing = false;
        }
        
        /// <summary>
        /// While the path box has focus, pressing Enter clicks Read instead of the form's usual
        /// accept button.
        /// </summary>
        private void OnFilenameEnter(object sender, EventArgs e)
        {
            _dialogAcceptButton = LorderelJobProcessingUi.Instance.AcceptButton;
            LorderelJobProcessingUi.Instance.AcceptButton = btRead;
		}
		
		/// <summary>
		/// Restores the accept button saved on entry; nothing is restored if none was saved.
		/// </summary>
		private void OnFilenameLeave(object sender, EventArgs e)
		{
			if (_dialogAcceptButton != null)
			    LorderelJobProcessingUi.Instance.AcceptButton = _dialogAcceptButton;
		}

	    /// <summary>
	    /// Each change of the checkbox, whether by the user, OnFilenameChanged or ToggleActive, is
	    /// written to _config and pushed into the current job at once.
	    /// </summary>
	    private void OnActiveChanged(object sender, EventArgs e)
	    {
	        _config.Active = ckActive.Checked;
            LorderelJobProcessingUi.Instance.SetNewConfigInCurrentJob(_config, false);
	    }

        /// <summary>
        /// Flipping the checkbox runs OnActiveChanged, so the job is updated as if the user had
        /// clicked it.
        /// </summary>
        public void ToggleActive()
        {
            ckActive.Checked = !ckActive.Checked;
        }

		/// <summary>
		/// Copy of the control values and the chosen action, taken on the UI thread and handed to
		/// the worker; OnWorkerCompleted reads it back from the worker result.
		/// </summary>
		private class DoworkArgs
		{
            public DoworkArgs(string filename, string login, string passwordDat, string passwordSrv, TaskDialogResult actionToDo)
            {
                Filename = filename;
                Login = login;
                PasswordDat = passwordDat;
                PasswordSrv = passwordSrv;
                TaskDialogResult = actionToDo;
            }

		    public string Filename;
			public string Login;
			public string PasswordDat;
            public string PasswordSrv;
			public TaskDialogResult TaskDialogResult;
		}
		
        /// <summary>
        /// In-memory graph channel for one signal read from the file: a value array sampled at the
        /// signal's timebase from _timeRange.Begin. It serves as channel, channel info and data at
        /// once; Data and CloneData return the same object.
        /// </summary>
        private class StaticSignal : IChannelInfo2, IChannelInfo, IChannel, IChannelData
        {
            protected CSignal _signal;
            protected double[] _values;
            protected qualelia.Client.Data.TimeRange _timeRange;
            
            public StaticSignal(CSignal s)
            {
                _signal = s;
            }

            /// <summary>
            /// The time range is copied into a new TimeRange, so later changes to the caller's
            /// range do not reach this signal.
            /// </summary>
            public virtual void SetValues(double[] values, TimeRange tr)
            {
                _values = values;
                _timeRange = new qualelia.Client.Data.TimeRange(tr.Begin, tr.End);
            }

            #region IChannelInfo2 Members

            /// <summary>
            /// The "{static}" prefix keeps these ids apart from the ids of live channels.
            /// </summary>
            public string Id
            {
                get { return "{static}" + _signal.Id; }
            }

            public qualelia.Client.Data.IChannel Channel
            {
                get { return this; }
            }

            public virtual bool Valid
            {
                get
                {
                    return _values != null;
                }
                set
                {
                }
            }

            public qualelia.Client.Data.IChannelData Data
            {
                get { return this; }
            }

            public qualelia.Client.Data.IChannelData CloneData()
            {
                return this;
            }

            #endregion

            #region IChannelInfo Members

            public int ProviderId { get { return PlaybackProviderId; } }

            public string IdString { get { return Id; } }

            public string Name { get { return _signal.Name; } }

            public string Unit { get { return _signal.Unit; } }

            public bool Digital { get { return _signal.Digital; } }

            public bool IsText { get {return _signal.IsText;} }

            public int ImageIndex { get { return _signal.ImageIndex; } }

            public int Timebase { get { return _signal.Timebase; } }

            public long TimebaseL { get { return _signal.Timebase; } }

            public string Comment1 { get { return _signal.Comment1; } }

            public string Comment2 { get { return _signal.Comment2; } }

            /// <summary>
            /// Maps the signal kind to a number: digital 1, text 2, anything else 0.
            /// </summary>
            public int DataType { get { return Digital ? 1 : (IsText ? 2 : 0); } }

            #endregion

            #region IChannel Members

            /// <summary>
            /// Clips the requested range to the stored one and returns an iterator that steps for
            /// digital signals or interpolates between points for analog ones.
            /// </summary>
            public virtual IChannelDataIterator Read(ref qualelia.Client.Data.TimeRange range)
            {
                range.Intersect(_timeRange);
                if (Digital)
                    return new it_d(this, range);
                else
                    return new it_a(this, range);
            }

            public qualelia.Client.Data.TimeRange AvailableTimeRange { get { return _timeRange; } }

            public float GetFloat(long x)
            {
                return (float)GetDouble(x);
            }

            /// <summary>
            /// Returns the sample holding time x; before begin it returns NaN, after the last
            /// sample it returns the last value. Example: begin 0, timebase 10, x 35 gives index 3.
            /// </summary>
            public double GetDouble(long x)
            {
                if (_values == null || _values.Length == 0)
                    return Double.NaN;
                int offset = (int) ((x - _timeRange.Begin)/_signal.Timebase);
                if (offset < 0)
                    return Double.NaN;
                else if (offset >= _values.Length)
                    return _values[_values.Length - 1];
                return _values[offset];
            }

            public long GetLong(long x)
            {
                return Int64.MinValue;
            }
            #endregion

            /// <summary>
            /// Analog iterator over a StaticSignal. _i is the sample index and _x its time, always
            /// kept on the sample grid begin + i × timebase.
            /// </summary>
            protected class it_a : IChannelDataIterator
            {
                protected StaticSignal _s;
                protected qualelia.Client.Data.TimeRange _tr;
                protected long _x;
                protected int _i;
                
                public it_a(StaticSignal s, qualelia.Client.Data.TimeRange tr)
                {
                    _s = s;
                    _tr = tr;
                    GotoX(tr.Begin);
                }
                
                #region IChannelDataIterator Members

                public long Timebase { get { return _s.Timebase; } }

                public long CurrentX { get { return _x; } }

                public float CurrentValue { get { return (float)CurrentDouble; } }

                public float CurrentFloat { get { return (float)CurrentDouble; } }

                public double CurrentDouble
                {
                    get
                    {
                        if (_i >= 0 && _i < _s._values.Length)
                            return _s._values[_i];
                        else
                            return Double.NaN;
                    }
                }

                public bool CurrentBool { get { return CurrentDouble != 0; } }

                public long CurrentLong { get { return Int64.MinValue; } }

                /// <summary>
                /// Snaps x down to the sample grid and clamps to the first sample. Example: begin
                /// 0, timebase 10, x 37 gives index 3 at time 30; x below begin gives index 0.
                /// </summary>
                public virtual void GotoX(long x)
                {
                    _i = Math.Max(0, (int) ((x - _s._timeRange.Begin)/_s.TimebaseL));
                    _x = _s._timeRange.Begin + _s.TimebaseL*_i;
                }

                public void NextX(long x)
                {
                    GotoX(x);
                }

                /// <summary>
                /// Moves exactly one sample forward with no range check; callers test IsEob.
                /// </summary>
                public void Next()
                {
                    ++_i;
                    _x += _s.TimebaseL;
                }

                /// <summary>
                /// Skips a run of equal values so a flat stretch is drawn as two points. On a
                /// change it steps back one sample when the run was longer than one, landing on the
                /// run's last sample, and pulls back while past the range end. Example: values
                /// 1,1,1,2 from index 0 stop at index 2; the next call moves to 3.
                /// </summary>
                public virtual void NextPoint()
                {
                    double last = CurrentDouble;
                    int start = _i;
                    ++_i;
                    while (_i < _s._values.Length)
                    {
                        double val = CurrentDouble;
                        if (val != last)
                        {
                            if (_i - start > 1)
                                --_i;
                            _x = _s._timeRange.Begin + _s.TimebaseL*_i;
                            while (_x > _tr.End && _i - start > 1)
                            {
                                --_i;
                                _x -= _s.TimebaseL;
                            }
                            return;
                        }
                        last = val;
                        ++_i;
                    }
                    // end of block
                    var i = (int)Math.Min(_s._values.Length - 1, (_tr.End - _s._timeRange.Begin)/_s.TimebaseL);
                    // When no change follows, it jumps to the last sample inside the range end, or
                    // the last sample overall, and never moves backwards.
                    if( start < i )
                        _i = i;
                    _x = _s._timeRange.Begin + _s.TimebaseL*_i;
                }

                /// <summary>
                /// End of block is reached once the current time passes the range end.
                /// </summary>
                public bool IsEob() { return _x > _tr.End; }
                #endregion
            }

            /// <summary>
            /// Digital iterator: at each value change it yields the old value and the new value at
            /// the same time, so the graph draws a vertical step.
            /// </summary>
            protected class it_d : it_a
            {
                /// <summary>
                /// True when the last NextPoint stopped on the sample before a change, with the
                /// time already set to the new sample's time; the next call then only advances the
                /// index.
                /// </summary>
                private bool _nextRead;

                public it_d(StaticSignal s, qualelia.Client.Data.TimeRange tr) : base(s, tr)
                {
                    _nextRead = false;
                }

                public override void GotoX(long x)
                {
                    _nextRead = false;
                    base.GotoX(x);
                }

                /// <summary>
                /// Example: values 0,0,1 from index 0 give index 1 (value 0) at time begin + 2 ×
                /// timebase, then index 2 (value 1) at that same time.
                /// </summary>
                public override void NextPoint()
                {
                    if (_nextRead)
                    {
                        ++_i;
                        _nextRead = false;
                        return;
                    }
                    double last = CurrentDouble;
                    int start = _i;
                    ++_i;
                    while (_i < _s._values.Length)
                    {
                        if (CurrentDouble != last)
                        {
                            if (_i > 0)
                                --_i;
                            // The time is taken from the sample after the change, so the old value
                            // is reported at the moment the new one starts; pulling back inside
                            // the range clears the pending step.
                            _x = _s._timeRange.Begin + _s.TimebaseL*(_i + 1);
                            _nextRead = true;
                            while (_x > _tr.End && _i - start > 1)
                            {
                                --_i;
                                _x -= _s.TimebaseL;
                                _nextRead = false;
                            }
                            return;
                        }
                        ++_i;
                    }
                    // end of block
                    var i = (int)Math.Min(_s._values.Length - 1, (_tr.End - _s._timeRange.Begin) / _s.TimebaseL);
                    if (start < i)
                        _i = i;
                    _x = _s._timeRange.Begin + _s.TimebaseL*_i;
                }
            }
        }
        
        /// <summary>
        /// Signal holding text entries instead of numbers. Entries are kept as absolute tick times
        /// with strings and are read through the text iterator; the numeric Read returns no data.
        /// </summary>
        private class StaticTextSignal : StaticSignal, ITextChannelData, ITextChannelInfo, IChannelInfo
        {
            /// <summary>
            /// One text entry: absolute tick time and its string.
            /// </summary>
            private class TextData
            {
                public long offset;
                public string value;
                
                public TextData(long x, string str)
                {
                    offset = x;
                    value = str;
                }
            };
            
            private TextData[] _teVals;
            
            public StaticTextSignal(CSignal s) : base(s) 
            {
            }

            /// <summary>
            /// Setting numeric values drops any text entries, so Valid becomes false.
            /// </summary>
            public override void SetValues(double[] values, TimeRange tr)
            {
                base.SetValues(values, tr);
                _teVals = null;
            }

            /// <summary>
            /// Stores each non-empty string at start + its offset. The range runs from start to
            /// start + the largest offset, counting empty entries too. Example: offsets 0, 20 and
            /// 50 with an empty last entry keep two entries but end the range at start + 50. Null
            /// values leave no entries and an empty range at start.
            /// </summary>
            public void SetValues(string[] values, long[] offsets, long startPointTicks)
            {
                _timeRange = new qualelia.Client.Data.TimeRange(startPointTicks, startPointTicks);
                if (values == null)
                {
                    _teVals = null;
                    return; // no file signal
                }
                long endOffsetTicks = 0;
                List<TextData> vals = new List<TextData>(values.Length);
                for (int i = 0; i < values.Length; ++i)
                {
                    if( !String.IsNullOrEmpty( values[i] ) )
                        vals.Add(new TextData(startPointTicks + offsets[i], values[i]));
                    endOffsetTicks = Math.Max(endOffsetTicks, offsets[i]);
                }
                _teVals = vals.ToArray();
                 _timeRange = new qualelia.Client.Data.TimeRange(startPointTicks, startPointTicks + endOffsetTicks);
            }

            /// <summary>
            /// Valid depends on the text entries only, not on the numeric array.
            /// </summary>
            public override bool Valid
            {
                get { return _teVals != null; }
                set { }
            }

            public bool IsTextChannel
            { 
                get { return true; }
            }
            
            //--------------------------------------------
            public override IChannelDataIterator Read(ref qualelia.Client.Data.TimeRange range)
            { 
                // The numeric read is closed for text signals: the range is collapsed to zero
                // length and no iterator is returned.
                range.End = range.Begin;
                return null;
            }

            //--------------------------------------------
            public ITextChannelDataIterator Read(qualelia.Client.Data.TimeRange range)
            {
                // The requested range is clipped to the stored range before the iterator is built.
                range.Intersect(_timeRange);
                return new txt_it(this, range);
            }
            
            //--------------------------------------------
            public string GetValue(long x)
            {
                // Scans the entries in stored order and returns the exact match or the value of
                // the last entry before x. Before the first entry, and after the last one, it
                // returns null. Example: entries at 10 and 20 give the value at 10 for x 15, and
                // null for x 5 or 25.
                if (_teVals == null)
                    return null;
                string previousValue = null;
                foreach (TextData td in _teVals)
                {
                    if (td.offset == x)
                        return td.value;
                    if (td.offset > x)
                        return previousValue;
                    previousValue = td.value;
                }
                return null;
            }
            
            //--------------------------------------------
            public ITextChannelData GetTextData()
            {
                return this;
            }
            
            //--------------------------------------------
            public ITextChannelData CloneTextData()
            {
                return this;
            }

            /// <summary>
            /// Iterator over the text entries, starting at the entry at or before the range begin
            /// and stopping at the range end.
            /// </summary>
            private class txt_it : ITextChannelDataIterator
            {
                private TextData[] _vals;
                private qualelia.Client.Data.TimeRange _tr;
                private int _i;
                
                //--------------------------------------------
                public txt_it(StaticTextSignal s, qualelia.Client.Data.TimeRange tr)
                {
                    _vals = s._teVals;
                    _tr = tr;
                    GotoX(tr.Begin);
                }

                //--------------------------------------------
                public long CurrentX { get { return _vals[_i].offset; } }
                
                //--------------------------------------------
                public string CurrentValue { get { return _vals[_i].value; } }

                //--------------------------------------------
                public void GotoX(long x)
                {
                    // With no entries, or x before the first entry, it starts at index 0; past the
                    // last entry it starts at the last one.
                    if (_vals.Length == 0 || x < _vals[0].offset)
                    {
                        _i = 0;
                        return;
                    }
                    
                    if(x > _vals[_vals.Length-1].offset)
                    {
                        _i = _vals.Length - 1;
                        return;
                    }
                    
                    // Otherwise it scans back from the end for the last entry at or before x.
                    // Example: entries 10, 20, 30 and x 25 give index 1.
                    for (int i = _vals.Length - 1; i >= 0; --i)
                    {
                        if (_vals[i].offset <= x)
                        {
                            _i = i;
                            return;
                        }
                    }
                }
                
                //--------------------------------------------
                public void Next()
                {
                    ++_i;
                }
                
                //--------------------------------------------
                public bool IsEob()
                {
                    // The iterator is at its end once past the last entry or at an entry whose
                    // time has reached the range end.
                    if( _i >= _vals.Length )
                        return true;
                    return _vals[_i].offset >= _tr.End;
                }
            }
        }
	}
}
