using System;
using qualelia.Expressions.Data;

namespace qualelia.Expressions.Plugin
{
    /// <summary>
    /// Kind of value a function produces. Digital is another name for Boolean; Both marks an entry
    /// whose type is not fixed, such as a search key.
    /// </summary>
    public enum ResultTypeEnum
    {
        Real,
        Boolean,
        Digital = Boolean,
        Text,
        Both,
        DependingOnFirstArgument,
        DependingOnSecondArgument
    }

    [Flags]
    public enum FunctionFlags
    {
        None = 0,
        /// <summary>
        /// A text result is written only when it differs from the previous one.
        /// </summary>
        TextOnlyOnValueChange = 1
    }

    /// <summary>
    /// A function whose state can be saved and restored between runs.
    /// </summary>
    public interface IRetentiveFunction
    {
        double RetentiveValue { get; set; }
    }

    /// <summary>
    /// Function provided by a plugin: initialized once with the first arguments, then called for
    /// every sample.
    /// </summary>
    public interface IPluginFunction
    {
        void Initialize(long x, int xBase, double[] args);
        double Calculate(long x, double[] args);
    }

    /// <summary>
    /// Plugin function that also takes text arguments; numbers and texts keep their argument order
    /// within their own array.
    /// </summary>
    public interface IPluginFunctionWithText : IPluginFunction
    {
        void Initialize(long x, int xBase, double[] args, string[] textArgs);
        double Calculate(long x, double[] args, string[] textArgs);
    }

    /// <summary>
    /// Plugin function with a text result; null means no new text at that sample.
    /// </summary>
    public interface IPluginFunctionWithTextResult : IPluginFunction
    {
        void Initialize(long x, int xBase, double[] args, string[] textArgs);
        string Calculate(long x, double[] args, string[] textArgs);
    }

    /// <summary>
    /// Description of one function as the editor shows it and the parser checks it.
    /// </summary>
    [Serializable]
    public class PluginFunctionInfo
    {
        public string Name;
        public int MinArguments;
        public int MaxArguments;
        public ResultTypeEnum ResultType;
        public string Prototype;
        public string Description;
        public FunctionFlags Flags;
        /// <summary>
        /// Allows folding the function when all arguments are constant; off for functions that
        /// keep state.
        /// </summary>
        public bool CanOptimize;
        /// <summary>
        /// Left out of the editor's completion list, though still known to the parser.
        /// </summary>
        public bool IsHidden;

        public PluginFunctionInfo(string name, int minArguments, int maxArguments, ResultTypeEnum resultType, string prototype, string description)
        {
            Name = name;
            MinArguments = minArguments;
            MaxArguments = maxArguments;
            ResultType = resultType;
            Prototype = prototype;
            Description = description;
        }

        public override string ToString()
        {
            return Name;
        }
    }

    /// <summary>
    /// A plugin with its functions; FileSize is -1 when unknown.
    /// </summary>
    [Serializable]
    public class PluginInfo
    {
        public string Name;
        public string Version;
        public long FileSize = -1;
        public PluginFunctionInfo[] Functions;

        public PluginInfo(string name, string version, long fileSize, PluginFunctionInfo[] functions)
        {
            Name = name;
            Version = version;
            FileSize = fileSize;
            Functions = functions;
        }

        public override string ToString()
        {
            return Name;
        }
    }

    /// <summary>
    /// Text result plugin function that drops a result equal to the previous one, so the text
    /// channel only gets a record when its value changes.
    /// </summary>
    public class PluginExpressionTextResultChangeOnlyFunction : PluginExpressionTextResultFunction
    {
        string lastText;
        bool bHasText;

        internal PluginExpressionTextResultChangeOnlyFunction(PluginFunctionInfo info, IPluginFunction function)
            : base(info, function)
        {
        }

        public override bool Evaluate(TimeRange timeRange, IChannelDataInserter inserter, IChannelDataIterator[] arguments)
        {
            return base.Evaluate(timeRange, new ChangeOnlyInserter(this, inserter), arguments);
        }

        public override void Reset()
        {
            bHasText = false;
            lastText = null;
            base.Reset();
        }

        class ChangeOnlyInserter : IChannelDataInserter
        {
            PluginExpressionTextResultChangeOnlyFunction owner;
            IChannelDataInserter inner;

            public ChangeOnlyInserter(PluginExpressionTextResultChangeOnlyFunction owner, IChannelDataInserter inner)
            {
                this.owner = owner;
                this.inner = inner;
            }

            public int xBase { get { return inner.xBase; } }
            public long NextX { get { return inner.NextX; } }
            public void Add(double val) { inner.Add(val); }
            public void Add(bool val) { inner.Add(val); }

            public void Add(string val, long x = -1)
            {
                if (owner.bHasText && owner.lastText == val)
                    return;
                owner.bHasText = true;
                owner.lastText = val;
                inner.Add(val, x);
            }
        }
    }
}
