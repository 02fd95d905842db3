/*
 * Refers to a text channel by id, resolved once through the manager's text-channel lookup at
 * construction. IsText is always true, even if the lookup found nothing, and Diagnose uses the
 * Techno icons for both found and missing channels.
 */
using System.Collections.Generic;
using System.Windows.Forms;

using qualelia.Expressions.Data;

namespace qualelia.Expressions
{
    public class ExpressionTextChannelRef : ExpressionItem
    {
        string id;
        public ExpressionTextChannelRef(string id, ExpressionManager manager)
            : base(manager)
        {
            this.id = id;
            channelData = manager.SearchTextChannel(id);
        }

        public override bool IsText
        {
            get
            {
                return true;
            }
        }
        
        public override bool Diagnose(TreeNodeCollection Nodes, List<string> ids)
        {
            // A self-diagnosing channel is checked recursively. Any other found channel is OK. A
            // missing one adds a Nok node with the raw id and returns false.
            if (channelData is IChannelDiagnose)
            {
                // time channel exists
                if (ids != null)
                    ids.Add(channelData.Id);
                return (channelData as IChannelDiagnose).Diagnose(Nodes, ids);
            }
            else if (channelData != null)
            {
                // a timechannel already exists (the value was calculated so there is no diag possible)
                if (Nodes != null)                
                    Nodes.Add(new TreeNode(channelData.Id, DiagnoseTreeImageList.TechnoOk, DiagnoseTreeImageList.TechnoOk));               
                return true;
            }

            if (Nodes != null)
                Nodes.Add(new TreeNode(id, DiagnoseTreeImageList.TechnoNok, DiagnoseTreeImageList.TechnoNok));   
            return false;
        }
    }
}
