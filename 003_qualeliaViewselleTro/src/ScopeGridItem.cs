namespace qualelia.View.selleTro
{
	/// <summary>
	/// One row of the signal grid: a curve and the marker values shown beside it (texts, bound
	/// through the columns' DataPropertyName). Trig and Tree cells are painted by the grid.
	/// </summary>
	internal class ScopeGridItem
	{
		private readonly Curve curve;

		public ScopeGridItem(Curve curve)
		{
			this.curve = curve;
			Trig = Tree = X1 = X2 = DX = Y1 = Y2 = DY = FX1 = FX2 = DFX = "";
		}

		public Curve Curve { get { return curve; } }

		/// <summary>
		/// The channel's name, also while the channel gets no data (the server does not acquire: its channel
		/// is not valid, but knows its signal); the id where no signal of that id is known.
		/// </summary>
		public string Signal
		{
			get
			{
				var info = curve.ChannelInfo;
				if (info != null && info.Channel != null && !string.IsNullOrEmpty(info.Channel.Name))
					return info.Channel.Name;
				return curve.Id;
			}
		}

		public bool SignalInvalid { get { return !curve.IsActive; } }

		public string Trig { get; set; }
		public string Tree { get; set; }
		public string X1 { get; set; }
		public string X2 { get; set; }
		public string DX { get; set; }
		public string Y1 { get; set; }
		public string Y2 { get; set; }
		public string DY { get; set; }
		public string FX1 { get; set; }
		public string FX2 { get; set; }
		public string DFX { get; set; }
	}
}
