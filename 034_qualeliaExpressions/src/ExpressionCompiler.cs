namespace qualelia.Expressions
{
    public partial class ExpressionManager
    {
        /// <summary>
        /// Parses the whole text into a tree with constant parts folded. Text left over after a
        /// complete expression, such as a surplus ')', is an error at its position. On error the
        /// result is null and expressionException holds the position as an index into the text.
        /// </summary>
        protected unsafe IExpressionItem InternalCompile(string expression, out ExpressionException expressionException)
        {
            expressionException = null;
            if (expression == null)
                expression = string.Empty;
            fixed (char* start = expression)
            {
                char* p = start;
                RawExpressionException raw;
                Expression expr = new Expression(ref p, this, out raw);
                if (raw == null)
                {
                    while (*p == ' ' || *p == '\t') p++;
                    if (*p != '\0')
                        raw = new RawExpressionException(p);
                }
                if (raw != null)
                {
                    expressionException = new ExpressionException(expression, (int)(raw.Expression - start), raw.SpecificMessage);
                    return null;
                }
                return expr.Optimize();
            }
        }
    }
}
