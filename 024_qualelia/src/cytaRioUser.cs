/*
 * Named user with server and client rights flags, where the client flags also pack small numeric
 * settings into bit fields. The two timeout properties map a code to a fixed step value and back.
 * DisplayStyle stores its style offset by one. All three setters clear only their own field before
 * writing, so other client rights survive. HasRight tests plain flags for all bits but these
 * packed fields for any bit. Users sort admins first, then by name.
 */
using System;

namespace qualelia
{
    [Serializable]
    public class cytaRioUser : IComparable<cytaRioUser>
    {
        public string UserName;
        /// <summary>
        /// Backing store for the ServerRights property; HasRight reads it directly.
        /// </summary>
        private PdaServerRightsFlag ServerRigths;
        public PdaClientRightsFlag ClientRights;

        /// <summary>
        /// Shared instance returned by Admin; every caller gets the same object, so changing its
        /// rights changes it for all of them.
        /// </summary>
        private static cytaRioUser admin = new cytaRioUser("admin", PdaServerRightsFlag.Admin, PdaClientRightsFlag.Admin);
        /// <summary>
        /// Static and writable, so a change here is seen by every reader of the mask.
        /// </summary>
        public static PdaClientRightsFlag ClientRightsMask = PdaClientRightsFlag.CombineMask | PdaClientRightsFlag.AutoCloseOnInactivity | PdaClientRightsFlag.ForceDisplayStyle | PdaClientRightsFlag.AutoDisconnectOnInactivity;
        public static PdaServerRightsFlag ServerRightsMask = PdaServerRightsFlag.Admin;

        /// <summary>
        /// Rights stay at their zero default, so HasRight(server) is true only when the requested
        /// right is itself zero.
        /// </summary>
        public cytaRioUser(string userName)
        {
            UserName = userName;
        }

        public cytaRioUser(string userName, PdaServerRightsFlag serverRights, PdaClientRightsFlag clientRights)
        {
            UserName = userName;
            ServerRights = serverRights;
            ClientRights = clientRights;
        }

        public PdaServerRightsFlag ServerRights
        {
            get
            {
                return ServerRigths;
            }
            set
            {
                ServerRigths = value;
            }
        }

        public static cytaRioUser Admin
        {
            get
            {
                return admin;
            }
        }

        public bool IsAdmin
        {
            get
            {
                // Needs both the exact name and the UserAdministration bit; the name alone or the
                // bit alone is not enough.
                return UserName == "admin" && ServerRights.HasFlag(PdaServerRightsFlag.UserAdministration);
            }
        }

        public bool HasRight(PdaServerRightsFlag right)
        {
            // True only if every bit of right is set; a combined right passes only when all of its
            // parts are present.
            return (ServerRigths & right) == right;
        }

        public bool HasRight(PdaClientRightsFlag right)
        {
            // Multi-bit fields count as set when any of their bits is nonzero, since a full-mask
            // match would only hold for the largest stored code.
            if (right == PdaClientRightsFlag.AutoCloseOnInactivity)
            {
                return (ClientRights & right) != 0;
            }
            if (right == PdaClientRightsFlag.AutoDisconnectOnInactivity)
            {
                return (ClientRights & right) != 0;
            }

            if (right == PdaClientRightsFlag.ForceDisplayStyle)
            {
                return (ClientRights & right) != 0;
            }
            return (ClientRights & right) == right;
        }

        public int InactivityTimeout
        {
            get
            {
                // The cast applies to the masked value before the shift, so the field is read as a
                // code starting at bit 10; for example, code 3 returns 30.
                switch ((int)(ClientRights & PdaClientRightsFlag.AutoCloseOnInactivity) >> 10)
                {
                    case 1:
                        return 5;
                    case 2:
                        return 10;
                    case 3:
                        return 30;
                    case 4:
                        return 60;
                    case 5:
                        return 240;
                    case 6:
                        return 480;
                    case 7:
                        return 1440;
                }
                // Code 0, meaning no timeout stored, and any unlisted code both return 0.
                return 0;
            }
            set
            {
                // Rounds up to the next step: 20 stores code 3, so the getter returns 30. Zero or
                // negative clears the field.
                if (value <= 0)
                    ClientRights &= ~PdaClientRightsFlag.AutoCloseOnInactivity;
                else if (value <= 5)
                    ClientRights = (ClientRights & ~PdaClientRightsFlag.AutoCloseOnInactivity) | (PdaClientRightsFlag)(1 << 10);
                else if (value <= 10)
                    ClientRights = (ClientRights & ~PdaClientRightsFlag.AutoCloseOnInactivity) | (PdaClientRightsFlag)(2 << 10);
                else if (value <= 30)
                    ClientRights = (ClientRights & ~PdaClientRightsFlag.AutoCloseOnInactivity) | (PdaClientRightsFlag)(3 << 10);
                else if (value <= 60)
                    ClientRights = (ClientRights & ~PdaClientRightsFlag.AutoCloseOnInactivity) | (PdaClientRightsFlag)(4 << 10);
                else if (value <= 240)
                    ClientRights = (ClientRights & ~PdaClientRightsFlag.AutoCloseOnInactivity) | (PdaClientRightsFlag)(5 << 10);
                else if (value <= 480)
                    ClientRights = (ClientRights & ~PdaClientRightsFlag.AutoCloseOnInactivity) | (PdaClientRightsFlag)(6 << 10);
                else
                    ClientRights = (ClientRights & ~PdaClientRightsFlag.AutoCloseOnInactivity) | PdaClientRightsFlag.AutoCloseOnInactivity;
            }
        }


        public int DisconnectInactivityTimeout
        {
            get
            {
                // Same scheme as InactivityTimeout, but the code starts at bit 17.
                switch ((int)(ClientRights & PdaClientRightsFlag.AutoDisconnectOnInactivity) >> 17)
                {
                    case 1:
                        return 5;
                    case 2:
                        return 10;
                    case 3:
                        return 30;
                    case 4:
                        return 60;
                    case 5:
                        return 240;
                    case 6:
                        return 480;
                    case 7:
                        return 1440;
                }
                return 0;
            }
            set
            {
                // Rounding and clearing follow the InactivityTimeout setter, so 7 stores code 2
                // and reads back as 10.
                if (value <= 0)
                    ClientRights &= ~PdaClientRightsFlag.AutoDisconnectOnInactivity;
                else if (value <= 5)
                    ClientRights = (ClientRights & ~PdaClientRightsFlag.AutoDisconnectOnInactivity) | (PdaClientRightsFlag)(1 << 17);
                else if (value <= 10)
                    ClientRights = (ClientRights & ~PdaClientRightsFlag.AutoDisconnectOnInactivity) | (PdaClientRightsFlag)(2 << 17);
                else if (value <= 30)
                    ClientRights = (ClientRights & ~PdaClientRightsFlag.AutoDisconnectOnInactivity) | (PdaClientRightsFlag)(3 << 17);
                else if (value <= 60)
                    ClientRights = (ClientRights & ~PdaClientRightsFlag.AutoDisconnectOnInactivity) | (PdaClientRightsFlag)(4 << 17);
                else if (value <= 240)
                    ClientRights = (ClientRights & ~PdaClientRightsFlag.AutoDisconnectOnInactivity) | (PdaClientRightsFlag)(5 << 17);
                else if (value <= 480)
                    ClientRights = (ClientRights & ~PdaClientRightsFlag.AutoDisconnectOnInactivity) | (PdaClientRightsFlag)(6 << 17);
                else
                    ClientRights = (ClientRights & ~PdaClientRightsFlag.AutoDisconnectOnInactivity) | PdaClientRightsFlag.AutoDisconnectOnInactivity;
            }
        }

        public int DisplayStyle
        {
            get
            {
                // The three bits at 14 hold style plus one, so an empty field reads as -1. Stored
                // 3 gives (3<<14)/(1<<14)-1 = 2.
                return ((int)ClientRights & (7 << 14)) / (1 << 14) - 1;
            }
            set
            {
                // Clamps the stored code to 0..7, so readable styles run from -1 to 6; setting 10
                // stores 7 and reads back 6.
                int newStyle = Math.Min(7, Math.Max(0, value + 1));
                // Clears only bits 14 to 16 before writing, so the neighbouring fields are
                // untouched.
                ClientRights = ((ClientRights & ~(PdaClientRightsFlag)(7 << 14)) |
                    (PdaClientRightsFlag)(newStyle * (1 << 14)));
            }
        }

        /// <summary>
        /// Virtual so a subclass can choose another directory; here it is just the user name.
        /// </summary>
        public virtual string LayoutDirectory
        {
            get { return UserName; }
        }

        public virtual int CompareTo(cytaRioUser other)
        {
            // When exactly one side is an admin, that side sorts first; otherwise the names
            // decide.
            if (IsAdmin != other.IsAdmin)
            {
                if (!IsAdmin)
                    return 1;
                return -1;
            }
            // Uses string.CompareTo, which compares by the current culture rather than ordinally.
            return this.UserName.CompareTo(other.UserName);
        }

        public override string ToString()
        {
            return UserName;
        }
    }
}
