/*
 * Holds the built-in operators and functions as FunctionInfo records, turns them into
 * implementations, and lists them for the editor. The parser finds functions by name through
 * GetFunctionByName, which searches the built-ins and then the plugin descriptions in the shared
 * static PluginFunctions list. CreateFunction(info, args) gives each function that keeps state its
 * own class and passes every other type to MathFunction, or returns null when MathFunction has no
 * formula for it. UpdatePluginFunctions replaces the contents of PluginFunctions, so name lookups
 * and PopulateTree see the new plugins only after it has run. PopulateTree adds the category
 * folders first and the plugin folders after them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using qualelia.Expressions.Plugin;
using qualelia.Utility;

namespace qualelia.Expressions.Functions
{
    /// <summary>
    /// A built-in function or operator. Precedence orders the operators (higher binds tighter);
    /// functions have 8 or more. Defaults hold the values of arguments that may be left out.
    /// </summary>
    [Serializable]
    public class FunctionInfo : PluginFunctionInfo
    {
        /// <summary>
        /// Identifies the entry for GetFunction, the CreateFunction switch and MathFunction's
        /// formula table; the name alone is not unique, because binary subtract and unary minus are
        /// both "-".
        /// </summary>
        public FunctionType type;
        public int Precedence;
        public string Category;
        public double[] Defaults;
        string lowerName;

        /// <summary>
        /// Prototype is the name plus the argument text: a null argument text gives the bare name
        /// (operators), "" gives "Pi()", and "x, y" gives "Min(x, y)". Description is always "".
        /// When no defaults are passed, the params array is empty, not null. Defaults line up with
        /// argument positions: for TriggerEdge, x defaults to 0, level to 0.5, type to -1 and
        /// deadtime to 0.
        /// </summary>
        public FunctionInfo(FunctionType type, string name, string category, int minArguments, int maxArguments, ResultTypeEnum resultType, string arguments, bool canOptimize, int precedence = FunctionTable.FunctionPrecedence, params double[] defaults)
            : base(name, minArguments, maxArguments, resultType, arguments == null ? name : name + "(" + arguments + ")", "")
        {
            this.type = type;
            Category = category;
            CanOptimize = canOptimize;
            Precedence = precedence;
            Defaults = defaults;
            // Lowered once here with the current culture's rules, so LowerName costs nothing when
            // it is read.
            lowerName = name.ToLower();
        }

        public string LowerName
        {
            get { return lowerName; }
        }

        /// <summary>
        /// Help picture of the function, embedded as help_&lt;Name&gt;.png; null when there is none.
        /// </summary>
        public Image HelpImage
        {
            // Builds the resource name on every read and caches nothing. Operator entries give
            // names such as "help_*.png".
            get { return Localizer.GetBitmap("help_" + Name + ".png"); }
        }
    }

    /// <summary>
    /// The built-in operators and functions, the plugin functions the server reported, and the
    /// factory the parser uses to create them.
    /// </summary>
    public static class FunctionTable
    {
        /// <summary>
        /// Every entry in Functions uses this value unless it passes its own. It is above every
        /// operator precedence, including unary minus at 7, so a function call binds tighter than
        /// any operator.
        /// </summary>
        public const int FunctionPrecedence = 10;
        const int N = 64; // most arguments a function with a variable count takes

        /// <summary>
        /// Short names that keep the table rows compact. The category strings also become the
        /// folder captions in PopulateTree.
        /// </summary>
        const string Math_ = "Math", Logic = "Logic", Stat = "Statistics", Trig = "Trigger", Text = "Text";
        const ResultTypeEnum R = ResultTypeEnum.Real, B = ResultTypeEnum.Boolean, T = ResultTypeEnum.Text;

        /// <summary>
        /// Operators in parse order: the first prefix match wins, so "&lt;=" and "&lt;&gt;" stand
        /// before "&lt;". Operators[0] and [1] are multiply and divide.
        /// </summary>
        public static readonly FunctionInfo[] Operators = new FunctionInfo[]
        {
            new FunctionInfo(FunctionType.Multiply, "*", Math_, 2, 2, R, null, true, 6),
            new FunctionInfo(FunctionType.Divide, "/", Math_, 2, 2, R, null, true, 6),
            new FunctionInfo(FunctionType.Mod, "mod", Math_, 2, 2, R, null, true, 6),
            new FunctionInfo(FunctionType.Add, "+", Math_, 2, 2, R, null, true, 5),
            new FunctionInfo(FunctionType.Subtract, "-", Math_, 2, 2, R, null, true, 5),
            new FunctionInfo(FunctionType.NotEqual, "<>", Logic, 2, 2, B, null, true, 4),
            new FunctionInfo(FunctionType.LessOrEqual, "<=", Logic, 2, 2, B, null, true, 4),
            new FunctionInfo(FunctionType.GreaterOrEqual, ">=", Logic, 2, 2, B, null, true, 4),
            new FunctionInfo(FunctionType.Less, "<", Logic, 2, 2, B, null, true, 4),
            new FunctionInfo(FunctionType.Greater, ">", Logic, 2, 2, B, null, true, 4),
            new FunctionInfo(FunctionType.Equal, "=", Logic, 2, 2, B, null, true, 4),
            new FunctionInfo(FunctionType.And, "and", Logic, 2, 2, B, null, true, 3),
            new FunctionInfo(FunctionType.Xor, "xor", Logic, 2, 2, B, null, true, 2),
            new FunctionInfo(FunctionType.Or, "or", Logic, 2, 2, B, null, true, 1),
        };

        /// <summary>
        /// Held outside Operators so that the "-" found among the operators is always binary
        /// subtract. Its precedence of 7 binds tighter than * and / at 6, so -a*b groups as (-a)*b.
        /// GetFullExpression writes it as a prefix through its own type check, because it is not in
        /// Operators.
        /// </summary>
        public static readonly FunctionInfo UnaryMinInfo = new FunctionInfo(FunctionType.UnaryMin, "-", Math_, 1, 1, R, null, true, 7);

        /// <summary>
        /// CanOptimize is false for entries whose result depends on more than the current argument
        /// values: running statistics, triggers, T and the text functions. Min, Max, Avg2, Median2,
        /// Stddev2 and ConcatText take up to N (64) arguments. If takes its result type from the
        /// second argument, the iftrue branch.
        /// </summary>
        public static readonly FunctionInfo[] Functions = new FunctionInfo[]
        {
            new FunctionInfo(FunctionType.Pi, "Pi", Math_, 0, 0, R, "", true),
            new FunctionInfo(FunctionType.T, "T", Math_, 0, 0, R, "", false),
            new FunctionInfo(FunctionType.True, "True", Logic, 0, 0, B, "", true),
            new FunctionInfo(FunctionType.False, "False", Logic, 0, 0, B, "", true),
            new FunctionInfo(FunctionType.Not, "Not", Logic, 1, 1, B, "x", true),
            new FunctionInfo(FunctionType.If, "If", Logic, 3, 3, ResultTypeEnum.DependingOnSecondArgument, "condition, iftrue, iffalse", true),
            new FunctionInfo(FunctionType.Min, "Min", Math_, 2, N, R, "x, y", true),
            new FunctionInfo(FunctionType.Max, "Max", Math_, 2, N, R, "x, y", true),
            new FunctionInfo(FunctionType.Pow, "Pow", Math_, 2, 2, R, "x, y", true),
            new FunctionInfo(FunctionType.Abs, "Abs", Math_, 1, 1, R, "x", true),
            new FunctionInfo(FunctionType.Sin, "Sin", Math_, 1, 1, R, "x", true),
            new FunctionInfo(FunctionType.Cos, "Cos", Math_, 1, 1, R, "x", true),
            new FunctionInfo(FunctionType.Tan, "Tan", Math_, 1, 1, R, "x", true),
            new FunctionInfo(FunctionType.ASin, "ASin", Math_, 1, 1, R, "x", true),
            new FunctionInfo(FunctionType.ACos, "ACos", Math_, 1, 1, R, "x", true),
            new FunctionInfo(FunctionType.ATan, "ATan", Math_, 1, 1, R, "x", true),
            new FunctionInfo(FunctionType.Sqrt, "Sqrt", Math_, 1, 1, R, "x", true),
            new FunctionInfo(FunctionType.Log10, "Log10", Math_, 1, 1, R, "x", true),
            new FunctionInfo(FunctionType.Log, "Log", Math_, 1, 1, R, "x", true),
            new FunctionInfo(FunctionType.Exp, "Exp", Math_, 1, 1, R, "x", true),
            new FunctionInfo(FunctionType.Sign, "Sign", Math_, 1, 1, R, "x", true),
            new FunctionInfo(FunctionType.Int, "Int", Math_, 1, 1, R, "x", true),
            new FunctionInfo(FunctionType.Round, "Round", Math_, 1, 2, R, "x, decimals", true),
            new FunctionInfo(FunctionType.Ceiling, "Ceiling", Math_, 1, 1, R, "x", true),
            new FunctionInfo(FunctionType.Floor, "Floor", Math_, 1, 1, R, "x", true),

            new FunctionInfo(FunctionType.Avg2, "Avg2", Stat, 2, N, R, "x1, x2", true),
            new FunctionInfo(FunctionType.Median2, "Median2", Stat, 2, N, R, "x1, x2", true),
            new FunctionInfo(FunctionType.Stddev2, "Stddev2", Stat, 2, N, R, "x1, x2", true),
            new FunctionInfo(FunctionType.Avg, "Avg", Stat, 1, 2, R, "x, reset", false),
            new FunctionInfo(FunctionType.Stddev, "Stddev", Stat, 1, 2, R, "x, reset", false),
            new FunctionInfo(FunctionType.MStddev, "MStddev", Stat, 2, 4, R, "x, interval, update, reset", false),
            new FunctionInfo(FunctionType.MedianInTime, "MedianInTime", Stat, 2, 3, R, "x, interval, reset", false),
            new FunctionInfo(FunctionType.StddevInTime, "StddevInTime", Stat, 2, 3, R, "x, interval, reset", false),
            new FunctionInfo(FunctionType.SkewnessInTime, "SkewnessInTime", Stat, 2, 3, R, "x, interval, reset", false),
            new FunctionInfo(FunctionType.KurtosisInTime, "KurtosisInTime", Stat, 2, 3, R, "x, interval, reset", false),
            new FunctionInfo(FunctionType.MSkewness, "MSkewness", Stat, 2, 4, R, "x, interval, update, reset", false),
            new FunctionInfo(FunctionType.MKurtosis, "MKurtosis", Stat, 2, 4, R, "x, interval, update, reset", false),

            new FunctionInfo(FunctionType.TriggerEdge, "TriggerEdge", Trig, 1, 4, B, "x, level, type, deadtime", false, FunctionPrecedence, 0, 0.5, -1, 0),
            new FunctionInfo(FunctionType.TriggerLevel, "TriggerLevel", Trig, 1, 4, B, "x, level, above, deadtime", false, FunctionPrecedence, 0, 0.5, 1, 0),
            new FunctionInfo(FunctionType.TriggerConstant, "TriggerConstant", Trig, 2, 4, B, "x, value, epsilon, deadtime", false, FunctionPrecedence, 0, 0, 0.0001, 0),
            new FunctionInfo(FunctionType.TriggerChangeRate, "TriggerChangeRate", Trig, 3, 4, B, "x, deltaY, deltaT, deadtime", false, FunctionPrecedence, 0, 0, 0, 0),

            new FunctionInfo(FunctionType.CompareText, "CompareText", Text, 2, 3, R, "x, y, ignorecase", false),
            new FunctionInfo(FunctionType.FindText, "FindText", Text, 2, 4, R, "x, search, ignorecase, occurrence", false),
            new FunctionInfo(FunctionType.TextLength, "TextLength", Text, 1, 1, R, "x", false),
            new FunctionInfo(FunctionType.CharValue, "CharValue", Text, 1, 2, R, "x, index", false),
            new FunctionInfo(FunctionType.CountText, "CountText", Text, 1, 3, R, "x, onlydifferent, reset", false),
            new FunctionInfo(FunctionType.ConcatText, "ConcatText", Text, 1, N, T, "x1, x2", false),
            new FunctionInfo(FunctionType.TrimText, "TrimText", Text, 1, 2, T, "x, method", false),
            new FunctionInfo(FunctionType.ReplaceText, "ReplaceText", Text, 3, 3, T, "x, replace, with", false),
            new FunctionInfo(FunctionType.MidText, "MidText", Text, 2, 3, T, "x, start, nr", false),
            new FunctionInfo(FunctionType.DeleteText, "DeleteText", Text, 2, 3, T, "x, start, nr", false),
            new FunctionInfo(FunctionType.InsertText, "InsertText", Text, 3, 3, T, "x, s, pos", false),
            new FunctionInfo(FunctionType.ConvertToText, "ConvertToText", Text, 1, 5, T, "x, nrdigits, decimals, plussign, usecomma", false),
            new FunctionInfo(FunctionType.ConvertFromText, "ConvertFromText", Text, 1, 4, R, "x, usecomma, firstchar, lastchar", false),
        };

        /// <summary>
        /// Plugin name to PluginInfo, as the server reports them.
        /// </summary>
        public static SortedList PluginFunctions = new SortedList();

        /// <summary>
        /// Creates plugin functions. Without the plugins themselves only their descriptions are
        /// known, which is enough to compile and check expressions.
        /// </summary>
        public static IPluginManager PluginManager = new DummyPluginManager();

        /// <summary>
        /// Searches by type in three steps: Functions first, then Operators, then the separate
        /// unary minus entry. Any other type returns null.
        /// </summary>
        public static FunctionInfo GetFunction(FunctionType type)
        {
            foreach (FunctionInfo fi in Functions)
                if (fi.type == type)
                    return fi;
            foreach (FunctionInfo fi in Operators)
                if (fi.type == type)
                    return fi;
            return type == FunctionType.UnaryMin ? UnaryMinInfo : null;
        }

        /// <summary>
        /// Built-in function or plugin function of that name, ignoring case; null when unknown.
        /// </summary>
        public static PluginFunctionInfo GetFunctionByName(string name)
        {
            // Returns null for both a null name and an empty name, without searching.
            if (string.IsNullOrEmpty(name))
                return null;
            // Searches Functions only, not Operators, so names such as "mod" or "and" are not
            // found here. A built-in name wins over a plugin function of the same name, compared
            // ignoring case with the current culture.
            foreach (FunctionInfo fi in Functions)
                if (string.Compare(fi.Name, name, true) == 0)
                    return fi;
            // Plugins are visited in the SortedList's key order, so when two plugins define the
            // same name, the one with the smaller key wins. A plugin with a null Functions array
            // is skipped.
            foreach (PluginInfo pi in PluginFunctions.Values)
                if (pi.Functions != null)
                    foreach (PluginFunctionInfo pfi in pi.Functions)
                        if (string.Compare(pfi.Name, name, true) == 0)
                            return pfi;
            return null;
        }

        /// <summary>
        /// Clears the shared list in place, so every holder of the PluginFunctions reference sees
        /// the new contents. Entries whose value is not a PluginInfo are left out. The keys come
        /// from a SortedList, so they are already unique and Add cannot meet a duplicate.
        /// </summary>
        public static void UpdatePluginFunctions(SortedList plugins)
        {
            PluginFunctions.Clear();
            foreach (DictionaryEntry de in plugins)
                if (de.Value is PluginInfo)
                    PluginFunctions.Add(de.Key, de.Value);
        }

        /// <summary>
        /// Operators, unary minus and the stateless math functions.
        /// </summary>
        public static IExpressionFunction CreateFunction(FunctionInfo info)
        {
            // The check comes first because the MathFunction constructor looks the type up in its
            // formula table, and that lookup throws for a type the table lacks.
            return MathFunction.IsImplemented(info.type) ? new MathFunction(info) : null;
        }

        /// <summary>
        /// The implementation for a parsed call; If picks the text version when a branch is text.
        /// Null for a function without implementation, which the parser reports.
        /// </summary>
        public static IExpressionFunction CreateFunction(FunctionInfo info, ArrayList args)
        {
            // Each type that keeps state across samples gets its own class. All other types,
            // including the operators, fall through to the MathFunction lookup below.
            switch (info.type)
            {
                case FunctionType.If:
                    // Starts at index 1 so the condition is skipped and only the branches are
                    // checked. One text branch is enough: If(c, 1, "no") also gets IfTextFunction,
                    // even though GetResultType looks only at the second argument.
                    for (int i = 1; i < args.Count; i++)
                        if (((IExpressionItem)args[i]).IsText)
                            return new IfTextFunction(info);
                    // With no text branch, If is evaluated by MathFunction's formula, which
                    // returns the second or third value.
                    break;
                case FunctionType.Avg: return new AvgFunction(info);
                case FunctionType.Stddev: return new StddevFunction(info);
                case FunctionType.Median2: return new MedianNFunction(info);
                case FunctionType.Stddev2: return new StddevNFunction(info);
                case FunctionType.MStddev: return new MStddevFunction(info);
                case FunctionType.MedianInTime: return new MedianInTimeFunction(info);
                case FunctionType.StddevInTime: return new StddevInTimeFunction(info);
                case FunctionType.SkewnessInTime: return new SkewnessInTimeFunction(info);
                case FunctionType.KurtosisInTime: return new KurtosisInTimeFunction(info);
                case FunctionType.MSkewness: return new MSkewness(info);
                case FunctionType.MKurtosis: return new MKurtosis(info);
                case FunctionType.TriggerEdge: return new TriggerEdgeFunction(info);
                case FunctionType.TriggerLevel: return new TriggerLevelFunction(info);
                case FunctionType.TriggerConstant: return new TriggerConstantFunction(info);
                case FunctionType.TriggerChangeRate: return new TriggerChangeRateFunction(info);
                case FunctionType.CompareText: return new CompareTextFunction(info);
                case FunctionType.FindText: return new FindTextFunction(info);
                case FunctionType.TextLength: return new TextLengthFunction(info);
                case FunctionType.CharValue: return new CharValueFunction(info);
                case FunctionType.CountText: return new CountTextFunction(info);
                case FunctionType.ConcatText: return new ConcatTextFunction(info);
                case FunctionType.TrimText: return new TrimTextFunction(info);
                case FunctionType.ReplaceText: return new ReplaceTextFunction(info);
                case FunctionType.MidText: return new MidTextFunction(info);
                case FunctionType.DeleteText: return new DeleteTextFunction(info);
                case FunctionType.InsertText: return new InsertTextFunction(info);
                case FunctionType.ConvertToText: return new ConvertToTextFunction(info);
                case FunctionType.ConvertFromText: return new ConvertFromTextFunction(info);
            }
            // Types with neither a case in the switch nor a MathFunction formula return null here;
            // Pi, T, True and False are among them.
            return CreateFunction(info);
        }

        /// <summary>
        /// Fills the editor's function tree: one folder per category, then one per plugin. Tags
        /// hold the FunctionInfo, PluginInfo or PluginFunctionInfo; a filter hides what it refuses.
        /// </summary>
        public static void PopulateTree(TreeView tree, IFilterFunctions filter)
        {
            // Batches the redraw until EndUpdate and clears the nodes from any earlier fill. The
            // image indexes declared below must match the order of
            // DiagnoseTreeImageList.FunctionList.
            tree.BeginUpdate();
            tree.Nodes.Clear();
            tree.ImageList = DiagnoseTreeImageList.FunctionList;
            var categories = new Dictionary<string, TreeNode>();
            // Operators come before functions, so folders appear in the order of first use: Math
            // (from "*"), Logic, Statistics, Trigger, Text. UnaryMinInfo is not included, so only
            // the binary "-" is listed.
            foreach (FunctionInfo fi in Combine(Operators, Functions))
            {
                if (filter != null && !filter.IsAllowed(fi.Name))
                    continue;
                TreeNode folder;
                // A folder is created only when its category gets its first allowed entry, so a
                // category whose entries the filter refuses entirely does not appear. Category
                // folders carry no Tag.
                if (!categories.TryGetValue(fi.Category, out folder))
                {
                    folder = new TreeNode(fi.Category, FolderImage, FolderImage);
                    categories.Add(fi.Category, folder);
                    tree.Nodes.Add(folder);
                }
                AddNodes(folder.Nodes, new[] { fi });
            }
            // Plugin folders follow all category folders, in PluginFunctions key order. A plugin
            // is added only if at least one of its functions passes the filter; one with a null
            // Functions array never appears.
            foreach (PluginInfo pi in PluginFunctions.Values)
            {
                TreeNode plugin = new TreeNode(pi.Name, PluginImage, PluginImage);
                plugin.Tag = pi;
                var allowed = new List<PluginFunctionInfo>();
                if (pi.Functions != null)
                    foreach (PluginFunctionInfo pfi in pi.Functions)
                        if (filter == null || filter.IsAllowed(pfi.Name))
                            allowed.Add(pfi);
                AddNodes(plugin.Nodes, allowed);
                if (plugin.Nodes.Count > 0)
                    tree.Nodes.Add(plugin);
            }
            tree.EndUpdate();
        }

        /// <summary>
        /// Indexes into the tree's ImageList: 0 is a folder, 1 a function, 2 a plugin.
        /// </summary>
        const int FolderImage = 0, FunctionImage = 1, PluginImage = 2;

        /// <summary>
        /// Adds one node per function, in the given order, with the info object as Tag. It serves
        /// both built-ins, since FunctionInfo derives from PluginFunctionInfo, and plugin
        /// functions.
        /// </summary>
        public static void AddNodes(TreeNodeCollection nodes, IEnumerable<PluginFunctionInfo> functions)
        {
            foreach (PluginFunctionInfo pfi in functions)
            {
                TreeNode node = new TreeNode(pfi.Name, FunctionImage, FunctionImage);
                node.Tag = pfi;
                nodes.Add(node);
            }
        }

        /// <summary>
        /// Yields a lazily and then b, without copying either array.
        /// </summary>
        static IEnumerable<FunctionInfo> Combine(FunctionInfo[] a, FunctionInfo[] b)
        {
            foreach (FunctionInfo fi in a) yield return fi;
            foreach (FunctionInfo fi in b) yield return fi;
        }
    }
}
