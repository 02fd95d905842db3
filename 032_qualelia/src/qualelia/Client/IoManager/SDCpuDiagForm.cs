/*
 * Runs a status dialog for an SDC request: it polls an ISDCRequestInfoProvider once a second and
 * mirrors the result into a progress control and a tree. It ends by calling the editor's Okay with
 * a continue mode. That mode comes from the countdown running out, from a successful check shown
 * for about two seconds, from the Disable or Abort button, from a null result, or from an
 * exception, which aborts. ValidationOk and CurrentlyBusy set m_done, and OnClosing refuses to
 * close until it is set, so the form cannot go away before the editor is told a mode.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using qualelia.IoConfiguration;
using Crownwood.DotNetMagic.Controls;
using qualelia.Client.IoManager.Properties;


namespace qualelia.Client.IoManager
{
    public class SDCpuDiagForm : System.Windows.Forms.Form
    {
        private Button btAbort;
        private System.Windows.Forms.Timer Timertimer;
        private Button btDisable;
        private System.ComponentModel.IContainer components;
        private TreeControl tree;
        private Panel pnlTimer;
        private OkEditorUserControl m_timerProgress;

        private qualelia.ISDCRequestInfoProvider m_provider;
        /// <summary>
        /// m_okHit and m_okMode record a decision to finish on the next tick. m_done marks that
        /// Okay has already been called, after which ticks do nothing.
        /// </summary>
        private bool m_okHit;
        private ContinueModeEnum m_okMode;
        private bool m_done;
        private SDCpuEditorBase m_editor;
        private string m_status;
        private string m_error;

        public SDCpuDiagForm(bool tdc, ISDCRequestInfoProvider provider, SDCpuEditorBase editor)
        {
            InitializeComponent();
            m_editor = editor;
            m_provider = provider;
            m_okHit = false;
            m_done = false;
            m_okMode = ContinueModeEnum.Continue;
            m_timerProgress = new OkEditorUserControl();

            pnlTimer.Controls.Add(m_timerProgress);
            tree.ImageList = ImageMan.Images;

            m_status = Resources.strStatus + " : ";
            m_error = Resources.error;

            // The caption from resources is a format string; its placeholder receives TDC or
            // Simadyn-D depending on tdc.
            if (tdc)
                Text = String.Format(Text, "TDC");
            else
                Text = String.Format(Text, "Simadyn-D");
        }
        #region Windows Form Designer generated code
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
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SDCpuDiagForm));
            this.btAbort = new System.Windows.Forms.Button();
            this.Timertimer = new System.Windows.Forms.Timer(this.components);
            this.tree = new Crownwood.DotNetMagic.Controls.TreeControl();
            this.btDisable = new System.Windows.Forms.Button();
            this.pnlTimer = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // btAbort
            // 
            resources.ApplyResources(this.btAbort, "btAbort");
            this.btAbort.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btAbort.Name = "btAbort";
            this.btAbort.Click += new System.EventHandler(this.btAbort_Click);
            // 
            // Timertimer
            // 
            this.Timertimer.Interval = 1000;
            this.Timertimer.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // tree
            // 
            resources.ApplyResources(this.tree, "tree");
            this.tree.FocusNode = null;
            this.tree.HotBackColor = System.Drawing.Color.Empty;
            this.tree.HotForeColor = System.Drawing.Color.Empty;
            this.tree.LabelEdit = false;
            this.tree.Name = "tree";
            this.tree.SelectedNode = null;
            this.tree.SelectedNoFocusBackColor = System.Drawing.SystemColors.Control;
            this.tree.SelectMode = Crownwood.DotNetMagic.Controls.SelectMode.OnMouseDown;
            // 
            // btDisable
            // 
            resources.ApplyResources(this.btDisable, "btDisable");
            this.btDisable.Name = "btDisable";
            this.btDisable.Click += new System.EventHandler(this.btDisable_Click);
            // 
            // pnlTimer
            // 
            resources.ApplyResources(this.pnlTimer, "pnlTimer");
            this.pnlTimer.Name = "pnlTimer";
            // 
            // SDCpuDiagForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pnlTimer);
            this.Controls.Add(this.btAbort);
            this.Controls.Add(this.tree);
            this.Controls.Add(this.btDisable);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SDCValidationForm";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.ResumeLayout(false);

        }
        #endregion



        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            UpdateInfo();
            // The first poll runs synchronously on load, and the timer carries on from there.
            Timertimer.Enabled = true;
        }

        private CSDCRequestInfo UpdateInfo()
        {
            CSDCRequestInfo info = m_provider.GetInfo();
            if (info == null)
            {
                return info;
            }
            // Progress value encoding: int.MinValue when everything is OK, the remaining seconds
            // while some remain, and -1 once the countdown has run out without success.
            if (info.AllOk)
            {
                m_timerProgress.Value = int.MinValue;
            }
            else if (info.SecondsRemaining > 0)
            {
                m_timerProgress.Value = info.SecondsRemaining;
            }
            else
            {
                m_timerProgress.Value = -1;
            }
            UpdateTreeNodes(info);
            return info;
        }

        private void UpdateTreeNodes(CSDCRequestInfo info)
        {
            // Without a global error, the tree shows a single root with the status text and an OK
            // or error icon, and no children. With one, the root shows the error text and the
            // provider's node hierarchy sits under it.
            if (!info.GlobalError)
            {
                Node rootNode = tree.Nodes.Count > 0 ? tree.Nodes[0] : null;
                if (rootNode == null)
                {
                    rootNode = new Node("", ImageMan.iError);
                    tree.Nodes.Add(rootNode);
                }
                rootNode.Text = m_status + info.Status;
                rootNode.ImageIndex = info.AllOk ? ImageMan.iOk : ImageMan.iError;
                rootNode.Nodes.Clear();
            }
            else
            {
                Node errNode = tree.Nodes.Count > 0 ? tree.Nodes[0] : null;
                if (errNode == null)
                {
                    errNode = new Node(m_error, ImageMan.iInfo);
                    tree.Nodes.Add(errNode);
                }
                else
                {
                    errNode.Text = m_error;
                    errNode.ImageIndex = ImageMan.iInfo;
                }
                UpdateTreeNodeData(errNode, info.Nodes);
            }
            // Only the first top-level node is used, so any extra top-level nodes are removed.
            while (tree.Nodes.Count > 1)
            {
                tree.Nodes.RemoveAt(tree.Nodes.Count - 1);
            }
        }


        /// <summary>
        /// Reuses child nodes by position, adds nodes that are missing, expanding the parent when
        /// it does so, and removes surplus ones. Empty data clears all children.
        /// </summary>
        private void UpdateTreeNodeData(Node node, ArrayList data)
        {
            if (data.Count == 0)
            {
                node.Nodes.Clear();
                return;
            }
            for (int i = 0; i < data.Count; i++)
            {
                CSDCRequestInfo.SDCNode infoNode = (CSDCRequestInfo.SDCNode)data[i];
                Node child = null;
                if (node.Nodes.Count > i)
                {
                    child = node.Nodes[i];
                    child.Text = infoNode.Text;
                    child.ImageIndex = infoNode.ImageIndex;
                }
                else
                {
                    child = new Node(infoNode.Text, infoNode.ImageIndex);
                    node.Nodes.Add(child);
                    node.Expand();
                }
                // Recursion syncs each child's own subtree. For example, three existing children
                // against two data entries updates the first two, recurses into each, and then the
                // loop below drops the third.
                UpdateTreeNodeData(child, infoNode.Children);
            }
            while (node.Nodes.Count > data.Count)
            {
                node.Nodes.RemoveAt(node.Nodes.Count - 1);
            }
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            // The timer is stopped first so a slow poll cannot overlap the next tick. Every path
            // that keeps polling re-enables it at the end.
            Timertimer.Enabled = false;

            if (m_done)
            {
                return;
            }

            try
            {
                // Set on the previous tick when everything was OK, so the success state stays
                // visible for the 2000 ms interval before the dialog finishes.
                if (m_okHit)
                {
                    ValidationOk(m_okMode);
                    return;
                }

                CSDCRequestInfo info = UpdateInfo();
                if (info == null)
                {
                    qualelia.Logging.qualeliaLogger.Log(qualelia.Logging.Level.Exception, "SDC info was null --> closing info dialog");
                    ValidationOk(ContinueModeEnum.Continue);
                    return;
                }

                // Once time is up, the outcome is Continue if all is OK, Disable if the provider
                // allows automatic disabling, otherwise Abort.
                if (info.SecondsRemaining <= 0)
                {
                    if (info.AllOk)
                    {
                        ValidationOk(ContinueModeEnum.Continue);
                    }
                    else
                    {
                        if (info.AutoDisable)
                        {
                            ValidationOk(ContinueModeEnum.Disable);
                        }
                        else
                        {
                            ValidationOk(ContinueModeEnum.Abort);
                        }
                    }
                    return;
                }
                // The Disable button is offered only while a global error is reported.
                btDisable.Visible = info.GlobalError;
                if (info.AllOk)
                {
                    m_okHit = true;
                    m_okMode = ContinueModeEnum.Continue;
                    Timertimer.Interval = 2000;
                    btDisable.Enabled = false;
                    btAbort.Enabled = false;
                }
                Timertimer.Enabled = true;
            }
            catch (Exception ex)
            {
                qualelia.Logging.qualeliaLogger.DebugFormat("Error in SDC info dialog : {0}", ex.Message);
                // Any failure while polling ends the dialog as an abort.
                btAbort_Click(this, EventArgs.Empty);
            }

        }

        private void btDisable_Click(object sender, EventArgs e)
        {
            ValidationOk(ContinueModeEnum.Disable);
        }

        private void btAbort_Click(object sender, EventArgs e)
        {
            ValidationOk(ContinueModeEnum.Abort);
        }

        private void ValidationOk(ContinueModeEnum mode)
        {
            m_done = true;
            Timertimer.Enabled = false;
            m_editor.Okay(mode, m_provider);
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Ends the dialog like an abort but passes no provider; the text argument is not used.
        /// </summary>
        public void CurrentlyBusy(string text)
        {
            m_done = true;
            Timertimer.Enabled = false;
            m_editor.Okay(ContinueModeEnum.Abort, null);
            DialogResult = DialogResult.OK;
        }

        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            // Closing is cancelled until a mode has been reported, which blocks the close box
            // before then.
            e.Cancel = !m_done;
            base.OnClosing(e);
        }
    }

}
