/*
 * Wraps one preferences node, built from the client instance control, as the only entry in Nodes,
 * and forwards load and save requests to it. Dispose disposes that node and clears the field, so
 * later load or save calls do nothing.
 */
using System.Windows.Forms;

namespace qualelia.Client.View
{
	internal class ViewPreferences : IViewPreferences
	{
		private System.Collections.Generic.List<IViewPreferencesNode> nodes;
		private iban preferencesNode;

		public ViewPreferences(qualelia.Client.ClientInstanceControl clientInstanceControl)
		{
			preferencesNode = new iban(clientInstanceControl);

			nodes = new System.Collections.Generic.List <IViewPreferencesNode>();
			nodes.Add(preferencesNode);
		}

		public System.Collections.Generic.List <IViewPreferencesNode> Nodes
		{
			get { return nodes; }
		}

		public void LoadPreferences()
		{
			if (preferencesNode != null) preferencesNode.ibab();
		}

		public void SavePreferences()
		{
			if (preferencesNode != null) preferencesNode.ibac();
		}

		public void Dispose()
		{
			preferencesNode.Dispose();
			preferencesNode = null;
		}
	}
}
