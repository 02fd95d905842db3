/*
 * Settings for a toggle view: the target channel, which starts as the "unassigned" marker that
 * ToggleButtonBase treats as having no channel, and the checked state, both exposed to a Visitor
 * under property-model names.
 */
using System;
using qualelia.View.Utility;
using qualelia.View.Utility.SettingSupport;

namespace qualelia.Client.View.Plr.ViewObjects.ToggleButton
{
    [Serializable]
    public class ToggleButtonSettings : Settings
    {
        internal const string UnassignedChannelId = "unassigned";

        public ChannelId NumericTargetChannel { get; set; } = new ChannelId(UnassignedChannelId);

        private bool checkedValue;

        public bool Checked
        {
            get => checkedValue;
            set
            {
                checkedValue = value;
            }
        }

        /// <summary>
        /// The channel is visited as nested settings. The checked flag is passed by reference to
        /// its backing field so the visitor can read or replace it directly.
        /// </summary>
        public override void VisitAll(Visitor visitor)
        {
            visitor.VisitSubSettings(PropertyModel.Core.Properties.NumericTargetChannel.Name, NumericTargetChannel);
            visitor.Visit(PropertyModel.Core.Properties.Checked.Name, ref checkedValue);
        }
    }
}
