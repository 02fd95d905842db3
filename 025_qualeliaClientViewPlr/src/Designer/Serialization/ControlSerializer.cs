/*
 * Turns a live view into a SerializedControl. The view's XML is written between BeginSaveLayout
 * and EndSaveLayout, so any backup files created during the save are collected and stored with it
 * as BackupFileName entries. Dynamic settings come from the parent container only when that parent
 * is a PlrView; otherwise they stay empty.
 */
using System.Drawing;
using System.Linq;
using System.Xml;
using System.IO;
using System.Text;
using qualelia.Client.View.Plr.Designer.Toolbox.Library;
using qualelia.View.Utility;

namespace qualelia.Client.View.Plr.Designer.Serialization
{
    class ControlSerializer
    {
        public SerializedControl Serialize(IViewHost3 viewHost3, IView view)
        {
            ILayoutFileBackupSaving saving = viewHost3.GetService<ILayoutFileBackupSaving>();
            saving.BeginSaveLayout();

            var sb = new StringBuilder();
            var writer = new XmlTextWriter(new StringWriter(sb));
            
            view.SaveToXml(writer);
            writer.Flush();

            var backups = saving.EndSaveLayout();


            string dynamicSettings = string.Empty;
            var parent = viewHost3.GetService<IViewCommander>().GetParentContainer(view) as PlrView;
            if (parent != null)
            {
                dynamicSettings = parent.GetDynamicSettings(view);
            }

            
            // AdornerSize, ChildIndex and PanelId are always written with fixed defaults here, not
            // taken from the view.
            return new SerializedControl
                       {
                           Location = view.MainControl.Location,
                           AdornerSize = Size.Empty,
                           ChildIndex = 0,
                           Configuration = sb.ToString(),
                           DynamicConfiguration = dynamicSettings,
                           Size = view.MainControl.Size,
                           PanelId = string.Empty,
                           ViewType = view.ViewType,
                           Name = view.ViewName,
                           BackupFileNames = backups.Select(backupFile => new BackupFileName() {FileName = backupFile}).ToList()
                       };
        }
    }
}
