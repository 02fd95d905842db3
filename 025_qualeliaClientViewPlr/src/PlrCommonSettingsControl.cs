/*
 * Edits a SignalOrUserCondition, which holds a default true/false state plus optional
 * signal-channel and user conditions. The constructor fills two checked user lists from the host's
 * IUserInfoProvider, swaps a placeholder combo for a channel tree combobox and moves the user
 * panel into a popup editor. The popup editor's EditValue list carries the chosen users: opening
 * the popup checks the matching items, and closing it rebuilds the list from the checked items.
 * LoadProperties copies the condition into the controls, and SaveProperties writes them back as
 * combined condition flags. The derived class keeps the same behaviour and only changes the
 * captions.
 */
using qualelia.Client.View.Plr.QPanelSettings;
using qualelia.View.Utility;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace qualelia.Client.View.Plr
{
    internal partial class PlrCommonSettingsVisibilityControl : UserControl, IViewPropertyControl
    {
        private readonly IViewHost host;
        private readonly SignalOrUserCondition signalOrUserCondition;
        private readonly IUserInfoProvider userInfoProvider;

        public PlrCommonSettingsVisibilityControl(SignalOrUserCondition signalOrUserCondition, IViewHost host)
        {
            InitializeComponent();
            this.signalOrUserCondition = signalOrUserCondition;
            this.host = host;

            // The provider is looked up only when the host implements IViewHost3; otherwise it
            // stays null.
            userInfoProvider = (host as IViewHost3)?.GetService(typeof(IUserInfoProvider)) as IUserInfoProvider;

            ReplaceControls();
            AlignControls();
            // Without a provider both lists stay empty, no ItemCheck handlers are attached and the
            // row heights keep their designer values.
            if (userInfoProvider == null)
                return;
            // Users are sorted by Type into the PDA or HD list, and other types are skipped. Admin
            // users are listed but disabled.
            foreach (UserInfo info in userInfoProvider.GetUsers())
            {
                switch (info.Type)
                {
                    case UserType.PDA:
                        ckLbPda.Items.Add(info);
                        if (info.IsAdmin)
                            ckLbPda.Disable(info);
                        break;
                    case UserType.HiDef:
                        ckLbHd.Items.Add(info);
                        if (info.IsAdmin)
                            ckLbHd.Disable(info);
                        break;
                }
            }
            var currentPdaUser = userInfoProvider.CurrentUserPda;
            // SelectedItem only highlights the current user and is null when none matches; it does
            // not check the item.
            ckLbPda.SelectedItem = ckLbPda.Items.Cast<UserInfo>().FirstOrDefault(user => user.Matches(currentPdaUser));
            ckLbPda.ItemCheck += OnUserSelectionChanged;

            var currentHdUser = userInfoProvider.CurrentUserHd;
            ckLbHd.SelectedItem = ckLbHd.Items.Cast<UserInfo>().FirstOrDefault(user => user.Matches(currentHdUser));
            ckLbHd.ItemCheck += OnUserSelectionChanged;

            // If there are no HD users, the PDA row gets height 100 and the HD row 0. If there are
            // no PDA users, the reverse. When both lists are empty, the first branch wins.
            if(ckLbHd.Items.Count == 0)
            {
                pnlUsers.RowStyles[0].Height = 100;
                pnlUsers.RowStyles[1].Height = 0;
            }
            else if(ckLbPda.Items.Count == 0)
            {
                pnlUsers.RowStyles[0].Height = 0;
                pnlUsers.RowStyles[1].Height = 100;
            }
        }

        private void ReplaceControls()
        {
            // The string "unassigned" is the channel id meaning no channel; CbChannel_ValueChanged
            // and LoadProperties compare against the same text.
            cbChannel = ChannelTreeCombobox.ReplaceControl(cbDummy,
                ChannelTreeFilter.DisplayAllWithBaseGroups, "unassigned", host);
            cbChannel.ValueChanged += CbChannel_ValueChanged;

            popupUser = new DevExpress.XtraEditors.PopupContainerControl();
            popupUser.Width = 300;
            popupUser.Height = 250;

            // The user panel leaves the control and lives inside the popup, so the checked lists
            // are visible only while the popup is open.
            Controls.Remove(pnlUsers);
            pnlUsers.Dock = DockStyle.Fill;
            popupUser.Controls.Add(pnlUsers);

            editPopupUser.EditValue = new List<UserInfo>();
            editPopupUser.Properties.PopupControl = popupUser;
            editPopupUser.QueryResultValue += editPopupUser_QueryResultValue;
            editPopupUser.QueryDisplayText += editPopupUser_QueryDisplayText;
            editPopupUser.QueryPopUp += editPopupUser_QueryPopUp;
        }

        private void AlignControls()
        {
            // For example, with lbUser 40 wide at Left 10 and lbSignal 55 wide, the editor starts
            // at 75. Both the editor and the combo then stretch to the combo's former right edge.
            var labelsWidth = Math.Max(lbUser.Width, lbSignal.Width);
            var rightOfControls = cbChannel.Right;
            editPopupUser.Left = lbUser.Left + labelsWidth + 10;
            editPopupUser.Width = rightOfControls - editPopupUser.Left;
            cbChannel.Left = editPopupUser.Left;
            cbChannel.Width = editPopupUser.Width;
        }

        private void editPopupUser_QueryDisplayText(object sender, DevExpress.XtraEditors.Controls.QueryDisplayTextEventArgs e)
        {
            // Zero users show empty text and one user shows that user's name. Three users show
            // UsersSelected formatted with 3.
            var list = e.EditValue as List<UserInfo>;
            if (list.Count == 0)
                e.DisplayText = String.Empty;
            else if (list.Count == 1)
                e.DisplayText = list[0].Name;
            else
                e.DisplayText = String.Format(Properties.Resources.UsersSelected, list.Count);
        }

        private void editPopupUser_QueryPopUp(object sender, CancelEventArgs e)
        {
            // The check marks are synced to the current value using IsSame. The flag is then
            // reset, so only clicks made in this popup session count.
            var selectedItems = editPopupUser.EditValue as List<UserInfo>;
            for (int i = 0; i < ckLbPda.Items.Count; ++i)
                ckLbPda.SetItemChecked(i, selectedItems.Any(user => user.IsSame((UserInfo)ckLbPda.Items[i])));
            for (int i = 0; i < ckLbHd.Items.Count; ++i)
                ckLbHd.SetItemChecked(i, selectedItems.Any(user => user.IsSame((UserInfo)ckLbHd.Items[i])));
            bUserSelectionChanged = false;
        }

        /// <summary>
        /// The list is rebuilt with checked PDA users first, then HD users. ckUser changes only if
        /// a box was toggled, and then it is checked exactly when at least one user is chosen.
        /// </summary>
        private void editPopupUser_QueryResultValue(object sender, DevExpress.XtraEditors.Controls.QueryResultValueEventArgs e)
        {
            var list = e.Value as List<UserInfo>;
            list.Clear();
            foreach (UserInfo info in ckLbPda.CheckedItems)
            {
                list.Add(info);
            }
            foreach (UserInfo info in ckLbHd.CheckedItems)
            {
                list.Add(info);
            }
            if (bUserSelectionChanged)
                ckUser.Checked = list.Count > 0;
        }

        private void OnUserSelectionChanged(object sender, ItemCheckEventArgs e)
        {
            bUserSelectionChanged = true;
        }

        private void CbChannel_ValueChanged(object sender, CustomCombo.EventArgsValueChanged e)
        {
            // Picking any real channel checks the signal condition, and picking "unassigned"
            // clears it.
            ckSignal.Checked = cbChannel.ChannelId != "unassigned";
        }

        #region IViewPropertyControl Members

        public void LoadProperties()
        {
            // A null or empty channel id is shown as "unassigned". Users are appended to the
            // existing EditValue list rather than replacing it.
            cbChannel.ChannelId = String.IsNullOrEmpty(signalOrUserCondition.ChannelId) ? "unassigned" : signalOrUserCondition.ChannelId;
            if (signalOrUserCondition.AllowedUsers != null && signalOrUserCondition.AllowedUsers.Count > 0)
            {
                (editPopupUser.EditValue as List<UserInfo>).AddRange(signalOrUserCondition.AllowedUsers);
            }
            rbTrue.Checked = signalOrUserCondition.DefaultValue;
            rbFalse.Checked = !signalOrUserCondition.DefaultValue;
            ckUser.Checked = signalOrUserCondition.UserCondition;
            // ckSignal is assigned last, so the stored flag is what shows even if the channel
            // assignment above fired CbChannel_ValueChanged.
            ckSignal.Checked = signalOrUserCondition.SignalCondition;
        }


        public void SaveProperties()
        {
            signalOrUserCondition.ChannelId = cbChannel.ChannelId;
            signalOrUserCondition.AllowedUsers = editPopupUser.EditValue as List<UserInfo>;
            // Condition is built from the default state with the Signal and User flags OR'd in.
            // For example, rbFalse with only ckSignal checked gives False | Signal.
            if (rbTrue.Checked)
                signalOrUserCondition.Condition = PropertyCondition.True;
            else
                signalOrUserCondition.Condition = PropertyCondition.False;
            if (ckSignal.Checked)
                signalOrUserCondition.Condition |= PropertyCondition.Signal;
            if (ckUser.Checked)
                signalOrUserCondition.Condition |= PropertyCondition.User;
        }

        /// <summary>
        /// There is nothing to undo here, because the condition changes only in SaveProperties.
        /// </summary>
        public void CancelProperties()
        {
        }

        public void CloseProperties()
        {
        }

        #endregion


    }

    /// <summary>
    /// The captions are set after the base constructor runs, which is why those controls are
    /// protected.
    /// </summary>
    internal class PlrCommonSettingsEnabledControl : PlrCommonSettingsVisibilityControl
    {
        public PlrCommonSettingsEnabledControl(SignalOrUserCondition signalOrUserCondition, IViewHost host) : base(signalOrUserCondition, host)
        {
            rbTrue.Text = Properties.Resources.Enabled;
            rbFalse.Text = Properties.Resources.Disabled;
            ckUser.Text = Properties.Resources.EnabledStateUser;
            ckSignal.Text = Properties.Resources.EnabledStateSignal;
        }
    }
}
