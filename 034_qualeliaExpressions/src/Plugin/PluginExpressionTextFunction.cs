/*
 * Plugin wrapper for functions that take text as well as numeric arguments. The arguments are
 * split once into a double array and a string array, each with an index array pointing back to the
 * original argument positions, and both arrays go to Initialize and Calculate. Evaluate then steps
 * numeric and text iterators in lockstep at the inserter's xBase and writes one numeric result per
 * sample.
 */
using System.Collections.Generic;

using qualelia.Expressions.Data;

namespace qualelia.Expressions.Plugin
{
    public class PluginExpressionTextFunction : PluginExpressionFunction
    {
        /// <summary>
        /// Null unless the function implements IPluginFunctionWithText; Create only builds this
        /// class when it does.
        /// </summary>
        protected IPluginFunctionWithText textFunction;
        
        /// <summary>
        /// argIndexes[i] is the position in arguments of args[i]; textArgIndexes does the same for
        /// textArgs.
        /// </summary>
        protected int[] argIndexes;
        protected string[] textArgs;
        protected int[] textArgIndexes;

        internal PluginExpressionTextFunction(PluginFunctionInfo info, IPluginFunction function)
            : base(info, function)
        {
            textFunction = function as IPluginFunctionWithText;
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
                // An argument counts as text only if its native type is text and its iterator
                // offers strings; bool and number channels go to args. Example: arguments [number,
                // text, bool] give argIndexes [0, 2] and textArgIndexes [1].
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
                    // The loops follow args.Length, not arguments.Length, because the arguments
                    // are split between two arrays and the index maps pick each iterator.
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
                    // Text iterators are repositioned at the range start too; any argument at end
                    // of buffer ends the call with false before anything is written.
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
                inserter.Add(textFunction.Calculate(x, args, textArgs));

                //args = arguments at next sample
                x += xbase;
                for (int i = 0; i < args.Length; ++i)
                {
                    IChannelDataIterator iter = arguments[argIndexes[i]];
                    // After each sample both groups advance to the new x, numeric first. An end of
                    // buffer in either group returns false, and the samples inserted so far stay
                    // in the inserter.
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
