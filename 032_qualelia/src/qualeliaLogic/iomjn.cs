/*
 * Keeps a channel's data type in line with its compiled expression whenever the item's Info
 * changes. The constructor hooks OnItemChanged to iomdd's iomh event once designer setup has run.
 * When the changed member is "Info" and the item is an iocbjk, the handler checks the channel. If
 * the channel is non-digital and has a valid expression that disagrees with it on text versus
 * numeric, it gets a new iogt: a text type when the expression yields text, LReal otherwise.
 */
using System.ComponentModel;

namespace qualeliaLogic
{
    using DevExpress.XtraGrid.Columns;
    using DevExpress.XtraGrid.Drawing;
    using DevExpress.XtraGrid.Views.Base;
    using DevExpress.XtraGrid.Views.Layout;

    internal class iomjn : iomjl
    {
        private IContainer components = null;

        public iomjn()
        {
            InitializeComponent();
            this.iomdd.iomh += OnItemChanged;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Code erzeugt durch den Windows Form-Designer

        /// <summary> 
        /// Erforderliche Designermethode - Der Inhalt der Methode darf nicht 
        /// mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
        }

        #endregion

       
        private void OnItemChanged(object sender, iomcd e)
        {
            if (e.iomb == "Info")
            {
                iocbjk item = e.ioma as iocbjk;
                if (item != null)
                {
                    // e.ioma is used uncast as iocbao for Digital, IsText and iogt, while the
                    // iocbjk cast supplies only the compiled expression.
                    iocbao channel = e.ioma;
                    qualelia.Expressions.IExpressionItem expression = item.Info.CompiledExpression;
                    if (!channel.Digital && expression != null && expression.Valid 
                        && (expression.IsText != channel.IsText))
                    {
                        if (expression.IsText)
                        {
                            // The text type depends on iomcz.ioij: true gives XmlDocument, false
                            // gives a string type from CreateStringType(false, 32).
                            channel.iogt = iomcz.ioij
                                ? qualelia.DataType.XmlDocument
                                : qualelia.DataTypeExt.CreateStringType(false, 32);
                        }
                        else
                        {
                            channel.iogt = qualelia.DataType.LReal;
                        }
                    }
                }
            }
        }

    }
}
