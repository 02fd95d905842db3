using System;
using System.Collections;
using System.Text;
using qualelia.Expressions.Data;
using qualelia.Expressions.Plugin;
using qualelia.Utility;

namespace qualelia.Expressions.Functions
{
    /// <summary>
    /// Base of the built-in functions. Evaluate walks the range one inserter step at a time: the
    /// first call runs OnInitialize, then OnSample is called once per sample with args positioned
    /// at that x and ins as the output.
    /// </summary>
    public class ExpressionFunction : IExpressionFunction
    {
        /// <summary>
        /// Samples between two full recalculations of running sums, to clear rounding drift.
        /// </summary>
        protected const int StabilityResetBoundary = 10000;

        protected FunctionInfo info;
        protected IChannelDataIterator[] args;
        protected IChannelDataInserter ins;
        protected bool bInitialized;

        public ExpressionFunction(FunctionInfo info)
        {
            this.info = info;
        }

        public FunctionInfo Info
        {
            get { return info; }
        }

        public string Name
        {
            get { return info.Name; }
        }

        public virtual bool CanOptimize
        {
            get { return info.CanOptimize; }
        }

        protected virtual void OnInitialize(long xBegin, IChannelDataInserter inserter, IChannelDataIterator[] arguments)
        {
            ins = inserter;
            args = arguments;
        }

        protected virtual void OnSample()
        {
        }

        /// <summary>
        /// Returns false when an argument runs out of data before the end of the range; the
        /// samples written so far stay.
        /// </summary>
        public virtual bool Evaluate(TimeRange timeRange, IChannelDataInserter inserter, IChannelDataIterator[] arguments)
        {
            if (!bInitialized)
            {
                OnInitialize(timeRange.Begin, inserter, arguments);
                bInitialized = true;
            }
            ins = inserter;
            args = arguments;
            int xbase = inserter.xBase;
            long x = timeRange.Begin;
            foreach (IChannelDataIterator it in arguments)
                it.GotoX(x);
            while (x < timeRange.End)
            {
                foreach (IChannelDataIterator it in arguments)
                    if (it.IsEob())
                        return false;
                OnSample();
                x += xbase;
                foreach (IChannelDataIterator it in arguments)
                    it.NextX(x);
            }
            return true;
        }

        public virtual void Reset()
        {
            bInitialized = false;
        }

        /// <summary>
        /// Finest step of the arguments; int.MaxValue without arguments.
        /// </summary>
        public virtual int GetXBase(ArrayList arguments)
        {
            int xBase = int.MaxValue;
            foreach (IExpressionItem arg in arguments)
                xBase = Math.Min(arg.xBase, xBase);
            return xBase;
        }

        public virtual ResultTypeEnum GetResultType(ArrayList arguments)
        {
            ResultTypeEnum type = info.ResultType;
            if (type == ResultTypeEnum.DependingOnFirstArgument || type == ResultTypeEnum.DependingOnSecondArgument)
            {
                int argnr = type == ResultTypeEnum.DependingOnSecondArgument ? 1 : 0;
                if (arguments.Count > argnr)
                {
                    IExpressionItem item = (IExpressionItem)arguments[argnr];
                    if (item.Digital)
                        return ResultTypeEnum.Boolean;
                    if (item.IsText)
                        return ResultTypeEnum.Text;
                }
                return ResultTypeEnum.Real;
            }
            return type == ResultTypeEnum.Both ? ResultTypeEnum.Real : type;
        }

        /// <summary>
        /// Value of argument index at xBegin, or the function's default when the argument was left
        /// out. With checkValid a NaN or infinite value is refused as a bad argument.
        /// </summary>
        protected double GetFirstVal(int index, IChannelDataIterator[] arguments, long xBegin, bool checkValid = true)
        {
            double val;
            if (index < arguments.Length)
            {
                arguments[index].GotoX(xBegin);
                val = arguments[index].CurrentDouble;
            }
            else if (info.Defaults != null && index < info.Defaults.Length)
                val = info.Defaults[index];
            else
                throw new ExpressionArgumentException(info.type, index);
            if (checkValid && (double.IsNaN(val) || double.IsInfinity(val)))
                throw new ExpressionArgumentException(info.type, index);
            return val;
        }

        /// <summary>
        /// Writes the function back as text with references expanded: operators infix in
        /// parentheses, unary minus as a prefix, other functions as Name(a, b).
        /// </summary>
        public string GetFullExpression(ArrayList items, IFullExpressionHelper helper)
        {
            StringBuilder sb = new StringBuilder();
            if (info.type == FunctionType.UnaryMin)
                return "-" + ((IExpressionItem)items[0]).GetFullExpression(helper);
            if (Array.IndexOf(FunctionTable.Operators, info) >= 0)
                return "(" + ((IExpressionItem)items[0]).GetFullExpression(helper) + " " + info.Name + " " + ((IExpressionItem)items[1]).GetFullExpression(helper) + ")";
            sb.Append(info.Name).Append('(');
            for (int i = 0; i < items.Count; i++)
            {
                if (i > 0)
                    sb.Append(", ");
                sb.Append(((IExpressionItem)items[i]).GetFullExpression(helper));
            }
            return sb.Append(')').ToString();
        }
    }

    /// <summary>
    /// A function argument out of range while evaluating; ArgumentIndex counts from 0.
    /// </summary>
    public class ExpressionArgumentException : Exception
    {
        public FunctionType Function;
        public int ArgumentIndex;

        public ExpressionArgumentException(FunctionType function, int argumentIndex)
            : this(function, argumentIndex, Localizer.Format("ErrInvalidArgument", argumentIndex + 1, function))
        {
        }

        public ExpressionArgumentException(FunctionType function, int argumentIndex, string message)
            : base(message)
        {
            Function = function;
            ArgumentIndex = argumentIndex;
        }
    }
}

namespace qualelia.Expressions.Data
{
    public static class ChannelDataInserterExt
    {
        /// <summary>
        /// Takes one sample step without a new value: a text buffer keeps its current text.
        /// </summary>
        public static void Add(this IChannelDataInserter inserter)
        {
            inserter.Add((string)null);
        }
    }
}
