using System.Collections.Generic;
using System.Windows.Forms;

using qualelia.Expressions.Data;

namespace qualelia.Expressions
{
	/// <summary>
	/// Made for an expression that can be evaluated before.
	/// </summary>
	public class ExpressionTimeChannelRef : ExpressionItem
	{

        public ExpressionTimeChannelRef(ExpressionManager manager) : base(manager)
        {
            // A null time channel is reported by Diagnose as a not-OK "T" node.
            channelData = manager.GetTimeChannel();     
        }

		public override bool Diagnose(TreeNodeCollection Nodes, List<string> idHistory)
		{
            if (channelData != null)
            {
                // a timechannel already exists (the value was calculated so there is no diag possible)
                if (Nodes != null)
                {
                    Nodes.Add(new TreeNode("T", DiagnoseTreeImageList.TimeAnalogOk, DiagnoseTreeImageList.TimeAnalogOk));               
                }
                return true;
            }

            if (Nodes != null)
                Nodes.Add(new TreeNode("T", DiagnoseTreeImageList.TimeAnalogNok, DiagnoseTreeImageList.TimeAnalogNok));                
            return false;    
		}
	}
}
