namespace qualelia.IoConfiguration
{
    /// <summary>
    /// An element of a UCO module's description (a channel, a counter, a setting group): its
    /// common part is what elements of its kind share and follows a changed encoder type.
    /// </summary>
    public class XElement : NodeElement
    {
        /// <summary>The encoder type the common part was last set up for.</summary>
        public string CommonPartType { get; private set; } = "";

        /// <summary>The encoder type of the element (set from the module's encoder type).</summary>
        public string EncoderType { get; set; } = "";

        /// <summary>Takes the common part of the element's kind again for its encoder type.</summary>
        public void UpdateCommonPart()
        {
            CommonPartType = EncoderType;
        }
    }
}
