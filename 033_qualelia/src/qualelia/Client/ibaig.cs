/*
 * Edits the signal list of a DBTimeLevelConfiguration using the ibahk editor, with the profile
 * description shown. Before the base load, iomax makes sure the topic has at least one DBTime
 * profile. After an edit made outside a refresh, iomay asks the user whether to run
 * ibahw.CheckTable on the level. UpdateProfileInfo builds a one-line summary of timebase and
 * filter, then a wrapped description of the ID and value columns, and resizes the panel to fit.
 */
using System;
using System.Windows.Forms;
using cytaRio.Shared.Gui.Controls.Tree;

namespace qualelia.Client
{
    internal class ibaig : ibahk
    {
        /// <summary>
        /// Set by UpdateLevel and read by iomay and UpdateProfileInfo, so UpdateLevel must run
        /// before them.
        /// </summary>
        protected Server.Archiver.DBTimeLevelConfiguration levelConfig;
        private bool inRefresh = false;
        private bool modified = false;
        #region construction and init

        public ibaig()
            : base()
        {
            ibaae.Visible = false;
            ibai.Visible = false;
            signalSelectionPanel.Visible = false;
            ibat = false;
            showProfileSelection = false;
            ibau = false;
            showActiveColumn = false;
            showProfileDescription = true;
            ibap.Text = ClientResources.ibaep;
            // Limits the description label's width to the panel interior while a height of 0
            // leaves height unbounded, so AutoSize wraps the text. Example: iban.Width 400 and
            // ibar.Left 10 give a maximum width of 388.
            ibar.MaximumSize = new System.Drawing.Size(iban.Width - 2 - ibar.Left, 0);
            ibar.AutoSize = true;
        }

        protected override void CreateSignalTree()
        {
            base.CreateSignalTree();
            signalTree.Filter = SignalTreeFilter.Analog | SignalTreeFilter.Binary |
                SignalTreeFilter.Server | SignalTreeFilter.Expert;
        }
        #endregion construction and init

        /// <summary>
        /// The argument must be an ibagr; the cast throws otherwise. If no DBTime profile exists,
        /// one is created and named after the current count. Example: two existing profiles give
        /// "profile 2". The base load then runs with that profile present.
        /// </summary>
        public override void iomax(object a)
        {
            ibagr tlc = (ibagr)a;
            bool profileFound = tlc.ibab.Profiles.Exists(profile => profile.ProfileType == Server.Archiver.ProfileType.DBTime);
            if (!profileFound)
            {
                Server.Archiver.DBTimeProfile p = Server.Archiver.Profile.CreateProfile(
                    "profile " + tlc.ibab.Profiles.Count, Server.Archiver.ProfileType.DBTime,
                    false) as Server.Archiver.DBTimeProfile;
                tlc.ibab.Profiles.Add(p);

            }
            base.iomax(a);
        }

        public override void iomay()
        {
            // LockMaster can Lock only when there is drop and dragging and mouse up at the same time
            // so there must be an modification to be saved
            if (ibaaj)
                modified = true;
            // The modification flag is latched before the base call, as in the other level
            // editors, so a lock during drag and drop still counts as a change.
            base.iomay();
            // ask the user if he wants to save immideatly
            if (!inRefresh && modified)
            {

                // The flags are cleared before the dialog, so answering No does not prompt again
                // on the next call. Only Yes runs CheckTable.
                modified = false;
                ibaaj = false;
                if (MessageBox.Show(this, ClientResources.ibaen,
                   ClientResources.ibacx, MessageBoxButtons.YesNo,
                   MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
                    ibahw.CheckTable(levelConfig, this);
            }
        }

        public override void ibav()
        {
            inRefresh = true;
            base.ibav();
            inRefresh = false;
        }

        protected override void UpdateLevel(ibagr a, ref bool m)
        {
            // The as-cast leaves lc null when ibah holds another level type.
            Server.Archiver.DBTimeLevelConfiguration lc = a.ibah as Server.Archiver.DBTimeLevelConfiguration;
            if (levelConfig != lc)
            {
                levelConfig = lc;
                m = true;

            }

            // A locked level forces a reload even when the bound level did not change.
            ibaai = levelConfig.Locked;
            m |= ibaai;
            if (m)
            {
                ibaac = levelConfig.Signals;
                ibae();
            }
        }

        protected override bool SupportsDefaultProfile
        {
            get
            {
                return false;
            }
        }

        protected override qualelia.Server.Archiver.Profile DefaultProfile
        {
            get { return null; }
            set {; }
        }

        protected override void UpdateProfileInfo()
        {
            // Only DBTime profiles get the custom summary; any other profile type falls through to
            // the base description.
            Server.Archiver.DBTimeProfile tp = currentProfile as Server.Archiver.DBTimeProfile;
            if (tp != null)
            {
                // The filter-mode text is looked up under "Str" plus the enum member name, and the
                // timebase is shown in whole seconds of the TimeSpan.
                ibaq.Text = $"{levelConfig.Timebase.TotalSeconds} s, {ibalm.ibaa("StrFilter")}: {ibalm.ibaa("Str" + tp.FilterMode.ToString())}";
                // "UNKNOWN" is kept for any ID column mode that is not listed below.
                string optionalColumnValue = "UNKNOWN";
                switch (tp.IdColumnValue)
                {
                    case Server.Archiver.DBIdColumnValue.None:
                        optionalColumnValue = ClientResources.ibaev;
                        break;
                    case Server.Archiver.DBIdColumnValue.Fixed:
                        optionalColumnValue = tp.IdColumnText;
                        break;
                    case Server.Archiver.DBIdColumnValue.Technostring:
                        // In Technostring mode the column shows the configured signal's string
                        // form, not a fixed text.
                        optionalColumnValue = tp.IdColumnSignal.ToString();
                        break;
                    case Server.Archiver.DBIdColumnValue.SignalId:
                        optionalColumnValue = ClientResources.ibafb;
                        break;
                    case Server.Archiver.DBIdColumnValue.SignalName:
                        optionalColumnValue = ClientResources.ibafc;
                        break;
                    case Server.Archiver.DBIdColumnValue.SignalComment1:
                        optionalColumnValue = ClientResources.ibaex;
                        break;
                    case Server.Archiver.DBIdColumnValue.SignalComment2:
                        optionalColumnValue = ClientResources.ibaez;
                        break;
                }

                // The value-column mapping has no None case, so that mode or any unlisted one
                // stays "UNKNOWN".
                string valueColumnName = "UNKNOWN";
                switch (tp.ValueColumnName)
                {
                    case Server.Archiver.DBValueColumnName.Fixed:
                        valueColumnName = tp.ValueColumnText;
                        break;
                    case Server.Archiver.DBValueColumnName.SignalId:
                        valueColumnName = ClientResources.ibafb;
                        break;
                    case Server.Archiver.DBValueColumnName.SignalName:
                        valueColumnName= ClientResources.ibafc;
                        break;
                    case Server.Archiver.DBValueColumnName.SignalComment1:
                        valueColumnName= ClientResources.ibaex;
                        break;
                    case Server.Archiver.DBValueColumnName.SignalComment2:
                        valueColumnName= ClientResources.ibaez;
                        break;
                }

                ibar.Text = ibalm.ibaa("DBTimeProfileDescription", optionalColumnValue, valueColumnName);

                // Grows or shrinks the panel to end 9 px below the wrapped label. Example:
                // ibar.Bottom 120 gives a height of 129.
                iban.Height = ibar.Bottom + 9;
            }
            else
            {
                base.UpdateProfileInfo();
            }
        }
    }
}
