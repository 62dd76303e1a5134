/*
 * Represents one hardware D/A output channel of a device. It writes a single raw or voltage value
 * through the device's unmanaged layer and passes each result code to CheckErrorCode. It also
 * creates measurement channels for itself through the device's DAChannels controller, optionally
 * loaded with one periodic cycle for automatic output.
 */
using Calnoren.MAITransportClasses;

namespace Calnoren
{
    public class MAIChannelDA : Calnoren.MAIChannelBase
    {
        // constructors
        internal MAIChannelDA(MAIDevice AIDevice, int AIChannelnumber)
            : base(AIDevice, AIChannelnumber)
        {
        }

        // convert to other classes
        internal MAITransportClasses.MAIPropertiesChannelDA Properties
        {
            get
            {
                // A new transport object is built on every read, and it carries only the channel
                // number.
                MAIPropertiesChannelDA info = new MAIPropertiesChannelDA();
                info.ChannelNumber = this.m_ChannelNumber;
                return info;
            }
        }
        public void WriteChannelRaw(int AIRawValue)
        {
            this.m_Device.CheckErrorCode(m_Device.m_UnmanagedDevice.DA_WriteChannelRaw((uint)m_ChannelNumber, AIRawValue));
        }

        public void WriteChannelVoltage(double AIVoltageValue)
        {
            m_Device.CheckErrorCode(m_Device.m_UnmanagedDevice.DA_WriteChannelVoltage((uint)m_ChannelNumber, AIVoltageValue));
        }

        public Calnoren.MAIMeasurementChannelDA CreateOutputChannel()
        {
            MAIMeasurementChannelDA mChannel = this.m_Device.DAChannels.CreateMeasurementChannel((uint)this.m_ChannelNumber);
            return mChannel;
        }

        #region Automatic Output
        // automatic output
        public Calnoren.MAIMeasurementChannelDA CreateAutomaticOutputChannel(double[] AIOneCycleOfPeriodicData)
        {
            MAIMeasurementChannelDA AIOutputChannel = this.m_Device.DAChannels.CreateMeasurementChannel((uint)m_ChannelNumber);
            // SetAutoOutput stores a clone of the array, so later changes to the caller's array do
            // not alter the output.
            AIOutputChannel.SetAutoOutput(AIOneCycleOfPeriodicData);

            return AIOutputChannel;
        }
        #endregion
    }
}
