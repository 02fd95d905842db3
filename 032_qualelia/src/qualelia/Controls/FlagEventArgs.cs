/*
 * Event arguments carrying one boolean that handlers can read or set.
 */
using System;

namespace qualelia.Controls
{
	public class FlagEventArgs : EventArgs
	{
		protected bool flag;

		public bool Value
		{
			get
			{
				return this.flag;
			}
			set
			{
				this.flag = value;
			}
		}
	}
}
