/*
 * Refers to a placeholder by name, resolved once through the manager at construction; channelData
 * is null when it is not found. The name is reported both as a placeholder and, wrapped in braces,
 * as a dependency. Diagnose treats names containing a colon like channel references.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using qualelia.Expressions.Data;

namespace qualelia.Expressions
{
	/// <summary>
	/// PlaceHolder ref.
	/// </summary>
	public class ExpressionPlaceholderRef : ExpressionItem
	{
		string name;
        
		public ExpressionPlaceholderRef(string name, ExpressionManager manager) : base(manager)
		{
			this.name = name; 
			channelData = manager.SearchPlaceholder(name);
		}

        public string Name
        {
            get
            {
                return name;
            }
        }

        public override void GetDependentChannels(HashSet<string> channels)
        {
            // Braces mark the entry as a placeholder among plain channel ids, so name "X" is added
            // as "{X}".
            channels.Add("{" + name + "}");    
        }

        public override void GetPlaceholders(HashSet<string> placeholders)
        {
            placeholders.Add(name);
        }

        public override bool Diagnose(TreeNodeCollection Nodes, List<string> idHistory)
        {
            // A name with a colon is diagnosed like a channel: a recursive check if the channel
            // can diagnose itself, an OK node otherwise. Other names that resolve get a
            // PlaceholderOk node. Any unresolved name, with or without a colon, falls through to
            // the PlaceholderNok node and returns false.
            if (name.Contains(":"))
            {
                if (channelData is IChannelDiagnose)
                {
                    // time channel exists
                    if (idHistory != null)
                        idHistory.Add(channelData.Id);
                    // The id is pushed before the nested check and popped after it, so idHistory
                    // stays the chain being diagnosed.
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
            }
            else if (channelData != null)
            {
                // other placeholder exists
                if (Nodes != null)
                    Nodes.Add(new TreeNode(channelData.Id, DiagnoseTreeImageList.PlaceholderOk, DiagnoseTreeImageList.PlaceholderOk));
                return true;
            }
            
            if(Nodes != null)
                Nodes.Add(new TreeNode(name, DiagnoseTreeImageList.PlaceholderNok, DiagnoseTreeImageList.PlaceholderNok));                
            return false;   
        }

        public override string GetFullExpression(IFullExpressionHelper helper)
        {
            // Goes by the placeholder name, not the resolved channel, so the helper is called even
            // when the lookup found nothing.
            return helper.GetFullExpressionByPlaceholder(helper, name);
        }
    }
}
