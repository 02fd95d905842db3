using System;
using System.Drawing;
using System.Windows.Forms;
using cytaRio.Shared;
using qualelia.Expressions;
using qualelia.Expressions.Plugin;

namespace cytaRio.Shared.Gui.Controls
{
    /// <summary>
    /// A form that can open the preprocessor manager at a preprocessor (the expression editor's
    /// "configure preprocessors" command).
    /// </summary>
    public interface IEditPreprocessors
    {
        /// <summary>Opens the manager at the named preprocessor; false when it could not be opened.</summary>
        bool OpenPreprocessorManager(string name);
    }

    /// <summary>
    /// Dialog around an <see cref="ExpressionEditor"/>: the editor fills it, OK and Cancel close it.
    /// </summary>
    public class ExpressionEditorForm : Form
    {
        /// <summary>Help namespace the I/O manager sets for the editor's help.</summary>
        public static string HelpNamespace;

        private readonly ExpressionEditor editor;

        public ExpressionEditorForm(ExpressionInputFilter inputFilter = null, IEditPreprocessors editPreprocessors = null,
            IFilterFunctions filterFunctions = null, bool bAllowDisablingFilterFunctions = false)
        {
            Text = "Expression editor";
            ClientSize = new Size(760, 520);
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
            MinimizeBox = false;

            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 34 };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(ok);
            AcceptButton = ok;
            CancelButton = cancel;

            editor = new ExpressionEditor(inputFilter, editPreprocessors, filterFunctions, bAllowDisablingFilterFunctions);
            Controls.Add(editor);
            Controls.Add(buttons);
            if (!string.IsNullOrEmpty(HelpNamespace))
            {
                HelpButton = true;
                HelpRequested += (s, e) => Help.ShowHelp(this, HelpNamespace);
            }
        }

        public ExpressionEditor Editor { get { return editor; } }

        /// <summary>Acquisition config whose signals the editor offers.</summary>
        public IConfig Config
        {
            get { return config; }
            set { config = value; editor.SetConfig(value); }
        }
        private IConfig config;

        public string Expression
        {
            get { return editor.Expression; }
            set { editor.Expression = value; }
        }

        public System.Collections.Generic.List<cytaRio.Shared.Inspectra.PlaceholderDefinition> Placeholders
        {
            get { return editor.Placeholders; }
            set { editor.Placeholders = value; }
        }
    }

    /// <summary>
    /// A server function of the expression compiler (e.g. Preprocess) that the editor lists; a
    /// copy can have one of its prototype parameters filled in.
    /// </summary>
    public class cytaRioServerFunctionInfo : PluginFunctionInfo
    {
        public cytaRioServerFunctionInfo(string name, int minArguments, int maxArguments, ResultTypeEnum resultType, string prototype, string description)
            : base(name, minArguments, maxArguments, resultType, prototype, description)
        {
        }

        public cytaRioServerFunctionInfo Clone()
        {
            return (cytaRioServerFunctionInfo)MemberwiseClone();
        }

        /// <summary>
        /// Replaces parameter <paramref name="index"/> (1-based) of the prototype "Name(p1, p2, ...)"
        /// by <paramref name="value"/> in quotes.
        /// </summary>
        public void FillInParameterInPrototype(int index, string value)
        {
            if (string.IsNullOrEmpty(Prototype)) return;
            int open = Prototype.IndexOf('(');
            int close = Prototype.LastIndexOf(')');
            if (open < 0 || close < open) return;
            string[] args = Prototype.Substring(open + 1, close - open - 1).Split(',');
            if (index < 1 || index > args.Length) return;
            args[index - 1] = (index > 1 ? " " : "") + "'" + value + "'";
            Prototype = Prototype.Substring(0, open + 1) + string.Join(",", args) + Prototype.Substring(close);
        }
    }
}

namespace cytaRio.Shared.Gui.Controls.Grid
{
    /// <summary>What a <see cref="HookExpressionEditHideSupport"/> watches for.</summary>
    public enum HookExpressionMode
    {
        /// <summary>The type-support tooltip of an expression editor.</summary>
        Types,
        /// <summary>A popup that hides its hint.</summary>
        Popup,
        /// <summary>A popup whose content is still loading.</summary>
        AsynchrPopupLoading,
        /// <summary>Type support of a free-standing expression editor.</summary>
        TypeSupport
    }

    /// <summary>A control whose tooltip and popup hint can be hidden from outside.</summary>
    public interface IControlWithHideSupport
    {
        void HideTypeSupport();
        void HidePopupHint();
    }

    /// <summary>Extra compilation step run on the compiler after an expression compiled.</summary>
    public delegate void DoAdditionalCompilationHandler(CExpressionCompilerBase compiler);
}
