/*
 * Parses an infix formula from a null-terminated character buffer into a tree of Expression nodes
 * and evaluates it over time ranges. Parsing moves one shared char pointer forward. ParseArgument
 * reads one operand: a parenthesised group, number, channel, placeholder, string, negation or
 * function call. ParseOperator reads the operator after it. The constructor orders them with the
 * shunting-yard algorithm and folds the resulting postfix list into nested nodes, each holding an
 * operand list and one function. Errors come back through an out RawExpressionException and stop
 * parsing at once. Evaluation pulls iterators from all children for the same range, lets the
 * function combine them and keeps the result in a buffer that GenerateRange reuses while later
 * ranges stay inside it; Clear drops that cache down the tree.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using qualelia.Expressions.Functions;
using qualelia.Expressions.Data;
using qualelia.Expressions.Plugin;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using qualelia.Utility;

namespace qualelia.Expressions
{
    public class Expression : ExpressionItem
    {

        #region Initialization
        /// <summary>
        /// While the parsing constructor runs, this holds operands and operator functions in
        /// postfix order. Once the node is built, it holds only operand subtrees: two for a binary
        /// operator, the argument list for a call, or one operand when function is null.
        /// </summary>
        protected ArrayList items;
        /// <summary>
        /// Copy of the input from where this node's parsing began up to the buffer's terminating
        /// null, so for an inner node it also contains the text after it; GenerateRange passes it
        /// to the data buffer it creates.
        /// </summary>
        protected string expression;
        /// <summary>
        /// Function applied to items; it stays null when the parsed text was a single operand with
        /// no operator, and Optimize collapses such a node to that operand.
        /// </summary>
        protected IExpressionFunction function;
        /// <summary>
        /// Set once CreateRange or GenerateRange has set up channelData; Clear resets it so the
        /// next call rebuilds.
        /// </summary>
        protected bool bInitialized = false;

        /// <summary>
        /// Advances p past operands joined by operators and stops at the first character that is
        /// neither, such as ',' or ')', leaving it for the caller. On failure it returns early with
        /// rawExpressionException set and the node only partly built, so callers check the
        /// exception before using the node.
        /// </summary>
        internal unsafe Expression(ref char* p, ExpressionManager manager, out RawExpressionException rawExpressionException) : base(manager)
        {
            rawExpressionException = null;
            expression = new string(p);
            items = new ArrayList(4);
            ParseArgument(ref p, out rawExpressionException);
            if (rawExpressionException != null) return;
            int iOperator = ParseOperator(ref p);
            // No operator follows the first operand, so the node is just that operand with
            // function left null.
            if (iOperator < 0) return;

            Stack<int> opStack = new Stack<int>();
            while (iOperator >= 0)
            {//shunting yard algorithm
                // A stacked operator whose precedence is greater than or equal to the new one is
                // emitted first, which makes equal precedence left-associative: "a B b B c"
                // becomes the postfix "a b B c B", meaning (a B b) B c.
                while (opStack.Count != 0 && FunctionTable.Operators[iOperator].Precedence <= FunctionTable.Operators[opStack.Peek()].Precedence)
                    items.Add(FunctionTable.CreateFunction(FunctionTable.Operators[opStack.Pop()]));
                opStack.Push(iOperator);
                ParseArgument(ref p, out rawExpressionException);
                if (rawExpressionException != null) return;
                iOperator = ParseOperator(ref p);
            }
            // Remaining operators are emitted top-first, so the lowest-precedence one ends up
            // last: with C ranked above B, "a B b C c" becomes "a b c C B".
            while (opStack.Count > 0)
                items.Add(FunctionTable.CreateFunction(FunctionTable.Operators[opStack.Pop()]));

            //now create expression structure
            Stack stack = new Stack();
            // Folds the postfix list, except its final entry, into subtrees: operands are pushed
            // and each operator pops two of them into a new node. For "a b c C B", a, b and c are
            // pushed, C pops c and b, and Expression(b C c) is pushed, leaving a and that node on
            // the stack.
            for (int i = 0; i < items.Count - 1; i++)
            {
                if (items[i] is IExpressionItem)
                    stack.Push(items[i]);
                else if (items[i] is IExpressionFunction)
                {
                    ArrayList args = new ArrayList();
                    args.Add(stack.Pop());
                    args.Add(stack.Pop());
                    // Pops return the right operand first; Reverse restores left-to-right order,
                    // which non-commutative operators depend on.
                    args.Reverse();
                    Expression expr = new Expression(manager, args, items[i] as IExpressionFunction);
                    stack.Push(expr);
                }

            }
            // The final postfix entry is always an operator, because the operator stack is emptied
            // after the last operand is read. It becomes this node's function and the two stacked
            // entries become its operands, for example items = [a, (b C c)] with function B.
            function = items[items.Count - 1] as IExpressionFunction;
            // p now sits after the whole expression, so a missing or filtered function is reported
            // there.
            if (!CheckFunction(function, p, ref rawExpressionException)) return;
            // items is reused: the postfix list is replaced by the stack contents, popped
            // top-first and then reversed into left-to-right order.
            items.Clear();
            while (stack.Count > 0)
                items.Add(stack.Pop());
            items.Reverse();
        }

        /// <summary>
        /// Builds a node directly from parsed operands and a function, for folded operators,
        /// negations and function calls; expression stays null and bInitialized false.
        /// </summary>
        protected Expression(ExpressionManager manager, ArrayList items, IExpressionFunction function)
            : base(manager)
        {
            this.items = items;
            this.function = function;
        }
        #endregion

        /// <summary>
        /// Replaces constant subtrees with single constants, bottom-up. Children are optimized
        /// first and stored back into items. This node is then folded when every operand is
        /// constant and the function allows it. The result is this node, its lone operand or a new
        /// constant, and the caller has to store it in place of this node.
        /// </summary>
        public IExpressionItem Optimize()
        {
            int i;

            for (i = 0; i < items.Count; i++)
            {
                Expression expr = items[i] as Expression;
                if (expr != null)
                    items[i] = expr.Optimize();
            }

            // A node without a function only wraps one operand, so the operand itself replaces it.
            if (function == null)
                return (IExpressionItem)items[0];


            if (!function.CanOptimize) return this;
            // constant starts false when items is empty, so a function with no operands is never
            // folded.
            bool constant = items.Count > 0;
            foreach (IExpressionItem item in items)
                constant &= item.Constant;

            if (constant)
            {
                // With every input constant, evaluating over the range 0..1 and reading the value
                // at x = 0 gives the result; Digital is tested before IsText to choose the
                // constant's type.
                IChannelDataIterator it = GenerateRange(new TimeRange(0, 1));
                it.GotoX(0);
                if (Digital)
                    return new ExpressionConstant(it.CurrentBool, manager);
                else if (IsText)
                    return new ExpressionTextConstant(((ITextChannelDataIterator)it).CurrentString, manager);
                else
                    return new ExpressionConstant(it.CurrentDouble, manager);
            }
            return this;
        }

        /// <summary>
        /// Skips only spaces and tabs, not line breaks, and returns the moved pointer so callers
        /// can test the next character in one expression.
        /// </summary>
        protected unsafe char* SkipWhiteSpace(ref char* p)
        {
            while (*p == ' ' || *p == '\t') p++;
            return p;
        }
        /// <summary>
        /// Reads a number at p using the invariant culture, so '.' is always the decimal separator.
        /// At "2.5e3+x" it matches "2.5e3", sets constant to 2500 and moves p 5 characters. On no
        /// match p has only moved past whitespace and constant is 0.
        /// </summary>
        protected unsafe bool ParseConstant(ref char* p, out double constant)
        {
            SkipWhiteSpace(ref p);
            string e = new string(p);
            // The ^ anchor limits the match to the current position; a leading sign is part of the
            // match, so "-3" is read as one constant rather than as a negation.
            Regex r = new Regex(@"^[+-]?([0-9]*\.?[0-9]+|[0-9]+\.?[0-9]*)([eE][+-]?[0-9]+)?", RegexOptions.CultureInvariant); //matches all valid double representations
            Match m = r.Match(e);
            if (m.Success && double.TryParse(m.Value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out constant))
            {
                p += m.Value.Length;
                return true;
            }
            constant = 0;
            return false;
        }

        /// <summary>
        /// Reads exactly one operand at p, appends it to items and moves p past it. Branches are
        /// tried in the order written, so a number is recognised before '-', and built-in functions
        /// before plugin functions. On error it sets rawExpressionException and returns.
        /// </summary>
        internal unsafe void ParseArgument(ref char* p, out RawExpressionException rawExpressionException)
        {
            rawExpressionException = null;
            SkipWhiteSpace(ref p);
            // End of input where an operand is required, as in "1+", gives an exception without a
            // specific message.
            if (*p == '\0')
            {
                rawExpressionException = new RawExpressionException(p);
                return;
            }

            // A parenthesised group is parsed as a full sub-expression, which stops at the first
            // ')' it cannot consume; that ')' must follow after optional whitespace and is
            // skipped.
            if (*p == '(')
            {
                p++;
                Expression expr = new Expression(ref p, manager, out rawExpressionException);
                if (rawExpressionException != null)
                    return;
                if (*SkipWhiteSpace(ref p) != ')')
                {
                    rawExpressionException = new RawExpressionException(p, Localizer.Format("ErrExpectedCharacter", ')'));
                    return;
                }
                
                p++;
                items.Add(expr);
            }
            else //constant?
            {
                double constant;
                if (ParseConstant(ref p, out constant))
                {
                    IExpressionItem item = new ExpressionConstant(constant, manager);
                    items.Add(item);
                }
                else //Channel ref
                    if (*p == '[')
                    {
                        // Finds the matching ']' by counting nesting, so brackets inside a channel
                        // name are kept: for "[a[1]]+2" the level goes 1, 2, 1, 0 and the name is
                        // "a[1]". Reaching the terminating null first means the bracket was never
                        // closed.
                        int iLevel = 1;
                        char* p2 = p + 1;
                        while (*p2 != '\0')
                        {
                            if (*p2 == '[')
                                iLevel++;
                            else if (*p2 == ']')
                                if (--iLevel == 0)
                                    break;
                            p2++;
                        }
                        if (*p2 != ']')
                        {
                            rawExpressionException = new RawExpressionException(p, Localizer.Format("ErrExpectedCharacter", ']'));
                            return;
                        }
                        // The name is the text strictly between the brackets; "[]" gives an empty
                        // name, which is rejected.
                        string channelName = new string(p + 1, 0, (int)(p2 - p - 1));
                        if (channelName == string.Empty)
                        {
                            rawExpressionException = new RawExpressionException(p);
                            return;
                        }

                        IExpressionItem r = new ExpressionChannelRef(channelName, manager);
                        items.Add(r);
                        p = p2 + 1;
                    }
                    else //placeholder?
                        if (*p == '{')
                        {
                            // Placeholders in braces are scanned the same way, with nested braces
                            // allowed: "{x{y}}" gives the name "x{y}".
                            int iLevel = 1;
                            char* p2 = p + 1;
                            while (*p2 != '\0')
                            {
                                if (*p2 == '{')
                                    iLevel++;
                                else if (*p2 == '}')
                                    if (--iLevel == 0)
                                        break;
                                p2++;
                            }
                            if (*p2 != '}')
                            {
                                rawExpressionException = new RawExpressionException(p, Localizer.Format("ErrExpectedCharacter", '}'));
                                return;
                            }
                            string name = new string(p + 1, 0, (int)(p2 - p - 1));
                            if (name == string.Empty)
                            {
                                rawExpressionException = new RawExpressionException(p);
                                return;
                            }

                            IExpressionItem item = new ExpressionPlaceholderRef(name, manager);
                            items.Add(item);
                            p = p2 + 1;

                        }
                        else //string?
                            if (*p == '\"')
                            {
                                string constStr = ParseStringArgument(ref p, out rawExpressionException);
                                if (rawExpressionException != null)
                                    return;
                                // A quoted string whose content starts with '[' and ends with ']'
                                // becomes a text channel reference with the brackets still in its
                                // name; any other string becomes a text constant.
                                if (constStr.StartsWith("[") && constStr.EndsWith("]"))
                                    items.Add(new ExpressionTextChannelRef(constStr, manager));
                                else
                                    items.Add(new ExpressionTextConstant(constStr, manager));
                            }
                            else //negation?
                                if (*p == '-')
                                {
                                    // Unary minus binds only to the next single operand, so in
                                    // "-[a]*[b]" only [a] is negated. That operand is parsed into
                                    // items, then taken back out and wrapped in a one-argument
                                    // node.
                                    p++;
                                    ParseArgument(ref p, out rawExpressionException);
                                    if (rawExpressionException != null)
                                        return;
                                    IExpressionFunction f = FunctionTable.CreateFunction(FunctionTable.UnaryMinInfo);
                                    if (!CheckFunction(f, p, ref rawExpressionException))
                                        return;
                                    ArrayList args = new ArrayList(1);
                                    args.Add(items[items.Count - 1]);
                                    items.RemoveAt(items.Count - 1);
                                    items.Add(new Expression(manager, args, f));
                                }
                                else //function
                                {
                                    // Function names are matched case-insensitively as prefixes of
                                    // the lowered remaining text. A name counts only when '('
                                    // follows after optional whitespace; otherwise the search goes
                                    // on with later entries.
                                    string strToCompare = new string(p);
                                    strToCompare = strToCompare.ToLower();
                                    
                                    foreach (FunctionInfo fi in FunctionTable.Functions)
                                    {
                                        if (strToCompare.StartsWith(fi.LowerName))
                                        {
                                            char* pTest = p + fi.LowerName.Length;
                                            if (*SkipWhiteSpace(ref pTest) == '(')
                                            {
                                                p = pTest + 1;
                                                // Functions with no arguments are replaced by values
                                                // at parse time: Pi by a constant, T by a reference
                                                // to the time channel, True and False by boolean
                                                // constants.
                                                if (fi.MaxArguments == 0) 
                                                {
                                                    if (fi.type == FunctionType.Pi)
                                                        items.Add(new ExpressionConstant(3.141592653589793, manager));
                                                    else if (fi.type == FunctionType.T)
                                                        items.Add(new ExpressionTimeChannelRef(manager));
                                                    else if (fi.type == FunctionType.True)
                                                        items.Add(new ExpressionConstant(true, manager));
                                                    else if (fi.type == FunctionType.False)
                                                        items.Add(new ExpressionConstant(false, manager));
                                                } 
                                                else
                                                {
                                                    ArrayList args = new ArrayList();
                                                    int iArgument = 1;
                                                    // When MinArguments is zero and ')' follows at once,
                                                    // iArgument is pushed past MaxArguments so the loop
                                                    // is skipped and args stays empty.
                                                    if (fi.MinArguments == 0 && *SkipWhiteSpace(ref p) == ')') 
                                                        iArgument = fi.MaxArguments + 1;


                                                    while (iArgument <= fi.MaxArguments)
                                                    {
                                                        // Each argument is a full sub-expression that stops
                                                        // at ',' or ')'.
                                                        IExpressionItem item = new Expression(ref p, manager, out rawExpressionException);
                                                        if (rawExpressionException != null)
                                                        {
                                                            // A plain failure on the first argument of a
                                                            // function that needs arguments, as in "f()", is
                                                            // reported as a missing parameter with 0 given;
                                                            // failures that carry their own message pass through
                                                            // unchanged.
                                                            if (string.IsNullOrEmpty(rawExpressionException.SpecificMessage) && iArgument == 1 && fi.MinArguments > 0)
                                                                rawExpressionException = RawExpressionException.CreateMissingParameterException(p, fi, iArgument - 1);
                                                            return;
                                                        }
                                                        args.Add(item);
                                                        // No comma means the list ended. With MinArguments
                                                        // 2, "f(a)" stops after argument 1 and reports a
                                                        // missing parameter with 1 given.
                                                        if (*SkipWhiteSpace(ref p) != ',')
                                                        {
                                                            if (iArgument < fi.MinArguments) //we should have got a comma
                                                            {
                                                                rawExpressionException = RawExpressionException.CreateMissingParameterException(p, fi, iArgument);
                                                                return;
                                                            }
                                                            
                                                            break;//end of parameters or end of expression > see end of loop
                                                        }
                                                        // The comma is skipped. If this was argument number
                                                        // MaxArguments the loop ends and the ')' check
                                                        // fails, so with MaxArguments 2, "f(a,b,c)" reports
                                                        // an expected ')' at c.
                                                        p++;
                                                        iArgument++;
                                                    }
                                                    // Built-in functions receive the parsed arguments
                                                    // when they are created; plugin functions are
                                                    // created by name only.
                                                    IExpressionFunction function = FunctionTable.CreateFunction(fi, args);
                                                    if (!CheckFunction(function, p, ref rawExpressionException))
                                                        return;
                                                    items.Add(new Expression(manager, args, function));
                                                }
                                                // Both the zero-argument and the argument cases must
                                                // end with ')', which is skipped before returning.
                                                if (*SkipWhiteSpace(ref p) != ')')
                                                {
                                                    rawExpressionException = new RawExpressionException(p, Localizer.Format("ErrExpectedCharacter", ')'));
                                                    return;
                                                }
                                                p++;
                                                return;
                                            }
                                        }
                                    }
                                    // Plugin functions are tried only when no built-in name
                                    // matched with a following '('. The dictionary key identifies
                                    // the plugin to the PluginManager, and arguments follow the
                                    // same rules as for built-ins.
                                    foreach (System.Collections.DictionaryEntry de in FunctionTable.PluginFunctions)
                                    {
                                        PluginInfo pi = (PluginInfo)de.Value;
                                        foreach (PluginFunctionInfo fi in pi.Functions)
                                        {

                                            string sFunction = fi.Name.ToLower();
                                            if (strToCompare.StartsWith(sFunction))
                                            {
                                                char* pTest = p + sFunction.Length;
                                                if (*SkipWhiteSpace(ref pTest) == '(')
                                                {
                                                    p = pTest + 1;
                                                    ArrayList args = new ArrayList();
                                                    // A MaxArguments of 0 skips argument parsing
                                                    // entirely and leaves args empty.
                                                    if (fi.MaxArguments > 0) //means function has one or more arguments
                                                    {
                                                        int iArgument = 1;
                                                        if (fi.MinArguments == 0 && *SkipWhiteSpace(ref p) == ')') // function has no arguments
                                                            iArgument = fi.MaxArguments + 1;

                                                        while (iArgument <= fi.MaxArguments)
                                                        {
                                                            IExpressionItem item = new Expression(ref p, manager, out rawExpressionException);
                                                            if (rawExpressionException != null)
                                                            {
                                                                if (string.IsNullOrEmpty(rawExpressionException.SpecificMessage) && iArgument == 1 && fi.MinArguments > 0)
                                                                    rawExpressionException = RawExpressionException.CreateMissingParameterException(p, fi, iArgument - 1);
                                                                return;
                                                            }
                                                            args.Add(item);
                                                            if (*SkipWhiteSpace(ref p) != ',')
                                                            {
                                                                if (iArgument < fi.MinArguments) //we should have got a comma
                                                                {
                                                                    rawExpressionException = RawExpressionException.CreateMissingParameterException(p, fi, iArgument);
                                                                    return;
                                                                }
                                                                
                                                                break;//end of parameters or end of expression > see end of loop
                                                            }
                                                            p++;
                                                            iArgument++;
                                                        }
                                                    }
                                                    string key = (string)de.Key;
                                                    IExpressionFunction function = FunctionTable.PluginManager.CreateFunction(key, fi.Name);
                                                    if (!CheckFunction(function, p, ref rawExpressionException))
                                                        return;
                                                    // Unlike built-in zero-argument functions, a plugin
                                                    // function always becomes a function node, even with
                                                    // no arguments.
                                                    items.Add(new Expression(manager, args, function));
                                                    
                                                    if (*SkipWhiteSpace(ref p) != ')')
                                                    {
                                                        rawExpressionException = new RawExpressionException(p, Localizer.Format("ErrExpectedCharacter", ')'));
                                                        return;
                                                    }
                                                    p++;
                                                    return;
                                                }
                                            }
                                        }
                                    }
                                    //Unknown function
                                    string message = "";
                                    // The message uses the text before the first '(' or space:
                                    // "foo(1)" gives "Function foo is unknown.". If neither
                                    // character follows the name, the message stays empty.
                                    string functionname = new string(p);
                                    if (functionname.Length > 0)
                                    {
                                        int idx = functionname.IndexOfAny(new char[] { '(', ' ' });
                                        if (idx > 0)
                                        {
                                            message = string.Format("Function {0} is unknown.", functionname.Substring(0, idx));
                                        }
                                    }
                                    rawExpressionException = new RawExpressionException(p, message);
                                }
            }
        }

        /// <summary>
        /// Returns the index into FunctionTable.Operators of the operator at p and moves p past its
        /// name. It returns -1 at the end of input or before any non-operator character such as ','
        /// or ')', having consumed only whitespace. Operators are tried in table order and the
        /// first whose lowered name prefixes the text wins.
        /// </summary>
        protected unsafe int ParseOperator(ref char* p)
        {
            SkipWhiteSpace(ref p);
            if (*p == '\0') return -1;
            string strToCompare = new string(p);
            strToCompare = strToCompare.ToLower();

            for (int i = 0; i < FunctionTable.Operators.Length; i++)
            {
                FunctionInfo fi = FunctionTable.Operators[i];

                if (strToCompare.StartsWith(fi.LowerName))
                {
                    p += fi.LowerName.Length;
                    return i;
                }
            }

            return -1;
        }

        /// <summary>
        /// Reads a double-quoted string at p, where a doubled quote stands for one quote character,
        /// and moves p past the closing quote. At "a""b"+1 the pair collapses to give a"b, and p
        /// advances 5 characters over a""b". A missing closing quote gives an exception at the
        /// character after the opening quote.
        /// </summary>
        internal unsafe string ParseStringArgument(ref char* p, out RawExpressionException rawExpressionException)
        {
            rawExpressionException = null;
            if (*SkipWhiteSpace(ref p) != '\"')
            {
                rawExpressionException = new RawExpressionException(p);
                return null;
            }

            p++;
            string str = new string(p);
            int idx2 = 0;
            // numSkipped counts removed escape quotes; adding the final length and the closing
            // quote gives the number of source characters consumed.
            int numSkipped = 0;
            int idx;
            while (true) //find end quote taking escape sequences into account
            {
                idx = str.IndexOf('\"', idx2);
                if (idx < 0)
                {
                    rawExpressionException = new RawExpressionException(p);
                    return null;
                }
                // A quote followed by another quote is an escape: one quote is removed and the
                // search resumes after the kept one.
                if (str.Length > idx + 1 && str[idx + 1] == '\"')
                {
                    str = str.Remove(idx, 1);
                    idx2 = idx + 1;
                    ++numSkipped;
                }
                else
                    break;
            }
            str = str.Substring(0, idx);
            numSkipped += str.Length + 1;
            p += numSkipped;
            return str;
        }

        /// <summary>
        /// Rejects a function that could not be created and, when the manager has FilterFunctions
        /// set, any function whose name the filter disallows; the exception is placed at p.
        /// </summary>
        private unsafe bool CheckFunction(IExpressionFunction f, char* p, ref RawExpressionException exception)
        {
            if (f == null)
            {
                exception = new RawExpressionException(p);
                return false;
            }
            if (manager.FilterFunctions != null && !manager.FilterFunctions.IsAllowed(f.Name))
            {
                exception = RawExpressionException.CreateFunctionException(p, f);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns the operand at itemIndex, or null when items is null, the index is at or past
        /// the end, or the entry is not an IExpressionItem.
        /// </summary>
        public IExpressionItem GetItem(int itemIndex)
        {
            if (items == null || itemIndex>=items.Count)
                return null;

            return items[itemIndex] as IExpressionItem;
        }

        #region ExpressionItem members

        /// <summary>
        /// The first call installs a DummyChannelData that records only xBase and the result type.
        /// Every call then evaluates straight into the caller's inserter, without keeping the
        /// result in this node.
        /// </summary>
        public override void CreateRange(TimeRange range, IChannelDataInserter inserter)
        {
            if (!bInitialized)
            {
                bInitialized = true;
                channelData = new DummyChannelData(xBase, this.Digital, IsText);
            }
            CalculateRange(range, inserter);
        }


        /// <summary>
        /// Returns an iterator over range, computed into this node's own buffer. The first call
        /// creates an analog, digital or text buffer by result type, sizes it for range and fills
        /// it. Later calls reuse the buffer when range lies fully inside its available time, and
        /// otherwise re-initialize and recompute it. It returns null once a child has failed,
        /// because CalculateRange then drops channelData.
        /// </summary>
        public override IChannelDataIterator GenerateRange(TimeRange range)
        {
            if (!bInitialized)
            {
                bInitialized = true;
                if (channelData == null)
                {
                    if (Digital)
                        channelData = new DigitalDataBuffer(expression, xBase);
                    else if (IsText)
                        channelData = new TextDataBuffer(expression, xBase);
                    else 
                        channelData = new AnalogDataBuffer(expression, xBase);
                }
                DataBuffer db=(DataBuffer)channelData;
                db.Initialize(range);
                CalculateRange(range, db.CreateInserter());
                if (channelData != null)
                    return channelData.CreateIterator(range);

            }
            else if (channelData != null)
            {
                bInitialized = true;
                IChannelDataIterator it=null;
                TimeRange availableRange=channelData.AvailableTime;
                TimeRange r2 = range;
                // The intersection equals range only when the buffer already covers it. With data
                // for 0..10, a request for 2..5 is served from the buffer, while 5..15 intersects
                // to 5..10 and triggers a full recomputation of 5..15.
                r2.Intersect(availableRange);
                if(r2!=range) 
                {
                    //range has changed to something new, no simple intersection possible
                    TimeRange newRange=range;
                    DataBuffer db=(DataBuffer)channelData;
                    db.Initialize(newRange);
                    CalculateRange(newRange, db.CreateInserter());
                    if(channelData!=null) 
                        it=channelData.CreateIterator(range);
                }
                else
                    it = channelData.CreateIterator(range);
                return it;
            }
            return null;
        }

        /// <summary>
        /// Asks every operand, in order, for an iterator over the same range, then lets the
        /// function combine them into inserter. The first null stops the work and clears this
        /// node's buffer, so GenerateRange returns null.
        /// </summary>
        protected void CalculateRange(TimeRange range, IChannelDataInserter inserter)
        {
            IChannelDataIterator[] data = new IChannelDataIterator[items.Count];
            for (int i = 0; i < items.Count; i++)
            {
                ExpressionItem item = (ExpressionItem)items[i];
                data[i] = item.GenerateRange(range);
                if (data[i] == null)
                {//something wrong inside, invalidate all data
                    this.channelData = null;
                    return;
                }
            }

            function.Evaluate(range, inserter, data);
        }

        /// <summary>
        /// Resets the function state and every operand's cache so the next evaluation starts fresh;
        /// a node that was never evaluated returns at once and leaves its children untouched.
        /// </summary>
        public override void Clear()
        {
            if (!bInitialized)
                return;

            function.Reset();
            foreach (IExpressionItem item in items)
                item.Clear();

            channelData = null;
            bInitialized = false;
        }

        public bool IsRetentive()
        {
            return function is IRetentiveFunction;
        }

        /// <summary>
        /// Forwards to the function when it implements IRetentiveFunction; otherwise it reads 0.0
        /// and ignores writes.
        /// </summary>
        public double RetentiveValue
        {
            get
            {
                IRetentiveFunction f = function as IRetentiveFunction;
                if (f != null)
                    return f.RetentiveValue;
                else
                    return 0.0;
            }
            set
            {
                IRetentiveFunction f = function as IRetentiveFunction;
                if (f != null)
                    f.RetentiveValue = value;
            }
        }

        /// <summary>
        /// Collects from all operands into the shared set, so a name used several times appears
        /// once.
        /// </summary>
        public override void GetPlaceholders(HashSet<string> placeholders)
        {
            foreach (object item in this.items)
            {
                IExpressionItem expr = item as IExpressionItem;
                if (expr != null)
                    expr.GetPlaceholders(placeholders);
            }
        }

        public override void GetDependentChannels(HashSet<string> placeholders)
        {
            foreach (object item in this.items)
            {
                IExpressionItem expr = item as IExpressionItem;
                if (expr != null)
                    expr.GetDependentChannels(placeholders);
            }
        }

        #endregion

        #region properties
        /// <summary>
        /// A wrapper without a function takes its operand's type. Before evaluation the function
        /// derives the type from the operands; after evaluation the buffer's flag is used.
        /// </summary>
        public override bool Digital 
        { 
            get 
            {
                if (function == null && items.Count == 1)
                {
                    IExpressionItem item=items[0] as IExpressionItem;
                    return item != null && item.Digital;
                }
                else if (channelData == null)
                    return function.GetResultType(items) == ResultTypeEnum.Boolean;
                else
                    return channelData.Digital; 
            } 
        }

        /// <summary>
        /// Same rules as Digital, testing for a text result instead.
        /// </summary>
        public override bool IsText
        {
            get
            {
                if (function == null && items.Count == 1)
                {
                    IExpressionItem item = items[0] as IExpressionItem;
                    return item != null && item.IsText;
                }
                else if (channelData == null)
                    return function.GetResultType(items) == ResultTypeEnum.Text;
                else
                    return channelData.IsText;
            }
        }
        /// <summary>
        /// Read from the function until a buffer exists, then from the buffer; setting it passes
        /// the value down to every operand and to the buffer.
        /// </summary>
        public override int xBase
        {
            get
            {
                if (channelData == null)
                    return function.GetXBase(items);
                else
                    return channelData.xBase;
            }
            set
            {
                foreach (IExpressionItem item in this.items)
                    item.xBase = value;
                if (channelData != null)
                    channelData.xBase = value;
            }
        }

        #endregion

        #region diagnose

        /// <summary>
        /// With Nodes null it only computes whether all operands pass. Otherwise it adds one node
        /// whose children are the operands' nodes followed by a node naming the function, with an
        /// icon showing the combined result. &amp;= keeps diagnosing, so every operand still adds
        /// its node after a failure.
        /// </summary>
        public override bool Diagnose(System.Windows.Forms.TreeNodeCollection Nodes, List<string> idHistory)
        {
            bool bOk = true;
            if (Nodes == null)
            {
                foreach (IExpressionItem item in items)
                    bOk &= item.Diagnose(null, idHistory);
                return bOk;
            }
            TreeNode node = new TreeNode("");
            foreach (IExpressionItem item in items)
                bOk &= item.Diagnose(node.Nodes, idHistory);
            node.Nodes.Add(new TreeNode(function.Name, DiagnoseTreeImageList.Math, DiagnoseTreeImageList.Math));
            int iImg;
            if (bOk)
                iImg = DiagnoseTreeImageList.TimeExprOk;
            else
                iImg = DiagnoseTreeImageList.TimeExprNok;
            node.ImageIndex = iImg;
            node.SelectedImageIndex = iImg;
            if (Nodes != null) Nodes.Add(node);
            return bOk;
        }

        /// <summary>
        /// True when every operand is valid, and also when there are no operands.
        /// </summary>
        public override bool Valid
        {
            get
            {
                foreach (IExpressionItem item in items)
                    if (!item.Valid)
                        return false;
                return true;
            }
        }

        /// <summary>
        /// Reports the warning of the first operand in order that has ambiguous references;
        /// warningText is null when none does.
        /// </summary>
        public override bool HasAmbiguousReferences(out string warningText)
        {
            foreach (IExpressionItem item in items)
            {
                if (item.HasAmbiguousReferences(out warningText))
                    return true;
            }
            warningText = null;
            return false;
        }

        /// <summary>
        /// True as soon as any operand is temporarily disabled.
        /// </summary>
        public override bool IsTempDisabled()
        {
            foreach (IExpressionItem item in items)
            {
                if (item.IsTempDisabled())
                    return true;
            }
            return false;
        }
        #endregion


        /// <summary>
        /// Rebuilds the text through the function with the operands; a node whose function is
        /// missing or not an ExpressionFunction gives an empty string.
        /// </summary>
        public override string GetFullExpression(IFullExpressionHelper helper)
        {
            ExpressionFunction f = function as ExpressionFunction;
            if (f == null)
                return string.Empty;

            return f.GetFullExpression(items, helper);
        }
    }
    
}
