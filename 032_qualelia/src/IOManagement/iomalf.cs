namespace IOManagement
{
	internal class iomalf : iomald
	{
		public iomalf()
		{
		}

		/// <summary>
		/// Determines whether this module has a symbol or not. If false, no symbol will be shown to assign
		/// the module, and the module's type may use the symbol as normal.
		/// </summary>
		public override bool iomo
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// With sit set, the base result must be a RequestSignalGridControl; its iomb is set to true before return.
		/// </summary>
		protected override z ionf(bool sit)
		{
			if (!sit)
				return base.ionf(sit);

			RequestSignalGridControl aqa = base.ionf(sit) as RequestSignalGridControl;
			aqa.iomb = true;
			return aqa;
		}

	}
}
