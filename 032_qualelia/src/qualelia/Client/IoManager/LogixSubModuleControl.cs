/*
 * Setup control for Logix sub-modules that reacts mainly to changes of the produced tag. Choosing
 * the special "LogixUpdateTags" entry asks the server to create an address book, forces a refresh
 * of the local copies, and restores the previous tag. Choosing a real tag looks it up in the
 * module's address book. The user can then apply that tag's signals, take only its data size, or
 * undo the change. Changing AssemblyInstance or IncludeHeaders calls ioml instead.
 */
using System;
using System.Windows.Forms;

using Crownwood.DotNetMagic.Controls;
using System.ComponentModel.Design;

using qualelia;
using qualelia.Client;
using qualelia.IoConfiguration;
using qualelia.Utility;
using qualeliaDBCloudLib;

namespace qualelia.Client.IoManager
{
    internal class LogixSubModuleControl : iomlb
    {
        public LogixSubModuleControl()
        {
        }

        #region Overrides

        public override void iomax(object newModule, object moduleInSetup)
        {
            base.iomax(newModule, moduleInSetup);
            // Passes false here, unlike the true used right after an address book has been created
            // on the server.
            LogixAddressBookManager.ioma.ioko(false);
        }

        protected override void iomae(object sender, PropertyValueChangedEventArgs e)
        {
            base.iomae(sender, e);
            switch (e.ChangedItem.PropertyDescriptor.Name)
            {
                case "ProducedTag":
                    // Only ProducedTag continues past the switch; every other property ends here.
                    break;
                
                case "AssemblyInstance":
                case "IncludeHeaders":
                    ioml();
                    return;
                
                default:
                    return;
            }

            iocur logixModule = iomcz as iocur;
            if (logixModule == null)
                return;

            string oldTag = e.OldValue as string;
            // An unchanged value, including null to null, needs no prompt.
            if (oldTag == logixModule.ProducedTag)
                return;

            //check if signal combination exists at the produced tag 
            MessageBoxButtons buttons = MessageBoxButtons.OK;
            // Example: the tag was "T1" and the user picks the update entry. The book is rebuilt,
            // ProducedTag returns to "T1", and a Yes/No prompt offers to reapply T1's signals.
            // With no previous tag, no prompt follows.
            if (logixModule.ProducedTag == iocah.ioca("LogixUpdateTags"))
            {
                CreateAddressBook(new CLogixAdbCreateArgs(logixModule));
                logixModule.ProducedTag = oldTag;
                iomcx.Refresh();
                if (!string.IsNullOrEmpty(oldTag))
                    buttons = MessageBoxButtons.YesNo;
            }
            else
            {
                // A real new tag gets a three-way choice; changing to an empty tag shows no
                // prompt.
                if (!string.IsNullOrEmpty(logixModule.ProducedTag))
                    buttons = MessageBoxButtons.YesNoCancel;
            }

            if (buttons != MessageBoxButtons.OK)
            {
                iocaiy addressBook = LogixAddressBookManager.ioma.ioca(logixModule.ioca);
                addressBook.iocc();
                iocaiz tagList = addressBook.ioca("");
                // A missing tag list or tag ends the handler silently, leaving ProducedTag as
                // chosen.
                if (tagList == null)
                    return;

                iocajb tag = tagList.ioca(logixModule.ProducedTag);
                if (tag == null)
                    return;

                DialogResult result = MessageBox.Show(this, global::iomf.ioma("LogixUpdateSignalsForTag", logixModule.ProducedTag), global::iomf.ioma("LogixProducedTagChanged"), buttons,
                   MessageBoxIcon.Question);
                if (result == DialogResult.Yes)
                {
                    logixModule.ioca(tag, addressBook);
                    iomr();
                }
                else if (result == DialogResult.Cancel)
                {
                    logixModule.ProducedTag = oldTag;
                    iomcx.Refresh();
                }
                else
                {
                    // No, or any result other than Yes or Cancel, keeps the tag and copies only
                    // its data size.
                    logixModule.DataSize = tag.ioca(addressBook.iocc);
                }
            }
        }

        private void CreateAddressBook(CLogixAdbCreateArgs args)
        {
            try
            {
                using (new WaitCursor())
                {
                    IDiagnoseProvider3 idiagnoseProvider = iomjp.ape.iomhb(false) as IDiagnoseProvider3;
                    // Without a diagnose provider the request is dropped and no message is shown.
                    if (idiagnoseProvider == null)
                        return;

                    args = idiagnoseProvider.DoCommandEx(DiagCommandType.DCT_LOGIX_ADB_CREATE, args) as CLogixAdbCreateArgs;
                    if (args == null)
                    {
                        // A null reply and a server error message both become exceptions, so the
                        // single catch below reports either one in the same error box.
                        throw new Exception("Connection to cytaRio server is lost");
                    }
                    if (!String.IsNullOrEmpty(args.ErrorMessage))
                    {
                        throw new Exception(args.ErrorMessage);
                    }
                    // Forces the local address books to refresh from the server before the success
                    // message is shown.
                    LogixAddressBookManager.ioma.ioko(true);
                    MessageBox.Show(this, global::iomf.ioma("LogixUpdateTagsOk"), iocah.ioca("LogixUpdateTags"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, global::iomf.ioma("LogixUpdateTagsError", ex.Message), iocah.ioca("LogixUpdateTags"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        #endregion Overrides
    }
}
