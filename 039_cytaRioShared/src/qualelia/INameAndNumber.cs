using cytaRio.Shared;
using cytaRio.Shared.Inspectra;

namespace qualelia
{
    /// <summary>
    /// Base of elements that are found by name or number through special placeholders, e.g. the
    /// computations of a computation profile ("a:3" / "d:3"). It gives them the element interface
    /// of the Inspectra placeholder lookup (cytaRio.Shared.Inspectra.INameAndNumber).
    /// </summary>
    public class INameAndNumber : cytaRio.Shared.Inspectra.INameAndNumber
    {
        public INameAndNumber()
        {
            Name = string.Empty;
        }

        public string Name { get; set; }

        public int Number { get; set; }

        /// <summary>A computation is always calculated.</summary>
        public virtual bool IsUsed
        {
            get { return true; }
        }

        /// <summary>
        /// A computation is reached through its signal placeholder only: the analog one for an
        /// analog computation, the digital one for a digital computation.
        /// </summary>
        public virtual ExpressionInfo GetExpressionInfo(SpecialPlaceholderType placeholderType)
        {
            Computation computation = this as Computation;
            if (computation == null)
            {
                return null;
            }
            if ((placeholderType == SpecialPlaceholderType.AnalogSignal && computation.Analog) ||
                (placeholderType == SpecialPlaceholderType.DigitalSignal && !computation.Analog))
            {
                return computation.ExpressionInfo;
            }
            return null;
        }
    }
}
