/*
 * An axis tick that pairs an integer pixel position with a value on the data scale and a label
 * held as a UserString. The scale classes create ticks while computing an axis and later replace
 * each label with a fixed formatted string. Ticks compare by their data value, so a list of them
 * can be ordered with the standard sort regardless of pixel direction.
 */
using System;

using qualelia.View.Utility.UserStrings.UI;

namespace FlexibleDiagram
{
    //tick
    internal class DoubleTick : IComparable<DoubleTick>, IComparable
    {
        public int pos;                         //tick position
        private UserString userString;        //fixed User String which can be constant or dictionary item
        private double valuePos;                //tick position as number in the data scale
        public bool drawTick;                   //this is used if only the label should be drawn and no vertical line

        public double Harmonic;                 //this is used to draw the correlation between ticks on the left and right side.

        #region C-Tors
        /// <summary>
        /// The default constructor leaves pos and valuePos at 0 and drawTick false, whereas every
        /// other constructor goes through Init and sets drawTick to true.
        /// </summary>
        public DoubleTick()
        {
            userString = UserString.FromString("");
            Harmonic = -1;
        }

        public DoubleTick(int pos, double value, UserString label)
        {
            Init(pos, value, label);
        }

        public DoubleTick(int pos, double value, string fixedLabel)
        {
            Init(pos, value, UserString.FromString(fixedLabel));
        }

        private void Init(int pos, double value, UserString label)
        {
            // A null label falls back to the value's ToString in the current culture, so 2.5
            // becomes "2.5" or "2,5" depending on the thread culture.
            if (label == null)
            {
                userString = UserString.FromString(value.ToString());
            }
            else
            {
                userString = label;
            }
            this.drawTick = true;
            this.pos = pos;
            this.valuePos = value;
            this.Harmonic = -1;
        }
        #endregion

        /// <summary>
        /// A tick is hidden only when its label is a dictionary lookup whose content is empty; a
        /// fixed label counts as visible even when it is the empty string.
        /// </summary>
        public bool Visible
        {
            get
            {
                return !userString.UseDictionary || (userString.Content != "");
            }
        }

        #region Properties
        
        public UserString Label
        {
            get { return userString; }
            set { userString = value; }
        }

        
        public string FixedLabel
        {
            get { return userString.Content; }
        }
        #endregion

        #region IComparable<DoubleTick> Members
        /// <summary>
        /// Orders by data value, not by pixel. A null other throws NullReferenceException, and the
        /// object overload below passes null for any argument that is not a DoubleTick, so it
        /// throws for those as well.
        /// </summary>
        public int CompareTo(DoubleTick other)
        {
            return this.valuePos.CompareTo(other.valuePos);
        }
        #endregion

        #region IComparable Members
        public int CompareTo(object other)
        {
            DoubleTick otherTick = other as DoubleTick;
            return this.CompareTo(otherTick);
        }
        #endregion
         

        public void UpdateFixedLabel(string t)
        {
            userString = UserString.FromString(t);
        }

        #region position stuff

        /// <summary>
        /// Exposes the same valuePos field. The logarithmic scale stores the real value here, not
        /// its exponent.
        /// </summary>
        public double RelativePosition
        {
            get { return valuePos; }
            set { valuePos = value; }
        }

        #endregion

        #region Cloning
        /// <summary>
        /// The copy shares the same UserString instance rather than a copy of it. drawTick is not
        /// carried over: Init sets it to true.
        /// </summary>
        public DoubleTick Clone()
        {
            return new DoubleTick(this.pos, this.valuePos, this.userString) { Harmonic = this.Harmonic };
        }
        #endregion

        #region Stringifying
        public override string ToString()
        {
            return "Tick: " + this.userString.ToString() + " Position: " + this.valuePos.ToString();
        }
        #endregion
    }
}
