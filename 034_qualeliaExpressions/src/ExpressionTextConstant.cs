/*
 * Text literal node. The text field keeps the string as written, which may carry the encrypted_
 * prefix, while the data buffer receives the decrypted string. EncryptText and DecryptText are the
 * matching pair for that prefix and hand the payload to Utility.Crypt.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using qualelia.Expressions.Data;

namespace qualelia.Expressions
{
	/// <summary>
	/// TextConstant in an expression tree
	/// </summary>
	public class ExpressionTextConstant : ExpressionItem
    {
        public string text;

		public ExpressionTextConstant(string text, ExpressionManager manager) : base(manager)
		{
			this.text = text;
			channelData = new ConstantTextDataBuffer(DecryptText(text));
		}
        public override bool Constant
        {
            get
            {
                return true;
            }
        }
        public override bool IsText
        {
            get
            {
                return true;
            }
        }
        public override bool Diagnose(TreeNodeCollection Nodes, List<string> idHistory)
        {
            if (Nodes != null)
            {
                // Shows the stored form in quotes, so an encrypted literal appears with its prefix
                // rather than as plain text.
                string s = "\"" + text + "\"";              
                Nodes.Add(new TreeNode(s, DiagnoseTreeImageList.Const, DiagnoseTreeImageList.Const));
            }
            return true;
        }

        private const string EncryptionMarker = "encrypted_";
        public static string EncryptText(string text)
        {
            if (string.IsNullOrEmpty(text))
                return text;

            // Null and empty strings pass through unmarked; anything else gets the prefix so that
            // DecryptText can recognise it.
            return EncryptionMarker + Utility.Crypt.Encrypt(text, false);
        }

        public static string DecryptText(string text)
        {
            if (string.IsNullOrEmpty(text))
                return text;

            // The prefix test ignores case. Text without the prefix is taken as already plain and
            // returned unchanged.
            if (!text.StartsWith(EncryptionMarker, StringComparison.OrdinalIgnoreCase))
                return text;

            return Utility.Crypt.Decrypt(text.Substring(EncryptionMarker.Length));
        }
    }
}
