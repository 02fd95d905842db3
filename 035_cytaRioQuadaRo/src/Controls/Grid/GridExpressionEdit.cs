/*
 * Provides a DevExpress popup-container editor item that gives intellisense while an expression is
 * typed. Key and value-change handlers call GenerateIntellisensePopup. It scans left of the cursor
 * to decide whether the user is inside a signal reference, a placeholder, a string or a function
 * name, and stores that context in textForIntellisenseSelectionStart, textForIntellisense and
 * CurrentIntellisenseType. A sorted cache for that context is loaded and bound to a list-box
 * popup, and a binary search, helped by static ring buffers of recent picks, selects the best
 * prefix match. Confirming a popup item splices its text and closing character into EditValue. A
 * second tooltip shows the prototype of the function around the cursor, with the current argument
 * in bold. Init must run after construction, because it creates the popup, tooltips and timers and
 * hooks the events.
 */
namespace cytaRio.Shared.Gui.Controls.Grid
{
    using DevExpress.Utils;
    using DevExpress.Utils.Win;
    using DevExpress.XtraEditors;
    using DevExpress.XtraEditors.Controls;
    using DevExpress.XtraEditors.Registrator;
    using DevExpress.XtraEditors.Repository;
    using DevExpress.XtraEditors.ViewInfo;
    using cytaRio.QuadaRo.Properties;
    using cytaRio.Shared.Inspectra;
    using qualelia;
    using qualelia.Client.Utility.WordWrapping;
    using qualelia.Expressions;
    using qualelia.Expressions.Functions;
    using qualelia.Expressions.Plugin;
    using qualelia.Utility;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Text;
    using System.Globalization;
    using System.Linq;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using System.Text.RegularExpressions;
    using System.Windows.Forms;

    /// <summary>
    /// Kind of list the popup is working with. None means no intellisense context is active. Each
    /// other value chooses the cached list used as DataSource, the Find method used to select an
    /// item, the row layout in popupListBox_DrawItem and the closing character returned by
    /// GetOpenOrCloseCharacter.
    /// </summary>
    public enum IntellisenseType
    {
        None,
        SignalNames,
        SignalIds,
        Functions,
        Placeholders,
        Strings,
        TechnoSections,
    }

    /// <summary>
    /// Repository item used for expression edit.
    /// </summary>
    [UserRepositoryItem("RegisterExpressionEdit")]
    public class RepositoryItemExpressionEdit : RepositoryItemPopupContainerEdit
    {
        /// <summary>
        /// Delimiters of the expression syntax. GetStringForIntellisense scans backwards for them
        /// to choose the popup kind. CalculateCurrentArgumentIndex treats each open/close pair as a
        /// nested region in which commas are not counted.
        /// </summary>
        public const char SignalOpenCharacter = '[';
        public const char SignalCloseCharacter = ']';

        /// <summary>
        /// A placeholder reference runs from '{' to '}'. While the typed text sits after an
        /// unclosed '{', the Placeholders list is used.
        /// </summary>
        public const char PlaceholderOpenCharacter = '{';
        public const char PlaceholderCloseCharacter = '}';

        /// <summary>
        /// Parentheses and comma are found by the type-support code when it looks for the enclosing
        /// function call and counts which argument the cursor is in.
        /// </summary>
        public const char FunctionArgumentsOpenCharacter = '(';
        public const char FunctionArgumentsCloseCharacter = ')';
        public const char FunctionArgumentsSeparator = ',';

        /// <summary>
        /// The same character opens and closes a string literal. Whether the cursor is inside a
        /// string is therefore decided by the parity of the quotes before it, not by matching
        /// pairs.
        /// </summary>
        public const char StringCharacter = '"';

        /// <summary>
        /// In CalculateTypeSupportTooltip, a quote or this character found between a candidate
        /// function name and the nearest preceding bracket or comma cancels that candidate, because
        /// the name is then part of literal text.
        /// </summary>
        public const char ArgumentExampleCharacter = '\'';

        /// <summary>
        /// Value's should either be digital, either analog signals or technoString results
        /// </summary>
        public bool DigitalExpected = false;

        /// <summary>
        /// IF true, a default editor is presented instead of the expression editor.
        /// </summary>
        public bool ShowCustomEditor = false;

        /// <summary>
        /// If true, the expression is compiled again when closing Intellisense popup, even if no changes were made
        /// </summary>
        public bool CompileAlways = false;

        /// <summary>
        /// Set only by Init. When true, CalculateTypeSupportTooltipPosition puts the type-support
        /// tooltip above the cell even if there is room below it.
        /// </summary>
        private bool showTypeSupportAtTheTop = false;
        /// <summary>
        /// Set at the end of the first Dispose call. It keeps later calls from repeating the
        /// cleanup, and it lets asynchrPopupTimer_Tick return without touching disposed controls.
        /// </summary>
        private bool bIsDisposed = false;

        /// <summary>
        /// Created in Init and hosted in the popup container. Its DataSource is replaced by
        /// GetPopupSelectedIndex and SwitchSignalIntellisenseType, so the list shown is one of the
        /// caches fields below, in their sorted order.
        /// </summary>
        protected ListBoxControl popupListBox;
        /// <summary>
        /// toolTipControllerPopup shows the hint beside the popup list for the selected function.
        /// toolTipControllerTypeSupport shows the prototype near the edited cell and supports a
        /// bold region in its title.
        /// </summary>
        protected ToolTipController toolTipControllerPopup;
        protected TooltipControllerBoldTitleSupport toolTipControllerTypeSupport;
        /// <summary>
        /// Word waiting for asynchrPopupTimer. When it is non-null, the tick loads the popup for
        /// it. When it is null, the tick rebuilds the context through
        /// GenerateIntellisensePopupHelp.
        /// </summary>
        protected string wordTimerTemp = null;
        /// <summary>
        /// These flags are raised after a function or operator is inserted together with its "()"
        /// or trailing space. If the user types that same character before swallowTimer fires, the
        /// KeyPress handler drops it so it does not appear twice. SwallowFunctionCharacters_tick
        /// clears all three flags.
        /// </summary>
        bool swallowFunctionOpenCharacter = false;
        bool swallowFunctionCloseCharacter = false;
        bool swallowOperatorFunctionSpaceCharacter = false;
        /// <summary>
        /// Length of the swallow window in milliseconds. ConfirmSelectedPopupValue passes it to the
        /// Swallow* methods, which use it as the interval of swallowTimer.
        /// </summary>
        static int swallowTime = 400;

        /// <summary>
        /// Context chosen by the last successful GetStringForIntellisense call. Drawing, lookup and
        /// insertion all branch on it, so it must agree with the DataSource bound to popupListBox.
        /// </summary>
        public IntellisenseType CurrentIntellisenseType = IntellisenseType.None;
        /// <summary>
        /// Cursor position when the popup was last generated synchronously. It starts at -1 and
        /// HasValidIntellisenseFields needs it to be at least 0, so no popup can load or insert
        /// before the first synchronous generation. ResetIntellisenseFields does not clear it.
        /// </summary>
        protected int selectionStartWhenCallingIntellisense = -1;
        /// <summary>
        /// Index in the expression where the typed prefix starts, just after the opening delimiter,
        /// or at the first character of a function name. For example, in "a+[Mot" with the cursor
        /// at 6, the start is 3 and textForIntellisense is "Mot".
        /// </summary>
        protected int textForIntellisenseSelectionStart = -1;
        protected string textForIntellisense = null;
        /// <summary>
        /// Editor most recently produced by CreateEditor. Read it through CurrentEditor, which
        /// returns null once this editor has been disposed.
        /// </summary>
        protected GridExpressionEdit currentEditor = null;
        /// <summary>
        /// Set in KeyDown when Backspace is the key pressed. The EditValueChanging handler passes
        /// it as the suppress flag, so deleting text never opens a popup and never adds closing
        /// characters. The flag is cleared at the end of that handler.
        /// </summary>
        private bool backSpaceUsed = false;

        /// <summary>
        /// Set to true while this class writes EditValue itself.
        /// RepositoryItemExpressionEdit_EditValueChanging then returns at once instead of running
        /// intellisense on the change this class just made.
        /// </summary>
        public bool SuppressValueChanging = false;

        /// <summary>
        /// All filter functions, used for the full popup list.
        /// </summary>
        public static List<PluginFunctionInfo> AllFunctions;

        /// <summary>
        /// Filter and/or hidden functions are not included here.
        /// </summary>
        List<PluginFunctionInfo> functions;

        /// <summary>
        /// Hidden functions are not included here.
        /// </summary>
        List<PluginFunctionInfo> popupFunctions;

        IFilterFunctions filterFunctions;
        bool bForbidDisablingFilterFunctions = false;

        /// <summary>
        /// The setter rebuilds both function lists on every assignment, even when the value does
        /// not change, and UpdateFilterFunctions relies on that. When filtering is off,
        /// AllFunctions is shared by reference. Otherwise a new list keeps the allowed functions in
        /// AllFunctions order, which the BinarySearch in FindFunctionInfoByName needs.
        /// </summary>
        public IFilterFunctions FilterFunctions
        {
            get { return filterFunctions; }
            set
            {
                filterFunctions = value;
                if (value == null || DisableFilterFunctions)
                {
                    this.functions = AllFunctions;
                }
                else
                {
                    functions = new List<PluginFunctionInfo>();
                    foreach (PluginFunctionInfo function in AllFunctions)
                    {
                        if (filterFunctions.IsAllowed(function.Name))
                        {
                            functions.Add(function);
                        }
                    }
                }
                popupFunctions = this.functions.Where(f => !f.IsHidden).ToList();
            }
        }

        /// <summary>
        /// Assigns the current filter again so that a change in the inputs of
        /// DisableFilterFunctions (compiler, profile, forbid flag, registry switch) is applied to
        /// the function lists.
        /// </summary>
        public void UpdateFilterFunctions()
        {
            this.FilterFunctions = this.filterFunctions;
        }

        //This is only used for the regular Inspectra expression editor. 
        //It may contain all filter functions a user needs, so we make sure he always has all, regardless of the configuration
        public bool ForbidDisablingFilterFunctions
        {
            get { return bForbidDisablingFilterFunctions; }
            set
            {
                if (bForbidDisablingFilterFunctions != value)
                {
                    bForbidDisablingFilterFunctions = value;
                    FilterFunctions = FilterFunctions;
                }
            }
        }

        /// <summary>
        /// True only when a compiler is set, it is not offline, a profile is set and disabling is
        /// not forbidden. The ExpressionCompiler and Profile setters call UpdateFilterFunctions
        /// when their value changes between null and non-null, because that can flip this result.
        /// </summary>
        public bool AllowDisablingFilterFunctions
        {
            get
            {
                return (ExpressionCompiler != null) &&
                       (!ForbidDisablingFilterFunctions) &&
                       !ExpressionCompiler.Offline &&
                       (Profile != null);
            }
        }

        /// <summary>
        /// When this is true, the FilterFunctions setter ignores the filter and offers every
        /// function. That also requires the registry switch
        /// ExpressionEditor.EnableFilterFunctionsInRegistry to be off.
        /// </summary>
        public bool DisableFilterFunctions
        {
            get
            {
                return AllowDisablingFilterFunctions && !ExpressionEditor.EnableFilterFunctionsInRegistry;
            }
        }

        ExpressionInputFilter inputFilter;

        /// <summary>
        /// Assigning a filter rebuilds Placeholders, because the filter's flags decide which
        /// generated placeholders are added. Init writes the field directly and does not rebuild
        /// them.
        /// </summary>
        public ExpressionInputFilter InputFilter
        {
            get { return inputFilter; }
            set
            {
                inputFilter = value;
                UpdatePlaceholders();
            }
        }

        public DoAdditionalCompilationHandler AdditionalCompilationHandler
        {
            get { return additionalCompilationHandler; }
            set { additionalCompilationHandler = value; }
        }

        /// <summary>
        /// Sorted caches bound to the popup. InitConfigurationCacheBasedOnIntellisenseType fills
        /// them, and HidePopup clears all of them except Placeholders through
        /// ResetConfigurationCache. They must stay sorted in the order their comparers expect,
        /// because the Find methods use BinarySearch on them.
        /// </summary>
        public List<PlaceholderDefinition> Placeholders = null;
        public List<ISignal> SignalsByName = null;
        public List<ISignal> SignalsById = null;
        public List<GenericListItem> Strings = null;
        public List<TechnostringSectionItem> TechnoSections = null;

        /// <summary>
        /// These buffers are static, so selections made in one editor affect lookups in every other
        /// one. Each keeps 10 entries. When a binary search finds no exact match, the Find methods
        /// first try a recently chosen item whose text starts with the typed prefix.
        /// </summary>
        private const int intellisenseCacheSize = 10;
        static RingBuffer<ISignal> lastSelectedSignals = new RingBuffer<ISignal>(intellisenseCacheSize);
        static RingBuffer<object> lastSelectedFunctions = new RingBuffer<Object>(intellisenseCacheSize);
        static RingBuffer<PlaceholderDefinition> lastSelectedPlaceholders = new RingBuffer<PlaceholderDefinition>(intellisenseCacheSize);
        static RingBuffer<GenericListItem> lastSelectedStrings = new RingBuffer<GenericListItem>(intellisenseCacheSize);
        static RingBuffer<TechnostringSectionItem> lastSelectedTechnoSections = new RingBuffer<TechnostringSectionItem>(intellisenseCacheSize);

        /// <summary>
        /// Brush colour for the unit column and for technostring items when the row is not
        /// highlighted.
        /// </summary>
        static readonly Color UnitAndTechnostringColor = Color.Green;

        /// <summary>
        /// Built once in the static constructor from a resource strip cut into 12×12 images. The
        /// instance constructor takes images 0 and 1 for its two glyph buttons.
        /// </summary>
        private static ImageList ExpressionImageList;

        private CExpressionCompilerBase expressionCompiler = null;
        private IConfig config;
        private HookExpressionEditHideSupport hookTypeSupport = null;
        private HookExpressionEditHideSupport hookPopup = null;
        private DoAdditionalCompilationHandler additionalCompilationHandler = null;

        private InspectraProfileBase profile;

        /// <summary>
        /// Width chosen in ShowPopupTooltipHint, before the hint is shown.
        /// popupToolTipController_CalcSize forces it onto the tooltip, so the wrapped text and the
        /// chosen side stay consistent.
        /// </summary>
        private int actualPopupTooltipWidth;
        /// <summary>
        /// Visible range seen on the last tick of popupTooltipScrollTimer. When scrolling changes
        /// this range, the hint is repositioned next to the selected row.
        /// </summary>
        private int oldTopIndex;
        private int oldBottomIndex;
        /// <summary>
        /// Upper limits in pixels for the unit and ID columns in popupListBox_DrawItem. Any width
        /// above a limit is given to the name column.
        /// </summary>
        private const int MaximumSpaceForUnitPx = 40;
        private const int MaximumSpaceForIdPx = 70;

        /// <summary>
        /// Each assignment rebuilds Placeholders. The function lists are rebuilt only when the
        /// profile changes between null and non-null, because only that affects
        /// AllowDisablingFilterFunctions.
        /// </summary>
        public InspectraProfileBase Profile 
        { 
            get
            {
                return profile;
            }
            set
            {
                // For example, null to profile A gives true, and profile A to profile B gives
                // false.
                bool updateFilterFunctions = ((profile == null) != (value == null));
                profile = value;
                UpdatePlaceholders();
                if (updateFilterFunctions)
                {
                    this.UpdateFilterFunctions();
                }
            }
        }

        /// <summary>
        /// Runs once per type, before any instance. It registers the editor and builds the image
        /// list before the instance constructor reads ExpressionImageList.Images.
        /// </summary>
        static RepositoryItemExpressionEdit()
        {
            RegisterExpressionEdit();
            ExpressionImageList = new ImageList();
            ExpressionImageList.ColorDepth = ColorDepth.Depth24Bit;
            ExpressionImageList.TransparentColor = Color.Magenta;
            ExpressionImageList.ImageSize = new Size(12, 12);
            Bitmap bitmap = Resources.ExpressionEdit;
            ExpressionImageList.Images.AddStrip(bitmap);
        }

        public static void RegisterExpressionEdit()
        {
            // Maps the name "ExpressionEdit" to the editor, repository item, view info and painter
            // types. EditorTypeName returns the same string so DevExpress can find this entry.
            EditorRegistrationInfo.Default.Editors.Add(new EditorClassInfo("ExpressionEdit",
               typeof(GridExpressionEdit),
               typeof(RepositoryItemExpressionEdit),
               typeof(ExpressionEditViewInfo),
               new ExpressionEditPainter(),
               false,
               EditImageIndexes.ButtonEdit,
               typeof(DevExpress.Accessibility.ButtonEditAccessible)));
        }

        /// <summary>
        /// Must match the name given in RegisterExpressionEdit.
        /// </summary>
        public override string EditorTypeName { get { return "ExpressionEdit"; } }

        protected System.Windows.Forms.Timer asynchrPopupTimer = new System.Windows.Forms.Timer();
        protected System.Windows.Forms.Timer popupTooltipScrollTimer = new System.Windows.Forms.Timer();
        protected System.Windows.Forms.Timer swallowTimer = new System.Windows.Forms.Timer();

        private StringFormat stringFormatNear = new StringFormat();
        private StringFormat stringFormatFar = new StringFormat();
        private StringFormat stringFormatCenter = new StringFormat();

        private Point currentTooltipTypeSupportPosition = Point.Empty;
        private Point editorLocationForTooltipTypeSupport = Point.Empty;

        /// <summary>
        /// DevExpress calls this to copy settings from a source item, such as a column's repository
        /// item, into the item used by an in-place editor. Lists, config and compiler are shared by
        /// reference. InputFilter, FilterFunctions, Profile and the string caches are not copied.
        /// </summary>
        public override void Assign(RepositoryItem item)
        {
            base.Assign(item);

            // The Tag is copied only when it is non-null, so a null source tag does not erase this
            // item's tag. Because Init sets Tag to the creating item, a copy's Tag points at its
            // source, and Dispose then leaves the shared PopupControl alone.
            if (item.Tag != null)
            {
                this.Tag = item.Tag;
            }

            RepositoryItemExpressionEdit source = item as RepositoryItemExpressionEdit;
            if (source == null)
                return;

            // Visibility is copied button by button, by index. The source must therefore have at
            // least as many buttons as this item, which holds when both were built by this
            // constructor.
            for (int i = 0; i < Buttons.Count; ++i)
            {
                Buttons[i].Visible = source.Buttons[i].Visible;
            }
            DigitalExpected = source.DigitalExpected;
            this.Config = source.config;
            ShowCustomEditor = source.ShowCustomEditor;
            this.Placeholders = source.Placeholders;
            SignalsById = source.SignalsById;
            SignalsByName = source.SignalsByName;
            ExpressionCompiler = source.ExpressionCompiler;
            // This setter and the ExpressionCompiler setter can each rebuild the function lists
            // when their value changes, so after Assign the lists reflect the copied values.
            ForbidDisablingFilterFunctions = source.ForbidDisablingFilterFunctions;
            AdditionalCompilationHandler = source.AdditionalCompilationHandler;
        }

        /// <summary>
        /// Stores the new editor as CurrentEditor, which resets the intellisense fields when the
        /// editor differs from the previous one. All popup logic then works on the most recently
        /// created editor.
        /// </summary>
        public override BaseEdit CreateEditor()
        {
            CurrentEditor = (GridExpressionEdit)this.EditorClassInfo.CreateEditor();
            return CurrentEditor;
        }

        public RepositoryItemExpressionEdit()
        {
            this.TextEditStyle = TextEditStyles.Standard; // this is supposed to be the default but for unclear reasons this must be called here

            Buttons.Clear();
            // Replaces the default buttons with two glyph buttons built from the strip images and
            // a third default button.
            Buttons.Add(new EditorButton(ButtonPredefines.Glyph, "", 16, true, true, true, DevExpress.Utils.HorzAlignment.Center, ExpressionImageList.Images[0]));
            Buttons.Add(new EditorButton(ButtonPredefines.Glyph, "", 16, true, true, false, DevExpress.Utils.HorzAlignment.Center, ExpressionImageList.Images[1]));
            Buttons.Add(new EditorButton());
            // ActionButtonIndex points at this hidden third button, so there is no visible
            // dropdown button and the popup is opened only by code.
            Buttons[2].Visible = false;
            ActionButtonIndex = 2;

            // Assigning null fills functions and popupFunctions from AllFunctions, so the lists
            // are usable before Init runs.
            this.FilterFunctions = null;
            this.inputFilter = null;
        }

        public void Init(ExpressionInputFilter inputFilter = null, bool showTypeSupportAtTheTop = false)
        {
            // Init must run once before the item is used. It creates the popup, the tooltips and
            // the timers and hooks this item's events. inputFilter is written directly here, so
            // Placeholders is not rebuilt.
            this.inputFilter = inputFilter;
            this.showTypeSupportAtTheTop = showTypeSupportAtTheTop;
            // Wheel scrolling over the text box moves the popup selection through
            // popupListBox_MouseWheel rather than scrolling the editor.
            this.MouseWheel += popupListBox_MouseWheel;
            CloseUp += this.RepositoryItemExpressionEdit_CloseUp;
            ButtonClick += RepositoryItemExpressionEdit_ButtonClick;
            KeyDown += RepositoryItemExpressionEdit_KeyDown;
            KeyPress += RepositoryItemExpressionEdit_KeyPress;
            EditValueChanging += RepositoryItemExpressionEdit_EditValueChanging;

            // init popup list
            popupListBox = new ListBoxControl();
            popupListBox.SortOrder = SortOrder.Ascending;
            popupListBox.HotTrackItems = false;
            popupListBox.Dock = DockStyle.Fill;
            popupListBox.Click += popupListBox_Click;
            // With 16-pixel items and 14 rows, the popup container is 16 × 14 = 224 pixels tall
            // and 420 pixels wide.
            popupListBox.ItemHeight = 16;
            popupListBox.DrawItem += popupListBox_DrawItem;
            popupListBox.SelectedIndexChanged += popupListBox_SelectedIndexChanged;
            popupListBox.VisibleChanged += popupListBox_VisibleChanged;

            //list box tooltip is using this
            toolTipControllerPopup = new ToolTipController();
            toolTipControllerPopup.ShowShadow = false;
            toolTipControllerPopup.CalcSize += popupToolTipController_CalcSize;

            // This controller type can render part of the title in bold. GetTypeSupportTooltipArgs
            // uses that to highlight the current argument or the function name.
            toolTipControllerTypeSupport = new TooltipControllerBoldTitleSupport();
            toolTipControllerTypeSupport.ShowShadow = false;

            //this is what's shown when popup is visible
            PopupContainerControl popupControl = new PopupContainerControl();
            popupControl.Width = 420;
            popupControl.Height = popupListBox.ItemHeight * 14;
            popupControl.Controls.Add(popupListBox);
            CloseUp += RepositoryItemExpressionEdit_CloseUp;

            // Assigning PopupControl makes ShowPopup on the editor display the list box.
            PopupControl = popupControl;

            //drawing signalnames
            stringFormatNear.Alignment = StringAlignment.Near;
            stringFormatFar.Alignment = StringAlignment.Far;
            stringFormatCenter.Alignment = StringAlignment.Center;

            this.CurrentIntellisenseType = IntellisenseType.None;
            // The scroll timer runs every 100 ms for the item's whole lifetime. Its tick returns
            // at once unless the popup is open.
            this.popupTooltipScrollTimer.Tick += popupTooltipScrollTimer_Tick;
            this.popupTooltipScrollTimer.Interval = 100;
            this.popupTooltipScrollTimer.Start();
            // Delay before an asynchronous popup opens. Each keystroke stops and restarts the
            // timer, so the popup appears only after typing pauses for 100 ms.
            asynchrPopupTimer.Interval = 100;
            asynchrPopupTimer.Tick += new EventHandler(asynchrPopupTimer_Tick);
            // swallowTimer is one-shot. Its interval is set each time a Swallow* method starts it.
            this.swallowTimer.Tick += SwallowFunctionCharacters_tick;

            HideSelection = false; // negate the devexpress workaround: always display selection, even if control has no focus
            // Marks this item as the creator of the PopupControl built above. Dispose destroys
            // that control only while Tag still refers to this item.
            Tag = this;
        }

        protected override void Dispose(bool disposing)
        {
            // MOD 2085587112 / 2018.07.06 / added disposal functionality
            base.Dispose(disposing);

            // Runs the cleanup once. bIsDisposed is set even when disposing is false, which also
            // makes later timer ticks return early.
            if (disposing && !bIsDisposed)
            {
                if (popupTooltipScrollTimer != null)
                {
                    popupTooltipScrollTimer.Stop();
                    popupTooltipScrollTimer.Dispose();
                }

                if (asynchrPopupTimer != null)
                {
                    asynchrPopupTimer.Stop();
                    asynchrPopupTimer.Dispose();
                }

                if (swallowTimer != null)
                {
                    swallowTimer.Stop();
                    swallowTimer.Dispose();
                }

                if (hookTypeSupport != null)
                {
                    hookTypeSupport.Dispose();
                    hookTypeSupport = null;
                }

                if (hookPopup != null)
                {
                    hookPopup.Dispose();
                    hookPopup = null;
                }

                if (toolTipControllerPopup != null)
                {
                    toolTipControllerPopup.Dispose();
                }

                if (toolTipControllerTypeSupport != null)
                {
                    toolTipControllerTypeSupport.Dispose();
                }

                // Only the VisibleChanged handler is removed here. The list box lives inside
                // PopupControl and is disposed together with it.
                if (popupListBox != null && !popupListBox.IsDisposed)
                {
                    popupListBox.VisibleChanged -= popupListBox_VisibleChanged;
                }

                // PopupControl is disposed only when this item created it, it is not already
                // disposed and it has not been placed in another parent.
                if (Tag == this && PopupControl != null && !PopupControl.IsDisposed && PopupControl.Parent == null)
                {
                    PopupControl.Dispose();
                }
            }

            bIsDisposed = true;
        }

        public CExpressionCompilerBase ExpressionCompiler 
        { 
            get
            {
                return expressionCompiler;
            }
            set
            {
                // The lists are rebuilt only when the compiler changes between null and non-null,
                // because that is the only change that can affect AllowDisablingFilterFunctions.
                if (expressionCompiler != value)
                {
                    bool updateFilterFunctions = ((expressionCompiler == null) != (value == null));
                    expressionCompiler = value;
                    if (updateFilterFunctions)
                    {
                        this.UpdateFilterFunctions();
                    }
                }
            }
        }

        /// <summary>
        /// Config used to get signals.
        /// </summary>
        public IConfig Config
        {
            get { return config; }
            set { config = value; }
        }

        public GridExpressionEdit CurrentEditor
        {
            // Returns null for a disposed editor, so callers check only for null.
            get { return currentEditor != null && !currentEditor.IsDisposed ? currentEditor : null; }
            set
            {
                if (currentEditor != value)
                {
                    // A different editor makes the stored prefix positions meaningless, so they
                    // are reset here.
                    currentEditor = value;
                    ResetIntellisenseFields();
                }
            }
        }

        public void HideAllButtons()
        {
            foreach (var b in Buttons)
            {
                ((EditorButton) b).Visible = false;
            }
        }

        /// <summary>
        /// Decides, after a key or a value change, whether to open, refresh or close the popup.
        /// When the popup is closed, the context is computed into the shared fields, and an
        /// automatic popup starts only if a popup is already pending, ctrl+space forced it, or the
        /// cursor is one position past the prefix start. Forced popups load at once, and the others
        /// go through the 100 ms timer. When the popup is open, it is refreshed with the text from
        /// the prefix start to the cursor, or hidden when the cursor has moved to the prefix start
        /// or before it.
        /// </summary>
        private void GenerateIntellisensePopup(GridExpressionEdit editor, string expressionValue, bool forcePopupToOpenFast, bool suppress)
        {
            // is called after certain events and always checks if a popup generation is needed

            // if editor is null, do nothing
            if (editor == null)
                return;

            // if we have a selection if at least on char, do not show intellisense
            if (editor.SelectionLength > 0)
                return;
            // if the expression value is null, do not show intellisense
            if (expressionValue == null)
                return;
            // if the expression is too short, do not show intellisense
            if (editor.SelectionStart > expressionValue.Length)
                return;

            //variables for intellisense
            if (!editor.IsPopupOpen)
            {
                //when the popup is about to open sometimes it is still closed (because of timing issues), so id the popup is about to open, return
                if (suppress)
                {
                    // The suppress flag comes from Backspace. Deleting text never opens a new
                    // popup.
                    return;
                }
                else if (!GetStringForIntellisense(expressionValue, editor.SelectionStart, out textForIntellisenseSelectionStart, out textForIntellisense, out CurrentIntellisenseType))
                {
                    return;
                }
                else if (!PopupIsAboutToOpen() && !forcePopupToOpenFast && editor.SelectionStart - 1 != textForIntellisenseSelectionStart)
                {
                    return;
                }
                else if (forcePopupToOpenFast)
                {
                    // ctrl+space path: loads synchronously, which also allows an exact unique
                    // match to be confirmed at once.
                    GenerateIntellisensePopupHelp(editor);
                }
                else
                {
                    // Typing path: the load is deferred so that quick keystrokes restart the timer
                    // instead of opening a popup for every character.
                    GenerateIntellisensePopupHelpAsynchronously(editor);
                }
            }
            else if (editor.IsPopupOpen)
            {
                //if the popup is open but the cursor is not at the end of the signalname search string, close popup
                if (HasValidIntellisenseFields() && textForIntellisenseSelectionStart < editor.SelectionStart)
                {
                    // For example, in "ab+[Motor" with the prefix start at 4 and the cursor at 7,
                    // the refresh word is "Mot". The refresh is asynchronous, so quick typing
                    // updates the list only once.
                    string textUntilCursor = expressionValue.Substring(textForIntellisenseSelectionStart, editor.SelectionStart - textForIntellisenseSelectionStart);
                    // The cache is loaded only if it is missing. refresh false keeps the lists
                    // from being reloaded from Config on every keystroke.
                    this.InitConfigurationCacheBasedOnIntellisenseType(this.CurrentIntellisenseType, false);
                    ShowPopupIfPossible(textUntilCursor, editor, false);
                }
                else
                {
                    this.HidePopup();
                }
            }
        }

        private void GenerateIntellisensePopupHelpAsynchronously(GridExpressionEdit editor)
        {
            // The timer is restarted with no pending word, so its tick runs
            // GenerateIntellisensePopupHelp on whatever context exists at that moment.
            asynchrPopupTimer.Stop();
            wordTimerTemp = null;
            asynchrPopupTimer.Start();

            // Any previous hook is replaced by one in AsynchrPopupLoading mode, tied to this
            // editor.
            if (hookTypeSupport != null) hookTypeSupport.Dispose();
            hookTypeSupport = new HookExpressionEditHideSupport(editor,
                HookExpressionMode.AsynchrPopupLoading);
        }

        private void GenerateIntellisensePopupHelp(GridExpressionEdit editor)
        {
            // The cache must be loaded before the trigger checks and before LoadPopup, because the
            // Find methods search these lists.
            InitConfigurationCacheBasedOnIntellisenseType(this.CurrentIntellisenseType, false);


            // Only the Functions check can refuse. The other checks accept any text.
            // TechnoSections reuses the string check.
            if (CurrentIntellisenseType == IntellisenseType.SignalNames &&
                !ShouldTriggerSignalNamePopup(textForIntellisense))
                return;
            if (CurrentIntellisenseType == IntellisenseType.SignalIds &&
                !ShouldTriggerSignalIdPopup(textForIntellisense))
                return;
            if (CurrentIntellisenseType == IntellisenseType.Functions &&
                !ShouldTriggerFunctionInfoPopup(textForIntellisense))
                return;
            if (CurrentIntellisenseType == IntellisenseType.Placeholders &&
                !ShouldTriggerPlaceholderPopup(textForIntellisense))
                return;
            if (CurrentIntellisenseType == IntellisenseType.Strings &&
                !ShouldTriggerStringPopup(textForIntellisense))
                return;
            if (CurrentIntellisenseType == IntellisenseType.TechnoSections &&
                !ShouldTriggerStringPopup(textForIntellisense))
                return;

            // Recording the cursor here is what makes HasValidIntellisenseFields succeed, so popup
            // loading and insertion are possible from now on.
            selectionStartWhenCallingIntellisense = editor.SelectionStart;

            ShowPopupIfPossible(textForIntellisense, editor, true);
        }
        
        /// <summary>
        /// Hides the popup, resetting intellisense fields.
        /// </summary>
        public void HidePopup()
        {
            // Without a live editor nothing is open, and nothing is cleared.
            if (CurrentEditor == null)
                return;

            asynchrPopupTimer.Stop();
            CurrentEditor.ClosePopup();
            // Clearing the signal and string caches makes the next popup reload them from Config.
            // The intellisense fields are left as they are. Callers that need them cleared call
            // ResetIntellisenseFields themselves, as the button-click handler does.
            ResetConfigurationCache();
            if (hookPopup != null)
            {
                hookPopup.Dispose(); // MOD 2085587112 / 2018.07.10
                hookPopup = null;
            }
        }

        private void asynchrPopupTimer_Tick(object sender, EventArgs e)
        {
            // The timer is one-shot. It is stopped first, so a new keystroke during the work below
            // restarts the wait.
            asynchrPopupTimer.Stop();
            if (bIsDisposed || CurrentEditor == null || PopupControl == null || PopupControl.IsDisposed) return; // MOD 2085587112 / 2018.07.10

            // With no context left, for example after ResetIntellisenseFields, a pending load is
            // dropped.
            if (this.CurrentIntellisenseType != IntellisenseType.None)
            {
                if (wordTimerTemp != null)
                {
                    // A word stored by LoadPopupAsychronously is loaded synchronously, which may
                    // confirm an exact unique match.
                    ShowPopupIfPossible(wordTimerTemp, CurrentEditor, true);
                }
                else
                {
                    // Without a stored word, the full check-and-load runs, including the trigger
                    // checks and the cache load.
                    GenerateIntellisensePopupHelp(CurrentEditor);
                }
                wordTimerTemp = null;
            }
        }

        /// <summary>
        /// Binds and selects the best match for word and opens the popup. When
        /// confirmImmediatelyIfPossible is true, two shortcuts are tried first. An operator
        /// followed by a non-symbol character is inserted and the extra text is re-parsed. A unique
        /// exact match is inserted and the popup closed. Finally a hook is installed on the popup
        /// form.
        /// </summary>
        private void LoadPopup(GridExpressionEdit editor, string word, bool confirmImmediatelyIfPossible)
        {
            if (this.CurrentIntellisenseType == IntellisenseType.None)
                return;

            if (editor == null)
                return;

            // Both hooks are discarded. A new popup hook is created at the end, and the
            // type-support hook is not needed while the list is showing.
            if (hookPopup != null)
            {
                hookPopup.Dispose();
                hookPopup = null;
            }
            if (hookTypeSupport != null)
            {
                hookTypeSupport.Dispose();
                hookTypeSupport = null;
            }

            // This call also replaces the list box's DataSource with the cache for the current
            // type, so the index refers to that list.
            int selectedIndex = GetPopupSelectedIndex(word);

            if (confirmImmediatelyIfPossible)
            {
                if (editor.IsPopupOpen)
                {
                    // The previous selection is read before SelectedIndex is changed below. It
                    // tells which operator the user was completing.
                    PluginFunctionInfo currentFunction = GetSelectedFunctionInfo();

                    bool currentFunctionIsOperator = FunctionIsOperator(currentFunction);
                    // Example with a hypothetical operator named "+": if the word is "+x" and 'x'
                    // is not an operator symbol, the operator is confirmed, "x" is inserted after
                    // it, and popup generation runs again for "x".
                    if (currentFunctionIsOperator && word.StartsWith(currentFunction.Name) && word.Length > currentFunction.Name.Length)
                    {
                        if (!CharacterIsOperatorSymbol(word[currentFunction.Name.Length]))
                        {
                            string stuffAfterOperator = word.Substring(currentFunction.Name.Length);
                            ConfirmSelectedPopupValue(true);

                            int currentSelectionStart = editor.SelectionStart;
                            InsertStringToCurrentExpression(editor, currentSelectionStart, stuffAfterOperator);
                            editor.SelectionStart = currentSelectionStart + stuffAfterOperator.Length;

                            // forcePopupToOpenFast is true here so the text typed after the
                            // operator gets its own popup at once.
                            GenerateIntellisensePopup(editor, this.GetCurrentExpression(editor), true, false);
                            return;
                        }
                    }
                }

                //if the selected item in the popup list corresponds 100% with the string, select it and confirm
                popupListBox.SelectedIndex = selectedIndex;
                string possibleStringToUse = GetStringToUse(popupListBox.SelectedItem, false);
                // Case-insensitive comparison. For example, with the word "Sin" and the list
                // entries "Sin" and "Sinh", the next name starts with "Sin", so the match is
                // ambiguous and the popup stays open.
                if (String.Compare(word, possibleStringToUse, true) == 0)
                {
                    // The neighbours are taken from the cache by index. That works because the
                    // list box shows the same list, in the same order.
                    object previousItem = GetPopupSelectedItem(selectedIndex - 1);
                    object nextItem = GetPopupSelectedItem(selectedIndex + 1);

                    string previousName = GetStringToUse(previousItem, false);
                    string nextName = GetStringToUse(nextItem, false);

                    if (nextName == null || !nextName.StartsWith(possibleStringToUse, StringComparison.InvariantCultureIgnoreCase))
                    {
                        if (previousName == null || !previousName.StartsWith(possibleStringToUse, StringComparison.InvariantCultureIgnoreCase))
                        {
                            // A unique exact match is inserted without showing the list, and the
                            // context is then reset and the popup hidden.
                            ConfirmSelectedPopupValue(true);
                            this.ResetIntellisenseFields();
                            this.HidePopup();
                            return;
                        }
                    }
                }
            }

            //load popup
            if (!editor.IsPopupOpen)
            {
                editor.ShowPopup();

                //scroll to end so selections select the item first, and no previous items are in the view
                this.SetPopupListBoxBottomIndex(selectedIndex + 1); //scroll slightly further down to ensure the selected index is rendered
            }

            // A negative index clears the selection, so Enter or the closing character confirms
            // nothing until the user picks an item.
            if (selectedIndex >= 0)
                popupListBox.SelectedIndex = selectedIndex;
            else
                popupListBox.SelectedIndex = -1;
            editor.Focus(); //this seems to be required to get other shortcuts just to work

            // The hook is installed only when the popup's host form supports hiding through
            // IControlWithHideSupport.
            IControlWithHideSupport topControlForHide = this.PopupControl.FindForm() as IControlWithHideSupport;
            if (topControlForHide != null)
            {
                hookPopup = new HookExpressionEditHideSupport(topControlForHide, HookExpressionMode.Popup);
            }
        }

        private void LoadPopupAsychronously(GridExpressionEdit editor, string word)
        {
            // Restarting the timer makes only the last word typed within 100 ms get loaded.
            asynchrPopupTimer.Stop();
            wordTimerTemp = word;
            asynchrPopupTimer.Start();
            if (hookPopup != null)
            {
                hookPopup.Dispose();
                hookPopup = null;
            }

            // The existing type-support hook is reused and switched to AsynchrPopupLoading mode
            // rather than created again.
            if (hookTypeSupport == null)
            {
                hookTypeSupport = new HookExpressionEditHideSupport(editor,
                                    HookExpressionMode.AsynchrPopupLoading);
            }
            else
            {
                if (hookTypeSupport.Mode != HookExpressionMode.AsynchrPopupLoading)
                {
                    hookTypeSupport.Mode = HookExpressionMode.AsynchrPopupLoading;
                }
            }
        }

        /// <summary>
        /// Two passes over the text left of selectionStart. The first pass looks for the nearest
        /// delimiter: ']' or '}' ends it, '[' gives a signal or technostring context, '{' a
        /// placeholder, and '"' a string when the quote opens one. If no context is found, the
        /// second pass takes the run of function characters before the cursor, possibly empty, as a
        /// Functions context. A false result means the input filter rejected the context, and all
        /// outputs are then reset.
        /// </summary>
        private bool GetStringForIntellisense(string expression, int selectionStart, out int textForIntellisenseSelectionStart, out string textForIntellisense, out IntellisenseType intellisenseType)
        {
            // Outputs start as start = -1, empty text and None, so every early return leaves a
            // consistent reset state.
            ResetIntellisenseFields(out textForIntellisenseSelectionStart, out textForIntellisense, out intellisenseType);

            //test if we are in a signalname or ID
            bool noSquareBracketFoundYet = true;
            // The scan runs from the character before the cursor down to index 0, and stops at the
            // first ']' or '}'.
            for (int i = selectionStart - 1; i >= 0 && noSquareBracketFoundYet; i--)
            {
                char currentCharacter = expression[i];
                switch (currentCharacter)
                {
                    // A ']' before any '[' means the cursor is outside a signal reference.
                    // Scanning stops and the function pass decides.
                    case SignalCloseCharacter:
                        if (inputFilter != null && !inputFilter.SignalsSupported)
                        {
                            ResetIntellisenseFields(out textForIntellisenseSelectionStart, out textForIntellisense, out intellisenseType);
                            return false;
                        }
                        //as soon as we have found a close character, does not make sense to continue looking for an open character, we have escaped from a signalname or ID
                        noSquareBracketFoundYet = false;
                        break;

                    case SignalOpenCharacter:
                        textForIntellisenseSelectionStart = i + 1;
                        // Length of the text between '[' and the cursor. For example, in "[Mot"
                        // with the cursor at 4, '[' is at 0 and the length is 3.
                        int lengthForIntellisense = selectionStart - i - 1;
                        if (lengthForIntellisense >= 0)
                        {
                            textForIntellisense = expression.Substring(i + 1, lengthForIntellisense);

                            //if there is no " or 'technostring in front of this, it's a signal. make the intellisense type ID or name based on the number status
                            if (!(i - 1 >= 0 && expression.Substring(i - 1, 2) == (StringCharacter.ToString() + SignalOpenCharacter)))
                            {
                                if (inputFilter != null && !inputFilter.SignalsSupported)
                                {
                                    ResetIntellisenseFields(out textForIntellisenseSelectionStart, out textForIntellisense, out intellisenseType);
                                    return false;
                                }

                                if (lengthForIntellisense > 0)
                                {
                                    // Loads the signal lists, so the ID and name checks below
                                    // search current data. The signal branch of that method tests
                                    // its argument, not CurrentIntellisenseType, so it works
                                    // before the type is set.
                                    InitConfigurationCacheBasedOnIntellisenseType(IntellisenseType.SignalIds); // init the caches
                                    // IDs are tried before names. For example, "12" is treated as
                                    // an ID when some signal ID starts with it, and "Mot" as a
                                    // name when a signal name starts with it.
                                    if (ExistsSignalIdStartingWith(textForIntellisense))
                                    {
                                        intellisenseType = IntellisenseType.SignalIds;
                                    }
                                    else if (ExistsSignalNameStartingWith(textForIntellisense))
                                    {
                                        intellisenseType = IntellisenseType.SignalNames;
                                    }
                                    else
                                    {
                                        // With no match in either list, the first typed character
                                        // decides: a digit means ID, anything else means name.
                                        if (Char.IsNumber(expression[textForIntellisenseSelectionStart]))
                                        {
                                            intellisenseType = IntellisenseType.SignalIds;
                                        }
                                        else
                                        {
                                            intellisenseType = IntellisenseType.SignalNames;
                                        }
                                    }
                                }
                                else
                                {
                                    // Right after "[" with nothing typed, the ID list is shown.
                                    intellisenseType = IntellisenseType.SignalIds;
                                }
                            }
                            // else it's a technostring section
                            else
                            {
                                if (inputFilter != null && !inputFilter.TechnoStringsSupported)
                                {
                                    ResetIntellisenseFields(out textForIntellisenseSelectionStart, out textForIntellisense, out intellisenseType);
                                    return false;
                                }
                                // A '[' directly after '"' starts a technostring section, so the
                                // TechnoSections list is used instead of signals.
                                intellisenseType = IntellisenseType.TechnoSections;
                            }

                            return true;
                        }
                        break;

                    // A '}' before any '{' means the cursor is outside a placeholder, so scanning
                    // stops, unless the filter forbids placeholders, which rejects the context.
                    case PlaceholderCloseCharacter:
                        if (inputFilter != null && !inputFilter.PlaceholdersSupported)
                        {
                            ResetIntellisenseFields(out textForIntellisenseSelectionStart, out textForIntellisense, out intellisenseType);
                            return false;
                        }
                        noSquareBracketFoundYet = false;
                        break;

                    case PlaceholderOpenCharacter:
                        if (inputFilter != null && !inputFilter.PlaceholdersSupported)
                        {
                            ResetIntellisenseFields(out textForIntellisenseSelectionStart, out textForIntellisense, out intellisenseType);
                            return false;
                        }

                        // For example, in "x+{Ba" with the cursor at 5, the start is 3 and the
                        // text is "Ba".
                        textForIntellisenseSelectionStart = i + 1;
                        int st = selectionStart - i - 1;
                        if (st >= 0)
                        {
                            textForIntellisense = expression.Substring(i + 1, st);
                            intellisenseType = IntellisenseType.Placeholders;
                            return true;
                        }
                        break;

                    case StringCharacter:
                        if (inputFilter != null && !inputFilter.TechnoStringsSupported)
                        {
                            ResetIntellisenseFields(out textForIntellisenseSelectionStart, out textForIntellisense, out intellisenseType);
                            return false;
                        }

                        // A quote opens a string when the number of quotes up to and including it
                        // is odd. For example, in f("ab with the cursor at 5, the quote at 2 is
                        // the first one, so the context is Strings with the text "ab". For an even
                        // count the scan moves on to earlier characters.
                        textForIntellisenseSelectionStart = i + 1;
                        int s = selectionStart - i - 1;
                        // only allow intellisense for a string if the number of surrounding string symbols are even
                        if (s >= 0 && Regex.Matches(expression.Substring(0, i + 1), StringCharacter.ToString()).Count % 2 != 0)
                        {
                            textForIntellisense = expression.Substring(i + 1, s);
                            intellisenseType = IntellisenseType.Strings;
                            return true;
                        }
                        break;
                    default:
                        break;
                }
            }

            //test if we are in a function name
            int firstPossibleFunction = -1;
            bool bOperatorSymbolStillAllowed = true;
            bool bOtherThanOperatorSymbolAllowed = true;
            // Second pass, reached when no delimiter context was found. It walks left while
            // characters can belong to one function token.
            for (int i = selectionStart - 1; i >= 0; i--)
            {
                char currentCharacter = expression[i];

                // The two flags carry state across iterations, so the token is either all operator
                // symbols or all name characters.
                if (!IsPossibleCharacterInFunction(currentCharacter, ref bOperatorSymbolStillAllowed, ref bOtherThanOperatorSymbolAllowed))
                {
                    break;
                }
                else
                {
                    firstPossibleFunction = i;
                }
            }

            //if there is a function, do some extra validation
            if (firstPossibleFunction >= 0)
            {
                // Example: in "1 + Ab" with the cursor at 6, 'b' and 'A' are accepted and the
                // space stops the walk (assuming no function name contains a space), giving start
                // 4 and text "Ab".
                int lengthForIntellisense = selectionStart - firstPossibleFunction;
                if (lengthForIntellisense >= 0)
                {
                    textForIntellisenseSelectionStart = firstPossibleFunction;
                    textForIntellisense = expression.Substring(firstPossibleFunction, lengthForIntellisense);
                }
                else
                {
                    return false;
                }
            }
            //if there is no signal or function, set editorstringforintellisense to empty
            else
            {
                // No function characters before the cursor. An empty prefix still produces a
                // Functions context, so ctrl+space after an operator lists every function.
                textForIntellisenseSelectionStart = selectionStart;
                textForIntellisense = string.Empty;
            }

            intellisenseType = IntellisenseType.Functions;

            return true;
        }

        /// <summary>
        /// Accepts one character of a token scanned in one direction. An operator symbol is allowed
        /// only until a name character has been seen, and the reverse also holds, because each kind
        /// clears the other kind's flag. Name characters are letters, digits, '_' and any character
        /// found in a popup function name. For example, scanning left over "a&lt;=" (if '&lt;' and
        /// '=' are operator symbols) accepts "=" and "&lt;" and rejects 'a'.
        /// </summary>
        private bool IsPossibleCharacterInFunction(char ch, ref bool bOperatorSymbolAllowed, ref bool bOtherThanOperatorSymbolAllowed)
        {
            // At least one character of the operator symbol should be here. Otherwise characters are forbidden
            if (CharacterIsOperatorSymbol(ch))
            {
                // After an operator symbol no name character may follow, so the token stays a pure
                // operator.
                bOtherThanOperatorSymbolAllowed = false;
                return bOperatorSymbolAllowed;
            }

            // After a name character no operator symbol may follow, so a name cannot absorb a
            // neighbouring operator.
            bOperatorSymbolAllowed = false;
            return bOtherThanOperatorSymbolAllowed &&
                   (Char.IsLetter(ch)
                    || ch == '_'
                    || Char.IsNumber(ch)
                    || popupFunctions.Any(f => f.Name.Contains(ch))
                    );
        }

        private bool ExistsSignalNameStartingWith(string text)
        {
            int foundIndex = -1;
            // True when the name lookup returns a signal, which includes a prefix match and not
            // only an exact name.
            return FindSignalByName(text, out foundIndex) != null;
        }

        private bool ExistsSignalIdStartingWith(string text)
        {
            int foundIndex = -1;
            return FindSignalById(text, out foundIndex) != null;
        }

        /// <summary>
        /// Single entry for loading with the current fields. Nothing happens until
        /// HasValidIntellisenseFields holds. A missing expression closes the popup. The synchronous
        /// path passes confirmImmediatelyIfPossible as true, so exact unique matches are inserted
        /// at once.
        /// </summary>
        private void ShowPopupIfPossible(string word, GridExpressionEdit editor, bool synchronous)
        {
            if (editor == null)
                return;

            if (!HasValidIntellisenseFields())
                return;

            if (GetCurrentExpression(editor) != null)
            {
                if (!synchronous)
                {
                    LoadPopupAsychronously(editor, word);
                }
                else
                {
                    LoadPopup(editor, word, synchronous);
                }
            }
            else
            {
                HidePopup();
            }
        }

        private bool PopupIsAboutToOpen()
        {
            // A running asynchrPopupTimer means a popup load is scheduled but not yet shown.
            return asynchrPopupTimer.Enabled;
        }

        private void popupToolTipController_CalcSize(object sender, ToolTipControllerCalcSizeEventArgs e)
        {
            // Forces the width computed in ShowPopupTooltipHint, so the controller lays out the
            // text that was wrapped for that width.
            e.Size = new Size(actualPopupTooltipWidth, e.Size.Height);
        }

        void UpdateTooltipHint()
        {
            // The hint follows the list's visibility: it is shown while the list is visible and
            // hidden otherwise.
            if (popupListBox.Visible)
            {
                ShowPopupTooltipHint();
            }
            else
            {
                HidePopupTooltipHint();
            }
        }

        private void popupListBox_VisibleChanged(object sender, EventArgs e)
        {
            //!!hack: this device express listbox control does not like kind of auto hiding itself for some reason. It only hides when this event is handled manually
            if (this.popupListBox.FindForm() == null) return; // probaly destroyed

            // The hint is updated only while the list box is still on a form. A list box without a
            // form is being torn down.
            this.UpdateTooltipHint();
        }

        private void popupListBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A new selection needs a new hint text and a new vertical position.
            this.UpdateTooltipHint();
        }

        /// <summary>
        /// Shows the selected function's prototype and description beside the popup, level with the
        /// selected row. The side of the popup with more screen room is chosen, and text that is
        /// too wide is word-wrapped to fit. Items without a hint title, which covers every
        /// non-function type, hide the tooltip instead.
        /// </summary>
        private void ShowPopupTooltipHint()
        {
            // MOD 2085587112 / 2019.03.14
            if (this.popupListBox.SelectedIndex < 0) return;
            // Only visible rows have bounds. A selected item that has scrolled out of view leaves
            // selectedItemBounds empty.
            ICollection visibleItems = ((BaseListBoxViewInfo)popupListBox.GetViewInfo()).VisibleItems;
            object selectedListBoxItem = popupListBox.SelectedItem;
            Rectangle selectedItemBounds = Rectangle.Empty;
            foreach (BaseListBoxViewInfo.ItemInfo itemInfo in visibleItems)
            {
                if (itemInfo.Item == selectedListBoxItem)
                {
                    selectedItemBounds = itemInfo.Bounds;
                    break;
                }
            }
            // An empty rectangle means the selection is not on screen, so no hint is placed.
            if (selectedItemBounds == Rectangle.Empty)
            {
                //not found (we tried to use the controls Rectangle Empty for idx -1).
                HidePopupTooltipHint();
                return;
            }
            if (this.PopupControl.FindForm() == null) return; // probaly destroyed

            string descriptionUntypedTemp;
            string titleUntypedTemp;
            GetHintOfSelectedPopupListBoxItem(out titleUntypedTemp, out descriptionUntypedTemp);
            if (!string.IsNullOrEmpty(titleUntypedTemp))
            {
                popupListBox.GetViewInfo();
                // Y comes from the selected row, converted to screen coordinates. X is the right
                // edge of the popup form.
                Point localCoordinates = new Point(0, selectedItemBounds.Y);
                Point globalCoordinates = popupListBox.PointToScreen(localCoordinates);
                int locationXForPopupTooltipHint = GetLocationXForPopupTooltipHint();
                var controllerLocation = new Point(locationXForPopupTooltipHint, globalCoordinates.Y);
                ToolTipControllerShowEventArgsBoldTitleSupport showArgs = new ToolTipControllerShowEventArgsBoldTitleSupport();
                showArgs.ToolTipLocation = ToolTipLocation.TopRight;
                showArgs.AutoHide = false;
                showArgs.ToolTip = descriptionUntypedTemp;
                showArgs.Title = titleUntypedTemp;
                showArgs.ToolTipType = ToolTipType.SuperTip;

                // Width the text needs without wrapping. It is compared below with the width
                // available on the chosen side.
                int expectedPopupTooltipWidth = GetPopupTooltipExpectedWidth(descriptionUntypedTemp, titleUntypedTemp);
                Screen screen = Screen.FromControl(this.popupListBox);

                bool tooltipRight;
                int tooltipAvailableWidth;
                // The popup width is subtracted from its right edge to approximate the popup's
                // left edge, from which the room on the left side is measured.
                GetTooltipInformation(screen, locationXForPopupTooltipHint, locationXForPopupTooltipHint - this.PopupControl.Width, expectedPopupTooltipWidth, out tooltipRight, out tooltipAvailableWidth);
                if (tooltipAvailableWidth < expectedPopupTooltipWidth)
                {
                    //wordwrap description tooltip
                    Predicate<string> descriptionWordWrapNeeded = s => TextRenderer.MeasureText(s, this.toolTipControllerPopup.Appearance.Font).Width < tooltipAvailableWidth;
                    // The predicate passed to WordWrap is true while the measured text is narrower
                    // than the available width. The title uses a bold font for the same test,
                    // because it is drawn in bold.
                    string wordWrappedDescription = descriptionUntypedTemp.WordWrap(descriptionWordWrapNeeded, false);
                    showArgs.ToolTip = wordWrappedDescription; //note to writers: this seems to do nothing after first show, but never mind

                    //wordwrap title tooltip
                    Predicate<string> titleWordWrapNeeded = s => TextRenderer.MeasureText(s, new Font(this.toolTipControllerPopup.Appearance.Font, FontStyle.Bold)).Width < tooltipAvailableWidth;
                    string wordWrappedTitle = titleUntypedTemp.WordWrap(titleWordWrapNeeded, false);
                    showArgs.Title = wordWrappedTitle;
                }
                // For example, an expected width of 500 with 300 available gives 300, which
                // CalcSize then applies to the tooltip.
                this.actualPopupTooltipWidth = Math.Min(expectedPopupTooltipWidth, tooltipAvailableWidth);

                if (!tooltipRight)
                {
                    // For example, a popup right edge at 1200, a tooltip width of 300 and a popup
                    // form width of 420 give X = 480. The tooltip then spans 480 to 780 and ends
                    // at the popup's left edge.
                    controllerLocation.X -= this.actualPopupTooltipWidth + this.PopupControl.FindForm().Width;
                }

                this.toolTipControllerPopup.ShowHint(showArgs, controllerLocation);
            }
            else
            {
                HidePopupTooltipHint();
            }
        }

        private int GetLocationXForPopupTooltipHint()
        {
            // Screen X of the popup form's right edge, where a right-side hint starts.
            return this.PopupControl.FindForm().Right;
        }

        private int GetPopupTooltipExpectedWidth(string description, string title)
        {
            // the 5 here is just some extra fudge factor (can't be too sure, never measured the actual size correctly yet)
            return 5 + Math.Max(TextRenderer.MeasureText(description, toolTipControllerPopup.Appearance.Font).Width,
                TextRenderer.MeasureText(title, new Font(this.toolTipControllerPopup.Appearance.Font, FontStyle.Bold)).Width);
        }

        /// <summary>
        /// Compares the screen room left of xLeft with the room right of xRight on the given screen
        /// and picks the larger side. A tie goes to the left. For example, on a screen from 0 to
        /// 1920 with xLeft 1300 and xRight 1720, the room is 1300 on the left and 200 on the right,
        /// so the left side is chosen with 1300 pixels.
        /// </summary>
        private static void GetTooltipInformation(Screen screen, int xRight, int xLeft, int requiredWidth, out bool tooltipRight, out int availableWidth)
        {
            int screenLeft = screen.Bounds.Left;
            int screenRight = screen.Bounds.Right;

            int widthLeft = xLeft - screenLeft;
            int widthRight = screenRight - xRight;

            tooltipRight = (widthLeft < widthRight);
            if (tooltipRight)
            {
                availableWidth = widthRight;
            }
            else
            {
                availableWidth = widthLeft;
            }
        }

        private void popupTooltipScrollTimer_Tick(object sender, EventArgs e)
        {
            // The timer runs all the time, but only an open popup needs its hint kept in place.
            if (CurrentEditor == null || !CurrentEditor.IsPopupOpen)
                return;

            int newTopIndex = popupListBox.TopIndex;
            int newBottomIndex = GetBottomIndex();

            //if the bottom or top specifically has changed, update the tooltip
            if (newTopIndex != oldTopIndex || newBottomIndex != oldBottomIndex)
            {
                oldTopIndex = newTopIndex;
                oldBottomIndex = newBottomIndex;
                ShowPopupTooltipHint();
            }
        }

        private void GetHintOfFunctionInfo(PluginFunctionInfo functionInfo, out string title, out string description)
        {
            // A null function gives empty strings, which the callers treat as "no hint".
            title = (functionInfo?.Prototype) ?? "";
            description = (functionInfo?.Description) ?? "";
        }

        private void GetHintOfSelectedPopupListBoxItem(out string title, out string description)
        {
            title = string.Empty;
            description = string.Empty;

            // Only function items have hints. For the other types the title stays empty and the
            // caller hides the tooltip.
            if (this.CurrentIntellisenseType == IntellisenseType.Functions)
            {
                GetHintOfFunctionInfo(GetSelectedFunctionInfo(), out title, out description);
            }
        }

        private void HidePopupTooltipHint()
        {
            // Stops the pending popup timer too, so hiding the hint, for example on CloseUp, also
            // cancels a scheduled popup load.
            asynchrPopupTimer.Stop();
            toolTipControllerPopup.HideHint();
        }

        public void HideTypeSupportTooltipHint(bool onlyHideIfEditorScreenLocationMoved = false)
        {
            //since the editor control can move, resizing the form will make the location invalid as well, so we reset it by taking the
            //current location as input
            if (!onlyHideIfEditorScreenLocationMoved || GetCurrentScreenEditorLocation() != this.editorLocationForTooltipTypeSupport)
            {
                // Clearing the saved position makes TypeSupportTooltipIsShown return false.
                currentTooltipTypeSupportPosition = Point.Empty;
                this.editorLocationForTooltipTypeSupport = Point.Empty;
                toolTipControllerTypeSupport.HideHint();
                if (hookTypeSupport != null)
                {
                    hookTypeSupport.Dispose(); // MOD 2085587112 / 2018.07.10
                    hookTypeSupport = null;
                }
            }
        }

        public void ShowTypeSupportTooltipHint()
        {
            // Public entry that uses the current editor. A missing expression hides the tooltip
            // instead of showing one.
            if (this.CurrentEditor != null)
            {
                if (GetCurrentExpression(this.CurrentEditor) != null)
                {
                    ShowTypeSupportTooltipHint(this.CurrentEditor, GetCurrentExpression(this.CurrentEditor));
                }
                else
                {
                    this.HideTypeSupportTooltipHint();
                }
            }
        }

        /// <summary>
        /// Shows the prototype of the function the cursor is in, with the current argument or the
        /// name in bold, next to that function in the cell. It does nothing while a popup is open
        /// or pending, or when the editor is hidden or its form is not active. It hides the tooltip
        /// when no function is found. A TypeSupport hook replaces any previous hook even when
        /// nothing was shown.
        /// </summary>
        private void ShowTypeSupportTooltipHint(GridExpressionEdit editor, string expression)
        {
            // MOD 2085587112 / 2018.07.12 added " || PopupIsAboutToOpen()" to not have the type support box flicking
            if (editor.IsPopupOpen || PopupIsAboutToOpen() || !editor.Visible)
                return;

            if (!editor.CheckActiveFormForTypeSupport())
            {
                return;
            }

            string title, description;
            int functionStart, functionNameEndIndexExclusive, functionNameAndArgumentsStart;
            // Fills the title, the description, the bold range within the title and the character
            // index where the function name starts in the expression.
            if (!CalculateTypeSupportTooltip(expression, editor.SelectionStart, out title, out description, out functionStart, out functionNameEndIndexExclusive, out functionNameAndArgumentsStart))
            {
                this.HideTypeSupportTooltipHint();
                return;
            }

            Point position;
            // The function start index anchors the tooltip's X position under that function's name
            // in the text box.
            this.CalculateTypeSupportTooltipPosition(editor, out position, title, description, functionNameAndArgumentsStart);

            // The tooltip is shown only when the function has both a prototype and a description.
            // Otherwise the old tooltip stays as it was.
            if (title.Length > 0 && description.Length > 0)
            {
                // trigger some busy bug in devexpress
                GetTypeSupportTooltipArgs(description, title, functionStart, functionNameEndIndexExclusive);
                // proper show
                ToolTipControllerShowEventArgsBoldTitleSupport chbShowArgs =
                    this.GetTypeSupportTooltipArgs(description, title, functionStart, functionNameEndIndexExclusive);

                this.toolTipControllerTypeSupport.ShowHint(chbShowArgs, position);
                // The position and the editor location are saved so that TypeSupportTooltipIsShown
                // and HideTypeSupportTooltipHint(true) can tell whether the tooltip is up and
                // whether the editor has moved.
                this.currentTooltipTypeSupportPosition = position;
                this.editorLocationForTooltipTypeSupport = GetCurrentScreenEditorLocation();
            }

            if (hookTypeSupport != null)
            {
                hookTypeSupport.Dispose();
            }
            hookTypeSupport = new HookExpressionEditHideSupport(editor, HookExpressionMode.TypeSupport);
        }

        public bool TypeSupportTooltipIsShown()
        {
            // Point.Empty marks "not shown". It is reset in HideTypeSupportTooltipHint and set
            // after each successful show.
            return this.currentTooltipTypeSupportPosition != Point.Empty;
        }

        private ToolTipControllerShowEventArgsBoldTitleSupport GetTypeSupportTooltipArgs(string description, string title, int boldStart, int boldEndExclusive)
        {
            ToolTipControllerShowEventArgsBoldTitleSupport chbShowArgs = new ToolTipControllerShowEventArgsBoldTitleSupport();
            chbShowArgs.ToolTipLocation = ToolTipLocation.TopRight;
            chbShowArgs.AutoHide = false;
            chbShowArgs.ToolTip = description;
            chbShowArgs.Title = title;
            chbShowArgs.ToolTipType = ToolTipType.SuperTip;
            // The bold region has length end minus start. The height calculation passes -1 and -1,
            // which gives a zero-length region.
            chbShowArgs.AddTitleBoldRegion(boldStart, boldEndExclusive - boldStart);
            return chbShowArgs;
        }

        private void CalculateTypeSupportTooltipPosition(GridExpressionEdit editor, out Point tooltipPosition, string title, string description, int functionStartIndex)
        {
            // Places the tooltip below the cell at the screen X of the function name's first
            // character. If its expected height would pass the screen bottom, or
            // showTypeSupportAtTheTop is set, it goes above the cell instead.
            Rectangle boundsOfSelectedCell = editor.GetCellBoundsForTypeSupport();
            int expectedHeightOfTypeSupportTooltip = GetTypeSupportTooltipExpectedHeight(description, title);

            //use a fillable TextBox that is exactly the same (size, font etc) to edit expression in the cell
            Point positionInEditor = TBHelper.PosFromChar(editor.GetTextBox(), functionStartIndex);
            // TBHelper.PosFromChar gives the pixel position of that character inside the editor's
            // text box, converted here to screen X.
            int xToUse = editor.GetTextBox().PointToScreen(new Point(positionInEditor.X, 0)).X;

            //option1:try to show the tooltip below the edited cell
            int yToUse = boundsOfSelectedCell.Bottom;
            int yBelowCell = boundsOfSelectedCell.Bottom + expectedHeightOfTypeSupportTooltip;

            //no enough space below cell on screen? show tooltip above the edited cell
            int screenBottom = Screen.FromControl(editor).Bounds.Bottom;
            // For example, a cell bottom at 1000, a tooltip height of 120 and a screen bottom at
            // 1080 give 1120 > 1080, so Y becomes the cell top minus 120.
            if (yBelowCell > screenBottom || showTypeSupportAtTheTop)
            {
                yToUse = boundsOfSelectedCell.Top - expectedHeightOfTypeSupportTooltip;
            }

            tooltipPosition = new Point(xToUse, yToUse);
        }

        public Control GetTypeSupportTooltipWindow()
        {
            // Reads the non-public "toolWindow" field of ToolTipController by reflection, to
            // return the window the type-support tooltip is displayed in.
            FieldInfo fi = typeof(ToolTipController).GetField("toolWindow", BindingFlags.Instance | BindingFlags.NonPublic);
            return (ToolTipControllerBaseWindow)fi.GetValue(this.toolTipControllerTypeSupport);
        }

        /// <summary>
        /// description maybe null to skip
        /// </summary>
        private int GetTypeSupportTooltipExpectedHeight(string title, string description)
        {
            // The parameter names are the reverse of what callers pass, and they are reversed
            // again in this call, so the args get the description and title in their proper
            // places. The height comes from the controller's own layout.
            ToolTipControllerShowEventArgsBoldTitleSupport args = this.GetTypeSupportTooltipArgs(title, description, -1, -1);
            return this.toolTipControllerTypeSupport.CalculateHeight(args);
        }

        private bool CalculateTypeSupportTooltip(string expression, int cursorPosition, out string title, out string description,
            out int boldStart, out int boldEndExclusive, out int functionStartIndex)
        {
            // The original cursor is kept separately, because the recursive search moves
            // cursorPosition to an enclosing '(' but the argument index must still be counted up
            // to where the user really is.
            return CalculateTypeSupportTooltip(expression, cursorPosition, cursorPosition, out title, out description, out boldStart, out boldEndExclusive, out functionStartIndex);
        }

        /// <summary>
        /// Finds the function call enclosing the cursor. First it builds the token around
        /// cursorPosition and checks that it is an exact function name (case-insensitive) not
        /// inside a literal. If that fails, or nothing lies left of the cursor, it recurses from
        /// the nearest unmatched '(' on the left. For a function found, it bolds either the
        /// argument containing cursorPositionOriginal or the name.
        /// </summary>
        private bool CalculateTypeSupportTooltip(string expression, int cursorPosition, int cursorPositionOriginal, out string title, out string description,
            out int boldStart, out int boldEndExclusive, out int functionStartIndex)
        {
            title = string.Empty;
            description = string.Empty;
            boldStart = -1;
            boldEndExclusive = -1;
            functionStartIndex = -1;

            //can happen when this method is called when character removed in the editor
            if (cursorPosition > expression.Length)
            {
                // The cursor may lie past the end right after characters have been deleted.
                return false;
            }

            //get the first found function name, starting at cursorPosition and going to the left. When hitting a closed bracket, ignore parameters for
            //that function and start at the function start index. Make sure we only take whole words as the function name.
            int spacesInUnfinishedFunction = 0;
            // The flags are shared by the rightward and leftward scans, so the token on both sides
            // of the cursor must be of one kind (operator symbols or name characters).
            bool bOperatorSymbolAllowed = true;
            bool bOtherThanOperatorSymbolAllowed = true;
            string functionFromCursorToEnd = string.Empty;
            // Rightward part: characters from the cursor to the end of the token.
            for (int i = cursorPosition; i < expression.Length; i++)
            {
                char currentCharacter = expression[i];

                if (!IsPossibleCharacterInFunction(currentCharacter, ref bOperatorSymbolAllowed, ref bOtherThanOperatorSymbolAllowed))
                {
                    break;
                }

                functionFromCursorToEnd += currentCharacter.ToString();
            }

            string functionFromStartToCursor = string.Empty;
            // Leftward part, built by prepending. Spaces directly left of the cursor are skipped
            // and counted, so a function written before a space and a parenthesis is still found.
            for (int i = cursorPosition - 1; i >= 0; i--)
            {
                char currentCharacter = expression[i];
                if (currentCharacter == ' ' && string.IsNullOrEmpty(functionFromStartToCursor))
                {
                    spacesInUnfinishedFunction++;
                    continue; //ignore spaces between function and parameters, for example "Pow (Mean(Input_0), 2)"
                }
                else if (!IsPossibleCharacterInFunction(currentCharacter, ref bOperatorSymbolAllowed, ref bOtherThanOperatorSymbolAllowed))
                {
                    break;
                }

                functionFromStartToCursor = currentCharacter.ToString() + functionFromStartToCursor;
            }

            // For example, "Sq" left of the cursor and "rt" right of it give the token "Sqrt".
            string functionTested = functionFromStartToCursor + functionFromCursorToEnd;

            int foundPossibleFunctionIndex = -1;
            // The full list, including hidden functions, is searched. The lookup may return a
            // prefix match, so the next check requires the whole name to be equal.
            object foundPossibleFunctionInfo = string.IsNullOrEmpty(functionTested) ? null : FindFunctionInfoByName(functionTested, this.functions, out foundPossibleFunctionIndex);

            //function found is always based on all letters, so if casing is wrong, remove function anyway
            if (foundPossibleFunctionInfo != null)
            {
                // Only a case-insensitive match of the whole name counts. For example, the token
                // "Sq" selects "Sqrt" in the lookup but is rejected here.
                if (String.Compare(GetStringToUse(this.functions[foundPossibleFunctionIndex], false), functionTested, true) != 0)
                {
                    foundPossibleFunctionInfo = null;
                }
            }

            // Walks left from the token. If a quote or apostrophe comes before any parenthesis or
            // comma, the token is inside a literal and is discarded.
            for (int i = cursorPosition - functionFromStartToCursor.Length - 1; i >= 0; i--)
            {
                if (expression[i] == FunctionArgumentsCloseCharacter || expression[i] == FunctionArgumentsOpenCharacter || expression[i] == FunctionArgumentsSeparator)
                    break;
                else if (expression[i] == StringCharacter || expression[i] == ArgumentExampleCharacter)
                {
                    foundPossibleFunctionInfo = null;
                    break;
                }
            }

            //no function found or only spaces, start looking from the previous open parenthesis
            if (foundPossibleFunctionInfo == null || functionFromStartToCursor.Length == 0)
            {
                // Finds the nearest '(' to the left that is not closed. closedCount skips inner
                // pairs. For example, in "Pow(Mean(x), 2" with the cursor at the end, the ')' at
                // 10 and the '(' at 8 cancel out, and the '(' at 3 is returned.
                int firstOpenParenthesisIndex = -1;
                int closedCount = 0;
                //only check for the left of the tested function, since the right could be an open parenthesis by another function
                for (int i = cursorPosition - functionFromStartToCursor.Length - 1; i >= 0; i--)
                {
                    if (expression[i] == FunctionArgumentsCloseCharacter)
                    {
                        closedCount++;
                    }
                    else if (expression[i] == FunctionArgumentsOpenCharacter)
                    {
                        if (closedCount == 0)
                        {
                            firstOpenParenthesisIndex = i;
                            break;
                        }
                        else
                        {
                            closedCount--;
                        }
                    }
                }

                // The recursion starts at the '(' so the name directly before it becomes the
                // token. A '(' at index 0 is not used, since no name can precede it. Continuing
                // the example, "Pow" is found and the comma at 11 puts the original cursor in
                // argument 1.
                return firstOpenParenthesisIndex > 0 && CalculateTypeSupportTooltip(expression, firstOpenParenthesisIndex, cursorPosition, out title, out description, out boldStart, out boldEndExclusive, out functionStartIndex);
            }

            // Fills the title and description from the found function's prototype and description.
            this.GetHintOfFunctionInfo(foundPossibleFunctionInfo as PluginFunctionInfo, out title, out description);

            // Index of the last character of the name. CalculateCurrentArgumentIndex expects the
            // '(' right after it.
            int functionNameEndIndexInclusive = cursorPosition + functionFromCursorToEnd.Length - 1;
            // Skipped spaces are included, so the start index points at the name itself. For
            // example, in "Pow " with the cursor at 4, one space is skipped and the start is 4 − 3
            // − 1 = 0.
            functionStartIndex = cursorPosition - functionFromStartToCursor.Length - spacesInUnfinishedFunction;
            int desiredArgumentIndex = CalculateCurrentArgumentIndex(expression, cursorPositionOriginal, functionNameEndIndexInclusive);
            // A cursor inside the parentheses bolds that argument in the prototype. A cursor
            // within the name bolds the name. Anywhere else nothing is bolded.
            if (desiredArgumentIndex >= 0)
            {
                this.CalculateTextIndicesOfArgument(title, desiredArgumentIndex, out boldStart, out boldEndExclusive);
            }
            else if (cursorPositionOriginal > functionStartIndex && cursorPositionOriginal <= functionStartIndex + functionTested.Length)
            {
                this.CalculateTextIndicesOfFunctionName(title, out boldStart, out boldEndExclusive);
            }

            return true;
        }

        /// <summary>
        /// function name 0-computed is also valid
        /// </summary>
        /// <param name="titleOfFunction"></param>
        /// <param name="startIndex"></param>
        /// <param name="endIndexExclusive"></param>
        private void CalculateTextIndicesOfFunctionName(string titleOfFunction, out int startIndex, out int endIndexExclusive)
        {
            // Bolds the part of the prototype before its '('. A prototype without '(' gets no
            // bold.
            startIndex = -1;
            endIndexExclusive = -1;

            int indexOfOpenParenthesis = titleOfFunction.IndexOf(FunctionArgumentsOpenCharacter);
            if (indexOfOpenParenthesis >= 0)
            {
                startIndex = 0;
                endIndexExclusive = indexOfOpenParenthesis;
            }
        }

        /// <summary>
        /// at least two arguments specified when argumentIndex >= 0
        /// </summary>
        /// <param name="titleOfFunction"></param>
        /// <param name="argumentIndex"></param>
        /// <param name="startIndex"></param>
        /// <param name="endIndexExclusive"></param>
        private void CalculateTextIndicesOfArgument(string titleOfFunction, int functionArgumentIndex, out int startIndex, out int endIndexExclusive)
        {
            // Finds the span of the requested argument inside the prototype's parentheses. Commas
            // after '(' are counted, and when the count reaches the wanted index the span runs to
            // the nearer of the next ',' and the next ')'. For example, in "Pow(x, y)" argument 1
            // starts at 6 (the space) and ends before 8, which bolds " y".
            startIndex = -1;
            endIndexExclusive = -1;

            int indexOfOpenParenthesis = titleOfFunction.IndexOf(FunctionArgumentsOpenCharacter);

            if (functionArgumentIndex < 0)
            {
                return;
            }
            if (indexOfOpenParenthesis < 0)
            {
                return;
            }

            // If the requested index is larger than the number of arguments in the prototype, the
            // loop ends with no span and nothing is bolded.
            int numberOfCommas = 0;
            for (int i = indexOfOpenParenthesis + 1; i < titleOfFunction.Length; i++)
            {
                if (numberOfCommas == functionArgumentIndex)
                {
                    startIndex = i;

                    int nextComma = titleOfFunction.IndexOf(FunctionArgumentsSeparator, startIndex);
                    int nextClosedParenthesis = titleOfFunction.IndexOf(FunctionArgumentsCloseCharacter, startIndex);
                    // The end is the nearer delimiter that exists, so the last argument ends at
                    // ')' and earlier ones end at ','.
                    if (nextComma >= 0 && nextClosedParenthesis >= 0)
                    {
                        endIndexExclusive = Math.Min(nextComma, nextClosedParenthesis);
                    }
                    else if (nextComma >= 0)
                    {
                        endIndexExclusive = nextComma;
                    }
                    else
                    {
                        endIndexExclusive = nextClosedParenthesis;
                    }

                    //can happen with wrong/incomplete functions
                    if (endIndexExclusive < 1)
                    {
                        // With neither delimiter found, the end is -1, and resetting the start
                        // cancels the bold region.
                        startIndex = -1;
                    }

                    return;
                }

                if (titleOfFunction[i] == FunctionArgumentsSeparator)
                {
                    numberOfCommas++;
                }
            }
        }

        /// <summary>
        /// Returns which argument of the call the cursor is in, or -1 when the cursor is not past
        /// the '(' directly following the name. Top-level commas between that '(' and the cursor
        /// are counted. Commas inside nested parentheses, signal or placeholder brackets, or string
        /// literals are ignored.
        /// </summary>
        private int CalculateCurrentArgumentIndex(string expression, int cursorPosition, int functionNameEndIndexInclusive)
        {
            // + 2 : 1 for the '(' character and 1 for the character after the cursor (providing argument information when cursor is between '(' and ','
            if (functionNameEndIndexInclusive + 2 > cursorPosition)
            {
                // The cursor must be at least one character past the '('. A cursor on the '('
                // itself gives -1, so the name is bolded instead of an argument.
                return -1;
            }
            // The '(' must follow the name immediately. Otherwise there is no argument list to
            // count.
            if ((functionNameEndIndexInclusive >= expression.Length - 1) || (expression[functionNameEndIndexInclusive + 1] != FunctionArgumentsOpenCharacter))
            {
                return -1;
            }

            int mostLogicalArgumentIndex = 0;
            // escape is non-null while scanning inside a nested region. Its SkipCount is the depth
            // of that region.
            EscapePart escape = null;
            for (int i = functionNameEndIndexInclusive + 2; (i < expression.Length) && (i < cursorPosition); i++)
            {
                char currentCharacter = expression[i];

                // Inside a region, only the region's own close character (which lowers the depth)
                // and open character (which raises it) matter. Everything else, commas included,
                // is skipped.
                if (escape != null)
                {
                    if (currentCharacter == escape.CloseCharacter)
                    {
                        escape.SkipCount -= 1;
                        if (escape.SkipCount == 0)
                        {
                            escape = null;
                        }
                    }
                    else if (currentCharacter == escape.OpenCharacter)
                    {
                        escape.SkipCount += 1;
                    }
                }
                else
                {
                    switch (currentCharacter)
                    {
                        case FunctionArgumentsOpenCharacter:
                            escape = new EscapePart(FunctionArgumentsOpenCharacter, FunctionArgumentsCloseCharacter);
                            break;
                        case SignalOpenCharacter:
                            escape = new EscapePart(SignalOpenCharacter, SignalCloseCharacter);
                            break;
                        case PlaceholderOpenCharacter:
                            escape = new EscapePart(PlaceholderOpenCharacter, PlaceholderCloseCharacter);
                            break;
                        case StringCharacter:
                            // Strings use the one-character EscapePart. Its open character is
                            // '\0', so only the next quote ends the region.
                            escape = new EscapePart(StringCharacter);
                            break;
                        case FunctionArgumentsSeparator:
                            // Each top-level comma moves to the next argument. For example, in
                            // "Pow(Mean(x), 2" the comma at 11 gives 1.
                            mostLogicalArgumentIndex++;
                            break;
                        default:
                            break;
                    }
                }
            }

            return mostLogicalArgumentIndex;
        }

        private void SwallowFunctionOpenCharacter(int millisecondsToSwallow)
        {
            // Opens the window in which a typed '(' right after insertion is swallowed. The
            // KeyPress handler drops it only while the cursor sits between "(" and ")".
            swallowTimer.Start();
            swallowTimer.Interval = millisecondsToSwallow;
            swallowFunctionOpenCharacter = true;
        }

        private void SwallowFunctionOpenAndCloseCharacter(int millisecondsToSwallow)
        {
            // Zero-argument functions also swallow ')', since the inserted "()" is already
            // complete.
            SwallowFunctionOpenCharacter(millisecondsToSwallow);
            swallowFunctionCloseCharacter = true;
        }

        private void SwallowOperatorFunctionSpaceCharacter(int millisecondsToSwallow)
        {
            // After an operator is inserted with its trailing space, a space typed at once is
            // swallowed.
            swallowTimer.Start();
            swallowTimer.Interval = millisecondsToSwallow;
            swallowOperatorFunctionSpaceCharacter = true;
        }

        private void SwallowFunctionCharacters_tick(object sender, EventArgs args)
        {
            // The timer is one-shot. When it fires, every swallow window ends together.
            swallowTimer.Stop();
            swallowFunctionOpenCharacter = false;
            swallowFunctionCloseCharacter = false;
            swallowOperatorFunctionSpaceCharacter = false;
        }

        private string GetCurrentExpression(GridExpressionEdit editor)
        {
            // EditValue may be a plain string or an ExpressionInfo. A null value means there is no
            // expression, and callers then hide popups.
            object editValue = editor.EditValue;
            if (editValue == null)
                return null;

            return GetCurrentExpression(editValue);
        }

        private string GetCurrentExpression(object editValue)
        {
            // Any type other than string or ExpressionInfo gives null.
            if (editValue is string)
                return editValue as string;
            if (editValue is ExpressionInfo)
                return (editValue as ExpressionInfo).Expression;

            return null;
        }

        private void InsertStringToCurrentExpression(GridExpressionEdit editor, int position, string s)
        {
            // A string value is replaced by a new string. An ExpressionInfo is changed in place,
            // so EditValue keeps the same object. Other types are left unchanged.
            object editValue = editor.EditValue;
            if (editValue is string)
            {
                editor.EditValue = (editValue as string).Insert(position, s);
            }
            else if (editValue is ExpressionInfo)
            {
                ExpressionInfo expressionInfo = editor.EditValue as ExpressionInfo;
                expressionInfo.Expression = expressionInfo.Expression.Insert(position, s);
            }
        }

        private void RepositoryItemExpressionEdit_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            // Clicking any editor button cancels intellisense and closes the popup.
            ResetIntellisenseFields();
            HidePopup();
        }

        private void RepositoryItemExpressionEdit_CloseUp(object sender, CloseUpEventArgs e)
        {
            // After the list closes, its hint goes away and the prototype tooltip for the cursor's
            // position is shown.
            HidePopupTooltipHint();
            ShowTypeSupportTooltipHint();
        }

        private void popupListBox_MouseWheel(object sender, MouseEventArgs e)
        {
            // e.Delta is 120 per wheel notch on Windows, multiplied by the system's lines per
            // notch. For example, one notch up with 3 lines gives 3, moving the selection up 3
            // items. Integer division turns partial deltas into 0.
            int wheelScrollAmount = e.Delta / 120 * SystemInformation.MouseWheelScrollLines;

            int newSelectedIndex = popupListBox.SelectedIndex - wheelScrollAmount;

            if (e.Delta > 0)
            {
                // Clamped to the first item when scrolling up, and to the last item when scrolling
                // down.
                popupListBox.SelectedIndex = Math.Max(0, newSelectedIndex);
            }
            else if (e.Delta < 0)
            {
                popupListBox.SelectedIndex = Math.Min(GetNumberOfItemsInPopupListBox() - 1, newSelectedIndex);
            }
        }

        private bool HasValidIntellisenseFields()
        {
            // All four pieces of context must be set before anything is loaded or inserted.
            // selectionStartWhenCallingIntellisense is set only by a synchronous generation.
            return (CurrentIntellisenseType != IntellisenseType.None && textForIntellisenseSelectionStart >= 0 && selectionStartWhenCallingIntellisense >= 0 && textForIntellisense != null);
        }

        private static void ResetIntellisenseFields(out int textForIntellisenseSelectionStart, out string textForIntellisense, out IntellisenseType intellisenseType)
        {
            textForIntellisenseSelectionStart = -1;
            // The text is reset to an empty string, not null, so a reset context still has
            // non-null text but fails the type and start checks.
            textForIntellisense = "";
            intellisenseType = IntellisenseType.None;
        }

        public void ResetIntellisenseFields()
        {
            // Clears the shared context. selectionStartWhenCallingIntellisense keeps its last
            // value.
            ResetIntellisenseFields(out textForIntellisenseSelectionStart, out textForIntellisense, out this.CurrentIntellisenseType); 
        }

        private void SetPopupListBoxBottomIndex(int index)
        {
            ICollection visibleItems = ((BaseListBoxViewInfo)popupListBox.GetViewInfo()).VisibleItems;
            // Sets the top row so that index becomes the bottom visible row, clamped to the list.
            // For example, with 8 visible rows and index 20, the top row is 13.
            popupListBox.TopIndex = Math.Max(0, Math.Min(GetNumberOfItemsInPopupListBox() - 1, index - visibleItems.Count + 1));
        }

        private int GetBottomIndex()
        {
            ICollection visibleItems = ((BaseListBoxViewInfo)popupListBox.GetViewInfo()).VisibleItems;
            // Last visible row. The scroll timer compares it with its previous value.
            return popupListBox.TopIndex + visibleItems.Count - 1;
        }

        private int GetListBoxPageUpDownDelta()
        {
            ICollection visibleItems = ((BaseListBoxViewInfo)popupListBox.GetViewInfo()).VisibleItems;
            // A page step of one less than the visible row count keeps one row in view from the
            // previous page.
            return visibleItems.Count - 1;
        }

        private Point GetCurrentScreenEditorLocation()
        {
            if (this.currentEditor == null)
            {
                return Point.Empty;
            }
            // The value is only compared with an earlier result of this same method, so it serves
            // as a movement check for the type-support tooltip.
            return this.CurrentEditor.PointToScreen(this.CurrentEditor.Location);
        }

        internal static string GetPlaceholderName(object placeholder)
        {
            // These helpers return an empty string for items of other types, so the comparers and
            // drawing code can pass any list item.
            PlaceholderDefinition placeholderDefinition = placeholder as PlaceholderDefinition;
            if (placeholderDefinition == null)
            {
                return string.Empty;
            }
            return placeholderDefinition.PlaceholderString;
        }

        internal static string GetPlaceholderComment(object placeholder)
        {
            PlaceholderDefinition placeholderDefinition = placeholder as PlaceholderDefinition;
            if (placeholderDefinition == null)
            {
                return string.Empty;
            }
            return placeholderDefinition.Comment;
        }

        internal static string GetFunctionName(object functionInfo)
        {
            PluginFunctionInfo pfi = functionInfo as PluginFunctionInfo;
            return pfi?.Name ?? string.Empty;
        }

        private bool FunctionHasAlwaysZeroArguments(object functionInfo)
        {
            PluginFunctionInfo pfi = functionInfo as PluginFunctionInfo;
            // Only functions whose maximum argument count is 0. ConfirmSelectedPopupValue then
            // leaves the cursor after "()" and swallows both parentheses.
            return pfi != null && pfi.MaxArguments == 0;
        }

        private bool FunctionIsOperator(object functionInfo)
        {
            FunctionInfo funcInfoOrig = functionInfo as FunctionInfo;
            // An item counts as an operator only when it is a FunctionInfo contained in
            // FunctionTable.Operators.
            return funcInfoOrig != null && FunctionTable.Operators.Contains(funcInfoOrig);
        }

       private bool CharacterIsOperatorSymbol(char c)
       {
            // A character is an operator symbol when some operator name contains it and it is not
            // a letter. Letters in operator names therefore still count as name characters.
            return FunctionTable.Operators.Any(x => x.Name.Contains(c) && !Char.IsLetter(c));
       }

        private void popupListBox_Click(object sender, EventArgs e)
        {
            // Clicking an item inserts it just as Enter does.
            ConfirmSelectedPopupValue(true);
        }

        private string ConfirmSelectedPopupValue(bool changeEditValue, string additionalStringToUse = "")
        {
            int newSelectionStart;
            // Same as the full overload, without the new cursor position.
            return ConfirmSelectedPopupValue(changeEditValue, out newSelectionStart, additionalStringToUse);
        }

        /// <summary>
        /// Inserts the selected item for the current type into the expression and hides the popup.
        /// The typed prefix and the pick are recorded in the static recent-selection buffers, and
        /// the right closing text is appended: "]" for signals and sections, "}" for placeholders,
        /// a quote for strings, "()" or a space for functions. The result is the new expression, or
        /// an empty string when nothing was inserted, which the Space handler uses to decide
        /// whether it handled the key.
        /// </summary>
        private string ConfirmSelectedPopupValue(bool changeEditValue, out int newSelectionStart, string additionalStringToUse = "")
        {
            string newEditorValue = string.Empty;
            newSelectionStart = CurrentEditor.SelectionStart;
            if (CurrentEditor == null)
                return newEditorValue;

            // Length of the typed prefix. It is checked for being non-negative before each
            // Substring below.
            int lengthForInsertion = CurrentEditor.SelectionStart - textForIntellisenseSelectionStart;
            if (CurrentIntellisenseType == IntellisenseType.SignalNames || CurrentIntellisenseType == IntellisenseType.SignalIds)
            {
                ISignal currentSelectedSignal = popupListBox.SelectedItem as ISignal;

                if (currentSelectedSignal != null)
                {
                    if (lengthForInsertion >= 0)
                    {
                        this.AddToLastSelectedSignals(GetCurrentExpression(CurrentEditor).Substring(textForIntellisenseSelectionStart, lengthForInsertion), currentSelectedSignal);
                    }

                    string valueToUse = GetStringToUse(currentSelectedSignal, false);
                    // The closing character is followed by additionalStringToUse, which is " "
                    // when Space confirmed a non-function item.
                    newEditorValue = UseValueInExpression(valueToUse, changeEditValue, true, GetOpenOrCloseCharacter(CurrentIntellisenseType, false) + additionalStringToUse, false, out newSelectionStart, 0, 0);
                }
            }
            else if (CurrentIntellisenseType == IntellisenseType.Functions)
            {
                PluginFunctionInfo currentSelectedFunctionInfo = this.GetSelectedFunctionInfo();
                bool allowEmptyArguments = false;
                bool operatorFunction = false;
                if (currentSelectedFunctionInfo != null)
                {
                    operatorFunction = FunctionIsOperator(currentSelectedFunctionInfo);
                    if (lengthForInsertion >= 0)
                    {
                        this.AddToLastSelectedFunctions(GetCurrentExpression(CurrentEditor).Substring(textForIntellisenseSelectionStart, lengthForInsertion), currentSelectedFunctionInfo);
                    }

                    // Operators are followed by a space. Other functions get "()", so the cursor
                    // can then be placed inside the parentheses.
                    string charsAfterFunctionNameBeforeUse = operatorFunction ? " " : FunctionArgumentsOpenCharacter.ToString() + FunctionArgumentsCloseCharacter.ToString();

                    string possibleStringToUse = GetStringToUse(currentSelectedFunctionInfo, false);

                    string currentExpression = GetCurrentExpression(CurrentEditor);
                    bool addOpenCharacterAtCurrentPosition = true;
                    // Looks past spaces after the cursor. If the next other character is '(', no
                    // "()" is added and the existing parenthesis is used.
                    int lengthForRemovalInCaseOfInlineOpenParenthesis = CurrentEditor.SelectionStart;
                    //if an open parenthesis symbol occurs, do not add the open parenthesis and place cursor behind the function
                    while (lengthForRemovalInCaseOfInlineOpenParenthesis < currentExpression.Length && currentExpression[lengthForRemovalInCaseOfInlineOpenParenthesis] == ' ')
                    {
                        lengthForRemovalInCaseOfInlineOpenParenthesis++;
                    }
                    if (lengthForRemovalInCaseOfInlineOpenParenthesis < currentExpression.Length && currentExpression[lengthForRemovalInCaseOfInlineOpenParenthesis] == FunctionArgumentsOpenCharacter)
                    {
                        addOpenCharacterAtCurrentPosition = false;
                    }
                    // When reusing an existing '(', the offset moves the cursor past it. For
                    // example, "Sq(x)" with the cursor at 2 and "Sqrt" chosen gives an offset of 2
                    // and "Sqrt(x)", with the cursor at 0 + 4 + 2 = 6 and then 5 after the back
                    // offset below, just after '('.
                    int lengthForRemoval = addOpenCharacterAtCurrentPosition ? 0 : lengthForRemovalInCaseOfInlineOpenParenthesis - CurrentEditor.SelectionStart + 2;

                    allowEmptyArguments = (operatorFunction) || FunctionHasAlwaysZeroArguments(currentSelectedFunctionInfo);
                    // The last argument moves the cursor back one character for functions that
                    // take arguments. For example, "1+Sq" with the prefix at 2 gives "1+Sqrt()"
                    // with the cursor at 8 − 1 = 7, between the parentheses.
                    newEditorValue = UseValueInExpression(possibleStringToUse, changeEditValue, addOpenCharacterAtCurrentPosition, charsAfterFunctionNameBeforeUse, operatorFunction, out newSelectionStart, lengthForRemoval, allowEmptyArguments ? 0 : 1);
                }

                // The swallow window matches what was just inserted: '(' after a function with
                // arguments, '(' and ')' after a zero-argument function, and a space after an
                // operator.
                if (!operatorFunction)
                {
                    if (allowEmptyArguments)
                    {
                        //if the arguments number is always 0 (or 1 for operators), close the intellisense function period immediately to just toggle between the function and evaluate it
                        SwallowFunctionOpenAndCloseCharacter(swallowTime);
                    }
                    else
                    {
                        SwallowFunctionOpenCharacter(swallowTime);
                    }
                }
                else
                {
                    SwallowOperatorFunctionSpaceCharacter(swallowTime);
                }
            }
            else if (this.CurrentIntellisenseType == IntellisenseType.Placeholders)
            {
                PlaceholderDefinition currentSelectedPlaceholderDefinition = popupListBox.SelectedItem as PlaceholderDefinition;

                if (currentSelectedPlaceholderDefinition != null)
                {
                    if (lengthForInsertion >= 0)
                    {
                        this.AddToLastSelectedPlaceholders(GetCurrentExpression(CurrentEditor).Substring(textForIntellisenseSelectionStart, lengthForInsertion), currentSelectedPlaceholderDefinition);
                    }

                    string valueToUse = GetStringToUse(currentSelectedPlaceholderDefinition, false);
                    newEditorValue = UseValueInExpression(valueToUse, changeEditValue, true, GetOpenOrCloseCharacter(CurrentIntellisenseType, false) + additionalStringToUse, false, out newSelectionStart, 0, 0);
                }
            }
            else if (this.CurrentIntellisenseType == IntellisenseType.Strings)
            {
                GenericListItem generaLictItemConfig = popupListBox.SelectedItem as GenericListItem;

                if (generaLictItemConfig != null)
                {
                    string searchFilter = "";
                    if (lengthForInsertion >= 0)
                    {
                        searchFilter = GetCurrentExpression(CurrentEditor).Substring(textForIntellisenseSelectionStart, lengthForInsertion);
                        this.AddToLastSelectedStrings(searchFilter, generaLictItemConfig);
                    }

                    // The encrypted-string entry opens a dialog pre-filled with the typed text.
                    // The result is inserted only when the dialog returns OK, so cancelling
                    // inserts nothing.
                    if (generaLictItemConfig is CreateEncryptedStringItem)
                    {
                        using (CreateEncryptedStringForm form = new CreateEncryptedStringForm())
                        {
                            form.SetText(searchFilter);
                            if (form.ShowDialog(this.CurrentEditor) == DialogResult.OK)
                            {
                                string text = form.EncryptedText;
                                newEditorValue = UseValueInExpression(text, changeEditValue, true, GetOpenOrCloseCharacter(CurrentIntellisenseType, false) + additionalStringToUse, false, out newSelectionStart, 0, 0);
                            }
                        }
                    }
                    else
                    {
                        string valueToUse = GetStringToUse(generaLictItemConfig, false);
                        newEditorValue = UseValueInExpression(valueToUse, changeEditValue, true, GetOpenOrCloseCharacter(CurrentIntellisenseType, false) + additionalStringToUse, false, out newSelectionStart, 0, 0);
                    }
                }
            }
            else if (this.CurrentIntellisenseType == IntellisenseType.TechnoSections)
            {
                TechnostringSectionItem genericListItemTechnoSection = popupListBox.SelectedItem as TechnostringSectionItem;

                if (genericListItemTechnoSection != null)
                {
                    if (lengthForInsertion >= 0)
                    {
                        this.AddToLastSelectedTechnoSections(GetCurrentExpression(CurrentEditor).Substring(textForIntellisenseSelectionStart, lengthForInsertion), genericListItemTechnoSection);
                        // A section pick is recorded twice: in the section buffer, and as the
                        // matching entry of Strings in the string buffer.
                        this.AddToLastSelectedStrings(GetCurrentExpression(CurrentEditor).Substring(textForIntellisenseSelectionStart, lengthForInsertion), genericListItemTechnoSection, true);
                    }

                    string valueToUse = GetStringToUse(genericListItemTechnoSection, false);
                    newEditorValue = UseValueInExpression(valueToUse, changeEditValue, true, GetOpenOrCloseCharacter(CurrentIntellisenseType, false) + additionalStringToUse, false, out newSelectionStart, 0, 0);
                }
            }

            // The popup closes after every confirmation, even when no item was selected.
            HidePopup();
            return newEditorValue;
        }

        private string UseValueInExpression(string value, bool changeEditValue, bool addCloseString, string closeString, bool bSpaceInFront,  int selectionStartOffset, int moveCursorBackOffset = 0)
        {
            int newEditSelectionStart; //will be unused
            // Overload that discards the new cursor position.
            return UseValueInExpression(value, changeEditValue, addCloseString, closeString, bSpaceInFront, out newEditSelectionStart, selectionStartOffset, moveCursorBackOffset);
        }

        /// <summary>
        /// Replaces the typed prefix with value, plus closeString when addCloseString is set, and
        /// optionally a leading space. It computes the new cursor position and, when
        /// changeEditValue is set, writes both to the editor. An invalid context or a cursor before
        /// the prefix returns value unchanged and edits nothing.
        /// </summary>
        private string UseValueInExpression(string value, bool changeEditValue, bool addCloseString, string closeString, bool bSpaceInFront, out int newSelectionStart, int selectionStartOffset, int moveCursorBackOffset = 0)
        {
            string actualEditorValue = value;
            newSelectionStart = CurrentEditor.SelectionStart;

            //do not insert twice
            if (!HasValidIntellisenseFields())
                return actualEditorValue;

            //accessing a non existing array is not possible (already verified in ConfirmSelectedPopupValue)
            if (CurrentEditor == null)
                return actualEditorValue;

            string currentExpressionValue = GetCurrentExpression(CurrentEditor);
            // Count of characters to remove, starting at the prefix start: the typed prefix
            // itself.
            int nbCharactersAfterCursorToRemove = CurrentEditor.SelectionStart - textForIntellisenseSelectionStart;
            if (addCloseString)
            {
                // If the closing character already follows the cursor, it is removed as well. For
                // example, "[Mot]" with the cursor at 4 and "Motor" chosen gives "[Motor]", not
                // "[Motor]]".
                if (CurrentEditor.SelectionStart < currentExpressionValue.Length &&
                    currentExpressionValue[CurrentEditor.SelectionStart].ToString() == GetOpenOrCloseCharacter(CurrentIntellisenseType, false))
                {
                    nbCharactersAfterCursorToRemove += 1;
                }
            }

            //nothing to do if the cursor is before the beginning or string
            if (nbCharactersAfterCursorToRemove < 0)
                return actualEditorValue;

            //if the item to be inserted should have a trailing space (e.g. rtrim( |), insert a space if previous char is not a space
            if (bSpaceInFront)
            {
                // No leading space is added at the start of the expression or when a space already
                // precedes the prefix.
                if (textForIntellisenseSelectionStart - 1 < 0 || currentExpressionValue[textForIntellisenseSelectionStart - 1] == ' ')
                {
                    bSpaceInFront = false;
                }
            }

            string valueToUse = value;
            if (bSpaceInFront)
            {
                valueToUse = " " + valueToUse;
            }
            if (addCloseString)
            {
                valueToUse += closeString;
            }
            // SmartlyInsert may remove more characters than counted, when the text after the
            // cursor already matches the rest of valueToUse.
            actualEditorValue = this.SmartlyInsert(currentExpressionValue, this.textForIntellisenseSelectionStart, nbCharactersAfterCursorToRemove, valueToUse);
            // The cursor goes after the inserted text, plus the offset used when an existing '('
            // was reused.
            newSelectionStart = textForIntellisenseSelectionStart + valueToUse.Length + selectionStartOffset;
            //to facilitate writing technostrings, jump over the closed double quote. Allows us to not worry about escape languages like shift+delete + shift
            if (this.CurrentIntellisenseType == IntellisenseType.TechnoSections)
            {
                // For sections, the cursor steps over a quote that directly follows the inserted
                // text, so typing continues after the technostring.
                if (newSelectionStart < actualEditorValue.Length)
                {
                    if (actualEditorValue[newSelectionStart] == StringCharacter)
                    {
                        newSelectionStart += 1;
                    }
                }
            }

            if (changeEditValue)
            {
                // The flag keeps the EditValueChanging handler from treating this programmatic
                // edit as user typing.
                SuppressValueChanging = true;
                CurrentEditor.EditValue = actualEditorValue;
                CurrentEditor.SelectionStart = newSelectionStart;
                // A back offset of 0 leaves the cursor where it is, and 1 puts it inside "()".
                if (moveCursorBackOffset >= 0)
                {
                    CurrentEditor.SelectionStart -= moveCursorBackOffset;
                }
                SuppressValueChanging = false;
            }

            return actualEditorValue;
        }

        /// <summary>
        /// Removes nbToRemove characters at the prefix start and inserts valueToInsert there.
        /// First, the removal is extended over following characters that match valueToInsert
        /// case-insensitively, so existing text is overwritten instead of doubled. For example,
        /// "[Mo|tor]" with the prefix start 1, 2 to remove and the value "Motor]" matches "tor]" as
        /// well, removes 6 and gives "[Motor]". Out-of-range input returns an empty string.
        /// posToInsert is expected to equal textForIntellisenseSelectionStart.
        /// </summary>
        private string SmartlyInsert(string str, int posToInsert, int nbToRemove, string valueToInsert)
        {
            //!!BE CAREFUL: this method needs to be robust, because it can be active when editing in another editor, or is fully confirmed
            if (posToInsert > str.Length || str.Length < textForIntellisenseSelectionStart + nbToRemove)
                return string.Empty;

            // Verify if we should remove more than initially calculated
            int startUsedOfValueToInsert = nbToRemove;
            // Each step compares the next existing character with the character of valueToInsert
            // at the same offset, and stops at the first difference or at the end of either
            // string.
            while
                ((posToInsert + startUsedOfValueToInsert) < str.Length &&
                 startUsedOfValueToInsert < valueToInsert.Length &&
                 (string.Compare(str[posToInsert + startUsedOfValueToInsert].ToString(), valueToInsert[startUsedOfValueToInsert].ToString(), true) == 0 &&
                  str.Length > this.textForIntellisenseSelectionStart + nbToRemove)
                )
            {
                // if the overwritten character is the same as the one that is overwriting (ignoring casing), extend remove size
                nbToRemove++;
                startUsedOfValueToInsert++;
            }
            // Removal and insertion use the field textForIntellisenseSelectionStart, which callers
            // also pass as posToInsert.
            string newString = str.Remove(this.textForIntellisenseSelectionStart, nbToRemove).Insert(this.textForIntellisenseSelectionStart, valueToInsert);
            return newString;
        }

        /// <summary>
        /// Two jobs. First, inside a swallow window, a typed '(' , ')' or space that duplicates the
        /// text just inserted is discarded. Second, while the popup is open, typing the current
        /// type's closing character or '(' confirms the selected item. With no selection, the popup
        /// closes and the cursor steps over a closing character already present.
        /// </summary>
        private void RepositoryItemExpressionEdit_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Swallow closing function characters and function brackets already available in intellisense
            if (this.swallowFunctionOpenCharacter || this.swallowFunctionCloseCharacter || this.swallowOperatorFunctionSpaceCharacter)
            {
                if (CurrentEditor != null)
                {
                    string currentExpression = this.GetCurrentExpression(CurrentEditor);

                    // '(' is swallowed only with the cursor between "(" and ")". ')' and the space
                    // are swallowed only when the character before the cursor is that same
                    // character, which is the case right after insertion.
                    if ((e.KeyChar == FunctionArgumentsOpenCharacter && this.swallowFunctionOpenCharacter && CurrentEditor.SelectionStart < currentExpression.Length &&
                         CurrentEditor.SelectionStart >= 0 &&
                         currentExpression[CurrentEditor.SelectionStart] == FunctionArgumentsCloseCharacter &&
                         currentExpression[CurrentEditor.SelectionStart - 1] == FunctionArgumentsOpenCharacter)
                        ||
                        (e.KeyChar == FunctionArgumentsCloseCharacter && this.swallowFunctionCloseCharacter &&
                         CurrentEditor.SelectionStart - 1 >= 0 &&
                         CurrentEditor.SelectionStart - 1 < currentExpression.Length && //nothing happens with '>=', but seems to crash when user persists in pressing ')')
                         currentExpression[CurrentEditor.SelectionStart - 1] == FunctionArgumentsCloseCharacter)
                        ||
                        (e.KeyChar == ' ' && this.swallowOperatorFunctionSpaceCharacter &&
                         CurrentEditor.SelectionStart - 1 >= 0 &&
                         CurrentEditor.SelectionStart - 1 < currentExpression.Length && //to be extra safe for slow computers when user is spamming some characters
                         currentExpression[CurrentEditor.SelectionStart - 1] == ' ')
                    )
                    {
                        // Marking the key handled keeps the character out of the text box.
                        e.Handled = true;
                        return;
                    }
                }
            }

            // Empty for Functions, so in that mode only '(' confirms an item.
            string openOrCloseCharacterForEditorIntellisenseType = GetOpenOrCloseCharacter(CurrentIntellisenseType, false);
            if (CurrentEditor != null && CurrentEditor.IsPopupOpen)
            {
                if ((e.KeyChar.ToString() == openOrCloseCharacterForEditorIntellisenseType || e.KeyChar == FunctionArgumentsOpenCharacter))
                {
                    if (popupListBox.SelectedItem != null)
                    {
                        // The typed character is not inserted, since confirmation already adds the
                        // closing text.
                        ConfirmSelectedPopupValue(true);
                        e.Handled = true;
                        return;
                    }
                    else
                    {
                        //the string typed result in an unexisting node, close the popup
                        ResetIntellisenseFields();
                        // Nothing matched the typed text, so the context is dropped and the popup
                        // closed.
                        this.HidePopup();

                        //jump 1 extra character when close character in front
                        int selectionStart = CurrentEditor.SelectionStart;
                        string expression = GetCurrentExpression(CurrentEditor);
                        if (expression != null && selectionStart >= 0 && selectionStart < expression.Length)
                        {
                            // If the closing character is already there, the cursor moves past it
                            // instead of a second one being typed.
                            if (expression[selectionStart].ToString() == openOrCloseCharacterForEditorIntellisenseType)
                            {
                                e.Handled = true;
                                CurrentEditor.SelectionStart += 1;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// e.g.: IntellisenseType.SignalName => '['
        /// </summary>
        /// <param name="intellisenseType"></param>
        /// <param name="openTrueCloseFalse"></param>
        /// <returns></returns>
        private static string GetOpenOrCloseCharacter(IntellisenseType intellisenseType, bool openTrueCloseFalse)
        {
            // Signals and technostring sections use square brackets, placeholders use braces,
            // strings use the quote for both ends. Functions and None give an empty string, which
            // never equals a typed character.
            if (intellisenseType == IntellisenseType.SignalNames || intellisenseType == IntellisenseType.SignalIds || intellisenseType == IntellisenseType.TechnoSections)
            {
               if (openTrueCloseFalse)
                   return SignalOpenCharacter.ToString();
               else
                   return SignalCloseCharacter.ToString();
            }
            if (intellisenseType == IntellisenseType.Placeholders)
            {
                if (openTrueCloseFalse)
                    return PlaceholderOpenCharacter.ToString();
                else
                    return PlaceholderCloseCharacter.ToString();
            }
            if (intellisenseType == IntellisenseType.Strings)
            {
                return StringCharacter.ToString();
            }

            //default
            return string.Empty;
        }

        /// <summary>
        /// Text shown for and inserted from a list item. Signals give their Name in SignalNames
        /// mode and their ID string otherwise. Unknown item types give an empty string. Delimiters
        /// are added only on request.
        /// </summary>
        private string GetStringToUse(object item, bool includeCloseAndOpenCharacters)
        {
            if (item == null)
                return string.Empty;

            string open = includeCloseAndOpenCharacters ? GetOpenOrCloseCharacter(CurrentIntellisenseType, true) : string.Empty;
            string close = includeCloseAndOpenCharacters ? GetOpenOrCloseCharacter(CurrentIntellisenseType, false) : string.Empty;
            string theString = string.Empty;

            ISignal someSignal = item as ISignal;
            if (someSignal != null)
            {
                theString = (CurrentIntellisenseType == IntellisenseType.SignalNames ? someSignal.Name : someSignal.Id.IdString);
            }
            else if (item is PluginFunctionInfo)
            {
                theString = (item as PluginFunctionInfo).Name;
            }
            else if (item is PlaceholderDefinition)
            {
                theString = (item as PlaceholderDefinition).PlaceholderString;
            }
            else if (item is GenericListItem)
            {
                theString = (item as GenericListItem).Name;
            }
               
            return open + theString + close;
        }

        private static bool IsOpenOrCloseCharacter(char ch)
        {
            string s = ch.ToString();
            // True for any character that opens or closes some intellisense type, which means [ ]
            // { } and the quote, but not parentheses.
            foreach (IntellisenseType intellisenseType in typeof(IntellisenseType).GetEnumValues())
            {
                if (GetOpenOrCloseCharacter(intellisenseType, true) == s || GetOpenOrCloseCharacter(intellisenseType, false) == s)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Switches the signal intellisense type, based on the CurrentIntellIsenseType and refreshes results.
        /// Makes sure no data is lost by doing this, and signals are kept even if looking for same signal in different representations.
        /// </summary>
        /// <param name="editor"></param>
        private void SwitchSignalIntellisenseType(GridExpressionEdit editor)
        {
            // Tab handler for signal popups: switches between the name and ID lists, keeping the
            // same signal selected. The typed text is replaced by that signal's other
            // representation. Other popup types are left alone.
            if (CurrentIntellisenseType != IntellisenseType.SignalIds && CurrentIntellisenseType != IntellisenseType.SignalNames)
                return;

            List<ISignal> newDataSource = null;
            // The type is flipped first, so the lookups and GetStringToUse below already use the
            // new representation.
            if (CurrentIntellisenseType == IntellisenseType.SignalIds)
            {
                CurrentIntellisenseType = IntellisenseType.SignalNames;
                newDataSource = SignalsByName;
            }
            else
            {
                CurrentIntellisenseType = IntellisenseType.SignalIds;
                newDataSource = SignalsById;
            }

            //In case other intellisense type have no matching pair, store signal found in expression so now new data source/signal representation can be shown on selectedItem
            ISignal selectedSignal = popupListBox.SelectedItem as ISignal;
            // Length of the typed prefix, used both to re-look-up the signal and to cut the prefix
            // out of the expression.
            string editorExpression = this.GetCurrentExpression(editor);
            int lengthForIntellisense = editor.SelectionStart - textForIntellisenseSelectionStart;
            // If the selected signal is missing from the other list, the typed prefix is searched
            // in the new representation instead.
            if (!newDataSource.Contains(selectedSignal) && lengthForIntellisense >= 0 && (textForIntellisenseSelectionStart + lengthForIntellisense) <= editorExpression.Length)
            {
                int foundIndex;
                if (CurrentIntellisenseType == IntellisenseType.SignalIds)
                {
                    selectedSignal = FindSignalById(editorExpression.Substring(textForIntellisenseSelectionStart, lengthForIntellisense), out foundIndex);
                }
                else
                {
                    selectedSignal = FindSignalByName(editorExpression.Substring(textForIntellisenseSelectionStart, lengthForIntellisense), out foundIndex);
                }
            }

            if (selectedSignal != null)
            {
                // The typed prefix is replaced by the selected signal's name or ID string. For
                // example, typing "[Mot" and pressing Tab with a signal selected puts that
                // signal's ID string after the '['.
                string newEditorValue = editorExpression.Remove(this.textForIntellisenseSelectionStart, lengthForIntellisense);
                string textToInsert = CurrentIntellisenseType == IntellisenseType.SignalIds ? selectedSignal.Id.IdString : selectedSignal.Name;
                newEditorValue = newEditorValue.Insert(this.textForIntellisenseSelectionStart, textToInsert);

                // A programmatic edit, so the change handler does not start intellisense on it.
                // The cursor goes to the end of the inserted text.
                SuppressValueChanging = true;
                editor.EditValue = newEditorValue;
                editor.SelectionStart = textForIntellisenseSelectionStart + textToInsert.Length;
                editor.SelectionLength = 0;
                SuppressValueChanging = false;
            }

            // Rebinding shows the other list. The same signal object is selected in it, or the
            // selection is cleared when none was found.
            popupListBox.DataSource = newDataSource;
            if (selectedSignal == null)
            {
                popupListBox.SelectedIndex = -1;
            }
            else
            {
                popupListBox.SelectedItem = selectedSignal;
            }

            popupListBox.Invalidate();
        }

        public ISignal FindSignalById(string text, out int foundIndex)
        {
            bool irrelevant = false;
            // Public lookup that does not report whether the match is unique.
            return FindSignalById(text, out foundIndex, ref irrelevant);
        }

        /// <summary>
        /// Resolves typed ID text to a signal and its index in SignalsById. Empty text gives the
        /// recent or first signal. Complete module-and-signal text is binary-searched. Otherwise,
        /// with a module number, a recent pick with the same ID prefix is preferred, and then
        /// either a linear scan by module prefix (module only) or the insertion point and its
        /// predecessor (module and signal). onlyOneSignalPossible is set when the next entry does
        /// not share the prefix.
        /// </summary>
        private ISignal FindSignalById(string text, out int foundIndex, ref bool onlyOneSignalPossible)
        {
            foundIndex = -1;
            if (SignalsById == null)
                return null;

            bool moduleNumberOk;
            bool signalNumberOk;
            uint moduleNumber;
            uint signalNumber;
            bool digital;
            // Parses the leading number, an optional separator and a second number from the text.
            // A '.' separator marks the ID as digital.
            this.GetModuleNumberAndSignalNumber(text, out moduleNumberOk, out moduleNumber, out signalNumberOk, out signalNumber, out digital);

            // With nothing typed, the most recent valid pick or the first ID is selected.
            if (string.IsNullOrEmpty(text))
            {
                ISignal bestSignal = GetLastSelectedOrFirstSignal(text, true, out foundIndex);
                if (bestSignal != null && foundIndex >= 0)
                {
                    return bestSignal;
                }
            }

            //no signalId found, no intellisense can be given
            if (!moduleNumberOk && !signalNumberOk)
            {
                // Text with no parsable module number gives no match.
                return null;
            }

            // The digital flag matters, because the comparer sorts analog IDs before digital IDs
            // within one module.
            SignalId id = new SignalId();
            id.Digital = digital;

            //else: find signal
            if (moduleNumberOk)
            {
                id.ModuleNr = moduleNumber;
            }
            if (signalNumberOk)
            {
                id.SignalNr = signalNumber;
            }

            //full correct SignalId? Can be found with a binarysearch
            if (moduleNumberOk && signalNumberOk)
            {
                // An exact search is possible only when both numbers were parsed. Otherwise
                // foundIndex stays -1.
                foundIndex = Array.BinarySearch(SignalsById.ToArray(), id, new GenericSignalByIdComparer());
            }

            //when not cached/direct find, try a manual check on created id string
            if (foundIndex < 0)
            {
                // Before any list position is used, the newest recent pick whose ID string starts
                // with the text and still exists in Config is returned.
                if (moduleNumberOk)
                {
                    ISignal lastSelected = GetLastSelectedSignal(text, true);
                    if (lastSelected != null)
                    {
                        int lastSelectedIdForCurrentTyping = SignalsById.IndexOf(lastSelected);
                        if (lastSelectedIdForCurrentTyping >= 0)
                        {
                            foundIndex = lastSelectedIdForCurrentTyping;
                            return lastSelected;
                        }
                    }
                }

                //otherwise, only check to module number string (130 matches both 130: and 13:, but 130: only matches that and no 13: etc)
                if (moduleNumberOk && !signalNumberOk)
                {
                    // Module-only text, such as "13": the first entry in ID order whose module
                    // number plus ":" (analog) or "." (digital) starts with the text.
                    for (int i = 0; i < SignalsById.Count; i++)
                    {
                        var partialSignalId = SignalsById[i].Id;
                        // For example, "13" matches both "13:" and "130:", and the first such
                        // entry in sort order is taken.
                        if ((partialSignalId.ModuleNr + (partialSignalId.Digital ? "." : ":")).StartsWith(text))
                        {
                            foundIndex = i;
                            //is the next signal (with same bc or analog/digital in last three letters
                            if (foundIndex != SignalsById.Count - 1 && SignalsById[foundIndex + 1].Id.IdString.StartsWith(text, StringComparison.InvariantCultureIgnoreCase))
                            {
                                return SignalsById[i];
                            }

                            // The next entry does not share the prefix, so this signal is the only
                            // candidate.
                            onlyOneSignalPossible = true;
                            return SignalsById[i];
                        }
                    }
                }
                //no digital/analog? compare both casings
                else if (moduleNumberOk && signalNumberOk)
                {
                    if (foundIndex < 0)
                    {
                        // BinarySearch returns the bitwise complement of the insertion point on a
                        // miss. Inverting it gives the first entry after the searched ID.
                        foundIndex = ~foundIndex; //take next largest number
                    }

                    if (foundIndex < 0 || foundIndex >= SignalsById.Count)
                    {
                        foundIndex = -1;
                        return null;
                    }

                    //when an element starts with text, return that element
                    if (SignalsById[foundIndex].Id.IdString.StartsWith(text))
                    {
                        //is the next signal (with same bc or analog/digital in last three letters
                        if (foundIndex != SignalsById.Count - 1 && SignalsById[foundIndex + 1].Id.IdString.StartsWith(text, StringComparison.InvariantCultureIgnoreCase))
                        {
                            // The next entry also starts with the text, so the match is not
                            // unique.
                            return SignalsById[foundIndex];
                        }

                        onlyOneSignalPossible = true;
                        return SignalsById[foundIndex];
                    }

                    // when the element one less startswith, choose that
                    if (foundIndex > 0)
                    {
                        if (SignalsById[foundIndex - 1].Id.IdString.StartsWith(text))
                        {
                            foundIndex = foundIndex - 1;
                            // foundIndex has already been decremented here, so it points at the
                            // element that was tested, and that element is returned.
                            return SignalsById[foundIndex];
                        }
                    }
                }

                //signal with this ID not found
                foundIndex = -1;
                return null;
            }

            //foundIndex >= 0, binarysearch on both module AND signal number succeeded, return the signal
            return SignalsById[foundIndex];
        }

        /// <summary>
        /// Based on a text, search for the letter after '[' or '.' (digital). Return false if no letters or digits are found.
        /// </summary>
        /// <param name="idPart"></param>
        /// <param name="moduleNumberOk"></param>
        /// <param name="moduleNumber"></param>
        /// <param name="signalNumberOk"></param>
        /// <param name="signalNumber"></param>
        private void GetModuleNumberAndSignalNumber(string idPart, out bool moduleNumberOk, out uint moduleNumber, out bool signalNumberOk, out uint signalNumber, out bool digital)
        {
            // Outputs start as "nothing parsed", so a text without digits leaves both flags false.
            moduleNumberOk = false;
            signalNumberOk = false;
            moduleNumber = 0;
            signalNumber = 0;
            digital = false;

            // Group 1 is the module digits, group 3 the separator character and group 4 the
            // optional digits after it. The match is not anchored, so it is the first such run
            // anywhere in the text. For example, "12.5" gives module 12, a digital separator and
            // signal 5. "130:" gives module 130, and its empty group 4 fails to parse, so only the
            // module is set.
            string pattern = @"(\d+)(([:|\.])(\d*))?";

            Match m = Regex.Match(idPart, pattern);
            if (m.Success)
            {
                // digital is true only for a '.' separator. Any other separator, or none, gives
                // analog.
                if (m.Groups[3].Success)
                    digital = m.Groups[3].Value == ".";

                int temp;
                // Parsing as Int32 fails for digit runs longer than int allows. In that case, no
                // number is reported.
                if (m.Groups[1].Success && Int32.TryParse(m.Groups[1].Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out temp))
                {
                    moduleNumberOk = true;
                    moduleNumber = (uint)temp;
                }
                else
                {
                    return;
                }

                // An empty group 4 after the separator succeeds as a group but fails TryParse, so
                // the signal number stays unset.
                if (m.Groups[4].Success && Int32.TryParse(m.Groups[4].Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out temp))
                {
                    signalNumberOk = true;
                    signalNumber = (uint)temp;
                }
            }
        }


        public ISignal FindSignalByName(string text, out int foundIndex)
        {
            bool irrelevant = false;
            // Public name lookup that does not report whether the match is unique.
            return FindSignalByName(text, out foundIndex, ref irrelevant);
        }

        /// <summary>
        /// Resolves typed name text to a signal and its index, using the same steps as the other
        /// Find methods. Empty text gives the recent or first signal. An exact case-insensitive
        /// binary-search hit is returned. On a miss, a recent pick with the prefix is preferred,
        /// then the insertion point if it starts with the text, then the entry before it. Otherwise
        /// the result is null with index -1.
        /// </summary>
        private ISignal FindSignalByName(string text, out int foundIndex, ref bool onlyOneSignalPossible)
        {
            foundIndex = -1;
            if (SignalsByName == null)
                return null;

            // For empty text, the helper returns an index taken from SignalsById.
            if (string.IsNullOrEmpty(text))
            {
                ISignal bestSignal = GetLastSelectedOrFirstSignal(text, false, out foundIndex);
                if (bestSignal != null)
                    return bestSignal;
            }

            // The list is sorted case-insensitively by name, so an exact name (in any casing) is
            // found directly.
            foundIndex = Array.BinarySearch(SignalsByName.ToArray(), text, new GenericSignalByNameComparer());

            if (foundIndex < 0)
            {
                //because data is sorted case insensitive, test if a direct search would be faster
                ISignal lastSelected = GetLastSelectedSignal(text, false);
                // A recently picked signal with this name prefix wins over the first prefix match
                // in sort order.
                if (lastSelected != null)
                {
                    int lastSelectedIndexForCurrentTyping = SignalsByName.IndexOf(lastSelected);
                    if (lastSelectedIndexForCurrentTyping >= 0)
                    {
                        foundIndex = lastSelectedIndexForCurrentTyping;
                        return lastSelected;
                    }
                }

                // Insertion point of the text. For example, with [Alpha, Beta, Bravo] and "Br",
                // the point is 2, and "Bravo" starts with "Br", so index 2 is returned as the only
                // candidate.
                foundIndex = ~foundIndex;
            }

            if (foundIndex < 0 || foundIndex >= SignalsByName.Count)
            {
                foundIndex = -1;
                return null;
            }

            // Prefix matching is case-insensitive, matching how the list was sorted.
            if (SignalsByName[foundIndex].Name.StartsWith(text, StringComparison.InvariantCultureIgnoreCase))
            {
                if (foundIndex != SignalsByName.Count - 1 && SignalsByName[foundIndex + 1].Name.StartsWith(text, StringComparison.InvariantCultureIgnoreCase))
                {
                    return SignalsByName[foundIndex];
                }

                onlyOneSignalPossible = true;
                return SignalsByName[foundIndex];
            }

            // Checks whether the entry before the insertion point starts with the text when the
            // entry at the insertion point does not.
            if (foundIndex > 0 && SignalsByName[foundIndex - 1].Name.StartsWith(text, StringComparison.InvariantCultureIgnoreCase))
            {
                foundIndex = foundIndex - 1;
                // foundIndex has already been decremented, so the element returned is the one
                // that was tested. The same pattern appears in the other Find methods.
                return SignalsByName[foundIndex];
            }

            //signal with this name not found
            foundIndex = -1;
            return null;
        }

        private object FindFunctionInfoByName(string text, List<PluginFunctionInfo> functions, out int foundIndex)
        {
            bool irrelevant = false;
            // Lookup that does not report whether the match is unique.
            return FindFunctionInfoByName(text, functions, out foundIndex, ref irrelevant);
        }

        /// <summary>
        /// Resolves a function name prefix in the given list, using the same steps as
        /// FindSignalByName. The list must be sorted in the order of
        /// GenericFunctionInfoByNameComparer for the binary search.
        /// </summary>
        private object FindFunctionInfoByName(string text, List<PluginFunctionInfo> functions, out int foundIndex, ref bool onlyOneFunctionPossible)
        {
            foundIndex = -1;
            if (functions == null)
                return null;
            
            // A temporary PluginFunctionInfo carrying only the text serves as the search key.
            foundIndex = functions.BinarySearch(new PluginFunctionInfo(text, 0, 0, ResultTypeEnum.Both, "","") ,new GenericFunctionInfoByNameComparer());

            if (foundIndex < 0)
            {
                //because data is sorted case insensitive, test if a direct search would be faster
                int lastSelectedIndexForCurrentTyping;
                // A recently picked function still in this list, whose name starts with the text,
                // wins over the sorted position.
                object lastSelected = GetLastSelectedFunctionInfo(text, functions, out lastSelectedIndexForCurrentTyping);
                if (lastSelected != null)
                {
                    foundIndex = lastSelectedIndexForCurrentTyping;
                    return lastSelected;
                }

                // Inverting the BinarySearch result gives the insertion point, which is then
                // checked for a prefix match.
                foundIndex = ~foundIndex;
            }

            if (foundIndex < 0 || foundIndex >= functions.Count)
            {
                foundIndex = -1;
                return null;
            }
            //if possible, select the item that has the exact length, else select the first item with partial correspondance of it's name
            if (GetFunctionName(functions[foundIndex]).StartsWith(text, StringComparison.InvariantCultureIgnoreCase))
            {
                // The next name also starts with the text, so the match is not unique and
                // onlyOneFunctionPossible stays false.
                if (foundIndex != functions.Count - 1 && GetFunctionName(functions[foundIndex + 1]).StartsWith(text, StringComparison.InvariantCultureIgnoreCase))
                {
                    return functions[foundIndex];
                }

                onlyOneFunctionPossible = true;
                return functions[foundIndex];
            }

            // The entry before the insertion point is tried as a prefix match.
            if (foundIndex > 0 && GetFunctionName(functions[foundIndex - 1]).StartsWith(text, StringComparison.InvariantCultureIgnoreCase))
            {
                foundIndex = foundIndex - 1;
                return functions[foundIndex];
            }

            //signal with this name not found
            foundIndex = -1;
            return null;
        }
        
        private object FindPlaceholderByName(string text, out int foundIndex)
        {
            bool irrelevant = false;
            // Lookup that does not report whether the match is unique.
            return FindPlaceholderByName(text, out foundIndex, ref irrelevant);
        }

        /// <summary>
        /// Same search as FindSignalByName, over Placeholders by PlaceholderString.
        /// InitConfigurationCacheBasedOnIntellisenseType sorts that list before the popup uses it.
        /// </summary>
        private object FindPlaceholderByName(string text, out int foundIndex, ref bool onlyOneFunctionPossible)
        {
            foundIndex = -1;
            if (this.Placeholders == null)
                return null;

            // The list is converted to an array on every call, so the search runs on a snapshot.
            foundIndex = Array.BinarySearch(this.Placeholders.ToArray(), text, new GenericPlaceholderDefinitionByNameComparer());

            if (foundIndex < 0)
            {
                //because data is sorted case insensitive, test if a direct search would be faster
                int lastSelectedIndexForCurrentTyping;
                object lastSelected = GetLastSelectedPlaceholder(text, out lastSelectedIndexForCurrentTyping);
                if (lastSelected != null)
                {
                    foundIndex = lastSelectedIndexForCurrentTyping;
                    return lastSelected;
                }

                foundIndex = ~foundIndex;
            }

            if (foundIndex < 0 || foundIndex >= this.Placeholders.Count)
            {
                foundIndex = -1;
                return null;
            }

            //if possible, select the item that has the exact length, else select the first item with partial correspondance of it's name
            if (this.Placeholders[foundIndex].PlaceholderString.StartsWith(text, StringComparison.InvariantCultureIgnoreCase))
            {
                if (foundIndex != Placeholders.Count - 1 && Placeholders[foundIndex + 1].PlaceholderString.StartsWith(text, StringComparison.InvariantCultureIgnoreCase))
                {
                    return Placeholders[foundIndex];
                }

                onlyOneFunctionPossible = true;
                return Placeholders[foundIndex];
            }

            if (foundIndex > 0 && Placeholders[foundIndex - 1].PlaceholderString.StartsWith(text, StringComparison.InvariantCultureIgnoreCase))
            {
                foundIndex = foundIndex - 1;
                return Placeholders[foundIndex];
            }

            //signal with this name not found
            foundIndex = -1;
            return null;
        }

        private GenericListItem FindStringByName(string text, out int foundIndex)
        {
            bool irrelevant = false;
            // Lookup that does not report whether the match is unique.
            return FindStringByName(text, out foundIndex, ref irrelevant);
        }

        /// <summary>
        /// Same search over Strings by item name, with recent string picks preferred on a miss.
        /// </summary>
        private GenericListItem FindStringByName(string text, out int foundIndex, ref bool onlyOneFunctionPossible)
        {
            foundIndex = -1;
            if (this.Strings == null)
                return null;

            foundIndex = Array.BinarySearch(this.Strings.ToArray(), text, new GenericGenericListItemComparer());

            if (foundIndex < 0)
            {
                //because data is sorted case insensitive, test if a direct search would be faster
                int lastSelectedIndexForCurrentTyping;
                GenericListItem lastSelected = GetLastSelectedString(text, out lastSelectedIndexForCurrentTyping);
                if (lastSelected != null)
                {
                    foundIndex = lastSelectedIndexForCurrentTyping;
                    return lastSelected;
                }

                foundIndex = ~foundIndex;
            }

            if (foundIndex < 0 || foundIndex >= this.Strings.Count)
            {
                foundIndex = -1;
                return null;
            }

            //if possible, select the item that has the exact length, else select the first item with partial correspondance of it's name
            if (Strings[foundIndex].Name.StartsWith(text, StringComparison.InvariantCultureIgnoreCase))
            {
                if (foundIndex != Strings.Count - 1 && Strings[foundIndex + 1].Name.StartsWith(text, StringComparison.InvariantCultureIgnoreCase))
                {
                    return Strings[foundIndex];
                }

                onlyOneFunctionPossible = true;
                return Strings[foundIndex];
            }

            if (foundIndex > 0 && Strings[foundIndex - 1].Name.StartsWith(text, StringComparison.InvariantCultureIgnoreCase))
            {
                foundIndex = foundIndex - 1;
                return Strings[foundIndex];
            }

            //signal with this name not found
            foundIndex = -1;
            return null;
        }

        private GenericListItem FindTechnoSectionByName(string text, out int foundIndex)
        {
            bool irrelevant = false;
            // Lookup that does not report whether the match is unique.
            return FindTechnoSectionByName(text, out foundIndex, ref irrelevant);
        }

        /// <summary>
        /// Search over TechnoSections by name, with recent section picks preferred on a miss.
        /// </summary>
        private GenericListItem FindTechnoSectionByName(string text, out int foundIndex, ref bool onlyOneFunctionPossible)
        {
            foundIndex = -1;
            if (this.TechnoSections == null)
                return null;

            foundIndex = Array.BinarySearch(this.TechnoSections.ToArray(), text, new GenericGenericListItemComparer());

            if (foundIndex < 0)
            {
                //because data is sorted case insensitive, test if a direct search would be faster
                int lastSelectedIndexForCurrentTyping;
                GenericListItem lastSelected = GetLastSelectedTechnoSection(text, out lastSelectedIndexForCurrentTyping);
                if (lastSelected != null)
                {
                    foundIndex = lastSelectedIndexForCurrentTyping;
                    return lastSelected;
                }

                foundIndex = ~foundIndex;
            }

            if (foundIndex < 0 || foundIndex >= this.TechnoSections.Count)
            {
                foundIndex = -1;
                return null;
            }

            //if possible, select the item that has the exact length, else select the first item with partial correspondance of it's name
            if (this.TechnoSections[foundIndex].Name.StartsWith(text, StringComparison.InvariantCultureIgnoreCase))
            {
                if (foundIndex != TechnoSections.Count - 1 && TechnoSections[foundIndex + 1].Name.StartsWith(text, StringComparison.InvariantCultureIgnoreCase))
                {
                    return TechnoSections[foundIndex];
                }

                onlyOneFunctionPossible = true;
                return TechnoSections[foundIndex];
            }

            if (foundIndex > 0 && TechnoSections[foundIndex - 1].Name.StartsWith(text, StringComparison.InvariantCultureIgnoreCase))
            {
                foundIndex = foundIndex - 1;
                return TechnoSections[foundIndex - 1];
            }

            //signal with this name not found
            foundIndex = -1;
            return null;
        }

        #region listbox values

        private bool ShouldTriggerSignalIdPopup(string text)
        {
            // Signal popups accept any typed text, including empty text.
            return true;
        }

        private bool ShouldTriggerSignalNamePopup(string text)
        {
            return true;
        }

        private bool ShouldTriggerFunctionInfoPopup(string text)
        {
            // A Functions popup starts on empty text, on text beginning with a letter, or when
            // some popup function name starts with the text (case-sensitive). For example, a lone
            // "+" starts a popup only if a popup function's name begins with "+".
            return text.Length == 0 || Char.IsLetter(text[0]) || this.popupFunctions.Any(f => f.Name.StartsWith(text));
        }
        
        private bool ShouldTriggerPlaceholderPopup(string text)
        {
            return true;
        }

        private bool ShouldTriggerStringPopup(string text)
        {
            return true;
        }

        #endregion

        /// <summary>
        /// Resets the config cache(signals) variable
        /// </summary>
        public void ResetConfigurationCache()
        {
            // Placeholders are kept, because they come from the profile through
            // UpdatePlaceholders, not from Config.
            SignalsByName = null;
            SignalsById = null;
            Strings = null;
            TechnoSections = null;
        }

        /// <summary>
        /// Return true if the current configuration cache does not contain the required cache based on the currentIntellisenseType.
        /// When looking for signals, it suffices to have one signal list to be non null, because they will always occur simultaneously.
        /// </summary>
        /// <returns></returns>
        private bool InitConfigurationCacheBasedOnCurrentIntellisenseTypeRequired()
        {
            // Signal lists are reloaded when either one is missing, since both come from the same
            // call. Placeholders are re-sorted every time.
            if (CurrentIntellisenseType == IntellisenseType.SignalNames || CurrentIntellisenseType == IntellisenseType.SignalIds)
                return (SignalsByName == null || SignalsById == null);
            if (CurrentIntellisenseType == IntellisenseType.Placeholders)
                return true;
            if (CurrentIntellisenseType == IntellisenseType.Strings)
                return (Strings == null);
            if (CurrentIntellisenseType == IntellisenseType.TechnoSections)
                return (TechnoSections == null);
            return false;
        }

        /// <summary>
        /// Loads or rebuilds the cache for a popup type from Config, doing nothing when no Config
        /// is set. With refresh false, work is done only when the current type's cache is missing.
        /// The signal branch tests the argument, and the other branches test
        /// CurrentIntellisenseType.
        /// </summary>
        public void InitConfigurationCacheBasedOnIntellisenseType(IntellisenseType intellisenseType, bool refresh = true)
        {
            if (this.Config == null)
                return;

            if (!refresh && !InitConfigurationCacheBasedOnCurrentIntellisenseTypeRequired())
            {
                return;
            }

            if (intellisenseType == IntellisenseType.SignalNames || intellisenseType == IntellisenseType.SignalIds)
            {
                // One call gives the signals. The list is copied so that the name list and the ID
                // list can be sorted differently.
                List<ISignal> m_signals = config.GetIntellisenseSignals(true, true);
                List<ISignal> m_signalsById = new List<ISignal>(m_signals);
                m_signals.Sort(new SignalByNameComparer());
                int n = m_signals.Count;
                int i = 0;

                // After sorting by name, signals with empty names at the front are counted and
                // then removed. For example, ["", "", "Alpha"] gives i = 2, and two entries are
                // dropped. Only the ID list keeps them.
                if (n > 0)
                {
                    //remove empty strings at the start
                    for (; i < n && string.IsNullOrEmpty(m_signals[i].Name); ++i);
                }
                if (i > 0)
                {
                    m_signals.RemoveRange(0, i);
                }

                SignalsByName = m_signals;
                // The ID list is sorted with SignalByIdComparer: by module, then analog before
                // digital, then by signal number. FindSignalById's binary search depends on this
                // order.
                m_signalsById.Sort(new SignalByIdComparer());
                SignalsById = m_signalsById;
            }
            else if (CurrentIntellisenseType == IntellisenseType.Placeholders)
            {
                //no caching possible with placeholders
                if (Placeholders == null)
                    Placeholders = new List<PlaceholderDefinition>();
                else
                    Placeholders.Sort(new PlaceholderDefinitionByNameComparer());
            }
            else if (CurrentIntellisenseType == IntellisenseType.Strings || CurrentIntellisenseType == IntellisenseType.TechnoSections)
            {
                // Both lists are replaced. Strings starts with only the encrypted-string entry,
                // and TechnoSections starts empty.
                this.Strings = new List<GenericListItem>();
                this.TechnoSections = new List<TechnostringSectionItem>();
                this.Strings.Add(new CreateEncryptedStringItem());
            }
        }

        /// <summary>
        /// Rebuilds Placeholders in place, so lists shared by Assign see the change. The profile's
        /// own placeholders come first, then generated ones as far as the input filter allows:
        /// bands and markers for a spectrum profile, analog and digital computations for a
        /// computation profile, then the special ones. For example, with 2 bands, 1 marker and no
        /// filter, 2 × (2 + 5) + 1 = 15 placeholders are generated before the special ones.
        /// </summary>
        private void UpdatePlaceholders()
        {
            // regenerate placeholders
            if (this.Placeholders == null)
                this.Placeholders = new List<PlaceholderDefinition>();
            else
                this.Placeholders.Clear();

            // if no profile is available, do not populate this list
            if (this.profile == null)
                return;

            // The profile's placeholders are copied into a new list, so adding generated entries
            // does not change the profile's collection.
            List<PlaceholderDefinition> allPlaceholdersToUse = new List<PlaceholderDefinition>(new List<PlaceholderDefinition>(this.profile.Placeholders));

            // When the filter forbids placeholders, only the profile's own placeholders are kept.
            if (this.inputFilter == null || this.inputFilter.PlaceholdersSupported)
            {
                InspectraSpectrumProfile spectrumProfile = this.profile as InspectraSpectrumProfile;
                InspectraComputationProfile computationProfile = this.profile as InspectraComputationProfile;
                if (spectrumProfile != null)
                {
                    for (int i = 0; i < spectrumProfile.ProfileBands.Count; i++)
                    {
                        CInspectraBand band = spectrumProfile.ProfileBands[i];
                        // Centre and delta placeholders per band follow the CenterDelta flag. The
                        // five result placeholders below follow the Result flag.
                        if (this.inputFilter == null || this.inputFilter.CenterDeltaPlaceholdersSupported)
                        {
                            PlaceholderDefinition bandCenterPlaceholder = new PlaceholderDefinition(PlaceholderValueType.Double);
                            bandCenterPlaceholder.PlaceholderString = BandPlaceholderDefinition.GetCenterBandId(i, band.BandName, true);
                            bandCenterPlaceholder.Comment = BandPlaceholderDefinition.GetCenterBandComment(i, band.BandName);
                            allPlaceholdersToUse.Add(bandCenterPlaceholder);
                            PlaceholderDefinition bandDeltaPlaceholder = new PlaceholderDefinition(PlaceholderValueType.Double);
                            bandDeltaPlaceholder.PlaceholderString = BandPlaceholderDefinition.GetDeltaBandId(i, band.BandName, true);
                            bandDeltaPlaceholder.Comment = BandPlaceholderDefinition.GetDeltaBandComment(i, band.BandName);
                            allPlaceholdersToUse.Add(bandDeltaPlaceholder);
                        }
                        if (this.inputFilter == null || this.inputFilter.ResultPlaceholdersSupported)
                        {
                            PlaceholderDefinition bandPeakPlaceholder = new PlaceholderDefinition(PlaceholderValueType.Double);
                            bandPeakPlaceholder.PlaceholderString = BandPlaceholderDefinition.GetPeakBandId(i, band.BandName, true);
                            bandPeakPlaceholder.Comment = BandPlaceholderDefinition.GetPeakBandComment(i, band.BandName);
                            allPlaceholdersToUse.Add(bandPeakPlaceholder);
                            PlaceholderDefinition bandRmsPlaceholder = new PlaceholderDefinition(PlaceholderValueType.Double);
                            bandRmsPlaceholder.PlaceholderString = BandPlaceholderDefinition.GetRMSBandId(i, band.BandName, true);
                            bandRmsPlaceholder.Comment = BandPlaceholderDefinition.GetRMSBandComment(i, band.BandName);
                            allPlaceholdersToUse.Add(bandRmsPlaceholder);
                            PlaceholderDefinition bandPeakFrequencyPlaceholder = new PlaceholderDefinition(PlaceholderValueType.Double);
                            bandPeakFrequencyPlaceholder.PlaceholderString = BandPlaceholderDefinition.GetPeakFrequencyBandId(i, band.BandName, true);
                            bandPeakFrequencyPlaceholder.Comment = BandPlaceholderDefinition.GetPeakFrequencyBandComment(i, band.BandName);
                            allPlaceholdersToUse.Add(bandPeakFrequencyPlaceholder);
                            PlaceholderDefinition bandPeakPhasePlaceholder = new PlaceholderDefinition(PlaceholderValueType.Double);
                            bandPeakPhasePlaceholder.PlaceholderString = BandPlaceholderDefinition.GetPeakPhaseBandId(i, band.BandName, true);
                            bandPeakPhasePlaceholder.Comment = BandPlaceholderDefinition.GetPeakPhaseBandComment(i, band.BandName);
                            allPlaceholdersToUse.Add(bandPeakPhasePlaceholder);
                            PlaceholderDefinition bandCrestPlaceholder = new PlaceholderDefinition(PlaceholderValueType.Double);
                            bandCrestPlaceholder.PlaceholderString = BandPlaceholderDefinition.GetCrestBandId(i, band.BandName, true);
                            bandCrestPlaceholder.Comment = BandPlaceholderDefinition.GetCrestBandComment(i, band.BandName);
                            allPlaceholdersToUse.Add(bandCrestPlaceholder);
                        }
                    }
                    // Marker centre placeholders also depend on the CenterDelta flag.
                    if (this.inputFilter == null || this.inputFilter.CenterDeltaPlaceholdersSupported)
                    {
                        for (int i = 0; i < spectrumProfile.ProfileMarkers.Count; i++)
                        {
                            CInspectraMarker marker = spectrumProfile.ProfileMarkers[i];
                            PlaceholderDefinition bandCenterPlaceholder = new PlaceholderDefinition(PlaceholderValueType.Double);
                            bandCenterPlaceholder.PlaceholderString = MarkerPlaceholderDefinition.GetCenterMarkerId(i, marker.MarkerName, true);
                            bandCenterPlaceholder.Comment = MarkerPlaceholderDefinition.GetCenterMarkerComment(i, marker.MarkerName);
                            allPlaceholdersToUse.Add(bandCenterPlaceholder);
                        }
                    }
                }
                else if (computationProfile != null)
                {
                    // Computation placeholders are result placeholders. Analog computations are
                    // numeric (Double), digital ones are Boolean.
                    if (this.inputFilter == null || this.inputFilter.ResultPlaceholdersSupported)
                    {
                        for (int i = 0; i < computationProfile.AnalogComputations.Count; i++)
                        {
                            cytaRio.Shared.Inspectra.Computation computation = computationProfile.AnalogComputations[i];
                            PlaceholderDefinition computationPlaceholder = new PlaceholderDefinition(PlaceholderValueType.Double);
                            computationPlaceholder.PlaceholderString = ComputationPlaceholderDefinition.GetComputationId(i, true, computation.Name, true);
                            computationPlaceholder.Comment = ComputationPlaceholderDefinition.GetComputationComment(i, computation.Name, true);
                            allPlaceholdersToUse.Add(computationPlaceholder);
                        }
                        for (int i = 0; i < computationProfile.DigitalComputations.Count; i++)
                        {
                            cytaRio.Shared.Inspectra.Computation computation = computationProfile.DigitalComputations[i];
                            PlaceholderDefinition computationPlaceholder = new PlaceholderDefinition(PlaceholderValueType.Boolean);
                            computationPlaceholder.PlaceholderString = ComputationPlaceholderDefinition.GetComputationId(i, false, computation.Name, true);
                            computationPlaceholder.Comment = ComputationPlaceholderDefinition.GetComputationComment(i, computation.Name, false);
                            allPlaceholdersToUse.Add(computationPlaceholder);
                        }
                    }
                }

                // The special placeholders are added by
                // PlaceholderDefinition.AddSpecialPlaceholdersStatic.
                if (this.inputFilter == null || this.inputFilter.SpecialPlaceholdersSupported)
                {
                    PlaceholderDefinition.AddSpecialPlaceholdersStatic(allPlaceholdersToUse);
                }
            }

            // The result is not sorted here. Sorting happens in
            // InitConfigurationCacheBasedOnIntellisenseType.
            this.Placeholders.AddRange(allPlaceholdersToUse);
        }
        
        private PluginFunctionInfo GetSelectedFunctionInfo()
        {
            // Null when nothing is selected or the selection is not a function.
            return popupListBox.SelectedItem as PluginFunctionInfo;
        }

        private List<ISignal> GetCurrentSignals()
        {
            // Returns the signal list for the current representation, or null for non-signal
            // types.
            if (CurrentIntellisenseType == IntellisenseType.SignalNames)
                return SignalsByName;
            else if (CurrentIntellisenseType == IntellisenseType.SignalIds)
                return SignalsById;

            //should not happen, but can be null
            return null;
        }

        /// <summary>
        /// Item at index in the cache for the current type. The result is null for a negative or
        /// too-large index. The index is valid for the list box because the list box is bound to
        /// the same list, in the same order.
        /// </summary>
        private Object GetPopupSelectedItem(int index)
        {
            if (index < 0)
                return null;

            if (CurrentIntellisenseType == IntellisenseType.SignalNames)
            {
                if (index < SignalsByName.Count)
                {
                    return SignalsByName[index];
                }
            }
            else if (CurrentIntellisenseType == IntellisenseType.SignalIds)
            {
                if (index < SignalsById.Count)
                {
                    return SignalsById[index];
                }
            }
            else if (CurrentIntellisenseType == IntellisenseType.Functions)
            {
                if (index < popupFunctions.Count)
                {
                    return popupFunctions[index];
                }
            }
            else if (CurrentIntellisenseType == IntellisenseType.Placeholders)
            {
                if (index < Placeholders.Count)
                {
                    return Placeholders[index];
                }
            }
            else if (CurrentIntellisenseType == IntellisenseType.Strings)
            {
                if (index < Strings.Count)
                {
                    return Strings[index];
                }
            }
            else if (CurrentIntellisenseType == IntellisenseType.TechnoSections)
            {
                if (index < TechnoSections.Count)
                {
                    return TechnoSections[index];
                }
            }
            return null;
        }

        private int GetPopupSelectedIndex(string text)
        {
            // Side effect: binds the current type's cache as the list box's DataSource before
            // searching, so the index found is an index into what the list shows.
            int selectedIndex = -1;
            if (CurrentIntellisenseType == IntellisenseType.SignalNames)
            {
                popupListBox.DataSource = SignalsByName;
                this.FindSignalByName(text, out selectedIndex);
            }
            else if (CurrentIntellisenseType == IntellisenseType.SignalIds)
            {
                popupListBox.DataSource = SignalsById;
                FindSignalById(text, out selectedIndex);
            }
            else if (CurrentIntellisenseType == IntellisenseType.Functions)
            {
                popupListBox.DataSource = popupFunctions;
                // Function text is trimmed, so a leading space from an inserted operator does not
                // spoil the lookup.
                FindFunctionInfoByName(text.Trim(), this.popupFunctions, out selectedIndex);
            }
            else if (CurrentIntellisenseType == IntellisenseType.Placeholders)
            {
                popupListBox.DataSource = Placeholders;
                FindPlaceholderByName(text, out selectedIndex);
            }
            else if (CurrentIntellisenseType == IntellisenseType.Strings)
            {
                popupListBox.DataSource = Strings;
                FindStringByName(text, out selectedIndex);
            }
            else if (CurrentIntellisenseType == IntellisenseType.TechnoSections)
            {
                popupListBox.DataSource = TechnoSections;
                FindTechnoSectionByName(text, out selectedIndex);
            }
            // An index past the bound item count gives -1, so the list box is never given an index
            // it does not have.
            return (selectedIndex < popupListBox.ItemCount) ? selectedIndex : -1;
        }

        private int GetNumberOfItemsInPopupListBox()
        {
            // 0 when nothing is bound.
            return (popupListBox.DataSource as IList)?.Count ?? 0;
        }

        public static int CompareFunctionsByFunctionName(object s1, object s2)
        {
            // Accepts either a raw name or an item, so the same comparer serves for sorting and
            // for searching by text. Case is ignored.
            String s1Name = (s1 is string) ? s1 as string : GetFunctionName(s1);
            String s2Name = (s2 is string) ? s2 as string : GetFunctionName(s2);

            return String.Compare(s1Name, s2Name, true);
        }

        public static int ComparePlaceholdersByName(object s1, object s2)
        {
            String s1Name = (s1 is string) ? s1 as string : GetPlaceholderName(s1);
            String s2Name = (s2 is string) ? s2 as string : GetPlaceholderName(s2);

            return String.Compare(s1Name, s2Name, true);
        }

        public static int CompareSignalsByName(object s1, object s2)
        {
            // A value that is neither a string nor a signal compares as a null name.
            string s1Name = null;
            if (s1 is string)
                s1Name = s1 as string;
            else if (s1 is ISignal)
                s1Name = (s1 as ISignal).Name;

            string s2Name = null;
            if (s2 is string)
                s2Name = s2 as string;
            else if (s2 is ISignal)
                s2Name = (s2 as ISignal).Name;

            return String.Compare(s1Name, s2Name, true);
        }

        public static int CompareSignalsById(object s1, object s2)
        {
            // Values that are neither IDs nor signals compare as SignalId.Unassigned.
            SignalId s1Id = SignalId.Unassigned;
            if (s1 is SignalId)
                s1Id = (SignalId)s1;
            else if (s1 is ISignal)
                s1Id = (s1 as ISignal).Id;

            SignalId s2Id = SignalId.Unassigned;
            if (s2 is SignalId)
                s2Id = (SignalId)s2;
            else if (s2 is ISignal)
                s2Id = (s2 as ISignal).Id;

            // Order: module number, then analog before digital, then signal number. For example,
            // (module 5, analog, 3) < (module 5, digital, 1) < (module 6, analog, 0).
            int compareVal = s1Id.ModuleNr.CompareTo(s2Id.ModuleNr);
            if (compareVal != 0)
                return compareVal;

            //digital is prefered when sorting descending bc module number
            if (s1Id.Digital && !s2Id.Digital)
                return 1;
            // Within one module, analog sorts first.
            if (!s1Id.Digital && s2Id.Digital)
                return -1;
              
            return s1Id.SignalNr.CompareTo(s2Id.SignalNr);
        }

        public static int CompareSignalsByModuleNumber(object s1, object s2)
        {
            // Accepts an ID, a signal or an int as the module number. Other values count as module
            // 0.
            uint moduleNr1 = 0;

            if (s1 is SignalId)
                moduleNr1 = ((SignalId)s1).ModuleNr;
            else if (s1 is ISignal)
                moduleNr1 = ((ISignal)s1).Id.ModuleNr;
            else if (s1 is int)
                moduleNr1 = (uint)(int)s1;

            uint moduleNr2 = 0;
            if (s2 is SignalId)
                moduleNr2 = ((SignalId)s2).ModuleNr;
            else if (s2 is ISignal)
                moduleNr2 = ((ISignal)s2).Id.ModuleNr;
            else if (s2 is int)
                moduleNr2 = (uint)(int)s2;

            return moduleNr1.CompareTo(moduleNr2);
        }

        private void RepositoryItemExpressionEdit_KeyDown(object sender, KeyEventArgs e)
        {
            // Returns at once when the sender is not a GridExpressionEdit.
            var editor = sender as GridExpressionEdit;

            if (editor == null)
                return;     // just in case (should NEVER happen)

            //hide the popup if control is pressed, shift is not (shift is pressed to select signal ID it seems)
            if (!editor.IsPopupOpen)
            {
                // While a popup is pending, keys whose code falls in the char control range, such
                // as Back, Tab, Enter or Escape, cancel it. ShiftKey is excluded.
                if (asynchrPopupTimer.Enabled && Char.IsControl((char)e.KeyCode) && e.KeyCode != Keys.ShiftKey)
                {
                    HidePopup();
                    return;
                }
            }

            //confirm input + check if one of the keys to generate the popup is being clicked
            bool keysForIntellisensePressed = this.KeysForIntellisensePressed(e);
            // Recorded before EditValueChanging runs for this key, which then neither opens a
            // popup nor adds closing characters.
            this.backSpaceUsed = (Keys.Back == e.KeyCode);
            if (editor.IsPopupOpen)
            {
                //hide the popup if the key pressed is active
                bool keyHandled = false;
                // Navigation, confirm and cancel keys act on the open popup first.
                ActUponPopupKeys(e.KeyCode, ref keyHandled);

                // Tab is always taken by the popup. For signal popups it switches between names
                // and IDs, and for other types it does nothing.
                if (e.KeyCode == Keys.Tab)
                {
                    //switch signal ID's and names
                    SwitchSignalIntellisenseType(editor);
                    keyHandled = true;
                }

                // A key handled by the popup does not reach the text box, which also stops the
                // system beep on Enter.
                if (keysForIntellisensePressed || keyHandled)
                {
                   e.SuppressKeyPress = true; //supress enter beeps
                   e.Handled = true;
                }        
            }
            else
            {
                if (keysForIntellisensePressed)
                {
                    //forcePopupToOpenFast is used to give intellisense when ctrl+space was pressed
                    GenerateIntellisensePopup(editor, this.GetCurrentExpression(editor), true, false);

                    // With the popup closed, ctrl+space forces a synchronous popup, and the key is
                    // kept out of the text box.
                    e.Handled = true;
                    e.SuppressKeyPress = true; //supress enter beeps
                }
                // Show typesupport tooltip when cursor moved inside the editor box
                else if (e.KeyCode == Keys.Left || e.KeyCode == Keys.Right || e.KeyCode == Keys.Home || e.KeyCode == Keys.End)
                {
                    //BeginInvoke to wait until the control has handled its selectionStart and selectionLength
                    editor.BeginInvoke((MethodInvoker)(() =>
                    {
                        // Deferred with BeginInvoke because the text box moves the caret only
                        // after this handler, and the tooltip must use the new position.
                        this.ShowTypeSupportTooltipHint();
                    }));
                }
            }
        }

        private bool KeysForIntellisensePressed(KeyEventArgs e)
        {
          // True only for Space with exactly Ctrl held. Shift or Alt held at the same time makes
          // it false.
          return (e.Modifiers & Control.ModifierKeys) == Keys.Control && e.KeyCode == Keys.Space;
        }

        /// <summary>
        /// Maps keys to popup actions and sets keyHandled when the key must not reach the text box.
        /// Up and Down are handled only when the selection can move, so at the list edges the key
        /// goes to the editor. Left, Right and unmodified Home and End close the popup and let the
        /// caret move.
        /// </summary>
        private void ActUponPopupKeys(Keys keyCode, ref bool keyHandled)
        {
            int nbOfItemsInPopupListBox = GetNumberOfItemsInPopupListBox();
            switch (keyCode)
            {
                case Keys.Home:
                    // The modifier state is read from Control.ModifierKeys. Ctrl+Home jumps to the
                    // first item, and Home alone closes the popup so the caret goes to the start
                    // of the text.
                    if ((Control.ModifierKeys & Keys.Control) == Keys.Control) //user must press ctrl to jump to beginning of list
                    {
                        if (nbOfItemsInPopupListBox > 0)
                        {
                            popupListBox.SelectedIndex = 0;
                        }
                        keyHandled = true;
                    }
                    else
                    {
                        this.HidePopup();
                    }
                    break;
                case Keys.End:
                    if ((Control.ModifierKeys & Keys.Control) == Keys.Control) //user must press ctrl to jump end of of list
                    {
                        if (nbOfItemsInPopupListBox > 0)
                        {
                            popupListBox.SelectedIndex = nbOfItemsInPopupListBox - 1;
                        }
                        keyHandled = true;
                    }
                    else
                    {
                        this.HidePopup();
                    }
                    break;
                case Keys.Up:
                    if (popupListBox.SelectedIndex > 0)
                    {
                        popupListBox.SelectedIndex--;
                        keyHandled = true;
                    }
                    break;
                case Keys.Down:
                    if (popupListBox.SelectedIndex < nbOfItemsInPopupListBox - 1)
                    {
                        popupListBox.SelectedIndex++;
                        keyHandled = true;
                    }
                    break;
                case Keys.PageUp:
                    // From no selection (-1), PageUp gives 0.
                    popupListBox.SelectedIndex = Math.Max(0, popupListBox.SelectedIndex - GetListBoxPageUpDownDelta());
                    keyHandled = true;
                    break;
                case Keys.PageDown:                   
                    // Clamped to the last item. With no selection, PageDown moves to one less than
                    // the visible row count.
                    popupListBox.SelectedIndex = Math.Min(nbOfItemsInPopupListBox - 1, popupListBox.SelectedIndex + GetListBoxPageUpDownDelta());
                    keyHandled = true;
                    break;
                case Keys.Enter:
                    ConfirmSelectedPopupValue(true);
                    keyHandled = true;
                    break;               
                case Keys.Escape:
                    this.HidePopup();
                    keyHandled = true;
                    break;
                case Keys.Space:
                    // If the typed text plus a space still matches several names, the space is
                    // typed normally instead of confirming.
                    if (IsAmbiguousItemWithNewCharacter(' '))
                        break;

                    // Function confirmations already add "()" or a space. Other types get a space
                    // after their closing character. Only an actual insertion counts as handled.
                    if (!string.IsNullOrEmpty(ConfirmSelectedPopupValue(true, this.CurrentIntellisenseType == IntellisenseType.Functions ? string.Empty : " ")))
                    {
                        keyHandled = true;
                    }
                    break;
                // IME composition keys are ignored, so they never confirm or close the popup.
                case Keys.IMEConvert:
                case Keys.IMENonconvert:
                case Keys.IMEAccept: //has to be removed according to http://www.codeproject.com/Articles/19108/Best-Way-to-Handle-Accept-Key-During-IME-Composition
                case Keys.IMEModeChange:
                    break;
                case Keys.Left:
                    HidePopup();
                    break;
                case Keys.Right:
                    HidePopup();
                    break;               
            }
        }

        /// <summary>
        /// True when the typed prefix plus newCharacter selects an item whose previous or next
        /// neighbour also starts with that text, so the choice is still open. For example, with the
        /// names "Low Pass" and "Low Peak" and "Low" typed, "Low " matches both. Calling this
        /// rebinds the list box through GetPopupSelectedIndex.
        /// </summary>
        private bool IsAmbiguousItemWithNewCharacter(char newCharacter)
        {
            if (this.CurrentEditor == null)
                return false;

            string editorValue = this.GetCurrentExpression(CurrentEditor);
            int lengthForInsertion = this.CurrentEditor.SelectionStart - textForIntellisenseSelectionStart;
            if (lengthForInsertion < 0 || (textForIntellisenseSelectionStart + lengthForInsertion) > editorValue.Length)
            {
                return false;
            }

            // Pending text is the typed prefix with the new character appended, as it would read
            // after the key.
            string pendingString = editorValue.Substring(textForIntellisenseSelectionStart, lengthForInsertion) + newCharacter;
            int newSelectedItemIndex = GetPopupSelectedIndex(pendingString);

            if (newSelectedItemIndex < 0)
            {
                return false;
            }

            // Only the immediate neighbours are checked. That is enough because the list is
            // sorted, so all names sharing a prefix are adjacent.
            object previousItem = GetPopupSelectedItem(newSelectedItemIndex - 1);
            if (previousItem != null)
            {
                string previousName = GetStringToUse(previousItem, false);
                if (previousName != null && previousName.StartsWith(pendingString, StringComparison.InvariantCultureIgnoreCase))
                {
                    return true;
                }
            }
            object nextItem = GetPopupSelectedItem(newSelectedItemIndex + 1);
            if (nextItem != null)
            {
                string nextName = GetStringToUse(nextItem, false);
                if (nextName != null && nextName.StartsWith(pendingString, StringComparison.InvariantCultureIgnoreCase))
                {
                    return true;
                }
            }
            return false;
        }

        //copy paste: when the expression changes in the edit line, the list box should be updated
        private void RepositoryItemExpressionEdit_EditValueChanging(object sender, ChangingEventArgs e)
        {
            // Changes made by this class are ignored here.
            if (SuppressValueChanging)
                return;

            // Only plain string values drive intellisense. ExpressionInfo values skip it.
            ExpressionInfo expr = e.NewValue as ExpressionInfo;
            if (expr != null)
                return;    

            // Runs for each user edit, including paste. The popup is updated against the new text,
            // a closing bracket or quote may be added, and the type-support tooltip is refreshed.
            GridExpressionEdit editor = sender as GridExpressionEdit;
            string newExpression = this.GetCurrentExpression(e.NewValue);
            string oldExpression = this.GetCurrentExpression(e.OldValue);
            if (newExpression == null)
                return;

            //don't do anything  if selectionstart is too small to cause exceptions
            if (editor.SelectionStart > newExpression.Length)
                return;

            // Backspace is passed as suppress, so deleting never opens a popup.
            GenerateIntellisensePopup(editor, newExpression, false, this.backSpaceUsed);

            string improvedExpression = newExpression;
            int improvedNewExpressionSelectionStart = -1;

            // Closing characters are added only for user typing that did not open a popup, and not
            // for deletions.
            if (!editor.IsPopupOpen && !this.backSpaceUsed)
            {
                this.AutomaticallyAddCloseCharacters(oldExpression, newExpression, ref improvedExpression, ref improvedNewExpressionSelectionStart);
            }

            //old expression is required to know if new character is added or removed
            if (improvedNewExpressionSelectionStart >= 0)
            {
                // The event's new value is replaced, so the added closing character goes into the
                // text without a second change event.
                e.NewValue = improvedExpression;

                // The caret is set after the control applies the new value. Setting it now would
                // be overwritten.
                editor.BeginInvoke((MethodInvoker)(() =>
                {
                    editor.SelectionStart = improvedNewExpressionSelectionStart;
                    editor.SelectionLength = 0;

                    ShowTypeSupportTooltipHint(editor, newExpression);
                }));
            }

            ShowTypeSupportTooltipHint(editor, newExpression);

            // Cleared here so that the next edit is treated as typing unless it again comes from
            // Backspace.
            this.backSpaceUsed = false;
        }

        /// <summary>
        /// If the first character that differs between old and new text is an opening character
        /// ('"' in Strings mode, '[' otherwise), and the text on each side of it is balanced, the
        /// matching closing character is inserted right after it. For example, "a+" becoming "a+["
        /// gives "a+[]" with the cursor at 3.
        /// </summary>
        private void AutomaticallyAddCloseCharacters(string oldExpression, string newExpression, ref string improvedExpression, ref int improvedNewExpressionSelectionStart)
        {
            char openChar, closeChar;
            // CurrentIntellisenseType was just set by GenerateIntellisensePopup for the new text.
            if (this.CurrentIntellisenseType == IntellisenseType.Strings)
            {
                openChar = closeChar = StringCharacter;
            }
            else
            {
                openChar = SignalOpenCharacter;
                closeChar = SignalCloseCharacter;
            }

            // A null old value counts as empty, so typing the first character of an empty editor
            // is detected too.
            int indexOfFirstDifference = GetIndexOfFirstDifference(oldExpression ?? string.Empty, newExpression);
            if ((indexOfFirstDifference >= 0) && (indexOfFirstDifference < newExpression.Length) && (newExpression[indexOfFirstDifference] == openChar) &&
                (GetOpenCloseIndex(newExpression.Substring(0, indexOfFirstDifference), openChar, closeChar) == 0) &&
                (GetOpenCloseIndex(newExpression.Substring(indexOfFirstDifference + 1, newExpression.Length - indexOfFirstDifference - 1), openChar, closeChar) == 0))
                {
                    // The cursor goes between the pair, so typing continues inside.
                    improvedExpression = newExpression.Insert(indexOfFirstDifference + 1, closeChar.ToString());
                    improvedNewExpressionSelectionStart = indexOfFirstDifference + 1;
                }
        }

        private static int GetIndexOfFirstDifference(string oldWord, string newWord)
        {
            // Case-insensitive. Old "ab" and new "abc" give 2 (an insertion at the end). Old "abc"
            // and new "ab" give 2 (a deletion). Old "axc" and new "abc" give 1.
            if (newWord.StartsWith(oldWord, StringComparison.InvariantCultureIgnoreCase)) return oldWord.Length;

            if (oldWord.StartsWith(newWord, StringComparison.InvariantCultureIgnoreCase)) return newWord.Length;

            int startOfDifferenceIndex = -1;
            for (int i = 0; i < Math.Min(oldWord.Length, newWord.Length); i++)
            {
                if (String.Compare(oldWord[i].ToString(), newWord[i].ToString(), true) != 0)
                {
                    startOfDifferenceIndex = i;
                    break;
                }
            }
            return startOfDifferenceIndex;
        }

        /// <summary>
        /// Net count of opening minus closing characters. For example, "[a][b" gives 1. For the
        /// quote, where open and close are the same character, the count is reduced modulo 2, so 0
        /// means an even number of quotes.
        /// </summary>
        private static int GetOpenCloseIndex(string word, char openChar, char closeChar)
        {
            int val = 0;
            for (int i = 0; i < word.Length; i++)
            {
                if (word[i] == openChar)
                {
                    val += 1;
                }
                else if (word[i] == closeChar)
                {
                    val -= 1;
                }
            }

            if (openChar == closeChar)
            {
                val = val % 2;
            }

            return val;
        }

        /// <summary>
        /// Draw an item in the listbox.
        /// Can be another signal, a function, a placeholder, etc
        /// The user interface is made only to work for some types of items.
        /// </summary>
        private void popupListBox_DrawItem(object sender, ListBoxDrawItemEventArgs e)
        {
            // Null for non-signal items. Only the two signal branches read it.
            var i = e.Item as ISignal;
            // Selected rows are filled with the system highlight, drawn in highlight text colour,
            // and trigger a hint refresh.
            bool highLight = ((e.State & DrawItemState.Selected) == DrawItemState.Selected);
            Font font = popupListBox.Font;
            Font fontBold = new Font(font, FontStyle.Bold);

            Brush brushForString;
            Brush brushForUnitsAndTechnostring;
            bool bNeedDisposeBrushes = false;
            if (highLight)
            {
                e.Graphics.FillRectangle(SystemBrushes.Highlight, e.Bounds);
                // Keeps the hint next to the selected row while rows are repainted.
                this.ShowPopupTooltipHint(); // MOD 2085587112 2019.03.12. Sometimes the tooltip disappears when a selected item does not update the tooltip

                brushForString = SystemBrushes.HighlightText;
                brushForUnitsAndTechnostring = SystemBrushes.HighlightText;
            }
            else
            {
                // Brushes are created only for unselected rows, and only those are disposed at the
                // end. The system brushes are shared.
                brushForString = new SolidBrush(popupListBox.ForeColor);
                brushForUnitsAndTechnostring = new SolidBrush(UnitAndTechnostringColor);
                bNeedDisposeBrushes = true;
            }

            if (this.CurrentIntellisenseType == IntellisenseType.SignalNames)
            {
                Rectangle bCategoryName = e.Bounds;
                // Name rows start with 3/5 of the width for the name. The unit gets half of the
                // rest, and the ID takes the remainder.
                bCategoryName.Width = (bCategoryName.Width * 3) / 5;

                Rectangle unitBounds = e.Bounds;
                unitBounds.X += bCategoryName.Width;
                unitBounds.Width = (e.Bounds.Right - unitBounds.X) / 2;

                Rectangle idBounds = e.Bounds;
                idBounds.X = unitBounds.Right;
                idBounds.Width = e.Bounds.Right - idBounds.X;

                //option 1: y is double the size of unit z or id: more space to unit or id when big space to spare from x
                if (unitBounds.Width > MaximumSpaceForUnitPx)
                {
                    // For example, a width of 420 gives name 252, unit 84 and ID 84. The unit cap
                    // of 40 moves 44 pixels to the name (296). The ID cap of 70 then moves 14
                    // more, leaving the name from 0 to 310, the unit from 310 to 350 and the ID
                    // from 350 to 420.
                    int overspill = unitBounds.Width - MaximumSpaceForUnitPx;
                    bCategoryName.Width += overspill;
                    unitBounds.X += overspill;
                    unitBounds.Width -= overspill;
                }
                if (idBounds.Width > MaximumSpaceForIdPx)
                {
                    int overspill = idBounds.Width - MaximumSpaceForIdPx;
                    bCategoryName.Width += overspill;
                    idBounds.Width -= overspill;
                    unitBounds.X += overspill;
                    idBounds.X += overspill;
                }

                string stringToDraw = i.Name;
                Font fontToUse = fontBold;
                LimitStringLengthSimple(e, ref stringToDraw, fontToUse, bCategoryName);
                e.Graphics.DrawString(stringToDraw, fontToUse, brushForString, bCategoryName, stringFormatNear);

                stringToDraw = i.Unit;
                fontToUse = font;
                LimitStringLengthSimple(e, ref stringToDraw, fontToUse, unitBounds);
                e.Graphics.DrawString(stringToDraw, fontToUse, brushForUnitsAndTechnostring, unitBounds, stringFormatCenter);

                stringToDraw = i.Id.ToString();
                fontToUse = font;
                LimitStringLengthSimple(e, ref stringToDraw, fontToUse, idBounds);
                e.Graphics.DrawString(stringToDraw, fontToUse, brushForString, idBounds, stringFormatFar);
            }
            else if (this.CurrentIntellisenseType == IntellisenseType.SignalIds)
            {
                //prevention of too much spaces, used for dynamic unit space reservation
                Rectangle bIdBounds = e.Bounds;
                // ID rows put the bold ID and the name together in the first part, and the unit at
                // the right, capped at 40 pixels. For example, a width of 420 gives 380 and 40.
                bIdBounds.Width = (bIdBounds.Width * 3) / 5;
                Rectangle suffixBounds = e.Bounds;
                suffixBounds.X += bIdBounds.Width;
                suffixBounds.Width = e.Bounds.Right - suffixBounds.X;

                if (suffixBounds.Width > MaximumSpaceForUnitPx)
                {
                    int overspill = suffixBounds.Width - MaximumSpaceForUnitPx;
                    bIdBounds.Width += overspill;
                    suffixBounds.X += overspill;
                    suffixBounds.Width -= overspill;
                }

                string idPart = i.Id.ToString();
                string namePart = " " + i.Name;
                Font idFont = fontBold;
                Font nameFont = font;

                string[] stringsToDraw = new string[] {idPart, namePart};
                Font[] fontsToUse = new Font[] {idFont, nameFont};
                // Both parts share the first area. The ID is shortened first, and the name gets
                // whatever width is left.
                LimitStringLengthExtended(e, ref stringsToDraw, fontsToUse, bIdBounds);

                // Each part is drawn only if it is non-empty. DrawString moves the rectangle right
                // after each part, so the name follows the ID.
                if (stringsToDraw[0].Length > 0)
                    DrawString(e.Graphics, brushForString, ref bIdBounds, stringFormatNear, stringsToDraw[0], idFont);
                if (stringsToDraw[1].Length > 0)
                    DrawString(e.Graphics, brushForString, ref bIdBounds, stringFormatNear, stringsToDraw[1], nameFont);

                //draw suffix
                string stringToDraw = i.Unit;
                Font fontToUse = font;
                LimitStringLengthSimple(e, ref stringToDraw, fontToUse, suffixBounds);
                e.Graphics.DrawString(stringToDraw, fontToUse, brushForUnitsAndTechnostring, suffixBounds, stringFormatFar);
            }
            else if (this.CurrentIntellisenseType == IntellisenseType.Functions)
            {
                // Function rows show only the bold name. Prototype and description appear in the
                // hint.
                string stringToDraw = GetFunctionName(e.Item);
                Rectangle bounds = e.Bounds;
                Font fontToUse = fontBold;
                LimitStringLengthSimple(e, ref stringToDraw, fontToUse, bounds);
                e.Graphics.DrawString(stringToDraw, fontToUse, brushForString, bounds, stringFormatNear);
            }
            else if (this.CurrentIntellisenseType == IntellisenseType.Placeholders)
            {
                string firstString = GetPlaceholderName(e.Item);

                //dynamic distribution
                Rectangle firstBounds = e.Bounds;
                // Placeholder rows: bold name left-aligned in the left half, comment right-aligned
                // in the right half.
                firstBounds.Width /= 2;

                Font firstFont = fontBold;
                LimitStringLengthSimple(e, ref firstString, firstFont, firstBounds);

                //draw
                e.Graphics.DrawString(firstString, firstFont, brushForString, firstBounds, stringFormatNear);

                //comment
                Rectangle secondBounds = e.Bounds;
                secondBounds.X += firstBounds.Width;
                secondBounds.Width = e.Bounds.Right - firstBounds.Right;
                string secondString = GetPlaceholderComment(e.Item);

                Font secondFont = font;
                LimitStringLengthSimple(e, ref secondString, secondFont, secondBounds);

                e.Graphics.DrawString(secondString, secondFont, brushForString, secondBounds, stringFormatFar);
            }
            else if (this.CurrentIntellisenseType == IntellisenseType.Strings || this.CurrentIntellisenseType == IntellisenseType.TechnoSections)
            {
                var genericListItem = e.Item as GenericListItem;
                // Technostring items use the green brush for both columns when not selected.
                bool isTechnostring = e.Item is TechnostringItem;
                if (genericListItem != null)
                {
                    //name
                    string firstString = genericListItem.Name;

                    //dynamic distribution
                    Rectangle firstBounds = e.Bounds;
                    firstBounds.Width /= 2;

                    Font firstFont = fontBold;
                    LimitStringLengthSimple(e, ref firstString, firstFont, firstBounds);

                    //draw
                    e.Graphics.DrawString(firstString, firstFont, isTechnostring ? brushForUnitsAndTechnostring : brushForString, firstBounds, stringFormatNear);

                    //comment
                    Rectangle secondBounds = e.Bounds;
                    secondBounds.X += firstBounds.Width;
                    secondBounds.Width = e.Bounds.Right - firstBounds.Right;
                    string secondString = genericListItem.Comment;

                    Font secondFont = font;
                    LimitStringLengthSimple(e, ref secondString, secondFont, secondBounds);

                    e.Graphics.DrawString(secondString, secondFont, isTechnostring ? brushForUnitsAndTechnostring : brushForString, secondBounds, stringFormatFar);
                }
            }
            //needed, EditPlusMod (7/11/2013) Continue to do this. Even if at first sight nothing bad seems to happen (looking at task manager memory usage)
            fontBold.Dispose();
            // Only brushes created for this row are disposed. The system brushes used for selected
            // rows are left alone.
            if (bNeedDisposeBrushes)
            {
                brushForString.Dispose();
                brushForUnitsAndTechnostring.Dispose();
            }
            // Marks the item as drawn, so the list box does not draw it again.
            e.Handled = true;
        }

        private void DrawString(Graphics g, Brush brush, ref Rectangle rect, StringFormat format, string text, Font font)
        {
            // The clone only measures the text's width. Drawing uses the original format.
            using (StringFormat format2 = (StringFormat)format.Clone())
            {
                format2.SetMeasurableCharacterRanges(new CharacterRange[] { new CharacterRange(0, text.Length) });

                Region[] regions = g.MeasureCharacterRanges(text, font, rect, format2);

                g.DrawString(text, font, brush, rect, format);

                // Moves the rectangle's left edge past the drawn text and shrinks its width, so
                // the next call continues on the same line.
                var width = (int)regions[0].GetBounds(g).Width;
                rect.X += width;
                rect.Width -= width;
            }
        }

        private void LimitStringLengthSimple(ListBoxDrawItemEventArgs e, ref string stringToShow, Font fontToUse, Rectangle boundsForString)
        {
            // Wraps a single string for LimitStringLengthExtended, which shortens strings in
            // place.
            string[] stringsToShow = new string[] {stringToShow};
            Font[] fontsToUse = new Font[] {fontToUse};

            LimitStringLengthExtended(e, ref stringsToShow, fontsToUse, boundsForString);
            stringToShow = stringsToShow[0];
        }

        /// <summary>
        /// Shortens each string so that it fits in the width still available, then reduces that
        /// width by the drawn width, so later strings share what is left. A string that would
        /// shrink to only ".." is cleared and uses no width.
        /// </summary>
        private void LimitStringLengthExtended(ListBoxDrawItemEventArgs e, ref string[] stringsToShow, Font[] fontsToUse, RectangleF boundsForStrings)
        {
            int nbOfStringsToMerge = stringsToShow.Length;
            if (nbOfStringsToMerge == 0)
                return;

            for (int i = 0; i < nbOfStringsToMerge; i++)
            {
                string stringToShow = stringsToShow[i];
                Font fontToUse = fontsToUse[i];
                SizeF sizeToDraw = e.Graphics.MeasureString(stringsToShow[i], fontsToUse[i]);

                bool stringIsCropped = false;

                // Keep the string size smaller by removing one character and adding "..". resulting size does not cover the whole length
                while (stringToShow.Length > "..".Length && sizeToDraw.Width > 0 && sizeToDraw.Width > (boundsForStrings.Width - 3))
                {
                    // The first cut replaces the last two characters with "..". Each step after
                    // that removes the character before "..". For example, "Temperature" becomes
                    // "Temperat.." after the first step.
                    if (!stringIsCropped)
                    {
                        stringIsCropped = true;
                        stringToShow = stringToShow.Substring(0, Math.Max(0, stringToShow.Length - 2)) + "..";
                    }

                    stringToShow = stringToShow.Remove(stringToShow.Length - 1 - "..".Length, 1);
                    sizeToDraw = e.Graphics.MeasureString(stringToShow, fontToUse);
                }

                // Kept text uses up width. Cleared text leaves the width for the next string.
                if (!stringIsCropped || stringToShow.Length > "..".Length)
                {
                    boundsForStrings.Width -= sizeToDraw.Width;
                    stringsToShow[i] = stringToShow;
                }
                else
                {
                    stringsToShow[i] = String.Empty;
                }
            }
        }

        public static void ClearLastSelectedBuffers()
        {
            // Resets the static signal, function, placeholder and string buffers, which every
            // instance shares.
            lastSelectedSignals.Reset();
            lastSelectedFunctions.Reset();
            lastSelectedPlaceholders.Reset();
            lastSelectedStrings.Reset();
        }

        private ISignal GetLastSelectedSignal(string typedString, bool trueByIdFalseByName)
        {
            ISignal lastSelected = null;
            // Walks from GetMostRecentIndex down to 0. The first signal whose ID starts with the
            // text (case-sensitive) or whose name starts with it (case-insensitive), and which
            // Config still knows by its ID, is returned.
            for (int i = lastSelectedSignals.GetMostRecentIndex(); i >= 0; i--)
            {
                lastSelected = lastSelectedSignals.Get(i);

                //test if remembered signal is valid for the current typed string in textfield
                if ((trueByIdFalseByName && lastSelected.Id.IdString.StartsWith(typedString))
                    || (!trueByIdFalseByName && lastSelected.Name.StartsWith(typedString, StringComparison.InvariantCultureIgnoreCase)))
                {
                    //test if the signal is not deleted or something for the given typedString
                    if (this.Config != null && this.Config.GetSignalWithSignalId(lastSelected.Id) != null)
                    {
                        return lastSelected;
                    }
                }
            }
            return null;
        }

        private ISignal GetLastSelectedOrFirstSignal(string typedString, bool trueByIdFalseByName, out int foundIndex)
        {
            // The index is always a position in SignalsById. Without a recent match, the first
            // ID-ordered signal is used.
            var selectedSignal = GetLastSelectedSignal(typedString, trueByIdFalseByName, out foundIndex);
            if (selectedSignal != null && foundIndex >= 0) return selectedSignal;
            if (SignalsById.Count > 0)
            {
                foundIndex = 0;
                return SignalsById[0];
            }
            foundIndex = -1;
            return null;
        }

        private ISignal GetLastSelectedSignal(string typedString, bool trueByIdFalseByName, out int foundIndex)
        {
            foundIndex = -1;

            ISignal lastSelected = GetLastSelectedSignal(typedString, trueByIdFalseByName);
            if (lastSelected != null)
            {
                // Found in SignalsById, whichever representation was searched.
                foundIndex = SignalsById.IndexOf(lastSelected);
                if (foundIndex >= 0)
                    return lastSelected;
            }

            foundIndex = -1;
            return null;
        }

        /// <summary>
        /// Newest string pick whose name starts with the typed text, ignoring case.
        /// </summary>
        private GenericListItem GetLastSelectedString(string typedString)
        {
            GenericListItem lastSelected = null;
            for (int i = lastSelectedStrings.GetMostRecentIndex(); i >= 0; i--)
            {
                lastSelected = lastSelectedStrings.Get(i);

                //test if remembered signal is valid for the current typed string in textfield
                if (lastSelected.Name.StartsWith(typedString, StringComparison.InvariantCultureIgnoreCase))
                {    
                    return lastSelected;
                }
            }
            return null;
        }

        private GenericListItem GetLastSelectedString(string typedString, out int foundIndex)
        {
            foundIndex = -1;

            GenericListItem lastSelected = GetLastSelectedString(typedString);
            if (lastSelected != null)
            {
                // The position in Strings is found by equal name and comment. The loop does not
                // stop early, so the last equal entry gives the index.
                for (int i = 0; i < Strings.Count; i++)
                {
                    if (Strings[i].Name == lastSelected.Name && Strings[i].Comment == lastSelected.Comment)
                        foundIndex = i;
                }
                
                if (foundIndex >= 0)
                    return lastSelected;
            }

            foundIndex = -1;
            return null;
        }

        /// <summary>
        /// Newest section pick whose name starts with the typed text, ignoring case.
        /// </summary>
        private GenericListItem GetLastSelectedTechnoSection(string typedString)
        {
            GenericListItem lastSelected = null;
            for (int i = lastSelectedTechnoSections.GetMostRecentIndex(); i >= 0; i--)
            {
                lastSelected = lastSelectedTechnoSections.Get(i);

                //test if remembered signal is valid for the current typed string in textfield
                if (lastSelected.Name.StartsWith(typedString, StringComparison.InvariantCultureIgnoreCase))
                {
                    return lastSelected;
                }
            }
            return null;
        }

        private GenericListItem GetLastSelectedTechnoSection(string typedString, out int foundIndex)
        {
            foundIndex = -1;

            GenericListItem lastSelected = GetLastSelectedTechnoSection(typedString);
            if (lastSelected != null)
            {
                // The position in TechnoSections is found by equal name and comment, and the last
                // equal entry wins.
                for (int i = 0; i < TechnoSections.Count; i++)
                {
                    if (TechnoSections[i].Name == lastSelected.Name && TechnoSections[i].Comment == lastSelected.Comment)
                        foundIndex = i;
                }

                if (foundIndex >= 0)
                    return lastSelected;
            }

            foundIndex = -1;
            return null;
        }


        private PlaceholderDefinition GetLastSelectedPlaceholder(string typedString)
        {
            PlaceholderDefinition lastSelected = null;
            // Newest placeholder pick whose placeholder text starts with the typed text, ignoring
            // case.
            for (int i = lastSelectedPlaceholders.GetMostRecentIndex(); i >= 0; i--)
            {
                lastSelected = lastSelectedPlaceholders.Get(i);

                if (lastSelected.PlaceholderString.StartsWith(typedString, StringComparison.InvariantCultureIgnoreCase))
                {
                    return lastSelected;
                }
            }
            return null;
        }

        private PlaceholderDefinition GetLastSelectedPlaceholder(string typedString, out int foundIndex)
        {
            foundIndex = -1;

            PlaceholderDefinition lastSelected = GetLastSelectedPlaceholder(typedString);
            if (lastSelected != null)
            {
                // Placeholders is rebuilt by UpdatePlaceholders, so the match is by text, not by
                // reference.
                for (int i = 0; i < Placeholders.Count; i++)
                {
                    if (Placeholders[i].PlaceholderString == lastSelected.PlaceholderString)
                        foundIndex = i;
                }
                if (foundIndex >= 0)
                    return lastSelected;
            }

            foundIndex = -1;
            return null;
        }

        private object GetLastSelectedFunctionInfo(string typedString, List<PluginFunctionInfo> functions)
        {
            PluginFunctionInfo lastSelected;
            // Newest function pick that starts with the typed text and is still in the given list,
            // so functions excluded by the filter are skipped.
            for (int i = lastSelectedFunctions.GetMostRecentIndex(); i >= 0; i--)
            {
                lastSelected = lastSelectedFunctions.Get(i) as PluginFunctionInfo;

                if (GetFunctionName(lastSelected).StartsWith(typedString, StringComparison.InvariantCultureIgnoreCase) && functions.Contains(lastSelected))
                {
                    return lastSelected;
                }
            }
            return null;
        }

        private object GetLastSelectedFunctionInfo(string typedString, List<PluginFunctionInfo> functions, out int foundIndex)
        {
            foundIndex = -1;

            PluginFunctionInfo lastSelected = GetLastSelectedFunctionInfo(typedString, functions) as PluginFunctionInfo;
            if (lastSelected != null)
            {
                // Index in the list that was searched. For a lookup from the popup, that is
                // popupFunctions.
                foundIndex = functions.IndexOf(lastSelected);
                if (foundIndex >= 0)
                {
                    return lastSelected;
                }
            }

            foundIndex = -1;    
            return null;
        }
        private void AddToLastSelectedSignals(string typedString, ISignal selectedSignal)
        {
            // The typed string is not stored. Only the picked item goes into the buffer.
            lastSelectedSignals.Add(selectedSignal);
        }

        private void AddToLastSelectedPlaceholders(string typedString, PlaceholderDefinition selectedPlaceholderDefinition)
        {
            lastSelectedPlaceholders.Add(selectedPlaceholderDefinition);
        }

        private void AddToLastSelectedStrings(string typedString, GenericListItem genericListItem, bool convertFromTechnoSection = false)
        {
            if (!convertFromTechnoSection)
            {
                lastSelectedStrings.Add(genericListItem);
            }
            else
            {
                // A section pick is recorded in the string buffer only through an entry of Strings
                // with the same TechnoStringConfig and TechnoStringSection. The first such entry
                // is used, and nothing is added when none exists.
                TechnostringSectionItem techno = genericListItem as TechnostringSectionItem;
                if (techno != null)
                {
                    foreach (var item in this.Strings)
                    {
                        TechnostringSectionItem technostringItem = item as TechnostringSectionItem;
                        if (technostringItem != null)
                        {
                            if (technostringItem.TechnoStringConfig == techno.TechnoStringConfig &&
                                technostringItem.TechnoStringSection == techno.TechnoStringSection)
                            {
                                lastSelectedStrings.Add(technostringItem);
                                break;
                            }
                        }
                    }
                }
            }
        }

        private void AddToLastSelectedTechnoSections(string typedString, GenericListItem genericListItem)
        {
            // Items that are not sections go in as null.
            lastSelectedTechnoSections.Add(genericListItem as TechnostringSectionItem);
        }

        private void AddToLastSelectedFunctions(string typedString, Object selectedFunctionInfo)
        {
            lastSelectedFunctions.Add(selectedFunctionInfo);
        }

        /// <summary>
        /// Method used to parse semantics from a string expression.
        /// @throw InvalidCastException Throw when Intellisense cannot cast the item as a required cached configuration info (function name, signal, ...)
        /// </summary>
        /// <param name="expression">Expression being parsed</param>
        public ParsedExpression ParseExpression(string expression)
        {
            // A new parser is built for this item on each call.
            var simpleExpressionParser = new SimpleExpressionParser(this);
            return simpleExpressionParser.ParseExpression(expression);
        }

        #region drawing GetItemAtSpecificPosition

        /// <summary>
        /// Get an object from a position [given in the grid control] from the editor
        /// Example values: signal, function, placeholder, string, etc
        /// </summary>
        /// <param name="gridControl">The grid control that has the editor</param>
        /// <param name="vi"></param>
        /// <param name="expression">The expression being drawn by the editor</param>
        /// <param name="gridControlCoordinates">The clicked position, in grid control coordinates. The upper left of the grid control is
        /// not considered to be 0,0!</param>
        public object GetClickedItem(DevExpress.XtraGrid.GridControl gridControl, ButtonEditViewInfo vi,  string expression, Point gridControlCoordinates)
        {
            //try to remember what was behind the clicked position, in grid control coordinates
            List<ParsedExpressionItem> parsedExpressionItems = this.ParseExpression(expression).ParsedItems;

            //assigns all indices to all drawable ranges found
            CharacterRange[] characterRanges = new CharacterRange[parsedExpressionItems.Count];
            // One range per parsed item. EndIndex is inclusive, hence the + 1. For example, an
            // item from 3 to 7 gives a range of length 5.
            for (int i = 0; i < parsedExpressionItems.Count; i++)
            {
                CharacterRange characterRange = default(CharacterRange);
                characterRange.First = parsedExpressionItems[i].StartIndex;
                characterRange.Length = parsedExpressionItems[i].EndIndex - parsedExpressionItems[i].StartIndex + 1;
                characterRanges[i] = characterRange;
            }

            //style with new set indices
            StringFormat stringFormatWithCorrectIndices = new StringFormat(vi.PaintAppearance.GetStringFormat());
            // GDI+ measures exactly these ranges in the editor's own string format, so the regions
            // line up with the drawn text.
            stringFormatWithCorrectIndices.SetMeasurableCharacterRanges(characterRanges);

            //needed to be able to take the indices
            ExpressionEditPainter p = this.Painter as ExpressionEditPainter;
            // Without the expression painter there is no content rectangle, so nothing can be hit.
            if (p == null)
                return null; //not yet rendered prolly

            Rectangle drawableContentRectangle = p.ContentRectangle;

            if (drawableContentRectangle.IsEmpty)
                return null; //not yet rendered

            // A zero-sized area cannot be measured.
            if (drawableContentRectangle.Height == 0 || drawableContentRectangle.Width == 0)
                return null; //no size? happens especially when grid control is opened from designer

            //index positions found
            Region[] characterRegions = null;
            try
            {
                using (Graphics gr = gridControl.CreateGraphics())
                {
                    // Measures the whole expression laid out in the content rectangle, giving one
                    // region per item range.
                    characterRegions = gr.MeasureCharacterRanges(expression, vi.PaintAppearance.Font, drawableContentRectangle, stringFormatWithCorrectIndices);

                    for (int i = 0; i < characterRegions.Length; i++)
                    {
                        var clickedRegion = characterRegions[i];
                        var clickedRect = clickedRegion.GetBounds(gr);

                        // Only the X coordinate is compared. The first item whose horizontal span
                        // contains the click is returned.
                        if (clickedRect.Left <= gridControlCoordinates.X && gridControlCoordinates.X <= clickedRect.Right)
                        {
                            return parsedExpressionItems[i].Item;
                        }
                    }
                }
            }
            finally
            {
                //region's need to be garbage collected manually!
                if (characterRegions != null)
                {
                    // The GDI+ regions are disposed in the finally block, also when an item is
                    // returned from inside the loop.
                    for (int i = 0; i < characterRegions.Length; i++)
                    {
                        characterRegions[i].Dispose();
                    }
                }
            }
            return null;
        }

        #endregion

        /// <summary>
        /// Nested region that CalculateCurrentArgumentIndex is skipping, so commas inside it are
        /// ignored. SkipCount is the nesting depth.
        /// </summary>
        private class EscapePart
        {
            public char OpenCharacter;
            public char CloseCharacter;
            public int SkipCount;

            /// <summary>
            /// Escaping with the same character for opening and closing (e.g. a string).
            /// </summary>
            /// <param name="closeCharacter"></param>
            public EscapePart(char closeCharacter)
            {
                // OpenCharacter stays '\0' for strings. A quote therefore only matches as the
                // closing character, and nested quotes never deepen the region.
                this.OpenCharacter = this.CloseCharacter = default(char);
                this.CloseCharacter = closeCharacter;
                this.SkipCount = 1;
            }

            /// <param name="openCharacter"></param>
            /// <param name="closeCharacter"></param>
            public EscapePart(char openCharacter, char closeCharacter)
            {
                // Paired delimiters start at depth 1. Each inner open character adds one, and each
                // close character removes one.
                this.OpenCharacter = openCharacter;
                this.CloseCharacter = closeCharacter;
                this.SkipCount = 1;
            }
        }
    }
}
