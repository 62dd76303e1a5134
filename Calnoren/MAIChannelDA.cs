/*
 * Represents one hardware DA output channel. It writes a single raw or voltage value straight to
 * the device under its channel number. It can also create an entry in the DA channel list through
 * the device's DAChannels controller, optionally loading one period of data for automatic
 * repetition.
 */
using System;
using System.Runtime.ExceptionServices;

namespace Calnoren
{
    /// <summary>
    /// The MAIChannelDA class represents a hardware DA channel of a MAIChannelControllerDA.
    /// </summary>
    public class MAIChannelDA : MAIChannelBase
    {
        #region Constructor and Destructor

        /// <summary>
        /// constructor
        /// </summary>
        internal MAIChannelDA(MAIDevice AIDevice, int AIChannelnumber)
            : base(AIDevice, AIChannelnumber)
        {
        }

        #endregion

        #region Properties

        internal Calnoren.MAITransportClasses.MAIPropertiesChannelDA Properties
        {
            get
            {
                Calnoren.MAITransportClasses.MAIPropertiesChannelDA Result = null;

                // A new properties object is built on every read and carries only the channel
                // number.
                Result = new Calnoren.MAITransportClasses.MAIPropertiesChannelDA();
                Result.ChannelNumber = this.m_ChannelNumber;
                return Result;
            }
        }

        #endregion

        #region Methods

        public void WriteChannelRaw(Int32 AIRawValue)
        {
            this.m_Device.CheckErrorCode(this.m_Device.m_UnmanagedDevice.DA_WriteChannelRaw((UInt32)m_ChannelNumber, AIRawValue));
        }

        public void WriteChannelVoltage(Double AIVoltageValue)
        {
            this.m_Device.CheckErrorCode(this.m_Device.m_UnmanagedDevice.DA_WriteChannelVoltage((UInt32)m_ChannelNumber, AIVoltageValue));
        }

        public MAIMeasurementChannelDA CreateOutputChannel()
        {
            MAIMeasurementChannelDA Result = this.m_Device.DAChannels.CreateMeasurementChannel((UInt32)m_ChannelNumber);

            return Result;
        }

        public MAIMeasurementChannelDA CreateAutomaticOutputChannel(Double[] AIOneCycleOfPeriodicData)
        {
            MAIMeasurementChannelDA Result = null;

            Result = this.m_Device.DAChannels.CreateMeasurementChannel((UInt32)m_ChannelNumber);
            // SetAutoOutput keeps a copy of the given cycle, so later changes to the caller's
            // array do not change the output.
            Result.SetAutoOutput(AIOneCycleOfPeriodicData);
            return Result;
        }

        #endregion
    }
}
