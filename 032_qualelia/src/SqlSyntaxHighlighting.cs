/*
 * Turns SQL text into colored highlight ranges for a DevExpress rich-edit document, and supplies
 * database-type lists for UI controls. GetTokens runs one cached regex per DBType, built from a
 * parameter pattern, the shared keyword list and a comment pattern, and yields comment, parameter
 * and keyword tokens in text order. FillGaps then adds default-colored tokens for the stretches
 * those tokens leave uncovered. SyntaxHighlightService ties these together: Execute re-tokenizes
 * the document text only when it has changed, then applies the full token list. GetParameterNames
 * reuses the same per-type parameter regex to list distinct parameter names.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using DevExpress.XtraRichEdit.API.Native;
using DevExpress.XtraRichEdit.Services;
using qualelia.DBCloud.DbConfiguration;
using qualelia.IoConfiguration;
using qualelia.Server.Archiver;

public static class SqlSyntaxHighlighting
{
    private const string CommentPattern = @"(?<comment>(--[^\r\n]*[\r\n]*)|(/\*(\**[^\*]/|[^/])*\*/))";

    /// <summary>
    /// Keywords are wrapped in word boundaries, so text such as SELECTED or UPDATE_DATE is not
    /// colored. This one list is used for every supported database type, not only SQL Server.
    /// </summary>
    private const string SqlServerKeywordPattern = @"\b(?<keyword>ADD|EXTERNAL|PROCEDURE|ALL|FETCH|PUBLIC|ALTER|FILE|RAISERROR|AND|FILLFACTOR|READ|ANY|FOR|READTEXT|AS|FOREIGN|RECONFIGURE|ASC|FREETEXT|REFERENCES|AUTHORIZATION|FREETEXTTABLE|REPLICATION|BACKUP|FROM|RESTORE|BEGIN|FULL|RESTRICT|BETWEEN|FUNCTION|RETURN|BREAK|GOTO|REVERT|BROWSE|GRANT|REVOKE|BULK|GROUP|RIGHT|BY|HAVING|ROLLBACK|CASCADE|HOLDLOCK|ROWCOUNT|CASE|IDENTITY|ROWGUIDCOL|CHECK|IDENTITY_INSERT|RULE|CHECKPOINT|IDENTITYCOL|SAVE|CLOSE|IF|SCHEMA|CLUSTERED|IN|SECURITYAUDIT|COALESCE|INDEX|SELECT|COLLATE|INNER|SEMANTICKEYPHRASETABLE|COLUMN|INSERT|SEMANTICSIMILARITYDETAILSTABLE|COMMIT|INTERSECT|SEMANTICSIMILARITYTABLE|COMPUTE|INTO|SESSION_USER|CONSTRAINT|IS|SET|CONTAINS|JOIN|SETUSER|CONTAINSTABLE|KEY|SHUTDOWN|CONTINUE|KILL|SOME|CONVERT|LEFT|STATISTICS|CREATE|LIKE|SYSTEM_USER|CROSS|LINENO|TABLE|CURRENT|LOAD|TABLESAMPLE|CURRENT_DATE|MERGE|TEXTSIZE|CURRENT_TIME|NATIONAL|THEN|CURRENT_TIMESTAMP|NOCHECK|TO|CURRENT_USER|NONCLUSTERED|TOP|CURSOR|NOT|TRAN|DATABASE|NULL|TRANSACTION|DBCC|NULLIF|TRIGGER|DEALLOCATE|OF|TRUNCATE|DECLARE|OFF|TRY_CONVERT|DEFAULT|OFFSETS|TSEQUAL|DELETE|ON|UNION|DENY|OPEN|UNIQUE|DESC|OPENDATASOURCE|UNPIVOT|DISK|OPENQUERY|UPDATE|DISTINCT|OPENROWSET|UPDATETEXT|DISTRIBUTED|OPENXML|USE|DOUBLE|OPTION|USER|DROP|OR|VALUES|DUMP|ORDER|VARYING|ELSE|OUTER|VIEW|END|OVER|WAITFOR|ERRLVL|PERCENT|WHEN|ESCAPE|PIVOT|WHERE|EXCEPT|PLAN|WHILE|EXEC|PRECISION|WITH|EXECUTE|PRIMARY|WITHIN|GROUP|EXISTS|PRINT|WRITETEXT|EXIT|PROC)\b";

    internal static string[] GetParameterNames(this DBType dbType, string text)
    {
        // Returns the distinct names captured by the param group, without the : or @ prefix. For a
        // DBType with no parameter regex, the result is null rather than an empty array. Example:
        // for SQL Server, "WHERE a=@id OR b=@id" yields one name, "id".
        return dbType.GetParameterRegex()?.Matches(text)
            ?.Cast<Match>().Select(match => match.Groups["param"])
            .Where(group => group.Success).Select(group => group.Value)
            .Distinct().ToArray();
    }

    /// <summary>
    /// The param group excludes the prefix character, so highlighted parameter tokens and returned
    /// names start after the colon or at sign.
    /// </summary>
    private static readonly Regex ColonParameterRegex = new Regex(@":(?<param>\w+)");
    private static readonly Regex AtParameterRegex = new Regex(@"@(?<param>\w+)");

    internal static ISyntaxHighlightService CreateSyntaxHighlightService(IDbSpecific dbSpecific, Document document)
    {
        return new SyntaxHighlightService(dbSpecific, document);
    }

    public static Regex GetParameterRegex(this DBType dbType)
    {
        // SAP HANA and Oracle use colon-prefixed parameters, while SQL Server, PostgreSQL and
        // MySQL use at-sign parameters. Any other value gets null, which callers must handle.
        switch (dbType)
        {
            case DBType.SAP_HANA:
            case DBType.Oracle: 
                return ColonParameterRegex;
            case DBType.SQL_Server:
            case DBType.PostgreSQL:
            case DBType.MySQL: 
                return AtParameterRegex;
            default: 
                return null;
        }
    }
    
    /// <summary>
    /// Holds built highlight regexes keyed by DBType, so each is constructed from its pattern
    /// strings once per process.
    /// </summary>
    private static Dictionary<DBType, Regex> highlightRegexCache = new Dictionary<DBType, Regex>();
    
    private static Regex GetHighlightRegex(this DBType dbType)
    {
        // On a cache miss, the parameter regex's pattern text is spliced into one case-insensitive
        // alternation with the keywords and comments. At a given start position the parameter
        // alternative is tried first, then keyword, then comment. Because scanning finds the
        // leftmost match, a comment that starts earlier swallows any keywords or parameters inside
        // it. Types without a parameter regex get a comment-only pattern.
        if (!highlightRegexCache.TryGetValue(dbType, out var regex))
            switch (dbType)
            {
                case DBType.SQL_Server:
                    highlightRegexCache[dbType] = regex = new Regex("(" + GetParameterRegex(dbType) + "|" + SqlServerKeywordPattern + "|" + CommentPattern + ")", RegexOptions.IgnoreCase);
                    break;
                case DBType.SAP_HANA:
                    highlightRegexCache[dbType] = regex = new Regex("(" + GetParameterRegex(dbType) + "|" + SqlServerKeywordPattern + "|" + CommentPattern + ")", RegexOptions.IgnoreCase);
                    break;
                case DBType.Oracle:
                    highlightRegexCache[dbType] = regex = new Regex("(" + GetParameterRegex(dbType) + "|" + SqlServerKeywordPattern + "|" + CommentPattern + ")", RegexOptions.IgnoreCase);
                    break;
                case DBType.PostgreSQL:
                    highlightRegexCache[dbType] = regex = new Regex("(" + GetParameterRegex(dbType) + "|" + SqlServerKeywordPattern + "|" + CommentPattern + ")", RegexOptions.IgnoreCase);
                    break;
                case DBType.MySQL:
                    highlightRegexCache[dbType] = regex = new Regex("(" + GetParameterRegex(dbType) + "|" + SqlServerKeywordPattern + "|" + CommentPattern + ")", RegexOptions.IgnoreCase);
                    break;
                default:
                    highlightRegexCache[dbType] = regex = new Regex(CommentPattern);
                    break;
            }

        return regex;
    }
    
    /// <summary>
    /// Comments are green, parameters magenta with a dotted underline and keywords blue.
    /// DefaultProperties paints the gaps that FillGaps inserts.
    /// </summary>
    private static readonly SyntaxHighlightProperties CommentProperties = new SyntaxHighlightProperties { ForeColor = System.Drawing.Color.Green, Underline = UnderlineType.None };
    private static readonly SyntaxHighlightProperties ParameterProperties = new SyntaxHighlightProperties { ForeColor = System.Drawing.Color.Magenta, Underline = UnderlineType.Dotted };
    private static readonly SyntaxHighlightProperties KeywordProperties = new SyntaxHighlightProperties { ForeColor = System.Drawing.Color.Blue, Underline = UnderlineType.None };
    private static readonly SyntaxHighlightProperties DefaultProperties = new SyntaxHighlightProperties { ForeColor = System.Drawing.Color.Black, Underline = UnderlineType.None };

    internal static IEnumerable<SyntaxHighlightToken> GetTokens(this DBType dbType, string text)
    {
        // Line breaks are normalized to LF before matching, so token offsets are positions in the
        // normalized string.
        var str = text.Replace("\r\n", "\n");
        var regex = dbType.GetHighlightRegex();
        var num1 = 0;
        var state = new MatchState { Match = regex.Match(str, num1) };
        while (state.Match.Success)
        {
            Group group;
            // Groups are checked in the order comment, param, keyword. Every alternative of the
            // combined regex carries one of these names, so one of them succeeds and leaves its
            // Index and Length in state.
            if (TryGetGroup("comment", out group, ref state))
                yield return new SyntaxHighlightToken(group.Index, group.Length, CommentProperties);
            else if (TryGetGroup("param", out group, ref state))
                yield return new SyntaxHighlightToken(group.Index, group.Length, ParameterProperties);
            else if (TryGetGroup("keyword", out group, ref state))
                yield return new SyntaxHighlightToken(group.Index, group.Length, KeywordProperties);
            // The next search starts right after the token just yielded, and Math.Max(1, ...)
            // forces at least one character of progress. Example: for "SELECT @id", the keyword
            // sets the next start to 0+6=6. The param group at index 8 with length 2 then gives
            // max(6,8)+2=10, which ends the loop; the @ itself gets no token.
            num1 = Math.Max(num1, state.Index) + Math.Max(1, state.Length);
            state.Match = regex.Match(str, num1);
        }
    }

    /// <summary>
    /// Expects tokens in ascending, non-overlapping order, as GetTokens produces. It emits them
    /// unchanged, adding default-style tokens for every gap and for the tail up to length. Example:
    /// tokens (0,6) and (8,2) with length 12 give (0,6), (6,2), (8,2), (10,2). With no tokens, a
    /// positive length yields one default token covering everything.
    /// </summary>
    internal static IEnumerable<SyntaxHighlightToken> FillGaps(this IEnumerable<SyntaxHighlightToken> tokens, int length)
    {
        var num = 0;
        SyntaxHighlightToken current1;
        foreach (var syntaxHighlightToken in tokens)
        {
            if (num < syntaxHighlightToken.Start)
            {
                current1 = new SyntaxHighlightToken(num, syntaxHighlightToken.Start - num, DefaultProperties);
                yield return current1;
            }

            current1 = syntaxHighlightToken;
            yield return current1;
            num = syntaxHighlightToken.End;
        }

        if (num < length)
        {
            current1 = new SyntaxHighlightToken(num, length - num, DefaultProperties);
            yield return current1;
        }
    }
    
    private static bool TryGetGroup(string entry, out Group group, ref MatchState state)
    {
        // Copies the group's position into state even when the group failed, in which case Index
        // and Length are 0. Only the values left by the succeeding group are used. state is passed
        // by ref because MatchState is a struct.
        group = state.Match.Groups[entry];
        state.Index = group.Index;
        state.Length = group.Length;
        return group.Success;
    }

    public static void FillDbTypeItems(iomah target)
    {
        // Sets target's image list and appends five database entries with display labels and image
        // indices, in the same order as DbTypes.
        target.ioma = SignalTreeImageList.List;
        var items = target.Items;
        iomai[] items1 = new iomai[5]
        {
            new iomai("SAP HANA", DBTypeExt.GetImageIndex(DBType.SAP_HANA)),
            new iomai("Oracle", DBTypeExt.GetImageIndex(DBType.Oracle)),
            new iomai("SQL Server", DBTypeExt.GetImageIndex(DBType.SQL_Server)),
            new iomai("MySQL, MariaDB", DBTypeExt.GetImageIndex(DBType.MySQL)),
            new iomai("PostgreSQL", DBTypeExt.GetImageIndex(DBType.PostgreSQL))
        };
        items.AddRange(items1);
    }
    
    public static DBType[] DbTypes =
    {
        DBType.SAP_HANA,
        DBType.Oracle,
        DBType.SQL_Server,
        DBType.MySQL,
        DBType.PostgreSQL,
    };

    /// <summary>
    /// Caches the last highlighted text, so repeated calls on an unchanged document do no work.
    /// </summary>
    internal class SyntaxHighlightService : ISyntaxHighlightService
    {
        private readonly IDbSpecific dbSpecific;
        private readonly Document document;
        private string lastText;

        public SyntaxHighlightService(IDbSpecific dbSpecific, Document document)
        {
            this.dbSpecific = dbSpecific;
            this.document = document;
        }

        public void ForceExecute()
        {
            // Delegates straight to Execute, so it also does nothing when the text equals
            // lastText.
            Execute();
        }

        public void Execute()
        {
            if (lastText != document.Text)
            {
                lastText = document.Text;
                // DbType is read from dbSpecific on each run. The whole document is tokenized, and
                // the full token list, gaps included, is passed to ApplySyntaxHighlight.
                var source = dbSpecific.DbType.GetTokens(document.Text).FillGaps(lastText.Length);
                document.ApplySyntaxHighlight(source.ToList());
            }
        }
    }

    /// <summary>
    /// Holds the current match plus the Index and Length of the last group TryGetGroup inspected,
    /// which decide where GetTokens searches next.
    /// </summary>
    private struct MatchState
    {
        public Match Match;
        public int Index;
        public int Length;
    }
}
