/*
 * Lets the user type plain text and returns it encrypted. SetText fills the box only with text
 * that is not already encrypted, and EncryptedText encrypts the box's current content on every
 * read.
 */
using System.Windows.Forms;
using qualelia.Expressions;
using cytaRio.QuadaRo.Properties;

namespace cytaRio.Shared.Gui.Controls.Grid
{
    public partial class CreateEncryptedStringForm : Form
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CreateEncryptedStringForm"/> class.
        /// </summary>
        public CreateEncryptedStringForm()
        {
            InitializeComponent();
        }

        public void SetText(string text)
        {
            // The text counts as encrypted when decrypting it changes it; the box is then cleared
            // instead of showing ciphertext.
            if (ExpressionTextConstant.DecryptText(text) == text)
            {
                this.tbText.Text = text;
            }
            else
            {
                this.tbText.Text = "";
            }
        }

        public string EncryptedText
        {
            get { return ExpressionTextConstant.EncryptText(this.tbText.Text); }
        }

    }
}
