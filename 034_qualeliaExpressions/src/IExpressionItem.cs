/*
 * Declares an expression node: it fills an inserter for a time range, reports its type and
 * validity, diagnoses into a WinForms tree, and adds its placeholders and dependent channels into
 * caller-supplied sets.
 */
using System.Collections.Generic;

namespace qualelia.Expressions
{
    public interface IExpressionItem
    {
        void CreateRange(TimeRange range, qualelia.Expressions.Data.IChannelDataInserter inserter);
        void Clear();
        bool Digital { get; }

        int xBase { get; set; }
        bool Constant { get; }
        bool IsText { get; }

        bool Diagnose(System.Windows.Forms.TreeNodeCollection Nodes, System.Collections.Generic.List<string> idHistory);
        bool Valid { get; }
        bool HasAmbiguousReferences(out string warningText);
        bool IsTempDisabled();

        void GetPlaceholders(HashSet<string> placeholders);
        void GetDependentChannels(HashSet<string> channels);

        string GetFullExpression(IFullExpressionHelper helper);
    }

    public interface IFullExpressionHelper
    {
        /// <summary>
        /// Each call passes a helper on, so nested channels and placeholders can be expanded in
        /// turn.
        /// </summary>
        string GetFullExpression(IFullExpressionHelper helper, Data.IChannelData channelData);
        string GetFullExpressionByPlaceholder(IFullExpressionHelper helper, string placeholderName);
    }
}
