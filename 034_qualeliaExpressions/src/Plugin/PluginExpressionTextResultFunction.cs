/*
 * Plugin wrapper for functions whose result is text. Arguments are split into numeric and text
 * arrays with index maps back to their positions, and each sample's string result is inserted
 * together with its x. Evaluate otherwise follows the numeric wrapper: a one-time Initialize on
 * the first call, repositioning at the range start on later calls, and lockstep stepping at the
 * inserter's xBase.
 */
using System.Collections.Generic;

using qualelia.Expressions.Data;

namespace qualelia.Expressions.Plugin
{
    public class PluginExpressionTextResultFunction : PluginExpressionFunction
    {
        /// <summary>
        /// Set from function with as; Create builds this class only for
        /// IPluginFunctionWithTextResult.
        /// </summary>
        protected IPluginFunctionWithTextResult textFunction; 
        
        protected int[] argIndexes;
        protected string[] textArgs;
        protected int[] textArgIndexes;

        internal PluginExpressionTextResultFunction(PluginFunctionInfo info, IPluginFunction function)
            : base(info, function)
        {
            textFunction = function as IPluginFunctionWithTextResult;
        }

        protected override void InitializeArguments(long x, IChannelDataIterator[] arguments)
        {
            List<double> argumentList = new List<double>(arguments.Length);
            List<int> argumentIndexes = new List<int>(arguments.Length);

            List<string> textArgList = new List<string>(arguments.Length);
            List<int> textArgIndexList = new List<int>(arguments.Length);

            for (int i = 0; i < arguments.Length; ++i)
            {
                IChannelDataIterator iter = arguments[i];
                iter.GotoX(x);
                // Uses the same split rule as for text arguments: a text native type plus a string
                // iterator. Example: arguments [text, number] give textArgIndexes [0] and
                // argIndexes [1].
                if (iter.NativeDataType.IsText() && iter is ITextChannelDataIterator)
                {
                    // text channel
                    var textIter = iter as ITextChannelDataIterator;
                    textArgList.Add(textIter.CurrentString);
                    textArgIndexList.Add(i);
                }
                else
                {
                    // number channel, bool channel
                    argumentList.Add(iter.CurrentDouble);
                    argumentIndexes.Add(i);
                }
            }
            args = argumentList.ToArray();
            argIndexes = argumentIndexes.ToArray();

            textArgs = textArgList.ToArray();
            textArgIndexes = textArgIndexList.ToArray();
        }

        public override bool Evaluate(TimeRange timeRange, IChannelDataInserter inserter, IChannelDataIterator[] arguments)
        {
            //go to begin of evaluation range
            long x = timeRange.Begin;

            //get xbase, in expression they are all the same
            int xbase = inserter.xBase;

            if (!bInitialized)
            {
                InitializeArguments(timeRange.Begin, arguments);

                // initialize function
                textFunction.Initialize(timeRange.Begin, xbase, args, textArgs);
                bInitialized = true;
            }
            else
            {
                // get new arguments

                for (int i = 0; i < args.Length; ++i)
                {
                    // The index maps pick each iterator from the full argument array; an end of
                    // buffer in any argument returns false before anything is written.
                    IChannelDataIterator iter = arguments[argIndexes[i]];
                    iter.GotoX(x);
                    if (iter.IsEob())
                    {
                        return false;
                    }
                    args[i] = iter.CurrentDouble;
                }

                // text args
                for (int i = 0; i < textArgs.Length; ++i)
                {
                    ITextChannelDataIterator iter = arguments[textArgIndexes[i]] as ITextChannelDataIterator;
                    iter.GotoX(x);
                    if (iter.IsEob())
                    {
                        return false;
                    }
                    textArgs[i] = iter.CurrentString;
                }
            }

            //run for sample by sample to the end of the timeRange
            while (x < timeRange.End)
            {
                //add value to ouput channel
                // at current x
                string calculationResult = textFunction.Calculate(x, args, textArgs);
                // A null result writes nothing for that x, so the output holds only the samples
                // where the plugin returned a string. Each string carries its own x, so gaps need
                // no filler. Example: with xbase 10, results "a", null and "b" at 0, 10 and 20
                // insert "a" at 0 and "b" at 20.
                if(calculationResult != null)
                    inserter.Add(calculationResult, x);

                //args = arguments at next sample
                x += xbase;
                for (int i = 0; i < args.Length; ++i)
                {
                    IChannelDataIterator iter = arguments[argIndexes[i]];
                    // Numeric then text arguments advance to the new x. Any end of buffer stops
                    // with false and keeps what was already inserted.
                    iter.NextX(x);
                    if (iter.IsEob())
                    {
                        return false;
                    }
                    args[i] = iter.CurrentDouble;
                }

                // text args
                for (int i = 0; i < textArgs.Length; ++i)
                {
                    // always next value, index will be the exact sameindex as for x
                    ITextChannelDataIterator iter = arguments[textArgIndexes[i]] as ITextChannelDataIterator;
                    iter.NextX(x);
                    if (iter.IsEob())
                    {
                        return false;
                    }
                    textArgs[i] = iter.CurrentString;
                }
            }
            return true;
        }

    }
}
