namespace qualelia.IoConfiguration
{
    /// <summary>A link as the diagnose requests address it: CompactNr is its packed physical address (request Id).</summary>
    public class IoLinkRef
    {
        private readonly PhysId physicalId;

        public IoLinkRef(PhysId physicalId)
        {
            this.physicalId = physicalId;
        }

        public int CompactNr { get { return unchecked((int)physicalId.CompactNr); } }
    }
}
