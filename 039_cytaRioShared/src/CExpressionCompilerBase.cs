/*
 * Compiles expression strings into expression items and resolves placeholder names for them.
 * CExpressionCompilerBase creates its ExpressionManager with itself as the IChannelDataStore, and
 * derived classes supply the channel lookups and the signal dictionary. A static counter hands
 * each compiler a run number. Each ExpressionInfo records the run it was last compiled in, so
 * CompileExpression skips work until Init or CompileVirtualSignal draws a new number.
 * ExpressionInfo holds the text, the result and the error state, and may rename or activate its
 * attached signal when the text changes. CExpressionInfoConverter builds an ExpressionInfo from a
 * plain string.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.Threading;
using System.Reflection;
using System.ComponentModel;
using qualelia;
using qualelia.Expressions;
using qualelia.Expressions.Data;
using cytaRio.Shared;
using cytaRio.Shared.Inspectra;

namespace cytaRio.Shared
{
    public abstract class CExpressionCompilerBase : IChannelDataStore
    {
        protected IConfig config;
        /// <summary>
        /// Run number of this compiler, stamped onto ExpressionInfo.LastCompileRun and compared
        /// there to decide whether a compile can be skipped.
        /// </summary>
        protected int lastCompileRun = 0;
        /// <summary>
        /// Shared by every compiler instance and bumped with Interlocked, so two compilers
        /// initialised on different threads still get distinct run numbers.
        /// </summary>
        protected static int globalCompileRun = 0;

        protected ExpressionManager exprManager;

        protected List<PlaceholderDefinition> placeholderDefinitions;

        protected InspectraProfileBase profile;
        protected bool allowUnusedSpecialPlaceholders;

        protected ExpressionInputFilter inputFilter;

        protected bool useCheckCircRefChannelData;

        /// <summary>
        /// Reset to null by Init and UpdateIoConfiguration; derived classes rebuild it through
        /// CreateSignalDictionary.
        /// </summary>
        protected System.Collections.Hashtable signalDict = null;
        abstract public bool Offline { get; }

        abstract public IChannelData SearchChannel( string id );
        abstract public IChannelData GetTimeChannel();
        abstract public IChannelData SearchTextChannel(string id);
        abstract protected void CreateSignalDictionary();

        public CExpressionCompilerBase(IConfig ioconfig)
        {
            // Init runs first, so placeholderDefinitions stays null until Profile is assigned, and
            // unused special placeholders are accepted by default.
            Init(ioconfig);
            placeholderDefinitions = null;
            AllowUnusedSpecialPlaceholders = true;
        }


        public void Init( IConfig ioconfig )
        {
	        config = ioconfig;

            signalDict = null;
	        exprManager = new ExpressionManager( this );

	        // A fresh run number makes every ExpressionInfo compiled before no longer match, so
	        // each one is compiled again on its next CompileExpression call.
	        lastCompileRun = Interlocked.Increment( ref globalCompileRun );
        }


        /// <summary>
        /// Lookups run in a fixed order and the first accepted match wins: band, marker and
        /// computation placeholders of the profile, then the placeholder list, compared
        /// case-insensitively, then the FMax and Speed names. A filter that reports
        /// PlaceholdersSupported false makes every name return null.
        /// </summary>
        public virtual IChannelData SearchPlaceholder(string name)
        {
            if (inputFilter != null)
            {
                // check placeholders supported filter flag
                if (!inputFilter.PlaceholdersSupported)
                    return null;
            }

            // first search in inspectra profile, if available
            if (profile != null)
            {
                // first search for band placeholders
                CInspectraBand band = null;
                // Both values only start the ref arguments, because C# requires ref arguments to
                // be assigned.
                SpecialPlaceholderType spt = SpecialPlaceholderType.Center;
                bool skipLast = false;
                ExpressionInfo expr = BandPlaceholderDefinition.ParseIdToExpressionInfo(name, profile, ref band, ref spt, ref skipLast);
                
                if (band != null)
                {
                    // A band is accepted only if it is used or unused ones are allowed. When a
                    // filter is set, Center and Delta also need CenterDeltaPlaceholdersSupported,
                    // and Peak, PeakFrequency, RMS, PeakPhase and Crest need
                    // ResultPlaceholdersSupported. For example, an RMS name under a filter without
                    // result support is rejected here.
                    if ((band.IsUsed || AllowUnusedSpecialPlaceholders) &&
                       ((spt != SpecialPlaceholderType.Center && spt != SpecialPlaceholderType.Delta) || inputFilter == null || inputFilter.CenterDeltaPlaceholdersSupported) &&
                       ((spt != SpecialPlaceholderType.Peak && spt != SpecialPlaceholderType.PeakFrequency && spt != SpecialPlaceholderType.RMS && spt != SpecialPlaceholderType.PeakPhase && spt != SpecialPlaceholderType.Crest) || inputFilter == null || inputFilter.ResultPlaceholdersSupported))
                    {
                        // Types that RequiresExpression does not flag are accepted even when no
                        // expression was parsed.
                        if (!SpecialPlaceholderDefinition.RequiresExpression(spt) || expr != null)
                        {
                            // The lookup marks the band for calculation as a side effect, so
                            // merely resolving its name during compilation enables it.
                            band.ForceCalculation = true;
                            return new DummyBandPlaceholderChannelData(band, spt);
                        }
                    }
                }

                // If the band parse returned an expression but the band was rejected, expr is not
                // null. The marker and computation parses are then skipped and the search goes
                // straight to the placeholder list.
                if (expr == null)
                {
                    // then for marker placeholders
                    CInspectraMarker marker = null;
                    expr = MarkerPlaceholderDefinition.ParseIdToExpressionInfo(name, profile, ref marker, ref spt, ref skipLast);

                    if (marker != null)
                    {
                        // Markers always need a parsed expression and are checked only against
                        // Center/Delta support, not result support.
                        if ((marker.IsUsed || AllowUnusedSpecialPlaceholders) &&
                            expr != null && 
                           ((spt != SpecialPlaceholderType.Center && spt != SpecialPlaceholderType.Delta) || inputFilter == null || inputFilter.CenterDeltaPlaceholdersSupported))
                        {
                            return new DummyMarkerPlaceholderChannelData(marker, spt);
                        }
                    }
                }

                if (expr == null)
                {
                    // then for computation result placeholders
                    Computation computation = null;
                    expr = ComputationPlaceholderDefinition.ParseIdToExpressionInfo(name, profile, ref computation, ref spt, ref skipLast);

                    if (computation != null)
                    {
                        // Computations match only as AnalogSignal or DigitalSignal and, when a
                        // filter is set, need result placeholder support.
                        if (
                            expr != null &&
                            (spt == SpecialPlaceholderType.AnalogSignal || spt == SpecialPlaceholderType.DigitalSignal) &&
                            (inputFilter == null || inputFilter.ResultPlaceholdersSupported))
                        {
                            return new DummyComputationPlaceholderChannelData(computation, spt);
                        }
                    }
                }

            }

            // search other placeholders
            if (placeholderDefinitions == null)
                return null;

            // The returned channel data carries the defined spelling, not the name as typed, since
            // the match ignores case.
            foreach(PlaceholderDefinition i in placeholderDefinitions) 
            {
                if (string.Compare(i.PlaceholderString, name, true) == 0)
                    return new qualelia.Expressions.Data.PlaceholderChannelData(i.PlaceholderString);
            }

            // Check for other special placeholders
            if (inputFilter == null || inputFilter.SpecialPlaceholdersSupported)
            {
                if (string.Compare(PlaceholderDefinition.FMaxPlaceholderName, name, true) == 0)
                {
                    return new PlaceholderChannelData(name);
                }

                if (string.Compare(PlaceholderDefinition.SpeedPlaceholderName, name, true) == 0)
                {
                    return new PlaceholderChannelData(name);
                }
            }

            return null;
        }


        /// <summary>
        /// Passing bClearSignalCache forces the reset even for the same config object.
        /// lastCompileRun is left unchanged, so expressions already stamped with the current run
        /// are still skipped by CompileExpression unless compiling is forced.
        /// </summary>
        public virtual void UpdateIoConfiguration(IConfig newConfig, bool bClearSignalCache)
        {
            if (config != newConfig || bClearSignalCache) 
            {
                 signalDict = null;
            }

            config = newConfig;
        }


        /// <summary>
        /// Fills Errorpos, TypeOk, CompiledExpression and CompileError on info. With bCompileAlways
        /// the run stamp is neither checked nor written.
        /// </summary>
        public void CompileExpression(ExpressionInfo info, bool bDigitalExpected, bool bCompileAlways)
        {
            if (!bCompileAlways)
            {
                if (info.LastCompileRun == lastCompileRun)
                {
                    return; // "Compile state" still valid, no need to compile again
                }

                // The stamp is set before compiling, so an expression that fails is not retried
                // within the same run either.
                info.LastCompileRun = lastCompileRun;
            }
            //
            // compile output expressions
            //
            if (info.Expression.Length == 0)
            {
                // empty channel
                info.Errorpos = -1;
                // An empty expression counts as valid with no compiled item. Because
                // UpdateExpression trims, text made only of whitespace lands here too.
                info.TypeOk = true;
                info.CompiledExpression = null;
                info.CompileError = null;
                return;
            }

            try
            {
                ExpressionException ex = null;
                
                // The manager reports syntax errors through ex instead of throwing. Exceptions
                // that are thrown are handled by the catch below.
                IExpressionItem expr = exprManager.Compile( info.Expression, ref ex);

                if (ex == null)
                {
                    info.Errorpos = -1;
                    // A successful compile of the wrong kind, digital versus analog, is kept but
                    // flagged with TypeOk false.
                    info.TypeOk = (expr.Digital == bDigitalExpected);
                    info.CompiledExpression = expr;
                    info.CompileError = null;

                }
                else
                {
                    info.Errorpos = ex.ErrorPos;
                    info.TypeOk = true;
                    info.CompiledExpression = null;

                    // A negative position yields no message. For position 5, the resource text is
                    // formatted with 5 and any SpecificMessage is appended on a new line.
                    if (ex.ErrorPos >= 0)
                    {
                        string msg = string.Format(cytaRio.Shared.Properties.Resources.ExpressionErrorAtPos, ex.ErrorPos);
                        if (string.IsNullOrEmpty(ex.SpecificMessage))
                        {
                            info.CompileError = msg;
                        }
                        else
                        {
                            info.CompileError = msg + "\r\n" + ex.SpecificMessage;
                        }
                    }
                    else
                    {
                        info.CompileError = null;
                    }
                }
            }
            catch ( Exception ex )
            {
                // Thrown exceptions are reported at position 0 with the exception message as the
                // error text.
                info.Errorpos = 0;
                info.TypeOk = true;
                info.CompiledExpression = null;
                info.CompileError = ex.Message;
            }
        }

        /// <summary>
        /// Draws a new run number before compiling, which also invalidates every other
        /// ExpressionInfo cached against this compiler.
        /// </summary>
        public void CompileVirtualSignal(ExpressionInfo info, bool bDigitalExpected)
        {
            lastCompileRun = Interlocked.Increment(ref globalCompileRun);
            CompileExpression(info, bDigitalExpected, false);
        }

        public IConfig GetConfig()
        {
            return config;
        }

        private void UpdatePlaceholders( List<PlaceholderDefinition> placeholders )
        {
            this.placeholderDefinitions = placeholders;
        }

        public InspectraProfileBase Profile
        {
            set
            {
                // Assigning null installs an empty list rather than null, so the FMax and Speed
                // names become searchable.
                profile = value;
                if (profile != null)
                {
                    UpdatePlaceholders(profile.Placeholders);
                }
                else
                {
                    UpdatePlaceholders(new List<PlaceholderDefinition>());
                }
            }
            get
            {
                return profile;
            }
        }

        public bool AllowUnusedSpecialPlaceholders
        {
            get
            {
                return allowUnusedSpecialPlaceholders;
            }
            set
            {
                allowUnusedSpecialPlaceholders = value;
            }
        }

        /// <summary>
        /// Forwards to the current ExpressionManager. Init creates a new manager, so a value set
        /// here applies only to the manager that exists at that time.
        /// </summary>
        public IFilterFunctions FilterFunctions
        {
            get { return exprManager.FilterFunctions; }
            set { exprManager.FilterFunctions = value; }
        }

        /// <summary>
        /// Null means no restriction: every placeholder kind checked in SearchPlaceholder is then
        /// allowed.
        /// </summary>
        public ExpressionInputFilter InputFilter
        {
            get
            {
                return inputFilter;
            }
            set
            {
                inputFilter = value;
            }
        }

        public bool CheckCircReferences
        {
            get
            {
                return useCheckCircRefChannelData;
            }
            set
            {
                useCheckCircRefChannelData = value;
            }
        }
    }


    /// <summary>
    /// Signal and CompiledExpression are not serialized. The text, error position, type flag, error
    /// message and run number are.
    /// </summary>
    [Serializable]
    [TypeConverter(typeof(CExpressionInfoConverter))]
    [Obfuscation]
    public class ExpressionInfo
    {
        public int Errorpos, LastCompileRun;
        public bool TypeOk;

        [NonSerialized]
        public ISignal Signal;
        public string CompileError;
        [NonSerialized]
        public IExpressionItem CompiledExpression;

        protected string expression;

        public ExpressionInfo(ISignal signal, string expr, int errPos, bool typeOk)
        {
            this.Signal = signal;
            Expression = expr;
            Errorpos = errPos;
            TypeOk = typeOk;

            CompileError = null;
            // Run numbers from Interlocked.Increment on a counter starting at 0 begin at 1, so -1
            // never matches and the first CompileExpression always compiles.
            LastCompileRun = -1;
        }

        public ExpressionInfo(ISignal signal, string expr)
        {
            this.Signal = signal;
            Expression = expr;
            Errorpos = -1;
            TypeOk = true;

            CompileError = null;
            LastCompileRun = -1;
        }

        public override string ToString()
        {
           return Expression;
        }

        public string Expression
        {
            get { return expression; }
            set { UpdateExpression(value, true); }
        }

        /// <summary>
        /// This function update the expression and may update the associated signal too
        /// - if signal name is the same as the old expression, signal is set to the new expression string (as expected in Analysis module)
        /// - if expression equals to the signal name, set Active flag (as expected in Analysis module)
        /// </summary>
        /// <param name="value">new signal expression</param>
        /// <param name="bUpdatingSignalAllowed">signal name/active flag may be updated</param>
        public void UpdateExpression(string value, bool bUpdatingSignalAllowed)
        {
            // The previous text is captured first because the signal update below compares the
            // signal name against it.
            string oldExpression = (expression != null) ? expression : string.Empty;

            expression = (value != null) ? value.Trim() : string.Empty;

            // Outer quotes are removed only when the quoted text contains a bracket or
            // parenthesis. For example, "a[1]" in quotes becomes a[1], while "abc" in quotes keeps
            // its quotes.
            if (expression.StartsWith("\"") && expression.EndsWith("\""))
            {
                if (expression.Contains('[') || expression.Contains(']') || expression.Contains('(') || expression.Contains(')'))
                {
                    // remove the quotation marks
                    expression = expression.Remove(0, 1);
                    expression = expression.Substring(0, expression.Length - 1);
                }
            }

            if (bUpdatingSignalAllowed)
            {
                ISignal2 signal2 = Signal as ISignal2;
                if (signal2 != null)
                {
                    // update signal as well
                    if (string.Compare(Signal.Name, oldExpression, true) == 0)
                    {
                        // name changes with expression
                        signal2.Name = expression;
                    }
                    // This comparison is case-sensitive while the name check above is not, so a
                    // change in letter case alone still sets Active, true for non-empty text.
                    if (string.Compare(expression, oldExpression) != 0)
                    {
                        // new expression -> active
                        signal2.Active = expression.Length > 0;
                    }
                }
            }
        }

        /// <summary>
        /// The copy drops CompileError and CompiledExpression and starts with LastCompileRun -1, so
        /// it is compiled again on first use. Passing Expression through the setter re-runs the
        /// quote handling; the shared Signal is attached only afterwards, so its name and Active
        /// flag are left unchanged.
        /// </summary>
        public ExpressionInfo Clone()
        {
            ExpressionInfo clone = new ExpressionInfo(null, Expression, Errorpos, TypeOk);
            clone.Signal = Signal;
            return clone;
        }


    }

    /// <summary>
    /// Lets designers and property grids turn a string into an ExpressionInfo. Other source types
    /// are left to the base TypeConverter.
    /// </summary>
    public class CExpressionInfoConverter : TypeConverter
    {
        public CExpressionInfoConverter()
            : base()
        {
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            if (sourceType == typeof(string))
            {
                return true;
            }

            return base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            string s = value as string;
            if (s == null)
            {
                return base.ConvertFrom(context, culture, value);
            }

            // Built without a signal, so the Expression setter has no signal to rename or
            // activate; Errorpos starts at -1 and TypeOk at true.
            return new ExpressionInfo(null, s);
        }
    }

    public class AlviTroLocalizer
    {
        /// <summary>
        /// A single static instance built from the two strings when the class is first used; the
        /// field is public and writable, so any code can replace it.
        /// </summary>
        public static global::qualelia.Utility.GenericLocalizer instance = new global::qualelia.Utility.GenericLocalizer("alviTro", "cytaRio.Shared.Properties.Resources");
    }

    public class CProtectionVersion
    {
        public static byte ProtectionVersionByte = 49;
    }

}
