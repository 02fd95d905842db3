/*
 * Adapts a plugin function to the expression engine. Create picks a wrapper class from the
 * interfaces the plugin object implements. Evaluate steps all argument iterators in lockstep at
 * the inserter's xBase and feeds one array of doubles to Calculate per sample. The first Evaluate
 * call reads the starting arguments and calls Initialize once; later calls resume from each
 * argument's value at the range start. args is reused across calls, and subclasses change how it
 * is filled by overriding InitializeArguments.
 */
using System;
using System.Collections;


using qualelia.Expressions.Data;

namespace qualelia.Expressions.Plugin
{
    public class PluginExpressionFunction : Functions.IExpressionFunction
    {
        protected PluginFunctionInfo info;
        protected IPluginFunction function;

        protected bool bInitialized;
        protected double[] args;

        public static PluginExpressionFunction Create(PluginFunctionInfo info, IPluginFunction function)
        {
            // Checks run in order: text result first (the change-only variant when the
            // TextOnlyOnValueChange flag is set), then text arguments (retentive or not), then
            // retentive, then plain. A null function matches none of them and gets the plain
            // wrapper.
            if (function is IPluginFunctionWithTextResult)
            {
                if ((info.Flags & FunctionFlags.TextOnlyOnValueChange) == FunctionFlags.TextOnlyOnValueChange)
                {
                    return new PluginExpressionTextResultChangeOnlyFunction(info, function);
                }
                return new PluginExpressionTextResultFunction(info, function);
            }
            if (function is IPluginFunctionWithText)
            {
                if (function is IRetentiveFunction)
                    return new PluginRetentiveExpressionTextFunction(info, function);
                else
                    return new PluginExpressionTextFunction(info, function);
            }
            if (function is IRetentiveFunction)
                return new PluginRetentiveExpressionFunction(info, function);
            return new PluginExpressionFunction(info, function);
        }

        protected PluginExpressionFunction(PluginFunctionInfo info, IPluginFunction function)
        {
            this.info = info;
            this.function = function;
            this.bInitialized = false;
        }

        /// <summary>
        /// called at first Evaluate call, to initialize args for the first sample
        /// </summary>
        /// <param name="x"></param>
        /// <param name="arguments"></param>
        protected virtual void InitializeArguments(long x, IChannelDataIterator[] arguments)
        {
            // Reads one double per argument at x, with no end-of-buffer check; args ends up with
            // one entry per argument.
            args = new double[arguments.Length];
            for (int i = 0; i < arguments.Length; ++i)
            {
                IChannelDataIterator iter = arguments[i];
                iter.GotoX(x);
                args[i] = iter.CurrentDouble;
            }
        }
        #region IExpressionFunction Members


        public string Name
        {
            get
            {
                return info.Name;
            }
        }

        public bool CanOptimize
        {
            get
            {
                // False whenever no implementation object is attached, whatever the info says.
                return info.CanOptimize && function != null;
            }
        }


        public virtual bool Evaluate(TimeRange timeRange, IChannelDataInserter inserter, IChannelDataIterator[] arguments)
        {
            //go to begin of evaluation range
            long x = timeRange.Begin;

            //get xbase, in expression they are all the same
            int xbase = inserter.xBase;

            // Initialization happens once per object. Later calls reposition each argument at the
            // range start and stop with false if any argument has run out.
            if (!bInitialized)
            {
                InitializeArguments(timeRange.Begin, arguments);

                // initialize function
                function.Initialize(timeRange.Begin, xbase, args);
                bInitialized = true;
            }
            else
            {
                // get new arguments
                for (int i = 0; i < args.Length; ++i)
                {
                    arguments[i].GotoX(x);
                    if (arguments[i].IsEob())
                    {
                        return false;
                    }
                    args[i] = arguments[i].CurrentDouble;
                }
            }

            //run for sample by sample to the end of the timeRange
            while (x < timeRange.End)
            {
                //add value to ouput channel
                // at current x
                inserter.Add(function.Calculate(x, args));

                //args = arguments at next sample
                x += xbase;
                // After each sample, x moves by xbase and every argument is advanced to it; any
                // argument at end of buffer ends the call with false. Example: Begin 0, End 30 and
                // xbase 10 write values at 0, 10 and 20.
                for (int i = 0; i < arguments.Length; ++i)
                {
                    arguments[i].NextX(x);
                    if (arguments[i].IsEob())
                    {
                        return false;
                    }
                    args[i] = arguments[i].CurrentDouble;
                }
            }
            return true;
        }

        public virtual void Reset()
        {
        }


        public virtual int GetXBase(ArrayList arguments)
        {
            // Takes the smallest xBase among the arguments, so 10 and 100 give 10; an empty list
            // gives int.MaxValue.
            int actualXBase = int.MaxValue;
            foreach (IExpressionItem arg in arguments)
            {
                actualXBase = Math.Min(arg.xBase, actualXBase);
            }
            return actualXBase;
        }

        public ResultTypeEnum GetResultType(ArrayList arguments)
        {
            if (info.ResultType == ResultTypeEnum.DependingOnFirstArgument || info.ResultType == ResultTypeEnum.DependingOnSecondArgument)
            {
                // DependingOnSecondArgument looks at index 1 and DependingOnFirstArgument at index
                // 0. Digital is tested before text, and a missing or analog argument gives Real.
                int argnr = (info.ResultType == ResultTypeEnum.DependingOnSecondArgument) ? 1 : 0;
                // depending on arguments, other channel is needed
                if (arguments.Count > argnr)
                {
                    IExpressionItem iei = (IExpressionItem)arguments[argnr];
                    if (iei.Digital)
                        return ResultTypeEnum.Digital;
                    if (iei.IsText)
                        return ResultTypeEnum.Text;
                }
                // default
                return ResultTypeEnum.Real;
            }
            else
                return info.ResultType;
        }
        #endregion
    }
}
