using qualelia.Processing.SignalOperations;

namespace qualelia.Client.IoManager
{
    /// <summary>
    /// The editor of the limit profile dialog: the limit profile control (type, limit per harmonic
    /// order, THD limit), whose profile is set through LimitProfile; null hides it.
    /// </summary>
    internal class LimitProfileViewObjectEditor : LimitProfileControl
    {
        public new Limitprofile LimitProfile
        {
            get { return base.LimitProfile; }
            set { SetLimitProfile(value); }
        }
    }
}
