/*
 * Extends NumericUpDown so an address can be shown and typed in octal as well as in decimal or
 * hexadecimal. Hexadecimal uses the base control's own Hexadecimal flag, and decimal keeps the
 * base behaviour. For octal, the text validation and formatting hooks are overridden to convert
 * with base 8, the keys 8 and 9 are blocked, and pending typed text is committed before the up and
 * down buttons step.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using qualelia.IoConfiguration;

namespace qualelia.Plugins.Mitsubishi
{
    /// <summary>
    /// Listing ISupportInitialize again makes calls through that interface, like the casts in
    /// designer code, reach the new BeginInit and EndInit below instead of the base ones.
    /// </summary>
    public class MelsecOperandEditor : NumericUpDown, System.ComponentModel.ISupportInitialize
    {
        /// <summary>
        /// Set between BeginInit and EndInit so octal text updates are skipped while properties are
        /// still being assigned.
        /// </summary>
        protected bool startup;                                 //true if still in startup events.
        /// <summary>
        /// Set by OnValueChanged so the next octal UpdateEditText rewrites the text even when the
        /// box is empty.
        /// </summary>
        protected bool userChangedValue;                        //true when the value was changed
        protected MelsecAddressMode addressMode = MelsecAddressMode.Decimal;    //Value display mode


        public MelsecOperandEditor()
        {
        }

        //current Display mode
        public MelsecAddressMode AddressMode
        {
            get
            {
                return addressMode;
            }
            set
            {
                if (addressMode == value)
                    return;

                addressMode = value;
                if (addressMode == MelsecAddressMode.Hexadecimal)
                    Hexadecimal = true;
                else
                    Hexadecimal = false;

                // Redisplays the current Value in the new base.
                UpdateEditText();
            }
        }

        protected override void OnTextBoxKeyPress(object sender,
                                     KeyPressEventArgs e)
        {
            // Call the OnKeyPress method inherited from NumericUpDown.
            base.OnTextBoxKeyPress(sender,e);
            // In octal mode the digits 8 and 9 are rejected at the keystroke; other keys follow
            // the base class rules.
            if (addressMode == MelsecAddressMode.Octal)
            {
                if (e.KeyChar == '8' || e.KeyChar == '9')
                    e.Handled = true;
            }
        }

        protected decimal ValidateValue(decimal d)
        {
            if (d < Minimum)
                d = Minimum;
            if (d > Maximum)
                d = Maximum;
            return d;
        }

        protected void ValidateOctal()
        {
            try
            {
                if (!String.IsNullOrEmpty(Text))
                {
                    // Text is read as base 8 and clamped, e.g. "17" gives 15, and "200000" (65536)
                    // gives 65535 with the designer's maximum; text that does not parse leaves
                    // Value unchanged.
                    Value = ValidateValue(Convert.ToDecimal(Convert.ToInt32(Text, 8)));
                }
            }//try
            catch
            {
            }//catch
            finally
            {
                // Clearing UserEdit even after a failed parse marks the typed text as handled, so
                // it is not parsed again.
                UserEdit = false;
            }//finally
        }//ValidateOctal

        protected override void ValidateEditText()
        {
            // Validate when edit Text should be validated as integer
            if (addressMode != MelsecAddressMode.Octal)
            {
                base.ValidateEditText();
                return;
            }

            //Do octal edit validation
            // Validate and update text.
            ValidateOctal();
            // Rewrites the text from Value, which also replaces input that failed to parse.
            UpdateEditText();

        }//ValidateEditText

        protected override void UpdateEditText()
        {
            // if base class editing, leave
            if (!(addressMode == MelsecAddressMode.Octal))
            {
                base.UpdateEditText();
                return;
            }

            //octal operand editing
            if (startup) // ignore during startup
                return;

            // Pending typed text is committed first so it is not overwritten by the previous
            // Value.
            if (UserEdit)
                ValidateOctal();
            // An empty box stays empty unless Value itself has changed.
            if (userChangedValue || !String.IsNullOrEmpty(Text))
            {
                userChangedValue = false;
                // Marks the assignment as internal so the base class does not take it as a user
                // edit; e.g. a Value of 15 is shown as "17".
                ChangingText = true;
                Text = Convert.ToString(Convert.ToInt32(Value), 8);
            }
        }

        public override void DownButton()
        {
            if (addressMode == MelsecAddressMode.Octal)
            {
                // Typed octal text is committed first so the step starts from it; with the default
                // increment of 1, typing "17" and then pressing Up gives 16, shown as "20".
                if (UserEdit)
                    ValidateOctal();
            }

            base.DownButton();
        }

        public override void UpButton()
        {
            if (addressMode == MelsecAddressMode.Octal)
            {
                if (UserEdit)
                    ValidateOctal();
            }
            base.UpButton();
        }

        public new void BeginInit()
        {
            base.BeginInit();
            startup = true;
        }

        public new void EndInit()
        {
            base.EndInit();
            startup = false;
        }

        protected override void OnValueChanged(EventArgs e)
        {
            base.OnValueChanged(e);
            userChangedValue = true;
        }
    }
}
