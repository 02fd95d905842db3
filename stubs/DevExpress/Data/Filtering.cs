// Stand-in for DevExpress.Data.Filtering: the criteria a column filter evaluates against a row; own code written from the callers.
using System;
using System.Text.RegularExpressions;

namespace DevExpress.Data.Filtering
{
    public abstract class CriteriaOperator
    {
        /// <summary>The criteria's value for a row whose properties <paramref name="property"/> gives by name.</summary>
        internal abstract object Evaluate(Func<string, object> property);
    }

    public class OperandProperty : CriteriaOperator
    {
        public OperandProperty(string propertyName) { PropertyName = propertyName ?? ""; }
        public string PropertyName { get; }
        internal override object Evaluate(Func<string, object> property) => property(PropertyName);
    }

    public class OperandValue : CriteriaOperator
    {
        public OperandValue(object value) { Value = value; }
        public object Value { get; }
        internal override object Evaluate(Func<string, object> property) => Value;
    }

    /// <summary>A named function of operands; "Like" tests its first operand against the pattern of its second.</summary>
    public class FunctionOperator : CriteriaOperator
    {
        public FunctionOperator(string functionName, params CriteriaOperator[] operands) { FunctionName = functionName ?? ""; Operands = operands ?? new CriteriaOperator[0]; }
        public string FunctionName { get; }
        public CriteriaOperator[] Operands { get; }

        internal override object Evaluate(Func<string, object> property)
        {
            if (string.Equals(FunctionName, "Like", StringComparison.OrdinalIgnoreCase) && Operands.Length == 2)
                return Like(Operands[0].Evaluate(property), Operands[1].Evaluate(property));
            throw new NotSupportedException("Filter function " + FunctionName + "/" + Operands.Length);
        }

        /// <summary>A text with % (any run) or _ (one character) is a pattern; otherwise the values must be equal, texts ignoring case.</summary>
        internal static bool Like(object value, object pattern)
        {
            if (value == DBNull.Value) value = null;
            if (pattern is string p && (p.Contains("%") || p.Contains("_")))
            {
                string rx = "^" + Regex.Escape(p).Replace("%", ".*").Replace("_", ".") + "$";
                return Regex.IsMatch(Convert.ToString(value) ?? "", rx, RegexOptions.IgnoreCase | RegexOptions.Singleline);
            }
            return value is string s && pattern is string t ? string.Equals(s, t, StringComparison.CurrentCultureIgnoreCase)
                : DevExpress.XtraGrid.Views.Base.ColumnView.CompareValues(value, pattern) == 0;
        }
    }
}
