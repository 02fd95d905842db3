namespace qualelia
{
    /// <summary>
    /// The copy of a FOB link's configuration a diagnose page shows: its links (the first is the one
    /// shown), each with its analog and digital channels.
    /// </summary>
    public class FOBLinkCopy
    {
        public FOBLink[] Links;

        public bool IsEmpty()
        {
            return Links == null || Links.Length == 0;
        }

        /// <summary>
        /// After a change of the channels' types or of the link's mode the values read before no longer
        /// apply: they are dropped until the next reply brings values read under the new settings.
        /// </summary>
        public void UpdateShownChannels()
        {
            if (IsEmpty())
                return;
            foreach (FOBLink link in Links)
            {
                if (link.channels != null)
                    foreach (FOBLinkChannelCopy channel in link.channels)
                        channel.Value = null;
                if (link.digitals != null)
                    foreach (DigitalFOBChannel channel in link.digitals)
                        channel.Value = null;
            }
        }
    }
}
