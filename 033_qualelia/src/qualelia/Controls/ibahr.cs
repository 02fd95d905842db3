/*
 * Edits the profile list of an archiver configuration: profiles are listed on the left and the
 * selected one is shown in an editor panel chosen by its profile type, with its name, lock state
 * and per-level linked-signal counts. iomax loads a configuration, and iomay commits the current
 * profile through PerformOk. Moving the selection commits the previous profile before the next one
 * is opened, so m_oldProfile and m_curProfCtrl must stay paired with the editor last shown.
 * Profiles can be added with a type picked from the split-button menu, deleted (first stripping
 * every signal that points at them from the known level kinds), renamed with a duplicate check,
 * and reordered. Each change to the list is reported to the hosting ibagn dialog.
 */
using System.Windows.Forms;

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;

using qualelia.Server.Archiver;
using System.Text;
using qualelia.IoConfiguration;
using qualelia.Client.Properties;
using qualelia.Client;
using System.Collections;

namespace qualelia.Controls
{
    /// <summary>
    /// Implements iomeg so the host can push a configuration in (iomax) and pull the edits back out
    /// (iomay).
    /// </summary>
    internal class ibahr : UserControl, iomeg
    {
        /// <summary>
        /// One row of the profile-type table: the type, its display text and icon, and the data
        /// store types it can feed, which are drawn as small icons next to the text.
        /// </summary>
        private class profileType
        {
            public ProfileType profType;
            public string desc;
            public Image profIcon;
            public DataStoreType[] storetypesSupported;
            public profileType(ProfileType profType, string desc, Image profIcon, DataStoreType[] storetypesSupported)
            {
                this.profType = profType;
                this.desc = desc;
                this.profIcon = profIcon;
                this.storetypesSupported = storetypesSupported;
            }
        }

        /// <summary>
        /// Split-button menu entry for one profile type; the profileType is kept in Tag so
        /// OnProfileTypeMenuClick can read it back from the sender.
        /// </summary>
        private class ProfileMenuItem : ToolStripMenuItem
        {
            private profileType profInfo;

            public ProfileMenuItem(profileType profInfo, EventHandler onClick)
                : base(profInfo.desc, profInfo.profIcon, onClick)
            {
                this.profInfo = profInfo;
                this.Tag = profInfo;
            }

            /// <summary>
            /// Draws the supported store-type icons right-aligned after the normal item painting, 2
            /// px apart with a 4 px right margin; e.g. with 16 px images (step 18) and five store
            /// types on a 200 px item, x starts at 200 - 90 - 4 = 106 and icons land at 106, 124,
            /// 142, 160 and 178.
            /// </summary>
            protected override void OnPaint(PaintEventArgs e)
            {
                base.OnPaint(e);
                ImageList images = ibagn.Instance.TreeImages;
                int step = images.ImageSize.Width + 2;
                int x = this.Width - profInfo.storetypesSupported.Length * step - 4;
                int y = 2;
                foreach (DataStoreType storeType in profInfo.storetypesSupported)
                {
                    images.Draw(e.Graphics, x, y, ibagn.GetStoreTypeImage(storeType));
                    x += step;
                }
            }
        }

        /// <summary>
        /// Read-only display of a profile type that paints its own text plus the same right-aligned
        /// store-type icons as the menu; it takes the place of the designer's tbTypeDummy.
        /// </summary>
        private class TextBoxImages : TextBox
        {
            private profileType m_profType;

            public TextBoxImages()
            {
                // UserPaint makes WinForms route painting through OnPaint below, so the
                // background, text and icons are drawn here instead of by the native edit box.
                this.SetStyle(ControlStyles.UserPaint, true);
            }

            /// <summary>
            /// Setting a different profileType updates Text to its description; null clears the
            /// text and suppresses the icons in OnPaint.
            /// </summary>
            public profileType profTypeValue
            {
                get
                {
                    return m_profType;
                }
                set
                {
                    if (m_profType != value)
                    {
                        m_profType = value;
                        this.Text = m_profType != null ? m_profType.desc : "";
                    }
                }
            }

            protected override void OnPaint(PaintEventArgs e)
            {
                base.OnPaint(e);
                // The whole client area is repainted with the control colour before the text, so
                // the box looks read-only whatever state the base drew.
                e.Graphics.FillRectangle(SystemBrushes.Control, this.ClientRectangle);
                TextRenderer.DrawText(e.Graphics, this.Text, this.Font, new Point(-2, 1), SystemColors.ControlText);
                // With no type assigned only the (empty) text is drawn.
                if (m_profType == null)
                    return;

                ImageList images = ibagn.Instance.TreeImages;
                int step = images.ImageSize.Width + 2;
                // Same layout rule as ProfileMenuItem.OnPaint, but drawn at y = 0 to fit the text
                // box height.
                int x = this.Width - m_profType.storetypesSupported.Length * step - 4;
                int y = 0;
                foreach (DataStoreType storeType in m_profType.storetypesSupported)
                {
                    images.Draw(e.Graphics, x, y, ibagn.GetStoreTypeImage(storeType));
                    x += step;
                }
            }
        }

        /// <summary>
        /// Table of the profile types offered for new profiles; its order is the menu order, and
        /// StringtoProfileType looks types up here, so a type absent from the table (such as
        /// ProfileType.Nc) has no description or icon.
        /// </summary>
        private profileType[] m_profileArr = new profileType[] 
            {   new profileType(  ProfileType.Normal, 
                                qualelia.Client.Properties.Resources.ibabw, 
                                qualelia.Client.Properties.Resources.ibabv, 
                                new DataStoreType[]{    DataStoreType.File,
                                                        DataStoreType.HdTime,
                                                        DataStoreType.KafkaTime,
                                                        DataStoreType.MindSphere,
                                                        DataStoreType.Mqtt,
                                }
                ),

                new profileType(    ProfileType.Trigger,
                                qualelia.Client.Properties.Resources.ibabs,
                                qualelia.Client.Properties.Resources.ibabr,
                                new DataStoreType[]{    DataStoreType.File
                                }
                ),

                new profileType(    ProfileType.Cmw500,
                                qualelia.Client.Properties.Resources.ibabn,
                                qualelia.Client.Properties.Resources.ibabm,
                                new DataStoreType[]{    DataStoreType.ODBC
                                }
                ),

                new profileType(    ProfileType.Raw,
                                qualelia.Client.Properties.Resources.ibaby,
                                qualelia.Client.Properties.Resources.ibabx,
                                new DataStoreType[]{    DataStoreType.Database
                                }
                ),

                new profileType(    ProfileType.Length,
                                qualelia.Client.Properties.Resources.ibabq,
                                qualelia.Client.Properties.Resources.ibabp,
                                new DataStoreType[]{    DataStoreType.HdLength
                                }
                ),

            };

        private System.ComponentModel.IContainer components;
        private ibamp lbProfiles;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox tbLinked;
        private System.Windows.Forms.Panel pnlProfile;
        private qualelia.View.Utility.SplitButton m_addProfile;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox tbTypeDummy;
        /// <summary>
        /// Custom-painted replacement for tbTypeDummy, created in the constructor and showing the
        /// selected profile's type.
        /// </summary>
        private TextBoxImages m_tbTypeDummy;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox tbName;
        private System.Windows.Forms.Button btDelete;
        private System.Windows.Forms.Button btDown;
        private System.Windows.Forms.Button btUp;
        private System.Windows.Forms.ContextMenuStrip m_menu;

        /// <summary>
        /// One editor per profile type, created on first use in EditProfile and reused afterwards;
        /// they are disposed explicitly in Dispose because only the one currently in pnlProfile is
        /// a child control.
        /// </summary>
        private ibajm m_proc;
        private ibajo m_odbc;
        private ibajk m_eip;
        private ibaik m_plant;
        /// <summary>
        /// Same editor class as m_proc but created with true, used for ProfileType.Nc profiles.
        /// </summary>
        private ibajm m_pp;
        private ibajl m_opc;

        /// <summary>
        /// The profile opened by the last selection change; it is committed with PerformOk when the
        /// selection moves on.
        /// </summary>
        protected Profile m_oldProfile;

        public ibahr()
        {
            // The replacement text box copies the designer box's layout, so it must be built after
            // InitializeComponent; the designer box is then removed from its parent and disposed.
            InitializeComponent();
            m_tbTypeDummy = new TextBoxImages();
            m_tbTypeDummy.Location = tbTypeDummy.Location;
            m_tbTypeDummy.Size = tbTypeDummy.Size;
            m_tbTypeDummy.Anchor = tbTypeDummy.Anchor;
            m_tbTypeDummy.TabIndex = tbTypeDummy.TabIndex;
            m_tbTypeDummy.Enabled = tbTypeDummy.Enabled;
            tbTypeDummy.Parent.Controls.Add(m_tbTypeDummy);
            tbTypeDummy.Parent.Controls.Remove(tbTypeDummy);
            tbTypeDummy.Dispose();
            // Runs after InitializeComponent because it sets the image and menu of m_addProfile.
            InitSplitButtonMenu();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Detaches the current editor first, so each cached editor below is disposed once
                // by its own field and not again through the panel's child controls.
                pnlProfile.Controls.Clear();
                if (m_proc != null)
                {
                    m_proc.Dispose();
                    m_proc = null;
                }

                if (m_eip != null)
                {
                    m_eip.Dispose();
                    m_eip = null;
                }

                if (m_odbc != null)
                {
                    m_odbc.Dispose();
                    m_odbc = null;
                }

                if (m_plant != null)
                {
                    m_plant.Dispose();
                    m_plant = null;
                }

                if (m_pp != null)
                {
                    m_pp.Dispose();
                    m_pp = null;
                }

                if (m_opc != null)
                {
                    m_opc.Dispose();
                    m_opc = null;
                }

                // components also owns m_menu, created in InitSplitButtonMenu.
                if (components != null)
                {
                    components.Dispose();
                }

            }

            base.Dispose(disposing);

        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ibahr));
            this.label3 = new System.Windows.Forms.Label();
            this.tbLinked = new System.Windows.Forms.TextBox();
            this.pnlProfile = new System.Windows.Forms.Panel();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label2 = new System.Windows.Forms.Label();
            this.tbName = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.tbTypeDummy = new System.Windows.Forms.TextBox();
            this.m_addProfile = new qualelia.View.Utility.SplitButton();
            this.btDelete = new System.Windows.Forms.Button();
            this.btDown = new System.Windows.Forms.Button();
            this.btUp = new System.Windows.Forms.Button();
            this.lbProfiles = new ibamp();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // tbLinked
            // 
            resources.ApplyResources(this.tbLinked, "tbLinked");
            this.tbLinked.BackColor = System.Drawing.Color.LightGoldenrodYellow;
            this.tbLinked.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tbLinked.ForeColor = System.Drawing.Color.Blue;
            this.tbLinked.Name = "tbLinked";
            this.tbLinked.ReadOnly = true;
            // 
            // pnlProfile
            // 
            resources.ApplyResources(this.pnlProfile, "pnlProfile");
            this.pnlProfile.Name = "pnlProfile";
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.tbName);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.tbTypeDummy);
            this.groupBox1.Controls.Add(this.pnlProfile);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // tbName
            // 
            resources.ApplyResources(this.tbName, "tbName");
            this.tbName.Name = "tbName";
            this.tbName.TextChanged += new System.EventHandler(this.OnNameChange);
            this.tbName.Validating += new System.ComponentModel.CancelEventHandler(this.OnValidating);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // tbTypeDummy
            // 
            resources.ApplyResources(this.tbTypeDummy, "tbTypeDummy");
            this.tbTypeDummy.Name = "tbTypeDummy";
            this.tbTypeDummy.ReadOnly = true;
            // 
            // m_addProfile
            // 
            resources.ApplyResources(this.m_addProfile, "btAdd");
            this.m_addProfile.Name = "btAdd";
            this.m_addProfile.Click += new System.EventHandler(this.OnAddProfileClick);
            // 
            // btDelete
            // 
            resources.ApplyResources(this.btDelete, "btDelete");
            this.btDelete.Name = "btDelete";
            this.btDelete.Click += new System.EventHandler(this.OnDeleteProfileClick);
            // 
            // btDown
            // 
            resources.ApplyResources(this.btDown, "btDown");
            this.btDown.Name = "btDown";
            this.btDown.Click += new System.EventHandler(this.OnDownProfileClick);
            // 
            // btUp
            // 
            resources.ApplyResources(this.btUp, "btUp");
            this.btUp.Name = "btUp";
            this.btUp.Click += new System.EventHandler(this.OnUpProfileClick);
            // 
            // lbProfiles
            // 
            this.lbProfiles.AllowLabelEdit = false;
            resources.ApplyResources(this.lbProfiles, "lbProfiles");
            this.lbProfiles.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lbProfiles.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.lbProfiles.Name = "lbProfiles";
            this.lbProfiles.SelectedIndexChanged += new System.EventHandler(this.OnProfileSelectedIndexChanged);
            // 
            // ibahr
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btDelete);
            this.Controls.Add(this.btDown);
            this.Controls.Add(this.btUp);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.tbLinked);
            this.Controls.Add(this.m_addProfile);
            this.Controls.Add(this.lbProfiles);
            this.Controls.Add(this.label3);
            this.Name = "ArchiverProfilesCtrl";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        /// <summary>
        /// Builds the split-button menu from m_profileArr, one item per table row, and checks the
        /// item matching m_profileType (Normal on first build) while showing its icon on the
        /// button.
        /// </summary>
        void InitSplitButtonMenu()
        {
            if (components == null)
            {
                components = new System.ComponentModel.Container();
            }
            // Passing components ties the menu's lifetime to the container disposed in Dispose.
            m_menu = new System.Windows.Forms.ContextMenuStrip(components);
            foreach (profileType profType in m_profileArr)
            {
                ProfileMenuItem menuItem = new ProfileMenuItem(profType, OnProfileTypeMenuClick);


                if (profType.profType == m_profileType)
                {   //restore menu selection
                    menuItem.Checked = true;
                    m_addProfile.Image = profType.profIcon;

                }

                m_menu.Items.Add(menuItem);
            }
            m_addProfile.SplitMenuStrip = m_menu;
        }

        /// <summary>
        /// Returns the table row for a type, or null when the type is not in m_profileArr.
        /// </summary>
        private profileType StringtoProfileType(ProfileType prftype)
        {
            return m_profileArr.FirstOrDefault(prf => prf.profType == prftype);
        }




        /// <summary>
        /// The editor currently docked in pnlProfile; PerformOk writes through it, so it must be
        /// the editor of the profile being committed.
        /// </summary>
        private ibahq m_curProfCtrl;
        private ArchiverConfiguration m_currentConfig;
        /// <summary>
        /// Handed to the Trigger and Cmw500 editors when they are first created.
        /// </summary>
        private CIoConfig m_iocfg;

        /// <summary>
        /// Type used for the next added profile; changed by choosing an entry in the split-button
        /// menu.
        /// </summary>
        private ProfileType m_profileType = ProfileType.Normal;

        #region iomeg Members

        /// <summary>
        /// If the same configuration object comes back with the same profile count, only the
        /// current profile is reopened and the selection is kept; otherwise the list is rebuilt and
        /// the first profile selected.
        /// </summary>
        public void iomax(object configuration)
        {
            ibagr transfer = configuration as ibagr;

            if (m_currentConfig == transfer.ibab && lbProfiles.Items.Count == transfer.ibab.Profiles.Count)
            {
                EditProfile(CurrentProfile);
                return;
            }

            m_currentConfig = transfer.ibab;
            m_iocfg = transfer.amk;

            // BeginUpdate/EndUpdate suspend redrawing while the list is refilled one item at a
            // time.
            lbProfiles.BeginUpdate();
            lbProfiles.Items.Clear();
            for (int i = 0; i < m_currentConfig.Profiles.Count; ++i)
                lbProfiles.Items.Add(m_currentConfig.Profiles[i]);
            lbProfiles.EndUpdate();

            // select profile 0
            lbProfiles.SelectedIndex = 0;

            // Setting SelectedIndex may already have opened the profile through
            // OnProfileSelectedIndexChanged; this call opens it for the case where the index did
            // not change.
            EditProfile(CurrentProfile);
        }

        /// <summary>
        /// Commits the editor contents of the selected profile back into it; read-only or missing
        /// profiles are skipped by PerformOk.
        /// </summary>
        public void iomay()
        {
            this.PerformOk(CurrentProfile);
        }

        #endregion

        /// <summary>
        /// The selected list item as a Profile, or null when nothing is selected.
        /// </summary>
        protected Profile CurrentProfile
        {
            get
            {
                if (lbProfiles.SelectedIndex >= 0)
                    return lbProfiles.Items[lbProfiles.SelectedIndex] as Profile;
                return null;
            }
        }

        /// <summary>
        /// Shows curProfile in the editor for its type and sets the locked state: a profile is
        /// locked when it is ReadOnly or used by a locked level, which disables the name/editor
        /// group and the Delete button.
        /// </summary>
        protected void EditProfile(Profile curProfile)
        {
            if (curProfile == null)
                return;

            bool bLocked = curProfile.ReadOnly;
            bLocked |= IsProfileInUse(curProfile);

            ibahq profCtrl = null;

            // Editors are cached per type, so switching between two profiles of the same type
            // keeps the same control and only reloads its data.
            switch (curProfile.ProfileType)
            {
                case ProfileType.Normal:
                    // create ctrl
                    if (m_proc == null)
                        m_proc = new ibajm(false);

                    profCtrl = m_proc;
                    break;

                case ProfileType.Trigger:
                    // create ctrl
                    if (m_eip == null)
                        m_eip = new ibajk(m_iocfg);

                    profCtrl = m_eip;
                    break;

                case ProfileType.Raw:
                    // create ctrl
                    if (m_odbc == null)
                        m_odbc = new ibajo();

                    profCtrl = m_odbc;
                    break;

                case ProfileType.Length:
                    // create ctrl
                    if (m_plant == null)
                        m_plant = new ibaik();

                    profCtrl = m_plant;
                    break;

                case ProfileType.Nc:
                    // create ctrl
                    if (m_pp == null)
                        m_pp = new ibajm(true);

                    profCtrl = m_pp;
                    break;

                case ProfileType.Cmw500:
                    if (m_opc == null)
                        m_opc = new ibajl(m_iocfg);

                    profCtrl = m_opc;
                    break;
            }

            // instantiate new gui
            if (profCtrl != m_curProfCtrl)
            {
                pnlProfile.Controls.Clear();
                Control c = profCtrl as Control;
                c.Dock = DockStyle.Fill;
                pnlProfile.Controls.Add(c);
                m_curProfCtrl = profCtrl;
            }

            // Null for types missing from m_profileArr, which leaves the type box empty.
            profileType profType = StringtoProfileType(curProfile.ProfileType);

            m_tbTypeDummy.profTypeValue = profType;
            // Setting the text fires OnNameChange; because curProfile is the selected profile and
            // the text equals its name, that handler only resets m_profileNameChanged.
            tbName.Text = curProfile.Name;
            groupBox1.Enabled = !bLocked;

            // Loads the profile into the selected editor after the panel has been set up.
            m_curProfCtrl.ibbk(curProfile);


            btDelete.Enabled = !bLocked;

            lbProfiles.AllowLabelEdit = false;
            UpdateLinkedSignals();
            UpdateUpDownButtons();
        }

        /// <summary>
        /// Index 0 can never move and nothing can move into it: with four profiles, index 0 gets no
        /// buttons, 1 gets Down only, 2 gets both and 3 gets Up only.
        /// </summary>
        protected void UpdateUpDownButtons()
        {

            // enable/disable up/down
            int nIndex = lbProfiles.SelectedIndex;
            btUp.Enabled = (nIndex > 1);
            btDown.Enabled = (nIndex < lbProfiles.Items.Count - 1 && nIndex > 0);

        }

        /// <summary>
        /// Writes the editor contents into curProfile through m_curProfCtrl, so it must run before
        /// EditProfile switches to another profile's editor.
        /// </summary>
        protected void PerformOk(Profile curProfile)
        {
            if (curProfile == null || curProfile.ReadOnly)
                return;
            m_curProfCtrl.ibbl(curProfile);
        }

        /// <summary>
        /// True when the profile is referenced by a signal of a locked level: plain levels, the QDR
        /// level's MLs when the QDR level is locked, and locked HD time or HD length levels; only
        /// these level kinds are checked, and profiles are matched by reference.
        /// </summary>
        protected bool IsProfileInUse(Profile curProfile)
        {
            foreach (ArchiverLevelConfiguration level in m_currentConfig.Levels)
            {
                if (level.Locked)
                {
                    foreach (ArchiverSignal signal in level.Signals)
                    {
                        if (signal.Profile == curProfile)
                            return true;
                    }
                }
            }

            if (m_currentConfig.QdrLevel != null && m_currentConfig.QdrLevel.Locked)
            {
                foreach (ArchiverLevelConfiguration mlLevel in m_currentConfig.QdrLevel.MLs)
                {
                    foreach (ArchiverSignal signal in mlLevel.Signals)
                    {
                        if (signal.Profile == curProfile)
                            return true;
                    }
                }
            }

            foreach (var level in m_currentConfig.HDLevels)
            {
                if (level.Locked)
                {
                    switch (level.StoreType)
                    {
                        case DataStoreType.HdTime:
                            var hdTimeLevel = level as HDTimeArchiverLevelConfiguration;
                            foreach (ArchiverSignal signal in hdTimeLevel.Signals)
                            {
                                if (signal.Profile == curProfile)
                                    return true;
                            }
                            break;
                        case DataStoreType.HdLength:
                            var hdLengthLevel = level as HDLengthArchiverLevelConfiguration;
                            foreach (var ml in hdLengthLevel.MLs)
                            {
                                foreach (ArchiverSignal signal in ml.Signals)
                                {
                                    if (signal.Profile == curProfile)
                                        return true;
                                }
                            }
                            break;
                    }

                }
            }

            return false;
        }

        /// <summary>
        /// Counts the signals that use ourProfile, split by SignalId.Digital; null or empty signal
        /// lists give 0 and 0.
        /// </summary>
        protected void CountLinks(Profile ourProfile, IEnumerable<ArchiverSignal> signals, out int nanalogCount, out int ndigitalCount)
        {
            nanalogCount = 0; ndigitalCount = 0;
            if (signals != null && signals.Any())
            {
                foreach (ArchiverSignal signal in signals)
                {
                    if (signal.Profile == ourProfile)
                    {
                        if (signal.SignalId.Digital)
                            ++ndigitalCount;
                        else
                            ++nanalogCount;
                    }
                }
            }
        }

        /// <summary>
        /// Picks the "no signals" text when both counts are 0, otherwise formats both counts; e.g.
        /// 3 analog and 0 digital uses ProfileSignalsLinked with 3 and 0.
        /// </summary>
        protected string FormatLinksString(int nAnalogCount, int nDigitalCount)
        {
            if (nAnalogCount + nDigitalCount == 0)
                return ibalm.ibaa("ProfileNoSignalsLinked");
            else
                return ibalm.ibaa("ProfileSignalsLinked", nAnalogCount, nDigitalCount);
        }
        /// <summary>
        /// Builds one "name : counts" line per level showing how many signals use the selected
        /// profile, then fits the read-only box, adding a vertical scrollbar only when needed.
        /// </summary>
        protected void UpdateLinkedSignals()
        {
            StringBuilder sb = new StringBuilder();
            Profile currentProfile = CurrentProfile;

            List<ArchiverLevelConfiguration> listMLs = new List<ArchiverLevelConfiguration>();
            // QDR MLs are listed before the plain levels, which fixes the order of the first
            // lines.
            if (m_currentConfig.QdrLevel != null)
                listMLs.AddRange(m_currentConfig.QdrLevel.MLs);
            if (m_currentConfig.Levels.Length > 0)
                listMLs.AddRange(m_currentConfig.Levels);

            foreach (ArchiverLevelConfiguration level in listMLs)
            {
                int nAnalogCount, nDigitalCount;
                CountLinks(currentProfile, level.Signals, out nAnalogCount, out nDigitalCount);
                sb.AppendFormat("{0} : {1}\r\n", level.Name, FormatLinksString(nAnalogCount, nDigitalCount));
            }

            //handle HD recording
            foreach (HDArchiverLevelConfiguration level in m_currentConfig.HDLevels)
            {
                int nAnalogCount = 0;
                int nDigitalCount = 0;

                // HD length levels add up the counts of all their MLs into one line; store types
                // other than HD time and HD length produce no line.
                switch (level.StoreType)
                {
                    case DataStoreType.HdTime:
                        HDTimeArchiverLevelConfiguration lvl = level as HDTimeArchiverLevelConfiguration;
                        CountLinks(currentProfile, lvl.Signals, out nAnalogCount, out nDigitalCount);
                        break;
                    case DataStoreType.HdLength:

                        HDLengthArchiverLevelConfiguration mllvl = level as HDLengthArchiverLevelConfiguration;
                        foreach (var ml in mllvl.MLs)
                        {
                            int mlAnalogCount, mlDigitalCount;
                            CountLinks(currentProfile, ml.Signals, out mlAnalogCount, out mlDigitalCount);
                            nAnalogCount += mlAnalogCount;
                            nDigitalCount += mlDigitalCount;
                        }

                        break;
                    default:
                        continue; //skip this iteration, since we're not dealing with profiles for the current storetype
                }


                sb.AppendFormat("{0} : {1}\r\n", level.Name, FormatLinksString(nAnalogCount, nDigitalCount));


            }

            //handle db logging
            foreach (DBLevelConfiguration level in m_currentConfig.DBLevels)
            {
                //deal with timelevel
                if (level.StoreType == DataStoreType.ODBC)
                {
                    DBTimeLevelConfiguration lvl = level as DBTimeLevelConfiguration;
                    int nAnalogCount;
                    int nDigitalCount;

                    CountLinks(currentProfile, lvl.Signals, out nAnalogCount, out nDigitalCount);

                    string linkedSignalsString = FormatLinksString(nAnalogCount, nDigitalCount);
                    sb.AppendFormat("{0} : {1}\r\n", level.Name, linkedSignalsString);
                }
            }

            //handle mindsphere service
            foreach (MindSphereLevelConfiguration level in m_currentConfig.MindSphereLevels)
            {
                if (level.StoreType == DataStoreType.MindSphere)
                {

                    int nAnalogCount;
                    int nDigitalCount;

                    CountLinks(currentProfile, level.Signals, out nAnalogCount, out nDigitalCount);

                    string linkedSignalsString = FormatLinksString(nAnalogCount, nDigitalCount);
                    sb.AppendFormat("{0} : {1}\r\n", level.Name, linkedSignalsString);
                }
            }

            //handle mqtt service
            foreach (var level in m_currentConfig.MqttLevels)
            {
                if (level.StoreType == DataStoreType.Mqtt)
                {
                    int analogCount;
                    int digitalCount;

                    CountLinks(currentProfile, level.Signals, out analogCount, out digitalCount);

                    string linkedSignalsString = FormatLinksString(analogCount, digitalCount);
                    sb.AppendFormat("{0} : {1}\r\n", level.Name, linkedSignalsString);
                }
            }

            //handle Kafka service
            foreach (var level in m_currentConfig.KafkaLevels)
            {
                //deal with timelevel
                if (level.StoreType == DataStoreType.KafkaTime)
                {
                    var kafkaTimeLevel = level as KafkaTimeLevelConfiguration;
                    // A level of this store type that is not a KafkaTimeLevelConfiguration
                    // produces no line.
                    if (kafkaTimeLevel == null) continue;

                    int analogCount;
                    int digitalCount;

                    CountLinks(currentProfile, kafkaTimeLevel.Signals, out analogCount, out digitalCount);

                    string linkedSignalsString = FormatLinksString(analogCount, digitalCount);
                    sb.AppendFormat("{0} : {1}\r\n", level.Name, linkedSignalsString);
                }
            }



            string szLinks = sb.ToString();
            tbLinked.Text = szLinks;

            // Measures the text word-wrapped at the box width with unbounded height, so the
            // scrollbar appears only when the wrapped text is taller than the box.
            Size size = TextRenderer.MeasureText(szLinks, tbLinked.Font, new Size(tbLinked.Width, int.MaxValue), TextFormatFlags.WordBreak | TextFormatFlags.TextBoxControl);
            if (size.Height > tbLinked.Height)
                tbLinked.ScrollBars = ScrollBars.Vertical;
            else
                tbLinked.ScrollBars = ScrollBars.None;
        }

        #region Control Event Handlers

        /// <summary>
        /// Set by OnNameChange when the typed name differs from the profile's name, and cleared
        /// once OnValidating accepts it.
        /// </summary>
        bool m_profileNameChanged = false;

        /// <summary>
        /// Commits the previously opened profile before opening the new selection, so edits go
        /// through the editor that showed them.
        /// </summary>
        private void OnProfileSelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Set by MoveItem while items are swapped, so reordering neither commits nor reopens a
            // profile.
            if (m_fIgnoreProfileChange)
                return;

            if (m_oldProfile != null)
                PerformOk(m_oldProfile);

            m_oldProfile = CurrentProfile;
            EditProfile(m_oldProfile);
        }

        /// <summary>
        /// Creates a profile of the type last chosen in the menu, appends it to both the
        /// configuration and the list, and selects it, which runs the selection handler to commit
        /// the previous profile and open the new one.
        /// </summary>
        private void OnAddProfileClick(object sender, System.EventArgs e)
        {
            string strProfileName = GetUnusedProfileName();
            Profile p = Profile.CreateProfile(strProfileName, m_profileType, false);
            m_currentConfig.Profiles.Add(p);
            lbProfiles.Items.Add(p);

            lbProfiles.SelectedIndex = lbProfiles.Items.Count - 1;
            RaiseChanged();



        }
        // make new profilename
        private string GetUnusedProfileName()
        {
            // Starts from the profile count as suffix and counts up until the name is free; e.g.
            // with 3 profiles the first try is "<desc> 3", then "<desc> 4" if that exists.
            int i = m_currentConfig.Profiles.Count;

            string szPrefix = StringtoProfileType(m_profileType)?.desc;

            // Types missing from the table, or with an empty description, fall back to the
            // "profile" prefix.
            if (string.IsNullOrEmpty(szPrefix))
                szPrefix = "profile";

            szPrefix += " ";
            string szName = szPrefix + i.ToString();

            while (m_currentConfig.GetProfile(szName) != null)
            {
                ++i; szName = szPrefix + i.ToString();
            };

            return szName;
        }

        /// <summary>
        /// Removes every signal that uses the selected profile from each level kind before removing
        /// the profile itself, so no signal is left pointing at the deleted profile.
        /// </summary>
        private void OnDeleteProfileClick(object sender, System.EventArgs e)
        {

            Profile profile = CurrentProfile;

            List<ArchiverLevelConfiguration> listMLs = new List<ArchiverLevelConfiguration>();
            if (m_currentConfig.QdrLevel != null)
                listMLs.AddRange(m_currentConfig.QdrLevel.MLs);
            if (m_currentConfig.Levels.Length > 0)
                listMLs.AddRange(m_currentConfig.Levels);


            foreach (ArchiverLevelConfiguration level in listMLs)
            {
                // Each level gets a new list holding the remaining signals, assigned back through
                // the Signals setter.
                List<ArchiverSignal> list = new List<ArchiverSignal>(level.Signals.Count);
                foreach (ArchiverSignal signal in level.Signals)
                {
                    if (signal.Profile != profile)
                        list.Add(signal);
                }
                level.Signals = list;
            }

            foreach (var level in m_currentConfig.HDLevels)
            {
                switch (level.StoreType)
                {
                    case DataStoreType.HdTime:
                        HDTimeArchiverLevelConfiguration lvl = level as HDTimeArchiverLevelConfiguration;
                        List<ArchiverSignal> list = new List<ArchiverSignal>(lvl.Signals.Count);
                        foreach (ArchiverSignal signal in lvl.Signals)
                        {
                            if (signal.Profile != profile)
                                list.Add(signal);
                        }
                        lvl.Signals = list;
                        break;
                    case DataStoreType.HdLength:

                        HDLengthArchiverLevelConfiguration mllvl = level as HDLengthArchiverLevelConfiguration;
                        foreach (var ml in mllvl.MLs)
                        {
                            List<ArchiverSignal> list2 = new List<ArchiverSignal>(ml.Signals.Count);
                            foreach (ArchiverSignal signal in ml.Signals)
                            {
                                if (signal.Profile != profile)
                                    list2.Add(signal);
                            }
                            ml.Signals = list2;
                        }
                        break;
                }
            }

            foreach (DBLevelConfiguration level in m_currentConfig.DBLevels)
            {
                DBTimeLevelConfiguration lvl = level as DBTimeLevelConfiguration;
                // Only ODBC time levels are cleaned; other DB levels are skipped.
                if (level.StoreType != DataStoreType.ODBC || lvl == null)
                    continue;
                List<ArchiverSignal> list = new List<ArchiverSignal>();
                foreach (ArchiverSignal signal in lvl.Signals)
                {
                    if (signal.Profile != profile)
                        list.Add(signal);
                }
                lvl.Signals = list;
            }

            foreach (MindSphereLevelConfiguration level in m_currentConfig.MindSphereLevels)
            {
                List<ArchiverSignal> list = new List<ArchiverSignal>();
                foreach (ArchiverSignal signal in level.Signals)
                {
                    if (signal.Profile != profile)
                        list.Add(signal);
                }
                level.Signals = list;
            }

            // MQTT and Kafka levels hold their signals in their topics.
            foreach (var level in m_currentConfig.MqttLevels)
            {
                // MQTT and Kafka signals are removed from each topic's list in place.
                foreach (var topic in level.Topics)
                    topic.Signals.RemoveAll(signal => signal.Profile == profile);
            }

            foreach (var level in m_currentConfig.KafkaLevels)
            {
                var kafkaTimeLevel = level as KafkaTimeLevelConfiguration;
                if (kafkaTimeLevel == null) continue;
                foreach (var topic in kafkaTimeLevel.Topics)
                    topic.Signals.RemoveAll(signal => signal.Profile == profile);
            }

            m_currentConfig.Profiles.Remove(profile);
            int nIndex = lbProfiles.SelectedIndex;
            lbProfiles.Items.Remove(profile);
            // Keeps the same position where possible: deleting index 4 of 5 selects index 3, and
            // deleting the last remaining profile gives -1, which clears the selection.
            lbProfiles.SelectedIndex = Math.Min(lbProfiles.Items.Count - 1, nIndex);
            RaiseChanged();
        }

        /// <summary>
        /// Tells the hosting ibagn dialog that the profile list changed; nothing happens when the
        /// control is hosted elsewhere.
        /// </summary>
        void RaiseChanged()
        {
            ibagn dlg = ParentForm as ibagn;
            if (dlg != null)
                dlg.UpdateProfiles();
        }

        /// <summary>
        /// Choosing a type in the menu remembers it for later button clicks, shows its icon on the
        /// button, checks only that item, and adds a profile of that type at once.
        /// </summary>
        private void OnProfileTypeMenuClick(object sender, System.EventArgs e)
        {
            ToolStripMenuItem item = sender as ToolStripMenuItem;
            if (item == null)
                return;

            profileType profileInfo = item.Tag as profileType;

            // The Tag was set by ProfileMenuItem to its profileType row.
            m_profileType = profileInfo.profType;
            m_addProfile.Image = profileInfo.profIcon;

            foreach (ToolStripMenuItem otherItem in m_menu.Items)
                otherItem.Checked = (otherItem == item);

            OnAddProfileClick(m_addProfile, e);
        }

        /// <summary>
        /// Rejects a changed name that another profile already uses (exact, case-sensitive match)
        /// by showing an error and cancelling validation, which keeps focus in the name box; an
        /// accepted name repaints the list and notifies the dialog.
        /// </summary>
        private void OnValidating(object sender, System.ComponentModel.CancelEventArgs cea)
        {
            Profile thisProfile = CurrentProfile;
            if (thisProfile == null)
                return;

            if (m_profileNameChanged)
            {
                // The new name is already on the profile, written by OnNameChange, so the search
                // excludes thisProfile itself.
                Profile existProf = m_currentConfig.Profiles.FirstOrDefault(p => ((p != thisProfile) && (p.Name == thisProfile.Name)));
                if (existProf != null)
                {
                    MessageBox.Show(this, string.Format(qualelia.Client.ClientResources.ibaaa, thisProfile.Name), qualelia.Client.ClientResources.ibaab,
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                    cea.Cancel = true;
                }
                else
                {
                    lbProfiles.Invalidate();
                    RaiseChanged();
                    m_profileNameChanged = false;
                }
            }

        }

        /// <summary>
        /// Copies the typed name into the selected profile on each change and repaints the list so
        /// it shows the new name.
        /// </summary>
        private void OnNameChange(object sender, EventArgs e)
        {
            Profile thisProfile = CurrentProfile;
            if (thisProfile == null)
                return;

            // The comparison uses the untrimmed text but the stored name is trimmed: typing "abc "
            // over "abc" still sets the flag and stores "abc".
            if (thisProfile.Name != tbName.Text)
            {
                m_profileNameChanged = true;
                thisProfile.Name = tbName.Text.Trim();
                lbProfiles.Invalidate();
            }
            else
                m_profileNameChanged = false;
        }

        /// <summary>
        /// Swaps the selected profile with the one above; the button is enabled only when the index
        /// is above 1.
        /// </summary>
        private void OnUpProfileClick(object sender, EventArgs e)
        {
            int i = lbProfiles.SelectedIndex;
            int j = i - 1;
            MoveItem(i, j);
        }

        /// <summary>
        /// Swaps the selected profile with the one below; the button is enabled only when a profile
        /// exists below and the index is above 0.
        /// </summary>
        private void OnDownProfileClick(object sender, EventArgs e)
        {
            int i = lbProfiles.SelectedIndex;
            int j = i + 1;
            MoveItem(i, j);
        }

        /// <summary>
        /// Swaps positions i and j in both the configuration and the list and moves the selection
        /// to j, so the same profile stays selected and open in its editor.
        /// </summary>
        private void MoveItem(int i, int j)
        {
            Profile curProfile = m_currentConfig.Profiles[j];
            m_currentConfig.Profiles[j] = m_currentConfig.Profiles[i];
            m_currentConfig.Profiles[i] = curProfile;

            // Suppresses OnProfileSelectedIndexChanged while items are replaced and reselected;
            // without it the swap would commit and reopen profiles midway.
            m_fIgnoreProfileChange = true;

            object swpitem = lbProfiles.Items[j];
            lbProfiles.Items[j] = lbProfiles.Items[i];
            lbProfiles.Items[i] = swpitem;

            lbProfiles.Invalidate();
            lbProfiles.SelectedIndex = j;
            m_fIgnoreProfileChange = false;

            UpdateUpDownButtons();
            RaiseChanged();
        }

        /// <summary>
        /// Guard flag for OnProfileSelectedIndexChanged, true only inside MoveItem.
        /// </summary>
        private bool m_fIgnoreProfileChange = false;

        #endregion Control Event Handlers
    }
}
