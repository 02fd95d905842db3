/*
 * Lists the function kinds an expression can name and declares the interface each function
 * implements. A function reads argument iterators, writes its results through an inserter over a
 * time range, can be reset, and derives its interval and result type from the argument list.
 */
using System.Collections;
using qualelia.Expressions;
using qualelia.Expressions.Data;
using qualelia.Expressions.Plugin;



namespace qualelia.Expressions.Functions
{
    /// <summary>
    /// Values are implicit and follow declaration order, so inserting a member renumbers all that
    /// follow it; DERIV is a second name for the value of TriggerChangeRate.
    /// </summary>
    public enum FunctionType
    {
        Or,
        Xor,
        And,

        NotEqual,
        Equal,
        GreaterOrEqual,
        LessOrEqual,
        Greater,
        Less,
        Subtract,
        Add,
        Divide,
        Multiply,
        Mod,

        Min,
        Max,
        Min2,
        Max2,
        Pow,
        Abs,
        Sin,
        Cos,
        Tan,
        ASin,
        ACos,
        ATan,
        Sqrt,
        Log,
        Log10,
        Exp,
        Sign,

        Not,
        Pi,

        UnaryMin,
        T,
        GetIntBit,
        GetFloatBit,
        Diff,
        PulseFreq,
        Int,
        LP,
        Count,
        LimitAlarm,
        WindowAlarm,
        True,
        False,

        If,
        DWORD,
        MaxInTime,
        MinInTime,
        MMin,
        MMax,
        AvgInTime,
        StddevInTime,
        MAvg,
        OneShot,
        SetReset,
        Delay,
        VarDelay,
        Truncate,
        Hold,
        ElapsedTime,
        ExtendPulse,
        TriggerEdge,
        TriggerLevel,
        TriggerConstant,
        TriggerChangeRate,
        Eff,
        SkewnessInTime,
        KurtosisInTime,
        MSkewness,
        MKurtosis,
        Round,
        Ceiling,
        Floor,
        CompareText,
        GenerateSignal,
        PerformanceCounter,
        Ton, Tof, Tp,
        FindText, Ping,
        Avg, RisingEdge, FallingEdge, Sum, CountUpDown, Toggle,
        ConcatText, TrimText, ReplaceText, MidText, DeleteText, InsertText, TextLength, ConvertToText, ConvertFromText, CharValue, CountText, 
        Switch,
		Once,
		GenerateText,
		MStddev,
		MMedian,
		MedianInTime,
		Stddev,
		Stddev2,
		Avg2,
		Median2,
		/// <summary>The rate-of-change trigger page's name of the rate-of-change trigger function (its help image).</summary>
		DERIV = TriggerChangeRate,
    }

    public interface IExpressionFunction
    {
        string Name { get; }
        bool CanOptimize { get; }
        /// <summary>
        /// arguments holds the input iterators; results go through inserter, whose NextX decides
        /// where each added value lands.
        /// </summary>
        bool Evaluate(TimeRange timeRange, IChannelDataInserter inserter, IChannelDataIterator[] arguments);
        void Reset();
        /// <summary>
        /// Both take the arguments as an untyped ArrayList rather than as iterators.
        /// </summary>
        int GetXBase(ArrayList arguments);
        ResultTypeEnum GetResultType(ArrayList arguments);
    }
}
