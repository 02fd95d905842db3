/*
 * Carries the current value and proposed step; handlers may overwrite Increment.
 */
using System;
using System.Windows.Forms;

public class UpDownEventArgs : EventArgs {
    public int Value;
    public int Increment;
    public UpDownEventArgs(int value, int increment) {
        this.Value = value;
        this.Increment = increment;
    }
}
