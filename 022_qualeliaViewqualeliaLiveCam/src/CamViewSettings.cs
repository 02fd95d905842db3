/*
 * Holds the two display options of a camera view and moves them between the registry, where the
 * defaults for new views live, and the view's XML. The constructor reads the registry, so a new
 * instance starts with the stored defaults, which LoadFromXml keeps for any element the XML lacks.
 */
using System.Xml;
using qualelia.View.Utility;

namespace qualelia.View.qualeliaLiveCam
{
    /// <summary>Display settings of a camera view; the registry holds the defaults of new views.</summary>
    public class CamViewSettings
    {
        const string Section = "CamView";

        public bool ShowCameraName { get; set; }
        public bool KeepAspectRatio { get; set; }

        public CamViewSettings()
        {
            LoadFromRegistry();
        }

        /// <summary>
        /// Both members are bools, so the shallow copy is a full independent copy.
        /// </summary>
        public CamViewSettings Clone() => (CamViewSettings)MemberwiseClone();

        public void LoadFromRegistry()
        {
            Profiler profiler = CamViewPlugin.Profiler;
            // True is passed as the fallback for a registry without a value.
            ShowCameraName = profiler.ReadProfileBool(Section, "ShowCameraName", true);
            KeepAspectRatio = profiler.ReadProfileBool(Section, "KeepAspectRatio", true);
        }

        public void SaveToRegistry()
        {
            Profiler profiler = CamViewPlugin.Profiler;
            profiler.WriteProfileBool(Section, "ShowCameraName", ShowCameraName);
            profiler.WriteProfileBool(Section, "KeepAspectRatio", KeepAspectRatio);
        }

        public void SaveToXml(XmlWriter xmlOut)
        {
            xmlOut.WriteElementString("ShowCameraName", ShowCameraName ? "1" : "0");
            xmlOut.WriteElementString("KeepAspectRatio", KeepAspectRatio ? "1" : "0");
        }

        public void LoadFromXml(XmlNode xmlIn)
        {
            ShowCameraName = xmlIn.LoadElementBool("ShowCameraName", ShowCameraName);
            KeepAspectRatio = xmlIn.LoadElementBool("KeepAspectRatio", KeepAspectRatio);
        }
    }
}
