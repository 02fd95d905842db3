/*
 * Wraps a literal number or boolean as a constant node. The value is kept in cte and also served
 * through a constant data buffer, so it can be iterated like any channel. Booleans are stored as 1
 * or 0.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using System.Globalization;

using qualelia.Expressions.Data;

namespace qualelia.Expressions
{
	/// <summary>
	/// Constant in an expression tree
	/// </summary>
	public class ExpressionConstant : ExpressionItem
	{
		double cte;
		public ExpressionConstant(double constant, ExpressionManager manager) : base(manager)
		{
			cte = constant;
			channelData = new ConstantAnalogDataBuffer(constant);
		}
		public ExpressionConstant(bool constant, ExpressionManager manager) : base(manager)
		{
			cte = constant ? 1 : 0;
			channelData = new ConstantDigitalDataBuffer(constant);
		}
        public override bool Constant
        {
            get
            {
                return true;
            }
        }
		public double ConstantValue
		{
			get
			{
				return cte;
			}
		}
        
        public override bool Diagnose(TreeNodeCollection Nodes, List<string> idHistory)
        {
            if (Nodes != null)
            {                
                string ss;
                // Digital constants show as True or False. Analog ones use the current culture, so
                // 1.5 may show as "1,5" on some systems.
                if(Digital)
                    ss = (cte != 0)? (true.ToString()) : (false.ToString());
                else 
                    ss = cte.ToString();                
                Nodes.Add(new TreeNode(ss, DiagnoseTreeImageList.Const, DiagnoseTreeImageList.Const));
            }
            return true;
        }

        public override string GetFullExpression(IFullExpressionHelper helper)
        {
            // Invariant culture keeps the decimal point, so 1.5 always gives "1.5" in the
            // expression text whatever the locale.
            return ConstantValue.ToString(CultureInfo.InvariantCulture);
        }
    }
}
