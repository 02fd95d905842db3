/*
 * Carries a proposed new value for a signal in a named column, whether it is valid, and optional
 * integer and object forms. When not supplied, NewValueInt32 is int.MinValue and NewValueObject is
 * null.
 */
using qualelia.Plugins;
using System;

namespace qualelia.Controls
{
	public class SignalValueEventArgs : EventArgs
	{
		public qualeliaSignal Signal;

		public string Column;

		public object NewValue;

		public bool NewValueOK;

		public object NewValueObject;

		public int NewValueInt32;

		public object UserData;

		public SignalValueEventArgs(qualeliaSignal pSignal, string pColumn, object pNewValue, bool pNewValueOK, int pNewValueInt32 = int.MinValue, object pNewValueObject = null)
		{
			this.Signal = pSignal;
			this.Column = pColumn;
			this.NewValue = pNewValue;
			this.NewValueOK = pNewValueOK;
			this.NewValueInt32 = pNewValueInt32;
			this.NewValueObject = pNewValueObject;
		}
	}
}
