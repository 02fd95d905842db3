/*
 * Implements the text functions of the expression language: comparing, searching, measuring and
 * counting text; building new text by concatenating, trimming, replacing, cutting, deleting and
 * inserting; converting between numbers and text; and choosing between two texts. Classes derived
 * directly from ExpressionFunction check argument types and read fixed options in OnInitialize,
 * then add one value through ins in each OnSample call. Classes derived from BaseTextFunction
 * instead let its Evaluate visit only the positions where some text iterator starts a new string,
 * and they add their result at that explicit x. Numeric arguments of those classes are wrapped by
 * FloatToTextDataIterator.CreateIterator so that their changes also become such positions.
 */
using qualelia.Expressions.Data;
using qualelia.Expressions.Plugin;
using qualelia.IoConfiguration;
using qualelia.Utility;
using System;
using System.Globalization;
using System.Text;

namespace qualelia.Expressions.Functions
{
    // fn stringcmp(x: string; y: string; ignorecase: bool = false);
    // returns 0 -> equal ; <0 -> x before y ; >0 -> x after y
    class CompareTextFunction : ExpressionFunction
    {
        /// <summary>
        /// Fixed at initialization from the third argument's value at xBegin; later changes of that
        /// argument have no effect.
        /// </summary>
        bool bIgnoreCase;
        public CompareTextFunction(FunctionInfo info) : base(info)
        { }

        protected override void OnInitialize(long xBegin, IChannelDataInserter inserter, IChannelDataIterator[] arguments)
        {
            // Both operands must already be text iterators; numeric arguments are rejected with
            // the index of the failing argument rather than converted.
            if (!(arguments[0] is ITextChannelDataIterator)) throw new ExpressionArgumentException(Info.type, 0);
            if (!(arguments[1] is ITextChannelDataIterator)) throw new ExpressionArgumentException(Info.type, 1);
            if (arguments.Length > 2)
            {
                arguments[2].GotoX(xBegin);
                bIgnoreCase = arguments[2].CurrentDouble != 0.0;
            }
            else bIgnoreCase = false;
        }

        protected override void OnSample()
        {
            // Culture-sensitive comparison of the current strings; a null string compares as less
            // than any non-null string and as equal to another null.
            ins.Add(string.Compare(((ITextChannelDataIterator)args[0]).CurrentString, ((ITextChannelDataIterator)args[1]).CurrentString, bIgnoreCase));
        }
    }

    // fn findtext(x: string; search: string; ignorecase: bool = false; occurrence: float = 1) -> int
    //    find first occurrence of search in x
    class FindTextFunction : ExpressionFunction
    {
        /// <summary>
        /// Chosen once in OnInitialize: case-insensitive when the third argument is nonzero at
        /// xBegin, otherwise case-sensitive, both using the current culture.
        /// </summary>
        StringComparison compMode;
        public FindTextFunction(FunctionInfo info)
            : base(info)
        { }

        protected override void OnInitialize(long xBegin, IChannelDataInserter inserter, IChannelDataIterator[] arguments)
        {
            if (!(arguments[0] is ITextChannelDataIterator)) throw new ExpressionArgumentException(Info.type, 0);
            if (!(arguments[1] is ITextChannelDataIterator)) throw new ExpressionArgumentException(Info.type, 1);
            if (arguments.Length > 2)
            {
                arguments[2].GotoX(xBegin);
                compMode = arguments[2].CurrentDouble != 0.0 ? StringComparison.CurrentCultureIgnoreCase : StringComparison.CurrentCulture;
            }
            else compMode = StringComparison.CurrentCulture;
        }

        protected override void OnSample()
        {
            string str = ((ITextChannelDataIterator)args[0]).CurrentString;
            string search = ((ITextChannelDataIterator)args[1]).CurrentString;

            // The occurrence argument is read anew for each sample, truncated and raised to at
            // least 1, so 0 becomes 1 and 2.7 becomes 2.
            int occurrence = args.Length > 3 ? (int)Math.Max(1, args[3].CurrentDouble) : 1;
            int idx = -1;
            // Each search restarts one character after the previous hit, so overlapping matches
            // count: in "aaaa" the second "aa" is found at 1. When there are fewer matches than
            // requested, IndexOf returns -1, which ends the loop and becomes the output.
            while ((idx = str.IndexOf(search, idx + 1, compMode)) >= 0)
            {
                --occurrence;
                if (occurrence <= 0)
                    break;
            }

            ins.Add(idx);
        }
    }

    // fn textlen(x: string) -> int;
    class TextLengthFunction : ExpressionFunction
    {
        public TextLengthFunction(FunctionInfo info) : base(info)
        { }

        protected override void OnInitialize(long xBegin, IChannelDataInserter inserter, IChannelDataIterator[] arguments)
        {
            if (!(arguments[0] is ITextChannelDataIterator)) throw new ExpressionArgumentException(Info.type, 0);
        }

        protected override void OnSample()
        {
            // A null current string yields length 0.
            ins.Add(((ITextChannelDataIterator)args[0]).CurrentString?.Length ?? 0);
        }
    }

    // fn charval(x: string, index: int) -> int;
    class CharValueFunction : ExpressionFunction
    {
        public CharValueFunction(FunctionInfo info) : base(info)
        { }

        protected override void OnInitialize(long xBegin, IChannelDataInserter inserter, IChannelDataIterator[] arguments)
        {
            if (!(arguments[0] is ITextChannelDataIterator)) throw new ExpressionArgumentException(Info.type, 0);
        }

        protected override void OnSample()
        {
            // The index is read each sample and truncated toward zero; without a second argument
            // the first character is used.
            int idx = args.Length > 1 ? (int)args[1].CurrentDouble : 0;
            var txt = ((ITextChannelDataIterator)args[0]).CurrentString;
            // Null text or an index outside the string gives 0; otherwise the character's UTF-16
            // code is added, so "AB" with index 1 gives 66.
            if ((txt != null) && (idx >= 0) && (idx < txt.Length))
                ins.Add(txt[idx]);
            else
                ins.Add(0);
        }
    }


    // fn counttext(x: string; onlydifferent: bool = false; reset: bool = false) -> float;
    class CountTextFunction : ExpressionFunction, IRetentiveFunction
    {
        /// <summary>
        /// Counts text entries, not samples: a new entry is recognised by a change of the
        /// argument's CurrentStringX. With this flag set, an entry equal to the last counted string
        /// is skipped, so entries "A", "A", "B" count 2 instead of 3.
        /// </summary>
        bool bOnlyDifferent;

        /// <summary>
        /// Set only at construction and through RetentiveValue; OnInitialize leaves it alone, so
        /// the count continues across reinitialization.
        /// </summary>
        double count=0;
        string prevVal;
        long prevX = 0;

        public CountTextFunction(FunctionInfo info)
            : base(info)
        { }

        public double RetentiveValue
        {
            get
            {
                return count;
            }
            set
            {
                count = value;
            }
        }

        protected override void OnInitialize(long xBegin, IChannelDataInserter inserter, IChannelDataIterator[] arguments)
        {
            if (!(arguments[0] is ITextChannelDataIterator)) throw new ExpressionArgumentException(Info.type, 0);

            bOnlyDifferent = arguments.Length > 1 ? (GetFirstVal(1, arguments, xBegin) != 0) : false;
            // -1 marks that no entry has been seen yet; a null prevVal makes the first non-null
            // string count as different.
            prevX = -1;
            prevVal = null;
        }

        protected override void OnSample()
        {
            var arg = (ITextChannelDataIterator)args[0];
            if (prevX != arg.CurrentStringX)
            {
                prevX = arg.CurrentStringX;
                if (bOnlyDifferent)
                {
                    if (prevVal != arg.CurrentString)
                    {
                        ++count;
                        prevVal = arg.CurrentString;
                    }
                }
                else
                    ++count;
            }

            // Reset is checked after counting, so on a sample where it is true the output is 0,
            // and an entry that started there is not counted.
            if (args.Length > 2 && args[2].CurrentBool)
                count = 0;

            ins.Add(count);
        }
    }

    // Base class for text functions that produce a value on each text change
    class BaseTextFunction : ExpressionFunction
    {
        /// <summary>
        /// Numeric inputs that are moved along with the text iterators but never create positions
        /// of their own; only textIters decide where OnSample is called.
        /// </summary>
        protected IChannelDataIterator[] dataIters;
        protected ITextChannelDataIterator[] textIters;
        /// <summary>
        /// Per text iterator: prevX is the start of the last string processed (-1 before any), and
        /// nextX is the next position at which that iterator must be visited.
        /// </summary>
        protected long[] prevX, nextX;


        public BaseTextFunction(FunctionInfo info)
            : base(info)
        { }

        /// <summary>
        /// On the first call it runs OnInitialize, which must fill textIters, then sizes prevX and
        /// nextX to match. Each call positions all iterators at the range begin, then repeatedly
        /// jumps to the smallest pending nextX, advances every iterator there with NextX and calls
        /// OnSample(x1), until that position reaches timeRange.End, which is excluded. It returns
        /// false as soon as any text iterator is at end of buffer, leaving the rest of the range
        /// unprocessed, and true when the range is done.
        /// </summary>
        public override bool Evaluate(TimeRange timeRange, IChannelDataInserter inserter, IChannelDataIterator[] arguments)
        {
            if (!bInitialized)
            {
                OnInitialize(timeRange.Begin, inserter, arguments);
                bInitialized = true;
                // Allocated only after OnInitialize, because the array sizes depend on the
                // textIters it creates.
                prevX = new long[textIters.Length];
                nextX = new long[textIters.Length];
                for (int i = 0; i < prevX.Length; ++i)
                {
                    prevX[i] = -1;
                    nextX[i] = long.MaxValue;
                }
            }

            ins = inserter;
            args = arguments;
            long x = timeRange.Begin;
            long nextXMin = long.MaxValue;

            // goto begin for all iterators
            for (int i = 0; i < textIters.Length; ++i)
            {
                textIters[i].GotoX(x);
                if (textIters[i].IsEob())
                    return false;

                // A string not yet processed is visited at its start, but no earlier than the
                // range begin: a string starting at 50 in a range beginning at 100 is output at
                // 100. A string already processed in an earlier call is skipped until NextStringX.
                if (prevX[i] != textIters[i].CurrentStringX)
                    nextX[i] = Math.Max(timeRange.Begin, textIters[i].CurrentStringX);
                else
                    nextX[i] = textIters[i].NextStringX;
                if (nextX[i] < nextXMin)
                    nextXMin = nextX[i];
            }
            if (dataIters != null)
                for (int i = 0; i < dataIters.Length; ++i)
                    dataIters[i].GotoX(x);

            while (nextXMin < timeRange.End)
            {
                long x1 = nextXMin;
                nextXMin = long.MaxValue;
                for (int i = 0; i < textIters.Length; ++i)
                {
                    textIters[i].NextX(x1);
                    if (textIters[i].IsEob())
                        return false;
                    // Remembering the processed string's start keeps the next Evaluate call, which
                    // begins inside the same string, from emitting it again.
                    prevX[i] = textIters[i].CurrentStringX;
                    nextX[i] = textIters[i].NextStringX;
                    if (nextX[i] < nextXMin)
                        nextXMin = nextX[i];
                }
                if (dataIters != null)
                    for (int i = 0; i < dataIters.Length; ++i)
                        dataIters[i].NextX(x1);

                OnSample(x1);
            }

            return true;
        }

        protected virtual void OnSample(long x)
        { }
    }

    // fn concat [TEXT]
    class ConcatTextFunction : BaseTextFunction
    {
        StringBuilder sb;
        public ConcatTextFunction(FunctionInfo info)
            : base(info)
        { }

        protected override void OnInitialize(long xBegin, IChannelDataInserter inserter, IChannelDataIterator[] arguments)
        {
            // Every argument becomes a text iterator, numbers through FloatToTextDataIterator, so
            // a change in any argument produces new output.
            textIters = new ITextChannelDataIterator[arguments.Length];
            for (int i = 0; i < textIters.Length; ++i)
            {
                textIters[i] = arguments[i] as ITextChannelDataIterator;
                if (textIters[i] == null)
                    textIters[i] = FloatToTextDataIterator.CreateIterator(arguments[i]);
            }

            sb = new StringBuilder();
        }

        protected override void OnSample(long x)
        {
            sb.Clear();
            for (int i = 0; i < textIters.Length; ++i)
            {
                // Null parts are appended as empty text.
                sb.Append(textIters[i].CurrentString ?? "");
            }
            ins.Add(sb.ToString(), x);
        }
    }

    // fn trimtext(x: string; method: int = 0) -> string;
    class TrimTextFunction : BaseTextFunction
    {
        public TrimTextFunction(FunctionInfo info)
            : base(info)
        { }

        protected override void OnInitialize(long xBegin, IChannelDataInserter inserter, IChannelDataIterator[] arguments)
        {
            // By default only the text argument drives positions; the method argument is kept in
            // dataIters so its numeric value can be read.
            textIters = new ITextChannelDataIterator[1];
            textIters[0] = arguments[0] as ITextChannelDataIterator;
            if (textIters[0] == null) throw new ExpressionArgumentException(Info.type, 0);
            if (arguments.Length > 1)
            {
                dataIters = new IChannelDataIterator[] { arguments[1] };
                // A non-constant method is also added as a text iterator so that each change of
                // method produces a new output; a constant never changes and needs no positions.
                if (!(arguments[1] is ConstantAnalogDataBuffer.ConstantAnalogIterator))
                    textIters = new ITextChannelDataIterator[] { textIters[0], FloatToTextDataIterator.CreateIterator(arguments[1]) };
            }
        }

        protected override void OnSample(long x)
        {
            var str = textIters[0].CurrentString;
            // Null text adds nothing at this position.
            if (str == null)
                return;
            // The mode is truncated: 1 trims the start, 2 trims the end, 3 calls RemoveAllBlanks,
            // and any other value, including the default 0, trims both ends.
            int mode = dataIters != null ? (int)dataIters[0].CurrentDouble : 0;
            switch (mode)
            {
                case 1:
                    str = str.TrimStart();
                    break;
                case 2:
                    str = str.TrimEnd();
                    break;
                case 3:
                    str = str.RemoveAllBlanks();
                    break;
                default:
                    str = str.Trim();
                    break;
            }
            ins.Add(str, x);
        }
    }

    // fn replacetext(x: string; replace: string; with: string) -> string;
    class ReplaceTextFunction : BaseTextFunction
    {
        public ReplaceTextFunction(FunctionInfo info)
            : base(info)
        { }

        protected override void OnInitialize(long xBegin, IChannelDataInserter inserter, IChannelDataIterator[] arguments)
        {
            // All arguments, numeric ones included, become text iterators; OnSample reads the
            // first three, and a change in any of them produces a new output.
            textIters = new ITextChannelDataIterator[arguments.Length];
            for (int i = 0; i < textIters.Length; ++i)
            {
                textIters[i] = arguments[i] as ITextChannelDataIterator;
                if (textIters[i] == null)
                    textIters[i] = FloatToTextDataIterator.CreateIterator(arguments[i]);
            }
        }

        protected override void OnSample(long x)
        {
            var str = textIters[0].CurrentString;
            if (str == null)
                return;
            var replace = textIters[1].CurrentString;
            var with = textIters[2].CurrentString;
            // An empty or null search string, or a null replacement, leaves the text unchanged;
            // string.Replace would reject an empty search string.
            if (!string.IsNullOrEmpty(replace) && with != null)
                str = str.Replace(replace, with);
            ins.Add(str, x);
        }
    }

    // fn midtext(x: string; start: int; nr: int = -1) -> string;
    class MidTextFunction : BaseTextFunction
    {
        string prevText;
        public MidTextFunction(FunctionInfo info)
            : base(info)
        { }

        protected override void OnInitialize(long xBegin, IChannelDataInserter inserter, IChannelDataIterator[] arguments)
        {
            // The start and count arguments are wrapped as text iterators only so that their
            // changes become positions; their numbers are still read from args.
            textIters = new ITextChannelDataIterator[arguments.Length];
            textIters[0] = arguments[0] as ITextChannelDataIterator;
            if (textIters[0] == null) throw new ExpressionArgumentException(Info.type, 0);
            for (int i = 1; i < textIters.Length; ++i)
                textIters[i] = FloatToTextDataIterator.CreateIterator(arguments[i]);
        }

        protected override void OnSample(long x)
        {
            var str = textIters[0].CurrentString;
            if (str == null)
            {
                // Null text adds nothing and clears prevText, so the next non-null result is
                // output.
                prevText = null;
                return;
            }
            // Start is truncated and raised to 0, so -3 means from the beginning.
            int start = Math.Max(0, (int)args[1].CurrentDouble);
            string res;
            // With "Hello" and start 1: count 3 gives "ell", count 10 or no count gives "ello", a
            // count of 0 or less gives "", and a start of 5 or more gives "".
            if (start >= str.Length)
                res = "";
            else if (args.Length > 2)
            {
                int nr = (int)args[2].CurrentDouble;
                if (nr <= 0)
                    res = "";
                else if (nr >= str.Length - start)
                    res = str.Substring(start);
                else
                    res = str.Substring(start, nr);
            }
            else
                res = str.Substring(start);
            // A new text entry starting exactly at x is always output, even when the result
            // repeats; positions caused only by start or count changes add output only when the
            // result differs.
            if (x == textIters[0].CurrentStringX)
                ins.Add(res, x);
            else if (prevText != res)
                ins.Add(res, x);
            prevText = res;
        }
    }

    // fn deletetext(x: string; start: int; nr: int = -1) -> string;
    class DeleteTextFunction : BaseTextFunction
    {
        string prevText;
        public DeleteTextFunction(FunctionInfo info)
            : base(info)
        { }

        protected override void OnInitialize(long xBegin, IChannelDataInserter inserter, IChannelDataIterator[] arguments)
        {
            textIters = new ITextChannelDataIterator[arguments.Length];
            textIters[0] = arguments[0] as ITextChannelDataIterator;
            if (textIters[0] == null) throw new ExpressionArgumentException(Info.type, 0);
            for (int i = 1; i < textIters.Length; ++i)
                textIters[i] = FloatToTextDataIterator.CreateIterator(arguments[i]);
        }

        protected override void OnSample(long x)
        {
            var str = textIters[0].CurrentString;
            if (str == null)
            {
                prevText = null;
                return;
            }
            // Start is truncated and raised to 0, as in midtext.
            int start = Math.Max(0, (int)args[1].CurrentDouble);
            string res;
            // With "Hello" and start 1: count 3 gives "Ho", count 10 or no count gives "H", while
            // a count of 0 or less or a start of 5 or more leaves "Hello" unchanged.
            if (start >= str.Length)
                res = str;
            else if (args.Length > 2)
            {
                int nr = (int)args[2].CurrentDouble;
                if (nr <= 0)
                    res = str;
                else if (nr >= str.Length - start)
                    res = str.Remove(start);
                else
                    res = str.Remove(start, nr);
            }
            else
                res = str.Remove(start);
            // Same output rule as midtext: new entries of the text are always output, other
            // positions only on a changed result.
            if (x == textIters[0].CurrentStringX)
                ins.Add(res, x);
            else if (prevText != res)
                ins.Add(res, x);
            prevText = res;
        }
    }

    // fn inserttext(x: string; s: string; pos: int) -> string;
    class InsertTextFunction : BaseTextFunction
    {
        string prevText;
        public InsertTextFunction(FunctionInfo info)
            : base(info)
        { }

        protected override void OnInitialize(long xBegin, IChannelDataInserter inserter, IChannelDataIterator[] arguments)
        {
            // Fixed to three iterators, so at least three arguments are needed; the position is
            // wrapped only so that its changes become positions.
            textIters = new ITextChannelDataIterator[3];
            textIters[0] = arguments[0] as ITextChannelDataIterator;
            if (textIters[0] == null) throw new ExpressionArgumentException(Info.type, 0);
            textIters[1] = arguments[1] as ITextChannelDataIterator;
            if (textIters[1] == null) throw new ExpressionArgumentException(Info.type, 1);
            textIters[2] = FloatToTextDataIterator.CreateIterator(arguments[2]);
        }

        protected override void OnSample(long x)
        {
            var str = textIters[0].CurrentString;
            if (str == null)
            {
                prevText = null;
                return;
            }
            string res;
            // This local shadows the ins field, so output goes through this.ins below.
            var ins = textIters[1].CurrentString;
            if (ins == null)
                res = str;
            else
            {
                // The position is truncated and clamped to the string: in "abc", 10 appends at 3
                // and -2 inserts at 0.
                int pos = Math.Max(0, Math.Min(str.Length, (int)args[2].CurrentDouble));
                res = str.Insert(pos, ins);
            }
            // A new entry of either text input is always output; other positions produce output
            // only when the result differs.
            if (x == textIters[0].CurrentStringX || x == textIters[1].CurrentStringX)
                this.ins.Add(res, x);
            else if (prevText != res)
                this.ins.Add(res, x);
            prevText = res;
        }
    }

    // converts x: float to text (nrdigits: int = 1, decimals: int = -6, plussign: int = 2, usecomma: bool = false) -> string
    class ConvertToTextFunction : ExpressionFunction
    {
        double prevVal;
        string prevText;
        CustomTechnoFormat format;

        public ConvertToTextFunction(FunctionInfo info)
            : base(info)
        { }

        protected override void OnInitialize(long xBegin, IChannelDataInserter inserter, IChannelDataIterator[] arguments)
        {
            // NaN never equals any value, so the first sample, and every NaN sample, is formatted.
            prevVal = double.NaN;
            format = new CustomTechnoFormat();
            // The digit count is clamped to 1..100, then truncated.
            if (arguments.Length > 1)
                format.NrDigits = (int)Math.Max(1, Math.Min(100, GetFirstVal(1, arguments, xBegin)));
            else
                format.NrDigits = 1;
            // Decimals are clamped to -20..100; a negative count means that many decimals with
            // trailing zeros removed, so the default -6 gives up to 6 decimals.
            int decimals = -6;
            if (arguments.Length > 2)
                decimals = (int)Math.Max(-20, Math.Min(100, GetFirstVal(2, arguments, xBegin)));
            format.RemoveTrailingZeros = decimals < 0;
            format.NrDecimals = Math.Abs(decimals);
            // Clamped to 0..2 and cast to CustomTechnoPlusSign; without the argument Negative is
            // used.
            if (arguments.Length > 3)
                format.PlusSign = (CustomTechnoPlusSign)(int)Math.Max(0, Math.Min(2, GetFirstVal(3, arguments, xBegin)));
            else
                format.PlusSign = CustomTechnoPlusSign.Negative;
            // A comma is used only when the argument equals exactly 1.
            if (arguments.Length > 4)
                format.UseComma = (1 == GetFirstVal(4, arguments, xBegin));
            else
                format.UseComma = false;
        }

        protected override void OnSample()
        {
            double val = args[0].CurrentDouble;
            // Text is formatted only when the value changes, and added only when it differs from
            // the last added text; otherwise the argument-less ins.Add() is called instead of
            // repeating the text.
            if (val != prevVal)
            {
                prevVal = val;
                var text = format.Format(val);
                if (text != prevText)
                {
                    ins.Add(text);
                    prevText = text;
                }
                else
                    ins.Add();
            }
            else
                ins.Add();
        }
    }

    // fn texttodouble(x: string, recognize_comma: bool=false, firstchar: int=0, lastchar: int=-1) -> float
    public class ConvertFromTextFunction : ExpressionFunction
    {
        double prevVal;
        long prevStringX;
        int prevBegin, prevEnd;
        bool bUseComma;

        /// <summary>
        /// Public and static, so the parser can be replaced for all instances; it receives the text
        /// and the comma flag.
        /// </summary>
        static public Func<string, bool, double> ParseDouble = ParseDoubleFunction;
        /// <summary>
        /// Created once, on the first initialization that asks for comma recognition, and then
        /// shared by all instances.
        /// </summary>
        static NumberFormatInfo commaFormatInfo;

        public ConvertFromTextFunction(FunctionInfo info)
            : base(info)
        { }

        protected override void OnInitialize(long xBegin, IChannelDataInserter inserter, IChannelDataIterator[] arguments)
        {
            prevVal = double.NaN;
            prevStringX = -1;
            prevBegin = 0;
            prevEnd = -1;
            bUseComma = false;
            if (arguments.Length > 1)
                bUseComma = (1 == GetFirstVal(1, arguments, xBegin));
            if (bUseComma && commaFormatInfo == null)
            {
                commaFormatInfo = (NumberFormatInfo)NumberFormatInfo.InvariantInfo.Clone();
                commaFormatInfo.NumberDecimalSeparator = ",";
            }


            if (!(arguments[0] is ITextChannelDataIterator)) throw new ExpressionArgumentException(info.type, 0, "First argument should be a text signal.");
        }

        protected override void OnSample()
        {
            var arg = (ITextChannelDataIterator)args[0];
            string str = arg.CurrentString;
            // Null or empty text outputs 0.
            if (string.IsNullOrEmpty(str))
                prevVal = 0;
            else
            {
                // Parsing is repeated only when a new text entry begins or the character range
                // changes; otherwise the previous number is output again.
                bool bUpdate = arg.CurrentStringX != prevStringX;
                if (args.Length > 2)
                {
                    int firstChar = Math.Max(0, (int)args[2].CurrentDouble);
                    int lastChar = args.Length > 3 ? (int)args[3].CurrentDouble : -1;
                    if (firstChar != prevBegin || lastChar != prevEnd)
                    {
                        prevBegin = firstChar;
                        prevEnd = lastChar;
                        bUpdate = true;
                    }
                    if (bUpdate)
                    {
                        // firstChar 0 with a negative lastChar means the whole string. lastChar is
                        // inclusive, so "12345" with 1 and 3 gives "234". A negative lastChar or
                        // one past the end reads to the end; a lastChar below firstChar, or a
                        // firstChar past the end, gives "", which parses to 0.
                        if ((firstChar > 0) || (lastChar >= 0))
                        {
                            if (firstChar >= str.Length)
                                str = "";
                            else if (lastChar < 0 || lastChar >= str.Length)
                                str = str.Substring(firstChar);
                            else if (lastChar < firstChar)
                                str = "";
                            else
                                str = str.Substring(firstChar, lastChar - firstChar + 1);
                        }
                    }
                }
                // if string hasn't changed since last time, don't parse again
                if (bUpdate)
                {
                    prevVal = ParseDouble(str, bUseComma);
                    prevStringX = arg.CurrentStringX;
                }
            }

            this.ins.Add(prevVal);
        }

        private static double ParseDoubleFunction(string text, bool bUseComma)
        {
            double result = 0.0;
            // NumberStyles.Float allows surrounding white space, a leading sign, a decimal point
            // and an exponent; on failure TryParse sets result to 0, so unparseable text yields 0.
            double.TryParse(text, NumberStyles.Float,
                bUseComma ? commaFormatInfo : CultureInfo.InvariantCulture.NumberFormat, out result);
            return result;
        }
    }


    // fn iftext(condition: bool, iftrue: string, iffalse: string) -> string;
    class IfTextFunction : BaseTextFunction
    {
        public IfTextFunction(FunctionInfo info)
            : base(info)
        { }

        protected override void OnInitialize(long xBegin, IChannelDataInserter inserter, IChannelDataIterator[] arguments)
        {
            textIters = new ITextChannelDataIterator[arguments.Length];
            // The condition is wrapped as a text iterator so that its changes become positions;
            // its CurrentBool gives the condition.
            textIters[0] = FloatToTextDataIterator.CreateIterator(arguments[0]);
            for(int i=1;i< textIters.Length;++i)
            {
                // Both branches must be text iterators; numeric branches are rejected with their
                // index.
                textIters[i] = arguments[i] as ITextChannelDataIterator;
                if (textIters[i] == null)
                    throw new ExpressionArgumentException(info.type, i);
            }
        }

        protected override void OnSample(long x)
        {
            // Output happens only when the condition or the selected branch starts a new entry at
            // x; changes in the unselected branch add nothing.
            if (textIters[0].CurrentBool)
            {
                if (x == textIters[0].CurrentStringX || x == textIters[1].CurrentStringX)
                    ins.Add(textIters[1].CurrentString, x);
            }
            else
            {
                if (x == textIters[0].CurrentStringX || x == textIters[2].CurrentStringX)
                    ins.Add(textIters[2].CurrentString, x);
            }
        }
    }
}
