/*
 * Typed access to the captions in ResourceStrings.resx: counter mode names (CTTypes_*) and the
 * messages of the realtime trigger dialog (RT_*).
 */
namespace Calnoren.Controls.Resources {

    internal class ResourceStrings {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("Calnoren.Controls.Resources.ResourceStrings", typeof(ResourceStrings).Assembly);
                }
                return resourceMan;
            }
        }

        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        internal static string CTTypes_Updown {
            get {
                return ResourceManager.GetString("CTTypes_Updown", resourceCulture);
            }
        }

        internal static string CTTypes_Pulswidth {
            get {
                return ResourceManager.GetString("CTTypes_Pulswidth", resourceCulture);
            }
        }

        internal static string CTTypes_Period {
            get {
                return ResourceManager.GetString("CTTypes_Period", resourceCulture);
            }
        }

        internal static string CTTypes_Incremental {
            get {
                return ResourceManager.GetString("CTTypes_Incremental", resourceCulture);
            }
        }

        internal static string CTTypes_IncExtTimestamp {
            get {
                return ResourceManager.GetString("CTTypes_IncExtTimestamp", resourceCulture);
            }
        }

        internal static string CTTypes_IncExtFlowrate {
            get {
                return ResourceManager.GetString("CTTypes_IncExtFlowrate", resourceCulture);
            }
        }

        internal static string CTTypes_Impulse {
            get {
                return ResourceManager.GetString("CTTypes_Impulse", resourceCulture);
            }
        }

        internal static string CTTypes_Frequency {
            get {
                return ResourceManager.GetString("CTTypes_Frequency", resourceCulture);
            }
        }

        internal static string CTTypes_AudioCardTTL {
            get {
                return ResourceManager.GetString("CTTypes_AudioCardTTL", resourceCulture);
            }
        }

        internal static string RT_NoTriggerActive {
            get {
                return ResourceManager.GetString("RT_NoTriggerActive", resourceCulture);
            }
        }

        internal static string RT_StartTriggerThresholdNotANumber {
            get {
                return ResourceManager.GetString("RT_StartTriggerThresholdNotANumber", resourceCulture);
            }
        }

        internal static string RT_StopTriggerThresholdNotANumber {
            get {
                return ResourceManager.GetString("RT_StopTriggerThresholdNotANumber", resourceCulture);
            }
        }
    }
}
