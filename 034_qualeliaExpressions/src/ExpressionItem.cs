/*
 * Base node of an expression tree. Each node wraps an optional IChannelData, and the base members
 * derive their answers from it, falling back to empty, false or default values when channelData is
 * null. Subclasses set channelData in their constructors and override diagnosis, dependency and
 * placeholder collection as needed. CreateRange pulls samples through GenerateRange and pushes
 * them into an inserter, so overriding GenerateRange changes what CreateRange writes.
 */
using System.Collections.Generic;
using System.Windows.Forms;

using qualelia.Expressions.Data;

namespace qualelia.Expressions
{
    /// <summary>
    /// General base class for an item that generates data that can be used in an expression tree
    /// </summary>
    public class ExpressionItem : IExpressionItem
    {
        protected ExpressionManager manager;
        /// <summary>
        /// Null until a subclass constructor assigns it; every base member checks for that.
        /// </summary>
        protected IChannelData channelData;

        public ExpressionItem(ExpressionManager manager)
        {
            this.manager = manager;
            channelData = null;
        }
        #region IExpressionItem Members


        public virtual IChannelDataIterator GenerateRange(TimeRange range)
        {
            // A node without a channel yields no iterator, and CreateRange then writes nothing.
            if (channelData != null)
                return channelData.CreateIterator(range);
            else
                return null;
        }

        public virtual void GetPlaceholders(HashSet<string> placeholders)
        {      
        }

        public virtual void GetDependentChannels(HashSet<string> channels)
        {
        }

        /// <summary>
        /// Copies the half-open range [Begin, End) into the inserter in one of three ways, chosen
        /// by the node's type: booleans for digital, strings with their x for text, and doubles
        /// otherwise.
        /// </summary>
        public virtual void CreateRange(TimeRange range, IChannelDataInserter inserter)
        {
            IChannelDataIterator iter = GenerateRange(range);

            if (iter == null)
                return;
            // Digital is tested first, so a node that is both digital and text is copied as
            // booleans.
            if (Digital)
            {
                long x = range.Begin;
                iter.GotoX(x);
                while (!iter.IsEob() && iter.CurrentX < range.End)
                {
                    inserter.Add(iter.CurrentBool);
                    iter.Next();
                }
            }
            else if(IsText && iter is ITextChannelDataIterator)
            {
                ITextChannelDataIterator iterText = iter as ITextChannelDataIterator;

                iterText.GotoX(range.Begin);
                while (!iterText.IsEob() && iterText.CurrentStringX < range.End)
                {
                    inserter.Add(iterText.CurrentString, iterText.CurrentStringX);

                    // Text jumps from value change to value change. Example: strings start at 0,
                    // 50 and 120, and the range is [0,100). The string at 0 is added. NextStringX
                    // is 50, which is below 100, so the iterator moves there and adds that string.
                    // The next change, 120, is not below 100, so the loop stops.
                    long dNext = iterText.NextStringX;
                    if(dNext >= range.End)
                        break;
                    iterText.NextX(dNext);             
                }  
            }
            else
            {
                long x = range.Begin;
                iter.GotoX(x);

                while (!iter.IsEob() && iter.CurrentX < range.End)
                {
                    inserter.Add(iter.CurrentDouble);
                    iter.Next();
                }
            }
        }

        public virtual void Clear()
        {
        }

        public virtual bool Digital
        {
            get
            {
                return channelData != null && channelData.Digital;
            }
        }

        public virtual int xBase
        {
            get
            {
                if (channelData != null)
                    return channelData.xBase;
                // A node with no channel reports an xBase of 10000.
                return 10000;
            }
            set
            {
                // Unchanged values and channel-less nodes are ignored; otherwise the new spacing
                // is written to the channel.
                if (xBase == value)
                    return;
                if (channelData != null)
                    channelData.xBase = value;
            }
        }
        public virtual bool Constant
        {
            get
            {
                return false;
            }
        }
        public virtual bool IsText
        {
            get
            {
                return channelData != null && channelData.IsText;
            }
        }

        public virtual bool Diagnose(TreeNodeCollection Nodes, List<string> idHistory)
        {
            // default to ok
            return true;
        }

        /// <summary>
        /// Allows to check whether this item is valid or not
        /// </summary>
        public virtual bool Valid
        {
            get
            {
                // A channel that can diagnose itself decides validity through Diagnose with no
                // tree and no history; any other channel is valid just by existing.
                IChannelDiagnose iDataCheck = channelData as IChannelDiagnose;

                if (iDataCheck != null)
                    return iDataCheck.Diagnose(null, null);
                else
                    return (channelData != null);
            }
        }

        /// <summary>
        /// Returns if there are ambiguous references
        /// </summary>
        public virtual bool HasAmbiguousReferences(out string warningText)
        {
            // warningText is null whenever the method returns false.
            IChannelAmbiguousReference ambiguousData = channelData as IChannelAmbiguousReference;
            if (ambiguousData != null && ambiguousData.IsAmbiguous)
            {
                warningText = ambiguousData.GetAmbiguousWarningText();
                return true;
            }
            else
            {
                warningText = null;
                return false;
            }
        }

        /// <summary>
        /// is this element temporarily disabled?
        /// </summary>
        public virtual bool IsTempDisabled()
        {           
            ITempDisabledChannel tempDisabledData = channelData as ITempDisabledChannel;

            return tempDisabledData != null && tempDisabledData.TempDisabled;
        }

        public virtual string GetFullExpression(IFullExpressionHelper helper)
        {
            // Returns an empty string without calling the helper when either the channel or the
            // helper is missing.
            if (channelData == null || helper == null) return string.Empty;

            return helper.GetFullExpression(helper, channelData); 
        }
        #endregion
    }
}
