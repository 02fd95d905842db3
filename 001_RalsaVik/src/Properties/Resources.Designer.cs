namespace RalsaVik.Properties {
    /// <summary>
    ///   Ein stark typisierte Ressourcenklasse zum Suchen von lokalisierten Zeichenfolgen usw.
    /// </summary>
    // Diese Klasse wurde von der StronglyTypedResourceBuilder automatisch generiert.
    // -Klasse über ein Tool wie ResGen oder Visual Studio automatisch generiert.
    // Um einen Member hinzuzufügen oder zu entfernen, bearbeiten Sie die ResX-Datei und führen Sie dann ResGen
    // mit der /str-Option erneut aus, oder Sie erstellen Ihr VS-Projekt neu.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        private static global::System.Resources.ResourceManager resourceMan;
        private static global::System.Globalization.CultureInfo resourceCulture;
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("RalsaVik.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        internal static string _enc_template {
            get {
                return ResourceManager.GetString("_enc_template", resourceCulture);
            }
        }
        internal static System.Drawing.Bitmap AnalogFilter {
            get {
                object obj = ResourceManager.GetObject("AnalogFilter", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static System.Drawing.Bitmap BAsQualifier {
            get {
                object obj = ResourceManager.GetObject("BAsQualifier", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static System.Drawing.Bitmap DebounceFilter {
            get {
                object obj = ResourceManager.GetObject("DebounceFilter", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static System.Drawing.Bitmap Default {
            get {
                object obj = ResourceManager.GetObject("Default", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static System.Drawing.Bitmap DescExpertMode {
            get {
                object obj = ResourceManager.GetObject("DescExpertMode", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static System.Drawing.Bitmap DetectRisingEdgeN {
            get {
                object obj = ResourceManager.GetObject("DetectRisingEdgeN", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static System.Drawing.Bitmap DirectQuadratureMode {
            get {
                object obj = ResourceManager.GetObject("DirectQuadratureMode", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static System.Drawing.Bitmap DivideCounterBy4 {
            get {
                object obj = ResourceManager.GetObject("DivideCounterBy4", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static System.Drawing.Icon EPFE {
            get {
                object obj = ResourceManager.GetObject("EPFE", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        internal static System.Drawing.Bitmap InvertPolarity {
            get {
                object obj = ResourceManager.GetObject("InvertPolarity", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static System.Drawing.Bitmap ModesAbsoluteEnc {
            get {
                object obj = ResourceManager.GetObject("ModesAbsoluteEnc", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static System.Drawing.Bitmap ModesIncrementalEnc {
            get {
                object obj = ResourceManager.GetObject("ModesIncrementalEnc", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static System.Drawing.Bitmap PullUpExt {
            get {
                object obj = ResourceManager.GetObject("PullUpExt", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static System.Drawing.Bitmap PullUpInfo {
            get {
                object obj = ResourceManager.GetObject("PullUpInfo", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static System.Drawing.Bitmap PullUpInt {
            get {
                object obj = ResourceManager.GetObject("PullUpInt", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static System.Drawing.Bitmap SsiMaster {
            get {
                object obj = ResourceManager.GetObject("SsiMaster", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static System.Drawing.Bitmap SsiMasterTermination {
            get {
                object obj = ResourceManager.GetObject("SsiMasterTermination", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static System.Drawing.Bitmap SsiSlave {
            get {
                object obj = ResourceManager.GetObject("SsiSlave", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static System.Drawing.Bitmap SsiSlaveTermination {
            get {
                object obj = ResourceManager.GetObject("SsiSlaveTermination", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static System.Drawing.Bitmap TerminationDIF {
            get {
                object obj = ResourceManager.GetObject("TerminationDIF", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static System.Drawing.Bitmap TTLThreshold {
            get {
                object obj = ResourceManager.GetObject("TTLThreshold", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static System.Drawing.Bitmap Uco5VoltOut {
            get {
                object obj = ResourceManager.GetObject("Uco5VoltOut", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static System.Drawing.Bitmap UcoInputCircuit {
            get {
                object obj = ResourceManager.GetObject("UcoInputCircuit", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static System.Drawing.Bitmap UcoInputLevel_DIF_HTL {
            get {
                object obj = ResourceManager.GetObject("UcoInputLevel_DIF_HTL", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static System.Drawing.Bitmap UcoInputLevel_DIF_TTL {
            get {
                object obj = ResourceManager.GetObject("UcoInputLevel_DIF_TTL", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static System.Drawing.Bitmap UcoInputLevel_SE {
            get {
                object obj = ResourceManager.GetObject("UcoInputLevel_SE", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static System.Drawing.Bitmap UcoSampleResetOnN {
            get {
                object obj = ResourceManager.GetObject("UcoSampleResetOnN", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static System.Drawing.Bitmap UcoSsiGrayCode {
            get {
                object obj = ResourceManager.GetObject("UcoSsiGrayCode", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static System.Drawing.Bitmap UcoSsiMasterClock {
            get {
                object obj = ResourceManager.GetObject("UcoSsiMasterClock", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static System.Drawing.Bitmap UcoSsiMasterResolution {
            get {
                object obj = ResourceManager.GetObject("UcoSsiMasterResolution", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static System.Drawing.Bitmap UcoSsiSkipParity {
            get {
                object obj = ResourceManager.GetObject("UcoSsiSkipParity", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static System.Drawing.Bitmap UcoSsiSlaveBreak {
            get {
                object obj = ResourceManager.GetObject("UcoSsiSlaveBreak", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static System.Drawing.Bitmap UseCounterEdges {
            get {
                object obj = ResourceManager.GetObject("UseCounterEdges", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
    }
}
