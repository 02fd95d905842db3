/*
 * Evaluates the stateless operators and math functions from a table that maps each FunctionType to
 * a lambda over the argument values at one x. The constructor picks the lambda. On the first
 * Evaluate, OnInitialize allocates a buffer sized to the argument count. Each OnSample then copies
 * every argument's CurrentDouble into that buffer and adds the lambda's result to the inserter.
 * IsImplemented lets FunctionTable create this class only for types the table holds.
 */
using System;
using System.Collections.Generic;
using qualelia.Expressions.Data;
using qualelia.Expressions.Plugin;

namespace qualelia.Expressions.Functions
{
    /// <summary>
    /// Operators and math functions without state: each sample is computed from the argument values
    /// at that x alone, so they may be folded when all arguments are constant. Logical inputs read
    /// values of 0.5 and above as true, like a digital iterator does.
    /// </summary>
    class MathFunction : ExpressionFunction
    {
        /// <summary>
        /// Division by zero or mod by zero gives infinity or NaN instead of an exception.
        /// Comparisons are exact on doubles. Sign needs its guard because Math.Sign throws on NaN.
        /// Int truncates toward zero, so Int(-2.7) is -2 while Floor gives -3. Round clamps
        /// decimals to 0 to 15 after truncation, so Round(2.345, 1.9) uses 1 decimal and gives 2.3.
        /// Midpoints round away from zero: 2.5 becomes 3 and -2.5 becomes -3.
        /// </summary>
        static readonly Dictionary<FunctionType, Func<double[], double>> formulas = new Dictionary<FunctionType, Func<double[], double>>
        {
            { FunctionType.Or, a => FromBool(a[0] >= 0.5 || a[1] >= 0.5) },
            { FunctionType.Xor, a => FromBool((a[0] >= 0.5) != (a[1] >= 0.5)) },
            { FunctionType.And, a => FromBool(a[0] >= 0.5 && a[1] >= 0.5) },
            { FunctionType.NotEqual, a => FromBool(a[0] != a[1]) },
            { FunctionType.Equal, a => FromBool(a[0] == a[1]) },
            { FunctionType.GreaterOrEqual, a => FromBool(a[0] >= a[1]) },
            { FunctionType.LessOrEqual, a => FromBool(a[0] <= a[1]) },
            { FunctionType.Greater, a => FromBool(a[0] > a[1]) },
            { FunctionType.Less, a => FromBool(a[0] < a[1]) },
            { FunctionType.Subtract, a => a[0] - a[1] },
            { FunctionType.Add, a => a[0] + a[1] },
            { FunctionType.Divide, a => a[0] / a[1] },
            { FunctionType.Multiply, a => a[0] * a[1] },
            { FunctionType.Mod, a => a[0] % a[1] },
            { FunctionType.UnaryMin, a => -a[0] },
            { FunctionType.Not, a => FromBool(a[0] < 0.5) },
            { FunctionType.Min, a => { double m = a[0]; for (int i = 1; i < a.Length; i++) m = Math.Min(m, a[i]); return m; } },
            { FunctionType.Max, a => { double m = a[0]; for (int i = 1; i < a.Length; i++) m = Math.Max(m, a[i]); return m; } },
            { FunctionType.Avg2, a => { double s = 0; foreach (double v in a) s += v; return s / a.Length; } },
            { FunctionType.Pow, a => Math.Pow(a[0], a[1]) },
            { FunctionType.Abs, a => Math.Abs(a[0]) },
            { FunctionType.Sin, a => Math.Sin(a[0]) },
            { FunctionType.Cos, a => Math.Cos(a[0]) },
            { FunctionType.Tan, a => Math.Tan(a[0]) },
            { FunctionType.ASin, a => Math.Asin(a[0]) },
            { FunctionType.ACos, a => Math.Acos(a[0]) },
            { FunctionType.ATan, a => Math.Atan(a[0]) },
            { FunctionType.Sqrt, a => Math.Sqrt(a[0]) },
            { FunctionType.Log, a => Math.Log(a[0]) },
            { FunctionType.Log10, a => Math.Log10(a[0]) },
            { FunctionType.Exp, a => Math.Exp(a[0]) },
            { FunctionType.Sign, a => double.IsNaN(a[0]) ? double.NaN : Math.Sign(a[0]) },
            { FunctionType.Int, a => Math.Truncate(a[0]) },
            { FunctionType.Round, a => a.Length > 1 ? Math.Round(a[0], Math.Max(0, Math.Min(15, (int)a[1])), MidpointRounding.AwayFromZero) : Math.Round(a[0], MidpointRounding.AwayFromZero) },
            { FunctionType.Ceiling, a => Math.Ceiling(a[0]) },
            { FunctionType.Floor, a => Math.Floor(a[0]) },
            { FunctionType.If, a => a[0] >= 0.5 ? a[1] : a[2] },
        };

        static double FromBool(bool b)
        {
            return b ? 1.0 : 0.0;
        }

        internal static bool IsImplemented(FunctionType type)
        {
            return formulas.ContainsKey(type);
        }

        Func<double[], double> formula;
        /// <summary>
        /// Reused on every sample, so no formula may keep the array. Its length equals the argument
        /// count, which lets Round tell one argument from two by a.Length.
        /// </summary>
        double[] values;

        public MathFunction(FunctionInfo info) : base(info)
        {
            formula = formulas[info.type];
        }

        protected override void OnInitialize(long xBegin, IChannelDataInserter inserter, IChannelDataIterator[] arguments)
        {
            // Sized once, on the first Evaluate, to the number of arguments.
            values = new double[arguments.Length];
            base.OnInitialize(xBegin, inserter, arguments);
        }

        protected override void OnSample()
        {
            for (int i = 0; i < args.Length; i++)
                values[i] = args[i].CurrentDouble;
            // Adds exactly one value per sample step, after all the arguments have been read at
            // the same x.
            ins.Add(formula(values));
        }
    }
}
