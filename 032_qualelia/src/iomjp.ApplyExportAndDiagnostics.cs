/*
 * Saves, exports and imports the form's I/O configuration (apr), applies it to the connected
 * server, and tears the form down when it closes. Saving to a .zip stores two entries, an indented
 * XML document and a full text dump, while other extensions go straight to the configuration's own
 * writer. Applying goes through a short-lived iomdf helper; on success the applied state becomes
 * the new baseline in app/apq and ConfigurationApplied fires. Closing is decided by the aqj and
 * aqh flags together with iomgg, then cleanup detaches shared handlers and writes tree selection
 * and layout to the profile. Imports and exports pass conflicts and choices to the user through
 * task dialogs, and an import can remember the answer.
 */
using qualelia;
using qualelia.Logging;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using Crownwood.DotNetMagic.Controls;
using cytaRio.Shared;
using cytaRio.Shared.Gui.Controls;


public partial class iomjp : Form, iomie, iocamf, iocame, IEditPreprocessors
{
    #region Internal methods

    /// <summary>
    /// Writes the configuration to fileName; flag is passed unchanged to iocbp or iocbo. The
    /// extension test ignores case, so "CFG.ZIP" also takes the archive branch.
    /// </summary>
    private void iomgd(string fileName, bool flag)
    {
        if (string.Compare(Path.GetExtension(fileName), ".zip", true) == 0)
        {
            XmlDocument xmlDocument = this.apr.iocbp(flag);
            XmlWriterSettings xmlWriterSettings = new XmlWriterSettings();
            // CloseOutput is false so that closing xmlWriter flushes the XML but leaves
            // memoryStream open to be rewound and read.
            xmlWriterSettings.CloseOutput = false;
            xmlWriterSettings.Indent = true;
            MemoryStream memoryStream = new MemoryStream();
            XmlWriter xmlWriter = XmlWriter.Create(memoryStream, xmlWriterSettings);
            xmlDocument.Save(xmlWriter);
            xmlWriter.Close();
            // Rewinds so the update path reads the XML from its start; the new-archive path reads
            // the buffer directly and does not depend on the position.
            memoryStream.Seek(0L, SeekOrigin.Begin);
            MemoryStream memoryStream2 = new MemoryStream();
            StreamWriter streamWriter = new StreamWriter(memoryStream2, Encoding.UTF8);
            this.apr.ioccn(streamWriter, iocagu.All, null);
            // Flush pushes the UTF-8 text into memoryStream2 before it is read; the writer is not
            // disposed because that would also close the stream.
            streamWriter.Flush();
            memoryStream2.Seek(0L, SeekOrigin.Begin);
            // An existing archive is updated in place, so its other entries are kept and only the
            // two fixed names are written, on CommitUpdate.
            if (File.Exists(fileName))
            {
                using (ICSharpCode.SharpZipLib.Zip.ZipFile zipFile = new ICSharpCode.SharpZipLib.Zip.ZipFile(fileName))
                {
                    zipFile.BeginUpdate();
                    zipFile.Add(new cq(memoryStream), "CurrentIoConfig.io");
                    zipFile.Add(new cq(memoryStream2), "IoConfig.txt");
                    zipFile.CommitUpdate();
                }
            }
            else
            {
                using (ICSharpCode.SharpZipLib.Zip.ZipOutputStream zipOutputStream = new ICSharpCode.SharpZipLib.Zip.ZipOutputStream(File.Create(fileName)))
                {
                    // A new archive is created with compression level 7 and classic headers (Zip64
                    // off), holding exactly the two entries below.
                    zipOutputStream.SetLevel(7);
                    zipOutputStream.UseZip64 = ICSharpCode.SharpZipLib.Zip.UseZip64.Off;
                    zipOutputStream.PutNextEntry(new ICSharpCode.SharpZipLib.Zip.ZipEntry("CurrentIoConfig.io"));
                    // GetBuffer returns the whole backing array, which can be longer than the
                    // data, so Length limits the bytes written.
                    zipOutputStream.Write(memoryStream.GetBuffer(), 0, (int)memoryStream.Length);
                    zipOutputStream.PutNextEntry(new ICSharpCode.SharpZipLib.Zip.ZipEntry("IoConfig.txt"));
                    zipOutputStream.Write(memoryStream2.GetBuffer(), 0, (int)memoryStream2.Length);
                }
            }
        }
        else
        {
            this.apr.iocbo(fileName, flag);
        }
    }

    /// <summary>
    /// Checks the save dialog's choice before it closes. An existing .zip gets a message about
    /// putting the I/O configuration into that project, and any other existing file gets a plain
    /// overwrite question.
    /// </summary>
    private void iomge(object sender, CancelEventArgs e)
    {
        string fileName = this.aop.FileName;
        if (File.Exists(fileName))
        {
            string text;
            if (string.Compare(Path.GetExtension(fileName), ".zip", true) == 0)
            {
                text = global::iomf.ioma("OverwriteIoInProject", fileName);
            }
            else
            {
                text = global::iomf.ioma("OverwriteFile", fileName);
            }
            if (MessageBox.Show(this, text, this.aop.Title, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1) == DialogResult.No)
            {
                // Cancelling leaves the save dialog open so the user can choose another name.
                e.Cancel = true;
            }
        }
    }

    /// <summary>
    /// aov is usable only while both arl and arm are false, and apf always follows aov's state.
    /// </summary>
    private void iomgf()
    {
        this.aov.Enabled = (!this.arl && !this.arm);
        this.apf.Enabled = this.aov.Enabled;
    }

    /// <summary>
    /// Decides whether the form may close, returning true to allow it. Whenever closing is allowed
    /// it sets aqh, so iomgm does not ask a second time.
    /// </summary>
    private bool iomgg()
    {
        this.iomfv();
        // A prompt appears only if aov is enabled and iomk() is true. Otherwise the form closes
        // without a question.
        if (this.aov.Enabled && this.iomk())
        {
            // With no server connection the configuration cannot be applied. Yes runs the apf
            // handler (iomgc) before closing, No closes without it, and Cancel calls iomfw and
            // keeps the form open.
            if (!this.aqn.Connected)
            {
                string text = global::iomf.ioma("ConfigurationModifiedApplyNotConnected");
                DialogResult dialogResult = MessageBox.Show(this, text, this.Text, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Exclamation);
                if (dialogResult == DialogResult.Yes)
                {
                    this.iomgc(this.apf, EventArgs.Empty);
                    this.aqh = true;
                    return true;
                }
                if (dialogResult == DialogResult.No)
                {
                    this.aqh = true;
                    return true;
                }
                this.iomfw();
                return false;
            }
            else
            {
                string text2 = global::iomf.ioma("ConfigurationModifiedApply");
                DialogResult dialogResult2 = MessageBox.Show(this, text2, this.Text, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Exclamation);
                if (dialogResult2 == DialogResult.Yes)
                {
                    // The conflict handler is attached only while SetNewIoConfiguration runs and
                    // is detached before the helper is disposed. apr is passed by ref because the
                    // helper may hand back a different configuration object.
                    global::iomdf iomdf = new global::iomdf(this.aqn);
                    iomdf.HDConflictRequest += this.iomit;
                    qualelia.IAcqIoConfig acqIoConfig = this.apr;
                    bool result = iomdf.SetNewIoConfiguration(ref acqIoConfig);
                    iomdf.HDConflictRequest -= this.iomit;
                    iomdf.Dispose();
                    this.apr = (acqIoConfig as iocagx);
                    if (result)
                    {
                        this.aqh = true;
                        return true;
                    }
                    // After a failed apply the form stays open and the view is rebuilt.
                    this.RefreshView(true, true);
                    return false;
                }
                else
                {
                    if (dialogResult2 == DialogResult.No)
                    {
                        this.aqh = true;
                        return true;
                    }
                    // Holding Shift while choosing Cancel also runs ioml before iomfw.
                    if (Control.ModifierKeys.HasFlag(Keys.Shift))
                    {
                        this.ioml();
                    }
                    this.iomfw();
                    return false;
                }
            }
        }
        else
        {
            this.aqh = true;
            return true;
        }
    }

    /// <summary>
    /// With true, iomgj closes the dialog with DialogResult.OK after a successful apply.
    /// </summary>
    private void iomgh(object sender, EventArgs e)
    {
        this.iomgj(true);
    }

    /// <summary>
    /// With false, the configuration is applied but the dialog stays open.
    /// </summary>
    private void iomgi(object sender, EventArgs e)
    {
        this.iomgj(false);
    }

    /// <summary>
    /// Applies apr to the connected server. Nothing happens while aqn is not connected. A cancelled
    /// prompt, a non-zero plugin result or a plugin exception ends the method before anything is
    /// sent.
    /// </summary>
    private void iomgj(bool closeOnSuccess)
    {
        this.iomfv();
        this.apr.iocay();
        if (this.aqn.Connected)
        {
            // When the server is running and iomk() is false, the user is asked whether to apply
            // anyway. The answer can be remembered in the registry, and anything other than Yes
            // stops here.
            if (this.aqn.IsRunning() && !this.iomk() && global::iomh.ioma(@"Software\qualelia\cytaRio\Client\MessageBoxes", "DoNotShowConfigurationNotModifiedOnOK", DialogResult.No, global::iomf.ioma("DoNotAskMeAgain"), this, global::iomf.ioma("ConfigurationNotModifiedStillApply"), this.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2, false) != DialogResult.Yes)
            {
                // For OK, the dialog still closes with DialogResult.OK even though nothing was
                // applied.
                if (closeOnSuccess)
                {
                    this.aqh = true;
                    base.DialogResult = DialogResult.OK;
                }
                Node selectedNode = this.apc.SelectedNode;
                // Clears the tree selection and sets the same node again, so the selection is
                // processed afresh without the node changing.
                this.apc.ClearSelection();
                this.apc.SelectedNode = selectedNode;
                return;
            }
            // A running server whose apr.ioccx.iocaf holds a real date (not DateTime.MinValue)
            // gets an extra warning, defaulting to No. No cancels the apply.
            if (this.aqn.IsRunning() && this.apr.ioccx.iocaf != DateTime.MinValue && MessageBox.Show(this, qualelia.Client.IOManagerResources.iombgo, this.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2) == DialogResult.No)
            {
                return;
            }
            // The validation plugin runs only when both arr and the baseline apq exist. It
            // compares the baseline and the edited configuration, written as original.io and
            // modified.io into the client temp folder, and any non-zero result cancels the apply.
            if (this.arr != null && this.apq != null)
            {
                try
                {
                    string absolutePath = qualelia.Utility.ClientPath.GetAbsolutePath("temp");
                    string text = Path.Combine(absolutePath, "original.io");
                    iocagx.ioccd(this.apq).iocbo(text, false);
                    string text2 = Path.Combine(absolutePath, "modified.io");
                    this.apr.iocbo(text2, false);
                    qualeliaLogger.DebugFormat("Showing I/O config validation plugin with files {0} and {1}", new object[]
                    {
                        text,
                        text2
                    });
                    int num = this.arr.Validate(text, text2);
                    qualeliaLogger.DebugFormat("I/O config validation plugin returned {0}", new object[]
                    {
                        num
                    });
                    if (num != 0)
                    {
                        return;
                    }
                }
                catch (Exception ex)
                {
                    qualeliaLogger.DebugFormat("Exception in validation plugin: {0}", new object[]
                    {
                        ex
                    });
                    MessageBox.Show(this, ex.Message, this.arr.GetName(), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return;
                }
            }
            global::iomdf iomdf = new global::iomdf(this.aqn);
            iomdf.HDConflictRequest += this.iomit;
            qualelia.IAcqIoConfig acqIoConfig = this.apr;
            bool flag = iomdf.SetNewIoConfiguration(ref acqIoConfig);
            iomdf.HDConflictRequest -= this.iomit;
            iomdf.Dispose();
            this.apr = (acqIoConfig as iocagx);
            // Only a successful apply with closeOnSuccess closes the dialog. A failed apply, and a
            // successful Apply-only, both continue below.
            if (flag && closeOnSuccess)
            {
                this.aqh = true;
                base.DialogResult = DialogResult.OK;
                return;
            }
            Stopwatch stopwatch = new Stopwatch();
            stopwatch.Start();
            // The state that was just applied becomes the new baseline; after a failed apply the old
            // one stays, so the edit still counts as unapplied. apq comes from the apply
            // helper when it supplies one, otherwise from a fresh snapshot of apr.
            if (flag)
            {
                this.app = this.apr.ioccx();
                if (iomdf.CompressedConfiguration != null)
                {
                    this.apq = iomdf.CompressedConfiguration;
                }
                else
                {
                    this.apq = this.apr.ioccc();
                }
            }
            stopwatch.Stop();
            stopwatch.Reset();
            // Records the selected node path and the tree's node states for the current view index
            // apl, the same snapshot taken on close.
            string absoluteNodePath = (this.apc.SelectedNode != null) ? this.apc.SelectedNode.FullPath : null;
            this.apn[(int)this.apl] = absoluteNodePath;
            this.apo[(int)this.apl] = global::iomi.ioma(this.apc).ToArray();
            // Also reached after a failed apply, so ConfigurationApplied subscribers are notified
            // whenever this point is hit.
            if (this.aqi != null)
            {
                this.aqi(this, EventArgs.Empty);
            }
            this.RefreshView(false, true);
        }
    }

    /// <summary>
    /// Lock-free event accessors: each builds a new delegate chain and swaps it into aqi with
    /// CompareExchange. If another thread changed aqi in between, the loop retries with the fresh
    /// value.
    /// </summary>
    public event EventHandler ConfigurationApplied
    {
        add
        {
            EventHandler e = this.aqi;
            EventHandler eventHandler;
            do
            {
                eventHandler = e;
                EventHandler value2 = (EventHandler)Delegate.Combine(eventHandler, value);
                e = Interlocked.CompareExchange<EventHandler>(ref this.aqi, value2, eventHandler);
            }
            while (e != eventHandler);
        }
        remove
        {
            EventHandler e = this.aqi;
            EventHandler eventHandler;
            do
            {
                eventHandler = e;
                EventHandler value2 = (EventHandler)Delegate.Remove(eventHandler, value);
                e = Interlocked.CompareExchange<EventHandler>(ref this.aqi, value2, eventHandler);
            }
            while (e != eventHandler);
        }
    }

    private void iomgk(object sender, EventArgs e)
    {
        this.Close();
    }

    /// <summary>
    /// Maps toolbar buttons arc, ard and are to cp.iomb, cp.iomc and cp.iome through iomu. iomfv
    /// runs first, and any other sender is ignored.
    /// </summary>
    private void iomgl(object sender, EventArgs e)
    {
        if (!(sender is ToolStripButton toolStripButton))
        {
            return;
        }
        this.iomfv();
        if (toolStripButton == this.arc)
        {
            this.iomu(cp.iomb, true, true, false);
            return;
        }
        if (toolStripButton == this.ard)
        {
            this.iomu(cp.iomc, true, true, false);
            return;
        }
        if (toolStripButton == this.are)
        {
            this.iomu(cp.iome, true, true, false);
        }
    }

    /// <summary>
    /// Closing handler. A set aqj cancels exactly one close attempt and is cleared. Otherwise iomgg
    /// decides unless aqh already allows the close. The cleanup below runs only when the close goes
    /// ahead.
    /// </summary>
    private void iomgm(object sender, CancelEventArgs e)
    {
        if (this.aqj)
        {
            this.aqj = false;
            e.Cancel = true;
            return;
        }
        if (!this.aqh)
        {
            e.Cancel = !this.iomgg();
        }
        else
        {
            e.Cancel = false;
        }
        if (!e.Cancel)
        {
            // Detaches the "PanelHW" panel from this manager, if one is registered, before the
            // shared caches and diagnose providers are cleared.
            qualelia.Manager.PanelHW iomkm = this.apk["PanelHW"] as qualelia.Manager.PanelHW;
            if (iomkm != null)
            {
                iomkm.IOManager = null;
            }
            OPCModuleControl.ClearDiagList();
            if (this.aqm != null)
            {
                this.aqm.DeleteOPCDiagnoseProvider();
            }
            iomyg.ioma();
            qualelia.ServerConfig.DpmsDeviceControl.ClearDeviceCache();
            qualelia.Controls.CanDeviceControl.ClearDeviceClassCodeMapping();
            Iec61850SymbolBrowser.DisposeConnections();
            qualelia.UserControls.ModuleDiagControls.GenericDeviceModuleDiag.FlexDiagRequest.ClearAll();
            if (this.apk.ContainsKey("qualeliaCaptureCAMModuleControl"))
            {
                (this.apk["qualeliaCaptureCAMModuleControl"] as qualelia.Client.IoManager.qualeliaCaptureCAMModuleControl)?.ExitControl();
            }
            if (this.aqm != null)
            {
                this.aqm.DeleteDiagnoseProvider();
            }
            (this.aqm as IIoManager2)?.DeleteProvider(typeof(IPdaDatFileReader));
            (this.aqm as IIoManager2)?.DeleteProvider(typeof(IOpcUADiagnoseProvider));
            // apt is static, so the handlers this form attached are removed and apt is cleared.
            // Otherwise the shared object would keep calling into the closed form.
            if (iomjp.apt != null)
            {
                iomjp.apt.ioma -= this.iomee;
                iomjp.apt.iomb -= this.iomeh;
                iomjp.apt.iomc -= this.iomem;
                iomjp.apt.iomd -= this.iomen;
                iomjp.apt.iome -= this.iomep;
                iomjp.apt.iomj -= this.iomer;
                iomjp.apt.iomf -= this.iomes;
                iomjp.apt.iomg -= this.iomet;
                iomjp.apt.iomh -= this.iomfi;
                iomjp.apt.iomi -= this.iomfj;
                iomjp.apt.iomk -= this.iomfm;
                iomjp.apt.ioml -= this.iomgy;
                iomjp.apt.iomm -= this.iomgz;
                iomjp.apt.iomn -= this.iomfo;
                iomjp.apt.iomo -= this.iomfn;
                iomjp.apt.iomq -= this.iomfa;
                iomjp.apt.iomp -= this.iomez;
                iomjp.apt.iomr -= this.iomey;
                iomjp.apt.ioms -= this.iomex;
                iomjp.apt.iomu -= this.iomfq;
                iomjp.apt.iomt -= this.iomfr;
                iomjp.apt.iomw -= this.iomfe;
                iomjp.apt.iomv -= this.iomfd;
                iomjp.apt.iomx -= this.iomfg;
                iomjp.apt.iomy -= this.iomek;
                iomjp.apt.iomz -= this.iomfs;
                iomjp.apt.iomaa -= this.iomft;
                iomjp.apt.iomab -= this.iomfu;
                iomjp.apt.iomad -= this.iomeu;
                iomjp.apt.iomac -= this.iomev;
            }
            iomjp.apt = null;
            iomads.ioma.ioma();
            qualelia.Utility.FormStateSerializer.SaveSettings(this, "IOManager");
            qualelia.Utility.Profiler.WriteProfileInt("IOManager", "TreeWidth", this.aoz.Width);
            // The current view's selection is captured only while the tree still exists. The
            // ImageList is then detached from the tree.
            if (!this.apc.IsDisposed)
            {
                string absoluteNodePath = (this.apc.SelectedNode != null) ? this.apc.SelectedNode.FullPath : null;
                this.apn[(int)this.apl] = absoluteNodePath;
                this.apo[(int)this.apl] = global::iomi.ioma(this.apc).ToArray();
                this.apc.ImageList = null;
            }
            if (!this.iomd)
            {
                // Saves each view's selection and node states, starting at index 1, unless iomd is
                // set. A null selection is saved as an empty string.
                for (int i = 1; i < this.apn.Length; i++)
                {
                    qualelia.Utility.Profiler.WriteProfileString("IOManager", "SelectedNode" + i.ToString(), (this.apn[i] == null) ? "" : this.apn[i]);
                    if (this.apo[i] != null)
                    {
                        try
                        {
                            qualelia.Utility.Profiler.WriteProfileMultiString("IOManager", "NodeStates" + i.ToString(), this.apo[i]);
                        }
                        catch (Exception ex)
                        {
                            qualeliaLogger.DebugFormat("Error writing {0} I/O manager node states to the registry: {1}", new object[]
                            {
                                this.apo[i].Length,
                                ex.Message
                            });
                        }
                    }
                }
            }
            // When arm is false, the server-side edit session is ended through
            // IIoManagerCompressedXml, if aqm implements it.
            if (!this.arm)
            {
                (this.aqm as IIoManagerCompressedXml)?.StopEditing();
            }
        }
        // Runs on every close attempt, including cancelled ones.
        cytaRio.Shared.Gui.Controls.Grid.RepositoryItemExpressionEdit.ClearLastSelectedBuffers();
    }

    /// <summary>
    /// Returns the control from ioof on the first child of aox. Returns null when aox is empty or
    /// that child is not an iomig.
    /// </summary>
    internal Control iomgn()
    {
        if (this.aox.Controls.Count == 0)
        {
            return null;
        }
        iomig iomig = this.aox.Controls[0] as iomig;
        if (iomig == null)
        {
            return null;
        }
        return iomig.ioof();
    }

    /// <summary>
    /// aos is disabled for the length of the handler and enabled again at the end. apd.iomb is
    /// written only when apr.ioccr() reports a different value.
    /// </summary>
    private void iomgo(object sender, EventArgs e)
    {
        this.aos.Enabled = false;
        if (this.apr != null && this.apd != null)
        {
            int num = this.apr.ioccr();
            if (num != this.apd.iomb)
            {
                this.apd.iomb = num;
            }
        }
        this.iomgp();
        this.aos.Enabled = true;
    }

    /// <summary>
    /// Enables the copy (arf) and paste (arg) buttons from the active view's ICopyPasteHandler;
    /// with no handler, both are disabled. Enabled is written only when it changes.
    /// </summary>
    private void iomgp()
    {
        bool flag = false;
        bool flag2 = false;
        ICopyPasteHandler copyPasteHandler = this.iomgn() as ICopyPasteHandler;
        if (copyPasteHandler != null)
        {
            flag = copyPasteHandler.CanCopy();
            flag2 = copyPasteHandler.CanPaste();
        }
        if (this.arf != null && this.arf.Enabled != flag)
        {
            this.arf.Enabled = flag;
        }
        if (this.arg != null && this.arg.Enabled != flag2)
        {
            this.arg.Enabled = flag2;
        }
    }

    private void iomgq(object sender, EventArgs e)
    {
        ICopyPasteHandler copyPasteHandler = this.iomgn() as ICopyPasteHandler;
        if (copyPasteHandler == null)
        {
            return;
        }
        copyPasteHandler.Copy();
    }

    private void iomgr(object sender, EventArgs e)
    {
        ICopyPasteHandler copyPasteHandler = this.iomgn() as ICopyPasteHandler;
        if (copyPasteHandler == null)
        {
            return;
        }
        copyPasteHandler.Paste();
    }

    /// <summary>
    /// Imports a configuration file into apr. aqk is reset to Ask so that a choice remembered in an
    /// earlier import does not carry over.
    /// </summary>
    private void iomgs(object sender, EventArgs e)
    {
        OpenFileDialog openFileDialog = new OpenFileDialog();
        openFileDialog.DefaultExt = "txt";
        openFileDialog.Filter = global::iomf.ioma("IoImportFileFilter");
        openFileDialog.AddExtension = true;
        openFileDialog.Title = this.aqw.Text;
        if (openFileDialog.ShowDialog(this) == DialogResult.OK)
        {
            this.aqk = iocagv.Ask;
            this.apr.ModuleImportConflict += this.iomgt;
            this.apr.GroupImportConflict += this.iomgu;
            try
            {
                // The conflict handlers are attached only for this import. Every exception is
                // caught, so they are always detached afterwards. configPath changes only on
                // success.
                this.apr.iocch(openFileDialog.FileName, true);
                this.configPath = openFileDialog.FileName;
                this.RefreshView(true, true);
            }
            catch (Exception ex)
            {
                // Exceptions with an empty message are not shown; the view is still refreshed.
                if (!string.IsNullOrEmpty(ex.Message))
                {
                    MessageBox.Show(ex.Message);
                }
                this.RefreshView(false, true);
            }
            this.apr.ModuleImportConflict -= this.iomgt;
            this.apr.GroupImportConflict -= this.iomgu;
        }
        openFileDialog.Dispose();
    }

    /// <summary>
    /// Resolves a module clash during import. A module with the same name and type as the existing
    /// one is always replaced without asking.
    /// </summary>
    private iocagv iomgt(iocalv imported, iocalv existing)
    {
        if (imported.Name == existing.Name && imported.iojn == existing.iojn)
        {
            return iocagv.Replace;
        }
        // flag is set when the types differ and the existing type matches iocaov.ioca or
        // iocgc.ioca. Replace is then not offered, and a remembered Replace falls back to asking.
        bool flag = imported.iojn != existing.iojn && (iocaov.ioca(existing.iojn) || iocgc.ioca(existing.iojn));
        if (flag && this.aqk == iocagv.Replace)
        {
            this.aqk = iocagv.Ask;
        }
        if (this.aqk != iocagv.Ask)
        {
            return this.aqk;
        }
        // Options are joined with "|" for the command box. The resources can hold the escaped
        // sequence \n, which is turned into real line breaks.
        StringBuilder stringBuilder = new StringBuilder();
        if (!flag)
        {
            stringBuilder.Append(global::iomf.ioma("ModuleImportConflictReplace", existing.Name, imported.Name));
            stringBuilder.Append("|");
        }
        stringBuilder.Append(global::iomf.ioma("ModuleImportConflictSkip", imported.Name));
        stringBuilder.Append("|");
        stringBuilder.Append(global::iomf.ioma("ModuleImportConflictAddWithNew", new object[]
        {
            existing.Name,
            imported.Name,
            existing.ModuleNr,
            imported.ModuleNr
        }));
        stringBuilder.Append("|");
        stringBuilder.Append(global::iomf.ioma("ModuleImportConflictAddWithOld", new object[]
        {
            existing.Name,
            imported.Name,
            existing.ModuleNr,
            imported.ModuleNr
        }));
        string options = stringBuilder.ToString().Replace("\\n", "\n");
        int num = qualelia.View.Utility.TaskDialog.cTaskDialog.ShowCommandBox(this, this.aqw.Text, global::iomf.ioma("ModuleImportConflictMain", existing.ModuleNr), global::iomf.ioma("ModuleImportConflictContent", new object[]
        {
            existing.Name,
            existing.ModTypeAsString,
            imported.Name,
            imported.ModTypeAsString
        }), "", "", global::iomf.ioma("ModuleImportConflictVerification"), options, true, qualelia.View.Utility.TaskDialog.eSysIcons.Warning, qualelia.View.Utility.TaskDialog.eSysIcons.Information);
        // Shifts the index when Replace was left out, so it matches the case numbers. Example:
        // with flag set, the first option shown (Skip) returns 0, becomes 1 and maps to Skip. A
        // negative index stays negative and becomes Cancel.
        if (flag && num >= 0)
        {
            num++;
        }
        iocagv result = iocagv.Cancel;
        switch (num)
        {
            case 0:
                result = iocagv.Replace;
                break;
            case 1:
                result = iocagv.Skip;
                break;
            case 2:
                result = iocagv.AddWithNew;
                break;
            case 3:
                result = iocagv.AddWithOld;
                break;
        }
        // With the verification box ticked, the choice (Cancel included) is kept in aqk and reused
        // for the rest of this import.
        if (qualelia.View.Utility.TaskDialog.cTaskDialog.VerificationChecked)
        {
            this.aqk = result;
        }
        return result;
    }

    /// <summary>
    /// Group conflicts go through the shared prompt with the first option allowed.
    /// </summary>
    private iocagw iomgu(IEnumerable<string> names)
    {
        return iomgv(this, this.aqw.Text, names, true);
    }

    /// <summary>
    /// Asks how to handle clashing group names. Only the first 10 names are listed, and a "..."
    /// line marks any more. names is enumerated twice, once for the list and once for the count.
    /// </summary>
    public static iocagw iomgv(IWin32Window owner, string title, IEnumerable<string> names, bool yesSelectionPossible)
    {
        string imageKey = string.Join(Environment.NewLine, names.Take(10));
        if (names.Count<string>() > 10)
        {
            imageKey += "\r\n...";
        }
        string options;
        if (yesSelectionPossible)
        {
            options = qualelia.Client.IOManagerResources.iomaea + "|" + qualelia.Client.IOManagerResources.iomadz + "|" + qualelia.Client.IOManagerResources.iomaec;
        }
        else
        {
            options = qualelia.Client.IOManagerResources.iomadz + "|" + qualelia.Client.IOManagerResources.iomaec;
        }
        options = options.Replace("\\n", "\n");
        int num = qualelia.View.Utility.TaskDialog.cTaskDialog.ShowCommandBox(owner, title, qualelia.Client.IOManagerResources.iomaeb, imageKey, "", "", "", options, false, qualelia.View.Utility.TaskDialog.eSysIcons.Question, qualelia.View.Utility.TaskDialog.eSysIcons.Warning);
        // With only two options, the index is raised by one so it keeps the three-option
        // numbering. Example: picking the first of two options (index 0) returns value 1.
        if (!yesSelectionPossible)
        {
            num++;
        }
        return (iocagw)num;
    }

    /// <summary>
    /// Exports in the mode stored in aqx.Tag and saves that mode to the profile. Profiles of type
    /// Limited are never offered.
    /// </summary>
    private void iomgw(object sender, EventArgs e)
    {
        this.iomfv();
        qualelia.Utility.Profiler.WriteProfileInt("IOManager", "InspectraProfileExportMode", (int)(iocagu)this.aqx.Tag);
        iocagu iocagu = (iocagu)this.aqx.Tag;
        List<cytaRio.Shared.ProfileBase> list = (from pp in ((cytaRio.Shared.ProfileManagerBase)this.apr.iocdh).PublicProfiles
                                                where pp.Type != cytaRio.Shared.ProfileType.Limited
                                                select pp).ToList<cytaRio.Shared.ProfileBase>();
        List<cytaRio.Shared.ProfileBase> list2 = new List<cytaRio.Shared.ProfileBase>();
        // The profile picker appears only when at least one profile is eligible. Otherwise the
        // export runs with an empty list. Cancelling a picker ends the export.
        if (iocagu == iocagu.InspectraProfiles && list.Count > 0)
        {
            using (global::iomapd iomapd = new global::iomapd(list))
            {
                iomapd.StartPosition = FormStartPosition.CenterParent;
                if (iomapd.ShowDialog(this) != DialogResult.OK)
                {
                    return;
                }
                list2.AddRange(iomapd.ioma());
            }
        }
        List<iocalv> list3 = null;
        if (iocagu == iocagu.Modules)
        {
            using (global::iomei iomei = new global::iomei())
            {
                iomei.ioma(this.ioma, null);
                if (iomei.ShowDialog(this) != DialogResult.OK)
                {
                    return;
                }
                list3 = iomei.ioma();
            }
        }
        using (SaveFileDialog saveFileDialog = new SaveFileDialog())
        {
            saveFileDialog.DefaultExt = "txt";
            saveFileDialog.Filter = global::iomf.ioma("TextFileFilter");
            saveFileDialog.AddExtension = true;
            saveFileDialog.Title = this.aqx.Text;
            saveFileDialog.OverwritePrompt = true;
            saveFileDialog.ValidateNames = true;
            if (saveFileDialog.ShowDialog(this) == DialogResult.OK)
            {
                try
                {
                    if (iocagu == iocagu.InspectraProfiles)
                    {
                        this.apr.ioccm(saveFileDialog.FileName, list2);
                    }
                    else
                    {
                        // In any mode other than Modules, list3 stays null.
                        this.apr.ioccl(saveFileDialog.FileName, (iocagu)this.aqx.Tag, list3);
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
            }
        }
    }

    /// <summary>
    /// The chosen menu item becomes aqx's default, taking its tag, image and text, and the export
    /// then runs at once.
    /// </summary>
    private void iomgx(object sender, EventArgs e)
    {
        if (!(sender is ToolStripItem toolStripItem))
        {
            return;
        }
        this.aqx.Tag = toolStripItem.Tag;
        this.aqx.Image = toolStripItem.Image;
        this.aqx.Text = toolStripItem.Text;
        this.iomgw(sender, e);
    }

    /// <summary>
    /// Exports the module behind the selected tree node. It returns quietly when that node does not
    /// carry an iocals.
    /// </summary>
    private void iomgy(object sender, EventArgs e)
    {
        // With no node selected there is no module to export.
        iomls iomls = this.apc.SelectedNode?.Tag as iomls;
        if (iomls == null)
        {
            return;
        }
        iocals iocals = iomls.ioma as iocals;
        if (iocals == null)
        {
            return;
        }
        this.iomfv();
        iocalv ioca = iocals.ioca;
        iocapb iocapb = ioca as iocapb;
        // When the module is an iocapb with a non-null ioed, ioed is exported in its place.
        if (iocapb != null && iocapb.ioed != null)
        {
            ioca = iocapb.ioed;
        }
        List<iocalv> list = new List<iocalv>();
        list.Add(ioca);
        // A Global module also exports the modules linked through its first link. Duplicates are
        // skipped.
        if (ioca.iojn == qualelia.IoConfiguration.ModuleType.Global)
        {
            foreach (iocals iocals2 in (ioca.Links[0] as ioczw).ioca)
            {
                if (!list.Contains(iocals2.ioca))
                {
                    list.Add(iocals2.ioca);
                }
            }
        }
        using (SaveFileDialog saveFileDialog = new SaveFileDialog())
        {
            saveFileDialog.DefaultExt = "txt";
            saveFileDialog.Filter = global::iomf.ioma("TextFileFilter");
            saveFileDialog.AddExtension = true;
            saveFileDialog.Title = this.aqx.Text;
            saveFileDialog.OverwritePrompt = true;
            saveFileDialog.ValidateNames = true;
            string text = ioca.DisplayName + "." + saveFileDialog.DefaultExt;
            foreach (char oldChar in Path.GetInvalidFileNameChars())
            {
                text = text.Replace(oldChar, '_');
            }
            saveFileDialog.FileName = text;
            if (saveFileDialog.ShowDialog(this) == DialogResult.OK)
            {
                try
                {
                    this.apr.ioccl(saveFileDialog.FileName, iocagu.Modules, list);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
            }
        }
    }

    /// <summary>
    /// Exports a set of modules picked in iomei. The module of the selected node, if any, is
    /// preselected. Cancelling the picker ends the export.
    /// </summary>
    private void iomgz(object sender, EventArgs e)
    {
        this.iomfv();
        List<iocalv> list;
        using (global::iomei iomei = new global::iomei())
        {
            iomei.ioma(this.ioma, (this.apc.SelectedNode?.Tag as iomls)?.ioma);
            if (iomei.ShowDialog(this) != DialogResult.OK)
            {
                return;
            }
            list = iomei.ioma();
        }
        using (SaveFileDialog saveFileDialog = new SaveFileDialog())
        {
            saveFileDialog.DefaultExt = "txt";
            saveFileDialog.Filter = global::iomf.ioma("TextFileFilter");
            saveFileDialog.AddExtension = true;
            saveFileDialog.Title = this.aqx.Text;
            saveFileDialog.OverwritePrompt = true;
            saveFileDialog.ValidateNames = true;
            if (saveFileDialog.ShowDialog(this) == DialogResult.OK)
            {
                try
                {
                    this.apr.ioccl(saveFileDialog.FileName, iocagu.Modules, list);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
            }
        }
    }
    #endregion

    #region Operation

    /// <summary>
    /// Lists OPC servers on host using account. Returns null when ioma is null or no OPC diagnose
    /// provider can be created.
    /// </summary>
    public string[] iolb(string host, qualelia.UserAccount account)
    {
        if (this.ioma == null)
        {
            return null;
        }
        IOPCDiagnoseProvider iopcDiagnoseProvider = this.aqm.CreateOPCDiagnoseProvider();
        if (iopcDiagnoseProvider != null)
        {
            return iopcDiagnoseProvider.BrowseOPCServers(host, account);
        }
        return null;
    }

    /// <summary>
    /// Makes sure the server can be used for diagnostics. Write rights are always required. When
    /// iomhv() is true, the Start right and the user's consent to stop are also needed. Returns
    /// true only when there is nothing to stop or the stop succeeded.
    /// </summary>
    public bool iomha()
    {
        if (!this.LoggedOnUser.HasRight(PdaServerRightsFlag.WriteRights))
        {
            MessageBox.Show(this.ParentForm, global::iomf.ioma("ErrNoRight"), this.Text, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            return false;
        }
        if (this.iomhv())
        {
            if (!this.LoggedOnUser.HasRight(PdaServerRightsFlag.Start))
            {
                MessageBox.Show(this.ParentForm, global::iomf.ioma("ErrNoRight"), this.Text, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return false;
            }
            if (MessageBox.Show(this.ParentForm, global::iomf.ioma("RequestServerStop"), this.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
            {
                bool flag = false;
                do
                {
                    try
                    {
                        // The retry flag is cleared on each pass, so the loop repeats only after
                        // the user agrees to overrule a stop prevention. Any other error is shown
                        // and ends with false.
                        flag = false;
                        this.aqn.Stop();
                        return true;
                    }
                    catch (qualelia.IoConfiguration.StopPreventionException ex)
                    {
                        string text = ex.Message + "\r\n\r\n" + global::iomf.ioma("OverruleStopPrevention");
                        if (MessageBox.Show(this, text, qualelia.Client.IOManagerResources.iombab, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                        {
                            (this.aqm.CreateDiagnoseProvider() as qualelia.IDiagnoseProvider2)?.DoCommand(qualelia.DiagCommandType.EnableStopPrevention, null);
                            flag = true;
                        }
                    }
                    catch (Exception ex2)
                    {
                        MessageBox.Show(this, ex2.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    }
                }
                while (flag);
            }
            return false;
        }
        return true;
    }

    /// <summary>
    /// Returns a new diagnose provider. Returns null when aqn or aqm is missing, or when
    /// stopIfRunning is set and iomha does not allow continuing.
    /// </summary>
    public qualelia.IDiagnoseProvider iomhb(bool stopIfRunning)
    {
        if (this.aqn == null || this.aqm == null)
        {
            return null;
        }
        if (stopIfRunning && !this.iomha())
        {
            return null;
        }
        return this.aqm.CreateDiagnoseProvider();
    }

    #endregion
}
