using System;

namespace qualelia
{
    /// <summary>
    /// One output signal of a text splitter module as the server reports it (the extra request of its
    /// text page, iomfj): the signal's compact id and its current value.
    /// </summary>
    [Serializable]
    public class CVirtualSignalDiag
    {
        public ulong Id { get; set; }
        public object Value { get; set; }
    }
}
