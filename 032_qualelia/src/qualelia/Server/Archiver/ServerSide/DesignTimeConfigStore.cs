using System.Collections.Generic;
using System.Windows.Forms;
using qualelia.DBCloud.DbConfiguration;
using qualelia.IoConfiguration;

namespace qualelia.Server.Archiver.ServerSide
{
    /// <summary>
    /// The database types a connection can be made for in the connection dialog (iomabv), in the
    /// order of its type list, each with its name and icon.
    /// </summary>
    public static class DesignTimeConfigStore
    {
        public static readonly List<DBType> DbTypes = new List<DBType>
        {
            DBType.SAPHana, DBType.MsSqlServer, DBType.Oracle, DBType.Postgres, DBType.MySql
        };

        public static void FillDbTypes(NoSelectionComboBox combo)
        {
            ImageList images = new ImageList { ColorDepth = ColorDepth.Depth32Bit, ImageSize = new System.Drawing.Size(16, 16) };
            combo.Items.Clear();
            foreach (DBType type in DbTypes)
            {
                combo.Items.Add(type.GetDbmsType());
                int index = type.GetImageIndex();
                images.Images.Add(index < SignalTreeImageList.List.Images.Count ? SignalTreeImageList.List.Images[index] : new System.Drawing.Bitmap(16, 16));
            }
            combo.ImageList = images;
        }
    }
}
