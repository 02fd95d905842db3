/*
 * Pairs an email field with its kind. The kind is either given directly or derived: an "IT:" or
 * "DS:" name prefix, as produced by the email fields tree, marks image triggers and data stores,
 * and any other name is looked up in the IO configuration.
 */
using Crownwood.DotNetMagic.Controls;
using System;
using System.Windows.Forms;

using qualelia.IoConfiguration;
using qualelia.Server.Archiver;
using qualelia.View.Utility;
using qualelia.Utility;

using qualelia.Client;


namespace qualelia.Client
{
    internal class EmailFieldItem
    {
        public EmailField Field;
        public fieldKind Kind;

        public EmailFieldItem(EmailField field, fieldKind kind)
        {
            Field = field;
            Kind = kind;
        }

        public EmailFieldItem(EmailField field, CIoConfig ioConfig)
        {
            Field = field;
            if (field.Name.StartsWith("IT:"))
                Kind = fieldKind.ImageTrigger;
            else if (field.Name.StartsWith("DS:"))
                Kind = fieldKind.DataStore;
            else
            {
                // The field's channel is used to find the signal. A missing signal counts as
                // Numeric, as does a signal that is neither digital nor text.
                CSignal signal = ioConfig.Search(field.Channel);

                if (signal == null) 
                    Kind = fieldKind.Numeric;
                else if(signal.Digital)
                    Kind = fieldKind.Digital;
                else if (signal.IsText)
                    Kind = fieldKind.Text;
                else Kind = fieldKind.Numeric;
            }
        }
    }
}
