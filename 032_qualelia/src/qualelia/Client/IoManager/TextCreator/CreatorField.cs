/*
 * Wraps one TextField, a single field of a generated text line, for editing in a grid and for
 * holding its value at runtime. The constructor builds the field's source from the field's type.
 * It then decides IsText, using a signal lookup in the current CIoConfig, and applies the default
 * text as the starting value. Setting Source writes the chosen signal or literal text back into
 * the TextField. UpdateLength derives a field width from the signal's data type or numeric format,
 * and SetCurrentValue pads or cuts each value to exactly that width.
 */
using DevExpress.Data;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraEditors.Repository;
using System;
using System.Collections.Generic;
using qualelia.IoConfiguration;
using System.Windows.Forms;
namespace qualelia.Client.IoManager.TextCreator
{
    class CreatorField
    {
        /// <summary>
        /// Localized type labels: index 0 is the signal entry and index 1 is the text entry.
        /// </summary>
        public static string[] TypeStrings;

        static CreatorField()
        {
            TypeStrings = new string[] {LanguageStrings.GetString("Signal"), LanguageStrings.GetString("Text")};
        }

        /// <summary>
        /// Replaces the combo's items with the two labels. Each item uses the label as both its
        /// value and its caption, with image indexes 0 and 46 of the shared signal image list.
        /// </summary>
        public static void AddComboboxItems(DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox cb)
        {
            cb.SmallImages = SignalTreeImageList.List;

            cb.Items.Clear();

            cb.Items.Add(TypeStrings[0], TypeStrings[0], 0);
            cb.Items.Add(TypeStrings[1], TypeStrings[1], 46);
        }

        protected CIoConfig config;
        protected TextField field;

        public bool IsText;

        public CreatorField(TextField field, CIoConfig config)
        {
            this.field = field;
            this.config = config;
            
            // For a Text field, SignalName holds the literal text, so the source is built from the
            // name alone.
            if (field.Type == TextFieldType.Text)
                source = new CSignalInfo(field.SignalName);
            else source = new CSignalInfo(field.SignalId, field.SignalName);
            // CheckIfText needs config, so it must run after config is assigned. Because
            // bIsDefault starts false, SetCurrentValue(null) always applies the default text here.
            CheckIfText();
            DiagIndex = -1;
            SetCurrentValue(null);
        }

        /// <summary>
        /// IsText for a signal field depends on a lookup in the config, so it is recomputed
        /// whenever the config is swapped.
        /// </summary>
        public void UpdateConfig(CIoConfig config)
        {
            this.config = config;
            CheckIfText();
        }

        public TextField Field
        {
            get
            {
                return this.field;
            }
        }

        public TextFieldType Type
        {
            get
            {
                return this.field.Type;
            }
        }

        private CSignalInfo source;
        /// <summary>
        /// A null value is ignored. Otherwise the field's type, id and name are copied from the
        /// source. For a literal-text source, the name also becomes CurrentValue directly, without
        /// the padding that SetCurrentValue applies.
        /// </summary>
        public CSignalInfo Source
        {
            get
            {
                return source;
            }
            set
            {
                if (value == null)
                    return;
                source = value;

                this.field.Type = source.IsSignal ? TextFieldType.Signal : TextFieldType.Text;
                this.field.SignalId = source.Guid;
                this.field.SignalName = source.Name == null ? "" : source.Name.ToString();
                if (! source.IsSignal)
                    CurrentValue = this.field.SignalName;

                CheckIfText();
            }
        }

        /// <summary>
        /// Text fields show an empty format, and setting a format on them has no effect. Otherwise
        /// the string is parsed into field.Format.
        /// </summary>
        public string FormatString
        {
            get
            {
                return IsText ? "" : this.field.Format.ToString();
            }
            set
            {
                if (!IsText)
                    this.field.Format.Parse(value);
            }
        }

        public int Length
        {
            get
            {
                return this.field.Length;
            }
            set
            {
                this.field.Length = value;
            }
        }

        /// <summary>
        /// A non-signal field is text only when its type is Text. A signal field takes IsText from
        /// the config entry found by its id, and an unknown id counts as not text.
        /// </summary>
        private void CheckIfText()
        {
            if (field.Type != TextFieldType.Signal)
            {
                IsText = (field.Type == TextFieldType.Text);
                return;
            }
            var sig = config.Search(field.SignalId);
            IsText = sig != null ? sig.IsText : false;
        }

        /// <summary>
        /// A literal text field takes the length of its text. For a text signal, CharArray and
        /// TechnoString get 64 and other types get their string length; that value is applied only
        /// when it is positive, otherwise the length stays as it was. An unknown signal also leaves
        /// the length unchanged.
        /// </summary>
        public void UpdateLength()
        {
            if (field.Type == TextFieldType.Text)
                field.Length = field.SignalName.Length;
            else if (field.Type == TextFieldType.Signal)
            {
                var sig = config.Search(field.SignalId);
                if (sig != null && sig.IsText) //text signal
                {
                    int max;
                    if(sig.DataType == DataType.CharArray || sig.DataType == DataType.TechnoString)
                        max = 64; //no clue if this is good, but it would be a pity to choose 100!
                    else
                        max = sig.DataType.GetStringLength();
                    if(max > 0)
                    {
                        field.Length = max;
                        return;
                    }
                }

                //numeric signal
                else if (sig != null) // if know datatype
                {
                    var format = field.Format;
                    // Example: NrDigits 5 and NrDecimals 2 give 5+1 = 6, plus 2+1 = 3 for the
                    // decimals and separator, so 9.
                    int length = format.NrDigits + 1;
                    if (format.NrDecimals > 0)
                        length += format.NrDecimals + 1; //decimal separator

                    // Binary and Hex override the computed width: Binary is 1, and Hex is 1 for
                    // Bool or the data type's size otherwise.
                    if (format.FormatType == CustomTechnoFormatType.Binary)
                        length = 1;
                    else if (format.FormatType == CustomTechnoFormatType.Hex)
                        length = sig.DataType == DataType.Bool ? 1 : sig.DataType.GetSize();

                    field.Length = length;
                }
            }
        }

        #region Runtime Data
        public int DiagIndex;
        public string CurrentValue;
        protected bool bIsDefault;

        /// <summary>
        /// A null text selects the field's default text. A repeated null while the default is
        /// already active returns early. Any non-null text clears the default flag. Example with
        /// Length 5: "ab" becomes "ab   " and "abcdefg" becomes "abcde".
        /// </summary>
        public void SetCurrentValue(string text)
        {
            //is it text or default?
            if (text == null) //default
            {
                //already set default?
                if (bIsDefault) return;
                text = field.DefaultText;
                bIsDefault = true;
            }
            else //text
            {
                bIsDefault = false;
            }

            //set runtime value
            CurrentValue = text;

            //adjust to specific length
            if (CurrentValue.Length < Length)
                CurrentValue = CurrentValue.PadRight(Length);
            else if (CurrentValue.Length > Length)
                CurrentValue = CurrentValue.Substring(0, Length);

        }

        #endregion Runtime Data
    }
}
