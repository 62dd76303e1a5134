/*
 * Exposes each PWM/FM output of a MAIDevice as a MAIChannelPWM object, created once by the
 * controller's constructor from the device's reported PWM channel count. Each channel prepares its
 * output as PWM or FM through the same unmanaged call, which differs only in its last flag, and
 * can later write a new ratio or frequency. The controller switches output on or off with calls
 * that take no channel number. It also applies stored settings by preparing each active channel
 * entry. The result of every unmanaged call goes through the device's CheckErrorCode.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Calnoren
{
    #region Documentation for PWM channel class
    /// <summary>
    /// <para>
    /// MAIChannelPWM represents a PWM/FM output channel. It contains functions (PWM, FM)
    /// to prepare and change PWM and FM output signals.
    /// </para>
    /// </summary>
    #endregion

    public class MAIChannelPWM : MAIChannelBase
    {
        /// <summary>
        /// Holds the number that was also passed to the base constructor; this is the index the
        /// channel sends to every unmanaged PWM call.
        /// </summary>
        internal int m_ChannelNumber;
        #region Constructor + Destructor

        /// <summary>
        /// A MAIChannelXXX will only be created by the associated MAIChannelControllerXXX
        /// </summary>
        internal MAIChannelPWM(MAIDevice AIDevice,int AIChannelnumber ) : base(AIDevice,AIChannelnumber)
        {
            m_ChannelNumber = AIChannelnumber;
        }
 
        #endregion

        #region PWM output

        /// <summary>
        /// Prepare the PWM until the start signal is set.
        /// </summary>
        /// <param name="AIStartFrequency">Start frequency</param>
        /// <param name="AIStartRatio">Start ratio</param>
        public void PreparePWM(UInt32 AIStartFrequency, UInt32 AIStartRatio)
        {
            // The last argument true selects PWM mode; PrepareFM passes false to the same call.
            m_Device.CheckErrorCode(m_Device.m_UnmanagedDevice.PWM_PrepareOutput((UInt32)m_ChannelNumber, AIStartFrequency, AIStartRatio, true));
        }
        #endregion

        #region FM output

        /// <summary>
        /// Prepare the FM until the start signal is set.
        /// </summary>
        /// <param name="AIStartFrequency">Start frequency</param>
        /// <param name="AIStartRatio">Start ratio</param>
        public void PrepareFM(UInt32 AIStartFrequency, UInt32 AIStartRatio)
        {
            m_Device.CheckErrorCode(m_Device.m_UnmanagedDevice.PWM_PrepareOutput((UInt32)m_ChannelNumber, AIStartFrequency, AIStartRatio, false));
        }
        #endregion

        #region New Settings
        public void SetNewPWMRatio(UInt32 AIRatio)
        {
            m_Device.CheckErrorCode(m_Device.m_UnmanagedDevice.PWM_WriteNewPWMRatio((UInt32)m_ChannelNumber, AIRatio));
        }

        public void SetNewFMFrequency(UInt32 AIFrequency)
        {
            m_Device.CheckErrorCode(m_Device.m_UnmanagedDevice.PWM_WriteNewFrequency((UInt32)m_ChannelNumber, AIFrequency));
        }
        #endregion
    }
#region Documentation for class MCControllerPWM
    /// <summary>
    /// MCPWMController provides access to all PWM channels of a MAI device.
    /// </summary>
#endregion

    public class MAIChannelControllerPWM
    {
        #region Constructor+Destructor
        protected MAIDevice m_Device;
        /// <summary>
        /// Filled only in the constructor, so a channel's position in the list equals its hardware
        /// channel number, which GetChannel and the indexer rely on.
        /// </summary>
        internal List<MAIChannelPWM> m_ExistingChannels = new List<MAIChannelPWM>();
        internal MAIChannelControllerPWM(MAIDevice AIDevice)
        {
            m_Device = AIDevice;
            // Creates channels 0 to m_PWMChannels minus one; with a count of 4 the list holds
            // channels 0, 1, 2 and 3.
            for (int n = 0; n < m_Device.Info.m_PWMChannels; n++)
            {
                m_ExistingChannels.Add(new MAIChannelPWM(m_Device, n));
            }
        }

        #endregion 

        #region Management Methods

        public void StartOutput()
        {
            //Enable the PWM
            m_Device.CheckErrorCode(m_Device.m_UnmanagedDevice.PWM_Enable());
        }

        public void StopOutput()
        {
            m_Device.CheckErrorCode(m_Device.m_UnmanagedDevice.PWM_Disable());
        }
        #endregion

        #region Access

        public MAIChannelPWM GetChannel(UInt32 AIIndex)
        {
            // An out-of-range index returns null; with 4 channels, index 4 returns null.
            if (AIIndex >= m_ExistingChannels.Count)
            {
                return null;
            }
            return this.m_ExistingChannels[(int)AIIndex];
        }
        /// <summary>
        /// Does nothing when AISettings is null and skips entries whose Active is false. Each
        /// remaining entry is prepared as PWM or FM with its start frequency and ratio, in list
        /// order.
        /// </summary>
        public void ApplySetting(Calnoren.MAITransportClasses.MAISettingsDevice AISettings)
        {
            Calnoren.MAITransportClasses.MAISettingsChannelPWM Channelsetting = null;
            if (AISettings == null)
            {
                return;
            }
            try
            {
                foreach (Calnoren.MAITransportClasses.MAISettingsChannelPWM cs in AISettings.PWM_ChannelList)
                {
                    Channelsetting = cs;
                    if (Channelsetting.Active == false)
                    {
                        continue;
                    }
                    if (Channelsetting.IsPWM == true)
                    {
                        this[Channelsetting.HardwareChannelNumber].PreparePWM(Channelsetting.StartFrequency, Channelsetting.StartRatio);
                    }
                    else
                    {
                        this[Channelsetting.HardwareChannelNumber].PrepareFM(Channelsetting.StartFrequency, Channelsetting.StartRatio);
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
        }
        #endregion
        #region Indexer
        /// <summary>
        /// Unlike GetChannel, an index outside 0 to Count minus one throws from the list indexer;
        /// ApplySetting looks up channels through this indexer.
        /// </summary>
        public MAIChannelPWM this[int n]
        {
            get
            {
                MAIChannelPWM CHan = m_ExistingChannels[n];
                return CHan;
            }
        }
        public uint Count
        {
            get
            {
                uint Ret = (UInt32)m_ExistingChannels.Count;
                return Ret;
            }
        }
        #endregion Indexer
    }
}
