/*
 * Base of the panels for one counter type (CTTypeImpulse, CTTypeIncremental): the parent
 * configuration, the flag that stops change handlers while a panel fills its controls, and the
 * copy from and to a counter channel's settings, which a panel overrides where it has them.
 */
using Calnoren.MAITransportClasses;

namespace Calnoren.Controls
{
    internal class CTTypeBase : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Set while the panel fills its controls from the settings.
        /// </summary>
        protected bool m_bInternalUpdate = false;

        internal DeviceConfiguration MasterControl { get; set; }

        internal virtual void GetConfig(string AIDeviceSerialNr, ref MAISettingsChannelCT ARConfig)
        {
        }

        internal virtual void ApplyConfig(MAISettingsChannelCT AIConfig)
        {
        }
    }
}
