using System.Collections.Generic;
using qualelia.User;

namespace qualelia.User.Forms.Controls
{
    /// <summary>Which rights word of the acquisition server a permission lives in.</summary>
    public enum PermissionScope
    {
        /// <summary>The server rights (PdaServerRightsFlag).</summary>
        PermissionScopePda,
        /// <summary>The client rights (PdaClientRightsFlag).</summary>
        PermissionScopePdaClient
    }

    /// <summary>How the value of a user and the values of its groups make the final value.</summary>
    public enum PermissionCombineMode
    {
        /// <summary>The bits are ORed.</summary>
        Or,
        /// <summary>The highest value of the user and its groups counts.</summary>
        UsersMaximum,
        /// <summary>The user's own value counts when set; else the highest value of its groups.</summary>
        UsersAlsoHigher
    }

    /// <summary>
    /// One right shown in the rights grid: the bits RightMask of the rights word of its scope, on
    /// or off. Value holds the masked bits of the user being edited.
    /// </summary>
    public class Permission
    {
        /// <param name="flags">AllowUncheck lets the right be removed from administrators too; user kind
        /// bits next to it restrict that to those kinds.</param>
        /// <param name="visibilityFilter">The user kinds the right is shown for.</param>
        public Permission(PermissionScope scope, int rightMask, int value2, string name, string tooltip = null,
            UserType flags = UserType.None, UserType visibilityFilter = UserType.All,
            PermissionCombineMode combineMode = PermissionCombineMode.Or)
        {
            Scope = scope;
            RightMask = rightMask;
            Value2 = value2;
            Name = name;
            Tooltip = tooltip;
            Flags = flags;
            VisibilityFilter = visibilityFilter;
            CombineMode = combineMode;
        }

        public PermissionScope Scope { get; private set; }
        public int RightMask { get; private set; }
        public string Name { get; private set; }
        public string Tooltip { get; private set; }
        public UserType Flags { get; private set; }
        public UserType VisibilityFilter { get; private set; }
        public PermissionCombineMode CombineMode { get; private set; }
        /// <summary>The masked bits of the edited user.</summary>
        public int Value { get; set; }
        /// <summary>A second value shown by derived grids (e.g. the other server's value).</summary>
        public int Value2 { get; set; }
        public string Value2Tooltip { get; set; }

        public bool IsVisibleFor(UserType type)
        {
            return (VisibilityFilter & type & UserType.All) != 0;
        }

        /// <summary>Administrators keep every right unless AllowUncheck applies to their kind.</summary>
        public bool CanUncheck(UserType type)
        {
            if ((type & UserType.Administrator) == 0)
                return true;
            if ((Flags & UserType.AllowUncheck) == 0)
                return false;
            UserType kinds = Flags & UserType.All;
            return kinds == 0 || (kinds & type) != 0;
        }

        /// <summary>Takes this right's bits from a rights word.</summary>
        public void SetPermission(int rights)
        {
            Value = rights & RightMask;
        }

        /// <summary>Adds this right's bits to a rights word.</summary>
        public void GetPermission(ref int rights)
        {
            rights |= Value & RightMask;
        }

        /// <summary>The values the right can take, in display order.</summary>
        public virtual IList<PermissionValue> GetValues()
        {
            return new[] { new PermissionValue(0, "Off"), new PermissionValue(RightMask, "On") };
        }

        public virtual string GetValueText(int value)
        {
            foreach (var v in GetValues())
                if (v.Value == (value & RightMask))
                    return v.Name;
            return value.ToString();
        }

        public override string ToString() { return Name; }
    }

    /// <summary>One choice of a multi-bit right.</summary>
    public class PermissionValue
    {
        public PermissionValue(int value, string name)
        {
            Value = value;
            Name = name;
        }

        public int Value { get; private set; }
        public string Name { get; private set; }

        public override string ToString() { return Name; }
    }

    /// <summary>A right spanning several bits whose value is one of a list.</summary>
    public class PermissionWithList : Permission
    {
        readonly List<PermissionValue> values;

        public PermissionWithList(PermissionScope scope, int rightMask, int value2, List<PermissionValue> values,
            string name, string tooltip = null, UserType flags = UserType.None, UserType visibilityFilter = UserType.All,
            PermissionCombineMode combineMode = PermissionCombineMode.Or)
            : base(scope, rightMask, value2, name, tooltip, flags, visibilityFilter, combineMode)
        {
            this.values = values ?? new List<PermissionValue>();
        }

        public override IList<PermissionValue> GetValues()
        {
            return values;
        }
    }
}
