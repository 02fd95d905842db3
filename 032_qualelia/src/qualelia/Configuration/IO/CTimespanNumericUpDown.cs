using System;
using System.Windows.Forms;

namespace qualelia.Configuration.IO
{
    /// <summary>
    /// Numeric spin control to set a time expressed as hours:minutes:seconds like 10:23:40
    /// </summary>
    public class CTimespanNumericUpDown : NumericUpDown
    {
        /// <summary>
        /// 0 = hours, 1 = minutes, 2 = seconds. The text offset is 3 * segment, so segment 1
        /// selects "23" in "10:23:40".
        /// </summary>
        private int _curSegment;
        private bool _roundValues;

        /// <summary>
        /// Init.
        /// </summary>
        public CTimespanNumericUpDown()
        {
            _roundValues = true;
            MouseClick += SelectToClosestSegment;
        }

        /// <summary>
        /// Round values to multiples of the increment.
        /// </summary>
        public bool RoundValues
        {
            get { return _roundValues; }
            set { _roundValues = value; }
        }

        /// <summary>
        /// Get/set operation.
        /// </summary>
        public TimeSpan TimeSpanValue
        {
            get
            {
                // Value holds total seconds; the fractional part is dropped.
                return TimeSpan.FromSeconds((int)this.Value);
            }
            set
            {
                // Fractional seconds are truncated. The result must lie within Minimum..Maximum,
                // or NumericUpDown throws.
                this.Value = (int)value.TotalSeconds;
            }
        }

        private const int C_HOURS = 0;
        private const int C_MIN = 1;
        private const int C_SECONDS = 2;

        /// <summary>
        /// Updates text box to current value.
        /// </summary>
        protected override void UpdateEditText()
        {
            if (UserEdit)
                ParseEditText();

            int val = (int)Value;
            // Example: 37420 gives "10:23:40".
            this.Text = $"{val / 3600:D2}:{val % 3600 / 60:D2}:{val % 60:D2}";
            this.editBox.SelectionStart = 3 * _curSegment;
            this.editBox.SelectionLength = 2;
            if (this.ContainsFocus)
                this.editBox.Focus();
        }
        /// <summary>
        /// Increments the value by the set increment (like clicking arrow up).
        /// </summary>
        public override void UpButton()
        {
            if (UserEdit)
                ParseEditText();

            SelectiveUpDown(+1);
        }

        private void SelectiveUpDown(int dir)
        {
            this.SelectClosestSegment();
            int inc = (int)this.Increment;

            if (_roundValues)
            {
                // Example with Increment 300 and Value 400: up steps by 200 to 600, and down steps
                // by 100 to 300. An aligned value steps by the full increment.
                int remainder = (int)this.Value % inc;
                if (dir > 0)
                    inc -= remainder;
                else if (remainder != 0)
                    inc = remainder;
            }

            // The step is at least one unit of the selected segment, so in the hours segment it is
            // at least 3600 and the rounding above has no effect.
            if (_curSegment == C_HOURS)
                inc = Math.Max(inc, 3600);
            else if (_curSegment == C_MIN)
                inc = Math.Max(inc, 60);
            else
                inc = Math.Max(inc, 1);

            dir *= inc;
            this.Value = Math.Min(this.Maximum, Math.Max(this.Minimum, this.Value + dir));

            this.UpdateEditText();
        }
        /// <summary>
        /// Decrements the value by the set increment (like clicking arrow down).
        /// </summary>
        public override void DownButton()
        {
            if (UserEdit)
                ParseEditText();

            SelectiveUpDown(-1);
        }

        /// <summary>
        /// Eventhandler for Mouse Click. Determines carrots closest to seconds, minutes or hours and updates
        /// highlighted segment.
        /// </summary>
        private void SelectToClosestSegment(object sender, MouseEventArgs e)
        {
            SelectClosestSegment();
            this.editBox.SelectionStart = 3 * this._curSegment; ;
            this.editBox.SelectionLength = 2;
        }

        /// <summary>
        /// Determines Segment in which the carret is located.
        /// </summary>
        private int SelectClosestSegment()
        {
            int curCursorPos = this.editBox.SelectionStart;

            // Caret 0-2 is hours, 3-5 is minutes, 6 and after is seconds, matching "HH:MM:SS".
            if (curCursorPos < 3)
                _curSegment = C_HOURS;
            else if (curCursorPos < 6)
                _curSegment = C_MIN;
            else
                _curSegment = C_SECONDS;

            return _curSegment;
        }

        /// <summary>
        /// TextBox Control for parent class.
        /// </summary>
        private TextBox editBox
        {
            get
            {
                // Relies on child index 1 of the base control being its TextBox; the cast throws
                // otherwise.
                return (TextBox)Controls[1];
            }
        }
        /// <summary>
        /// Parse text from textbox when textbox content is edited by user.
        /// </summary>
        private void ParseEditText()
        {
            // Text that does not have exactly three parts, or that has a part that is not an
            // integer, is dropped, and the old value is redisplayed.
            string[] time = this.editBox.Text.Split(':');
            if(time.Length != 3)
            {
                this.UserEdit = false;
                return;
            }

            int value = 0;
            for(int i = 0; i < time.Length; i++)
            {
                int parsedCurrent = 0;
                if (!int.TryParse(time[i], out parsedCurrent))
                {
                    this.UserEdit = false;
                    return;
                }
                // Example: "10:23:40" gives (10*60+23)*60+40 = 37420.
                value *= 60;
                value += parsedCurrent;
            }

            // With rounding on, typed values that are not a multiple of Increment are rejected
            // rather than rounded.
            if(this._roundValues && value % this.Increment != 0)
            {
                this.UserEdit = false;
                return;
            }

            this.UserEdit = false;
            this.Value = Math.Min(this.Maximum, Math.Max(this.Minimum, value));
        }
    }
}
