using cytaRio.Gui;
using cytaRio.Shared.Gui.Controls.Tree;
using qualelia.IoConfiguration;

namespace qualelia.Client
{
	/// <summary>
	/// Signal box of the DB time profile page (DBTimeProfileCtrl: the signal of the ID column);
	/// the shared signal box under the names that page uses.
	/// </summary>
	public class SignalSelectCombo : SignalComboBase
	{
		/// <summary>Which signals the list shows.</summary>
		public SignalTreeFilter Filter
		{
			get { return signalTree.Filter; }
			set { signalTree.Filter = value; }
		}

		public CIoConfig IoConfiguration
		{
			get { return CurrentConfig; }
			set { CurrentConfig = value; }
		}

		public SignalId SelectedSignalId
		{
			get { return CurrentId; }
			set { CurrentId = value; }
		}

		public void AddSpecialItem(ulong compactNr, string text, int imageIndex)
		{
			AddSpecialNode(compactNr, text, imageIndex);
		}
	}
}
