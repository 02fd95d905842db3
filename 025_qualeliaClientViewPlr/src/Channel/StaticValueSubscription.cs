/*
 * Constant value source. Every read returns the value given at construction, whatever time or
 * advance infos are passed. String reads format the value with the invariant culture, so 1.5
 * always becomes "1.5" and never a comma form.
 */
using System.Globalization;

namespace qualelia.Client.View.Plr.Channel
{
    internal class StaticValueSubscription : DynValueSubscription
    {
        /// <summary>
        /// Fixed for the object's lifetime; DynValueHolder creates a new instance when a static
        /// setting changes.
        /// </summary>
        private readonly float value;

        public StaticValueSubscription(float value)
        {
            this.value = value;
        }

        public float ReadFloat(long timeRef)
        {
            return value;
        }

        public float ReadPreviousFloat(long timeRef)
        {
            return value;
        }

        public string ReadString(long timeRef)
        {
            return value.ToString(CultureInfo.InvariantCulture);
        }

        public string ReadPreviousString(long timeRef)
        {
            return value.ToString(CultureInfo.InvariantCulture);
        }

        public float ReadFloat(AdvanceInfo[] advanceInfos)
        {
            return value;
        }

        public float ReadPreviousFloat(AdvanceInfo[] advanceInfos)
        {
            return value;
        }

        public string ReadString(AdvanceInfo[] advanceInfos)
        {
            return value.ToString(CultureInfo.InvariantCulture);
        }

        public string ReadPreviousString(AdvanceInfo[] advanceInfos)
        {
            return value.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Holds no resources, so there is nothing to release.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
