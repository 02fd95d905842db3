/*
 * Gives SignalOrUserCondition a settings form so Any can serialize it. The wrapper copies the
 * allowed users into SignalOrUserConditionUser entries, along with the condition and the channel
 * id. After a visitor has run, GetSignalOrUserCondition builds a new SignalOrUserCondition from
 * the wrapper's current state.
 */
using System.Collections.Generic;
using System.Linq;
using qualelia.Client.View.Plr.QPanelSettings;
using qualelia.View.Utility.SettingSupport;

namespace qualelia.Client.View.Plr.Dynamics.Data
{
    internal class SignalOrUserConditionUser : Settings
    {
        public string UserName
        {
            get => userName;
            set => userName = value;
        }

        public UserType UserType { get; set; }

        private string userName = string.Empty;

        public override void VisitAll(Visitor visitor)
        {
            visitor.Visit(nameof(UserName), ref userName);
            UserType = visitor.VisitEnum(nameof(UserType), UserType, typeof(UserType));
        }

    }

    internal class SignalOrUserConditionWrapper : Settings
    {
        public List<SignalOrUserConditionUser> AllowedUsers { get; set; } = new List<SignalOrUserConditionUser>();

        public ChannelId ChannelId { get; set; } = new ChannelId(string.Empty);

        public PropertyCondition PropertyCondition { get; set; }

        public SignalOrUserConditionWrapper()
        {

        }

        public SignalOrUserConditionWrapper(SignalOrUserCondition signalOrUserCondition)
        {
            // Users are copied into a new list of new entries, so edits to the wrapper's list do
            // not reach the source condition's list.
            AllowedUsers = signalOrUserCondition.AllowedUsers
                .Select(user => new SignalOrUserConditionUser
                    { UserName = user.Name, UserType = user.Type }).ToList();
            PropertyCondition = signalOrUserCondition.Condition;
            ChannelId = new ChannelId(signalOrUserCondition.ChannelId);
        }

        public SignalOrUserCondition GetSignalOrUserCondition()
        {
            // Each call builds a new condition and new UserInfo objects.
            var users = AllowedUsers.Select(user => new UserInfo(user.UserType, user.UserName)).ToList();
            return new SignalOrUserCondition(ChannelId.Value, users, PropertyCondition);
        }

        public override void VisitAll(Visitor visitor)
        {
            // The list and the enum are assigned from the visitor's return value, while ChannelId
            // is visited in place.
            AllowedUsers = visitor.VisitList(nameof(AllowedUsers), "AllowedUser", AllowedUsers);
            PropertyCondition = visitor.VisitEnum(nameof(PropertyCondition), PropertyCondition, typeof(PropertyCondition));
            visitor.VisitSubSettings(nameof(ChannelId), ChannelId);
        }
    }
}
