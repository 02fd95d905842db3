/*
 * Holds a named condition made of RuleExpressions that are combined either all with AND or all
 * with OR. It evaluates that condition against event data and builds a readable statement to use
 * when the rule has no name.
 */
using System.Collections.Generic;
using System.Text;
using qualelia.HD.Common;

namespace qualelia.View.EventTable
{
    internal class Rule
    {
        public bool Or;
        public string Name;
        public List<RuleExpression> Expressions;

        public Rule(string name, IEnumerable<RuleExpression> expressions, bool or)
        {
            Or = or;
            Name = name;
            Expressions = new List<RuleExpression>(expressions);
        }

        public bool AppliesTo(EventReaderData data)
        {
            // The seed is the operator's identity value: true for AND and false for OR. So an
            // empty AND rule matches everything and an empty OR rule matches nothing. Once the
            // result is settled, short-circuiting skips the remaining expr.AppliesTo calls.
            bool result = !Or;
            foreach (RuleExpression expr in Expressions)
                result = Or ? result || expr.AppliesTo(data) : result && expr.AppliesTo(data);
            return result;
        }

        public string DisplayName
        {
            get
            {
                if (!string.IsNullOrEmpty(Name)) return Name;
                return Statement;
            }
        }

        public string Statement
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                // An OR made only of Event expressions reads as a comma list of their values, such
                // as "Start, Stop". TrueForAll is also true for an empty list, which gives an
                // empty string.
                if (Or && Expressions.TrueForAll(expr => expr.Field == RuleField.Event))
                {
                    if (Expressions.Count > 0)
                        sb.Append(Expressions[0].Value);
                    for (int i = 1; i < Expressions.Count; i++)
                    {
                        sb.Append(", ");
                        sb.Append(Expressions[i].Value);
                    }
                    return sb.ToString();
                }

                // In every other case, each expression's own ToString is joined by the operator,
                // for example "x & y".
                string separator = Or ? " | " : " & ";
                if (Expressions.Count > 0)
                    sb.Append(Expressions[0].ToString());
                for (int i = 1; i < Expressions.Count; i++)
                {
                    sb.Append(separator);
                    sb.Append(Expressions[i].ToString());
                }
                return sb.ToString();
            }
        }
    }
}
