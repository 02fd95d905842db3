/*
 * Routes configuration and maintenance commands from this form to a diagnose provider created by
 * aqm, and moves files between the server and local folders. Most command methods follow one
 * pattern: return early unless aqn and aqm exist and the guard iomhv() or iomha() allows it, then
 * show a WaitCursor while calling DoCommand or DoCommandEx, then report failures in a message box
 * or a debug log. The file helpers reach the server through the file handler of ioma, and iomib,
 * iomic, iomid and iomie together keep a local folder matched to a server listing. The rest builds
 * the toolbar and the group buttons, caches a packet rate in aql, and keeps a lock-free event in
 * aqr.
 */
using qualelia;
using qualelia.Expressions.Functions;
using qualelia.Expressions.Plugin;
using qualelia.Logging;
using qualelia.Utility;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Net;
using System.Threading;
using System.Windows.Forms;
using qualelia.HD.PlugIn;

	public partial class iomjp : Form, iomie, iocamf, iocame, cytaRio.Shared.Gui.Controls.IEditPreprocessors
	{
		/// <summary>
		/// Gets its provider from iomhb(true) and does nothing if that is null or the user does not
		/// answer Yes. Application.DoEvents handles pending window messages, so the form repaints
		/// after the dialog closes and before the blocking reset starts.
		/// </summary>
		public void iomhc(int processor)
		{
			IDiagnoseProvider diagnoseProvider = iomhb(true);
			if (diagnoseProvider != null)
			{
				if (MessageBox.Show(this, global::iomf.ioma("StrResetProc"), "Reset", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) != DialogResult.Yes)
				{
					return;
				}
				Application.DoEvents();
				using (new WaitCursor())
				{
					diagnoseProvider.ResetProcessor(processor);
				}
			}
		}

		/// <summary>
		/// Returns false if fob, aqn or aqm is null, if iomhv() reports true, or if the provider is
		/// not an IDiagnoseProvider2. Otherwise it queues the command and returns true at once, so
		/// true only means the command was queued; failures are logged by iomhf.
		/// </summary>
		public bool iomhd(iocxh fob)
		{
			if (fob == null || aqn == null || aqm == null)
			{
				return false;
			}

			if (iomhv())
			{
				return false;
			}

			IDiagnoseProvider2 diag = aqm.CreateDiagnoseProvider() as IDiagnoseProvider2;
			if (diag == null)
			{
				return false;
			}

			SetFobLinkModeArgs setArgs = fob.iocbb();
			
			// Runs on a pool thread so the form does not wait; iomhf receives setArgs and diag
			// together as its state object.
			ThreadPool.QueueUserWorkItem(iomhf, new cr(setArgs, diag));
			return true;
		}

		/// <summary>
		/// Works like iomhd, with one more rule: a module whose iocbb() yields null returns false
		/// and queues nothing.
		/// </summary>
		public bool iomhe(iocwt module)
		{
			if (module == null || aqn == null || aqm == null)
			{
				return false;
			}

			if (iomhv())
			{
				return false;
			}

			IDiagnoseProvider2 diag = aqm.CreateDiagnoseProvider() as IDiagnoseProvider2;
			if (diag == null)
			{
				return false;
			}

			SetFobLinkModeArgs setArgs = module.iocbb();
			if (setArgs == null)
			{
				return false;
			}
				
			ThreadPool.QueueUserWorkItem(iomhf, new cr(setArgs, diag));
			return true;
		}

		/// <summary>
		/// Thread-pool callback for iomhd and iomhe. It catches every exception and only logs it,
		/// because an unhandled exception on a pool thread ends the process.
		/// </summary>
		private void iomhf(object a)
		{
			try
			{
				cr args = (cr)a;
				args.iomb.DoCommand(DiagCommandType.SetFobMode, args.ioma);
			}
			catch (Exception ex)
			{
				qualeliaLogger.DebugFormat("Error setting FOB link mode : {0}", ex.Message);
			}
		}
		
		/// <summary>
		/// Gets its provider from iomhb(true), not from aqm directly. It returns true only when the
		/// command succeeds; a false result or an exception shows the error text on ParentForm and
		/// returns false.
		/// </summary>
		public bool iomhg(qualelia.IoConfiguration.CHPCiTOCSettings tocSettings, qualelia.IoConfiguration.CHPCiRequestSettings dynamicSettings)
		{
			IDiagnoseProvider2 diag = iomhb(true) as IDiagnoseProvider2;
			if (diag == null)
			{
				return false;
			}

			try
			{
				bool ret = true;
				using(new WaitCursor())
				{
					// The command takes a single argument, so both settings go into one list:
					// tocSettings at index 0 and dynamicSettings at index 1.
					ArrayList al = new ArrayList();
					al.Add(tocSettings);
					al.Add(dynamicSettings);
					ret = diag.DoCommand(DiagCommandType.PcaResupplyApplyConfig, al);
				}
				if(ret == false)
				{
					MessageBox.Show(ParentForm, global::iomf.ioma("ErrApplyHPCiConfig"));
					return false;
				}
				// Runs only after the provider reports success.
				iomvk.ioma.iomd();
				return true;
			}
			catch(Exception ex)
			{
				MessageBox.Show(ParentForm, global::iomf.ioma("ErrApplyHPCiConfig") + ":\r\n" + ex.Message, "HPCi Request", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			return false;
		}

		/// <summary>
		/// Needs aqn, aqm and a true iomha(). If the provider is not an IDiagnoseProvider2, the
		/// cast gives null and the call throws; the empty catch turns that into a silent false.
		/// </summary>
		public bool iomhh(qualelia.IoConfiguration.CXPAdvRequestSettings pcaCxpAdvSettings)
		{
			if (aqn == null || aqm == null)
			{
				return false;
			}
			try
			{
				if (!iomha())
				{
					return false;
				}

				bool ret = true;
				using (new WaitCursor())
				{
					ret = (aqm.CreateDiagnoseProvider() as IDiagnoseProvider2).DoCommand(DiagCommandType.PcaResupplySelectDataRecordingMethod, pcaCxpAdvSettings);
				}
				if (ret == false)
				{
					MessageBox.Show(ParentForm, global::iomf.ioma("ErrApplyXPAdvConfig"));
					return false;
				}
				return true;
			}
			catch (Exception)
			{
			}
            return false;
		}

		/// <summary>
		/// Same guard and error pattern as iomhh. After a successful command it also calls
		/// iomwn.ioma.ioma().
		/// </summary>
		public bool iomhi(qualelia.IoConfiguration.MmcSettings mmcSettings)
		{
			if (aqn == null || aqm == null)
			{
				return false;
			}
			try
			{
				if (!iomha())
				{
					return false;
				}

				bool ret = true;
				using (new WaitCursor())
				{
					ret = (aqm.CreateDiagnoseProvider() as IDiagnoseProvider2).DoCommand(DiagCommandType.SetMmcSettings, mmcSettings);
				}
				if (ret == false)
				{
					MessageBox.Show(ParentForm, global::iomf.ioma("ErrApplyMmcConfig"));
					return false;
				}
				iomwn.ioma.ioma();
				return true;
			}
			catch (Exception)
			{
			}
            return false;
		}

		/// <summary>
		/// Fire-and-forget: it returns silently when a guard fails or iomhv() is true, reports no
		/// result, and only logs exceptions.
		/// </summary>
		public void iomhj(int swapMode, int processor)
		{
			if (aqn == null || aqm == null)
			{
				return;
			}
			if (iomhv())
			{
				return;
			}

			try
			{
				IDiagnoseProvider2 diagnoseProvider = aqm.CreateDiagnoseProvider() as IDiagnoseProvider2;
				if (diagnoseProvider != null)
				{
					diagnoseProvider.DoCommand(DiagCommandType.SetScramnetMode, new SetScramnetModeArgs(swapMode, processor));
				}
			}
			catch (Exception ex)
			{
				qualeliaLogger.DebugFormat("Error setting Scramnet swap mode : {0}", ex.Message);
			}
		}

		/// <summary>
		/// Returns the detection result, or null when aqn or aqm is missing, iomha() is false, the
		/// provider is not an IDiagnoseProvider3, the result is of another type, or an exception
		/// occurs (shown in a message box).
		/// </summary>
		public qualelia.IoConfiguration.CSDChannelDetection iomhk(qualelia.IoConfiguration.SimadynSettings settings)
		{
			if (aqn == null || aqm == null)
			{
				return null;
			}

			try
			{
				if (!iomha())
				{
					return null;
				}

				qualelia.IoConfiguration.CSDChannelDetection ret = null;
				using (new WaitCursor())
				{
					IDiagnoseProvider3 diagnoseProvider = aqm.CreateDiagnoseProvider() as IDiagnoseProvider3;
					if (diagnoseProvider != null)
					{
					    ret = diagnoseProvider.DoCommandEx(DiagCommandType.SimadynDetectChannels, settings) as qualelia.IoConfiguration.CSDChannelDetection;
					}
				}

			    // Follow-up runs only for a non-null result, and settings.IsTDC chooses which of
			    // the two calls is made.
			    if (ret != null)
			    {
					if (settings.IsTDC)
						iomus.ioma.ioma();
					else
						iomur.ioma.ioma();
			    }

			    return ret;
			}
			catch (Exception ex)
			{
				MessageBox.Show(this, ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			return null;
		}

        /// <summary>
        /// Needs iomha() and the EditConfiguration right before it asks anything. When names is
        /// given, the prompt is formatted with its count; when names is null, a general prompt is
        /// shown and null is passed on. w lets a caller's window own the message boxes, and this
        /// form is used when w is null.
        /// </summary>
        public void iomhl(int pwType, List<string> names = null, IWin32Window w = null)
		{
			if (aqn == null || aqm == null)
			{
				return;
			}
			try
			{
				if (!iomha())
				{
					return;
				}
				if (!LoggedOnUser.HasRight(PdaServerRightsFlag.EditConfiguration))
				{
					return;
				}
			    string message;
				if(names != null)
					message = global::iomf.ioma("StrDeleteSelectedAddressbooks", names.Count);
                else
					message = global::iomf.ioma("StrDeleteAddressbooks");
				if (MessageBox.Show(w??this, message, "", MessageBoxButtons.YesNo) != DialogResult.Yes)
				{
					return;
				}
				using (new WaitCursor())
				{
					IDiagnoseProvider2 diagnoseProvider = aqm.CreateDiagnoseProvider() as IDiagnoseProvider2;
					if (diagnoseProvider != null)
					{
						// The command takes a single argument, so pwType and names are packed into
						// one tuple.
						diagnoseProvider.DoCommand(DiagCommandType.DeleteAddressbook, new Tuple<int,List<string>>(pwType, names));
					}
				}
			}
			catch (Exception ex)
			{
                MessageBox.Show(w??this, ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Returns the provider's result. It returns false on missing aqn or aqm, a false iomha(),
		/// a missing right, a provider that is not an IDiagnoseProvider2, or an exception.
		/// </summary>
		public bool iomhm(AddressbookArgs args)
		{
			if (aqn == null || aqm == null)
			{
				return false;
			}
			try
			{
				if (!iomha())
				{
					return false;
				}
				if (!LoggedOnUser.HasRight(PdaServerRightsFlag.EditConfiguration))
				{
					return false;
				}
				using (new WaitCursor())
				{
					IDiagnoseProvider2 diagnoseProvider = aqm.CreateDiagnoseProvider() as IDiagnoseProvider2;
					if (diagnoseProvider != null)
					{
						return diagnoseProvider.DoCommand(DiagCommandType.SaveAddressbook, args);
					}
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(this, ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			return false;
		}
		/// <summary>
		/// Selects the "Addressbooks" node in apc before iomgn() is queried. If the result is not
		/// an AddressbooksControl, the method stops after the selection and ShowPage is not called.
		/// </summary>
		public void iomhn(qualelia.IoConfiguration.PhysId physid)
		{
			Crownwood.DotNetMagic.Controls.Node nodeAddressbooks = apc.GetNodeFromKey("Addressbooks");
			if (nodeAddressbooks == null)
			{
				return;
			}
			apc.SelectedNode = nodeAddressbooks;
			qualelia.Client.AddressbooksControl ucAddressbookModule = iomgn() as qualelia.Client.AddressbooksControl;
			if (ucAddressbookModule == null)
			{
				return;
			}
			ucAddressbookModule.ShowPage(physid);
		}

		/// <summary>
		/// An unknown key leaves the current selection in apc unchanged.
		/// </summary>
		public void iomho(string sKey)
		{
			Crownwood.DotNetMagic.Controls.Node node = apc.GetNodeFromKey(sKey);
			if (node == null)
			{
				return;
			}
			apc.SelectedNode = node;
		}

		/// <summary>
		/// Builds one name-sorted list of operators, built-in functions and plugin functions,
		/// skipping plugins whose Functions is null. It stores the list in the static AllFunctions,
		/// so every expression editor in the process sees it.
		/// </summary>
		private void iomhp()
		{
			cytaRio.Shared.Gui.Controls.Grid.GenericFunctionInfoByNameComparer sorter;
			List<PluginFunctionInfo> functions;

			// Must run first so that PluginFunctions holds the provider's current plugins before
			// they are copied.
			iomhq();

			functions = new List<PluginFunctionInfo>();
			functions.AddRange(FunctionTable.Operators);
			functions.AddRange(FunctionTable.Functions);
            
			foreach (PluginInfo pi in FunctionTable.PluginFunctions.Values)
			{
				if (pi.Functions != null)
					functions.AddRange(pi.Functions);
			}

			sorter = new cytaRio.Shared.Gui.Controls.Grid.GenericFunctionInfoByNameComparer();
			functions.Sort(sorter);

			cytaRio.Shared.Gui.Controls.Grid.RepositoryItemExpressionEdit.AllFunctions = functions;
		}

		/// <summary>
		/// When the provider is not an IDiagnoseProvider3, the method returns and the existing
		/// plugin table stays unchanged. An exception (including a null aqm) or a result that is
		/// not a SortedList clears the table instead.
		/// </summary>
		private void iomhq()
		{
			SortedList plugins = null;
			try
			{
				IDiagnoseProvider3 prov = aqm.CreateDiagnoseProvider() as IDiagnoseProvider3;
				if (prov == null)
					return;

				plugins = prov.DoCommandEx(DiagCommandType.GetPluginFunctionInfos, null) as SortedList;
			}
			catch (Exception ex)
			{
				qualeliaLogger.DebugFormat("Error retrieving plugin functions : {0}", ex.ToString());
				plugins = null;
			}

			if (plugins == null)
			{
				FunctionTable.PluginFunctions.Clear();
				return;
			}

			FunctionTable.UpdatePluginFunctions(plugins);
		}

		/// <summary>
		/// aql caches the packet rate and is queried only while it is 0. It falls back to 50 when
		/// there is no provider, the value is not an int, or the value is 0 or less. For example,
		/// rate 50 gives bufSize = max(500000, apr.iocj) and sigTimeout = max(2000000, apr.iocj).
		/// apr.ioci(false) runs before apr.iocj is read.
		/// </summary>
		internal void iomhr(out int bufSize, out int sigTimeout)
		{
			apr.ioci(false);
			if (aql == 0)
			{
				IDiagnoseProvider3 prov = ape.iomhb(false) as IDiagnoseProvider3;
				object value = prov?.DoCommandEx(DiagCommandType.GetUDPPacketRate, null);
				aql = value is int ? (int)value : 50;
				if (aql <= 0)
					aql = 50;
			}

			bufSize = Math.Max(aql * 10000, apr.iocj);
			sigTimeout = Math.Max(2000000, apr.iocj);
		}

		/// <summary>
		/// Does nothing unless iomgn() returns an iomih and aqm yields a provider; each call hands
		/// over a newly created provider.
		/// </summary>
		public void iomhs()
		{
			iomih asd = iomgn() as iomih;
			if (asd != null)
			{
				IDiagnoseProvider diagnoseProvider = aqm != null ? aqm.CreateDiagnoseProvider() : null;
				if (diagnoseProvider != null)
				{
					asd.ionl(diagnoseProvider);
				}
			}
		}

		public IIoManager IoManager
		{
			get
			{
				return aqm;
			}
		}

		public IPdaServerManager ioma
		{
			get
			{
				return aqn;
			}
		}

		public bool iomht()
		{
			return aqo;
		}

		public string ServerName
		{
			get
			{
				return aqp;
			}
		}
		
		public static bool iomhu(string a)
		{
			try
			{
				if (IPAddress.TryParse(a, out IPAddress ipAddress))
				{
					if (IPAddress.IsLoopback(ipAddress))
					{
						return true;
					}
					IPAddress[] hostAddresses = Dns.GetHostAddresses("");
					for (int i = 0; i < hostAddresses.Length; i++)
					{
						if (ipAddress.Equals(hostAddresses[i]))
						{
							return true;
						}
					}
				}
				else
				{
					if (string.Compare(a, "localhost", true) == 0)
					{
						return true;
					}
					if (string.Compare(a, Environment.MachineName, true) == 0)
					{
						return true;
					}
				}
			}
			catch (Exception)
			{
			}
			return false;
		}

		/// <summary>
		/// True when aqn is null or reports it is running. The command methods above treat true as
		/// a reason to refuse.
		/// </summary>
		public bool iomhv()
		{
			if (aqn == null)
			{
				return true;
			}
			return aqn.IsRunning();
		}
		
		/// <summary>
		/// Clears several static caches in order. If one step throws, the later steps are skipped
		/// and the error is only logged.
		/// </summary>
		public void iomhw()
		{
			try
			{
				OPCModuleControl.ClearDiagList();
				iomyg.ioma();

				qualelia.ServerConfig.DpmsDeviceControl.ClearDeviceCache();
				qualelia.Controls.CanDeviceControl.ClearDeviceClassCodeMapping();
				Iec61850SymbolBrowser.DisposeConnections();
			}
			catch (Exception ex)
			{
				qualeliaLogger.DebugFormat("Unexpected error in IOConfiguratorDlg.OnServerConnectionEstablished: {0}", ex);
			}
		}

		/// <summary>
		/// Lock-free subscribe and unsubscribe: it builds the new delegate from the value it read,
		/// and CompareExchange stores it only if aqr still holds that value. Otherwise it retries,
		/// so concurrent changes are not lost.
		/// </summary>
		public event EventHandler iomb
		{
			add
			{
				EventHandler eventHandler = aqr;
				EventHandler eventHandler2;
				do
				{
					eventHandler2 = eventHandler;
					EventHandler value2 = (EventHandler)Delegate.Combine(eventHandler2, value);
					eventHandler = Interlocked.CompareExchange(ref aqr, value2, eventHandler2);
				}
				while (eventHandler != eventHandler2);
			}
			remove
			{
				EventHandler eventHandler = aqr;
				EventHandler eventHandler2;
				do
				{
					eventHandler2 = eventHandler;
					EventHandler value2 = (EventHandler)Delegate.Remove(eventHandler2, value);
					eventHandler = Interlocked.CompareExchange(ref aqr, value2, eventHandler2);
				}
				while (eventHandler != eventHandler2);
			}
		}

		/// <summary>
		/// Raises iomb with this form as sender and no data; nothing happens when there are no
		/// subscribers.
		/// </summary>
		public void iomhx()
		{
			if (aqr != null)
			{
				aqr(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Lists the matching server files. If there are none, it shows "FileNotFound". Otherwise
		/// the iomb dialog copies them into the client's Log folder, and after an OK the local file
		/// is opened with its shell association if it exists.
		/// </summary>
		public void iomhy(string pathName, string fileName)
		{
			try
			{
				using (new WaitCursor())
				{
					IPdaServerManager2 ifaceMan = ioma as IPdaServerManager2;
					if (ifaceMan == null)
						return;

					IPdaServerFiles peerFileIface = ifaceMan.GetServerSideFileHandler();
					if (peerFileIface == null)
						return;

					ServerFileInfo[] serverFiles = peerFileIface.GetFilesInfo(pathName, fileName);

					if (serverFiles != null && serverFiles.Length > 0)
					{
						string logFolder = ClientPath.GetAbsolutePath("Log");

						using (iomb transmitDialog = new iomb(serverFiles, logFolder, peerFileIface))
						{
							if (transmitDialog.ShowDialog() == DialogResult.OK)
							{
								string file = Path.Combine(logFolder, fileName);
								if (File.Exists(file))
								{
									// Repaints the form before the external process starts.
									Update();

									Process.Start(new ProcessStartInfo(file));
								}
							}
						}
					}
					else
					{
						MessageBox.Show(this, global::iomf.ioma("FileNotFound"), "", MessageBoxButtons.OK, MessageBoxIcon.Error);
					}
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(this, ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Asks the server whether the path is usable for userName, with write access when
		/// requestwrite is set. It shows either the success text or the server's error message and
		/// returns that result; it returns false when there is no file handler or an exception
		/// occurs.
		/// </summary>
		public bool iomhz(string root, string path, string userName, bool requestwrite)
		{
			try
			{
				IPdaServerManager2 ifaceMan = ioma as IPdaServerManager2;
				if (ifaceMan == null)
					return false;

				IPdaServerFiles peerFileIface = ifaceMan.GetServerSideFileHandler();
				if (peerFileIface == null)
					return false;

				using (new WaitCursor())
				{
					bool ret = peerFileIface.TestPath(root, path, userName, requestwrite,
						out string errorMessage);
					if(ret)
						MessageBox.Show(this, global::iomf.ioma("PathOk"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
					else
						MessageBox.Show(this, errorMessage, "", MessageBoxButtons.OK, MessageBoxIcon.Error);

					return ret;
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(this, ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			return false;
		}

		/// <summary>
		/// Returns an empty array when there is no file handler or an exception occurs; otherwise
		/// it returns whatever GetFilesInfo gives.
		/// </summary>
		public ServerFileInfo[] iomia(string pathname, string filename)
		{
			ServerFileInfo[] ret = new ServerFileInfo[0];
			try
			{
				using (new WaitCursor())
				{
					IPdaServerManager2 ifaceMan = ioma as IPdaServerManager2;
					if (ifaceMan == null)
						return ret;

					IPdaServerFiles peerFileIface = ifaceMan.GetServerSideFileHandler();
					if (peerFileIface == null)
						return ret;

					ret = peerFileIface.GetFilesInfo(pathname, filename);
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(this, ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			return ret;
		}

		/// <summary>
		/// Returns true only when the local folder already matches the server listing. Every false
		/// path that clears local files also returns false, whether or not the following download
		/// completes.
		/// </summary>
		public bool iomib(string localPath, string pathname, params string[] filename)
		{
			if (String.IsNullOrEmpty(localPath))
				return false;
			// Created up front so that EnumerateFiles in iomic and iomid has a folder to read.
			if (!Directory.Exists(localPath))
				Directory.CreateDirectory(localPath);
			

			IPdaServerManager2 ifaceMan = ioma as IPdaServerManager2;
			if (ifaceMan == null)
				return false;

			IPdaServerFiles peerFileIface = ifaceMan.GetServerSideFileHandler();
			if (peerFileIface == null)
				return false;

			ServerFileInfo[] serverFiles;
			string ext = "";
			// Joins the patterns into one filter; for example "*.a" and "*.b" become "*.a;*.b". An
			// empty array leaves ext as "".
			for(int i = 0; i < filename.Length; ++i)
			{
				if (i == 0)
					ext = filename[i];
				else
					ext += ";" + filename[i];
			}

			serverFiles = peerFileIface.GetFilesInfo(pathname, ext);

			if (serverFiles == null || serverFiles.Length == 0)
			{
				iomic(localPath, filename);
				return false;
			}

			if (!iomid(localPath, filename, serverFiles))
			{
				iomic(localPath, filename);
				iomie(localPath, peerFileIface, serverFiles);
				return false;
			}
			return true;
		}

		/// <summary>
		/// Deletes every local file matching each pattern. A failed delete is logged and skipped,
		/// so one locked file does not stop the rest.
		/// </summary>
		protected void iomic(string localPath, string[] extensions)
		{
			foreach (string ext in extensions)
			{
				foreach (string file in Directory.EnumerateFiles(localPath, ext))
				{
					try { File.Delete(file); }
					catch (Exception ex)
					{
						qualeliaLogger.DebugFormat("Failed to delete file {0}: {1}", file, ex.Message);
					}
				}
			}
		}

		/// <summary>
		/// Pairs each local file with a server entry by file name (case-sensitive) and requires
		/// equal UTC write times. Matched entries are removed, so an entry cannot match twice; a
		/// file hit by two overlapping patterns therefore fails the second time. For example,
		/// server {a,b} and local {a} leaves b in info, so the result is false.
		/// </summary>
		protected bool iomid(string localPath, string[] extensions, ServerFileInfo[] serverFiles)
		{
			List<ServerFileInfo> info = new List<ServerFileInfo>(serverFiles);

			foreach (string ext in extensions)
			{
				foreach (string file in Directory.EnumerateFiles(localPath, ext))
				{
					string basename = Path.GetFileName(file);
					ServerFileInfo serverInfo = null;
					for (int k = 0; k < info.Count; ++k)
					{
						if (Path.GetFileName(info[k].LocalFileName) == basename)
						{
							serverInfo = info[k];
							info.RemoveAt(k);
							break;
						}
					}

					if (serverInfo == null)
						return false;

					if(serverInfo.LastWriteTimeUtc != File.GetLastWriteTimeUtc(file))
						return false;//different filestamp
				}
			}
			return info.Count == 0; //info need to be empty
		}

		/// <summary>
		/// True only when the transfer dialog closes with OK; the dialog is disposed either way.
		/// </summary>
		protected bool iomie(string localPath, IPdaServerFiles peerFiles, ServerFileInfo[] serverFiles)
		{
			using (iomb transmitDialog = new iomb(serverFiles, localPath, peerFiles))
			{
				if (transmitDialog.ShowDialog() != DialogResult.OK)
				{
					return false;
				}
			}
			return true;
		}
		
		/// <summary>
		/// Opens the iomc dialog for the given files and ignores its result; it returns silently
		/// when there is no file handler.
		/// </summary>
		public void iomig(string localPath, params string[] files)
		{
			IPdaServerManager2 ifaceMan = ioma as IPdaServerManager2;
			if (ifaceMan == null)
				return;

			IPdaServerFiles peerFileIface = ifaceMan.GetServerSideFileHandler();
			if (peerFileIface == null)
				return;

			using (var dlg = new iomc(files, localPath, peerFileIface))
			{
				dlg.ShowDialog();
			}
		}
		/// <summary>
		/// Image indexes refer to aoy. The four export items share the handler iomgx and differ
		/// only in their iocagu Tag.
		/// </summary>
		private void iomih()
		{
			aqs = (ToolStripButton)apg.Items.Add(global::iomf.ioma("Menu.New"), aoy.Images[1], iomfy);
			aqs.DisplayStyle = ToolStripItemDisplayStyle.Image;
			aqt = (ToolStripButton)apg.Items.Add(global::iomf.ioma("Menu.Load"), aoy.Images[2], iomfz);
			aqt.DisplayStyle = ToolStripItemDisplayStyle.Image;
            aqu = (ToolStripButton)apg.Items.Add(global::iomf.ioma("Menu.LoadInSimMode"), aoy.Images[15], iomir);
            aqu.DisplayStyle = ToolStripItemDisplayStyle.Image;
			aqv = (ToolStripButton)apg.Items.Add(global::iomf.ioma("Menu.Save"), aoy.Images[3], iomgc);
			aqv.DisplayStyle = ToolStripItemDisplayStyle.Image;
			aqw = (ToolStripButton)apg.Items.Add(global::iomf.ioma("Menu.Import"), aoy.Images[13], iomgs);
			aqw.DisplayStyle = ToolStripItemDisplayStyle.Image;

			aqx = new ToolStripSplitButton();
			aqx.ButtonClick += iomgw;
			aqx.DisplayStyle = ToolStripItemDisplayStyle.Image;
			arb = (ToolStripMenuItem)aqx.DropDown.Items.Add(global::iomf.ioma("Menu.Export"), aoy.Images[14], iomgx);
			arb.Tag = iocagu.All;
            aqy = (ToolStripMenuItem)aqx.DropDown.Items.Add(global::iomf.ioma("Menu.ExportModules"), aoy.Images[16], iomgx);
			aqy.Tag = iocagu.IOModules;
            aqz = (ToolStripMenuItem)aqx.DropDown.Items.Add(global::iomf.ioma("Menu.ExportGroups"), aoy.Images[17], iomgx);
			aqz.Tag = iocagu.ModuleGroups;
			ara = (ToolStripMenuItem)aqx.DropDown.Items.Add(global::iomf.ioma("Menu.ExportInspectraProfiles"), aoy.Images[18], iomgx);
			ara.Tag = iocagu.InspectraProfiles;
			apg.Items.Add(aqx);

			// The split button starts out showing the item whose mode is stored under the profile
			// key "ExportMode"; any unknown stored value falls back to All.
			switch ((iocagu)qualelia.Utility.Profiler.ReadProfileInt("IOManager", "ExportMode", (int)iocagu.All))
			{
				case iocagu.IOModules: aqx.Tag = aqy.Tag; aqx.Image = aqy.Image; aqx.Text = aqy.Text; break;
				case iocagu.ModuleGroups: aqx.Tag = aqz.Tag; aqx.Image = aqz.Image; aqx.Text = aqz.Text; break;
				case iocagu.InspectraProfiles: aqx.Tag = ara.Tag; aqx.Image = ara.Image; aqx.Text = ara.Text; break;
				default: aqx.Tag = arb.Tag; aqx.Image = arb.Image; aqx.Text = arb.Text; break;
			}

			apg.Items.Add(new ToolStripSeparator());

            // index + n addresses image n of SignalTreeImageList when that list fills the tail of
            // aoy. For example, 80 images in aoy and 60 tree images give index 20, so the Hardware
            // button uses aoy image 33, which is tree image 13.
            int index = aoy.Images.Count - qualelia.IoConfiguration.SignalTreeImageList.List.Images.Count;

			arc = (ToolStripButton)apg.Items.Add(global::iomf.ioma("Hardware"), aoy.Images[index + 13], iomgl);
			arc.DisplayStyle = ToolStripItemDisplayStyle.Text;
			arc.ToolTipText = global::iomf.ioma("Menu.Hardware");

			ard = (ToolStripButton)apg.Items.Add(global::iomf.ioma("Groups"), aoy.Images[index + 2], iomgl);
			ard.DisplayStyle = ToolStripItemDisplayStyle.Text;
			ard.ToolTipText = global::iomf.ioma("Menu.Groups");

			are = (ToolStripButton)apg.Items.Add(global::iomf.ioma("Outputs"), aoy.Images[index + 58], iomgl);
			are.DisplayStyle = ToolStripItemDisplayStyle.Text;
			are.ToolTipText = global::iomf.ioma("Menu.Alarms");

			apg.Items.Add(new ToolStripSeparator());

			arf = (ToolStripButton)apg.Items.Add(global::iomf.ioma("Menu.Copy"), aoy.Images[7], iomgq);
			arf.DisplayStyle = ToolStripItemDisplayStyle.Image;
			arg = (ToolStripButton)apg.Items.Add(global::iomf.ioma("Menu.Paste"), aoy.Images[10], iomgr);
			arg.DisplayStyle = ToolStripItemDisplayStyle.Image;

		}

		/// <summary>
		/// Adds four hidden 20×20 buttons at the top right of apc, each placed 3 px below the
		/// previous one's Bottom, so they must be created in this order. Their tops land at 3, 26,
		/// 49 and 72. Each has its own Click handler, and all share MouseEnter iomam.
		/// </summary>
		private void iomii()
		{
			arh = new System.Windows.Forms.Button();
			arh.Image = qualelia.Client.IOManagerResources.iombfl;
			arh.Size = new System.Drawing.Size(20,20);
			arh.Location = new Point(apc.Width - arh.Width - 3, 3);
			arh.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			arh.Visible = false;
			aoq.SetToolTip(arh, global::iomf.ioma("GroupUpTooltip"));
			apc.Controls.Add(arh);
			arh.Click += iomil;
			arh.MouseEnter += iomam;
						
			ari = new System.Windows.Forms.Button();
			ari.Image = qualelia.Client.IOManagerResources.iomkr;
			ari.Size = new System.Drawing.Size(20,20);
			ari.Location = new Point(apc.Width - ari.Width - 3, arh.Bottom + 3);
			ari.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			ari.Visible = false;
			aoq.SetToolTip(ari, global::iomf.ioma("GroupDownTooltip"));
			apc.Controls.Add(ari);
			ari.Click += iomim;
			ari.MouseEnter += iomam;
			
			arj = new System.Windows.Forms.Button();
			arj.Image = qualelia.Client.IOManagerResources.iomatd;
			arj.Size = new System.Drawing.Size(20,20);
			arj.Location = new Point(apc.Width - arj.Width - 3, ari.Bottom + 3);
			arj.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			arj.Visible = false;
			aoq.SetToolTip(arj, global::iomf.ioma("GroupDeleteTooltip"));
			apc.Controls.Add(arj);
			arj.Click += iomin;
			arj.MouseEnter += iomam;

			ark = new System.Windows.Forms.Button();
			ark.Image = qualelia.Client.IOManagerResources.iomjx;
			ark.Size = new System.Drawing.Size(20,20);
			ark.Location = new Point(apc.Width - ark.Width - 3, arj.Bottom + 3);
			ark.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			ark.Visible = false;
			aoq.SetToolTip(ark, global::iomf.ioma("GroupDeleteInvalidTooltip"));
			apc.Controls.Add(ark);
			ark.Click += iomio;
			ark.MouseEnter += iomam;
		}
		
		/// <summary>
		/// Moves all four buttons to one left edge, leaving room for a visible vertical scrollbar.
		/// For example, width 300 gives 277, or 260 with a 17 px scrollbar. Only arh's width is
		/// used, since all four are 20 px wide.
		/// </summary>
		private void iomij(object a, EventArgs e)
		{
			int left = apc.Width - arh.Width - 3;
			if (apc.VScroll.Visible)
				left -= apc.VScroll.Width;
			arh.Left = left;
			ari.Left = left;
			arj.Left = left;
			ark.Left = left;
		}
	}
