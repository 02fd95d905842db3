/*
 * Refers to a channel by id, which the manager resolves once when the node is built; channelData
 * is null when the lookup finds nothing. Diagnosis, dependency collection and full-expression text
 * all work from that id and the resolved channel.
 */
using System.Collections.Generic;
using System.Windows.Forms;

using qualelia.Expressions.Data;

namespace qualelia.Expressions
{
	/// <summary>
	/// Made for an expression that can be evaluated before.
	/// </summary>
	public class ExpressionChannelRef : ExpressionItem
	{
		string id;
		public ExpressionChannelRef(string id, ExpressionManager manager) : base(manager)
		{
			this.id = id;
			// The lookup runs only here; nothing in this class repeats it later.
			channelData = manager.SearchChannel(id);
		}

        public string Id
        {
            get
            {
                return id;
            }
        }
        
        public override void GetDependentChannels(HashSet<string> channels)
        {
            channels.Add(id);
        }

		public override bool Diagnose(TreeNodeCollection Nodes, List<string> idHistory)
		{
            // There are three outcomes. A channel that can diagnose itself is checked recursively.
            // Any other existing channel is reported OK with a digital or analog icon. A missing
            // channel adds a Nok node under the raw id and returns false.
            if (channelData is IChannelDiagnose)
            {
                // time channel exists
				if (idHistory != null)
					idHistory.Add(channelData.Id);
				// The channel id is pushed before the nested check and popped after it, so
				// idHistory always holds the chain of channels currently being diagnosed.
				bool b = ((IChannelDiagnose)channelData).Diagnose(Nodes, idHistory);
				if (idHistory != null && idHistory.Count > 0)
					idHistory.RemoveAt(idHistory.Count - 1);
				return b;
            }
            else if (channelData != null)
            {
                // a timechannel already exists (the value was calculated so there is no diag possible)
                if (Nodes != null)
                {
                    if (!Digital)
                        Nodes.Add(new TreeNode(channelData.Id, DiagnoseTreeImageList.TimeAnalogOk, DiagnoseTreeImageList.TimeAnalogOk));
                    else
                        Nodes.Add(new TreeNode(channelData.Id, DiagnoseTreeImageList.TimeDigitalOk, DiagnoseTreeImageList.TimeDigitalOk));                  
                }
                return true;
            }
            
            if(Nodes != null)
                Nodes.Add(new TreeNode(id, DiagnoseTreeImageList.TimeAnalogNok, DiagnoseTreeImageList.TimeAnalogNok));                
            return false;    
		}

        public override string GetFullExpression(IFullExpressionHelper helper)
        {
            return helper.GetFullExpression(helper, channelData); 
        }
    }
}
