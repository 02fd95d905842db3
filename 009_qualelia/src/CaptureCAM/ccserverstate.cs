/*
 * Constants for the server state. The V4 state is a bit field with the run state in the low byte
 * and the license state in the high byte. The legacy state uses sequential values, and the mode
 * flags can be ORed together.
 */
namespace qualelia.CaptureCAM
{
    // Server state 
    public class CCServerStateV4
    {
        public const int Stopped = 0x0001;
        public const int Starting = 0x0002;
        public const int Running = 0x0004;
        public const int Stopping = 0x0008;
        /// <summary>
        /// Pending is 0x000A and Connected is 0x0006, so each one tests for either of two run bits.
        /// </summary>
        public const int Pending = Starting | Stopping;
        public const int Connected = Starting | Running;

        public const int Licensed = 0x100;
        public const int Demo = 0x0200;
        public const int ExpiredLicense = 0x0400;
        public const int ExpiredDemo = 0x0800;
        public const int ExpiredEup = 0x1000;
        public const int Expired = ExpiredLicense | ExpiredDemo | ExpiredEup;     // no restart allowed

        /// <summary>
        /// Keeps the license byte when the run state is replaced. SetLicenseStatus uses its
        /// complement, 0x00FF, to keep the run byte.
        /// </summary>
        public const int LicensedMask = 0xFF00;

        public static int SetRunStatus(int currState, int newState)
        {
            return (currState & LicensedMask) | newState;
        }
        public static int SetLicenseStatus(int currState, int newState)
        {
            return (currState & 0x00FF) | newState;
        }
    }

    // Server state 
    public class CCServerState
    {
        public const int Stopped = 0;
        public const int Starting = 1;
        public const int Running = 2;
        public const int Stopping = 3;
    }

    // server mode flags  (can be or'ed together)
    public class CCServerModeFlags
    {
        /// <summary>
        /// Normal is zero, meaning no flag is set, so Panic and InvalidFrames are tested with &amp;
        /// rather than ==.
        /// </summary>
        public const int Normal = 0;
        public const int Panic = 1;
        public const int InvalidFrames = 2;
    }
}
