using System;

namespace cytaRio.Shared.Inspectra
{
    public class CycleBandValues
    {
        public double Value { get; set; }
        public double Limit1 { get; set; }
        public double Limit2 { get; set; }
        public TeachReferenceValues ReferenceValues;

        /// <summary>
        /// Even event numbers use Limit1 and odd ones Limit2; InjectLimit stores limits by the same
        /// rule, so the two must stay in step.
        /// </summary>
        public double GetLimit(int eventNumber)
        {
            if (eventNumber % 2 == 0)
            { // event number even -> Limit1
                return Limit1;
            }
            // event number odd -> Limit2
            return Limit2;
        }
        public bool GetEventValue(int eventNumber)
        {
            double Limit = GetLimit(eventNumber);
            bool bLower = (CycleTeachEventNumbers.Instance.GetEventType(eventNumber) == BandEventType.LOW);
            double validatedValue = GetValidatedValue(eventNumber, bLower);
            if (bLower)
            {
                return validatedValue < Limit;
            }
            else
            {
                return validatedValue > Limit;
            }
        }

        /// <summary>
        /// A NaN value is replaced by the extreme that can never trigger the event: MaxValue is
        /// never below a low limit, MinValue never above a high one.
        /// </summary>
        private double GetValidatedValue(int eventNumber, bool bLower)
        {
            if (!double.IsNaN(Value))
            {
                return Value;
            }
            if (bLower)
            {
                return double.MaxValue; // Values are only stored for high limits typically -> so the GUI displays 'less than' correctly with Double.MaxValue
            }
            else
            {
                return double.MinValue; // Values are only stored for low limits typically -> so the GUI displays 'greater than' correctly with Double.MinValue
            }
        }

        /// <summary>
        /// Percent by which the value passes the limit, positive when the event fires and 0
        /// otherwise. Example: high limit 50, value 60 gives (60 - 50) * 100 / 50 = 20. A zero
        /// limit returns 0 to avoid dividing by zero.
        /// </summary>
        public double GetPercentualDifference(int eventNumber)
        {
            if (!GetEventValue(eventNumber))
            {
                return 0;
            }

            double Limit = (eventNumber % 2 == 0) ? Limit1 : Limit2; // event number even -> Limit1, event number odd -> Limit2
            bool bLower = (CycleTeachEventNumbers.Instance.GetEventType(eventNumber) == BandEventType.LOW);
            double Diff;
            if (bLower)
            {
                Diff = Limit - GetValidatedValue(eventNumber, bLower);
            }
            else
            {
                Diff = GetValidatedValue(eventNumber, bLower) - Limit; //high limit event
            }

            if (Limit == 0)
            {
                return 0;
            }

            return Diff * 100 / Math.Abs(Limit);
        }


    }
}
