using cytaRio.Shared;

namespace qualelia.Client.IoManager
{
    /// <summary>The lookup grid under the names the lookup table profile editor calls: Initialize shows a table (null: none), CommitDataToProfile writes the edits into it.</summary>
    internal partial class LookupGrid
    {
        public void Initialize(LookupTableProfile lookups)
        {
            Set(lookups);
        }

        public void CommitDataToProfile()
        {
            GetValues();
        }
    }
}
