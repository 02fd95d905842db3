using System.Windows.Forms;

/// <summary>
/// Custom Windows.NumericUpDown that allows you to change Increment based
/// on the numeric's current value and value to be incremented.
/// Quick and simple.
/// </summary>
public class AdjustableNumericUpDown : NumericUpDown {
    /// <summary>
    /// Only one handler list is kept here. A handler may rewrite the step before the value changes.
    /// </summary>
    private ibamn beforeIncrement;

    public event ibamn BeforeIncrement {
        add {
            beforeIncrement += value;
        }
        remove {
            beforeIncrement -= value;
        }
    }

    /// <summary>
    /// Whatever step the handler returns stays in Increment, so later clicks and keys use it until
    /// it is changed again.
    /// </summary>
    public override void UpButton() {
        if (beforeIncrement != null) {
            // Casting to int drops any fractional part of Value and Increment.
            UpDownEventArgs udarg = new UpDownEventArgs((int)Value, (int)Increment);
            beforeIncrement(this, udarg);
            Increment = udarg.Increment;
        }
        base.UpButton();
    }

    public override void DownButton() {
        if (beforeIncrement != null) {
            // Down clicks pass a negative step and negate the reply, so a handler works with
            // signed steps in both directions.
            UpDownEventArgs udarg = new UpDownEventArgs((int)Value, (int)-Increment);
            beforeIncrement(this, udarg);
            Increment = -udarg.Increment;
        }
        base.DownButton();
    }
}
