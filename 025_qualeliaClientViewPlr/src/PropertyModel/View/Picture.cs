/*
 * Maps a picture view's settings to properties and back. The stored file extension string becomes
 * a three-way enum for editing, and Save turns the chosen enum back into an extension. Time spans
 * become milliseconds and folder or file strings become Path objects for editing. Save unwraps
 * each of them again.
 */
using System;
using System.Collections.Generic;
using qualelia.Client.View.Plr.PropertyModel.Core;
using qualelia.Client.View.Plr.ViewObjects.SimplePicture;

namespace qualelia.Client.View.Plr.PropertyModel.View
{
    using Properties = qualelia.Client.View.Plr.PropertyModel.Core.Properties;

    class Picture : Persisters.IPropertyPersister
    {
        private readonly IView view;

        public Picture(IView view)
        {
            this.view = view;
        }

        public IList<Property> Load()
        {
            // The view must be a SimplePicture; the settings are read and later changed in place.
            var settings = ((Plr.ViewObjects.SimplePicture.SimplePicture)view).settings;

            // Jpg is the fallback, so only exactly ".bmp" or ".png" pick another value. ".jpg",
            // ".BMP", a custom extension, an empty one or null all show as Jpg.
            var fext = Properties.ImageFileExtensionEnum.Jpg;
            switch (settings.FileExtension)
            {
                case ".bmp":
                    fext = Properties.ImageFileExtensionEnum.Bmp;
                    break;
                case ".png":
                    fext = Properties.ImageFileExtensionEnum.Png;
                    break;
            }

            return new List<Property>
                {
                    Properties.UpdateInterval.Instantiate((int) settings.UpdateTime.TotalMilliseconds),
                    Properties.BackColor.Instantiate(settings.BackColor),
                    Properties.SizeMode.Instantiate(settings.SizeMode),
                    Properties.PathMode.Instantiate(settings.PathMode),
                    Properties.ImagePath.Instantiate(new qualelia.View.Utility.SettingSupport.Path(settings.FileName)),
                    Properties.SaveInLayout.Instantiate(settings.SaveInLayout),
                    Properties.MonitorFolder.Instantiate(new qualelia.View.Utility.SettingSupport.Path(settings.MonitorFolder)),
                    Properties.IncludeSubFolders.Instantiate(settings.IncludeSubDirs),
                    Properties.ImageFileExtension.Instantiate(fext),
                    Properties.SelectNthNewest.Instantiate(settings.SelectNewest),
                    Properties.PictureTransform.Instantiate(settings.TransformMode)
                };
        }

        public void Save(IList<Property> values)
        {
            var settings = ((Plr.ViewObjects.SimplePicture.SimplePicture)view).settings;
            var pc = new PropertyCollection(values);

            // A custom extension is kept only if the chosen value is none of the three known ones;
            // Jpg, which a custom extension also shows as, sets ".jpg" only over a known or empty one.
            string fext = settings.FileExtension; //this remains if it is custom
            // Worked example: stored ".tif" with Jpg still selected keeps ".tif". Stored ".png"
            // changed to Jpg becomes ".jpg". Any choice of Bmp or Png always overwrites.
            switch ((Properties.ImageFileExtensionEnum)pc.GetEnum(Properties.ImageFileExtension))
            {
                case Properties.ImageFileExtensionEnum.Bmp:
                    fext = ".bmp";
                    break;
                case Properties.ImageFileExtensionEnum.Png:
                    fext = ".png";
                    break;
                case Properties.ImageFileExtensionEnum.Jpg:
                    if (string.IsNullOrEmpty(fext) || fext == ".bmp" || fext == ".png")
                        fext = ".jpg";
                    break;
            }
            

            // Restores the TimeSpan from the integer milliseconds that Load produced.
            settings.UpdateTime = TimeSpan.FromMilliseconds(pc.GetInt(Properties.UpdateInterval));
            settings.BackColor = pc.GetColor(Properties.BackColor);
            settings.SizeMode = (Plr.ViewObjects.SimplePicture.SimplePicture.SizeMode)pc.GetEnum(Properties.SizeMode);
            settings.PathMode = (Plr.ViewObjects.SimplePicture.SimplePicture.PathModeSetting)pc.GetEnum(Properties.PathMode);
            // The file and folder paths are stored back as plain strings via the Path objects'
            // Value.
            settings.FileName = pc.GetPath(Properties.ImagePath).Value;
            settings.MonitorFolder = pc.GetPath(Properties.MonitorFolder).Value;
            settings.IncludeSubDirs = pc.GetBool(Properties.IncludeSubFolders);
            // fext was derived from the extension read before any assignment, so a custom
            // extension survives unless Bmp or Png was chosen.
            settings.FileExtension = fext;
            settings.SaveInLayout = pc.GetBool(Properties.SaveInLayout);
            // Both the nth-newest selection and the transform mode are kept as dynamic-value
            // settings.
            settings.SelectNewest = pc.GetDynValueSettings(Properties.SelectNthNewest);
            settings.TransformMode = pc.GetDynValueSettings(Properties.PictureTransform);
        }
    }
}
